/*
 * Deserializes an OAuth2 access-token response and tracks its expiry in local time to decide when
 * a refresh is due. Setting expires_in, including during deserialization, stamps the expiry from
 * the current moment. The refresh rule uses elapsed lifetime while a debugger is attached and
 * remaining lifetime otherwise.
 */
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.Net.Http.Headers;

namespace Valnefen.HttpSupport.OAuth2
{
    public class TokenStore
    {
        private int refreshTokenDebug = 1260; // 21 min
        private int refreshTokenRelease = 60; // 1 min
        private int expiresToken = 0;

        [JsonProperty(PropertyName = "access_token")]
        public string Token { get; set; } = "";
         
        [JsonProperty(PropertyName = "expires_in")] public int TokenLebenszeit
        {
            get { return expiresToken; } 
            // The expiry counts from when this setter runs, not from when the server issued the
            // token.
            set { expiresToken = value; TokenGültigBis = DateTime.Now.AddSeconds(value); }
        }
        
        [JsonProperty(PropertyName = "token_type")] public string TokenType { get; set; } = "";
        
        [JsonIgnore] public DateTime TokenGültigBis { get; set; } = DateTime.MinValue;
        
        [JsonIgnore] public int TokenRestlebenszeit => (int)TokenGültigBis.Subtract(DateTime.Now).TotalSeconds;

        [JsonIgnore] public int AktuelleTokenLaufzeit => TokenLebenszeit - TokenRestlebenszeit;

        [JsonIgnore] public AuthenticationHeaderValue AuthHeaderValue => new AuthenticationHeaderValue(TokenType, Token);

        /// <summary>
        /// Example with expires_in 3600: under a debugger this turns true once more than 1260 s
        /// have passed; otherwise once fewer than 60 s remain, that is after about 3540 s.
        /// </summary>
        public bool AktualisierungNotwendig
        {
            get
            {
                if (Debugger.IsAttached) // at debug time
                {
                    if (AktuelleTokenLaufzeit > refreshTokenDebug) //  Refresh-Token nach 21 min Laufzeit holen
                    {
                        return true;
                    }
                }
                else // at realease runtime
                {
                    if (TokenRestlebenszeit < refreshTokenRelease) //  Refresh-Token 1 min vor Ablauf holen
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// False until a nonzero expires_in has been set.
        /// </summary>
        [JsonIgnore] public bool IstInitialisiert => expiresToken != 0;

        /// <summary>
        /// Both threshold setters ignore values of 10 or less and keep the previous threshold.
        /// </summary>
        [JsonIgnore] public int RefreshTokenDebug
        {
            get { return refreshTokenDebug; }
            set
            {
                if (value > 10)
                {
                    refreshTokenDebug = value;
                }
            }
        }
        [JsonIgnore] public int RefreshTokenRelease
        {
            get { return refreshTokenRelease; }
            set
            {
                if (value > 10)
                {
                    refreshTokenRelease = value;
                }
            }
        }
    }
}
