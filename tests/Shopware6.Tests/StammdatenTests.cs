/*
 * Tests loading master data from the server that StandInFixture starts for the whole collection.
 * The base constructor logs in first, and then each test instance calls Basics.Init. The tests
 * read the static arrays that Init fills, the language ids it writes into HttpHelper, and the
 * Cacher that sits behind the Laden methods. Expected values come from seed records, which fx.Id
 * looks up by field value. A change in the seed data therefore changes these counts and names.
 * Tests in one xUnit collection never run in parallel, which matters because all of this state is
 * static.
 */
using Shopware_6.Base;
using Shopware_6.Data.Base;
using Shopware_6.Data.Plural;
using Shopware_6.Data.Singular;
using System;
using System.Linq;
using Xunit;

namespace Shopware6.Tests
{
    [Collection(StandInCollection.Name)]
    public class StammdatenTests : StandInTest
    {
        /// <summary>
        /// The base constructor runs before this body and restores the login, so Init reads from
        /// this fixture's server.
        /// </summary>
        public StammdatenTests(StandInFixture fx) : base(fx) => Basics.Init();

        [Fact]
        public void BasicsInit_FülltStammdatenUndSprachIds()
        {
            Assert.Equal("de-DE", Basics.Deutsch.Locale.IetfLanguageTag);
            Assert.Equal("English", Basics.Englisch.Name);
            // HttpHelper keeps language ids as hex strings, so the loaded Guids are converted
            // before comparing. After Init, the German id must also be the current SwLanguageIdx.
            Assert.Equal(Basics.Deutsch.Id.ToHexString(), HttpHelper.SwLanguageId_GER);
            Assert.Equal(Basics.Englisch.Id.ToHexString(), HttpHelper.SwLanguageId_ENG);
            Assert.Equal(HttpHelper.SwLanguageId_GER, HttpHelper.SwLanguageIdx);
            Assert.Equal(fx.Id("currency", "isoCode", "EUR"), Basics.EuroId);
            // All array sizes are checked in one assertion against the seed, for example three
            // rules and three taxes but two countries.
            Assert.Equal(new[] { 3, 3, 2, 3, 2, 2, 2, 2, 2, 2 }, new[] { Basics.Rules.Length, Basics.Taxes.Length, Basics.Countries.Length,
                Basics.CountryStates.Length, Basics.Salutations.Length, Basics.NumberRanges.Length, Basics.SaleChannels.Length,
                Basics.SystemConfig.Length, Basics.Units.Length, Basics.Categories.Length });
            Assert.Equal(Regel.ModulTyp.Payment, Basics.Rules.Single(r => r.Name == "Vorkasse erlaubt").Bereiche);
            Assert.Equal("Kilogramm", Basics.Units.Single(e => e.Kurzzeichen == "kg").Bezeichnung);
            // The level-2 category lists its parents by Guid, and its only parent is the seed
            // category named Katalog.
            Assert.Equal(new[] { fx.Id("category", "name", "Katalog") }, Basics.Categories.Single(k => k.level == 2).ParentCategoriesIds);

            Assert.Equal("Muster-Versand", System_Config.Shopname);
            Assert.Equal("Standard-Satz", System_Config.StandardSteuersatz.Name);
            // GetSystem_Config looks up by configuration key and returns null for an unknown key
            // instead of throwing.
            Assert.Equal("core.tax.defaultTaxRate", System_Configs.GetSystem_Config("core.tax.defaultTaxRate").ConfigurationKey);
            Assert.Null(System_Configs.GetSystem_Config("gibt.es.nicht"));
            // GetTaxPerRate returns one tax for a rate, or null when no tax has that rate (5 %).
            // GetPerTaxesRate returns every tax at a rate, and two seed taxes share 19 %.
            Assert.Equal("Ermäßigter Satz", Steuern.GetTaxPerRate(7m).Name);
            Assert.Equal(2, Steuern.GetPerTaxesRate(19m).Length);
            Assert.Null(Steuern.GetTaxPerRate(5m));
        }

