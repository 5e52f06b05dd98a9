/*
 * Raises the table control's events and exposes its settings as properties. Most On... methods
 * call the matching event delegate only when a handler is attached. The internal raise_ methods
 * first update shared selection state (selectedIndices, selectedRows, needsFullUpdate,
 * needRefreshSelectedCells) and only then notify, and only while updateHoldLevel is zero or below,
 * so changes made during a held update are recorded but not announced. Scroll handlers rebuild the
 * column and row layout, end any cell edit, notify listeners and then repaint. Most property
 * setters just store a field; some also recompute border width, header sizes, row layout or
 * scrollbars and invalidate the control.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;

namespace VellaNia.BrireRen.Controls
{
	public partial class TableView : Control, INotifyPropertyChanged
	{
        /// <summary>
        /// Reached through raise_SelectedCellsChanged once no update hold is active; it touches no
        /// state and only forwards to the attached handlers.
        /// </summary>
        protected void OnSelectedCellsChanged(EventArgs e)
        {
            if (this.SelectedCellsChangedEvent != null)
            {
                this.SelectedCellsChangedEvent(this, e);
            }
        }
        /// <summary>
        /// Both stale flags are set before the hold check, so even a suppressed notification still
        /// forces the next repaint to rebuild the selected cells and the whole view. Example: with
        /// updateHoldLevel at 1, the flags become true but no handler runs.
        /// </summary>
        internal virtual void raise_SelectedCellsChanged(EventArgs e)
        {
            needRefreshSelectedCells = true;
            needsFullUpdate = true;
            if (updateHoldLevel <= 0)
            {
                this.OnSelectedCellsChanged(e);
            }
        }

        protected void OnSelectedIndexChanged(EventArgs e)
        {
            if (this.SelectedIndexChangedEvent != null)
            {
                this.SelectedIndexChangedEvent(this, e);
            }
        }

        /// <summary>
        /// Copies one row's Selected flag into the two selection lists. The Contains checks keep
        /// each list free of duplicates when a row reports the same state twice. Example: a row at
        /// index 3 reporting Selected = true adds 3 and the row once, and a second identical call
        /// adds nothing.
        /// </summary>
        internal virtual void raise_SelectedIndexChanged(TableViewRow row, EventArgs e)
        {
            // State and index are read once, before either list changes, so both lists are updated
            // from the same snapshot.
            bool isSelected = row.Selected;
            int rowIndex = row.Index;
            if (isSelected)
            {
                if (!this.selectedIndices.Contains(rowIndex))
                {
                    this.selectedIndices.Add(rowIndex);
                }
                if (!this.selectedRows.Contains(row))
                {
                    this.selectedRows.Add(row);
                }
            }
            else
            {
                // On deselection the index is removed only when present, so a row that was never
                // recorded leaves the list unchanged.
                if (this.selectedIndices.Contains(rowIndex))
                {
                    this.selectedIndices.Remove(rowIndex);
                }
                this.selectedRows.Remove(row);
            }

            // The full-update flag is set for selection and deselection alike, and even when the
            // event is held back by updateHoldLevel.
            needsFullUpdate = true;
            if(updateHoldLevel <= 0)
            {
                this.OnSelectedIndexChanged(e);
            }
        }

        protected virtual void OnHoveredRowChanged(EventArgs e)
		{
			if (this.HoveredRowChangedEvent != null)
			{
				this.HoveredRowChangedEvent(this, e);
			}
		}

        protected virtual void OnRowClick(TableViewEventArgs e)
        {
            if (this.RowClickEvent != null)
            {
                this.RowClickEvent(this, e);
            }
        }

        protected virtual void OnRowDoubleClick(TableViewEventArgs e)
        {
            if (this.RowDoubleClickEvent != null)
            {
                this.RowDoubleClickEvent(this, e);
            }
        }

        protected virtual void OnCellClick(TableViewCellEventArgs e)
        {
            if (this.CellClickEvent != null)
            {
                this.CellClickEvent(this, e);
            }
        }

        protected virtual void OnCellDoubleClick(TableViewCellEventArgs e)
        {
            if (this.CellDoubleClickEvent != null)
            {
                this.CellDoubleClickEvent(this, e);
            }
        }

        protected virtual void OnItemCheck(RowCheckEventArgs e)
        {
            if (this.ItemCheckEvent != null)
            {
                this.ItemCheckEvent(this, e);
            }
        }

        protected virtual void OnItemChecked(RowCheckedEventArgs e)
        {
            if (this.ItemCheckedEvent != null)
            {
                this.ItemCheckedEvent(this, e);
            }
        }

        protected virtual void OnRowsChecked(RowsCheckedEventArgs e)
        {
            if (this.RowsCheckedEvent != null)
            {
                this.RowsCheckedEvent(this, e);
            }
        }

        protected virtual void OnStateImageMouseDown(TableViewMouseEventArgs e)
        {
            if (this.StateImageMouseDownEvent != null)
            {
                this.StateImageMouseDownEvent(this, e);
            }
        }

        protected virtual void OnStateImageMouseUp(TableViewMouseEventArgs e)
        {
            if (this.StateImageMouseUpEvent != null)
            {
                this.StateImageMouseUpEvent(this, e);
            }
        }

        protected virtual void OnCellImageMouseDown(TableViewMouseEventArgs e)
        {
            if (this.CellImageMouseDownEvent != null)
            {
                this.CellImageMouseDownEvent(this, e);
            }
        }

        protected virtual void OnCellImageMouseUp(TableViewMouseEventArgs e)
        {
            if (this.CellImageMouseUpEvent != null)
            {
                this.CellImageMouseUpEvent(this, e);
            }
        }

        protected virtual void OnStateImageClicked(TableViewImageClickEventArgs e)
        {
            if (this.StateImageClickedEvent != null)
            {
                this.StateImageClickedEvent(this, e);
            }
        }

        protected virtual void OnCellImageClick(TableViewImageClickEventArgs e)
        {
            if (this.CellImageClickEvent != null)
            {
                this.CellImageClickEvent(this, e);
            }
        }

        protected virtual void OnCellImageDoubleClick(TableViewImageClickEventArgs e)
        {
            if (this.CellImageDoubleClickEvent != null)
            {
                this.CellImageDoubleClickEvent(this, e);
            }
        }

        /// <summary>
        /// With a handler attached, it runs only when the args carry an exception. With no handler,
        /// that exception is thrown to whoever called raise_DataError. Args whose Exception is null
        /// have no effect either way.
        /// </summary>
        protected virtual void OnDataError(TableViewDataErrorEventArgs e)
        {
            if (this.DataErrorEvent != null)
            {
                if (e.Exception != null)
                {
                    this.DataErrorEvent(this, e);
                }
            }
            else
            {
                if (e.Exception != null)
                {
                    throw e.Exception;
                }
            }
        }

        /// <summary>
        /// Public entry point that lets other types report data errors; all handling, including the
        /// rethrow when nothing listens, happens in OnDataError.
        /// </summary>
        public void raise_DataError(TableViewDataErrorEventArgs e)
        {
            this.OnDataError(e);
        }

        protected virtual void OnDrawRowBackground(DrawTableViewBackgroundEventArgs e)
        {
            if (this.DrawRowBackgroundEvent != null)
            {
                this.DrawRowBackgroundEvent(this, e);
            }
        }

        protected virtual void OnDrawColumnHeader(DrawTableColumnHeaderEventArgs e)
        {
            if (this.DrawColumnHeaderEvent != null)
            {
                this.DrawColumnHeaderEvent(this, e);
            }
        }

        /// <summary>
        /// Reports whether any handler is attached to DrawRowHeaderEvent without invoking it, so
        /// callers can test this before building draw arguments.
        /// </summary>
        protected bool IsDrawRowHeaderEvent()
        {
            return this.DrawRowHeaderEvent != null;
        }

        protected virtual void OnRowHeader(DrawTableRowHeaderEventArgs e)
        {
            if (this.DrawRowHeaderEvent != null)
            {
                this.DrawRowHeaderEvent(this, e);
            }
        }

        /// <summary>
        /// The sender must be a TableViewRow, otherwise the cast throws. Single mode replaces the
        /// whole selection with the clicked row. Selective mode toggles only the clicked row. Range
        /// mode, and any mode other than these, changes no selection here and only repaints.
        /// </summary>
        protected virtual void OnSubControlMouseDown(object sender, MouseEventArgs e)
        {
            TableViewRow row = (TableViewRow)sender;

            if (SelectMode == MultiSelectMode.Single)
            {

                // Both collections are emptied before the loop, so after it the matched row is the
                // only entry. If the sender is not found in rows, the selection ends up empty.
                SelectedIndices.Clear();
                SelectedRows.Clear();

                int i;
                // When rows is null the loop is skipped, and the selection stays cleared.
                if (this.rows != null)
                {
                    for (i = 0; i < this.rows.Count; i++)
                    {
                        // The loop visits every row, so each row except the matched one has its
                        // Focused and Selected flags cleared as well.
                        if (this.rows[i].Equals(row))
                        {
                            this.selectedIndices.Add(i);
                            this.selectedRows.Add(rows[i]);
                            this.rows[i].Focused = true;
                            // Both values become the clicked row's position. Example: clicking the
                            // third row sets focusedIndex and firstSelected to 2.
                            focusedIndex = firstSelected = i;
                            this.rows[i].Selected = true;
                        }
                        else
                        {
                            this.rows[i].Focused = false;
                            this.rows[i].Selected = false;
                        }
                    }
                }

            }
            else if(SelectMode != MultiSelectMode.Range)
            {
                // Selective mode acts only when rows exists; the clicked row's position is looked
                // up with this.rows[row].
                if(SelectMode == MultiSelectMode.Selective && this.rows != null)
                {
                    int i;
                    // Focus is first taken from every row, so at most the clicked row holds focus
                    // afterwards.
                    for (i = 0; i < this.rows.Count; i++)
                    {
                        this.rows[i].Focused = false;
                    }
                    // Toggle: a selected row loses focus and selection and is taken out of both
                    // collections, while an unselected row gains both and is added.
                    if (row.Selected)
                    {
                        row.Focused = false;
                        SelectedIndices.Remove(this.rows[row]);
                        SelectedRows.Remove(row);
                        row.Selected = false;
                    }
                    else
                    {
                        row.Focused = true;
                        SelectedIndices.Add(this.rows[row]);
                        SelectedRows.Add(row);
                        row.Selected = true;
                    }

                    // focusedIndex follows the clicked row even when the click has just deselected
                    // it.
                    focusedIndex = this.rows[row];
                }
            }
            
            // Every mode ends with a full repaint, including Range and any other mode where
            // nothing changed.
            base.Invalidate();
        }

        /// <summary>
        /// The whole handler is skipped unless updateHoldLevel is exactly zero. Selection events
        /// instead also fire when it is negative.
        /// </summary>
        protected void OnHScroll(object sender, EventArgs e)
        {
            if (updateHoldLevel == 0)
            {
                // Layout is rebuilt first, so the edit handling, HScrolledEvent handlers and the
                // repaint all see the scrolled positions.
                this.GenerateColumnRects();
                this.GenerateRowRects();

                // Scrolling ends any edit in progress. Editing returns to None, and the user mode
                // is cleared only when it was CellEdit, so other user modes survive the scroll.
                if (this.Editing != OutlineViewInternal.EnumEditStatus.None
                    || this.userMode == OutlineViewInternal.EnumTableViewUserMode.CellEdit)
                {
                    this.Editing = OutlineViewInternal.EnumEditStatus.None;
                    if (this.userMode == OutlineViewInternal.EnumTableViewUserMode.CellEdit)
                    {
                        this.userMode = OutlineViewInternal.EnumTableViewUserMode.None;
                    }

                    // Keyboard focus is pulled back to the table after an edit is abandoned,
                    // unless it already has it.
                    if (!this.Focused)
                    {
                        this.Focus();
                    }
                }

                // Listeners are told only after layout and edit state are settled, and before the
                // view is invalidated.
                if (this.HScrolledEvent != null)
                {
                    this.HScrolledEvent(this, e);
                }

                //ビューの更新
                Invalidate();
            }
        }

        /// <summary>
        /// Follows the same order as OnHScroll: rebuild layout, end editing, notify, repaint. It is
        /// also skipped unless updateHoldLevel is exactly zero.
        /// </summary>
        protected void OnVScroll(object sender, EventArgs e)
        {
            if (updateHoldLevel == 0)
            {
                this.GenerateColumnRects();
                this.GenerateRowRects();

                // Ending an edit on vertical scroll resets Editing and the CellEdit user mode the
                // same way as horizontal scroll does.
                if (this.Editing != OutlineViewInternal.EnumEditStatus.None
                    || this.userMode == OutlineViewInternal.EnumTableViewUserMode.CellEdit)
                {
                    this.Editing = OutlineViewInternal.EnumEditStatus.None;
                    if (this.userMode == OutlineViewInternal.EnumTableViewUserMode.CellEdit)
                    {
                        this.userMode = OutlineViewInternal.EnumTableViewUserMode.None;
                    }

                    if (!this.Focused)
                    {
                        this.Focus();
                    }
                }

                if (this.VScrolledEvent != null)
                {
                    this.VScrolledEvent(this, e);
                }

                //ビューの更新
                Invalidate(RowsRect);
                // Only RowsRect is invalidated, and Update paints it right away. The horizontal
                // handler instead invalidates the whole control and leaves painting to the message
                // loop.
                Update();
            }
            
        }

        protected virtual void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
        {
            if (this.ColumnWidthChangedEvent != null)
            {
                this.ColumnWidthChangedEvent(this, e);
            }
        }

        protected virtual void OnColumnWidthChanging(ColumnWidthChangingEventArgs e)
        {
            if (this.ColumnWidthChangingEvent != null)
            {
                this.ColumnWidthChangingEvent(this, e);
            }
        }

        /// <summary>
        /// Fits an event handler signature. Column rectangles are regenerated before
        /// ColumnWidthChanged is raised, so handlers read the new layout.
        /// </summary>
        internal void OnColumnWidthResize(object sender, ColumnWidthChangedEventArgs e)
        {
            this.GenerateColumnRects();
            this.OnColumnWidthChanged(e);
        }

        #region INotifyPropertyChanged Members

        /// <summary>
		/// INotifyPropertyChanged.PropertyChanged
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// PropertyChangedイベントを発生させます
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			// Of the setters in this file, only ClickOutsideReleaseSelection calls this method;
			// the other properties change without raising PropertyChanged.
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion

        /// <summary>
        /// Hands the row to the GenerateCellsCallback delegate; when none is set, the call does
        /// nothing.
        /// </summary>
        internal void raise_GenerateCellsCallback(TableViewRow row)
        {
            if (this.GenerateCellsCallback != null)
            {
                this.GenerateCellsCallback(this, row);
                
            }
        }

        /// <summary>
        /// The value is passed by reference, so the callback may replace it and the caller sees the
        /// replacement through the same variable.
        /// </summary>
        internal void raise_SetCellValueCallback(TableViewRow row, TableViewRow.TableViewCell cell, ref object value)
        {
            if (this.SetCellValueCallback != null)
            {
                this.SetCellValueCallback(this, row, cell, ref value);
            }
        }

        #region properties

		/// <summary>
		/// Read-only; no setter is shown, so the identifier cannot be changed through this
		/// property.
		/// </summary>
		[Browsable(false)]
		public Guid UniqId
		{
			get { return this.uniqId; }
		}

		/// <summary>
		/// Activation プロパティを取得または設定します。
		/// </summary>
		/// <value>ItemActivation</value>
		[Category("動作"), Description("Specifies what action activates and item."), DefaultValue(ItemActivation.Standard)]
		public ItemActivation Activation
		{
			get { return this.activation; }
			set { this.activation = value; }
		}

        /// <summary>
        /// カラムの並び順変更可能を表す値を取得または設定します。
        /// </summary>
        [DefaultValue(false), Category("動作")]
        [Description("ユーザーが列ヘッダーをドラッグしてコントロールの列の並べ替えができるかどうかを示す値を、取得または設定します。")]
        public bool AllowColumnReorder
        {
            get { return this.allowColumnReorder; }
            set { this.allowColumnReorder = value; }
        }

        /// <summary>
        /// すべての列幅の値を表す値を取得します。
        /// </summary>
        public int AllColsWidth
        {
            get { return allColsWidth; }
        }

        /// <summary>
        /// 交互の行の背景を描画するかを取得または設定します。
        /// </summary>
        [DefaultValue(false), Category("動作")]
        [Description("交互の行で使用される背景ブラシを取得または設定します。")]
        public bool AlternatingRowBackground
        {
            get { return this.alternatingRowBackground; }
            set { this.alternatingRowBackground = value; }
        }

        /// <summary>
        /// BackColorを取得または設定します。
        /// </summary>
        [DefaultValue(typeof(Color), "Window"), Category("表示")]
        [Description("コンポーネントの背景色を取得または設定します。")]
        public new Color BackColor{
            get{ return base.BackColor;}
            set{ base.BackColor = value;}
        }

        /// <summary>
        /// 境界スタイルを取得または設定します。
        /// </summary>
        /// <value>BorderStyle</value>
        [Description("Specifies what style border the control has."), DefaultValue(BorderStyle.Fixed3D), Category("表示")]
        public BorderStyle BorderStyle
        {
            get { return this.borderStyle; }
            // The style is always stored and the control always repainted, even when the value is
            // unchanged.
            set
            {
                this.borderStyle = value;

                //外枠の色の描画サイズを取得する。
                switch (borderStyle)
                {
                    // Border width in pixels: Fixed3D gives 2, FixedSingle gives 1 and None gives
                    // 0. Any other value leaves the previous width in place.
                    case BorderStyle.Fixed3D:
                        borderWidth = 2;
                        break;
                    case BorderStyle.FixedSingle:
                        borderWidth = 1;
                        break;
                    case BorderStyle.None:
                        borderWidth = 0;
                        break;
                    default:
                        break;
                }

                //ビューの更新
                Invalidate();
            }
        }

        /// <summary>
        /// 単色の境界線の色を取得または設定します。
        /// </summary>
        [DefaultValue(typeof(Color), "ControlDarkDark"), Category("表示")]
        [Description("BorderStyleがFixedSingleのときに表示される描画の背景色を取得または設定します。")]
        public Color BorderColor
        {
            get { return this.borderColor; }
            set
            {
                // Repaints only when the color actually differs from the stored one.
                if (!object.Equals(value, borderColor))
                {
                    borderColor = value;
                    Invalidate();
                }
            }
        }

        [Description("交互に背景を表示するときの背景色を取得または設定します。"), Category("表示"), DefaultValue(typeof(Color), "Transparent")]
        public Color AlternateBackColor
        {
            get { return this.alternateBackColor; }
            set
            {
                // No repaint is requested here; the new color shows on the next paint for some
                // other reason.
                this.alternateBackColor = value;
            }
        }

        /// <summary>
        /// 外枠の描画サイズを表す値を取得します。
        /// </summary>
        [DefaultValue(2), Browsable(false)]
        public int BorderSize
        {
            // Exposes the width chosen by the BorderStyle setter (2, 1 or 0).
            get { return this.borderWidth; }
        }

        /// <summary>
        /// フォーカスのあるときにTableViewRowの選択をするかを取得または設定します。
        /// </summary>
        [Category("動作"), DefaultValue(true)]
        [Description("コントロールをクリックするとき、コーントロールのフォーカス状態に合わせてRowの選択をするかどうかを示します。")]
        public bool CaptureFocusClick
        {
            get { return captureFocusClick; }
            set { captureFocusClick = value; }
        }

        [DefaultValue(false), Description("バインドをしているかどうかを示します。"), Browsable(false)]
        private bool Bound
        {
            get
            {
                // True once a list manager exists, which happens when DataSource is set through
                // Set_ListManager.
                return (this.listManager != null);
            }
        }

        [Description("Rowの横にチェックボックスを表示するかを示します。")]
        [DefaultValue(false), Category("表示")]
        public bool CheckBoxes
        {
            get { return this.checkBoxes; }

            set
            {
                this.checkBoxes = value;

                // Turning checkboxes on raises a row height that is below CheckBoxesIconWidth to
                // exactly that width. Turning them off never shrinks the height back. The field is
                // written directly, so the RowHeight setter's scrollbar and row-rect updates do
                // not run.
                if (this.checkBoxes && rowHeight < CheckBoxesIconWidth)
                {
                    this.rowHeight = CheckBoxesIconWidth;
                }
                
            }
        }

        [Category("表示"), Description("Rowの横にチェックボックスを表示するときのチェック状態のアイコンを取得または設定します。")]
        [DefaultValue((string)null)]
        public Image CheckedImage
        {
            get { return this.checkedImage; }
            set { this.checkedImage = value; }
        }
        
        [Category("表示"), Description("Rowの横にチェックボックスを表示するときの非チェック状態のアイコンを取得または設定します。")]
        [DefaultValue((string)null)]
        public Image UnCheckedImage
        {
            get { return this.unCheckedImage; }
            set { this.unCheckedImage = value; }
        }

        [DefaultValue((string)null), Browsable(false)]
        public TableViewRowCollection CheckedRows
        {
            get { return checkedRows; }
        }

        [Editor(typeof(System.ComponentModel.Design.CollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Category("動作"), Description("コントロールに表示されるすべての列ヘッダーのコレクションを取得します。")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TableColumnHeaderCollection Columns
        {
            get { return this.columns; }
        }

        /// <summary>
        /// カラムの幅の編集可能
        /// </summary>
        [DefaultValue(typeof(ColumnWidthEditMode), "ColumnOnly"), Category("動作")]
        [Description("カラム幅を変更するときのモードを取得または設定します。")]
        public ColumnWidthEditMode ColumnWidthEditMode
        {
            get { return columnWidthEditMode; }
            set { columnWidthEditMode = value; }
        }

        /// <summary>
        /// 画像の高さ、幅の値を表す値を取得します。
        /// 継承クラスで変更可能です。
        /// </summary>
        [Browsable(false), DefaultValue(typeof(Size), "16, 16")]
        protected virtual Size DefaultImageSize
        {
            // Returns a new 16 by 16 Size on each call; derived classes override this to change
            // the image size.
            get { return new Size(16, 16); }
        }

        /// <summary>
        /// 画像の描画位置のマージンを表す値を取得
        /// 継承クラスで変更可能です。
        /// </summary>
        [Browsable(false), DefaultValue(2)]
        protected virtual int DefaultDrawImageOffset
        {
            get { return 2; }
        }

        [RefreshProperties(RefreshProperties.Repaint), Category("データ"), AttributeProvider(typeof(IListSource)), DefaultValue((string)null), Description("Viewのデータが表示される対象のデータソースを取得または設定します。")]
        public object DataSource
        {
            get
            {
                return this.dataSource;
            }
            set
            {
                // Only IList, IListSource or null are accepted; any other object throws
                // ArgumentException before any state changes.
                if (value != null && !(value is IList) && !(value is IListSource))
                {
                    throw new ArgumentException();
                }

                // Setting a source equal to the current one (by Equals) returns early and keeps
                // the rows as they are.
                if (dataSource != null && (this.dataSource).Equals(value))
                {
                    return;
                }

                // Null or DBNull only clears the stored source. It returns before rows are cleared
                // or Set_ListManager is called, so the rows already shown stay.
                if (value == null || value == Convert.DBNull)
                {
                    this.dataSource = null;
                    return;
                }

                // Existing rows are removed before the new source is bound through
                // Set_ListManager.
                this.rows.Clear();
                Set_ListManager(value, false);
            }
        }

        [Browsable(false)]
        protected bool CanUserOperation
        {
            get { return this.canUserOperation; }
        }

        [DefaultValue(typeof(EnumTableViewEditMove), "EditOnClickOrF2"), Category("動作"), Description("Row の編集を開始する方法を示す値を取得または設定します。")]
        public virtual EnumTableViewEditMove EditMode
        {
            get { return this.editMode; }
            set
            {
                // Runs only on an actual change. If the new mode contains the EditOnClick,
                // EditOnTwiceClick or EditProgrammatically flag, CellEdit is switched on. Modes
                // without those flags leave CellEdit as it was and never switch it off.
                if (this.editMode != value)
                {
                    this.editMode = value;

                    if ((EditMode & EnumTableViewEditMove.EditOnClick) == EnumTableViewEditMove.EditOnClick
                        || (EditMode & EnumTableViewEditMove.EditOnTwiceClick) == EnumTableViewEditMove.EditOnTwiceClick
                        || (EditMode & EnumTableViewEditMove.EditProgrammatically) == EnumTableViewEditMove.EditProgrammatically)
                    {
                        this.CellEdit = true;
                    }
                }
            }
        }

        [Browsable(false), DefaultValue((string)null), Description("現在フォーカスを持つコントロールの項目を取得します。")]
        public TableViewRow FocusedRow
        {
            get
            {
                // A stored row whose TableView is no longer this control, or is null, is dropped.
                // Reading the property can therefore clear the field.
                if (this.focusedRow != null && this.focusedRow.TableView != this)
                {
                    this.focusedRow = null;
                }
                return this.focusedRow;
            }
        }

        [Browsable(false), DefaultValue((string)null), Description("現在フォーカスを持つ TableViewRow.TableViewCell を取得します。")]
        public TableViewRow.TableViewCell FocusedCell
        {
            get
            {
                // The cell is cleared whenever no focused row is stored; otherwise the stored cell
                // is returned unchecked.
                if (this.focusedRow == null)
                {
                    this.focusedCell = null;
                }
                return this.focusedCell;
            }
        }

        [Category("動作"), DefaultValue(true), Description("項目をクリックするとそのすべてのサブ項目を選択するかどうかを示す値を取得または設定します。")]
        public bool FullRowSelect
        {
            get { return this.fullRowSelect; }
            set { this.fullRowSelect = value; }
        }

        [Description("コントロールの項目とサブ項目を含む行と列の間に表示するグリッド線の色を取得または設定します。"), Category("表示"), DefaultValue(typeof(Color), "Control")]
        public Color GridLineColor
        {
            get { return this.gridLineColor; }
            set { this.gridLineColor = value; }
        }

        [Description("コントロールの項目とサブ項目を含む行と列の間にグリッド線を表示するかどうかを示す値を取得または設定します。"), Category("表示"), DefaultValue(false)]
        public bool GridLines
        {
            get { return this.gridLines; }
            set
            {
                this.gridLines = value;
                Invalidate();
            }
        }

        [Description("カラムを固定する区切り線の色。"), DefaultValue(typeof(Color), "Control"), Category("表示")]
        public Color FixedColumnSeparatorLineColor
        {
            get { return this.fixedColumnSeparatorLineColor; }
            set { this.fixedColumnSeparatorLineColor = value; }
        }

        [Category("動作"), Description("列ヘッダーのスタイルを取得または設定します。"), DefaultValue(ColumnHeaderStyle.Clickable)]
        public ColumnHeaderStyle HeaderStyle
        {
            get
            {
                return this.headerStyle;
            }
            set
            {
                if (this.headerStyle != value)
                {
                    this.headerStyle = value;
                    // Header height becomes 0 for None and 22 for any other style, overwriting any
                    // value set through HeaderHeight. The header rect, rows rect and scrollbars
                    // are then regenerated in that order, followed by a repaint, but only when the
                    // style changes.
                    this.headerBuffer = this.headerStyle == ColumnHeaderStyle.None ? 0 : 22;
                    this.GenerateHeaderRect();
                    this.GenerateRowsRect();
                    this.AdjustScrollbars();

                    Invalidate();
                }
            }
        }

        [Description("ヘッダーの高さを取得または設定します。"), Category("動作"), DefaultValue(22)]
        public int HeaderHeight
        {
            // Shares headerBuffer with HeaderStyle. Setting it regenerates no layout and requests
            // no repaint, and a later HeaderStyle change resets it to 0 or 22.
            get { return this.headerBuffer; }
            set { this.headerBuffer = value; }
        }

        [Description("コントロールがフォーカスを失ったときに、そのコントロールで選択されている項目が強調表示されたままかどうかを示す値を取得または設定します。"), DefaultValue(true), Category("動作")]
        public bool HideSelection
        {
            get { return this.hideSelection; }
            set { this.hideSelection = value; }
        }

        [Description("マウス ポインタが項目の上に数秒間留まったときに、項目が自動的に選択されるかどうかを示す値を取得または設定します。"), DefaultValue(false), Category("動作")]
        public bool HoverSelection
        {
            get { return this.hoverSelection; }
            set { this.hoverSelection = value; }
        }

        [Browsable(false), DefaultValue((string)null)]
        internal TableViewRow HoveredRow
        {
            get { return this.hoveredRow; }
            set
            {
                // Compares by reference, so assigning the row already hovered, or null twice,
                // raises no HoveredRowChanged.
                if (!object.ReferenceEquals(value, this.hoveredRow))
                {
                    this.hoveredRow = value;
                    this.OnHoveredRowChanged(EventArgs.Empty);
                }
            }
        }

        [Browsable(false), DefaultValue((string)null)]
        internal TableColumnHeader HoveredColumn
        {
            get { return this.hoveredColumn; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(-1)]
        protected int HoveredColumnIndex
        {
            get
            {
                // Gives -1 when no column is hovered, otherwise the hovered column's Index.
                if (this.hoveredColumn != null){ return this.hoveredColumn.Index; }
                return -1;
            }
        }

        [Description("マウス ポインタをアイテムの上に移動したときに、アイテムをハイパーリンクとして表示するときの色を取得または設定します。"), DefaultValue(typeof(Color), "ControlDark"), Category("表示")]
        public Color HotTrackingColor
        {
            get { return this.hotTrackingColor; }
            set { this.hotTrackingColor = value; }
        }

        [Category("表示"), Description("選択しているカラムの背景色を取得または設定します。"), DefaultValue(typeof(Color), "Window")]
        public Color SelectedColumnColor
        {
            get { return this.selectedColumnColor; }
            set { this.selectedColumnColor = value; }
        }

        [Category("表示"), DefaultValue(typeof(Color), "Highlight"), Description("Rowにアイテムがドロップするときのドロップ対象のRowの背景を取得または設定します。")]
        public Color ItemDropRowBackColor
        {
            get { return this.itemDropRowBackColor; }
            set
            {
                this.itemDropRowBackColor = value;
            }
        }

        [Category("表示"), DefaultValue(typeof(Color), "HighlightText"), Description("Rowにアイテムがドロップするときのドロップ対象のRowの背景を取得または設定します。")]
        public Color ItemDropRowForeColor
        {
            get { return this.itemDropRowForeColor; }
            set
            {
                itemDropRowForeColor = value;
            }
        }

        [Category("表示"), DefaultValue(typeof(Color), "DarkGray"), Description("アイテムをドロップするときの挿入する位置の線の色を取得または設定します。")]
        public Color DropLineColor
        {
            get { return this.lineColor; }
            set
            {
                // A change to either drop-line color rebuilds the brush from both colors;
                // assigning an equal color does nothing.
                if (!object.Equals(this.lineColor, value))
                {
                    this.lineColor = value;
                    this.GenerateDropLineBrush(lineColor, this.gradientlineColor);
                }
            }
        }

        [Description("アイテムをドロップするときの挿入する位置の線の色を取得または設定します。"), DefaultValue(typeof(Color), "DarkGray"), Category("表示")]
        public Color GradientDropLineColor
        {
            get { return this.gradientlineColor; }
            set
            {
                if (!object.Equals(gradientlineColor, value))
                {
                    this.gradientlineColor = value;
                    this.GenerateDropLineBrush(lineColor, this.gradientlineColor);
                }
            }
        }


        [DefaultValue(typeof(Brush), "DarkGray"), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        protected Brush DropLineBrush
        {
            get
            {
                // The brush is created lazily from the current colors on first read, and after
                // that it is rebuilt only by the two color setters.
                if (this.dropLineBrush == null)
                {
                    this.GenerateDropLineBrush(this.DropLineColor, this.GradientDropLineColor);
                }
                return this.dropLineBrush;
            }
        }

        [DefaultValue(typeof(EnumDragDropStyles), "MovetoChild"), Description("ロウにアイテムをドロップするとき、移動スタイルを示します。"), Category("Gears-動作")]
        public EnumDragDropStyles DragDropStyle
        {
            get { return this.dragDropStyle; }
            set { this.dragDropStyle = value; }
        }

        [Browsable(false), DefaultValue(typeof(EnumRowMoveStates), "Non")]
        public EnumRowMoveStates RowMoveState
        {
            get { return rowMoveState; }
            set
            {
                rowMoveState = value;
            }
        }

        [DefaultValue((string)null), Browsable(false)]
        public TableViewRow ItemDropRow
        {
            get { return this.itemDropRow; }
            set { itemDropRow = value; }        
        }

        [DefaultValue(true), Category("動作"), Description("領域外をクリックして選択解除します。")]
        public bool ClickOutsideReleaseSelection
        {
            get { return this.clickOutsideReleaseSelection; }
            set
            {
                // PropertyChanged is raised only when the value actually changes.
                if (value != this.clickOutsideReleaseSelection)
                {
                    this.clickOutsideReleaseSelection = value;
                    OnPropertyChanged("ClickOutsideReleaseSelection");
                }
            }
        }

        [Description("コントロール内のすべての項目を格納するコレクションを取得します。"), Editor(typeof(System.ComponentModel.Design.CollectionEditor), typeof(System.Drawing.Design.UITypeEditor)), Category("動作"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public virtual TableViewRowCollection Rows
        {
            get { return this.rows; }
        }

        /// <summary>
        /// Rowの高さを取得または設定します。
        /// </summary>
        [Category("動作"), Description("Rowの高さを取得または設定します。"), DefaultValue(18)]
        public int RowHeight
        {
            get { return this.rowHeight; }
            set 
            { 
                // On change, scrollbars are adjusted first and then row rects regenerated; no
                // repaint is requested here.
                if (this.rowHeight != value)
                {
                    this.rowHeight = value; 
                    this.AdjustScrollbars(); 
                    GenerateRowRects();
                }
            }
        }

        [DefaultValue(ColumnHeaderStyle.None), Category("動作"), Description("行ヘッダーのスタイルを取得または設定します。")]
        public ColumnHeaderStyle RowHeaderStyle
        {
            get { return this.rowHeaderStyle; }
            set
            {
                if (this.rowHeaderStyle != value)
                {

                    this.rowHeaderStyle = value;
                    // Row header width becomes 0 for None and 32 otherwise, overwriting any value
                    // set through RowHeaderWidth. Unlike HeaderStyle, column rects are regenerated
                    // too, between the header rect and the rows rect.
                    this.rowHeaderWidth = this.rowHeaderStyle == ColumnHeaderStyle.None ? 0 : 32;
                    this.GenerateHeaderRect();
                    this.GenerateColumnRects();
                    this.GenerateRowsRect();
                    this.AdjustScrollbars();

                    Invalidate();
                }
            }
        }

        [Category("動作"), DefaultValue(0), Description("行ヘッダーの幅を取得または設定します。")]
        public int RowHeaderWidth
        {
            get { return this.rowHeaderWidth; }
            // Stores the width only. Header, column and row rects and scrollbars are not
            // regenerated, and a later RowHeaderStyle change replaces the value with 0 or 32.
            set { this.rowHeaderWidth = value; }
        }

        [Description("行ヘッダーの文字色を取得または設定します。"), DefaultValue(typeof(Color), "WindowText"), Category("表示")]
        public Color RowHeaderForeColor
        {
            get { return this.rowHeaderForeColor; }
            set { this.rowHeaderForeColor = value; }
        }

        [Category("動作"), DefaultValue(false), Description("コントロールの項目のセルをユーザーが編集できるかどうかを示す値を取得または設定します。")]
        public bool CellEdit
        {
            get { return this.cellEdit; }
            // Also switched on by the EditMode setter for click, twice-click or programmatic edit
            // modes; that setter never switches it off.
            set { this.cellEdit = value; }
        }

        [Category("動作"), DefaultValue(false), Description("セルのイメージをクリックで項目のセルをユーザーが編集できるかどうかを示す値を取得または設定します。")]
        public bool CellEditBySmallImageClick
        {
            get { return this.cellEditBySmallImageClick; }
            set { this.cellEditBySmallImageClick = value; }
        }

        [Category("動作"), DefaultValue(true), Description("Cellの編集が行われるとき自動スクロールを発生させるかどうかを取得または設定します。")]
        public bool CellEditAutoScroll
        {
            get { return cellEditAutoScroll; }
            set { cellEditAutoScroll = value; }
        }

		#endregion
	}
}
