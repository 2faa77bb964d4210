using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using DatabaseLibrary.Base;
using MySqlConnector;

namespace DatabaseLibrary {
    /// <summary>
    /// Verbindung zur MariaDB/MySQL-Datenbank. SQL-Texte nehmen '?'-Platzhalter, die der Reihe nach aus den
    /// Parameter-Objekten gebunden werden (die Namen zählen nur bei Insert/Update als Spaltennamen).
    /// Ein Thread, der OpenThreadConnection aufgerufen hat, arbeitet bis CloseThreadConnection auf seiner eigenen
    /// Verbindung, alle anderen auf der Hauptverbindung.
    /// </summary>
    public class DbConnection {
        private class Verbindung {
            internal MySqlConnection Connection;
            internal MySqlTransaction Transaktion;
        }

        private readonly string verbindungsText = Einstellungen();
        private readonly Verbindung hauptVerbindung;
        private readonly ConcurrentDictionary<int, Verbindung> threadVerbindungen = new ConcurrentDictionary<int, Verbindung>();

        /// <summary>
        /// Die Verbindung des Programms (wird beim Anmelden gesetzt).
        /// </summary>
        public static DbConnection Current { get; set; }

        public DbConnection() {
            hauptVerbindung = Öffnen();
        }

        /// <summary>
        /// Verbindungseinstellungen aus den Umgebungsvariablen BACKOFFICE_DB_HOST, _PORT, _NAME, _USER und _PASSWORD
        /// (Vorgaben: 127.0.0.1, 3306, backoffice, backoffice, backoffice).
        /// </summary>
        private static string Einstellungen() {
            Func<string, string, string> wert = (name, vorgabe) => Environment.GetEnvironmentVariable("BACKOFFICE_DB_" + name) ?? vorgabe;
            return new MySqlConnectionStringBuilder {
                Server = wert("HOST", "127.0.0.1"),
                Port = uint.Parse(wert("PORT", "3306")),
                Database = wert("NAME", "backoffice"),
                UserID = wert("USER", "backoffice"),
                Password = wert("PASSWORD", "backoffice")
            }.ConnectionString;
        }

        private Verbindung Öffnen() {
            var verbindung = new Verbindung { Connection = new MySqlConnection(verbindungsText) };
            verbindung.Connection.Open();
            return verbindung;
        }

        private Verbindung Aktuell => threadVerbindungen.TryGetValue(Thread.CurrentThread.ManagedThreadId, out Verbindung v) ? v : hauptVerbindung;

        /// <summary>
        /// Öffnet eine eigene Verbindung für den Thread (null: den aufrufenden), die er bis CloseThreadConnection benutzt.
        /// </summary>
        public void OpenThreadConnection(Thread thread) {
            threadVerbindungen.GetOrAdd((thread ?? Thread.CurrentThread).ManagedThreadId, id => Öffnen());
        }

        /// <summary>
        /// Schließt die eigene Verbindung des Threads (null: des aufrufenden), falls er eine hat.
        /// </summary>
        public void CloseThreadConnection(Thread thread) {
            if(threadVerbindungen.TryRemove((thread ?? Thread.CurrentThread).ManagedThreadId, out Verbindung v)) {
                v.Connection.Dispose();
            }
        }

        private MySqlCommand Befehl(string sql, Parameter[] p) {
            var verbindung = Aktuell;
            var befehl = new MySqlCommand(sql, verbindung.Connection, verbindung.Transaktion);
            foreach(Parameter parameter in p ?? new Parameter[0]) {
                befehl.Parameters.Add(new MySqlParameter { Value = parameter.Wert ?? DBNull.Value });
            }
            return befehl;
        }

        private static object OhneDBNull(object wert) => wert is DBNull ? null : wert;

        /// <summary>
        /// Führt die Abfrage aus; die Zeilen werden vollständig gelesen, so dass Rows schon vor dem ersten Read() gilt.
        /// </summary>
        public DataReaderEx getResultReaderEx(string sql, params Parameter[] p) {
            using(MySqlCommand befehl = Befehl(sql, p))
            using(MySqlDataReader reader = befehl.ExecuteReader()) {
                var ergebnis = new DataReaderEx(Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToArray());
                while(reader.Read()) {
                    var zeile = new object[reader.FieldCount];
                    reader.GetValues(zeile);
                    ergebnis.Hinzufügen(zeile.Select(OhneDBNull).ToArray());
                }
                return ergebnis;
            }
        }

        /// <summary>
        /// Erste Spalte der ersten Zeile; null, wenn es keine Zeile gibt oder der Wert NULL ist.
        /// </summary>
        public object getScalar(string sql, params Parameter[] p) {
            using(MySqlCommand befehl = Befehl(sql, p)) {
                return OhneDBNull(befehl.ExecuteScalar());
            }
        }

