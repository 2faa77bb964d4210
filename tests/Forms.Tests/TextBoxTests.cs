/*
 * Tests three text controls on shown forms. TextBoxEx deletes words with Control+Backspace and
 * shows a placeholder label. ItemTextBox turns entered or pasted text into item boxes and, with
 * more items, replaces them with a count label. FenvitoPasswortTextbox has a reveal button. Key,
 * mouse and window messages are delivered by calling the protected handlers through Ui.Call, and
 * inner controls are reached with Ui.Feld. A German User.Current is set once before any test.
 */
using System.Linq;
using System.Windows.Forms;
using Forms._BaseControls.Label;
using Forms._BaseControls.TextBox;
using WindowsControlLibrary.Benutzerverwaltung;
using Xunit;

namespace Forms.Tests
{
    public class TextBoxTests
    {
        static TextBoxTests()
        {
            User.Current = new User(null, IsoCode.de);
        }

        /// <summary>
        /// Sends Control+Backspace to OnKeyDown and returns the resulting text, so each press can
        /// be compared in turn.
        /// </summary>
        private static string StrgRücktaste(TextBoxEx tb)
        {
            Ui.Call(tb, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.Back));
            return tb.Text;
        }

        [Fact]
        public void TextBoxEx_StrgRücktaste_LöschtWortVorDemCursor_UndZeigtPlatzhalter()
        {
            Ui.Run(() =>
            {
                // The placeholder is a child Label of the box. It is checked after focus moves to
                // another control, while the box is still empty.
                var tb = new TextBoxEx { PlatzhalterText = "Suchbegriff", Width = 200 };
                var form = Ui.Zeigen(tb);
                var platzhalter = tb.Controls.OfType<System.Windows.Forms.Label>().Single();
                Assert.Equal("Suchbegriff", platzhalter.Text);
                var anderes = new Button { Top = 50 };
                form.Controls.Add(anderes);
                anderes.Focus();
                Assert.True(platzhalter.Visible);

                tb.Text = "Hallo Welt, foo-bar";
                Assert.False(platzhalter.Visible);
                tb.SelectionStart = tb.TextLength;
                // Each press removes one token before the cursor: "bar", then "-", then "foo",
                // then the space. Punctuation and whitespace therefore each take their own press.
                Assert.Equal("Hallo Welt, foo-", StrgRücktaste(tb));
                Assert.Equal("Hallo Welt, foo", StrgRücktaste(tb));
                Assert.Equal("Hallo Welt, ", StrgRücktaste(tb));
                Assert.Equal("Hallo Welt,", StrgRücktaste(tb));

                // Mitten im Text: nur das Wort vor dem Cursor, der Rest bleibt.
                tb.Text = "eins zwei drei";
                // Position 9 is right after "zwei". Deleting the word keeps both spaces and moves
                // the cursor to 5, where the word began.
                tb.SelectionStart = 9;
                Assert.Equal("eins  drei", StrgRücktaste(tb));
                Assert.Equal(5, tb.SelectionStart);
                form.Close();
            });
        }

        /// <summary>
        /// The large default MaxItems leaves only the limit test bounded.
        /// </summary>
        private static ItemTextBox ItemTextBoxZeigen(out Form form, int maxItems = 10000)
        {
            var itb = new ItemTextBox { Width = 400, MaxItems = maxItems };
            form = Ui.Zeigen(itb);
            return itb;
        }

        /// <summary>
        /// Types into the inner TextBoxEx and sends Enter as a key press, which turns the text into
        /// an item.
        /// </summary>
        private static void Eingabe(ItemTextBox itb, string text)
        {
            var tb = Ui.Feld<TextBoxEx>(itb, "textbox");
            tb.Text = text;
            Ui.Call(tb, "OnKeyPress", new KeyPressEventArgs('\r'));
        }

