/*
 * Declares the enumerations the table and outline views use for edit state, user operations,
 * selection, sorting, scrolling, drag and drop, column sizing and hit testing. The [Flags] types
 * combine bitwise, and some members are themselves combinations of others.
 */
using System;

namespace VellaNia.BrireRen.Controls.OutlineViewInternal
{
    /// <summary>セルの編集状態を表します。</summary>
    public enum EnumEditStatus
    {
        None,
        NOEDIT,
        EditStandby,
        Editing
    }

    /// <summary>ユーザーが行っている操作を表します。各値は 1 ビットずつで、組み合わせて保持されます。</summary>
    [Flags]
    public enum EnumTableViewUserMode
    {
        /// <summary>
        /// Operations combine as bits: RowSelect with CellEdit is 1 | 32 = 33, and each part is
        /// tested with &amp;.
        /// </summary>
        None = 0,
        RowSelect = 1,
        CellSelect = 2,
        ColumnSelect = 4,
        ColumnClicked = 8,
        ColumnScale = 16,
        CellEdit = 32,
        RowItemClicked = 64,
        RowItemDrag = 128
    }
}

namespace VellaNia.BrireRen.Controls
{
    /// <summary>行をドラッグで移動するときの移動先の状態を表します。</summary>
    public enum EnumRowMoveStates { Non, Insert, Parent, Child }

    /// <summary>編集コントロールの移動方向を表します。</summary>
    public enum EditorMoveStates { Next, Prev, Up, Down, Left, Right }

    /// <summary>行の複数選択の方法を表します。</summary>
    public enum MultiSelectMode { Single, Selective, Range }

    /// <summary>セルの編集を開始する方法を表します。</summary>
    [Flags]
    public enum EnumTableViewEditMove
    {
        /// <summary>
        /// There is no zero member. EditOnClickOrF2 is 2 | 8 = 10, so testing it for EditOnClick or
        /// EditOnF2 succeeds.
        /// </summary>
        EditProgrammatically = 1,
        EditOnClick = 2,
        EditOnTwiceClick = 4,
        EditOnF2 = 8,
        EditOnClickOrF2 = EditOnClick | EditOnF2,
        EditOnEnter = 16
    }

    /// <summary>行を並べ替えるときのセルの比較方法を表します。</summary>
    public enum ComparerMode { String, Integer, DateTime, Index }

    /// <summary>OutlineView のイベントを発生させた操作を表します。</summary>
    public enum OutlineViewAction { Unknown, ByKeyboard, ByMouse, Collapse, Expand }

    /// <summary>表示するスクロールバーを表します。Forced* は常に表示し、対応する通常のビットを含みます。</summary>
    [Flags]
    public enum OutlineViewScrollBars
    {
        None = 0,
        Horizontal = 1,
        Vertical = 2,
        Both = Horizontal | Vertical,
        /// <summary>
        /// The forced values add bit 4 or 8 to the plain bit: ForcedHorizontal is 5, ForcedVertical
        /// is 10 and ForcedBoth is 15. As a result, value &amp; Horizontal is non-zero for both
        /// Horizontal and ForcedHorizontal.
        /// </summary>
        ForcedHorizontal = Horizontal | 4,
        ForcedVertical = Vertical | 8,
        ForcedBoth = ForcedHorizontal | ForcedVertical
    }

    /// <summary>行のドラッグ アンド ドロップの方法を表します。</summary>
    public enum EnumDragDropStyles { MovetoChild, MovetoInsert, MovetoChildorInsert, ListColumn, SequenceSound }

    /// <summary>列幅を変更できる範囲を表します。</summary>
    public enum ColumnWidthEditMode { ColumnOnly, HeaderClient }

    /// <summary>OutlineView の表示スタイルを表します。</summary>
    [Flags]
    public enum EnumOutlineViewStyles { ShowHorizontalScrollBar = 1, ShowVerticalScrollBar = 2 }

    /// <summary>列ヘッダーの状態を表します。</summary>
    public enum EnumColumnStates { None }

    /// <summary>列幅の伸縮方法を表します。</summary>
    public enum EnumColumnScaleStyle { Slide, Spring, Grad }

    /// <summary>ヒットテストの位置を表します。</summary>
    public enum TableViewHitTestLocations { None, Label, LeftOfClientArea, RightOfClientArea }

    /// <summary>パス編集コントロールが扱うパスの種類を表します。</summary>
    public enum TableViewTextPathType { FilePath, DirectoryPath }

    /// <summary>データエラーが起きたときの操作を表します。</summary>
    public enum TableViewDataErrorContexts { Commit, Display, InitialValueRestoration }
}
