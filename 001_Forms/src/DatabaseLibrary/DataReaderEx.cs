using System.Collections.Generic;

namespace DatabaseLibrary {
    /// <summary>
    /// Ergebnis von DbConnection.getResultReaderEx. Die Zeilen sind schon gelesen: Rows gilt vor dem ersten Read(),
    /// und die Verbindung ist für weitere Abfragen frei, während der Aufrufer liest.
    /// </summary>
    public class DataReaderEx : DataRecord, IDataReaderEx {
        private readonly List<object[]> zeilen = new List<object[]>();
        private int position = -1;

        internal DataReaderEx(string[] spalten) : base(spalten) {
        }

        internal void Hinzufügen(object[] zeile) {
            zeilen.Add(zeile);
        }

        public int Rows => zeilen.Count;

        public bool Read() {
            if(position + 1 >= zeilen.Count) {
                return false;
            }
            zeile = zeilen[++position];
            return true;
        }

        public void Dispose() {
            zeilen.Clear();
            zeile = null;
        }
    }
}
