/*
 * Tests four small WinForms pieces: a label that highlights while the mouse is over it, a
 * tool-strip button whose Checked state is bound to an object, a calendar popup form, and a helper
 * that asks a callback for tooltip text after a delay. Each test builds its controls inside
 * Ui.Run, names protected event methods such as OnMouseEnter as strings in Ui.Call, and then
 * checks the visible state. Only the tooltip test shares locals between the callback and the test
 * thread, and it waits in rounds of Ui.Pump.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Forms._BaseControls.Button;
using Forms._BaseControls.Label;
using Forms._BaseControls.Picker;
using Forms.Notifications;
using Xunit;

namespace Forms.Tests
{
    public class ControlTests
    {
        [Fact]
        public void HighlightLabel_HebtBeimEintretenHervorUndStelltBeimVerlassenWiederHer()
        {
            Ui.Run(() =>
            {
                // The start values differ from the highlight state, so the leave step can show
                // that both the back colour and the border style return to what was set here.
                var label = new HighlightLabel { Text = "Maus", BackColor = Color.White, BorderStyle = BorderStyle.None };
                var form = Ui.Zeigen(label);
                Ui.Call(label, "OnMouseEnter", EventArgs.Empty);
                // Entering must switch to this fixed colour and to a 3D border.
                Assert.Equal(Color.FromArgb(216, 223, 229), label.BackColor);
                Assert.Equal(BorderStyle.Fixed3D, label.BorderStyle);
                Ui.Call(label, "OnMouseLeave", EventArgs.Empty);
                Assert.Equal(Color.White, label.BackColor);
                Assert.Equal(BorderStyle.None, label.BorderStyle);
                form.Close();
            });
        }

        /// <summary>
        /// A plain property without change notification; the binding below writes clicks into it.
        /// </summary>
        public class Schalter
        {
            public bool Aktiv { get; set; }
        }

        [Fact]
        public void FenvitoToolStripButton_ÜbernimmtDenGebundenenWert_UndSchreibtKlicksZurück()
        {
            Ui.Run(() =>
            {
                var schalter = new Schalter { Aktiv = true };
                var button = new FenvitoToolStripButton { Text = "Aktiv", CheckOnClick = true };
                // Formatting is off and the update mode is OnPropertyChanged, so every change of
                // Checked reaches Aktiv at once.
                button.DataBindings.Add("Checked", new BindingSource { DataSource = schalter }, "Aktiv", false, DataSourceUpdateMode.OnPropertyChanged);
                var toolStrip = new ToolStrip();
                toolStrip.Items.Add(button);
                var form = Ui.Zeigen(toolStrip);
                Assert.True(button.Checked);
                // CheckOnClick toggles Checked on each click: true becomes false, then true again,
                // and the bound Aktiv follows both times.
                button.PerformClick();
                Assert.False(schalter.Aktiv);
                button.PerformClick();
                Assert.True(schalter.Aktiv);
                form.Close();
            });
        }

        [Fact]
        public void KalenderForm_AuswahlMitReturn_EscapeSchließtOhneAuswahl()
        {
            Ui.Run(() =>
            {
                var owner = Ui.Zeigen(new Panel());
                var kalender = new KalenderForm();
                int gewählt = 0;
                // Counts SelectedValueChanged raisings, so the test can tell a close without a
                // choice from a confirmed choice.
                kalender.SelectedValueChanged += (s, e) => gewählt++;

                kalender.Show(owner, new DateTime(2026, 3, 15), new Point(40, 40));
                Assert.True(kalender.Visible);
                Assert.Equal(new DateTime(2026, 3, 15), kalender.SelectedValue);
                Assert.Equal(new Point(40, 40), kalender.Location);

                // Escape must hide the form and raise no selection event, which leaves the counter
                // at 0.
                Ui.Call(kalender.FenvitoMonthCalendar, "OnKeyDown", new KeyEventArgs(Keys.Escape));
                Assert.False(kalender.Visible);
                Assert.Equal(0, gewählt);

                // A null date makes the form start on DateTime.Today.
                kalender.Show(owner, null, new Point(40, 40));
                Assert.Equal(DateTime.Today, kalender.SelectedValue);
                kalender.FenvitoMonthCalendar.SetDate(new DateTime(2026, 4, 1));
                Ui.Call(kalender.FenvitoMonthCalendar, "OnKeyDown", new KeyEventArgs(Keys.Return));
                Assert.False(kalender.Visible);
                // After Return at least one raising is required, not exactly one.
                Assert.True(gewählt >= 1);
                Assert.Equal(new DateTime(2026, 4, 1), kalender.SelectedValue);
                kalender.Dispose();
                owner.Close();
            });
        }

        [Fact]
        public void ToolTipHelper_ZeigtVerzögertDenTextDesRückrufs_UndVersteckt()
        {
            // Written by the callback and read by the test thread afterwards.
            Point? angefragt = null;
            bool imUiThread = false;
            Panel panel = null;
            // Steuerelemente entstehen wie im Programm auf dem UI-Thread: baute der Test-Thread unter Mono das erste, blieben
            // danach BeginInvoke und await-Fortsetzungen des UI-Threads liegen
            Form form = Ui.Run(() =>
            {
                panel = new Panel { Size = new Size(200, 100), Location = new Point(20, 20) };
                var helper = new ToolTipHelper();
                var f = Ui.Zeigen(panel);
                helper.Init(panel, p =>
                {
                    angefragt = p;
                    imUiThread = !panel.InvokeRequired;
                    return "Position " + p.X;
                });
                Cursor.Position = panel.PointToScreen(new Point(50, 30));
                Ui.Call(panel, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 50, 30, 0));
                return f;
            });
            // The callback must not run during the mouse move itself, because the text is fetched
            // only after a delay.
            Assert.Null(angefragt);
            // At most 40 rounds of Ui.Pump(50), stopping as soon as the callback has reported a
            // point.
            for (int i = 0; i < 40 && angefragt == null; i++)
                Ui.Pump(50);
            // The callback receives the client point of the mouse move, 50,30, not the screen
            // position that was set on Cursor.
            Assert.Equal(new Point(50, 30), angefragt);
            Assert.True(imUiThread);

            // Ein Klick versteckt den Tooltip und hält den Timer an.
            Ui.Run(() => Ui.Call(panel, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 50, 30, 0)));
            // Cleared so that any later call of the callback would show up; after 1200 ms of
            // waiting it must still be null.
            angefragt = null;
            Thread.Sleep(1200);
            Ui.Pump();
            Assert.Null(angefragt);
            Ui.Run(form.Close);
        }
    }
}
