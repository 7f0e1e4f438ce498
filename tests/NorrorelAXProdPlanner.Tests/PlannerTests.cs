/*
 * Drives the planning window end to end on the UI thread that Ui.Run provides. Each test opens
 * PlanOrdersForm and waits until it has loaded. It then selects scheduler appointments by their
 * subject and clicks named buttons as a user would. Any dialog that a click opens is answered by a
 * handler registered with Ui.OnDialog before the click. Results are read back from form.Orders,
 * the scheduler storage, form.Messages and the status label. Order data is changed directly on the
 * loaded ProductionOrder objects to set up a case, because the form and its scheduler work from
 * those same objects.
 */
using System;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.UI;
using Norrorel.AX.ProdPlanner.Contracts;
using Norrorel.AX.ProdPlanner.Controls;
using Norrorel.AX.ProdPlanner.DataAccess.Contracts.Models;
using Norrorel.AX.ProdPlanner.Forms;
using Norrorel.AX.ProdPlanner.Utils;
using Xunit;

namespace Norrorel.AX.ProdPlanner.Tests
{
    /// <summary>
    /// Planning through the main window on the demo connector, as a signed-in user with a
    /// tenant that has no D365 settings.
    /// </summary>
    public class PlannerTests
    {
        /// <summary>
        /// Opens the planner with new settings and the given tenant, which defaults to one named
        /// Demo. It returns only after the load has filled both Orders and Mixers and the splash
        /// screen is hidden. hideFinished sets the user option that leaves finished orders out of
        /// the load.
        /// </summary>
        internal static PlanOrdersForm OpenPlanner(TenantInfo tenant = null, bool hideFinished = false)
        {
            // A new settings object is created on each call, so options set by an earlier test do
            // not carry over. It is set before the form is built and shown, so the load sees it.
            Settings.AppSettings = new ApplicationSettings();
            Settings.AppSettings.UserOptions.DoNotShowFinshedOrders = hideFinished;
            var form = new PlanOrdersForm("planner@example.com", "Planner", tenant ?? new TenantInfo { Name = "Demo" });
            form.Show();
            // WaitFor pumps window messages, which lets the load run. All three parts of the
            // condition must hold, so the tests start from a fully loaded window rather than a
            // partly filled one.
            Ui.WaitFor(() => form.Orders.Count > 0 && form.Mixers.Count > 0 && !form.ShowSplashScreen);
            return form;
        }

        /// <summary>
        /// Searches the whole control tree of the form; Ui.Find throws unless exactly one control
        /// named "scheduler" exists.
        /// </summary>
        internal static SchedulerControl Scheduler(PlanOrdersForm form) => Ui.Find<SchedulerControl>(form, "scheduler");

        /// <summary>
        /// Selects, in the given order, the first appointment whose Subject equals each id; an id
        /// with no appointment makes First throw.
        /// </summary>
        internal static void Select(PlanOrdersForm form, params string[] orderIds)
        {
            var scheduler = Scheduler(form);
            // Starts from an empty selection so appointments selected by an earlier call do not
            // stay selected.
            scheduler.SelectAppointment(null);
            // The second argument keeps the appointments already selected, so several orders can
            // be selected at once, as grouping needs.
            foreach (var id in orderIds) scheduler.SelectAppointment(scheduler.Storage.Appointments.First(a => a.Subject == id), true);
        }

        /// <summary>
        /// PerformClick raises the button's Click event as a mouse click would, so any dialog it
        /// opens must have its handler registered beforehand.
        /// </summary>
        internal static void Click(PlanOrdersForm form, string button) => Ui.Find<SimpleButton>(form, button).PerformClick();

        /// <summary>
        /// Moves the orders from the selected one on through the Move orders dialog.
        /// </summary>
        internal static void MoveOrders(PlanOrdersForm form, bool later, string time, bool allMixers)
        {
            // The handler is registered before the click, so its timer is already running when the
            // dialog appears. later maps to radio index 1 and earlier to index 0; time is a span
            // text such as "02:00".
            Ui.OnDialog<CreateGapForm>(gap =>
            {
                Ui.Find<RadioGroup>(gap, "rgNextPrev").SelectedIndex = later ? 1 : 0;
                Ui.Find<TimeSpanEdit>(gap, "timeSpanEdit").Text = time;
                Ui.Find<CheckEdit>(gap, "chkAll").Checked = allMixers;
                Ui.Find<SimpleButton>(gap, "btnOk").PerformClick();
            });
            Click(form, "btnMoveOrders");
        }

