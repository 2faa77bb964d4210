using System.Windows.Forms;
using Fenvito.Security.Basis;
using WindowsControlLibrary.Benutzerverwaltung;

namespace WindowsControlLibrary.Base
{
    /// <summary>
    /// Fenster im MDI-Hauptfenster des Programms. Es trägt den Lizenztyp, den es verlangt.
    /// </summary>
    public class MdiBaseForm : Form
    {
        public MdiBaseForm(LizenzTyp Lizenz, Rolle Rolle)
        {
            this.Lizenz = Lizenz;
        }

        public LizenzTyp Lizenz { get; }
    }
}
