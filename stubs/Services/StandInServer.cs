// Stand-in HTTP service for the planner's outside services: one HttpListener on 127.0.0.1 that
// hands each request to the stand-in whose path it names.
using System;
using System.IO;
using System.Net;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;

namespace Norrorel.StandIn
{
    public sealed class StandInServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private static readonly Regex DirectoryToken = new Regex(@"^/[^/]+/oauth2/token$", RegexOptions.IgnoreCase);
        private readonly SignInService signIn = new SignInService();
        private readonly ErpService erp;

        /// <summary>
        /// The ERP accepts a token only for the given client id and secret; its data come from dataFile.
        /// </summary>
        public StandInServer(int port, string clientId, string clientSecret, string dataFile)
        {
            erp = new ErpService(clientId, clientSecret, dataFile);
            BaseAddress = $"http://127.0.0.1:{port}/";
            listener.Prefixes.Add(BaseAddress);
        }

        public string BaseAddress { get; }

        public int TokenRequests { get { return erp.TokenRequests; } }

        public void Start()
        {
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await listener.GetContextAsync(); }
                    catch (Exception) { return; }
                    _ = Task.Run(() => Handle(context));
                }
            });
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            Reply reply;
            try
            {
                string path = request.Url.AbsolutePath;
                string method = path.Substring(path.LastIndexOf('/') + 1);
                if (path.StartsWith("/subscription/", StringComparison.OrdinalIgnoreCase)) reply = Subscription.Refuse(request);
                else if (DirectoryToken.IsMatch(path)) reply = erp.Token(HttpUtility.ParseQueryString(body));
                else if (request.HttpMethod == "POST" && ErpService.Methods.Contains(method)) reply = erp.Handle(method, request.Headers["Authorization"], body);
                else reply = signIn.Handle(request, body) ?? Reply.Html(404, "<h1>Not found</h1><p>" + WebUtility.HtmlEncode(path) + "</p>");
            }
            catch (Exception ex)
            {
                reply = Reply.Json(500, "{\"error\":" + System.Text.Json.JsonSerializer.Serialize(ex.Message) + "}");
            }
            var response = context.Response;
            response.StatusCode = reply.Status;
            if (reply.Location != null) response.RedirectLocation = reply.Location;
            response.ContentType = reply.ContentType;
            byte[] bytes = Encoding.UTF8.GetBytes(reply.Body ?? "");
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        public void Dispose()
        {
            listener.Close();
        }
    }

    public sealed class Reply
    {
        public int Status { get; set; }
        public string ContentType { get; set; }
        public string Body { get; set; }
        public string Location { get; set; }

        public static Reply Html(int status, string body) => new Reply { Status = status, ContentType = "text/html; charset=utf-8", Body = "<html><body>" + body + "</body></html>" };
        public static Reply Json(int status, string body) => new Reply { Status = status, ContentType = "application/json; charset=utf-8", Body = body };
        public static Reply Redirect(string location) => new Reply { Status = 302, ContentType = "text/plain", Location = location };
    }
}
