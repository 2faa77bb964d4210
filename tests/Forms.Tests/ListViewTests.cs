/*
 * Tests FenvitoFastListView and ProfilAuswahlListView on shown forms. Most tests build their list
 * through ArtikelListe, which binds lambda-based columns and a tooltip callback and loads three
 * deliberately unsorted Artikel records. The tests then drive the list by calling protected
 * handlers such as OnColumnClick and ProcessCmdKey through Ui.Call, and they read private fields
 * with Ui.Feld. Assertions mostly go through Spalte, so they check the text the list renders
 * rather than the stored records. Each test runs inside Ui.Run and closes the form it opened.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Daten.Einrichtung;
using Forms.Einrichtung;
using WindowsControlLibrary.BaseControls.ListViewControl;
using WindowsControlLibrary.Benutzerverwaltung;
using Xunit;

namespace Forms.Tests
{
    public class ListViewTests
    {
        /// <summary>
        /// Runs once, before the first test of the class, so every test sees the same German
        /// User.Current.
        /// </summary>
        static ListViewTests()
        {
            User.Current = new User(null, IsoCode.de);
        }

        /// <summary>
        /// Plain record shown by the list; the column and tooltip lambdas read Nr and Name from it.
        /// </summary>
        public class Artikel
        {
            public int Nr;
            public string Name;
        }

        /// <summary>
        /// Loads Zange (2), Amboss (3) and Hammer (1) in that order, so an unsorted list shows Nr
        /// 2, 3, 1 and any sort visibly reorders it. neuErlaubt adds the extra "Neu" row at the
        /// top. The form is handed back through out so the caller can close it.
        /// </summary>
        private static FenvitoFastListView ArtikelListe(out Form form, bool neuErlaubt = false)
        {
            var liste = new FenvitoFastListView { Dock = DockStyle.Fill, NeuErlaubt = neuErlaubt };
            var chNr = liste.Columns.Add("Nr", 50);
            var chName = liste.Columns.Add("Name", 100);
            // Each ColumnHeader returned by Columns.Add is paired with a value type and a getter;
            // the header object is what ties the descriptor to its column.
            liste.InitColumn(chNr, ColumnType.Int, (Artikel a) => a.Nr);
            liste.InitColumn(chName, ColumnType.String, (Artikel a) => a.Name);
            // The callback receives the virtual item wrapper and reaches the record through
            // Datensatz; a later test reads it back from the private tooltipGetter field.
            liste.InitTooltip((IVirtualItem<Artikel> a) => "Artikel " + a.Datensatz.Name);
            liste.InitDatensätze(new[] { new Artikel { Nr = 2, Name = "Zange" }, new Artikel { Nr = 3, Name = "Amboss" }, new Artikel { Nr = 1, Name = "Hammer" } });
            form = Ui.Zeigen(liste);
            return liste;
        }

        /// <summary>
        /// Collects the rendered text of one sub-item index across all items; for example, index 0
        /// yields the Nr column as strings.
        /// </summary>
        private static string[] Spalte(FenvitoFastListView liste, int spalte) =>
            liste.Items.Select(i => i.SubItems[spalte].Text).ToArray();

        [Fact]
        public void FastListView_SpaltenPerLambda_SortiertPerKopfklickInBeideRichtungen()
        {
            Ui.Run(() =>
            {
                var liste = ArtikelListe(out var form);
                // Before any click the rows stay in insertion order.
                Assert.Equal(new[] { "2", "3", "1" }, Spalte(liste, 0));
                Assert.Equal("Zange", liste.Items[0].SubItems[1].Text);

                // The first click on a column sorts ascending and appends ▲ to its header; a
                // second click on the same column reverses the order and shows ▼.
                Ui.Call(liste, "OnColumnClick", new ColumnClickEventArgs(0));
                Assert.Equal(new[] { "1", "2", "3" }, Spalte(liste, 0));
                Assert.Equal("Nr ▲", liste.Columns[0].Text);
                Ui.Call(liste, "OnColumnClick", new ColumnClickEventArgs(0));
                Assert.Equal(new[] { "3", "2", "1" }, Spalte(liste, 0));
                Assert.Equal("Nr ▼", liste.Columns[0].Text);

                // Nach Text, und ein neuer Datensatzsatz behält die Sortierung.
                Ui.Call(liste, "OnColumnClick", new ColumnClickEventArgs(1));
                // Sorting by Name gives Amboss, Hammer, Zange and strips the arrow from the Nr
                // header, so only the active sort column carries a marker.
                Assert.Equal(new[] { "Amboss", "Hammer", "Zange" }, Spalte(liste, 1));
                Assert.Equal("Nr", liste.Columns[0].Text);
                // The Name ascending sort survives a record reload: Säge and Feile arrive in that
                // order but show as Feile, Säge.
                liste.InitDatensätze(new[] { new Artikel { Nr = 5, Name = "Säge" }, new Artikel { Nr = 4, Name = "Feile" } });
                Assert.Equal(new[] { "Feile", "Säge" }, Spalte(liste, 1));
                form.Close();
            });
        }

        [Fact]
        public void FastListView_NeuZeileVerschiebtDieZeilen_AuswahlEinfügenLöschen()
        {
            Ui.Run(() =>
            {
                var liste = ArtikelListe(out var form, neuErlaubt: true);
                // The Neu row takes virtual index 0 and pushes the records down, so the size is 3
                // records + 1 = 4.
                Assert.True(liste.HasNeuItem);
                Assert.Equal(4, liste.VirtualListSize);
                // Both the Neu row and an index past the end (4) give null instead of throwing.
                Assert.Null(liste.GetVirtualItem(0));
                Assert.Equal("Zange", ((Artikel)liste.GetVirtualItem(1).Datensatz).Name);
                Assert.Equal("Hammer", ((Artikel)liste.GetVirtualItem(3).Datensatz).Name);
                Assert.Null(liste.GetVirtualItem(4));

                // SelectItem refuses the Neu row (false) and accepts a record row (true).
                Assert.False(liste.SelectItem(0));
                Assert.True(liste.SelectItem(1));
                Assert.Equal(new[] { 1 }, liste.SelectedIndices.Cast<int>());
                Assert.Equal("Zange", ((Artikel)liste.SelectedDatensatz).Name);

                // Pfeil hoch von der ersten Zeile wählt die Neu-Zeile.
                var msg = new Message();
                // The Message is default-constructed; only the key argument drives the handler.
                // Afterwards the Neu row has no record, so SelectedDatensatz is null.
                Ui.Call(liste, "ProcessCmdKey", msg, Keys.Up);
                Assert.Equal(new[] { 0 }, liste.SelectedIndices.Cast<int>());
                Assert.Null(liste.SelectedDatensatz);
                Assert.Equal("Neu", liste.SelectedItems.Single().Text);

                // CountChanged reports records only, without the Neu row: 4 after the insert, 3
                // after the delete.
                int? anzahl = null;
                liste.CountChanged += (s, n) => anzahl = n;
                var neu = new Artikel { Nr = 9, Name = "Meißel" };
                // The inserted record goes after the existing three and is selected; with the Neu
                // row at 0 that is virtual index 4.
                liste.InsertNewItem(neu);
                Assert.Equal(4, anzahl);
                Assert.Same(neu, liste.SelectedDatensatz);
                Assert.Equal(new[] { 4 }, liste.SelectedIndices.Cast<int>());

                // DeleteItem takes a virtual index, so 2 removes Amboss (Zange 1, Amboss 2, Hammer
                // 3). The selection moves to the row now at that position, Hammer, and the
                // rendered texts show only the three remaining records.
                liste.DeleteItem(2);
                Assert.Equal(3, anzahl);
                Assert.Equal(new[] { "Zange", "Hammer", "Meißel" }, Spalte(liste, 1));
                Assert.Equal("Hammer", ((Artikel)liste.SelectedDatensatz).Name);

                // Switching NeuErlaubt off removes the Neu row, so index 0 is the first record
                // again.
                liste.NeuErlaubt = false;
                Assert.False(liste.HasNeuItem);
                Assert.Equal("Zange", ((Artikel)liste.GetVirtualItem(0).Datensatz).Name);
                form.Close();
            });
        }

        [Fact]
        public void FastListView_MehrfachauswahlGibtDieDatensätze_TooltipAusRückrufOderVollerSpaltentext()
        {
            Ui.Run(() =>
            {
                var liste = ArtikelListe(out var form);
                // Passing false adds index 2 to the existing selection instead of replacing it, so
                // SelectedDatensätze returns Zange and Hammer.
                liste.SelectItem(0);
                liste.SelectItem(2, false);
                Assert.Equal(new[] { "Zange", "Hammer" }, liste.SelectedDatensätze.Cast<Artikel>().Select(a => a.Name));

                // Calls the private delegate directly with the Amboss item at index 1; the result
                // is "Artikel " followed by the name.
                var tooltip = Ui.Feld<System.Func<IVirtualItem, string>>(liste, "tooltipGetter");
                Assert.Equal("Artikel Amboss", tooltip(liste.GetVirtualItem(1)));

                // MaxColumnLength truncates only the rendered cell: after Invalidate it shows
                // "Zan", while the column descriptor still formats the full "Zange".
                liste.MaxColumnLength = 3;
                liste.Invalidate();
                Assert.Equal("Zan", liste.Items[0].SubItems[1].Text);
                Assert.Equal("Zange", liste.ColumnDescriptors[1].GetFormattedText(liste.GetVirtualItem(0)));
                form.Close();
            });
        }

        [Fact]
        public void RequestToolTipEventArgs_SetztUndEntferntDenTooltipDerListe()
        {
            Ui.Run(() =>
            {
                var liste = ArtikelListe(out var form);
                // SetToolTip writes the text into the owning list's toolTip and also carries
                // AutoPopDelay over to it.
                var args = new RequestToolTipEventArgs(liste.Items[0]) { AutoPopDelay = 3000 };
                args.SetToolTip("Zange, 2 Stück");
                Assert.Equal("Zange, 2 Stück", liste.toolTip.GetToolTip(liste));
                Assert.Equal(3000, liste.toolTip.AutoPopDelay);

                // An empty string clears the list's tooltip.
                new RequestToolTipEventArgs(liste.Items[0]).SetToolTip("");
                Assert.Equal("", liste.toolTip.GetToolTip(liste));

                // Eine Zeile ohne Liste hat keinen Tooltip.
                new RequestToolTipEventArgs(new ListViewItem("lose")).SetToolTip("x");
                form.Close();
            });
        }

        /// <summary>
        /// Minimal IProfilAuswahlItem used to feed the profile list.
        /// </summary>
        public class Profil : IProfilAuswahlItem
        {
            public int ProfilID { get; set; }
            public string ProfilBezeichnung { get; set; }
            public string ProfilBeschreibung { get; set; }
        }

        [Fact]
        public void ProfilAuswahlListView_ZeigtHinzugefügteUndEntfernteProfile()
        {
            Ui.Run(() =>
            {
                var auswahl = new ProfilAuswahlListView();
                var form = Ui.Zeigen(auswahl);
                auswahl.AddProfilAuswahlItem(new Profil { ProfilID = 7, ProfilBezeichnung = "Standard", ProfilBeschreibung = "alle Felder" });
                auswahl.AddProfilAuswahlItem(new Profil { ProfilID = 3, ProfilBezeichnung = "Kurz", ProfilBeschreibung = "nur Namen" });
                // The profiles sit in a private FenvitoFastListView named listView1, one row per
                // profile in insertion order, with ID, Bezeichnung and Beschreibung as its three
                // sub-items.
                var liste = Ui.Feld<FenvitoFastListView>(auswahl, "listView1");
                Assert.Equal(new[] { "7|Standard|alle Felder", "3|Kurz|nur Namen" },
                    liste.Items.Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))));

                // Index 0 removes Standard. Index 5 is out of range, and the test completing shows
                // it leaves the single Kurz row without an exception.
                auswahl.RemoveProfilAuswahlItem(0);
                auswahl.RemoveProfilAuswahlItem(5);
                Assert.Equal(new[] { "Kurz" }, Spalte(liste, 1));
                form.Close();
            });
        }
    }
}
