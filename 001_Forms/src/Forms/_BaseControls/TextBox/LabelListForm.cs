/*
 * A small tool window that shows strings as bordered labels stacked top to bottom in a scrolling
 * panel; because StartPosition is Manual, the caller places it.
 */
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Forms._BaseControls.TextBox
{
    /// <summary>
    /// Aufklappfenster, das alle Items einer ItemTextBox zeigt, die dort nicht mehr einzeln Platz haben.
    /// </summary>
    public class LabelListForm : Form
    {
        public LabelListForm(ref ObservableCollection<string> Items)
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoScroll = true };
            // The labels are built once from the collection's current contents, so later changes
            // to Items do not show.
            foreach (string item in Items)
                panel.Controls.Add(new System.Windows.Forms.Label { Text = item, AutoSize = true, BackColor = Color.AliceBlue, BorderStyle = BorderStyle.FixedSingle });
            Controls.Add(panel);
        }
    }
}