        [Fact]
        public void Cacher_TrefferAblaufUndNachladen()
        {
            Guid id = Basics.Deutsch.Id;
            // The singular and plural Laden both return the very instance Basics holds, not a new
            // copy.
            Assert.Same(Basics.Deutsch, Sprache.Laden(id));
            Assert.Same(Basics.Deutsch, Sprachen.Laden(id));

            var datensatz = fx.Server.Store.Finden("language", id.ToHexString());
            // The seed record is changed in place while holding the store's lock. The finally
            // block restores the name so later tests still see Deutsch.
            lock (fx.Server.Store) datensatz["name"] = "Deutsch (neu)";
            try
            {
                // A plain Laden still returns the cached old name, so it did not read the changed
                // record.
                Assert.Equal("Deutsch", Sprache.Laden(id).Name);
                // expired after 0 seconds: reloaded through LadeItemDlgt and put into the cache
                Assert.Equal("Deutsch (neu)", Cacher<Sprache>.GetCachedValue_or_Reload(id, 0).Name);
                // After the forced reload the cache holds the new object, so an ordinary Laden now
                // returns the new name, with its Locale resolved as well.
                Assert.Equal("Deutsch (neu)", Sprache.Laden(id).Name);
                Assert.Equal("de-DE", Sprache.Laden(id).Locale.IetfLanguageTag);
            }
            finally { lock (fx.Server.Store) datensatz["name"] = "Deutsch"; }

            Guid steuer = fx.Id("tax", "name", "Dienstleistungen");
            // A lifetime of 0 also forces a fresh read for Steuer. An unknown Guid makes Laden
            // return null instead of throwing.
            Assert.Equal(19m, Cacher<Steuer>.GetCachedValue_or_Reload(steuer, 0).Steuersatz);
            Assert.Null(Sprache.Laden(Guid.NewGuid()));
        }

        [Fact]
        public void Verkaufskanal_Laden_ErsetztStubsDurchGecachteInstanzen()
        {
            // ErsterAktiver picks the first active sales channel, which in the seed is
            // Ladengeschäft.
            var erster = Verkaufskanäle.ErsterAktiver;
            Assert.Equal("Ladengeschäft", erster.Name);

            // Lifetime 0 loads the channel anew. Contains uses Equals, so the German language and
            // Euro are found in the associated lists as the cached instances.
            var kanal = Verkaufskanal.Laden(erster.Id, 0);

            Assert.Contains(Basics.Deutsch, kanal.UnterstützteSprachen);
            Assert.Contains(Währung.Laden(Basics.EuroId), kanal.UnterstützteWährungen);
            // Names are compared in sequence, so the order of the associated shipping and payment
            // methods matters.
            Assert.Equal(new[] { "Standard", "Express" }, kanal.UnterstützteVersandarten.Select(v => v.Name));
            Assert.Equal(new[] { "Vorkasse", "Rechnung" }, kanal.UnterstützteZahlungsarten.Select(z => z.Name));
            Assert.Equal("Deutsch", kanal.StandardSprache.Name);
            Assert.Null(Verkaufskanäle.Laden(Guid.NewGuid()));
        }

        [Fact]
        public void Nummernkreise_MitTypUndVerkaufskanälen()
        {
            // Bestellungen has type order and is tied to exactly one sales channel. Kunden is tied
            // to none and yields an empty collection, not null.
            var bestellungen = Nummernkreise.Alle().Single(n => n.Name == "Bestellungen");
            Assert.Equal("order", bestellungen.Typ.TechnischerName);
            Assert.Single(bestellungen.NummernKreiseVerkaufsKanäle);

            var kunden = Nummernkreise.Laden(fx.Id("number-range", "name", "Kunden"));
            // The pattern text comes back unchanged, including the {n} placeholder.
            Assert.Equal("K{n}", kunden.Muster);
            Assert.Equal("customer", kunden.Typ.TechnischerName);
            Assert.Empty(kunden.NummernKreiseVerkaufsKanäle);
            Assert.Null(Nummernkreise.Laden(Guid.NewGuid()));
        }

        [Fact]
        public void Hersteller_MediumOrdner_und_weitere_Listen()
        {
            Guid hersteller = fx.Id("product-manufacturer", "name", "Muster GmbH");
            Assert.Equal("Muster GmbH", Hersteller.Laden(hersteller).Name);
            Assert.Equal("Produktmedien", MediumOrdner.Laden(fx.Id("media-folder", "name", "Produktmedien")).Name);
            // List sizes match the seed: two shipping methods, two payment methods, one media
            // folder and one manufacturer.
            Assert.Equal(new[] { 2, 2, 1, 1 }, new[] { Versandarten.Alle().Length, Zahlungsarten.Alle().Length, MedienOrdners.Alle().Length, HerstellerListe.Alle().Length });
            // The cast to BaseObject gives access to the Id of the single element that Alle
            // returns.
            Assert.Equal(hersteller, ((BaseObject)HerstellerListe.Alle().Single()).Id);
        }
    }
}
