using Daten;
using DatabaseLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using WindowsControlLibrary.Base;
using WindowsControlLibrary.Benutzerverwaltung;
using WindowsControlLibrary.Globalization;

namespace Forms._BaseControls.VervollständigungsListBox
{
    /// <summary>
    /// Wiederverwendbare *Email-Empfelungs"*Dropdown*" für beliebige Textboxen, ersetzt die kurzlebige Windowsklasse CVervollstaendigungsListBox aus CommonDialogs.
    /// </summary>
    public partial class VervollständigungsListBox : FenvitoUserControl
    {
        /// <summary>
        /// Cache of all known addresses; empty means not yet loaded, so a database with no
        /// addresses is queried again on every call.
        /// </summary>
        private System.Collections.Generic.List<string> emailAdressenList = new System.Collections.Generic.List<string>();
        private bool erstesMal = true;

        /// <summary>
        /// Gibt an, ob die ListBox den Fokus hat.
        /// </summary>
        public bool LBFocused
        {
            get { return lbEmails.Focused; }
        }

        /// <summary>
        /// Gibt die Items der ListBox zurück.
        /// </summary>
        public ListBox.ObjectCollection Items
        {
            get { return lbEmails.Items; }
        }

        /// <summary>
        /// Gibt die Höhe eines Items der ListBox zurück.
        /// </summary>
        public int ItemHeight
        {
            get { return lbEmails.ItemHeight; }
        }

        /// <summary>
        /// Gibt das aktuell ausgewählte Item der ListBox zurück.
        /// </summary>
        public object SelectedItem
        {
            get
            {
                return lbEmails.SelectedItem;
            }
        }

        /// <summary>
        /// Verwendetes Steuerelement für den dazugehörigen Text
        /// Kann alles sein, was einfachen Text darstellt.
        /// Gezoogen von CommonDialogs
        /// </summary>
        public Control Control;

        /// <summary>
        /// Enthält die zuletzt bearbeitete Email als Info für Anwender.
        /// </summary>
        public string email = string.Empty;

        /// <summary>
        /// Eine neue Email-Erkennung und -Empfehlung, die von CommonDialogs aus übertragen wurde, doch in Forms funktioniert.
        /// Es lade beim ersten mal alle für möglich Emails von diversen Tabellen und fügt sie der Gesammtliste hinzu. 
        /// </summary>
        public VervollständigungsListBox()
        {
            InitializeComponent();

            // Without a current user (for example in the designer) no handlers are attached, so
            // the list stays inert.
            if (User.Current == null)
                return;

            lbEmails.Click += zlbEmails_Click;
            lbEmails.KeyDown += zlbEmails_KeyDown;

            // Losing focus hides the drop-down, so clicking anywhere else closes it.
            lbEmails.LostFocus += (s, e) =>
            {
                this.Visible = false;
            };

            lbEmails.TabStattEnter = false;
        }

        /// <summary>
        /// Filtert die Email-Liste nach der zuletzt eingegebenen Adresse und zeigt passende Vorschläge an.
        /// </summary>
        public void EmpfehlenEmailAdresse(string emailAusFormular)
        {
            // Loads lazily on first use rather than in the constructor, so the query only runs
            // when the user actually types.
            if (emailAdressenList.Count == 0)
            {
                LadeEmailAdressenAusDatenbank();
            }

            // Throws if emailAusFormular is null; the null check below only sees the trimmed
            // result.
            string eingegebeneEmail = emailAusFormular.Trim();

            if (eingegebeneEmail != null && eingegebeneEmail.Contains(";"))
            {
                // Nur den letzten Abschnitt nach dem letzten Semikolon verwenden
                eingegebeneEmail = eingegebeneEmail.Substring(eingegebeneEmail.LastIndexOf(';') + 1).Trim();
            }

            if (string.IsNullOrEmpty(eingegebeneEmail))
            {
                this.Visible = false;
                return;
            }

            // Substring match ignoring case, like the de-duplication, capped at 20 suggestions;
            // since the cache is sorted, these are the first 20 in alphabetical order.
            List<string> filtered = emailAdressenList
                .Where(email => email.IndexOf(eingegebeneEmail, StringComparison.OrdinalIgnoreCase) >= 0)
                .Take(20)
                .ToList();

            lbEmails.Items.Clear();
            lbEmails.Items.AddRange(filtered.ToArray());

            if (lbEmails.Items.Count > 0)
            {
                Visible = true;
            }
            else
            {
                this.Visible = false;
            }

            // The height shows at most 5 rows; with 8 matches it is 5 * 15 + 2 = 77, the extra 2
            // pixels leave room for the border. With no matches the height is 2 while hidden.
            int maxVisibleRows = 5;
            lbEmails.ItemHeight = 15;

            int visibleRows = Math.Min(filtered.Count, maxVisibleRows);
            this.Height = (visibleRows * lbEmails.ItemHeight) + 2;

            lbEmails.BorderStyle = BorderStyle.FixedSingle;
        }

