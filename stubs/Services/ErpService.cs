// Stand-in for the directory token endpoint and the ERP planner web service that D365Connector
// posts to. The mixers, calendar, orders with their lines and sub-orders, and stock are kept in
// memory, loaded at start from a data file (erp-data.json; order times are hours from today).
// Every answer is computed from the request and that state. checkReleaseCode answers an order
// whose Released flag says that one of the given orders is blocked for release, as the planner
// reads it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using Norrorel.AX.ProdPlanner.Contracts;

namespace Norrorel.StandIn
{
    /// <summary>
    /// Keeps all state behind one lock. Handle accepts only the bearer token from the most recent
    /// Token call and never checks its expiry. A directory access token, by contrast, stays valid
    /// until its expires_on, and several can be valid at the same time.
    /// </summary>
    internal sealed class ErpService
    {
        public static readonly string[] Methods = { "readMixers", "readProdOrders", "saveProdOrders", "readWorkingTimes", "splitProdOrder", "groupOrders", "getResponse", "ungroupOrders", "releaseOrders", "getOrderWithLines", "checkStock", "checkReleaseCode", "changeBatchSize", "getAXVersion" };
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

        private readonly object sync = new object();
        private readonly string clientId, clientSecret;
        private readonly ErpData data;
        private readonly List<ProductionOrder> planned;
        private readonly Dictionary<string, List<ProductionOrder>> groups = new Dictionary<string, List<ProductionOrder>>();
        private Response lastResponse = new Response();
        private string token;
        private int nextOrder = 5001;

        public ErpService(string clientId, string clientSecret, string dataFile)
        {
            this.clientId = clientId;
            this.clientSecret = clientSecret;
            data = JsonSerializer.Deserialize<ErpData>(File.ReadAllText(dataFile), Options);
            foreach (var order in data.Orders)
            {
                order.StartDate = DateTime.Today.AddHours(order.StartHour);
                order.EndDate = order.StartDate.AddHours(order.Hours);
            }
            planned = data.Orders.Cast<ProductionOrder>().ToList();
        }

        public int TokenRequests { get; private set; }

        /// <summary>
        /// The directory's client-credentials token; its numbers come as strings.
        /// </summary>
        public Reply Token(System.Collections.Specialized.NameValueCollection form)
        {
            lock (sync)
            {
                TokenRequests++;
                if (form["grant_type"] != "client_credentials" || form["client_id"] != clientId || form["client_secret"] != clientSecret)
                {
                    return Reply.Json(401, "{\"error\":\"invalid_client\",\"error_description\":\"The client id or secret is wrong.\"}");
                }
                // A new random hex string replaces the previous token, so every earlier caller
                // starts getting 401. The directory instead issues a signed JWT access token.
                token = Guid.NewGuid().ToString("N");
                long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                // Any resource value is accepted and echoed back. The directory rejects a resource
                // it does not know.
                return Reply.Json(200, JsonSerializer.Serialize(new Dictionary<string, string>
                {
                    ["token_type"] = "Bearer", ["expires_in"] = "3599", ["ext_expires_in"] = "3599",
                    ["expires_on"] = (now + 3599).ToString(), ["not_before"] = now.ToString(),
                    ["resource"] = form["resource"], ["access_token"] = token,
                }));
            }
        }

        public Reply Handle(string method, string authorization, string body)
        {
            lock (sync)
            {
                // Unlike the directory, a token here is not refused after expires_on; it is
                // refused only once a newer one has been issued.
                if (token == null || authorization != "Bearer " + token)
                {
                    return Reply.Json(401, "{\"Message\":\"Authorization has been denied for this request.\"}");
                }
                if (method == "getResponse") return Json(lastResponse);
                var request = string.IsNullOrWhiteSpace(body) ? new ErpRequest() : JsonSerializer.Deserialize<ErpRequest>(body, Options);
                var response = new Response();
                object result = Call(method, request, response);
                lastResponse = response;
                return result == null ? Reply.Json(200, "") : Json(result);
            }
        }

        private object Call(string method, ErpRequest request, Response response)
        {
            var given = request.ProdOrder?.ProdOrderList ?? new List<ProductionOrder>();
            switch (method)
            {
                case "getAXVersion": return "10.0.40 (stand-in)";
                case "readMixers": return new Mixers { MixerList = data.Mixers };
                case "readWorkingTimes": return new Calendar { WorkingDays = WorkingDays(request.Now.ToLocalTime().Date) };
                case "readProdOrders": return ReadOrders(request, response);
                case "saveProdOrders": return Answer(Known(given, response).Select(p => Save(p.stored, p.given, response)).ToList(), response);
                case "releaseOrders": return Answer(Known(given, response).Select(p => Release(p.stored, response)).ToList(), response);
                case "splitProdOrder": return Split(request, response);
                case "groupOrders": return Group(Known(given, response).Select(p => p.stored).ToList(), response);
                case "ungroupOrders": return Ungroup(request.Order, response);
                case "getOrderWithLines": return WithLines(request, response);
                case "checkStock": return CheckStock(Known(given, response).Select(p => p.stored).ToList(), response);
                case "checkReleaseCode": return CheckReleaseCode(Known(given, response).Select(p => p.stored).ToList(), response);
                case "changeBatchSize": return ChangeBatchSize(request.Order, response);
            }
            return null;
        }