        /// <summary>
        /// First throws when no loaded order has this id.
        /// </summary>
        static ProductionOrder Order(PlanOrdersForm form, string id) => form.Orders.First(o => o.OrderId == id);

        static string[] MessageTexts(PlanOrdersForm form) => form.Messages.Select(m => m.Message).ToArray();

        /// <summary>
        /// On the demo connector the load gives three mixers with ids "1" to "3" and seven orders.
        /// Order 104 is on mixer 2 with Qty 1000. LinkGroupIndex is a position in LinkGroupIds: for
        /// 104 it is 1, pointing to "1", and for 103 it is 2, pointing to "2". The calendar runs
        /// for 14 days from today.
        /// </summary>
        [Fact]
        public void LoadShowsOrdersOnTheirMixersWithCalendar() => Ui.Run(() =>
        {
            var form = OpenPlanner();
            var scheduler = Scheduler(form);
            Assert.Equal(new[] { "1", "2", "3" }, scheduler.Storage.Resources.Select(r => r.Id));
            Assert.Equal(7, scheduler.Storage.Appointments.Count);
            var order104 = scheduler.Storage.Appointments.Single(a => a.Subject == "104");
            Assert.Equal("2", order104.ResourceId);
            // Custom field values are boxed, so the expected value must be a double; an int 1000
            // would not equal a boxed double.
            Assert.Equal(1000d, order104.CustomFields["Qty"]);
            Assert.Equal(new[] { "xx", "1", "2" }, form.LinkGroupIds);
            Assert.Equal(1, order104.CustomFields["LinkGroupIndex"]);
            Assert.Equal(2, scheduler.Storage.Appointments.Single(a => a.Subject == "103").CustomFields["LinkGroupIndex"]);
            Assert.Equal(DateTime.Today, form.CalendarFirstDate);
            Assert.Equal(DateTime.Today.AddDays(13), form.CalendarLastDate);
            Assert.Equal(7, form.HolidayWorkingDays.Count);
            Assert.Contains("Last refresh", Ui.Find<System.Windows.Forms.Label>(form, "lblStatus").Text);
        });

        [Fact]
        public void HideFinishedOptionDropsFinishedOrders() => Ui.Run(() =>
        {
            // With the option on, 6 of the 7 demo orders remain and none of them is finished.
            var form = OpenPlanner(hideFinished: true);
            Assert.Equal(6, form.Orders.Count);
            Assert.DoesNotContain(form.Orders, o => o.ProdStatus == (int)Enums.ProdStatus.Finished);
        });

        [Fact]
        public void RefreshReadsTheOrdersAgain() => Ui.Run(() =>
        {
            var form = OpenPlanner();
            var first = form.LastRefreshDateTime;
            var before = form.Orders;
            Click(form, "btnRefresh");
            // The wait keys on LastRefreshDateTime moving past its earlier value, so it ends only
            // after a second load has finished.
            Ui.WaitFor(() => form.LastRefreshDateTime > first && !form.ShowSplashScreen);
            // Refresh replaces the Orders list with a new instance rather than filling the old
            // one.
            Assert.NotSame(before, form.Orders);
            Assert.Equal(7, Scheduler(form).Storage.Appointments.Count);
        });

