#region Using Directives
using System;
using System.Windows.Forms;
using Norrorel.AX.ProdPlanner.Presenter;
#endregion

namespace Norrorel.AX.ProdPlanner.Controls;

partial class CreateGapForm
{
    private System.ComponentModel.IContainer components = null;
    private DevExpress.XtraEditors.SimpleButton btnCancel;
    private DevExpress.XtraEditors.SimpleButton btnOk;
    private DevExpress.XtraEditors.LabelControl labelControl3;
    private DevExpress.XtraEditors.LabelControl labelControl1;
    private DevExpress.XtraEditors.RadioGroup rgNextPrev;
    private DevExpress.XtraEditors.CheckEdit chkAll;
    private DevExpress.XtraEditors.TimeSpanEdit timeSpanEdit;

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
            components.Dispose();
        base.Dispose(disposing);
    }
    private void InitializeComponent()
    {
        btnCancel = new DevExpress.XtraEditors.SimpleButton();
        btnOk = new DevExpress.XtraEditors.SimpleButton();
        labelControl3 = new DevExpress.XtraEditors.LabelControl();
        labelControl1 = new DevExpress.XtraEditors.LabelControl();
        rgNextPrev = new DevExpress.XtraEditors.RadioGroup();
        chkAll = new DevExpress.XtraEditors.CheckEdit();
        timeSpanEdit = new DevExpress.XtraEditors.TimeSpanEdit();
        ((System.ComponentModel.ISupportInitialize)rgNextPrev.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)chkAll.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)timeSpanEdit.Properties).BeginInit();
        SuspendLayout();
        // 
        // btnCancel
        // 
        btnCancel.DialogResult = DialogResult.Cancel;
        btnCancel.Location = new System.Drawing.Point(338, 111);
        btnCancel.Name = "btnCancel";
        btnCancel.Size = new System.Drawing.Size(75, 23);
        btnCancel.TabIndex = 6;
        btnCancel.Text = "&Cancel";
        // 
        // btnOk
        // 
        btnOk.DialogResult = DialogResult.OK;
        btnOk.Location = new System.Drawing.Point(258, 110);
        btnOk.Name = "btnOk";
        btnOk.Size = new System.Drawing.Size(75, 23);
        btnOk.TabIndex = 5;
        btnOk.Text = "&Ok";
        btnOk.Click += btnOk_Click;
        // 
        // labelControl3
        // 
        labelControl3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        labelControl3.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
        labelControl3.Appearance.Options.UseFont = true;
        labelControl3.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
        labelControl3.LineVisible = true;
        labelControl3.Location = new System.Drawing.Point(10, 84);
        labelControl3.Name = "labelControl3";
        labelControl3.Size = new System.Drawing.Size(418, 20);
        labelControl3.TabIndex = 4;
        // 
        // labelControl1
        // 
        labelControl1.Location = new System.Drawing.Point(27, 26);
        labelControl1.Name = "labelControl1";
        labelControl1.Size = new System.Drawing.Size(105, 13);
        labelControl1.TabIndex = 0;
        labelControl1.Text = "&Move following orders";
        // 
        // rgNextPrev
        // 
        rgNextPrev.Location = new System.Drawing.Point(243, 20);
        rgNextPrev.Margin = new Padding(3, 2, 3, 2);
        rgNextPrev.Name = "rgNextPrev";
        rgNextPrev.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
        rgNextPrev.Properties.Appearance.Options.UseBackColor = true;
        rgNextPrev.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        rgNextPrev.Properties.Columns = 2;
        rgNextPrev.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] { new DevExpress.XtraEditors.Controls.RadioGroupItem(false, "Earlier", true, false), new DevExpress.XtraEditors.Controls.RadioGroupItem(true, "Later", true, true) });
        rgNextPrev.Size = new System.Drawing.Size(130, 24);
        rgNextPrev.TabIndex = 2;
        // 
        // chkAll
        // 
        chkAll.Location = new System.Drawing.Point(27, 71);
        chkAll.Margin = new Padding(3, 2, 3, 2);
        chkAll.Name = "chkAll";
        chkAll.Properties.Caption = "Apply for all mixers";
        chkAll.Size = new System.Drawing.Size(211, 20);
        chkAll.TabIndex = 3;
        // 
        // timeSpanEdit
        // 
        timeSpanEdit.EditValue = System.TimeSpan.Parse("00:00:00");
        timeSpanEdit.Location = new System.Drawing.Point(152, 24);
        timeSpanEdit.Margin = new Padding(3, 2, 3, 2);
        timeSpanEdit.Name = "timeSpanEdit";
        timeSpanEdit.Properties.AllowEditSeconds = false;
        timeSpanEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
        timeSpanEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
        timeSpanEdit.Properties.MaskSettings.Set("mask", "hh:mm");
        timeSpanEdit.Size = new System.Drawing.Size(86, 20);
        timeSpanEdit.TabIndex = 7;
        // 
        // CreateGapForm
        // 
        AcceptButton = btnOk;
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        CancelButton = btnCancel;
        ClientSize = new System.Drawing.Size(439, 144);
        Controls.Add(timeSpanEdit);
        Controls.Add(chkAll);
        Controls.Add(rgNextPrev);
        Controls.Add(btnCancel);
        Controls.Add(btnOk);
        Controls.Add(labelControl3);
        Controls.Add(labelControl1);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        Margin = new Padding(3, 2, 3, 2);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "CreateGapForm";
        StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        Text = "Move orders...";
        Load += CreateGapForm_Load;
        ((System.ComponentModel.ISupportInitialize)rgNextPrev.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)chkAll.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)timeSpanEdit.Properties).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
