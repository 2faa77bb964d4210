namespace WindowsControlLibrary.BaseControls.ListViewControl
{
    /// <summary>
    ///     Wertpaar, welches in der Wertliste Verwendung finden kann obwohl es kein FenvitoSqlCombo gibt.
    /// </summary>
    public class Wertpaar
    {
        /// <summary>
        /// This pairs a number with its display text for value lists that are not backed by
        /// FenvitoSqlCombo.
        /// </summary>
        public Wertpaar(int Zahl, string Wert)
        {
            this.Zahl = Zahl;
            this.Wert = Wert;
        }

        public int Zahl { get; set; }

        public string Wert { get; set; }
    }
}
