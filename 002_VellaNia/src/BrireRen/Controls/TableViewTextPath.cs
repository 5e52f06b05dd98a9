/*
 * Combines a TableViewTextBox that fills the control with a "..." button docked at its right, for
 * editing a file or folder path held in TextPath. TextPath and ReadOnly are bound to the text box,
 * and their setters raise PropertyChanged, so changes flow both ways. The button either hands the
 * path to ButtonClick subscribers or, when there are none, opens a file or folder dialog chosen by
 * PathType. It then raises EditEnd on success or CancelEdit otherwise. The isEditing flag is
 * shared by Visible, OnVisibleChanged and both end events, so each edit session reports its end
 * only once.
 */
namespace VellaNia.BrireRen.Controls
{
    using VellaNia.BrireRen.Win32;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    public class TableViewTextPath : Control, INotifyPropertyChanged
    {
        private TableViewTextBox edit;
        private Button button;
        private bool readOnly;
        /// <summary>
        /// True while an edit session may still report its end. It is cleared around the EditEnd
        /// and CancelEdit handlers and when the control is hidden through Visible, and set again
        /// whenever the control becomes visible.
        /// </summary>
        private bool isEditing = true;
        private TableViewTextPathType pathType = TableViewTextPathType.FilePath;
        private string textPath = string.Empty;
        /// <summary>
        /// Refilled by UpdateInvalidPathChars each time PathType changes.
        /// </summary>
        private char[] invalidPathChars;
        private string pathSeparator = @"\";
        private string dialogDescription = string.Empty;
        /// <summary>
        /// Takes priority over TextPath when GetRootFolder picks the folder a dialog opens in, but
        /// only if that folder exists.
        /// </summary>
        private string selectFolder = string.Empty;
        private IContainer components;

        public TableViewTextPath()
        {
            this.InitializeComponent();
            this.TabStop = false;
            // Fills InvalidPathChars for the default FilePath type, because the PathType setter
            // only refreshes it when the value actually changes.
            this.UpdateInvalidPathChars(this.pathType);
            this.InitializeSubControl();
        }

        [Browsable(false), DefaultValue((string)null), Description("編集するコントローラを取得します。")]
        public TableViewTextBox TextBox =>
            this.edit;

        [DefaultValue((string)null), Browsable(false), Description("ファイルを開くボタンを取得します。")]
        public Button Button =>
            this.button;

        [DefaultValue(typeof(TableViewTextPathType), "FilePath")]
        public TableViewTextPathType PathType
        {
            get => 
                this.pathType;
            set
            {
                // Same-value assignments are ignored, so PropertyChanged fires only on real
                // changes.
                if (value != this.pathType)
                {
                    this.pathType = value;
                    this.UpdateInvalidPathChars(this.pathType);
                    this.OnPropertyChanged("PathType");
                }
            }
        }

        [DefaultValue(false)]
        public bool ReadOnly
        {
            get => 
                this.readOnly;
            set
            {
                if (value != this.readOnly)
                {
                    this.readOnly = value;
                    // Raising PropertyChanged is what pushes the new value into the text box
                    // through the binding made in InitializeSubControl.
                    this.OnPropertyChanged("ReadOnly");
                }
            }
        }

        /// <summary>
        /// Hides Control.Visible: hiding through this property also stops EditEnd and CancelEdit
        /// until the control is shown again. Code holding a plain Control reference reaches
        /// base.Visible instead.
        /// </summary>
        public bool Visible
        {
            get => 
                base.Visible;
            set
            {
                this.isEditing = value;
                base.Visible = value;
            }
        }

        public string TextPath
        {
            get => 
                this.textPath;
            set
            {
                // The equality check keeps the two-way binding with the text box from looping,
                // since writing back an unchanged value raises no PropertyChanged.
                if (!string.Equals(value, this.textPath))
                {
                    this.textPath = value;
                    this.OnPropertyChanged("TextPath");
                }
            }
        }

        [Category("動作"), Description("パスで使用する区切り記号を取得または設定します。"), DefaultValue(@"\")]
        public string PathSeparator
        {
            get => 
                this.pathSeparator;
            set => 
                this.pathSeparator = value;
        }

        public char[] InvalidPathChars =>
            this.invalidPathChars;

        [Description("ダイアログボックスの説明。")]
        public string DialogDescription
        {
            get => 
                this.dialogDescription;
            set => 
                this.dialogDescription = value;
        }

        [Description("ダイアログを表示するとき最初に表示、選択するフォルダー。")]
        public string SelectFolder
        {
            get => 
                this.selectFolder;
            set => 
                this.selectFolder = value;
        }

        /// <summary>
        /// True when any ButtonClick handler is attached, which makes button_Click skip the
        /// built-in dialogs.
        /// </summary>
        public bool UseButtonClickEvent =>
            (this.ButtonClick != null);

        [Browsable(false)]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        [Description("パス選択ボタンが押されたときに発生します。")]
        public event TextPathEditEventHandler ButtonClick;

        protected virtual void OnButtonClick(TextPathEditEventArgs e)
        {
            if (this.ButtonClick != null)
            {
                this.ButtonClick(this, e);
            }
        }

        [Category("アクション"), Description("編集を終了します。")]
        public event CancelEventHandler EditEnd;

        /// <summary>
        /// Runs only when the button lacks focus and a session is open. isEditing is cleared while
        /// the handlers run, so an end or cancel raised from inside them is ignored.
        /// </summary>
        protected void OnEditEnd(CancelEventArgs e)
        {
            if (!this.button.Focused)
            {
                if (this.isEditing)
                {
                    bool wasVisible = base.Visible;
                    this.isEditing = false;
                    if (this.EditEnd != null)
                    {
                        this.EditEnd(this, e);
                    }
                    // Visible before and after gives true. Visible before but hidden by a handler
                    // gives false, so no further end events fire until the control is shown again.
                    // Not visible before gives true.
                    this.isEditing = !wasVisible || base.Visible;
                }
            }
        }

        [Description("編集をキャンセルします。"), Category("アクション")]
        public event CancelEventHandler CancelEdit;

        protected void OnCancelEdit(CancelEventArgs e)
        {
            if (this.isEditing)
            {
                bool wasVisible = base.Visible;
                this.isEditing = false;
                if (this.CancelEdit != null)
                {
                    this.CancelEdit(this, e);
                }
                // Same rule as in OnEditEnd: a handler that hides a visible editor closes the
                // session.
                this.isEditing = !wasVisible || base.Visible;
            }
        }

        public event KeyEventHandler ArrowKeyPressEditorMoved;

        protected virtual void OnArrowKeyPressEditorMoved(KeyEventArgs e)
        {
            if (this.ArrowKeyPressEditorMoved != null)
            {
                this.ArrowKeyPressEditorMoved(this, e);
            }
        }

        public event EventHandler NextEditorMoved;

        protected virtual void OnNextEditorMoved(EventArgs e)
        {
            if (this.NextEditorMoved != null)
            {
                this.NextEditorMoved(this, e);
            }
        }

        public event EventHandler PrevEditorMoved;

        protected virtual void OnPrevEditorMoved(EventArgs e)
        {
            if (this.PrevEditorMoved != null)
            {
                this.PrevEditorMoved(this, e);
            }
        }

        /// <summary>
        /// Builds the text box and button and forwards the text box's end, cancel and arrow-key
        /// events to this control's events. It also binds TextPath and ReadOnly through
        /// PropertyChanged.
        /// </summary>
        private void InitializeSubControl()
        {
            this.edit = new TableViewTextBox();
            this.edit.Dock = DockStyle.Fill;
            this.edit.IsInEditOrNavigateMode = false;
            this.edit.TextAlign = HorizontalAlignment.Left;
            this.edit.EditEnd += new CancelEventHandler(this.textBox_EndEdit);
            this.edit.CancelEdit += new CancelEventHandler(this.textBox_CancelEdit);
            this.edit.ArrowKeyPressEditorMoved += new KeyEventHandler(this.edit_ArrowKeyPressEditorMoved);
            this.edit.Leave += new EventHandler(this.textBox_Leave);
            this.edit.Validating += new CancelEventHandler(this.textBox_Validating);
            this.BindTextBoxAndProperty();
            this.edit.DataBindings.Add("ReadOnly", this, "ReadOnly", true, DataSourceUpdateMode.OnPropertyChanged);
            this.button = new Button();
            this.button.Dock = DockStyle.Right;
            this.button.Text = "...";
            this.button.TabStop = false;
            this.button.UseVisualStyleBackColor = false;
            this.button.BackColor = SystemColors.Control;
            this.button.ForeColor = SystemColors.ControlText;
            this.button.Font = this.edit.Font;
            // With DockStyle.Right only the 0x13 (19) pixel width is kept, and the height is
            // stretched to the control.
            this.button.Size = new System.Drawing.Size(0x13, this.button.Height - 1);
            this.button.Click += new EventHandler(this.button_Click);
            base.Controls.Add(this.button);
            base.Controls.Add(this.edit);
        }

        /// <summary>
        /// Virtual so a subclass can bind Text differently. With OnPropertyChanged mode, each text
        /// change is written to TextPath at once rather than on validation.
        /// </summary>
        protected virtual void BindTextBoxAndProperty()
        {
            this.edit.DataBindings.Add("Text", this, "TextPath", true, DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// File paths use the invalid file-name set, which also holds directory separators, while
        /// directory paths use the wider invalid path set. Any other type keeps the previous array.
        /// </summary>
        private void UpdateInvalidPathChars(TableViewTextPathType type)
        {
            switch (type)
            {
                case TableViewTextPathType.FilePath:
                    this.invalidPathChars = Path.GetInvalidFileNameChars();
                    return;

                case TableViewTextPathType.DirectoryPath:
                    this.invalidPathChars = Path.GetInvalidPathChars();
                    return;
            }
        }

        private void edit_ArrowKeyPressEditorMoved(object sender, KeyEventArgs e)
        {
            this.OnArrowKeyPressEditorMoved(e);
        }

        /// <summary>
        /// Hides Control.Focus and selects the whole text first, so typing replaces the path.
        /// </summary>
        public new void Focus()
        {
            this.edit.SelectAll();
            this.edit.Focus();
        }

        /// <summary>
        /// Passes focus on to the inner text box whenever the control itself receives it.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            if (!this.edit.Focused)
            {
                this.edit.Focus();
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // Showing the editor again, also through a Control reference, allows EditEnd and
            // CancelEdit again.
            if (base.Visible)
            {
                this.isEditing = true;
            }
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// An end reported by the text box while the "..." button holds focus is dropped, and
        /// button_Click raises EditEnd or CancelEdit itself afterwards.
        /// </summary>
        private void textBox_EndEdit(object sender, CancelEventArgs e)
        {
            if (!this.button.Focused)
            {
                this.OnEditEnd(e);
            }
        }

        private void textBox_CancelEdit(object sender, CancelEventArgs e)
        {
            this.OnCancelEdit(e);
        }

        private void textBox_Validating(object sender, CancelEventArgs e)
        {
        }

        private void textBox_Leave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns the first existing folder among: SelectFolder, the directory part of TextPath
        /// for file paths, or TextPath itself for other types. An empty string means none. For
        /// example, an empty SelectFolder and a TextPath of C:\data\a.txt give C:\data if it
        /// exists.
        /// </summary>
        private string GetRootFolder()
        {
            string str = string.Empty;
            if (!string.IsNullOrEmpty(this.SelectFolder) && Directory.Exists(this.SelectFolder))
            {
                str = this.SelectFolder;
            }
            else if (this.pathType == TableViewTextPathType.FilePath)
            {
                if (!string.IsNullOrEmpty(this.TextPath))
                {
                    try
                    {
                        // Invalid characters make GetDirectoryName throw ArgumentException, which
                        // leaves the result empty. A root such as C:\ yields null, which
                        // Directory.Exists rejects.
                        string directoryName = Path.GetDirectoryName(this.TextPath);
                        if (Directory.Exists(directoryName))
                        {
                            str = directoryName;
                        }
                    }
                    catch (ArgumentException)
                    {
                    }
                }
            }
            else if ((!string.IsNullOrEmpty(this.TextPath) && Directory.Exists(this.TextPath)))
            {
                str = this.TextPath;
            }
            return str;
        }

        /// <summary>
        /// Returns the dialog result and writes filePath only on OK. The incoming filePath is not
        /// read: the file name comes from TextPath and the start folder from GetRootFolder.
        /// </summary>
        public DialogResult ShowOpenFileDialog(ref string filePath)
        {
            DialogResult none = DialogResult.None;
            string rootFolder = this.GetRootFolder();
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.FileName = this.TextPath;
                dialog.Title = this.DialogDescription;
                if (!string.IsNullOrEmpty(rootFolder))
                {
                    dialog.InitialDirectory = rootFolder;
                }
                // Puts the process's current directory back after the dialog closes.
                dialog.RestoreDirectory = true;
                none = dialog.ShowDialog(this);
                if (none == DialogResult.OK)
                {
                    filePath = dialog.FileName;
                }
            }
            return none;
        }

        public DialogResult ShowFolderBrowserDialog(ref string filePath)
        {
            DialogResult none = DialogResult.None;
            string rootFolder = this.GetRootFolder();
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = this.DialogDescription;
                dialog.ShowNewFolderButton = false;
                // Rooting at the desktop lets the whole tree be browsed, while SelectedPath
                // preselects the start folder.
                dialog.RootFolder = Environment.SpecialFolder.Desktop;
                if (!string.IsNullOrEmpty(rootFolder))
                {
                    dialog.SelectedPath = rootFolder;
                }
                none = dialog.ShowDialog(this);
                if (none == DialogResult.OK)
                {
                    filePath = dialog.SelectedPath;
                }
            }
            return none;
        }

        protected virtual void button_Click(object sender, EventArgs e)
        {
            // Starts as No, so a cancelled ButtonClick or a PathType with no dialog ends in
            // CancelEdit.
            DialogResult no = DialogResult.No;
            if (this.ButtonClick != null)
            {
                TextPathEditEventArgs args = new TextPathEditEventArgs(this.PathType, this.TextPath);
                this.ButtonClick(this, args);
                if (!args.Cancel)
                {
                    // For example, a handler that sets args.Path to D:\out and leaves Cancel false
                    // makes D:\out the new TextPath, which the binding copies into the text box.
                    this.TextPath = args.Path;
                    no = DialogResult.OK;
                }
            }
            else
            {
                string textPath = this.TextPath;
                switch (this.pathType)
                {
                    case TableViewTextPathType.FilePath:
                        no = this.ShowOpenFileDialog(ref textPath);
                        break;

                    case TableViewTextPathType.DirectoryPath:
                        no = this.ShowFolderBrowserDialog(ref textPath);
                        break;
                }
                if (no == DialogResult.OK)
                {
                    this.TextPath = textPath;
                }
            }
            // Moves focus back to the text box before raising the end events, since OnEditEnd does
            // nothing while the button has focus.
            this.edit.Focus();
            if (no == DialogResult.OK)
            {
                this.OnEditEnd(new CancelEventArgs());
            }
            else
            {
                this.OnCancelEdit(new CancelEventArgs());
            }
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
            this.components = new Container();
        }
    }
}
