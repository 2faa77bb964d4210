using System.Collections.Generic;
using System.Windows.Forms;

namespace WindowsControlLibrary.BaseControls
{
    /// <summary>
    /// Befehle, die ein Steuerelement ausführen kann.
    /// </summary>
    public enum ControlCommand
    {
        /// <summary>Neuer Eintrag.</summary>
        Neu
    }

    /// <summary>
    /// Tastenbelegte Aktionen.
    /// </summary>
    public enum FenvitoKeyActions
    {
        /// <summary>Öffnet den Editor eines Eintrags.</summary>
        EditorEntry
    }

    /// <summary>
    /// Die Tastenbelegung des Programms.
    /// </summary>
    public static class FenvitoTastenBelegung
    {
        private static readonly Dictionary<FenvitoKeyActions, Keys> belegung = new Dictionary<FenvitoKeyActions, Keys>
        {
            { FenvitoKeyActions.EditorEntry, Keys.F2 }
        };

        public static Keys GetKey(FenvitoKeyActions Aktion)
        {
            return belegung[Aktion];
        }
    }
}
