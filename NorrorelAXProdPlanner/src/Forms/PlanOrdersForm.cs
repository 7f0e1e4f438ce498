/*
 * The planner's main window, built in code, acting as the IPlanOrdersView that its PlanOrdersView
 * presenter drives. The constructor picks the ERP connector for the tenant and stores it with the
 * settings in BasePresenter's shared statics. It then adds the buttons and hands the view to the
 * presenter; on Load it asks for the calendar and then the orders. Any order update rebuilds all
 * scheduler appointments in ShowOrders and keeps the appointment-to-order map in step, whether it
 * comes from a new Orders list, a change to that list, new mixers or a button click. Moves and
 * detail edits mark the affected orders as changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using Norrorel.AX.ProdPlanner.Contracts;
using Norrorel.AX.ProdPlanner.Controls;
using Norrorel.AX.ProdPlanner.DataAccess.Contracts.Models;
using Norrorel.AX.ProdPlanner.Presenter;
using Norrorel.AX.ProdPlanner.Service;
using Norrorel.AX.ProdPlanner.UI;
using Norrorel.AX.ProdPlanner.Utils;

namespace Norrorel.AX.ProdPlanner.Forms
{
    /// <summary>
    /// The planner main window: the orders on their mixers in the scheduler, the message list and
    /// a status line; each button raises its event for the presenter with the selected orders.
    /// </summary>
    public class PlanOrdersForm : XtraForm, IPlanOrdersView
    {
        private readonly SchedulerControl scheduler = new SchedulerControl { Name = "scheduler", Dock = DockStyle.Fill };
        private readonly ListBox lstMessages = new ListBox { Name = "lstMessages", Dock = DockStyle.Bottom, Height = 110, IntegralHeight = false };
        private readonly Label lblStatus = new Label { Name = "lblStatus", Dock = DockStyle.Bottom, Height = 20, TextAlign = ContentAlignment.MiddleLeft };
        private readonly FlowLayoutPanel pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32, Padding = new Padding(2) };
        /// <summary>
        /// Links each appointment now in the scheduler to its order; ShowOrders rebuilds it
        /// together with the appointments, and every lookup assumes the appointment came from the
        /// latest rebuild.
        /// </summary>
        private readonly Dictionary<Appointment, ProductionOrder> appointmentOrders = new Dictionary<Appointment, ProductionOrder>();
        /// <summary>
        /// The presenter adds messages through Messages; the ListChanged handler in the constructor
        /// writes each added one to lstMessages.
        /// </summary>
        private readonly BindingList<OutputMessage> messages = new BindingList<OutputMessage>();
        private readonly PlanOrdersView presenter = new PlanOrdersView();
        /// <summary>
        /// Replaced, not refilled, when Orders is set; each new list gets its own ListChanged
        /// handler.
        /// </summary>
        private BindingList<ProductionOrder> orders = new BindingList<ProductionOrder>();
        private List<Mixer> mixers = new List<Mixer>();
        private DateTime lastRefresh, calendarFirst, calendarLast;
        private bool showSplash, blockedForRelease, stockForRelease;

        public event EventHandler Loadd365Settings;
        public event EventHandler<EventArgs> LoadProdOrders;
        public event EventHandler<EventArgs> RefreshOrders;
        public event EventHandler SaveProdOrders;
        public event EventHandler<EventArgs> LoadCalendar;
        public event EventHandler<SelectedOrdersIDEventArgs> GroupProdOrders;
        public event EventHandler<SelectedOrdersIDEventArgs> UngroupProdOrders;
        public event EventHandler<SelectedOrdersIDEventArgs> ReleaseProdOrders;
        public event EventHandler<SelectedOrdersIDEventArgs> ReloadBOM;
        public event EventHandler<SelectedOrdersIDEventArgs> CheckStock;
        public event EventHandler<SelectedOrdersIDEventArgs> Print;
        public event EventHandler<SplitOrderEventArgs> SplitProdOrder;
        public event EventHandler<SelectedOrderEventArgs> ChangeBatches;
        public event EventHandler<DelayOrderEventArgs> DelayOrders;

        /// <summary>
        /// The tenant's D365 settings choose the connector; a tenant without them plans on the demo data.
        /// </summary>
        public PlanOrdersForm(string userEmail, string userName, TenantInfo tenant)
        {
            UserIdentifier = userEmail;
            Text = $"Production Planner - {tenant.Name} - {userName}";
            ClientSize = new Size(1100, 650);
            StartPosition = FormStartPosition.CenterScreen;

            BasePresenter.Settings = Utils.Settings.AppSettings;
            // These statics are shared by every presenter, so they are set here before the Load
            // handler raises the first events; a second planner window would replace them for all.
            BasePresenter.Service = tenant.D365 == null ? new DefaultConnector() : new D365Connector(tenant.D365);

            AddButton("btnRefresh", "Refresh", () => RefreshOrders?.Invoke(this, EventArgs.Empty));
            AddButton("btnSave", "Save", () => SaveProdOrders?.Invoke(this, EventArgs.Empty));
            // Group, Ungroup and Change batches do nothing without a selection, while Release,
            // Reload BOM, Check stock and Print raise their events even with an empty ID list.
            AddButton("btnGroup", "Group", () => { if (SelectedOrder() != null) GroupProdOrders?.Invoke(this, SelectedIds()); });
            AddButton("btnUngroup", "Ungroup", () => { if (SelectedOrder() != null) UngroupProdOrders?.Invoke(this, SelectedIds()); });
            AddButton("btnRelease", "Release", () => ReleaseProdOrders?.Invoke(this, SelectedIds()));
            AddButton("btnSplit", "Split", SplitSelected);
            AddButton("btnReloadBOM", "Reload BOM", () => ReloadBOM?.Invoke(this, SelectedIds()));
            AddButton("btnCheckStock", "Check stock", () => CheckStock?.Invoke(this, SelectedIds()));
            AddButton("btnPrint", "Print", () => Print?.Invoke(this, SelectedIds()));
            AddButton("btnChangeBatches", "Change batches", () => { if (SelectedOrder() != null) ChangeBatches?.Invoke(this, new SelectedOrderEventArgs { Order = SelectedOrder() }); });
            AddButton("btnMoveOrders", "Move orders", MoveOrders);
            AddButton("btnAbout", "About", () => { using (var about = new AboutBox()) about.ShowDialog(this); });

            // WinForms docks the later-added controls first. The scheduler, added first, therefore
            // fills whatever the button bar, message list and status line leave, and the status
            // line ends up below the message list.
            Controls.Add(scheduler);
            Controls.Add(pnlButtons);
            Controls.Add(lstMessages);
            Controls.Add(lblStatus);
            // Only additions are mirrored; removing or clearing messages leaves the list box as it
            // is. Each line is stamped with the time it is added, and TopIndex scrolls to the
            // newest line.
            messages.ListChanged += (o, e) =>
            {
                if (e.ListChangedType == ListChangedType.ItemAdded)
                {
                    var m = messages[e.NewIndex];
                    lstMessages.Items.Add($"{DateTime.Now:HH:mm:ss} [{(ErrorLevel)m.ErrorLevel}] {m.Message}");
                    lstMessages.TopIndex = lstMessages.Items.Count - 1;
                }
            };
            scheduler.EditAppointmentFormShowing += (o, e) => EditOrder(e.Appointment);

            presenter.SetView(this);
            Load += (o, e) =>
            {
                Icon = Utils.Settings.GetApplicationImage();
                // Raised after the icon is set, the calendar request before the orders request.
                LoadCalendar?.Invoke(this, EventArgs.Empty);
                LoadProdOrders?.Invoke(this, EventArgs.Empty);
            };
        }

        public ApplicationSettings Settings { get; set; }
        public string UserIdentifier { get; }
        public IList<OutputMessage> Messages { get { return messages; } }
        public List<WorkingDay> Calendar { get; set; }
        public List<WorkingDay> HolidayWorkingDays { get; set; }
        public DateTime CalendarFirstDate { get { return calendarFirst; } set { calendarFirst = value; ShowStatus(); } }
        public DateTime CalendarLastDate { get { return calendarLast; } set { calendarLast = value; ShowStatus(); } }
        public List<string> LinkGroupIds { get; set; }

        public IList<ProductionOrder> Orders
        {
            get { return orders; }
            set
            {
                // Adds and removes made through the list the presenter gets back raise ListChanged
                // and rebuild the scheduler; the direct ShowOrders call covers the new list
                // itself.
                orders = new BindingList<ProductionOrder>(value);
                orders.ListChanged += (o, e) => ShowOrders();
                ShowOrders();
            }
        }

        public List<Mixer> Mixers
        {
            get { return mixers; }
            set
            {
                mixers = value;
                scheduler.Storage.Resources.Clear();
                // Resources are ordered by MixerId and keyed by it, the same value ShowOrders puts
                // in each appointment's ResourceId.
                scheduler.Storage.Resources.AddRange(value.OrderBy(m => m.MixerId).Select(m => new Resource(m.MixerId, m.Description)));
                ShowOrders();
            }
        }

        public DateTime LastRefreshDateTime { get { return lastRefresh; } set { lastRefresh = value; ShowStatus(); } }
        public bool ShowSplashScreen { get { return showSplash; } set { showSplash = value; ShowStatus(); } }
        public bool IsBlockedForRelease { get { return blockedForRelease; } set { blockedForRelease = value; ShowStatus(); } }
        public bool IsStockForRelease { get { return stockForRelease; } set { stockForRelease = value; ShowStatus(); } }

        private void AddButton(string name, string text, Action action)
        {
            var button = new SimpleButton { Name = name, Text = text, AutoSize = true };
            button.Click += (o, e) =>
            {
                // Calling ShowOrders after each action redraws whatever the handlers changed, even
                // changes that raise no ListChanged.
                action();
                ShowOrders();
            };
            pnlButtons.Controls.Add(button);
        }

        private void ShowStatus()
        {
            // A last refresh that was never set is DateTime's default and shows as "-". For
            // example, showSplash true, no refresh and nothing blocked gives "Loading orders,
            // please wait...   Last refresh: -   Blocked for release: no ...".
            lblStatus.Text = (showSplash ? "Loading orders, please wait...   " : "")
                + $"Last refresh: {(lastRefresh == default ? "-" : lastRefresh.ToString("g"))}   Blocked for release: {(blockedForRelease ? "yes" : "no")}   Stock for release: {(stockForRelease ? "yes" : "no")}   Calendar: {CalendarFirstDate:d} - {CalendarLastDate:d}";
        }

        /// <summary>
        /// Rebuilds the appointments from the orders; the orders selected before stay selected.
        /// </summary>
        private void ShowOrders()
        {
            // The selection is kept as orders, because the appointments are about to be replaced.
            // After the rebuild the new appointments of those same orders are selected again, and
            // orders no longer in the list drop out.
            var selected = scheduler.SelectedAppointments.Select(a => appointmentOrders[a]).ToList();
            appointmentOrders.Clear();
            scheduler.Storage.Appointments.Clear();
            foreach (var order in orders)
            {
                var apt = new Appointment { Subject = order.OrderId, Start = order.StartDate, End = order.EndDate, ResourceId = order.MixerId };
                apt.CustomFields["Name"] = order.Name;
                apt.CustomFields["Qty"] = order.Qty;
                apt.CustomFields["UOM"] = order.UOM;
                apt.CustomFields["ItemId"] = order.ItemId;
                apt.CustomFields["BatchId"] = order.BatchId;
                apt.CustomFields["SizeId"] = order.SizeId;
                apt.CustomFields["ItemCategory"] = order.ItemCategory;
                apt.CustomFields["CustomerName"] = order.CustomerName;
                apt.CustomFields["CarrierName"] = order.CarrierName;
                apt.CustomFields["BOMId"] = order.BOMId;
                apt.CustomFields["SalesId"] = order.SalesId;
                apt.CustomFields["GroupId"] = order.GroupId;
                apt.CustomFields["LinkGroupIndex"] = order.LinkGroupIndex;
                apt.CustomFields["Exported"] = order.Exported;
                apt.CustomFields["Released"] = order.Released;
                apt.CustomFields["PackingGroupType"] = order.PackingGroupType;
                apt.CustomFields["LoadingDate"] = order.LoadingDate;
                apt.CustomFields["ActualDuration"] = order.ActualDuration;
                // DurationTheoretical is in seconds: 5400 becomes 1:30:00.
                apt.CustomFields["TheoreticalDuration"] = TimeSpan.FromSeconds(order.DurationTheoretical);
                appointmentOrders[apt] = order;
                scheduler.Storage.Appointments.Add(apt);
            }
            scheduler.SelectedAppointments.Clear();
            scheduler.SelectedAppointments.AddRange(appointmentOrders.Where(p => selected.Contains(p.Value)).Select(p => p.Key));
            scheduler.RefreshData();
        }

        private SelectedOrdersIDEventArgs SelectedIds()
        {
            // IDs are the appointment subjects, which ShowOrders sets to OrderId.
            return new SelectedOrdersIDEventArgs { SelectedOrderIDs = scheduler.SelectedAppointments.Select(a => a.Subject).ToList() };
        }

        private ProductionOrder SelectedOrder()
        {
            // Only the first selected appointment counts; the result is null when nothing is
            // selected.
            var apt = scheduler.SelectedAppointments.FirstOrDefault();
            return apt == null ? null : appointmentOrders[apt];
        }

        private void SplitSelected()
        {
            var apt = scheduler.SelectedAppointments.FirstOrDefault();
            if (apt == null) return;
            var args = new SplitOrderEventArgs();
            using (var form = new SplitOrderForm(scheduler, apt, args))
            {
                // The split dialog fills args; the presenter hears about the split only when the
                // dialog returns OK.
                if (form.ShowDialog(this) == DialogResult.OK) SplitProdOrder?.Invoke(this, args);
            }
        }

        /// <summary>
        /// The orders the move shifts are marked to be saved.
        /// </summary>
        private void MoveOrders()
        {
            var order = SelectedOrder();
            if (order == null) return;
            var args = new DelayOrderEventArgs { CurrentOrder = order };
            using (var form = new CreateGapForm(args))
            {
                if (form.ShowDialog(this) != DialogResult.OK) return;
            }
            // Start dates are captured before the event and compared after the handlers return.
            // Each order whose start the presenter shifted is marked Changed, and an order it did
            // not move keeps its state.
            var starts = orders.ToDictionary(o => o, o => o.StartDate);
            DelayOrders?.Invoke(this, args);
            foreach (var moved in orders.Where(o => o.StartDate != starts[o])) moved.State = ChangeStatus.Changed;
        }

        /// <summary>
        /// A changed UOM or Qty is written back to the order, which is then marked to be saved.
        /// </summary>
        private void EditOrder(Appointment apt)
        {
            using (var form = new OrderDetailsForm(scheduler, apt))
            {
                if (form.ShowDialog(this) != DialogResult.OK) return;
            }
            // The dialog returns OK only when it found and applied a change, so the order takes
            // the appointment's UOM and Qty custom fields and is marked for saving.
            var order = appointmentOrders[apt];
            order.UOM = (string)apt.CustomFields["UOM"];
            order.Qty = (double)apt.CustomFields["Qty"];
            order.State = ChangeStatus.Changed;
            // This path starts from a scheduler event, not a button, so it rebuilds the
            // appointments itself.
            ShowOrders();
        }
    }
}
