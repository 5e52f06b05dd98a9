/*
 * Keyboard shortcuts, drag-over feedback, binding to a CurrencyManager and the layout arithmetic
 * of the table control are handled here. AdjustScrollbars sizes and shows the two scroll bars from
 * the total column width and the row count, then CalcCanDrawRowCount stores how many whole rows
 * fit. GenerateColumnRects, GenerateRowRects, GetRowBounds and GetCellBounds then place columns,
 * rows and cells by shifting them with the scroll values. The vertical value counts rows and is
 * multiplied by rowHeight, while the horizontal value is subtracted as pixels. Columns up to
 * fixEvenAppointedColumnIndex stay put while later ones scroll. The Unselect and Refresh helpers
 * keep the selectedRows, selectedCells and selectedColumnHeaders lists in step with the Selected
 * flags of the items.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using VellaNia.BrireRen.Controls.OutlineViewInternal;
using System.Collections.Generic;
using VellaNia.BrireRen.Controls.Design;
using System.Resources;
using Microsoft.Win32;

namespace VellaNia.BrireRen.Controls
{
    /// <summary>
    /// リストビュー
    /// </summary>
    public partial class TableView : Control, INotifyPropertyChanged
    {
        #region 独自

        #region イベント
        #region OnKeyDown
        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        /// <remarks>ショートカットキー処理</remarks>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The base call comes first, so KeyDown subscribers still get the key even when user
            // operation is suspended and no shortcut below runs.
            base.OnKeyDown(e);

            // SuspendUserOperation and ResumeUserOperation toggle the flag behind this check; when
            // CanUserOperation is false the key is left to the base handling alone.
            if (!CanUserOperation)
                return;

            switch (e.KeyCode)
            {
                // Enter can do two things in one press: raise ItemActivate and start label
                // editing.
                case Keys.Return:
                    // ItemActivate is raised for Enter only in single-select mode; with
                    // multiSelect on, Enter can still start editing below.
                    if (!this.multiSelect)
                    {
                        this.OnItemActivate(EventArgs.Empty);
                    }
                    // EditMode is tested as a bit flag, so editing on Enter needs both a visible
                    // focused cell and the EditOnEnter bit, whatever other bits are set.
                    if (this.ShowFocusedCell && ((this.EditMode & EnumTableViewEditMove.EditOnEnter) == EnumTableViewEditMove.EditOnEnter))
                    {
                        this.OnBeginlabelEdit();
                    }
                    break;
                // Home scrolls to the top when the vertical bar is visible; the horizontal bar is
                // reset to 0 only when there is no vertical bar.
                case Keys.Home:
                    if (this.vscrollBar.Visible)
                        this.vscrollBar.Value = 0;
                    else if (this.hscrollBar.Visible)
                        this.HScrollValue = 0;
                    // Each key case ends with a break, so one key press changes at most one scroll
                    // bar.
                    break;
                case Keys.End:
                    // End moves to Maximum - LargeChange, the last value at which a full page is
                    // still shown; e.g. Maximum 99 and LargeChange 20 give 79. Math.Max keeps the
                    // result at 0 when the page is larger than the range.
                    if (this.vscrollBar.Visible)
                        this.vscrollBar.Value = Math.Max(0, this.vscrollBar.Maximum - this.vscrollBar.LargeChange);
                    else if (this.hscrollBar.Visible)
                        this.HScrollValue = Math.Max(0, this.hscrollBar.Maximum - this.hscrollBar.LargeChange);
                    // As with Home, the horizontal bar is moved only if no vertical bar is shown.
                    break;
                case Keys.PageUp:
                    // PageUp steps back by one page and stops at 0; e.g. Value 5 with LargeChange
                    // 20 gives 0 instead of -15, and Value 45 gives 25.
                    if (this.vscrollBar.Visible)
                        this.vscrollBar.Value = (this.vscrollBar.LargeChange > this.vscrollBar.Value) ? 0 : this.vscrollBar.Value - this.vscrollBar.LargeChange;
                    else if (this.hscrollBar.Visible)
                    {
                        // The horizontal position is read once into a local, so the comparison and
                        // the subtraction use the same value.
                        int i = this.HScrollValue;
                        this.HScrollValue = (this.hscrollBar.LargeChange > i) ? 0 : i - this.hscrollBar.LargeChange;
                    }
                    // The horizontal PageUp clamps at 0 the same way as the vertical one.
                    break;
                case Keys.PageDown:
                    // PageDown steps forward one page but stops at Maximum - LargeChange; e.g.
                    // Value 70, LargeChange 20 and Maximum 99 give 90, which is past 79, so the
                    // bar is set to 79.
                    if (this.vscrollBar.Visible)
                        this.vscrollBar.Value = (this.vscrollBar.Value + this.vscrollBar.LargeChange > this.vscrollBar.Maximum - this.vscrollBar.LargeChange) ? this.vscrollBar.Maximum - this.vscrollBar.LargeChange : this.vscrollBar.Value + this.vscrollBar.LargeChange;
                    else if (this.hscrollBar.Visible)
                    {
                        int i = this.HScrollValue;
                        // The horizontal PageDown uses the same cap with the hscrollBar range,
                        // counted in pixels rather than rows.
                        this.HScrollValue = (i + this.hscrollBar.LargeChange > this.hscrollBar.Maximum - this.hscrollBar.LargeChange) ? this.hscrollBar.Maximum - this.hscrollBar.LargeChange : i + this.hscrollBar.LargeChange;
                    }
                    break;
                case Keys.F2:
                    // F2 goes to its own handler with no EditMode or focused-cell check here,
                    // unlike Enter.
                    this.OnBeginlabelEditOnF2();
                    break;
            }
        }
        #endregion

        #region OnKeyUp
        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Key release has no shortcut handling here and is passed to the base class as is.
            base.OnKeyUp(e);

        }
        #endregion

        #region OnDragOver
        /// <summary>
        /// 
        /// </summary>
        /// <param name="drgevent"></param>
        protected override void OnDragOver(DragEventArgs drgevent)
        {
            // The flag records whether auto-scroll moved the view during this drag-over, which
            // forces a repaint below.
            bool flag = false;
            // The previous move state and drop row are kept so a repaint happens only when the
            // drop target or style actually changes.
            EnumRowMoveStates moveState = this.RowMoveState;
            TableViewRow oldItemDropRow = this.ItemDropRow;
            // Drag event coordinates are screen coordinates, so they are converted to client
            // coordinates before any hit test.
            Point loc = this.PointToClient(new Point(drgevent.X, drgevent.Y));
            // DoDragAutoScroll gets the client point; its result feeds the repaint test.
            flag = this.DoDragAutoScroll(loc.X, loc.Y);
            // Only points inside rowsRect are hit-tested, so hovering over the header or the
            // border gives no drop row (null).
            TableViewRow item = this.rowsRect.Contains(loc) ? this.GetRowAt(loc) : null;

            // The drop row is stored before the drop style and effect are worked out from the same
            // item and point.
            this.ItemDropRow = item;
            this.RowMoveState = this.GetDragDropStyle(drgevent, item, loc);
            // Effect is set before base.OnDragOver, so DragOver subscribers see it and can still
            // change it.
            drgevent.Effect = this.GetDragDropEffect(drgevent, item);
            // The base call raises the DragOver event after the control has set its own drop row,
            // style and effect.
            base.OnDragOver(drgevent);

            //再描画
            if (flag || oldItemDropRow != this.ItemDropRow || moveState != this.RowMoveState)
            {
                // Invalidate alone would only queue the paint; Update flushes it before the next
                // drag message.
                this.Invalidate(this.rowsRect);
                this.Update();
            }
        }
        #endregion

        #region OnDragEnter
        /// <summary>
        /// 
        /// </summary>
        /// <param name="drgevent"></param>
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            // On entry only the effect is decided, using the overload that takes no row; the drop
            // row is set later by OnDragOver.
            drgevent.Effect = this.GetDragDropEffect(drgevent);
            base.OnDragEnter(drgevent);
        }
        #endregion

        #region OnDragLeave
        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);
            // The whole control is invalidated to erase the drop marker drawn during the drag.
            this.Invalidate();
            // The backing field is cleared directly rather than through the ItemDropRow property.
            this.itemDropRow = null;
        }
        #endregion

        #region OnDragDrop
        /// <summary>
        /// 
        /// </summary>
        /// <param name="drgevent"></param>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {

            // The pressed state is cleared whether or not the control is enabled, so a press that
            // began the drag does not carry over.
            this.isPressed = false;


            // A disabled control takes no drop: the DragDrop event is not raised and the drop row
            // is left as it is.
            if (this.Enabled)
            {

                // DragDrop handlers run between BeginUpdate and EndUpdate, so changes they make to
                // rows are grouped into one update.
                this.BeginUpdate();

                base.OnDragDrop(drgevent);

                // The drop row is cleared before EndUpdate, so the repaint that follows no longer
                // draws the drop marker.
                this.itemDropRow = null;

                this.EndUpdate();
            }
        }
        #endregion

        #region ToString
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The instance's uniqId is appended to the base text after a space.
            return base.ToString() + " " + this.uniqId.ToString();
        }

        #endregion

        #endregion

        #endregion

        #region サブコントロールのイベント割り当て ＆ バインド

        #region AttachEvents
        /// <summary>
        /// サブコントロールのイベント割り当て
        /// </summary>
        /// <remarks>
        /// </remarks>
        protected virtual void AttachEvents()
        {
            // Only the row area's MouseDown and the column collection's WidthResized are
            // subscribed here; scroll bar ValueChanged handlers are added elsewhere.
            this.rows.MouseDown += new MouseEventHandler(this.OnSubControlMouseDown);
            // Column width changes reach OnColumnWidthResize through this subscription.
            this.columns.WidthResized += new ColumnWidthChangedEventHandler(this.OnColumnWidthResize);
        }
        #endregion

        #region DetachEvents
        /// <summary>
        /// サブコントロールのイベント開放
        /// </summary>
        /// <remarks>
        /// イベント開放してないとリソース開放できないので要注意
        /// </remarks>
        protected virtual void DetachEvents()
        {
            // Removing with a new delegate works because delegate equality compares target and
            // method, so it matches the instance added in AttachEvents.
            this.rows.MouseDown -= new MouseEventHandler(this.OnSubControlMouseDown);
            this.columns.WidthResized -= new ColumnWidthChangedEventHandler(this.OnColumnWidthResize);
            // The scroll bar handlers are removed here too, although AttachEvents does not add
            // them.
            this.hscrollBar.ValueChanged -= new EventHandler(this.OnHScroll);
            this.vscrollBar.ValueChanged -= new EventHandler(this.OnVScroll);
        }
        #endregion

        #region AttachVScrollBar
        /// <summary>パーツ内部に存在する垂直スクロールバーを、指定したもの（外部）に置き換える。
        /// </summary>
        /// <param name="scroll"></param>
        public void AttachVScrollBar(ScrollBar scroll)
        {
            // The replacement bar takes over range, step sizes, visibility and geometry from the
            // internal bar, so layout and keyboard code keep working with it.
            scroll.Minimum = this.vscrollBar.Minimum;
            scroll.Maximum = this.vscrollBar.Maximum;
            scroll.SmallChange = this.vscrollBar.SmallChange;
            scroll.LargeChange = this.vscrollBar.LargeChange;
            scroll.Visible = this.vscrollBar.Visible;
            scroll.Location = this.vscrollBar.Location;
            scroll.Width = this.vscrollBar.Width;
            scroll.Height = this.vscrollBar.Height;
            // The new bar's ValueChanged is routed to OnVScroll before the swap, so scrolling it
            // moves the rows.
            scroll.ValueChanged += new EventHandler(this.OnVScroll);

            // The old bar is taken out of the control, hidden, unsubscribed and disposed before
            // the field is pointed at the new one.
            this.vscrollBar.Parent = null;
            this.vscrollBar.Visible = false;
            this.vscrollBar.ValueChanged -= new EventHandler(this.OnVScroll);
            this.vscrollBar.Dispose();
            this.vscrollBar = null;
            // After this, every use of vscrollBar in the control reads the supplied bar.
            this.vscrollBar = scroll;
            // Adding the bar to this control's Controls makes it a child of the table and moves it
            // from any earlier parent, so the copied Location is relative to the table.
            this.Controls.Add(this.vscrollBar);
        }
        #endregion

        #region AttachHScrollBar
        /// <summary>パーツ内部に存在する水平スクロールバーを、指定したもの（外部）に置き換える。
        /// </summary>
        /// <param name="scroll"></param>
        public void AttachHScrollBar(ScrollBar scroll)
        {
            // Same exchange as AttachVScrollBar for the horizontal bar: range, steps, visibility
            // and geometry are copied first.
            scroll.Minimum = this.hscrollBar.Minimum;
            scroll.Maximum = this.hscrollBar.Maximum;
            scroll.SmallChange = this.hscrollBar.SmallChange;
            scroll.LargeChange = this.hscrollBar.LargeChange;
            scroll.Visible = this.hscrollBar.Visible;
            scroll.Location = this.hscrollBar.Location;
            scroll.Width = this.hscrollBar.Width;
            scroll.Height = this.hscrollBar.Height;
            // OnHScroll moves from the disposed bar to the supplied one.
            scroll.ValueChanged += new EventHandler(this.OnHScroll);

            this.hscrollBar.Parent = null;
            this.hscrollBar.Visible = false;
            this.hscrollBar.ValueChanged -= new EventHandler(this.OnHScroll);
            this.hscrollBar.Dispose();
            // From here on hscrollBar, HScrollValue and the layout code act on the supplied bar.
            this.hscrollBar = scroll;
            this.Controls.Add(this.hscrollBar);
        }
        #endregion

        #region SetDataBinding
        /// <summary>
        /// データのバインド
        /// </summary>
        /// <param name="dataSource"></param>
        /// <remarks>
        /// まだリストマネージャは設定されてないので，
        /// BindingContext.BindingContext経由で値を受け取れない現象発生（Null参照で落ちる）
        /// </remarks>
        public void SetDataBinding(object dataSource)
        {
            // Existing rows are removed first; Set_ListManager is then called without force, so
            // passing the current data source again leaves the manager as it is.
            this.rows.Clear();
            this.Set_ListManager(dataSource, false);
        }
        #endregion

        #region ListManager
        /// <summary>
        ///  
        /// </summary>
        protected internal CurrencyManager ListManager
        {
            get
            {
                // With no cached manager, the getter asks BindingContext on each call and does not
                // store the result in listManager.
                if (this.listManager == null)
                {
                    // Without a BindingContext or a DataSource the result is null.
                    if (this.BindingContext == null || this.DataSource == null)
                    {
                        return this.listManager;
                    }
                    return (CurrencyManager)base.BindingContext[this.DataSource];
                }
                return this.listManager;
            }
        }
        #endregion

        #region Set_ListManager
        /// <summary>
        /// 
        /// </summary>
        /// <param name="newDataSource"></param>
        /// <param name="force"></param>
        internal void Set_ListManager(object newDataSource, bool force)
        {
            // The two-argument form passes true for forceColumnCreation.
            this.Set_ListManager(newDataSource, force, true);
        }
        #endregion

        #region Set_ListManager
        /// <summary>
        /// 
        /// </summary>
        /// <param name="newDataSource"></param>
        /// <param name="force"></param>
        /// <param name="forceColumnCreation"></param>
        internal void Set_ListManager(object newDataSource, bool force, bool forceColumnCreation)
        {
            // The comparison uses reference equality, so a different object holding the same data
            // still counts as a new source.
            bool flag = (this.DataSource != newDataSource) ? true : false;
            // Nothing happens when the source is unchanged and force is false; force true rebuilds
            // the manager for the same source.
            if (!force && !flag)
            {
                return;
            }
            // A null source, DBNull or a missing BindingContext leaves listManager null.
            if (newDataSource != null && this.BindingContext != null && newDataSource != Convert.DBNull)
            {
                this.listManager = (CurrencyManager)this.BindingContext[newDataSource];
            }
            else
            {
                this.listManager = null;
            }
            // The data source field is updated last and even when no manager could be made, so
            // DataSource reports the new source either way.
            this.dataSource = newDataSource;
        }
        #endregion

        #region CreateRows
        /// <summary>
        /// 
        /// </summary>
        protected virtual void CreateRows()
        {
            // Without a manager no rows are created and the scroll range is left alone.
            CurrencyManager currencyManager = this.ListManager;
            if (currencyManager == null)
            {
                return;
            }
            // The new array has one slot per item in the manager, all null, e.g. 25 items give 25
            // empty slots.
            int newRowsLength = currencyManager.Count;
            TableViewRow[] newRows = new TableViewRow[newRowsLength];
            // SetDataGridRows then sets the vertical Maximum to Count - 1, e.g. 24 for 25 items.
            this.SetDataGridRows(newRows, newRowsLength);
        }
        #endregion

        #region RecreateDataGridRows
        /// <summary>
        /// 
        /// </summary>
        private void RecreateDataGridRows()
        {
            // With no manager the count stays 0, so the vertical Maximum becomes 0.
            int newRowsLength = 0;
            CurrencyManager currencyManager = this.ListManager;
            if (currencyManager != null)
            {
                newRowsLength = currencyManager.Count;
            }
            // A null array is passed together with the item count from the manager.
            this.SetDataGridRows(null, newRowsLength);
        }
        #endregion

        #region SetDataGridRows
        /// <summary>
        /// 行コレクション設置
        /// </summary>
        /// <param name="newRows"></param>
        /// <param name="newRowsLength"></param>
        /// <remarks>
        /// newRowsnullならDatasourceにbindされているデータからVirtualModeで動作
        /// </remarks>
        internal void SetDataGridRows(TableViewRow[] newRows, int newRowsLength)
        {
            // The given array is appended to the current rows rather than replacing them.
            rows.AddRange(newRows);
            // Maximum is the index of the last row, e.g. 10 rows give 9; Math.Max turns 0 rows
            // into 0 instead of -1.
            this.vscrollBar.Maximum = Math.Max(0, newRowsLength - 1);
        }
        #endregion

        #endregion

        #region 操作モード [ユーザーの操作］を禁止 or 許可にする
        /// <summary>[ユーザーの操作］を禁止
        /// </summary>
        public void SuspendUserOperation()
        {
            // OnKeyDown reads this flag through CanUserOperation and skips its shortcuts while it
            // is false.
            this.canUserOperation = false;
        }

        /// <summary>[ユーザーの操作］を許可
        /// </summary>
        public void ResumeUserOperation()
        {
            // Shortcuts in OnKeyDown work again once this is set.
            this.canUserOperation = true;
        }
        #endregion

        #region GenerateHeaderRect

        protected void GenerateHeaderRect()
        {
            // The header is inset by borderWidth on the left, top and right; e.g. borderWidth 2, a
            // client 200 wide and headerBuffer 20 give (2, 2, 196, 20).
            int offset = borderWidth;
            Rectangle r = ClientRectangle;
            headerRect = new Rectangle(r.X + offset, r.Y + offset, r.Width - (offset * 2), headerBuffer);
        }
        #endregion

        #region GenerateRowHeaderRect

        protected void GenerateRowHeaderRect()
        {
            int offset = borderWidth;

            // With RowHeaderStyle None the row header rectangle is Empty.
            if (this.RowHeaderStyle != ColumnHeaderStyle.None)
            {
                Rectangle r = ClientRectangle;
                // The row header starts inside the border and is RowHeaderWidth wide.
                rowHeaderRect = new Rectangle(r.X + offset, r.Y + offset, RowHeaderWidth, r.Height - r.X + offset);
            }
            else
            {
                rowHeaderRect = Rectangle.Empty;
            }
        }
        #endregion

        #region GenerateColumnRects
        /// <summary>
        /// 列のアウトライン矩形生成
        /// </summary>
        protected void GenerateColumnRects()
        {
            // Both arrays hold one entry per visible column and are indexed by currentFixIndex,
            // the position among visible columns, not by the column's own index.
            int iColumnsVisibleCount = columns.VisibleCount;
            int hscroll = HScrollValue;
            // Columns start at the border and are shifted left by the horizontal scroll in pixels;
            // fixed columns add the scroll back below.
            int left = borderWidth - hscroll;
            int width = 0;
            // allColsWidth is rebuilt from zero here from the widths used below.
            allColsWidth = 0;

            columnRects = new Rectangle[iColumnsVisibleCount];
            columnSizeRects = new Rectangle[iColumnsVisibleCount];
            //サイズ調整ハンドルの矩形
            TableColumnHeader c;
            int handleX;
            int handleWidth;
            // Spring widths are worked out from the client width before any column is placed,
            // because spring columns use SpringWidth as their width.
            CalcSpringWidths(ClientRectangle);
            //現在のIndex
            int currentFixIndex = 0;

            Rectangle clientRect = ClientRectangle;
            int top = clientRect.Top;
            int height = ClientRectangle.Height;

            // When a row header is shown, every column starts RowHeaderWidth further right.
            left += RowHeaderStyle != ColumnHeaderStyle.None ? RowHeaderWidth : 0;

            // maxX holds the unscrolled left edge of the most recent fixed column; scrolling
            // columns are clipped against it.
            int maxX = 0;
            //列のループ
            for (int ColLoop = 0; ColLoop < Columns.Count; ColLoop++)
            {
                c = Columns[ColLoop];
                if (c.Visible)
                {
                    // calculate width
                    width = (c.ScaleStyle == EnumColumnScaleStyle.Spring) ? SpringWidth : c.Width;
                    // The resize handle is the 8-pixel strip at the right end of the column, e.g.
                    // a column at 100 with width 80 has its handle at 172.
                    handleX = left + width - 8;
                    handleWidth = 8;

                    // The test uses the index in Columns, hidden columns included; columns after
                    // fixEvenAppointedColumnIndex scroll, the rest stay fixed.
                    if (ColLoop > fixEvenAppointedColumnIndex)
                    {
                        // A scrolling column first gets its full rectangle at the scrolled
                        // position.
                        columnRects[currentFixIndex] = new Rectangle(left, borderWidth, width, headerBuffer);

                        // A scrolling column that starts left of maxX is clipped; e.g. maxX 100,
                        // left 60, width 80 give X 100 and width 40, while left 60 and width 30
                        // give width 0.
                        if (left < maxX)
                        {
                            if (left + width >= maxX)
                            {
                                columnRects[currentFixIndex].X = maxX;
                                columnRects[currentFixIndex].Width = left + width - maxX;
                            }
                            else
                            {
                                columnRects[currentFixIndex].Width = 0;
                            }
                        }

                        // A handle whose X lies left of maxX is given width 0, so it cannot be
                        // grabbed under the fixed area.
                        if (handleX < maxX)
                        {
                            handleWidth = 0;
                        }

                        // In HeaderClient mode the handle covers only the header height; otherwise
                        // it runs the full client height inside the borders.
                        columnSizeRects[currentFixIndex] = (ColumnWidthEditMode == ColumnWidthEditMode.HeaderClient)
                                                            ?
                                                            new Rectangle(handleX, top + borderWidth, handleWidth, headerBuffer)
                                                            :
                                                            new Rectangle(handleX, top + borderWidth, handleWidth, height - (borderWidth * 2));
                    }
                    else
                    {
                        // Adding hscroll back cancels the scroll offset, so fixed columns keep
                        // their place while the rest move.
                        columnRects[currentFixIndex] = new Rectangle(left + hscroll, borderWidth, width, headerBuffer);
                        columnSizeRects[currentFixIndex] = (ColumnWidthEditMode == ColumnWidthEditMode.HeaderClient)
                                                            ?
                                                            new Rectangle(handleX + hscroll, top + borderWidth, handleWidth, headerBuffer)
                                                            :
                                                            new Rectangle(handleX + hscroll, top + borderWidth, handleWidth, height - (borderWidth * 2));

                        // The next scrolling columns are clipped against this fixed column's left
                        // edge.
                        maxX = left + hscroll;
                    }

                    // A column of width 1 or less has its handle moved 1 pixel right; this tests
                    // c.Width, not the spring width.
                    if (c.Width <= 1)
                    {
                        columnSizeRects[currentFixIndex].X += 1;
                    }

                    // Spring columns advance by SpringWidth, others by their Width, and
                    // allColsWidth grows by the same amount.
                    left += width;
                    allColsWidth += width;
                    // currentFixIndex rises only for visible columns, so it stays within the array
                    // size.
                    currentFixIndex++;
                }
            }
        }
        #endregion

        #region GenerateRowsRect
        /// <summary>
        /// 内容矩形生成
        /// </summary>
        protected virtual void GenerateRowsRect()
        {
            Rectangle r = ClientRectangle;
            // The row area starts below the header unless the header style is None.
            rowsRect = new Rectangle(
                r.Left,
                r.Top + ((this.headerStyle == ColumnHeaderStyle.None) ? 0 : headerBuffer),
                r.Width,
                r.Height - ((this.headerStyle == ColumnHeaderStyle.None) ? 0 : headerBuffer)
                );
            // Shrinking by borderWidth on all sides keeps rows inside the border; e.g. a 200x150
            // client, header 20 and border 2 give (0,20,200,130) and then (2,22,196,126).
            rowsRect.Inflate(-borderWidth, -borderWidth);
        }
        #endregion

        #region GenerateRowRects
        /// <summary>
        /// 行矩形生成
        /// </summary>
        protected virtual void GenerateRowRects()
        {
            // One rectangle is made for every row, including rows scrolled out of view.
            rowRects = new Rectangle[rows.Count];
            int vscroll = this.vscrollBar.Value;
            // The first row's top moves up by vscroll whole rows; e.g. border 2, header 20,
            // rowHeight 18 and vscroll 3 give 22 - 54 = -32, so row 3 starts at 22.
            int prevBottom = (this.borderWidth + this.headerBuffer) - (vscroll * this.rowHeight);
            // The total row height is row count times rowHeight, e.g. 40 rows of 18 give 720.
            this.allRowsHeight = this.rows.Count * this.rowHeight;

            int left = ClientRectangle.X + borderWidth;

            for (int rowLoop = 0; rowLoop < this.rows.Count; rowLoop++)
            {
                // Each rectangle is one pixel shorter than rowHeight, leaving a one-pixel gap
                // before the next row.
                rowRects[rowLoop] = new Rectangle(left, prevBottom, ClientRectangle.Width - 4, rowHeight - 1);

                // Tops grow by rowHeight, so row n starts at the first top plus n * rowHeight.
                prevBottom += rowHeight;
            }
        }
        #endregion

        #region GenerateDropLineBrush
        /// <summary>
        /// グラデーション指定したもしくは単色のブラシを指定する
        /// </summary>
        /// <param name="color1"></param>
        /// <param name="color2"></param>
        protected void GenerateDropLineBrush(Color color1, Color color2)
        {
            // Equal colors need no gradient; with Width 0 both gradient end points would be (0,0),
            // so a solid brush is used then too.
            if (object.Equals(color1, color2) || this.Width == 0)
            {
                this.dropLineBrush = new SolidBrush(color1);
            }
            else
            {
                // The gradient runs horizontally from the left edge to the control's current
                // width.
                this.dropLineBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new Point(0, 0), new Point(this.Width, 0), color1, color2);
            }
        }
        #endregion

        #region UnselectColumns
        /// <summary>
        /// 
        /// </summary>
        /// <param name="isUpdate"></param>
        protected virtual void UnselectColumns(bool isUpdate)
        {
            // With no selected columns nothing is changed or repainted, not even
            // focusedColumnIndex.
            if (this.selectedColumnHeaders.Count > 0)
            {
                Rectangle oldSelectedColumnRect = Rectangle.Empty;

                // updateHoldLevel stays raised while the Selected setters run and is lowered again
                // before the repaint.
                this.updateHoldLevel++;

                //CopyするとUnselectColumn内に記述されたコードが繰り返して実行されるのを回避
                TableColumnHeader[] stackSelectedColumnHeaders = this.selectedColumnHeaders.ToArray();
                // Looping over the copied array keeps the loop valid even if the setters change
                // selectedColumnHeaders.
                foreach (TableColumnHeader col in stackSelectedColumnHeaders)
                {
                    col.Selected = false;

                    if (isUpdate)
                    {
                        // The repaint area is the union of the bounds of the columns that were
                        // selected.
                        oldSelectedColumnRect = Rectangle.Union(oldSelectedColumnRect, col.Bounds);
                    }
                }

                // -1 marks that no column has focus.
                this.focusedColumnIndex = -1;

                // The list is cleared after the loop, so it is empty whatever the setters did to
                // it.
                this.selectedColumnHeaders.Clear();

                this.updateHoldLevel--;

                if (isUpdate)
                {
                    // Only the combined area of the old selection is repainted, and only when
                    // isUpdate is true.
                    this.Invalidate(oldSelectedColumnRect);
                }
            }
        }
        #endregion

        #region UnselectRows
        /// <summary>
        /// 選択解除
        /// </summary>
        protected virtual void UnselectRows()
        {
            //CopyするとUnselectColumn内に記述されたコードが繰り返して実行されるのを回避
            TableViewRow[] stackSelectedRows = this.selectedRows.ToArray();
            // Rows are deselected from a copy; unlike UnselectColumns, no updateHoldLevel change
            // and no repaint happen here.
            foreach (TableViewRow row in stackSelectedRows)
            {
                row.Selected = false;
            }
            // The list is cleared after the Selected flags are reset.
            this.selectedRows.Clear();
            // Clearing the selection also clears the focused row.
            this.focusedRow = null;
        }
        #endregion

        #region UnselectCells
        /// <summary>
        /// 
        /// </summary>
        protected virtual void UnselectCells()
        {
            // updateHoldLevel is held raised while each tracked cell is deselected.
            this.updateHoldLevel++;

            // Only cells listed in selectedCells are reset; ForcedUnselectCells covers cells whose
            // flag was set without being listed.
            for (int CellLoop = 0; CellLoop < this.selectedCells.Count; CellLoop++)
            {
                this.selectedCells[CellLoop].Selected = false;
            }

            // The list is emptied after every listed cell has been reset.
            this.selectedCells.Clear();

            this.updateHoldLevel--;
        }
        #endregion

        #region ForcedUnselectCells

        /// <summary>
        /// Every cell of every row is reset, so the cost grows with rows times cells.
        /// </summary>
        protected virtual void ForcedUnselectCells()
        {
            // Like UnselectCells, the loop runs with updateHoldLevel raised by one.
            this.updateHoldLevel++;
            for (int RowLoop = 0; RowLoop < Rows.Count; RowLoop++)
            {
                TableViewRow row = Rows[RowLoop];
                for (int CellLoop = 0; CellLoop < row.Cells.Count; CellLoop++)
                {
                    row.Cells[CellLoop].Selected = false;
                }
            }
            // selectedCells is cleared even if it did not match the flags.
            this.selectedCells.Clear();

            this.updateHoldLevel--;
        }

        #endregion

        #region EnsureVisible
        /// <summary>
        /// 行が表示領域にあるかどうか
        /// </summary>
        /// <param name="row"></param>
        /// <remarks>
        /// 渡された行に合わせるするように動作する
        /// </remarks>
        public void EnsureVisible(TableViewRow row)
        {
            // The bool returned by MakeRowVisible is not used.
            MakeRowVisible(row);
        }

        /// <summary>
        /// 行が表示領域にあるかどうか
        /// </summary>
        /// <param name="row"></param>
        /// <remarks>
        /// 渡された行に合わせるするように動作する
        /// </remarks>
        protected virtual bool MakeRowVisible(TableViewRow row)
        {
            if (row != null)
            {
                // CanDrawRowCount is the number of whole rows that fit, as set by
                // CalcCanDrawRowCount.
                int iCurCanDrawRowCount = this.CanDrawRowCount;
                // iLoop is the row's position relative to the top visible row, e.g. row 7 with
                // Value 10 gives -3.
                int iLoop = row.Index - this.vscrollBar.Value;

                try
                {
                    //Indexの存在するところまでスクロール値を合わせる
                    if (iLoop < 0)
                    {
                        //補正処理
                        int move = Math.Abs(iLoop);
                        // If the move would go below 0, it is dropped entirely rather than
                        // reduced.
                        if (this.vscrollBar.Value - move < 0)
                        {
                            move = 0;
                        }
                        // With row 7 and Value 10 the bar goes to 7, putting the row at the top.
                        this.vscrollBar.Value -= move;
                    }
                    else if (iLoop + 1 > iCurCanDrawRowCount)
                    {
                        // A row below the last whole visible row moves the view just far enough to
                        // show it at the bottom; e.g. Value 10, row 30 and 15 drawable rows give
                        // iLoop 20 and move 6, so Value 16 shows rows 16 to 30.
                        int move = Math.Abs((iLoop + 1) - iCurCanDrawRowCount);

                        // If the move would pass Maximum, no scroll is done.
                        if (this.vscrollBar.Value + move > this.vscrollBar.Maximum)
                        {
                            move = 0;
                        }

                        this.vscrollBar.Value += move;
                    }
                }
                catch (ArgumentException)
                {
                    // ScrollBar.Value throws ArgumentOutOfRangeException, a kind of
                    // ArgumentException, for values outside Minimum..Maximum; the handler puts the
                    // value back into that range.
                    if (this.vscrollBar.Value > this.vscrollBar.Maximum)
                    {
                        this.vscrollBar.Value = this.vscrollBar.Maximum;
                    }
                    else if (this.vscrollBar.Value < this.vscrollBar.Minimum)
                    {
                        this.vscrollBar.Value = this.vscrollBar.Minimum;
                    }
                }
            }
            // The method returns false whether or not it scrolled.
            return false;
        }
        #endregion

        #region MakeSelectedVisible

        protected virtual bool MakeSelectedVisible()
        {
            // Scrolling happens only when the focused row is also selected; otherwise false is
            // returned.
            if (rows != null)
            {
                TableViewRow row = this.FocusedRow;

                if (row != null && row.Selected)
                {
                    // The result is MakeRowVisible's return value.
                    return MakeRowVisible(row);
                }
            }

            return false;
        }
        #endregion
        #region MakeRowVisibleInternal
        /// <summary>
        /// 
        /// </summary>
        /// <param name="row"></param>
        internal void MakeSelectedVisibleInternal(TableViewRow row)
        {
            // The result of MakeRowVisible is not used.
            MakeRowVisible(row);
        }
        #endregion

        #region MakeCellVisible
        /// <summary>
        /// TableViewCellを指定して，表示範囲内にあるか否かをチェック
        /// </summary>
        /// <param name="cell"></param>
        /// <returns></returns>
        /// <remarks>
        /// 表示範囲外ならスクロールして調整。
        /// </remarks>
        protected virtual bool MakeCellVisible(TableViewRow.TableViewCell cell)
        {
            bool performedScroll = false;

            if (cell != null)
            {
                // The cell's Index selects the column, and only horizontal scrolling is done; the
                // row is not scrolled into view.
                TableColumnHeader c = Columns[cell.Index];
                // The result tells whether HScrollValue was changed.
                performedScroll = MakeColumnVisible(c);
            }

            return performedScroll;
        }
        #endregion

        #region MakeColumnVisible
        /// <summary>
        /// TableColumnHeaderを指定して，表示範囲内にあるか否かをチェック
        /// </summary>
        /// <param name="column"></param>
        /// <returns></returns>
        /// <remarks>
        /// 表示範囲外ならスクロールして調整
        /// </remarks>
        protected virtual bool MakeColumnVisible(TableColumnHeader column)
        {
            bool performedScroll = false;

            if (column != null)
            {
                int colindex = column.Index;
                // find column's left edge
                int left = 0;

                int hscroll = HScrollValue;
                TableColumnHeader lastVisibleCol = null;

                // Fixed columns do not scroll, so asking for one returns false at once.
                if (colindex <= FixEvenAppointedColumnIndex)
                {
                    return false;
                }

                // left adds the widths of visible columns up to and including the target, so it
                // ends as the target's right edge, e.g. widths 50, 80 and 60 and target 2 give
                // 190.
                for (int i = 0; i < Columns.Count; i++)
                {
                    lastVisibleCol = Columns[i];

                    if (lastVisibleCol.Visible)
                    {
                        left += lastVisibleCol.Width;
                    }

                    if (i == colindex)
                    {
                        break;
                    }
                }

                // adjust hscroll to make column visible
                if (lastVisibleCol != null)
                {
                    try
                    {
                        // When the right edge is past FixedColumnWidth, that width is counted so
                        // the column is not left under the fixed columns.
                        int moveFix = (colindex > FixEvenAppointedColumnIndex) && (left > FixedColumnWidth) ?
                                        FixedColumnWidth
                                        :
                                        0
                                        ;
                        int newHscroll = HScrollValue;

                        // The left edge minus the fixed width is compared with the scroll; e.g.
                        // left 190, width 60, FixedColumnWidth 50 and hscroll 150 give 80, so the
                        // scroll becomes 80.
                        if (left - (lastVisibleCol.Width + moveFix) < hscroll)
                        {
                            // The new scroll is the current one minus the gap, which equals the
                            // column's left edge minus the fixed width.
                            newHscroll -= hscroll - (left - (lastVisibleCol.Width + moveFix));
                        }
                        else if (left > rowsRect.Width + hscroll)
                        {
                            // The rightward move is done only for ScrollBars settings that include
                            // a horizontal bar.
                            switch (ScrollBars)
                            {
                                case OutlineViewScrollBars.Horizontal:
                                case OutlineViewScrollBars.Both:
                                case OutlineViewScrollBars.ForcedHorizontal:
                                case OutlineViewScrollBars.ForcedBoth:
                                    newHscroll += left - (rowsRect.Width + hscroll);
                                    break;
                            }
                        }

                        // HScrollValue is assigned only when it changes, and only then is
                        // performedScroll true.
                        if (newHscroll != HScrollValue)
                        {
                            HScrollValue = newHscroll;
                            performedScroll = true;
                        }
                    }
                    catch (ArgumentException)
                    {
                        // hscroll now past end of scrollBar     
                        if (HScrollValue > hscrollBar.Maximum)
                        {
                            HScrollValue = hscrollBar.Maximum;
                        }
                        else if (this.vscrollBar.Value < this.hscrollBar.Minimum)
                        {
                            HScrollValue = hscrollBar.Minimum;
                        }
                    }
                }
            }
            return performedScroll;
        }
        #endregion

        #region AdjustScrollbars
        /// <summary>
        /// 
        /// </summary>
        /// <remarks>
        /// 各描画可能領域に沿って，スクロールバー表示・非表示する
        /// </remarks>
        public virtual void AdjustScrollbars()
        {
            // When not scrollable, both bars are hidden, and the drawable row count is still
            // recalculated at the end.
            if (this.scrollable)
            {
                // Bars are recalculated when rows exist, or when visible columns exist and the
                // user mode lacks the ColumnScale bit.
                if (this.rows.Count > 0 || ((this.columns.VisibleCount > 0) && ((this.userMode & VellaNia.BrireRen.Controls.OutlineViewInternal.EnumTableViewUserMode.ColumnScale) != VellaNia.BrireRen.Controls.OutlineViewInternal.EnumTableViewUserMode.ColumnScale)))
                {
                    // Hidden columns are left out; the row header width is added when shown.
                    allColsWidth = GetAllColumnWidth();
                    if (RowHeaderStyle != ColumnHeaderStyle.None)
                    {
                        allColsWidth += RowHeaderWidth;
                    }

                    // Total row height, e.g. 40 rows of 18 pixels give 720.
                    this.allRowsHeight = this.rows.Count * this.rowHeight;

                    // vsize and hsize start as the full bar sizes and drop to 0 when a bar is
                    // hidden, freeing that space for the other direction.
                    this.vsize = this.vscrollBar.Width;
                    this.hsize = this.hscrollBar.Height;

                    #region 垂直スクロールバーの表示調整

                    //水平スクロールバーの情報更新
                    this.hscrollBar.Maximum = allColsWidth;
                    // LargeChange is the visible content width, the client width less the vertical
                    // bar and both borders, clamped at 0.
                    hscrollBar.LargeChange = (ClientRectangle.Width - vsize - (borderWidth << 1)) > 0 ? ClientRectangle.Width - vsize - (borderWidth << 1) : 0;
                    this.hscrollBar.Left = ClientRectangle.Left + borderWidth;
                    this.hscrollBar.Width = ClientRectangle.Width - vsize - (borderWidth << 1);
                    // The horizontal bar sits along the bottom edge inside the border.
                    this.hscrollBar.Top = ClientRectangle.Top + ClientRectangle.Height - hscrollBar.Height - borderWidth;

                    // The horizontal bar is shown when the columns are wider than the client less
                    // borders and the vertical bar.
                    if (this.allColsWidth > ClientRectangle.Width - (borderWidth << 1) - vsize)
                    {
                        this.hscrollBar.Show();
                    }
                    else
                    {
                        // Hiding the bar also resets the horizontal scroll, so no hidden offset is
                        // left.
                        this.hscrollBar.Hide();
                        this.hsize = 0;
                        this.HScrollValue = 0;

                    }

                    //オーナードロー時でも対応するように
                    this.vscrollBar.Maximum = rows.Count - 1 > 0 ? rows.Count - 1 : 0;

                    // SmallChange is 1 when rows remain after subtracting the rows the header,
                    // horizontal bar and borders could hold, otherwise 0.
                    vscrollBar.SmallChange = rows.Count - ((hsize + headerBuffer + (borderWidth << 1)) / rowHeight) > 0 ? 1 : 0;

                    //縦方向のページめくり
                    vscrollBar.LargeChange = (rowsRect.Height - hsize) / rowHeight > 0 ? (rowsRect.Height - hsize) / rowHeight : 0;
                    // The vertical bar sits along the right edge inside the border and below the
                    // top border.
                    vscrollBar.Left = ClientRectangle.Left + ClientRectangle.Width - vscrollBar.Width - borderWidth;
                    this.vscrollBar.Top = ClientRectangle.Top + borderWidth;
                    // Its height leaves room for the horizontal bar when that is shown.
                    this.vscrollBar.Height = ClientRectangle.Height - hsize - (borderWidth << 1);

                    // The vertical test uses hsize from the first horizontal pass, e.g. 720 pixels
                    // of rows against 150 - 20 - 4 - 17 = 109 shows the bar.
                    if (allRowsHeight > ClientRectangle.Height - headerBuffer - (borderWidth << 1) - hsize)
                    {
                        this.vscrollBar.Show();
                    }
                    else
                    {
                        vscrollBar.Hide();
                        vsize = 0;
                        // Hiding the vertical bar resets it to the first row.
                        vscrollBar.Value = 0;
                    }
                    #endregion

                    // The horizontal bar is worked out again because vsize may have just become 0;
                    // e.g. client 300, border 2, bar 17 and columns 290 first compare with 279 and
                    // show the bar, then with 296 and hide it.
                    this.hscrollBar.LargeChange = ClientRectangle.Width - vsize - (borderWidth << 1) > 0 ? ClientRectangle.Width - vsize - (borderWidth << 1) : 0;
                    // Without a vertical bar the horizontal bar widens to the full inner width.
                    this.hscrollBar.Width = ClientRectangle.Width - vsize - (borderWidth << 1);//vscrollBarがない場合は，幅は拡張
                    this.hscrollBar.Top = ClientRectangle.Top + ClientRectangle.Height - hscrollBar.Height - borderWidth;
                    if (this.allColsWidth > ClientRectangle.Width - (borderWidth << 1) - vsize)
                    {
                        this.hscrollBar.Show();
                    }
                    else
                    {
                        this.hscrollBar.Hide();
                        this.hsize = 0;
                        this.HScrollValue = 0;
                    }

                    // Both bars are invalidated so their new ranges and sizes are drawn.
                    this.hscrollBar.Invalidate();
                    this.vscrollBar.Invalidate();

                }
            }
            else
            {
                this.hscrollBar.Visible = false;
                this.vscrollBar.Visible = false;
            }

            // The drawable row count is refreshed after the bar sizes have settled.
            CalcCanDrawRowCount(this.rows != null ? this.rows.Count : 0);
        }
        #endregion

        #region CalcCanDrawRowCount
        /// <summary>
        /// 
        /// </summary>
        /// <param name="visibleRowCount"></param>
        /// <remarks>
        /// 各Row分の描画可能領域に、正確に描画可能か否かを調べる↓
        /// </remarks>
        protected void CalcCanDrawRowCount(int visibleRowCount)
        {
            // The usable height is the row area less the horizontal bar height.
            int iAssist = this.rowsRect.Height - this.hsize;

            // Only whole rows count; e.g. 126 - 17 = 109 with rowHeight 18 gives 6, and a height
            // of 0 or less gives 0.
            this.canDrawRowCount = iAssist > 0 ? (int)Math.Floor((double)iAssist / (double)this.rowHeight) : 0;
        }
        #endregion

        #region (関数)[Private] GetStringWidth　文字列の幅を取得
        /// <summary>
        /// 文字列の幅をゲットする。
        /// </summary>
        /// <param name="s">ゲットしたい文字列</param>
        /// <returns>文字列サイズ</returns>
        protected int GetStringWidth(string s)
        {
            // Null or empty text returns 0 without measuring.
            if (!string.IsNullOrEmpty(s))
            {
                // The text is measured in the control's Font, not a row's font.
                return GetTextSize(s, this.Font).Width;
            }
            return 0;
        }
        #endregion

        #region プロパティ

        #region SpringWidth
        /// <summary>
        /// 
        /// </summary>
        /// <remarks>
        /// フォームのクライアント領域と各カラム幅を引いた長さ÷スプリング値カラム数
        /// </remarks>
        [Browsable(false)]
        private int SpringWidth
        {
            get
            {
                return springWidth;
            }
        }

        /// <summary>
        /// Visible Grad columns keep their Width and are subtracted; every other visible column
        /// shares what is left.
        /// </summary>
        private void CalcSpringWidths(Rectangle r)
        {
            springCount = 0;
            // The start value is the full width of the rectangle passed in.
            springWidth = r.Width;

            foreach (TableColumnHeader col in Columns)
            {
                if (col.Visible && (col.ScaleStyle == EnumColumnScaleStyle.Grad))
                {
                    springWidth -= col.Width;

                }
                else if (col.Visible)
                {
                    //SpringWidth領域のカウント
                    springCount++;
                }
            }

            // e.g. width 400, Grad columns of 100 and 80 and two others give 220 / 2 = 110. With
            // no spring columns, or nothing left, springWidth keeps the undivided remainder.
            if (springCount > 0 && springWidth > 0)
            {
                springWidth /= springCount;
            }
        }
        #endregion

        #endregion

        #region フォーカス設定
        /// <summary>
        /// フォーカス設定
        /// </summary>
        /// <param name="row"></param>
        internal void SetFocusedRowInternal(TableViewRow row)
        {
            // Only the field is set; no repaint or event comes from here.
            this.focusedRow = row;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="index"></param>
        /// <param name="cell"></param>
        public void SetFocusedCell(int index, TableViewRow.TableViewCell cell)
        {
            // The public form also records the column index as lastFocusedColumnIndex.
            SetFocusedCellInternal(index, cell);
        }
        #endregion
        #region フォーカス設定
        /// <summary>
        /// フォーカス設定
        /// </summary>
        /// <param name="cell"></param>
        internal void SetFocusedCellInternal(TableViewRow.TableViewCell cell)
        {
            // This overload sets the cell only and leaves lastFocusedColumnIndex as it was.
            this.focusedCell = cell;
        }
        #endregion
        #region フォーカス設定
        /// <summary>
        /// フォーカス設定
        /// </summary>
        /// <param name="row"></param>
        /// <param name="columnIndex"></param>
        internal void SetFocusedCellInternal(TableViewRow row, int columnIndex)
        {
            // A null row or a column index outside the row's cells gives a null focused cell.
            this.focusedCell = ((row != null) && (columnIndex >= 0) && (columnIndex < row.Cells.Count)) ? row.Cells[columnIndex] : null;
        }
        #endregion

        #region フォーカス設定
        /// <summary>
        /// フォーカス設定
        /// </summary>
        /// <param name="index"></param>
        /// <param name="cell"></param>
        protected void SetFocusedCellInternal(int index, TableViewRow.TableViewCell cell)
        {
            // The column index is kept in lastFocusedColumnIndex alongside the focused cell.
            this.lastFocusedColumnIndex = index;
            this.focusedCell = cell;
        }
        #endregion
        #region マウスホバー処理
        /// <summary>
        /// マウスホバー処理
        /// </summary>
        /// <param name="row"></param>
        internal void SetHoveredRowInternal(TableViewRow row)
        {
            // This goes through the HoveredRow property rather than the field.
            this.HoveredRow = row;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="column"></param>
        internal void SetHoveredColumnInternal(TableColumnHeader column)
        {
            // The field is assigned only when the column differs from the current one.
            if (!object.Equals(column, hoveredColumn))
            {
                hoveredColumn = column;
            }
        }
        #endregion
        #region GetAllColumnWidth(){
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        internal int GetAllColumnWidth()
        {
            // Only visible columns add their Width; spring widths used by GenerateColumnRects are
            // not applied here.
            int columnWidth = 0;

            foreach (TableColumnHeader column in this.columns)
            {
                if (column.Visible)
                {
                    columnWidth += column.Width;
                }
            }

            return columnWidth;
        }
        #endregion

        #region (関数)[Protected] GetStateImageOffset 列順序に相応する指定行のステートの座標を取得するっぽい
        /// <summary>
        /// 
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        protected int GetStateImageOffset(TableViewRow row)
        {
            // Without a StateImageList the offset is 0; otherwise it is CheckBoxesIconWidth.
            if (StateImageList == null)
            {
                return 0;
            }

            return CheckBoxesIconWidth + 0;
        }
        #endregion

        #region (関数)[Protected] GetSmallImageOffset 指定行のImageの座標を取得するっぽい
        /// <summary>
        /// 
        /// </summary>
        /// <param name="row"></param>
        /// <param name="columnIndex"></param>
        /// <returns></returns>
        protected int GetSmallImageOffset(TableViewRow row, int columnIndex)
        {
            // Checks run left to right, so the cell is read only when the list exists and the
            // column is within the row's cells; any failed check gives 0.
            if ((smallImageList == null) || (columnIndex >= row.Cells.Count) || ((row.Cells[columnIndex].ImageIndex) < 0) || ((row.Cells[columnIndex].ImageIndex) >= smallImageList.Images.Count))
            {
                return 0;
            }

            // A valid image index gives an offset of CheckBoxesIconWidth.
            return CheckBoxesIconWidth + 0;
        }
        #endregion
        #region (関数)[Interanl] ImageListの情報を伝える
        internal int GetSmallImageOffset(TableViewRow.TableViewCell cell)
        {
            // The cell form makes the same image checks without a column bound.
            if ((smallImageList == null) || ((cell.ImageIndex) < 0) || ((cell.ImageIndex) >= smallImageList.Images.Count))
            {
                return 0;
            }

            return CheckBoxesIconWidth + 0;
        }
        #endregion

        #region (関数)[Protected] SetScrollBarValue スクロールバーの数値を調整するっぽい
        /// <summary>
        /// スクロールバーの値が違ってたら調整する
        /// </summary>
        /// <param name="scrollbar"></param>
        /// <param name="value"></param>
        protected void SetScrollBarValue(ScrollBar scrollbar, int value)
        {
            if (scrollbar != null)
            {
                // The largest value at which a full page still shows is Maximum - LargeChange + 1,
                // e.g. 99 - 20 + 1 = 80.
                int largestPossibleValue = scrollbar.Maximum - scrollbar.LargeChange + 1;

                // The value is capped at that largest value, then kept within Minimum and Maximum.
                value = (value >= largestPossibleValue) ? largestPossibleValue : value;
                value = Math.Max(value, scrollbar.Minimum);
                value = Math.Min(value, scrollbar.Maximum);

                // Value is set only when it differs from the current one.
                if (value != scrollbar.Value)
                {
                    scrollbar.Value = value;
                }
            }
        }
        #endregion

        #region (関数)[Protected] RefreshSelectedColumns 選択／非選択処理
        /// <summary>
        /// 選択／非選択処理
        /// </summary>
        protected virtual void RefreshSelectedColumns()
        {
            // The list is rebuilt in column order from each column's Selected flag.
            this.selectedColumnHeaders.Clear();

            for (int i = 0; i < Columns.Count; i++)
            {
                TableColumnHeader col = (TableColumnHeader)Columns[i];

                if (col.Selected)
                {
                    this.selectedColumnHeaders.Add(col);
                }
            }

            // The pending-refresh flag is cleared once the list matches the flags.
            this.needRefreshSelectedColumnHeaders = false;
        }
        #endregion
        #region (関数)[Protected] RefreshSelectedRows
        /// <summary>
        /// 
        /// </summary>
        protected virtual void RefreshSelectedRows()
        {
            // The list is rebuilt in row order from each row's Selected flag.
            this.selectedRows.Clear();

            foreach (TableViewRow row in this.Rows)
            {
                if (row.Selected)
                {
                    this.selectedRows.Add(row);
                }
            }
        }
        #endregion

        #region (関数)[Protected] RefreshSelectedCells
        /// <summary>
        /// 
        /// </summary>
        protected virtual void RefreshSelectedCells()
        {
            // Cells are collected row by row, and within a row in cell order.
            this.selectedCells.Clear();

            for (int i = 0; i < this.Rows.Count; i++)
            {
                TableViewRow row = this.Rows[i];
                for (int j = 0; j < row.Cells.Count; j++)
                {
                    TableViewRow.TableViewCell cell = row.Cells[j];

                    if (cell.Selected)
                    {
                        this.selectedCells.Add(cell);
                    }
                }
            }
        }
        #endregion

        #region (関数)[Protected] SetUpdateStandbySelectedRows
        /// <summary>
        /// 
        /// </summary>
        protected void SetUpdateStandbySelectedRows()
        {
            // Only the pending flag is set; the list itself is not rebuilt here.
            this.needRefreshSelectedRows = true;
        }
        #endregion

        #region (関数)[Public] GetRowBounds
        /// <summary>
        /// 
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public virtual Rectangle GetRowBounds(TableViewRow row)
        {
            // A null row, or a row whose Index is -1, has no bounds and gives Rectangle.Empty.
            if (row == null || row.Index == -1)
            {
                return Rectangle.Empty;
            }

            Rectangle r = ClientRectangle;

            int left = r.Left + borderWidth;
            // top is where row 0 would start after vertical scroll, e.g. rowsRect.Top 22, Value 3
            // and RowHeight 18 give -32, so row 5 starts at 58.
            int top = this.rowsRect.Top - (this.vscrollBar.Value * this.RowHeight);
            // The width is allColsWidth when the columns are narrower than the client less 5 or
            // the horizontal bar shows; otherwise the client width less the vertical bar and 5.
            int width = (allColsWidth < r.Width - 5) || hscrollBar.Visible ? allColsWidth : r.Width - vsize - 5;
            return new Rectangle(left, top + (row.Index * RowHeight), width, RowHeight);
        }
        #endregion

        #region (関数)[Public] GetVisibleRowBounds
        /// <summary>
        /// 
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public virtual Rectangle GetVisibleRowBounds(TableViewRow row)
        {
            // Visible bounds are the same rectangle as GetRowBounds and may lie outside the client
            // area.
            return GetRowBounds(row);
        }
        #endregion

        #region (関数)[Public] GetCellBounds　指定した行と列のCell内部座標を取得 (LISTVIEW互換するなら，Indexは列順序つもり)
        /// <summary>
        /// GetCellBounds a指定した行と列のCell内部座標を取得 (LISTVIEW互換するなら，Indexは列順序つもり)
        /// </summary>
        /// <param name="row"></param>
        /// <param name="columnIndex"></param>
        /// <returns></returns>
        public virtual Rectangle GetCellBounds(TableViewRow row, int columnIndex)
        {
            // A negative column index gives Rectangle.Empty before the row is looked at.
            if (columnIndex < 0)
            {
                return Rectangle.Empty;
            }
            Rectangle cellBounds = this.GetRowBounds(row);
            // object.Equals compares the boxed rectangles by value, so an empty row rectangle
            // skips the cell arithmetic.
            if (!object.Equals(cellBounds, Rectangle.Empty))
            {
                if (RowHeaderStyle != ColumnHeaderStyle.None)
                {
                    // The row header width is skipped first when the row header is shown.
                    cellBounds.X += RowHeaderWidth;
                }

                // The horizontal scroll is subtracted once for the cell, whatever its column.
                cellBounds.X -= HScrollValue;

                // sum column widths until we get to index
                for (int i = 0; i < columnIndex; i++)
                {
                    // Only visible columns before the target add their width, e.g. widths 50
                    // (hidden) and 80 before index 2 add 80.
                    TableColumnHeader col = columns[i];

                    if (col.Visible)
                    {
                        cellBounds.X += col.Width;
                    }
                }

                int imageMargin = 0;
                //Cellの始点座標
                if (columnIndex < row.Cells.Count && row.Cells[columnIndex].ImageIndex != -1)
                {
                    // A cell with an image index other than -1 reserves CheckBoxesIconWidth.
                    imageMargin += CheckBoxesIconWidth + 0;
                }

                // The first column also reserves the state image offset and, with check boxes,
                // another icon width.
                if (columnIndex == 0)
                {
                    imageMargin += GetStateImageOffset(row);

                    if (checkBoxes)
                    {
                        imageMargin += CheckBoxesIconWidth + 0;
                    }
                }
                cellBounds.X += imageMargin;
                // The margin moves the start right and narrows the cell by the same amount, e.g.
                // width 100 and margin 16 give 84.
                cellBounds.Width = columns[columnIndex].Width - imageMargin;
            }

            return cellBounds;
        }

        internal virtual Rectangle GetLabelCellBounds(TableViewRow row, int columnIndex)
        {
            // Label bounds are the same as the cell bounds.
            return GetCellBounds(row, columnIndex);
        }

        #endregion

        #region (関数)[Protected] GetRubberBandRectangle
        /// <summary>
        /// 
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        protected Rectangle GetRubberBandRectangle(Point start, Point end)
        {
            int offset = borderWidth;
            // The local ClientRectangle is the inner area without borders or scroll bars and hides
            // the property of the same name.
            Rectangle ClientRectangle = new Rectangle(offset, offset, RowsRect.Width - vsize, Height - (offset * 2 + hsize));

            // Only the end point is clamped to the inner area; the start point is used as given.
            end.X = Math.Max(end.X, ClientRectangle.Left);
            end.X = Math.Min(end.X, ClientRectangle.Right);
            end.Y = Math.Max(end.Y, ClientRectangle.Top);
            end.Y = Math.Min(end.Y, ClientRectangle.Bottom);

            // Both corners are turned into screen coordinates, so the result is in screen space.
            Point locationStart = PointToScreen(start);
            Point locationEnd = PointToScreen(end);

            // Using Min and Abs makes the rectangle valid in any drag direction, e.g. start
            // (50,40) and end (20,90) give left 20, top 40, width 30, height 50 before the screen
            // offset.
            int left = Math.Min(locationStart.X, locationEnd.X);
            int top = Math.Min(locationStart.Y, locationEnd.Y);
            int width = Math.Abs(locationStart.X - locationEnd.X);
            int height = Math.Abs(locationStart.Y - locationEnd.Y);

            return new Rectangle(left, top, width, height);
        }
        #endregion
        #region (関数)[Protected] AutoSetColWidth
        /// <summary>
        /// 
        /// </summary>
        /// <param name="rowList"></param>
        /// <param name="mwid"></param>
        /// <param name="twid"></param>
        /// <param name="columnIndex"></param>
        protected virtual void AutoSetColWidth(TableViewRowCollection rowList, ref int mwid, ref int twid, int columnIndex)
        {
            string s = string.Empty;//現在の列の文字列を保管
            int PreWidth = 0;//調節幅を保管
            float PreMeasureCharWidth = 0;//現在の文字列の幅を技数秒格納するように
            SizeF s1 = SizeF.Empty;


            // The Graphics made for measuring is disposed when the loop ends.
            using (Graphics g = CreateGraphics())
            {
                //格納した行数分回してそのなかで一番長い文字列を検索する（初行を一番長い文字列に設定しておく）
                foreach (TableViewRow row in rows)
                {
                    string tmpStr;

                    //Image関係の座標情報用
                    int imgOuterWidth = 0;

                    #region 最大値を取得して薬白分足して設定
                    //「列全体」の場合は行情報全てを回ってチェック
                    if (columnIndex > 0 && columnIndex < row.Cells.Count)
                    {
                        // row中のテキスト比較
                        tmpStr = row.Cells[columnIndex].Text;
                        // Columns after the first measure the cell text and add one image width
                        // when the cell has an image.
                        imgOuterWidth = row.Cells[columnIndex].ImageIndex >= 0 ? this.DefaultImageSize.Width + this.DefaultDrawImageOffset : 0;
                    }
                    else
                    {
                        //「行番号・行ヘッダ列」判定
                        tmpStr = row.Text;
                        // Column 0, or an index past the row's cells, measures the row text and
                        // reserves room for the row image, the state image and the check box, each
                        // when present.
                        imgOuterWidth = row.ImageIndex >= 0 ? this.DefaultImageSize.Width + this.DefaultDrawImageOffset : 0;

                        imgOuterWidth += row.StateImageIndex >= 0 ? this.DefaultImageSize.Width + this.DefaultDrawImageOffset : 0;
                        imgOuterWidth += CheckBoxes ? this.DefaultImageSize.Width + this.DefaultDrawImageOffset : 0;
                    }
                    // Widths are measured with each row's own font.
                    s1 = g.MeasureString(tmpStr, row.Font);

                    // Only a strictly wider total replaces the stored one, so on a tie the earlier
                    // row is kept.
                    if ((s1.Width + imgOuterWidth) > PreMeasureCharWidth)
                    {
                        s = tmpStr;
                        PreMeasureCharWidth = s1.Width + imgOuterWidth;
                        PreWidth = imgOuterWidth;
                    }
                    #endregion
                }
            }

            // The chosen text is measured again with the control's Font, then the image width of
            // the same row and 5 pixels are added, e.g. 120 + 20 + 5 = 145.
            twid = GetStringWidth(s);//見た目の文字列幅を通常の文字列に合わせる
            twid = twid + PreWidth;//格納した文字列にlistImageList分の幅を足す

            twid = twid + 5;


            //比較用変数
            if (twid > mwid)
            {
                // mwid keeps the larger of its current value and this column's width.
                mwid = twid;
            }
        }
        #endregion
        #region (関数)[Public] GetAdjustColumWidth
        /// <summary>
        /// 
        /// </summary>
        /// <param name="column"></param>
        /// <returns></returns>
        public virtual int GetAdjustColumWidth(TableColumnHeader column)
        {
            //最長長さ
            int maxWidth = 0;
            //最長長さの変数部分失格部分
            int twid = 0;
            //TableViewRowsCollection内すべての最長の文字列を検索
            AutoSetColWidth(this.rows, ref maxWidth, ref twid, column.Index);
            // twid is overwritten with the header text width; the cell maximum is kept in
            // maxWidth.
            twid = GetStringWidth(column.Text);//見た目の文字列幅を通常の文字列に合わせる

            if (column.ImageIndex != -1)
            {
                // A header image adds 19 + 9 = 28 pixels, e.g. header text 60 with an image gives
                // 60 + 28 + 5 = 93.
                twid += 19 + 9;//格納した文字列にlistImageList分の幅を足す
            }
            twid += 5;//文字列端を5px足す

            if (twid > maxWidth)
            {
                // The wider of the header and the widest cell wins, e.g. 93 against 145 keeps 145.
                maxWidth = twid;
            }

            if (column.TextAlign != HorizontalAlignment.Left)
            {
                // Columns not aligned left get 8 more pixels, e.g. 145 becomes 153.
                maxWidth += 8;
            }

            return maxWidth;
        }
        #endregion

        #region (関数)[Protected] FindVisibleMaximumTextWidth
        /// <summary>
        /// 
        /// </summary>
        /// <param name="columnIndex"></param>
        /// <returns></returns>
        protected virtual string FindVisibleMaximumTextWidth(int columnIndex)
        {
            // Rows are checked whatever the scroll position; rows without a cell at the index and
            // empty texts are skipped, and an empty string comes back when nothing matches.
            string s = string.Empty;
            float PreMeasureCharWidth = 0;
            SizeF s1 = SizeF.Empty;

            using (Graphics g = CreateGraphics())
            {
                foreach (TableViewRow row in this.rows)
                {
                    if ((columnIndex >= 0) && (columnIndex < row.Cells.Count))
                    {
                        string tmpStr = columnIndex >= 0 && columnIndex < row.Cells.Count ? row.Cells[columnIndex].Text : row.Text;
                        if (!string.IsNullOrEmpty(tmpStr))
                        {
                            s1 = g.MeasureString(tmpStr, row.Font);

                            // Only a strictly wider text replaces the stored one, so the first of
                            // equally wide texts is returned.
                            if (s1.Width > PreMeasureCharWidth)
                            {
                                s = tmpStr;
                                PreMeasureCharWidth = s1.Width;
                            }
                        }
                    }
                }
            }

            return s;
        }
        #endregion

        #region アクセサ
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        internal TableViewRow GetTopItemInternal()
        {
            // The vertical value counts rows, so the top item is the row at that index; no rows,
            // or a value past the last row, give null.
            if (this.rows.Count <= 0 || this.vscrollBar.Value >= this.rows.Count)
            {
                return null;
            }
            return this.rows[this.vscrollBar.Value];
        }
        #endregion

        #region 左側の列数を返す

        public int GetLeftColumnIndex()
        {
            // The leftmost column is looked up at the point just inside the left border on the top
            // edge.
            return GetColumnIndexAt(new Point(BorderSize + 1, 0));
        }

        public int GetRightColumnIndex()
        {
            // The rightmost column is looked up at the row area's right edge less BorderSize.
            return GetColumnIndexAt(new Point(rowsRect.Right - BorderSize, 0));
        }

        public int GetLeftLastColumnIndex()
        {
            // GetLastColumnIndexAt is asked about the same left-edge point used by
            // GetLeftColumnIndex.
            return GetLastColumnIndexAt(new Point(BorderSize + 1, 0));
        }

        #endregion
    }
}
