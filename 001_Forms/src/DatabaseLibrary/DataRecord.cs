/*
 * Keeps one result row beside its column names and reads values by position or by case-insensitive
 * name; a subclass supplies the row array.
 */
using System;

namespace DatabaseLibrary {
    /// <summary>
    /// Eine Ergebniszeile, Spalten nach Position oder Name (ohne Groß-/Kleinschreibung). NULL gibt null bzw. 0.
    /// </summary>
    public class DataRecord {
        protected readonly string[] spalten;
        protected object[] zeile;

        protected DataRecord(string[] spalten) {
            this.spalten = spalten;
        }

        public string GetString(int index) {
            object wert = zeile[index];
            return wert == null ? null : Convert.ToString(wert);
        }

        /// <summary>
        /// A null value gives 0, since Convert.ToInt32 maps null to zero.
        /// </summary>
        public int GetInt32(int index) {
            return Convert.ToInt32(zeile[index]);
        }

        public string GetString(string spalte) {
            return GetString(Index(spalte));
        }

        public int GetInt32(string spalte) {
            return GetInt32(Index(spalte));
        }

        /// <summary>
        /// The first match wins; an unknown name gives -1, which then fails the row lookup.
        /// </summary>
        private int Index(string spalte) {
            return Array.FindIndex(spalten, s => string.Equals(s, spalte, StringComparison.OrdinalIgnoreCase));
        }
    }
}
