/*
 * Implements IAXConnector entirely in memory. Each read builds fixed sample mixers, calendars,
 * production orders and stock lines from scratch on every call. Most actions return a fixed result
 * together with a new Response holding a message that names the operation. The class keeps no
 * state between calls, so the only lasting effects are edits to objects the caller passes in:
 * SaveProdOrder, SaveProdOrders, ReleaseOrders, GetOrderWithLines and ChangeBatchSizes change the
 * given orders in place. Dates come from the system clock at call time, so repeated reads give
 * shifting start, end and loading times. The Task-returning methods wrap the synchronous ones.
 * They either complete at once or move the delayed order read onto a worker thread.
 */
using Norrorel.AX.ProdPlanner.Contracts;

namespace Norrorel.AX.ProdPlanner.Service
{
    /// <summary>
    /// Has no fields, so one call can affect a later one only through objects the caller keeps and
    /// passes back in.
    /// </summary>
    public class DefaultConnector : IAXConnector
    {
        /// <summary>
        /// Returns three available mixers with no Calendar attached. Use ReadMixersForUser when
        /// callers need working hours.
        /// </summary>
        public List<Mixer> ReadMixers()
        {
            // The mixers are added in the order 2, 3, 1. The returned MixerList keeps whatever
            // order AddMixer produces, so callers that need ids in sequence must sort them
            // themselves.
            Contracts.Mixers _ret = new Contracts.Mixers();
            _ret.AddMixer(new Contracts.Mixer { MixerId = "2", Description = "Mixer 2", IsAvailable = true });
            _ret.AddMixer(new Contracts.Mixer { MixerId = "3", Description = "Mixer 3", IsAvailable = true });
            _ret.AddMixer(new Contracts.Mixer { MixerId = "1", Description = "Mixer 1", IsAvailable = true });
            return _ret.MixerList;
        }

        /// <summary>
        /// Builds the same three mixers as ReadMixers, but attaches a fresh calendar to mixers 2
        /// and 3 on every call.
        /// </summary>
        public List<Mixer> ReadMixersForUser(string userId)
        {
            Mixers _ret = new Mixers();
            Calendar calendar = new Contracts.Calendar();
            // Mixer 2 gets the 08:00–12:00 and 16:00–17:00 shifts: 5 hours on each open day.
            calendar.WorkingDays = GetResWorkingTime(DateTime.Now);
            Calendar calendar2 = new Contracts.Calendar();
            // Mixer 3 gets the 11:00–12:00 and 17:00–20:00 shifts: 4 hours on each open day.
            calendar2.WorkingDays = GetResWorkingTime2(DateTime.Now);

            _ret.AddMixer(new Contracts.Mixer { MixerId = "2", Description = "Mixer 2", IsAvailable = true, Calendar = calendar });
            _ret.AddMixer(new Contracts.Mixer { MixerId = "3", Description = "Mixer 3", IsAvailable = true, Calendar = calendar2 });
            // Mixer 1 is added without setting Calendar, so code reading Mixer.Calendar must cope
            // with whatever default the Mixer type leaves there.
            _ret.AddMixer(new Contracts.Mixer { MixerId = "1", Description = "Mixer 1", IsAvailable = true });
            return _ret.MixerList;
        }

