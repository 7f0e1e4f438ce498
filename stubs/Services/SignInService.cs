// Stand-in for the B2C sign-in service: the authorize pages and the token endpoint under
// /{tenant}/oauth2/v2.0/, for any policy. A policy whose name holds "reset" is the password reset.
// The id_token is an unsigned JWT; a code is good once, and only with the authorize request's
// redirect_uri.
using System;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Web;

namespace Norrorel.StandIn
{
    /// <summary>
    /// Checks no password, client secret or PKCE code_verifier, which B2C does check. The token
    /// reply carries only an id_token with a fresh random sub each time, where B2C keeps sub fixed
    /// per user and can add access and refresh tokens.
    /// </summary>
    internal sealed class SignInService
    {
        private static readonly Regex Route = new Regex(@"^/([^/]+)/oauth2/v2\.0/(authorize|complete|forgot|token)$", RegexOptions.IgnoreCase);
        private readonly ConcurrentDictionary<string, NameValueCollection> requests = new ConcurrentDictionary<string, NameValueCollection>();
        private readonly ConcurrentDictionary<string, NameValueCollection> codes = new ConcurrentDictionary<string, NameValueCollection>();

        /// <summary>
        /// Null when the path is not the sign-in service's.
        /// </summary>
        public Reply Handle(HttpListenerRequest request, string body)
        {
            var match = Route.Match(request.Url.AbsolutePath);
            if (!match.Success)
            {
                return request.QueryString["code"] != null || request.QueryString["error"] != null ? Reply.Html(200, "<p>Signing in...</p>") : null;
            }
            string tenant = match.Groups[1].Value;
            switch (match.Groups[2].Value.ToLowerInvariant())
            {
                case "authorize": return Authorize(tenant, request.QueryString);
                case "token": return Token(HttpUtility.ParseQueryString(body), request.Headers["Authorization"]);
            }
            if (!requests.TryGetValue(request.QueryString["request"] ?? "", out NameValueCollection authorize))
            {
                return Reply.Html(400, "<p>The sign-in request has expired.</p>");
            }
            string redirectUri = authorize["redirect_uri"];
            if (match.Groups[2].Value.Equals("forgot", StringComparison.OrdinalIgnoreCase))
            {
                return Reply.Redirect(redirectUri + "?error=access_denied&error_description=" + Uri.EscapeDataString("AADB2C90118: The user has forgotten their password."));
            }
            string code = Guid.NewGuid().ToString("N");
            codes[code] = authorize;
            // The state parameter is not passed back on either redirect, unlike B2C, which returns
            // it to the redirect_uri.
            return Reply.Redirect(redirectUri + "?code=" + code);
        }

        private Reply Authorize(string tenant, NameValueCollection query)
        {
            if (string.IsNullOrEmpty(query["redirect_uri"])) return Reply.Html(400, "<p>redirect_uri is missing.</p>");
            string id = Guid.NewGuid().ToString("N");
            requests[id] = new NameValueCollection(query);
            string account = string.IsNullOrWhiteSpace(query["login_hint"]) ? null : query["login_hint"];
            string link = $"/{tenant}/oauth2/v2.0/complete?request={id}";
            if ((query["p"] ?? "").IndexOf("reset", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return Reply.Html(200, $"<h1>Reset password</h1><p>A new password for {WebUtility.HtmlEncode(account ?? "your account")}.</p><a href=\"{link}\">Complete the reset</a>");
            }
            return Reply.Html(200, "<h1>Sign in</h1>"
                + $"<p>{(account == null ? "An account without an email address." : "Account: " + WebUtility.HtmlEncode(account))}</p>"
                + $"<a href=\"{link}\">Sign in</a><br><a href=\"/{tenant}/oauth2/v2.0/forgot?request={id}\">Forgot your password?</a>");
        }

        /// <summary>
        /// The client id comes in the form or, as "Basic id:secret", in the Authorization header.
        /// </summary>
        private Reply Token(NameValueCollection form, string authorization)
        {
            string clientId = form["client_id"];
            if (clientId == null && authorization != null && authorization.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                string credentials = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6).Trim()));
                clientId = Uri.UnescapeDataString(credentials.Split(':')[0]);
            }
            // A refresh_token request, which B2C serves, gets unsupported_grant_type here.
            if (form["grant_type"] != "authorization_code") return Error("unsupported_grant_type", "Only authorization_code is served.");
            if (!codes.TryRemove(form["code"] ?? "", out NameValueCollection authorize)) return Error("invalid_grant", "The authorization code is unknown or was used.");
            if (form["redirect_uri"] != authorize["redirect_uri"]) return Error("invalid_grant", "The redirect_uri does not match the authorize request.");
            if (clientId != authorize["client_id"]) return Error("invalid_client", "The client_id does not match the authorize request.");

            string email = authorize["login_hint"];
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            var claims = new System.Collections.Generic.Dictionary<string, object>
            {
                ["iss"] = "http://127.0.0.1/stand-in-b2c/",
                ["aud"] = authorize["client_id"],
                ["sub"] = Guid.NewGuid().ToString(),
                ["nonce"] = authorize["nonce"],
                ["name"] = string.IsNullOrWhiteSpace(email) ? "Unknown user" : email.Split('@')[0],
                ["iat"] = now,
                ["exp"] = now + 3600,
            };
            if (!string.IsNullOrWhiteSpace(email)) claims["email"] = email;
            string idToken = Base64Url("{\"alg\":\"none\",\"typ\":\"JWT\"}") + "." + Base64Url(JsonSerializer.Serialize(claims)) + ".";
            return Reply.Json(200, JsonSerializer.Serialize(new { id_token = idToken, token_type = "Bearer", not_before = now, id_token_expires_in = 3600 }));
        }

        private static Reply Error(string error, string description)
        {
            return Reply.Json(400, JsonSerializer.Serialize(new { error, error_description = description }));
        }

        private static string Base64Url(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }
    }
}
