/*
 * A base form for dialogs: the constructor builds a bottom panel with translated OK and Cancel
 * buttons, whose DialogResult closes a modal dialog. It also sets them as AcceptButton and
 * CancelButton, so Enter and Escape trigger them. FormLocation and FormSize expose the position
 * and size.
 */
using System.Drawing;
using System.Windows.Forms;
using WindowsControlLibrary.BaseControls;
using WindowsControlLibrary.Globalization;

namespace WindowsControlLibrary.Base
{
    /// <summary>
    /// Dialog mit einer Leiste unten, die OK (DialogResult.OK) und Abbrechen (DialogResult.Cancel) trägt.
    /// </summary>
    public class FenvitoDialog : Form
    {
        protected Panel buttonPanel;
        protected FenvitoButton buOK;
        protected FenvitoButton buAbbrechen;

        public FenvitoDialog()
        {
            // Docked to the bottom with a fixed height of 46, so the panel stays at the lower edge
            // when the dialog is resized.
            buttonPanel = new Panel { Dock = DockStyle.Bottom, Height = 46 };
            buOK = new FenvitoButton { Text = Sprachtools.Translate("OK"), DialogResult = DialogResult.OK, Anchor = AnchorStyles.Top | AnchorStyles.Right };
            buAbbrechen = new FenvitoButton { Text = Sprachtools.Translate("Abbrechen"), DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Top | AnchorStyles.Right };
            buttonPanel.Controls.Add(buOK);
            buttonPanel.Controls.Add(buAbbrechen);
            Controls.Add(buttonPanel);
            AcceptButton = buOK;
            CancelButton = buAbbrechen;
        }

        /// <summary>
        /// Position des Dialogs auf dem Bildschirm.
        /// </summary>
        public Point FormLocation
        {
            get { return Location; }
            // StartPosition must be Manual first; otherwise Windows Forms replaces the location
            // when the form is shown.
            set { StartPosition = FormStartPosition.Manual; Location = value; }
        }

        /// <summary>
        /// Größe des Dialogs.
        /// </summary>
        public Size FormSize
        {
            get { return Size; }
            set { Size = value; }
        }
    }
}
