using System;
using DatabaseLibrary;

namespace WindowsControlLibrary.BaseControls.ListViewControl
{
    /// <summary>
    /// Art einer Spalte: wie ihr Wert angezeigt, verglichen und aus einer Datenbankzeile gelesen wird.
    /// </summary>
    public abstract class ColumnType
    {
        public static ColumnType<int> Int { get; } = new ColumnType<int>(w => w.ToString(), FenvitoColumnTypes.Zahl) { SqlSelector = (dr, i) => dr.GetInt32(i) };

        public static ColumnType<string> String { get; } = new ColumnType<string>(w => w, FenvitoColumnTypes.Standard) { SqlSelector = (dr, i) => dr.GetString(i) };

        protected ColumnType(FenvitoColumnTypes FenvitoColumnType)
        {
            this.FenvitoColumnType = FenvitoColumnType;
        }

        public FenvitoColumnTypes FenvitoColumnType { get; }
    }

    public class ColumnType<T> : ColumnType
    {
        /// <param name="displayPath">Anzeigetext des Werts.</param>
        /// <param name="comparePath">Sortierschlüssel des Werts; ohne ihn wird nach dem Wert selbst sortiert.</param>
        public ColumnType(Func<T, string> displayPath, FenvitoColumnTypes type, Func<T, object> comparePath = null) : base(type)
        {
            DisplayPath = displayPath;
            ComparePath = comparePath;
        }

        public Func<T, string> DisplayPath { get; }

        public Func<T, object> ComparePath { get; }

        /// <summary>
        /// Liest den Wert aus der Spalte (Index) der aktuellen Readerzeile.
        /// </summary>
        public Func<DataReaderEx, int, T> SqlSelector { get; set; }
    }
}
