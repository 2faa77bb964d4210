/*
 * Shows a grey hint label inside a TextBox while the box is empty, as a child control found again
 * by its fixed name. The first call with a non-empty text creates the label. It also hooks one
 * refresh handler to the box's TextChanged, GotFocus and LostFocus and to the label's TextChanged.
 * Later calls only update the focus flag and the text.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace WindowsControlLibrary.Misc
{
    public static class TextBoxErweiterungen
    {
        private const string PlatzhalterName = "platzhalter";

        /// <summary>
        /// Zeigt einen grauen Hinweistext in der leeren TextBox. AuchMitFokus: auch anzeigen, während die TextBox
        /// den Fokus hat (sonst nur ohne Fokus). Ein weiterer Aufruf ändert nur den Text.
        /// </summary>
        public static void SetPlaceholder(this TextBox TextBox, string Text, bool AuchMitFokus)
        {
            var label = TextBox.Controls.OfType<Label>().FirstOrDefault(l => l.Name == PlatzhalterName);
            if (label == null)
            {
                // With no label yet, an empty or null text creates nothing, so a box never given a
                // hint gets no child label or handlers.
                if (string.IsNullOrEmpty(Text))
                    return;

                label = new Label { Name = PlatzhalterName, AutoSize = true, Location = new Point(1, 1), Cursor = Cursors.IBeam };
                label.ForeColor = SystemColors.GrayText;
                label.Click += (s, e) => TextBox.Focus();
                TextBox.Controls.Add(label);
                // Copies the box's font and back colour each time, then shows the label only if
                // the box is empty, the hint is non-empty, and either the flag allows it with
                // focus or the box is unfocused.
                void Aktualisieren(object s, System.EventArgs e)
                {
                    label.Font = TextBox.Font;
                    label.BackColor = TextBox.BackColor;
                    label.Visible = TextBox.TextLength == 0 && label.Text.Length > 0 && ((bool)label.Tag || !TextBox.Focused);
                }
                TextBox.TextChanged += Aktualisieren;
                TextBox.GotFocus += Aktualisieren;
                TextBox.LostFocus += Aktualisieren;
                label.TextChanged += Aktualisieren;
            }
            // Tag must be set before Text. Setting Text fires the refresh handler, which casts Tag
            // to bool and would fail on a new label whose Tag is still null.
            label.Tag = AuchMitFokus;
            // A null text becomes "", which hides the label through the length check without
            // removing it.
            label.Text = Text ?? "";
        }
    }
}
