/*
 * Tests EditableComboBox and its ComboContentEdit dialog against real tables: filling the list
 * with a filter, key lookups with and without cache, texts stored as language JSON, creating
 * unknown entries after a question, duplicate and Mahnstufe checks, validation errors, the context
 * menu and letter search. The constructor swaps VerweisManager.Anzeigen for a lambda that records
 * every message text in meldungen and returns antwort, and it seeds the three tables with ids
 * counted from 1. Combo builds each box on its own form and collects the forms in formen; Dispose
 * closes them, restores the previous Anzeigen and empties the tables.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DatabaseLibrary;
using Daten;
using WindowsControlLibrary.Benutzerverwaltung;
using WindowsControlLibrary.SpecialControls;
using Xunit;

namespace Forms.Tests
{
    /// <summary>
    /// EditableComboBox against the MariaDB that .ci/run starts: each test fills mahnstufe, buchungstext and
    /// postdokumenttyp with its rows and empties them afterwards. Questions are answered with Antwort.
    /// </summary>
    public class EditableComboBoxTests : IDisposable
    {
        private readonly DbConnection db = new DbConnection();
        /// <summary>
        /// The Anzeigen delegate found at construction, put back in Dispose.
        /// </summary>
        private readonly Func<string, string, MessageBoxButtons, DialogResult> vorher;
        private readonly List<string> meldungen = new List<string>();
        /// <summary>
        /// Returned for every question. It is Yes unless a test changes it, so unknown entries are
        /// created by default.
        /// </summary>
        private DialogResult antwort = DialogResult.Yes;
        private readonly List<Form> formen = new List<Form>();

        public EditableComboBoxTests()
        {
            Ui.Run(() => { });
            vorher = VerweisManager.Anzeigen;
            VerweisManager.Anzeigen = (text, titel, knöpfe) => { meldungen.Add(text); return antwort; };
            User.Current = new User(db, IsoCode.de);
            EditableComboBox.CacheDataFromDB_GetSelectedValueDBKey = false;
            EditableComboBox.CacheDataFromDB_GetSelectedValueDBKey = true;
            // Seeded ids follow the order given: Miete 1, Porto 2, Bewirtung 3, Beiträge 4; in
            // mahnstufe the texts 0, 1 and 2 get ids 1, 2 and 3.
            Zeilen("mahnstufe", "MahnstufeID", "aMahnstufe", "0", "1", "2");
            Zeilen("buchungstext", "BuchungstextID", "aBuchungstext", "Miete", "Porto", "Bewirtung", "Beiträge");
            // Peajes gets id 5 with bSKR98eingestellt true, so the filter on bSKR98eingestellt=1
            // keeps only this row and the filter on =0 leaves it out.
            db.InsertValues("buchungstext", new[] { new Parameter("BuchungstextID", 5), new Parameter("aBuchungstext", "Peajes"), new Parameter("bSKR98eingestellt", true) });
            // Rechnung (id 1) and Lieferschein (id 2) are stored as JSON with de and en texts;
            // Mahnung (id 3) is plain text.
            Zeilen("postdokumenttyp", "PostdokumenttypID", "aBezeichnung", "{\"de\":\"Rechnung\",\"en\":\"Invoice\"}", "{\"de\":\"Lieferschein\",\"en\":\"Delivery note\"}", "Mahnung");
        }

        public void Dispose()
        {
            Ui.Run(() => formen.ForEach(f => f.Close()));
            VerweisManager.Anzeigen = vorher;
            foreach (string tabelle in new[] { "mahnstufe", "buchungstext", "postdokumenttyp" })
                db.DeleteRow(tabelle, "1=1");
        }

        private void Zeilen(string tabelle, string idSpalte, string textSpalte, params string[] texte)
        {
            // Emptying the table first removes any rows already present and keeps each id at its
            // position plus one.
            db.DeleteRow(tabelle, "1=1");
            for (int i = 0; i < texte.Length; i++)
                db.InsertValues(tabelle, new[] { new Parameter(idSpalte, i + 1), new Parameter(textSpalte, texte[i]) });
        }

        private EditableComboBox Combo(string tabelle, string idSpalte, string textSpalte, Action<EditableComboBox> einstellen = null, string where = null)
        {
            var combo = new EditableComboBox { Width = 200 };
            // Runs before the box is shown and filled, so settings such as SortInteger,
            // ZJsonSupport or AllowEmpty already apply to the first SetzeInhalt.
            einstellen?.Invoke(combo);
            var form = Ui.Zeigen(combo);
            formen.Add(form);
            // the combo checks its text once the focus has left it
            var anderes = new Button { Top = 40 };
            form.Controls.Add(anderes);
            anderes.Focus();
            // where is a complete clause that includes the WHERE keyword, or null for all rows.
            combo.SetzeInhalt("Feld", db, tabelle, idSpalte, textSpalte, where);
            return combo;
        }

        private EditableComboBox Buchungstext(Action<EditableComboBox> einstellen = null, string where = null) => Combo("buchungstext", "BuchungstextID", "aBuchungstext", einstellen, where);

        /// <summary>
        /// Only Mahnstufe boxes are built with SortInteger on; the other helpers leave it
        /// unchanged.
        /// </summary>
        private EditableComboBox Mahnstufe() => Combo("mahnstufe", "MahnstufeID", "aMahnstufe", c => c.SortInteger = true);

        /// <summary>
        /// Reads the items of a ComboBox or a ListBox through GetItemText, so one helper serves
        /// both the combo and the dialog's lbEinträge.
        /// </summary>
        private static string[] Texte(ListControl liste) => (liste is ComboBox c ? (System.Collections.IList)c.Items : ((ListBox)liste).Items).Cast<object>().Select(liste.GetItemText).ToArray();

        /// <summary>
        /// Sets the text first and returns the CancelEventArgs, so the caller can check whether
        /// validation kept the focus (Cancel true).
        /// </summary>
        private static CancelEventArgs Validieren(EditableComboBox combo, string text)
        {
            combo.Text = text;
            var e = new CancelEventArgs();
            Ui.Call(combo, "OnValidating", e);
            return e;
        }

        /// <summary>
        /// GetError returns an empty string when the box has no error, which the last validation
        /// step relies on.
        /// </summary>
        private string Fehler(EditableComboBox combo) => Ui.Feld<ErrorProvider>(combo, "errorProvider1").GetError(combo);

        [Fact]
        public void SetzeInhalt_FülltDieListeAusDerTabelle_MitIhremFilter()
        {
            Ui.Run(() =>
            {
                // The list comes sorted by text, not by id.
                Assert.Equal(new[] { "Beiträge", "Bewirtung", "Miete", "Peajes", "Porto" }, Texte(Buchungstext()));
                Assert.Equal(new[] { "Peajes" }, Texte(Buchungstext(where: "WHERE bSKR98eingestellt=1")));
            });
        }

        [Fact]
        public void SchlüsselSetzenUndLesen_FragtOhneCacheDieDatenbank_MitCacheDenCache()
        {
            Ui.Run(() =>
            {
                var combo = Buchungstext();
                // Without the cache each lookup asks the database by the shown text, so once row 3
                // is deleted the same text yields -1.
                EditableComboBox.CacheDataFromDB_GetSelectedValueDBKey = false;
                combo.SetzeSelectedValueDBKey(3);
                Assert.Equal("Bewirtung", combo.Text);
                Assert.Equal(3, combo.LadeSelectedValueDBKey());
                db.DeleteRow("buchungstext", "BuchungstextID=3");
                Assert.Equal(-1, combo.LadeSelectedValueDBKey());

                // With the cache the key for Porto stays 2 even after its row is gone.
                EditableComboBox.CacheDataFromDB_GetSelectedValueDBKey = true;
                combo.SetzeSelectedValueDBKey(2);
                Assert.Equal("Porto", combo.Text);
                db.DeleteRow("buchungstext", "BuchungstextID=2");
                Assert.Equal(2, combo.LadeSelectedValueDBKey());
                // No row has id 0, so the text becomes empty.
                combo.SetzeSelectedValueDBKey(0);
                Assert.Equal("", combo.Text);
            });
        }

        [Fact]
        public void ZJson_ZeigtUndFindetDenTextInDerSpracheDesBenutzers()
        {
            Ui.Run(() =>
            {
                // With English as the user language, JSON entries show their en text and the plain
                // Mahnung shows as stored; the list is sorted by these shown texts.
                User.Current = new User(db, IsoCode.en);
                var combo = Combo("postdokumenttyp", "PostdokumenttypID", "aBezeichnung", c => c.ZJsonSupport = true);
                Assert.Equal(new[] { "Delivery note", "Invoice", "Mahnung" }, Texte(combo));
                combo.SetzeSelectedValueDBKey(1);
                Assert.Equal("Invoice", combo.Text);
                // The selected item keeps the full stored JSON, not just the shown text.
                Assert.Equal("{\"de\":\"Rechnung\",\"en\":\"Invoice\"}", combo.SelectedZJsonItem.JSON);
                combo.Text = "Mahnung";
                Assert.Equal(3, combo.LadeSelectedValueDBKey());

                var dialog = new ComboContentEdit(combo);
                dialog.Show();
                // Index 1 of the sorted list is the Invoice entry, id 1; saving replaces only its
                // en value and keeps de.
                dialog.lbEinträge.SelectedIndex = 1;
                dialog.tbText.Text = "Bill";
                dialog.buSpeichern.PerformClick();
                Assert.Equal("{\"de\":\"Rechnung\",\"en\":\"Bill\"}", db.gettext("SELECT aBezeichnung FROM postdokumenttyp WHERE PostdokumenttypID=1"));
                dialog.Close();

                User.Current = new User(db, IsoCode.de);
                // After the switch to German the box must be refilled before Lieferschein can be
                // found as id 2.
                combo.FülleComboBox();
                combo.Text = "Lieferschein";
                Assert.Equal(2, combo.LadeSelectedValueDBKey());
            });
        }

        [Fact]
        public void UnbekannterEintrag_WirdNachRückfrageAngelegt_MitNächsterFreierIdOderAutoIncrement()
        {
            Ui.Run(() =>
            {
                var mahnstufe = Mahnstufe();
                // With the answer Yes, validation creates the entry and does not cancel; the
                // single message is the question about the unknown entry.
                Assert.False(Validieren(mahnstufe, "3").Cancel);
                Assert.Contains("unbekannten Eintrag '3'", meldungen.Single());
                // Mahnstufe ids 1 to 3 are taken, so the new row gets id 4.
                Assert.Equal("3", db.gettext("SELECT aMahnstufe FROM mahnstufe WHERE MahnstufeID=4"));
                Assert.Equal(new[] { "0", "1", "2", "3" }, Texte(mahnstufe));

                var buchungstext = Buchungstext();
                Validieren(buchungstext, "Zinsen");
                object id = db.getScalar("SELECT BuchungstextID FROM buchungstext WHERE aBuchungstext=?", new Parameter("Text", "Zinsen"));
                // Only an id above the highest seeded id 5 is required, and the box must report
                // that id as its key afterwards.
                Assert.True(Convert.ToInt32(id) > 5);
                Assert.Equal(Convert.ToInt32(id), buchungstext.LadeSelectedValueDBKey());
            });
        }

        [Fact]
        public void NeuerEintrag_ÜbernimmtDasAnlegen()
        {
            Ui.Run(() =>
            {
                var combo = Buchungstext();
                string neu = null;
                // With a NeuerEintrag handler attached, the box passes the text in NeuerText and
                // writes no row itself.
                combo.NeuerEintrag += (s, e) => neu = e.NeuerText;
                Validieren(combo, "Skonto");
                Assert.Equal("Skonto", neu);
                Assert.Null(db.getScalar("SELECT BuchungstextID FROM buchungstext WHERE aBuchungstext=?", new Parameter("Text", "Skonto")));
            });
        }

        [Fact]
        public void DoppelteEinträge_WerdenAbgewiesen_BuchungstexteJeKontenrahmen()
        {
            Ui.Run(() =>
            {
                // 2 already is a Mahnstufe, so adding it fails with an "existiert schon" message.
                Assert.False(Mahnstufe().FügehinzuText("2"));
                Assert.Contains("existiert schon", meldungen.Last());
                // Duplicates are checked within the filtered rows. Miete exists where
                // bSKR98eingestellt is 0 and is refused, while Peajes exists only with the flag
                // set, so here it can be added and the count of "existiert schon" messages stays
                // at 2.
                var buchungstext = Buchungstext(where: "WHERE bSKR98eingestellt=0");
                Assert.False(buchungstext.FügehinzuText("Miete"));
                Assert.True(buchungstext.FügehinzuText("Peajes"));
                Assert.Contains("Peajes", Texte(buchungstext));
                Assert.Equal(2, meldungen.Count(m => m.Contains("existiert schon")));
            });
        }

        [Fact]
        public void Mahnstufe_HöchstensEineÜberDerHöchsten_NurGanzeZahlenAbNull()
        {
            var stufen = new List<int> { 0, 1, 2 };
            // A value passes if it is a whole number from 0 up to one above the highest existing
            // stage: with 0, 1 and 2 that allows 3 but not 4, -1, x or empty text.
            Assert.True(EditableComboBox.MahnstufePrüfen("3", stufen));
            Assert.False(EditableComboBox.MahnstufePrüfen("4", stufen));
            Assert.False(EditableComboBox.MahnstufePrüfen("-1", stufen));
            Assert.False(EditableComboBox.MahnstufePrüfen("x", stufen));
            Assert.False(EditableComboBox.MahnstufePrüfen("", stufen));
            // With no stages 1 passes and 2 does not, as if the highest stage were 0.
            Assert.True(EditableComboBox.MahnstufePrüfen("1", new List<int>()));
            Assert.False(EditableComboBox.MahnstufePrüfen("2", new List<int>()));
            Ui.Run(() =>
            {
                // 5 is more than one above 2, so FügehinzuText refuses it with exactly one message
                // and writes no row.
                Assert.False(Mahnstufe().FügehinzuText("5"));
                Assert.Equal("Die Mahnstufe '5' ist unzulässig.", meldungen.Single());
                Assert.Null(db.getScalar("SELECT MahnstufeID FROM mahnstufe WHERE aMahnstufe='5'"));
            });
        }

        [Fact]
        public void Prüfung_LeerNichtErlaubt_UnbekannterWertGemeldet_NeinBleibtImFeld()
        {
            Ui.Run(() =>
            {
                var combo = Buchungstext(c => { c.AllowEmpty = false; c.HinzufügenErlauben = false; });
                // AllowEmpty is false, so empty text cancels validation and sets this error text.
                Assert.True(Validieren(combo, "").Cancel);
                Assert.Equal("Sie müssen einen Wert eingeben", Fehler(combo));

                // With adding forbidden, an unknown value does not cancel; it is marked with an
                // error and reported once.
                Assert.False(Validieren(combo, "Unbekannt").Cancel);
                Assert.Equal("Unbekannter Wert", Fehler(combo));
                Assert.Equal("Das Feld 'Feld' enhält den unbekannten Eintrag 'Unbekannt'.", meldungen.Single());

                combo.HinzufügenErlauben = true;
                // Answering No to the question to add keeps the focus in the box (Cancel true) and
                // creates no row.
                antwort = DialogResult.No;
                Assert.True(Validieren(combo, "Unbekannt").Cancel);
                Assert.Null(db.getScalar("SELECT BuchungstextID FROM buchungstext WHERE aBuchungstext='Unbekannt'"));
                // A known value clears the error again.
                Assert.False(Validieren(combo, "Miete").Cancel);
                Assert.Equal("", Fehler(combo));
            });
        }

        [Fact]
        public void ComboContentEdit_LegtAn_BenenntUm_Löscht_UndDieComboBoxFolgt()
        {
            Ui.Run(() =>
            {
                var combo = Buchungstext();
                // Selects Miete, id 1, before the dialog opens.
                combo.SetzeSelectedValueDBKey(1);
                var dialog = new ComboContentEdit(combo);
                dialog.Show();
                // The dialog list is sorted and, unlike the combo, does not contain Peajes.
                Assert.Equal(new[] { "Beiträge", "Bewirtung", "Miete", "Porto" }, Texte(dialog.lbEinträge));

                dialog.buNeu.PerformClick();
                dialog.tbText.Text = "Zinsen";
                dialog.buSpeichern.PerformClick();
                // Saving a new entry ends the dialog's new-entry state and adds the text to the
                // combo.
                Assert.False(dialog.IsNew);
                Assert.Contains("Zinsen", Texte(combo));

                dialog.lbEinträge.SelectedIndex = Array.IndexOf(Texte(dialog.lbEinträge), "Miete");
                dialog.tbText.Text = "Pacht";
                dialog.buSpeichern.PerformClick();
                // Renaming keeps the id: row 1 now holds Pacht, and the combo shows it once key 1
                // is set again.
                Assert.Equal("Pacht", db.gettext("SELECT aBuchungstext FROM buchungstext WHERE BuchungstextID=1"));
                combo.SetzeSelectedValueDBKey(1);
                Assert.Equal("Pacht", combo.Text);

                dialog.lbEinträge.SelectedIndex = Array.IndexOf(Texte(dialog.lbEinträge), "Bewirtung");
                dialog.buLöschen.PerformClick();
                // Deleting removes the entry from both the dialog list and the combo.
                Assert.Equal(new[] { "Beiträge", "Pacht", "Porto", "Zinsen" }, Texte(dialog.lbEinträge));
                Assert.DoesNotContain("Bewirtung", Texte(combo));
                dialog.Close();
            });
        }

        [Fact]
        public void Kontextmenü_AusschneidenKopierenEinfügenLöschen()
        {
            Ui.Run(() =>
            {
                var combo = Buchungstext();
                // Finds the single menu item with the given text and clicks it.
                Action<string> klick = text => combo.contextMenu1.MenuItems.Cast<MenuItem>().Single(m => m.Text == text).PerformClick();
                combo.SetzeSelectedValueDBKey(1);
                // Cut empties the box and leaves Miete in the clipboard for the following paste.
                klick("Ausschneiden");
                Assert.Equal("", combo.Text);
                klick("Einfügen");
                Assert.Equal("Miete", combo.Text);
                klick("Löschen");
                Assert.Equal("", combo.Text);
                combo.SetzeSelectedValueDBKey(2);
                klick("Kopieren");
                // Copy places the shown text Porto in the clipboard.
                Assert.Equal("Porto", Clipboard.GetText());
            });
        }

        [Fact]
        public void Buchstabensuche_BeiAufgeklappterListe_ErsterTrefferDannImKreis()
        {
            Ui.Run(() =>
            {
                var combo = Buchungstext();
                // The letter search is tested on the opened list, so the list is dropped down
                // first and closed at the end.
                combo.DroppedDown = true;
                Func<char, string> taste = c => { Ui.Call(combo, "OnKeyPress", new KeyPressEventArgs(c)); return combo.Text; };
                // The first b goes to the first matching entry in sorted order, the next b to the
                // following one, and a third b wraps round to Beiträge.
                Assert.Equal("Beiträge", taste('b'));
                Assert.Equal("Bewirtung", taste('b'));
                Assert.Equal("Beiträge", taste('b'));
                // p selects Peajes, the first entry starting with p, and the o that follows must
                // move to Porto.
                Assert.Equal("Peajes", taste('p'));
                Assert.Equal("Porto", taste('o'));
                combo.DroppedDown = false;
            });
        }
    }
}
