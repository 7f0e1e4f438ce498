/*
 * A dialog that splits an order. It shows the appointment's current quantity and unit, asks for a
 * new quantity and a target resource, and checks that the quantity lies between 1 and the current
 * quantity. On OK it fills the caller's SplitOrderEventArgs and closes with DialogResult.OK, so
 * the caller reads the arguments after ShowDialog returns.
 */
using Norrorel.AX.ProdPlanner.Presenter;
using Norrorel.AX.ProdPlanner.Resources;
using Norrorel.AX.ProdPlanner.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraScheduler;
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraScheduler.UI;
using Norrorel.AX.ProdPlanner.Contracts;

namespace Norrorel.AX.ProdPlanner.Forms
{
    public partial class SplitOrderForm : XtraForm
    {
        Appointment appointment;
        SplitOrderEventArgs returnArg;
        public SplitOrderForm(SchedulerControl control, Appointment apt, SplitOrderEventArgs args)
        {
            this.appointment = apt;
            this.returnArg = args;
            InitializeComponent();

            // The resource editor needs the scheduler and storage to list resources, so these are
            // set here, after InitializeComponent and before Load runs.
            this.edResource.SchedulerControl = control;
            this.edResource.Storage = control.Storage;
        }

        private void SplitOrderForm_Load(object sender, EventArgs e)
        {
            // Name, Qty and UOM must be non-null, because ToString is called on each of them.
            this.Text = string.Format(GeneralResources.SplitOrderFormText, appointment.Subject, appointment.CustomFields["Name"].ToString());
            this.txtOldQty.Text = appointment.CustomFields["Qty"].ToString();
            this.txtUOM1.Text = this.txtUOM2.Text = appointment.CustomFields["UOM"].ToString();
            ValidateQty();
            this.edResource.Properties.Items.RemoveAt(0);
            this.edResource.ResourceId = this.appointment.ResourceId;
            this.Icon = Settings.GetApplicationImage();
        }


        /// <summary>
        /// The range is inclusive. If the order's Qty is 500, then 1 through 500 pass, while 0 or
        /// 501 show the error text, which includes 500.
        /// </summary>
        private void ValidateQty()
        {
            ConditionValidationRule qtyValid = new ConditionValidationRule();
            qtyValid.ConditionOperator = ConditionOperator.Between;
            qtyValid.Value1 = 1;
            qtyValid.Value2 = appointment.CustomFields["Qty"];
            qtyValid.ErrorText = string.Format(GeneralResources.SplitOrderQtyValidMessage, qtyValid.Value2.ToString());
            this.dxValidationProvider.SetValidationRule(this.txtNewQty, qtyValid);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (this.dxValidationProvider.Validate())
            {
                returnArg.Mixer = this.edResource.EditValue.ToString();
                returnArg.OrderId = appointment.Subject;
                // Double.Parse uses the current culture. It runs only after validation has passed.
                returnArg.Qty = Double.Parse(txtNewQty.Text);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }


        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Does not set DialogResult, but the designer gives this button DialogResult.Cancel,
            // so the caller sees Cancel.
            this.Close();
        }
    }
}
