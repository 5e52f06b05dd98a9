/*
 * Provides a TextBox that reports navigation and commit keys as events instead of treating them as
 * text. PreProcessMessage maps Tab and Shift+Tab to NextEditorMoved and PrevEditorMoved, Up and
 * Down to ArrowKeyPressEditorMoved, and the configurable submit and cancel keys to EditEnd and
 * CancelEdit. Leaving the control also raises EditEnd. The isEditing flag, shared by Visible and
 * the two end-of-edit raisers, keeps EditEnd and CancelEdit from firing while the box is hidden or
 * while one of them is already running. Typed characters can be vetoed through InputKeyValidate,
 * and command keys through ProcessCmdKeyValidate.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace VellaNia.BrireRen.Controls
{
    [ToolboxItem(false)]
    [DesignTimeVisible(false)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [DefaultProperty("ViewEditName")]
    public class TableViewTextBox : TextBox
    {
        /// <summary>
        /// TableViewTextBox が編集中かどうかを示す値を格納します。
        /// </summary>
        private bool isEditing = true;

        private TableView tableView;

        private System.ComponentModel.IContainer components;

        #region プロパティの変数

        /// <summary>
        /// TableViewTextBox が、編集または移動をサポートするモードかどうかを示す値を格納します。
        /// </summary>
        private bool isInEditOrNavigateMode = true;

        /// <summary>
        /// テキスト編集フィルター種別を格納します。
        /// </summary>
        private object textFilterType;

        /// <summary>
        /// 編集を許可するキーを示すキーを格納します。
        /// </summary>
        private Keys submitKey = Keys.Enter;

        /// <summary>
        /// 編集をキャンセルするキーを示すキーを格納します。
        /// </summary>
        private Keys cancelKey = Keys.Escape;

        #endregion

        private CancelEventHandler editEnd;

        private CancelEventHandler cancelEdit;

        private KeyEventHandler arrowKeyPressEditorMoved;

        private EventHandler nextEditorMoved;

        private EventHandler prevEditorMoved;

        /// <summary>
        /// Used by the public ProcessCmdKeyValidate field, which callers assign directly instead of
        /// subscribing to an event; ProcessCmdKey consults it.
        /// </summary>
        public delegate bool ProcessCmdKeyCallback(Keys keyData);

        /// <summary>
        /// キーボード入力が有効な場合に true を返すデリゲートです。
        /// </summary>
        private InputKeyValidateDelegate inputKeyValidate;

        /// <summary>
        /// キーボードが押下される事によって行われるコマンド処理が有効な場合に true を返すデリゲートです。
        /// </summary>
        public ProcessCmdKeyCallback ProcessCmdKeyValidate = null;


        #region コンストラクタ

        /// <summary>
        /// <see cref="TableViewTextBox"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        public TableViewTextBox()
            : base()
        {
            // メンバ InitializeComponent 呼び出し
            this.InitializeComponent();
            // Keeps the box out of the parent's tab order; while it has focus, PreProcessMessage
            // reports Tab as NextEditorMoved instead.
            this.TabStop = false;
        }

        #endregion

        #region プロパティ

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

                // Turning the mode on selects all existing text, so the first keystroke replaces
                // it; turning it off leaves the selection unchanged.
                if (value == true) this.SelectAll();
            }
        }

        public object TextFilterType
        {
            get { return textFilterType; }
            set { textFilterType = value; }
        }

        public new bool Visible
        {
            get { return base.Visible; }
            set
            {
                // Showing or hiding the box also switches isEditing, so while the box is hidden
                // EditEnd and CancelEdit are not raised, including the one raised from OnLeave.
                isEditing = value;

                base.Visible = value;
            }
        }

        /// <summary>
        /// ユーザーがショートカットキーでテキスト編集を決定するときの値を取得または設定します。
        /// </summary>
        [Description("ユーザーがショートカットキーでテキスト編集を決定するときの値を取得または設定します。")]
        [DefaultValue(typeof(Keys), "Enter")]
        [Category("その他")]
        public Keys SubmitKey
        {
            get { return submitKey; }
            set { submitKey = value; }
        }

        /// <summary>
        /// ユーザーがショートカットキーでテキスト編集をキャンセルするときの値を取得または設定します。
        /// </summary>
        [Category("その他")]
        [DefaultValue(typeof(Keys), "Escape")]
        [Description("ユーザーがショートカットキーでテキスト編集をキャンセルするときの値を取得または設定します。")]
        public Keys CancelKey
        {
            get { return cancelKey; }
            set { cancelKey = value; }
        }

        #endregion

        #region イベント

        /// <summary>
        /// 編集を終了する時に発生します。
        /// </summary>
        [Category("アクション")]
        [Description("編集を終了します。")]
        public event CancelEventHandler EditEnd
        {
            add { editEnd += value; }
            remove { editEnd -= value; }
        }

        /// <summary>
        /// <see cref="EditEnd"/> を発生させます。
        /// </summary>
        /// <param name="e">
        /// イベント <see cref="EditEnd"/> の Arg <see cref="CancelEventArgs"/> のインスタンス。
        /// </param>
        private void OnEditEnd(CancelEventArgs e)
        {
            // isEditing is cleared while handlers run, so a nested EditEnd or CancelEdit is
            // ignored, for example from OnLeave when a handler moves focus. It is set back to true
            // afterwards, even if a handler hid the box.
            if (isEditing)
            {
                isEditing = false;

                if (editEnd != null) editEnd(this, e);

                isEditing = true;
            }
        }

        /// <summary>
        /// 編集をキャンセルする時に発生します。
        /// </summary>
        [Category("アクション")]
        [Description("編集をキャンセルします。")]
        public event CancelEventHandler CancelEdit
        {
            add { cancelEdit += value; }
            remove { cancelEdit -= value; }
        }

        /// <summary>
        /// <see cref="CancelEdit"/> を発生させます。
        /// </summary>
        /// <param name="e">
        /// イベント <see cref="CancelEdit"/> の Arg <see cref="CancelEventArgs"/> のインスタンス。
        /// </param>
        private void OnCancelEdit(CancelEventArgs e)
        {
            // Same guard as OnEditEnd; PreProcessMessage passes arguments with Cancel already
            // true.
            if (isEditing)
            {
                isEditing = false;

                if (cancelEdit != null) cancelEdit(this, e);

                isEditing = true;
            }
        }

        /// <summary>
        /// 上下矢印キーが押下された時に発生するイベントです。
        /// </summary>
        public event KeyEventHandler ArrowKeyPressEditorMoved
        {
            // Each event in this class uses the same lock-free pattern: read the field, combine,
            // and CompareExchange the result back, retrying if another thread replaced the
            // delegate in between.
            add
            {
                KeyEventHandler handler;

                do
                {
                    handler = arrowKeyPressEditorMoved;
                }
                while (handler != System.Threading.Interlocked.CompareExchange<KeyEventHandler>(ref arrowKeyPressEditorMoved, handler + value, handler));
            }
            remove
            {
                KeyEventHandler handler;

                do
                {
                    handler = arrowKeyPressEditorMoved;
                }
                while (handler != System.Threading.Interlocked.CompareExchange<KeyEventHandler>(ref arrowKeyPressEditorMoved, handler - value, handler));
            }
        }

        /// <summary>
        /// 上下矢印キーが押下された時に発生します。
        /// </summary>
        /// <param name="e">イベントデータ。</param>
        protected virtual void OnArrowKeyPressEditorMoved(KeyEventArgs e)
        {
            if (arrowKeyPressEditorMoved != null) arrowKeyPressEditorMoved(this, e);
        }

        /// <summary>
        /// 次の編集関連エディタへタブが移動した時に発生するイベントです。
        /// </summary>
        public event EventHandler NextEditorMoved
        {
            add
            {
                EventHandler handler;

                do
                {
                    handler = nextEditorMoved;
                }
                while (handler != System.Threading.Interlocked.CompareExchange<EventHandler>(ref nextEditorMoved, handler + value, handler));
            }
            remove
            {
                EventHandler handler;

                do
                {
                    handler = nextEditorMoved;
                }
                while (handler != System.Threading.Interlocked.CompareExchange<EventHandler>(ref nextEditorMoved, handler - value, handler));
            }
        }

        /// <summary>
        /// 次の編集関連エディタへタブが移動したとき、発生します。
        /// </summary>
        /// <param name="e">イベントデータ。</param>
        protected virtual void OnNextEditorMoved(EventArgs e)
        {
            if (nextEditorMoved != null) nextEditorMoved(this, e);
        }

        /// <summary>
        /// 前の編集関連エディタへタブが移動した時に発生するイベントです。
        /// </summary>
        public event EventHandler PrevEditorMoved
        {
            add
            {
                EventHandler handler;

                do
                {
                    handler = prevEditorMoved;
                }
                while (handler != System.Threading.Interlocked.CompareExchange<EventHandler>(ref prevEditorMoved, handler + value, handler));
            }
            remove
            {
                EventHandler handler;

                do
                {
                    handler = prevEditorMoved;
                }
                while (handler != System.Threading.Interlocked.CompareExchange<EventHandler>(ref prevEditorMoved, handler - value, handler));
            }
        }

        /// <summary>
        /// 前の編集関連エディタへタブが移動した時に発生します。
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPrevEditorMoved(EventArgs e)
        {
            if (prevEditorMoved != null) prevEditorMoved(this, e);
        }

        /// <summary>
        /// キーボード入力が確定する時に発生するイベントです。
        /// </summary>
        /// <remarks>
        /// このデリゲートは、<see cref="OnKeyPress"/> で入力された文字を受け取ります。
        /// </remarks>
        public event InputKeyValidateDelegate InputKeyValidate
        {
            add
            {
                InputKeyValidateDelegate handler;

                do
                {
                    handler = inputKeyValidate;
                }
                while (handler != System.Threading.Interlocked.CompareExchange<InputKeyValidateDelegate>(ref inputKeyValidate, handler + value, handler));
            }
            remove
            {
                InputKeyValidateDelegate handler;

                do
                {
                    handler = inputKeyValidate;
                }
                while (handler != System.Threading.Interlocked.CompareExchange<InputKeyValidateDelegate>(ref inputKeyValidate, handler - value, handler));
            }
        }

        #region Win32 からコピー

        /// <summary>
        /// キーが押下された時に発生します。
        /// </summary>
        /// <param name="e">イベントデータ。</param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // These three control characters skip the validator and reach the base handler
            // unchanged.
            if (e.KeyChar == (char)3 || e.KeyChar == (char)22 || e.KeyChar == (char)24)
            {
                base.OnKeyPress(e);
                return;
            }

            // With several subscribers only the last one's return value counts, as for any
            // multicast delegate; false marks the key handled so the character is not inserted.
            if (inputKeyValidate != null && !inputKeyValidate(e.KeyChar))
            {
                e.Handled = true;
                return;
            }

            base.OnKeyPress(e);
        }


        /// <summary>
        /// キー入力前の処理を行います。
        /// </summary>
        /// <param name="msg">処理された後も完了が必要とされるメッセージ。</param>
        /// <returns>ビューを更新する前に、メッセージを処理した場合は true。それ以外の場合は false。</returns>
        public override bool PreProcessMessage(ref Message msg)
        {
            // WM_KEYDOWN
            if (msg.Msg == 0x0100)
            {
                #region Levels。Win32:WM_KEYDOWN

                // Modifier state is ORed in, so Enter pressed with Shift becomes Shift+Enter and
                // no longer equals the default SubmitKey of Enter; such keys fall through to base
                // handling.
                Keys key = (Keys)((int)msg.WParam | (int)ModifierKeys);

                #region Levels。key

                switch (key)
                {
                    // タブ キー制御
                    case Keys.Tab:
                        OnNextEditorMoved(EventArgs.Empty);
                        return true;
                    // Back and LButton together equal Tab, so this case is Shift+Tab.
                    case Keys.Shift | Keys.Back | Keys.LButton:
                        OnPrevEditorMoved(EventArgs.Empty);
                        return true;

                    // 上矢印、下矢印キー制御
                    case Keys.Up:
                    case Keys.Down:
                        // The arguments carry the full key, so handlers tell Up from Down through
                        // KeyCode.
                        OnArrowKeyPressEditorMoved(new KeyEventArgs(key));
                        return true;

                    case Keys.Right:
                    default:
                        // Submit and cancel keys are checked only here, so setting SubmitKey or
                        // CancelKey to Tab, Shift+Tab, Up or Down has no effect because those
                        // cases return first; when both keys are equal, submit wins.
                        if (key == submitKey)
                        {
                            OnEditEnd(new System.ComponentModel.CancelEventArgs());
                            return true;
                        }

                        if (key == cancelKey)
                        {
                            // CancelEdit starts with Cancel set to true and EditEnd with it set to
                            // false; the value handlers leave behind is not read.
                            OnCancelEdit(new System.ComponentModel.CancelEventArgs(true));
                            return true;
                        }
                        break;
                }

                #endregion

                #endregion
            }

            // Keys not matched above, and all other messages, continue with normal TextBox
            // processing.
            return base.PreProcessMessage(ref msg);
        }


        /// <summary>
        /// コマンド キーを処理します。
        /// </summary>
        /// <param name="msg">処理するメッセージ。</param>
        /// <param name="keyData">処理するキーのビットマップ。</param>
        /// <returns>コマンドキーを処理した場合は true。それ以外の場合は false。</returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Returning false lets Delete and these Control combinations skip command processing
            // and reach the TextBox as ordinary keystrokes.
            switch (keyData)
            {
                case Keys.Delete:
                case Keys.Control | Keys.C:
                case Keys.Control | Keys.V:
                case Keys.Control | Keys.X:
                case Keys.Control | Keys.Y:
                    return false;

                case Keys.Control | Keys.Z:
                    // Ctrl+Z is consumed after calling the TextBox's own Undo.
                    this.Undo(); return true;

                default:
                    // A validator returning false stops command handling for the key, which then
                    // goes on as an ordinary keystroke; with no validator, every other key gets
                    // base processing.
                    if (ProcessCmdKeyValidate != null && !ProcessCmdKeyValidate(keyData)) return false;

                    return base.ProcessCmdKey(ref msg, keyData);
            }
        }


        /// <summary>
        /// Windows メッセージを処理します。
        /// </summary>
        /// <param name="m">処理する Windows メッセージ。</param>
        protected override void WndProc(ref Message m)
        {
            int msg = m.Msg;

            if (msg == 135)
            {
                m.Result = (IntPtr)(129 | m.Result.ToInt32());
            }

            base.WndProc(ref m);
        }


        /// <summary>
        /// 編集を終了してから <see cref="System.Windows.Forms.Control.Leave"/> イベントを発生させます。
        /// </summary>
        /// <param name="e">イベントデータ。</param>
        protected override void OnLeave(EventArgs e)
        {
            // Leaving the box commits the edit first, so EditEnd handlers run before Leave
            // subscribers, unless the box is hidden or is already ending an edit.
            OnEditEnd(new System.ComponentModel.CancelEventArgs());
            base.OnLeave(e);
        }

        #endregion

        #endregion

        public void SetTableView(TableView parentView)
        {
            tableView = parentView;
        }

        #region Private members

        private bool InputKeyFilter()
        {
            return true;
        }

        ///<summary>
        ///使用されているすべてのリソースをクリーンアップします。
        ///</summary>
        ///<param name="disposing">
        ///マネージ リソースが破棄される場合 true、破棄されない場合は false です。
        ///</param>
        protected override void Dispose(bool disposing)
        {
            // Only the container created in InitializeComponent is disposed here; everything else
            // is left to the base TextBox.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// このメソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        /// <summary>
        /// キー入力が有効な場合に true を返すデリゲートです。
        /// </summary>
        /// <param name="keyChar">入力チェックを行いたい任意の文字。</param>
        public delegate bool InputKeyValidateDelegate(char keyChar);

        #endregion
    }
}
