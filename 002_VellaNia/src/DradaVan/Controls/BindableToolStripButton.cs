/*
 * A ToolStripButton that can take part in Windows Forms data binding. It implements
 * IBindableComponent by creating its own BindingContext and ControlBindingsCollection on first
 * use, and INotifyPropertyChanged so bindings see changes to Enabled. Each constructor forwards to
 * the matching ToolStripButton constructor and then creates the components container that Dispose
 * releases.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace VellaNia.DradaVan.Controls
{
    public class BindableToolStripButton : ToolStripButton, IBindableComponent, INotifyPropertyChanged
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// A ToolStripItem is not a Control, so bindings added here need this component to supply
        /// its own context.
        /// </summary>
        private BindingContext bindingContext;
        private ControlBindingsCollection dataBindings;

        public BindableToolStripButton() : base()
        {
            this.InitializeComponent();
        }

        public BindableToolStripButton(string text) : base(text)
        {
            this.InitializeComponent();
        }

        public BindableToolStripButton(System.Drawing.Image image) : base(image)
        {
            this.InitializeComponent();
        }

        public BindableToolStripButton(string text, System.Drawing.Image image) : base(text, image)
        {
            this.InitializeComponent();
        }

        public BindableToolStripButton(string text, System.Drawing.Image image, EventHandler onClick) : base(text, image, onClick)
        {
            this.InitializeComponent();
        }

        public BindableToolStripButton(string text, System.Drawing.Image image, EventHandler onClick, string name)
            : base(text, image, onClick, name)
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
                // Created on first read; assigning null makes the next read create a fresh
                // context.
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
        /// Content serialization makes the designer write out the bindings held in the collection
        /// rather than the collection reference.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ControlBindingsCollection DataBindings
        {
            get
            {
                if (this.dataBindings == null)
                {
                    // The collection is given this component as owner, so each added Binding
                    // attaches to it.
                    this.dataBindings = new ControlBindingsCollection(this);
                }
                return this.dataBindings;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this,
                    new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// This hides rather than overrides the base property, so a caller holding a ToolStripItem
        /// reference sets base.Enabled directly and no PropertyChanged is raised.
        /// </summary>
        public new bool Enabled
        {
            get { return base.Enabled; }
            set {
                if (base.Enabled != value)
                {
                    base.Enabled = value;
                    // Raised after the base value changes, so handlers read the new state; the
                    // name must be exactly "Enabled" for a binding on that property to refresh.
                    this.OnPropertyChanged("Enabled");
                }
            }
        }
    }
}
