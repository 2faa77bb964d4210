/*
 * Integration tests of DbConnection against a live database: positional binding of ? placeholders,
 * null for missing or NULL results, the extended reader, inserts with automatic ids and a
 * duplicate-key exception, transactions, and per-thread connections. xUnit creates a new instance,
 * and with it a new DbConnection, for each test and calls Dispose after it.
 */
using System;
using System.Threading;
using DatabaseLibrary;
using DatabaseLibrary.Base;
using Xunit;

namespace Forms.Tests
{
    /// <summary>
    /// The DbConnection contract the controls rest on, against the MariaDB that .ci/run starts (settings
    /// BACKOFFICE_DB_*). Rows are frames in bildrahmen named "DbTest ...", removed after each test.
    /// </summary>
    public class DatabaseLibraryTests : IDisposable
    {
        private readonly DbConnection db = new DbConnection();

        /// <summary>
        /// Returns the id the database assigns; the name "DbTest " plus the argument is what the
        /// pattern in Dispose removes.
        /// </summary>
        private int NeuerRahmen(string name)
        {
            // as PictureEditor.Speichern and EditableComboBox pass them: a ParameterArray, the ID first as null
            return db.InsertValues_ID("bildrahmen", new ParameterArray
            {
                new Parameter("RahmenID", null),
                new Parameter("aRahmenName", "DbTest " + name),
                new Parameter("BreitePx", 100),
                new Parameter("HoehePx", 200)
            });
        }

        /// <summary>
        /// Returns null when no row has this id, which the transaction test relies on for the
        /// rolled-back row. The parameter name "Text" does not match any column, because binding
        /// goes by position.
        /// </summary>
        private object Name(int id)
        {
            return db.getScalar("SELECT aRahmenName FROM bildrahmen WHERE RahmenID = ?", new Parameter("Text", id));
        }

        public void Dispose()
        {
            db.DeleteRow("bildrahmen", "aRahmenName LIKE 'DbTest %'");
        }

        [Fact]
        public void Fragezeichen_WerdenDerReiheNachGebunden_GleichWelcheNamen()
        {
            // The values bind in the order of the ? marks, so "b" then "a" yields "b-a" even
            // though both parameters share one name.
            Assert.Equal("b-a", db.gettext("SELECT CONCAT(?, '-', ?)", new Parameter("Text", "b"), new Parameter("Text", "a")));
        }

        [Fact]
        public void KeineZeileOderNull_GibtNull()
        {
            Assert.Null(db.getScalar("SELECT RahmenID FROM bildrahmen WHERE RahmenID = -1"));
            Assert.Null(db.gettext("SELECT RahmenID FROM bildrahmen WHERE RahmenID = -1"));
            Assert.Null(db.getScalar("SELECT NULL"));
        }

        [Fact]
        public void Reader_KenntRowsVorDemLesen_UndLiestNachName()
        {
            int id = NeuerRahmen("A");
            NeuerRahmen("B");
            using (DataReaderEx reader = db.getResultReaderEx("SELECT RahmenID, aRahmenName FROM BildRahmen WHERE aRahmenName LIKE 'DbTest %' ORDER BY RahmenID"))
            {
                // Rows already reports 2 before the first Read.
                Assert.Equal(2, reader.Rows);
                Assert.True(reader.Read());
                // Lookup by name must accept "rahmenid" for the RahmenID column.
                Assert.Equal(id, reader.GetInt32("rahmenid"));
                Assert.Equal("DbTest A", reader.GetString(1));
                Assert.True(reader.Read());
                Assert.False(reader.Read());
            }
        }

        [Fact]
        public void InsertValues_ID_GibtDieAutoId_UndEinDoppelterSchlüsselWirft()
        {
            int id = NeuerRahmen("A");
            Assert.Equal("DbTest A", Name(id));
            // Expects the next free id to be one above the row just inserted, so that row must
            // hold the highest id in the table.
            Assert.Equal(id + 1, db.NextAvailableID("bildrahmen", "RahmenID"));
            Assert.Throws<FenvitoDuplicateEntryException>(() => db.InsertValues("bildrahmen", new[]
            {
                new Parameter("RahmenID", id), new Parameter("aRahmenName", "DbTest B"), new Parameter("BreitePx", 1), new Parameter("HoehePx", 1)
            }));
        }

        [Fact]
        public void Transaktion_CommitBehält_RollbackVerwirft_RollbackOhneTransaktionTutNichts()
        {
            // A rollback with no open transaction must not throw.
            db.Rollback();
            db.BeginTransaction();
            int verworfen = NeuerRahmen("A");
            db.Rollback();
            db.BeginTransaction();
            int behalten = NeuerRahmen("B");
            // The where parameter comes after the array of new values, and the row is renamed
            // inside the open transaction before Commit.
            db.UpdateValues("bildrahmen", "RahmenID = ?", new[] { new Parameter("aRahmenName", "DbTest C") }, new Parameter("RahmenID", behalten));
            db.Commit();
            Assert.Null(Name(verworfen));
            Assert.Equal("DbTest C", Name(behalten));
        }

        [Fact]
        public void ThreadVerbindung_GiltNurFürIhrenThread_UndSchließtZweimalOhneFehler()
        {
            // The connection id seen on the test thread, compared later with what the second
            // thread sees.
            object haupt = db.getScalar("SELECT CONNECTION_ID()");
            object imThread = null, nachClose = null;
            var thread = new Thread(() =>
            {
                db.OpenThreadConnection(null);
                imThread = db.getScalar("SELECT CONNECTION_ID()");
                db.CloseThreadConnection(null);
                // A second close must be harmless; afterwards the thread's queries use the shared
                // connection again, so nachClose equals haupt.
                db.CloseThreadConnection(null);
                nachClose = db.getScalar("SELECT CONNECTION_ID()");
            });
            thread.Start();
            thread.Join();
            Assert.NotEqual(haupt, imThread);
            Assert.Equal(haupt, nachClose);
        }
    }
}
