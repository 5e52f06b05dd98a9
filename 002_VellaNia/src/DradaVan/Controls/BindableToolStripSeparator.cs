/*
 * The separator counterpart of BindableToolStripButton. It implements IBindableComponent with a
 * BindingContext and a ControlBindingsCollection, each created on first read, so its properties
 * can be bound alongside the bound buttons. Unlike the button, it raises no change notifications
 * of its own.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace VellaNia.DradaVan.Controls
{
    public class BindableToolStripSeparator : ToolStripSeparator, IBindableComponent
    {
        private System.ComponentModel.IContainer components;
        private BindingContext bindingContext;
        private ControlBindingsCollection dataBindings;

        public BindableToolStripSeparator() : base()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        [Browsable(false)]
        public BindingContext BindingContext
        {
            get
            {
                // Created on first read; assigning null makes the next read create a new one.
                if (this.bindingContext == null)
                {
                    this.bindingContext = new BindingContext();
                }
                return this.bindingContext;
            }
            set
            {
                this.bindingContext = value;
            }
        }
        /// <summary>
        /// Content serialization makes the designer write out the bindings inside the collection.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ControlBindingsCollection DataBindings
        {
            get
            {
                if (this.dataBindings == null)
                {
                    this.dataBindings = new ControlBindingsCollection(this);
                }
                return this.dataBindings;
            }
        }
    }
}
