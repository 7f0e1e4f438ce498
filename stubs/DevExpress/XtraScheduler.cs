// Stand-in for DevExpress (not served here): the scheduler, its storage, the appointment form
// controller and the resource editor, written from the planner's calls. The scheduler draws one
// row per resource, with each appointment as a box showing its subject and times.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraScheduler
{
    /// <summary>
    /// Imitates the scheduler with plain lists and ordinary WinForms controls, and paints its own
    /// resource rows. In the library, AppointmentStorage and ResourceStorage are storage objects
    /// that keep their items in an Items collection, and the scheduler draws its own day, week and
    /// timeline views instead.
    /// </summary>
    public class CustomFieldCollection
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>
        /// An unset field reads as null.
        /// </summary>
        public object this[string name]
        {
            get { return values.TryGetValue(name, out object value) ? value : null; }
            set { values[name] = value; }
        }

        internal void CopyFrom(CustomFieldCollection other)
        {
            values.Clear();
            foreach (var pair in other.values) values[pair.Key] = pair.Value;
        }
    }

    public class Appointment
    {
        public string Subject { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public object ResourceId { get; set; }
        public CustomFieldCollection CustomFields { get; } = new CustomFieldCollection();

        public Appointment Copy()
        {
            var copy = new Appointment();
            copy.CopyFrom(this);
            return copy;
        }

        internal void CopyFrom(Appointment other)
        {
            Subject = other.Subject;
            Start = other.Start;
            End = other.End;
            ResourceId = other.ResourceId;
            CustomFields.CopyFrom(other.CustomFields);
        }
    }

    public class Resource
    {
        public Resource(object id, string caption) { Id = id; Caption = caption; }
        public object Id { get; }
        public string Caption { get; }
    }

    public class AppointmentStorage : List<Appointment> { }
    public class ResourceStorage : List<Resource> { }

    public class SchedulerDataStorage
    {
        public AppointmentStorage Appointments { get; } = new AppointmentStorage();
        public ResourceStorage Resources { get; } = new ResourceStorage();
    }

    public class AppointmentFormEventArgs : EventArgs
    {
        public AppointmentFormEventArgs(Appointment appointment) { Appointment = appointment; }
        public Appointment Appointment { get; }
        public bool Handled { get; set; }
    }

    /// <summary>
    /// Resources in rows, appointments as boxes along the time line from the first appointment's
    /// start to the last one's end, whole hours. A click selects an appointment (Ctrl+click adds to the
    /// selection); a double click raises EditAppointmentFormShowing.
    /// </summary>
    public class SchedulerControl : Control
    {
        const int CaptionWidth = 90, HeaderHeight = 20, LaneHeight = 26;
        readonly List<(Appointment appointment, Rectangle bounds)> drawn = new List<(Appointment, Rectangle)>();

        public SchedulerControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = Color.White;
        }

        public SchedulerDataStorage Storage { get; set; } = new SchedulerDataStorage();
        public List<Appointment> SelectedAppointments { get; } = new List<Appointment>();

        public event EventHandler<AppointmentFormEventArgs> EditAppointmentFormShowing;

        /// <summary>
        /// Redraws after the storage changed; a selected appointment no longer stored is dropped.
        /// </summary>
        public void RefreshData()
        {
            SelectedAppointments.RemoveAll(a => !Storage.Appointments.Contains(a));
            Invalidate();
        }

        public void SelectAppointment(Appointment appointment, bool add = false)
        {
            if (!add) SelectedAppointments.Clear();
            if (appointment != null && !SelectedAppointments.Contains(appointment)) SelectedAppointments.Add(appointment);
            Invalidate();
        }

        private Appointment AppointmentAt(Point point)
        {
            return drawn.LastOrDefault(d => d.bounds.Contains(point)).appointment;
        }

        public void ShowEditAppointmentForm(Appointment appointment)
        {
            // The handler's Handled flag is never read, so no form ever appears here. The
            // library's scheduler shows its own appointment form when no handler sets Handled.
            EditAppointmentFormShowing?.Invoke(this, new AppointmentFormEventArgs(appointment));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            SelectAppointment(AppointmentAt(e.Location), (ModifierKeys & Keys.Control) != 0);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            var appointment = AppointmentAt(e.Location);
            // A double click on empty space does nothing here. The library's scheduler opens a
            // form for a new appointment in that cell.
            if (appointment != null) ShowEditAppointmentForm(appointment);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            drawn.Clear();
            var g = e.Graphics;
            var appointments = Storage.Appointments;
            DateTime from = appointments.Count == 0 ? DateTime.Today : appointments.Min(a => a.Start);
            from = from.Date.AddHours(from.Hour);
            DateTime to = appointments.Count == 0 ? from : appointments.Max(a => a.End);
            to = to.Date.AddHours(to.Hour + 1);
            double pixelsPerMinute = Math.Max(1, Width - CaptionWidth - 4) / (to - from).TotalMinutes;
            Func<DateTime, int> x = t => CaptionWidth + (int)((t - from).TotalMinutes * pixelsPerMinute);

            int step = (int)Math.Max(1, Math.Ceiling(80 / (pixelsPerMinute * 60)));
            for (DateTime hour = from; hour <= to; hour = hour.AddHours(step))
            {
                g.DrawLine(Pens.Gainsboro, x(hour), 0, x(hour), Height);
                TextRenderer.DrawText(g, hour.ToString("dd.MM HH:mm"), Font, new Point(x(hour) + 2, 2), Color.Gray);
            }

            int top = HeaderHeight;
            foreach (var resource in Storage.Resources)
            {
                // Overlapping appointments of a resource go into lanes one under the other.
                var laneEnds = new List<DateTime>();
                var placed = new List<(Appointment appointment, int lane)>();
                foreach (var appointment in appointments.Where(a => Equals(a.ResourceId, resource.Id)).OrderBy(a => a.Start))
                {
                    int lane = laneEnds.FindIndex(end => end <= appointment.Start);
                    if (lane < 0) { lane = laneEnds.Count; laneEnds.Add(appointment.End); }
                    else laneEnds[lane] = appointment.End;
                    placed.Add((appointment, lane));
                }
                g.DrawLine(Pens.Silver, 0, top, Width, top);
                int rowHeight = Math.Max(1, laneEnds.Count) * LaneHeight + 6;
                TextRenderer.DrawText(g, resource.Caption, Font, new Rectangle(2, top, CaptionWidth - 4, rowHeight), ForeColor, TextFormatFlags.VerticalCenter);
                foreach (var (appointment, lane) in placed)
                {
                    var bounds = new Rectangle(x(appointment.Start), top + 3 + lane * LaneHeight, Math.Max(4, x(appointment.End) - x(appointment.Start)), LaneHeight - 3);
                    bool selected = SelectedAppointments.Contains(appointment);
                    g.FillRectangle(selected ? Brushes.LightSkyBlue : Brushes.Lavender, bounds);
                    g.DrawRectangle(selected ? Pens.Navy : Pens.SteelBlue, bounds);
                    TextRenderer.DrawText(g, $"{appointment.Subject}  {appointment.Start:HH:mm}-{appointment.End:HH:mm}", Font, bounds, Color.Black, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                    drawn.Add((appointment, bounds));
                }
                top += rowHeight;
            }
        }
    }
}

