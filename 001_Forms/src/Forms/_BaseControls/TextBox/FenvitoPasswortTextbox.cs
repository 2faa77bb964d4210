using System;
using System.Windows.Forms;
using System.Drawing;
using WindowsControlLibrary.Base;

namespace Forms._BaseControls.TextBox
{
    /// <summary>
    /// Benutzer-Steuerelement zur Eingabe von Passwörtern mit Schaltfläche zum Anzeigen des Textes.
    /// </summary>
    public partial class FenvitoPasswortTextbox : FenvitoUserControl
    {
        /// <summary>
        /// Keeps the mask so MouseUp can restore it after MouseDown has cleared it.
        /// </summary>
        private char maskierZeichen = '*';

        /// <summary>
        /// Ruft den aktuellen Text ab oder legt diesen fest.
        /// </summary>
        /// <returns></returns>
        public override string Text
        {
            get { return tbText.Text; }
            set { tbText.Text = value; }
        }

        /// <summary>
        /// Benutzt das programmeigene Kontextmenü
        /// </summary>
        public bool ContextMenuReadOnly
        {
            get { return tbText.ContextMenuReadOnly; }
            set { tbText.ContextMenuReadOnly = value; }
        }

        /// <summary>
        /// Gibt an, ob das Steuerelement Befehlstasten selbst verarbeitet.
        /// </summary>
        public bool EnableProcessCmdKey
        {
            get { return tbText.EnableProcessCmdKey; }
            set { tbText.EnableProcessCmdKey = value; }
        }

        /// <summary>
        /// Gibt an, wie viele Zeichen maximal eingegeben werden können. 
        /// </summary>
        public int MaxLength
        {
            get { return tbText.MaxLength; }
            set { tbText.MaxLength = value; }
        }

        /// <summary>
        /// Setzt die FormChangedDirty-Methode des Eltern-Formulars, falls ein Benutzer Texteingabe macht.
        /// </summary>
        public bool FireDirtyOn
        {
            get { return tbText.FireDirtyOn; }
            set { tbText.FireDirtyOn = value; }
        }

        /// <summary>
        /// Ruft das Zeichen ab, das zur Maskierung der eingegebenen Zeichen verwendet wird, 
        /// bzw. legt dieses fest.
        /// </summary>
        public char PasswordChar
        {
            get { return tbText.PasswordChar; }
            // Stored in both, so a mask set while the text is revealed is kept and applied on
            // MouseUp.
            set { tbText.PasswordChar = maskierZeichen = value; }
        }

        public FenvitoPasswortTextbox()
        {
            InitializeComponent();
            // Image 1 (EyeClosed.png) matches the masked start state.
            buShow.Image = this.iconList.Images[1];
        }

        private void buShow_MouseDown(object sender, MouseEventArgs e)
        {
            // '\0' shows the plain text only while the button is held.
            tbText.PasswordChar = '\0';
            // Images[i] liefert jedes Mal eine neue Bitmap, daher wird die vorige freigegeben.
            Image altesBild = buShow.Image;
            buShow.Image = iconList.Images[0];
            altesBild?.Dispose();
        }

        private void buShow_MouseUp(object sender, MouseEventArgs e)
        {
            tbText.PasswordChar = maskierZeichen;
            Image altesBild = buShow.Image;
            buShow.Image = iconList.Images[1];
            altesBild?.Dispose();
        }

        private void tbText_TextChanged(object sender, EventArgs e)
        {
            // The reveal button is disabled when the text is empty.
            buShow.Enabled = !string.IsNullOrEmpty(tbText.Text);
        }
    }
}