        /// <summary>
        /// Returns seven sample orders on mixers 1, 2 and 3, with start, end and loading dates
        /// taken from the clock. The Response always holds a single message.
        /// </summary>
        public List<ProductionOrder> ReadProdOrders(DateTime now, bool readLines, out Response axResponse)
        {
            // Blocks the calling thread for 3 seconds before any data is built. The Task-returning
            // overload exists so callers can avoid that wait.
            Thread.Sleep(3000);
            ProdOrder prodOrder = new ProdOrder();
            // Group-style entry with OrderId "GR" and GroupId "xx". It sets no quantity, item or
            // status, so those fields keep the ProductionOrder defaults.
            prodOrder.AddProdOrder(new ProductionOrder
            {
                Description = "Order 1",
                StartDate = DateTime.Now,
                EndDate = DateTime.Now.AddHours(1),
                MixerId = "2",
                GroupId = "xx",
                OrderId = "GR",
                State = ChangeStatus.NONE,
                LinkGroupId="1",

            });

            // Orders 2 to 6 each carry a different ProdStatus (Created, Estimated, Scheduled,
            // Started, Finished), stored as the enum's int value. Between them they cover every
            // status this connector ever returns.
            prodOrder.AddProdOrder(new ProductionOrder
            {
                Description = "Order 2",
                StartDate = DateTime.Now.AddHours(1),
                EndDate = DateTime.Now.AddHours(2),
                MixerId = "2",
                OrderId = "104",
                BatchId = "111",
                CustomerName = "DEMO",
                ItemId = "item1",
                Qty = 1000,
                UOM = "tone",
                ItemCategory = "cat1",
                LoadingDate = DateTime.Now.AddDays(3),
                Name = "ana are mere3",
                ProdStatus = (int)Enums.ProdStatus.Created,
                State = ChangeStatus.NONE,
                Exported = true,
                GroupId = "1",
                PackingGroupType = PackingGroupType.NONE,
                NewBOMAvailable= true,
                
                SalesId="cucubau",
                ExtraInfo = "bla bla blabla bla blabla bla blabla bla blabla bla blabla bla blabla bla bla",
                Released=true,
                LinkGroupId="1",
                ActualDuration = new TimeSpan(0, 30, 0),
                DurationTheoretical= 2700

            });
            prodOrder.AddProdOrder(new ProductionOrder
            {
                Description = "Order 3",
                StartDate = DateTime.Now,
                EndDate = DateTime.Now.AddHours(2),
                MixerId = "1",
                OrderId = "101",
                BatchId = "111",
                CustomerName = "DEMO",
                ItemId = "item2",
                Qty = 1000,
                UOM = "tone",
                ItemCategory = "cat1",
                LoadingDate = DateTime.Now.AddDays(3),
                Name = "ana are mere3",
                ProdStatus = (int)Enums.ProdStatus.Estimated,
                State = ChangeStatus.NONE,
                Exported = false,
                GroupId = "1",
                PackingGroupType = PackingGroupType.NONE,
                LinkGroupId = "1",
                ActualDuration = new TimeSpan(0, 30, 0),
                DurationTheoretical = 2700
            });

            
            // Orders 4, 5 and 6 share GroupId "2". Order 6 still uses LinkGroupId "1", so GroupId
            // and LinkGroupId do not partition the orders the same way.
            prodOrder.AddProdOrder(new ProductionOrder
            {
                Description = "Order 4",
                StartDate = DateTime.Now,
                EndDate = DateTime.Now.AddHours(1),
                MixerId = "1",
                OrderId = "102",
                BatchId = "111",
                CustomerName = "DEMO",
                ItemId = "item3",
                Qty = 1000,
                UOM = "tone",
                ItemCategory = "cat1",
                LoadingDate = DateTime.Now.AddDays(3),
                Name = "ana are mere3",
                ProdStatus = (int)Enums.ProdStatus.Scheduled,
                State = ChangeStatus.NONE,
                Exported = false,
                GroupId = "2",
                PackingGroupType = PackingGroupType.ONE_CHANGE_NO_GROUPS,
                NewBOMAvailable = true,
                Released = true,
                LinkGroupId="2",
                ActualDuration = new TimeSpan(0, 25, 0),
                DurationTheoretical = 2700
            });

            prodOrder.AddProdOrder(new ProductionOrder
            {
                Description = "Order 5",
                StartDate = DateTime.Now,
                EndDate = DateTime.Now.AddHours(1),
                MixerId = "2",
                OrderId = "103",
                BatchId = "111",
                CustomerName = "DEMO",
                ItemId = "item4",
                Qty = 1000,
                UOM = "tone",
                ItemCategory = "cat1",
                LoadingDate = DateTime.Now.AddDays(3),
                Name = "ana are mere3",
                ProdStatus = (int)Enums.ProdStatus.Started,
                State = ChangeStatus.NONE,
                Exported = true,
                GroupId = "2",
                PackingGroupType = PackingGroupType.Block7MNoRestingOneFilmType,
                Released = true,
                LinkGroupId = "2",
                ActualDuration = new TimeSpan(0, 30, 0),
                DurationTheoretical = 2700
            });

            prodOrder.AddProdOrder(new ProductionOrder
            {
                Description = "Order 6",
                StartDate = DateTime.Now,
                EndDate = DateTime.Now.AddHours(1),
                MixerId = "2",
                OrderId = "106",
                BatchId = "111",
                CustomerName = "DEMO",
                ItemId = "item5",
                Qty = 1000,
                UOM = "tone",
                ItemCategory = "cat1",
                LoadingDate = DateTime.Now.AddDays(3),
                Name = "ana are mere3",
                ProdStatus = (int)Enums.ProdStatus.Finished,
                State = ChangeStatus.NONE,
                Exported = true,
                GroupId = "2",
                PackingGroupType = PackingGroupType.Block7MNoRestingOneFilmType,
                Released = true,
                BOMId = "xxx",
                CarrierName = "DEMO",
                LinkGroupId="1",

                ActualDuration = new TimeSpan(0, 28, 0),
                DurationTheoretical = 2700
            });

            // Second entry with OrderId "GR" and GroupId "xx", this time on mixer 3. OrderId is
            // therefore not unique in the returned list, and a lookup by id can match either one.
            prodOrder.AddProdOrder(new ProductionOrder
            {
                Description = "Order 1",
                StartDate = DateTime.Now,
                EndDate = DateTime.Now.AddHours(1),
                MixerId = "3",
                GroupId = "xx",
                OrderId = "GR",
                State = ChangeStatus.NONE,
                LinkGroupId = "1",

            });

            

            // Lines and sub-orders are attached by position in ProdOrderList, not by OrderId. If
            // orders are added, removed or reordered above, different orders receive them. The
            // first five lines go to position 0: three packaging lines (one with a size) and two
            // non-packaging lines.
            prodOrder.ProdOrderList[0].AddProdOrderLine(new ProductionOrderLine() { ItemId = "000001", ItemName= "Item 1 packaging", IsPackaging = true }) ;
            prodOrder.ProdOrderList[0].AddProdOrderLine(new ProductionOrderLine() { ItemId = "000002", ItemName = "Item 2 packaging", IsPackaging = true, SizeId= "size1" });
            prodOrder.ProdOrderList[0].AddProdOrderLine(new ProductionOrderLine() { ItemId = "000003", ItemName = "Item 3 packaging", IsPackaging = true });
            prodOrder.ProdOrderList[0].AddProdOrderLine(new ProductionOrderLine() { ItemId = "000004", ItemName = "Item 4", IsPackaging = false });
            prodOrder.ProdOrderList[0].AddProdOrderLine(new ProductionOrderLine() { ItemId = "000005", ItemName = "Item 5", IsPackaging = false });


            // Position 1 gets a single packaging line with SizeId "test".
            prodOrder.ProdOrderList[1].AddProdOrderLine(new ProductionOrderLine() { ItemId = "00002", ItemName = "Item 2", IsPackaging = true, SizeId="test" });

            // Positions 0 and 1 each get four READY sub-orders of 100, 200, 300 and 400. Together
            // these total 1000, the same as the Qty set on "Order 2".
            prodOrder.ProdOrderList[0].AddSubOrder(new SubOrder() {OrderId="cucu1",Qty=100, Status= SubOrderStatus.READY });
            prodOrder.ProdOrderList[0].AddSubOrder(new SubOrder() { OrderId = "cucu2", Qty = 200, Status= SubOrderStatus.READY });
            prodOrder.ProdOrderList[0].AddSubOrder(new SubOrder() { OrderId = "cucu3", Qty = 300, Status= SubOrderStatus.READY });
            prodOrder.ProdOrderList[0].AddSubOrder(new SubOrder() { OrderId = "cucu4", Qty = 400, Status= SubOrderStatus.READY });

            prodOrder.ProdOrderList[1].AddSubOrder(new SubOrder() { OrderId = "cucu1", Qty = 100, Status= SubOrderStatus.READY });
            prodOrder.ProdOrderList[1].AddSubOrder(new SubOrder() { OrderId = "cucu2", Qty = 200, Status= SubOrderStatus.READY });
            prodOrder.ProdOrderList[1].AddSubOrder(new SubOrder() { OrderId = "cucu3", Qty = 300, Status= SubOrderStatus.READY });
            prodOrder.ProdOrderList[1].AddSubOrder(new SubOrder() { OrderId = "cucu4", Qty = 400, Status= SubOrderStatus.READY });




            // ErrorLevel.None appears only here; every other method reports ErrorLevel.Info.
            axResponse = new Response();
            axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.None, Message = "ReadProdOrders" });
            return prodOrder.ProdOrderList;
        }

        /// <summary>
        /// Task.FromResult completes before this method returns, so all the work runs on the
        /// caller's thread.
        /// </summary>
        public Task<List<Mixer>> ReadMixersForUserAsync(string userId)
        {
            return Task.FromResult(ReadMixersForUser(userId));
        }

        /// <summary>
        /// Runs the blocking read on a worker thread, so its sleep does not hold the caller.
        /// </summary>
        public Task<List<ProductionOrder>> ReadProdOrders(DateTime now, bool readLines)
        {
            // The Response from the synchronous read is discarded, so callers of this overload
            // never see its message.
            return Task.Run(() => ReadProdOrders(now, readLines, out Response axResponse));
        }

        /// <summary>
        /// The production calendar is the one of mixer "2".
        /// </summary>
        public Task<List<WorkingDay>> ReadWorkingTimeAsync(DateTime now)
        {
            // The calendar is built synchronously and returned as an already completed task.
            return Task.FromResult(GetResWorkingTime(now));
        }

        /// <summary>
        /// Deletes nothing. It always reports success and echoes the order id in the message.
        /// </summary>
        public bool DeleteProductionOrder(string orderId, out Response axResponse)
        {
            axResponse = new Response();
            axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = $"DeleteProductionOrder {orderId}" });
            return true;
        }

        /// <summary>
        /// Resets every order marked TO_CHANGE to NONE and returns true. There is no Response; a
        /// null list throws from Where.
        /// </summary>
        public bool SaveProdOrders(List<ProductionOrder> prodOrders)
        {

            // ToList takes a snapshot of the matching orders before the loop changes their State.
            foreach (var order in prodOrders.Where(x => x.State == ChangeStatus.TO_CHANGE).ToList())
            {
                order.State = ChangeStatus.NONE;
            }
            return true;

        }

        /// <summary>
        /// Builds 14 consecutive days starting at today's date from the clock. Open days get two
        /// shifts and closed days are left without working time.
        /// </summary>
        private List<WorkingDay> GetResWorkingTime(DateTime now)
        {
            Contracts.Calendar ret = new Contracts.Calendar();

            Contracts.WorkingTime w1 = new WorkingTime() { From = new TimeSpan(8, 0, 0), To = new TimeSpan(12, 00, 0) };
            Contracts.WorkingTime w2 = new WorkingTime() { From = new TimeSpan(16, 0, 0), To = new TimeSpan(17, 00, 0) };
            List<WorkingTime> list = new List<WorkingTime>();
            list.Add(w1);
            list.Add(w2);

            // Even offsets are open, so the pattern is today open, tomorrow closed, and so on.
            // Offsets 0, 2, 4, 6, 8, 10 and 12 give 7 open days; offset 13 is closed.
            for (int i = 0; i < 14; i++)
            {
                WorkingDay wd = new WorkingDay();
                wd.Day = DateTime.Now.Date.AddDays(i);
                wd.Opened = (((i % 2) == 0));
                if (wd.Opened)
                {
                    // Every open day is given the same list object, not a copy per day.
                    wd.WorkingTime = list;
                }

                ret.AddDay(wd);
            }

            return ret.WorkingDays;
        }
        /// <summary>
        /// Works the same way as GetResWorkingTime, with the same alternating 14-day pattern, but
        /// uses different shift times.
        /// </summary>
        private List<WorkingDay> GetResWorkingTime2(DateTime now)
        {
            Contracts.Calendar ret = new Contracts.Calendar();

            // Shifts 11:00–12:00 and 17:00–20:00. Like the first calendar, the two shifts on a day
            // do not overlap.
            Contracts.WorkingTime w1 = new WorkingTime() { From = new TimeSpan(11, 0, 0), To = new TimeSpan(12, 00, 0) };
            Contracts.WorkingTime w2 = new WorkingTime() { From = new TimeSpan(17, 0, 0), To = new TimeSpan(20, 00, 0) };
            List<WorkingTime> list = new List<WorkingTime>();
            list.Add(w1);
            list.Add(w2);

            
            for (int i = 0; i < 14; i++)
            {
                WorkingDay wd = new WorkingDay();
                wd.Day = DateTime.Now.Date.AddDays(i);
                wd.Opened = (((i % 2) == 0));
                if (wd.Opened)
                {
                    wd.WorkingTime = list;   
                }
                 
                ret.AddDay(wd);
            }

            return ret.WorkingDays;
        }

        /// <summary>
        /// Always returns two orders. The first is the remainder with OrderId "100"; the second is
        /// the new part with OrderId "NEW", carrying newOrderQty and newOrderMixer.
        /// </summary>
        public List<ProductionOrder> SplitProdOrder(string orderId, double newOrderQty, string newOrderMixer, out Response axResponse)
        {
            List<ProductionOrder> ret = new List<ProductionOrder>();
            ProductionOrder p1 = new ProductionOrder();
            p1.OrderId = "100";
            p1.Description = "splited";
            p1.Qty = p1.Qty - newOrderQty;
            ret.Add(p1);

            ProductionOrder p2 = new ProductionOrder();
            p2.OrderId = "NEW";
            p2.Description = "created by split";
            p2.Qty = newOrderQty;
            p2.MixerId = newOrderMixer;
            // The new part is scheduled from the current time for one hour, whatever the source
            // order's schedule was.
            p2.StartDate = DateTime.Now;
            p2.EndDate = DateTime.Now.AddHours(1);
            ret.Add(p2);
            axResponse = new Response();
            axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = "SplitProdOrder" });
            return ret;
        }

        /// <summary>
        /// Returns a fixed version string that does not depend on any backend.
        /// </summary>
        public string GetAXVersion()
        {
            return "1.0.0";
        }

        /// <summary>
        /// Writes BatchId "100000000" and Description "SAVED" straight into the order passed in, so
        /// the caller's own object shows the changes. A null order throws here.
        /// </summary>
        public bool SaveProdOrder(ProductionOrder prodOrder, out Response axResponse)
        {
            prodOrder.BatchId = "100000000";
            prodOrder.Description = "SAVED";
            axResponse = new Response();
            axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = "SaveProdOrder" });
            return true;  
        }

        /// <summary>
        /// Builds a single order with fixed id, quantity 1000 and mixer "2". Its time span runs
        /// from the first order's start to the last order's end.
        /// </summary>
        public ProductionOrder GroupOrders(List<ProductionOrder> prodOrders, out Response axResponse)
        {
            ProductionOrder ret = new ProductionOrder();
            ret.OrderId = "xxx";
            ret.Description = "GROUPED";
            ret.Qty = 1000;
            // The list is used in the order given and is not sorted. For [A 08:00–09:00, B
            // 09:00–10:00] the result spans 08:00–10:00. The list needs at least one order,
            // because an empty list makes the List indexer throw.
            ret.StartDate = prodOrders[0].StartDate;
            ret.EndDate = prodOrders[prodOrders.Count-1].EndDate;
            ret.MixerId = "2";
            axResponse = new Response();
            axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = "Grupped" });
            return ret;
        }

        /// <summary>
        /// Marks each given order as Exported, leaves every other field as it was, and returns the
        /// same list instance it received.
        /// </summary>
        public List<ProductionOrder> ReleaseOrders(List<ProductionOrder> prodOrders, out Response axResponse)
        {
            foreach(ProductionOrder pp in prodOrders)
            {
                pp.Exported = true;
            }
            
            axResponse = new Response();
            axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = "Released" });
            return prodOrders; 
        }

        /// <summary>
        /// Returns two fresh orders, "1001" and "1002", with only OrderId and Description set.
        /// </summary>
        public List<ProductionOrder> UngroupOrder(ProductionOrder order, out Response axResponse)
        {
            List<ProductionOrder> orders = new List<ProductionOrder>();
            orders.Add(new ProductionOrder() { OrderId = "1001", Description = "new" });
            orders.Add(new ProductionOrder() { OrderId = "1002", Description = "new2" });

            axResponse = new Response();
            axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = "UngroupOrder" });
            return orders;
        }

        /// <summary>
        /// Adds to or rewrites order.Lines in place and returns the same order, so order.Lines must
        /// already be a collection and not null.
        /// </summary>
        public ProductionOrder GetOrderWithLines(ProductionOrder order, bool getLatestVersion, out Response axResponse)
        {
            axResponse = new Response();
            // Without the latest version, four sample lines are appended. Each call appends them
            // again, so two calls leave eight more lines than before.
            if (!getLatestVersion)
            {
                order.Lines.Add(new ProductionOrderLine() { ItemId = "1", ItemName="Sample11", ItemType=ItemType.Consumable , PerSeries= 100, Qty=1000,SizeId="s1",UOM="T" });
                order.Lines.Add(new ProductionOrderLine() { ItemId = "2", ItemName = "Sample22", ItemType = ItemType.Consumable, PerSeries = 100, Qty = 2000, SizeId = "s1", UOM = "kg" });
                order.Lines.Add(new ProductionOrderLine() { ItemId = "3", ItemName = "Sample333", ItemType = ItemType.Consumable, PerSeries = 100, Qty = 3000, SizeId = "x", UOM = "T" });
                order.Lines.Add(new ProductionOrderLine() { ItemId = "4", ItemName = "Sample 4444", ItemType = ItemType.Consumable, PerSeries = 100, Qty = 4000, SizeId = "s1", UOM = "T" });
                axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = "GetOrderWithLines" });
            }
            else

            {
                // With the latest version, every existing line has its name and size overwritten.
                // The extra line is added after this loop so it keeps its own values and the
                // collection does not change while being enumerated.
                foreach (ProductionOrderLine p in order.Lines)
                {
                    p.ItemName = "RELOADED";
                    p.SizeId = "Size";

                }

                order.Lines.Add(new ProductionOrderLine() { ItemId = "11", ItemName="A new Item from new bom", ItemType=ItemType.Consumable, PerSeries=100, Qty=1000, SizeId="s1", UOM="T" });
                axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = "Reload BOM" });

            } 

            return order;

        }

        /// <summary>
        /// Always reports that the stock check did not pass by returning false.
        /// </summary>
        public bool CheckStock(List<ProductionOrder> prodOrders, out Response axResponse)
        {
            axResponse = new Response();
            axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = "CheckStock" });
            return false;
        }

        /// <summary>
        /// Prints nothing; the only output is the Response message.
        /// </summary>
        public void PrintBOM(string orderId, out Response axResponse)
        {
            axResponse = new Response();
            axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = "PRINT" });
        }

        /// <summary>
        /// Logs each sub-order and then renames it, returning the same order object.
        /// </summary>
        public ProductionOrder ChangeBatchSizes(ProductionOrder order, out Response axResponse)
        {
            axResponse= new Response();

            foreach (SubOrder so in order.SubOrders)
            {
                // The message is built before the rename, so it shows the old id. For example,
                // "cucu1" with Qty 100 gives "cucu1  100 State= READY". The summary message
                // "ChangeBatchSizes" is added after all sub-order messages.
                axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = $"{so.OrderId}  {so.Qty} State= {so.Status}" });
                // The suffix builds up on repeated calls: "cucu1" becomes "cucu1 saved", then
                // "cucu1 saved saved".
                so.OrderId = so.OrderId + " saved";
                 

            }

            axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = "ChangeBatchSizes" });
            return order;
        }

        /// <summary>
        /// Always returns false, like CheckStock, with a message naming the check.
        /// </summary>
        public bool CheckReleaseCode(List<ProductionOrder> prodOrders, out Response axResponse)
        {
            axResponse = new Response();
            axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = "CheckReleaseCode" });
            return false;
        }

        /// <summary>
        /// This overload returns the order unchanged. The string overload below returns true
        /// instead.
        /// </summary>
        public ProductionOrder StartProductionOrder(ProductionOrder order, out Response axResponse)
        {
            axResponse = new Response();
            axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = "StartProductionOrder" });
            return order;
        }

        /// <summary>
        /// Always returns false, whatever mixer id is given.
        /// </summary>
        public bool RestPallet(string mixerId, out Response axResponse)
        {
            axResponse = new Response();
            axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = "RestPallet" });
            return false;
        }

        public bool StartProductionOrder(string orderId, out Response axResponse)
        {
            axResponse = new Response();
            axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = $"StartProductionOrder {orderId}" });
            return true;
        }

        /// <summary>
        /// Returns nine stock lines for the requested mixer: three each of Fabrica, Depozit and
        /// Exterior, with quantities from 1000 up to 7002.
        /// </summary>
        public MixerStock GetStockForMixer(string mixerId, out Response axResponse)
        {
            axResponse = new Response();
            axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = $"GetStockForMixer {mixerId}" });

            // "Stock = { ... }" is a nested collection initializer. It calls Add on the Stock
            // collection that already exists on the new MixerStock and does not assign a new list,
            // so Stock must be non-null once the object is constructed.
            return new MixerStock() { MixerId = mixerId, Stock = { 
                new StockLine { ItemId = "Item1", ItemName = "Item name 1",  StockLineType= LineType.Fabrica,PalletId ="Pallet1", Qty=1000},
                new StockLine { ItemId = "Item2", ItemName = "Item name 2", StockLineType = LineType.Fabrica, PalletId ="Pallet2", Qty=2000},
                new StockLine { ItemId = "Item3", ItemName = "Item name 3", StockLineType = LineType.Fabrica, PalletId ="Pallet3", Qty=3000},
                 new StockLine { ItemId = "Item4", ItemName = "Item name 4", StockLineType = LineType.Depozit, PalletId ="Pallet4", Qty=4000},
                new StockLine { ItemId = "Item5", ItemName = "Item name 5", StockLineType = LineType.Depozit, PalletId ="Pallet5", Qty=4000},
                new StockLine { ItemId = "Item6", ItemName = "Item name 6", StockLineType = LineType.Depozit, PalletId ="Pallet6", Qty=4000},
                new StockLine { ItemId = "Item7", ItemName = "Item name 7", StockLineType = LineType.Exterior, PalletId ="Pallet7", Qty=7000},
                new StockLine { ItemId = "Item8", ItemName = "Item name 8", StockLineType = LineType.Exterior, PalletId ="Pallet8", Qty=7001},
                new StockLine { ItemId = "Item9", ItemName = "Item name 9", StockLineType = LineType.Exterior, PalletId ="Pallet9", Qty=7002},
            } };
        }

        /// <summary>
        /// Always returns true and echoes the production id in the message.
        /// </summary>
        public bool PrintLabelCarton(string prodId, out Response axResponse)
        {
            axResponse = new Response();
            axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = $"PrintLabelCarton {prodId}" });
            return true;
        }

        /// <summary>
        /// Always returns true; both the production id and the user id appear in the message.
        /// </summary>
        public bool PrintBigLabel(string prodId, string userId, out Response axResponse)
        {
            axResponse = new Response();
            axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = $"PrintBigLabel:{prodId} user: {userId}" });
            return true;
        }

        /// <summary>
        /// Single-order request that always returns true. The PalletsDTO-based RequestForPallets
        /// below returns pallet lines instead.
        /// </summary>
        public bool RequestForPallet(string orderId, string mixerId,  out Response axResponse)
        {
            axResponse = new Response();
            axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = $"Request For Pallets: order{orderId} mixer: {mixerId}" });
            return true;

        }

        /// <summary>
        /// Always returns true. Only the item, mixer and quantity are put in the message; sizeId
        /// and prodId do not appear in it.
        /// </summary>
        public bool ProvisionPallets(string itemId,string mixerid, double newQty, string sizeId, string prodId, out Response axResponse)
        {
            axResponse = new Response();
            axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = $"Provision pallets: item {itemId} mixer ={mixerid}  Qty ={newQty}" });
            return true;
        }

        /// <summary>
        /// Reads item.ItemId for the message, so a null item throws.
        /// </summary>
        public bool ChangePalletQty(StockLine item, string mixerId, double newQty, out Response axResponse)
        {
            axResponse = new Response();
            axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = $"ChangePalletQty : item {item.ItemId}  Qty ={newQty}" });
            return true;
        }

        /// <summary>
        /// Explicit interface implementation, so it can be called only through an IAXConnector
        /// reference. Reading pallets.MixerId means a null argument throws.
        /// </summary>
        List<StockLine> IAXConnector.RequestForPallets(PalletsDTO pallets, out Response axResponse)
        {
            axResponse = new Response();
            axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = $"RequestForPallets {pallets.MixerId}" });

            // Same nine lines as GetStockForMixer. Only the first line sets FromLocation and
            // ToLocation, so the other lines leave both at their defaults.
            return new List<StockLine>()
            {
                new StockLine { ItemId = "Item1", FromLocation="aaa", ToLocation="bbb", ItemName = "Item name 1",  StockLineType= LineType.Fabrica,PalletId ="Pallet1", Qty=1000},
                new StockLine { ItemId = "Item2", ItemName = "Item name 2", StockLineType = LineType.Fabrica, PalletId ="Pallet2", Qty=2000},
                new StockLine { ItemId = "Item3", ItemName = "Item name 3", StockLineType = LineType.Fabrica, PalletId ="Pallet3", Qty=3000},
                 new StockLine { ItemId = "Item4", ItemName = "Item name 4", StockLineType = LineType.Depozit, PalletId ="Pallet4", Qty=4000},
                new StockLine { ItemId = "Item5", ItemName = "Item name 5", StockLineType = LineType.Depozit, PalletId ="Pallet5", Qty=4000},
                new StockLine { ItemId = "Item6", ItemName = "Item name 6", StockLineType = LineType.Depozit, PalletId ="Pallet6", Qty=4000},
                new StockLine { ItemId = "Item7", ItemName = "Item name 7", StockLineType = LineType.Exterior, PalletId ="Pallet7", Qty=7000},
                new StockLine { ItemId = "Item8", ItemName = "Item name 8", StockLineType = LineType.Exterior, PalletId ="Pallet8", Qty=7001},
                new StockLine { ItemId = "Item9", ItemName = "Item name 9", StockLineType = LineType.Exterior, PalletId ="Pallet9", Qty=7002},
            };
        }

        /// <summary>
        /// Explicit interface implementation like RequestForPallets. It always returns true and
        /// reads pallets.MixerId for the message.
        /// </summary>
        bool IAXConnector.TransferPallets(PalletsDTO pallets, out Response axResponse)
        {
            axResponse = new Response();
            axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = $"TransferPallets {pallets.MixerId}" });
            return true;
        }

        /// <summary>
        /// Always returns true. The message holds the mixer id but not the item.
        /// </summary>
        public bool SendPalletBack(StockLine item, string mixerId,out Response axResponse)
        {
            axResponse = new Response();
            axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = $"TransferPallets {mixerId}" });
            return true;
        }

        /// <summary>
        /// Always returns true with the mixer id in the message. The item argument is not read.
        /// </summary>
        public bool CancelPalletTransport(StockLine item, string mixerId, out Response axResponse)
        {
            axResponse = new Response();
            axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = $"CancelPalletTransport {mixerId}" });
            return true;
        }
    }
}