        [Fact]
        public void OrderDetailsEditMarksTheOrderChangedAndSaveReloads() => Ui.Run(() =>
        {
            // Edits order 104 through its details dialog and checks that the change reaches both
            // the order and its appointment. It then saves and waits for the reload that follows.
            var form = OpenPlanner();
            var scheduler = Scheduler(form);
            Ui.OnDialog<OrderDetailsForm>(details =>
            {
                Assert.Contains(details.Controls.OfType<TextEdit>(), t => t.Text == "ana are mere3");
                Ui.Find<TextEdit>(details, "txtQty").Text = "500";
                Ui.Find<TextEdit>(details, "txtUOM").Text = "kg";
                Ui.Find<SimpleButton>(details, "btnOk").PerformClick();
            });
            // The handler registered above expects OrderDetailsForm to be the dialog that opening
            // an appointment shows.
            scheduler.ShowEditAppointmentForm(scheduler.Storage.Appointments.First(a => a.Subject == "104"));
            var edited = Order(form, "104");
            Assert.Equal(500, edited.Qty);
            Assert.Equal("kg", edited.UOM);
            Assert.Equal(ChangeStatus.Changed, edited.State);
            Assert.Equal(500d, scheduler.Storage.Appointments.First(a => a.Subject == "104").CustomFields["Qty"]);

            var saved = form.LastRefreshDateTime;
            Click(form, "btnSave");
            // The state is already reset when the click returns, before the reload has finished.
            Assert.Equal(ChangeStatus.NONE, edited.State);
            Ui.WaitFor(() => form.LastRefreshDateTime > saved && !form.ShowSplashScreen);
            // The reload reads the connector's data again, and that data still has Qty 1000 for
            // order 104.
            Assert.Equal(1000, Order(form, "104").Qty);
        });

        [Fact]
        public void OrderDetailsWithoutChangeLeavesTheOrder() => Ui.Run(() =>
        {
            var form = OpenPlanner();
            var scheduler = Scheduler(form);
            // Pressing OK without touching a field must leave the order in state NONE.
            Ui.OnDialog<OrderDetailsForm>(details => Ui.Find<SimpleButton>(details, "btnOk").PerformClick());
            scheduler.ShowEditAppointmentForm(scheduler.Storage.Appointments.First(a => a.Subject == "104"));
            Assert.Equal(ChangeStatus.NONE, Order(form, "104").State);
        });

        [Fact]
        public void GroupReplacesTheSelectedOrdersWithTheGroupOrder() => Ui.Run(() =>
        {
            // Grouping 104 alone removes it and adds the connector's group order, whose subject is
            // "xxx".
            var form = OpenPlanner();
            Select(form, "104");
            Click(form, "btnGroup");
            Assert.DoesNotContain(form.Orders, o => o.OrderId == "104");
            Assert.Contains(Scheduler(form).Storage.Appointments, a => a.Subject == "xxx");
            Assert.Contains("Grupped", MessageTexts(form));
        });

        [Fact]
        public void GroupIsRefusedWhenItemBatchSizeOrMixerDiffer() => Ui.Run(() =>
        {
            // Each pass first copies the item, batch, size and mixer of order 104 onto 103 and
            // then changes exactly one of them. Every refusal is therefore caused by a single
            // differing field.
            var form = OpenPlanner();
            var a = Order(form, "104");
            var b = Order(form, "103");
            Action<ProductionOrder>[] differences =
            {
                o => o.ItemId = "other",
                o => o.BatchId = "other",
                o => o.SizeId = "other",
                o => o.MixerId = "1",
            };
            foreach (var difference in differences)
            {
                b.ItemId = a.ItemId; b.BatchId = a.BatchId; b.SizeId = a.SizeId; b.MixerId = a.MixerId;
                difference(b);
                int count = form.Orders.Count;
                // The messages are cleared so that Assert.Single sees only the refusal from this
                // pass.
                form.Messages.Clear();
                Select(form, "104", "103");
                Click(form, "btnGroup");
                // A refused group leaves the order count unchanged.
                Assert.Equal(count, form.Orders.Count);
                var refusal = Assert.Single(form.Messages);
                Assert.Equal((int)ErrorLevel.Error, refusal.ErrorLevel);
                Assert.Equal("Orders 104 and 103 cannot be grouped: item, batch, size and mixer must be the same.", refusal.Message);
            }
        });

        [Fact]
        public void GroupUngroupAndChangeBatchesDoNothingWithoutSelection() => Ui.Run(() =>
        {
            var form = OpenPlanner();
            // ToList takes a copy, so later changes to form.Orders cannot alter the list being
            // compared; Assert.Equal compares the two element by element.
            var before = form.Orders.ToList();
            foreach (var button in new[] { "btnGroup", "btnUngroup", "btnChangeBatches" }) Click(form, button);
            Assert.Equal(before, form.Orders);
        });