        private List<WorkingDay> WorkingDays(DateTime from)
        {
            return Enumerable.Range(0, data.CalendarDays).Select(i => from.AddDays(i)).Select(day => new WorkingDay
            {
                Day = day,
                Opened = !data.ClosedDays.Contains(day.DayOfWeek.ToString()),
                WorkingTime = data.ClosedDays.Contains(day.DayOfWeek.ToString()) ? null : data.WorkingTime,
            }).ToList();
        }

        private AXProdOrderReponse ReadOrders(ErpRequest request, Response response)
        {
            DateTime day = request.Now.ToLocalTime().Date;
            if (day < DateTime.Today.AddDays(-1) || day >= DateTime.Today.AddDays(data.CalendarDays))
            {
                Message(response, ErrorLevel.Error, $"No production calendar for {day:yyyy-MM-dd}.");
                return Answer(new List<ProductionOrder>(), response);
            }
            var orders = planned.Select(o => Copy(o, request.ReadLines)).ToList();
            Message(response, ErrorLevel.Info, $"{orders.Count} production orders read.");
            return Answer(orders, response);
        }

        private ProductionOrder Save(ProductionOrder stored, ProductionOrder given, Response response)
        {
            stored.StartDate = given.StartDate;
            stored.EndDate = given.EndDate;
            stored.MixerId = given.MixerId;
            stored.Qty = given.Qty;
            stored.UOM = given.UOM;
            Message(response, ErrorLevel.Info, $"Order {stored.OrderId} saved.");
            return Copy(stored, true);
        }

        private ProductionOrder Release(ProductionOrder stored, Response response)
        {
            stored.Released = true;
            stored.Exported = true;
            Message(response, ErrorLevel.Info, $"Order {stored.OrderId} released.");
            return Copy(stored, true);
        }

        /// <summary>
        /// The new order takes the given quantity on the given mixer, right after the original,
        /// for its share of the original's duration.
        /// </summary>
        private AXProdOrderReponse Split(ErpRequest request, Response response)
        {
            var original = Find(request.OrderId, response);
            if (original == null) return Answer(new List<ProductionOrder>(), response);
            if (request.NewOrderQty <= 0 || request.NewOrderQty >= original.Qty || data.Mixers.All(m => m.MixerId != request.NewOrderMixer))
            {
                Message(response, ErrorLevel.Error, $"Order {original.OrderId} cannot be split by {request.NewOrderQty} onto mixer {request.NewOrderMixer}.");
                return Answer(new List<ProductionOrder>(), response);
            }
            var created = Copy(original, true);
            created.OrderId = "P-" + nextOrder++;
            created.GroupId = created.OrderId;
            created.MixerId = request.NewOrderMixer;
            created.Qty = request.NewOrderQty;
            created.SubOrders = new List<SubOrder>();
            created.StartDate = original.EndDate;
            created.EndDate = created.StartDate + TimeSpan.FromTicks((long)((original.EndDate - original.StartDate).Ticks * (request.NewOrderQty / original.Qty)));
            original.Qty -= request.NewOrderQty;
            planned.Add(created);
            Message(response, ErrorLevel.Info, $"Order {original.OrderId} split: {created.Qty} {created.UOM} moved to {created.OrderId} on {created.MixerId}.");
            return Answer(new List<ProductionOrder> { Copy(original, true), Copy(created, true) }, response);
        }

        private AXProdOrderReponse Group(List<ProductionOrder> orders, Response response)
        {
            if (orders.Count == 0) return Answer(orders, response);
            var group = Copy(orders[0], true);
            group.OrderId = "G-" + nextOrder++;
            group.GroupId = group.OrderId;
            group.Qty = orders.Sum(o => o.Qty);
            group.StartDate = orders.Min(o => o.StartDate);
            group.EndDate = orders.Max(o => o.EndDate);
            group.Lines = orders.SelectMany(o => o.Lines).ToList();
            group.SubOrders = orders.SelectMany(o => o.SubOrders).ToList();
            groups[group.OrderId] = orders;
            planned.RemoveAll(orders.Contains);
            planned.Add(group);
            Message(response, ErrorLevel.Info, $"Orders {string.Join(", ", orders.Select(o => o.OrderId))} grouped into {group.OrderId}.");
            return Answer(new List<ProductionOrder> { Copy(group, true) }, response);
        }

        private AXProdOrderReponse Ungroup(ProductionOrder order, Response response)
        {
            var group = Find(order?.OrderId, response);
            if (group == null) return Answer(new List<ProductionOrder>(), response);
            if (!groups.TryGetValue(group.OrderId, out List<ProductionOrder> members))
            {
                Message(response, ErrorLevel.Error, $"Order {group.OrderId} is not a group.");
                return Answer(new List<ProductionOrder>(), response);
            }
            groups.Remove(group.OrderId);
            planned.Remove(group);
            planned.AddRange(members);
            Message(response, ErrorLevel.Info, $"Group {group.OrderId} split into {string.Join(", ", members.Select(o => o.OrderId))}.");
            return Answer(members.Select(o => Copy(o, true)).ToList(), response);
        }

