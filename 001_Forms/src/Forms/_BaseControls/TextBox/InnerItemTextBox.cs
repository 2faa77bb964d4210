/*
 * Borderless text box whose whole text is selected when it gains focus and deselected when it
 * loses it.
 */
using System;
using System.Windows.Forms;

namespace Forms._BaseControls.TextBox
{
    class InnerItemTextBox : System.Windows.Forms.TextBox
    {
        public InnerItemTextBox()
        {
            this.BorderStyle = BorderStyle.None;
            this.GotFocus += (s, e) => Select();
            this.LostFocus += (s, e) => this.Deselect();
            // An empty menu replaces the standard edit menu of the text box.
            this.ContextMenu = new ContextMenu();
        }

        public void Deselect()
        {
            // Queued via BeginInvoke so it runs only after the current focus message has been
            // handled.
            this.BeginInvoke(new Action(this.DeselectAll));
        }

        public void Select()
        {
            this.BeginInvoke(new Action(this.SelectAll));
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
        }
    }
}