        [Fact]
        public void UngroupReplacesTheGroupWithItsOrders() => Ui.Run(() =>
        {
            // Ungrouping 104 removes it and adds its orders 1001 and 1002 to the scheduler.
            var form = OpenPlanner();
            Select(form, "104");
            Click(form, "btnUngroup");
            Assert.DoesNotContain(form.Orders, o => o.OrderId == "104");
            Assert.Contains(Scheduler(form).Storage.Appointments, a => a.Subject == "1001");
            Assert.Contains(Scheduler(form).Storage.Appointments, a => a.Subject == "1002");
            Assert.Contains("UngroupOrder", MessageTexts(form));
        });

        [Fact]
        public void ReleaseExportsTheSelectedOrders() => Ui.Run(() =>
        {
            var form = OpenPlanner();
            Assert.False(Order(form, "101").Exported);
            Select(form, "101");
            Click(form, "btnRelease");
            Assert.True(Order(form, "101").Exported);
            // The custom field is boxed, so the expected value is the boxed bool true.
            Assert.Equal(true, Scheduler(form).Storage.Appointments.Single(a => a.Subject == "101").CustomFields["Exported"]);
            Assert.Contains("Released", MessageTexts(form));
        });

        [Fact]
        public void SplitPutsTheNewOrderOnTheChosenMixer() => Ui.Run(() =>
        {
            // Splits 200 off order 104 onto mixer 3. The new order, with subject "NEW", must carry
            // that mixer and that quantity.
            var form = OpenPlanner();
            Select(form, "104");
            Ui.OnDialog<SplitOrderForm>(split =>
            {
                Ui.Find<TextEdit>(split, "txtNewQty").Text = "200";
                Ui.Find<AppointmentResourceEdit>(split, "edResource").ResourceId = "3";
                Ui.Find<SimpleButton>(split, "btnOk").PerformClick();
            });
            Click(form, "btnSplit");
            var created = Scheduler(form).Storage.Appointments.Single(a => a.Subject == "NEW");
            Assert.Equal("3", created.ResourceId);
            Assert.Equal(200d, created.CustomFields["Qty"]);
            Assert.Contains("SplitProdOrder", MessageTexts(form));
        });

        [Fact]
        public void ReloadBomReloadsTheOrderLines() => Ui.Run(() =>
        {
            // After the reload, the first BOM line of order 104 and its last line hold the
            // connector's new item names.
            var form = OpenPlanner();
            Select(form, "104");
            Click(form, "btnReloadBOM");
            var lines = Order(form, "104").Lines;
            Assert.Equal("RELOADED", lines[0].ItemName);
            Assert.Equal("A new Item from new bom", lines.Last().ItemName);
            Assert.Contains("Reload BOM", MessageTexts(form));
        });

        [Fact]
        public void CheckStockChecksReleaseCodeThenStock() => Ui.Run(() =>
        {
            var form = OpenPlanner();
            // This is set to true first so the test shows that the check itself resets it to
            // false.
            form.IsStockForRelease = true;
            Select(form, "104");
            Click(form, "btnCheckStock");
            Assert.False(form.IsBlockedForRelease);
            Assert.False(form.IsStockForRelease);
            Assert.Contains("CheckStock", MessageTexts(form));
            Assert.Contains("Stock for release: no", Ui.Find<System.Windows.Forms.Label>(form, "lblStatus").Text);
        });

        [Fact]
        public void PrintPrintsTheFirstSelectedOrder() => Ui.Run(() =>
        {
            var form = OpenPlanner();
            // Two orders are selected, but exactly one message, "PRINT", results.
            Select(form, "104", "103");
            Click(form, "btnPrint");
            Assert.Equal(new[] { "PRINT" }, MessageTexts(form));
        });

