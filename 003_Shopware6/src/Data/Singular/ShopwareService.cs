using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shopware_6.Base;
using Shopware_6.Data.Base;
using Shopware_6.Data.Singular;
using Shopware_6.OAuth2;
using System;
using System.Net.Http;
using System.Threading;

namespace Shopware_6.Data.Singular
{
  /// <summary>
  /// Derzeit gestartete Shopware-Instanz
  /// </summary>
  public class ShopwareService
  {
    /// <summary>
    /// Cache-Speicher vorab loggen
    /// </summary>
    static ShopwareService()
    {
      // Reading each list's CacheMode forces its static initialisation once, before any instance
      // exists; the local value is never used.
      CacheMode cm;

      cm = Plural.Kunden.CacheMode;
      cm = Plural.Länder.CacheMode;
      cm = Plural.Anreden.CacheMode;
      cm = Plural.Bundesländer.CacheMode;
      cm = Plural.Versandarten.CacheMode;
      cm = Plural.Zahlungsarten.CacheMode;
      cm = Plural.Sprachen.CacheMode;
      cm = Plural.Regeln.CacheMode;
      cm = Plural.Steuern.CacheMode;
      cm = Plural.Nummernkreise.CacheMode;
      cm = Plural.Verkaufskanäle.CacheMode;
      cm = Plural.System_Configs.CacheMode;
      cm = Plural.Produkteinheiten.CacheMode;
      cm = Plural.Kategorien.CacheMode;
      cm = Plural.Währungen.CacheMode;
      cm = Plural.HerstellerListe.CacheMode;
      cm = Plural.MedienOrdners.CacheMode;
    }

    private readonly CancellationTokenSource cts = new CancellationTokenSource();

    /// <summary>
    /// Speichert HttpClient 
    /// </summary>
    private readonly HttpClient client = null;    

    /// <summary>
    /// Default-Konstruktor ohne zu kodierende Parameter
    /// </summary>
    public ShopwareService(string hostUri)
    {            
      string swAdminApi;
      swAdminApi = hostUri + "api/";

      HttpHelper.BaseAddress = hostUri;
      client = HttpHelper.GetHttpClientJson(false, false);
      bool angemeldet = false;

      try
      {
        var swHelper = new Triade(hostUri, swAdminApi, cts, true);

        // Login
        // -----------------------
        string access_key_id,
               secret_access_key_base64,
               secret_access_key;

        // muss im SW vergeben werden!
        access_key_id = "ACCESSKEYIDPLACEHOLDER";

        // von Shopware bereitgestellt
        secret_access_key_base64 = "SECRETACCESSKEYPLACEHOLDER";

        // Decodieren des Platzhalters für die weitere Behandlung
        int rest;
        // Base64 input must be a multiple of four characters; e.g. length 26 gives laenge 6, rest
        // 2, so the string is padded to 28 with '='.
        int laenge = Math.DivRem(secret_access_key_base64.Length, 4, out rest);
        if (rest != 0)
          secret_access_key_base64 = secret_access_key_base64.PadRight((++laenge) * 4, '=');
        char[] base64Chars = secret_access_key_base64.ToCharArray();
        // Decoding and re-encoding makes any string that is not valid Base64 throw here, before it
        // reaches the token request.
        var encodedobj = Convert.FromBase64CharArray(base64Chars, 0, base64Chars.Length);
        var encoded = Convert.ToBase64String(encodedobj, 0, encodedobj.Length);
        // The key is passed on without trailing '=' padding, whatever padding the input had.
        secret_access_key = encoded.TrimEnd('=');
                
        // Security-Objekt laden               
        Shopware_6.OAuth2.OAuth2Security.Init(hostUri, access_key_id, secret_access_key, null);
        Shopware_6.OAuth2.TokenStore ts;
        // Only a successful token request sets the Bearer header and keeps the client; otherwise
        // the finally block returns it to the helper and clears the field.
        if (OAuth2Security.RequestToken(out ts, hostUri))        
        {          
          // Bearer-Authentication vorbereiten          
          client.DefaultRequestHeaders.Authorization = ts.AuthHeaderValue;

          swHelper = new Triade(hostUri, swAdminApi, cts, true);
          angemeldet = true;
        }
      }
      finally
      {
        // HttpClient wieder freigeben, wenn die Anmeldung nicht gelang
        if (!angemeldet)
        {
          HttpHelper.ReturnHttpClientJson(client, false);
          client = null;
        }
      }
    }

    /// <summary>
    /// Zugriffsobjekt
    /// </summary>
    public HttpClient Client => client;
  }
}
