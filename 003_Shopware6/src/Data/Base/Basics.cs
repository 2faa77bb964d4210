/*
 * Loads the most used shop reference lists into static properties, which the rest of the program
 * reads after Init has run. Init first fetches the languages. It picks German by the tag de-DE and
 * English by any tag starting with en-, and stores their hex ids on HttpHelper. It then loads the
 * other lists one after another and finally picks the euro currency by name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shopware_6.Base;
using Shopware_6.Data.Plural;
using Shopware_6.Data.Singular;
using Shopware_6.Json;
using System;
using System.Linq;
using System.Net.Http;

namespace Shopware_6.Data.Base
{
    /// <summary>
    /// hier alle Bundles zusammenpacken, die am häufigsten verwendet werden
    /// </summary>
    public class Basics
    {
        public static Kategorie[] Categories { get; private set; }

        public static Land[] Countries { get; private set; }

        public static Bundesland[] CountryStates { get; private set; }

        public static Währung[] Currencies { get; private set; }

        public static Sprache Deutsch { get; private set; }

        public static Sprache Englisch { get; private set; }

        public static Guid EuroId { get; private set; }

        public static Sprache[] Languages { get; private set; }

        public static Nummernkreis[] NumberRanges { get; private set; }

        public static Produkteinheit[] Units { get; private set; }

        public static Regel[] Rules { get; private set; }

        public static Verkaufskanal[] SaleChannels { get; private set; }

        public static Anrede[] Salutations { get; private set; }

        public static System_Config[] SystemConfig { get; private set; }

        public static Steuer[] Taxes { get; private set; }

        public static void Init()
        {
            Languages = Sprachen.AlleEx();
            // If no de-DE language exists, Deutsch stays null and neither the German id nor the
            // active language id is set here.
            Deutsch = Languages.FirstOrDefault(x => x.Locale?.IetfLanguageTag == "de-DE");
            if (Deutsch != null)
            {
                HttpHelper.SwLanguageId_GER = GuidHelper.ToHexString(Deutsch.Id);
                HttpHelper.SwLanguageIdx = HttpHelper.SwLanguageId_GER;
            }

            // English is looked up only while it is unset, so a second Init keeps the first match.
            if (Englisch == null) Englisch = Languages.FirstOrDefault(x => x.Locale?.IetfLanguageTag.StartsWith("en-") ?? false);
            if (Englisch != null)
            {
                HttpHelper.SwLanguageId_ENG = GuidHelper.ToHexString(Englisch.Id);
                // German wins as the active language; English fills it only when no id was set
                // before.
                HttpHelper.SwLanguageIdx ??= HttpHelper.SwLanguageId_ENG;
            }

            Rules = Regeln.Alle();
            Taxes = Steuern.Alle();
            Countries = Länder.Alle();
            Salutations = Anreden.Alle();
            NumberRanges = Nummernkreise.Alle();
            SaleChannels = Verkaufskanäle.Alle();
            SystemConfig = System_Configs.Alle();
            CountryStates = Bundesländer.Alle();
            Units = Produkteinheiten.Alle();
            Categories = Kategorien.Alle();
            Currencies = Währungen.Alle();

            // The first currency named euro, in any letter case, becomes EuroId; if none matches,
            // EuroId keeps its earlier value, which is Guid.Empty at first.
            foreach (var currency in Currencies.Where(currency => currency.Name.ToLower() == "euro"))
            {
                EuroId = currency.Id;
                Console.WriteLine("Standard-Währung: " + currency.Name);
                break;
            }
        }
    }
}
