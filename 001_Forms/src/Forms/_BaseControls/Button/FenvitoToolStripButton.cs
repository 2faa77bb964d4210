/*
 * A tool strip button that accepts data bindings by implementing IBindableComponent. The bindings
 * collection and the binding context are both created on first read when none exists yet.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Forms._BaseControls.Button
{
    public class FenvitoToolStripButton: ToolStripButton, IBindableComponent
    {
        private ControlBindingsCollection dataBindings = null;
        private BindingContext bindingContext = null;

        /// <summary>
        /// Content serialization lets the designer write bindings set at design time into
        /// InitializeComponent.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ControlBindingsCollection DataBindings
        {
            get
            {
                if (dataBindings == null)
                    dataBindings = new ControlBindingsCollection(this);
                return dataBindings;
            }
        }

        [Browsable(false)]
        public BindingContext BindingContext
        {
            get
            {
                // Without an assigned context, the button creates its own so its bindings can
                // still resolve.
                if (bindingContext == null)
                    bindingContext = new BindingContext();
                return bindingContext;
            }
            set
            {
                bindingContext = value;
            }
        }
    }
}
