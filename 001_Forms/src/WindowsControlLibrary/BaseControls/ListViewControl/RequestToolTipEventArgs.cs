/*
 * Carries the item under the pointer to a tooltip request and sets or clears the tooltip of that
 * item's list view, using the tooltip of its BaseListView. ToolTipIsSet keeps one instance from
 * setting a text twice.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace WindowsControlLibrary.BaseControls.ListViewControl {
    public class RequestToolTipEventArgs {
        [DefaultValue(5000)]
        public int AutoPopDelay { get; set; } = 5000;

        public string Oldtext { get; set; } = "";

        public RequestToolTipEventArgs(ListViewItem ListViewItem) {
            this.ListViewItem = ListViewItem;
        }

        public ListViewItem ListViewItem { get; private set; }

        internal bool ToolTipIsSet { get; set; }

        public void SetToolTip(string Tooltip) {
            // Without an item in a list view there is no tooltip to change, so the call only
            // clears ToolTipIsSet.
            if(ListViewItem == null || ListViewItem.ListView == null) {
                ToolTipIsSet = false;
                return;
            }
            // An empty or null text clears the list view's text and then removes all tooltips.
            if(string.IsNullOrEmpty(Tooltip)) {
                var toolTip = (ListViewItem.ListView as BaseListView).toolTip;
                toolTip.SetToolTip(ListViewItem.ListView, null);
                toolTip.ShowAlways = true;
                ToolTipIsSet = false;
                toolTip.RemoveAll();
            } else if(Oldtext != Tooltip && !ToolTipIsSet) {
                var toolTip = (ListViewItem.ListView as BaseListView).toolTip;
                toolTip.SetToolTip(ListViewItem.ListView, null);
                toolTip.ShowAlways = false;
                toolTip.AutoPopDelay = AutoPopDelay;
                toolTip.SetToolTip(ListViewItem.ListView, Tooltip);
                toolTip.ShowAlways = true;
                ToolTipIsSet = true;
            }
        }
    }
}
