using DatabaseLibrary;

namespace WindowsControlLibrary.Benutzerverwaltung
{
    /// <summary>
    /// Rolle, die ein Formular verlangt.
    /// </summary>
    public enum Rolle
    {
        /// <summary>Keine besondere Rolle nötig.</summary>
        Null
    }

    /// <summary>
    /// Der angemeldete Benutzer. Ohne Anmeldung (z. B. im Designer) ist Current null; die Steuerelemente
    /// richten sich dann nicht ein.
    /// </summary>
    public class User
    {
        public static User Current { get; set; }

        public User(DbConnection Datenbankverbindung, IsoCode IsoCode)
        {
            this.Datenbankverbindung = Datenbankverbindung;
            this.IsoCode = IsoCode;
        }

        public DbConnection Datenbankverbindung { get; }

        /// <summary>
        /// Sprache des Benutzers.
        /// </summary>
        public IsoCode IsoCode { get; }
    }
}
