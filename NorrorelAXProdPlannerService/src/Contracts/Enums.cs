namespace Norrorel.AX.ProdPlanner.Contracts
{
    public enum ErrorLevel { None = 0, Info = 1, Error = 2 }

    /// <summary>
    /// TO_CHANGE and Changed are one state: the order was changed and is to be saved.
    /// </summary>
    public enum ChangeStatus { NONE = 0, TO_CHANGE = 1, Changed = TO_CHANGE }

    public enum PackingGroupType { NONE, ONE_CHANGE_NO_GROUPS, Block7MNoRestingOneFilmType }

    public enum ItemType { Consumable }

    public enum SubOrderStatus { READY }

    public enum LineType { Fabrica, Depozit, Exterior }

    public static class Enums
    {
        /// <summary>
        /// Production status of an order, as ProductionOrder.ProdStatus holds it.
        /// </summary>
        public enum ProdStatus { Created = 0, Estimated = 1, Scheduled = 2, Released = 3, Started = 4, Finished = 5, Reported = 6, Confirmed = 7 }
    }
}
