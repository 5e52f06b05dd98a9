/*
 * Hosts a ComboBox as the in-cell editor of a table view and turns keystrokes into editing events.
 * PreProcessMessage combines each key press with the modifiers held at that moment and compares
 * the result with SubmitKey, CancelKey, Tab and Shift+Tab, raising EditEnd, CancelEdit,
 * NextEditorMoved or PrevEditorMoved. Losing focus also raises EditEnd. The isEditing flag gates
 * EditEnd and CancelEdit: it is cleared while the control is hidden and while one of those events
 * runs, so nested triggers do nothing. Setting Visible to true resets isChanged and any later
 * selection change sets it, so IsChanged reports whether the selection moved since the editor was
 * shown.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace VellaNia.BrireRen.Controls
{
    /// <summary>
    /// TableView コントロール専用のコンボボックスコントロールの定義を行います。
    /// </summary>
    public class TableViewComboBox : ComboBox
    {
        TableView owner;
        bool isChanged;
        /// <summary>
        /// Starts true so the editing events can fire before Visible is first assigned.
        /// </summary>
        bool isEditing = true;
        bool isInEditOrNavigateMode = true;
        IContainer components;

        /// <summary>
        /// VellaNia.BrireRen.Controls.TableViewComboBox クラスの新しいインスタンスを初期化します。
        /// </summary>
        public TableViewComboBox()
        {
            InitializeComponent();
            // Kept out of the tab order. Tab presses are reported through NextEditorMoved and
            // PrevEditorMoved instead.
            TabStop = false;
            // These names match the Display and Value properties of TableViewMenuStripData, so a
            // list of those values can be bound without further setup.
            DisplayMember = "Display";
            ValueMember = "Value";
        }

        /// <summary>
        /// TableViewTextBox が、編集または移動をサポートするモードかどうかを示す値を取得または設定します。
        /// </summary>
        [DefaultValue(true)]
        [Browsable(false)]
        [Description("TableViewTextBox が、編集または移動をサポートするモードかどうかを示す値を取得または設定します。")]
        public bool IsInEditOrNavigateMode
        {
            get { return isInEditOrNavigateMode; }
            set
            {
                isInEditOrNavigateMode = value;
                // Entering the mode selects the whole text, so typing replaces it.
                if (value)
                {
                    this.SelectAll();
                }
            }
        }

        /// <summary>
        /// コンポーネントの可視状態を取得または設定します。
        /// </summary>
        public new bool Visible
        {
            get { return base.Visible; }
            set
            {
                // Hiding the editor clears isEditing, so a Leave that follows cannot raise
                // EditEnd. Showing it re-arms the flag and starts change tracking afresh.
                isEditing = value;
                if (value)
                    isChanged = false;
                base.Visible = value;
            }
        }

        /// <summary>
        /// ドロップダウン リスト ボックスに表示されている項目の表示プロパティ値を取得または設定します。
        /// </summary>
        [DefaultValue("Display")]
        public new string DisplayMember
        {
            get { return base.DisplayMember; }
            set { base.DisplayMember = value; }
        }

        /// <summary>
        /// ドロップダウン リスト ボックスで選択された項目についての実際の値を取得または設定します。
        /// </summary>
        [DefaultValue("Value")]
        public new string ValueMember
        {
            get { return base.ValueMember; }
            set { base.ValueMember = value; }
        }

        /// <summary>
        /// テーブル描画ポリシー判定用のインスタンス参照を設定します。
        /// </summary>
        /// <param name="owner"></param>
        public void SetOwnerView(TableView owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// 変更点を確定させて編集を終了する時のショートカットキーの値を取得・設定します。
        /// </summary>
        [Category("その他")]
        [Description("ユーザーがショートカットキーでテキスト編集を決定するときの値を取得または設定します。")]
        [DefaultValue(typeof(Keys), "Enter")]
        public Keys SubmitKey
        {
            get { return submitKey; }
            set { submitKey = value; }
        }
        Keys submitKey = Keys.Enter;

        /// <summary>
        /// ユーザーがショートカットキーでテキスト編集をキャンセルするときの値を取得または設定します。
        /// </summary>
        [Category("その他")]
        [Description("ユーザーがショートカットキーでテキスト編集をキャンセルするときの値を取得または設定します。")]
        [DefaultValue(typeof(Keys), "Escape")]
        public Keys CancelKey
        {
            get { return cancelKey; }
            set { cancelKey = value; }
        }
        Keys cancelKey = Keys.Escape;

        /// <summary>
        /// 編集を終了します。
        /// </summary>
        [Category("アクション")]
        [Description("編集を終了します。")]
        public event CancelEventHandler EditEnd;
        /// <summary>
        /// Raises EditEnd only when isEditing is set. The flag is cleared while the handlers run,
        /// so a focus change they cause does not raise EditEnd again through OnLeave. Afterwards
        /// the flag is set back to true, whatever the handlers did.
        /// </summary>
        void OnEditEnd(CancelEventArgs e)
        {
            if (isEditing == true)
            {
                isEditing = false;
                if (EditEnd != null)
                    EditEnd(this, e);
                isEditing = true;
            }
        }

        /// <summary>
        /// 編集をキャンセルします。
        /// </summary>
        [Category("アクション")]
        [Description("編集をキャンセルします。")]
        public event CancelEventHandler CancelEdit;
        /// <summary>
        /// Uses the same guard as OnEditEnd, applied to CancelEdit.
        /// </summary>
        void OnCancelEdit(CancelEventArgs e)
        {
            if (isEditing == true)
            {
                isEditing = false;
                if (CancelEdit != null)
                    CancelEdit(this, e);
                isEditing = true;
            }
        }

        /// <summary>
        /// 別のセルエディタに編集モードが移ったことを通知します。
        /// </summary>
        public event EventHandler NextEditorMoved;
        protected virtual void OnNextEditorMoved(EventArgs e)
        {
            if (NextEditorMoved != null)
                NextEditorMoved(this, e);
        }

        /// <summary>
        /// 別のセルエディタに編集モードが移ったことを通知します。
        /// </summary>
        public event EventHandler PrevEditorMoved;
        protected virtual void OnPrevEditorMoved(EventArgs e)
        {
            if (PrevEditorMoved != null)
                PrevEditorMoved(this, e);
        }

        /// <summary>
        /// コントロールへ対するメッセージ入力をうけとります
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public override bool PreProcessMessage(ref Message msg)
        {
            if (msg.Msg == 0x0100)
            {

                // The key code from WParam is merged with the modifiers held now. Holding Shift
                // while pressing Tab yields Shift|Tab and matches the fourth branch. Ctrl+Enter
                // does not equal the default SubmitKey of Enter, so it falls through to the base
                // handling.
                Keys kd = (Keys)((Int32)msg.WParam | (Int32)Control.ModifierKeys);
                if (kd == submitKey)
                {
                    OnEditEnd(new CancelEventArgs());
                    // Returning true consumes the key, so the ComboBox never sees the submit key.
                    return true;
                }
                else if (kd == cancelKey)
                {
                    // The cancel event is raised with Cancel already true, whereas EditEnd starts
                    // with false.
                    OnCancelEdit(new CancelEventArgs(true));
                    return true;
                }
                else if (kd == Keys.Tab)
                {
                    // Returning false lets the Tab key continue through normal processing after
                    // the event is raised.
                    OnNextEditorMoved(EventArgs.Empty);
                    return false;
                }
                else if (kd == (Keys.Shift | Keys.Tab))
                {
                    OnPrevEditorMoved(EventArgs.Empty);
                    return false;
                }
             }

            return base.PreProcessMessage(ref msg);
        }

        /// <summary>
        /// アプリケーション キーボードの動作を処理し、キーが処理された場合は true を返します。
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        /// <remarks>キーボードから Delete が押された際の処理を無効化します</remarks>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Delete is reported as unhandled without calling the base, which skips the ComboBox's
            // own command-key handling for it.
            if (keyData == Keys.Delete)
            {
                return false;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// ネイティブ Windows の WndProc を処理します。
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            // The base result is computed first and the flags are OR-ed into it. This keeps the
            // codes the ComboBox already asked for, and arrow and character keys stay with this
            // control instead of being used by the parent for focus movement.
            if (m.Msg == 0x0087) // WM_GETDLGCODE
            {
                m.Result = new IntPtr(0x80 | 0x0001 | m.Result.ToInt32()); //DLGC_WANTARROWS | DLGC_WANTCHARS
            }
        }

        protected override void OnLeave(EventArgs e)
        {
            // Leaving the control commits through the same guarded path as the submit key.
            OnEditEnd(new CancelEventArgs());
            base.OnLeave(e);
        }

        protected override void OnSelectedValueChanged(EventArgs e)
        {
            // Any selection change sets the flag, whether the user or code made it, until Visible
            // is set to true again.
            isChanged = true;
            base.OnSelectedValueChanged(e);
        }

        public bool IsChanged
        {
            get { return isChanged; }
        }

        /// <summary>
        /// Releases the container created in InitializeComponent before the base disposal runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
