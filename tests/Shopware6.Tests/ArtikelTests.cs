using Newtonsoft.Json.Linq;
using Shopware_6;
using Shopware_6.Base;
using Shopware_6.Data.Base;
using Shopware_6.Data.Filter;
using Shopware_6.Data.Plural;
using Shopware_6.Data.Singular;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Shopware6.Tests
{
    /// <summary>
    /// Products, prices, translations and media of seed/artikel.json: SW-2001 (three advanced prices,
    /// two media, manufacturer), SW-2002; and the error replies.
    /// </summary>
    [Collection(StandInCollection.Name)]
    public class ArtikelTests : StandInTest
    {
        public ArtikelTests(StandInFixture fx) : base(fx) => Basics.Init();

        private Guid Shirt => fx.Id("product", "productNumber", "SW-2001");

        private JObject Gespeichert(string entity, Guid id) => fx.Server.Store.Datensätze(entity).SingleOrDefault(d => (string)d["id"] == id.ToHexString());

        [Fact]
        public void Artikel_NeuLadenSpeichernLöschen()
        {
            Guid steuer = fx.Id("tax", "name", "Standard-Satz");
            // 11.90 is gross; at the Standard-Satz rate of 19 % the net price is 11.90 / 1.19 =
            // 10.00.
            var artikel = Artikel.Neu("T-100", "Testhemd", steuer, Basics.EuroId, 11.90m);
            try
            {
                var preis = Gespeichert("product", artikel.Id)["price"][0];
                Assert.Equal((10.00m, 11.90m), ((decimal)preis["net"], (decimal)preis["gross"]));
                Assert.NotNull(artikel.Erstellt);

                // With an empty tax cache, the name below has to be fetched again.
                Cacher<Steuer>.ClearCache();
                var geladen = Artikel.Laden(artikel.Id);
                Assert.Equal("Testhemd", geladen.Bezeichnung);
                Assert.Equal("Standard-Satz", Cacher<Steuer>.GetCachedValue(steuer, true).Name);

                geladen.LagerBestand = 7;
                Assert.True(geladen.Speichern());
                Assert.Equal(7, (int)Gespeichert("product", artikel.Id)["stock"]);
                // Saving the stock must not write a weight that was never set.
                Assert.Null(Gespeichert("product", artikel.Id)["weight"]);
                Assert.NotNull(geladen.Aktualisiert);
            }
            finally { Assert.True(artikel.Löschen()); }
            Assert.Null(Gespeichert("product", artikel.Id));
            Assert.Null(Artikel.Laden(artikel.Id));
            // Deleting twice gives false the second time, since the record is gone.
            Assert.False(artikel.Löschen());

            // the price follows the rate of the given tax: 7 %
            Assert.Equal(10.00m, Artikel.Neu("T-103", "Kaffee", fx.Id("tax", "name", "Ermäßigter Satz"), Basics.EuroId, 10.70m, autoSave: false).Preise[0].Netto);
        }

        [Fact]
        public void Artikel_AlleIdsNachFilterUndHersteller()
        {
            Assert.Contains(Artikel.Alle(), a => a.ArtikelNummer == "SW-2002" && !a.Aktiv && a.Bezeichnung == "Kaffeebohnen 1 kg");
            // The seed stock of SW-2001 is 25, inside 20…29; SW-2002's stock is outside.
            Assert.Equal(new[] { Shirt }, Artikel.GetAlleArtikelIDs(DataFilterHelper.Filter_MinMax("stock", 20, 29)));
            Assert.Empty(Artikel.GetAlleArtikelIDs(SearchHelper.Join(new List<string> { JsonEqualsFilter.CreateFilterString("productNumber", "gibt es nicht") })));
            Assert.Equal("Muster GmbH", Artikel.Laden(Shirt).Hersteller.Name);
            Assert.Equal(fx.Id("product-manufacturer", "name", "Muster GmbH"), Artikel.Laden(Shirt).HerstellerId);
        }

        [Fact]
        public void AddUpdateTranslation_SchreibtInDerSpracheVonSwLanguageIdx()
        {
            // brutto: false makes 50 the net price.
            var artikel = Artikel.Neu("T-101", "Leinenhemd", fx.Id("tax", "name", "Standard-Satz"), Basics.EuroId, 50m, brutto: false);
            try
            {
                HttpHelper.SwLanguageIdx = HttpHelper.SwLanguageId_ENG;
                try { Assert.True(HttpHelper.AddUpdateTranslation("{\"name\":\"Linen shirt\"}", artikel, out Artikel _)); }
                finally { HttpHelper.SwLanguageIdx = HttpHelper.SwLanguageId_GER; }

                Assert.Equal("Leinenhemd", Artikel.Laden(artikel.Id).Bezeichnung);
                // The last argument asks for the English language in this one request.
                var request = HttpHelper.CreateHttpRequestMessage(HttpRequest.GET, $"product/{artikel.Id.ToHexString()}", null, out var clone, true, Basics.Englisch.Id);
                HttpHelper.GetHttpResponseMessage_and_Object(request, clone, out Artikel englisch, out _, out _);
                Assert.Equal("Linen shirt", englisch.Bezeichnung);
            }
            finally { artikel.Löschen(); }
        }

        [Fact]
        public void Artikel_AnlageAbgelehnt_IdWirdGeleert()
        {
            var artikel = Artikel.Neu("T-102", "Unbekannte Steuer", Guid.NewGuid(), Basics.EuroId, 10m);

            // The server rejects the unknown tax. The Id is cleared and no product is stored.
            Assert.Equal(Guid.Empty, artikel.Id);
            Assert.DoesNotContain(fx.Server.Store.Datensätze("product"), d => (string)d["productNumber"] == "T-102");
        }

        [Fact]
        public void Artikel_IsNewBisZumSpeichern()
        {
            Assert.True(Artikel.Neu("T-103", "Ungespeichert", fx.Id("tax", "name", "Standard-Satz"), Basics.EuroId, 10m, autoSave: false).IsNew);
            Assert.False(Artikel.Laden(Shirt).IsNew);
        }

        [Fact]
        public void Artikel_PreisOhneWährung_WirdNichtGespeichert()
        {
            var geladen = Artikel.Laden(Shirt);
            geladen.Preise[0].ListPrice = new ErweiterterArtikelpreis();
            geladen.LagerBestand = 1;
            Assert.False(geladen.Speichern());
            // The failed save sent nothing, so the seed stock of 25 stays.
            Assert.Equal(25, (int)Gespeichert("product", Shirt)["stock"]);
            // a valid list price does not hide a regulation price without currency
            geladen.Preise[0].ListPrice.WährungId = Basics.EuroId;
            geladen.Preise[0].RegulationPrice = new ErweiterterArtikelpreis();
            Assert.False(geladen.Speichern());
            Assert.Equal(25, (int)Gespeichert("product", Shirt)["stock"]);
        }

        [Fact]
        public void Preise_NachArtikelUndRegel_NeuUndGeändert()
        {
            Guid alleKunden = fx.Id("rule", "name", "Alle Kunden"), vorkasse = fx.Id("rule", "name", "Vorkasse erlaubt");
            Assert.Equal(new long?[] { 1, 10, 1 }, Produktpreise.GetAllProductPricesById(Shirt).Select(p => p.PreisAb));
            var nachRegel = Assert.Single(Produktpreise.GetAllProductPricesByRuleIds(Shirt, new[] { vorkasse }));
            Assert.Equal(22.61m, nachRegel.Preise[0].Brutto);
            Assert.Equal("Vorkasse erlaubt", nachRegel.Regel.Name);
            Assert.Null(Produktpreise.GetProductPrice(Guid.NewGuid()));

            var preis = new Artikelpreis { ArtikelId = Shirt, RegelId = alleKunden, PreisAb = 50, Preise = new[] { new ErweiterterArtikelpreis { WährungId = Basics.EuroId } } };
            // At 19 %, 17 × 1.19 = 20.23 gross, as asserted below.
            preis.Preise[0].SetNetto_Brutto(17m);
            try
            {
                Assert.True(preis.Speichern());
                Assert.Equal(20.23m, (decimal)Gespeichert("product-price", preis.Id)["price"][0]["gross"]);
                preis.PreisBis = 99;
                Assert.True(preis.Speichern());
                Assert.Equal(99, Produktpreise.GetProductPrice(preis.Id).PreisBis);
                Assert.Equal(3, Produktpreise.GetAllProductPricesByRuleIds(Shirt, new[] { alleKunden, Guid.Empty }).Count);
            }
            finally { fx.Server.Store.Löschen("product-price", preis.Id.ToHexString()); }

            var ohneArtikel = new Artikelpreis { ArtikelId = Guid.NewGuid(), RegelId = alleKunden, PreisAb = 1, Preise = preis.Preise };
            Assert.False(ohneArtikel.Speichern());
            // With an unknown product the save fails and the Id stays empty.
            Assert.Equal(Guid.Empty, ohneArtikel.Id);
        }

        [Fact]
        public void Medien_NeuGeladenGeändertVerknüpftGelöscht()
        {
            Guid ordner = fx.Id("media-folder", "name", "Produktmedien");
            var medium = Medium.Neu("Etikett.PDF", ordner);
            // The extension is split off and lower-cased, and the MIME type comes from it.
            Assert.Equal(("Etikett", "pdf", "application/pdf"), ((string)Gespeichert("media", medium.Id)["fileName"], (string)Gespeichert("media", medium.Id)["fileExtension"], (string)Gespeichert("media", medium.Id)["mimeType"]));
            Artikelmedium link = null;
            try
            {
                var geladen = Medium.Laden(medium.Id);
                geladen.Privat = true;
                Assert.True(geladen.Speichern());
                Assert.True(Medium.Laden(medium.Id).Privat);

                link = Artikelmedium.Neu(Shirt, Artikel.Laden(Shirt).VersionId.Value, medium.Id, 2);
                link.Position = 5;
                Assert.True(link.Speichern());
                Assert.Equal(5, (int)Gespeichert("product-media", link.Id)["position"]);

                // The new link at position 5 comes after the two seed media.
                Assert.Equal(new[] { "shirt-vorne", "shirt-hinten", "Etikett" }, Artikelmedium.GetMedienFromProduct(Shirt).Select(m => m.Dateiname));
                Assert.Equal(medium.Id, Artikelmedium.GetMediaIDsFromProduct(Shirt).Last());
                Assert.All(Artikelmedium.GetMediaIDs(mitArtikelId: true), m => Assert.NotEqual(Guid.Empty, m.ArtikelId));
                Assert.Equal("Etikett", Assert.Single(Medien.GetMedien(JsonSimpleFilter.CreateIDsFilterString(medium.Id.ToHexString()))).Dateiname);
            }
            finally
            {
                // The link goes before the medium. It is null if creating it threw.
                if (link != null) fx.Server.Store.Löschen("product-media", link.Id.ToHexString());
                Assert.True(medium.Löschen());
            }
            Assert.Null(Medium.Laden(medium.Id));
            Assert.Empty(Artikelmedium.GetMediaIDsFromProduct(fx.Id("product", "productNumber", "SW-2002")));
            // An unknown filter type fails on the server and comes back as an exception, not as an
            // empty list.
            Assert.Throws<System.Net.Http.HttpRequestException>(() => Artikelmedium.GetMediaIDs("\"filter\":[{\"type\":\"unbekannt\",\"field\":\"productId\"}]"));
            Assert.Equal("product", StandardMediumOrdner.Laden(fx.Id("media-default-folder", "entity", "product")).Entity);

            var ohneOrdner = Medium.Neu("x.png", Guid.NewGuid());
            Assert.Equal(Guid.Empty, ohneOrdner.Id);
        }

        [Fact]
        public void Fehlerantworten_400_401_404()
        {
            var client = HttpHelper.GetHttpClientJson();
            try
            {
                var request = HttpHelper.CreateHttpRequestMessage(HttpRequest.POST, "product", "{\"name\":\"ohne Nummer\"}", out _);
                var fehler400 = Assert.IsType<ErrorDetails_400>(HttpHelper.Fehler_auspacken(client.SendAsync(request).Result, out string text));
                // A missing productNumber gives 400, with a pointer to the field.
                Assert.Equal(("MISSING_FIELD", "400", "/productNumber"), (fehler400.Code, fehler400.Status, (string)fehler400.Source["pointer"]));
                Assert.Contains("productNumber", text);

                // A client without login gets 401.
                var ohneAnmeldung = HttpHelper.CreateHttpClient(fx.Url, false);
                var fehler401 = Assert.IsType<ErrorDetails_401>(HttpHelper.Fehler_auspacken(ohneAnmeldung.GetAsync(Triade.Master.HostApiUri + "product").Result, out _));
                Assert.Equal(("UNAUTHORIZED", "Unauthorized"), (fehler401.Code, fehler401.Titel));

                string unbekannt = $"product/{Guid.NewGuid().ToHexString()}";
                Assert.False(HttpHelper.GetHttpResponseMessage(HttpHelper.CreateHttpRequestMessage(HttpRequest.DELETE, unbekannt, null, out _), out JObject fehler));
                Assert.Equal("NOT_FOUND", (string)fehler["errors"][0]["code"]);
                // A 404 unpacks to null, but its text is still passed out.
                Assert.Null(HttpHelper.Fehler_auspacken(client.GetAsync(Triade.Master.HostApiUri + unbekannt).Result, out string text404));
                Assert.Contains("NOT_FOUND", text404);

                var (sync, syncObjekt) = SyncHelper.GetHelper(Triade.Master, client, Triade.Master.HostApiUri + unbekannt);
                // The sync helper reports 404 as 409 Conflict with no object; the async helper
                // below passes 404 through.
                Assert.Equal((HttpStatusCode.Conflict, null), (sync.StatusCode, syncObjekt));
                var (async, asyncObjekt) = AsyncHelper.GetHelperAsync(Triade.Master, client, Triade.Master.HostApiUri + unbekannt).Result;
                Assert.Equal((HttpStatusCode.NotFound, null), (async.StatusCode, asyncObjekt));
                Assert.Contains("NOT_FOUND", AsyncHelper.DecodeHttpResponseMessage(async));
                // A successful response decodes to null.
                Assert.Null(AsyncHelper.DecodeHttpResponseMessage(SyncHelper.GetHelper(Triade.Master, client, Triade.Master.HostApiUri + "product").Item1));
            }
            finally { HttpHelper.ReturnHttpClientJson(client); }
        }

        [Fact]
        public void SyncHelper_ServerStummOderNichtDa_409UndNullNachHöchstensTimeout()
        {
            // This listener accepts on a free port but never replies.
            var stumm = new TcpListener(IPAddress.Loopback, 0);
            stumm.Start();
            string url = $"http://127.0.0.1:{((IPEndPoint)stumm.LocalEndpoint).Port}/";
            // The client's own timeout is 20 s, so an end near SyncHelper.Timeout shows that the
            // helper's limit ended the wait.
            using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
            var uhr = Stopwatch.StartNew();
            var (antwort, objekt) = SyncHelper.GetHelper(client, url, CancellationToken.None);
            Assert.Equal((HttpStatusCode.Conflict, null), (antwort.StatusCode, objekt));
            Assert.InRange(uhr.ElapsedMilliseconds, SyncHelper.Timeout - 100, SyncHelper.Timeout + 2000);

            // Once the listener has stopped, the connection is refused, and this too gives 409
            // with no object.
            stumm.Stop();
            (antwort, objekt) = SyncHelper.GetHelper(client, url, CancellationToken.None);
            Assert.Equal((HttpStatusCode.Conflict, null), (antwort.StatusCode, objekt));
        }
    }
}
