/*
 * A virtual-mode list view that keeps its records in VirtualItems and builds a row only when the
 * control asks for it. Columns are registered as descriptors keyed by header index. InitDatensätze
 * wraps each record, sorts the list and then sizes it, adding an extra first row (NeuItem) when
 * the Neu command is allowed. Row requests map control indices to records, subtracting one when
 * that extra row exists. Every Invalidate drops all built rows, so later requests rebuild them
 * from the records. Selection is exposed as records and is captured when the parent form is
 * hidden.
 */
using Daten;
using DatabaseLibrary;
using Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using WindowsControlLibrary.BaseControls.ListViewControl;

namespace WindowsControlLibrary.BaseControls.ListViewControl
{
    [ToolboxItem(true)]
    public class FenvitoFastListView : SpecialControls.BaseEditableListView
    {
        #region InitS

        /// <summary>
        /// Keyed by ColumnHeader.Index. Sorting and the column tooltip look descriptors up by that
        /// index, so a column with no descriptor is neither sorted nor given a column tooltip.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<int, ColumnDescriptor> ColumnDescriptors { get; } = new Dictionary<int, ColumnDescriptor>();

        /// <summary>
        /// The list order is the display order. Sorting and Empty replace the whole list, and every
        /// change must also reset the items cache.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<IVirtualItem> VirtualItems { get; protected set; } = new List<IVirtualItem>();

        /// <summary>
        /// These three delegates are set by InitTag, InitTooltip and InitAction. Each wraps a typed
        /// delegate with a cast, which throws if a record of another type is passed.
        /// </summary>
        internal Func<IVirtualItem, object> lviTagPath;
        internal Func<IVirtualItem, string> tooltipGetter;
        internal Action<IVirtualItem> lviAction;

        #endregion
        #region InitS

        /// <summary>
        /// Adapts a value path on the record to one on the wrapped item. The SQL select index
        /// defaults to the header's own index.
        /// </summary>
        public virtual void InitColumn<TDatensatz, TValue>(ColumnHeader ColumnHeader, ColumnType<TValue> ColumnType,
            Func<TDatensatz, TValue> ValuePath,
            Action<IVirtualItem<TDatensatz>, ListViewItem.ListViewSubItem, TValue> LvsiAction = null,
            int? SqlSelectIndex = null)
        {
            InitColumn(new ColumnDescriptor<TDatensatz, TValue>(
                ColumnHeader,
                ColumnType,
                item => ValuePath(item.Datensatz),
                LvsiAction,
                SqlSelectIndex ?? ColumnHeader.Index));
        }

        /// <summary>
        /// The column value is the whole record; DisplayPath gives its text and ComparePath its
        /// sort key, under the Standard type.
        /// </summary>
        public virtual void InitColumnByPath<TDatensatz>(ColumnHeader ColumnHeader, Func<TDatensatz, string> DisplayPath, Func<TDatensatz, object> ComparePath,
            Action<IVirtualItem<TDatensatz>, ListViewItem.ListViewSubItem, TDatensatz> LvsiAction = null,
            int? SqlSelectIndex = null)
        {
            InitColumn(new ColumnDescriptor<TDatensatz, TDatensatz>(
                ColumnHeader,
                new ColumnType<TDatensatz>(DisplayPath, FenvitoColumnTypes.Standard, comparePath: ComparePath),
                item => item.Datensatz,
                LvsiAction,
                SqlSelectIndex ?? ColumnHeader.Index));
        }

        /// <summary>
        /// Order matters here. BeginUpdate makes row requests return blank rows, and Empty resets
        /// the selection and the size. The new records are wrapped and sorted while the size is
        /// still stale. The size is set only afterwards, and EndUpdate invalidates so the rows are
        /// built. Column descriptors are kept.
        /// </summary>
        public virtual void InitDatensätze<TDatensatz>(IEnumerable<TDatensatz> Datensätze)
        {
            this.BeginUpdate();
            this.Empty();
            // ToList enumerates the source once, so later sorts and index lookups work on a fixed
            // list.
            VirtualItems = Datensätze.Select(s => (IVirtualItem)new VirtualItem<TDatensatz>(this, s)).ToList();
            items = null;

            Load_CustomSortColumn(dbConn);

            try
            {
                // A failing sort is reported rather than thrown, so the list is still sized and
                // shown.
                this.SortBy();
            }
            catch (Exception e)
            {
                VerweisManager.SendeAusnahme(e);
            }

            // For example, 10 records with Neu allowed give VirtualListSize 11.
            this.AddOrRemoveNeuItem();
            this.Invalidate();

            this.EndUpdate();
        }




