namespace Norrorel.AX.ProdPlanner.Contracts
{
    /// <summary>
    /// A production order as planned on a mixer, with its BOM lines and sub-orders.
    /// </summary>
    public class ProductionOrder
    {
        public string OrderId { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string MixerId { get; set; }
        public string GroupId { get; set; }
        public string LinkGroupId { get; set; }
        public int LinkGroupIndex { get; set; }
        public ChangeStatus State { get; set; }
        public string ItemId { get; set; }
        public string BatchId { get; set; }
        public string SizeId { get; set; }
        public string BOMId { get; set; }
        public double Qty { get; set; }
        public string UOM { get; set; }
        public string ItemCategory { get; set; }
        public string CustomerName { get; set; }
        public string CarrierName { get; set; }
        public string SalesId { get; set; }
        public string ExtraInfo { get; set; }
        public DateTime LoadingDate { get; set; }
        /// <summary>
        /// Value of <see cref="Enums.ProdStatus"/>.
        /// </summary>
        public int ProdStatus { get; set; }
        public bool Exported { get; set; }
        public bool Released { get; set; }
        public bool NewBOMAvailable { get; set; }
        public PackingGroupType PackingGroupType { get; set; }
        public TimeSpan ActualDuration { get; set; }
        /// <summary>
        /// Theoretical duration in seconds.
        /// </summary>
        public int DurationTheoretical { get; set; }
        public List<ProductionOrderLine> Lines { get; set; } = new List<ProductionOrderLine>();
        public List<SubOrder> SubOrders { get; set; } = new List<SubOrder>();

        public void AddProdOrderLine(ProductionOrderLine line)
        {
            Lines.Add(line);
        }

        public void AddSubOrder(SubOrder subOrder)
        {
            SubOrders.Add(subOrder);
        }
    }

    /// <summary>
    /// A BOM line of a production order.
    /// </summary>
    public class ProductionOrderLine
    {
        public string ItemId { get; set; }
        public string ItemName { get; set; }
        public ItemType ItemType { get; set; }
        public bool IsPackaging { get; set; }
        public string SizeId { get; set; }
        public double PerSeries { get; set; }
        public double Qty { get; set; }
        public string UOM { get; set; }
    }

    /// <summary>
    /// A batch of a production order.
    /// </summary>
    public class SubOrder
    {
        public string OrderId { get; set; }
        public double Qty { get; set; }
        public SubOrderStatus Status { get; set; }
    }

    /// <summary>
    /// The list of orders sent to the ERP.
    /// </summary>
    public class ProdOrder
    {
        public List<ProductionOrder> ProdOrderList { get; set; } = new List<ProductionOrder>();

        public void AddProdOrder(ProductionOrder order)
        {
            ProdOrderList.Add(order);
        }
    }

    /// <summary>
    /// ERP reply carrying orders and the messages of the call.
    /// </summary>
    public class AXProdOrderReponse
    {
        public Response ResponseMsg { get; set; }
        public List<ProductionOrder> ProdOrders { get; set; }
    }
}
