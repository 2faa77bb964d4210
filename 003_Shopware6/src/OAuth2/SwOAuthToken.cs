/*
 * Holds the fields that are serialized as the OAuth2 token request. The constructor maps the
 * chosen enums to the wire strings, and the enum copies are not serialized. CreateRefreshToken
 * derives a refresh_token request from the current one, and UpdateRefreshToken takes the expiry
 * and the new refresh token from a server reply.
 */
namespace Shopware_6.OAuth2
 {
  using System;
  using Newtonsoft.Json;
  using Newtonsoft.Json.Linq;

  public class SwOAuthToken
   {
    public enum SwClientId { None, Administration }
    public enum SwGrantType { None, Client_Credentials, Password, Refresh_Token }

    /// <summary>
    /// Write is the only flag that produces scope text.
    /// </summary>
    [Flags]
    public enum SwScopes { None = 0, Write = 1 }

    [JsonProperty("client_id")]
    public string ClientId;

    [JsonIgnore]
    public SwClientId eClientId;

    [JsonProperty("client_secret")]
    public string ClientSecret;

    [JsonProperty("grant_type")]
    public string GrantType;

    [JsonIgnore]
    public SwGrantType eGrantType;

    [JsonProperty("scopes")]
    public string Scopes;

    [JsonIgnore]
    public SwScopes eScopes;

    [JsonProperty("username")]
    public string Username;

    [JsonProperty("password")]
    public string Password;

    [JsonProperty("refresh_token")]
    public string RefreshToken;

    [JsonIgnore]
    public DateTime? ValidUntil;

    [JsonIgnore]
    public string BaseUrl = "";

    /// <summary>
    /// ClientId, GrantType and Scopes stay null unless a listed value sets them. (Administration,
    /// Client_Credentials, None) gives client_id "administration", grant_type "client_credentials"
    /// and scopes null.
    /// </summary>
    public SwOAuthToken(SwClientId clientId, SwGrantType grantType, SwScopes scopes)
     {
      eClientId = clientId;
      if (clientId == SwClientId.Administration)
       ClientId = "administration";

      eGrantType = grantType;

      switch (grantType)
       {
        case SwGrantType.Client_Credentials:
         GrantType = "client_credentials"; break;

        case SwGrantType.Password:
         GrantType = "password"; break;

        case SwGrantType.Refresh_Token:
         GrantType = "refresh_token"; break;
       }
      eScopes = scopes;
      if (scopes.HasFlag(SwScopes.Write))
       Scopes = "write";
     }

    /// <summary>
    /// Only the client kind, BaseUrl and RefreshToken carry over; the secret, username and password
    /// are not copied.
    /// </summary>
    public SwOAuthToken CreateRefreshToken()
     {
      return new SwOAuthToken(eClientId, SwGrantType.Refresh_Token, SwScopes.None)
       { BaseUrl = BaseUrl, RefreshToken = RefreshToken };
     }

    public bool UpdateRefreshToken(JObject response)
     {
      // An expires_in of 600 sets ValidUntil to UtcNow plus 600 seconds; text that is not numeric
      // throws FormatException.
      if (response.TryGetValue("expires_in", out JToken? jt))
       ValidUntil = DateTime.UtcNow.AddSeconds(double.Parse(jt.ToObject<string>()));

      // With a refresh token and no expires_in in the reply, ValidUntil becomes the current
      // time; an expiry computed above stays.
      if (response.TryGetValue("refresh_token", out JToken? jt2))
       {
        RefreshToken = jt2.ToString();
        if (jt == null)
         ValidUntil = DateTime.UtcNow;
        // Returns true only when the reply holds a refresh_token.
        return true;
       }
      return false;
     }
   }
 }
