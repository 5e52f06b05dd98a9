/*
 * Declares the delegates and event-argument classes raised by the table and outline views. Most
 * arguments expose the row, column and values given to the constructor through read-only
 * properties. The settable ones (NewValue, CancelEdit, Cancel, the DrawDefault flags, the New*
 * targets, CancelChangeRowSelectState) are the handler's way to answer. Outline variants derive
 * from the table classes and narrow Row to OutlineViewRow with as, which yields null for a row of
 * another type. The drawing arguments have internal setters so the view can refill one instance
 * for each row or column instead of creating a new one.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VellaNia.BrireRen.Controls
{
    public delegate void RowsCheckedEventHandler(object sender, RowsCheckedEventArgs e);
    public delegate void TableViewMouseEventHandler(object sender, TableViewMouseEventArgs e);
    public delegate void OutlineViewMouseEventHandler(object sender, OutlineViewMouseEventArgs e);
    public delegate void TableViewImageClickEventHandler(object sender, TableViewImageClickEventArgs e);
    public delegate void OutlineViewImageClickEventHandler(object sender, OutlineViewImageClickEventArgs e);
    public delegate void TableViewEventHandler(object sender, TableViewEventArgs e);
    public delegate void OutlineViewEventHandler(object sender, OutlineViewEventArgs e);
    public delegate void TableViewCellEventHandler(object sender, TableViewCellEventArgs e);
    public delegate void DrawTableColumnHeaderEventHandler(object sender, DrawTableColumnHeaderEventArgs e);
    public delegate void DrawTableRowHeaderEventHandler(object sender, DrawTableRowHeaderEventArgs e);
    public delegate void DrawTableViewRowCheckBoxEventHandler(object sender, DrawTableViewRowCheckBoxEventArgs e);
    public delegate void DrawTableViewRowImageEventHandler(object sender, DrawTableViewRowImageEventArgs e);
    public delegate void DrawOutlineViewPlusMinusEventHandler(object sender, DrawOutlineViewPlusMinusEventArgs e);
    public delegate void TableViewRegionInRectEventHandler(object sender, TableViewRegionInRectEventArgs e);
    public delegate void TextPathEditEventHandler(object sender, TextPathEditEventArgs e);
    /// <summary>行のセルが列の情報と一致しないときに、セルを作らせます。</summary>
    public delegate void TableViewGenerateCellsCallback(object sender, TableViewRow row);
    /// <summary>セルに格納する値を決めさせます。value を置き換えると、その値が格納されます。</summary>
    public delegate void TableViewSetValueCallback(object sender, TableViewRow row, TableViewRow.TableViewCell cell, ref object value);

    /// <summary>セルのコレクションで変更された位置を表します。</summary>
    public class RowsChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The index is fixed at construction.
        /// </summary>
        public RowsChangedEventArgs(int index) { IndexChanged = index; }
        public int IndexChanged { get; private set; }
    }

    /// <summary>行のチェック状態が変わろうとしていることを表します。Cancel で変更を取り消せます。</summary>
    public class RowCheckEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Cancel starts false. Row and NewCheck are fixed, so a handler can only veto the change,
        /// not alter it.
        /// </summary>
        public RowCheckEventArgs(TableViewRow row, bool newCheck) { Row = row; NewCheck = newCheck; }
        public TableViewRow Row { get; private set; }
        public bool NewCheck { get; private set; }
    }

    /// <summary>行のチェック状態が変わったことを表します。</summary>
    public class RowCheckedEventArgs : EventArgs
    {
        public RowCheckedEventArgs(TableViewRow row) { Row = row; }
        public TableViewRow Row { get; private set; }
    }

    /// <summary>まとめてチェック状態が変わった行を表します。</summary>
    public class RowsCheckedEventArgs : EventArgs
    {
        public RowsCheckedEventArgs(TableViewRow[] rows) { Rows = rows; }
        public TableViewRow[] Rows { get; private set; }
    }

    /// <summary>セルの編集開始・値の変更前を表します。ハンドラーは NewValue を置き換えるか、CancelEdit で取り消せます。</summary>
    public class TableViewCellChangeEventArgs : EventArgs
    {
        /// <summary>
        /// The shorter constructor sets IsDragEdit to false.
        /// </summary>
        public TableViewCellChangeEventArgs(TableViewRow row, int columnIndex, object newValue) : this(row, columnIndex, newValue, false) { }
        public TableViewCellChangeEventArgs(TableViewRow row, int columnIndex, object newValue, bool isDragEdit)
        {
            Row = row; ColumnIndex = columnIndex; NewValue = newValue; IsDragEdit = isDragEdit;
        }
        public TableViewRow Row { get; private set; }
        public int ColumnIndex { get; private set; }
        public object NewValue { get; set; }
        /// <summary>
        /// Starts false; only a handler sets it.
        /// </summary>
        public bool CancelEdit { get; set; }
        /// <summary>値がドラッグ編集で変わった場合は true。</summary>
        public bool IsDragEdit { get; private set; }
    }

    /// <summary>
    /// Adds no members, so Row stays typed as TableViewRow here.
    /// </summary>
    public class OutlineViewCellChangeEventArgs : TableViewCellChangeEventArgs
    {
        public OutlineViewCellChangeEventArgs(TableViewRow row, int columnIndex, object newValue) : base(row, columnIndex, newValue) { }
        public OutlineViewCellChangeEventArgs(TableViewRow row, int columnIndex, object newValue, bool isDragEdit) : base(row, columnIndex, newValue, isDragEdit) { }
    }

    /// <summary>セルの値が変わったことを表します。</summary>
    public class TableViewCellChangedEventArgs : EventArgs
    {
        public TableViewCellChangedEventArgs(TableViewRow row, int columnIndex, object newValue) : this(row, columnIndex, newValue, false) { }
        public TableViewCellChangedEventArgs(TableViewRow row, int columnIndex, object newValue, bool isDragEdit)
        {
            Row = row; ColumnIndex = columnIndex; NewValue = newValue; IsDragEdit = isDragEdit;
        }
        public TableViewRow Row { get; private set; }
        public int ColumnIndex { get; private set; }
        /// <summary>
        /// Unlike the change-pending arguments, the value here is read-only.
        /// </summary>
        public object NewValue { get; private set; }
        public bool IsDragEdit { get; private set; }
    }

    public class OutlineViewCellChangedEventArgs : TableViewCellChangedEventArgs
    {
        public OutlineViewCellChangedEventArgs(TableViewRow row, int columnIndex, object newValue) : base(row, columnIndex, newValue) { }
        public OutlineViewCellChangedEventArgs(TableViewRow row, int columnIndex, object newValue, bool isDragEdit) : base(row, columnIndex, newValue, isDragEdit) { }
    }

    /// <summary>セルの編集が終わったことを表します。</summary>
    public class TableViewEndCellEditEventArgs : EventArgs
    {
        public TableViewEndCellEditEventArgs(TableViewRow row, int columnIndex, object value, bool canceled)
        {
            Row = row; ColumnIndex = columnIndex; Value = value; Canceled = canceled;
        }
        public TableViewRow Row { get; private set; }
        public int ColumnIndex { get; private set; }
        public object Value { get; private set; }
        public bool Canceled { get; private set; }
    }

    public class OutlineViewEndCellEditEventArgs : TableViewEndCellEditEventArgs
    {
        /// <summary>
        /// Passes every argument straight to the base.
        /// </summary>
        public OutlineViewEndCellEditEventArgs(TableViewRow row, int columnIndex, object value, bool canceled) : base(row, columnIndex, value, canceled) { }
    }

    /// <summary>編集コントロールの移動を表します。移動先は NewRow、NewColumnIndex、NewValueIndex で、初めは移動元と同じです。</summary>
    public class TableViewEditorMoveEventArgs : CancelEventArgs
    {
        /// <summary>
        /// These fields back Row and ColumnIndex, so the view can retarget the source through
        /// internal setters while the New* properties stay writable by handlers.
        /// </summary>
        private TableViewRow row;
        private int columnIndex;

        public TableViewEditorMoveEventArgs(TableViewRow row, int columnIndex, int valueIndex, EditorMoveStates state)
        {
            // Source and destination start equal, so a handler that leaves New* untouched reports
            // the same position as the source.
            this.row = NewRow = row;
            this.columnIndex = NewColumnIndex = columnIndex;
            ValueIndex = NewValueIndex = valueIndex;
            State = state;
        }
        public TableViewRow Row { get { return row; } }
        public int ColumnIndex { get { return columnIndex; } }
        public int ValueIndex { get; private set; }
        public EditorMoveStates State { get; private set; }
        public TableViewRow NewRow { get; set; }
        public int NewColumnIndex { get; set; }
        public int NewValueIndex { get; set; }
        /// <summary>
        /// Only the source is changed; NewRow and NewColumnIndex keep whatever they hold.
        /// </summary>
        internal void SetRowInternal(TableViewRow row) { this.row = row; }
        internal void SetColumnIndexInternal(int columnIndex) { this.columnIndex = columnIndex; }
    }

    public class OutlineViewEditorMoveEventArgs : TableViewEditorMoveEventArgs
    {
        public OutlineViewEditorMoveEventArgs(OutlineViewRow row, int columnIndex, int valueIndex, EditorMoveStates state) : base(row, columnIndex, valueIndex, state) { }
        /// <summary>
        /// The constructor accepts only an OutlineViewRow. The cast yields null only when the row
        /// is null or was later replaced through SetRowInternal with another type.
        /// </summary>
        public new OutlineViewRow Row { get { return base.Row as OutlineViewRow; } }
    }

    /// <summary>セルの値の検証や確定で起きた例外を表します。</summary>
    public class TableViewDataErrorEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Rows is an array, so one error can cover several rows. Cancel starts false.
        /// </summary>
        public TableViewDataErrorEventArgs(Exception exception, TableViewRow[] rows, int columnIndex, object value, int valueIndex, TableViewDataErrorContexts context)
        {
            Exception = exception; Rows = rows; ColumnIndex = columnIndex; Value = value; ValueIndex = valueIndex; Context = context;
        }
        public Exception Exception { get; private set; }
        public TableViewRow[] Rows { get; private set; }
        public int ColumnIndex { get; private set; }
        public object Value { get; private set; }
        public int ValueIndex { get; private set; }
        public TableViewDataErrorContexts Context { get; private set; }
    }

    /// <summary>行の背景の描画を表します。一つのインスタンスが行ごとに使い回されます。</summary>
    public class DrawTableViewBackgroundEventArgs : EventArgs
    {
        public DrawTableViewBackgroundEventArgs(Graphics g, TableViewRow row, Rectangle bounds, int visibleIndex)
        {
            // The four DrawDefault flags are not set by the constructor, so they start false.
            Graphics = g; Row = row; Bounds = bounds; VisibleIndex = visibleIndex;
        }
        public Graphics Graphics { get; private set; }
        public TableViewRow Row { get; private set; }
        public Rectangle Bounds { get; private set; }
        public int VisibleIndex { get; private set; }
        public bool DrawDefault { get; set; }
        public bool DrawDefaultHighlight { get; set; }
        public bool DrawDefaultFocused { get; set; }
        public bool DrawDefaultFocusedCell { get; set; }
        /// <summary>
        /// Graphics stays fixed for the instance's life; only bounds, row and index change on
        /// reuse.
        /// </summary>
        internal void SetBoundsInternal(Rectangle bounds) { Bounds = bounds; }
        internal void SetRowInternal(TableViewRow row) { Row = row; }
        internal void SetVisibleIndexInternal(int visibleIndex) { VisibleIndex = visibleIndex; }
    }

    public class DrawOutlineViewBackgroundEventArgs : DrawTableViewBackgroundEventArgs
    {
        public DrawOutlineViewBackgroundEventArgs(Graphics g, OutlineViewRow row, Rectangle bounds, int visibleIndex) : base(g, row, bounds, visibleIndex) { }
        public new OutlineViewRow Row { get { return base.Row as OutlineViewRow; } }
    }

    /// <summary>列ヘッダーの描画を表します。一つのインスタンスが列ごとに使い回されます。</summary>
    public class DrawTableColumnHeaderEventArgs : EventArgs
    {
        /// <summary>
        /// Kept so DrawDefaultText can draw through the view using the current scroll offset.
        /// </summary>
        private readonly TableView view;
        private readonly int horzPos;

        public DrawTableColumnHeaderEventArgs(Graphics g, TableColumnHeader column, Rectangle bounds, TableView view, int horzPos)
        {
            Graphics = g; Column = column; Bounds = bounds; this.view = view; this.horzPos = horzPos;
            // A null column gives index -1. SetColumnInternal does not update ColumnIndex, so the
            // two are set separately.
            ColumnIndex = column == null ? -1 : column.Index;
        }
        public Graphics Graphics { get; private set; }
        public TableColumnHeader Column { get; private set; }
        public int ColumnIndex { get; private set; }
        public Rectangle Bounds { get; private set; }
        /// <summary>
        /// Starts at the default ButtonState value until SetButtonStateInternal is called.
        /// </summary>
        public ButtonState State { get; private set; }

        /// <summary>列のテキストとイメージを既定の方法で描画します。</summary>
        public void DrawDefaultText()
        {
            // Does nothing when there is no column.
            if (Column == null) return;
            // The view subtracts the scroll again for columns that are not fixed.
            int x = Bounds.X + (Column.Index <= view.FixEvenAppointedColumnIndex ? 0 : horzPos);
            // Centred text starts at x; other alignments start 2 px right, with text 4 px below
            // the top. With Bounds.X 100, horzPos 30 and a column past the fixed index, x is 130,
            // so left-aligned text draws at 132.
            view.DrawHeaderColumnTextInternal(Graphics, Column, new Point(Column.TextAlign == HorizontalAlignment.Center ? x : x + 2, Bounds.Top + 4));
        }
        internal void SetBoundsInternal(Rectangle bounds) { Bounds = bounds; }
        internal void SetColumnInternal(TableColumnHeader column) { Column = column; }
        internal void SetColumnIndexInternal(int columnIndex) { ColumnIndex = columnIndex; }
        internal void SetButtonStateInternal(ButtonState state) { State = state; }
    }

    /// <summary>行ヘッダーの描画を表します。一つのインスタンスが行ごとに使い回されます。</summary>
    public class DrawTableRowHeaderEventArgs : EventArgs
    {
        public DrawTableRowHeaderEventArgs(Graphics g, TableViewRow row, int number, Rectangle bounds, TableView view)
        {
            // Unlike the column-header arguments, the view is exposed publicly here.
            Graphics = g; Row = row; Number = number; Bounds = bounds; View = view;
        }
        public Graphics Graphics { get; private set; }
        public TableViewRow Row { get; private set; }
        public int Number { get; private set; }
        public Rectangle Bounds { get; private set; }
        public TableView View { get; private set; }
        public ButtonState State { get; private set; }
        internal void SetBoundsInternal(Rectangle bounds) { Bounds = bounds; }
        internal void SetRowInternal(TableViewRow row) { Row = row; }
        /// <summary>
        /// Number is set separately from Row, so the view can update each one on its own.
        /// </summary>
        internal void SetNumberInternal(int number) { Number = number; }
        internal void SetButtonStateInternal(ButtonState state) { State = state; }
    }

    /// <summary>行のチェックボックスの描画を表します。</summary>
    public class DrawTableViewRowCheckBoxEventArgs : EventArgs
    {
        public DrawTableViewRowCheckBoxEventArgs(Graphics g, int x, int y, int w, int h, TableViewRow row)
        {
            // The four coordinates are combined into Bounds.
            Graphics = g; Bounds = new Rectangle(x, y, w, h); Row = row;
        }
        public Graphics Graphics { get; private set; }
        public Rectangle Bounds { get; private set; }
        public TableViewRow Row { get; private set; }
    }

    /// <summary>行のイメージの描画を表します。</summary>
    public class DrawTableViewRowImageEventArgs : EventArgs
    {
        public DrawTableViewRowImageEventArgs(Graphics g, Image image, Rectangle destRect, TableViewRow row)
        {
            // The destination rectangle is exposed as Bounds.
            Graphics = g; Image = image; Bounds = destRect; Row = row;
        }
        public Graphics Graphics { get; private set; }
        public Image Image { get; private set; }
        public Rectangle Bounds { get; private set; }
        public TableViewRow Row { get; private set; }
    }

    /// <summary>展開ボタンの描画を表します。一つのインスタンスが行ごとに使い回されます。</summary>
    public class DrawOutlineViewPlusMinusEventArgs : EventArgs
    {
        public DrawOutlineViewPlusMinusEventArgs(Graphics g, OutlineViewRow row, Rectangle bounds)
        {
            Graphics = g; Row = row; Bounds = bounds;
        }
        public Graphics Graphics { get; private set; }
        public OutlineViewRow Row { get; private set; }
        public Rectangle Bounds { get; private set; }
        /// <summary>
        /// The constructor does not take this flag, so it stays false until SetIsExpandedInternal
        /// sets it.
        /// </summary>
        public bool IsExpanded { get; private set; }
        internal void SetRowInternal(OutlineViewRow row) { Row = row; }
        internal void SetBoundsInternal(Rectangle bounds) { Bounds = bounds; }
        internal void SetIsExpandedInternal(bool isExpanded) { IsExpanded = isExpanded; }
    }

    /// <summary>行とセルの上でのマウス操作を表します。</summary>
    public class TableViewMouseEventArgs : MouseEventArgs
    {
        /// <summary>
        /// Copies button, clicks, position and wheel delta from e, so e must not be null.
        /// </summary>
        public TableViewMouseEventArgs(MouseEventArgs e, TableViewRow row, int columnIndex)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            Row = row; ColumnIndex = columnIndex;
        }
        public TableViewRow Row { get; private set; }
        public int ColumnIndex { get; private set; }
    }

    public class OutlineViewMouseEventArgs : TableViewMouseEventArgs
    {
        public OutlineViewMouseEventArgs(MouseEventArgs e, OutlineViewRow row, int columnIndex) : base(e, row, columnIndex) { }
        public new OutlineViewRow Row { get { return base.Row as OutlineViewRow; } }
    }

    /// <summary>行やセルのイメージのクリックを表します。CancelChangeRowSelectState で行の選択の変更を止められます。</summary>
    public class TableViewImageClickEventArgs : EventArgs
    {
        public TableViewImageClickEventArgs(TableViewRow row, int columnIndex) { Row = row; ColumnIndex = columnIndex; }
        public TableViewRow Row { get; private set; }
        public int ColumnIndex { get; private set; }
        /// <summary>
        /// Starts false, leaving the row selection to change as usual.
        /// </summary>
        public bool CancelChangeRowSelectState { get; set; }
    }

    public class OutlineViewImageClickEventArgs : TableViewImageClickEventArgs
    {
        public OutlineViewImageClickEventArgs(OutlineViewRow row, int columnIndex) : base(row, columnIndex) { }
        public new OutlineViewRow Row { get { return base.Row as OutlineViewRow; } }
    }

    /// <summary>行のクリックを表します。</summary>
    public class TableViewEventArgs : EventArgs
    {
        public TableViewEventArgs(TableViewRow row) { Row = row; }
        public TableViewRow Row { get; private set; }
    }

    /// <summary>セルのクリックを表します。</summary>
    public class TableViewCellEventArgs : EventArgs
    {
        public TableViewCellEventArgs(TableViewRow row, int columnIndex) { Row = row; ColumnIndex = columnIndex; }
        public TableViewRow Row { get; private set; }
        public int ColumnIndex { get; private set; }
    }

    /// <summary>マウスが留まった行を表します。</summary>
    public class TableViewRowMouseHoverEventArgs : EventArgs
    {
        public TableViewRowMouseHoverEventArgs(TableViewRow row) { Row = row; }
        public TableViewRow Row { get; private set; }
    }

    /// <summary>展開・縮小などの操作の対象となった行を表します。</summary>
    public class OutlineViewEventArgs : EventArgs
    {
        /// <summary>
        /// The shorter constructor records the action as Unknown.
        /// </summary>
        public OutlineViewEventArgs(OutlineViewRow[] rows) : this(rows, OutlineViewAction.Unknown) { }
        public OutlineViewEventArgs(OutlineViewRow[] rows, OutlineViewAction action) { Rows = rows; Action = action; }
        public OutlineViewRow[] Rows { get; private set; }
        public OutlineViewAction Action { get; private set; }
    }

    /// <summary>展開・縮小の前を表します。Cancel で操作を取り消せます。</summary>
    public class OutlineViewCancelEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Cancel starts with the given cancel value instead of false.
        /// </summary>
        public OutlineViewCancelEventArgs(OutlineViewRow[] rows, bool cancel, OutlineViewAction action) : base(cancel) { Rows = rows; Action = action; }
        public OutlineViewRow[] Rows { get; private set; }
        public OutlineViewAction Action { get; private set; }
    }
}
