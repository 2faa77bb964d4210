// Example for 002_ValnefenHttpSupport: each job once against the Shopware 6 stand-in.
//     dotnet run --project stubs/Shopware6Server -- 8006
//     dotnet run --project examples/HttpSupportExample -- http://127.0.0.1:8006/ CLIENT_ID CLIENT_SECRET
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Valnefen.HttpSupport;
using Valnefen.HttpSupport.Base;
using Valnefen.HttpSupport.OAuth2;
using static Valnefen.HttpSupport.OAuth2.SwOAuthToken;

namespace HttpSupportExample
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Fewer than three arguments prints the usage and ends with exit code 2, before any
            // request is made.
            if (args.Length < 3)
            {
                Console.WriteLine("usage: HttpSupportExample HOST_URL CLIENT_ID CLIENT_SECRET");
                return 2;
            }
            string host = args[0].TrimEnd('/') + "/";

            // Ids: the first Triade is the master, a later one with renew false keeps it
            var triade = new Triade(host, host + "api/", new CancellationTokenSource());
            new Triade("http://anderer/", "http://anderer/api/", new CancellationTokenSource(), renew: false);
            Console.WriteLine($"Triade.Master.HostApiUri: {Triade.Master.HostApiUri}");

            // Client pool: the language header only on the language pool
            var ohneSprache = HttpHelper.GetHttpClientJson(true, false);
            // .Result waits synchronously for the async call. The client without the language
            // header is handed back with the same false flag it was taken with.
            var (_, sprachen) = AsyncHelper.GetHelperAsync(triade, ohneSprache, triade.HostApiUri + "language").Result;
            HttpHelper.ReturnHttpClientJson(ohneSprache, false);
            // Picks the language whose name is exactly "Deutsch"; First throws if the shop lists
            // none. The id is set before the language-pool client is taken on the next line.
            HttpHelper.SwLanguageIdx = (string)((JObject)sprachen)["data"].First(s => (string)s["name"] == "Deutsch")["id"];
            var mitSprache = HttpHelper.GetHttpClientJson();
            foreach (var (pool, client) in new[] { ("language pool", mitSprache), ("other pool", ohneSprache) })
            {
                // TryGetValues prints "-" when the header is missing, so the output shows which of
                // the two clients carries the language id.
                Console.WriteLine($"{pool}: Authorization {client.DefaultRequestHeaders.Authorization.Scheme}, Accept {client.DefaultRequestHeaders.Accept}, "
                    + $"{HttpHelper.HeaderSwLangId} {(client.DefaultRequestHeaders.TryGetValues(HttpHelper.HeaderSwLangId, out var werte) ? werte.First() : "-")}");
            }

            // Requests: create, read, search, patch (with the clone as retry), delete
            string id = GuidHelper.ToHexString(Guid.NewGuid());
            // The id is generated here, so the following read, search, patch and delete can all
            // address the new unit by it.
            Senden(HttpRequest.POST, "unit" + HttpHelper.ResponseBasic, new JObject { ["id"] = id, ["name"] = "Karton", ["shortCode"] = "Ktn" });
            var (antwort, einheit) = AsyncHelper.GetHelperAsync(mitSprache, triade.HostApiUri + "unit/" + id, triade.Cts.Token).Result;
            Console.WriteLine($"GetHelperAsync unit/{id}: {(int)antwort.StatusCode} {((JObject)einheit)["data"]["name"]}");
            Senden(HttpRequest.POST, "search/unit", new JObject { ["ids"] = new JArray(id) });
            // A sent HttpRequestMessage cannot be sent a second time, so the retry goes out
            // through the clone returned in wiederholung.
            var patch = HttpHelper.CreateHttpRequestMessage(HttpRequest.PATCH, "unit/" + id, "{\"name\":\"Kiste\"}", out HttpRequestMessage wiederholung, true);
            Console.WriteLine($"PATCH unit/{id} sw-language-id {patch.Headers.GetValues(HttpHelper.HeaderSwLangId).First()}: {HttpHelper.GetHttpResponseMessage(patch, out _)}, retry with clone: {HttpHelper.GetHttpResponseMessage(wiederholung, out _)}");
            // After this delete, the requests below target a unit that no longer exists, which
            // produces the error replies shown next.
            Senden(HttpRequest.DELETE, "unit/" + id, null);

            // Error replies
            Console.WriteLine($"GetHttpResponseMessage unit/{id}: {HttpHelper.GetHttpResponseMessage(HttpHelper.CreateHttpRequestMessage(HttpRequest.GET, "unit/" + id, null, out _), out JObject fehler)} {fehler?.ToString(Formatting.None)}");
            Senden(HttpRequest.GET, "unit/" + id, null);
            // When the reply carries no object, nichts is null and is printed as the text "null".
            var (fehlerAntwort, nichts) = AsyncHelper.GetHelperAsync(triade, mitSprache, triade.HostApiUri + "unit/" + id).Result;
            // The language-pool client is returned only after its last use.
            HttpHelper.ReturnHttpClientJson(mitSprache);
            Console.WriteLine($"GetHelperAsync: {(int)fehlerAntwort.StatusCode} {nichts ?? "null"}, DecodeHttpResponseMessage: {AsyncHelper.DecodeHttpResponseMessage(fehlerAntwort)}");

            // Ids: conversions of the id the server stored
            var guid = GuidHelper.FromHexString("0x" + id).Value;
            // Latin1 maps each byte 0 to 255 to exactly one character, so the 16 GUID bytes
            // survive the round trip through a string into FromBinaryAnsiString.
            string binär = Encoding.Latin1.GetString(GuidHelper.ToByteArray(guid));
            Console.WriteLine($"Guid {guid}: hex {GuidHelper.ToHexString(guid)}, from binary {GuidHelper.FromBinaryAnsiString(binär)}, Convert {GuidHelper.Convert(new[] { guid.ToString() })[0]}");
            try
            {
                // Dropping the first two characters leaves 30 hex digits instead of 32, so this
                // call is expected to throw; the catch prints the exception's name.
                GuidHelper.FromHexString(id.Substring(2));
            }
            catch (Exception exc)
            {
                Console.WriteLine($"FromHexString of 30 digits: {MethodNameHelper.ExceptionName("GuidHelper", exc)}");
            }

            // OAuth token types: client_credentials body to the token endpoint, the reply as TokenStore
            var anfrage = new SwOAuthToken(SwClientId.None, SwGrantType.Client_Credentials, SwScopes.Write) { ClientId = args[1], ClientSecret = args[2], BaseUrl = host };
            Console.WriteLine($"token request: {JsonConvert.SerializeObject(anfrage)}");
            // Sends the serialised request as the body of a POST to the token endpoint; the reply
            // object is read into tokenAntwort.
            HttpHelper.GetHttpResponseMessage_and_Object(HttpHelper.CreateHttpRequestMessage(HttpRequest.POST, "oauth/token", JsonConvert.SerializeObject(anfrage), out _), out JObject tokenAntwort, out _, out _);
            var token = tokenAntwort.ToObject<TokenStore>();
            Console.WriteLine($"TokenStore: lifetime {token.TokenLebenszeit} s, remaining {token.TokenRestlebenszeit} s, refresh needed {token.AktualisierungNotwendig}, header {token.AuthHeaderValue.Scheme} ...");
            Console.WriteLine($"UpdateRefreshToken: {anfrage.UpdateRefreshToken(tokenAntwort)}, valid until {anfrage.ValidUntil:O}; refresh request: {JsonConvert.SerializeObject(anfrage.CreateRefreshToken())}");
            // A client without authorisation gets only the fetched token as its Authorization
            // header, so the final GET is authorised by that token alone.
            var bearer = HttpHelper.CreateHttpClient(mitAuthorisation: false);
            bearer.DefaultRequestHeaders.Authorization = token.AuthHeaderValue;
            Senden(HttpRequest.GET, "unit", null, bearer);
            return 0;
        }

        private static void Senden(HttpRequest methode, string uri, JObject body, HttpClient httpClient = null)
        {
            // A null body becomes null content, as in the DELETE and GET calls. A null httpClient
            // leaves the choice of client to GetHttpResponseMessage_and_Object.
            var request = HttpHelper.CreateHttpRequestMessage(methode, uri, body?.ToString(Formatting.None), out _);
            var ergebnis = HttpHelper.GetHttpResponseMessage_and_Object(request, out JObject wert, out _, out HttpStatusCode status, httpClient);
            // Prints method, path, helper result, numeric status and the reply as one-line JSON,
            // or nothing after the status when no object came back.
            Console.WriteLine($"{methode} {uri}: {ergebnis} {(int)status} {wert?.ToString(Formatting.None)}");
        }
    }
}
