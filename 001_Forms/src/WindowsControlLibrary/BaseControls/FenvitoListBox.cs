using System.Windows.Forms;

namespace WindowsControlLibrary.BaseControls
{
    public class FenvitoListBox : ListBox
    {
        /// <summary>
        /// Geschützt: keine Auswahl durch den Benutzer.
        /// </summary>
        public bool Protected
        {
            get { return !Enabled; }
            set { Enabled = !value; }
        }

        /// <summary>
        /// Enter wirkt wie Tab und gibt den Fokus an das nächste Steuerelement weiter.
        /// </summary>
        public bool TabStattEnter { get; set; } = true;

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (TabStattEnter && e.KeyCode == Keys.Enter && !e.Handled)
                Parent?.SelectNextControl(this, true, true, true, true);
        }
    }
}
