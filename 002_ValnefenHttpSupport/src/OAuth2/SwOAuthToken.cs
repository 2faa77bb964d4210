/*
 * Models an OAuth2 token request body, with enum choices turned into the wire strings for
 * client_id, grant_type and scopes, plus fields for the password and refresh grants. The
 * JsonIgnore fields keep the chosen enums, the base URL and the expiry. UpdateRefreshToken sets
 * that expiry from a token response, and CreateRefreshToken derives the follow-up request that
 * trades the stored refresh token.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Valnefen.HttpSupport.OAuth2
{
    public class SwOAuthToken
    {
        public enum SwClientId
        {
            None = 0,
            Administration = 1
        }
        public enum SwGrantType
        {
            None = 0,
            Client_Credentials = 1,
            Password = 2,
            Refresh_Token = 3
        }
        [Flags]
        public enum SwScopes
        {
            None = 0,
            Write = 1
        }

        /// <summary>
        /// Only Administration sets ClientId, grant type None leaves GrantType null, and Scopes is
        /// set only when Write is flagged. With default serializer settings the null strings are
        /// still written as JSON nulls.
        /// </summary>
        public SwOAuthToken(SwClientId clientId, SwGrantType grantType, SwScopes scopes)
        {
            this.eClientId = clientId;

            if (clientId == SwClientId.Administration)
                this.ClientId = "administration";

            this.eGrantType = grantType;

            switch (grantType)
            {
                case SwGrantType.Client_Credentials:
                    GrantType = "client_credentials";
                    break;
                case SwGrantType.Password:
                    GrantType = "password";
                    break;
                case SwGrantType.Refresh_Token:
                    GrantType = "refresh_token";
                    break;
            }

            this.eScopes = scopes;
            if (scopes.HasFlag(SwScopes.Write))
                this.Scopes = "write";
        }
        /// <summary>
        /// The new request keeps the client id but has no scopes, and ClientSecret, Username and
        /// Password are not copied.
        /// </summary>
        public SwOAuthToken CreateRefreshToken()
        {
            return new SwOAuthToken(this.eClientId, SwGrantType.Refresh_Token, SwScopes.None)
            {
                BaseUrl = this.BaseUrl,
                RefreshToken = this.RefreshToken
            };
        }
        /// <summary>
        /// expires_in is read as seconds from now in UTC; for example "3600" sets ValidUntil one
        /// hour ahead. Returns true only when refresh_token is present. An expires_in without it
        /// still moves ValidUntil, but the result is false.
        /// </summary>
        public bool UpdateRefreshToken(JObject response)
        {
            if (response.TryGetValue("expires_in", out JToken jTok))
                ValidUntil = DateTime.UtcNow.AddSeconds(double.Parse(jTok.ToObject<string>()));

            if (response.TryGetValue("refresh_token", out JToken jTokRefresh))
            {
                RefreshToken = jTokRefresh.ToString();
                // Without "expires_in" the token counts as expiring now.
                if (jTok == null)
                    ValidUntil = DateTime.UtcNow;
                return true;
            }
            return false;
        }

        [JsonProperty(PropertyName = "client_id")] public string ClientId;
        [JsonProperty(PropertyName = "client_secret")] public string ClientSecret;
        [JsonProperty(PropertyName = "grant_type")] public string GrantType;
        [JsonProperty(PropertyName = "scopes")] public string Scopes;

        // PASSWORD
        [JsonProperty(PropertyName = "username")] public string Username;
        [JsonProperty(PropertyName = "password")] public string Password;

        // REFRESH_TOKEN
        [JsonProperty(PropertyName = "refresh_token")] public string RefreshToken;

        // info only
        [JsonIgnore] public SwClientId eClientId;
        [JsonIgnore] public SwGrantType eGrantType;
        [JsonIgnore] public SwScopes eScopes;
        /// <summary>
        /// UTC expiry set by UpdateRefreshToken; null until a response has been applied.
        /// </summary>
        [JsonIgnore] public DateTime? ValidUntil;
        [JsonIgnore] public string BaseUrl = "";
    }
}
