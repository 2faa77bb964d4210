/*
 * Shows profile selection items in a details-view list with columns for ID, name and description.
 * The control keeps its own list of items. After each add or remove it hands the whole list to the
 * list view again, which fills the rows using the column accessors bound in the constructor.
 */
using Daten.Einrichtung;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using WindowsControlLibrary.Benutzerverwaltung;
using WindowsControlLibrary.BaseControls.ListViewControl;

namespace Forms.Einrichtung
{
    public partial class ProfilAuswahlListView : UserControl
    {
        List<IProfilAuswahlItem> profilAuswahlItems = new List<IProfilAuswahlItem>();
        public ProfilAuswahlListView()
        {
            InitializeComponent();

            var user = User.Current;
            // With no current user the column bindings are skipped, and the list view keeps only
            // its designer columns.
            if (user == null)
                return;

            // Each column gets a value type and a lambda that reads its cell value from an item.
            listView1.InitColumn(chProfilID, ColumnType.Int, (IProfilAuswahlItem auswahlItem) => auswahlItem.ProfilID);
            listView1.InitColumn(chProfilBezeichnung, ColumnType.String, (IProfilAuswahlItem auswahlItem) => auswahlItem.ProfilBezeichnung);
            listView1.InitColumn(chProfilBeschreibung, ColumnType.String, (IProfilAuswahlItem auswahlItem) => auswahlItem.ProfilBeschreibung);
        }

        public void AddProfilAuswahlItem(IProfilAuswahlItem ProfilAuswahlItem)
        {
            profilAuswahlItems.Add(ProfilAuswahlItem);
            listView1.InitDatensätze(profilAuswahlItems);
        }

        public void RemoveProfilAuswahlItem(int Index)
        {
            // An index outside the list is ignored. For example, Index 3 with three items changes
            // nothing and does not refresh.
            if (Index < 0 || Index >= profilAuswahlItems.Count)
                return;

            profilAuswahlItems.RemoveAt(Index);
            listView1.InitDatensätze(profilAuswahlItems);
        }
    }
}
