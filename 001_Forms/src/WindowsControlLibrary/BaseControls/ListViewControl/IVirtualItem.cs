using System.Windows.Forms;
using DatabaseLibrary;

namespace WindowsControlLibrary.BaseControls.ListViewControl
{
    /// <summary>
    /// Eine Zeile einer virtuellen Liste: der Datensatz und die bei Bedarf gebaute ListViewItem-Zeile.
    /// </summary>
    public interface IVirtualItem
    {
        object Datensatz { get; }
        ListViewItem Lvi { get; }
        bool LviLoaded { get; }

        /// <summary>
        /// Die aktuelle Zeile des Readers, solange die Zeile aus der Datenbank gebaut wird.
        /// </summary>
        DataReaderEx DR { get; }

        void Select(bool EnsureVisible = true);
        ListViewItem LoadLvi();
        void Unload();
    }

    public interface IVirtualItem<TDatensatz> : IVirtualItem
    {
        new TDatensatz Datensatz { get; }
    }
}
