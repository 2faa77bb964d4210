using System;
using System.Drawing;
using System.Windows.Forms;
using DatabaseLibrary;

namespace WindowsControlLibrary.BaseControls.ListViewControl
{
    /// <summary>
    /// Grundlage der Listen: Sortierung per Klick auf den Spaltenkopf (1 aufsteigend, 0 absteigend), Tooltip,
    /// Datenbankverbindung und die Schnittstelle, die die abgeleiteten virtuellen Listen füllen.
    /// </summary>
    public abstract class BaseListView : ListView
    {
        protected internal readonly ToolTip toolTip = new ToolTip();
        protected ListViewItemsBase items;
        private bool ermittleOffset;

        protected BaseListView()
        {
            View = View.Details;
        }

        /// <summary>
        /// Aktuelle Sortierspalte, -1 für keine.
        /// </summary>
        public int SortierSpalte { get; set; } = -1;

        /// <summary>
        /// Aktuelle Sortierrichtung: 1 aufsteigend, 0 absteigend.
        /// </summary>
        protected sbyte curr_sortDirection = 1;

        /// <summary>
        /// Die Verbindung des Programms; ein Thread mit eigener Verbindung (OpenThreadConnection) benutzt diese.
        /// </summary>
        protected DbConnection dbConn => DbConnection.Current;

        public abstract new SelectedItemsBase SelectedItems { get; }
        public abstract new ListViewItemsBase Items { get; }
        public abstract void Empty();
        public abstract ListViewItem FindByTag(object Tag);
        public abstract void SortBy(int Column, sbyte Direction);
        public abstract void SelectAll();
        public abstract void UnselectAll();
        public abstract ListViewItem InsertNewItem(object Tag, bool Select = true);
        public abstract void DeleteItem(int LviIndex, bool Select = true);
        public abstract bool SelectItem(int LviIndex, bool Exkulsiv = true);

        /// <summary>
        /// Wendet die aktuelle Sortierung erneut an.
        /// </summary>
        public void SortBy()
        {
            SortBy(SortierSpalte, curr_sortDirection);
        }

        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            base.OnColumnClick(e);
            SortBy(e.Column, (sbyte)(e.Column == SortierSpalte && curr_sortDirection == 1 ? 0 : 1));
        }

        /// <summary>
        /// Lädt eine für diese Liste gespeicherte Sortierung. Das Schema dieser Datenbank speichert keine, also
        /// bleibt die aktuelle Sortierung.
        /// </summary>
        protected bool Load_CustomSortColumn(DbConnection DbConn)
        {
            return false;
        }

        /// <summary>
        /// Zeigt die Sortierrichtung als Pfeil im Spaltenkopf; Column -1 entfernt ihn.
        /// </summary>
        protected void SetSortedColumnImage(int Column, sbyte Direction, bool Exklusiv)
        {
            foreach (ColumnHeader ch in Columns)
            {
                string text = ch.Text.TrimEnd('▲', '▼').TrimEnd();
                ch.Text = ch.Index != Column ? text : text + (Direction == 1 ? " ▲" : " ▼");
            }
        }

        /// <summary>
        /// Index der obersten sichtbaren Zeile.
        /// </summary>
        protected int ScrollBarOffsetY()
        {
            // TopItem lässt in einer virtuellen Liste die oberste Zeile bauen; in diesem verschachtelten Aufruf
            // soll sie gebaut werden.
            if (ermittleOffset)
                return int.MaxValue / 2;

            try
            {
                ermittleOffset = true;
                return TopItem?.Index ?? 0;
            }
            finally
            {
                ermittleOffset = false;
            }
        }

        /// <summary>
        /// Index der Spalte unter dem Punkt (Client-Koordinaten), -1 außerhalb der Zeilen.
        /// </summary>
        protected int GetColumnHeaderIndexAt(Point ClientPoint)
        {
            var hit = HitTest(ClientPoint);
            return hit.Item == null || hit.SubItem == null ? -1 : hit.Item.SubItems.IndexOf(hit.SubItem);
        }

        /// <summary>
        /// Richtet Zahlen- und Betragsspalten rechtsbündig aus.
        /// </summary>
        protected void SetColumnTypes(params (int Spalte, FenvitoColumnTypes Typ)[] Typen)
        {
            foreach (var typ in Typen)
            {
                if (typ.Spalte > 0 && typ.Spalte < Columns.Count)
                    Columns[typ.Spalte].TextAlign = typ.Typ == FenvitoColumnTypes.Zahl || typ.Typ == FenvitoColumnTypes.Euro
                        ? HorizontalAlignment.Right : HorizontalAlignment.Left;
            }
        }

        /// <summary>
        /// Führt die Aktion im Thread des Steuerelements aus.
        /// </summary>
        protected void SafeInvoke(Action Aktion)
        {
            if (InvokeRequired)
                Invoke(Aktion);
            else
                Aktion();
        }
    }
}
