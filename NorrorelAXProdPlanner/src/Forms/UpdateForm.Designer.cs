using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraWaitForm;
using Velopack;

namespace Norrorel.AX.ProdPlanner.Forms;

    partial class UpdateForm
    {
        private System.ComponentModel.IContainer components = null;
        private ProgressPanel progressPanel1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                 components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
        this.progressPanel1 = new DevExpress.XtraWaitForm.ProgressPanel();
        this.SuspendLayout();
        // 
        // progressPanel1
        // 
        this.progressPanel1.Appearance.BackColor = System.Drawing.Color.Transparent;
        this.progressPanel1.Appearance.Options.UseBackColor = true;
        this.progressPanel1.Location = new System.Drawing.Point(12, 12);
        this.progressPanel1.Name = "progressPanel1";
        this.progressPanel1.Size = new System.Drawing.Size(776, 64);
        this.progressPanel1.TabIndex = 0;
        this.progressPanel1.Text = "progressPanel1";
        // 
        // UpdateForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(800, 99);
        this.ControlBox = false;
        this.Controls.Add(this.progressPanel1);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.Name = "UpdateForm";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Production Planner Update";
        this.ResumeLayout(false);

        }
    }
