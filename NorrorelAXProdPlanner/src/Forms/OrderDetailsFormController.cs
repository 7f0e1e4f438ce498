/*
 * Wraps a scheduler appointment's CustomFields dictionary in typed properties for an order edit
 * form. Most fields come in pairs: a public property reads and writes the edited copy, and a
 * private "Source" one reads and writes the appointment being edited. Change detection compares
 * the copy with the source for UOM and Qty only, and ApplyCustomFieldsValues writes back only
 * those two. Other fields can be read and set on the copy, but this class does not carry them back
 * to the source. The conflict check accepts every appointment.
 */
using Norrorel.AX.ProdPlanner.Contracts;
using Norrorel.AX.ProdPlanner.Forms;
using Norrorel.AX.ProdPlanner.Presenter;
using Norrorel.AX.ProdPlanner.Resources;
using Norrorel.AX.ProdPlanner.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.UI;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Norrorel.AX.ProdPlanner.Forms
{
    /// <summary>
    /// Builds on the scheduler's appointment form controller, so the edited copy and the source
    /// appointment come from the base class.
    /// </summary>
    public class OrderDetailsFormController : AppointmentFormController
    {
        #region Custom properties

        /// <summary>
        /// Casting a null or missing entry to string yields null, so an empty field reads as null;
        /// a value of any other type throws InvalidCastException.
        /// </summary>
        public string CustomUOM
        {
            get
            {
                return (string)EditedAppointmentCopy.CustomFields["UOM"];
            }
            set
            {
                EditedAppointmentCopy.CustomFields["UOM"] = value;
            }
        }
        /// <summary>
        /// The Source variants work on the original appointment; IsAppointmentChanged compares them
        /// with the copy, and ApplyCustomFieldsValues is the only code here that writes them.
        /// </summary>
        string SourceCustomUOM
        {
            get { return (string)this.SourceAppointment.CustomFields["UOM"]; }
            set { SourceAppointment.CustomFields["UOM"] = value; }
        }

        public string CustomGroupingNumber
        {
            get
            {
                return (string)EditedAppointmentCopy.CustomFields["GroupingNumber"];
            }
            set
            {
                EditedAppointmentCopy.CustomFields["GroupingNumber"] = value;
            }
        }
        string SourceCustomGroupingNumber
        {
            get { return (string)this.SourceAppointment.CustomFields["GroupingNumber"]; }
            set { SourceAppointment.CustomFields["GroupingNumber"] = value; }
        }

        public string CustomLevel
        {
            get
            {
                return (string)EditedAppointmentCopy.CustomFields["Level"];
            }
            set
            {
                EditedAppointmentCopy.CustomFields["Level"] = value;
            }
        }
        string SourceCustomLevel
        {
            get { return (string)this.SourceAppointment.CustomFields["Level"]; }
            set { SourceAppointment.CustomFields["Level"] = value; }
        }

        public string CustomSequence
        {
            get
            {
                return (string)EditedAppointmentCopy.CustomFields["Sequence"];
            }
            set
            {
                EditedAppointmentCopy.CustomFields["Sequence"] = value;
            }
        }
        string SourceCustomSequence
        {
            get { return (string)this.SourceAppointment.CustomFields["Sequence"]; }
            set { SourceAppointment.CustomFields["Sequence"] = value; }
        }

        /// <summary>
        /// Unboxing null to double would throw, so an empty Qty reads as 0. A stored value must be
        /// a boxed double; a boxed int would throw InvalidCastException on unboxing.
        /// </summary>
        public double CustomQty
        {
            get
            {
                if (EditedAppointmentCopy.CustomFields["Qty"] != null)
                    return (double)EditedAppointmentCopy.CustomFields["Qty"];
                else
                    return 0;
            }
            set
            {
                EditedAppointmentCopy.CustomFields["Qty"] = value;
            }
        }

        /// <summary>
        /// When both source and copy hold null, each side reads 0, so the quantity counts as
        /// unchanged.
        /// </summary>
        double SourceCustomQty
        {
            get
            {
                if (this.SourceAppointment.CustomFields["Qty"] != null)
                    return (double)SourceAppointment.CustomFields["Qty"];
                else
                    return 0;
            }

            set { SourceAppointment.CustomFields["Qty"] = value; }
        }

        public string CustomItemId
        {
            get
            {
                return (string)EditedAppointmentCopy.CustomFields["ItemId"];
            }
            set
            {
                EditedAppointmentCopy.CustomFields["ItemId"] = value;
            }
        }
        string SourceCustomItemId
        {
            get { return (string)this.SourceAppointment.CustomFields["ItemId"]; }
            set { SourceAppointment.CustomFields["ItemId"] = value; }
        }

        public string CustomBatchId
        {
            get
            {
                return (string)EditedAppointmentCopy.CustomFields["BatchId"];
            }
            set
            {
                EditedAppointmentCopy.CustomFields["BatchId"] = value;
            }
        }
        string SourceCustomBatchId
        {
            get { return (string)this.SourceAppointment.CustomFields["BatchId"]; }
            set { SourceAppointment.CustomFields["BatchId"] = value; }
        }

        public string CustomSizeId
        {
            get
            {
                return (string)EditedAppointmentCopy.CustomFields["SizeId"];
            }
            set
            {
                EditedAppointmentCopy.CustomFields["SizeId"] = value;
            }
        }
        string SourceCustomSizeId
        {
            get { return (string)this.SourceAppointment.CustomFields["SizeId"]; }
            set { SourceAppointment.CustomFields["SizeId"] = value; }
        }

        public string CustomName
        {
            get
            {
                return (string)EditedAppointmentCopy.CustomFields["Name"];
            }
            set
            {
                EditedAppointmentCopy.CustomFields["Name"] = value;
            }
        }
        string SourceCustomName
        {
            get { return (string)this.SourceAppointment.CustomFields["Name"]; }
            set { SourceAppointment.CustomFields["Name"] = value; }
        }

        public string CustomItemCategory
        {
            get
            {
                return (string)EditedAppointmentCopy.CustomFields["ItemCategory"];
            }
            set
            {
                EditedAppointmentCopy.CustomFields["ItemCategory"] = value;
            }
        }
        string SourceCustomItemCategory
        {
            get { return (string)this.SourceAppointment.CustomFields["ItemCategory"]; }
            set { SourceAppointment.CustomFields["ItemCategory"] = value; }
        }

        public string CustomCustomerName
        {
            get
            {
                return (string)EditedAppointmentCopy.CustomFields["CustomerName"];
            }
            set
            {
                EditedAppointmentCopy.CustomFields["CustomerName"] = value;
            }
        }
        string SourceCustomCustomerName
        {
            get { return (string)this.SourceAppointment.CustomFields["CustomerName"]; }
            set { SourceAppointment.CustomFields["CustomerName"] = value; }
        }

        public string CustomCarrierName
        {
            get
            {
                return (string)EditedAppointmentCopy.CustomFields["CarrierName"];
            }
            set
            {
                EditedAppointmentCopy.CustomFields["CarrierName"] = value;
            }
        }
        string SourceCustomCarrierName
        {
            get { return (string)this.SourceAppointment.CustomFields["CarrierName"]; }
            set { SourceAppointment.CustomFields["CarrierName"] = value; }
        }

        public string CustomBOMId
        {
            get
            {
                return (string)EditedAppointmentCopy.CustomFields["BOMId"];
            }
            set
            {
                EditedAppointmentCopy.CustomFields["BOMId"] = value;
            }
        }
        string SourceCustomBOMId
        {
            get { return (string)this.SourceAppointment.CustomFields["BOMId"]; }
            set { SourceAppointment.CustomFields["BOMId"] = value; }
        }

        public string CustomGroupId
        {
            get
            {
                return (string)EditedAppointmentCopy.CustomFields["GroupId"];
            }
            set
            {
                EditedAppointmentCopy.CustomFields["GroupId"] = value;
            }
        }
        string SourceCustomGroupId
        {
            get { return (string)this.SourceAppointment.CustomFields["GroupId"]; }
            set { SourceAppointment.CustomFields["GroupId"] = value; }
        }

        /// <summary>
        /// No null guard: unboxing a missing "Exported" entry throws NullReferenceException, so the
        /// field must always hold a bool.
        /// </summary>
        public bool CustomExported
        { get { return (bool)EditedAppointmentCopy.CustomFields["Exported"]; } set { EditedAppointmentCopy.CustomFields["Exported"] = value; } }
        bool SourceCustomExported
        {
            get { return (bool)this.SourceAppointment.CustomFields["Exported"]; }
            set { SourceAppointment.CustomFields["Exported"] = value; }
        }

        /// <summary>
        /// Same as Exported: "Released" must hold a bool, or the getter throws.
        /// </summary>
        public bool CustomReleased
        {
            get
            {
                return (bool)EditedAppointmentCopy.CustomFields["Released"];
            }
            set
            {
                EditedAppointmentCopy.CustomFields["Released"] = value;
            }
        }
        bool SourceCustomReleased
        {
            get { return (bool)this.SourceAppointment.CustomFields["Released"]; }
            set { SourceAppointment.CustomFields["Released"] = value; }
        }

        /// <summary>
        /// The cast has no null guard; a value stored as any other type throws
        /// InvalidCastException.
        /// </summary>
        public PackingGroupType CustomPackingGroupType
        {
            get { return (PackingGroupType)EditedAppointmentCopy.CustomFields["PackingGroupType"]; }
            set { EditedAppointmentCopy.CustomFields["PackingGroupType"] = value; }
        }

        PackingGroupType SourceCustomPackingGroupType
        {
            get { return (PackingGroupType)this.SourceAppointment.CustomFields["PackingGroupType"]; }
            set { SourceAppointment.CustomFields["PackingGroupType"] = value; }
        }

        /// <summary>
        /// There is no Source counterpart, so this value is neither compared nor written back here;
        /// it must hold a TimeSpan or the getter throws.
        /// </summary>
        public TimeSpan CustomActualDuration
        {
            get
            {
                return (TimeSpan)EditedAppointmentCopy.CustomFields["ActualDuration"];
            }
            set
            {
                EditedAppointmentCopy.CustomFields["ActualDuration"] = value;
            }
        }

        /// <summary>
        /// Like ActualDuration, this exists only on the copy and is never compared or applied by
        /// this class.
        /// </summary>
        public TimeSpan CustomTheoreticalDuration
        {
            get
            {
                return (TimeSpan)EditedAppointmentCopy.CustomFields["TheoreticalDuration"];
            }
            set
            {
                EditedAppointmentCopy.CustomFields["TheoreticalDuration"] = value;
            }
        }

        /// <summary>
        /// Read-only, and read from the source appointment rather than the copy, so the form can
        /// show it but not change it through this class.
        /// </summary>
        public string SourceCustomColor
        {
            get
            {
                return (string)this.SourceAppointment.CustomFields["Color"];
            }
        }

        public string SourceCustomConsistency
        {
            get
            {
                return (string)this.SourceAppointment.CustomFields["Consistency"];
            }
        }

        /// <summary>
        /// An empty LoadingDate falls back to today's local date at midnight. For example, a null
        /// field read at 15:30 returns that same day at 00:00, so the displayed value depends on
        /// the day it is read.
        /// </summary>
        public DateTime CustomLoadingDate
        {
            get
            {
                if (this.EditedAppointmentCopy.CustomFields["LoadingDate"] != null)
                    return (DateTime)EditedAppointmentCopy.CustomFields["LoadingDate"];
                return DateTime.Now.Date;
            }
            set
            {
                EditedAppointmentCopy.CustomFields["LoadingDate"] = value;
            }
        }

        /// <summary>
        /// Uses the same today-at-midnight fallback as the copy's getter, so two empty fields
        /// compare equal on the same day.
        /// </summary>
        DateTime SourceCustomLoadingDate
        {
            get
            {
                if (this.SourceAppointment.CustomFields["LoadingDate"] != null)
                    return (DateTime)SourceAppointment.CustomFields["LoadingDate"];
                return DateTime.Now.Date;
            }

            set { SourceAppointment.CustomFields["LoadingDate"] = value; }
        }
        #endregion
        /// <summary>
        /// Does no setup of its own and passes the scheduler and the appointment straight to the
        /// base controller.
        /// </summary>
        public OrderDetailsFormController(SchedulerControl control, Appointment apt) : base(control, apt)
        {
        }
        /// <summary>
        /// Defers to the base check first, then flags a change in UOM (ordinal string compare,
        /// where null equals null) or in Qty. Example: source 100 and copy 100.0 count as
        /// unchanged; copy 80 counts as changed.
        /// </summary>
        public override bool IsAppointmentChanged()
        {
            if (base.IsAppointmentChanged()) return true;
            return SourceCustomUOM != CustomUOM ||
                !(SourceCustomQty == CustomQty)
                ;
        }
        /// <summary>
        /// Copies only UOM and Qty to the source. If the copy's Qty is null, CustomQty returns 0,
        /// so the source receives a boxed 0.0 instead of null.
        /// </summary>
        protected override void ApplyCustomFieldsValues()
        {
            this.SourceCustomUOM = CustomUOM;
            this.SourceCustomQty = CustomQty;
        }

        /// <summary>
        /// Always returns true, so any time overlap of this appointment is reported as resolved.
        /// </summary>
        public override bool IsConflictResolved()
        {
            return true;
        }


    }
}
