/*
 * Turns a ContextMenuStrip into a table view cell editor whose items are built from a data source.
 * Assigning a different DataSource marks the items stale. Each call to either Show overload then
 * runs PreperShowMenu, which rebuilds the items by reading the DisplayMember and ValueMember
 * properties of each element through reflection, ticks the leaf items whose Tag equals
 * SelectedValue, and resets IsChanged. Clicking an item with a different value stores it and
 * raises EditEnd, clicking one with the same value raises CancelEdit, and closing the menu for any
 * reason other than an item click raises CancelEdit. TableViewMenuStripData is a ready-made
 * element type whose Parent and ImageIndex group items under one submenu level and attach images.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;

namespace VellaNia.BrireRen.Controls
{
    /// <summary>
    /// テーブルビューのセルエディタとするための TableViewMenuStrip コントロールを表します。
    /// </summary>
    public class TableViewContextMenuStrip : ContextMenuStrip, INotifyPropertyChanged
    {
        /// <summary>
        /// Set when DataSource receives a different reference and cleared by PreperShowMenu, so
        /// items are rebuilt once per assignment rather than on every Show.
        /// </summary>
        bool doUpdate;
        TableView owner;
        /// <summary>
        /// Reset on each Show and set by the click handler when the chosen value differs from
        /// SelectedValue.
        /// </summary>
        bool isChanged;
        object dataSource;
        string displayMember = string.Empty;
        string valueMember = string.Empty;
        /// <summary>
        /// Compared with each item's Tag using Object.Equals, both for check marks and for deciding
        /// whether a click changed anything.
        /// </summary>
        object selectedValue;

        bool isInEditOrNavigateMode = true;

        bool showChecked = true;

        /// <summary>
        /// VellaNia.BrireRen.Controls.TableViewContextMenuStrip クラスの新しいインスタンスを初期化します。
        /// </summary>
        public TableViewContextMenuStrip()
            : base()
        {
            // Draws with the system renderer instead of the default renderer.
            RenderMode = ToolStripRenderMode.System;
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
            set { isInEditOrNavigateMode = value; }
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
        /// DataSource が設定された際の、どのプロパティを表示に使用するかを設定・取得します。
        /// </summary>
        [Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        [TypeConverter("System.Windows.Forms.Design.DataMemberFieldConverter, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DefaultValue("")]
        public string DisplayMember
        {
            get { return this.displayMember; }
            set { displayMember = value; }
        }

        /// <summary>
        /// ドロップダウン メニューの選択項目に対応する値の取得先となる、プロパティまたは列を指定する文字列を取得または設定します。
        /// </summary>
        [Description("ドロップダウン メニューの選択項目に対応する値の取得先となる、プロパティまたは列を指定する文字列を取得または設定します。")]
        [DefaultValue("")]
        public string ValueMember
        {
            get { return this.valueMember; }
            set { valueMember = value; }
        }

        /// <summary>
        /// メニューストリップの選択項目を決定するデータ ソースを取得または設定します。
        /// </summary>
        [Description("メニューストリップの選択項目を決定するデータ ソースを取得または設定します。")]
        [DefaultValue(null)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                // This compares object references. Assigning the same list instance again, even
                // after its contents change, leaves doUpdate as it was and keeps the current
                // items.
                if (value != dataSource)
                {
                    dataSource = value;
                    doUpdate = true;
                }
            }
        }

        /// <summary>
        /// 選択値を取得または設定します。
        /// </summary>
        public object SelectedValue
        {
            get { return selectedValue; }
            set
            {
                // PropertyChanged fires only when the value actually differs. The click handler
                // writes the field directly, so a click does not raise it.
                if (Object.Equals(value, selectedValue) == false)
                {
                    selectedValue = value;
                    OnPropertyChanged("SelectedValue");
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 選択値に一致する項目にチェックを表示するかどうかを取得または設定します。
        /// </summary>
        [DefaultValue(true)]
        public bool ShowChecked
        {
            get { return showChecked; }
            set { showChecked = value; }
        }

        /// <summary>
        /// 編集を終了します。
        /// </summary>
        [Category("アクション")]
        [Description("編集を終了します。")]
        public event CancelEventHandler EditEnd;
        void OnEditEnd(CancelEventArgs e)
        {
            if (EditEnd != null)
                EditEnd(this, e);
        }

        public bool IsChanged
        {
            get { return isChanged; }
        }

        /// <summary>
        /// 編集をキャンセルします。
        /// </summary>
        [Category("アクション")]
        [Description("編集をキャンセルします。")]
        public event CancelEventHandler CancelEdit;
        void OnCancelEdit(CancelEventArgs e)
        {
            if (CancelEdit != null)
                CancelEdit(this, e);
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
        /// メニューストリップを破棄します。
        /// </summary>
        /// <param name="menuStrip"></param>
        public static void DisposeMenuStrip(ContextMenuStrip menuStrip)
        {
            if (menuStrip != null)
                menuStrip.Dispose();
        }

        /// <summary>
        /// These overloads hide the base Show rather than override it. Only calls made through this
        /// type refresh the items; a call through a ContextMenuStrip reference or through another
        /// Show overload skips PreperShowMenu.
        /// </summary>
        public new void Show(Control control, Point position)
        {
            PreperShowMenu();
            base.Show(control, position);
        }

        public new void Show(Control control, int x, int y)
        {
            PreperShowMenu();
            base.Show(control, x, y);
        }

        private void PreperShowMenu()
        {
            // Without a data source the existing items are left untouched, check marks are not
            // refreshed, and only the change flag is reset.
            if (dataSource == null)
            {
                isChanged = false;
                return;
            }

            if (doUpdate == true)
            {
                // The wait cursor covers the rebuild, which reflects over every element, and the
                // previous cursor is restored at the end.
                Cursor prevCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;

                doUpdate = false;
                this.SuspendLayout();
                // DataSource is cast straight to IEnumerable, so it must be enumerable. Each
                // element produces one item or separator, in order.
                this.Items.Clear();
                foreach (Object obj in (IEnumerable)dataSource)
                    GenarateToolStripMenuItem(obj);

                // With AutoSize off the strip does not size itself, so each item is fixed to text
                // only and the item heights are summed. For example, three items 22 pixels high
                // give a strip height of 66 + 6 = 72.
                if (this.AutoSize == false)
                {
                    int myHeight = 0;
                    foreach (ToolStripItem item in this.Items)
                    {
                        item.AutoSize = false;
                        item.Width = Math.Max(this.Width + 16, item.Width); // +16 はチェックボックスとアイコンの大きさ分
                        item.DisplayStyle = ToolStripItemDisplayStyle.Text;
                        myHeight += item.Height;
                    }
                    this.Height = myHeight + 6; // +6 は隙間分確保のため
                }
                this.ResumeLayout();
                Cursor.Current = prevCursor;
            }

            // Ticks are refreshed on every Show, not only after a rebuild, so a SelectedValue set
            // between shows is reflected. Only leaf items are considered.
            if (ShowChecked == true)
            {
                List<ToolStripMenuItem> mnuItems = GetSelecterMenuItems();

                foreach (ToolStripMenuItem mnuItem in mnuItems)
                {
                    bool isChecked = Object.Equals(mnuItem.Tag, selectedValue) ? true : false;
                    mnuItem.Checked = isChecked;
                }
            }

            // Each opening starts with no change recorded, so IsChanged afterwards reflects only
            // the click made while this menu was open.
            isChanged = false;
        }

        private ToolStripItem GenarateToolStripMenuItem(object obj)
        {
            // Both member names are looked up on the runtime type of each element, so they must
            // name public properties there. The display value must be non-null because it is
            // converted with ToString.
            Type type = obj.GetType();

            //どうせ、文字列同士で表示するのだから、ToString() ＝ GetValue でいいや！
            string display = type.GetProperty(displayMember).GetValue(obj, null).ToString();
            // The raw value becomes the item's Tag, which the check-mark and click comparisons
            // with SelectedValue use.
            object value = type.GetProperty(valueMember).GetValue(obj, null);

            ToolStripItem mnuItem = null;
            // A display text of exactly "-" yields a separator. It gets no Tag and no click
            // handler, so it can never be chosen or checked.
            if (string.Equals(display, "-") == false)
            {
                mnuItem = new ToolStripMenuItem(display);
                mnuItem.Font = this.Font;
                mnuItem.Tag = value;
                mnuItem.Click += new EventHandler(toolStripMenuItem_Click);
            }
            else
            {
                mnuItem = new ToolStripSeparator();
            }

            mnuItem.Padding = new Padding(0);
            mnuItem.Margin = new Padding(0);

            // Only TableViewMenuStripData elements can carry an image or a parent; elements of any
            // other type always go to the top level. A struct value left at its default has
            // ImageIndex 0 rather than -1, so it receives the first image.
            if (obj is TableViewMenuStripData)
            {
                TableViewMenuStripData data = (TableViewMenuStripData)obj;

                if (data.ImageIndex >= 0)
                {
                    mnuItem.ImageIndex = data.ImageIndex;
                }

                if (string.IsNullOrEmpty(data.Parent) == false)
                {
                    // The parent is looked up by its text among the top-level items and, on first
                    // use, created as a plain item with no Tag or click handler. For example,
                    // elements A and B that both have Parent "X" produce one top-level "X" holding
                    // A and then B, placed where A would otherwise have gone. If a top-level leaf
                    // item already has the text "X", the children are attached under it.
                    ToolStripMenuItem parentItem = GetSubMenuItem(data.Parent);

                    if (parentItem == null)
                    {
                        parentItem = new ToolStripMenuItem(data.Parent);
                        Items.Add(parentItem);
                    }
                    parentItem.DropDownItems.Add(mnuItem);
                }
                else
                {
                    Items.Add(mnuItem);
                }
            }
            else
            {
                Items.Add(mnuItem);
            }

            return mnuItem;
        }

        /// <summary>
        /// 親要素を文字列で検索して返す
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        /// <remarks>
        /// 子項目の中に入れ子は1段階まで対応する。
        /// ここでは簡易化のため、親要素のアイテムを走査して返しています。 
        /// </remarks>
        private ToolStripMenuItem GetSubMenuItem(string name)
        {
            // Returns the first top-level menu item whose text matches the name exactly, with case
            // counting. Separators are skipped and drop-down children are not searched.
            foreach (ToolStripItem item in Items)
            {
                if (item is ToolStripMenuItem)
                {
                    if (string.Equals(item.Text, name))
                    {
                        ToolStripMenuItem ret = (ToolStripMenuItem)item;
                        return ret;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Collects every leaf menu item for the check-mark update. Items with children are
        /// descended into but not added themselves, and separators are skipped.
        /// </summary>
        private List<ToolStripMenuItem> GetSelecterMenuItems()
        {
            List<ToolStripMenuItem> ret = new List<ToolStripMenuItem>();

            foreach (Object obj in Items)
            {
                if (obj is ToolStripMenuItem)
                {
                    ToolStripMenuItem mnuItem = (ToolStripMenuItem)obj;
                    if (mnuItem.DropDownItems.Count == 0)
                    {
                        ret.Add(mnuItem);
                    }
                    else
                    {
                        GetSelecterChildMenuItems(ret, mnuItem);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Recurses through drop-downs of any depth. The as-cast drops separators and any other
        /// non-menu items.
        /// </summary>
        private void GetSelecterChildMenuItems(List<ToolStripMenuItem> collection, ToolStripMenuItem parent)
        {
            foreach (ToolStripItem item in parent.DropDownItems)
            {
                ToolStripMenuItem mnuItem = item as ToolStripMenuItem;
                if (mnuItem == null)
                    continue;

                if (mnuItem.DropDownItems.Count == 0)
                {
                    collection.Add(mnuItem);
                }
                else
                {
                    GetSelecterChildMenuItems(collection, mnuItem);
                }
            }
        }

        protected override void OnOpening(CancelEventArgs e)
        {
            // Clears any cancellation set before this point. The base call then raises Opening,
            // whose subscribers can still cancel.
            e.Cancel = false;
            base.OnOpening(e);
        }

        protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
        {
            // Every close reason except ItemClicked ends the session as a cancel. For an item
            // click, the click handler reports the outcome instead.
            switch (e.CloseReason)
            {
                case ToolStripDropDownCloseReason.AppFocusChange:
                case ToolStripDropDownCloseReason.AppClicked:
                case ToolStripDropDownCloseReason.Keyboard:
                case ToolStripDropDownCloseReason.CloseCalled:
                    {
                        CancelEventArgs args = new CancelEventArgs();
                        OnCancelEdit(args);
                        break;
                    }
            }
            base.OnClosed(e);
        }

        private void toolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mnuItem = (ToolStripMenuItem)sender;

            // Example: with SelectedValue 2, clicking the item tagged 2 leaves everything
            // unchanged and raises CancelEdit, while clicking the item tagged 3 stores 3, sets
            // IsChanged and raises EditEnd.
            if (Object.Equals(mnuItem.Tag, selectedValue) == false)
            {
                selectedValue = mnuItem.Tag;
                isChanged = true;
            }
            CancelEventArgs args = new CancelEventArgs();
            if (IsChanged == true)
                OnEditEnd(args);
            else
                OnCancelEdit(args);
        }

    }

    /// <summary>
    /// TableViewContextMenuStrip.DataSource が参照できるユーザ定義の構造体です。
    /// </summary>
    public struct TableViewMenuStripData
    {
        /// <summary>
        /// A value left at the struct default has null text, value and parent and an image index of
        /// 0. The constructors below set the index to -1 unless one is given.
        /// </summary>
        string display;
        object value;
        string parent;
        int imageIndex;

        /// <summary>
        /// MenuStripData.Display and MenuStripData .Value properties
        /// </summary>
        public string Display
        {
            get { return display; }
            set { display = value; }
        }

        /// <summary>
        /// When ValueMember is "Value", this becomes the menu item's Tag.
        /// </summary>
        public object Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        /// <summary>
        /// Text of the top-level item to nest under. Null or empty places the item at the top
        /// level.
        /// </summary>
        public string Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        /// <summary>
        /// Negative values mean no image; zero or more is applied to the menu item.
        /// </summary>
        public int ImageIndex
        {
            get { return imageIndex; }
            set { imageIndex = value; }
        }

        /// <summary>
        /// Produces a top-level item without an image: empty parent and index -1.
        /// </summary>
        public TableViewMenuStripData(string display, object value)
        {
            this.display = display;
            this.value = value;
            this.parent = string.Empty;
            this.imageIndex = -1;
        }

        public TableViewMenuStripData(string display, object value, string parent)
        {
            this.display = display;
            this.value = value;
            this.parent = parent;
            this.imageIndex = -1;
        }

        public TableViewMenuStripData(string display, object value, string parent, int imageIndex)
        {
            this.display = display;
            this.value = value;
            this.parent = parent;
            this.imageIndex = imageIndex;
        }

        /// <summary>
        /// Lists all four fields. For example, display "Open" with value 1 and no parent or image
        /// gives "Display:[Open], Value:1, Parent:, ImageIndex:-1".
        /// </summary>
        public override string ToString()
        {
            return string.Format("Display:[{0}], Value:{1}, Parent:{2}, ImageIndex:{3}", display, value, parent, imageIndex);
        }
    }
}