        /// <summary>
        /// Wie getScalar, als Text.
        /// </summary>
        public string gettext(string sql, params Parameter[] p) {
            object wert = getScalar(sql, p);
            return wert == null ? null : Convert.ToString(wert);
        }

        /// <summary>
        /// Alle Werte der ersten Spalte.
        /// </summary>
        public SingleColumn getSingleColumn(string sql, params Parameter[] p) {
            var spalte = new SingleColumn();
            using(MySqlCommand befehl = Befehl(sql, p))
            using(MySqlDataReader reader = befehl.ExecuteReader()) {
                while(reader.Read()) {
                    spalte.Add(OhneDBNull(reader.GetValue(0)));
                }
            }
            return spalte;
        }

        /// <summary>
        /// Nächste freie ID (größte ID + 1) für Tabellen ohne AUTO_INCREMENT.
        /// </summary>
        public int NextAvailableID(string tabelle, string idSpalte) {
            return Convert.ToInt32(getScalar($"SELECT IFNULL(MAX({idSpalte}), 0) + 1 FROM {tabelle}"));
        }

        /// <summary>
        /// INSERT mit den Parameternamen als Spalten, in ihrer Reihenfolge. Ein doppelter Schlüssel wirft
        /// FenvitoDuplicateEntryException.
        /// </summary>
        public void InsertValues(string tabelle, Parameter[] werte) {
            Einfügen(tabelle, werte);
        }

        /// <summary>
        /// Wie InsertValues; gibt die von AUTO_INCREMENT vergebene ID zurück (eine ID-Spalte mit null lässt die Datenbank zählen).
        /// </summary>
        public int InsertValues_ID(string tabelle, Parameter[] werte) {
            return (int)Einfügen(tabelle, werte);
        }

        private long Einfügen(string tabelle, Parameter[] werte) {
            string sql = $"INSERT INTO {tabelle} ({string.Join(", ", werte.Select(w => w.Name))}) VALUES ({string.Join(", ", werte.Select(w => "?"))})";
            using(MySqlCommand befehl = Befehl(sql, werte)) {
                Ausführen(befehl);
                return befehl.LastInsertedId;
            }
        }

        /// <summary>
        /// UPDATE tabelle SET name=wert,... WHERE where (where ohne das Schlüsselwort); die '?' in where werden
        /// nach den Werten aus whereWerte gebunden.
        /// </summary>
        public void UpdateValues(string tabelle, string where, Parameter[] werte, params Parameter[] whereWerte) {
            using(MySqlCommand befehl = Befehl($"UPDATE {tabelle} SET {string.Join(", ", werte.Select(w => w.Name + " = ?"))} WHERE {where}", werte.Concat(whereWerte).ToArray())) {
                Ausführen(befehl);
            }
        }

        /// <summary>
        /// DELETE FROM tabelle WHERE where (where ohne das Schlüsselwort, seine '?' aus whereWerte).
        /// </summary>
        public void DeleteRow(string tabelle, string where, params Parameter[] whereWerte) {
            using(MySqlCommand befehl = Befehl($"DELETE FROM {tabelle} WHERE {where}", whereWerte)) {
                Ausführen(befehl);
            }
        }

        private static void Ausführen(MySqlCommand befehl) {
            try {
                befehl.ExecuteNonQuery();
            } catch(MySqlException ex) when(ex.ErrorCode == MySqlErrorCode.DuplicateKeyEntry) {
                throw new FenvitoDuplicateEntryException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Beginnt eine Transaktion auf der Verbindung des aufrufenden Threads.
        /// </summary>
        public void BeginTransaction() {
            var verbindung = Aktuell;
            verbindung.Transaktion = verbindung.Connection.BeginTransaction();
        }

        /// <summary>
        /// Schreibt die offene Transaktion fest; ohne offene Transaktion geschieht nichts.
        /// </summary>
        public void Commit() {
            Beenden(true);
        }

        /// <summary>
        /// Verwirft die offene Transaktion; ohne offene Transaktion geschieht nichts.
        /// </summary>
        public void Rollback() {
            Beenden(false);
        }

        private void Beenden(bool festschreiben) {
            var verbindung = Aktuell;
            MySqlTransaction transaktion = verbindung.Transaktion;
            if(transaktion == null) {
                return;
            }
            verbindung.Transaktion = null;
            using(transaktion) {
                if(festschreiben) {
                    transaktion.Commit();
                } else {
                    transaktion.Rollback();
                }
            }
        }
    }
}
