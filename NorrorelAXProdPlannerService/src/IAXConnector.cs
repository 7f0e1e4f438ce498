/*
 * Declares the operations the planner service runs against AX. It reads mixers, working time and
 * production orders, and changes orders: save, delete, split, group, ungroup, release, change
 * batch sizes and start. It checks stock and release codes, prints, and moves pallets for mixers.
 * Most synchronous members also report the outcome of the call through an out Response next to
 * their return value. A few reads also come in Task-returning forms.
 */
using Norrorel.AX.ProdPlanner.Contracts;
using log4net;
using System.Text.Json;
using static Norrorel.AX.ProdPlanner.Service.OAuth.OAuthService;

namespace Norrorel.AX.ProdPlanner.Service
{
    public interface IAXConnector
    {

        // mixers
        List<Mixer> ReadMixers();



        /// <summary>
        /// Per-user variant of ReadMixers; the async form below returns the same list type wrapped
        /// in a Task.
        /// </summary>
        List<Mixer> ReadMixersForUser(string userId);
        Task<List<Mixer>> ReadMixersForUserAsync(string userId);

        /// <summary>
        /// production orders reading
        /// </summary>
        /// <param name="now">actual date</param>  
        /// <param name="readLines">read order lines flag</param>      
        /// <returns></returns>
        List<ProductionOrder> ReadProdOrders(DateTime now, bool readLines, out Response axResponse);

        /// <summary>
        /// production orders asynchronously reading
        /// </summary>
        /// <param name="now">actual date</param>        
        /// <returns></returns>
        Task<List<ProductionOrder>> ReadProdOrders(DateTime now, bool readLines);

        /// <summary>
        /// production orders saving
        /// </summary>       
        /// <param name="prodOrders">pressorders list</param>
        /// <returns></returns>
        bool SaveProdOrders(List<ProductionOrder> prodOrders);

        /// <summary>
        /// Single-order counterpart of SaveProdOrders that also hands back the Response, which the
        /// list version does not.
        /// </summary>
        bool SaveProdOrder(ProductionOrder prodOrder, out Response axResponse);
        Task<List<WorkingDay>> ReadWorkingTimeAsync(DateTime now);
        bool DeleteProductionOrder(string orderId, out Response axResponse);

        /// <summary>
        /// Returns a list of orders rather than one, built from splitting newOrderQty off the given
        /// order for newOrderMixer.
        /// </summary>
        List<ProductionOrder> SplitProdOrder(string orderId, double newOrderQty, string newOrderMixer, out Response axResponse);

        /// <summary>
        /// return current value of Ax version
        /// </summary>
        /// <returns></returns>
        string GetAXVersion();

        /// <summary>
        /// GroupOrders turns several orders into one returned order, and UngroupOrder goes the
        /// other way, from one order to a list.
        /// </summary>
        ProductionOrder GroupOrders(List<ProductionOrder> prodOrders, out Response axResponse);

        List<ProductionOrder> UngroupOrder(ProductionOrder order, out Response axResponse);
        List<ProductionOrder> ReleaseOrders(List<ProductionOrder> prodOrders, out Response axResponse);
        ProductionOrder GetOrderWithLines(ProductionOrder order, bool getLatestVersion, out Response axResponse);
        /// <summary>
        /// Both checks take the whole batch and give one bool for all orders, with the outcome of
        /// the call in axResponse.
        /// </summary>
        bool CheckStock(List<ProductionOrder> prodOrders, out Response axResponse);

        bool CheckReleaseCode(List<ProductionOrder> prodOrders, out Response axResponse);

        /// <summary>
        /// Returns nothing, so axResponse is the only way to learn whether printing went through.
        /// </summary>
        void PrintBOM(string orderId, out Response axResponse);

        ProductionOrder ChangeBatchSizes(ProductionOrder order, out Response axResponse);

        bool StartProductionOrder(string orderId, out Response axResponse);

        bool RequestForPallet(string orderId, string mixerId, out Response axResponse);

        bool ProvisionPallets(string itemId, string mixerId, double newQty, string size, string prodId, out Response axResponse);


        MixerStock GetStockForMixer(string mixerId, out Response axResponse);
        /// <summary>
        /// These pallet operations identify the pallet by a StockLine, the same type
        /// RequestForPallets returns, together with the mixer id.
        /// </summary>
        bool ChangePalletQty(StockLine item, string mixerId, double newQty, out Response axResponse);

        bool SendPalletBack(StockLine item, string mixerId, out Response axResponse);

        bool CancelPalletTransport(StockLine item, string mixerId, out Response axResponse);

        bool PrintLabelCarton(string prodId, out Response axResponse);

        bool PrintBigLabel(string palletId, string userId, out Response axResponse);

        /// <summary>
        /// Both take a PalletsDTO batch; RequestForPallets returns the resulting stock lines, while
        /// TransferPallets returns only a bool.
        /// </summary>
        List<StockLine> RequestForPallets(PalletsDTO pallets, out Response axResponse);

        bool TransferPallets(PalletsDTO pallets, out Response axResponse);

    }
}