namespace DevExpress.XtraScheduler.UI
{
    /// <summary>
    /// Edits a copy of an appointment; ApplyChanges writes the copy back to the source.
    /// </summary>
    public class AppointmentFormController
    {
        public AppointmentFormController(SchedulerControl control, Appointment apt)
        {
            Control = control;
            SourceAppointment = apt;
            EditedAppointmentCopy = apt.Copy();
        }

        public SchedulerControl Control { get; }
        public Appointment SourceAppointment { get; }
        public Appointment EditedAppointmentCopy { get; }

        /// <summary>
        /// Compares the base fields: subject, start, end and resource.
        /// </summary>
        public virtual bool IsAppointmentChanged()
        {
            return SourceAppointment.Subject != EditedAppointmentCopy.Subject || SourceAppointment.Start != EditedAppointmentCopy.Start
                || SourceAppointment.End != EditedAppointmentCopy.End || !Equals(SourceAppointment.ResourceId, EditedAppointmentCopy.ResourceId);
        }

        public void ApplyChanges()
        {
            SourceAppointment.Subject = EditedAppointmentCopy.Subject;
            SourceAppointment.Start = EditedAppointmentCopy.Start;
            SourceAppointment.End = EditedAppointmentCopy.End;
            SourceAppointment.ResourceId = EditedAppointmentCopy.ResourceId;
            ApplyCustomFieldsValues();
        }

        protected virtual void ApplyCustomFieldsValues() { }

        /// <summary>
        /// True when no other appointment of the same resource overlaps the edited copy.
        /// </summary>
        public virtual bool IsConflictResolved()
        {
            var copy = EditedAppointmentCopy;
            return !Control.Storage.Appointments.Any(a => a != SourceAppointment && Equals(a.ResourceId, copy.ResourceId) && a.Start < copy.End && copy.Start < a.End);
        }
    }

    public class RepositoryItemAppointmentResourceEdit : ISupportInitialize
    {
        readonly ComboBox owner;
        internal RepositoryItemAppointmentResourceEdit(ComboBox owner) { this.owner = owner; }

        /// <summary>
        /// AllowNullInput and Buttons are only stored, and nothing reads them. In the library they
        /// decide whether the value can be cleared and which buttons the editor draws.
        /// </summary>
        public DefaultBoolean AllowNullInput { get; set; }
        public List<EditorButton> Buttons { get; } = new List<EditorButton>();
        public ComboBox.ObjectCollection Items { get { return owner.Items; } }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>
    /// Chooses a resource of the storage: a leading empty item, then each resource by caption.
    /// ResourceId and EditValue are the chosen resource's id.
    /// </summary>
    public class AppointmentResourceEdit : ComboBox
    {
        SchedulerDataStorage storage;

        public AppointmentResourceEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            DisplayMember = "Caption";
            Properties = new RepositoryItemAppointmentResourceEdit(this);
        }

        public RepositoryItemAppointmentResourceEdit Properties { get; }
        public SchedulerControl SchedulerControl { get; set; }

        public SchedulerDataStorage Storage
        {
            get { return storage; }
            set
            {
                storage = value;
                Items.Clear();
                // The empty item is added every time, whatever AllowNullInput holds.
                Items.Add(new Resource(null, ""));
                foreach (var resource in value.Resources) Items.Add(resource);
            }
        }

        public object ResourceId
        {
            get { return (SelectedItem as Resource)?.Id; }
            set { SelectedItem = Items.Cast<Resource>().FirstOrDefault(r => Equals(r.Id, value)); }
        }

        public object EditValue { get { return ResourceId; } set { ResourceId = value; } }
    }
}
