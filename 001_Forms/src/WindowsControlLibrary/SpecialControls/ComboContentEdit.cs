using System.Windows.Forms;

namespace WindowsControlLibrary.SpecialControls
{
    /// <summary>
    /// Dialog, in dem die Einträge der Tabelle einer EditableComboBox bearbeitet werden.
    /// </summary>
    public class ComboContentEdit : Form
    {
        private readonly EditableComboBox combo;

        public ComboContentEdit(EditableComboBox Combo)
        {
            combo = Combo;
            Text = Combo.Tabelle;
        }

        /// <summary>
        /// Buchungstexte nach dem kolumbianischen Kontenrahmen (bSKR98eingestellt).
        /// </summary>
        public bool SKRKolumbienEingestellt { get; set; }

        /// <summary>
        /// Der bearbeitete Eintrag ist noch nicht gespeichert.
        /// </summary>
        public bool IsNew { get; set; }
    }
}
