/*
 * Connects the production planner to a Dynamics 365 service over HTTP. Each public operation
 * serializes its arguments into a JSON body, posts it to a named method under the configured
 * service path and deserializes the reply. Every request goes through GetClient, which builds a
 * fresh HttpClient. That client carries a bearer token cached in static fields shared by all
 * instances, and the token is refetched through OAuthService once it is stale. Service messages
 * come back either in the reply's ResponseMsg or through a second post to getResponse made right
 * after the main call. Many interface members have no service call and throw
 * NotSupportedException.
 */
using Norrorel.AX.ProdPlanner.Contracts;
using Norrorel.AX.ProdPlanner.Service.OAuth;
using log4net;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;

namespace Norrorel.AX.ProdPlanner.Service
{
    public class D365Connector : IAXConnector
    {
        /// <summary>
        /// Settings read by ValidateParameters, OAuthService, GetClient and GetRequestUri, held for
        /// the connector's lifetime.
        /// </summary>
        private readonly ConnectionOptionsD365 optionsD365;
        /// <summary>
        /// Calendar id sent with every readWorkingTimes request.
        /// </summary>
        private static readonly string ProductionCalendarId = "Productie";

        /// <summary>
        /// Age in minutes after which GetClient fetches a new token; a token exactly 30 minutes old
        /// is still reused because the check is strictly greater than.
        /// </summary>
        private readonly int TokenValidityMinutes = 30;
        /// <summary>
        /// Static, so one cached token and its fetch time are shared by every connector instance in
        /// the process.
        /// </summary>
        private static string _Token = string.Empty;
        /// <summary>
        /// Null until the first token is fetched, which forces a fetch on the first GetClient call.
        /// </summary>
        private static DateTime? _tokenDate = null;
        private static ILog logMan = LogManager.GetLogger(typeof(D365Connector));

        public D365Connector(ConnectionOptionsD365 _optionsD365)
        {
            optionsD365 = _optionsD365;
        }

        /// <summary>
        /// Checks the four settings the token request needs in a fixed order and throws a plain
        /// Exception naming the first one that is null, empty or whitespace; returns true only when
        /// all four are present.
        /// </summary>
        private bool ValidateParameters()
        {
            if (string.IsNullOrWhiteSpace(optionsD365.D365ActiveDirectoryClientAppId))
            {
                throw new Exception($"D365ActiveDirectoryClientAppId is mandatory");
            }

            if (string.IsNullOrWhiteSpace(optionsD365.D365ActiveDirectoryClientAppSecret))
            {
                throw new Exception($"D365ActiveDirectoryClientAppSecret is mandatory");
            }

            if (string.IsNullOrWhiteSpace(optionsD365.D365ActiveDirectoryTenant))
            {
                throw new Exception($"D365ActiveDirectoryTenant is mandatory");
            }

            if (string.IsNullOrWhiteSpace(optionsD365.D365ActiveDirectoryResource))
            {
                throw new Exception($"D365ActiveDirectoryResource is mandatory");
            }

            return true;
        }

        private string GetToken()
        {
            try
            {
                // Runs before any token request so that a missing setting fails with a readable
                // message instead of an OAuth error.
                ValidateParameters();

                var oAuthService = new OAuthService(optionsD365);

                OAuthToken token = oAuthService.GetOAuthToken();

                // A null token becomes a d365ConnectionException; like any other failure here it
                // is logged and rethrown, so it surfaces from GetClient and from whichever public
                // call needed the client.
                if (token == null)
                {
                    throw new d365ConnectionException("Cannot obtain  d365 access token. Check BUM tenant settings for current subscriber.");
                }

                return token.AccessToken;
            }
            catch (Exception ex)
            {
                logMan.Error(ex);
                throw;
            }
        }

        private async Task<string> GetTokenAsync()
        {
            try
            {
                ValidateParameters();

                var oAuthService = new OAuthService(optionsD365);

                OAuthToken token = await oAuthService.GetOAuthTokenAsync();

                return token.AccessToken;
            }
            catch (Exception ex)
            {
                logMan.Error(ex);
                throw;
            }
        }