        [Fact]
        public void ChangeBatchesSavesTheSubOrders() => Ui.Run(() =>
        {
            // Changing batches replaces the sub-order with the saved one and moves order 104 to
            // the end of Orders.
            var form = OpenPlanner();
            Select(form, "104");
            Click(form, "btnChangeBatches");
            Assert.Equal("cucu1 saved", Order(form, "104").SubOrders[0].OrderId);
            Assert.Equal("104", form.Orders.Last().OrderId);
            Assert.Contains("cucu1  100 State= READY", MessageTexts(form));
            Assert.Contains("ChangeBatchSizes", MessageTexts(form));
        });

        [Theory]
        [InlineData(true, false)]
        [InlineData(true, true)]
        [InlineData(false, false)]
        [InlineData(false, true)]
        public void MoveOrdersShiftsTheFollowingOrdersOnly(bool later, bool allMixers) => Ui.Run(() =>
        {
            var form = OpenPlanner();
            // The orders are placed tomorrow from 08:00, each at its hour offset for 30 minutes.
            // Order 104 then runs 09:00–09:30 and a two-hour move puts it at 11:00–11:30 or
            // 07:00–07:30.
            var start = DateTime.Today.AddDays(1).AddHours(8);
            // 104 on mixer 2 is the chosen order; 103 (mixer 2) and 101 (mixer 1) follow it, 102
            // (mixer 1) starts before it; 106, GR and the rest follow it but may not move.
            var plan = new (string id, string mixer, int hour, Enums.ProdStatus status)[]
            {
                ("102", "1", 0, Enums.ProdStatus.Created), ("104", "2", 1, Enums.ProdStatus.Created),
                ("103", "2", 2, Enums.ProdStatus.Started), ("101", "1", 3, Enums.ProdStatus.Scheduled),
                ("106", "2", 4, Enums.ProdStatus.Finished), ("GR", "2", 5, Enums.ProdStatus.Reported),
            };
            foreach (var p in plan)
            {
                // Where covers every order with the id, so all GR orders get the plan; afterwards
                // only the first GR order is made Confirmed.
                foreach (var o in form.Orders.Where(x => x.OrderId == p.id))
                {
                    o.MixerId = p.mixer; o.StartDate = start.AddHours(p.hour); o.EndDate = o.StartDate.AddMinutes(30); o.ProdStatus = (int)p.status;
                }
            }
            // Order 101 is set to Estimated after the loop, overriding Scheduled, so the first
            // move leaves it in place even with all mixers chosen.
            Order(form, "101").ProdStatus = (int)Enums.ProdStatus.Estimated;
            var confirmed = form.Orders.First(o => o.OrderId == "GR");
            confirmed.ProdStatus = (int)Enums.ProdStatus.Confirmed;
            // Keyed by the order objects themselves, so any order whose StartDate has changed
            // afterwards counts as moved.
            var before = form.Orders.ToDictionary(o => o, o => o.StartDate);

            Select(form, "104");
            MoveOrders(form, later, "02:00", allMixers);

            var shift = TimeSpan.FromHours(later ? 2 : -2);
            var moved = form.Orders.Where(o => o.StartDate != before[o]).Select(o => o.OrderId).OrderBy(id => id).ToArray();
            // In all four cases only 104 and 103 move: 102 starts earlier, 106 is Finished, the GR
            // orders are Reported or Confirmed and 101 is Estimated.
            Assert.Equal(new[] { "103", "104" }, moved);
            Assert.Equal(start.AddHours(1) + shift, Order(form, "104").StartDate);
            Assert.Equal(start.AddHours(1).AddMinutes(30) + shift, Order(form, "104").EndDate);
            Assert.Equal(2, form.Messages.Count);
            // The scheduler appointment follows the order's new start.
            Assert.Equal(start.AddHours(1) + shift, Scheduler(form).Storage.Appointments.Single(a => a.Subject == "104").Start);

            // A movable order on another mixer moves only with all mixers.
            Order(form, "101").ProdStatus = (int)Enums.ProdStatus.Scheduled;
            // Order 101 at 11:00 is now Scheduled, so a one-hour move shifts it only when all
            // mixers are chosen.
            MoveOrders(form, later, "01:00", allMixers);
            Assert.Equal(allMixers, Order(form, "101").StartDate != start.AddHours(3));
        });
    }
}
