namespace Norrorel.AX.ProdPlanner.Contracts
{
    /// <summary>
    /// Pallets standing at or for a mixer.
    /// </summary>
    public class MixerStock
    {
        public string MixerId { get; set; }
        public List<StockLine> Stock { get; set; } = new List<StockLine>();
    }

    public class StockLine
    {
        public string ItemId { get; set; }
        public string ItemName { get; set; }
        public LineType StockLineType { get; set; }
        public string PalletId { get; set; }
        public double Qty { get; set; }
        public string FromLocation { get; set; }
        public string ToLocation { get; set; }
    }

    /// <summary>
    /// Pallets requested or transferred for a mixer.
    /// </summary>
    public class PalletsDTO
    {
        public string MixerId { get; set; }
    }
}