        [Fact]
        public void ItemTextBox_EnterMachtItems_BisMaxItems_UndZuVieleWerdenZumElementeLabel()
        {
            Ui.Run(() =>
            {
                var itb = ItemTextBoxZeigen(out var form, maxItems: 8);
                // Surrounding spaces are trimmed from the item, the text box is emptied, and one
                // item box appears.
                Eingabe(itb, " a@x.de ");
                Assert.Equal(new[] { "a@x.de" }, itb.Items);
                Assert.Equal("", itb.TextBoxText.Trim());
                Assert.Single(itb.Controls.OfType<InnerItemTextBox>());

                // After five items a HighlightLabel showing the count takes the place of all item
                // boxes.
                foreach (var adresse in new[] { "bbbbbbbb@y.de", "cccccccc@z.de", "dddddddd@w.de", "eeeeeeee@v.de" })
                    Eingabe(itb, adresse);
                var label = itb.Controls.OfType<HighlightLabel>().Single();
                Assert.Equal("5 Elemente", label.Text);
                Assert.Empty(itb.Controls.OfType<InnerItemTextBox>());

                // Ein Klick auf das Label öffnet die Liste aller Items.
                Ui.Call(label, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
                // The list form is found through Application.OpenForms; its first control holds
                // one child per item, in item order.
                var liste = Application.OpenForms.OfType<LabelListForm>().Single();
                Assert.Equal(itb.Items, liste.Controls[0].Controls.Cast<Control>().Select(c => c.Text));
                // Disposing the list form removes it from the open forms before the next steps.
                liste.Dispose();

                // Items 6 to 8 are accepted. The ninth entry would exceed MaxItems 8, so it is not
                // added.
                Eingabe(itb, "f@u.de");
                Eingabe(itb, "g@t.de");
                Eingabe(itb, "h@s.de");
                Eingabe(itb, "zu viel");
                Assert.Equal(8, itb.Items.Count());
                Assert.DoesNotContain("zu viel", itb.Items);
                form.Close();
            });
        }

        [Fact]
        public void ItemTextBox_EinfügenTeiltNachSemikolonUndZeilen_SetItemsWithoutEventZeigtDieItems()
        {
            Ui.Run(() =>
            {
                var itb = ItemTextBoxZeigen(out var form);
                var tb = Ui.Feld<TextBoxEx>(itb, "textbox");
                // The pasted text is split at semicolons and line breaks, trimmed, and empty
                // pieces are skipped, which yields three items.
                Clipboard.SetText("a@x.de; b@y.de\r\nc@z.de;;\n");
                var einfügen = Message.Create(tb.Handle, 0x0302, System.IntPtr.Zero, System.IntPtr.Zero);
                // The message goes straight to the inner box's WndProc, bypassing any keyboard
                // handling.
                Ui.Call(tb, "WndProc", einfügen);
                Assert.Equal(new[] { "a@x.de", "b@y.de", "c@z.de" }, itb.Items);

                Clipboard.SetText("d@w.de");
                var strgV = new Message();
                // Control+V on the ItemTextBox itself is reported as handled and appends the
                // clipboard text as the last item.
                Assert.True((bool)Ui.Call(itb, "ProcessCmdKey", strgV, Keys.Control | Keys.V));
                Assert.Equal("d@w.de", itb.Items.Last());

                // Alle Items auf einmal gesetzt: danach steht für jedes ein Kästchen da.
                itb.SetItemsWithoutEvent(new[] { "e@v.de", "", "f@u.de" });
                // The empty string yields no box. The texts are sorted before comparing, so the
                // test does not depend on control order.
                Assert.Equal(new[] { "e@v.de", "f@u.de" }, itb.Controls.OfType<InnerItemTextBox>().Select(b => b.Text).OrderBy(t => t));
                form.Close();
            });
        }

        [Fact]
        public void ItemTextBox_MenüLöschenUndBearbeiten_LetztesItemZurückInDieTextbox()
        {
            Ui.Run(() =>
            {
                var itb = ItemTextBoxZeigen(out var form);
                itb.AddItems(new[] { "a@x.de", "b@y.de", "c@z.de" });
                // Finds the context-menu entry with the given text on the item box that shows the
                // given item.
                MenuItem Menü(string item, string text) =>
                    itb.Controls.OfType<InnerItemTextBox>().Single(b => b.Text == item).ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == text);

                // Löschen removes only that item.
                Menü("b@y.de", "Löschen").PerformClick();
                Assert.Equal(new[] { "a@x.de", "c@z.de" }, itb.Items);

                // Bearbeiten removes the item and puts its text into the text box for editing.
                Menü("a@x.de", "Bearbeiten").PerformClick();
                Assert.Equal(new[] { "c@z.de" }, itb.Items);
                Assert.Equal("a@x.de", itb.TextBoxText.Trim());

                // Rücktaste hinter dem letzten Item (unter Windows über GetCaretPos) holt es zur Bearbeitung zurück.
                itb.ClearTextBox();
                itb.LetzteItemErsetzen();
                Assert.Empty(itb.Items);
                Assert.Equal("c@z.de", itb.TextBoxText.Trim());
                form.Close();
            });
        }

        [Fact]
        public void Passwort_MaskiertZeigtBeimDrückenUndKnopfNurMitText()
        {
            Ui.Run(() =>
            {
                var pw = new FenvitoPasswortTextbox();
                var form = Ui.Zeigen(pw);
                pw.Text = "geheim";
                // While there is text, it is masked with '*' and the reveal button is enabled.
                Assert.Equal('*', pw.tbText.PasswordChar);
                Assert.True(pw.buShow.Enabled);

                // Holding the mouse down on the button shows plain text (PasswordChar '\0').
                // Releasing it masks the text again, and Text itself is unchanged.
                Ui.Call(pw.buShow, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Assert.Equal('\0', pw.tbText.PasswordChar);
                Ui.Call(pw.buShow, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Assert.Equal('*', pw.tbText.PasswordChar);
                Assert.Equal("geheim", pw.Text);

                // Empty text disables the button.
                pw.Text = "";
                Assert.False(pw.buShow.Enabled);
                form.Close();
            });
        }
    }
}
