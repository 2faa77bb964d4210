/*
 * Lists the kinds of display a list column can have; numbering starts at 1, so the default value 0
 * matches none of them.
 */
using DatabaseLibrary;
using System.Linq.Expressions;
using System.Windows.Forms;
using WindowsControlLibrary.SpecialControls;

namespace WindowsControlLibrary.BaseControls.ListViewControl
{
    public enum FenvitoColumnTypes
    {
        Standard = 1,
        Zahl,
        Euro,
        Datum_Zeit,
        Datum_Kurz,
    }
}
