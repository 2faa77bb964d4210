using Newtonsoft.Json.Linq;
using Shopware_6.Base;
using Shopware_6.Data.Singular;
using Shopware_6.OAuth2;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xunit;

namespace Shopware6.Tests
{
    [Collection(StandInCollection.Name)]
    public class AnmeldungTests : StandInTest
    {
        public AnmeldungTests(StandInFixture fx) : base(fx) { }

        [Fact]
        public void Anmeldung_SetztMasterUndHoltToken_DasBisZurErneuerungBleibt()
        {
            Assert.Equal(fx.Url + "api/", Triade.Master.HostApiUri);
            Assert.Equal(fx.Url, HttpHelper.BaseAddress);
            var header = OAuth2Security.GetAuthHeaderValue(fx.Url);
            Assert.Equal("Bearer", header.Scheme);
            int ausgegeben = fx.Server.AusgegebeneTokens;
            // The second call reuses the cached token, and the server issues no new one.
            Assert.Equal(header.Parameter, OAuth2Security.GetAuthHeaderValue(fx.Url).Parameter);
            Assert.Equal(ausgegeben, fx.Server.AusgegebeneTokens);

            // the lifetime of the reply decides when TokenStore asks for renewal (60 s before the end)
            Assert.True(OAuth2Security.RequestToken(out TokenStore lang, fx.Url));
            Assert.False(lang.AktualisierungNotwendig);
            // 30 s is under the 60 s margin, so renewal is due at once. The finally block puts
            // back 600 for the other tests.
            fx.Server.TokenLebenszeit = 30;
            try
            {
                Assert.True(OAuth2Security.RequestToken(out TokenStore kurz, fx.Url));
                Assert.True(kurz.AktualisierungNotwendig);
            }
            finally { fx.Server.TokenLebenszeit = 600; }

            // the service keeps its client with the Bearer token
            Assert.Equal("Bearer", new ShopwareService(fx.Url).Client.DefaultRequestHeaders.Authorization.Scheme);
        }

        [Fact]
        public void Anmeldung_FalscheZugangsdaten_KeinToken()
        {
            // another key for the same server, since Init keeps the first credentials per key
            string url = $"http://localhost:{fx.Server.Port}/";
            OAuth2Security.Init(url, "ACCESSKEYIDPLACEHOLDER", "falsch");

            Assert.False(OAuth2Security.RequestToken(out TokenStore token, url));
            // On failure the out value is null as well as the result being false.
            Assert.Null(token);
            Assert.Null(OAuth2Security.GetAuthHeaderValue(url));
        }

        [Fact]
        public void Anmeldung_ServerNichtDa_KeinTokenKeinAbsturz()
        {
            string url = StandInFixture.UrlOhneServer();
            // the login of the base constructor left a client in the token request's pool, so none is made there for the dead address
            try
            {
                new ShopwareService(url);

                Assert.False(OAuth2Security.RequestToken(out _, url));
                Assert.Null(OAuth2Security.GetAuthHeaderValue(url));
            }
            finally { fx.Anmelden(); }
        }

        [Fact]
        public void Antwort401_EinNeuesTokenUndEineWiederholung()
        {
            // The clone is kept for the retry after the 401, since a sent HttpRequestMessage
            // cannot be sent again.
            var request = HttpHelper.CreateHttpRequestMessage(HttpRequest.POST, "search/tax", "{}", out var clone);
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", "abgelaufen");
            int ausgegeben = fx.Server.AusgegebeneTokens;

            var ergebnis = HttpHelper.GetHttpResponseMessage_and_Object(request, clone, out List<Steuer> steuern, out _, out HttpStatusCode status, false);

            Assert.Equal(HttpHelper.ResultCode.Content, ergebnis);
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Equal(3, steuern.Count);
            // The retry took exactly one new token.
            Assert.Equal(ausgegeben + 1, fx.Server.AusgegebeneTokens);
        }

        [Fact]
        public void ClientPools_ZweiNehmenGleichzeitig_JederBekommtEinen()
        {
            foreach (var (nimm, gib) in new (Func<HttpClient>, Action<HttpClient>)[] {
                (() => HttpHelper.GetHttpClientJson(false, false), c => HttpHelper.ReturnHttpClientJson(c, false)),
                (() => HttpHelper.GetHttpClientVndJson(false), HttpHelper.ReturnHttpClientVndJson) })
            {
                // every other client stays out, so the pool often holds just one when both take
                var nehmer = Enumerable.Range(0, 2).Select(_ => Task.Factory.StartNew(() =>
                {
                    // Passes if WaitAll ends without an exception; odd-numbered clients are never
                    // returned.
                    for (int i = 0; i < 20000; i++) { var c = nimm(); if (i % 2 == 0) gib(c); }
                }, TaskCreationOptions.LongRunning)).ToArray();
                Task.WaitAll(nehmer);
            }
        }

        [Fact]
        public void SwOAuthToken_AntwortMitLaufzeitUndRefreshToken_BleibtGültig()
        {
            var anfrage = new SwOAuthToken(SwOAuthToken.SwClientId.Administration, SwOAuthToken.SwGrantType.Password, SwOAuthToken.SwScopes.None);
            Assert.True(anfrage.UpdateRefreshToken(JObject.Parse("{\"expires_in\":600,\"refresh_token\":\"r1\"}")));
            // The window allows ValidUntil to fall up to 10 s short of expires_in.
            Assert.InRange(anfrage.ValidUntil.Value, DateTime.UtcNow.AddSeconds(590), DateTime.UtcNow.AddSeconds(600));
        }
    }
}
