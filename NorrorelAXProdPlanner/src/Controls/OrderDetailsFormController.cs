/*
 * Wraps the scheduler's appointment edit form so callers can read each order custom field, such as
 * unit, quantity, item, batch and loading date, from the appointment being edited. Most fields
 * have a public getter on the edited copy and a private twin on the source appointment. The
 * private twins exist so the edited and source values can be compared. The change check widens the
 * base one with unit and quantity only.
 */
using System;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.UI;
using Norrorel.AX.ProdPlanner.Contracts;

namespace Norrorel.AX.ProdPlanner.Controls
{
    public class OrderDetailsFormController : AppointmentFormController
    {
        #region Properties
        /// <summary>
        /// Each getter casts the raw CustomFields entry to its type, so the stored value must
        /// already be of that type.
        /// </summary>
        public string CustomUOM
        {
            get { return (string)EditedAppointmentCopy.CustomFields["UOM"]; }
        }
        string SourceCustomUOM
        {
            get { return (string)SourceAppointment.CustomFields["UOM"]; }
        }
        public double CustomQty
        {
            // A missing quantity reads as 0, so an unset quantity and an explicit 0 look the same
            // to callers and to the change check.
            get { if (EditedAppointmentCopy.CustomFields["Qty"] != null) return (double)EditedAppointmentCopy.CustomFields["Qty"]; else return 0; }
        }
        double SourceCustomQty
        {
            // Uses the same null-to-0 rule as the edited getter, so the two sides of the quantity
            // comparison always get the same treatment.
            get { if (SourceAppointment.CustomFields["Qty"] != null) return (double)SourceAppointment.CustomFields["Qty"]; else return 0; }
        }
        public string CustomItemId
        {
            get { return (string)EditedAppointmentCopy.CustomFields["ItemId"]; }
        }
        string SourceCustomItemId
        {
            get { return (string)SourceAppointment.CustomFields["ItemId"]; }
        }
        public string CustomSalesId
        {
            get { return (string)EditedAppointmentCopy.CustomFields["SalesId"]; }
        }
        string SourceCustomSalesId
        {
            get { return (string)SourceAppointment.CustomFields["SalesId"]; }
        }
        public string CustomBatchId
        {
            get { return (string)EditedAppointmentCopy.CustomFields["BatchId"]; }
        }
        string SourceCustomBatchId
        {
            get { return (string)SourceAppointment.CustomFields["BatchId"]; }
        }
        public string CustomSizeId
        {
            get { return (string)EditedAppointmentCopy.CustomFields["SizeId"]; }
        }
        string SourceCustomSizeId
        {
            get { return (string)SourceAppointment.CustomFields["SizeId"]; }
        }
        public string CustomName
        {
            get { return (string)EditedAppointmentCopy.CustomFields["Name"]; }
        }
        string SourceCustomName
        {
            get { return (string)SourceAppointment.CustomFields["Name"]; }
        }
        public string CustomItemCategory
        {
            get { return (string)EditedAppointmentCopy.CustomFields["ItemCategory"]; }
        }
        string SourceCustomItemCategory
        {
            get { return (string)SourceAppointment.CustomFields["ItemCategory"]; }
        }
        public string CustomCustomerName
        {
            get { return (string)EditedAppointmentCopy.CustomFields["CustomerName"]; }
        }
        string SourceCustomCustomerName
        {
            get { return (string)SourceAppointment.CustomFields["CustomerName"]; }
        }
        public string CustomGroupId
        {
            get { return (string)EditedAppointmentCopy.CustomFields["GroupId"]; }
        }
        string SourceCustomGroupId
        {
            get { return (string)SourceAppointment.CustomFields["GroupId"]; }
        }
        public bool CustomExported
        {
            get { return (bool)EditedAppointmentCopy.CustomFields["Exported"]; }
        }
        bool SourceCustomExported
        {
            get { return (bool)SourceAppointment.CustomFields["Exported"]; }
        }
        /// <summary>
        /// ActualDuration and TheoreticalDuration have no source twin. The change check never
        /// compares them.
        /// </summary>
        public TimeSpan ActualDuration
        {
            get { return (TimeSpan)EditedAppointmentCopy.CustomFields["ActualDuration"]; }
        }
        public TimeSpan TheoreticalDuration
        {
            get { return (TimeSpan)EditedAppointmentCopy.CustomFields["TheoreticalDuration"]; }
        }

        public DateTime CustomLoadingDate
        {
            // A missing loading date reads as today's date, without a time part, taken at the
            // moment the property is read.
            get { if (EditedAppointmentCopy.CustomFields["LoadingDate"] != null) return (DateTime)EditedAppointmentCopy.CustomFields["LoadingDate"]; else return DateTime.Now.Date; }
        }
        DateTime SourceCustomLoadingDate
        {
            get { if (SourceAppointment.CustomFields["LoadingDate"] != null) return (DateTime)SourceAppointment.CustomFields["LoadingDate"]; else return DateTime.Now.Date; }
        }
        public PackingGroupType CustomPackingGroupType
        {
            get { return (PackingGroupType)EditedAppointmentCopy.CustomFields["PackingGroupType"]; }
        }
        PackingGroupType SourceCustomPackingGroupType
        {
            get { return (PackingGroupType)SourceAppointment.CustomFields["PackingGroupType"]; }
        }
        /// <summary>
        /// Color and Consistency are read only from the source appointment and are public. Edits to
        /// them are not exposed here.
        /// </summary>
        public string SourceCustomColor
        {
            get { return (string)SourceAppointment.CustomFields["Color"]; }
        }
        public string SourceCustomConsistency
        {
            get { return (string)SourceAppointment.CustomFields["Consistency"]; }
        }

        #endregion

        /// <summary>
        /// Passes the control and appointment straight to the base, which creates the edited copy
        /// that these getters read.
        /// </summary>
        public OrderDetailsFormController(SchedulerControl control, Appointment apt)
            : base(control, apt)
        {
            
        }

        /// <summary>
        /// The base check runs first and returns true on any standard field change. Only then are
        /// the two custom fields compared.
        /// </summary>
        public override bool IsAppointmentChanged()
        {
            if (base.IsAppointmentChanged())
                return true;

            // String != compares by value, so "kg" to "kg" counts as unchanged. Quantity 10.0 to
            // 12.5 counts as changed, while null to 0 does not. Other custom fields, such as
            // BatchId, never mark the appointment changed here.
            return SourceCustomUOM != CustomUOM || SourceCustomQty != CustomQty;
        }

        /// <summary>
        /// The body is empty, so this override writes no custom-field values.
        /// </summary>
        protected override void ApplyCustomFieldsValues()
        {
        }
    }
}
