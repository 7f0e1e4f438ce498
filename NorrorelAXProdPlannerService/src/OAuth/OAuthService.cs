/*
 * Gets an OAuth access token with the client credentials grant. The app id, secret and resource
 * from ConnectionOptionsD365 are posted as a form to oauth2/token under the tenant address, and
 * the JSON reply is read into OAuthToken. The blocking and async methods build the same request
 * but differ on failure. The blocking one returns null for any status other than 200, while the
 * async one throws for any non-success status. Each call uses its own short-lived HttpClient.
 */
using Norrorel.AX.ProdPlanner.Service.Code.CustomJsonConverters;
using System.Net;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Norrorel.AX.ProdPlanner.Service.OAuth
{
    public class OAuthService : IOAuthService
    {

        /// <summary>
        /// Shared with whoever supplied it; both token methods write a normalised resource value
        /// back into it.
        /// </summary>
        private readonly ConnectionOptionsD365 optionsD365;

        public OAuthService(ConnectionOptionsD365 _optionsD365)   
        {
            optionsD365 = _optionsD365;
        }

        public OAuthToken GetOAuthToken() 
        {
            // Appends a trailing slash to the resource and stores it in the options, so other
            // holders of the same options see the changed value; a later call finds the slash and
            // leaves it alone.
            if (!optionsD365.D365ActiveDirectoryResource.EndsWith('/')) 
            {
                optionsD365.D365ActiveDirectoryResource += "/";
            }

            //request to get OAuth token
            FormUrlEncodedContent requestBody = new FormUrlEncodedContent(new KeyValuePair<string, string>[]
            {
                new KeyValuePair<string, string>("client_id", optionsD365.D365ActiveDirectoryClientAppId),
                new KeyValuePair<string,string>("client_secret", optionsD365.D365ActiveDirectoryClientAppSecret),
                new KeyValuePair<string, string>("grant_type", "client_credentials"),
                new KeyValuePair<string,string>("resource", optionsD365.D365ActiveDirectoryResource)
            });

            // The path is relative with no leading slash, so it is resolved against the tenant
            // BaseAddress set below.
            var postRequest = new HttpRequestMessage(HttpMethod.Post, "oauth2/token")
            {
                Content = requestBody
            };

            String tenant = optionsD365.D365ActiveDirectoryTenant;
            // An empty tenant fails here, after the form is built but before any request is sent.
            if (string.IsNullOrEmpty(tenant)) { throw new ArgumentNullException("D365ActiveDirectoryTenant"); };
            // Without the trailing slash, resolving oauth2/token would replace the tenant's last
            // path segment instead of appending to it.
            if (!tenant.EndsWith("/"))
            {
                tenant += "/";
            }
            // A fresh client per call, disposed when the method ends, with a 10 second timeout
            // after which the send fails.
            using var tmpClient = new HttpClient
            {
                BaseAddress = new Uri(tenant),
                Timeout = TimeSpan.FromSeconds(10)
            };

            using HttpResponseMessage response = tmpClient.Send(postRequest);

            OAuthToken? oAuthToken;
            // Only exactly 200 counts as success here; any other status, including other 2xx
            // codes, yields null.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                using (StreamReader sr = new StreamReader(response.Content.ReadAsStream()))
                {
                    // Deserialize can itself give null, for example when the body is the JSON
                    // literal null.
                    oAuthToken = JsonSerializer.Deserialize<OAuthToken>(sr.ReadToEnd());
                }
            }
            else
            {
                return null;
            }

            return oAuthToken;

        }

        public async Task<OAuthToken> GetOAuthTokenAsync()
        {
            if (!optionsD365.D365ActiveDirectoryResource.EndsWith('/'))
            {
                optionsD365.D365ActiveDirectoryResource += "/";
            }

            //request to get OAuth token
            FormUrlEncodedContent requestBody = new FormUrlEncodedContent(new KeyValuePair<string, string>[]
            {
                new KeyValuePair<string, string>("client_id", optionsD365.D365ActiveDirectoryClientAppId),
                new KeyValuePair<string,string>("client_secret", optionsD365.D365ActiveDirectoryClientAppSecret),
                new KeyValuePair<string, string>("grant_type", "client_credentials"),
                new KeyValuePair<string,string>("resource", optionsD365.D365ActiveDirectoryResource)
            });

            var postRequest = new HttpRequestMessage(HttpMethod.Post, "oauth2/token")
            {
                Content = requestBody
            };

            String tenant = optionsD365.D365ActiveDirectoryTenant;
            if (string.IsNullOrEmpty(tenant)) { throw new ArgumentNullException("D365ActiveDirectoryTenant"); };
            if (!tenant.EndsWith("/"))
            {
                tenant += "/";
            }
            using var tmpClient = new HttpClient
            {
                BaseAddress = new Uri(tenant),
                Timeout = TimeSpan.FromSeconds(10)
            };
            using var resultMsg = await tmpClient.SendAsync(postRequest);            

            // Throws HttpRequestException for any non-2xx status, so unlike GetOAuthToken this
            // method never returns null because of the status code.
            _ = resultMsg.EnsureSuccessStatusCode();
            string res = await resultMsg.Content.ReadAsStringAsync();

            return JsonSerializer.Deserialize<OAuthToken>(res);
        }


    }


    /// <summary>
    /// Token reply of the endpoint. JsonPropertyName maps its snake_case field names onto these
    /// properties, and fields missing from the reply keep their defaults of null or 0.
    /// </summary>
    public class OAuthToken
    {
        [JsonPropertyName("token_type")]
        public string TokenType { get; set; }
        
        /// <summary>
        /// The four numeric fields are read through StringToIntConverter rather than the default
        /// int handling.
        /// </summary>
        [JsonPropertyName("expires_in")]
        [JsonConverter(typeof(StringToIntConverter))]
        public int ExpiresIn { get; set; }

        [JsonPropertyName("ext_expires_in")]
        [JsonConverter(typeof(StringToIntConverter))]
        public int ExtExpiresIn { get; set; }

        [JsonPropertyName("expires_on")]
        [JsonConverter(typeof(StringToIntConverter))]
        public int ExpiresOn { get; set; }

        [JsonPropertyName("not_before")]
        [JsonConverter(typeof(StringToIntConverter))]
        public int NotBefore { get; set; }

        [JsonPropertyName("resource")]
        public string Resource { get; set; }


        [JsonPropertyName("access_token")]
        public string AccessToken { get; set; }


    }
}
