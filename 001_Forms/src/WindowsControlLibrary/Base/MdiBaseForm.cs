using System.Windows.Forms;
using Fenvito.Security.Basis;
using WindowsControlLibrary.Benutzerverwaltung;

namespace WindowsControlLibrary.Base
{
    /// <summary>
    /// Fenster im MDI-Hauptfenster des Programms. Es trägt den Lizenztyp und die Rolle, die es verlangt.
    /// </summary>
    public class MdiBaseForm : Form
    {
        public MdiBaseForm(LizenzTyp Lizenz, Rolle Rolle)
        {
            this.Lizenz = Lizenz;
            this.Rolle = Rolle;
        }

        public LizenzTyp Lizenz { get; }

        public Rolle Rolle { get; }
    }
}
