/*
 * Connects an order-planning view to the planning service. SetView stores the view, subscribes a
 * handler to each of its events and passes it the shared Settings. Most handlers turn the selected
 * order IDs into the view's own ProductionOrder objects through GetFilteredOrders, call one
 * service method, then replace, add or remove entries in mView.Orders and copy the response
 * messages into mView.Messages. Loading reads orders asynchronously behind a splash screen and
 * numbers their groups before handing them to the view, and a successful save triggers that same
 * load.
 */
using Norrorel.AX.ProdPlanner.Contracts;
using Norrorel.AX.ProdPlanner.Resources;
using Norrorel.AX.ProdPlanner.Service;
using Norrorel.AX.ProdPlanner.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Norrorel.AX.ProdPlanner.Presenter
{
    public class PlanOrdersView : BasePresenter
    {
        
        #region Member Variables

        /// <summary>
        /// Reference to interface of View that handles this Presenter
        /// </summary>
        private IPlanOrdersView mView;

        #endregion

        #region Member Methods
        /// <summary>
        /// The handlers are attached before Settings is set on the view.
        /// </summary>
        public void SetView(IPlanOrdersView view)
        {
            mView = view;
            Initialize();
            mView.Settings = Settings;
        }

        /// <summary>
        /// Wires up the Presenter to the View.
        /// </summary>
        private void Initialize()
        {
            mView.Loadd365Settings += mView_Loadd365Settings;
            mView.LoadProdOrders += new EventHandler<EventArgs>(mView_LoadProdOrders);
            mView.SaveProdOrders += mView_SaveProdOrders;
            mView.GroupProdOrders += new EventHandler<SelectedOrdersIDEventArgs>(mView_GroupProdOrders);
            mView.ReleaseProdOrders += mView_ReleaseProdOrders;
            mView.LoadCalendar += new EventHandler<EventArgs>(mView_LoadCalendar);
            mView.SplitProdOrder += new EventHandler<SplitOrderEventArgs>(mView_SplitProdOrder);
            mView.UngroupProdOrders += new EventHandler<SelectedOrdersIDEventArgs>(mView_UngroupProdOrders);
            mView.ReloadBOM += new EventHandler<SelectedOrdersIDEventArgs>(mView_ReloadBOM);
            mView.CheckStock += new EventHandler<SelectedOrdersIDEventArgs>(mView_CheckStock);
            mView.Print += new EventHandler<SelectedOrdersIDEventArgs>(mView_Print);
            mView.RefreshOrders += new EventHandler<EventArgs>(mView_RefreshOrders);
            mView.ChangeBatches += new EventHandler<SelectedOrderEventArgs>(mView_ChangeBatches);
            mView.DelayOrders += new EventHandler<DelayOrderEventArgs>(MView_DelayOrders);
        }

        private void mView_Loadd365Settings(object sender, EventArgs e)
        {
        }

    

        /// <summary>
        /// Shifts this order and every later order by e.Time: later when Delay is set and earlier
        /// otherwise. Only orders starting at or after the current order's start are moved, and
        /// Finished, Confirmed, Reported and Estimated orders are skipped. The shift covers every
        /// mixer when ApplyToAllMixers is set and only the current order's mixer otherwise. For
        /// example, an order from 08:00 to 10:00 delayed by 30 minutes becomes 08:30 to 10:30, with
        /// its end moved by the same amount.
        /// </summary>
        private void MView_DelayOrders(object sender, DelayOrderEventArgs e)
        {
            var orders = new List<ProductionOrder>();
            if (e.ApplyToAllMixers)
            {
                orders = mView.Orders.Where(x => x.StartDate >= e.CurrentOrder.StartDate && x.ProdStatus != (int)Enums.ProdStatus.Finished && x.ProdStatus != (int)Enums.ProdStatus.Confirmed && x.ProdStatus != (int)Enums.ProdStatus.Reported && x.ProdStatus != (int)Enums.ProdStatus.Estimated)
                    .OrderByDescending(x => x.StartDate)
                    .ToList();
            }
            else
            {
                orders = mView.Orders.Where(x => x.StartDate >= e.CurrentOrder.StartDate && x.MixerId == e.CurrentOrder.MixerId && x.ProdStatus != (int)Enums.ProdStatus.Finished && x.ProdStatus != (int)Enums.ProdStatus.Reported && x.ProdStatus != (int)Enums.ProdStatus.Confirmed && x.ProdStatus != (int)Enums.ProdStatus.Estimated)
                    .OrderByDescending(x => x.StartDate)
                    .ToList();
            }
            // Orders are handled from the latest start backwards, so the info messages list the
            // latest order first.
            foreach (var o in orders)
            {
                if (e.Delay)
                {
                    o.StartDate = o.StartDate.Add(e.Time);
                    o.EndDate = o.EndDate.Add(e.Time);
                }
                else
                {
                    o.StartDate = o.StartDate.Subtract(e.Time);
                    o.EndDate = o.EndDate.Subtract(e.Time);
                }

                mView.Messages.Add(new OutputMessage() { ErrorLevel = (int)ErrorLevel.Info, Message = string.Format("Order {0} changed to {1}", o.OrderId, o.StartDate.ToString()) });
            }
        }

        /// <summary>
        /// Replaces the view's order that has the same OrderId with the order returned by the
        /// service. The returned order is appended, so it moves to the end of the list.
        /// </summary>
        private void mView_ChangeBatches(object sender, SelectedOrderEventArgs e)
        {
            var response = new Response();
            mView.Orders.Remove(mView.Orders.FirstOrDefault(x => x.OrderId == e.Order.OrderId));

            mView.Orders.Add(Service.ChangeBatchSizes(e.Order, out response));

            foreach (var m in response.Messages)
            {
                mView.Messages.Add(m);
            }
        }

        /// <summary>
        /// Only the first selected ID that is found in the view is printed. Further selections are
        /// ignored.
        /// </summary>
        private void mView_Print(object sender, SelectedOrdersIDEventArgs e)
        {
            var response = new Response();
            var sortedList = GetFilteredOrders(e.SelectedOrderIDs);

            if (sortedList.Count > 0)
            {
                Service.PrintBOM(sortedList[0].OrderId, out response);
                foreach (var m in response.Messages)
                {
                    mView.Messages.Add(m);
                }
            }
        }

        /// <summary>
        /// The stock check runs only when the release-code check does not block release. When both
        /// calls run, the response from the second call replaces the first, so only the stock-check
        /// messages are shown.
        /// </summary>
        private void mView_CheckStock(object sender, SelectedOrdersIDEventArgs e)
        {
            var response = new Response();
            var sortedList = GetFilteredOrders(e.SelectedOrderIDs);

            mView.IsBlockedForRelease = Service.CheckReleaseCode(sortedList, out response);
            if (!mView.IsBlockedForRelease)
            {
                mView.IsStockForRelease = Service.CheckStock(sortedList, out response);
            }
            foreach (var m in response.Messages)
            {
                mView.Messages.Add(m);
            }
        }

        private void mView_ReloadBOM(object sender, SelectedOrdersIDEventArgs e)
        {
            var response = new Response();
            var sortedList = GetFilteredOrders(e.SelectedOrderIDs);

            // Each reloaded order takes the place of the view's order, and every order's messages
            // are shown. An order the service does not return stays as it was.
            for (int i = 0; i < sortedList.Count; i++)
            {
                // GetFilteredOrders returned the view's own objects, so IndexOf finds each order's
                // slot and the reloaded order is written back in place, keeping the list order.
                mView.Orders[mView.Orders.IndexOf(sortedList[i])] = Service.GetOrderWithLines(sortedList[i], true, out response) ?? sortedList[i];

                foreach (var m in response.Messages)
                {
                    mView.Messages.Add(m);
                }
            }
        }

        /// <summary>
        /// Only the first selected ID is ungrouped. The service messages are shown before the list
        /// changes. The grouped order is then removed and every order the service returns is
        /// appended.
        /// </summary>
        private void mView_UngroupProdOrders(object sender, SelectedOrdersIDEventArgs e)
        {
            var response = new Response();
            var order = mView.Orders.FirstOrDefault(x => x.OrderId == e.SelectedOrderIDs[0]);
            var newOrders = Service.UngroupOrder(order, out response);

            foreach (var m in response.Messages)
            {
                mView.Messages.Add(m);
            }

            mView.Orders.Remove(mView.Orders.FirstOrDefault(x => x.OrderId == e.SelectedOrderIDs[0]));
            foreach (var o in newOrders)
            {
                mView.Orders.Add(o);
            }
        }

        private void mView_SplitProdOrder(object sender, SplitOrderEventArgs e)
        {
            var response = new Response();

            var ordersAfterSplit = Service.SplitProdOrder(e.OrderId, e.Qty, e.Mixer, out response);

            foreach (var m in response.Messages)
            {
                mView.Messages.Add(m);
            }

            // The list changes only when the service returns exactly two orders. The first takes
            // the place of the view's order with the same OrderId, and both are appended. A null
            // result or any other count leaves the list as it was, though the messages are still
            // shown.
            if (ordersAfterSplit?.Count == 2)
            {
                mView.Orders.Remove(mView.Orders.FirstOrDefault(x => x.OrderId == ordersAfterSplit[0].OrderId));
                mView.Orders.Add(ordersAfterSplit[0]);
                mView.Orders.Add(ordersAfterSplit[1]);
            }
        }

        /// <summary>
        /// The calendar spans the earliest to the latest day returned, for example days 1 to 14
        /// when fourteen days come back. Days that are not opened become HolidayWorkingDays. With no
        /// days, a one week range from now and an empty calendar are used, and HolidayWorkingDays is
        /// left unchanged.
        /// </summary>
        private async void mView_LoadCalendar(object sender, EventArgs e)
        {
            mView.Mixers = await Service.ReadMixersForUserAsync(mView.UserIdentifier);
            var workingDays = await Service.ReadWorkingTimeAsync(DateTime.Now);

            if (workingDays.Count > 0)
            {
                mView.CalendarFirstDate = workingDays.Min(w => w.Day);
                mView.CalendarLastDate = workingDays.Max(w => w.Day);
                mView.Calendar = workingDays;

                mView.HolidayWorkingDays = workingDays.Where(w => !w.Opened).ToList();
            }
            else
            {
                mView.CalendarFirstDate = DateTime.Now;
                mView.CalendarLastDate = DateTime.Now.AddDays(7);
                mView.Calendar = new List<WorkingDay>();
            }
        }

        /// <summary>
        /// Saves a copy of the view's list. On success the orders are reloaded from the service.
        /// Because that load handler is async void, this method returns before the reload finishes.
        /// On failure the view keeps its unsaved edits.
        /// </summary>
        private void mView_SaveProdOrders(object sender, EventArgs e)
        {
            var list = mView.Orders.ToList();

            var saved = Service.SaveProdOrders(list);

            if (saved)
            {
                mView_LoadProdOrders(sender, e);

            }

        }

        /// <summary>
        /// Handles the GroupProdOrders event of the mView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SelectedOrdersIDEventArgs"/> instance containing the event data.</param>
        private void mView_GroupProdOrders(object sender, SelectedOrdersIDEventArgs e)
        {
            // Grouping stops here with an error message when the selected orders differ. Otherwise
            // the selected orders are removed and the one group order returned by the service is
            // appended in their place.
            if (!AllowGroup(e.SelectedOrderIDs))
            {
                return;
            }

            var response = new Response();
            var sortedList = GetFilteredOrders(e.SelectedOrderIDs);

            var group = Service.GroupOrders(sortedList, out response);

            RemoveGroupedOrders(sortedList);
            mView.Orders.Add(group);

            foreach (var m in response.Messages)
            {
                mView.Messages.Add(m);
            }
        }

        /// <summary>
        /// Handles the ReleaseOrder event of the control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mView_ReleaseProdOrders(object sender, SelectedOrdersIDEventArgs e)
        {
            var response = new Response();

            var sortedList = GetFilteredOrders(e.SelectedOrderIDs);

            // Releasing leaves mView.Orders unchanged; only the response messages reach the view.
            Service.ReleaseOrders(sortedList, out response);

            foreach (var m in response.Messages)
            {
                mView.Messages.Add(m);
            }
        }

        private async void mView_LoadProdOrders(object sender, EventArgs e)
        {
            await LoadProdOrders();
        }

        /// <summary>
        /// The finally block hides the splash screen even when the read throws. GetLinkGroupIds
        /// runs before the view receives the orders, so every order already carries its
        /// LinkGroupIndex when the view gets it.
        /// </summary>
        private async Task LoadProdOrders()
        {
            try
            {
                mView.ShowSplashScreen = true;
                var orders = await GetOrders();
                mView.LinkGroupIds = GetLinkGroupIds(orders);
                mView.Orders = orders;
                mView.LastRefreshDateTime = DateTime.Now;
            }
            catch
            {
                throw;
            }
            finally
            {
                mView.ShowSplashScreen = false;
            }
        }

        /// <summary>
        /// Keeps the order of the selection and uses the first view order that matches each ID. IDs
        /// not in the view are skipped, so the result can be shorter than the input. A repeated ID
        /// adds the same order twice.
        /// </summary>
        public List<ProductionOrder> GetFilteredOrders(List<string> orderIDs)
        {
            var sortedList = new List<ProductionOrder>();

            foreach (var orderID in orderIDs)
            {
                var item = mView.Orders.Where(x => x.OrderId == orderID).FirstOrDefault();
                if (item != null)
                {
                    sortedList.Add(item);
                }
            }
            return sortedList;
        }

        private async Task<List<ProductionOrder>> GetOrders()
        {
            // Reads orders from the current time, with lines when the user's ReadLines option is
            // set. Only Finished orders can be filtered out afterwards, and only when the user
            // option asks for it.
            var orders = await Service.ReadProdOrders(DateTime.Now, GetSettings().UserOptions.ReadLines);

            if (BasePresenter.Settings.UserOptions.DoNotShowFinshedOrders)
            {
                return orders.Where(o => o.ProdStatus != (int)Enums.ProdStatus.Finished).ToList();
            }

            return orders;
        }


        /// <summary>
        /// Gives each distinct GroupId an index in order of first appearance and stamps that index
        /// on every order in the group. For example, orders with GroupIds A, B, A get indexes 0, 1,
        /// 0, and the returned list is [A, B], so a group's index is its position in the list. The
        /// anonymous type compares by value, so equal GroupIds count once, and a null GroupId forms
        /// its own group.
        /// </summary>
        List<string> GetLinkGroupIds(List<ProductionOrder> _orders)
        {
           
            var groupIds = new List<string>();
           
            var groups = _orders.Select(x => new { x.GroupId }).Distinct();

            int i = 0;
            foreach (var item in groups)
            {
                groupIds.Add(item.GroupId);
                foreach (var order in _orders.Where(x => x.GroupId == item.GroupId))
                {
                    order.LinkGroupIndex = i;
                }
                i++;
            }

            return groupIds;
        }

        private async void mView_RefreshOrders(object sender, EventArgs e)
        {
            await LoadProdOrders();
        }

        /// <summary>
        /// Compares each selected order with the next one on ItemId, BatchId, SizeId and MixerId.
        /// Because equality carries along the chain, passing means every order matches the first.
        /// The check stops at the first pair that differs and reports both of their IDs. Zero or
        /// one order always passes.
        /// </summary>
        private bool AllowGroup(List<string> orderIDs)
        {
            var orders = GetFilteredOrders(orderIDs);

            for (int i = 0; i < orders.Count - 1; i++)
            {
                if (orders[i].ItemId != orders[i + 1].ItemId || orders[i].BatchId != orders[i + 1].BatchId || orders[i].SizeId != orders[i + 1].SizeId || orders[i].MixerId != orders[i + 1].MixerId)
                {
                    mView.Messages.Add(new OutputMessage { ErrorLevel = (int)ErrorLevel.Error, Message = string.Format(GeneralResources.MessageCanNotGroup, orders[i].OrderId, orders[i + 1].OrderId) });
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Removes each order by the object reference that GetFilteredOrders returned.
        /// </summary>
        private void RemoveGroupedOrders(List<ProductionOrder> orders)
        {
            foreach (var o in orders)
            {
                mView.Orders.Remove(o);
            }
        }

        #endregion

    }

}
