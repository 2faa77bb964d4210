/*
 * Builds three demo pages. The first is a virtual customer list fed by SQL, with buttons to load
 * it, reload one record by number and find a row by its tag. The second is a recipient text box
 * with an e-mail suggestion list that opens below it. The third is a button that opens an image
 * file in PictureEditor and shows the edited result.
 */
using System.Drawing;
using System.Windows.Forms;
using Forms._BaseControls.TextBox;
using Forms._BaseControls.VervollständigungsListBox;
using Forms._BaseDialogs;
using WindowsControlLibrary.BaseControls.ListViewControl;

namespace FormsExample
{
    /// <summary>
    /// Die Seiten, die aus MariaDB lesen: SQL-Liste (Tabelle kunden), E-Mail-Vorschläge und Bildbearbeitung (Rahmen aus
    /// bildrahmen). Beispielzeilen: examples/FormsExample/beispieldaten.sql (siehe README).
    /// </summary>
    public static class Datenbankseiten
    {
        /// <summary>
        /// One row of the customer query: ID comes from SELECT column 0 and Mail from column 1.
        /// </summary>
        public class Kunde
        {
            public Kunde(int id, string mail) { ID = id; Mail = mail; }
            public int ID { get; }
            public string Mail { get; }
        }

        public static Control SqlListe()
        {
            // Row 0 sizes itself to the button bar, and row 1 gives the list all remaining height.
            var panel = new TableLayoutPanel { Dock = DockStyle.Fill, RowCount = 2 };
            panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            panel.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            var liste = new FenvitoSqlListView { Name = "kundenListe", Dock = DockStyle.Fill, FullRowSelect = true };
            // The last argument is the SELECT position and must match the query below: ID at 0
            // read through ColumnType.Int's GetInt32, aEmail at 1 read as a string.
            liste.InitColumn<Kunde, int>(liste.Columns.Add("Nr", 60), ColumnType.Int, 0);
            liste.InitColumn<Kunde, string>(liste.Columns.Add("E-Mail", 240), ColumnType.String, 1);
            // The tag of each row is the customer ID, which FindByTag below compares with the
            // spinner's number.
            liste.InitTag((IVirtualItem<Kunde> k) => k.Datensatz.ID);

            var knöpfe = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill };
            var nr = new NumericUpDown { Name = "kundenNr", Maximum = 1000000, Value = 350, Width = 80 };
            var status = new Label { Name = "kundenStatus", AutoSize = true, Text = "-", Padding = new Padding(0, 6, 0, 0) };
            // Geladen wird erst auf Knopfdruck, wenn die Liste ein Fenster hat: die volle Zahl kommt aus einem Hintergrundthread.
            Program.Knopf(knöpfe, "kundenLaden", "Laden", () => liste.InitDatensätze("SELECT ID, aEmail FROM kunden WHERE aEmail LIKE 'kunde%'",
                dr => new Kunde(dr.GetInt32(0), dr.GetString(1)), n => status.Text = "Anzahl: " + n));
            knöpfe.Controls.Add(nr);
            // The condition text is built from the spinner's integer value, e.g. 350 gives "ID =
            // 350".
            Program.Knopf(knöpfe, "kundeOben", "Nach oben holen", () => liste.ReloadDatensätze<Kunde>("ID = " + (int)nr.Value));
            Program.Knopf(knöpfe, "kundeSuchen", "Suchen", () =>
            {
                // A null result means no row has that ID as its tag, and the status says so
                // instead of selecting anything.
                var gefunden = liste.FindByTag((int)nr.Value, true);
                gefunden?.Select(true);
                // The row number is the item's position in VirtualItems, and Datensatz is cast
                // back to the Kunde built by the reader callback.
                status.Text = gefunden == null ? "nicht gefunden" : $"Zeile {liste.VirtualItems.IndexOf(gefunden)}: {((Kunde)gefunden.Datensatz).Mail}";
            });
            knöpfe.Controls.Add(status);
            panel.Controls.Add(knöpfe, 0, 0);
            panel.Controls.Add(liste, 0, 1);
            return panel;
        }

        public static Control EmailVorschläge()
        {
            var panel = new Panel { Dock = DockStyle.Fill };
            var empfänger = new ItemTextBox { Name = "empfaenger", Location = new Point(8, 8), Width = 500 };
            // Placed directly under the box at 8 plus the box's height, and hidden until
            // suggestions are requested.
            var vorschläge = new VervollständigungsListBox { Name = "vorschlaege", Location = new Point(8, 8 + empfänger.Height), Control = empfänger, Visible = false };
            // Vorschläge zum Getippten; wird das Angefangene beim Wechsel in die Liste zum Item (Textfeld leer bis auf Abstand), bleibt sie offen.
            empfänger.TextChangedAction = c =>
            {
                // Input that is empty or only whitespace requests no suggestions.
                if (empfänger.TextBoxText.Trim() != "")
                    vorschläge.EmpfehlenEmailAdresse(empfänger.TextBoxText);
            };
            empfänger.KeyDownAction = (c, e) =>
            {
                // Down moves the focus into the list only while it is visible; otherwise the key
                // is left to the box.
                if (e.KeyCode == Keys.Down && vorschläge.Visible)
                    vorschläge.FocusListBox();
            };
            var status = new Label { Name = "empfaengerStatus", Location = new Point(8, 120), AutoSize = true, Text = "-" };
            // The status lists the box's current items each time the suggestion list opens or
            // closes.
            vorschläge.VisibleChanged += (s, e) => status.Text = "Empfänger: " + string.Join("; ", empfänger.Items);
            panel.Controls.Add(empfänger);
            panel.Controls.Add(vorschläge);
            panel.Controls.Add(status);
            // Raised in the z-order so the list is drawn over the status label and anything else
            // it overlaps.
            vorschläge.BringToFront();
            return panel;
        }

        public static Control Bildbearbeitung()
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(8) };
            var pfad = new TextBox { Name = "bildPfad", Width = 400 };
            var öffnen = new Button { Name = "bildBearbeiten", Text = "Bild bearbeiten", AutoSize = true };
            var info = new Label { Name = "bildInfo", AutoSize = true, Text = "-" };
            var ergebnis = new PictureBox { Name = "bildErgebnis", SizeMode = PictureBoxSizeMode.AutoSize, BorderStyle = BorderStyle.FixedSingle };
            öffnen.Click += (s, e) =>
            {
                // The file is read only on click; Image.FromFile throws if the path does not name
                // a readable image.
                var editor = new PictureEditor(Image.FromFile(pfad.Text));
                // The page's form is the dialog owner, and any result other than OK is reported as
                // cancelled.
                if (editor.ShowDialog(panel.FindForm()) != DialogResult.OK)
                    info.Text = "abgebrochen";
                else
                {
                    // With SizeMode AutoSize the PictureBox takes on the edited image's pixel
                    // size, which the info text also shows.
                    ergebnis.Image = editor.Image;
                    info.Text = $"Ergebnis: {editor.Image.Width} x {editor.Image.Height} px";
                }
            };
            panel.Controls.AddRange(new Control[] { new Label { Text = "Bilddatei:", AutoSize = true }, pfad, öffnen, info, ergebnis });
            return panel;
        }
    }
}