        private HttpClient GetClient()
        {
            // The token resource setting also serves as the base address of every request.
            string uri = optionsD365.D365ActiveDirectoryResource;

            // A trailing slash keeps the last segment of the base when relative method paths are
            // resolved against it; e.g. a base of 'x/api' without the slash would have 'api'
            // replaced by the relative path.
            if (!uri.EndsWith("/"))
            {
                uri += "/";
            }

            // Refreshes when no token is cached, no fetch time is recorded or the token is older
            // than TokenValidityMinutes; e.g. 31 minutes since the fetch gives 31 > 30 and a new
            // token, while 30 minutes gives reuse.
            if (String.IsNullOrWhiteSpace(_Token) || !_tokenDate.HasValue || (DateTime.Now - _tokenDate.Value).TotalMinutes > TokenValidityMinutes)
            {
                // The time is stamped only after GetToken returns; if it throws, the old values
                // stay and the next call tries again.
                _Token = GetToken();
                _tokenDate = DateTime.Now;
            }

            try
            {
                // A new client is made for every request, and callers dispose it with 'using'; the
                // 200-second timeout applies to each post.
                var client = new HttpClient
                {
                    BaseAddress = new Uri(uri),
                    Timeout = TimeSpan.FromSeconds(200)
                };

                client.DefaultRequestHeaders.Accept.Clear();
                // Accept is cleared and then set explicitly so that every request asks for JSON.
                client.DefaultRequestHeaders.Add("Accept", "application/json;odata=verbose");
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _Token);
                // Raises the response buffering limit to Int32.MaxValue bytes, the largest value
                // the property takes.
                client.MaxResponseContentBufferSize = Int32.MaxValue;
                return client;
            }
            catch (Exception ex)
            {
                logMan.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Builds the path relative to the client's base address by joining the service path and
        /// the method name with exactly one slash; e.g. 'svc' and 'readMixers' give
        /// 'svc/readMixers', and 'svc/' gives the same result.
        /// </summary>
        private string GetRequestUri(string methodName)
        {
            if (!optionsD365.D365ProdPlannerServicePath.EndsWith("/"))
            {
                return optionsD365.D365ProdPlannerServicePath + "/" + methodName;
            }
            else
            {
                return optionsD365.D365ProdPlannerServicePath + methodName;
            }
        }

        /// <summary>
        /// Blocking post used by the synchronous operations. Any reply that arrives is read
        /// whatever its status code: a non-blank body is deserialized as T, and a blank body yields
        /// default(T), which is null for classes and false for bool.
        /// </summary>
        private T? ExecutePostRequest<T>(string methodName, StringContent jsonContent)
        {
            using var client = GetClient();

            try
            {
                Task<HttpResponseMessage>? postTask = client.PostAsync(GetRequestUri(methodName), jsonContent);
                // Wait blocks the calling thread; a failed or timed-out post makes Wait throw an
                // AggregateException, which is logged and rethrown below.
                postTask.Wait();

                if (postTask.Status == TaskStatus.RanToCompletion)
                {
                    using HttpResponseMessage postResult = postTask.Result;
                    // Reads the body synchronously so the method needs no await.
                    using (StreamReader reader = new StreamReader(postResult.Content.ReadAsStream()))
                    {
                        string responseContent = reader.ReadToEnd();

                        if (!String.IsNullOrWhiteSpace(responseContent))
                        {
                            // Uses the JsonSerializer defaults, so property names are matched
                            // case-sensitively unless T's attributes say otherwise; malformed JSON
                            // throws and is logged and rethrown below.
                            return JsonSerializer.Deserialize<T>(responseContent);
                        }
                    }
                }

                return default(T);
            }
            catch (Exception ex)
            {
                logMan.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Awaiting counterpart used by the read operations. Only a success status code leads to
        /// the body being read, so an error status yields default(T) just as a blank body does.
        /// </summary>
        private async Task<T?> ExecutePostRequestAsync<T>(string methodName, StringContent jsonContent)
        {
            using var client = GetClient();

            try
            {
                using HttpResponseMessage postResult = await client.PostAsync(GetRequestUri(methodName), jsonContent);

                if (postResult.IsSuccessStatusCode)
                {
                    using (StreamReader reader = new StreamReader(postResult.Content.ReadAsStream()))
                    {
                        string responseContent = reader.ReadToEnd();

                        if (!String.IsNullOrWhiteSpace(responseContent))
                        {
                            T? result = JsonSerializer.Deserialize<T>(responseContent);

                            // A body such as 'null' deserializes to null; it is logged at Info
                            // level together with the raw content so the reply can be traced.
                            if (result == null)
                            {
                                logMan.Info($"ExecutePostRequestAsync- result null. ResponseContent: " + responseContent);
                            }

                            return result;
                        }
                    }
                }

                return default(T);
            }
            catch (Exception ex)
            {
                logMan.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Posts {"userId": ...} to readMixers and returns the mixer list; a null reply becomes an
        /// empty list rather than null.
        /// </summary>
        public List<Mixer> ReadMixersForUser(string userId)
        {
            using (var jsonContent = new StringContent(JsonSerializer.Serialize(new { userId = userId }), Encoding.UTF8, "application/json"))
            {
                Mixers? mixerResponse = ExecutePostRequest<Mixers>("readMixers", jsonContent);

                if (mixerResponse != null)
                {
                    logMan.Info($"Read {mixerResponse.MixerList.Count} mixers for user {userId}.");
                    return mixerResponse.MixerList;
                }
                else
                {
                    return new List<Mixer>();
                }
            }
        }

        /// <summary>
        /// Sends the same request as ReadMixersForUser without blocking. A missing reply, which
        /// includes an error status, is logged as an error and gives an empty list.
        /// </summary>
        public async Task<List<Mixer>> ReadMixersForUserAsync(string userId)
        {
            var jsonContent = new StringContent(JsonSerializer.Serialize(new { userId = userId }), Encoding.UTF8, "application/json");

            try
            {
                Mixers? mixerResponse = await ExecutePostRequestAsync<Mixers>("readMixers", jsonContent);

                if (mixerResponse != null)
                {
                    logMan.Info($"Read {mixerResponse.MixerList.Count} mixers for user {userId}.");
                    return mixerResponse.MixerList;
                }
                else
                {
                    logMan.Error("No response from AX when reading mixers.");
                    return new List<Mixer>();
                }
            }
            finally
            {
                // The body is disposed in finally so it is released even when the request throws.
                jsonContent?.Dispose();
            }
        }

        /// <summary>
        /// Reads production orders, with their lines included when readLines is set. The date is
        /// converted to UTC before serializing, so the service receives a time independent of this
        /// machine's time zone.
        /// </summary>
        public async Task<List<ProductionOrder>> ReadProdOrders(DateTime now, bool readLines)
        {
            var jsonContent = new StringContent(JsonSerializer.Serialize(new { now = now.ToUniversalTime(), readLines = readLines }), Encoding.UTF8, "application/json");

            try
            {
                AXProdOrderReponse? prodOrderResponse = await ExecutePostRequestAsync<AXProdOrderReponse>("readProdOrders", jsonContent);

                if (prodOrderResponse == null)
                {
                    logMan.Error("No response from AX when reading production orders.");
                    return new List<ProductionOrder>();
                }

                // Every service message is logged. Messages at Error level are joined with '; '
                // and thrown as one exception; e.g. errors 'A' and 'B' give '...: A; B; '.
                // Messages at lower levels alone let the orders through.
                if (prodOrderResponse.ResponseMsg != null)
                {
                    string errorMsg = string.Empty;

                    foreach (OutputMessage outputMessage in prodOrderResponse.ResponseMsg.Messages)
                    {
                        logMan.Info($"AX Message: {outputMessage.Message} - level {outputMessage.ErrorLevel}");

                        if (outputMessage.ErrorLevel == (int)ErrorLevel.Error)
                        {
                            errorMsg += outputMessage.Message + "; ";
                        }
                    }

                    if (!String.IsNullOrWhiteSpace(errorMsg))
                    {
                        logMan.Error("Errors received from AX when reading production orders: " + errorMsg);
                        throw new Exception("Errors received from AX when reading production orders: " + errorMsg);
                    }
                }

                logMan.Info($"Read {prodOrderResponse.ProdOrders?.Count} production orders.");
                return prodOrderResponse.ProdOrders;
            }
            finally
            {
                jsonContent?.Dispose();
            }
        }

        /// <summary>
        /// Sends only the orders whose State is Changed, in one saveProdOrders call; when none are
        /// changed, nothing is posted and false is returned.
        /// </summary>
        public bool SaveProdOrders(List<ProductionOrder> prodOrders)
        {
            // Saving order(s) in state changed only
            List<ProductionOrder> ordersToSave = prodOrders.Where(x => x.State == ChangeStatus.Changed).ToList();

            if (ordersToSave?.Count > 0)
            {
                logMan.Info($"Saving... found {ordersToSave.Count()} order(s) changed.");

                ProdOrder prodOrder = new ProdOrder();
                prodOrder.ProdOrderList = ordersToSave;

                using var jsonContent = new StringContent(JsonSerializer.Serialize(new { prodOrder = prodOrder }), Encoding.UTF8, "application/json");
                AXProdOrderReponse? ordersSaved = ExecutePostRequest<AXProdOrderReponse>("saveProdOrders", jsonContent);

                // Messages are logged in order and the first Error-level one throws, so later
                // messages are not logged; a missing reply or ResponseMsg still counts as saved.
                if (ordersSaved?.ResponseMsg != null)
                {
                    foreach (OutputMessage outputMessage in ordersSaved.ResponseMsg.Messages)
                    {
                        logMan.Info($"AX Message: {outputMessage.Message} - level {outputMessage.ErrorLevel}");

                        if (outputMessage.ErrorLevel == (int)ErrorLevel.Error)
                        {
                            logMan.Error("Errors received from AX when saving production orders: " + outputMessage.Message);
                            throw new Exception("Errors received from AX when saving production orders: " + outputMessage.Message);
                        }
                    }
                }

                logMan.Info($"Orders saved.");
                return true;
            }
            else
            {
                logMan.Info($"No order saved.");
                return false;
            }
        }

        /// <summary>
        /// The returned Response holds the service's messages; an Error among them makes the save
        /// fail, otherwise "Order saved." is added.
        /// </summary>
        public bool SaveProdOrder(ProductionOrder prodOrder, out Response axResponse)
        {
            // Wraps the single order in a ProdOrder so it goes through the same saveProdOrders
            // method as the batch save, regardless of its State.
            ProdOrder prodOrdersToSave = new ProdOrder();
            prodOrdersToSave.AddProdOrder(prodOrder);

            using var jsonContent = new StringContent(JsonSerializer.Serialize(new { prodOrder = prodOrdersToSave }), Encoding.UTF8, "application/json");

            AXProdOrderReponse? orderSaved = ExecutePostRequest<AXProdOrderReponse>("saveProdOrders", jsonContent);

            // A missing reply or ResponseMsg falls back to a new Response, so the out value is
            // never null.
            axResponse = orderSaved?.ResponseMsg ?? new Response();

            if (axResponse.ErrorLevel == ErrorLevel.Error)
            {
                return false;
            }

            axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = "Order saved." });
            logMan.Info($"Orders saved.");
            return true;
        }

        /// <summary>
        /// Fetches the working days of the production calendar from the given time on; a missing
        /// reply gives an empty list.
        /// </summary>
        public async Task<List<WorkingDay>> ReadWorkingTimeAsync(DateTime now)
        {
            var jsonContent = new StringContent(JsonSerializer.Serialize(new { now = now.ToUniversalTime(), prodCalendar = ProductionCalendarId }), Encoding.UTF8, "application/json");

            try
            {
                Calendar? calendar = await ExecutePostRequestAsync<Calendar>("readWorkingTimes", jsonContent);

                if (calendar == null)
                {
                    logMan.Error("No response from AX when reading working time.");
                    return new List<WorkingDay>();
                }

                return calendar.WorkingDays;
            }
            finally
            {
                jsonContent?.Dispose();
            }
        }

        /// <summary>
        /// Asks the service to split an order, sending its id plus the quantity and mixer for the
        /// new order; the returned orders and the service's messages are handed back, with a split
        /// notice appended.
        /// </summary>
        public List<ProductionOrder> SplitProdOrder(string orderId, double newOrderQty, string newOrderMixer, out Response axResponse)
        {
            using var jsonContent = new StringContent(JsonSerializer.Serialize(new { orderId = orderId, newOrderQty = newOrderQty, newOrderMixer = newOrderMixer }), Encoding.UTF8, "application/json");

            AXProdOrderReponse? prodOrderResponse = ExecutePostRequest<AXProdOrderReponse>("splitProdOrder", jsonContent);

            axResponse = prodOrderResponse.ResponseMsg;

            axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = Resource.MessageProdOrderSplit });

            return prodOrderResponse.ProdOrders;
        }

        public ProductionOrder? GroupOrders(List<ProductionOrder> prodOrders, out Response axResponse)
        {
            // Empty body for the follow-up getResponse call made after grouping.
            using var emptyContent = new StringContent("", Encoding.UTF8, "application/json");

            // The stopwatch spans only the groupOrders post, not the getResponse post.
            var s = new System.Diagnostics.Stopwatch();
            s.Start();

            ProdOrder prodOrder = new ProdOrder();
            prodOrder.ProdOrderList = prodOrders;

            using var jsonContent = new StringContent(JsonSerializer.Serialize(new { prodOrder = prodOrder }), Encoding.UTF8, "application/json");

            // The reply is discarded; from here on the method works with the orders that were
            // sent.
            ExecutePostRequest<AXProdOrderReponse>("groupOrders", jsonContent);
            s.Stop();

            // Messages from the grouping are fetched by a second post, which has to come after
            // groupOrders.
            axResponse = ExecutePostRequest<Response>("getResponse", emptyContent);

            // The int cast truncates the elapsed seconds; e.g. 2.9 s shows as 2.
            axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = string.Format(Resource.MessageProdOrdersGrouped, prodOrders.Count.ToString(), ((int)s.Elapsed.TotalSeconds).ToString()) });

