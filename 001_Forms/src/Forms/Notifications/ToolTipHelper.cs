/*
 * Shows a tooltip for a control after the mouse rests for half a second, using text that a
 * callback builds for that point. Init must be called first, because it creates the timer and
 * wires the mouse, focus and scroll events that the other members rely on. A mouse move hides the
 * tip, restarts the timer and stores the point. The timer callback then runs on the UI thread,
 * asks the callback for text and shows it 20 pixels below the point. Clicks, the wheel, scrolling,
 * focus loss and form deactivation all hide the tip.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;

using WindowsControlLibrary.Benutzerverwaltung;
using WindowsControlLibrary.BaseControls;
using Daten;

using WindowsControlLibrary.Base.Helper;

namespace Forms.Notifications
{
    public class ToolTipHelper
    {
        private Control control;
        private Func<Point, string> ladeTooltipText = null;
        private readonly ToolTip toolTip = new ToolTip();
        /// <summary>
        /// Client coordinates of the last rest point. The mouse handler, the timer callback and the
        /// Popup sizing all share it.
        /// </summary>
        private Point tooltipPosition = Point.Empty;
        /// <summary>
        /// The form is cached on the first tick so its Deactivate handler is attached only once.
        /// </summary>
        Form elter = null;

        private System.Threading.Timer timerToolTip;

        /// <summary>
        /// True while a countdown is pending. Any move during that time, even one pixel, restarts
        /// the countdown from the new point.
        /// </summary>
        private bool timerEnabled = false;

        /// <summary>
        /// This is the per-axis tolerance once the tip is up. From (10,10), a move to (13,12) keeps
        /// the tip; a move to (14,10) hides it.
        /// </summary>
        public const int BEWEGEPIXEL = 3;

        public ToolTipHelper()
        {
        }

        public void Init(Control Control, Func<Point, string> LadeTooltipText, params ScrollBar[] ScrollBars)
        {
            // The timer is created stopped and only starts on a mouse move.
            timerToolTip = new System.Threading.Timer(timerToolTip_Tick, null, Timeout.Infinite, Timeout.Infinite);

            control = Control;
            ladeTooltipText = LadeTooltipText;
            control.MouseMove += Control_MouseMove;
            control.MouseWheel += (sender, e) => { VersteckeToolTip(); };
            control.MouseDown += (sender, e) => { VersteckeToolTip(); };
            control.MouseUp += (sender, e) => { VersteckeToolTip(); };
            control.LostFocus += (sender, e) => { VersteckeToolTip(); };
            control.MouseLeave += (sender, e) =>
            {
                // The tip is hidden on leave only if the cursor is no longer exactly at the stored
                // point.
                if (control.PointToClient(Control.MousePosition) != tooltipPosition)
                    VersteckeToolTip();
            };

            toolTip.Popup += (sender, e) =>
            {
                // A tip wider than the working area is narrowed to that width and made taller by
                // the same ratio times 1.3, at least 50 and at most the area height. For example,
                // 2000x20 in a 1000x800 area becomes 1000x52.
                var workingArea = Screen.GetWorkingArea(control.PointToScreen(tooltipPosition));

                if (e.ToolTipSize.Width > workingArea.Width)
                    e.ToolTipSize = new Size(workingArea.Size.Width,
                        Math.Min(workingArea.Size.Height, Math.Max(50,
                        (int)((double)e.ToolTipSize.Width * e.ToolTipSize.Height / workingArea.Size.Width * 1.3))));
            };

            foreach (ScrollBar s in ScrollBars)
                s.Scroll += (sender, e) => { VersteckeToolTip(); };
        }

        public void VersteckeToolTip()
        {
            // Errors are swallowed, including the null timer if this runs before Init.
            try
            {
                timerEnabled = false;
                timerToolTip.Change(Timeout.Infinite, Timeout.Infinite);
                toolTip.Hide(control);
            }
            catch { }
        }

        private void Control_MouseMove(object sender, EventArgs e)
        {
            var mp = control.PointToClient(Control.MousePosition);
            if (timerEnabled || Math.Abs(mp.X - tooltipPosition.X) > BEWEGEPIXEL || Math.Abs(mp.Y - tooltipPosition.Y) > BEWEGEPIXEL)
            {
                VersteckeToolTip();
                // The period is 500 too, but each tick starts by calling VersteckeToolTip, which
                // stops the timer. So it fires once per start.
                timerToolTip.Change(500, 500);
                timerEnabled = true;
                tooltipPosition = mp;
            }
        }

        /// <summary>
        /// Methode, die der Timer nach Ablauf der festgelegten Zeit ausführt.
        /// </summary>
        /// <param name="Status">Wird nicht verwendet.</param>
        private void timerToolTip_Tick(object Status)
        {
            // System.Threading.Timer calls back on a thread-pool thread, so all control access is
            // wrapped in InvokeIfRequired.
            InvokeHelper.InvokeIfRequired(() =>
            {
                VersteckeToolTip();

                try
                {
                    if (control.IsDisposed || control.Disposing)
                        return;

                    // FindForm can return null here. In that case the lookup is tried again on the
                    // next tick.
                    if (elter is null)
                    {
                        var form = control.FindForm();

                        if (form != null)
                        {
                            elter = form;

                            elter.Deactivate += (sender, e) =>
                            {
                                VersteckeToolTip();
                            };
                        }
                    }

                    // Nothing is shown once the rest point lies outside the client area.
                    if (control.ClientRectangle.Contains(tooltipPosition))
                    {
                        try
                        {
                            string tootipdetails = ladeTooltipText(tooltipPosition);

                            // A null result from the callback means no tooltip for this point.
                            if (tootipdetails != null)
                                toolTip.Show(tootipdetails, control, tooltipPosition.X, (tooltipPosition.Y + 20));
                        }
                        catch (Exception ex)
                        {
                            // Exceptions from the text callback are reported with the control's
                            // name rather than thrown.
                            VerweisManager.SendeAusnahme(ex, ZusatzInfo: $"ToolTipHelper Control {control.Name}");
                        }
                    }
                }
                catch { }
            });
        }

    }
}