        /// <summary>
        /// The stored order with its lines, or the given order with the stored lines.
        /// </summary>
        private ProductionOrder WithLines(ErpRequest request, Response response)
        {
            var stored = Find(request.Order?.OrderId, response);
            if (stored == null) return null;
            Message(response, ErrorLevel.Info, $"{stored.Lines.Count} lines of order {stored.OrderId} read.");
            if (request.GetLatestVersion) return Copy(stored, true);
            request.Order.Lines = Copy(stored, true).Lines;
            return request.Order;
        }

        /// <summary>
        /// True when the stock covers what the orders' lines need, item by item.
        /// </summary>
        private bool CheckStock(List<ProductionOrder> orders, Response response)
        {
            bool enough = true;
            foreach (var need in orders.SelectMany(o => o.Lines).GroupBy(l => l.ItemId))
            {
                double required = need.Sum(l => l.Qty);
                double available = data.Stock.TryGetValue(need.Key, out double qty) ? qty : 0;
                if (required > available)
                {
                    enough = false;
                    Message(response, ErrorLevel.Error, $"Not enough {need.Key}: {required} needed, {available} in stock.");
                }
            }
            if (enough) Message(response, ErrorLevel.Info, $"Stock covers {orders.Count} order(s).");
            return enough;
        }

        private ProductionOrder CheckReleaseCode(List<ProductionOrder> orders, Response response)
        {
            var blocked = orders.Where(o => data.BlockedItems.Contains(o.ItemId)).ToList();
            foreach (var order in blocked) Message(response, ErrorLevel.Error, $"Order {order.OrderId}: item {order.ItemId} has no release code.");
            if (blocked.Count == 0) Message(response, ErrorLevel.Info, $"Release codes of {orders.Count} order(s) are valid.");
            return new ProductionOrder { OrderId = orders.FirstOrDefault()?.OrderId, Released = blocked.Count > 0 };
        }

        /// <summary>
        /// Takes the given order's batches; the order's quantity becomes their sum.
        /// </summary>
        private AXProdOrderReponse ChangeBatchSize(ProductionOrder order, Response response)
        {
            var stored = Find(order?.OrderId, response);
            if (stored == null) return Answer(new List<ProductionOrder>(), response);
            stored.SubOrders = order.SubOrders ?? new List<SubOrder>();
            if (stored.SubOrders.Count > 0) stored.Qty = stored.SubOrders.Sum(s => s.Qty);
            Message(response, ErrorLevel.Info, $"Order {stored.OrderId}: {stored.SubOrders.Count} batch(es), {stored.Qty} {stored.UOM}.");
            return Answer(new List<ProductionOrder> { Copy(stored, true) }, response);
        }

        private IEnumerable<(ProductionOrder stored, ProductionOrder given)> Known(List<ProductionOrder> given, Response response)
        {
            return given.Select(g => (stored: Find(g.OrderId, response), given: g)).Where(p => p.stored != null).ToList();
        }

        private ProductionOrder Find(string orderId, Response response)
        {
            var order = planned.FirstOrDefault(o => o.OrderId == orderId);
            if (order == null) Message(response, ErrorLevel.Error, $"Order {orderId} is unknown.");
            return order;
        }

        private static ProductionOrder Copy(ProductionOrder order, bool withLines)
        {
            var copy = JsonSerializer.Deserialize<ProductionOrder>(JsonSerializer.Serialize(order));
            if (!withLines) copy.Lines = new List<ProductionOrderLine>();
            return copy;
        }

        private static AXProdOrderReponse Answer(List<ProductionOrder> orders, Response response) => new AXProdOrderReponse { ProdOrders = orders, ResponseMsg = response };

        private static void Message(Response response, ErrorLevel level, string text) => response.AddMessage(new OutputMessage { ErrorLevel = (int)level, Message = text });

        private static Reply Json(object value) => StandIn.Reply.Json(200, JsonSerializer.Serialize(value));

        private sealed class ErpData
        {
            public int CalendarDays { get; set; }
            public List<string> ClosedDays { get; set; } = new List<string>();
            public List<WorkingTime> WorkingTime { get; set; }
            public List<Mixer> Mixers { get; set; }
            public Dictionary<string, double> Stock { get; set; }
            public List<string> BlockedItems { get; set; }
            public List<DataOrder> Orders { get; set; }
        }

        private sealed class DataOrder : ProductionOrder
        {
            public double StartHour { get; set; }
            public double Hours { get; set; }
        }

        private sealed class ErpRequest
        {
            public DateTime Now { get; set; }
            public bool ReadLines { get; set; }
            public ProdOrder ProdOrder { get; set; }
            public ProductionOrder Order { get; set; }
            public bool GetLatestVersion { get; set; }
            public string OrderId { get; set; }
            public double NewOrderQty { get; set; }
            public string NewOrderMixer { get; set; }
        }
    }
}
