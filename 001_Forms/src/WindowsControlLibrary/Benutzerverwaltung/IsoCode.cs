namespace WindowsControlLibrary.Benutzerverwaltung {
    /// <summary>
    /// Sprache des Benutzers; ToString() gibt den Sprachschlüssel der mehrsprachigen JSON-Texte (ZJson).
    /// </summary>
    public enum IsoCode {
        de,
        en
    }
}
