/*
 * A UserControl subclass that adds no members of its own.
 */
using System.Windows.Forms;

namespace WindowsControlLibrary.Base
{
    public class FenvitoUserControl : UserControl
    {
    }
}
