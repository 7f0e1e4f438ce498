using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using Norrorel.AX.ProdPlanner.Contracts;
using Norrorel.AX.ProdPlanner.DataAccess.Contracts.Models;
using Norrorel.AX.ProdPlanner.Service;
using Norrorel.StandIn;
using Xunit;

namespace Norrorel.AX.ProdPlanner.Tests
{
    /// <summary>
    /// Planning through D365Connector against the stand-in directory and ERP service.
    /// </summary>
    public sealed class D365Tests : IDisposable
    {
        private readonly StandInServer server = SignInTests.StartServices();

        public D365Tests()
        {
            // The connector keeps its token for every instance; this ERP has issued none yet.
            typeof(D365Connector).GetField("_Token", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "");
        }

        public void Dispose() => server.Dispose();

        private ConnectionOptionsD365 Options(string secret = "stand-in-secret") => new ConnectionOptionsD365
        {
            D365ActiveDirectoryClientAppId = "prodplanner",
            D365ActiveDirectoryClientAppSecret = secret,
            D365ActiveDirectoryTenant = server.BaseAddress + "directory-tenant",
            D365ActiveDirectoryResource = server.BaseAddress + "erp",
            D365ProdPlannerServicePath = "api/services/ProdPlannerServices/ProdPlannerService",
        };

        private IAXConnector Connector() => new D365Connector(Options());

        /// <summary>
        /// Reads with the second argument true, which brings the orders' lines: with false,
        /// P-1001's Lines come back empty, and with true there are three. Result blocks on the
        /// task, so a failed read surfaces as an AggregateException.
        /// </summary>
        private static ProductionOrder Read(IAXConnector erp, string id) => erp.ReadProdOrders(DateTime.Now, true).Result.Single(o => o.OrderId == id);

        [Fact]
        public void ReadsMixersOrdersAndWorkingTime()
        {
            var erp = Connector();
            Assert.Equal(new[] { "M1", "M2", "M3" }, erp.ReadMixersForUser("planner@example.com").Select(m => m.MixerId));
            Assert.Equal(3, erp.ReadMixersForUserAsync("planner@example.com").Result.Count);

            var orders = erp.ReadProdOrders(DateTime.Now, false).Result;
            Assert.Equal(new[] { "P-1001", "P-1002", "P-1003", "P-1004" }, orders.Select(o => o.OrderId));
            Assert.Equal(DateTime.Today.AddHours(6), orders[0].StartDate);
            Assert.Empty(orders[0].Lines);
            Assert.Equal(3, Read(erp, "P-1001").Lines.Count);

            var days = erp.ReadWorkingTimeAsync(DateTime.Now).Result;
            // Fourteen days starting today. A day is open exactly when it is not a Sunday, and
            // WorkingTime[1], the second period of the first open day, starts at 14:00.
            Assert.Equal(14, days.Count);
            Assert.Equal(DateTime.Today, days[0].Day);
            Assert.All(days, d => Assert.Equal(d.Day.DayOfWeek != DayOfWeek.Sunday, d.Opened));
            Assert.Equal(new TimeSpan(14, 0, 0), days.First(d => d.Opened).WorkingTime[1].From);
            Assert.Equal("10.0.40 (stand-in)", erp.GetAXVersion());
        }

        [Fact]
        public void SaveSendsOnlyTheChangedOrders()
        {
            var erp = Connector();
            var orders = erp.ReadProdOrders(DateTime.Now, false).Result;
            // Nothing has been edited yet, and the test expects false for a save with no changed
            // order.
            Assert.False(erp.SaveProdOrders(orders));

            orders[1].Qty = 1200;
            orders[1].MixerId = "M2";
            // Only the order marked Changed counts as changed. The values are then read back
            // through Read to check that the new Qty and MixerId reached the ERP.
            orders[1].State = ChangeStatus.Changed;
            // Unchanged, so never sent: the ERP would refuse an order it does not know.
            orders.Add(new ProductionOrder { OrderId = "P-UNKNOWN", State = ChangeStatus.NONE });
            Assert.True(erp.SaveProdOrders(orders));
            var saved = Read(erp, "P-1002");
            Assert.Equal(1200, saved.Qty);
            Assert.Equal("M2", saved.MixerId);
        }

        [Fact]
        public void ErrorsFromTheErpFailReadAndSave()
        {
            var erp = Connector();
            var read = Assert.Throws<AggregateException>(() => erp.ReadProdOrders(DateTime.Now.AddDays(60), false).Result);
            Assert.Contains($"No production calendar for {DateTime.Today.AddDays(60):yyyy-MM-dd}.", read.InnerException.Message);

            // The list save turns the ERP's messages into a plain Exception with a fixed prefix.
            // The single-order SaveProdOrder below instead returns false and hands the same text
            // back through Response.
            var save = Assert.Throws<Exception>(() => erp.SaveProdOrders(new List<ProductionOrder> { new ProductionOrder { OrderId = "P-9999", State = ChangeStatus.Changed } }));
            Assert.Equal("Errors received from AX when saving production orders: Order P-9999 is unknown.", save.Message);

            Assert.False(erp.SaveProdOrder(new ProductionOrder { OrderId = "P-9999" }, out Response response));
            Assert.Equal("Order P-9999 is unknown.", response.Messages.Single().Message);
        }

