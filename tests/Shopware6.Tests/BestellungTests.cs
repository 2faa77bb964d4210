using Shopware_6;
using Shopware_6.Base;
using Shopware_6.Data.Base;
using Shopware_6.Data.Filter;
using Shopware_6.Data.Plural;
using Shopware_6.Data.Singular;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Shopware6.Tests
{
    /// <summary>
    /// Orders, customers and deliveries of seed/bestellungen.json: 10001 (delivery address other
    /// than billing, Express), 10002 (delivered to the billing address, CHF), 10003 (no deliveries).
    /// </summary>
    [Collection(StandInCollection.Name)]
    public class BestellungTests : StandInTest
    {
        /// <summary>
        /// Basics.Init fills the master data and language ids that the loaders read, so every test
        /// in the class starts with it.
        /// </summary>
        public BestellungTests(StandInFixture fx) : base(fx) => Basics.Init();

        private Guid BestellId(string nummer) => fx.Id("order", "orderNumber", nummer);

        private Guid KundeId(string nachname) => fx.Id("customer", "lastName", nachname);

        [Fact]
        public void NeueBestellungen_ErstelltOderGeändertNachDenZeiten()
        {
            // With both times null there is no time bound, and all three orders come back in
            // order-number order.
            Assert.Equal(new[] { "10001", "10002", "10003" }.Select(BestellId), Bestellungen.AlleNeuenBestellungIDs_abrufen(null, null));

            // 10001: created 02-02, updated 02-03; 10002: created 02-05; 10003: created 01-20, updated 02-10
            var seit = new DateTime(2026, 2, 4, 0, 0, 0, DateTimeKind.Utc);
            // With both bounds at 02-04, 10001 drops out because its last change was 02-03. 10003
            // stays although it was created 01-20, because it was updated 02-10.
            Assert.Equal(new[] { "10002", "10003" }.Select(BestellId), Bestellungen.AlleNeuenBestellungIDs_abrufen(seit, seit));
            // A month later nothing was created or changed, which gives an empty list rather than
            // null.
            Assert.Empty(Bestellungen.AlleNeuenBestellungIDs_abrufen(seit.AddMonths(1), seit.AddMonths(1)));

            // GetOrderIDs takes a whole joined search body, here holding a single equals filter.
            var gefunden = Bestellungen.GetOrderIDs(SearchHelper.Join(new List<string> { JsonEqualsFilter.CreateFilterString("orderNumber", "10002") }));
            Assert.Equal(BestellId("10002"), Assert.Single(gefunden).Guid);
        }

        [Fact]
        public void Laden_BestellungMitAllemDaran()
        {
            var bestellung = Bestellungen.Laden(BestellId("10001"));

            Assert.Equal(new[] { "Wollpullover", "Kochbuch" }, bestellung.Bestellpositionen.Select(p => p.Bezeichnung));
            Assert.Equal(39.98m, bestellung.Bestellpositionen[0].Preis.GesamtpreisNetto);
            Assert.Equal("SW10002", bestellung.Bestellpositionen[1].Artikel.ArtikelNummer);
            Assert.Equal("K50001", bestellung.Kunde.Kundennummer);
            Assert.Equal("EUR", bestellung.Währung.IsoCode);
            Assert.Equal(55.38m, bestellung.Preis.totalPrice);
            Assert.Equal("München", bestellung.StandardRechnungsAdresse.Stadt);
            Assert.Equal("Berlin", bestellung.StandardLieferadresse.Stadt);
            // Billing is in München and delivery in Berlin, so the flag is false.
            Assert.False(bestellung.Rechnungsadresse_gleich_Lieferadresse);
            Assert.Equal("Express", bestellung.StandardVersandart.Name);

            // Laden leaves Payments empty until ZahlungsbedingungenAktualisieren runs. GetOrder
            // fills them while loading, as the order without deliveries shows.
            Assert.Empty(bestellung.Payments);
            Assert.True(bestellung.ZahlungsbedingungenAktualisieren());
            Assert.Equal("Vorkasse erlaubt", Assert.Single(bestellung.Payments).Name);
        }

        [Fact]
        public void Laden_LieferungAnDieRechnungsadresse()
        {
            var bestellung = Bestellungen.Laden(BestellId("10002"));

            // Delivery to the billing address reuses the same address object, not an equal copy.
            Assert.Same(bestellung.StandardRechnungsAdresse, bestellung.StandardLieferadresse);
            Assert.True(bestellung.Rechnungsadresse_gleich_Lieferadresse);
            Assert.Equal("Standard", bestellung.StandardVersandart.Name);
            Assert.Equal("Schweizer Franken", bestellung.Währung.Name);
            Assert.True(bestellung.Kunde.Gewerblich);
            Assert.False(bestellung.ZahlungsbedingungenAktualisieren());
        }

        [Fact]
        public void GetOrder_OhneLieferungen_UndUnbekannteBestellung()
        {
            // Laden reads the delivery address before it returns: an order without deliveries gives null
            Assert.Null(Bestellungen.Laden(BestellId("10003")));

            var bestellung = Bestellung.GetOrder(BestellId("10003"));
            Assert.Equal("10003", bestellung.Bestellnummer);
            Assert.Null(bestellung.StandardVersandart);
            // Without deliveries the shipping method is just null, but the delivery address getter
            // throws.
            Assert.Throws<ArgumentException>(() => bestellung.StandardLieferadresse);
            // filled after loading: the payment rule, the invalid shipping rule left out
            Assert.Equal("Vorkasse erlaubt", Assert.Single(bestellung.Payments).Name);

            // An unknown id gives null from both loaders, not an exception.
            Assert.Null(Bestellungen.Laden(Guid.NewGuid()));
            Assert.Null(Bestellung.GetOrder(Guid.NewGuid()));
        }

        [Fact]
        public void Bestellpositionen_EinzelnGeladen()
        {
            // Positions are loaded by the order id and come back in seed order.
            var positionen = AdminApi_Loader.LoadArray<Bestellposition>(BestellId("10001"));
            Assert.Equal(new[] { 2, 1 }, positionen.Select(p => p.Menge));
            Assert.Equal("SW10001", positionen[0].Artikel.ArtikelNummer);

            var client = HttpHelper.GetHttpClientJson();
            // The pooled client goes back in finally, so a failing assertion does not take it out
            // of the pool.
            try
            {
                var weitere = AdminApi_Loader.LoadArrayAsync<Bestellposition>(client, BestellId("10003")).Result;
                Assert.Equal(4, Assert.Single(weitere).Menge);
                // LoadAsync takes the id as a hex string, while LoadArrayAsync takes the Guid.
                Assert.Equal("Ruth", AdminApi_Loader.LoadAsync<Kunde>(client, KundeId("Gast").ToHexString()).Result.Vorname);
            }
            finally { HttpHelper.ReturnHttpClientJson(client); }
        }

        [Fact]
        public void Kunden_MitAdressen()
        {
            Assert.Equal(new[] { "K50001", "K50002", "K50003" }, Kunden.Alle().Select(k => k.Kundennummer));

            var erika = Kunde.Laden(KundeId("Musterfrau"));
            // The double space is the empty title between salutation and first name. Compare "Herr
            // Dr. Hans Beispiel".
            Assert.Equal("Frau  Erika Musterfrau", erika.Vollname);
            Assert.False(erika.Gewerblich);
            var rechnung = erika.RechnungsAdresse;
            Assert.Equal(new[] { "Deutschland", "Bayern", "Frau" }, new[] { rechnung.Land.Name, rechnung.Bundesland.Name, rechnung.Anrede.Anzeige });
            Assert.Equal("Berlin", erika.VersandAdresse.Bundesland.Name);
            Assert.Equal(("030 1234567", "3. Etage"), (erika.VersandAdresse.Telefon, erika.VersandAdresse.Adresszusatz1));

            var hans = Kunde.Laden(KundeId("Beispiel"), true);
            Assert.Equal("Herr Dr. Hans Beispiel", hans.Vollname);
            Assert.True(hans.Gewerblich);
            Assert.True(hans.RechnungsAdresse.Gewerblich);
            Assert.Equal("Österreich", hans.VersandAdresse.Land.Name);

            Assert.Equal("Ruth Gast", Kunde.Laden(KundeId("Gast")).Vollname);
            Assert.Null(Kunde.Laden(Guid.NewGuid()));
        }

        [Fact]
        public void Lieferdaten_AdresseUndVersandart()
        {
            var lieferung = Lieferdaten.GetLieferadresse(JsonEqualsFilter.CreateFilterString("orderId", BestellId("10001").ToHexString()));

            // The delivery points at the Berlin order address, not the München billing address.
            Assert.Equal(fx.Id("order-address", "city", "Berlin"), lieferung.LieferadresseId);
            Assert.Equal("Express", lieferung.Versandart.Name);
            Assert.Null(Lieferdaten.GetLieferadresse(JsonEqualsFilter.CreateFilterString("orderId", BestellId("10003").ToHexString())));
        }

        [Fact]
        public void BestellungsAdressen_MitTelefon()
        {
            var adressen = UniversalAdresse.GetBestellungsAdressen(JsonEqualsFilter.CreateFilterString("orderId", BestellId("10001").ToHexString()));
            // The order has more than one address. Single with a predicate requires exactly one of
            // them in Berlin.
            Assert.Equal("030 1234567", Assert.Single(adressen, a => a.Stadt == "Berlin").Telefon);
        }

        [Fact]
        public void Versandart_ServerNichtDa_ClientBleibtImPool()
        {
            string url = StandInFixture.UrlOhneServer();
            // the pool then holds just these clients, in this order
            var clients = Enumerable.Range(0, 20).Select(_ => HttpHelper.GetHttpClientJson()).ToList();
            clients.ForEach(c => HttpHelper.ReturnHttpClientJson(c));
            var master = Triade.Master;
            // Constructing a Triade makes it the master, which is why the old master is put back
            // in finally.
            new Triade(url, url + "api/", master.Cts);
            try { Assert.Null(Versandart.Laden(fx.Id("shipping-method", "name", "Express"))); }
            finally { Triade.Master = master; }

            var danach = Enumerable.Range(0, 20).Select(_ => HttpHelper.GetHttpClientJson()).ToList();
            danach.ForEach(c => HttpHelper.ReturnHttpClientJson(c));
            // The client used by the failed call must have gone back to the pool. It was not
            // dropped or replaced by a new one.
            Assert.All(danach, c => Assert.Contains(c, clients));
        }
    }
}
