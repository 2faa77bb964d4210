/*
 * Subclasses of Button, Label and MonthCalendar, each adding nothing to its base.
 */
using System.Windows.Forms;

namespace WindowsControlLibrary.BaseControls
{
    public class FenvitoButton : Button
    {
    }

    public class FenvitoLabel : Label
    {
    }

    public class FenvitoMonthCalendar : MonthCalendar
    {
    }
}
