namespace Norrorel.AX.ProdPlanner.Forms
{
    partial class SplitOrderForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplitOrderForm));
            this.txtOldQty = new DevExpress.XtraEditors.TextEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.txtNewQty = new DevExpress.XtraEditors.TextEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.edResource = new DevExpress.XtraScheduler.UI.AppointmentResourceEdit();
            this.Mixer = new DevExpress.XtraEditors.LabelControl();
            this.dxValidationProvider = new DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider(this.components);
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.txtUOM1 = new DevExpress.XtraEditors.TextEdit();
            this.txtUOM2 = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOldQty.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNewQty.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edResource.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxValidationProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUOM1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUOM2.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // txtOldQty
            // 
            resources.ApplyResources(this.txtOldQty, "txtOldQty");
            this.txtOldQty.Name = "txtOldQty";
            this.txtOldQty.Properties.Appearance.Options.UseTextOptions = true;
            this.txtOldQty.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtOldQty.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("txtOldQty.Properties.Mask.MaskType")));
            this.txtOldQty.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("txtOldQty.Properties.Mask.UseMaskAsDisplayFormat")));
            this.txtOldQty.Properties.ReadOnly = true;
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // txtNewQty
            // 
            resources.ApplyResources(this.txtNewQty, "txtNewQty");
            this.txtNewQty.Name = "txtNewQty";
            this.txtNewQty.Properties.Appearance.Options.UseTextOptions = true;
            this.txtNewQty.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtNewQty.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtNewQty.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtNewQty.Properties.Mask.EditMask = resources.GetString("txtNewQty.Properties.Mask.EditMask");
            this.txtNewQty.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("txtNewQty.Properties.Mask.MaskType")));
            this.txtNewQty.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("txtNewQty.Properties.Mask.UseMaskAsDisplayFormat")));
            this.txtNewQty.Properties.MaxLength = 10;
            this.txtNewQty.Properties.ValidateOnEnterKey = true;
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl3.Appearance.Font")));
            this.labelControl3.LineVisible = true;
            this.labelControl3.Name = "labelControl3";
            // 
            // edResource
            // 
            resources.ApplyResources(this.edResource, "edResource");
            this.edResource.Name = "edResource";
            this.edResource.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.edResource.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("edResource.Properties.Buttons"))))});
            // 
            // Mixer
            // 
            resources.ApplyResources(this.Mixer, "Mixer");
            this.Mixer.Name = "Mixer";
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // txtUOM1
            // 
            resources.ApplyResources(this.txtUOM1, "txtUOM1");
            this.txtUOM1.Name = "txtUOM1";
            this.txtUOM1.Properties.ReadOnly = true;
            // 
            // txtUOM2
            // 
            resources.ApplyResources(this.txtUOM2, "txtUOM2");
            this.txtUOM2.Name = "txtUOM2";
            this.txtUOM2.Properties.ReadOnly = true;
            // 
            // SplitOrderForm
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.txtUOM2);
            this.Controls.Add(this.txtUOM1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.edResource);
            this.Controls.Add(this.Mixer);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.txtNewQty);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.txtOldQty);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SplitOrderForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.SplitOrderForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.txtOldQty.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNewQty.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edResource.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxValidationProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUOM1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUOM2.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.TextEdit txtOldQty;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.TextEdit txtNewQty;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraScheduler.UI.AppointmentResourceEdit edResource;
        private DevExpress.XtraEditors.LabelControl Mixer;
        private DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider dxValidationProvider;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.TextEdit txtUOM1;
        private DevExpress.XtraEditors.TextEdit txtUOM2;
    }
}
