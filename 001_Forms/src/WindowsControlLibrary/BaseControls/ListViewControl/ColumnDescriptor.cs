using System;
using System.Windows.Forms;

namespace WindowsControlLibrary.BaseControls.ListViewControl
{
    /// <summary>
    /// Eine Spalte einer FenvitoFastListView: ihr Kopf, ihre Art und wie ihr Wert aus einer Zeile entsteht.
    /// </summary>
    public abstract class ColumnDescriptor
    {
        protected ColumnDescriptor(ColumnHeader ColumnHeader, ColumnType ColumnType, int SqlSelectIndex)
        {
            this.ColumnHeader = ColumnHeader;
            this.ColumnType = ColumnType;
            this.SqlSelectIndex = SqlSelectIndex;
        }

        public ColumnHeader ColumnHeader { get; }

        public ColumnType ColumnType { get; }

        /// <summary>
        /// Position der Spalte im SELECT (0-basiert).
        /// </summary>
        public int SqlSelectIndex { get; }

        /// <summary>
        /// SQL-Ausdruck, nach dem statt der Position sortiert wird, oder null.
        /// </summary>
        public string CustomSortColumn { get; set; }

        /// <summary>
        /// Schreibt den Text der Spalte (höchstens MaxColumnLength Zeichen) in die Zeile.
        /// </summary>
        public abstract void HandleLvi(IVirtualItem Item, int? MaxColumnLength);

        /// <summary>
        /// Der ungekürzte Text der Spalte.
        /// </summary>
        public abstract string GetFormattedText(IVirtualItem Item);

        public abstract object GetSortValue(IVirtualItem Item);
    }

    public class ColumnDescriptor<TDatensatz, TValue> : ColumnDescriptor
    {
        private readonly ColumnType<TValue> columnType;
        private readonly Func<IVirtualItem<TDatensatz>, TValue> valuePath;
        private readonly Action<IVirtualItem<TDatensatz>, ListViewItem.ListViewSubItem, TValue> lvsiAction;

        public ColumnDescriptor(ColumnHeader ColumnHeader, ColumnType<TValue> ColumnType, Func<IVirtualItem<TDatensatz>, TValue> ValuePath,
            Action<IVirtualItem<TDatensatz>, ListViewItem.ListViewSubItem, TValue> LvsiAction, int SqlSelectIndex)
            : base(ColumnHeader, ColumnType, SqlSelectIndex)
        {
            columnType = ColumnType;
            valuePath = ValuePath;
            lvsiAction = LvsiAction;
        }

        public override void HandleLvi(IVirtualItem Item, int? MaxColumnLength)
        {
            var item = (IVirtualItem<TDatensatz>)Item;
            TValue wert = valuePath(item);
            string text = columnType.DisplayPath(wert) ?? "";
            if (MaxColumnLength > 0 && text.Length > MaxColumnLength)
                text = text.Substring(0, MaxColumnLength.Value);

            var lvsi = Item.Lvi.SubItems[ColumnHeader.Index];
            lvsi.Text = text;
            lvsiAction?.Invoke(item, lvsi, wert);
        }

        public override string GetFormattedText(IVirtualItem Item)
        {
            return columnType.DisplayPath(valuePath((IVirtualItem<TDatensatz>)Item));
        }

        public override object GetSortValue(IVirtualItem Item)
        {
            TValue wert = valuePath((IVirtualItem<TDatensatz>)Item);
            return columnType.ComparePath == null ? wert : columnType.ComparePath(wert);
        }
    }
}
