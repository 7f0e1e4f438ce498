/*
 * Event argument types that PlanOrdersForm raises to the presenter, from ID lists of the selected
 * orders to the parameters of a split or a move.
 */
using System;
using System.Collections.Generic;
using Norrorel.AX.ProdPlanner.Contracts;

namespace Norrorel.AX.ProdPlanner.Presenter
{
    public class SelectedOrdersIDEventArgs : EventArgs
    {
        /// <summary>
        /// Starts empty, so handlers get an empty list rather than null when nothing is selected.
        /// </summary>
        public List<string> SelectedOrderIDs { get; set; } = new List<string>();
    }

    public class SelectedOrderEventArgs : EventArgs
    {
        public ProductionOrder Order { get; set; }
    }

    public class SplitOrderEventArgs : EventArgs
    {
        public string OrderId { get; set; }
        public double Qty { get; set; }
        public string Mixer { get; set; }
    }

    /// <summary>
    /// Moves CurrentOrder and the orders after it by Time: later when Delay, else earlier.
    /// </summary>
    public class DelayOrderEventArgs : EventArgs
    {
        public ProductionOrder CurrentOrder { get; set; }
        public TimeSpan Time { get; set; }
        public bool Delay { get; set; }
        public bool ApplyToAllMixers { get; set; }
    }
}
