/*
 * Builds a Windows Forms demo window with one tab per entry of Seiten. Main first sets the shared
 * DbConnection.Current and then User.Current, which is built from it. It routes exceptions from UI
 * event handlers to VerweisManager and then calls each page factory once, in list order, to fill
 * its TabPage. The page factories create their controls locally and wire events through closures.
 * Those closures write into a result or status label on the same page, and most buttons come from
 * the helper Knopf. Artikel, Profil and Schalter are the small data objects the list views show
 * and the tool strip button binds to.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DatabaseLibrary;
using Daten;
using Daten.Einrichtung;
using Forms._BaseControls.Button;
using Forms._BaseControls.Label;
using Forms._BaseControls.Picker;
using Forms._BaseControls.TextBox;
using Forms.Einrichtung;
using Forms.Notifications;
using WindowsControlLibrary.BaseControls.ListViewControl;
using WindowsControlLibrary.Benutzerverwaltung;

namespace FormsExample
{
    /// <summary>
    /// Zeigt die Steuerelemente von 001_Forms, je Gruppe eine Registerkarte. Eine weitere Gruppe ist ein
    /// weiterer Eintrag in Seiten.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Each factory is called exactly once, in this order, when Main builds the tabs. The title
        /// becomes both the tab text and the TabPage Name, so page names are unique only as long as
        /// titles are.
        /// </summary>
        public static readonly List<(string Titel, Func<Control> Seite)> Seiten = new List<(string, Func<Control>)>
        {
            ("Textfelder", Textfelder),
            ("Listen", Listen),
            ("Auswahllisten", Auswahllisten.Seite),
            ("SQL-Liste", Datenbankseiten.SqlListe),
            ("E-Mail-Vorschläge", Datenbankseiten.EmailVorschläge),
            ("Bildbearbeitung", Datenbankseiten.Bildbearbeitung),
            ("KI-Chatbot", KIChatbot.Seite),
        };

        /// <summary>
        /// Windows Forms needs the UI thread in a single-threaded apartment, for example for
        /// clipboard, drag and drop and common dialogs.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // Verbindung nach den Einstellungen BACKOFFICE_DB_* (siehe README), dann der Benutzer.
            DbConnection.Current = new DbConnection();
            // The user is created from DbConnection.Current, so the connection must be set first.
            User.Current = new User(DbConnection.Current, IsoCode.de);

            // Fehler in Ereignissen (z. B. die Windows-Aufrufe aus user32.dll unter Mono) ins Protokoll statt zum Abbruch.
            Trace.Listeners.Add(new ConsoleTraceListener(true));
            // Attached before Application.Run, so an exception thrown inside an event handler of
            // the message loop reaches VerweisManager.SendeAusnahme instead of the default error
            // dialog.
            Application.ThreadException += (s, e) => VerweisManager.SendeAusnahme(e.Exception);
            // Must run before the first control is created, otherwise the controls below keep the
            // classic look.
            Application.EnableVisualStyles();
            var tabs = new TabControl { Dock = DockStyle.Fill, Name = "tabs" };
            foreach (var (titel, seite) in Seiten)
            {
                var page = new TabPage(titel) { Name = titel };
                // Each page holds exactly one root control, the one its factory returns.
                page.Controls.Add(seite());
                tabs.TabPages.Add(page);
            }
            var form = new Form { Text = "Forms-Beispiel", ClientSize = new Size(760, 520), Name = "hauptfenster" };
            form.Controls.Add(tabs);
            // Blocks until the main form is closed. Main then returns and the process ends.
            Application.Run(form);
        }

        /// <summary>
        /// Fügt knöpfe einen Knopf hinzu, der beim Klick klick ausführt.
        /// </summary>
        internal static void Knopf(Control knöpfe, string name, string text, Action klick)
        {
            // AutoSize lets the text decide the width. Position comes from the layout of knöpfe, a
            // FlowLayoutPanel in Listen.
            var b = new Button { Name = name, Text = text, AutoSize = true };
            b.Click += (s, e) => klick();
            knöpfe.Controls.Add(b);
        }

        /// <summary>
        /// Top-down flow layout, so controls stack in the order they are added. The shared label
        /// ergebnis is created first so every handler can capture it, but it is added last so it
        /// sits at the bottom.
        /// </summary>
        private static Control Textfelder()
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(8) };
            var ergebnis = new Label { Name = "ergebnis", AutoSize = true, Text = "-" };

            panel.Controls.Add(new HighlightLabel { Name = "highlightLabel", Text = "Maus über mich", AutoSize = true });

            panel.Controls.Add(new TextBoxEx { Name = "textBoxEx", Width = 300, PlatzhalterText = "Suchbegriff eingeben" });

            var itemTextBox = new ItemTextBox { Name = "itemTextBox", Width = 400, MaxItems = 6 };
            // Rebuilds the whole label from every current item, joined with " | ", on each change.
            // It does not append only the newest item.
            itemTextBox.TextChangedAction = c => ergebnis.Text = "Items: " + string.Join(" | ", itemTextBox.Items);
            panel.Controls.Add(itemTextBox);

            panel.Controls.Add(new FenvitoPasswortTextbox { Name = "passwort", Width = 300 });

            // One calendar instance is created per page and reused for every click.
            var kalender = new KalenderForm();
            var datum = new Button { Name = "kalender", Text = "Datum wählen", AutoSize = true };
            // PointToScreen(0, Height) is the button's lower-left corner in screen coordinates.
            // For a 23-pixel-high button at screen point (100, 200), the calendar opens at (100,
            // 223), directly under it.
            datum.Click += (s, e) => kalender.Show(datum.FindForm(), null, datum.PointToScreen(new Point(0, datum.Height)));
            kalender.SelectedValueChanged += (s, e) => ergebnis.Text = "Datum: " + kalender.SelectedValue.ToString("dd.MM.yyyy");
            panel.Controls.Add(datum);

            // FenvitoToolStripButton an eine Eigenschaft gebunden; ein Klick schreibt sie, die Anzeige folgt ihr.
            var schalter = new Schalter { Aktiv = true };
            // Fires on every assignment to Aktiv, including one that writes the same value,
            // because the setter does not compare values.
            schalter.PropertyChanged += (s, e) => ergebnis.Text = "Aktiv: " + schalter.Aktiv;
            var toolStrip = new ToolStrip { Name = "toolStrip", Dock = DockStyle.None };
            var tsButton = new FenvitoToolStripButton { Name = "tsAktiv", Text = "Aktiv", CheckOnClick = true };
            // Binds Checked to Schalter.Aktiv with formatting off. OnPropertyChanged writes a
            // click into Aktiv at once instead of waiting for validation. Because Aktiv starts
            // true, the button starts checked.
            tsButton.DataBindings.Add("Checked", new BindingSource { DataSource = schalter }, "Aktiv", false, DataSourceUpdateMode.OnPropertyChanged);
            toolStrip.Items.Add(tsButton);
            panel.Controls.Add(toolStrip);

            // ToolTipHelper auf einer Fläche: der Tooltip nennt die Mausposition.
            var fläche = new Panel { Name = "tooltipFlaeche", Size = new Size(300, 60), BackColor = Color.Beige, BorderStyle = BorderStyle.FixedSingle };
            // The text is built on each request from the point the helper passes in, so it follows
            // the mouse.
            new ToolTipHelper().Init(fläche, p => $"Position {p.X}, {p.Y}");
            panel.Controls.Add(fläche);

            panel.Controls.Add(ergebnis);
            return panel;
        }

        /// <summary>
        /// Two rows and two columns: the first row takes all height left over and the second row
        /// sizes to the buttons; each column gets half the width.
        /// </summary>
        private static Control Listen()
        {
            var panel = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 2 };
            panel.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));

            var liste = new FenvitoFastListView { Name = "artikelListe", Dock = DockStyle.Fill, FullRowSelect = true, NeuErlaubt = true };
            var chNr = liste.Columns.Add("Nr", 50);
            var chName = liste.Columns.Add("Bezeichnung", 140);
            var chPreis = liste.Columns.Add("Preis", 80);
            liste.InitColumn(chNr, ColumnType.Int, (Artikel a) => a.Nr);
            liste.InitColumn(chName, ColumnType.String, (Artikel a) => a.Bezeichnung);
            // The price column uses its own formatter, "0.00" plus " €". The decimal separator
            // follows the current culture, so 0.10m shows as "0,10 €" under German settings and
            // "0.10 €" under English ones.
            liste.InitColumn(chPreis, new ColumnType<decimal>(p => p.ToString("0.00") + " €", FenvitoColumnTypes.Euro), (Artikel a) => a.Preis);
            liste.InitTooltip((IVirtualItem<Artikel> a) => $"{a.Datensatz.Bezeichnung} kostet {a.Datensatz.Preis:0.00} €");
            liste.InitDatensätze(new[] { new Artikel(3, "Schraube", 0.10m), new Artikel(1, "Hammer", 12.50m), new Artikel(2, "Zange", 8.00m) });

            var profile = new ProfilAuswahlListView { Name = "profile", Dock = DockStyle.Fill };
            // Shared ID counter, also captured by the "Profil hinzufügen" button. The two starting
            // profiles take IDs 1 and 2, so it stands at 3 afterwards.
            int nächsteID = 1;
            foreach (string name in new[] { "Standard", "Buchhaltung" })
                profile.AddProfilAuswahlItem(new Profil(nächsteID++, name));

            var knöpfe = new FlowLayoutPanel { AutoSize = true };
            // Nr comes from the current row count, not from the numbers already present. With the
            // three starting rows, the first inserted article gets Nr 4.
            Knopf(knöpfe, "artikelNeu", "Artikel einfügen", () => liste.InsertNewItem(new Artikel(liste.VirtualItems.Count + 1, "Neuer Artikel", 1m)));
            // Does nothing without a selection. With several rows selected, only the first
            // selected index is deleted.
            Knopf(knöpfe, "artikelLoeschen", "Artikel löschen", () => { if (liste.SelectedIndices.Count > 0) liste.DeleteItem(liste.SelectedIndices[0]); });
            // Arguments are evaluated left to right. With the counter at 3 this creates Profil(3,
            // "Profil 3"), and the increment then leaves the counter at 4 for the next click.
            Knopf(knöpfe, "profilNeu", "Profil hinzufügen", () => profile.AddProfilAuswahlItem(new Profil(nächsteID, "Profil " + nächsteID++)));
            Knopf(knöpfe, "profilEntfernen", "Erstes Profil entfernen", () => profile.RemoveProfilAuswahlItem(0));
            var status = new Label { Name = "listenStatus", AutoSize = true, Text = "-" };
            knöpfe.Controls.Add(status);
            // Lists the Bezeichnung of every selected record, joined by ", ". An empty selection
            // leaves "Gewählt: " with nothing after it.
            liste.SelectedIndexChanged += (s, e) => status.Text = "Gewählt: " + string.Join(", ", liste.SelectedDatensätze.Cast<Artikel>().Select(a => a.Bezeichnung));
            Knopf(knöpfe, "zeilenTooltip", "Tooltip der 1. Zeile", () =>
            {
                var args = new RequestToolTipEventArgs(liste.Items[0]);
                // SubItems[0] is the row's own text (the Nr column), so SubItems[1] is the
                // Bezeichnung column.
                args.SetToolTip("Erster Artikel: " + liste.Items[0].SubItems[1].Text);
                status.Text = "Tooltip der 1. Zeile gesetzt";
            });

            panel.Controls.Add(liste, 0, 0);
            panel.Controls.Add(profile, 1, 0);
            panel.Controls.Add(knöpfe, 0, 1);
            // Lets the button row stretch under both lists instead of only the left one.
            panel.SetColumnSpan(knöpfe, 2);
            return panel;
        }

        /// <summary>
        /// Immutable row record for the article list. The columns read Nr, Bezeichnung and Preis
        /// through the getters passed to InitColumn.
        /// </summary>
        public class Artikel
        {
            public Artikel(int nr, string bezeichnung, decimal preis) { Nr = nr; Bezeichnung = bezeichnung; Preis = preis; }
            public int Nr { get; }
            public string Bezeichnung { get; }
            public decimal Preis { get; }
        }

        public class Profil : IProfilAuswahlItem
        {
            /// <summary>
            /// The description is derived from the name, for example "Buchhaltung" gives "Profil
            /// für Buchhaltung".
            /// </summary>
            public Profil(int id, string bezeichnung) { ProfilID = id; ProfilBezeichnung = bezeichnung; ProfilBeschreibung = "Profil für " + bezeichnung; }
            public int ProfilID { get; }
            public string ProfilBezeichnung { get; }
            public string ProfilBeschreibung { get; }
        }

        /// <summary>
        /// Bindable flag for the tool strip button. The event's property name "Aktiv" must match
        /// the data member named in the binding, or the bound control is not refreshed.
        /// </summary>
        public class Schalter : INotifyPropertyChanged
        {
            /// <summary>
            /// Backing field, false until the object initializer sets Aktiv to true.
            /// </summary>
            private bool aktiv;
            public event PropertyChangedEventHandler PropertyChanged;
            public bool Aktiv
            {
                get { return aktiv; }
                set { aktiv = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Aktiv))); }
            }
        }
    }
}
