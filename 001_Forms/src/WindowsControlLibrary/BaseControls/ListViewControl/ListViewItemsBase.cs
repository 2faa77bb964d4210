using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;

namespace WindowsControlLibrary.BaseControls.ListViewControl
{
    /// <summary>
    /// Die Zeilen einer virtuellen Liste (ohne die "Neu"-Zeile); eine Zeile wird beim Zugriff gebaut.
    /// </summary>
    public class ListViewItemsBase : IReadOnlyList<ListViewItem>
    {
        private readonly List<IVirtualItem> virtualItems;

        public ListViewItemsBase(List<IVirtualItem> VirtualItems)
        {
            virtualItems = VirtualItems;
        }

        public int Count => virtualItems.Count;

        public ListViewItem this[int Index] => virtualItems[Index].LoadLvi();

        public IEnumerator<ListViewItem> GetEnumerator()
        {
            return virtualItems.Select(v => v.LoadLvi()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Die ausgewählten Zeilen einer virtuellen Liste.
    /// </summary>
    public class SelectedItemsBase : ReadOnlyCollection<ListViewItem>
    {
        public SelectedItemsBase(List<ListViewItem> Items) : base(Items)
        {
        }
    }
}
