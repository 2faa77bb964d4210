// Example for 003_Shopware6, orders and customers (see Program.cs): the new orders, each loaded with
// everything on it, its line items and its delivery; then the customers with their addresses.
using Shopware_6.Base;
using Shopware_6.Data.Plural;
using Shopware_6.Data.Singular;
using System;
using System.Linq;

namespace Shopware6Example
{
    public static partial class Program
    {
        static void BestellungenUndKunden()
        {
            // Only the new orders are listed; each one is processed in full before the next.
            Guid[] neue = Bestellungen.AlleNeuenBestellungIDs_abrufen(null, null);
            Console.WriteLine($"Neue Bestellungen: {neue.Length}");
            foreach (Guid id in neue)
            {
                // Doubled braces stand for literal braces, so this yields
                // "filter":[{"type":"equals","field":"orderId","value":"<hex id>"}]. The same
                // fragment serves the address and the delivery lookups.
                string nachBestellung = $"\"filter\":[{{\"type\":\"equals\",\"field\":\"orderId\",\"value\":\"{id.ToHexString()}\"}}]";
                // Laden gives null for an order without deliveries (no delivery address): then GetOrder
                var bestellung = Bestellungen.Laden(id);
                // Payment conditions are refreshed only on the Laden path; an order from GetOrder
                // goes without.
                if (bestellung != null)
                    bestellung.ZahlungsbedingungenAktualisieren();
                else
                    bestellung = Bestellung.GetOrder(id);

                // When the order came without line items, they are loaded separately by order id.
                var positionen = bestellung.Bestellpositionen.Length > 0 ? bestellung.Bestellpositionen : AdminApi_Loader.LoadArray<Bestellposition>(id);
                Console.WriteLine($"Bestellung {bestellung.Bestellnummer} vom {bestellung.Bestellt:yyyy-MM-dd}: {bestellung.Kunde?.Vollname}, {bestellung.GesamtPreis} {bestellung.Währung.IsoCode}");
                Console.WriteLine($"  Positionen: {string.Join("; ", positionen.Select(p => $"{p.Menge} x {p.Bezeichnung} ({p.Artikel?.ArtikelNummer}) {p.Preis?.GesamtpreisNetto}"))}");
                // GetOrder brings no associations: the billing address is found among the order's addresses
                var rechnung = bestellung.StandardRechnungsAdresse.Id != Guid.Empty ? bestellung.StandardRechnungsAdresse
                    : UniversalAdresse.GetBestellungsAdressen(nachBestellung).FirstOrDefault(a => a.Id == bestellung.RechnungsAdresseId);
                // FirstOrDefault can give null when no address matches, and the line then ends
                // after the colon.
                Console.WriteLine($"  Rechnungsadresse: {rechnung}");
                // No default shipping method is taken as an order without delivery, and the
                // delivery lookup is skipped.
                if (bestellung.StandardVersandart == null)
                {
                    Console.WriteLine("  Keine Lieferung");
                }
                else
                {
                    string gleich = bestellung.Rechnungsadresse_gleich_Lieferadresse ? " (= Rechnungsadresse)" : "";
                    Console.WriteLine($"  Lieferadresse: {bestellung.StandardLieferadresse}{gleich}; Versandart {bestellung.StandardVersandart}");
                    // The delivery is found with the same orderId filter as the addresses.
                    var lieferung = Lieferdaten.GetLieferadresse(nachBestellung);
                    Console.WriteLine($"  Lieferung: Adresse {lieferung.LieferadresseId.ToHexString()}, {lieferung.Versandart.Name}, {lieferung.VersandFrühestens:yyyy-MM-dd} bis {lieferung.VersandSpätestens:yyyy-MM-dd}");
                }
                Console.WriteLine($"  Zahlungsregeln: {string.Join(", ", bestellung.Payments.Select(r => r.Name))}");
            }

            // Each list entry serves only for its Id; the customer is loaded again through
            // Kunde.Laden, and only the addresses of that loaded customer are read.
            foreach (var eintrag in Kunden.Alle())
            {
                var kunde = Kunde.Laden(eintrag.Id, true);
                var rechnung = kunde.RechnungsAdresse;
                var versand = kunde.VersandAdresse;
                // A missing state prints "-", while the country name is read without a null guard.
                Console.WriteLine($"Kunde {kunde.Kundennummer}: {kunde.Vollname}{(kunde.Gewerblich ? " (gewerblich)" : "")}; Rechnung {rechnung.Anrede?.Anzeige} {rechnung.Strasse}, {rechnung.PLZ} {rechnung.Stadt}, {rechnung.Bundesland?.Name ?? "-"}, {rechnung.Land.Name}; Versand {versand.Strasse}, {versand.PLZ} {versand.Stadt}");
            }
        }
    }
}
