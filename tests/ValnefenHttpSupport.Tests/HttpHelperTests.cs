/*
 * Runs HttpHelper and AsyncHelper against a server that the class fixture starts once for all
 * tests here. The tests cover the JSON client pool, request building, a
 * create-read-search-update-delete cycle, error replies, cancellation and an OAuth token. The
 * constructor builds a Triade from the server URL plus api/, and requests made with relative paths
 * resolve against its HostApiUri, as the URI assertion shows. Senden wraps
 * CreateHttpRequestMessage and GetHttpResponseMessage_and_Object into one call that drops the
 * clone. SwLanguageIdx is static, so a test that sets it changes what later pooled clients send.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shopware6Server;
using Valnefen.HttpSupport;
using Valnefen.HttpSupport.Base;
using Valnefen.HttpSupport.OAuth2;
using Xunit;
using static Valnefen.HttpSupport.Base.HttpHelper;
using static Valnefen.HttpSupport.OAuth2.SwOAuthToken;

namespace ValnefenHttpSupport.Tests
{
    /// <summary>
    /// The jobs of HttpHelper and AsyncHelper against the Shopware 6 stand-in (stubs/Shopware6Server).
    /// </summary>
    public class HttpHelperTests : IClassFixture<HttpHelperTests.Server>
    {
        public sealed class Server : IDisposable
        {
            public StandInServer StandIn { get; } = StandInServer.Start();

            public void Dispose() => StandIn.Dispose();
        }

        private readonly StandInServer server;
        private readonly Triade triade;

        public HttpHelperTests(Server fixture)
        {
            server = fixture.StandIn;
            // xUnit creates a new instance for each test, so each test gets its own
            // CancellationTokenSource. Cancelling it in one test leaves the others untouched.
            triade = new Triade(server.BaseUrl, server.BaseUrl + "api/", new CancellationTokenSource());
        }

        /// <summary>
        /// The optional httpClient lets a test send through a client it configured itself, such as
        /// one with a Bearer header.
        /// </summary>
        private static ResultCode Senden(HttpRequest methode, string uri, string body, out JObject wert, out HttpStatusCode status, HttpClient httpClient = null)
            => GetHttpResponseMessage_and_Object(CreateHttpRequestMessage(methode, uri, body, out _), out wert, out _, out status, httpClient);

        [Fact]
        public void Pool_SpracheNurImSprachPool()
        {
            // A client taken with default arguments carries Basic authorization, the JSON Accept
            // type and this language id in the language header.
            SwLanguageIdx = "9b08923d10c67fd994b2b8fda02f34a6";
            var mitSprache = GetHttpClientJson();
            Assert.Equal("Basic", mitSprache.DefaultRequestHeaders.Authorization.Scheme);
            Assert.Equal(ContentTypeJson, mitSprache.DefaultRequestHeaders.Accept.Single().MediaType);
            Assert.Equal(SwLanguageIdx, mitSprache.DefaultRequestHeaders.GetValues(HeaderSwLangId).Single());

            // With the second argument false the client has no language header. After
            // ReturnHttpClientJson with false, the header is gone from mitSprache too.
            var ohneSprache = GetHttpClientJson(true, false);
            Assert.False(ohneSprache.DefaultRequestHeaders.Contains(HeaderSwLangId));
            ReturnHttpClientJson(ohneSprache, false);
            ReturnHttpClientJson(mitSprache, false);
            Assert.False(mitSprache.DefaultRequestHeaders.Contains(HeaderSwLangId));
        }

        [Fact]
        public void Pool_LeerUndGleichzeitigGibtJedemThreadEinenClient()
        {
            var clients = new ConcurrentBag<HttpClient>();
            var start = new Barrier(8);
            // Eight threads start together at the barrier and each take 5000 clients without
            // returning any. Getting 8 × 5000 = 40000 distinct objects shows that no client is
            // handed out twice, even when the pool is empty.
            Parallel.For(0, 8, new ParallelOptions { MaxDegreeOfParallelism = 8 }, _ =>
            {
                start.SignalAndWait();
                for (int i = 0; i < 5000; i++)
                    clients.Add(GetHttpClientJson(true, false));
            });
            Assert.Equal(40000, clients.Distinct().Count());
            foreach (var client in clients)
                client.Dispose();
        }

        [Fact]
        public void Anfrage_VerbUrlSpracheKörperUndKlon()
        {
            var sprache = Guid.NewGuid();
            // The language Guid goes into the request header as hex, the body is typed as JSON,
            // and the out clone is a separate message to the same URI.
            var request = CreateHttpRequestMessage(HttpRequest.PATCH, "unit/1", "{\"name\":\"x\"}", out var klon, true, sprache);
            Assert.Equal("PATCH", request.Method.Method);
            Assert.Equal(triade.HostApiUri + "unit/1", request.RequestUri.ToString());
            Assert.Equal(GuidHelper.ToHexString(sprache), request.Headers.GetValues(HeaderSwLangId).Single());
            Assert.Equal(ContentTypeJson, request.Content.Headers.ContentType.MediaType);
            Assert.NotSame(request, klon);
            Assert.Equal(request.RequestUri, klon.RequestUri);

            // An undefined verb value falls back to GET, and a body of only white space produces
            // no content.
            var unbekannt = CreateHttpRequestMessage((HttpRequest)99, "unit", " ", out _);
            Assert.Equal(HttpMethod.Get, unbekannt.Method);
            Assert.Null(unbekannt.Content);
        }

        [Fact]
        public async Task Anlegen_Lesen_Suchen_Ändern_Löschen()
        {
            string id = GuidHelper.ToHexString(Guid.NewGuid());
            // With ResponseBasic appended to the path, the reply has content, and the new record's
            // id appears under data.
            Assert.Equal(ResultCode.Content, Senden(HttpRequest.POST, "unit" + ResponseBasic, "{\"id\":\"" + id + "\",\"name\":\"Karton\"}", out JObject neu, out _));
            Assert.Equal(id, (string)neu["data"]["id"]);

            var httpClient = GetHttpClientJson();
            // The triade overload returns the raw response and the parsed object. For this
            // successful response DecodeHttpResponseMessage gives null.
            var (antwort, einheit) = await AsyncHelper.GetHelperAsync(triade, httpClient, triade.HostApiUri + "unit/" + id);
            ReturnHttpClientJson(httpClient);
            Assert.Equal("Karton", (string)((JObject)einheit)["data"]["name"]);
            Assert.Null(AsyncHelper.DecodeHttpResponseMessage(antwort));

            Senden(HttpRequest.POST, "search/unit", "{\"ids\":[\"" + id + "\"]}", out JObject treffer, out _);
            Assert.Equal(1, (int)treffer["total"]);

            // The first PATCH and then its clone are both sent and succeed. The error object stays
            // null, and the store holds the new name.
            var patch = CreateHttpRequestMessage(HttpRequest.PATCH, "unit/" + id, "{\"name\":\"Kiste\"}", out var wiederholung);
            Assert.True(GetHttpResponseMessage(patch, out JObject fehler));
            Assert.Null(fehler);
            Assert.True(GetHttpResponseMessage(wiederholung, out _));
            Assert.Equal("Kiste", (string)server.Store.Finden("unit", id)["name"]);

            // A DELETE reply without a body maps to ResultCode.NoContent, with status 204 and a
            // null value.
            Assert.Equal(ResultCode.NoContent, Senden(HttpRequest.DELETE, "unit/" + id, null, out JObject nichts, out HttpStatusCode status));
            Assert.Equal(HttpStatusCode.NoContent, status);
            Assert.Null(nichts);
        }

        [Fact]
        public async Task Fehlerantworten()
        {
            string uri = "unit/" + GuidHelper.ToHexString(Guid.NewGuid());
            // For an unknown id, GetHttpResponseMessage returns false and hands back the error
            // body. Senden reports ResultCode.Error, status 404 and no value.
            Assert.False(GetHttpResponseMessage(CreateHttpRequestMessage(HttpRequest.GET, uri, null, out _), out JObject fehler));
            Assert.Equal("NOT_FOUND", (string)fehler["errors"][0]["code"]);

            Assert.Equal(ResultCode.Error, Senden(HttpRequest.GET, uri, null, out JObject wert, out HttpStatusCode status));
            Assert.Equal(HttpStatusCode.NotFound, status);
            Assert.Null(wert);

            var httpClient = GetHttpClientJson();
            // The overload taking a CancellationToken returns a null object on error, and
            // DecodeHttpResponseMessage yields the error text including its code.
            var (antwort, objekt) = await AsyncHelper.GetHelperAsync(httpClient, triade.HostApiUri + uri, CancellationToken.None);
            Assert.Null(objekt);
            Assert.Contains("NOT_FOUND", AsyncHelper.DecodeHttpResponseMessage(antwort));

            // Once the triade's source is cancelled, the triade overload throws
            // OperationCanceledException or a subtype such as TaskCanceledException. The client is
            // returned to the pool afterwards.
            triade.Cts.Cancel();
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => AsyncHelper.GetHelperAsync(triade, httpClient, triade.HostApiUri + uri));
            ReturnHttpClientJson(httpClient);
        }

        [Fact]
        public void OAuthToken_AnDenServerUndAlsBearer()
        {
            // A client-credentials request carries the integration id and secret from the server
            // store. The token lifetime in the reply equals the server's configured value.
            var anfrage = new SwOAuthToken(SwClientId.None, SwGrantType.Client_Credentials, SwScopes.Write)
            {
                ClientId = (string)server.Store.Integration["clientId"],
                ClientSecret = (string)server.Store.Integration["clientSecret"]
            };
            Assert.Equal(ResultCode.Content, Senden(HttpRequest.POST, "oauth/token", JsonConvert.SerializeObject(anfrage), out JObject antwort, out _));
            var token = antwort.ToObject<TokenStore>();
            Assert.Equal(server.TokenLebenszeit, token.TokenLebenszeit);

            // A client built without authorization gets the token's Bearer header, and the server
            // accepts it for a GET.
            var bearer = CreateHttpClient(mitAuthorisation: false);
            bearer.DefaultRequestHeaders.Authorization = token.AuthHeaderValue;
            Assert.Equal(ResultCode.Content, Senden(HttpRequest.GET, "unit", null, out _, out _, bearer));
        }
    }
}
