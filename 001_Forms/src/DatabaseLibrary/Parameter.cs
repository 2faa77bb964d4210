namespace DatabaseLibrary {
    /// <summary>
    /// Ein Wert für einen '?'-Platzhalter (der Reihe nach gebunden) oder, bei Insert/Update, für die Spalte Name.
    /// </summary>
    public class Parameter {
        public Parameter(string name, object wert) {
            Name = name;
            Wert = wert;
        }

        public string Name { get; }
        public object Wert { get; }
    }
}
