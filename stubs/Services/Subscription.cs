// Stand-in for the subscription (licence) API: whatever it is asked, it refuses. No setting, key
// or request makes it answer authorized.
using System.Net;
using System.Text.Json;

namespace Norrorel.StandIn
{
    internal static class Subscription
    {
        public static Reply Refuse(HttpListenerRequest request)
        {
            string email = request.QueryString["email"];
            string message = "No valid subscription found" + (string.IsNullOrEmpty(email) ? "." : $" for {email}.");
            return Reply.Json(403, JsonSerializer.Serialize(new { Authorized = false, FailedToLoad = false, ErrorMessage = message }));
        }
    }
}
