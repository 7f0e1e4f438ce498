/*
 * A fixed dialog that lays out one captioned editor per order field and lets only Quantity and UOM
 * be edited. AddRow stacks each caption and editor at the running top offset, so the buttons and
 * the client height can only be placed once every row is added. The OK handler parses the quantity
 * and hands both edited values to the controller. It then asks the controller whether the
 * appointment changed, applies the change only in that case, and picks the dialog result from that
 * answer.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;

namespace Norrorel.AX.ProdPlanner.Forms
{
    /// <summary>
    /// Shows an order's fields through OrderDetailsFormController; UOM and Qty can be changed.
    /// OK applies the changes to the appointment and closes with OK only when something changed.
    /// </summary>
    public class OrderDetailsForm : XtraForm
    {
        private readonly OrderDetailsFormController controller;
        private readonly TextEdit txtUOM = new TextEdit { Name = "txtUOM" };
        private readonly TextEdit txtQty = new TextEdit { Name = "txtQty" };
        /// <summary>
        /// Y position of the next row: it starts at 12 and grows by 26 per AddRow. After the 13
        /// rows it is 12 + 13 × 26 = 350, so the buttons sit at 358 and the client height is 392.
        /// </summary>
        private int top = 12;

        public OrderDetailsForm(SchedulerControl control, Appointment apt)
        {
            controller = new OrderDetailsFormController(control, apt);
            Text = $"Order {apt.Subject}";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;

            AddRow("Name", new TextEdit { Text = controller.CustomName });
            AddRow("Item", new TextEdit { Text = controller.CustomItemId });
            AddRow("Batch", new TextEdit { Text = controller.CustomBatchId });
            AddRow("Size", new TextEdit { Text = controller.CustomSizeId });
            AddRow("Item category", new TextEdit { Text = controller.CustomItemCategory });
            AddRow("Customer", new TextEdit { Text = controller.CustomCustomerName });
            AddRow("Group", new TextEdit { Text = controller.CustomGroupId });
            AddRow("Loading date", new TextEdit { Text = controller.CustomLoadingDate.ToString("d") });
            AddRow("Packing group", new TextEdit { Text = controller.CustomPackingGroupType.ToString() });
            AddRow("Exported", new CheckEdit { Checked = controller.CustomExported, Enabled = false });
            AddRow("Released", new CheckEdit { Checked = controller.CustomReleased, Enabled = false });
            // Quantity is shown in the current culture, the same culture btnOk_Click parses it
            // with, so an unedited value reads back unchanged.
            txtQty.Text = controller.CustomQty.ToString(CultureInfo.CurrentCulture);
            txtUOM.Text = controller.CustomUOM;
            AddRow("Quantity", txtQty);
            AddRow("UOM", txtUOM);

            var btnOk = new SimpleButton { Name = "btnOk", Text = "&Ok", Location = new Point(156, top + 8), Size = new Size(75, 23) };
            // Cancel closes through its DialogResult and CancelButton alone; OK has no
            // DialogResult, so its click handler decides the result.
            var btnCancel = new SimpleButton { Name = "btnCancel", Text = "&Cancel", DialogResult = DialogResult.Cancel, Location = new Point(237, top + 8), Size = new Size(75, 23) };
            btnOk.Click += btnOk_Click;
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new Size(324, top + 42);
        }

        private void AddRow(string caption, Control editor)
        {
            // Editors are compared by reference: every TextEdit except the two editable ones turns
            // read-only, while the check boxes are disabled where they are created.
            if (editor is TextEdit text && editor != txtQty && editor != txtUOM) text.Properties.ReadOnly = true;
            Controls.Add(new LabelControl { Text = caption + ":", Location = new Point(12, top + 3), Size = new Size(90, 13) });
            editor.Location = new Point(110, top);
            editor.Size = new Size(202, 20);
            Controls.Add(editor);
            top += 26;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // A quantity that does not parse in the current culture, such as an empty box, keeps
            // the dialog open with focus on Quantity and writes nothing to the controller.
            if (!double.TryParse(txtQty.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out double qty))
            {
                txtQty.Focus();
                return;
            }
            controller.CustomUOM = txtUOM.Text;
            controller.CustomQty = qty;
            bool changed = controller.IsAppointmentChanged();
            if (changed) controller.ApplyChanges();
            // When nothing changed the dialog closes as Cancel, so the caller treats it like a
            // cancel and writes nothing back.
            DialogResult = changed ? DialogResult.OK : DialogResult.Cancel;
            Close();
        }
    }
}
