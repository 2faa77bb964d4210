using System;
using System.Linq;
using System.Windows.Forms;

namespace WindowsControlLibrary.Base.Helper
{
    public static class InvokeHelper
    {
        /// <summary>
        /// Führt die Aktion im Oberflächen-Thread aus. Aus einem anderen Thread (z. B. einem Timer) wird über
        /// ein offenes Formular dorthin gewechselt; ohne offenes Formular läuft sie im aufrufenden Thread.
        /// </summary>
        public static void InvokeIfRequired(Action Aktion)
        {
            Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.IsHandleCreated && !f.IsDisposed);
            if (form != null && form.InvokeRequired)
                form.Invoke(Aktion);
            else
                Aktion();
        }
    }
}
