// Example for 003_Shopware6, continued: products, prices, translations, media and error replies,
// each job run once against the shop after the master data (Program.Stammdaten) has been loaded.
using Shopware_6;
using Shopware_6.Base;
using Shopware_6.Data.Base;
using Shopware_6.Data.Filter;
using Shopware_6.Data.Plural;
using Shopware_6.Data.Singular;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace Shopware6Example
{
    public static partial class Program
    {
        /// <summary>
        /// Runs the products job first because prices and media need the product it returns. The
        /// product is deleted only at the end, after its price and media link have been used.
        /// </summary>
        static void Artikel_Preise_Medien()
        {
            var artikel = Artikel_();
            // Equal minimum and maximum select stock of exactly 25. Single throws unless exactly
            // one product matches.
            var shirt = Artikel.GetAlleArtikelIDs(DataFilterHelper.Filter_MinMax("stock", 25, 25)).Single();
            Preise(artikel, shirt);
            Medien_(artikel, shirt);
            Fehlerantworten();
            // After the delete, Laden is expected to give null, and the ?. and ?? print "nicht
            // mehr da" instead of throwing.
            Console.WriteLine($"Artikel {artikel.ArtikelNummer} gelöscht: {artikel.Löschen()}; danach geladen: {Artikel.Laden(artikel.Id)?.ArtikelNummer ?? "nicht mehr da"}");
        }

        /// <summary>
        /// Formats the net and gross of one advanced price. Callers always pass the first entry of
        /// a price list.
        /// </summary>
        static string Preistext(ErweiterterArtikelpreis p) => $"{p.Netto} netto / {p.Brutto} brutto";

        /// <summary>
        /// Products: create with a gross price, load (tax into the cache), stock change, a price
        /// without currency refused, translation, lists, manufacturer, a create the shop refuses.
        /// </summary>
        static Artikel Artikel_()
        {
            Steuer steuer = Steuern.GetTaxPerRate(19m);
            // Created with a gross price: at 19 %, 59.50 gross equals 50.00 net (59.50 / 1.19).
            var neu = Artikel.Neu("SW-9001", "Leinenhemd", steuer.Id, Basics.EuroId, 59.50m, brutto: true);
            Console.WriteLine($"Artikel angelegt: {neu.ArtikelNummer} {neu.Bezeichnung}, Id {neu.Id.ToHexString()}, {Preistext(neu.Preise[0])}, erstellt {neu.Erstellt:u}");

            // The tax cache is emptied before loading, so any tax found in it afterwards was put
            // there by this Laden.
            Cacher<Steuer>.ClearCache();
            var geladen = Artikel.Laden(neu.Id);
            Console.WriteLine($"Geladen: {geladen.ArtikelNummer} {geladen.Bezeichnung}, Steuer aus dem Cache: {Cacher<Steuer>.GetCachedValue(steuer.Id, true)}");

            geladen.LagerBestand = 40;
            // Reloads after saving, so the printed stock is the stored value and not the local
            // one.
            Console.WriteLine($"Lagerbestand 40 gespeichert: {geladen.Speichern()}; neu geladen: {Artikel.Laden(neu.Id).LagerBestand}, geändert {geladen.Aktualisiert:u}");
            // A separate fresh copy is used so the refused save does not touch geladen. Because
            // the stock change is sent in the same save, the reload shows whether the stock stayed
            // at 40.
            var ohneWährung = Artikel.Laden(neu.Id);
            ohneWährung.Preise[0].WährungId = Guid.Empty;
            ohneWährung.LagerBestand = 1;
            Console.WriteLine($"Preis ohne Währung gespeichert: {ohneWährung.Speichern()}; Lagerbestand bleibt {Artikel.Laden(neu.Id).LagerBestand}");

            // The working language is switched globally only for the translation call and restored
            // on the next line, before any other request.
            HttpHelper.SwLanguageIdx = HttpHelper.SwLanguageId_ENG;
            bool übersetzt = HttpHelper.AddUpdateTranslation("{\"name\":\"Linen shirt\"}", geladen, out Artikel _);
            HttpHelper.SwLanguageIdx = HttpHelper.SwLanguageId_GER;
            // Asks for English explicitly on this single GET, while the global language is German
            // again; the clone serves as the retry.
            var englisch = HttpHelper.CreateHttpRequestMessage(HttpRequest.GET, $"product/{neu.Id.ToHexString()}", null, out var clone, true, Basics.Englisch.Id);
            HttpHelper.GetHttpResponseMessage_and_Object(englisch, clone, out Artikel inEnglisch, out _, out _);
            Console.WriteLine($"Übersetzung gespeichert: {übersetzt}; englisch: {inEnglisch.Bezeichnung}, deutsch: {Artikel.Laden(neu.Id).Bezeichnung}");

            Console.WriteLine($"Alle Artikel: {string.Join(", ", Artikel.Alle().Select(a => $"{a.ArtikelNummer} ({a.LagerBestand})"))}");
            var anLager = Artikel.GetAlleArtikelIDs(DataFilterHelper.Filter_MinMax("stock", 1, 1000));
            Console.WriteLine($"Artikel am Lager (Bestand 1..1000): {anLager.Count}");
            // Loads each in-stock product in turn until one has a manufacturer. First throws if
            // none has one.
            var shirt = Artikel.Laden(anLager.First(id => Artikel.Laden(id).HerstellerId != null));
            Console.WriteLine($"Hersteller von {shirt.ArtikelNummer}: {shirt.Hersteller}");

            // A random tax id that the shop does not know, so the create is refused; the Id then
            // prints as "leer" when it is still Guid.Empty.
            var abgelehnt = Artikel.Neu("SW-9002", "Unbekannte Steuer", Guid.NewGuid(), Basics.EuroId, 10m, brutto: false);
            Console.WriteLine($"Anlage mit unbekannter Steuer: Id danach {(abgelehnt.Id == Guid.Empty ? "leer" : abgelehnt.Id.ToHexString())}, {Preistext(abgelehnt.Preise[0])}");
            return geladen;
        }

        /// <summary>
        /// Advanced prices: all of a product, those of one rule, one loaded, a new one and a change.
        /// </summary>
        static void Preise(Artikel artikel, Guid shirt)
        {
            // Rules are looked up by exact name among the master data loaded by Basics.Init. First
            // throws if the name is missing.
            var regel = Basics.Rules.First(r => r.Name == "Alle Kunden");
            var preis = new Artikelpreis
            {
                ArtikelId = artikel.Id,
                RegelId = regel.Id,
                PreisAb = 5,
                Preise = new[] { new ErweiterterArtikelpreis { WährungId = Basics.EuroId } },
            };
            preis.Preise[0].SetNetto_Brutto(45m);
            // The first Speichern creates the price. The second Speichern on the same object,
            // after PreisBis and the amount change, is the update.
            Console.WriteLine($"Staffelpreis ab 5 angelegt: {preis.Speichern()}, Regel {preis.Regel?.Name}");
            preis.PreisBis = 20;
            preis.Preise[0].SetNetto_Brutto(44m);
            Console.WriteLine($"Staffelpreis bis 20 geändert: {preis.Speichern()}");

            var alle = Produktpreise.GetAllProductPricesById(artikel.Id);
            // A price without an upper bound prints "-" for PreisBis.
            Console.WriteLine($"Preise von {artikel.ArtikelNummer}: {string.Join("; ", alle.Select(p => $"ab {p.PreisAb} bis {p.PreisBis?.ToString() ?? "-"}: {Preistext(p.Preise[0])} ({p.Regel?.Name})"))}");
            var vorkasse = Basics.Rules.First(r => r.Name == "Vorkasse erlaubt");
            var nachRegel = Produktpreise.GetAllProductPricesByRuleIds(shirt, new[] { vorkasse.Id });
            Console.WriteLine($"Preise von {Artikel.Laden(shirt).ArtikelNummer} zur Regel {vorkasse.Name}: {string.Join("; ", nachRegel.Select(p => Preistext(p.Preise[0])))}");
            // ?. prints an empty value instead of throwing when the price cannot be loaded.
            Console.WriteLine($"Einzeln geladen: ab {Produktpreise.GetProductPrice(preis.Id)?.PreisAb}");
        }

        /// <summary>
        /// Media: a new medium, loaded, changed, linked to the product and found through the
        /// product; the search of all media; the default folder; the medium deleted.
        /// </summary>
        static void Medien_(Artikel artikel, Guid shirt)
        {
            // Uses the first media folder the shop returns; First throws if there is none.
            var ordner = MedienOrdners.Alle().First();
            var medium = Medium.Neu("Leinenhemd-Detail.PNG", ordner.Id);
            Console.WriteLine($"Medium angelegt: {medium.Filename}, {medium.MimeType}, Id {medium.Id.ToHexString()}");
            var geladen = Medium.Laden(medium.Id);
            geladen.Dateigröße = 2048;
            // The folder name is null-guarded. The size is read back from a fresh load, so it
            // shows the stored value.
            Console.WriteLine($"Geladen: {geladen.Filename} im Ordner {MediumOrdner.Laden(geladen.MediaFolderId)?.Name}; Größe 2048 gespeichert: {geladen.Speichern()} -> {Medium.Laden(medium.Id).Dateigröße}");

            // A product without a version id is linked with Guid.Empty as its version.
            var link = Artikelmedium.Neu(artikel.Id, artikel.VersionId ?? Guid.Empty, medium.Id);
            link.Position = 3;
            Console.WriteLine($"Mit {artikel.ArtikelNummer} verknüpft: {link.Id.ToHexString()}, Position 3 gespeichert: {link.Speichern()}");
            Console.WriteLine($"Medien-IDs des Artikels: {string.Join(", ", Artikelmedium.GetMediaIDsFromProduct(artikel.Id).Select(id => id.ToHexString()))}");
            // Width and height come from the medium's metadata and print empty when it has none.
            Console.WriteLine($"Medien des Shirts: {string.Join(", ", Artikelmedium.GetMedienFromProduct(shirt).Select(m => $"{m.Filename} ({m.MetaData?["width"]}x{m.MetaData?["height"]})"))}");
            Console.WriteLine($"Verknüpfungen gesamt: {Artikelmedium.GetMediaIDs(mitArtikelId: true).Count}; alle Medien: {string.Join(", ", Medien.GetMedien().Select(m => m.Filename))}");
            // ?. prints an empty value when no default folder has this id.
            var standard = StandardMediumOrdner.Laden(new Guid("9ca3dbc6f0da486a85ade36a8c6847a8"));
            Console.WriteLine($"Standard-Medienordner für: {standard?.Entity}");
            // The medium is deleted after the link to it was created and listed.
            Console.WriteLine($"Medium gelöscht: {medium.Löschen()}; danach geladen: {Medium.Laden(medium.Id)?.Filename ?? "nicht mehr da"}");
        }

        /// <summary>
        /// Error replies: a 400 and a 401 unpacked, the error object of a failed request, the
        /// sync and async helpers on an unknown id.
        /// </summary>
        static void Fehlerantworten()
        {
            // One pooled client serves the 400 request and both helpers below, and is handed back
            // at the end.
            var client = HttpHelper.GetHttpClientJson();
            var request = HttpHelper.CreateHttpRequestMessage(HttpRequest.POST, "product", "{\"name\":\"ohne Nummer\"}", out _);
            // The explicit cast throws InvalidCastException if Fehler_auspacken returns any other
            // error type for this reply.
            var fehler400 = (ErrorDetails_400)HttpHelper.Fehler_auspacken(client.SendAsync(request).Result, out string text400);
            Console.WriteLine($"400: {fehler400.Code} {fehler400.Titel}: {fehler400.Detail} ({fehler400.Source?["pointer"]})");

            // A client built without authorisation, so the request is answered with 401.
            var ohneAnmeldung = HttpHelper.CreateHttpClient(HttpHelper.BaseAddress, false);
            var fehler401 = (ErrorDetails_401)HttpHelper.Fehler_auspacken(ohneAnmeldung.GetAsync(Triade.Master.HostApiUri + "product").Result, out _);
            Console.WriteLine($"401: {fehler401.Code} {fehler401.Titel}: {fehler401.Detail}");

            string unbekannt = $"product/{Guid.NewGuid().ToHexString()}";
            // Deleting a random id fails. The ?[ ] chain prints nothing if the error object or its
            // first error has no detail.
            bool ok = HttpHelper.GetHttpResponseMessage(HttpHelper.CreateHttpRequestMessage(HttpRequest.DELETE, unbekannt, null, out _), out var fehlerObjekt);
            Console.WriteLine($"Löschen einer unbekannten Id: {ok}, {fehlerObjekt?["errors"]?[0]?["detail"]}");

            var (sync, syncObjekt) = SyncHelper.GetHelper(Triade.Master, client, Triade.Master.HostApiUri + unbekannt);
            // Same unknown id through the synchronous and the asynchronous helper, so their
            // replies can be compared.
            var (async, asyncObjekt) = AsyncHelper.GetHelperAsync(Triade.Master, client, Triade.Master.HostApiUri + unbekannt).Result;
            Console.WriteLine($"SyncHelper: {(int)sync.StatusCode} {syncObjekt ?? "null"}; AsyncHelper: {(int)async.StatusCode} {asyncObjekt ?? "null"}, Text: {AsyncHelper.DecodeHttpResponseMessage(async)}");
            HttpHelper.ReturnHttpClientJson(client);
        }
    }
}
