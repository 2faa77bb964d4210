namespace WindowsControlLibrary.Globalization
{
    /// <summary>
    /// Übersetzung der Oberflächentexte. Der deutsche Text ist der Quelltext; Übersetzungen in andere Sprachen
    /// liegen hier nicht vor, also bleibt er stehen. Braucht keinen Benutzer und gibt für denselben Text immer
    /// dasselbe Ergebnis.
    /// </summary>
    public static class Sprachtools
    {
        public static string S_Achtung => Translate("Achtung");

        /// <summary>
        /// Übersetzt den Text und setzt die Argumente ein (string.Format), falls welche angegeben sind.
        /// </summary>
        public static string Translate(string Text, params object[] Args)
        {
            return Args == null || Args.Length == 0 ? Text : string.Format(Text, Args);
        }

        /// <summary>
        /// Übersetzt einen Text, der erst zur Laufzeit feststeht (z. B. eine Feldbeschreibung).
        /// </summary>
        public static string TranslateVar(string Text)
        {
            return Translate(Text);
        }
    }
}
