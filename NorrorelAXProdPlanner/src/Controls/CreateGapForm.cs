/*
 * Shows a dialog where the user picks a time span, a direction and whether the move applies to all
 * mixers. The Ok click writes these choices into the DelayOrderEventArgs given to the constructor,
 * so the caller's object holds them. Cancel leaves it unchanged.
 */
#region Using Directives
using System;
using DevExpress.XtraEditors;
using Norrorel.AX.ProdPlanner.Presenter;
using Norrorel.AX.ProdPlanner.Utils;
#endregion

namespace Norrorel.AX.ProdPlanner.Controls;

public partial class CreateGapForm : XtraForm
    {
        private DelayOrderEventArgs returnArgs;

        public CreateGapForm(DelayOrderEventArgs args)
        {
            returnArgs = args;
            InitializeComponent();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            returnArgs.Time = timeSpanEdit.TimeSpan;
            // Index 1 is the "Later" item, so Delay is true for later and false for earlier.
            returnArgs.Delay = rgNextPrev.SelectedIndex == 1;
            returnArgs.ApplyToAllMixers = chkAll.Checked;
        }

        private void CreateGapForm_Load(object sender, EventArgs e)
        {
            this.Icon = Settings.GetApplicationImage();
            rgNextPrev.SelectedIndex = 1;//Delay forwards by default 
        }

    }