        [Fact]
        public void SplitMovesTheQuantityOntoANewOrder()
        {
            var erp = Connector();
            // P-1001 holds 2000 kg, so moving 500 kg leaves 1500 on it. The 500 kg go onto a new
            // order on M2 that starts where the shortened original ends. The ERP's own message
            // comes first in the response, followed by "production order split".
            var result = erp.SplitProdOrder("P-1001", 500, "M2", out Response response);
            Assert.Equal("P-1001", result[0].OrderId);
            Assert.Equal(1500, result[0].Qty);
            Assert.Equal("M2", result[1].MixerId);
            Assert.Equal(500, result[1].Qty);
            Assert.Equal(result[0].EndDate, result[1].StartDate);
            Assert.Equal(new[] { $"Order P-1001 split: 500 kg moved to {result[1].OrderId} on M2.", "production order split" }, response.Messages.Select(m => m.Message));
            Assert.Equal(1500, Read(erp, "P-1001").Qty);

            // An unknown order gives an Error-level response instead of an exception; the returned
            // list is not checked.
            erp.SplitProdOrder("P-0000", 5, "M2", out response);
            Assert.Equal(ErrorLevel.Error, response.ErrorLevel);
        }

        [Fact]
        public void GroupMakesOneOrderAndUngroupSplitsItBack()
        {
            var erp = Connector();
            var orders = erp.ReadProdOrders(DateTime.Now, true).Result;
            var first = erp.GroupOrders(orders.Take(2).ToList(), out Response response);
            Assert.Same(orders[0], first);
            // The group's id is known only from the message, so the test takes its last word and
            // trims the full stop: "... grouped into X." yields X. The next assertion then checks
            // the whole sentence with that id.
            string groupId = response.Messages[0].Message.Split(' ').Last().TrimEnd('.');
            Assert.Equal($"Orders P-1001, P-1002 grouped into {groupId}.", response.Messages[0].Message);
            Assert.StartsWith("orders has been grouped", response.Messages[1].Message);

            var group = Read(erp, groupId);
            // 3000 kg is P-1001's 2000 plus the 1000 that P-1002 must hold. The group spans 06:00
            // to 09:00, and its members no longer appear in the plain read.
            Assert.Equal(3000, group.Qty);
            Assert.Equal(DateTime.Today.AddHours(6), group.StartDate);
            Assert.Equal(DateTime.Today.AddHours(9), group.EndDate);
            Assert.DoesNotContain(erp.ReadProdOrders(DateTime.Now, false).Result, o => o.OrderId == "P-1001");

            // Ungrouping returns the members in their original order, and the group id disappears
            // from the next read.
            var members = erp.UngroupOrder(group, out response);
            Assert.Equal(new[] { "P-1001", "P-1002" }, members.Select(o => o.OrderId));
            Assert.StartsWith("orders has been separated", response.Messages.Last().Message);
            Assert.DoesNotContain(erp.ReadProdOrders(DateTime.Now, false).Result, o => o.OrderId == groupId);
        }

        [Fact]
        public void ReleaseMarksTheOrdersReleased()
        {
            var erp = Connector();
            // P-1003 is fetched through Read, and the released flag is checked both on the
            // returned order and on a fresh read from the ERP.
            var released = erp.ReleaseOrders(new List<ProductionOrder> { Read(erp, "P-1003") }, out Response response);
            Assert.True(released.Single().Released);
            Assert.True(Read(erp, "P-1003").Released);
            Assert.Equal("Order P-1003 released.", response.Messages[0].Message);
        }

        [Fact]
        public void OrderWithLinesComesFromTheStoredLines()
        {
            var erp = Connector();
            var order = erp.ReadProdOrders(DateTime.Now, false).Result.First();
            var withLines = erp.GetOrderWithLines(order, true, out Response response);
            Assert.Equal(new[] { "RM-CEM", "RM-SAND", "PK-BAG" }, withLines.Lines.Select(l => l.ItemId));
            Assert.Equal("MySQL data has been updated", response.Messages.Single().Message);
        }

        [Fact]
        public void StockAndReleaseCodeAreCheckedForTheGivenOrders()
        {
            var erp = Connector();
            var orders = erp.ReadProdOrders(DateTime.Now, true).Result;
            // P-1001 is covered by stock. P-1003 needs 60 of RM-ADD while only 40 are in stock, so
            // CheckStock returns false, and the shortage is the only message.
            Assert.True(erp.CheckStock(orders.Take(1).ToList(), out Response response));
            Assert.Equal("Stock covers 1 order(s).", response.Messages.Single().Message);
            Assert.False(erp.CheckStock(orders.Where(o => o.OrderId == "P-1003").ToList(), out response));
            Assert.Equal("Not enough RM-ADD: 60 needed, 40 in stock.", response.Messages.Single().Message);

            // True from CheckReleaseCode means an order is blocked: P-1004, whose item FG-300 has
            // no release code, gives true with that message, while P-1001 gives false.
            Assert.False(erp.CheckReleaseCode(orders.Take(1).ToList(), out response));
            Assert.True(erp.CheckReleaseCode(orders.Where(o => o.OrderId == "P-1004").ToList(), out response));
            Assert.Equal("Order P-1004: item FG-300 has no release code.", response.Messages.Single().Message);
        }

