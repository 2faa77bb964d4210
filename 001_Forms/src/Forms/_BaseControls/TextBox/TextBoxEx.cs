/*
 * A text box that adds a placeholder text, word deletion with Ctrl+Backspace and item-wise
 * pasting. OnKeyDown catches Ctrl+Backspace and calls StrgRücktaste. That method walks left from
 * the caret over one run of characters of the same class and removes it. When the parent is an
 * ItemTextBox, a paste splits the clipboard text into items for the parent instead of inserting
 * it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using WindowsControlLibrary.Misc;

namespace Forms._BaseControls.TextBox
{
    public class TextBoxEx : System.Windows.Forms.TextBox
    {
        private enum DeleteState
        {
            Whitespaces,
            BreakingChars,
            Alphanumeric
        }

        /// <summary>
        /// Characters from this list form their own run, separate from words and whitespace.
        /// </summary>
        private char[] unterbrechungsChars = new char[] { '.', '?', '!', '"', '-', ',', '+', '_', ':', ';', '@', '>', '<', '*' };

        private string platzhalterTex = string.Empty;
        public TextBoxEx()
        {
            // With no current user, AutoSize and the placeholder handler are left unset.
            if (WindowsControlLibrary.Benutzerverwaltung.User.Current == null)
                return;

            AutoSize = false;
            // The placeholder is applied again every time the box becomes visible.
            VisibleChanged += (s, e) =>
            {
                if (Visible)
                    this.SetPlaceholder(PlatzhalterText, false);
            };
        }
        public string PlatzhalterText
        {
            get
            {
                return platzhalterTex;
            }
            set
            {
                platzhalterTex = value;
            }
        }

        /// <summary>
        /// Returns the character just left of a caret position, or null at position 0. For example,
        /// position 3 in "abc d" gives 'c'.
        /// </summary>
        private char? LadeCharVorZeichen(int ZeichenPosition)
        {
            if (ZeichenPosition == 0)
                return null;

            return Text[ZeichenPosition - 1];
        }
        /// <summary>
        /// Only SelectionStart is used, so selected text beyond the caret is not deleted.
        /// </summary>
        private void StrgRücktaste()
        {
            if (string.IsNullOrEmpty(Text))
                return;

            if (SelectionStart == 0)
                return;

            int index = SelectionStart;

            char? charVorZeichen = LadeCharVorZeichen(index);

            DeleteState deleteState;

            // The character left of the caret picks the run type. A symbol that is not whitespace
            // and not in the list counts as Alphanumeric.
            if (char.IsLetterOrDigit(charVorZeichen.Value))
                deleteState = DeleteState.Alphanumeric;
            else if (char.IsWhiteSpace(charVorZeichen.Value))
                deleteState = DeleteState.Whitespaces;
            else if (unterbrechungsChars.Contains(charVorZeichen.Value))
                deleteState = DeleteState.BreakingChars;
            else
                deleteState = DeleteState.Alphanumeric;

            string text = Text;
            bool whileState = true;
            // For "foo bar" with the caret at 7, 'r' starts an Alphanumeric run. The index walks
            // back to 4, where ' ' stops it, so "bar" is removed. For "foo   " with the caret at
            // 6, only the three spaces go.
            while (whileState)
            {
                if (text.Length == 0)
                    break;

                charVorZeichen = LadeCharVorZeichen(index);

                if (charVorZeichen is null)
                    break;

                // Other symbols count as part of a word, as in the choice of deleteState above.
                if ((deleteState == DeleteState.Alphanumeric && !char.IsWhiteSpace(charVorZeichen.Value) && !unterbrechungsChars.Contains(charVorZeichen.Value)) ||
                    (deleteState == DeleteState.Whitespaces && char.IsWhiteSpace(charVorZeichen.Value)) ||
                    (deleteState == DeleteState.BreakingChars && (unterbrechungsChars.Contains(charVorZeichen.Value))))
                {
                    index--;
                }
                else
                {
                    whileState = false;
                }
            }

            // SelectionStart still holds the old caret here, because Text has not been assigned
            // yet.
            text = text.Remove(index, SelectionStart - index);
            Text = text;
            // Assigning Text moves the caret, so it is put back where the removed run began.
            SelectionStart = index;
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Control && e.KeyCode == Keys.Back)
            {
                StrgRücktaste();
                // This keeps the key press from reaching the native text box, so only the deletion
                // above takes effect.
                e.SuppressKeyPress = true;
            }
        }
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x0302)  // WM_PASTE
            {
                // Only a parent of type ItemTextBox changes paste behavior. Any other parent gets
                // the normal paste.
                var parentBase = Parent as ItemTextBox;
                if (parentBase != null)
                {
                    // Get text from clipboard
                    var text = Clipboard.GetText();
                    if (!string.IsNullOrEmpty(text))
                    {
                        // Zerlegt nach Zeilenumbrüchen oder einem speziellen Trennzeichen (z.B. ';')
                        var items = text
                            .Split(new[] { ';', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries)
                            .Select(i => i.Trim());

                        parentBase.AddItemsBatch(items);
                    }

                    // Returning without calling base means the clipboard text is never inserted
                    // into this box itself, even when the clipboard is empty.
                    return;
                }
            }

            base.WndProc(ref m);
        }
    }
}