            // Returns the first order of the list passed in, not an order from the service; an
            // empty list makes this index throw.
            return prodOrder.ProdOrderList[0];
        }

        /// <summary>
        /// Ungroups one order; the notice counts the orders returned by the service and the whole
        /// seconds the post took.
        /// </summary>
        public List<ProductionOrder>? UngroupOrder(ProductionOrder order, out Response axResponse)
        {
            using var jsonContent = new StringContent(JsonSerializer.Serialize(new { order = order }), Encoding.UTF8, "application/json");

            var s = new System.Diagnostics.Stopwatch();
            s.Start();

            AXProdOrderReponse prodOrderResponse = ExecutePostRequest<AXProdOrderReponse>("ungroupOrders", jsonContent);

            axResponse = prodOrderResponse.ResponseMsg;

            s.Stop();
            axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = string.Format(Resource.MessageProdOrdersUngrouped, prodOrderResponse.ProdOrders.Count.ToString(), ((int)s.Elapsed.TotalSeconds).ToString()) });

            return prodOrderResponse.ProdOrders;
        }

        /// <summary>
        /// Releases the given orders; unlike UngroupOrder, the notice counts the orders sent, not
        /// the orders returned.
        /// </summary>
        public List<ProductionOrder>? ReleaseOrders(List<ProductionOrder> prodOrders, out Response axResponse)
        {
            var s = new System.Diagnostics.Stopwatch();
            s.Start();

            ProdOrder prodOrder = new ProdOrder();
            prodOrder.ProdOrderList = prodOrders;

            using var jsonContent = new StringContent(JsonSerializer.Serialize(new { prodOrder = prodOrder }), Encoding.UTF8, "application/json");

            AXProdOrderReponse prodOrderResponse = ExecutePostRequest<AXProdOrderReponse>("releaseOrders", jsonContent);
            s.Stop();

            axResponse = prodOrderResponse.ResponseMsg;

            axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = string.Format(Resource.MessageProdOrdersReleased, prodOrders.Count.ToString(), ((int)s.Elapsed.TotalSeconds).ToString()) });

            return prodOrderResponse.ProdOrders;
        }

        /// <summary>
        /// Loads an order with its lines, optionally in its latest version. The out Response is
        /// built locally and holds only the timing notice; no service messages are fetched.
        /// </summary>
        public ProductionOrder GetOrderWithLines(ProductionOrder order, bool getLatestVersion, out Response axResponse)
        {
            var s = new System.Diagnostics.Stopwatch();

            using var jsonContent = new StringContent(JsonSerializer.Serialize(new { order = order, getLatestVersion = getLatestVersion }), Encoding.UTF8, "application/json");
            s.Start();
            ProductionOrder updateOrder = ExecutePostRequest<ProductionOrder>("getOrderWithLines", jsonContent);
            s.Stop();
            axResponse = new Response();
            axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = string.Format(Resource.MessageProdLinesLoaded, order.OrderId, ((int)s.Elapsed.TotalSeconds).ToString()) });

            return updateOrder;
        }

        /// <summary>
        /// An empty body yields false, because default(bool) is false.
        /// </summary>
        public bool CheckStock(List<ProductionOrder> prodOrders, out Response axResponse)
        {
            // Empty body for the getResponse call that follows checkStock and collects its
            // messages.
            using var emptyContent = new StringContent("", Encoding.UTF8, "application/json");

            ProdOrder prodOrder = new ProdOrder();
            prodOrder.ProdOrderList = prodOrders;

            using var jsonContent = new StringContent(JsonSerializer.Serialize(new { prodOrder = prodOrder }), Encoding.UTF8, "application/json");

            // The reply body has to be a JSON true or false to deserialize as bool.
            bool result = ExecutePostRequest<bool>("checkStock", jsonContent);

            axResponse = ExecutePostRequest<Response>("getResponse", emptyContent);

            return result;
        }

        /// <summary>
        /// Posts to checkReleaseCode and returns the Released flag of the order that comes back, so
        /// an empty body throws here.
        /// </summary>
        public bool CheckReleaseCode(List<ProductionOrder> prodOrders, out Response axResponse)
        {
            using var emptyContent = new StringContent("", Encoding.UTF8, "application/json");

            ProdOrder prodOrder = new ProdOrder();
            prodOrder.ProdOrderList = prodOrders;

            using var jsonContent = new StringContent(JsonSerializer.Serialize(new { prodOrder = prodOrder }), Encoding.UTF8, "application/json");

            ProductionOrder? checkRes = ExecutePostRequest<ProductionOrder>("checkReleaseCode", jsonContent);

            // The messages are collected by a separate getResponse post made after the check.
            axResponse = ExecutePostRequest<Response>("getResponse", emptyContent);

            return checkRes.Released;
        }

        /// <summary>
        /// Changes the batch sizes of one order and returns the first order in the reply; the
        /// notice uses the lines-loaded text with the order id and whole seconds.
        /// </summary>
        public ProductionOrder ChangeBatchSizes(ProductionOrder order, out Response axResponse)
        {
            using var jsonContent = new StringContent(JsonSerializer.Serialize(new { order = order }), Encoding.UTF8, "application/json");

            var s = new System.Diagnostics.Stopwatch();
            s.Start();

            AXProdOrderReponse prodOrderResponse = ExecutePostRequest<AXProdOrderReponse>("changeBatchSize", jsonContent);

            axResponse = prodOrderResponse.ResponseMsg;

            s.Stop();
            axResponse.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = string.Format(Resource.MessageProdLinesLoaded, order.OrderId, ((int)s.Elapsed.TotalSeconds).ToString()) });

            return prodOrderResponse.ProdOrders[0];
        }

        /// <summary>
        /// This member and the others below that throw NotSupportedException have no D365
        /// implementation, so calling them on this connector always fails.
        /// </summary>
        public List<Mixer> ReadMixers()
        {
            throw new NotSupportedException();
        }

        public bool DeleteProductionOrder(string orderId, out Response axResponse)
        {
            throw new NotSupportedException();
        }

        public void PrintBOM(string orderId, out Response axResponse)
        {
            throw new NotSupportedException();
        }

        public bool StartProductionOrder(string orderId, out Response axResponse)
        {
            throw new NotSupportedException();
        }

        public bool RequestForPallet(string orderId, string mixerId, out Response axResponse)
        {
            throw new NotSupportedException();
        }

        public bool ProvisionPallets(string itemId, string mixerId, double newQty, string size, string prodId, out Response axResponse)
        {
            throw new NotSupportedException();
        }

        public MixerStock GetStockForMixer(string mixerId, out Response axResponse)
        {
            throw new NotSupportedException();
        }

        public bool ChangePalletQty(StockLine item, string mixerId, double newQty, out Response axResponse)
        {
            throw new NotSupportedException();
        }

        public bool SendPalletBack(StockLine item, string mixerId, out Response axResponse)
        {
            throw new NotSupportedException();
        }

        public bool CancelPalletTransport(StockLine item, string mixerId, out Response axResponse)
        {
            throw new NotSupportedException();
        }

        public bool PrintLabelCarton(string prodId, out Response axResponse)
        {
            throw new NotSupportedException();
        }

        public bool PrintBigLabel(string palletId, string userId, out Response axResponse)
        {
            throw new NotSupportedException();
        }

        public List<StockLine> RequestForPallets(PalletsDTO pallets, out Response axResponse)
        {
            throw new NotSupportedException();
        }

        public bool TransferPallets(PalletsDTO pallets, out Response axResponse)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Posts an empty body; the reply has to be a JSON string literal, which deserializes to
        /// its text, while a blank body gives null.
        /// </summary>
        public string GetAXVersion()
        {
            using var jsonContent = new StringContent("", Encoding.UTF8, "application/json");

            try
            {
                return ExecutePostRequest<string>("getAXVersion", jsonContent);
            }
            catch (Exception ex)
            {
                logMan.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// The overload with an out Response has no implementation here; production orders are read
        /// through the async ReadProdOrders.
        /// </summary>
        public List<ProductionOrder>? ReadProdOrders(DateTime now, bool readLines, out Response axResponse)
        {
            throw new NotSupportedException();
        }
    }
}
