/*
 * A borderless popup form with a month calendar for picking one date. The owner calls Show with an
 * optional preset date and a position. Picking a date or pressing Enter hides the form and raises
 * SelectedValueChanged, and SelectedValue then gives the chosen day. Escape only hides it.
 */
using Daten;
using System;
using WindowsControlLibrary.Benutzerverwaltung;
using System.Windows.Forms;
using System.Drawing;

using WindowsControlLibrary.BaseControls;

using System.Resources;

namespace Forms._BaseControls.Picker
{
    public partial class KalenderForm : Form
    {
        public KalenderForm()
        {
            InitializeComponent();
        }

        public DateTime SelectedValue
        {
            // MaxSelectionCount is 1, so the selection start is the whole selection.
            get { return fenvitoMonthCalendar.SelectionStart; }
        }

        public FenvitoMonthCalendar FenvitoMonthCalendar
        {
            get { return fenvitoMonthCalendar; }
        }

        public void Show(IWin32Window Owner, DateTime? SelectedValue, Point Location)
        {
            try
            {
                // A null preset selects today. Setting both start and end keeps the selection to
                // one day.
                fenvitoMonthCalendar.SelectionStart = SelectedValue ?? DateTime.Today;
                fenvitoMonthCalendar.SelectionEnd = SelectedValue ?? DateTime.Today;

                // Show(Owner) runs only while the form is hidden, and the form then takes the
                // calendar's size. A call on an already visible form just refocuses and moves it.
                if (!Visible)
                {
                    Show(Owner);

                    this.Size = fenvitoMonthCalendar.Size;
                }

                this.Focus();
                this.Location = Location;
            }
            catch (Exception Ex)
            {
                // Errors are reported and not rethrown, so the caller continues as if the popup
                // were shown.
                VerweisManager.SendeAusnahme(Ex);
            }
        }

        #region EventHandler
        public event EventHandler SelectedValueChanged;
        #endregion

        #region Events

        private void fenvitoMonthCalendar_DateSelected(object sender, DateRangeEventArgs e)
        {
            // The form is hidden before the event is raised, so handlers already see it closed.
            Hide();
            if (SelectedValueChanged != null)
                SelectedValueChanged(this, EventArgs.Empty);
        }

        private void fenvitoMonthCalendar_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Return)
            {
                // Null arguments are fine here because the handler does not read them.
                fenvitoMonthCalendar_DateSelected(null, null);
            }

            if (e.KeyData == Keys.Escape)
            {
                Hide();
            }
        }
        #endregion
    }
}