        /// <summary>
        /// The action runs each time a row is built. Since rows are rebuilt after every
        /// invalidation, it can run many times per record.
        /// </summary>
        public virtual void InitAction<TDatensatz>(Action<IVirtualItem<TDatensatz>> LviAction)
        {
            lviAction = item => LviAction((IVirtualItem<TDatensatz>)item);
        }

        public virtual void InitTag<TDatensatz>(Func<IVirtualItem<TDatensatz>, object> LviTagPath)
        {
            lviTagPath = item => LviTagPath((IVirtualItem<TDatensatz>)item);
        }

        public virtual void InitTooltip<TDatensatz>(Func<IVirtualItem<TDatensatz>, string> TooltipGetter)
        {
            tooltipGetter = item => TooltipGetter((IVirtualItem<TDatensatz>)item);
        }

        #endregion


        /// <summary>
        /// Holds one record and its lazily built row. Lvi stays null until LoadLvi and is cleared
        /// again by Unload.
        /// </summary>
        protected internal class VirtualItem<TDatensatz> : IVirtualItem<TDatensatz>
        {
            protected FenvitoFastListView parent;
            public VirtualItem(FenvitoFastListView Parent, TDatensatz Datensatz)
            {
                parent = Parent;
                this.Datensatz = Datensatz;
            }

            public ListViewItem Lvi { get; protected set; }
            public bool LviLoaded => Lvi != null;

            public TDatensatz Datensatz { get; protected set; }
            object IVirtualItem.Datensatz => Datensatz;
            public DataReaderEx DR { get; protected set; }
            public object CustomTag { get; set; }

            public void Select(bool EnsureVisible = true)
            {
                // Control index equals list position plus one when the Neu row exists; position 3
                // becomes index 4. The selection is added to, not replaced, so callers clear it
                // first.
                int LviIndex = parent.VirtualItems.IndexOf(this) + (parent.HasNeuItem ? 1 : 0);
                parent.SelectedIndices.Add(LviIndex);

                if (EnsureVisible)
                    parent.EnsureVisible(LviIndex);
            }

            public virtual ListViewItem LoadLvi()
            {
                if (!LviLoaded)
                    LoadLviRaw();

                return Lvi;
            }

            public virtual void Unload()
            {
                Lvi = null;
                DR = null;
            }

