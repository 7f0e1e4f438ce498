/*
 * Sends a GET to the entitlements endpoint at the static subscription API address and reads the
 * body as an EntitlementUser. The query carries the user's details from the arguments and the
 * environment and application id from the instance's settings.
 */
using System;
using Newtonsoft.Json;
using Norrorel.AX.ProdPlanner.DataAccess.Contracts.Models;
using RestSharp;

namespace Norrorel.AX.ProdPlanner.Utils.Api
{
    /// <summary>
    /// Asks the subscription API which entitlement the user has.
    /// </summary>
    public class SubscriptionApiCaller
    {
        private readonly SubscriptionParameters settings;

        public SubscriptionApiCaller(SubscriptionParameters settings)
        {
            this.settings = settings;
        }

        /// <summary>
        /// The reply's JSON is read whatever its status; a reply without a body throws.
        /// </summary>
        public EntitlementUser GetSubscriptionEntitlements(string email, string subscriberCode, string applicationVersion, string provider)
        {
            using (var client = new RestClient(SubscriptionParameters.SubscriptionApiUri))
            {
                var request = new RestRequest("entitlements")
                    .AddQueryParameter("email", email)
                    .AddQueryParameter("subscriber", subscriberCode)
                    .AddQueryParameter("environment", settings.SubscriptionEnvironment)
                    .AddQueryParameter("application", settings.ApplicationId)
                    .AddQueryParameter("version", applicationVersion)
                    .AddQueryParameter("provider", provider);
                RestResponse response = client.Execute(request);
                if (string.IsNullOrWhiteSpace(response.Content))
                {
                    // For example, an empty reply with no transport error and status 503 gives
                    // "The subscription service answered 503 Service Unavailable."
                    throw new Exception(response.ErrorMessage ?? $"The subscription service answered {(int)response.StatusCode} {response.StatusDescription}.");
                }
                // An error status with a JSON body is still deserialized, so the result carries
                // whatever fields of that body match EntitlementUser.
                return JsonConvert.DeserializeObject<EntitlementUser>(response.Content);
            }
        }
    }
}