        [Fact]
        public void ChangeBatchSizesStoresTheBatches()
        {
            var erp = Connector();
            var order = Read(erp, "P-1001");
            // A third batch of 500 kg on top of P-1001's 2000 kg makes 2500 kg. The ERP stores all
            // three batches and reports the new total back.
            order.SubOrders.Add(new SubOrder { OrderId = "P-1001-3", Qty = 500, Status = SubOrderStatus.READY });
            var changed = erp.ChangeBatchSizes(order, out Response response);
            Assert.Equal(2500, changed.Qty);
            Assert.Equal(3, Read(erp, "P-1001").SubOrders.Count);
            Assert.Equal("Order P-1001: 3 batch(es), 2500 kg.", response.Messages[0].Message);
        }

        [Fact]
        public void TheTokenIsFetchedOnceAndReused()
        {
            Connector().ReadMixersForUser("a");
            Connector().GetAXVersion();
            Connector().ReadWorkingTimeAsync(DateTime.Now).Wait();
            Assert.Equal(1, server.TokenRequests);
        }

        [Fact]
        public void MissingSettingsAndRefusedCredentialsFailTheConnection()
        {
            var options = Options();
            options.D365ActiveDirectoryTenant = " ";
            var missing = Assert.Throws<Exception>(() => new D365Connector(options).GetAXVersion());
            Assert.Equal("D365ActiveDirectoryTenant is mandatory", missing.Message);

            Assert.Throws<d365ConnectionException>(() => new D365Connector(Options("wrong")).GetAXVersion());
            Assert.Equal(1, server.TokenRequests);
        }

        [Fact]
        public void MainWindowPlansOnTheErp() => Ui.Run(() =>
        {
            var form = PlannerTests.OpenPlanner(new TenantInfo { Name = "D365", D365 = Options() });
            var scheduler = PlannerTests.Scheduler(form);
            Assert.Equal(new object[] { "M1", "M2", "M3" }, scheduler.Storage.Resources.Select(r => r.Id));
            Assert.Equal("M2", scheduler.Storage.Appointments.Single(a => a.Subject == "P-1003").ResourceId);

            PlannerTests.Select(form, "P-1004");
            PlannerTests.Click(form, "btnCheckStock");
            // Checking P-1004 leaves the window blocked for release, with the release-code message
            // last, which matches CheckReleaseCode returning true for that order.
            Assert.True(form.IsBlockedForRelease);
            Assert.Equal("Order P-1004: item FG-300 has no release code.", form.Messages.Last().Message);

            PlannerTests.Select(form, "P-1001", "P-1002");
            PlannerTests.Click(form, "btnReloadBOM");
            Assert.Equal(3, form.Orders.Single(o => o.OrderId == "P-1001").Lines.Count);
            Assert.Equal(2, form.Messages.Count(m => m.Message == "MySQL data has been updated"));

            PlannerTests.Select(form, "P-1003");
            Assert.Throws<NotSupportedException>(() => PlannerTests.Click(form, "btnPrint"));
        });

        [Fact]
        public void MovedOrdersAreSavedToTheErp() => Ui.Run(() =>
        {
            var form = PlannerTests.OpenPlanner(new TenantInfo { Name = "D365", D365 = Options() });
            Ui.WaitFor(() => form.CalendarLastDate != default);
            Assert.EndsWith($"Calendar: {DateTime.Today:d} - {DateTime.Today.AddDays(13):d}", Ui.Find<Label>(form, "lblStatus").Text);

            PlannerTests.Select(form, "P-1001");
            // P-1001 starts at 06:00, so a move of 01:30 puts it at 07:30. P-1002 is then expected
            // at 09:30, and P-1003, on M2, at 07:00.
            PlannerTests.MoveOrders(form, true, "01:30", false);
            var shown = form.Orders;
            PlannerTests.Click(form, "btnSave");
            // The wait ends only once form.Orders is a different list from the one shown before
            // the save and the splash screen is gone. The starts below are therefore checked on
            // the reloaded orders, not on the moved ones in memory.
            Ui.WaitFor(() => form.Orders != shown && !form.ShowSplashScreen);

            var starts = form.Orders.ToDictionary(o => o.OrderId, o => o.StartDate);
            Assert.Equal(DateTime.Today.AddHours(7.5), starts["P-1001"]);
            Assert.Equal(DateTime.Today.AddHours(9.5), starts["P-1002"]);
            Assert.Equal(DateTime.Today.AddHours(7), starts["P-1003"]);
        });
    }
}