            /// <summary>
            /// The row starts with one empty string per column so descriptors can fill subitems by
            /// index. Lvi is assigned before the columns are filled, so after a reported failure
            /// the partly filled row still counts as loaded until the next Unload.
            /// </summary>
            protected void LoadLviRaw()
            {
                try
                {
                    Lvi = new ListViewItem(new string[parent.Columns.Count]);

                    foreach (var col in parent.ColumnDescriptors.Values)
                        col.HandleLvi(this, parent.MaxColumnLength);

                    // Without a tag path the tag is the record itself, which is what FindByTag
                    // compares against.
                    Lvi.Tag = parent.lviTagPath == null ? Datensatz : parent.lviTagPath(this);

                    if (parent.lviAction != null)
                        parent.lviAction(this);
                }
                catch (Exception ex)
                {
                    VerweisManager.SendeAusnahme(ex);
                }
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override SelectedItemsBase SelectedItems
        {
            // Rows not yet built are left out. An index with no record is the Neu row and is
            // returned as NeuItem.
            get
            {
                var selected = new List<ListViewItem>();
                foreach (int index in this.SelectedIndices)
                {
                    var virt = GetVirtualItem(index);
                    if (virt != null)
                    {
                        if (virt.LviLoaded)
                            selected.Add(virt.Lvi);
                    }
                    else
                        selected.Add(NeuItem);
                }
                return new SelectedItemsBase(selected);
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<object> SelectedDatensätze
        {
            get
            {
                // While the form is hidden, the snapshot taken on hiding is returned instead of
                // the live selection.
                if (this.selectedDatensätzeOnClosing != null)
                    return this.selectedDatensätzeOnClosing;

                var selected = new List<object>();
                foreach (int index in this.SelectedIndices)
                {
                    var virt = GetVirtualItem(index);
                    if (virt == null)
                        continue;

                    // The Neu row and null records are skipped, so the list can be shorter than
                    // SelectedIndices.
                    if (virt.Datensatz != null)
                        selected.Add(virt.Datensatz);
                }
                return selected;
            }
        }



        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ListViewItemsBase Items => items ?? (items = new ListViewItemsBase(VirtualItems));

        private List<object> selectedDatensätzeOnClosing; // Falls beim Serien-Dialog über DataSource bzw. Visible-Änderung (Close) die Rezepte abgefragt werden

        private bool visibleChangedInited;
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool HasNeuItem => VirtualListSize == VirtualItems.Count + 1;

        /// <summary>
        /// Passed to every descriptor when a row is built. When above 0, the tooltip shows the
        /// hovered cell's formatted text; a null value compares false.
        /// </summary>
        [DefaultValue(null)]
        public int? MaxColumnLength { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object SelectedDatensatz
        {
            get
            {
                if (this.selectedDatensätzeOnClosing != null)
                    return this.selectedDatensätzeOnClosing.FirstOrDefault();

                return SelectedIndices.Count == 0 ? null : GetVirtualItem(SelectedIndices[0])?.Datensatz;
            }

            set
            {
                UnselectAll();
                // The value is typed object, so == compares references, and a boxed value never
                // matches. If nothing matches, the selection simply stays empty.
                IVirtualItem vi = VirtualItems.Where(w => w.Datensatz == value).FirstOrDefault();
                if(vi != null) vi.Select(true);
            }
        }

        public FenvitoFastListView()
        {
            InitializeComponent();

            if (DesignMode)
                return;

            // The hovered row is matched to its record by reference. Single throws when no record
            // or several hold that row, and the catch then gives no tooltip. Column text takes
            // precedence over the general tooltip getter.
            new Forms.Notifications.ToolTipHelper().Init(this,
                point =>
                {
                    try
                    {
                        ListViewItem lvi = GetItemAt(point.X, point.Y);
                        if (lvi != null)
                        {
                            var virt = VirtualItems.Where(w => w.Lvi == lvi).Single();

                            if (MaxColumnLength > 0 && ColumnDescriptors.TryGetValue(GetColumnHeaderIndexAt(point),
                                    out ColumnDescriptor col))
                                return col.GetFormattedText(virt);

                            if (tooltipGetter != null)
                                return tooltipGetter(virt);
                        }

                        return null;
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                });

            // The parent form may not exist yet at construction, so its VisibleChanged is hooked
            // on the first selection change. The flag keeps this to one subscription. Hiding the
            // form snapshots the selected records, and showing it again clears the snapshot.
            SelectedIndexChanged += (sender, e) =>
            {
                if (!this.visibleChangedInited)
                {
                    var parentForm = this.FindForm();
                    if (parentForm != null)
                    {
                        parentForm.VisibleChanged += (s, a) =>
                        {
                            this.selectedDatensätzeOnClosing = parentForm.Visible ? null : SelectedDatensätze;
                        };

                        this.visibleChangedInited = true;
                    }
                }
            };
        }

        /// <summary>
        /// The size changes only when it differs from the target. The selection is cleared first,
        /// because selected indices would otherwise point at shifted rows.
        /// </summary>
        protected override void AddOrRemoveNeuItem()
        {
            if (CanExecuteCommand(ControlCommand.Neu))
            {
                if (this.VirtualListSize != this.VirtualItems.Count + 1)
                {
                    this.UnselectAll();
                    this.VirtualListSize = this.VirtualItems.Count + 1;
                    this.Invalidate();
                }
            }
            else
            {
                if (this.VirtualListSize != this.VirtualItems.Count)
                {
                    this.UnselectAll();
                    this.VirtualListSize = this.VirtualItems.Count;
                    this.Invalidate();
                }
            }
        }

        public event EventHandler<int?> CountChanged;
        public bool IsUpdating { get; private set; }

        public override void Empty()
        {
            this.UnselectAll();

            // Column descriptors and the delegates set by the Init methods are kept, so the same
            // columns serve the next set of records.
            this.VirtualItems = new List<IVirtualItem>();
            this.items = null;
            this.AddOrRemoveNeuItem();
            this.Invalidate();
        }

        public IVirtualItem GetVirtualItem(int LviIndex)
        {
            // With the Neu row, index 0 becomes -1 and gives null, while index 5 gives record 4.
            // Any index outside the list gives null.
            int VirtualIndex = HasNeuItem ? LviIndex - 1 : LviIndex;
            return VirtualIndex < 0 || VirtualIndex >= VirtualItems.Count
                ? null
                : VirtualItems[VirtualIndex];
        }

        protected void InitColumn(ColumnDescriptor ColumnDescriptor)
        {
            // Dictionary.Add throws when a descriptor for the same header index is already
            // registered.
            this.ColumnDescriptors.Add(ColumnDescriptor.ColumnHeader.Index, ColumnDescriptor);
        }






        protected void RaiseCountChanged(int? Count)
        {
            this.CountChanged?.Invoke(this, Count);
        }

        public override ListViewItem FindByTag(object Tag)
        {
            // Already built rows are checked first. Each unbuilt row checked is then built, so a
            // tag near the end can build nearly all rows.
            var virt = VirtualItems.OrderBy(o => !o.LviLoaded).Where(w => w.LoadLvi().Tag?.Equals(Tag) ?? false).FirstOrDefault();
            // When the matched row reports a negative Index, the view is scrolled to its control
            // position, which includes the Neu row offset.
            if (virt != null && virt.LviLoaded && virt.Lvi.Index < 0)
                EnsureVisible(VirtualItems.IndexOf(virt) + (HasNeuItem ? 1 : 0));

            return virt?.Lvi;
        }

        public override void SortBy(int Column, sbyte Direction)
        {
            // -1 is accepted: it only clears the sort image and leaves the order unchanged.
            if (Column < -1 || Column >= this.Columns.Count)
            {
                Trace.WriteLine($@"FAIL: {Column} / {this.Columns.Count}", @"ZLV");
                return;
            }

            this.UnselectAll();
            SetSortedColumnImage(Column, Direction, true);

            if (Column == -1)
                return;

            this.SortierSpalte = Column;
            this.curr_sortDirection = Direction;

            // Direction 1 sorts ascending, any other non-negative value sorts descending, and a
            // negative value keeps the order. A column without a descriptor is recorded as the
            // sort column but is not reordered.
            if (Direction > -1 && this.ColumnDescriptors.TryGetValue(Column, out var col))
            {
                if (Direction == 1)
                {
                    try
                    {
                        // If a sort key throws, the assignment does not happen and the previous
                        // order stays.
                        this.VirtualItems = this.VirtualItems.OrderBy(o => col.GetSortValue(o)).ToList();
                    }
                    catch (Exception e)
                    {
                        VerweisManager.SendeAusnahme(e);
                    }

                    this.items = null;
                }
                else
                {
                    try
                    {
                        this.VirtualItems = this.VirtualItems.OrderByDescending(o => col.GetSortValue(o)).ToList();
                    }
                    catch (Exception e)
                    {
                        VerweisManager.SendeAusnahme(e);
                    }

                    this.items = null;
                }

                this.Invalidate();
            }
        }

        public override void SelectAll()
        {
            // Every index is added, including the Neu row.
            if (MultiSelect)
            {
                UnselectAll();
                for (int i = 0; i < VirtualListSize; i++)
                    SelectedIndices.Add(i);
            }
        }

        public override void UnselectAll()
        {
            SelectedIndices.Clear();
        }

        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            // Every invalidation discards all built rows, so the next row requests rebuild them
            // from the current records.
            foreach (var item in VirtualItems)
                item.Unload();
            base.OnInvalidated(e);
        }

        /// <summary>
        /// Hides the base method so that IsUpdating can be set. While it is true, row requests get
        /// a blank row.
        /// </summary>
        public void BeginUpdate()
        {
            this.IsUpdating = true;
            base.BeginUpdate();
        }

        public void EndUpdate()
        {
            base.EndUpdate();
            this.IsUpdating = false;
            // Invalidating here drops any rows built during the update and has them rebuilt with
            // the final data.
            this.Invalidate();
        }

        /// <summary>
        /// Up and Down move from the first selected index, and the key is consumed even when there
        /// is nowhere to move. From control index 1, Up reaches the Neu row at 0. Down from the Neu
        /// row maps to index 1, which is record 0.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Up)
            {
                if (SelectedIndices.Count > 0)
                {
                    var virt = GetVirtualItem(SelectedIndices[0] - 1);
                    if (virt != null)
                    {
                        SelectedIndices.Clear();
                        virt?.Select(true);
                    }
                    else if (HasNeuItem && SelectedIndices[0] == 1 /* 1, da der Neu-Eintrag ein nicht-virtueller Eintrag ist */)
                    {
                        SelectedIndices.Clear();
                        SelectedIndices.Add(0);
                    }
                    return true;
                }
            }
            else if (keyData == Keys.Down)
            {
                if (SelectedIndices.Count > 0)
                {
                    var virt = GetVirtualItem(SelectedIndices[0] + 1);
                    if (virt != null)
                    {
                        SelectedIndices.Clear();
                        virt?.Select(true);
                    }
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #region New Interface

        /// <summary>
        /// The record is appended at the end whatever the current sort. Incrementing the size keeps
        /// the Neu row offset intact.
        /// </summary>
        public virtual void InsertNewItem<TDatensatz>(TDatensatz Datensatz, bool Select = true)
        {
            UnselectAll();
            var virt = new VirtualItem<TDatensatz>(this, Datensatz);
            VirtualItems.Add(virt);
            VirtualListSize++;
            items = null; // notify that list was changed

            this.Invalidate();
            RaiseCountChanged(VirtualItems.Count);

            if (Select)
                virt.Select(true);
        }

        public override ListViewItem InsertNewItem(object Tag, bool Select = true)
        { throw new NotSupportedException("Bitte die generische Methode verwenden"); }

        public override void DeleteItem(int LviIndex, bool Select = true)
        {
            UnselectAll();

            var virt = GetVirtualItem(LviIndex);
            if (virt != null)
            {
                VirtualItems.Remove(virt);
                VirtualListSize--;
                items = null; // notify that list was changed

                this.Invalidate();
                RaiseCountChanged(VirtualItems.Count);

                if (Select)
                {
                    // After removal the same index points at the following record. When the last
                    // record was removed, the new last record is selected instead.
                    var nextVirt = GetVirtualItem(LviIndex) ?? VirtualItems.LastOrDefault();
                    if (nextVirt != null)
                        nextVirt.Select(true);
                }
            }
        }

        /// <summary>
        /// Returns false for the Neu row or an index out of range. The record's Select then adds
        /// the row to the selection.
        /// </summary>
        public override bool SelectItem(int LviIndex, bool Exkulsiv = true)
        {
            if (Exkulsiv)
                UnselectAll();

            var virt = GetVirtualItem(LviIndex);
            if (virt != null)
            {
                virt.Select(true);
                return true;
            }

            return false;
        }

        #endregion

        #region Events

        private void this_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            // While updating, rows are not built; a shared blank row stands in for them.
            if (this.IsUpdating)
            {
                e.Item = empty ?? (empty = new ListViewItem(new string[this.Columns.Count]));
                return;
            }

            try
            {
                var virt = GetVirtualItem(e.ItemIndex);
                if (virt != null)
                {
                    // Rows are built only if already loaded or below the scroll offset plus
                    // FenvitoSqlListView.CACHE_SIZE. Others get the blank row until they come into
                    // that range. An index with no record is the Neu row.
                    if (virt.LviLoaded || e.ItemIndex < ScrollBarOffsetY() + FenvitoSqlListView.CACHE_SIZE)
                        e.Item = virt.Lvi ?? virt.LoadLvi();
                    else
                        e.Item = empty ?? (empty = new ListViewItem(new string[this.Columns.Count]));
                }
                else
                {
                    e.Item = NeuItem;
                }
            }
            catch (Exception ex)
            {
                VerweisManager.SendeAusnahme(ex);
            }
        }

        /// <summary>
        /// Re-adding indices raises this event again, and the flag stops that re-entry.
        /// </summary>
        bool mutex_VirtualItemsSelectionRangeChanged = false;
        private void this_VirtualItemsSelectionRangeChanged(object sender, ListViewVirtualItemsSelectionRangeChangedEventArgs e)
        {
            if (mutex_VirtualItemsSelectionRangeChanged)
                return;

            if (e.IsSelected)
            {
                try
                {
                    this.mutex_VirtualItemsSelectionRangeChanged = true;

                    // A range selection is replaced by the same indices added one by one. The
                    // finally block clears the flag even if re-adding throws.
                    var selection = SelectedIndices.Cast<int>().ToList();
                    UnselectAll();
                    foreach (int i in selection)
                        SelectedIndices.Add(i);
                }
                finally
                {
                    this.mutex_VirtualItemsSelectionRangeChanged = false;
                }
            }
        }
        #endregion

        /// <summary>
        /// Created once with as many cells as there were columns at that moment, then shared by
        /// every row not yet built.
        /// </summary>
        protected ListViewItem empty;

        private IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Virtual mode together with these two handlers is what makes the control fetch rows on
        /// demand.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.VirtualMode = true;
            this.RetrieveVirtualItem += new RetrieveVirtualItemEventHandler(this.this_RetrieveVirtualItem);
            this.VirtualItemsSelectionRangeChanged += new ListViewVirtualItemsSelectionRangeChangedEventHandler(this.this_VirtualItemsSelectionRangeChanged);
            this.ResumeLayout(false);
        }
    }
}
