/*
 * Drives PictureEditor with a 300 × 200 test bitmap and checks its result through the size label,
 * the PictureBox size, sampled pixels and private fields. Mouse drags, shortcuts and wheel input
 * are simulated by calling protected handlers through Ui.Call. The frame tests insert and save
 * rows whose names start with PeTest in bildrahmen. xUnit creates a new class instance for every
 * test and disposes it afterwards, so each test gets its own connection and its own cleanup.
 * Private validation and save methods are invoked by reflection, so a thrown message arrives
 * wrapped in TargetInvocationException.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DatabaseLibrary;
using Forms._BaseDialogs;
using Xunit;

namespace Forms.Tests
{
    /// <summary>
    /// PictureEditor, nicht modal gezeigt, gegen MariaDB: Rahmen "PeTest …" in bildrahmen, nach jedem Test entfernt.
    /// </summary>
    public class PictureEditorTests : IDisposable
    {
        /// <summary>
        /// Initialized per test instance, before the test body runs.
        /// </summary>
        private readonly DbConnection db = Ui.Datenbank();

        public void Dispose()
        {
            // Deletes by name prefix, so renamed rows are removed too as long as they keep the
            // PeTest prefix.
            db.DeleteRow("bildrahmen", "aRahmenName LIKE 'PeTest%'");
        }

        /// <summary>
        /// The image is blue with a red top-left quarter (150 × 100 for the default size), so crops
        /// and scaling can be verified by sampling colours. Show followed by DoEvents lets the form
        /// process its pending messages before the test touches its controls.
        /// </summary>
        private static PictureEditor Öffnen(int breite = 300, int höhe = 200)
        {
            var bild = new Bitmap(breite, höhe);
            using (var g = Graphics.FromImage(bild))
            {
                g.Clear(Color.Blue);
                g.FillRectangle(Brushes.Red, 0, 0, breite / 2, höhe / 2);
            }
            var editor = new PictureEditor(bild);
            editor.Show();
            Application.DoEvents();
            return editor;
        }

        /// <summary>
        /// The label reads "BildGröße: W x H px", and the tests compare that text literally.
        /// </summary>
        private static string Bildgröße(PictureEditor editor) => Ui.Feld<Label>(editor, "labelBildgroesse").Text;

        /// <summary>
        /// Simulates a left-button drag as mouse-down, a single move with click count 0, and
        /// mouse-up, by calling the protected handlers directly.
        /// </summary>
        private static void Ziehen(Control control, Point von, Point nach)
        {
            Ui.Call(control, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, von.X, von.Y, 0));
            Ui.Call(control, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, nach.X, nach.Y, 0));
            Ui.Call(control, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, nach.X, nach.Y, 0));
        }

        /// <summary>
        /// Sends the shortcut through ProcessCmdKey with an empty Message; Control+Z and Control+Y
        /// act as undo and redo.
        /// </summary>
        private static void Taste(PictureEditor editor, Keys taste)
        {
            var msg = new Message();
            Ui.Call(editor, "ProcessCmdKey", msg, taste);
        }

        [Fact]
        public void Bild_ZuschneidenRückgängigWiederholen_SkalierenVerschieben_ZoomImRahmen_GibtDasBildInRahmengröße()
        {
            Ui.Run(() =>
            {
                var editor = Öffnen();
                var pbImage = Ui.Feld<PictureBox>(editor, "pbImage");
                var panelMain = Ui.Feld<Panel>(editor, "panelMain");
                Assert.Equal(new Size(300, 200), pbImage.Size);

                // Dragging from (10,10) to (110,60) selects 100 × 50. The crop keeps that area,
                // which lies inside the red quarter, so pixel (5,5) of the result is red.
                Ziehen(pbImage, new Point(10, 10), new Point(110, 60));
                editor.buZuschneiden.PerformClick();
                Assert.Equal("BildGröße: 100 x 50 px", Bildgröße(editor));
                Assert.Equal(Color.Red.ToArgb(), ((Bitmap)pbImage.Image).GetPixel(5, 5).ToArgb());
                // Undo restores the 300 × 200 original and redo reapplies the crop. The undo
                // button then returns to the original for the scaling steps.
                Taste(editor, Keys.Control | Keys.Z);
                Assert.Equal("BildGröße: 300 x 200 px", Bildgröße(editor));
                Taste(editor, Keys.Control | Keys.Y);
                Assert.Equal("BildGröße: 100 x 50 px", Bildgröße(editor));
                editor.buUndo.PerformClick();

                // A value of 50 halves the image: 300 × 200 becomes 150 × 100.
                Ui.Feld<NumericUpDown>(editor, "numericUpDownScaleBild").Value = 50;
                editor.buSkalierenBild.PerformClick();
                Assert.Equal("BildGröße: 150 x 100 px", Bildgröße(editor));
                // In move mode a drag from (50,50) to (70,40) sets imageOffset to the difference,
                // (+20, −10).
                editor.buBewegen.PerformClick();
                Ziehen(pbImage, new Point(50, 50), new Point(70, 40));
                Assert.Equal(new Point(20, -10), Ui.Feld<Point>(editor, "imageOffset"));

                // This scale applies to the PictureBox itself, not the image, halving it to 150 ×
                // 100.
                Ui.Feld<NumericUpDown>(editor, "numericUpDownScaleRahmen").Value = 50;
                editor.buSkalierenBox.PerformClick();
                Assert.Equal(new Size(150, 100), pbImage.Size);

                // Rahmen "Personal" (167 x 215), ein Rad-Schritt Zoom: das Ergebnis hat die Rahmengröße.
                Ui.Feld<ComboBox>(editor, "cobRahmengröße").SelectedIndex = 1;
                // Selecting the second preset replaces the box size from the previous step with
                // that frame's size.
                Assert.Equal(new Size(167, 215), pbImage.Size);
                // The wheel event goes to panelMain at a point 50 px inside the picture box; a
                // delta of 120 is one notch. The label then reports 330 × 220.
                Ui.Call(panelMain, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, pbImage.Left + 50, pbImage.Top + 50, 120));
                Assert.Equal("BildGröße: 330 x 220 px", Bildgröße(editor));
                Size? ergebnis = null;
                // The result is read in FormClosed. Whatever zoom and offset were applied before,
                // the closing image has exactly the frame size.
                editor.FormClosed += (s, e) => ergebnis = editor.Image?.Size;
                editor.Close();
                Assert.Equal(new Size(167, 215), ergebnis);
            });
        }

        [Fact]
        public void Skalieren_ZeigtDasVerkleinerteBild()
        {
            Ui.Run(() =>
            {
                var editor = Öffnen();
                var pbImage = Ui.Feld<PictureBox>(editor, "pbImage");
                Ui.Feld<NumericUpDown>(editor, "numericUpDownScaleBild").Value = 50;
                // Calls the click handler directly rather than through a button; the PictureBox
                // ends up at 150 × 100.
                Ui.Call(editor, "buSkalieren_Click", editor, EventArgs.Empty);
                Assert.Equal(new Size(150, 100), pbImage.Size);
                // Das rote Viertel oben links ist auf 75 x 50 verkleinert, rechts und unterhalb davon ist es blau.
                using (var gezeigt = new Bitmap(150, 100))
                {
                    // Renders the PictureBox through OnPaint into an off-screen bitmap, so the
                    // test checks what is displayed and not only the stored image. (40,25) lies
                    // inside the scaled red area and (100,70) lies outside it.
                    using (var g = Graphics.FromImage(gezeigt))
                        Ui.Call(pbImage, "OnPaint", new PaintEventArgs(g, new Rectangle(0, 0, 150, 100)));
                    Assert.Equal(Color.Red.ToArgb(), gezeigt.GetPixel(40, 25).ToArgb());
                    Assert.Equal(Color.Blue.ToArgb(), gezeigt.GetPixel(100, 70).ToArgb());
                }
                editor.Close();
            });
        }

        [Fact]
        public void Rahmen_GespeicherteGelistet_NeuGespeichert_Geändert_Gelöscht()
        {
            // The row exists before the editor opens, so the combo loaded with the form already
            // contains it.
            db.InsertValues("bildrahmen", new[] { new Parameter("aRahmenName", "PeTest alt"), new Parameter("BreitePx", 120), new Parameter("HoehePx", 90) });
            Ui.Run(() =>
            {
                var editor = Öffnen();
                var combo = Ui.Feld<ComboBox>(editor, "cobRahmengröße");
                var name = Ui.Feld<TextBox>(editor, "tbRahmenName");
                var breite = Ui.Feld<TextBox>(editor, "tbWidth");
                var höhe = Ui.Feld<TextBox>(editor, "tbLength");
                // The first three entries are fixed. Stored frames are picked out among the
                // RahmenItem entries by name.
                Assert.Equal(new[] { "Neu", "Personal", "Artikel" }, combo.Items.Cast<object>().Take(3).Select(i => i.ToString()));
                combo.SelectedItem = combo.Items.OfType<RahmenItem>().Single(r => r.RahmenName == "PeTest alt");
                Assert.Equal(new Size(120, 90), Ui.Feld<PictureBox>(editor, "pbImage").Size);

                // With Neu selected, saving inserts a new row. Afterwards the combo stays on Neu
                // while the new frame is added to its items.
                combo.SelectedIndex = 0;
                name.Text = "PeTest neu";
                breite.Text = "320";
                höhe.Text = "240";
                Ui.Feld<Button>(editor, "buSpeichern").PerformClick();
                var neu = combo.Items.OfType<RahmenItem>().Single(r => r.RahmenName == "PeTest neu");
                Assert.Equal(0, combo.SelectedIndex);
                // Reads the height back by the new item's RahmenID to confirm the insert reached
                // the table.
                Assert.Equal(240L, Convert.ToInt64(db.getScalar("SELECT HoehePx FROM bildrahmen WHERE RahmenID = ?", new Parameter("Text", neu.RahmenID))));

                // Selecting the saved frame fills the text boxes from it. Saving again updates
                // that same row and also the RahmenItem object, so BreitePx becomes 640.
                combo.SelectedItem = neu;
                Assert.Equal("320", breite.Text);
                name.Text = "PeTest geändert";
                breite.Text = "640";
                Ui.Feld<Button>(editor, "buSpeichern").PerformClick();
                Assert.Equal("PeTest geändert|640|240", db.gettext("SELECT CONCAT_WS('|', aRahmenName, BreitePx, HoehePx) FROM bildrahmen WHERE RahmenID = ?", new Parameter("Text", neu.RahmenID)));
                Assert.Equal(640, neu.BreitePx);

                combo.SelectedItem = neu;
                // Deleting removes the selected frame from both the table and the combo.
                editor.buLöschen.PerformClick();
                Assert.Null(db.getScalar("SELECT RahmenID FROM bildrahmen WHERE RahmenID = ?", new Parameter("Text", neu.RahmenID)));
                Assert.DoesNotContain(neu, combo.Items.Cast<object>());
                editor.Close();
            });
        }

        /// <summary>
        /// Each case gives name, pixel width and height, ratio width and height, and the expected
        /// message, or null for valid input. The cases reject a name that is only a space, no size
        /// at all, half a pixel pair, half a ratio pair, and pixels combined with a ratio.
        /// </summary>
        [Theory]
        [InlineData(" ", "1", "1", "", "", "Bitte geben Sie einen Rahmennamen ein.")]
        [InlineData("PeTest", "", "", "", "", "Bitte geben Sie entweder Pixelwerte oder ein Größenverhältnis ein.")]
        [InlineData("PeTest", "100", "", "", "", "Bitte geben Sie sowohl Breite als auch Höhe in Pixeln an.")]
        [InlineData("PeTest", "", "", "", "3", "Bitte geben Sie sowohl Breite als auch Höhe im Größenverhältnis an.")]
        [InlineData("PeTest", "100", "80", "4", "3", "Bitte geben Sie entweder Pixelwerte ODER ein Größenverhältnis an, nicht beides.")]
        [InlineData("PeTest", "", "", "4", "3", null)]
        public void Rahmen_Eingabeprüfung(string name, string breite, string höhe, string verhältnisBreite, string verhältnisHöhe, string meldung)
        {
            Ui.Run(() =>
            {
                var editor = Öffnen();
                Ui.Feld<TextBox>(editor, "tbRahmenName").Text = name;
                Ui.Feld<TextBox>(editor, "tbWidth").Text = breite;
                Ui.Feld<TextBox>(editor, "tbLength").Text = höhe;
                Ui.Feld<TextBox>(editor, "tbRatioWidth").Text = verhältnisBreite;
                Ui.Feld<TextBox>(editor, "tbRatioHeight").Text = verhältnisHöhe;
                // Ui.Call invokes by reflection, so a validation failure arrives as the
                // InnerException of a TargetInvocationException. When nothing is thrown, the
                // comparison value is null.
                var fehler = Record.Exception(() => Ui.Call(editor, "ValidateRahmenInputs"));
                Assert.Equal(meldung, (fehler as TargetInvocationException)?.InnerException.Message);
                // Gespeichert wird nur, was die Prüfung besteht; sonst bleibt die Tabelle unberührt.
                Assert.Equal(meldung == null, (bool)Ui.Call(editor, "Speichern"));
                // A valid case leaves exactly one PeTest row and a rejected case leaves none;
                // Dispose removes the row before the next case.
                Assert.Equal(meldung == null ? 1 : 0, Convert.ToInt32(db.getScalar("SELECT COUNT(*) FROM bildrahmen WHERE aRahmenName = 'PeTest'")));
                editor.Close();
            });
        }
    }
}
