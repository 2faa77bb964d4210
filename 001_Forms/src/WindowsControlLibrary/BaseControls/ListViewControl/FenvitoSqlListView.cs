/*
 * Shows the rows of an SQL query in a virtual list view without reading the whole result.
 * InitDatensätze counts the rows and fills VirtualItems with empty placeholders. A placeholder
 * reads its rows only when LoadLvi is first called for it, and then fetches a block of up to
 * CACHE_SIZE rows with LIMIT. With AsyncCount the first count stops at CACHE_SIZE, and a
 * background thread counts the rest and then grows or shrinks the list on the UI thread. SortBy
 * builds the ORDER BY text that later block reads append, and SqlQueryIncludeDatensatz adds a
 * condition whose rows are sorted to the top.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using DatabaseLibrary;

namespace WindowsControlLibrary.BaseControls.ListViewControl {
    /// <summary>
    /// Ähnlich wie FenvitoSqlcombo ist das eine Liste, die aus einem aufwändigen Sql-Select besteht, dieses Mal aber für eine ListView. 
    /// Anhand der "DatensatzPfad"-Methode/-Lambdafunktion wird ein abstrakter Datensatz-Typ erstellt (ReturnType) und die Sql-Query wird bei Bedarf 
    /// ausgeführt. Das Ausführen ist nur bei Bedarf cachen! Was nicht sichtbar ist, wird nicht ausgeführt. Auf diese Weise d#rfen auch Millionen sql-Select gefahrlos 
    /// </summary>
    public class FenvitoSqlListView : FenvitoFastListView {
        /// <summary>
        /// Turns the current reader row into the record object; it is set by InitDatensätze and
        /// called by LoadLvi once for each row it reads.
        /// </summary>
        internal Func<DataReaderEx, object> datensatzPfad;
        /// <summary>
        /// Background counting thread of the last InitDatensätze call, or null when no full count
        /// was started.
        /// </summary>
        private Thread currentThread;
        private EventHandler<int?> countChangedHandler;
        /// <summary>
        /// Cancelled by each new InitDatensätze call, so a counting thread from an earlier call
        /// leaves the list alone.
        /// </summary>
        private System.Threading.CancellationTokenSource initCts;
        /// <summary>
        /// Number of rows fetched per block read in LoadLvi, and the cap of the quick first count.
        /// </summary>
        public const int CACHE_SIZE = 150;
        /// <summary>
        /// ORDER BY text built by SortBy and appended to every block read; null leaves the rows
        /// unordered.
        /// </summary>
        internal string orderBy;
        internal string sqlQuery;
        private IContainer components;

        public FenvitoSqlListView() {
            InitializeComponent();
        }

        /// <summary>
        /// SQL condition inserted after the first " WHERE " of the query with " OR ", so its rows
        /// are counted and loaded even if the rest of the filter rejects them; SortBy sorts on it
        /// DESC first to put them on top. If the query holds no " WHERE ", nothing is inserted.
        /// </summary>
        public string SqlQueryIncludeDatensatz { get; set; }

        /// <summary>
        /// FenvitoSqlListView unterstützt diese Funktion nicht.
        /// </summary>
        /// <exception cref="NotSupportedException"></exception>
        public override void DeleteItem(int LviIndex, bool Select = true) {
            throw new NotSupportedException("Diese Methode ist mit FenvitoSqlListView nicht kompatibel! S. Hinweise in FenvitoSqlListView.FindByTag()");
        }
        /// <summary>
        /// FenvitoSqlListView unterstützt diese Funktion nicht. Nutzen Sie die andere Überladung von FindByTag() (mit dem zusätzlichen Bool-Parameter LadenWennNötig).
        /// </summary>
        /// <exception cref="NotSupportedException"></exception>
        public override ListViewItem FindByTag(object Tag) {
            throw new NotSupportedException("Diese Methode ist mit FenvitoSqlListView nicht kompatibel! S. Hinweise in dieser Methode.");
        }

        /// <summary>
        /// Loaded items are searched first, because OrderBy on !LviLoaded puts them before unloaded
        /// ones. With LadenWennNötig each unloaded item that is reached is loaded, and each such
        /// load reads a whole block. Without it, only the current Lvi of each item is compared.
        /// </summary>
        public new IVirtualItem FindByTag(object Tag, bool LadenWennNötig) {
            return VirtualItems.OrderBy(o => !o.LviLoaded).FirstOrDefault(w => {
                var lvi = LadenWennNötig ? w.LoadLvi() : w.Lvi;
                return lvi?.Tag?.Equals(Tag) ?? false;
            });
        }

        /// <summary>
        /// The column reads its value from the data reader at SqlSelectIndex, or at the header's
        /// own index when none is given; the reader is set on an item only while LoadLvi builds its
        /// row, so the selector runs only then.
        /// </summary>
        public void InitColumn<TDatensatz, TValue>(ColumnHeader ColumnHeader, ColumnType<TValue> ColumnType, int? SqlSelectIndex = null, Action<IVirtualItem<TDatensatz>, ListViewItem.ListViewSubItem, TValue> LvsiAction = null) {
            if(ColumnType.SqlSelector == null) {
                throw new Exception("SqlSelector not defined!");
            }
            InitColumn(new ColumnDescriptor<TDatensatz, TValue>(ColumnHeader, ColumnType, item => ColumnType.SqlSelector(item.DR, SqlSelectIndex ?? ColumnHeader.Index),
                LvsiAction, SqlSelectIndex ?? ColumnHeader.Index
                ));
        }

        /// <summary>
        /// FenvitoSqlListView unterstützt diese Funktion nicht. Nutzen Sie die andere Überladung (mit der DatensatzPfad-Methode)
        /// </summary>
        /// <exception cref="NotSupportedException"></exception>
        public override void InitDatensätze<TDatensatz>(IEnumerable<TDatensatz> Datensätze) {
            throw new NotSupportedException("Diese Methode ist mit FenvitoSqlListView nicht kompatibel! Bitte stattdessen die andere Überladung verwenden.");
        }

        /// <summary>
        /// Replaces the list contents with placeholders for the query's rows; CountChanged gets the
        /// row count once it is known, which with AsyncCount can be after this method has returned.
        /// </summary>
        public void InitDatensätze<TDatensatz>(string SqlQuery, Func<DataReaderEx, TDatensatz> DatensatzPfad,
            Action<int?> CountChanged,
            bool AsyncCount = true) {
            initCts?.Cancel();
            initCts = new System.Threading.CancellationTokenSource();
            var token = initCts.Token;

            BeginUpdate();

            Empty();
            sqlQuery = SqlQuery;
            SqlQueryIncludeDatensatz = null;
            // Wrapped into an object-returning delegate so that the non-generic field can hold it.
            this.datensatzPfad = DatensatzPfad == null ? null : (Func<DataReaderEx, object>)(item => DatensatzPfad(item));
            // The handler of an earlier call is removed, so only this call's callback is invoked.
            this.CountChanged -= countChangedHandler;
            this.CountChanged += countChangedHandler = (sender, e) => CountChanged?.Invoke(e);
            // With AsyncCount the inner LIMIT caps the count at CACHE_SIZE, so a large result
            // gives 150 at once and the full count is left to the thread; otherwise the whole
            // result is counted here. A null query gives an empty list.
            var initialCount = sqlQuery == null ? 0 : AsyncCount ? Convert.ToInt32(dbConn.getScalar($"SELECT COUNT(*) FROM ({sqlQuery} LIMIT {FenvitoSqlListView.CACHE_SIZE}) x ")) : Convert.ToInt32(dbConn.getScalar("SELECT COUNT(*) FROM (" + sqlQuery + ") x "));

            var items = new List<IVirtualItem>();
            for(int i = 0; i < initialCount; i++) {
                items.Add(new VirtualSqlItem<TDatensatz>(this));
            }

            VirtualItems = items;
            // One row beyond the placeholders is added when the Neu command is allowed.
            VirtualListSize = CanExecuteCommand(WindowsControlLibrary.BaseControls.ControlCommand.Neu) ? VirtualItems.Count + 1 : VirtualItems.Count;
            this.items = null;

            Load_CustomSortColumn(dbConn);
            SortBy();

            // Only a quick count that reached CACHE_SIZE can be short, so only then does the full
            // count run; a result of exactly 150 rows also starts it.
            if(AsyncCount && initialCount >= FenvitoSqlListView.CACHE_SIZE) {
                var t = new Thread(() => {
                    var fullCount = initialCount;
                    try {
                        // The thread uses its own connection, opened here and closed in finally.
                        DbConnection.Current.OpenThreadConnection(null);
                        if(token.IsCancellationRequested) {
                            return;
                        }
                        fullCount = sqlQuery == null ? 0 : Convert.ToInt32(dbConn.getScalar("SELECT COUNT(*) FROM (" + sqlQuery + ") x"));
                    } catch(Exception) {
                        // On a failed count the list keeps its quick count, and CountChanged is
                        // not raised for it.
                        return;
                    } finally {
                        DbConnection.Current.CloseThreadConnection(null);
                    }

                    if(token.IsCancellationRequested || this == null || this.IsDisposed || !this.IsHandleCreated) return;
                    try {
                        this.SafeInvoke(() => {
                            // The token is checked again inside the UI call, because a new
                            // InitDatensätze can run between the first check and this one.
                            if(token.IsCancellationRequested || this.IsDisposed || !this.IsHandleCreated) return;
                            // Example: a quick count of 150 and a full count of 1000 add 850
                            // placeholders; a full count of 120 removes the last 30.
                            if(fullCount > VirtualItems.Count) {
                                for(var i = VirtualItems.Count; i < fullCount; i++) {
                                    VirtualItems.Add(new VirtualSqlItem<TDatensatz>(this));
                                }
                            } else if(fullCount < VirtualItems.Count) {
                                VirtualItems.RemoveRange(fullCount, VirtualItems.Count - fullCount);
                            }

                            this.items = null;
                            AddOrRemoveNeuItem();
                            RaiseCountChanged(VirtualItems.Count);
                        });
                    } catch(ObjectDisposedException) { }
                });
                t.IsBackground = true;
                t.Start();
                this.currentThread = t;
            } else {
                RaiseCountChanged(VirtualItems.Count);
                currentThread = null;
            }

            EndUpdate();
            SetColumnTypes(ColumnDescriptors.Values.Select(s => (s.ColumnHeader.Index, s.ColumnType.FenvitoColumnType)).ToArray());
        }

        public override void InsertNewItem<TDatensatz>(TDatensatz Datensatz, bool Select = true) {
            throw new NotSupportedException("Diese Methode ist mit FenvitoSqlListView nicht kompatibel! S. Hinweise in dieser Methode.");
        }

        public void ReloadDatensätze<TDatensatz>(string SqlQueryIncludeDatensatzOnTop = null) {
            SqlQueryIncludeDatensatz = SqlQueryIncludeDatensatzOnTop;
            BeginUpdate();

            // Counts with the include condition inserted, so the rows put on top are part of the
            // size.
            var count = sqlQuery == null ? 0 : Convert.ToInt32(dbConn.getScalar($"SELECT COUNT(*) FROM ({(SqlQueryIncludeDatensatz == null ? sqlQuery : new Regex(" WHERE ").Replace(sqlQuery, m => m.Value + SqlQueryIncludeDatensatz + " OR ", 1))}) x"));

            var suchwertAfterSort = false;
            // The placeholder list is rebuilt only when the count changed; with the same count the
            // existing items are kept and CountChanged is not raised.
            if(count != VirtualItems.Count) {
                VirtualItems = new object[count].Select(s => (IVirtualItem) Activator.CreateInstance(typeof(VirtualSqlItem<TDatensatz>), new object[] { this })).ToList();
                suchwertAfterSort = true;
            }
            this.items = null;
            AddOrRemoveNeuItem();

            SortBy();
            if(SqlQueryIncludeDatensatzOnTop != null) {
                // Scrolls to the first row, where the rows put on top now stand.
                this.EnsureVisible(0);
            }
            EndUpdate();
            if(suchwertAfterSort) {
                RaiseCountChanged(VirtualItems.Count);
            }
        }

        /// <summary>
        /// Datenabhängige Sortierung
        /// </summary>
        /// <param name="Direction">1: Up; 0: Down; -1: None</param>
        public override void SortBy(int Column, sbyte Direction) {
            // Column -1 is allowed and clears the sort image and the column order; records put on
            // top still come first.
            if(Column < -1 || Column >= Columns.Count) {
                // A column outside -1 to Columns.Count - 1 is logged and ignored, so the sort
                // stays unchanged.
                Trace.WriteLine("FAIL: " + Column + " / " + Columns.Count, "ZLV");
                return;
            }
            this.UnselectAll();
            this.SetSortedColumnImage(Column, Direction, true);

            SortierSpalte = Column;
            curr_sortDirection = Direction;

            if(Direction > -1 && this.ColumnDescriptors.TryGetValue(Column, out var cd)) {
                // A column sorts by its CustomSortColumn or by its 1-based position in the select
                // list; for example, SqlSelectIndex 2 with Direction 1 and no include condition
                // gives "ORDER BY 3 ASC".
                orderBy = "ORDER BY " + (this.SqlQueryIncludeDatensatz == null ? null : this.SqlQueryIncludeDatensatz + " DESC, ") + (cd.CustomSortColumn ?? (cd.SqlSelectIndex + 1).ToString()) + (Direction == 1 ? " ASC" : " DESC");
            } else {
                orderBy = this.SqlQueryIncludeDatensatz == null ? null : "ORDER BY " + (this.SqlQueryIncludeDatensatz + " DESC");
            }
            // The new order applies to rows read by later LoadLvi calls.
            this.Invalidate();
        }

        protected override void Dispose(bool disposing) {
            if(disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            components = new Container();
        }

        /// <summary>
        /// Placeholder for one query row; its Datensatz and row stay empty until LoadLvi reads the
        /// block that holds it.
        /// </summary>
        protected internal class VirtualSqlItem<TDatensatz> : VirtualItem<TDatensatz> {
            protected FenvitoSqlListView elter;

            public VirtualSqlItem(FenvitoSqlListView Elter) : base(Elter, default) {
                elter = Elter;
            }

            public override ListViewItem LoadLvi() {
                if(!LviLoaded) {
                    var index = elter.VirtualItems.IndexOf(this);
                    // The block ends right before the next loaded item, or after CACHE_SIZE items,
                    // and starts CACHE_SIZE rows before that end, so it also reaches back over
                    // earlier items. Example: item 400 with 20 unloaded items before a loaded one
                    // gives max(0, 400 + 20 - 150) = 270, so rows 270 to 419 are read; with 150
                    // unloaded items it reads 400 to 549.
                    index = Math.Max(0, (index + elter.VirtualItems.Skip(index).Take(CACHE_SIZE).TakeWhile(w => !w.LviLoaded).Count()) - CACHE_SIZE);

                    // The query uses the same include condition as the count and the current
                    // orderBy, so that row offsets line up with item positions.
                    using(var dr = DbConnection.Current.getResultReaderEx(" " + (elter.SqlQueryIncludeDatensatz == null ? elter.sqlQuery : new Regex(" WHERE ").Replace(elter.sqlQuery, m => m.Value + elter.SqlQueryIncludeDatensatz + " OR ", 1)) + " " + elter.orderBy + $" LIMIT {index}, {CACHE_SIZE}")) {
                        while(index < elter.VirtualItems.Count && dr.Read()) {
                            // Rows past the last item (the table has grown since the count) are
                            // not shown until the list is counted again.
                            var item = (VirtualSqlItem<TDatensatz>)elter.VirtualItems[index];
                            // Items already loaded in the block are skipped but still advance the
                            // index, which keeps rows and items aligned.
                            if(!item.LviLoaded) {
                                item.Datensatz = (TDatensatz)elter.datensatzPfad?.Invoke(dr);
                                // DR is set only for LoadLviRaw so that column selectors can read
                                // the current row; it is cleared afterwards because the reader is
                                // disposed when the block ends.
                                item.DR = dr;
                                item.LoadLviRaw();
                                item.DR = null;
                            }

                            index++;
                        }
                    }
                }

                // If no row came back for this item, it shows a shared blank row with one empty
                // cell per column, which is created once and then reused.
                if(!LviLoaded) Lvi = elter.empty ?? (elter.empty = new ListViewItem(new string[elter.Columns.Count]));

                return Lvi;
            }

            public override void Unload() {
                base.Unload();
                // Clears the record as well, so an unloaded item holds no data until it is read
                // again.
                Datensatz = default;
            }
        }
    }
}
