/*
 * Holds the public settings of the table view and turns raw keyboard, mouse, focus, resize and
 * Win32 messages into selection, hover, column resizing, drag and scrolling. Mouse handling runs
 * in phases that share the userMode flags. OnMouseDown starts a phase, OnMouseMove either advances
 * it (a clicked row becomes a drag) or updates hover, the captured WM_MOUSEMOVE branch in WndProc
 * raises the item drag, and OnMouseUp resets userMode to None. The selected-column and
 * selected-cell collections are rebuilt lazily when read, with updateHoldLevel raised while they
 * refresh. Paint and resize recompute the layout rectangles before drawing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

using VellaNia.BrireRen.Controls.OutlineViewInternal;
using VellaNia.BrireRen.Win32;

namespace VellaNia.BrireRen.Controls
{
	public partial class TableView : Control, INotifyPropertyChanged
	{
		#region プロパティ
		/// <summary>
		/// 編集動作中を示す値を取得または設定します。
		/// </summary>
		[
		DefaultValue(typeof(EnumEditStatus), "None"),
		Browsable(false)
		]
		public EnumEditStatus Editing
		{
			get
			{
				return this.editing;
			}
			set
			{
				// Returns early on an unchanged value, so SetCurrentEditor(null) runs only on a
				// real change to None.
				if (this.editing == value)
					return;
				this.editing = value;
				if (this.editing == EnumEditStatus.None)
				{
					// Leaving edit mode detaches the editor control. Other status changes only
					// store the value.
					SetCurrentEditor(null);
				}
			}
		}

		/// <summary>
		/// 編集に使用されているコントロールを取得します。
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		protected System.Windows.Forms.Control CurrentEditor { get { return this.currentEditor; } }
		/// <summary>
		/// このコントロールが保持する表示可能なRow数を取得します。
		/// </summary>
		[
		EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue(0),
		Browsable(false)
		]
		internal int CanDrawRowCount { get { return this.canDrawRowCount; } }

		/// <summary>
		/// ユーザーが複数の項目を選択できるかどうかを示す値を取得または設定します。
		/// </summary>
		/// <returns>
		/// ユーザーがコントロールで複数のアイテムを選択できる場合は true。それ以外の場合は false。既定値は true。
		/// </returns>
		[
		Category("動作"), DefaultValue(true),
		Description("複数の項目を選択できるかどうかを示す値を取得または設定します。")
		]
		public bool MultiSelect
		{
			get
			{
				return multiSelect;
			}
			set
			{
				multiSelect = value;
			}
		}
		/// <summary>
		/// 選択されているRowの文字色を取得または設定します。
		/// </summary>
		[
		Description("選択された行の文字色を取得または設定します。"),
		DefaultValue(typeof(System.Drawing.Color), "HighlightText"),
		Category("表示")
		]
		public System.Drawing.Color SelectedForeColor
		{
			get { return selectedForeColor; }
			set
			{
				// object.Equals compares the boxed Color values, so assigning an equal Color is
				// ignored.
				if (!(object.Equals(selectedForeColor, value)))
				{
					selectedForeColor = value;
				}
			}
		}
		/// <summary>
		/// 選択されているRowの背景色を取得または設定します。
		/// </summary>
		[
		Description("選択された行の背景色を取得または設定します。"),
		DefaultValue(typeof(System.Drawing.Color), "Highlight"),
		Category("表示"),
		]
		public System.Drawing.Color SelectedRowBackColor
		{
			get { return selectedRowBackColor; }
			set
			{
				// Compares by ToArgb, so a named color and an ARGB color with the same components
				// count as equal and no new brush is built.
				if (selectedRowBackColor.ToArgb() != value.ToArgb())
				{
					selectedRowBackColor = value;
					// The brush returned by SelectedRowBackBrush is replaced together with the
					// color, so the two stay in step.
					selectedRowBackBrush = new System.Drawing.SolidBrush(value);
				}
			}
		}
		/// <summary>
		/// 選択されているRowの背景ブラシを取得します。
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue(typeof(System.Drawing.Brush), "Highlight")
		]
		protected System.Drawing.Brush SelectedRowBackBrush
		{
			get { return selectedRowBackBrush; }
		}
		/// <summary>
		/// フォーカスされていない時の選択状態のRowの色を取得または設定します。
		/// </summary>
		[
		Category("表示"),
		DefaultValue(typeof(System.Drawing.Color), "Control")
		]
		public System.Drawing.Color UnfocusedSelectedRowColor
		{
			get { return unfocusedSelectedRowColor; }
			set
			{
				unfocusedSelectedRowColor = value;
			}
		}
		/// <summary>
		/// フォーカスされているCellのフォーカス枠色を取得または設定します。
		/// </summary>
		[
		Description("フォーカスされているCellのフォーカス枠色を取得または設定します。"),
		DefaultValue(typeof(System.Drawing.Color), ""),
		Category("表示"),
		]
		public System.Drawing.Color FocusedCellFrameColor
		{
			get { return focusedCellFrameColor; }
			set
			{
				if (value != focusedCellFrameColor)
				{
					focusedCellFrameColor = value;
					// Caches whether the new frame color is Color.Empty. The flag is recomputed
					// only when the color actually changes.
					IsFocusedCellFrameColorEmpty = object.Equals(focusedCellFrameColor, System.Drawing.Color.Empty);
				}
			}
		}
		/// <summary>
		/// マウスがColumn上に留まるとき、列を強調してColumnの追跡を可能にするかどうかを示します。
		/// </summary>
		[
		Description("マウスがColumn上に留まるとき、列を強調してColumnの追跡を可能にするかどうかを示します。"),
		DefaultValue(false),
		Category("動作"),
		]
		public bool ColumnTracking
		{
			get
			{
				return this.doColTracking;
			}
			set
			{
				this.doColTracking = value;
			}
		}
		/// <summary>
		/// マウスがRow上に留まるとき、列を強調してRowの追跡を可能にするかどうかを示します。
		/// </summary>
		[
		Description("マウスがRow上に留まるとき、列を強調してRowの追跡を可能にするかどうかを示します。"),
		DefaultValue(false),
		Category("動作"),
		]
		public bool RowTracking
		{
			get
			{
				return this.doRowTracking;
			}
			set
			{
				this.doRowTracking = value;
			}
		}
		/// <summary>
		/// すべての項目を表示する十分な領域がない場合に、スクロール バーをコントロールに追加するかどうかを示す値を取得または設定します。
		/// </summary>
		[
		Description("すべての項目を表示する十分な領域がない場合に、スクロール バーをコントロールに追加するかどうかを示す値を取得または設定します。"),
		DefaultValue(true),
		Category("動作"),
		]
		public bool Scrollable
		{
			get
			{
				return this.scrollable;
			}
			set
			{
				if (scrollable != value)
				{
					scrollable = value;
					// Scroll bars are laid out again only when the setting changes.
					this.AdjustScrollbars();
				}
			}
		}
		/// <summary>
		/// コントロール内の選択された列項目を取得します。
		/// </summary>
		/// <returns>
		/// <see cref="VellaNia.BrireRen.Controls.TableColumnHeaderCollection">TableColumnHeaderCollection</see> オブジェクトが、コントロール内の選択された列項目を表すデータを格納している場合は、<see cref="VellaNia.BrireRen.Controls.TableColumnHeaderCollection">TableColumnHeaderCollection</see>。それ以外の場合は Empty。
		/// </returns>
		[
		Browsable(false),
		Description("コントロール内の選択された列項目を取得します。"),
		]
		public TableColumnHeaderCollection SelectedColumnHeaders
		{
			get
			{
				// Lazy rebuild. While the refresh flag is set, the collection is recomputed once
				// with updateHoldLevel raised. The flag is then cleared, so later reads return the
				// cached collection until something sets the flag again.
				if (this.needRefreshSelectedColumnHeaders)
				{
					this.updateHoldLevel++;
					this.RefreshSelectedColumns();
					this.needRefreshSelectedColumnHeaders = false;
					this.updateHoldLevel--;
				}
				return this.selectedColumnHeaders;
			}
		}
		/// <summary>
		/// コントロール内の選択された項目のインデックスを取得します。
		/// </summary>
		/// <returns>
		/// 選択された項目のインデックスを格納している Int32 のコレクション。
		/// </returns>
		[
		Description("コントロール内の選択された項目のインデックスを取得します。"),
		Browsable(false)
		]
		public virtual System.Collections.Generic.List<int> SelectedIndices
		{
			get
			{
				// Returns the control's own list, not a copy, so changes a caller makes to it
				// change this list directly.
				return selectedIndices;
			}
		}

		/// <summary>
		/// コントロール内の DataRow で選択されているコレクションを取得します。
		/// </summary>
		/// <returns>
		/// <see cref="VellaNia.BrireRen.Controls.TableViewRowCollection">TableViewRowCollection</see> オブジェクト。
		/// </returns>
		[
		Browsable(false),
		Description("コントロール内の選択された項目を取得します。"),
		]
		public TableViewRowCollection SelectedRows
		{
			get
			{
				// Created on first read and bound to this control. Later reads return the same
				// instance.
				if (this.selectedRows == null)
					selectedRows = new TableViewRowCollection(this);
				return this.selectedRows;
			}
		}

		/// <summary>
		/// コントロール内の選択された Cell のコレクションを取得します。
		/// </summary>
		/// <returns>
		/// <see cref="VellaNia.BrireRen.Controls.TableViewSelectedCellCollection">TableViewSelectedCellCollection</see> オブジェクト。
		/// </returns>
		[
		Browsable(false),
		Description("コントロール内の選択されたCellを取得します。"),
		]
		public TableViewSelectedCellCollection SelectedCells
		{
			get
			{
				if (this.needRefreshSelectedCells)
				{
					this.updateHoldLevel++;
					this.RefreshSelectedCells();
					this.needRefreshSelectedCells = false;
					this.updateHoldLevel--;
				}
				return this.selectedCells;
			}
		}
		/// <summary>
		/// 項目をコントロールで小さいアイコンとして表示するときに使用する ImageList を取得または設定します。
		/// </summary>
		/// <returns>
		/// <see cref="System.Windows.Forms.ImageList">ImageList</see>
		/// <see cref="VellaNia.BrireRen.Controls.TableView.SmallImageList">SmallImageList</see> には、Image オブジェクトのコレクションが保持されます。
		/// </returns>
		[
		Category("動作"),
		DefaultValue(null),
		Description("項目をコントロールで小さいアイコンとして表示するときに使用する ImageList を取得または設定します。")
		]
		public System.Windows.Forms.ImageList SmallImageList
		{
			get
			{
				return smallImageList;
			}
			set
			{
				smallImageList = value;
				// Assigning a non-null image list raises rowHeight to at least
				// CheckBoxesIconWidth. For example, if that width is 16, a rowHeight of 12 becomes
				// 16. Clearing the list later does not shrink the rows back.
				if (smallImageList != null && rowHeight < CheckBoxesIconWidth)
				{
					rowHeight = CheckBoxesIconWidth;
				}
			}
		}
		/// <summary>
		/// コントロール内の項目の並べ替え順序を取得または設定します。
		/// </summary>
		/// <returns>
		/// <see cref="System.Windows.Forms.SortOrder">SortOrder</see> の値のいずれか。
		///  </returns>
		[
		Description("コントロール内の項目の並べ替え順序を取得または設定します。"),
		DefaultValue(typeof(SortOrder), "None"),
		Category("動作")
		]
		protected System.Windows.Forms.SortOrder Sorting
		{
			get
			{
				return this.sorting;
			}
			set
			{
				this.sorting = value;
			}
		}
		/// <summary>
		/// コントロールのアプリケーション定義の状態に関連付けられた ImageList を取得または設定します。
		/// </summary>
		/// <returns>
		/// コントロールの状態イメージのコレクションが入っている <see cref="System.Windows.Forms.ImageList">ImageList</see>。
		/// </returns>
		[
		DefaultValue(null),
		Description("コントロールのアプリケーション定義の状態に関連付けられた ImageList を取得または設定します。"),
		Category("動作")
		]
		public System.Windows.Forms.ImageList StateImageList
		{
			get
			{
				return this.stateImageList;
			}
			set
			{
				this.stateImageList = value;
			}
		}
		/// <summary>
		/// コントロールで最初に表示される項目を取得または設定します。
		/// </summary>
		/// <returns>
		/// コントロールで最初に表示される項目を表す <see cref="VellaNia.BrireRen.Controls.TableViewRow">TableViewRow</see>。項目が Rows.Count プロパティで 0 に設定される場合は null。
		/// </returns>
		[
		Browsable(false),
		DefaultValue(null),
		Description("コントロールで最初に表示される項目を取得または設定します。")
		]
		public TableViewRow TopRow
		{
			get
			{
				// Every read recomputes the top row through GetTopItemInternal and overwrites the
				// cached topRow with it.
				return topRow = this.GetTopItemInternal();
			}
			set
			{
				// An equal value is ignored. A new non-null row scrolls the vertical bar to its
				// Index. Null is stored but does not scroll.
				if (!object.Equals(value, topRow))
				{
					topRow = value;
					if (topRow != null)
					{
						this.VScrollValue = topRow.Index;
					}
				}
			}
		}
		/// <summary>
		/// Visual Styleがサポートされている場合に、Visual Styleを使用して背景を描画するかを指定します。
		/// </summary>
		[
		Description("Visual Styleがサポートされている場合に、Visual Styleを使用して背景を描画するかを指定します。"),
		DefaultValue(true),
		Category("表示")
		]
		public bool VisualStyles
		{
			get
			{
				return visualStyles;
			}
			set
			{
				visualStyles = value;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool CanVisualStyle
		{
			get
			{
				// True only when this property is on and the user has visual styles enabled in the
				// operating system.
				return (this.visualStyles && System.Windows.Forms.VisualStyles.VisualStyleInformation.IsEnabledByUser);
			}
		}
		/// <summary>
		/// 横スクロール バーの位置を取得または設定します。
		/// </summary>
		[
		Browsable(false),
		DefaultValue(0),
		Description("横スクロールバーの位置を取得または設定します。")
		]
		public int HScrollValue
		{
			get
			{
				// Reads 0 until the horizontal scroll bar exists.
				if (this.hscrollBar != null)
					return hscrollBar.Value;
				return 0;
			}
			set
			{
				// Writes go through SetScrollBarValue, the same path the mouse wheel uses.
				SetScrollBarValue(hscrollBar, value);
			}
		}
		/// <summary>
		/// 縦スクロール バーの位置を取得または設定します。
		/// </summary>
		[
		Browsable(false),
		DefaultValue(0),
		Description("縦スクロールバーの位置を取得または設定します。")
		]
		public int VScrollValue
		{
			get
			{
				// Reads 0 until the vertical scroll bar exists.
				if (this.vscrollBar != null)
					return vscrollBar.Value;
				return 0;
			}
			set
			{
				SetScrollBarValue(vscrollBar, value);
			}
		}
		/// <summary>
		/// コントロールに表示するスクロール バーの種類を取得または設定します。
		/// </summary>
		[
		DefaultValue(typeof(OutlineViewScrollBars), "Both"),
		Description("コントロールに表示するスクロール バーの種類を取得または設定します。"),
		Category("表示")
		]
		public OutlineViewScrollBars ScrollBars
		{
			get
			{
				return this.scrollBars;
			}
			set
			{
				if (value != this.scrollBars)
				{
					// Scroll bars are relaid out only when the setting differs from the current
					// one.
					this.scrollBars = value;
					this.AdjustScrollbars();
				}
			}
		}
		/// <summary>
		/// フォーカス状態のCellを強調表示するかどうかを示します。
		/// </summary>
		[
		Description("フォーカス状態のCellを強調表示するかどうかを示します。"),
		DefaultValue(false),
		Category("動作"),
		]
		public bool ShowFocusedCell
		{
			get
			{
				return showFocusedCell;
			}
			set
			{
				showFocusedCell = value;
			}
		}
		protected bool IsLastClickSelected
		{
			get { return isLastClickSelected; }
			set { isLastClickSelected = value; }
		}
		/// <summary>
		/// 表示中の縦スクロール幅を取得します。
		/// </summary>
		[
		Description("表示中の縦スクロール幅を取得します。"),
		Category("動作")
		]
		public virtual int VScrollSize
		{
			get
			{
				return vsize;
			}
		}
		/// <summary>
		/// 表示中の横スクロール幅を取得します。
		/// </summary>
		[
		Description("表示中の横スクロール幅を取得します。"),
		Category("動作")
		]
		public virtual int HScrollSize
		{
			get
			{
				return hsize;
			}
		}
		/// <summary>
		/// ユーザーのマウス選択操作の状態を取得します。
		/// </summary>
		/// <returns>
		/// 選択する行を選択するMultiSelectModeの値。既定値は Single。
		/// </returns>
		[
		DefaultValue(typeof(MultiSelectMode), "Single"),
		Browsable(false)
		]
		protected MultiSelectMode SelectMode
		{
			get
			{
				// Reads the live keyboard state at the moment of the call, not the state stored
				// with an event. Without MultiSelect the result is always Single.
				if (this.multiSelect)
				{
					// Shift is checked first, so Shift and Ctrl held together give Range.
					if (OutlineViewUtility.IsShiftKeyPressed)
						return MultiSelectMode.Range;
					else if (OutlineViewUtility.IsCtrlKeyPressed)
						return MultiSelectMode.Selective;
				}
				return MultiSelectMode.Single;
			}
		}
		/// <summary>
		/// 選択されたRowをクリックしたとき、すべての選択Rowの選択を解除するかどうかを示します。
		/// </summary>
		[
		Description("選択されたRowをクリックしたとき、すべての選択Rowの選択を解除するかどうかを示します。"),
		DefaultValue(true), Browsable(false)
		]
		public bool RowClickSelectedRelease
		{
			get
			{
				return this.rowClickSelectedRelease;
			}
			set
			{
				if (value != rowClickSelectedRelease)
				{
					rowClickSelectedRelease = value;
				}
			}
		}
		/// <summary>
		/// マウスによる選択中にSelectedIndexChangedイベントを発行するかどうかのフラグタグ
		/// </summary>
		[
		Description("マウスドラッグ選択中にSelectedIndexChangedイベントを発行します。"),
		Category("動作"),
		DefaultValue(true)
		]
		public bool DragSelectionProcessing
		{
			get
			{
				return dragSelectionProcessing;
			}
			set
			{
				dragSelectionProcessing = value;
			}
		}
		/// <summary>
		/// マウス選択処理中、自動スクロールをするかどうかを取得または設定します。
		/// </summary>
		[
		Description("マウス選択処理中、自動スクロールをするかどうか。"),
		Category("動作"),
		DefaultValue(false)
		]
		public bool MouseSelectAutoScroll
		{
			get
			{
				return mouseSelectAutoScroll;
			}
			set
			{
				mouseSelectAutoScroll = value;
			}
		}
		/// <summary>
		/// 編集動作中、TAB キーによって、コントロールの次のセル（編集中の場合は、次の編集セル）に移動するのではなく、
		/// タブオーダーの次のコントローラへフォーカスを移動するかどうかを示します。
		/// </summary>
		[
		Description("編集動作中、TAB キーによって、コントロールの次のセル（編集中の場合は、次の編集セル）に移動するのではなく、タブオーダーの次のコントローラへフォーカスを移動するかどうかを示します。"),
		Category("動作"),
		DefaultValue(true)
		]
		public bool StanderdTab
		{
			get
			{
				return standerdTab;
			}
			set
			{
				standerdTab = value;
			}
		}
		/// <summary>
		/// ToolTipオブジェクトです。
		/// </summary>
		[
		Description(""),
		DefaultValue(null)
		]
		public System.Windows.Forms.ToolTip ToolTip
		{
			get
			{
				return toolTip;
			}
			set
			{
				toolTip = value;
			}
		}
		/// <summary>
		/// スクロール対象外のカラムのIndexを指定する
		/// </summary>
		[
		Description("スクロールをしないカラムのインデックス。\n指定したIndexまでのカラムのスクロールが無効になります。"),
		Category("動作"),
		DefaultValue(-1),
		]
		public int FixEvenAppointedColumnIndex
		{
			get { return fixEvenAppointedColumnIndex; }
			set { fixEvenAppointedColumnIndex = value; }
		}
		/// <summary>
		/// スクロール対象外のカラムの幅を取得します
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		protected int FixedColumnWidth
		{
			get { return fixedColumnWidth; }
		}
		/// <summary>
		/// スクロール対象外のカラムの幅を更新する
		/// </summary>
		protected void UpdateFixedColumnWidth()
		{
			// Sums the widths of visible columns from index 0 through fixEvenAppointedColumnIndex
			// inclusive, stopping at the column count. With the default of -1 the loop never runs
			// and the width is 0. For example, with index 1 and columns of 50 (visible) and 80
			// (hidden), the result is 50.
			var width = 0;
			if (0 < this.columns.Count)
			{
				for (int i = 0; i < (this.fixEvenAppointedColumnIndex + 1) && i < this.columns.Count; i++)
				{
					var column = this.columns[i];
					if (column.Visible == false) continue;
					width += column.Width;
				}
			}
			// Stored for FixedColumnWidth. OnPaint calls this method before every paint.
			fixedColumnWidth = width;
		}
		/// <summary>
		/// ユーザーの左クリックに応答して押された状態を取得または設定します。。
		/// </summary>
		[
		DefaultValue(false),
		Browsable(false)
		]
		public bool IsPressed { get { return isPressed; } set { isPressed = value; } }
		/// <summary>
		/// Cleared again in OnHandleCreated. WM_SETFOCUS checks it before focusing a row.
		/// </summary>
		internal bool TableViewHandleDestroyed { get { return tableViewHandleDestroyed; } set { tableViewHandleDestroyed = value; } }
		public System.Drawing.Rectangle RowsRect { get { return rowsRect; } }
		#endregion

		public override bool PreProcessMessage(ref Message msg)
		{
			//ユーザーのキー操作を受けつかない。
			if (CanUserOperation == false)
			{
				// When user operation is off, arrow keys go straight to the base class without
				// moving the focus.
				return base.PreProcessMessage(ref msg);
			}

			if (msg.Msg == WindowMessage.WM_KEYDOWN)
			{
				// The current modifier keys are OR-ed into the key code. Shift+Down or Ctrl+Up
				// therefore match neither case below and go to the base class.
				Keys keyData = ((Keys)msg.WParam) | ModifierKeys;

				switch (keyData)
				{
					case Keys.Down:
						// Needs a focused row. Without one the key still returns true below and is
						// consumed without effect.
						if (focusedRow != null && rows != null && rows.Count > 0)
						{
							// On the last row nothing moves. For example, with 5 rows and
							// focusedIndex 4, Down is swallowed.
							if (this.focusedIndex < rows.Count - 1)
							{
								if (this.SelectMode == MultiSelectMode.Single)
								{
									// In single mode the other selected rows are cleared before
									// the focus moves, so only the new row stays selected.
									UnselectRows();
								}
								// The index is moved first, then that row is focused and selected,
								// scrolled into view and repainted.
								focusedIndex++;
								rows[focusedIndex].Focused = true;
								rows[focusedIndex].Selected = true;
								MakeSelectedVisible();
								Invalidate();
							}
						}
						// Returning true marks the message as handled even when nothing moved, so
						// the key never reaches other handlers.
						return true;
					case Keys.Up:
						if (focusedRow != null && rows != null && rows.Count > 0)
						{
							// At index 0, Up is consumed without moving.
							if (focusedIndex > 0)
							{
								if (this.SelectMode == MultiSelectMode.Single)
								{
									UnselectRows();
								}
								focusedIndex--;
								rows[focusedIndex].Focused = true;
								rows[focusedIndex].Selected = true;
								MakeSelectedVisible();
								Invalidate();
							}
						}
						return true;
				}
			}
			return base.PreProcessMessage(ref msg);
		}

		/// <summary>
		/// Paint イベントを発生させます。
		/// </summary>
		/// <param name="pe"><see cref="PaintEventArgs">PaintEventArgs</see> が含まれます。</param>
		protected override void OnPaint(PaintEventArgs pe)
		{
			// Recomputed on every paint, so column width or visibility changes made since the last
			// paint are used for this one.
			this.UpdateFixedColumnWidth();

			var clipRect = pe.ClipRectangle;
			var rect = this.ClientRectangle;

			var graphic = pe.Graphics;
			// Layers are drawn back to front: border, background, row backgrounds, hot track,
			// rows, drop line, headers, row headers, extras. Each later layer draws over the
			// earlier ones.
			this.DrawBorder(graphic, rect);

			this.RenderBackground(graphic, clipRect);
			this.DrawRowsBackground(graphic, clipRect);

			this.DrawHotTrack(graphic, rect);

			this.DrawRows(graphic, rect, clipRect);

			switch (this.RowMoveState)
			{
				case EnumRowMoveStates.Insert:
				case EnumRowMoveStates.Parent:
					// The drop line is drawn only for a drop row that belongs to this view. It is
					// clipped to the rows area so it cannot cover the headers, and the previous
					// clip is restored afterwards.
					if (this.ItemDropRow != null && this.ItemDropRow.TableView == this)
					{
						using (var region = new Region(this.rowsRect))
						{
							var oldReg = graphic.Clip;
							graphic.Clip = region;
							this.RenderDropLine(graphic, this.ItemDropRow);
							graphic.Clip = oldReg;
						}
					}
					else
					{
						// A drop row that is missing or belongs to another view ends the row-move
						// state during painting.
						this.ItemDropRow = null;
						this.RowMoveState = EnumRowMoveStates.Non;
					}
					break;
				default: break;
			}

			// Headers are redrawn only when the area being painted reaches above the bottom of the
			// header.
			if (clipRect.Y < headerRect.Bottom)
				this.DrawHeaders(graphic, headerRect);

			switch (RowHeaderStyle)
			{
				case ColumnHeaderStyle.None:
					break;
				default:
					// Row headers are drawn for every style except None.
					this.DrawRowHeaders(graphic, this.RowsRect);
					break;
			}

			this.DrawExtra(graphic, rect);
		}
		/// <summary>
		/// Resize イベントを発生させます。
		/// </summary>
		/// <param name="e">引数はいで<see cref="EventArgs">EventArgs</see>に基づきます。</param>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// The header and rows rectangles are rebuilt before AdjustScrollbars, and the per-row
			// rectangles after it.
			GenerateHeaderRect();
			GenerateRowsRect();

			this.AdjustScrollbars();

			GenerateRowRects();

			// The drop-line brush is regenerated from the drop-line colors for the new size.
			GenerateDropLineBrush(DropLineColor, GradientDropLineColor);

			this.Invalidate();
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			// Lets WM_SETFOCUS focus a row again once a new handle exists.
			TableViewHandleDestroyed = false;
			
		}
		protected override void OnEnabledChanged(EventArgs e)
		{
			// Every child control, such as an active editor, follows the enabled state of the
			// table.
			base.OnEnabledChanged(e);
			var enabled = this.Enabled;
			for (int i = 0; i < Controls.Count; i++)
			{
				Controls[i].Enabled = enabled;
			}
		}
		/// <summary>
		/// Windows メッセージを処理します。
		/// </summary>
		/// <param name="m">処理する Windows Message。</param>
		protected override void WndProc(ref Message m)
		{
			const int WM_GETDLGCODE = 0x0087;
			const int WM_MOUSEMOVE = 0x0200;
			const int DLGC_WANTARROWS = 0x0001;
			const int DLGC_WANTCHARS = 0x0080;

			switch ((int)m.Msg)
			{
				case WM_GETDLGCODE:
					// ORs the arrow-key and character flags into the current result, then falls
					// through to base.WndProc.
					m.Result = new IntPtr(DLGC_WANTARROWS | DLGC_WANTCHARS | m.Result.ToInt32());
					break;
				case WindowMessage.WM_THEMECHANGED:
					// Theme data is released and created again so it matches the new theme.
					this.ReleaseThemeDataHandle();
					this.CreateThemeDataHandle();
					break;
				case WM_MOUSEMOVE:
					//捕らえない場合は、通常処理を実行する
					if (!(this.Capture))
					{
						//マウス座標を取得
						var coordinates = m.LParam.ToInt32();
						// The low word of lParam is the x coordinate and the high word is the y
						// coordinate.
						int mouseX = unchecked(coordinates & 0xffff);
						int mouseY = unchecked((coordinates >> 16) & 0xffff);
						var rect = ClientRectangle;
						// The hit area is the client rectangle minus the border and the scroll-bar
						// sizes. For example, with a 200x100 client, border 1 and vsize 17, the
						// area is (1,1,181,98), so a move at x=190 is dropped.
						if (this.borderWidth > 0)
						{
							rect.Inflate(-borderWidth, -borderWidth);
						}
						rect.Width -= vsize;
						rect.Height -= hsize;
						if (rect.Contains(mouseX, mouseY) == false)
						{
							// A move outside that area returns without base.WndProc, so no
							// MouseMove event is raised for it.
							m.Result = IntPtr.Zero;
							return;
						}
					}
					else
					{
						var coordinates = unchecked((int)m.LParam.ToInt64());
						int mouseX = unchecked(coordinates & 0xffff);
						int mouseY = unchecked((coordinates >> 16) & 0xffff);

						// Bit 0x0001 of wParam in a mouse-move message means the left button is
						// down.
						bool wasMouseBeingHeld = ((m.WParam.ToInt32() & 0x0001) == 1);

						if (wasMouseBeingHeld && this.Editing != EnumEditStatus.Editing)
						{
							// A left-button drag with the RowItemDrag flag set, set by OnMouseMove
							// from RowItemClicked, raises the item drag. When a handler accepts
							// it, the message is not passed to the base class.
							if ((userMode & EnumTableViewUserMode.RowItemDrag) == EnumTableViewUserMode.RowItemDrag &&
								RaiseItemDrag(new MouseEventArgs(MouseButtons.Left, 1, mouseX, mouseY, 0)) == true)
							{
								// Any edit status other than None cancels the column's edit before
								// the message is consumed.
								if (this.Editing != EnumEditStatus.None)
								{
									if (editColumn != null)
										editColumn.CancelEdit();
									//Captureの場合処理を継続しない
									m.Result = IntPtr.Zero;
								}
								return;
							}
						}
					}
					break;
				case WindowMessage.WM_SETFOCUS:
					// The base class handles focus first, and this case returns so base.WndProc is
					// not called a second time.
					base.WndProc(ref m);
					// Skipped while the handle is being recreated or is flagged as destroyed.
					if (this.RecreatingHandle == false && this.TableViewHandleDestroyed == false)
					{
						// An OutlineView reads the Rows of OutlineView. Either way, the first row
						// gets focus when no row has it yet.
						if (this is OutlineView)
						{
							var rows = (this as OutlineView).Rows;
							if (this.FocusedRow == null && 0 < rows.Count)
							{
								rows[0].Focused = true;
							}
						}
						else
						{
							var rows = this.Rows;
							if (this.FocusedRow == null && 0 < rows.Count)
							{
								rows[0].Focused = true;
							}
						}
					}
					return;
			}
			base.WndProc(ref m);
		}
		/// <summary>
		/// GotFocus イベントを発生させます。
		/// </summary>
		/// <param name="e">引数はいで <see cref="EventArgs">EventArgs</see> を基づきます。</param>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			// The whole control is repainted so it reflects the new focus state.
			this.isFocused = true;
			this.Invalidate();
		}
		/// <summary>
		/// LostFocus イベントを発生させます。
		/// </summary>
		/// <param name="e">引数はいで 引数はい <see cref="EventArgs">EventArgs</see>を基づきます。</param>
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			// The whole control is repainted so it reflects the lost focus.
			this.isFocused = false;
			this.Invalidate();
		}
		/// <summary>
		/// MouseDown イベントを発生させます。
		/// </summary>
		/// <param name="e">引数はいで <see cref="MouseEventArgs">MouseEventArgs</see>基づきです。</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (this.CanUserOperation == false)
			{
				base.OnMouseDown(e);
				return;
			}

			// Keeps the previously focused column index from before this click changes it.
			this.twoLastClickedColumn = this.lastFocusedColumnIndex;
			this.IsLastClickSelected = true;
			this.isPressed = true;
			// Clears the image information from the last clicked row.
			this.SetLastClickRowImageInfo(null, -1);
			base.OnMouseDown(e);
			// The click that first gives focus only focuses the control, unless captureFocusClick
			// lets it continue.
			if (this.isFocused == false)
			{
				Focus();
				if (captureFocusClick == false)
				{
					return;
				}
			}
			// While an edit is active, clicks start no selection, resize or header action here.
			if (Editing != EnumEditStatus.None)
			{
				return;
			}
			// Stored for OnMouseUp, which resets it to Point.Empty.
			lastClickedPoint = e.Location; //XORのマウス操作の監視点
			//カラム列のスケール変更
			if (MouseDownColumnWidthScale(e))
				return;

			if (this.headerStyle != ColumnHeaderStyle.None && this.headerRect.Contains(e.Location))
			{
				// ヘッダーの情報を取得
				switch (e.Button)
				{
					// A right-click in the header falls through to row handling below. A
					// left-click goes to the column and stops there.
					case MouseButtons.Right:
						break;
					case MouseButtons.Left:
						MouseDownOnColumn(e);
						return;
				}
			}
			// 左クリックか右クリックの場合
			if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
			{
				// Only left and right buttons reach row handling, and FirstSelectColumnIndex is
				// reset after it.
				MouseDownOnRow(e);
				FirstSelectColumnIndex = -1;
			}
		}
		/// <summary>
		/// MouseMove イベントを発生させます。
		/// </summary>
		/// <param name="e">引数はいで<see cref="MouseEventArgs">MouseEventArgs</see>に基づきます。</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (this.CanUserOperation == false) return;
			// The hovered-row index is reset on every move.
			this.lastRowHovered = -1;
			//ヘッダーの処理が最優先です
			if ((this.userMode & EnumTableViewUserMode.ColumnScale) == EnumTableViewUserMode.ColumnScale)
			{
				// Mode priority is ColumnScale, then RowItemClicked, then RowSelect. Each mode
				// returns before the hover logic runs.
				this.ChangeColumnWidthByMouseMove(e);
				return;
			}
			else if ((this.userMode & EnumTableViewUserMode.RowItemClicked) == EnumTableViewUserMode.RowItemClicked)
			{
				// The first move after a row click replaces all the flags with RowItemDrag. The
				// captured WM_MOUSEMOVE branch checks this flag.
				this.userMode = EnumTableViewUserMode.RowItemDrag;
				return;
			}
			else if ((this.userMode & EnumTableViewUserMode.RowSelect) == EnumTableViewUserMode.RowSelect)
			{
				MouseMoveOnRow(e);
				return;
			}
			else if (this.CellEdit == true)
			{
				int columnIndex;
				// Without an active edit the column under the mouse gets the move. During an edit
				// the edited column gets it. -1 means no column.
				if (Editing == EnumEditStatus.None)
				{
					//現在のマウス下にあるColumn
					columnIndex = this.GetColumnIndexAtInternal(e.Location);
				}
				else
				{
					//編集中のColumn
					columnIndex = this.lastFocusedColumnIndex;
				}
				if (columnIndex != -1)
					this.Columns[columnIndex].OnMouseMoveInternal(e, this.GetRowAtInternal(e.Location.X, e.Location.Y) as TableViewRow);
			}

			// Header hover runs only when userMode is exactly None, ColumnScale or ColumnClicked.
			if (this.userMode == EnumTableViewUserMode.None ||
				this.userMode == EnumTableViewUserMode.ColumnScale ||
				this.userMode == EnumTableViewUserMode.ColumnClicked)
			{
				if (0 < this.columns.Count)
				{
					var oldIndex = this.HoveredColumnIndex;

					//Headerの領域以内か、領域以内ならColumn表示領域のチェック
					bool isHeaderRectContains = this.headerRect.Contains(e.Location);
					// Column rectangles are rebuilt when fewer rectangles than columns exist.
					if (isHeaderRectContains && this.columnRects.Length < this.columns.Count)
						this.GenerateColumnRects();
					System.Windows.Forms.Cursor.Current = this.Cursor;
					bool notice = false;
					// i walks all columns while j counts only visible ones, so the rectangle
					// arrays are indexed by visible position. For example, with visible, hidden,
					// visible columns, i=2 uses j=1.
					for (int i = 0, j = 0; i < this.columns.Count; i++)
					{
						var nonAnalysisedIndex = i;
						var column = this.columns[nonAnalysisedIndex];
						if (column.Visible == false)
						{
							continue;
						}
						if (j < this.columnSizeRects.Length && this.columnSizeRects[j].Contains(e.Location))
						{
							if (column.WidthResizable)
							{
								// A column 1 pixel wide or narrower shows the SizeWE cursor. Wider
								// columns show VSplit.
								if (1 >= column.Width)
								{
									var cursor = System.Windows.Forms.Cursor.Current;
									if (object.Equals(cursor, System.Windows.Forms.Cursors.SizeWE) == false)
										System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.SizeWE;
								}
								else
								{
									var cursor = System.Windows.Forms.Cursor.Current;
									if (object.Equals(cursor, System.Windows.Forms.Cursors.VSplit) == false)
										System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.VSplit;
								}
							}
							// Over a width grip outside the header, the method returns without
							// updating hover or rows.
							if (isHeaderRectContains == false)
							{
								return;
							}
							notice = true;
						}

						if (isHeaderRectContains && this.columnRects[j].Contains(e.Location))
						{
							this.columns[nonAnalysisedIndex].Hovered = true;
							notice = true;
						}
						j++;
						// The loop stops at the first visible column that the pointer hits.
						if (notice == true) break;
					}

					// Only the header band, headerBuffer pixels high inside the border, is
					// repainted, and only when the hovered column changed.
					if (oldIndex != this.HoveredColumnIndex)
						this.Invalidate(new Rectangle(this.borderWidth, this.borderWidth, this.Width - this.borderWidth * 2, this.headerBuffer));

					// Inside the header the method returns before the row hover below.
					if (isHeaderRectContains) return;//OutlineViewColumnHeaderのホバー処理を抑止するための分岐
				}
			}
			//Note:↑以上の処理をスルーした場合のみ通過中はColumnのホバーを抑止する
			if (this.HoveredColumnIndex >= 0)
			{
				// Any remaining column hover is cleared once the pointer is no longer handled as
				// header hover.
				this.SetHoveredColumnInternal(null);
				this.Invalidate(this.headerRect);
			}
			//ヘッダーが以前の状態でマウスの移動は下記の処理
			//常に処理
			MouseMoveOnRow(e);
		}
		/// <summary>
		/// MouseUp イベントを発生させます。
		/// </summary>
		/// <param name="e">引数はいで <see cref="MouseEventArgs">MouseEventArgs</see>基づきです。</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (CanUserOperation == false)
			{
				base.OnMouseUp(e);
				return;
			}

			// Clears the press flag and the drag reference point for the next click.
			this.isPressed = false;
			// 座標を初期化する
			this.lastClickedPoint = Point.Empty;

			// マウスDrag中のものがあったら別処理
			if (!(this.xorRectangle.Equals(System.Drawing.Rectangle.Empty)))
			{
				// Drawing the same reversible frame again erases it. The rectangle is then emptied
				// and the rows area repainted.
				ControlPaint.DrawReversibleFrame(this.xorRectangle,
					System.Drawing.SystemColors.Control, System.Windows.Forms.FrameStyle.Dashed);
				this.xorRectangle = System.Drawing.Rectangle.Empty;
				this.Invalidate(this.RowsRect);
			}

			if ((this.userMode & EnumTableViewUserMode.ColumnScale) == EnumTableViewUserMode.ColumnScale)
			{
				// Column-resize state is reset and the scroll bars recomputed, since the total
				// column width may have changed.
				this.colScalePos = 0;
				this.scaledCol = -1;
				this.colScaleWidth = 0;
				this.AdjustScrollbars();
			}
			else if ((this.userMode & EnumTableViewUserMode.ColumnSelect) == EnumTableViewUserMode.ColumnSelect)
			{
				// Stops the automatic scrolling of column selection if its timer is running.
				if (this.duringTimerSelectExecution)
				{
					// 処理の終了
					this.StopSelectItemAutoScroll();
				}
			}

			// ヘッダーの情報を取得
			if (lastColPressed >= 0 && this.headerStyle == ColumnHeaderStyle.Clickable)
			{
				// A release after a header press is handled by the column and returns before the
				// resets below and before base.OnMouseUp.
				this.MouseUpOnColumn(e);
				return;
			}

			this.MouseUpOnRow(e);
			if (this.CellEdit)
			{
				// The release is forwarded to the focused column only when its index is in range,
				// with the row under the pointer or null.
				if (this.lastFocusedColumnIndex >= 0 && this.lastFocusedColumnIndex < this.columns.Count)
				{
					var row = this.GetRowAtInternal(e.Location.X, e.Location.Y) as TableViewRow;
					this.Columns[this.lastFocusedColumnIndex].OnMouseUpInternal(e, row);
				}
			}
			// Resets the pressed column, the mouse mode and the column selection operation for the
			// next gesture.
			lastColPressed = -1;
			this.userMode = EnumTableViewUserMode.None;
			columnMouseSelectOparation = MouseSelectOperation.None;
			base.OnMouseUp(e);
		}
		/// <summary>
		/// マウスが動いた場合に発生するイベント
		/// 縦横スクロール
		/// </summary>
		/// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// The step is SmallChange × Delta / 100, subtracted from the current value and cut to
			// int. With SmallChange 1 and Delta 120 the value drops by 1. With SmallChange 5 and
			// Delta -240 it rises by 12. A Delta of 0 does nothing.
			if (e.Delta > 0)
			{
				// The vertical bar is preferred. The horizontal bar scrolls only while the
				// vertical one is hidden.
				if (this.vscrollBar.Visible)
				{
					int size = this.vscrollBar.Value - (int)(this.vscrollBar.SmallChange * (e.Delta * 0.01));
					this.SetScrollBarValue(this.vscrollBar, size);
				}
				else if (this.hscrollBar.Visible)
				{
					int size = this.HScrollValue - (int)(this.hscrollBar.SmallChange * (e.Delta * 0.01));
					this.HScrollValue = size;
				}
				return;
			}
			if (e.Delta < 0)
			{
				// A negative Delta makes the subtracted step negative, so the same formula moves
				// the bar forward.
				if (this.vscrollBar.Visible)
				{
					int size = this.vscrollBar.Value - (int)(this.vscrollBar.SmallChange * (e.Delta * 0.01));
					this.SetScrollBarValue(this.vscrollBar, size);
				}
				else if (this.hscrollBar.Visible)
				{
					int size = this.HScrollValue - (int)(this.hscrollBar.SmallChange * (e.Delta * 0.01));
					this.HScrollValue = size;
				}
			}
		}
		protected override void OnMouseLeave(EventArgs e)
		{
			// Every column is told the mouse has left so each can clear its own hover state.
			foreach (var item in columns)
			{
				item.OnMouseLeaveInternal(e);
			}
			this.lastRowHovered = -1;
			if (this.HoveredRow != null)
			{
				// The row is read before HoveredRow is cleared, so its old bounds can still be
				// repainted.
				var row = this.HoveredRow;
				this.HoveredRow = null;
				this.Invalidate(row.Bounds);
			}
			base.OnMouseLeave(e);
		}
	}

}