        /// <summary>
        /// Fokussiert die ListBox und setzt die Auswahl auf das erste Element.
        /// </summary>
        public void FocusListBox()
        {
            lbEmails.Focus();

            if (lbEmails.Items.Count > 0)
                lbEmails.SelectedIndex = 0;
        }

        /// <summary>
        /// Lädt die Email-Adressen aus verschiedenen Tabellen, sofern sie noch nicht geladen sind.
        /// Mit Semikolon getrennte Einträge werden in einzelne Adressen aufgeteilt.
        /// </summary>
        /// <remarks>
        /// Das Ergebnis ist alphabetisch sortiert und ohne Dubletten.
        /// </remarks>
        public List<string> LadeEmailAdressenAusDatenbank()
        {
            // Returns the same cached list instance, so callers that modify it change the
            // suggestions.
            if (emailAdressenList.Count > 0)
            {
                return emailAdressenList;
            }

            var emailSet = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            // UNION ALL keeps duplicates from the database; they are removed by the set below.
            // Empty, blank and '0' values are filtered out in SQL.
            string query = @"
        Select aEmail AS Email FROM angehoerige WHERE aEmail IS NOT NULL AND TRIM(aEmail) <> '' AND aEmail <> '0' UNION ALL
        Select aEMail AS Email FROM ansprechpartner WHERE aEMail IS NOT NULL AND TRIM(aEMail) <> '' AND aEMail <> '0' UNION ALL
        Select bPerEmail AS Email FROM ansprechpartner WHERE bPerEmail IS NOT NULL AND TRIM(bPerEmail) <> '' AND bPerEmail <> '0' UNION ALL
        Select aEMail AS Email FROM bank WHERE aEMail IS NOT NULL AND TRIM(aEMail) <> '' AND aEMail <> '0' UNION ALL
        Select aEmail AS Email FROM bereiche WHERE aEmail IS NOT NULL AND TRIM(aEmail) <> '' AND aEmail <> '0' UNION ALL
        Select aEmail AS Email FROM elstereinrichtung WHERE aEmail IS NOT NULL AND TRIM(aEmail) <> '' AND aEmail <> '0' UNION ALL
        Select EMAIL_Adresse AS Email FROM finanzaemter WHERE EMAIL_Adresse IS NOT NULL AND TRIM(EMAIL_Adresse) <> '' AND EMAIL_Adresse <> '0' UNION ALL
        Select EMAIL_Adresse_neuerDS AS Email FROM finanzaemter WHERE EMAIL_Adresse_neuerDS IS NOT NULL AND TRIM(EMAIL_Adresse_neuerDS) <> '' AND EMAIL_Adresse_neuerDS <> '0' UNION ALL
        Select aEmail AS Email FROM kontaktadressen WHERE aEmail IS NOT NULL AND TRIM(aEmail) <> '' AND aEmail <> '0' UNION ALL
        Select aEmail AS Email FROM kunden WHERE aEmail IS NOT NULL AND TRIM(aEmail) <> '' AND aEmail <> '0' UNION ALL
        Select aEmail AS Email FROM lagerort WHERE aEmail IS NOT NULL AND TRIM(aEmail) <> '' AND aEmail <> '0' UNION ALL
        Select aEMail AS Email FROM leiharbeiter WHERE aEMail IS NOT NULL AND TRIM(aEMail) <> '' AND aEMail <> '0' UNION ALL
        Select aPrivEMail AS Email FROM leiharbeiter WHERE aPrivEMail IS NOT NULL AND TRIM(aPrivEMail) <> '' AND aPrivEMail <> '0' UNION ALL
        Select aEmail AS Email FROM mandant WHERE aEmail IS NOT NULL AND TRIM(aEmail) <> '' AND aEmail <> '0' UNION ALL
        Select aEMail AS Email FROM personal WHERE aEMail IS NOT NULL AND TRIM(aEMail) <> '' AND aEMail <> '0' UNION ALL
        Select aPrivEMail AS Email FROM personal WHERE aPrivEMail IS NOT NULL AND TRIM(aPrivEMail) <> '' AND aPrivEMail <> '0' UNION ALL
        Select aEmail AS Email FROM posteintraege WHERE aEmail IS NOT NULL AND TRIM(aEmail) <> '' AND aEmail <> '0' UNION ALL
        Select aEmail AS Email FROM transportdienste WHERE aEmail IS NOT NULL AND TRIM(aEmail) <> '' AND aEmail <> '0' UNION ALL
        Select aEmail AS Email FROM USER WHERE aEmail IS NOT NULL AND TRIM(aEmail) <> '' AND aEmail <> '0'
    ";
            using (IDataReaderEx reader = DbConnection.Current.getResultReaderEx(query))
            {
                while (reader.Read())
                {
                    // A single column may hold several addresses separated by ';', so each value
                    // is split and trimmed before being added.
                    string emailText = reader.GetString(0);
                    if (!string.IsNullOrWhiteSpace(emailText))
                    {
                        string[] tokens = emailText.Split(';');
                        foreach (string email in tokens)
                        {
                            string trimmedEmail = email.Trim();
                            if (!string.IsNullOrEmpty(trimmedEmail))
                            {
                                emailSet.Add(trimmedEmail);
                            }
                        }
                    }
                }
            }

            // Sorted case-insensitively so the Take(20) filter shows suggestions in alphabetical
            // order.
            emailAdressenList = emailSet.OrderBy(e => e, StringComparer.OrdinalIgnoreCase).ToList();
            return emailAdressenList;
        }

