/*
 * A small settings dialog for the subscriber code and subscription environment kept in
 * Settings.AppSettings.SubscriptionInfo. The boxes are filled on Load. OK trims both values into
 * the shared settings object, writes the settings file and closes with OK, while Cancel closes
 * through its DialogResult without touching either.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Norrorel.AX.ProdPlanner.Utils;

namespace Norrorel.AX.ProdPlanner.Forms
{
    /// <summary>
    /// Edits the subscriber code and the subscription environment; OK saves the settings file,
    /// Cancel leaves it as it was.
    /// </summary>
    public class SubscriberInfoForm : XtraForm
    {
        /// <summary>
        /// Labels take TabIndex 0 and 2 so each sits just before its box in the tab order.
        /// </summary>
        private readonly TextEdit txtSubscriberCode = new TextEdit { Name = "txtSubscriberCode", Location = new Point(130, 12), Size = new Size(200, 20), TabIndex = 1 };
        private readonly TextEdit txtEnvironment = new TextEdit { Name = "txtEnvironment", Location = new Point(130, 40), Size = new Size(200, 20), TabIndex = 3 };
        private readonly SimpleButton btnOk = new SimpleButton { Name = "btnOk", Text = "&Ok", Location = new Point(174, 74), Size = new Size(75, 23), TabIndex = 4 };
        private readonly SimpleButton btnCancel = new SimpleButton { Name = "btnCancel", Text = "&Cancel", DialogResult = DialogResult.Cancel, Location = new Point(255, 74), Size = new Size(75, 23), TabIndex = 5 };

        public SubscriberInfoForm()
        {
            Text = "Subscriber settings";
            ClientSize = new Size(344, 108);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[]
            {
                new LabelControl { Text = "&Subscriber code:", Location = new Point(12, 15), Size = new Size(110, 13), TabIndex = 0 }, txtSubscriberCode,
                new LabelControl { Text = "&Environment:", Location = new Point(12, 43), Size = new Size(110, 13), TabIndex = 2 }, txtEnvironment,
                btnOk, btnCancel
            });
            btnOk.Click += btnOk_Click;
            // The values are read when the form loads, so a new instance shows the settings as
            // they are at that moment.
            Load += (o, e) =>
            {
                Icon = Settings.GetApplicationImage();
                txtSubscriberCode.Text = Settings.AppSettings.SubscriptionInfo.SubscriberCode;
                txtEnvironment.Text = Settings.AppSettings.SubscriptionInfo.SubscriptionEnvironment;
            };
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Trimmed, so " ABC " is stored as "ABC"; an empty code or environment is accepted as
            // is.
            Settings.AppSettings.SubscriptionInfo.SubscriberCode = txtSubscriberCode.Text.Trim();
            Settings.AppSettings.SubscriptionInfo.SubscriptionEnvironment = txtEnvironment.Text.Trim();
            // Save writes the whole cached settings object, so any other unsaved change in it is
            // written too.
            Settings.Save();
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
