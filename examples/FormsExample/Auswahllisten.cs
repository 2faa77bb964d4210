/*
 * Builds the demo page for three EditableComboBoxes, one each over mahnstufe, buchungstext and
 * postdokumenttyp, after seeding any of these tables that is empty. Buttons below the combos do
 * several jobs. One gives every combo the same database key and one reads all their keys back. One
 * switches the current user's language and refills the ZJson combo. One validates the form. A
 * checkbox toggles the static key cache shared by all EditableComboBoxes. Another attaches or
 * detaches a NeuerEintrag handler that inserts typed text into buchungstext.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DatabaseLibrary;
using WindowsControlLibrary.Benutzerverwaltung;
using WindowsControlLibrary.SpecialControls;

namespace FormsExample
{
    /// <summary>
    /// Die Seite "Auswahllisten": EditableComboBoxen über mahnstufe (nächste freie ID, Mahnstufen-Regel), buchungstext
    /// (AUTO_INCREMENT, leer nicht erlaubt, auf Wunsch über das Ereignis NeuerEintrag angelegt) und postdokumenttyp
    /// (ZJson-Texte je Sprache). "Bearbeiten/NEU" im Kontextmenü oder F2 öffnet ComboContentEdit. Leere Tabellen
    /// bekommen hier ihre Beispielzeilen.
    /// </summary>
    public static class Auswahllisten
    {
        /// <summary>
        /// Seeds only an empty table; if any row exists, nothing is inserted. Otherwise the texts
        /// get IDs from 1 upward in argument order, e.g. mahnstufe gets 1 for "0", 2 for "1" and 3
        /// for "2".
        /// </summary>
        private static void Beispielzeilen(DbConnection db, string tabelle, string idSpalte, string textSpalte, params string[] texte)
        {
            if (Convert.ToInt32(db.getScalar("SELECT COUNT(*) FROM " + tabelle)) > 0)
                return;
            for (int i = 0; i < texte.Length; i++)
                db.InsertValues(tabelle, new[] { new Parameter(idSpalte, i + 1), new Parameter(textSpalte, texte[i]) });
        }

        public static Control Seite()
        {
            DbConnection db = DbConnection.Current;
            Beispielzeilen(db, "mahnstufe", "MahnstufeID", "aMahnstufe", "0", "1", "2");
            Beispielzeilen(db, "buchungstext", "BuchungstextID", "aBuchungstext", "Miete", "Porto", "Bewirtung", "Beiträge", "Büromaterial");
            // The postdokumenttyp texts are stored as JSON with one entry per language key,
            // matching the de and en values of IsoCode.
            Beispielzeilen(db, "postdokumenttyp", "PostdokumenttypID", "aBezeichnung", "{\"de\":\"Rechnung\",\"en\":\"Invoice\"}",
                "{\"de\":\"Lieferschein\",\"en\":\"Delivery note\"}", "{\"de\":\"Mahnung\",\"en\":\"Reminder\"}");

            // feste Plätze: das ErrorProvider-Symbol, das die ComboBox neben sich setzt, bringt Monos TableLayoutPanel zum Absturz
            var panel = new Panel { Dock = DockStyle.Fill };
            var status = new Label { Name = "comboStatus", AutoSize = true, Text = "-", Location = new Point(8, 160) };
            // Row counter captured by the local Combo function, so each call places its label and
            // combo one row lower.
            int zeile = 0;
            EditableComboBox Combo(string beschreibung, string tabelle, string idSpalte, string textSpalte, Action<EditableComboBox> einstellen)
            {
                // Row tops are 8, 38 and 68 for the three combos, which keeps them above the
                // buttons at 100 and the status label at 160.
                int top = 8 + 30 * zeile++;
                var combo = new EditableComboBox { Name = tabelle, Width = 220, Location = new Point(110, top) };
                // The per-combo setting (SortInteger, AllowEmpty or ZJsonSupport) is applied
                // before SetzeInhalt is called with the table and columns.
                einstellen(combo);
                combo.SetzeInhalt(beschreibung, db, tabelle, idSpalte, textSpalte);
                panel.Controls.Add(new Label { Text = beschreibung, AutoSize = true, Location = new Point(8, top + 3) });
                panel.Controls.Add(combo);
                return combo;
            }
            var mahnstufe = Combo("Mahnstufe", "mahnstufe", "MahnstufeID", "aMahnstufe", c => c.SortInteger = true);
            var buchungstext = Combo("Buchungstext", "buchungstext", "BuchungstextID", "aBuchungstext", c => c.AllowEmpty = false);
            var dokumenttyp = Combo("Dokumenttyp", "postdokumenttyp", "PostdokumenttypID", "aBezeichnung", c => c.ZJsonSupport = true);
            var combos = new[] { mahnstufe, buchungstext, dokumenttyp };

            var knöpfe = new FlowLayoutPanel { Location = new Point(8, 100), Size = new Size(720, 60) };
            var id = new NumericUpDown { Name = "comboID", Value = 2, Width = 60 };
            knöpfe.Controls.Add(id);
            // The spinner's decimal value is cast to int, and the same key is set on all three
            // combos, e.g. 2 selects the row with ID 2 in each table.
            Program.Knopf(knöpfe, "idSetzen", "ID setzen", () => Array.ForEach(combos, c => c.SetzeSelectedValueDBKey((int)id.Value)));
            Program.Knopf(knöpfe, "schluesselLesen", "Schlüssel lesen", () => status.Text = "Schlüssel: " + string.Join(", ", combos.Select(c => $"{c.Name}={c.LadeSelectedValueDBKey()}")));
            Program.Knopf(knöpfe, "sprache", "Sprache de/en", () =>
            {
                // User exposes IsoCode only through its constructor, so a new User with the other
                // language replaces Current. This needs Current to be set already.
                User.Current = new User(db, User.Current.IsoCode == IsoCode.de ? IsoCode.en : IsoCode.de);
                // Only the postdokumenttyp combo is refilled, because it is the one built with
                // ZJsonSupport and so shows per-language text.
                dokumenttyp.FülleComboBox();
                status.Text = "Sprache: " + User.Current.IsoCode;
            });
            // Unter Mono kommt Validating beim Verlassen, solange die ComboBox noch den Fokus hat (sie prüft dann nicht): hier geprüft.
            Program.Knopf(knöpfe, "pruefen", "Prüfen", () => status.Text = "Prüfen: " + (panel.FindForm().ValidateChildren() ? "gültig" : "ungültig"));
            var cache = new CheckBox { Name = "cache", Text = "Schlüssel-Cache", Checked = true, AutoSize = true };
            // The property is static, so this checkbox switches the cache for every
            // EditableComboBox, including ComboContentEdit's reset after each change.
            cache.CheckedChanged += (s, e) => EditableComboBox.CacheDataFromDB_GetSelectedValueDBKey = cache.Checked;
            knöpfe.Controls.Add(cache);
            var ereignis = new CheckBox { Name = "neuerEintrag", Text = "Buchungstexte über NeuerEintrag anlegen", AutoSize = true };
            // Kept in one variable so that the -= below removes the same delegate instance that +=
            // added.
            NeuerEintragEventHandler anlegen = (s, e) =>
            {
                // BuchungstextID is passed as null, and the ID returned by InsertValues_ID is
                // shown in the status text.
                int neu = db.InsertValues_ID("buchungstext", new ParameterArray { new Parameter("BuchungstextID", null), new Parameter("aBuchungstext", e.NeuerText) });
                status.Text = $"NeuerEintrag: '{e.NeuerText}' als Buchungstext {neu} angelegt";
            };
            ereignis.CheckedChanged += (s, e) =>
            {
                // Each tick adds the handler and each untick removes it, so the subscription
                // follows the checkbox state.
                if (ereignis.Checked)
                    buchungstext.NeuerEintrag += anlegen;
                else
                    buchungstext.NeuerEintrag -= anlegen;
            };
            knöpfe.Controls.Add(ereignis);
            panel.Controls.Add(knöpfe);
            panel.Controls.Add(status);
            return panel;
        }
    }
}