        /// <summary>
        /// Wird im Click-Event genutzt damit das korrekte Element in der Textbox eingefügt wird.
        /// </summary>
        public void vervollständigen()
        {
            // Nothing is inserted when no entry is selected, and the drop-down stays open.
            if (lbEmails.SelectedItem == null)
                return;

            // The last item is removed first, because leaving the text box with a half-typed
            // address has already turned that text into an item; the selected suggestion replaces
            // it.
            if (Control is Forms._BaseControls.TextBox.ItemTextBox itemTextBox)
            {
                // Falls der andere (letzte) Wert nur angefangen wird aber nicht final gepastet wurde, wird der erste Eintrag bei Verwendung von Enter, rausgelöscht.
                itemTextBox.LetzteItemLöschen();

                itemTextBox.AddItem(lbEmails.SelectedItem.ToString());

                Visible = false;   // Schließt die Dropdown nach der Auswahl.
                itemTextBox.Focus();

                return;
            }

            Visible = false; // Schließt die Dropdown nach der Auswahl.
        }
        #region Events

        private void zlbEmails_Click(object sender, EventArgs e)
        {
            vervollständigen();
        }
        private void zlbEmails_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter and F2 both accept the selected suggestion, like a mouse click.
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.F2)
            {
                vervollständigen();
            }
        }
        #endregion
    }
}
