/*
 * Limits typing to digits, backspace and characters at code 256 or above, swallows Enter, and lets
 * Escape and codes 1, 3 and 22 through unchanged; any other key is dropped by marking it handled.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace VellaNia.DradaVan.Controls
{
    /// <summary>
    /// 入力キー制限 TextBox
    /// </summary>
    public class KeyCodeTextBox : TextBox
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public KeyCodeTextBox() : base()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// OnKeyPress
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // KeyPress subscribers run here first, so the branches below overwrite any Handled
            // value they set, except the codes that return without assigning it.
            base.OnKeyPress(e);

            if (e.KeyChar == 8)
            {
                e.Handled = false;
                return;
            }
            else if (e.KeyChar >= '0' && e.KeyChar <= '9')
            {
                e.Handled = false;
                return;
            }
            else if (e.KeyChar >= 256)
            {
                // Code 256 and above covers every character beyond the single-byte range; for
                // example 'あ' (12354) is accepted.
                e.Handled = false;
                return;
            }
            else if (e.KeyChar == '\r')
            {
                // Marking Enter handled keeps it from being entered as text.
                e.Handled = true;
                return;
            }
            else if (e.KeyChar == 27)
            {
                // Escape keeps whatever Handled value the base call left.
                return;
            }
            else if (e.KeyChar == 1 || e.KeyChar == 3 || e.KeyChar == 22)
            {
                return;
            }
            //それ以外の場合は、入力処理 Off
            e.Handled = true;
        }

        /// <summary>
        /// 使用されているすべてのリソースをクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true。アンマネージ リソースだけが破棄される場合は false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
