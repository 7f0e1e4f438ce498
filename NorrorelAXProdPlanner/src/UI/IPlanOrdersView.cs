/*
 * The contract between the planner window and its presenter: the view raises events for the user's
 * commands, and the presenter answers by setting the data and status properties.
 */
using System;
using System.Collections.Generic;
using Norrorel.AX.ProdPlanner.Contracts;
using Norrorel.AX.ProdPlanner.Presenter;
using Norrorel.AX.ProdPlanner.Utils;

namespace Norrorel.AX.ProdPlanner.UI
{
    /// <summary>
    /// The planner view that PlanOrdersView presents.
    /// </summary>
    public interface IPlanOrdersView
    {
        event EventHandler Loadd365Settings;
        event EventHandler<EventArgs> LoadProdOrders;
        event EventHandler<EventArgs> RefreshOrders;
        event EventHandler SaveProdOrders;
        event EventHandler<EventArgs> LoadCalendar;
        /// <summary>
        /// The selection events carry the selected order IDs, which PlanOrdersForm takes from the
        /// appointment subjects and may send empty.
        /// </summary>
        event EventHandler<SelectedOrdersIDEventArgs> GroupProdOrders;
        event EventHandler<SelectedOrdersIDEventArgs> UngroupProdOrders;
        event EventHandler<SelectedOrdersIDEventArgs> ReleaseProdOrders;
        event EventHandler<SelectedOrdersIDEventArgs> ReloadBOM;
        event EventHandler<SelectedOrdersIDEventArgs> CheckStock;
        event EventHandler<SelectedOrdersIDEventArgs> Print;
        event EventHandler<SplitOrderEventArgs> SplitProdOrder;
        event EventHandler<SelectedOrderEventArgs> ChangeBatches;
        event EventHandler<DelayOrderEventArgs> DelayOrders;

        ApplicationSettings Settings { get; set; }
        string UserIdentifier { get; }
        /// <summary>
        /// On PlanOrdersForm, setting Orders or Mixers rebuilds the scheduler, and each status
        /// property refreshes the status line.
        /// </summary>
        IList<ProductionOrder> Orders { get; set; }
        /// <summary>
        /// Get-only: the presenter adds to the list it returns, and the form shows each addition.
        /// </summary>
        IList<OutputMessage> Messages { get; }
        List<Mixer> Mixers { get; set; }
        List<WorkingDay> Calendar { get; set; }
        List<WorkingDay> HolidayWorkingDays { get; set; }
        DateTime CalendarFirstDate { get; set; }
        DateTime CalendarLastDate { get; set; }
        List<string> LinkGroupIds { get; set; }
        DateTime LastRefreshDateTime { get; set; }
        bool ShowSplashScreen { get; set; }
        bool IsBlockedForRelease { get; set; }
        bool IsStockForRelease { get; set; }
    }
}
