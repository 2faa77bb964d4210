using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shopware_6.Base;

namespace Shopware_6.OAuth2
 {
  /// <summary>
  /// Keeps per-shop credentials and cached tokens in static dictionaries keyed by base URL or an
  /// optional key.
  /// </summary>
  public class OAuth2Security
   {
    public const string className = nameof(OAuth2Security);
    public const string Bearer = "Bearer";
    private static readonly object locker = new object();
    private static readonly
     ConcurrentDictionary<string, TokenStore> ccdTokenStore
      = new ConcurrentDictionary<string, TokenStore>();

    private static readonly
     ConcurrentDictionary<string, SwOAuthToken> ccdSwOAuthToken
      = new ConcurrentDictionary<string, SwOAuthToken>();

    public static int HttpTimeout = 3000;
    /// <summary>
    /// Used by RequestToken when no baseUri is given, so it must match a key registered by Init.
    /// </summary>
    public static string StcHostUri = "http://shop-host.example/";

    /// <summary>
    /// Cancelling this aborts token waits in every thread; the waits are not otherwise
    /// time-bounded.
    /// </summary>
    public static CancellationTokenSource CtsShutdown
     = new CancellationTokenSource();

    /// <summary>
    /// baseUrl should end with "/", because "api/" is appended directly. TryAdd keeps the first
    /// registration, so calling again with the same key does not replace the credentials.
    /// </summary>
    public static void Init(string baseUrl, string clientId, string clientSecret, string? optKey = null)
     {
      var sot = new SwOAuthToken(SwOAuthToken.SwClientId.Administration, SwOAuthToken.SwGrantType.Client_Credentials, SwOAuthToken.SwScopes.None) { ClientId = clientId, ClientSecret = clientSecret, BaseUrl = baseUrl };
      ccdSwOAuthToken.TryAdd(optKey ?? baseUrl, sot);
     }

    /// <summary>
    /// Stellt für den Aufrufer einen AuthenticationHeader-Wert zur Verfügung.
    /// Die Methode prüft, ob das TokenStore-Objekt aus der ConcurrentDic
    /// abgefragt werden kann. Ist die Erneuerung des Tokens noch nicht akut
    /// notwendig, dann kann das Token aus der Store enthommen werden.
    /// Im Anderen Fall fragt die Methode von Shopware ein erneuertes Token ab und
    /// trägt dieses in die Store ein.
    /// </summary>
    /// <param name="baseUri"></param>
    public static AuthenticationHeaderValue? GetAuthHeaderValue(string baseUri)
     {
      // A cached token is reused until TokenStore says it is due for renewal.
      if (ccdTokenStore.TryGetValue(baseUri, out TokenStore? value) && !value.AktualisierungNotwendig)
       return value.AuthHeaderValue;

      // The lookup key is baseUri, so credentials registered under an optKey are only found when
      // that same string is passed here.
      if (!RequestToken(out var ts, baseUri) || ts == null) return null;
      // TryUpdate succeeds only if the entry still holds the stored value; if another thread
      // replaced it, this token is returned but not cached.
      if (value == null)
       ccdTokenStore.TryAdd(baseUri, ts);
      else
       ccdTokenStore.TryUpdate(baseUri, ts, value);

      return ts.AuthHeaderValue;
     }

    public static bool RequestToken(out TokenStore? tokenStore, string? baseUri = null)
     {
      // Serializes all token requests for all shops, so only one runs at a time.
      lock (locker)
       {
        tokenStore = getToken(baseUri ?? StcHostUri);
        return tokenStore != null;
       }
     }

    /// <summary>
    /// Posts the credentials to {baseUri}api/oauth/token and maps the JSON reply to a TokenStore;
    /// returns null on cancellation.
    /// </summary>
    private static TokenStore? getToken(string baseUri)
     {
      var client = HttpHelper.GetHttpClientJson(false, true);
      try
       {
        if (!ccdSwOAuthToken.TryGetValue(baseUri, out var sot))
         throw new ArgumentException(MethodNameHelper.CallerMemberName(className));

        // Bounds the POST by HttpTimeout milliseconds; it is not disposed.
        var cts = new CancellationTokenSource(HttpTimeout);
        var apiUri = $"{baseUri}api/";
        var path = "oauth/token";
        var post = new StringContent(
         JsonConvert.SerializeObject(
         sot, Base.BaseObject.Create_SwSerializerSettings(false)),
         System.Text.Encoding.UTF8, "application/json");

        using (var postTask = client
          .PostAsync($"{apiUri}{path}", post, cts.Token))
         {
          // Waiting on the shutdown token throws OperationCanceledException on shutdown; an HTTP
          // timeout or a server that is down surfaces as an AggregateException, caught below.
          postTask.Wait(CtsShutdown.Token);
          string? cr = null;

          // Json-Result; a refused login (401) gives no token
          var response = postTask.Result;
          if (!response.IsSuccessStatusCode) return null;
          using (var requestTask = response.Content.ReadAsStringAsync())
           {
            requestTask.Wait(CtsShutdown.Token);
            cr = requestTask.Result.ToString();
           }
          if (cr == null) return null;

          // Token erhalten...
          var jo = JsonConvert.DeserializeObject<JObject>(cr);
          if (jo == null) return null;
          var tokenStore
           = jo.ToObject<TokenStore>()
            ?? throw new InvalidOperationException("Authorisierung ist fehlgeschlagen.");

          // Neue Werte in den HttpClient übergeben
          client.DefaultRequestHeaders.Authorization
           = tokenStore.AuthHeaderValue;

          return tokenStore;
         }
       }
      catch (Exception e) when (e is OperationCanceledException || e is AggregateException)
       {
        return null;
       }
      finally
       {
        HttpHelper.ReturnHttpClientJson(client);
       }
     }
   }
 }
