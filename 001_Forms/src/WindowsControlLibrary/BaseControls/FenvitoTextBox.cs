using System.Windows.Forms;

namespace WindowsControlLibrary.BaseControls
{
    public class FenvitoTextBox : TextBox
    {
        /// <summary>
        /// Benutzt das programmeigene Kontextmenü.
        /// </summary>
        public bool ContextMenuReadOnly { get; set; }

        /// <summary>
        /// Gibt an, ob das Steuerelement Befehlstasten selbst verarbeitet.
        /// </summary>
        public bool EnableProcessCmdKey { get; set; }

        /// <summary>
        /// Setzt die FormChangedDirty-Methode des Eltern-Formulars, falls ein Benutzer Texteingabe macht.
        /// </summary>
        public bool FireDirtyOn { get; set; }

        /// <summary>
        /// Tab und Enter geben den Fokus an das nächste Steuerelement weiter.
        /// </summary>
        public bool TabForwardHandling { get; set; }

        /// <summary>
        /// Geschützt: der Text kann nicht bearbeitet werden.
        /// </summary>
        public bool Protected
        {
            get { return ReadOnly; }
            set { ReadOnly = value; }
        }
    }
}
