using System.Linq;
using System.Windows.Forms;
using DatabaseLibrary;
using WindowsControlLibrary.BaseControls.ListViewControl;

namespace WindowsControlLibrary.BaseControls
{
    /// <summary>
    /// ComboBox, die ihre Einträge aus einer Tabelle (Tabelle, AbfrageID, Abfragespalte, Where) lesen kann.
    /// Ohne Tabelle ist sie eine gewöhnliche ComboBox.
    /// </summary>
    public class FenvitoComboBox : ComboBox
    {
        protected internal DbConnection dbConn;

        /// <summary>
        /// Stand der Füllung; -2 nach dem Füllen aus der Tabelle.
        /// </summary>
        protected internal int openIdx = -1;

        public string Tabelle { get; set; }

        public string AbfrageID { get; set; }

        public string Abfragespalte { get; set; }

        /// <summary>
        /// Filter einschließlich des Schlüsselworts "WHERE ".
        /// </summary>
        public string Where { get; set; }

        public string WhereSpalte { get; set; }

        public object WhereWert { get; set; }

        /// <summary>
        /// Die Einträge sind Wertpaare aus ID und Text (siehe Laden).
        /// </summary>
        public bool IDCombobox { get; set; }

        public bool FireDirtyOn { get; set; }

        public bool Protected { get; set; }

        /// <summary>
        /// ID des gewählten Wertpaars, 0 ohne Auswahl.
        /// </summary>
        public int SelectedID
        {
            get { return (SelectedItem as Wertpaar)?.Zahl ?? 0; }
            set { SelectedItem = Items.OfType<Wertpaar>().FirstOrDefault(w => w.Zahl == value); }
        }

        /// <summary>
        /// Füllt die Liste mit Wertpaaren aus AbfrageID und Abfragespalte der Tabelle; MitLeerEintrag stellt
        /// einen leeren Eintrag mit der ID 0 voran.
        /// </summary>
        public void Laden(bool MitLeerEintrag)
        {
            Items.Clear();
            DisplayMember = nameof(Wertpaar.Wert);
            if (MitLeerEintrag)
                Items.Add(new Wertpaar(0, ""));
            using (DataReaderEx reader = dbConn.getResultReaderEx("SELECT " + AbfrageID + ", " + Abfragespalte + " FROM " + Tabelle + (Where == null ? "" : " " + Where)))
            {
                while (reader.Read())
                    Items.Add(new Wertpaar(reader.GetInt32(0), reader.GetString(1)));
            }
        }
    }
}
