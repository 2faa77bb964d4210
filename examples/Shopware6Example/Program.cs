// Example for 003_Shopware6: logs in at a shop (the stand-in of stubs/Shopware6Server) and runs the
// jobs one after the other, printing what came back.
//     dotnet run --project examples/Shopware6Example -- http://127.0.0.1:8006/
// Each job is one method below; a later job gets its own method and a line in Main.
using Shopware_6.Base;
using Shopware_6.Data.Base;
using Shopware_6.Data.Plural;
using Shopware_6.Data.Singular;
using Shopware_6.OAuth2;
using System;
using System.Linq;

namespace Shopware6Example
{
    public static partial class Program
    {
        /// <summary>
        /// The order of the jobs matters: the master data must be loaded before the product and
        /// order jobs use Basics. A failed login ends with exit code 1 before any job runs.
        /// </summary>
        public static int Main(string[] args)
        {
            // Without an argument, the local default address on port 8006 is used.
            string url = args.Length > 0 ? args[0] : "http://127.0.0.1:8006/";
            // Makes sure of a trailing slash so relative API paths can be appended to the URL.
            if (!url.EndsWith("/"))
                url += "/";

            if (!Anmelden(url))
                return 1;

            Stammdaten();
            Artikel_Preise_Medien();
            BestellungenUndKunden();
            return 0;
        }

        /// <summary>
        /// Login: credentials registered, first token fetched; false when the shop refuses or is down.
        /// </summary>
        static bool Anmelden(string url)
        {
            // Constructed only for its effect of registering the login for this URL before the
            // first token is fetched.
            new ShopwareService(url);
            // A null header means the shop refused the login or could not be reached.
            var header = OAuth2Security.GetAuthHeaderValue(url);
            Console.WriteLine(header == null ? $"Anmeldung an {url} fehlgeschlagen." : $"Angemeldet an {Triade.Master.HostApiUri} ({header.Scheme}-Token)");
            return header != null;
        }

        static void Stammdaten()
        {
            // Must run before any Basics list is read here or in the later jobs.
            Basics.Init();

            Console.WriteLine($"Shop: {System_Config.Shopname}");
            Console.WriteLine($"Sprachen: {string.Join(", ", Basics.Languages.Select(s => $"{s.Name} ({s.Locale?.IetfLanguageTag})"))}; Arbeitssprache {HttpHelper.SwLanguageIdx}");
            Console.WriteLine($"Steuern: {string.Join(", ", Basics.Taxes.Select(t => t.ToString()))}; Standard: {System_Config.StandardSteuersatz}");
            // Prints 0 when no tax set is returned for this rate.
            Console.WriteLine($"Steuern zu 19 %: {Steuern.GetPerTaxesRate(19m)?.Length ?? 0}");
            Console.WriteLine($"Währungen: {string.Join(", ", Basics.Currencies.Select(w => $"{w.Name} {w.Währungszeichen}"))}; Euro-Id {Basics.EuroId.ToHexString()}");
            Console.WriteLine($"Länder: {string.Join(", ", Basics.Countries.Select(l => l.Name))}; Bundesländer: {string.Join(", ", Basics.CountryStates.Select(b => b.Name))}");
            Console.WriteLine($"Anreden: {string.Join(", ", Basics.Salutations.Select(a => a.Anzeige))}; Einheiten: {string.Join(", ", Basics.Units.Select(e => e.Bezeichnung))}");
            // Each category is shown as its parent path plus the last breadcrumb entry joined by "
            // > ". For example, parents "Home" and "Kleidung" with last entry "Hemden" give "Home
            // > Kleidung > Hemden".
            Console.WriteLine($"Kategorien: {string.Join(", ", Basics.Categories.Select(k => $"{string.Join(" > ", k.ParentCategories.Append(k.breadcrumb.Last().ToString()))}"))}");
            // Rules that include the Payment area are marked with " [Zahlung]".
            Console.WriteLine($"Regeln: {string.Join(", ", Basics.Rules.Select(r => $"{r.Name}{(r.Bereiche.HasFlag(Regel.ModulTyp.Payment) ? " [Zahlung]" : "")}"))}");
            Console.WriteLine($"Nummernkreise: {string.Join(", ", Basics.NumberRanges.Select(n => $"{n.Name} ({n.Typ?.Name}, {n.NummernKreiseVerkaufsKanäle.Length} Verkaufskanal)"))}");

            // The first active sales channel is loaded again by its Id so that its supported
            // languages, currencies, shipping methods and payment methods can be listed.
            var kanal = Verkaufskanal.Laden(Verkaufskanäle.ErsterAktiver.Id, 0);
            Console.WriteLine($"Erster aktiver Verkaufskanal: {kanal.Name}; Sprachen {string.Join(", ", kanal.UnterstützteSprachen.Select(s => s.Name))}; Währungen {string.Join(", ", kanal.UnterstützteWährungen.Select(w => w.IsoCode))}; Versandarten {string.Join(", ", kanal.UnterstützteVersandarten.Select(v => v.Name))}; Zahlungsarten {string.Join(", ", kanal.UnterstützteZahlungsarten.Select(z => z.Name))}");
        }
    }
}
