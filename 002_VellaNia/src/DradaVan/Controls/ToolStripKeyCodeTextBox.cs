using System;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace VellaNia.DradaVan.Controls
{
    /// <summary>
    /// SubItem として使用するキー入力制限TextBox
    /// </summary>
    public class ToolStripKeyCodeTextBox : ToolStripControlHost
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ToolStripKeyCodeTextBox() 
            : base(new KeyCodeTextBox())
        {
        }

        /// <summary>
        /// ContentsTextBox
        /// </summary>
        public KeyCodeTextBox TextBox
        {
            get
            {
                // The constructor always hosts a KeyCodeTextBox, so this cast holds.
                return (KeyCodeTextBox)this.Control;
            }
        }

        /// <summary>
        /// OnSubscribeControlEvents
        /// </summary>
        /// <param name="control"></param>
        protected override void OnSubscribeControlEvents(Control control)
        {
            // Call the base so the base events are connected.
            base.OnSubscribeControlEvents(control);

            // Cast the control to a KeyCodeTextBox control.
            KeyCodeTextBox keyCodeTextBox = (KeyCodeTextBox)control;

            // Add the event.
            keyCodeTextBox.TextChanged += new EventHandler(keyCodeTextBox_OnTextChanged);
        }

        /// <summary>
        /// OnUnsubscribeControlEvents
        /// </summary>
        /// <param name="control"></param>
        protected override void OnUnsubscribeControlEvents(Control control)
        {
            // Call the base method so the basic events are unsubscribed.
            base.OnUnsubscribeControlEvents(control);

            // Cast the control to a KeyCodeTextBox control.
            KeyCodeTextBox keyCodeTextBox = (KeyCodeTextBox)control;

            // Remove the event.
            keyCodeTextBox.TextChanged -= new EventHandler(keyCodeTextBox_OnTextChanged);
        }

        /// <summary>
        /// This event hides the inherited ToolStripItem.TextChanged and relays the hosted box's
        /// TextChanged with this item as sender. Handlers attached through a ToolStripItem or other
        /// base-typed reference reach the inherited event instead.
        /// </summary>
        public event EventHandler TextChanged;

        /// <summary>
        /// TextChanged をハンドル
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void keyCodeTextBox_OnTextChanged(object sender, EventArgs e)
        {
            // Raise the TextChanged event for the ToolStripControlHost.
            if (TextChanged != null)
                TextChanged(this, e);
        }
    }
}
