/*
 * Token reply from the server. Setting expires_in also stamps the local expiry time, and the
 * remaining and elapsed lifetimes are derived from that stamp. AktualisierungNotwendig turns these
 * values into the decision whether the token needs renewing.
 */
using System;
using System.Diagnostics;
using System.Net.Http.Headers;
using Newtonsoft.Json;

namespace Shopware_6.OAuth2
 {
  public class TokenStore
   {
    [JsonProperty("access_token")]
    public string Token { get; set; } = "";

    [JsonProperty("expires_in")]
    public int TokenLebenszeit
     {
      get => expiresToken;
      set
       {
        expiresToken = value;
        // The expiry is counted from local time at the moment the value is set, usually during
        // deserialization.
        TokenGültigBis = DateTime.Now.AddSeconds(value);
       }
     }

    [JsonIgnore]
    public DateTime TokenGültigBis { get; set; } = DateTime.MinValue;

    [JsonProperty("token_type")]
    public string TokenType { get; set; } = "";

    [JsonIgnore]
    public AuthenticationHeaderValue AuthHeaderValue
     => new AuthenticationHeaderValue(TokenType, Token);

    /// <summary>
    /// With a lifetime of 600 and 450 seconds remaining, the elapsed time is 150.
    /// </summary>
    [JsonIgnore]
    public int AktuelleTokenLaufzeit => TokenLebenszeit - TokenRestlebenszeit;

    [JsonIgnore]
    public int TokenRestlebenszeit => (int)TokenGültigBis.Subtract(DateTime.Now).TotalSeconds;

    /// <summary>
    /// A lifetime of 0 means expires_in was never set.
    /// </summary>
    [JsonIgnore]
    public bool IstInitialisiert => expiresToken != 0;

    private int expiresToken;
    private int refreshTokenDebug = 1260;
    private int refreshTokenRelease = 60;

    [JsonIgnore]
    public int RefreshTokenDebug
     {
      get => refreshTokenDebug;
      // Values of 10 or less are ignored, and the previous threshold is kept.
      set { if (value > 10) refreshTokenDebug = value; }
     }

    [JsonIgnore]
    public int RefreshTokenRelease
     {
      get => refreshTokenRelease;
      set { if (value > 10) refreshTokenRelease = value; }
     }

    public bool AktualisierungNotwendig
     {
      get
       {
        // With a debugger attached, renewal is due after 1260 elapsed seconds by default.
        // Otherwise it is due once fewer than 60 seconds remain; a lifetime of 600 with 50 seconds
        // left gives true.
        if (Debugger.IsAttached)
         return AktuelleTokenLaufzeit > refreshTokenDebug;

        if (TokenRestlebenszeit < refreshTokenRelease) return true;
        return false;
       }
     }
   }
 }
