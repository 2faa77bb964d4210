using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using WindowsControlLibrary.BaseControls;
using WindowsControlLibrary.BaseControls.ListViewControl;
using WindowsControlLibrary.Globalization;

namespace WindowsControlLibrary.SpecialControls
{
    /// <summary>
    /// Liste mit einer "Neu"-Zeile an erster Stelle, sofern der Befehl Neu erlaubt ist (NeuErlaubt).
    /// </summary>
    public abstract class BaseEditableListView : BaseListView
    {
        private ListViewItem neuItem;
        private bool neuErlaubt;

        public abstract bool HasNeuItem { get; }

        /// <summary>
        /// Fügt die "Neu"-Zeile hinzu oder entfernt sie, je nachdem, ob der Befehl Neu erlaubt ist.
        /// </summary>
        protected abstract void AddOrRemoveNeuItem();

        /// <summary>
        /// Die Liste bietet eine "Neu"-Zeile an.
        /// </summary>
        [DefaultValue(false)]
        public bool NeuErlaubt
        {
            get { return neuErlaubt; }
            set
            {
                neuErlaubt = value;
                AddOrRemoveNeuItem();
            }
        }

        protected ListViewItem NeuItem => neuItem ?? (neuItem = new ListViewItem(
            new[] { Sprachtools.Translate("Neu") }.Concat(Enumerable.Repeat("", System.Math.Max(0, Columns.Count - 1))).ToArray()));

        protected bool CanExecuteCommand(ControlCommand Command)
        {
            return Command != ControlCommand.Neu || NeuErlaubt;
        }
    }
}
