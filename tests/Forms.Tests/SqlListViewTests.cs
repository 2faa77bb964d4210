/*
 * Checks FenvitoSqlListView, which shows the rows of a SQL query in a virtual list and loads them
 * page by page. The constructor inserts 400 kunden rows generated from MariaDB's seq_1_to_400
 * sequence table, and Dispose deletes them after each test. KundenListe binds columns by SELECT
 * position, uses the mail as the Tag, and appends every count the list reports to a
 * caller-supplied list. The tests inspect the generated ORDER BY through the private orderBy field
 * and check which virtual items are loaded. Together they cover counting, sorting, pinning one
 * record to the top and page boundaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DatabaseLibrary;
using WindowsControlLibrary.BaseControls.ListViewControl;
using Xunit;

namespace Forms.Tests
{
    /// <summary>
    /// FenvitoSqlListView gegen MariaDB: 400 Kunden "slv001@test.de" … "slv400@test.de", nach jedem Test entfernt.
    /// </summary>
    public class SqlListViewTests : IDisposable
    {
        private readonly DbConnection db = Ui.Datenbank();
        /// <summary>
        /// The LIKE filter limits every query to the generated rows; some tests narrow it to slv1%
        /// by replacing that text.
        /// </summary>
        private const string Abfrage = "SELECT ID, aEmail FROM kunden WHERE aEmail LIKE 'slv%'";

        /// <summary>
        /// Immutable row built from each data reader row by the mapper passed to InitDatensätze.
        /// </summary>
        public class Kunde
        {
            public Kunde(int id, string mail) { ID = id; Mail = mail; }
            public int ID { get; }
            public string Mail { get; }
        }

        public SqlListViewTests()
        {
            // LPAD pads the sequence number to three digits, so the mails run slv001 to slv400 and
            // text order matches numeric order.
            db.getScalar("INSERT INTO kunden (aEmail) SELECT CONCAT('slv', LPAD(seq, 3, '0'), '@test.de') FROM seq_1_to_400");
        }

        public void Dispose()
        {
            db.DeleteRow("kunden", "aEmail LIKE 'slv%'");
        }

        /// <summary>
        /// Columns bind to zero-based SELECT positions (0 = ID, 1 = aEmail). The form is shown
        /// before the query is loaded. With asyncCount the full count is reported later, otherwise
        /// right away.
        /// </summary>
        private static FenvitoSqlListView KundenListe(List<int?> zählungen, out Form form, bool asyncCount = true)
        {
            var liste = new FenvitoSqlListView { Dock = DockStyle.Fill };
            liste.InitColumn<Kunde, int>(liste.Columns.Add("ID", 50), ColumnType.Int, 0);
            liste.InitColumn<Kunde, string>(liste.Columns.Add("E-Mail", 200), ColumnType.String, 1);
            liste.InitTag((IVirtualItem<Kunde> k) => k.Datensatz.Mail);
            form = Ui.Zeigen(liste);
            liste.InitDatensätze(Abfrage, dr => new Kunde(dr.GetInt32(0), dr.GetString(1)), zählungen.Add, asyncCount);
            return liste;
        }

        private static string Mail(FenvitoSqlListView liste, int zeile) => liste.Items[zeile].SubItems[1].Text;

        [Fact]
        public void SqlListView_ErstGekappteDannVolleZahl_SortiertPerOrderBy_HoltEinenDatensatzNachOben_FindetPerTag()
        {
            var zählungen = new List<int?>();
            Form form = null;
            var liste = Ui.Run(() =>
            {
                var l = KundenListe(zählungen, out form);
                // With asynchronous counting the list starts at a capped size of 150.
                Assert.Equal(150, l.VirtualListSize);
                return l;
            });
            // Polls at most 100 times, pumping messages in between, until the count of 400 has
            // been reported.
            for (int i = 0; i < 100 && !Ui.Run(() => zählungen.Contains(400)); i++)
                Ui.Pump();

            Ui.Run(() =>
            {
                // The callback receives only the full count of 400, not the capped 150.
                Assert.Equal(new int?[] { 400 }, zählungen);
                Assert.Equal(400, liste.VirtualListSize);

                // Two clicks sort the mail column descending. The clause uses the 1-based SQL
                // position 2 for column index 1.
                Ui.Call(liste, "OnColumnClick", new ColumnClickEventArgs(1));
                Ui.Call(liste, "OnColumnClick", new ColumnClickEventArgs(1));
                Assert.Equal("ORDER BY 2 DESC", Ui.Feld<string>(liste, "orderBy"));
                Assert.Equal("slv400@test.de", Mail(liste, 0));
                Assert.Equal("slv001@test.de", Mail(liste, 399));

                // Searching with false returns null for slv200, while true finds it at index 200
                // of the descending order, with slv400 at index 0.
                Assert.Null(liste.FindByTag("slv200@test.de", false));
                var gefunden = liste.FindByTag("slv200@test.de", true);
                Assert.Equal(200, liste.VirtualItems.IndexOf(gefunden));

                // Weniger als CACHE_SIZE Zeilen: gleich gezählt; der Datensatz oben zählt mit.
                liste.InitDatensätze(Abfrage.Replace("slv%", "slv1%"), dr => new Kunde(dr.GetInt32(0), dr.GetString(1)), zählungen.Add);
                liste.ReloadDatensätze<Kunde>("aEmail = 'slv350@test.de'");
                // The slv1% filter leaves slv100 to slv199, which are counted at once as 100.
                // Pinning slv350 raises the count to 101 and puts it first, followed by the kept
                // descending order starting at slv199.
                Assert.Equal(new int?[] { 400, 100, 101 }, zählungen);
                Assert.Equal(new[] { "slv350@test.de", "slv199@test.de" }, new[] { Mail(liste, 0), Mail(liste, 1) });
                form.Close();
            });
        }

        [Fact]
        public void SqlListView_SeiteEndetVorDerNächstenGeladenenZeile_SortierungNachSelectPosition()
        {
            Ui.Run(() =>
            {
                var liste = KundenListe(new List<int?>(), out var form, asyncCount: false);
                // Synchronous counting sets the full 400 immediately.
                Assert.Equal(400, liste.VirtualListSize);
                // Ohne Sortierspalte kommt nur der Datensatz oben zuerst; ohne ihn gibt es kein ORDER BY mehr.
                liste.ReloadDatensätze<Kunde>("aEmail = 'slv350@test.de'");
                // Without a sort column the clause only pins the record: the comparison is 1 for
                // slv350 and 0 for all others, so DESC puts it first.
                Assert.Equal("ORDER BY aEmail = 'slv350@test.de' DESC", Ui.Feld<string>(liste, "orderBy"));
                Assert.Equal("slv350@test.de", Mail(liste, 0));
                liste.ReloadDatensätze<Kunde>();
                Assert.Null(Ui.Feld<string>(liste, "orderBy"));
                // The second argument picks the direction: 1 gives ASC here and 0 gives DESC
                // below.
                liste.SortBy(1, 1);
                Assert.Equal("ORDER BY 2 ASC", Ui.Feld<string>(liste, "orderBy"));

                // Zeile 300: bis zum Ende sind es 100 Zeilen, also Seite 250…399 (LIMIT 250, 150).
                Assert.Equal("slv301@test.de", Mail(liste, 300));
                // Only rows 250 to 399 are loaded; row 249 is not.
                Assert.True(liste.VirtualItems[250].LviLoaded);
                Assert.False(liste.VirtualItems[249].LviLoaded);
                // Zeile 200: ab 250 ist geladen, also Seite 100…249.
                Assert.Equal("slv201@test.de", Mail(liste, 200));
                Assert.True(liste.VirtualItems[100].LviLoaded);
                Assert.False(liste.VirtualItems[99].LviLoaded);

                liste.SortBy(0, 0);
                Assert.Equal("ORDER BY 1 DESC", Ui.Feld<string>(liste, "orderBy"));
                Assert.Equal("slv400@test.de", Mail(liste, 0));
                form.Close();
            });
        }

        [Fact]
        public void SqlListView_DatensatzObenNurImErstenWhere_NachDemZählenEingefügteZeileBleibtDraußen()
        {
            Ui.Run(() =>
            {
                var liste = KundenListe(new List<int?>(), out var form, asyncCount: false);
                // Die Unterabfrage hat ihr eigenes WHERE: slv001…slv199 und der Datensatz oben, nicht bis slv350.
                liste.InitDatensätze(Abfrage + " AND ID <= (SELECT MAX(ID) FROM kunden WHERE aEmail LIKE 'slv1%')", dr => new Kunde(dr.GetInt32(0), dr.GetString(1)), null, false);
                liste.ReloadDatensätze<Kunde>("aEmail = 'slv350@test.de'");
                liste.SortBy(1, 1);
                Assert.Equal(200, liste.VirtualListSize);
                // The pinned record comes first, then the ascending order: slv001 at 1 and slv199
                // at 199.
                Assert.Equal(new[] { "slv350@test.de", "slv001@test.de", "slv199@test.de" }, new[] { Mail(liste, 0), Mail(liste, 1), Mail(liste, 199) });

                // 100 Zeilen gezählt, dann kommt eine hinzu: die Seite liest 101 Zeilen, die Liste zeigt ihre 100.
                liste.InitDatensätze(Abfrage.Replace("slv%", "slv1%"), dr => new Kunde(dr.GetInt32(0), dr.GetString(1)), null, false);
                // The insert comes after the 100 rows were counted. slv1zz sorts after slv199, so
                // the page read returns 101 rows, yet the list keeps its counted 100 and row 99 is
                // still slv199.
                db.getScalar("INSERT INTO kunden (aEmail) VALUES ('slv1zz@test.de')");
                Assert.Equal("slv199@test.de", Mail(liste, 99));
                form.Close();
            });
        }
    }
}
