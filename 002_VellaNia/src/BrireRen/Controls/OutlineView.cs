namespace VellaNia.BrireRen.Controls
{
    using VellaNia.BrireRen.Controls.OutlineViewInternal;
    using VellaNia.BrireRen.Utilities;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;
    using System.Text;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;

    /// <summary>
    /// DefaultProperty and DefaultEvent tell the Windows Forms designer which property to select
    /// and which event to wire on double-click; ToolboxBitmap reuses the TreeView toolbox image.
    /// </summary>
    [DefaultProperty("Rows"), DefaultEvent("SelectedIndexChanged"), ToolboxBitmap(typeof(TreeView)), ModuleVersion("OutlineView", 1, 2, 0, 10)]
    public class OutlineView : TableView
    {
        #region 変数
        /// <summary>
        /// Expand-button rectangles paired with their rows, rebuilt on every GenerateRowRects call;
        /// RowPlusClicked searches this list for clicks and RenderPlusMinus draws from it, so a
        /// button exists only for rows laid out in the last layout pass.
        /// </summary>
        private readonly List<OutlineViewInternal.ExpandButtonRects> pmRects;
        /// <summary>
        /// Rows currently laid out on screen, top to bottom: entry i is drawn in the i-th row slot
        /// below RowsRect.Y. redrawRows and visibleRowLevels hold one entry per entry here at the
        /// same index, and the three are cleared and filled together.
        /// </summary>
        private readonly List<OutlineViewRow> visibleRows;
        /// <summary>
        /// Nesting level of each entry in visibleRows at the same index; RenderIndentLines reads it
        /// to decide where vertical branch lines start and stop.
        /// </summary>
        private readonly List<int> visibleRowLevels;
        /// <summary>
        /// Maps the rectangle where a row icon was last drawn to its row; DrawRows clears it and
        /// RenderRowIcon refills it, so RowImageClicked can only hit icons drawn in the most recent
        /// paint.
        /// </summary>
        protected HybridDictionary rowImageRects = new HybridDictionary();
        /// <summary>
        /// Measured in the 100-nanosecond units of DateTime.ToFileTime, so 15,000,000 units are 1.5
        /// seconds of resting on a collapsed row before DoDragAutoExpand opens it.
        /// </summary>
        private const long WaitingTimeUntilAutoExpand = 15000000L;
        /// <summary>
        /// Rows opened by the drag auto-expand timer; OnDragLeave collapses them again, while
        /// OnDragDrop only forgets them and leaves them open.
        /// </summary>
        private List<OutlineViewRow> autoExpandedRowList = new List<OutlineViewRow>();
        /// <summary>
        /// Deepest level among the entries of visibleRows, reset to zero by GenerateRowRects;
        /// RenderIndentLines sizes its per-level arrays as this value plus one.
        /// </summary>
        private int maxinumLevel;
        protected Bitmap bmpMinus;
        protected Bitmap bmpPlus;
        /// <summary>
        /// Row that ended the latest selection gesture; MouseDownOnRow compares against it for the
        /// click-twice edit rule, and OnMouseMoveRowSelection skips reselecting while the drag end
        /// stays on this row.
        /// </summary>
        private OutlineViewRow lastSelectedRow;
        /// <summary>
        /// Hit test taken where a row-select drag began; OnMouseMoveRowSelection uses it as the
        /// fixed end of the rubber band, and null means no drag selection is in progress.
        /// </summary>
        private OutlineViewHitTestInfo firstDragRowHitTest;
        /// <summary>
        /// Holder of the single event lock; while it is non-null, IsEventLocked answers true for
        /// eventLockName only, and later EventLock calls are ignored until the holder unlocks.
        /// </summary>
        private object eventLockObject;
        private string eventLockName;
        private Pen pmPen;
        private Pen pmPen2;
        /// <summary>
        /// Dotted pen for the branch lines drawn by RenderIndentLines; its color is exposed through
        /// BranchLineColor.
        /// </summary>
        private readonly Pen linePen;
        /// <summary>
        /// Root rows of the tree; created in Initialize rather than in the constructor, so members
        /// that read it before Initialize runs see null.
        /// </summary>
        private OutlineViewRowCollection rows;
        /// <summary>
        /// Rows whose Checked flag was turned on through RowCheckedChange; that method adds and
        /// removes entries so the collection mirrors those changes.
        /// </summary>
        private OutlineViewRowCollection checkedRows;
        /// <summary>
        /// Cached list of selected rows across all levels; it is trusted only while
        /// needRefreshSelectedRows is false, otherwise the SelectedRows getter rebuilds it from the
        /// tree.
        /// </summary>
        private readonly OutlineViewRowCollection selectedRows;
        private bool hideRootLines;
        private bool hideRootPlusMinus;
        private Image expandIcon;
        private Image collapseIcon;
        /// <summary>
        /// First row of visibleRows after the last layout; GenerateRowRects overwrites it, so a
        /// value set through TopRow lasts only until the next layout pass.
        /// </summary>
        private OutlineViewRow topRow;
        private bool onlyRowWithSameParentSelect;
        private IComparer<OutlineViewRow> outlineViewRowSorter;
        /// <summary>
        /// Anchor of range selection: Range mode clicks and Up/Down in Range mode select from this
        /// row to the new one, and single-select and focus moves reset it.
        /// </summary>
        private OutlineViewRow firstSelectedRow;
        private string pathSeparator = "\\";
        private bool hotTracking;
        private bool showplusminus = true;
        private bool showLines = true;
        /// <summary>
        /// Horizontal offset per nesting level in pixels; 0x13 is 19, so a level-2 row starts 38
        /// pixels further right than a root row.
        /// </summary>
        private int indent = 0x13;
        /// <summary>
        /// FileTime at which the drag pointer started resting on the current collapsed drop row;
        /// zero means the auto-expand timer is not running.
        /// </summary>
        private long dropStopTime;
        private IContainer components;
        /// <summary>
        /// Starts with both scroll-bar flags set; only the obsolete SetOutlineViewStyle reads it to
        /// decide whether a requested flag differs from the current one.
        /// </summary>
        internal EnumOutlineViewStyles outlineViewStyle = (EnumOutlineViewStyles.ShowHorizontalScrollBar | EnumOutlineViewStyles.ShowVerticalScrollBar);
        #endregion

        #region コンストラクタ
        /// <summary>
        /// Sets up pens and the selection and layout lists; the root rows collection, checkedRows
        /// and the event wiring are created later in Initialize.
        /// </summary>
        public OutlineView()
        {
            this.InitializeComponent();
            this.pmPen = SystemPens.ControlDark;
            this.pmPen2 = Pens.Black;
            this.eventLockName = string.Empty;

            this.selectedRows = new OutlineViewRowCollection(this, false);
            this.pmRects = new List<OutlineViewInternal.ExpandButtonRects>();
            this.visibleRows = new List<OutlineViewRow>();
            this.visibleRowLevels = new List<int>();

            // Dotted ControlDark pen, matching the default that BranchLineColor declares.
            this.linePen = new Pen(SystemColors.ControlDark);
            this.linePen.DashStyle = DashStyle.Dot;
        }

        /// <summary>
        /// Creates the row collections, then wires events; AttachEvents subscribes to
        /// rows.MouseDown, so rows must exist before that call, and column and header rectangles
        /// are generated last.
        /// </summary>
        protected override void Initialize()
        {
            this.rows = new OutlineViewRowCollection(this);
            this.checkedRows = new OutlineViewRowCollection(this, false);
            this.AttachEvents();
            this.GenerateColumnRects();
            this.GenerateHeaderRect();
        }
        #endregion
        #region プロパティ

        /// <summary>
        /// Content serialization makes the designer write out the rows inside the collection
        /// instead of assigning a new collection.
        /// </summary>
        [Category("動作"), Description("アウトラインビュー コントロールに割り当てられているツリー ノードのコレクションを取得します。"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Editor(typeof(CollectionEditor), typeof(UITypeEditor))]
        public OutlineViewRowCollection Rows
        {
            get
            {
                return this.rows;
            }
        }

        /// <summary>
        /// Casts the base focused row, so this returns null both when nothing has focus and when
        /// the focused row is not an OutlineViewRow.
        /// </summary>
        [DefaultValue((string)null), Browsable(false), Description("現在フォーカスを持つコントロールの項目を取得します。")]
        public OutlineViewRow FocusedRow
        {
            get
            {
                return (base.FocusedRow as OutlineViewRow);
            }
        }

        [DefaultValue((string)null), Browsable(false)]
        public OutlineViewRowCollection CheckedRows
        {
            get
            {
                return this.checkedRows;
            }
        }

        /// <summary>
        /// Lazily rebuilt selection: when needRefreshSelectedRows is set, the getter walks the
        /// entire tree through RefreshSelectedRows before returning the cached collection.
        /// </summary>
        [Browsable(false), Description("アウトラインビュー コントロールに割り当てられている選択しているノードのコレクションを取得します。")]
        public OutlineViewRowCollection SelectedRows
        {
            get
            {
                if (this.needRefreshSelectedRows)
                {
                    // Raising updateHoldLevel during the rebuild keeps raise_SelectedIndexChanged
                    // from firing for state changes made while the cache is rebuilt.
                    ++this.updateHoldLevel;
                    this.RefreshSelectedRows();
                    this.needRefreshSelectedRows = false;
                    --this.updateHoldLevel;
                }
                return this.selectedRows;
            }
        }

        /// <summary>
        /// Hidden from IntelliSense; it only forwards to the base table indices, which do not
        /// describe positions inside the tree.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override List<int> SelectedIndices
        {
            get
            {
                return base.SelectedIndices;
            }
        }

        [Category("動作"), Description("子ノードを含むツリー ノードの横に、プラス記号 (+) ボタンとマイナス記号 (-) ボタンを表示するかどうかを示す値を取得します。"), DefaultValue(true)]
        public bool ShowPlusMinus
        {
            get
            {
                return showplusminus;
            }
            // Repaints only on an actual change. The value also feeds EdgeBuffer, which moves
            // column-0 content, but expand buttons are recorded in pmRects only on the next
            // GenerateRowRects.
            set
            {
                if (value != this.showplusminus)
                {
                    this.showplusminus = value;
                    base.Invalidate();
                }
            }
        }

        [Category("動作"), DefaultValue(true), Description("兄弟ノード間、および親と子のノード間に線を表示するかどうかを示します。")]
        public bool ShowLines
        {
            get
            {
                return this.showLines;
            }
            // Repaints only on change; together with HideRootLines it decides whether EdgeBuffer
            // reserves room, and RenderIndentLines draws nothing while it is false.
            set
            {
                if (value != this.showLines)
                {
                    this.showLines = value;
                    base.Invalidate();
                }
            }
        }

        [Category("動作"), DefaultValue(false), Description("ルートノードの間に線を表示するかどうかを示します。")]
        public bool HideRootLines
        {
            get
            {
                return this.hideRootLines;
            }
            // Repaints only on change; when true, RenderIndentLines skips every line at level 0,
            // and EdgeBuffer drops to 0 unless ShowPlusMinus still needs the room.
            set
            {
                if (value != this.hideRootLines)
                {
                    this.hideRootLines = value;
                    base.Invalidate();
                }
            }
        }

        [Category("動作"), DefaultValue(false), Description("ルート ノードの横に、プラス記号 (+) ボタンとマイナス記号 (-) ボタンを表示するかどうかを示す値を取得します。")]
        public bool HideRootPlusMinus
        {
            get
            {
                return this.hideRootPlusMinus;
            }
            // Repaints only on change; GenerateRowRectsInternal then records no expand button for
            // level-0 rows, so root rows can no longer be toggled by a button click.
            set
            {
                if (value != this.hideRootPlusMinus)
                {
                    this.hideRootPlusMinus = value;
                    base.Invalidate();
                }
            }
        }

        [Category("表示"), Description("Rowを開閉するPlus/Minusボタンの開いた常態を示すアイコンを取得または設定します。"), DefaultValue((string)null)]
        public Image ExpandIcon
        {
            get
            {
                return this.expandIcon;
            }
            // No repaint here; RenderPlusMinus draws custom icons only when both ExpandIcon and
            // CollapseIcon are set, otherwise it falls back to the themed or hand-drawn buttons.
            set
            {
                this.expandIcon = value;
            }
        }

        [DefaultValue((string)null), Description("Rowを開閉するPlus/Minusボタンの閉じた常態を示すアイコンを取得または設定します。"), Category("表示")]
        public Image CollapseIcon
        {
            get
            {
                return this.collapseIcon;
            }
            set
            {
                this.collapseIcon = value;
            }
        }

        [DefaultValue(0x13), Description("子ノードのインデントの幅です（ピクセル）"), Category("動作")]
        public int Indent
        {
            get
            {
                return this.indent;
            }
            set
            {
                // Negative widths are rejected; zero is accepted and draws every level at the same
                // x. The setter does not invalidate, so the change shows on the next paint.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("Indent", value, "0以下の値が入力されました。");
                }
                this.indent = value;
            }
        }

        [Category("動作"), DefaultValue("\\"), Description("OutlineViewRowのパスで使用する区切り記号を取得または設定します。")]
        public string PathSeparator
        {
            get
            {
                return this.pathSeparator;
            }
            set
            {
                this.pathSeparator = value;
            }
        }

        [DefaultValue((string)null), Browsable(false)]
        public OutlineViewRow TopRow
        {
            get
            {
                return this.topRow;
            }
            // Scrolls so the given row becomes the first one shown: GetAllVisibleIndex gives its
            // position in the flattened list of visible rows, e.g. the third visible row yields
            // VScrollValue 2. Setting null only clears the field.
            set
            {
                if (!object.Equals(value, this.topRow))
                {
                    this.topRow = value;
                    if (this.topRow != null)
                    {
                        int row = this.topRow.GetAllVisibleIndex();
                        this.VScrollValue = row;
                    }
                }
            }
        }

        [Browsable(false), DefaultValue(20)]
        internal int EdgeBuffer
        {
            get
            {
                // Reserves 20 pixels left of column-0 content for branch lines or expand buttons.
                // With ShowLines true, HideRootLines true and ShowPlusMinus false, the result is 0
                // and content starts right at the indent.
                if ((this.showLines && !this.hideRootLines) || this.showplusminus)
                {
                    return 20;
                }
                return 0;
            }
        }

        /// <summary>
        /// When set, RowSelective, RowSelecteRange, drag selection and drag-drop moves reject rows
        /// whose parent differs from that of the existing selection or drop target.
        /// </summary>
        [Category("動作"), Description("親のRowが同じ場合のみRowの選択をするかどうかを示します。"), DefaultValue(false)]
        public bool OnlyRowWithSameParentSelect
        {
            get
            {
                return this.onlyRowWithSameParentSelect;
            }
            set
            {
                this.onlyRowWithSameParentSelect = value;
            }
        }

        /// <summary>
        /// Only stored here; no member shown in this class reads it.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IComparer<OutlineViewRow> OutlineViewRowSorter
        {
            get
            {
                return this.outlineViewRowSorter;
            }
            set
            {
                this.outlineViewRowSorter = value;
            }
        }

        /// <summary>
        /// Exposes the range-selection anchor described on firstSelectedRow; writing it changes
        /// where the next Range-mode selection starts.
        /// </summary>
        [Browsable(false), DefaultValue((string)null), EditorBrowsable(EditorBrowsableState.Never)]
        public OutlineViewRow FirstSelectedRow
        {
            get
            {
                return this.firstSelectedRow;
            }
            set
            {
                this.firstSelectedRow = value;
            }
        }

        /// <summary>
        /// MouseMoveOnRow tracks the hovered row when either this or RowTracking is on; RenderRow
        /// underlines the hovered row's text only when there is exactly one column.
        /// </summary>
        [DefaultValue(false), Category("動作"), Description("Rowのラベル上にマウス ポインタが配置されたときに、そのラベルの外観がハイパーリンクになるかどうかを示す値を取得または設定します。")]
        public bool HotTracking
        {
            get
            {
                return this.hotTracking;
            }
            set
            {
                this.hotTracking = value;
            }
        }

        [Category("表示"), DefaultValue(typeof(Color), "ControlDark")]
        public Color BranchLineColor
        {
            get
            {
                return this.linePen.Color;
            }
            // Changes the shared branch-line pen in place and repaints only when the color
            // actually differs.
            set
            {
                if (this.linePen.Color != value)
                {
                    this.linePen.Color = value;
                    base.Invalidate();
                }
            }
        }
        #endregion
        #region イベント

        [Category("動作"), Description("ユーザーがセルの値を編集を開始するときに発生します。")]
        public event EventHandler<OutlineViewCellChangeEventArgs> BeginCellEdit;

        [Category("動作"), Description("OutlineViewRow内のセルの値が変更されているときに発生します。")]
        public event EventHandler<OutlineViewCellChangeEventArgs> CellChanging;

        [Category("動作"), Description("OutlineViewRow内のセルの値が変更された後に発生します。")]
        public event EventHandler<OutlineViewCellChangedEventArgs> CellChanged;

        [Category("動作"), Description("ユーザーがセルの編集を終了したときに発生します。")]
        public event EventHandler<OutlineViewEndCellEditEventArgs> EndCellEdit;

        [Category("動作"), Description("編集Cellが移動しようとするとき発生します。 ")]
        public event EventHandler<OutlineViewEditorMoveEventArgs> EditorMove;

        [Category("動作"), Description("ユーザーがRowの背景を描画しようとするとき発生します。")]
        public event EventHandler<DrawOutlineViewBackgroundEventArgs> DrawRowBackground;

        [Category("動作"), Description("ユーザーがRowのイメージを描画しようとするとき発生します。")]
        public event DrawTableViewRowImageEventHandler DrawRowImage;

        public event DrawOutlineViewPlusMinusEventHandler DrawPlusMinus;

        [Category("マウス"), Description("マウスポインタがStateIconイメージ上にあり、マウス ボタンが押されたときに発生します。")]
        public event OutlineViewMouseEventHandler StateImageMouseDown;

        [Category("マウス"), Description("マウスポインタがStateIconイメージ上にあり、マウス ボタンが離されたときに発生します。")]
        public event OutlineViewMouseEventHandler StateImageMouseUp;

        [Category("マウス"), Description("マウスポインタがセル アイコンイメージ上にあり、マウス ボタンが押されたときに発生します。")]
        public event OutlineViewMouseEventHandler CellImageMouseDown;

        [Category("マウス"), Description("マウスポインタがセル アイコンイメージ上にあり、マウス ボタンが離されたときに発生します。")]
        public event OutlineViewMouseEventHandler CellImageMouseUp;

        [Category("アクション"), Description("Row の Icon をクリックしたときに発生します。")]
        public event OutlineViewImageClickEventHandler RowImageDoubleClick;

        [Description("Row の State Icon をクリックしたときに発生します。"), Category("アクション")]
        public event OutlineViewImageClickEventHandler StateImageClicked;

        [Category("アクション"), Description("Cell の Icon をクリックしたときに発生します。")]
        public event OutlineViewImageClickEventHandler CellImageClick;

        [Description("Cell の Icon をダブルクリックしたときに発生します。"), Category("アクション")]
        public event OutlineViewImageClickEventHandler CellImageDoubleClick;

        [Category("アクション"), Description("Row をクリックしたときに発生します。")]
        public event OutlineViewEventHandler RowClick;

        [Category("アクション"), Description("Row をダブルクリックしたときに発生します。")]
        public event OutlineViewEventHandler RowDoubleClick;

        /// <summary>
        /// The argument is passed on with an as-cast, so handlers receive null if the base class
        /// supplies an argument of a different type.
        /// </summary>
        protected override void OnBeginCellEdit(TableViewCellChangeEventArgs e)
        {
            if (this.BeginCellEdit != null)
            {
                this.BeginCellEdit(this, e as OutlineViewCellChangeEventArgs);
            }
        }

        protected override void OnCellChanging(TableViewCellChangeEventArgs e)
        {
            if (this.CellChanging != null)
            {
                this.CellChanging(this, e as OutlineViewCellChangeEventArgs);
            }
        }

        protected override void OnCellChanged(TableViewCellChangedEventArgs e)
        {
            if (this.CellChanged != null)
            {
                this.CellChanged(this, e as OutlineViewCellChangedEventArgs);
            }
        }

        protected override void OnEndCellEdit(TableViewEndCellEditEventArgs e)
        {
            if (this.EndCellEdit != null)
            {
                this.EndCellEdit(this, e as OutlineViewEndCellEditEventArgs);
            }
        }

        [Category("動作"), Description("ロウを展開しようとしているときに、発生します。")]
        public event EventHandler<OutlineViewCancelEventArgs> BeforeExpand;

        /// <summary>
        /// Handlers can cancel through OutlineViewCancelEventArgs; whether the row then stays
        /// collapsed is decided by the caller of OnBeforeExpandInternal.
        /// </summary>
        protected virtual void OnBeforeExpand(OutlineViewCancelEventArgs e)
        {
            if (this.BeforeExpand != null)
            {
                this.BeforeExpand(this, e);
            }
        }

        /// <summary>
        /// Internal entry point so row objects can raise this control's protected virtual event
        /// method.
        /// </summary>
        internal void OnBeforeExpandInternal(OutlineViewCancelEventArgs e)
        {
            this.OnBeforeExpand(e);
        }

        protected virtual void OnRowImageDoubleClick(OutlineViewImageClickEventArgs e)
        {
            if (this.RowImageDoubleClick != null)
            {
                this.RowImageDoubleClick(this, e);
            }
        }

        protected virtual void OnStateImageMouseDown(OutlineViewMouseEventArgs e)
        {
            if (this.StateImageMouseDown != null)
            {
                this.StateImageMouseDown(this, e);
            }
        }

        protected virtual void OnStateImageMouseUp(OutlineViewMouseEventArgs e)
        {
            if (this.StateImageMouseUp != null)
            {
                this.StateImageMouseUp(this, e);
            }
        }

        protected virtual void OnCellImageMouseDown(OutlineViewMouseEventArgs e)
        {
            if (this.CellImageMouseDown != null)
            {
                this.CellImageMouseDown(this, e);
            }
        }

        protected virtual void OnCellImageMouseUp(OutlineViewMouseEventArgs e)
        {
            if (this.CellImageMouseUp != null)
            {
                this.CellImageMouseUp(this, e);
            }
        }

        protected virtual void OnStateImageClicked(OutlineViewImageClickEventArgs e)
        {
            if (this.StateImageClicked != null)
            {
                this.StateImageClicked(this, e);
            }
        }

        protected virtual void OnCellImageClick(OutlineViewImageClickEventArgs e)
        {
            if (this.CellImageClick != null)
            {
                this.CellImageClick(this, e);
            }
        }

        protected virtual void OnCellImageDoubleClick(OutlineViewImageClickEventArgs e)
        {
            if (this.CellImageDoubleClick != null)
            {
                this.CellImageDoubleClick(this, e);
            }
        }

        [Category("動作"), Description("ロウを縮小しようとしているときに発生します。")]
        public event EventHandler<OutlineViewCancelEventArgs> BeforeCollapse;

        protected virtual void OnBeforeCollapse(OutlineViewCancelEventArgs e)
        {
            if (this.BeforeCollapse != null)
            {
                this.BeforeCollapse(this, e);
            }
        }

        internal void OnBeforeCollapseInternal(OutlineViewCancelEventArgs e)
        {
            this.OnBeforeCollapse(e);
        }

        [Category("動作"), Description("ロウが展開しようとしているときに発生します。")]
        public event EventHandler<OutlineViewEventArgs> AfterExpand;

        protected virtual void OnAfterExpand(OutlineViewEventArgs e)
        {
            if (this.AfterExpand != null)
            {
                this.AfterExpand(this, e);
            }
        }

        /// <summary>
        /// After handlers run, scroll bars are resized first because GenerateRowRects reads vsize,
        /// hsize and VScrollValue; the rebuilt layout is then repainted over the rows area.
        /// </summary>
        internal void OnAfterExpandInternal(OutlineViewEventArgs e)
        {
            this.OnAfterExpand(e);
            this.AdjustScrollbars();
            this.GenerateRowRects();
            Invalidate(this.RowsRect);
        }

        [Category("動作"), Description("ロウが縮小されたときに発生します。")]
        public event EventHandler<OutlineViewEventArgs> AfterCollapse;

        protected virtual void OnAfterCollapse(OutlineViewEventArgs e)
        {
            if (this.AfterCollapse != null)
            {
                this.AfterCollapse(this, e);
            }
        }

        /// <summary>
        /// Same order as after expansion: scroll ranges shrink first, then the visible-row layout
        /// and expand buttons are rebuilt, then the rows area is repainted.
        /// </summary>
        internal void OnAfterCollapseInternal(OutlineViewEventArgs e)
        {
            this.OnAfterCollapse(e);
            this.AdjustScrollbars();
            this.GenerateRowRects();
            Invalidate(this.RowsRect);
        }

        protected override void OnEditorMove(TableViewEditorMoveEventArgs e)
        {
            if (this.EditorMove != null)
            {
                this.EditorMove(this, (OutlineViewEditorMoveEventArgs)e);
            }
        }

        protected virtual void OnDrawRowBackground(DrawOutlineViewBackgroundEventArgs e)
        {
            if (this.DrawRowBackground != null)
            {
                this.DrawRowBackground(this, e);
            }
        }

        /// <summary>
        /// The sender is cast to OutlineViewRow, so this handles mouse-down events raised by row
        /// objects: the selection collapses to that row, it becomes focused and the new range
        /// anchor, and a double-click or more toggles its expansion.
        /// </summary>
        protected override void OnSubControlMouseDown(object sender, MouseEventArgs e)
        {
            OutlineViewRow row = (OutlineViewRow)sender;
            this.UnselectRows();
            row.Focused = true;
            row.Selected = true;
            this.firstSelectedRow = row;
            if (e.Clicks >= 2)
            {
                row.ToggleInternal(OutlineViewAction.ByMouse);
            }
            Invalidate(this.RowsRect);
        }

        /// <summary>
        /// Row collection changes only resize the scroll bars here; layout is rebuilt on the next
        /// GenerateRowRects.
        /// </summary>
        protected virtual void OnNodesChanged(object sender, EventArgs e)
        {
            this.AdjustScrollbars();
        }

        protected virtual void OnRowClick(OutlineViewEventArgs e)
        {
            if (this.RowClick != null)
            {
                this.RowClick(this, e);
            }
        }

        protected virtual void OnRowDoubleClick(OutlineViewEventArgs e)
        {
            if (this.RowDoubleClick != null)
            {
                this.RowDoubleClick(this, e);
            }
        }

        /// <summary>
        /// After rows are removed, references to editing, focused or first-selected-cell rows that
        /// no longer belong to this control are dropped, so later clicks and key presses do not act
        /// on detached rows; an active edit is cancelled first.
        /// </summary>
        protected override void OnRowsRemoved(EventArgs e)
        {
            base.OnRowsRemoved(e);
            if (((this.editRow != null) && !object.Equals(this.editRow.TableView, this)))
            {
                this.CancelEdit();
                this.editRow = null;
                this.Editing = EnumEditStatus.None;
            }
            if (((this.focusedRow != null) && !object.Equals(this.focusedRow.TableView, this)))
            {
                this.focusedRow = null;
            }
            if (((this.firstSelectedCell != null) && ((this.firstSelectedCell.Owner != null) && !object.Equals(this.firstSelectedCell.Owner.TableView, this))))
            {
                this.firstSelectedCell = null;
            }
        }
        #endregion
        #region 公開メソッド

        /// <summary>
        /// Returns the width needed to show the widest visible content of a column, including rows
        /// inside expanded parents, or the header text if wider. Example: widest cell 120, header
        /// text 60 with an image gives 60 + 28 + 5 = 93, so 120 wins; a centered column returns
        /// 128.
        /// </summary>
        public override int GetAdjustColumWidth(TableColumnHeader column)
        {
            int mwid = 0;
            int twid = 0;
            // AutoSetColWidth leaves the widest row width in mwid; twid is only scratch space and
            // is overwritten by the header width on the next step.
            this.AutoSetColWidth(this.rows, ref mwid, ref twid, column.Index);
            twid = this.GetStringWidth(column.Text);
            // A header image adds 0x1c, that is 28 pixels, and 5 pixels of padding follow for the
            // header text.
            if (column.ImageIndex != -1)
            {
                twid += 0x1c;
            }
            twid += 5;
            if (twid > mwid)
            {
                mwid = twid;
            }
            // Centered and right-aligned columns get 8 extra pixels on top of the measured width.
            if (column.TextAlign != HorizontalAlignment.Left)
            {
                mwid += 8;
            }
            return mwid;
        }

        [Obsolete("関数名を変更しましたGetAdjustColumWidthを使用してください")]
        public int CalcLabelJustWidth(TableColumnHeader column)
        {
            return this.GetAdjustColumWidth(column);
        }

        /// <summary>
        /// Rebuilds the visible-row layout from the scroll position. The counter starts at
        /// -VScrollValue, so the first VScrollValue visible rows are counted but not recorded, and
        /// the row drawn in slot 0 is the one whose counter reaches zero.
        /// </summary>
        protected override void GenerateRowRects()
        {
            this.pmRects.Clear();
            this.visibleRows.Clear();
            this.redrawRows.Clear();
            this.visibleRowLevels.Clear();
            this.maxinumLevel = 0;
            var rowsBounds = RowsRect;
            // Scroll-bar sizes are removed first so rows hidden under the horizontal bar are not
            // counted as drawable.
            rowsBounds.Width -= this.vsize;
            rowsBounds.Height -= this.hsize;
            // Whole rows that fit: a 183-pixel area with RowHeight 20 gives 9; rows keep being
            // collected until the counter passes this number, so the partly shown row at the
            // bottom is also laid out.
            int canDrawCount = (int)(((double)rowsBounds.Height) / ((double)this.RowHeight));
            int index = -this.VScrollValue;
            int level = 0;
            Rectangle bounds = new Rectangle(rowsBounds.X, rowsBounds.Y, rowsBounds.Width, this.RowHeight);
            this.GenerateRowRectsInternal(this.Rows, level, ref index, canDrawCount, ref bounds);
            // TopRow tracks the layout; it becomes null when no row is on screen, for example when
            // the tree is empty.
            this.topRow = (this.visibleRows.Count > 0) ? this.visibleRows[0] : null;
        }

        private void GenerateRowRectsInternal(OutlineViewRow row, int maxRowCount, Rectangle rowBounds)
        {
            int index = 0;
            while (row != null)
            {
                this.visibleRows.Add(row);
                this.redrawRows.Add(false);
                int level = row.Level;
                if (level > this.maxinumLevel)
                {
                    this.maxinumLevel = level;
                }
                this.visibleRowLevels.Add(level);
                rowBounds.Y += rowBounds.Height;
                index++;
                if (index > maxRowCount)
                {
                    return;
                }
                row = row.NextVisibleRow;
            }
        }

        /// <summary>
        /// Recursive walk over one sibling collection in display order: each visible row on screen
        /// is appended to the parallel layout lists with its level, its expand button rectangle is
        /// recorded if it has children, and expanded children are walked at level + 1 with the same
        /// shared counter and bounds.
        /// </summary>
        private void GenerateRowRectsInternal(OutlineViewRowCollection list, int level, ref int index, int maxRowCount, ref Rectangle rowBounds)
        {
            int buffer = this.EdgeBuffer;
            int indent = this.indent * level;
            // The 16-pixel button is centered on the branch line at half the edge buffer: at level
            // 1 with indent 19 and buffer 20, X + 19 + 10 - 8 gives X + 21. Without a fixed column
            // the button moves with the horizontal scroll.
            int expandButtonLeft = base.FixEvenAppointedColumnIndex == -1 ? rowBounds.X + indent + (int)((double)buffer * 0.5) - 8 - this.HScrollValue : rowBounds.X + indent + (int)((double)buffer * 0.5) - 8;
            // A row header pushes all tree content right by its width.
            expandButtonLeft += this.RowHeaderStyle != ColumnHeaderStyle.None ? this.RowHeaderWidth : 0;
            for (int i = 0; i < list.Count; i++)
            {
                OutlineViewRow row = list[i];
                // Rows scrolled off above the view have a negative counter: they still advance it
                // but are not recorded, so index 0 is the first slot on screen.
                if (index >= 0 && row.Visible)
                {
                    this.visibleRows.Add(row);
                    this.redrawRows.Add(false);
                    if (level > this.maxinumLevel)
                    {
                        this.maxinumLevel = level;
                    }
                    this.visibleRowLevels.Add(level);
                    // Buttons whose left edge would sit at or left of the row's left edge, for
                    // example after horizontal scrolling, are not recorded and so can be neither
                    // drawn nor clicked.
                    if ((expandButtonLeft > rowBounds.X) && this.showplusminus)
                    {
                        // Only rows with children get a button, and root rows are skipped while
                        // HideRootPlusMinus is set. The button is vertically centered: RowHeight
                        // 20 puts it 2 pixels below the row top.
                        if (((level > 0) || ((level == 0) && !this.HideRootPlusMinus)) && (row.GetRowCount(false) > 0))
                        {
                            if (index == 0 && level == 0)
                            {
                                this.pmRects.Add(new OutlineViewInternal.ExpandButtonRects(row, new Rectangle(expandButtonLeft, (int)(rowBounds.Y + (rowBounds.Height - 0x10) * 0.5), 0x10, 0x10)));
                            }
                            else if (index == list.Count - 1)
                            {
                                this.pmRects.Add(new OutlineViewInternal.ExpandButtonRects(row, new Rectangle(expandButtonLeft, (int)(rowBounds.Y + (rowBounds.Height - 0x10) * 0.5), 0x10, 0x10)));
                            }
                            else
                            {
                                this.pmRects.Add(new OutlineViewInternal.ExpandButtonRects(row, new Rectangle(expandButtonLeft, (int)(rowBounds.Y + (rowBounds.Height - 0x10) * 0.5), 0x10, 0x10)));
                            }
                        }
                    }
                    rowBounds.Y += rowBounds.Height;
                }
                // Hidden rows do not advance the counter, so they take no slot and shift nothing.
                if (row.Visible)
                {
                    index++;
                }
                if (index > maxRowCount)
                {
                    return;
                }
                // Children are walked only for a visible, expanded parent; a hidden or collapsed
                // row hides its whole subtree from the layout.
                if ((row.Visible && (row.Rows.Count > 0)) && row.IsExpanded)
                {
                    this.GenerateRowRectsInternal(row.Rows, level + 1, ref index, maxRowCount, ref rowBounds);
                }
            }
        }

        /// <summary>
        /// Handles navigation keys before normal key processing; returning true for the arrow keys
        /// consumes them so the base control and the form never see them.
        /// </summary>
        public override bool PreProcessMessage(ref Message msg)
        {
            // When user operation is disabled, every key goes to the default processing untouched.
            if (!this.CanUserOperation)
            {
                return base.PreProcessMessage(ref msg);
            }
            // 0x100 is the Windows key-down message; its WParam holds the virtual key code without
            // modifier bits, so Shift or Ctrl with an arrow key still matches these cases.
            if (msg.Msg == 0x100)
            {
                Keys key = (Keys)((int)((IntPtr)msg.WParam));
                switch (key)
                {
                    case Keys.Up:
                        this.MoveFocuedCellToUp(this.SelectMode);
                        return true;

                    case Keys.Down:
                        this.MoveFocuedCellToDown(this.SelectMode);
                        return true;

                    // End and Home select a single row and then break instead of returning, so the
                    // key still reaches base processing. End targets the deepest last row found by
                    // GetLastVisibleRow.
                    case Keys.End:
                        {
                            if (this.Rows.Count > 0)
                            {
                                var lastRow = this.GetLastVisibleRow();
                                this.OnSingleSelectChanging(lastRow);
                            }
                            break;
                        }
                    case Keys.Home:
                        {
                            if (this.Rows.Count > 0)
                            {
                                var firstRow = this.Rows[0];
                                this.OnSingleSelectChanging(firstRow);
                            }
                            break;
                        }
                    // Enter is deliberately not handled here and passes on to base processing.
                    case Keys.Return:
                        break;

                    case Keys.Left:
                        this.MoveFocuedCellToLeft(this.SelectMode);
                        return true;

                    case Keys.Right:
                        this.MoveFocuedCellToRight(this.SelectMode);
                        return true;
                }
            }
            return base.PreProcessMessage(ref msg);
        }

        /// <summary>
        /// Dispatches a mouse press by priority: expand button first, then check box, then
        /// row-image double-click, then state image, then the ordinary click that drives selection,
        /// click events and edit start. Each earlier hit returns before the later checks run.
        /// </summary>
        protected override void MouseDownOnRow(MouseEventArgs e)
        {
            // Focus and last selection are captured before this click changes them; the
            // click-twice edit rule compares against these earlier values.
            OutlineViewRow focusedRow = FocusedRow;
            OutlineViewRow lastOneSelectedRow = this.lastSelectedRow;
            // Any drag selection anchor left over from a previous press is discarded.
            firstDragRowHitTest = null;

            // An expand-button hit only toggles the row; selection and focus do not change.
            OutlineViewRow plusClicked = this.RowPlusClicked(e);
            if (plusClicked != null)
            {
                plusClicked.ToggleInternal(OutlineViewAction.ByMouse);
                return;
            }
            else if (this.CheckBoxes)
            {
                // A check-box click toggles that row, and if the row is selected every other
                // selected row is set to the same new state. Example: three selected rows, one
                // already checked; clicking an unchecked one checks it and the other unchecked
                // row, and RowsChecked reports two rows.
                var row = this.RowCheckClicked(e) as OutlineViewRow;
                if (row != null)
                {
                    // Only rows whose check state really changed are collected, because
                    // RowCheckedChange returns false when a row hides its box, already has the
                    // value, or an ItemCheck handler cancels.
                    var tableViewRowList = new List<TableViewRow>();
                    if (this.RowCheckedChange(row))
                        tableViewRowList.Add(row);

                    if (row.Selected)
                    {
                        OutlineViewRowCollection outlineViewRowCollection = this.SelectedRows;
                        for (int index = 0; index < outlineViewRowCollection.Count; ++index)
                        {
                            OutlineViewRow selectedRow = outlineViewRowCollection[index];
                            if (this.RowCheckedChange(selectedRow, row.Checked))
                                tableViewRowList.Add(selectedRow);
                        }
                    }
                    // One RowsChecked event covers the whole batch; layout is rebuilt and the
                    // control refreshed before returning.
                    if (tableViewRowList.Count > 0)
                        this.OnRowsChecked(new RowsCheckedEventArgs(tableViewRowList.ToArray()));
                    this.GenerateRowRects();
                    base.Refresh();
                    return;
                }
            }

            // The row-image double-click is consumed only when a handler is attached; otherwise
            // the click falls through to normal row handling.
            OutlineViewRow imageClicked = this.RowImageClicked(e);
            if (((imageClicked != null) && (e.Clicks == 2)) && (this.RowImageDoubleClick != null))
            {
                this.OnRowImageDoubleClick(new OutlineViewImageClickEventArgs(imageClicked, 0));
                return;
            }

            // A state-image press raises its mouse-down event and records row and column 0, so
            // MouseUpOnRow can pair the release with this press; selection is left unchanged.
            OutlineViewRow stateImageRow = RowStateImageClicked(e) as OutlineViewRow;
            if (stateImageRow != null)
            {
                this.OnStateImageMouseDown(new OutlineViewMouseEventArgs(e, stateImageRow, 0));
                this.SetLastClickRowImageInfo(stateImageRow, 0);
                return;
            }

            // Row and column under the pointer become the click context used by the rest of this
            // method and by MouseUpOnRow; the column gets its own mouse-down notification when
            // both are found.
            OutlineViewRow clickedRow = this.GetRowAt(e.X, e.Y);
            this.lastClickedRow = clickedRow;
            this.lastFocusedColumnIndex = this.GetColumnIndexAtInternal(e.Location);
            this.focusedCell = this.GetCell(clickedRow, this.lastFocusedColumnIndex);
            if ((this.lastFocusedColumnIndex != -1) && (clickedRow != null))
            {
                this.Columns[this.lastFocusedColumnIndex].OnMouseDownInternal(e, clickedRow);
            }

            if (e.Button == MouseButtons.Left)
            {
                // Left clicks change selection according to SelectMode; other buttons are handled
                // in the else branch.
                switch (base.SelectMode)
                {
                    // Clicking an unselected row (or empty space) selects only it. Clicking an
                    // already selected row just moves focus and clears IsLastClickSelected,
                    // leaving MouseUpOnRow to finish the selection, so a drag can start from a
                    // multi-selection.
                    case MultiSelectMode.Single:
                        if ((clickedRow == null) || !clickedRow.Selected)
                        {
                            this.OnSingleSelectChanging(clickedRow);
                        }
                        else
                        {
                            this.IsLastClickSelected = false;
                            this.RowFocuseChange(clickedRow);
                        }
                        // A double-click toggles expansion only when cell editing is off, so with
                        // CellEdit on a double-click does not open or close the row;
                        // RowDoubleClick is raised either way.
                        if ((e.Clicks == 2) && (clickedRow != null))
                        {
                            if (!this.CellEdit)
                            {
                                clickedRow.ToggleInternal(OutlineViewAction.ByMouse);
                            }
                            this.OnRowDoubleClick(new OutlineViewEventArgs(new OutlineViewRow[] { clickedRow }));
                        }
                        break;

                    // Without an anchor the clicked row becomes the sole selection and the anchor,
                    // with the update bracket holding back the event until it is raised once; with
                    // an anchor, the range from the anchor to the clicked row is selected.
                    case MultiSelectMode.Range:
                        if (this.firstSelectedRow == null)
                        {
                            if (clickedRow != null)
                            {
                                this.BeginUpdateRows();
                                this.UnselectRows();
                                this.selectedRows.Add(clickedRow);
                                this.needRefreshSelectedRows = false;
                                clickedRow.Focused = true;
                                clickedRow.Selected = true;
                                this.SetFocusedCellInternal(clickedRow, this.lastFocusedColumnIndex);
                                this.firstSelectedRow = clickedRow;
                                this.lastSelectedRow = clickedRow;
                                this.EndUpdateRows();
                                this.raise_SelectedIndexChanged(clickedRow, EventArgs.Empty);
                                this.UpdateRows();
                            }
                        }
                        else
                        {
                            this.RowSelecteRange(this.firstSelectedRow, clickedRow);
                        }
                        // Range mode returns here, so none of the click events, cell-image events
                        // or edit checks below run for it.
                        return;

                    // Selective mode only clears IsLastClickSelected; MouseUpOnRow then toggles
                    // the row through RowSelective.
                    case MultiSelectMode.Selective:
                        this.IsLastClickSelected = false;
                        break;
                }
            }
            else
            {
                // Non-left buttons select an unselected row exclusively but keep an existing
                // multi-selection when the clicked row is part of it, only moving focus.
                if (clickedRow != null)
                {
                    if (!clickedRow.Selected)
                    {
                        this.OnSingleSelectChanging(clickedRow);
                    }
                    else
                    {
                        this.RowFocuseChange(clickedRow);
                    }
                }
            }

            // Clicking empty space enters rubber-band row selection; clicking a row starts as an
            // item click and may be refined below.
            this.userMode = (clickedRow == null) ? OutlineViewInternal.EnumTableViewUserMode.RowSelect : OutlineViewInternal.EnumTableViewUserMode.RowItemClicked;
            if (clickedRow != null)
            {
                // The click events follow the selection, as RowDoubleClick does above.
                if ((e.Button == MouseButtons.Left) && (e.Clicks == 2))
                {
                    this.OnCellDoubleClick(new TableViewCellEventArgs(clickedRow, this.lastFocusedColumnIndex));
                }
                else if (e.Button == MouseButtons.Left)
                {
                    this.OnRowClick(new OutlineViewEventArgs(new OutlineViewRow[] { clickedRow }));
                    this.OnCellClick(new TableViewCellEventArgs(clickedRow, this.lastFocusedColumnIndex));
                }
                Rectangle cellBounds = this.GetLabelCellBounds(clickedRow, this.lastFocusedColumnIndex);
                // The cell is null when the column index is negative or the row has fewer cells
                // than that column.
                var cell = (((lastFocusedColumnIndex >= 0)) && (lastFocusedColumnIndex < clickedRow.Cells.Count)) ? clickedRow.Cells[lastFocusedColumnIndex] : null;
                // A press on a cell's small image raises CellImageMouseDown and records the row
                // and column for MouseUpOnRow; the edit checks below are skipped unless
                // CellEditBySmallImageClick allows clicking the image to edit.
                if ((((stateImageRow == null)) && (cell != null)) && this.HasCellImageOnMouse(cell, cellBounds, e))
                {
                    this.OnCellImageMouseDown(new OutlineViewMouseEventArgs(e, clickedRow, lastFocusedColumnIndex));
                    this.SetLastClickRowImageInfo(clickedRow, lastFocusedColumnIndex);
                    if (!this.CellEditBySmallImageClick)
                    {
                        return;
                    }
                }

                // Works out where the click counts as hitting text: bounds covers the measured
                // text and textRect the text area, both after the state image (column 0) and,
                // unless images start edits, the small image.
                if (e.Button == MouseButtons.Left)
                {
                    Rectangle bounds = cellBounds;
                    Rectangle textRect = cellBounds;
                    bool hasFormat = false;
                    TableColumnHeader colHeader = null;
                    if (cell != null)
                    {
                        colHeader = this.Columns[lastFocusedColumnIndex];
                        // Cells with a Format over an array value need the click to be inside the
                        // narrower measured bounds; other cells accept the whole text area.
                        if (!string.IsNullOrEmpty(cell.Format) && (cell.Value is Array))
                        {
                            hasFormat = true;
                        }
                        string str = cell.Text;
                        int width = 0;
                        if (this.lastFocusedColumnIndex == 0)
                        {
                            width += this.GetStateImageOffset(clickedRow);
                        }
                        if (!this.CellEditBySmallImageClick)
                        {
                            width += this.GetSmallImageOffset(cell);
                        }
                        int tw_i = GetStringWidth(str);
                        switch (colHeader.TextAlign)
                        {
                            // Example with a cell at X 0, width 100, text 40 wide and a 20-pixel
                            // image offset: after the 4-pixel margin, bounds spans 24 to 64 and
                            // textRect spans 24 to 100.
                            case HorizontalAlignment.Left:
                                cellBounds.X += 4;
                                cellBounds.Width -= 4;
                                bounds = cellBounds;
                                textRect = cellBounds;
                                if ((tw_i + width < bounds.Width) && !string.IsNullOrEmpty(str))
                                {
                                    bounds.Width = tw_i + width;
                                }
                                bounds.X += width;
                                bounds.Width -= width;
                                textRect.X += width;
                                textRect.Width -= width;
                                break;

                            // Centered text keeps bounds and textRect equal to the full cell.
                            case HorizontalAlignment.Center:
                                break;

                            // Right alignment pushes the measured bounds to the right end of the
                            // cell; when the text does not fit, the whole cell after the margin is
                            // used.
                            case HorizontalAlignment.Right:
                                cellBounds.X += 4;
                                cellBounds.Width -= 4;
                                bounds = cellBounds;
                                textRect = cellBounds;
                                if (((tw_i + width) + 4 < bounds.Width) && !string.IsNullOrEmpty(str))
                                {
                                    bounds.X = bounds.Right - ((tw_i + width) + 4);
                                    bounds.Width = (tw_i + width) + 2;
                                }
                                bounds.X += width;
                                bounds.Width -= width;
                                textRect.X += width;
                                textRect.Width -= width;
                                break;
                        }
                    }
                    // With cell editing on, an edit starts only when the clicked row was already
                    // selected and the click is inside the cell's text area; a click on an
                    // unselected row only selects it.
                    if (this.CellEdit)
                    {
                        if (clickedRow.Selected && cellBounds.Contains(e.Location))
                        {
                            if ((!hasFormat && textRect.Contains(e.Location)) || bounds.Contains(e.Location))
                            {
                                // Edit immediately when EditOnClick is set, for menu-select
                                // columns, or under EditOnTwiceClick when this click is in the
                                // same column as twoLastClickedColumn on a row that was both
                                // focused and last selected before the press; otherwise WaitEdit
                                // defers the edit.
                                if (((EditMode & EnumTableViewEditMove.EditOnClick) == EnumTableViewEditMove.EditOnClick)
                                    || (((EditMode & EnumTableViewEditMove.EditOnTwiceClick) == EnumTableViewEditMove.EditOnTwiceClick) && (this.lastFocusedColumnIndex == this.twoLastClickedColumn) && clickedRow.Equals(focusedRow) && clickedRow.Equals(lastOneSelectedRow))
                                    || (colHeader is TableMenuSelectColumnHeader))
                                {
                                    this.Edit();
                                    if (this.Editing != EnumEditStatus.None)
                                    {
                                        // After an edit starts, the item-clicked flag is added to
                                        // userMode, except for a text-box editor over a numeric
                                        // cell.
                                        if (((this.editColumn is TableTextBoxColumnHeader) && (this.editColumn.Index >= 0)) && (this.editRow != null))
                                        {
                                            if (!(this.editRow.Cells[this.editColumn.Index] is TableViewRow.NumericTableViewCell))
                                            {
                                                this.userMode |= OutlineViewInternal.EnumTableViewUserMode.RowItemClicked;
                                            }
                                        }
                                        else
                                        {
                                            this.userMode |= OutlineViewInternal.EnumTableViewUserMode.RowItemClicked;
                                        }
                                    }
                                    else
                                    {
                                        this.userMode = OutlineViewInternal.EnumTableViewUserMode.RowItemClicked;
                                    }
                                }
                                else
                                {
                                    this.WaitEdit(string.Empty);
                                    if (this.Editing != EnumEditStatus.None)
                                    {
                                        this.userMode = OutlineViewInternal.EnumTableViewUserMode.RowItemClicked;
                                    }
                                }
                            }
                            else
                            {
                                this.userMode = OutlineViewInternal.EnumTableViewUserMode.RowItemClicked;
                            }
                        }
                        else
                        {
                            // A click on an already-selected row outside its cell turns into
                            // rubber-band selection.
                            this.userMode = OutlineViewInternal.EnumTableViewUserMode.RowSelect;
                        }
                    }
                    else
                    {
                        // Without cell editing, only the position decides whether this is an item
                        // click or rubber-band selection.
                        this.userMode = cellBounds.Contains(e.Location) ? OutlineViewInternal.EnumTableViewUserMode.RowItemClicked : OutlineViewInternal.EnumTableViewUserMode.RowSelect;
                    }
                }
            }
            // Rubber-band mode anchors the drag at the press point, forgets the last selected row
            // so the first drag step always selects, and cancels any pending edit state.
            if (this.userMode == OutlineViewInternal.EnumTableViewUserMode.RowSelect)
            {
                this.firstDragRowHitTest = this.HitTest(this.lastClickedPoint);
                this.lastSelectedRow = null;
                this.Editing = EnumEditStatus.None;
            }
        }

        /// <summary>
        /// Completes the click started in MouseDownOnRow, but only when no editor is open: image
        /// clicks are paired with their presses, then pending selection is applied, or a drag
        /// selection is finished.
        /// </summary>
        protected override void MouseUpOnRow(MouseEventArgs e)
        {
            if (this.Editing == EnumEditStatus.None)
            {
                // Stays true unless an image-click handler sets CancelChangeRowSelectState, which
                // skips the pending selection step below.
                bool isEventRaised = true;
                OutlineViewRow stateImage = this.RowStateImageClicked(e) as OutlineViewRow;
                if (stateImage != null)
                {
                    // The state-image click counts only when press and release hit the same row's
                    // state image; a single left click raises StateImageClicked, and
                    // StateImageMouseUp follows for any button.
                    if (this.IsSameLastClickRowImageInfo(stateImage, 0))
                    {
                        if ((e.Button == MouseButtons.Left) && (e.Clicks == 1))
                        {
                            OutlineViewImageClickEventArgs args = new OutlineViewImageClickEventArgs(stateImage, 0);
                            this.OnStateImageClicked(args);
                            if (args.CancelChangeRowSelectState)
                            {
                                isEventRaised = false;
                            }
                        }
                        this.OnStateImageMouseUp(new OutlineViewMouseEventArgs(e, stateImage, 0));
                    }
                    this.SetLastClickRowImageInfo(stateImage, 0);
                }
                // Row and column are taken at the release point, not the press point.
                OutlineViewRow rowAt = this.GetRowAt(e.X, e.Y);
                int index = this.GetColumnIndexAtInternal(e.Location);
                // A cell-image click needs the press to have been on the same row and focused
                // column and the release to be on that cell's image; a single click raises
                // CellImageClick and a double click CellImageDoubleClick.
                if ((stateImage == null) && this.IsSameLastClickRowImageInfo(rowAt, this.lastFocusedColumnIndex))
                {
                    Rectangle cellBounds = this.GetLabelCellBounds(rowAt, this.lastFocusedColumnIndex);
                    if (this.HasCellImageOnMouse(rowAt.Cells[this.lastFocusedColumnIndex], cellBounds, e))
                    {
                        if (e.Button == MouseButtons.Left)
                        {
                            OutlineViewImageClickEventArgs args = new OutlineViewImageClickEventArgs(rowAt, this.lastFocusedColumnIndex);
                            if (e.Clicks == 1)
                            {
                                this.OnCellImageClick(args);
                            }
                            else if (e.Clicks == 2)
                            {
                                this.OnCellImageDoubleClick(args);
                            }
                            if (args.CancelChangeRowSelectState)
                            {
                                isEventRaised = false;
                            }
                        }
                        this.OnCellImageMouseUp(new OutlineViewMouseEventArgs(e, rowAt, this.lastFocusedColumnIndex));
                        this.SetLastClickRowImageInfo(rowAt, 0);
                    }
                }
                // IsLastClickSelected false means MouseDownOnRow left the selection for the
                // release to decide.
                if (isEventRaised && !this.IsLastClickSelected)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        switch (base.SelectMode)
                        {
                            // Releasing on a selected row narrows the selection to it; releasing
                            // on an unselected row, after the press changed nothing, only moves
                            // focus.
                            case MultiSelectMode.Single:
                                if (rowAt != null)
                                {
                                    if (rowAt.Selected)
                                    {
                                        this.OnSingleSelectChanging(rowAt);
                                    }
                                    else
                                    {
                                        this.RowFocuseChange(rowAt);
                                    }
                                }
                                break;

                            // Selective mode toggles the released-on row here, which is what makes
                            // Ctrl-style toggling happen on release.
                            case MultiSelectMode.Selective:
                                if (rowAt != null)
                                {
                                    this.RowSelective(rowAt);
                                }
                                break;
                        }
                    }
                    // The focused cell follows the column under the release point, and the click
                    // is marked as handled.
                    this.SetFocusedCellInternal(this.FocusedRow, index);
                    this.IsLastClickSelected = true;
                }
                else if ((this.userMode == OutlineViewInternal.EnumTableViewUserMode.RowSelect) || ((this.userMode & OutlineViewInternal.EnumTableViewUserMode.CellSelect) == OutlineViewInternal.EnumTableViewUserMode.CellSelect))
                {
                    // Ends a cell drag selection by stopping the auto-scroll timer if it is still
                    // running.
                    if (((this.userMode & OutlineViewInternal.EnumTableViewUserMode.CellSelect) == OutlineViewInternal.EnumTableViewUserMode.CellSelect) && this.duringTimerSelectExecution)
                    {
                        this.StopSelectItemAutoScroll();
                    }
                    if (rowAt != null)
                    {
                        this.SetFocusedRowInternal(rowAt);
                        this.lastFocusedColumnIndex = index;
                        this.SetFocusedCellInternal(this.FocusedRow, index);
                    }
                    // When DragSelectionProcessing is on, the event was raised during the drag
                    // itself, so it is not raised again here.
                    if (!this.DragSelectionProcessing)
                    {
                        this.OnSelectedIndexChanged(EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Handles a press on a column resize grip. Visible columns are paired with columnSizeRects
        /// from the end of both lists, so the rectangles must be in visible-column order; walking
        /// from the right means that where grips overlap, the rightmost column wins.
        /// </summary>
        protected override bool MouseDownColumnWidthScale(MouseEventArgs e)
        {
            int visibleIndex = 0;
            for (int i = 0; i < Columns.Count; i++)
            {
                int revI = Columns.Count - (i + 1);
                TableColumnHeader header = Columns[revI];
                if (header.Visible)
                {
                    // Only resizable columns with the Slide scale style respond to their grip.
                    if ((columnSizeRects[(this.columnSizeRects.Length - 1) - visibleIndex].Contains(e.Location) && header.WidthResizable) && (header.ScaleStyle == EnumColumnScaleStyle.Slide))
                    {
                        // A left double-click on the grip sizes the column to its content through
                        // GetAdjustColumWidth, then recomputes scroll bars and column rectangles
                        // and repaints at once.
                        if (((e.Clicks == 2) && (e.Button == MouseButtons.Left)))
                        {
                            int adjustedWidth = this.GetAdjustColumWidth(header);
                            header.Width = adjustedWidth;
                            AdjustScrollbars();
                            this.GenerateColumnRects();
                            Invalidate(headerRect);
                            Invalidate(this.RowsRect);
                            Update();
                            return true;
                        }
                        // A single press starts interactive scaling, remembering the starting
                        // width and column index for the mouse-move handling; returning true tells
                        // the caller the press was consumed.
                        this.userMode = OutlineViewInternal.EnumTableViewUserMode.ColumnScale;
                        this.colScaleWidth = header.Width;
                        this.scaledCol = header.Index;
                        return true;
                    }
                    visibleIndex++;
                }
            }
            return false;
        }

        /// <summary>
        /// Tracks the hovered row and drives rubber-band selection while the mouse button is held.
        /// </summary>
        protected override void MouseMoveOnRow(MouseEventArgs e)
        {
            if (RowTracking || HotTracking)
            {
                var hoverdRow = GetRowAt(e.X, e.Y);
                // Hover changes only when the pointer reaches a different row; moving into empty
                // space keeps the previous hovered row.
                if (hoverdRow != null && hoverdRow != HoveredRow)
                {
                    if (HoveredRow != null)
                    {
                        var visibleBounds = GetVisibleRowBounds(HoveredRow);
                        if (!object.Equals(visibleBounds, Rectangle.Empty))
                            Invalidate(visibleBounds);
                    }

                    // The old hovered row is repainted through its on-screen bounds;
                    // lastRowHovered stores the new row's index in the flattened visible order.
                    hoverdRow.Hovered = true;
                    this.lastRowHovered = hoverdRow.GetAllVisibleIndex();
                    var visibleBounds2 = GetVisibleRowBounds(HoveredRow);
                    if (!object.Equals(visibleBounds2, Rectangle.Empty))
                        Invalidate(visibleBounds2);
                }
            }
            // Rubber-band selection runs only while the mouse is captured, multi-selection is
            // allowed, and the press was on empty space.
            if (this.Capture && this.MultiSelect && (this.userMode == OutlineViewInternal.EnumTableViewUserMode.RowSelect))
            {
                // With auto-scroll, selection is driven by the timer started in
                // SelectCellByMouseMove instead of by move events.
                if (this.MouseSelectAutoScroll)
                {
                    this.SelectCellByMouseMove(e);
                }
                else
                {
                    Rectangle newRectangle = this.GetRubberBandRectangle(lastClickedPoint, e.Location);
                    // DrawReversibleFrame inverts screen pixels, so drawing the previous rectangle
                    // again erases it before the selection changes and the new frame is drawn.
                    if ((!object.Equals(this.xorRectangle, Rectangle.Empty) && !object.Equals(this.xorRectangle, newRectangle)))
                    {
                        ControlPaint.DrawReversibleFrame(xorRectangle, SystemColors.Control, FrameStyle.Dashed);
                    }
                    this.OnMouseMoveRowSelection(e);
                    this.IsLastClickSelected = true;
                    if (!object.Equals(this.xorRectangle, newRectangle))
                    {
                        ControlPaint.DrawReversibleFrame(newRectangle, SystemColors.Control, FrameStyle.Dashed);
                        this.xorRectangle = newRectangle;
                    }
                }
            }
        }

        /// <summary>
        /// The wheel scrolls the vertical bar when it is visible or when vertical scrolling is not
        /// enabled in ScrollBars; otherwise the horizontal bar scrolls if visible.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (e.Delta > 0)
            {
                if (this.vscrollBar.Visible || ((ScrollBars & OutlineViewScrollBars.Vertical) != OutlineViewScrollBars.Vertical))
                {
                    // The step is SmallChange times Delta/100, truncated: one notch of Delta 120
                    // with SmallChange 1 moves 1 row. AdjustScrollbars sets SmallChange to 0 when
                    // all rows fit, so the wheel then moves nothing.
                    int val = this.vscrollBar.Value - ((int)(this.vscrollBar.SmallChange * (((double)e.Delta) * 0.01)));
                    this.SetScrollBarValue(this.vscrollBar, val);
                }
                else if (this.hscrollBar.Visible)
                {
                    int val = this.HScrollValue - ((int)(this.hscrollBar.SmallChange * (((double)e.Delta) * 0.01)));
                    this.HScrollValue = val;
                }
            }
            else if ((e.Delta < 0))
            {
                if ((this.vscrollBar.Visible || ((base.ScrollBars & OutlineViewScrollBars.Vertical) != OutlineViewScrollBars.Vertical)))
                {
                    // The same formula serves downward motion: Delta -120 gives value minus
                    // (int)(-1.2), i.e. one row further down.
                    int val = this.vscrollBar.Value - ((int)(vscrollBar.SmallChange * (((double)e.Delta) * 0.01)));
                    this.SetScrollBarValue(this.vscrollBar, val);
                }
                else if (this.hscrollBar.Visible)
                {
                    int val = this.HScrollValue - ((int)(hscrollBar.SmallChange * (((double)e.Delta) * 0.01)));
                    this.HScrollValue = val;
                }
            }
        }

        /// <summary>
        /// Runs on each drag-over notification: auto-scroll, find the row under the pointer, run
        /// the auto-expand timer, compute move state and effect, then repaint only the old and new
        /// drop rows when something changed.
        /// </summary>
        protected override void OnDragOver(DragEventArgs drgevent)
        {
            bool stateChanged = false;

            var oldStyle = this.RowMoveState;
            OutlineViewRow oldItem = this.ItemDropRow as OutlineViewRow;
            Point clientPoint = this.PointToClient(new Point(drgevent.X, drgevent.Y));

            stateChanged = this.DoDragAutoScroll(clientPoint.X, clientPoint.Y);

            // Points outside the rows area have no drop row, which also stops the auto-expand
            // timer.
            OutlineViewRow currentItem = this.RowsRect.Contains(clientPoint) ? this.GetRowAt(clientPoint) : null;

            // DoDragAutoExpand runs before ItemDropRow and RowMoveState are updated, so it
            // compares against the previous drop row and sees the move state from the previous
            // notification.
            DoDragAutoExpand(currentItem, oldItem);

            this.ItemDropRow = currentItem;

            // The move state decides whether the drop highlights the row (Child) or draws an
            // insert line (Insert, Parent) in the next paint.
            this.RowMoveState = this.GetDragDropStyle(drgevent, currentItem, clientPoint);

            drgevent.Effect = this.GetDragDropEffect(drgevent, currentItem);
            base.OnDragOver(drgevent);

            // Only the rows that were and are now the drop target are flagged in redrawRows before
            // UpdateRows, so unrelated rows are not repainted during the drag.
            if ((stateChanged || !object.Equals(oldItem, this.ItemDropRow)) || (oldStyle != this.RowMoveState))
            {
                for (int i = 0; i < this.visibleRows.Count; i++)
                {
                    if (object.Equals(this.visibleRows[i], oldItem))
                    {
                        this.redrawRows[i] = true;
                        break;
                    }
                }
                for (int i = 0; i < this.visibleRows.Count; i++)
                {
                    if (object.Equals(this.visibleRows[i], this.ItemDropRow))
                    {
                        this.redrawRows[i] = true;
                        break;
                    }
                }
                this.UpdateRows();
            }
        }

        /// <summary>
        /// Rows auto-expanded during the drag stay expanded after a drop; only the list of them is
        /// cleared.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            if ((this.autoExpandedRowList != null) && (this.autoExpandedRowList.Count > 0))
            {
                this.autoExpandedRowList.Clear();
            }
        }

        /// <summary>
        /// When the drag leaves the control, rows it auto-expanded are collapsed again, including
        /// their subtrees, before the base handler runs.
        /// </summary>
        protected override void OnDragLeave(EventArgs e)
        {
            if ((this.autoExpandedRowList != null) && (this.autoExpandedRowList.Count > 0))
            {
                this.CollapseAll(this.autoExpandedRowList);
                this.autoExpandedRowList.Clear();
            }
            base.OnDragLeave(e);
        }

        /// <summary>
        /// Requires rows to exist; Initialize calls this after creating the collection.
        /// </summary>
        protected override void AttachEvents()
        {
            this.rows.MouseDown += new MouseEventHandler(base.OnSubControlMouseDown);
            this.Columns.WidthResized += new ColumnWidthChangedEventHandler(this.OnColumnWidthResize);
        }

        protected override void DetachEvents()
        {
            this.rows.MouseDown -= new MouseEventHandler(base.OnSubControlMouseDown);
            this.Columns.WidthResized -= new ColumnWidthChangedEventHandler(this.OnColumnWidthResize);
            this.hscrollBar.ValueChanged -= new EventHandler(this.OnHScroll);
            this.vscrollBar.ValueChanged -= new EventHandler(this.OnVScroll);
        }

        /// <summary>
        /// Obsolete bridge to ScrollBars: each requested scroll-bar flag is flipped with XOR only
        /// when the requested state differs from what outlineViewStyle records, e.g. asking to show
        /// the horizontal bar while that flag is already set changes nothing.
        /// </summary>
        [Obsolete("ScrollBarsプロパティを使用してください。")]
        public void SetOutlineViewStyle(EnumOutlineViewStyles flag, bool value)
        {
            if ((flag & EnumOutlineViewStyles.ShowHorizontalScrollBar) == EnumOutlineViewStyles.ShowHorizontalScrollBar)
            {
                if (value)
                {
                    this.ScrollBars = ((this.outlineViewStyle & flag) > 0) ? this.ScrollBars : (this.ScrollBars ^ OutlineViewScrollBars.Horizontal);
                }
                else
                {
                    this.ScrollBars = ((this.outlineViewStyle & flag) > 0) ? (this.ScrollBars ^ OutlineViewScrollBars.Horizontal) : this.ScrollBars;
                }
            }
            if ((flag & EnumOutlineViewStyles.ShowVerticalScrollBar) == EnumOutlineViewStyles.ShowVerticalScrollBar)
            {
                if (value)
                {
                    this.ScrollBars = ((this.outlineViewStyle & flag) > 0) ? this.ScrollBars : (this.ScrollBars ^ OutlineViewScrollBars.Vertical);
                }
                else
                {
                    this.ScrollBars = ((this.outlineViewStyle & flag) > 0) ? (this.ScrollBars ^ OutlineViewScrollBars.Vertical) : this.ScrollBars;
                }
            }
        }

        public void CollapseAll()
        {
            this.CollapseAll(this.rows);
        }

        /// <summary>
        /// Collapses each given row with its subtree, then resizes the scroll bars and repaints;
        /// used both for CollapseAll and for undoing drag auto-expansion.
        /// </summary>
        private void CollapseAll(List<OutlineViewRow> collapseRows)
        {
            for (int i = 0; i < collapseRows.Count; i++)
            {
                collapseRows[i].CollapseAll();
            }
            this.AdjustScrollbars();
            base.Invalidate();
        }

        /// <summary>
        /// Expands every root row with its subtree, then resizes the scroll bars for the larger row
        /// count and repaints.
        /// </summary>
        public void ExpandAll()
        {
            for (int i = 0; i < this.rows.Count; i++)
            {
                this.rows[i].ExpandAll();
            }
            this.AdjustScrollbars();
            base.Invalidate();
        }

        /// <summary>
        /// True only while a lock is held and it was taken for exactly this event name.
        /// </summary>
        internal bool IsEventLocked(string eventName)
        {
            if (((this.eventLockObject == null) || !string.Equals(this.eventLockName, eventName)))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// First come, first served: while another object holds the lock, the call is ignored
        /// rather than queued.
        /// </summary>
        internal void EventLock(object lockObject, string eventName)
        {
            if (this.eventLockObject == null)
            {
                this.eventLockObject = lockObject;
                this.eventLockName = eventName;
            }
        }

        /// <summary>
        /// Releases only when both the holder and the event name match the ones that took the lock.
        /// </summary>
        internal void EventUnLock(object lockObject, string eventName)
        {
            if (object.Equals(this.eventLockObject, lockObject) && string.Equals(this.eventLockName, eventName))
            {
                this.ResetEventLock();
            }
        }

        internal void ResetEventLock()
        {
            this.eventLockObject = null;
            this.eventLockName = "";
        }

        /// <summary>
        /// Linear search over the buttons recorded by the last layout; the first rectangle
        /// containing the point wins, and null means no button was hit.
        /// </summary>
        private OutlineViewRow RowPlusClicked(MouseEventArgs e)
        {
            for (int i = 0; i < this.pmRects.Count; i++)
            {
                OutlineViewInternal.ExpandButtonRects rects = this.pmRects[i];
                if (rects.BottunRect.Contains(e.Location))
                {
                    return rects.Row;
                }
            }
            return null;
        }

        /// <summary>
        /// Walks visible rows and, recursively, children of expanded rows, leaving in mwid the
        /// widest content found for the column; hidden rows and their subtrees are skipped, and
        /// nothing happens for a negative column or an empty list.
        /// </summary>
        protected void AutoSetColWidth(OutlineViewRowCollection rows, ref int mwid, ref int twid, int columnIndex)
        {
            if (columnIndex >= 0 && rows.Count > 0)
            {
                // The indent is taken from the first row's level, which applies to the whole
                // sibling list since siblings share a level.
                int ind = this.indent * rows[0].Level;
                for (int i = 0; i < rows.Count; i++)
                {
                    OutlineViewRow row = rows[i];
                    if (row.Visible)
                    {
                        twid = 0;
                        // Column 0 adds text, row image, state image, edge buffer, indent and
                        // check box. Example with level 2, indent 19, EdgeBuffer 20, text 50 and
                        // no images or boxes: 50 + 20 + 38 + 5 padding = 113.
                        if (columnIndex == 0)
                        {
                            twid = this.GetStringWidth(row.Text);
                            twid += (row.ImageIndex >= 0) ? (base.DefaultImageSize.Width + this.DefaultDrawImageOffset) : 0;
                            twid += (row.StateImageIndex >= 0) ? (base.DefaultImageSize.Width + this.DefaultDrawImageOffset) : 0;
                            twid += this.EdgeBuffer + ind;
                            twid += this.CheckBoxes ? (base.DefaultImageSize.Width + this.DefaultDrawImageOffset) : 0;
                        }
                        else if (columnIndex < row.Cells.Count)
                        {
                            TableViewRow.TableViewCell cell = row.Cells[columnIndex];
                            twid = this.GetStringWidth(cell.Text);
                            twid += (cell.ImageIndex >= 0) ? (base.DefaultImageSize.Width + this.DefaultDrawImageOffset) : 0;
                        }
                        twid += 5;
                        if (twid > mwid)
                        {
                            mwid = twid;
                        }
                        // Only expanded children take part, since collapsed ones are not shown.
                        if ((row.Rows.Count > 0) && row.IsExpanded)
                        {
                            this.AutoSetColWidth(row.Rows, ref mwid, ref twid, columnIndex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fast clear using the cache: only rows listed in selectedRows are reset, so this is valid
        /// only while needRefreshSelectedRows is false.
        /// </summary>
        protected override void UnselectRows()
        {
            ++base.updateHoldLevel;
            for (int i = 0; i < this.selectedRows.Count; i++)
            {
                this.selectedRows[i].Selected = false;
            }
            this.selectedRows.Clear();
            --base.updateHoldLevel;
        }

        /// <summary>
        /// Full clear for a stale cache: resets Selected on every row of the subtree, depth-first,
        /// without touching selectedRows; callers clear that collection themselves.
        /// </summary>
        private void UnselectRows(OutlineViewRowCollection items)
        {
            ++base.updateHoldLevel;
            for (int i = 0; i < items.Count; i++)
            {
                OutlineViewRow row = items[i];
                this.UnselectRows(row.Rows);
                row.Selected = false;
            }
            --base.updateHoldLevel;
        }

        /// <summary>
        /// Clears the cell selection using the selectedCells cache, so it reaches only cells
        /// recorded there.
        /// </summary>
        protected override void UnselectCells()
        {
            ++base.updateHoldLevel;
            for (int i = 0; i < this.selectedCells.Count; i++)
            {
                this.selectedCells[i].Selected = false;
            }
            this.selectedCells.Clear();
            --base.updateHoldLevel;
        }

        /// <summary>
        /// Clears every cell in the whole tree without relying on the cache; used when
        /// needRefreshSelectedCells says the cache is stale.
        /// </summary>
        protected override void ForcedUnselectCells()
        {
            ++base.updateHoldLevel;
            for (int i = 0; i < this.Rows.Count; i++)
            {
                this.UnselectCells(this.Rows[i]);
            }
            --base.updateHoldLevel;
        }

        private void UnselectCells(OutlineViewRow item)
        {
            ++base.updateHoldLevel;
            for (int i = 0; i < item.Cells.Count; i++)
            {
                item.Cells[i].Selected = false;
            }
            for (int j = 0; j < item.Rows.Count; j++)
            {
                this.UnselectCells(item.Rows[j]);
            }
            --base.updateHoldLevel;
        }

        /// <summary>
        /// Scrolls the minimum amount to bring a row fully into view and returns whether it
        /// scrolled; callers repaint themselves only when it returns false.
        /// </summary>
        protected override bool MakeRowVisible(TableViewRow row)
        {
            bool adjusted = false;
            OutlineViewRow outlineRow = row as OutlineViewRow;
            if ((this.rows != null) && (outlineRow != null))
            {
                int top = this.vscrollBar.Value;
                // Only whole rows count here: a 183-pixel area with RowHeight 20 holds 9.
                int canDrawCount = (base.RowsRect.Height - base.hsize) / base.RowHeight;
                // A negative index means the row is not part of the visible order, for example
                // inside a collapsed parent, and nothing is scrolled.
                int index = outlineRow.GetAllVisibleIndex();
                if (index >= 0)
                {
                    int relative = index - top;

                    int newTop = top;
                    // Example with top 10 and 8 drawable rows: row 20 gives relative 10, so top
                    // becomes 10 + 3 = 13 and row 20 becomes the last full row; row 5 gives
                    // relative -5 and top becomes 5.
                    if ((relative + 1) > canDrawCount)
                    {
                        adjusted = true;
                        newTop = newTop + Math.Abs((relative + 1) - canDrawCount);
                    }
                    else if (relative < 0)
                    {
                        adjusted = true;
                        newTop = newTop - Math.Abs(relative);
                    }

                    if (adjusted)
                    {
                        int max = this.vscrollBar.Maximum;
                        int min = this.vscrollBar.Minimum;
                        // The new top is clamped between the scroll bar's Minimum and Maximum.
                        newTop = Math.Min(max, Math.Max(min, newTop));
                        this.vscrollBar.Value = newTop;
                    }
                }
            }
            return adjusted;
        }

        /// <summary>
        /// Scrolls vertically to the owner row, then horizontally through the base class; returns
        /// true if either scroll happened.
        /// </summary>
        protected override bool MakeCellVisible(TableViewRow.TableViewCell cell)
        {
            bool adjusted = false;
            adjusted = this.MakeRowVisible(cell.Owner);
            adjusted |= base.MakeCellVisible(cell);
            return adjusted;
        }

        /// <summary>
        /// Brings the focused row, not the whole selection, into view; returns false when rows do
        /// not exist yet or nothing is focused.
        /// </summary>
        protected override bool MakeSelectedVisible()
        {
            if (rows != null)
            {
                TableViewRow tableViewRow = base.FocusedRow;
                if (tableViewRow != null)
                {
                    return this.MakeRowVisible(tableViewRow);
                }
            }
            return false;
        }

        /// <summary>
        /// Sizes and places both scroll bars from the total column width and the number of visible
        /// rows. The horizontal bar is decided first assuming a vertical bar, the vertical bar then
        /// using that result, and the horizontal bar again once the real vertical width is known.
        /// </summary>
        public override void AdjustScrollbars()
        {
            if (this.Scrollable)
            {
                bool vertVisible = false;
                TableColumnHeaderCollection Columns = this.Columns;

                // Skipped entirely while a column is being scaled and there are no rows, so the
                // bars do not jump during the resize.
                if ((rows.Count > 0) || ((Columns.Count > 0) && ((this.userMode & OutlineViewInternal.EnumTableViewUserMode.ColumnScale) != OutlineViewInternal.EnumTableViewUserMode.ColumnScale)))
                {
                    var rect = this.ClientRectangle;
                    // Total content width, including the row header when one is shown.
                    this.allColsWidth = Math.Max(this.GetAllColumnWidth(), 0);
                    if (this.RowHeaderStyle != ColumnHeaderStyle.None)
                    {
                        this.allColsWidth += this.RowHeaderWidth;
                    }
                    // Counts every row that can appear on screen: each visible root plus its
                    // visible descendants under expanded parents.
                    int allRowCount = 0;
                    for (var i = 0; i < this.rows.Count; i++)
                    {
                        var row = this.rows[i];
                        if (row.Visible)
                        {
                            allRowCount += (1 + row.GetVisibleRowCount(true));
                        }
                    }
                    this.allRowsHeight = RowHeight * allRowCount;
                    // The first pass assumes both bars take space; the checks below reduce vsize
                    // and hsize to 0 when a bar is hidden.
                    this.vsize = this.vscrollBar.Width;
                    this.hsize = this.hscrollBar.Height;

                    this.hscrollBar.Maximum = this.allColsWidth;
                    this.hscrollBar.Left = rect.Left + borderWidth;
                    this.hscrollBar.Width = rect.Width - vsize - borderWidth * 2;
                    this.hscrollBar.Top = rect.Top + rect.Height - hscrollBar.Height - borderWidth;

                    // The horizontal bar is needed when ForcedHorizontal is set or columns are
                    // wider than the client width minus borders and the vertical bar; it is
                    // actually shown only when the Horizontal flag is set. The variable
                    // vertVisible carries that decision for hscrollBar.
                    if (((ScrollBars & OutlineViewScrollBars.ForcedHorizontal) == OutlineViewScrollBars.ForcedHorizontal) || (this.allColsWidth > rect.Width - this.borderWidth * 2 - vsize))
                    {
                        if ((this.ScrollBars & OutlineViewScrollBars.Horizontal) == OutlineViewScrollBars.Horizontal)
                        {
                            vertVisible = true;
                            this.hsize = this.hscrollBar.Height;
                        }
                        else
                        {
                            vertVisible = false;
                            this.hsize = 0;
                        }
                    }
                    else
                    {
                        // When columns fit, the horizontal position resets to 0 so no content
                        // stays scrolled off to the left.
                        vertVisible = false;
                        this.HScrollValue = 0;
                        this.hsize = 0;
                    }

                    // Whole rows that fit below the header and above a horizontal bar.
                    int canDrawCount = (int)Math.Floor((double)(RowsRect.Height - hsize) / RowHeight);
                    // With 50 rows and 10 drawable rows, Maximum 49 and LargeChange 10 let the
                    // WinForms scroll bar reach at most 49 - 10 + 1 = 40, which shows rows 40 to
                    // 49 as the last page.
                    this.vscrollBar.Maximum = allRowCount - 1 > 0 ? allRowCount - 1 : 0;
                    // SmallChange 0 when every row fits makes arrow clicks and the mouse wheel
                    // move nothing.
                    this.vscrollBar.SmallChange = allRowCount - canDrawCount > 0 ? 1 : 0;
                    this.vscrollBar.LargeChange = canDrawCount > 0 ? canDrawCount : 0;
                    this.vscrollBar.Left = rect.Left + rect.Width - vscrollBar.Width - this.borderWidth;
                    this.vscrollBar.Top = rect.Top + this.borderWidth;
                    this.vscrollBar.Height = rect.Height - (this.hsize + this.borderWidth * 2);

                    // The vertical bar appears when ForcedVertical is set or the rows are taller
                    // than the area left after header, borders and horizontal bar, and only if the
                    // Vertical flag permits it; otherwise it hides and the view returns to the
                    // top.
                    if (((ScrollBars & OutlineViewScrollBars.ForcedVertical) == OutlineViewScrollBars.ForcedVertical) || (allRowsHeight > rect.Height - this.headerBuffer - this.borderWidth * 2 - this.hsize))
                    {
                        if ((this.ScrollBars & OutlineViewScrollBars.Vertical) == OutlineViewScrollBars.Vertical)
                        {
                            this.vscrollBar.Show();
                            this.vsize = this.vscrollBar.Width;
                        }
                        else
                        {
                            this.vscrollBar.Hide();
                            this.vsize = 0;
                        }
                    }
                    else
                    {
                        this.vscrollBar.Hide();
                        this.VScrollValue = 0;
                        this.vsize = 0;
                    }

                    // The horizontal bar is re-laid out now that vsize is final, and its need is
                    // checked again, since hiding the vertical bar can make columns fit.
                    this.hscrollBar.LargeChange = rect.Width - this.vsize - this.borderWidth * 2 > 0 ? rect.Width - this.vsize - this.borderWidth * 2 : 0;
                    this.hscrollBar.Width = rect.Width - this.vsize - this.borderWidth * 2;
                    this.hscrollBar.Top = rect.Top + rect.Height - hscrollBar.Height - this.borderWidth;

                    if (((ScrollBars & OutlineViewScrollBars.ForcedHorizontal) == OutlineViewScrollBars.ForcedHorizontal) || (this.allColsWidth > rect.Width - this.borderWidth * 2 - this.vsize))
                    {
                        if ((this.ScrollBars & OutlineViewScrollBars.Horizontal) == OutlineViewScrollBars.Horizontal)
                        {
                            vertVisible = true;
                        }
                        else
                        {
                            vertVisible = false;
                        }
                    }
                    else
                    {
                        vertVisible = false;
                        this.HScrollValue = 0;
                        this.hsize = 0;
                    }

                    if (vertVisible)
                    {
                        this.hscrollBar.Show();
                    }
                    else
                    {
                        this.hscrollBar.Hide();
                    }

                    this.hscrollBar.Invalidate();
                    this.vscrollBar.Invalidate();
                    // Passes the final row count on to CalcCanDrawRowCount.
                    this.CalcCanDrawRowCount(allRowCount);
                }
            }
            else
            {
                // Non-scrollable controls leave sizing to the base class and report zero rows.
                base.AdjustScrollbars();
                this.CalcCanDrawRowCount(0);
            }
        }

        /// <summary>
        /// A valueIndex of -1 is passed when no value index is given.
        /// </summary>
        public void Edit(OutlineViewRow row, int cellIndex)
        {
            base.Edit(row, cellIndex, -1);
        }
        public void Edit(OutlineViewRow row, int cellIndex, int valueIndex)
        {
            base.Edit(row, cellIndex, valueIndex);
        }
        #endregion
        #region 非公開メソッド

        /// <summary>
        /// Hidden overloads taking any TableViewRow; they forward unchanged to the base edit.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public void Edit(TableViewRow row, int cellIndex)
        {
            base.Edit(row, cellIndex, -1);
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public void Edit(TableViewRow row, int cellIndex, int valueIndex)
        {
            base.Edit(row, cellIndex, valueIndex);
        }

        /// <summary>
        /// Walks the NextVisibleRow chain from the first root, counting steps, so cost grows with
        /// the index. Index 0 returns the first root; an index past the end, or a negative one,
        /// walks off the chain and returns null.
        /// </summary>
        internal OutlineViewRow GetVisibleRowFromIndex(int index)
        {
            OutlineViewRow row = null;
            if (this.Rows.Count > 0)
            {
                row = this.Rows[0];
                int top = 0;
                while (row != null)
                {
                    if (top == index)
                    {
                        break;
                    }
                    row = row.NextVisibleRow;
                    top++;
                }
            }
            return row;
        }

        /// <summary>
        /// The row at the top of the view according to the vertical scroll value, found by the same
        /// walk.
        /// </summary>
        internal OutlineViewRow GetTopItemInternal()
        {
            return this.GetVisibleRowFromIndex(vscrollBar.Value);
        }

        /// <summary>
        /// Descends from the roots through the last child of each expanded parent: with last root R
        /// expanded over children A and B, B collapsed, the result is B. An empty tree returns
        /// null.
        /// </summary>
        public OutlineViewRow GetLastVisibleRow()
        {
            OutlineViewRow lastRow = null;
            OutlineViewRowCollection rows = this.Rows;
            while (rows.Count > 0)
            {
                lastRow = rows[rows.Count - 1];
                if (!lastRow.IsExpanded || (lastRow.Rows.Count == 0))
                {
                    break;
                }
                rows = lastRow.Rows;
            }
            return lastRow;
        }

        /// <summary>
        /// Searches the icon rectangles recorded during the last paint; null when the point is on
        /// no drawn icon.
        /// </summary>
        protected virtual OutlineViewRow RowImageClicked(MouseEventArgs e)
        {
            foreach (DictionaryEntry entry in this.rowImageRects)
            {
                Rectangle key = (Rectangle)entry.Key;
                if (key.Contains(e.Location))
                {
                    return (OutlineViewRow)entry.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// True when parent is any ancestor of child, found by walking up the Parent chain. A null
        /// child gives false; a null parent matches once the walk reaches a root, whose Parent is
        /// null.
        /// </summary>
        public static bool IsChildRow(OutlineViewRow parent, OutlineViewRow child)
        {
            bool flag = false;
            if (child != null)
            {
                if (object.Equals(child.Parent, parent))
                {
                    return true;
                }
                if (child.Parent != null)
                {
                    return IsChildRow(parent, child.Parent);
                }
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Orders two rows by display position in the tree: 1 when x comes before y, -1 when after,
        /// 0 when they are the same row. An ancestor comes before its descendants.
        /// </summary>
        private int CompareRowLevel(OutlineViewRow x, OutlineViewRow y)
        {
            if (x == y)
            {
                return 0;
            }
            int num = 0;
            // When y is deeper, x is compared with y's parent; a 0 there means x is y's parent,
            // which comes first, hence 1.
            if (y.Level > x.Level)
            {
                num = this.CompareRowLevel(x, y.Parent);
                if (num == 0)
                {
                    return 1;
                }
                return num;
            }
            if (x.Level > y.Level)
            {
                num = this.CompareRowLevel(x.Parent, y);
                if (num == 0)
                {
                    return -1;
                }
                return num;
            }
            // Rows at the same level with different parents are ordered by their parents,
            // recursing until a shared parent is found.
            if (x.Parent != y.Parent)
            {
                return this.CompareRowLevel(x.Parent, y.Parent);
            }
            // Siblings are ordered by Index: indices 2 and 5 give 1.
            if (x.Index < y.Index)
            {
                return 1;
            }
            return -1;
        }

        /// <summary>
        /// Starts an item drag when a press on a row item is followed by movement into another row
        /// slot; returns true once ItemDrag has been raised.
        /// </summary>
        protected override bool RaiseItemDrag(MouseEventArgs e)
        {
            if ((this.userMode & OutlineViewInternal.EnumTableViewUserMode.RowItemDrag) == OutlineViewInternal.EnumTableViewUserMode.RowItemDrag)
            {
                // Slots are counted from the top of the rows area: with RowsRect.Y 24 and
                // RowHeight 20, a press at y 30 is slot 0, so moving to y 50 (slot 1) starts the
                // drag. Points above the area give -1.
                int srcLocationIndex = (this.lastClickedPoint.Y > this.RowsRect.Y) ? ((this.lastClickedPoint.Y - this.RowsRect.Y) / this.RowHeight) : -1;
                int curLocationIndex = (e.Y > this.RowsRect.Y) ? ((e.Y - this.RowsRect.Y) / this.RowHeight) : -1;
                if ((srcLocationIndex >= 0) && (srcLocationIndex != curLocationIndex))
                {
                    // Clearing userMode makes the drag start only once per press.
                    this.userMode = OutlineViewInternal.EnumTableViewUserMode.None;
                    object data = null;
                    // Single selection drags one OutlineViewRow; multi-selection drags an array
                    // copy of the selected rows. These are the two data formats GetDragDropEffect
                    // and DragDropRowMove look for.
                    if (!this.MultiSelect)
                    {
                        data = this.lastClickedRow;
                    }
                    else
                    {
                        OutlineViewRowCollection selectedRows = this.SelectedRows;
                        OutlineViewRow[] array = new OutlineViewRow[selectedRows.Count];
                        selectedRows.CopyTo(array);
                        data = array;
                    }
                    if (data != null)
                    {
                        this.OnItemDrag(new ItemDragEventArgs(e.Button, data));
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Opens a collapsed row with children after the pointer has rested on it for
        /// WaitingTimeUntilAutoExpand while in Child move state; any change of row or state resets
        /// the timer.
        /// </summary>
        protected virtual void DoDragAutoExpand(OutlineViewRow newDropRow, OutlineViewRow oldDropRow)
        {
            if ((newDropRow != null) && (!newDropRow.IsExpanded && (newDropRow.Rows.Count > 0)))
            {
                // Auto-expand applies only while dropping would make the rows children of this
                // row.
                if(RowMoveState != EnumRowMoveStates.Child)
                {
                    this.dropStopTime = 0;
                    return;
                }

                // Moving to another row restarts the wait from zero.
                if(oldDropRow != newDropRow)
                {
                    this.dropStopTime = 0;
                    return;
                }

                // The first qualifying notification only starts the timer; expansion can happen
                // only on a later drag-over call.
                if(dropStopTime == 0)
                {
                    dropStopTime = DateTime.Now.ToFileTime();
                    return;
                }

                var now = DateTime.Now.ToFileTime();
                // Example: resting starts at time T; the row opens on the first notification after
                // T plus 1.5 seconds, is remembered so OnDragLeave can collapse it, and the timer
                // is reset.
                if (dropStopTime + WaitingTimeUntilAutoExpand < now)
                {
                    if (!autoExpandedRowList.Contains(newDropRow))
                    {
                        autoExpandedRowList.Add(newDropRow);
                    }
                    newDropRow.Expand();
                    Invalidate();
                    dropStopTime = 0;
                }
            }
        }

        /// <summary>
        /// Scrolls one row when the drag pointer is within 5 pixels of the header bottom or of the
        /// horizontal bar; returns true when it scrolled, so OnDragOver repaints.
        /// </summary>
        protected override bool DoDragAutoScroll(int x, int y)
        {
            if (this.Scrollable)
            {
                if ((y < (base.headerBuffer + 5)) && (this.vscrollBar.Value > this.vscrollBar.Minimum))
                {
                    this.vscrollBar.Value--;
                    return true;
                }
                // Scrolling down happens only when a row under the pointer has a next visible row,
                // so it stops at the end of the tree.
                if ((y > (base.Height - (base.hsize + 5))) && (this.vscrollBar.Value < this.vscrollBar.Maximum))
                {
                    OutlineViewRow nextRow = this.GetRowAt(x, y);
                    nextRow = (nextRow != null) ? nextRow.NextVisibleRow : null;
                    if (nextRow != null)
                    {
                        this.vscrollBar.Value++;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Outside the rows area, or over empty space inside it, the current effect is kept
        /// unchanged.
        /// </summary>
        protected override DragDropEffects GetDragDropEffect(DragEventArgs drgevent)
        {
            DragDropEffects none = drgevent.Effect;
            Point point = this.PointToClient(new Point(drgevent.X, drgevent.Y));
            if (base.RowsRect.Contains(point))
            {
                OutlineViewRow row = this.GetRowAt(point);
                if (row != null)
                {
                    none = this.GetDragDropEffect(drgevent, row);
                }
            }
            return none;
        }

        /// <summary>
        /// Computes the effect for dropping onto a row: None when disabled or when the drop would
        /// put a row onto itself or inside its own subtree; otherwise Move, or Copy plus Move while
        /// Ctrl is held.
        /// </summary>
        protected override DragDropEffects GetDragDropEffect(DragEventArgs drgevent, TableViewRow row)
        {
            if (!base.Enabled)
            {
                return DragDropEffects.None;
            }
            DragDropEffects none = drgevent.Effect;
            OutlineViewRow target = (OutlineViewRow)row;
            if (drgevent.Data.GetDataPresent(typeof(OutlineViewRow)))
            {
                OutlineViewRow src = (OutlineViewRow)drgevent.Data.GetData(typeof(OutlineViewRow));
                // IsChildRow(src, target) is true when the target lies inside the dragged row's
                // subtree.
                if (object.Equals(row, src) || IsChildRow(src, target))
                {
                    return (DragDropEffects.None);
                }

                bool result = OutlineViewUtility.IsCtrlKeyPressed;
                none = result ? (DragDropEffects.Copy | DragDropEffects.Move) : DragDropEffects.Move;
            }
            else if (drgevent.Data.GetDataPresent(typeof(OutlineViewRow[])))
            {
                // For several dragged rows, one that equals the target or contains it rejects the
                // whole drop.
                OutlineViewRow[] rows = (OutlineViewRow[])drgevent.Data.GetData(typeof(OutlineViewRow[]));
                bool result = true;
                for (int i = 0; i < rows.Length; i++)
                {
                    if (object.Equals(row, rows[i]) || IsChildRow(rows[i], target))
                    {
                        result = false;
                        break;
                    }
                }
                if (result)
                {
                    result = OutlineViewUtility.IsCtrlKeyPressed;
                    return result ? (DragDropEffects.Copy | DragDropEffects.Move) : DragDropEffects.Move;
                }
                else
                {
                    return (DragDropEffects.None);
                }
            }
            // Other data formats keep whatever effect the drag already carries.
            return none;
        }

        /// <summary>
        /// Decides how a drop onto the target row would place the rows: Child (under it), Insert
        /// (before it), Parent (after it, in its parent's list) or Non.
        /// </summary>
        protected override EnumRowMoveStates GetDragDropStyle(DragEventArgs drgevent, object source, Point cursorPoint)
        {
            // Child is the default, so the middle of a row, and every position under styles other
            // than the two listed, drops as a child.
            EnumRowMoveStates insert = EnumRowMoveStates.Child;
            OutlineViewRow target = source as OutlineViewRow;
            if (target != null)
            {
                Rectangle rowBounds = target.Bounds;
                int lineSpace = insertLineHeigh;
                switch (this.DragDropStyle)
                {
                    case EnumDragDropStyles.MovetoChildorInsert:
                        // The top insertLineHeigh pixels of a row mean insert before it.
                        if (cursorPoint.Y >= rowBounds.Y && cursorPoint.Y <= rowBounds.Y + lineSpace)
                        {
                            insert = EnumRowMoveStates.Insert;
                        }
                        else if (cursorPoint.Y >= rowBounds.Bottom - lineSpace && cursorPoint.Y <= rowBounds.Bottom)
                        {
                            // The bottom band means Parent only for a last sibling that is
                            // collapsed or childless; then the rows go after it at the end of its
                            // list.
                            if (!target.IsExpanded || target.Rows.Count == 0)
                            {
                                if (object.Equals(target, target.LastSiblingRow))
                                {
                                    insert = EnumRowMoveStates.Parent;
                                }
                            }
                        }
                        break;
                    case EnumDragDropStyles.MovetoInsert:
                        insert = EnumRowMoveStates.Insert;
                        break;
                }

                // For arrays, a target inside a dragged row, or a Child drop onto the current
                // parent of a dragged row, is rejected as Non.
                if (drgevent.Data.GetDataPresent(typeof(OutlineViewRow[])))
                {
                    OutlineViewRow[] rows = (OutlineViewRow[])drgevent.Data.GetData(typeof(OutlineViewRow[]));
                    foreach (OutlineViewRow row in rows)
                    {
                        if (IsChildRow(row, target))
                        {
                            insert = EnumRowMoveStates.Non;
                            break;
                        }
                        else
                        {
                            if (insert == EnumRowMoveStates.Child && target == row.Parent)
                            {
                                insert = EnumRowMoveStates.Non;
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // No row under the pointer means there is nowhere to drop.
                insert = EnumRowMoveStates.Non;
            }

            return insert;
        }

        /// <summary>
        /// Detaches each source row from where it is and reattaches them as children of target
        /// (Child), before target (Insert) or at the end of target's parent list (Parent). Returns
        /// the same array; nothing happens for null arguments or Non.
        /// </summary>
        public OutlineViewRow[] MoveRows(OutlineViewRow target, OutlineViewRow[] source, EnumRowMoveStates state)
        {
            if (target != null && source != null && state != EnumRowMoveStates.Non)
            {
                // Parent and index are read before any removal, then the index is corrected for
                // siblings removed ahead of the target.
                OutlineViewRow parent = target.Parent;
                int index = target.Index;

                TableViewRow focused = null;
                for (int i = 0; i < source.Length; i++)
                {
                    OutlineViewRow row = source[i];
                    // Only rows that are attached, either under a parent or as roots of this
                    // control, are removed.
                    if (row.Parent != null || this.Rows.Contains(row))
                    {
                        // Example: siblings A, B, C, D with target D at index 3; moving A and B
                        // lowers the index to 1, which is D's index after the removal, so they are
                        // inserted before D.
                        if (object.Equals(row.Parent, parent))
                        {
                            if (row.Index < index)
                            {
                                index--;
                            }
                        }
                        // Focus is remembered because removing the row drops it; it is restored
                        // after the move.
                        if (object.Equals(row, this.FocusedRow))
                        {
                            focused = row;
                        }
                        row.Remove();
                    }
                }
                switch (state)
                {
                    case EnumRowMoveStates.Child:
                        target.Rows.AddRange(source);
                        break;
                    // An index of -1 appends instead of inserting.
                    case EnumRowMoveStates.Insert:
                        if (parent == null)
                        {
                            if (index != -1)
                            {
                                this.Rows.InsertRange(index, source);
                            }
                            else
                            {
                                this.Rows.AddRange(source);
                            }
                        }
                        else
                        {
                            if (index != -1)
                            {
                                parent.Rows.InsertRange(index, source);
                            }
                            else
                            {
                                parent.Rows.AddRange(source);
                            }
                        }
                        break;
                    // Parent placement appends to the target's sibling list, which puts the rows
                    // after the target because GetDragDropStyle chooses this state only for a last
                    // sibling.
                    case EnumRowMoveStates.Parent:
                        if (parent == null)
                        {
                            this.Rows.AddRange(source);
                        }
                        else
                        {
                            parent.Rows.AddRange(source);
                        }
                        break;
                }
                // The moved row that had focus gets it back in its new place.
                if (focused != null)
                {
                    focused.Focused = true;
                }
            }
            return source;
        }

        /// <summary>
        /// Performs a row move for a drop inside the rows area onto a row, reading either a single
        /// OutlineViewRow or an array of them from the drag data.
        /// </summary>
        public override void DragDropRowMove(DragEventArgs drgevent)
        {
            Point clientPoint = this.PointToClient(new Point(drgevent.X, drgevent.Y));
            if (this.RowsRect.Contains(clientPoint))
            {
                OutlineViewRow hitTest = this.GetRowAt(clientPoint);
                OutlineViewRow[] sources = null;
                // A drop on empty space does nothing.
                if (hitTest == null)
                {
                    return;
                }
                if (drgevent.Data.GetData(typeof(OutlineViewRow)) is OutlineViewRow)
                {
                    var data = (OutlineViewRow)drgevent.Data.GetData(typeof(OutlineViewRow));
                    sources = new OutlineViewRow[] { data };
                }
                else if (drgevent.Data.GetData(typeof(OutlineViewRow[])) is OutlineViewRow[])
                {
                    sources = (OutlineViewRow[])drgevent.Data.GetData(typeof(OutlineViewRow[]));
                }
                //リソースが移動可能なロウだった場合
                if (sources != null)
                {
                    // With OnlyRowWithSameParentSelect, any source whose parent differs from the
                    // target's parent cancels the whole drop.
                    if (this.OnlyRowWithSameParentSelect)
                    {
                        foreach (OutlineViewRow row in sources)
                        {
                            if (!object.Equals(hitTest.Parent, row.Parent))
                            {
                                return;
                            }
                        }
                    }
                    // Both Copy and Move go through MoveRows inside a BeginUpdate/EndUpdate pair;
                    // any other effect only focuses the target row.
                    switch (drgevent.Effect)
                    {
                        case DragDropEffects.Copy:
                        case DragDropEffects.Move:
                            this.BeginUpdate();
                            this.MoveRows(hitTest, sources, this.RowMoveState);
                            this.EndUpdate();
                            return;
                        default:
                            if (hitTest != null)
                            {
                                hitTest.Focused = true;
                            }
                            break;
                    }
                }
                else if (hitTest != null)
                {
                    hitTest.Focused = true;
                }
            }
        }

        /// <summary>
        /// Collects checked rows across the whole tree in display order, each parent before its
        /// descendants, including rows under collapsed parents.
        /// </summary>
        public List<OutlineViewRow> GetCheckedRows()
        {
            List<OutlineViewRow> rows = new List<OutlineViewRow>();
            for (int i = 0; i < this.rows.Count; i++)
            {
                if (this.rows[i].Checked)
                {
                    rows.Add(this.rows[i]);
                }
                this.GetCheckedRows(this.rows[i], true, rows);
            }
            return rows;
        }

        /// <summary>
        /// Checks the children of searchRow, not searchRow itself; with isRecursive false only
        /// direct children are looked at.
        /// </summary>
        public void GetCheckedRows(OutlineViewRow searchRow, bool isRecursive, List<OutlineViewRow> rows)
        {
            for (int i = 0; i < searchRow.Rows.Count; i++)
            {
                OutlineViewRow row = searchRow.Rows[i];
                if (row.Checked)
                {
                    rows.Add(row);
                }
                if (isRecursive)
                {
                    this.GetCheckedRows(row, isRecursive, rows);
                }
            }
        }

        /// <summary>
        /// Opens an update batch: every on-screen row that is selected or focused now is flagged
        /// for redraw, so rows that lose selection during the batch are repainted.
        /// </summary>
        protected override void BeginUpdateRows()
        {
            ++this.updateHoldLevel;
            for (int i = 0; i < this.visibleRows.Count; i++)
            {
                OutlineViewRow row = this.visibleRows[i];
                if (row.Selected || row.Focused)
                {
                    this.redrawRows[i] = true;
                }
            }
        }

        /// <summary>
        /// Closes the batch: rows that became selected or focused are flagged too, then the hold
        /// level drops. Calls must pair with BeginUpdateRows, since both change updateHoldLevel.
        /// </summary>
        protected override void EndUpdateRows()
        {
            for (int i = 0; i < this.visibleRows.Count; i++)
            {
                if (!this.redrawRows[i])
                {
                    OutlineViewRow row = this.visibleRows[i];
                    if (row.Selected || row.Focused)
                    {
                        this.redrawRows[i] = true;
                    }
                }
            }
            --this.updateHoldLevel;
        }

        /// <summary>
        /// Cell version of the batch: flags on-screen rows that contain at least one selected cell
        /// before changes.
        /// </summary>
        protected override void BeginUpdateCells()
        {
            ++this.updateHoldLevel;
            for (int i = 0; i < this.visibleRows.Count; i++)
            {
                OutlineViewRow row = this.visibleRows[i];
                for (int j = 0; j < row.Cells.Count; j++)
                {
                    TableViewRow.TableViewCell cell = row.Cells[j];
                    if (cell.Selected)
                    {
                        this.redrawRows[i] = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Flags rows that gained selected cells during the batch, then lowers the hold level
        /// opened by BeginUpdateCells.
        /// </summary>
        protected override void EndUpdateCells()
        {
            for (int i = 0; i < this.visibleRows.Count; i++)
            {
                if (!this.redrawRows[i])
                {
                    OutlineViewRow row = this.visibleRows[i];
                    for (int j = 0; j < row.Cells.Count; j++)
                    {
                        TableViewRow.TableViewCell cell = row.Cells[j];
                        if (cell.Selected)
                        {
                            this.redrawRows[i] = true;
                            break;
                        }
                    }
                }
            }
            --this.updateHoldLevel;
        }

        /// <summary>
        /// Makes one row the sole selected and focused row, or, for null, clears the selection when
        /// ClickOutsideReleaseSelection is set. SelectedIndexChanged is raised only when the
        /// selection really changed.
        /// </summary>
        protected override void OnSingleSelectChanging(TableViewRow row)
        {
            OutlineViewRow outlineRow = row as OutlineViewRow;
            // The stale-cache flag is saved and restored around the change, so this method does
            // not hide pending staleness from the SelectedRows getter.
            bool flag = this.needRefreshSelectedRows;
            this.SetFocusedCellInternal(null);
            if (outlineRow != null)
            {
                bool wasSelected = outlineRow.Selected;
                this.BeginUpdateRows();
                // The old selection is cleared unless the row is already selected while an edit is
                // active and RowClickSelectedRelease is false.
                if ((!wasSelected || (base.RowClickSelectedRelease || (this.Editing == EnumEditStatus.None))) || (!base.RowClickSelectedRelease && (this.Editing == EnumEditStatus.None)))
                {
                    // With a valid cache only the cached rows are reset; with a stale cache the
                    // whole tree is walked and the cache emptied.
                    if (!this.needRefreshSelectedRows)
                    {
                        // Narrowing a multi-selection to one of its rows counts as a change, so
                        // the event fires even though the row itself was already selected.
                        if (this.selectedRows.Count > 1)
                        {
                            wasSelected = false;
                        }
                        this.UnselectRows();
                    }
                    else
                    {
                        this.UnselectRows(this.Rows);
                        this.selectedRows.Clear();
                        wasSelected = false;
                    }
                }
                outlineRow.Focused = true;
                // Selected is read back after setting, and the row enters the cache only if the
                // setter kept the change.
                if (!outlineRow.Selected)
                {
                    outlineRow.Selected = true;
                    if (outlineRow.Selected)
                    {
                        this.selectedRows.Add(outlineRow);
                    }
                }
                // Focused cell, both range anchors and the last selected row all move to this row.
                this.SetFocusedCellInternal(outlineRow, this.lastFocusedColumnIndex);
                this.firstSelectedRow = outlineRow;
                this.lastSelectedRow = outlineRow;
                this.EndUpdateRows();
                this.needRefreshSelectedRows = flag;
                if (!wasSelected)
                {
                    this.OnSelectedIndexChanged(EventArgs.Empty);
                }
                // Scrolling repaints by itself; when no scroll was needed, the flagged rows are
                // repainted here.
                if (!MakeSelectedVisible())
                {
                    UpdateRows();
                }
            }
            else if (base.ClickOutsideReleaseSelection)
            {
                // Clearing the selection on an outside click always reports a change, except when
                // the cache is valid and already empty.
                this.BeginUpdateRows();
                bool selectedChanged = true;
                if (!this.needRefreshSelectedRows)
                {
                    if (this.selectedRows.Count == 0)
                    {
                        selectedChanged = false;
                    }
                    this.UnselectRows();
                }
                else
                {
                    this.UnselectRows(this.Rows);
                    this.selectedRows.Clear();
                }
                this.EndUpdateRows();
                this.needRefreshSelectedRows = flag;
                if (selectedChanged)
                {
                    this.OnSelectedIndexChanged(EventArgs.Empty);
                }
                this.UpdateRows();
            }
        }

        /// <summary>
        /// Toggles one row in or out of the selection, as a Ctrl-click does, and moves focus to it;
        /// SelectedIndexChanged is raised each time the toggle runs.
        /// </summary>
        private void RowSelective(OutlineViewRow row)
        {
            bool flag = this.needRefreshSelectedRows;
            // With OnlyRowWithSameParentSelect, a row from another sibling list than the current
            // selection is ignored.
            if ((this.OnlyRowWithSameParentSelect && (this.SelectedRows.Count > 0)) && !object.Equals(this.SelectedRows[0].Parent, row.Parent))
            {
                return;
            }
            // The previously focused row is flagged before the change and the newly focused one
            // after, so both redraw.
            ++this.updateHoldLevel;
            for (int i = 0; i < this.visibleRows.Count; i++)
            {
                if (this.visibleRows[i].Focused)
                {
                    this.redrawRows[i] = true;
                    break;
                }
            }
            // Deselecting keeps focus on the row and leaves the range anchors where they were.
            if (row.Selected)
            {
                this.SetFocusedRowInternal(row);
                row.Selected = false;
                this.selectedRows.Remove(row);
            }
            else
            {
                // Selecting adds the row to the cache without duplicates and makes it the new
                // range anchor and last selected row.
                row.Selected = true;
                if (row.Selected)
                {
                    if (!this.selectedRows.Contains(row))
                    {
                        this.selectedRows.Add(row);
                    }
                    this.SetFocusedRowInternal(row);
                    this.firstSelectedRow = row;
                    this.lastSelectedRow = row;
                }
            }
            for (int i = 0; i < this.visibleRows.Count; i++)
            {
                if (this.visibleRows[i].Focused)
                {
                    this.redrawRows[i] = true;
                    break;
                }
            }
            --this.updateHoldLevel;
            if(!MakeSelectedVisible())
            {
                UpdateRows();
            }
            this.needRefreshSelectedRows = flag;
            this.OnSelectedIndexChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Selects the contiguous run of siblings between start and end, replacing the selection
        /// or, with Ctrl, adding to it; rows with different parents select nothing.
        /// </summary>
        protected override void RowSelecteRange(OutlineViewRow start, OutlineViewRow end)
        {
            this.SetFocusedCellInternal(null);
            if ((start != null) && (end != null))
            {
                // With Ctrl and OnlyRowWithSameParentSelect, extending a selection that lives in
                // another sibling list is refused.
                if (this.OnlyRowWithSameParentSelect && OutlineViewInternal.OutlineViewUtility.IsCtrlKeyPressed)
                {
                    OutlineViewRowCollection selectedRows = this.SelectedRows;
                    if ((selectedRows.Count > 0) && ((!object.Equals(selectedRows[0].Parent, start.Parent) || !object.Equals(selectedRows[0].Parent, end.Parent))))
                    {
                        return;
                    }
                }
                new List<TableViewRow>();
                // Start must actually belong to its parent's collection, or to the roots;
                // otherwise nothing is selected.
                OutlineViewRowCollection rows = (start.Parent != null) ? start.Parent.Rows : this.Rows;
                if (!rows.Contains(start))
                {
                    return;
                }
                if (object.Equals(start.Parent, end.Parent))
                {
                    this.BeginUpdateRows();
                    this.SetFocusedRowInternal(end);
                    // Indices 2 and 5 select siblings 2 to 5, i.e. GetRange(2, 4), in either
                    // direction.
                    int startIndex = start.Index;
                    int endIndex = end.Index;
                    int min = Math.Min(startIndex, endIndex);
                    int max = Math.Max(startIndex, endIndex);
                    this.AddRangeSelectedRows(rows.GetRange(min, (max - min) + 1));
                    if ((end != null) && end.Selected)
                    {
                        this.SetFocusedCellInternal(end, this.lastFocusedColumnIndex);
                    }
                    this.EndUpdateRows();
                    // Focus moves to end, but the anchor stays at start, so the next extension
                    // measures from the same anchor.
                    this.lastSelectedRow = end;
                    this.OnSelectedIndexChanged(EventArgs.Empty);
                    if (!MakeSelectedVisible())
                    {
                        UpdateRows();
                    }
                }
            }
        }

        /// <summary>
        /// Applies a range of rows to the selection: without Ctrl it replaces the selection; with
        /// Ctrl it adds only rows not yet selected, so the cache gets no duplicates.
        /// </summary>
        private void AddRangeSelectedRows(List<OutlineViewRow> items)
        {
            bool flag = this.needRefreshSelectedRows;
            // Ctrl is read from the live keyboard state at the time of the call, not from the
            // event that caused it.
            bool flag2 = OutlineViewInternal.OutlineViewUtility.IsCtrlKeyPressed;
            OutlineViewRowCollection selectedRows = this.SelectedRows;
            if (!flag2)
            {
                // A valid cache allows the fast clear; a stale one needs the full tree walk.
                if (!flag)
                {
                    this.UnselectRows();
                }
                else
                {
                    this.UnselectRows(this.Rows);
                    this.selectedRows.Clear();
                }
                for (int i = 0; i < items.Count; i++)
                {
                    OutlineViewRow row = items[i];
                    // Only visible rows get Selected set, though the whole range is added to the
                    // cache afterwards.
                    if (row.Visible && !row.Selected)
                    {
                        row.Selected = true;
                    }
                }
                this.selectedRows.AddRange(items);
                flag = this.needRefreshSelectedRows;
            }
            else
            {
                // Rows already selected are collected and then removed from items, so only newly
                // selected rows are appended to the cache.
                List<OutlineViewRow> list = new List<OutlineViewRow>();
                for (int i = 0; i < items.Count; i++)
                {
                    OutlineViewRow row = items[i];
                    if (!row.Selected)
                    {
                        row.Selected = true;
                    }
                    else
                    {
                        list.Add(row);
                    }
                }
                for (int i = 0; i < list.Count; i++)
                {
                    items.Remove(list[i]);
                }
                this.selectedRows.AddRange(items);
            }
            this.needRefreshSelectedRows = flag;
        }

        /// <summary>
        /// Forwards to the point-based variant, which the auto-scroll timer also calls with the
        /// current cursor position.
        /// </summary>
        protected override void OnMouseMoveRowSelection(MouseEventArgs e)
        {
            OnMouseMoveRowSelection(e.Location);
        }

        /// <summary>
        /// Extends the rubber-band selection from the drag anchor to the row under the point; with
        /// MouseSelectAutoScroll it also picks rows beyond the visible edges and scrolls toward
        /// them.
        /// </summary>
        protected void OnMouseMoveRowSelection(Point pt)
        {
            if (this.firstDragRowHitTest != null)
            {
                Point pt2 = pt;
                // The point is clamped one pixel inside the rows area so a hit test can still find
                // the edge row when the pointer is outside.
                pt2.X = Math.Max(pt2.X, this.RowsRect.X + 1);
                pt2.X = Math.Min(pt2.X, this.RowsRect.Right - 1);
                pt2.Y = Math.Max(pt2.Y, this.RowsRect.Y + 1);
                pt2.Y = Math.Min(pt2.Y, this.RowsRect.Bottom - 1);

                OutlineViewHitTestInfo firstHitTest = this.firstDragRowHitTest;
                OutlineViewHitTestInfo hitTest = this.HitTest(pt2);
                int num = 0;

                if (this.MouseSelectAutoScroll)
                {
                    if (pt.Y < pt2.Y)
                    {
                        // Rows beyond the top edge, negative: with RowsRect.Y 30, RowHeight 20 and
                        // the pointer at y 5, -25 is not a whole row, becomes -45, and -45 / 20
                        // gives num -2.
                        int fixHeight = pt.Y - this.RowsRect.Y;
                        if (fixHeight % RowHeight != 0)
                        {
                            fixHeight -= RowHeight;
                        }
                        num = fixHeight / RowHeight;
                    }
                    else if (pt.Y > pt2.Y)
                    {
                        // Rows beyond the bottom edge, counting the partial last row's leftover:
                        // with height 190 (10 pixels over 9 rows), bottom 220 and the pointer at
                        // 245, 25 + 10 = 35 gives num 1.
                        int surplus = this.RowsRect.Height % RowHeight;
                        int fixHeight = pt.Y - this.RowsRect.Bottom;
                        if (surplus > 0)
                        {
                            fixHeight += surplus;
                        }
                        num = fixHeight / RowHeight;

                    }

                    if (num != 0)
                    {
                        OutlineViewRow topRow = this.TopRow;
                        // Steps from TopRow to the row that would sit under the pointer: in the
                        // first example, (5 - 30) / 20 is -1, so 1 step plus 1 for negative num
                        // gives 2 steps up; the walk stops early at either end of the tree.
                        int loopCount = Math.Abs((pt.Y - RowsRect.Y) / RowHeight);
                        if (num < 0)
                        {
                            ++loopCount;
                        }
                        for (int i = 0; i < loopCount; ++i)
                        {
                            if (pt.Y > RowsRect.Y)
                            {
                                OutlineViewRow next = topRow.NextVisibleRow;
                                if (next == null)
                                {
                                    break;
                                }
                                topRow = next;
                            }
                            else
                            {
                                OutlineViewRow prev = topRow.PrevVisibleRow;
                                if (prev == null)
                                {
                                    break;
                                }
                                topRow = prev;
                            }
                        }

                        // The hit test keeps its cell and location but now names the row found
                        // beyond the edge.
                        hitTest = new OutlineViewHitTestInfo(topRow, hitTest.Cell, hitTest.Location);
                    }
                }

                // Without a usable anchor or end, or with both ends in empty space, or both left
                // or both right of the rows, the drag selects nothing and existing selection is
                // cleared unless Ctrl or Shift is held.
                if (firstHitTest == null || hitTest == null || (firstHitTest.Row == null && hitTest.Row == null)
                     || (firstHitTest.Location == TableViewHitTestLocations.LeftOfClientArea && hitTest.Location == TableViewHitTestLocations.LeftOfClientArea)
                     || (firstHitTest.Location == TableViewHitTestLocations.RightOfClientArea && hitTest.Location == TableViewHitTestLocations.RightOfClientArea))
                {
                    if (this.needRefreshSelectedRows || this.selectedRows.Count > 0)
                    {
                        if (!OutlineViewInternal.OutlineViewUtility.IsCtrlKeyPressed && !OutlineViewInternal.OutlineViewUtility.IsShiftKeyPressed)
                        {
                            this.BeginUpdateRows();
                            if (!this.needRefreshSelectedRows)
                            {
                                this.UnselectRows();
                            }
                            else
                            {
                                this.UnselectRows(this.Rows);
                                this.selectedRows.Clear();
                            }
                            this.EndUpdateRows();

                            // The full clear leaves the cache valid and empty; the event is raised
                            // here only when DragSelectionProcessing asks for events during the
                            // drag.
                            this.needRefreshSelectedRows = false;
                            if (this.DragSelectionProcessing)
                            {
                                this.OnSelectedIndexChanged(EventArgs.Empty);
                            }
                            this.UpdateRows();
                        }
                    }
                    this.lastSelectedRow = null;

                    return;
                }

                // If one end is in empty space below the rows, the last on-screen row stands in
                // for it: with 10 rows, RowHeight 20 and RowsRect.Y 30, y = 228 falls inside the
                // tenth row.
                if (firstHitTest.Row == null || hitTest.Row == null)
                {
                    if (this.visibleRows.Count > 0)
                    {
                        int y = this.visibleRows.Count * this.RowHeight + this.RowsRect.Y - 2 /* 次の行を選択してほしいので-2 */;
                        if (firstHitTest.Row == null)
                        {
                            firstHitTest = this.HitTest(this.lastClickedPoint.X, y);
                        }
                        else if (hitTest.Row == null)
                        {
                            hitTest = this.HitTest(pt.X, y);
                        }
                    }

                    if (firstHitTest == null || hitTest == null)
                    {
                        return;
                    }
                }

                var startSelectRow = firstHitTest.Row;
                var endSelectRow = hitTest.Row;

                // Both rows must still belong to a control, since the tree can change during a
                // timer-driven drag.
                if (startSelectRow != null && endSelectRow != null && startSelectRow.OutlineView != null && endSelectRow.OutlineView != null)
                {
                    if (this.OnlyRowWithSameParentSelect && OutlineViewInternal.OutlineViewUtility.IsCtrlKeyPressed)
                    {
                        OutlineViewRowCollection selectedRows = this.SelectedRows;
                        if ((selectedRows.Count > 0) && !object.Equals(selectedRows[0].Parent, startSelectRow.Parent))
                        {
                            return;
                        }
                    }

                    // Selection never crosses sibling lists: an end row in a different list is
                    // mapped onto the anchor's own list first.
                    OutlineViewRowCollection rows = (startSelectRow.Parent != null) ? startSelectRow.Parent.Rows : this.Rows;
                    if (!object.Equals(startSelectRow.Parent, endSelectRow.Parent))
                    {
                        int startLevel = startSelectRow.Level;
                        int endLevel = endSelectRow.Level;
                        int result = CompareRowLevel(startSelectRow, endSelectRow);
                        // When the end is deeper inside the anchor's parent subtree, it climbs to
                        // its ancestor among the anchor's siblings; if that ancestor lies before
                        // the anchor, the sibling after it is used.
                        if (startLevel < endLevel)
                        {
                            if (IsChildRow(startSelectRow.Parent, endSelectRow))
                            {
                                while (!object.Equals(endSelectRow.Parent, startSelectRow.Parent))
                                {
                                    endSelectRow = endSelectRow.Parent;
                                }
                            }
                            if (endSelectRow.Index < startSelectRow.Index)
                            {
                                endSelectRow = endSelectRow.NextRow;
                            }
                        }
                        else if (result > 0)
                        {
                            // Other cross-list ends clamp to the first or last sibling of the
                            // anchor's list, by CompareRowLevel: a positive result means the
                            // anchor comes first, so the end becomes the last sibling.
                            endSelectRow = rows[rows.Count - 1];
                        }
                        else
                        {
                            endSelectRow = rows[0];
                        }
                    }
                    if (endSelectRow != null)
                    {
                        // The range is reapplied only when its end row changed, so repeated timer
                        // ticks over the same row do no work.
                        if (object.Equals(startSelectRow.Parent, endSelectRow.Parent) && (this.lastSelectedRow != endSelectRow))
                        {
                            this.BeginUpdateRows();

                            int startInd = startSelectRow.Index;
                            int endInd = endSelectRow.Index;
                            int min = Math.Min(startInd, endInd);
                            int max = Math.Max(startInd, endInd);

                            AddRangeSelectedRows(rows.GetRange(min, (max - min) + 1));

                            this.EndUpdateRows();
                            this.firstSelectedRow = startSelectRow;
                            this.lastSelectedRow = endSelectRow;

                            if (this.DragSelectionProcessing)
                            {
                                this.OnSelectedIndexChanged(EventArgs.Empty);
                            }
                            this.UpdateRows();
                        }

                        if (this.MouseSelectAutoScroll)
                        {
                            // With auto-scroll, the horizontal bar moves by the distance the
                            // pointer is outside the rows area, and the vertical bar by num rows,
                            // both clamped to their ranges.
                            int horiMove = pt.X - pt2.X;
                            if (horiMove != 0)
                            {
                                int newHorScrollValue = Math.Max(this.hscrollBar.Value + horiMove, hscrollBar.Minimum);
                                newHorScrollValue = Math.Min(newHorScrollValue, this.hscrollBar.Maximum);
                                this.HScrollValue = newHorScrollValue;
                            }

                            if (num != 0)
                            {
                                int newVerScrollValue = Math.Max(this.vscrollBar.Value + num, vscrollBar.Minimum);
                                newVerScrollValue = Math.Min(newVerScrollValue, this.vscrollBar.Maximum);
                                this.VScrollValue = newVerScrollValue;
                            }
                        }
                    }
                }
            }
        }

        private void MouseMoveCellSelection(Point pt)
        {
            if (this.firstSelectedCell != null)
            {
                int colIndex = -1;
                OutlineViewRow row = null;
                TableViewRow.TableViewCell cell = null;

                if (pt.X < this.RowsRect.X)
                {
                    if (this.HScrollValue == 0)
                    {
                        colIndex = Math.Max(this.GetLeftColumnIndex() - 1, 0);
                    }
                    else
                    {
                        int width = (this.RowHeaderStyle != ColumnHeaderStyle.None) ? this.RowHeaderWidth : 0;
                        if ((this.FixEvenAppointedColumnIndex >= 0) && (pt.X < (this.RowsRect.X + this.FixedColumnWidth) + width))
                        {
                            colIndex = this.GetLastColumnIndexAt(new Point((this.RowsRect.X + this.FixedColumnWidth) + width - 1, pt.Y));
                        }
                        else
                        {
                            colIndex = Math.Max(this.GetLeftColumnIndex() - 1, 0);
                        }
                    }
                }
                else
                {
                    if (pt.X > this.RowsRect.Right)
                    {
                        if (this.FixEvenAppointedColumnIndex >= 0)
                        {
                            colIndex = this.GetRightLastColumnIndex();
                        }
                        else
                        {
                            colIndex = this.GetRightColumnIndex();
                        }
                        colIndex = ((colIndex >= 0)) && ((colIndex + 1) < Columns.Count) ? colIndex + 1 : Columns.Count - 1;
                    }
                    else
                    {
                        if (this.FixEvenAppointedColumnIndex >= 0)//固定している場合
                        {
                            int firstIndex = this.firstSelectedCell != null ? this.firstSelectedCell.Index : -1;
                            var Column = ((firstIndex >= 0)) && ((firstIndex) < Columns.Count) ? Columns[this.firstSelectedCell.Index] : null;
                            if (Column != null)
                            {
                                int width = (this.RowHeaderStyle != ColumnHeaderStyle.None) ? this.RowHeaderWidth : 0;
                                if (Column.Index > this.FixEvenAppointedColumnIndex)//固定セルより右で選択開始した場合
                                {
                                    if (pt.X <= this.FixedColumnWidth + width)//固定列内に入てきた場合
                                    {
                                        colIndex = Math.Min(GetLastColumnIndexAt(pt), Columns.Count - 1);
                                    }
                                    else
                                    {
                                        colIndex = Math.Min(GetColumnIndexAt(pt), Columns.Count - 1);
                                    }
                                }
                                else//固定セルで選択開始した場合
                                {
                                    if (pt.X <= this.FixedColumnWidth + width)
                                    {
                                        colIndex = Math.Min(GetColumnIndexAt(pt), Columns.Count - 1);
                                    }
                                    else
                                    {
                                        colIndex = Math.Min(GetLastColumnIndexAt(pt), Columns.Count - 1);
                                    }
                                }
                            }
                        }
                        else
                        {
                            colIndex = this.GetColumnIndexAt(pt);
                        }
                    }
                }
                int colFirstRight = Columns.Count > 0 ? Columns[0].Width - 1 : 0;
                int selX = this.RowsRect.X + colFirstRight;

                if (pt.Y < this.RowsRect.Y)
                {
                    row = this.GetRowAt(new Point(selX, this.RowsRect.Y + this.RowHeight / 2));
                    if ((row != null) && (row.Index > 0))
                    {
                        row = row.PrevVisibleRow;
                    }
                }
                else if (pt.Y > this.RowsRect.Bottom)
                {
                    row = this.GetRowAt(new Point(selX, this.RowsRect.Bottom - this.RowHeight / 2));
                    if ((row != null) && (row.NextVisibleRow != null))
                    {
                        row = row.NextVisibleRow;
                    }
                    else
                    {
                        row = this.visibleRows[visibleRows.Count - 1];
                        if (row.NextVisibleRow != null)
                        {
                            row = row.NextVisibleRow;
                        }
                    }
                }
                else
                {
                    row = this.GetRowAt(new Point(selX, pt.Y));
                }
                cell = this.GetCell(row, colIndex);

                if ((cell != null) && (cell != prevEndSelectCellFromTimerSelect))
                {
                    lastFocusedColumnIndex = cell.Index;
                    prevEndSelectCellFromTimerSelect = cell;
                    this.CellSelecteRange(this.firstSelectedCell, cell);
                }
            }
        }

        public void SelectAll()
        {
            SelectAll(false);
        }

        public void SelectAll(bool isRecursive)
        {
            this.SelectAll(isRecursive, true);
        }

        public void DeselectAll(bool isRecursive)
        {
            this.SelectAll(isRecursive, false);
        }

        public void DeselectAll()
        {
            DeselectAll(false);
        }

        /// <summary>
        /// Shared body of the select-all and deselect-all entry points. Selecting covers the
        /// focused row's sibling list, or the roots; deselecting always starts from the roots, and
        /// either way with isRecursive the descendants too. One event is raised if anything
        /// changed.
        /// </summary>
        private void SelectAll(bool isRecursive, bool selectDeselect)
        {
            this.BeginUpdateRows();
            OutlineViewRowCollection rows = null;
            if (selectDeselect)
            {
                rows = (this.FocusedRow != null) && (this.FocusedRow.Parent != null) ? this.FocusedRow.Parent.Rows : this.Rows;
            }
            else
            {
                rows = this.Rows;
            }
            bool selectedChanged = false;
            this.SelectAll(rows, isRecursive, ref selectedChanged, selectDeselect);
            this.EndUpdateRows();
            if (selectedChanged)
            {
                this.OnSelectedIndexChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Sets Selected to selectDeselect on visible rows, flagging a change only for rows whose
        /// state differs; with isRecursive it descends into children of visible rows even when
        /// collapsed.
        /// </summary>
        private void SelectAll(OutlineViewRowCollection rows, bool isRecursive, ref bool isSelectedChanged, bool selectDeselect)
        {
            for (int i = 0; i < rows.Count; i++)
            {
                OutlineViewRow row = rows[i];
                if (row.Visible)
                {
                    if (row.Selected != selectDeselect)
                    {
                        row.Selected = selectDeselect;
                        isSelectedChanged = true;
                    }
                    if (isRecursive && (row.Rows.Count > 0))
                    {
                        this.SelectAll(row.Rows, isRecursive, ref isSelectedChanged, selectDeselect);
                    }
                }
            }
        }

        /// <summary>
        /// Cell counterpart of OnSingleSelectChanging: makes one cell the sole selected and focused
        /// cell, or for null clears cells when ClickOutsideReleaseSelection is set, raising
        /// SelectedCellsChanged only on a real change.
        /// </summary>
        protected override void OnSingleCellSelectChanging(TableViewRow.TableViewCell cell)
        {
            TableViewRow.TableViewCell ownerCell = cell;
            bool ownerRefMode = this.needRefreshSelectedCells;
            this.SetFocusedCellInternal(null);
            if (ownerCell != null)
            {
                bool wasSelected = ownerCell.Selected;
                this.BeginUpdateCells();
                // Same clearing rule as for rows; in addition, when this cell is already the only
                // selected one, nothing is cleared and no event follows.
                if ((!wasSelected || (base.RowClickSelectedRelease || (this.Editing == EnumEditStatus.None))) || (!base.RowClickSelectedRelease && (this.Editing == EnumEditStatus.None)))
                {
                    if (!this.needRefreshSelectedCells)
                    {
                        if ((this.selectedCells.Count != 1) || !object.Equals(this.selectedCells[0], cell))
                        {
                            wasSelected = false;
                            this.UnselectCells();
                        }
                    }
                    else if ((this.SelectedCells.Count != 1) || !object.Equals(this.selectedCells[0], cell))
                    {
                        this.UnselectCells();
                        wasSelected = false;
                        ownerRefMode = false;
                    }
                }
                // Selecting a cell also focuses its owner row.
                ownerCell.Owner.Focused = true;
                if (!ownerCell.Selected)
                {
                    ownerCell.Selected = true;
                    if (ownerCell.Selected)
                    {
                        this.selectedCells.Add(ownerCell);
                    }
                }
                this.SetFocusedCellInternal(ownerCell.Index, ownerCell);
                this.firstSelectedCell = ownerCell;
                this.lastSelectedCell = ownerCell;
                this.EndUpdateCells();
                this.needRefreshSelectedCells = ownerRefMode;
                if (!wasSelected)
                {
                    this.OnSelectedCellsChanged(EventArgs.Empty);
                }
                // Scrolling to the cell repaints; otherwise the flagged rows are repainted
                // directly.
                if (!this.MakeCellVisible(ownerCell))
                {
                    this.UpdateRows();
                }
            }
            else if (this.ClickOutsideReleaseSelection)
            {
                // Clearing reports a change unless the cache was valid and empty; a stale cache is
                // treated as valid after clearing.
                this.BeginUpdateCells();
                bool selectedChanged = true;
                if (!this.needRefreshSelectedCells)
                {
                    if (this.selectedCells.Count == 0)
                    {
                        selectedChanged = false;
                    }
                    else
                    {
                        this.UnselectCells();
                    }
                }
                else
                {
                    if (this.SelectedCells.Count > 0)
                    {
                        this.UnselectCells();
                    }
                    ownerRefMode = false;
                }
                this.EndUpdateCells();
                this.needRefreshSelectedCells = ownerRefMode;
                if (selectedChanged)
                {
                    this.OnSelectedCellsChanged(EventArgs.Empty);
                }
                this.UpdateRows();
            }
        }

        private void CellSelective(TableViewRow.TableViewCell cell)
        {
            bool ownerRefMode = this.needRefreshSelectedCells;
            ++this.updateHoldLevel;
            for (int i = 0; i < this.visibleRows.Count; i++)
            {
                if (this.visibleRows[i].Focused)
                {
                    this.redrawRows[i] = true;
                    break;
                }
            }
            if (cell.Selected)
            {
                this.SetFocusedRowInternal(cell.Owner);
                cell.Selected = false;
                this.selectedCells.Remove(cell);
            }
            else
            {
                cell.Selected = true;
                if (cell.Selected)
                {
                    if (!this.selectedCells.Contains(cell))
                    {
                        this.selectedCells.Add(cell);
                    }
                    this.SetFocusedRowInternal(cell.Owner);
                    this.firstSelectedCell = cell;
                    this.lastSelectedCell = cell;
                }
            }
            for (int i = 0; i < this.visibleRows.Count; i++)
            {
                if (this.visibleRows[i].Focused)
                {
                    this.redrawRows[i] = true;
                    break;
                }
            }
            --this.updateHoldLevel;
            if (!this.MakeSelectedVisible())
            {
                this.UpdateRows();
            }
            this.needRefreshSelectedCells = ownerRefMode;
            this.OnSelectedCellsChanged(EventArgs.Empty);
        }

        public void CellSelectAll()
        {
            CellSelectAll(false);
        }

        /// <summary>
        /// Selects every cell in visible columns for the rows of the focused row's sibling list, or
        /// the roots, and with isRecursive their descendants, then repaints.
        /// </summary>
        public void CellSelectAll(bool isRecursive)
        {
            OutlineViewRowCollection rows = (this.FocusedRow != null) && (this.FocusedRow.Parent != null) ? this.FocusedRow.Parent.Rows : this.Rows;
            this.BeginUpdateCells();
            bool selectedChanged = false;
            this.CellSelectAll(rows, isRecursive, ref selectedChanged);
            this.EndUpdateCells();
            if (selectedChanged)
            {
                // The cache is not filled here; marking it stale makes the next read rebuild it
                // from the cell flags.
                this.needRefreshSelectedCells = true;
                this.OnSelectedCellsChanged(EventArgs.Empty);
            }
            this.UpdateRows();
        }

        /// <summary>
        /// Column visibility is read once into an array indexed like the cells, so row.Cells[j] is
        /// selected only when column j is visible.
        /// </summary>
        private void CellSelectAll(OutlineViewRowCollection rows, bool isRecursive, ref bool isSelectedChanged)
        {
            bool[] colVisible = new bool[Columns.Count];

            for(int i = 0; i < colVisible.Length; ++i)
            {
                colVisible[i] = Columns[i].Visible;
            }

            for (int i = 0; i < rows.Count; i++)
            {
                OutlineViewRow row = rows[i];
                if (row.Visible)
                {
                    for (int j = 0; j < row.Cells.Count; j++)
                    {
                        if (colVisible[j])
                        {
                            TableViewRow.TableViewCell cell = row.Cells[j];
                            if (!cell.Selected)
                            {
                                cell.Selected = true;
                                isSelectedChanged = true;
                            }
                        }
                    }
                    if (isRecursive && (row.Rows.Count > 0))
                    {
                        this.CellSelectAll(row.Rows, isRecursive, ref isSelectedChanged);
                    }
                }
            }
        }

        /// <summary>
        /// Selects the rectangle of cells between two cells whose rows share a parent, replacing
        /// the current cell selection; rows in different sibling lists select nothing.
        /// </summary>
        protected override void CellSelecteRange(TableViewRow.TableViewCell start, TableViewRow.TableViewCell end)
        {
            this.SetFocusedCellInternal(null);
            if ((start != null) && (end != null))
            {
                OutlineViewRow startRow = (OutlineViewRow)start.Owner;
                OutlineViewRow endRow = (OutlineViewRow)end.Owner;
                new List<OutlineViewRow>();
                // The start row must be in its parent's collection, or among the roots, for the
                // range to apply.
                OutlineViewRowCollection rows = (startRow.Parent != null) ? startRow.Parent.Rows : this.Rows;
                if (!rows.Contains(startRow))
                {
                    return;
                }
                if (object.Equals(startRow.Parent, endRow.Parent))
                {
                    this.BeginUpdateCells();
                    this.SetFocusedRowInternal(endRow);
                    this.AddRangeCellSelect(start, end);
                    if ((end != null) && end.Selected)
                    {
                        this.SetFocusedCellInternal(endRow, this.lastFocusedColumnIndex);
                    }
                    this.EndUpdateCells();
                    this.lastSelectedCell = end;
                    this.OnSelectedCellsChanged(EventArgs.Empty);
                    if (!this.MakeCellVisible(end))
                    {
                        this.UpdateRows();
                    }
                }
            }
        }

        /// <summary>
        /// Always replaces the cell selection with the cells of the range; with a stale cache every
        /// cell in the tree is cleared first, after which the cache counts as valid.
        /// </summary>
        private void AddRangeCellSelect(TableViewRow.TableViewCell start, TableViewRow.TableViewCell end)
        {
            bool flag = this.needRefreshSelectedCells;
            List<TableViewRow.TableViewCell> cellsInRange = this.GetCellsInRange(start, end);

            if (!flag)
            {
                this.UnselectCells();
            }
            else
            {
                this.ForcedUnselectCells();

                this.selectedCells.Clear();
                flag = false;
            }

            for (int i = 0; i < cellsInRange.Count; i++)
            {
                TableViewRow.TableViewCell cell = cellsInRange[i];
                cell.Selected = true;
            }
            this.selectedCells.AddRange(cellsInRange);
            this.needRefreshSelectedCells = flag;

        }

        /// <summary>
        /// Collects cells row by row across the sibling rows between the two owners and the columns
        /// between the two cells. Example: start at row 1, column 2 and end at row 3, column 0
        /// gives rows 1 to 3 times columns 0 to 2, nine cells.
        /// </summary>
        private List<TableViewRow.TableViewCell> GetCellsInRange(TableViewRow.TableViewCell start, TableViewRow.TableViewCell end)
        {
            List<TableViewRow.TableViewCell> items = new List<TableViewRow.TableViewCell>();
            OutlineViewRow owner = (OutlineViewRow)start.Owner;
            OutlineViewRow endOwner = (OutlineViewRow)end.Owner;
            if (object.Equals(owner.Parent, endOwner.Parent))
            {
                OutlineViewRowCollection rows = (owner.Parent != null) ? endOwner.Parent.Rows : this.Rows;
                if (!rows.Contains(owner))
                {
                    return items;
                }
                int firstRowIndex = (owner.Index < endOwner.Index) ? owner.Index : endOwner.Index;
                int lastRowIndex = (owner.Index < endOwner.Index) ? endOwner.Index : owner.Index;
                int firstColumnIndex = (start.Index < end.Index) ? start.Index : end.Index;
                int columnIndex = (start.Index < end.Index) ? end.Index : start.Index;
                for (int i = firstRowIndex; i <= lastRowIndex; i++)
                {
                    OutlineViewRow row = rows[i];
                    for (int j = firstColumnIndex; j <= columnIndex; j++)
                    {
                        items.Add(row.Cells[j]);
                    }
                }
            }
            return items;
        }

        /// <summary>
        /// Starts the selection auto-scroll timer once a left-button row-select drag reaches a row
        /// other than the anchor row; presses on a row item never start it.
        /// </summary>
        protected override void SelectCellByMouseMove(MouseEventArgs e)
        {
            if ((e.Button == MouseButtons.Left) && this.Capture)
            {
                if ((this.userMode & OutlineViewInternal.EnumTableViewUserMode.RowItemClicked) == OutlineViewInternal.EnumTableViewUserMode.RowItemClicked)
                {
                    return;
                }
                if ((base.MultiSelect && (this.userMode == OutlineViewInternal.EnumTableViewUserMode.RowSelect)) && (this.firstDragRowHitTest != null))
                {
                    OutlineViewRow row = this.GetRowAt(e.Location);
                    if (!object.Equals(this.firstDragRowHitTest.Row, row))
                    {
                        this.Editing = EnumEditStatus.None;
                        this.StartSelectItemAutoScroll();
                    }
                }
            }
        }

        /// <summary>
        /// Each tick reruns row drag selection at the current cursor position, so selection keeps
        /// extending and scrolling while the pointer rests outside the list.
        /// </summary>
        protected override void selectRowItemAutoScrollTimer_Tick(object sender, EventArgs e)
        {
            Point p = this.PointToClient(Cursor.Position);

            switch (this.userMode)
            {
                case EnumTableViewUserMode.RowSelect:
                    if (MouseSelectAutoScroll)
                    {
                        this.OnMouseMoveRowSelection(p);
                    }
                    break;
                case EnumTableViewUserMode.CellSelect:
                    break;
            }
        }

        public void MoveFocuedCellToLeft(MultiSelectMode selectMode)
        {
            this.MoveFocuedCellToLeft(selectMode, false);
        }

        /// <summary>
        /// With ShowFocusedCell, moves the focused cell to the previous visible column. Otherwise
        /// it works on the tree: an expanded row collapses; a collapsed one passes focus and
        /// selection to its parent when that parent is not a root row.
        /// </summary>
        public void MoveFocuedCellToLeft(MultiSelectMode selectMode, bool jumpToNoEmptyCell)
        {
            if (((this.rows != null) && (this.rows.Count > 0)) && (this.FocusedRow != null))
            {
                if (ShowFocusedCell)
                {
                    TableColumnHeader header = this.Columns.GetPrevVisibleCoumn(this.lastFocusedColumnIndex);
                    if (header != null)
                    {
                        this.lastFocusedColumnIndex = header.Index;
                        this.SetFocusedCellInternal(this.FocusedRow, lastFocusedColumnIndex);
                        if (!this.MakeCellVisible(this.FocusedCell))
                        {
                            this.Invalidate(this.FocusedRow);
                        }
                    }
                }
                else if (this.FocusedRow.IsExpanded)
                {
                    this.FocusedRow.Collapse(OutlineViewAction.ByKeyboard);
                }
                else if (this.FocusedRow.Parent != null)
                {
                    OutlineViewRow parent = this.FocusedRow.Parent;
                    if (parent.Parent != null)
                    {
                        this.BeginUpdateRows();
                        // Focused is moved to the parent between the two Selected writes, so the
                        // second write selects the parent.
                        this.FocusedRow.Selected = false;
                        this.FocusedRow.Parent.Focused = true;
                        this.FocusedRow.Selected = true;
                        this.EndUpdateRows();
                        this.raise_SelectedIndexChanged(this.FocusedRow, EventArgs.Empty);
                        if (!this.MakeSelectedVisible())
                        {
                            this.UpdateRows();
                        }
                    }
                }
                // Any column selection is dropped after a keyboard move.
                this.UnselectColumns(true);
            }
        }

        public void MoveFocuedCellToRight(MultiSelectMode selectMode)
        {
            this.MoveFocuedCellToRight(selectMode, false);
        }

        /// <summary>
        /// With ShowFocusedCell, moves the focused cell to the next visible column while one
        /// exists; otherwise a collapsed row expands, and an expanded row with children passes
        /// focus and selection to its first child.
        /// </summary>
        public void MoveFocuedCellToRight(MultiSelectMode selectMode, bool jumpToNoEmptyCell)
        {
            if (((this.rows != null) && (this.rows.Count > 0)) && (this.FocusedRow != null))
            {
                if (ShowFocusedCell)
                {
                    // Starts from column 0 when no column has focus yet, so the first move lands
                    // on the column after it.
                    if (this.lastFocusedColumnIndex < (this.focusedRow.Cells.Count - 1))
                    {
                        TableColumnHeader header = (this.lastFocusedColumnIndex >= 0) ? this.Columns[this.lastFocusedColumnIndex] : this.Columns[0];
                        header = header.NextVisibleHeader;
                        if (header != null)
                        {
                            this.lastFocusedColumnIndex = header.Index;
                            this.SetFocusedCellInternal(this.FocusedRow, this.lastFocusedColumnIndex);
                            if (!this.MakeCellVisible(this.FocusedCell))
                            {
                                this.Invalidate(this.FocusedRow);
                            }
                        }
                    }
                }
                else if (!this.FocusedRow.IsExpanded)
                {
                    this.FocusedRow.Expand(OutlineViewAction.ByKeyboard);
                }
                else if (this.FocusedRow.IsExpanded && (this.FocusedRow.Rows.Count > 0))
                {
                    this.BeginUpdateRows();
                    this.FocusedRow.Selected = false;
                    this.FocusedRow.FirstRow.Focused = true;
                    this.FocusedRow.Selected = true;
                    this.EndUpdateRows();
                    this.raise_SelectedIndexChanged(this.FocusedRow, EventArgs.Empty);
                    if (!this.MakeSelectedVisible())
                    {
                        this.UpdateRows();
                    }
                }
                this.UnselectColumns(true);
            }
        }

        public void MoveFocuedCellToUp(MultiSelectMode selectMode)
        {
            this.MoveFocuedCellToUp(selectMode, false);
        }

        /// <summary>
        /// Moves to the previous visible row, or with jumpToNoEmptyCell to the row
        /// JumpToPrevRowInterruptionOfCellData finds for the focused column, then applies
        /// selectMode: Single selects only that row, Range extends from the anchor, Selective moves
        /// focus without selecting.
        /// </summary>
        public void MoveFocuedCellToUp(MultiSelectMode selectMode, bool jumpToNoEmptyCell)
        {
            if (((this.rows != null) && (this.rows.Count > 0)) && (this.FocusedRow != null))
            {
                this.UnselectColumns(true);
                OutlineViewRow prevVisibleRow = null;
                if (jumpToNoEmptyCell)
                {
                    prevVisibleRow = OutlineViewInternal.OutlineViewUtility.JumpToPrevRowInterruptionOfCellData(this.FocusedRow, this.lastFocusedColumnIndex);
                }
                else
                {
                    prevVisibleRow = this.FocusedRow.PrevVisibleRow;
                }
                if (prevVisibleRow != null)
                {
                    switch (selectMode)
                    {
                        case MultiSelectMode.Single:
                            this.OnSingleSelectChanging(prevVisibleRow);
                            return;

                        case MultiSelectMode.Range:
                            this.RowSelecteRange(this.firstSelectedRow, prevVisibleRow);
                            return;

                        case MultiSelectMode.Selective:
                            if (prevVisibleRow != null)
                            {
                                this.SetFocusedCellInternal(prevVisibleRow, this.lastFocusedColumnIndex);
                            }
                            this.RowFocuseChange(prevVisibleRow);
                            break;
                    }
                }
            }
        }

        public void MoveFocuedCellToDown(MultiSelectMode selectMode)
        {
            this.MoveFocuedCellToDown(selectMode, false);
        }

        /// <summary>
        /// Mirror of the upward move: NextVisibleRow, or JumpToNextRowInterruptionOfCellData with
        /// jumpToNoEmptyCell, then the same three selectMode cases.
        /// </summary>
        public void MoveFocuedCellToDown(MultiSelectMode selectMode, bool jumpToNoEmptyCell)
        {
            if (((this.rows != null) && (this.rows.Count > 0)) && (this.FocusedRow != null))
            {
                OutlineViewRow nextVisibleRow = null;
                if (jumpToNoEmptyCell)
                {
                    nextVisibleRow = OutlineViewInternal.OutlineViewUtility.JumpToNextRowInterruptionOfCellData(this.FocusedRow, this.lastFocusedColumnIndex);
                }
                else
                {
                    nextVisibleRow = this.FocusedRow.NextVisibleRow;
                }
                if (nextVisibleRow != null)
                {
                    switch (selectMode)
                    {
                        case MultiSelectMode.Single:
                            this.OnSingleSelectChanging(nextVisibleRow);
                            break;

                        case MultiSelectMode.Range:
                            this.RowSelecteRange(this.firstSelectedRow, nextVisibleRow);
                            break;

                        case MultiSelectMode.Selective:
                            if (nextVisibleRow != null)
                            {
                                this.SetFocusedCellInternal(nextVisibleRow, this.lastFocusedColumnIndex);
                            }
                            this.RowFocuseChange(nextVisibleRow);
                            break;
                    }
                }
                this.UnselectColumns(true);
            }
        }

        /// <summary>
        /// Moves focus to a row without changing selection and makes it both range anchors; the old
        /// and new focused rows are flagged for redraw, and the view scrolls to the new one or
        /// repaints.
        /// </summary>
        private void RowFocuseChange(OutlineViewRow row)
        {
            for (int i = 0; i < this.visibleRows.Count; i++)
            {
                if (this.visibleRows[i].Focused)
                {
                    this.redrawRows[i] = true;
                    break;
                }
            }
            this.SetFocusedRowInternal(row);
            this.firstSelectedRow = row;
            this.lastSelectedRow = row;
            for (int i = 0; i < this.visibleRows.Count; i++)
            {
                if (this.visibleRows[i].Focused)
                {
                    this.redrawRows[i] = true;
                    break;
                }
            }
            if(!MakeSelectedVisible())
            {
                UpdateRows();
            }
        }
        #endregion
        #region 非公開メソッド

        /// <summary>
        /// Rebuilds the selection cache by walking every row in the tree in display order,
        /// including rows under collapsed parents.
        /// </summary>
        protected override void RefreshSelectedRows()
        {
            this.selectedRows.Clear();
            for (int i = 0; i < this.Rows.Count; i++)
            {
                OutlineViewRow row = this.Rows[i];
                if (row.Selected)
                {
                    this.selectedRows.Add(row);
                }
                if (row.Rows.Count > 0)
                {
                    this.RefreshSelectedRows(row);
                }
            }
        }

        private void RefreshSelectedRows(OutlineViewRow rootRow)
        {
            for (int i = 0; i < rootRow.Rows.Count; i++)
            {
                OutlineViewRow row = rootRow.Rows[i];
                if (row.Selected)
                {
                    this.selectedRows.Add(row);
                }
                if (row.Rows.Count > 0)
                {
                    this.RefreshSelectedRows(row);
                }
            }
        }

        /// <summary>
        /// Rebuilds the selected-cell cache from the cell flags of every row in the tree, parents
        /// before children.
        /// </summary>
        protected override void RefreshSelectedCells()
        {
            this.selectedCells.Clear();
            for (int i = 0; i < this.Rows.Count; i++)
            {
                this.RefreshSelectedCells(this.Rows[i]);
            }
        }

        private void RefreshSelectedCells(OutlineViewRow row)
        {
            for (int i = 0; i < row.Cells.Count; i++)
            {
                TableViewRow.TableViewCell item = row.Cells[i];
                if (item.Selected)
                {
                    this.selectedCells.Add(item);
                }
            }
            for (int i = 0; i < row.Rows.Count; i++)
            {
                OutlineViewRow childRow = row.Rows[i];
                this.RefreshSelectedCells(childRow);
            }
        }

        /// <summary>
        /// Marks the selection cache stale and requests a full repaint; the event itself is raised
        /// only outside an update batch, so changes made between BeginUpdateRows and EndUpdateRows
        /// do not raise it here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void raise_SelectedIndexChanged(TableViewRow row, EventArgs e)
        {
            this.SetUpdateStandbySelectedRows();
            this.needsFullUpdate = true;
            if (this.updateHoldLevel <= 0)
            {
                this.OnSelectedIndexChanged(e);
            }
        }

        /// <summary>
        /// Returns the full-width rectangle a row occupies in control coordinates, from its
        /// position in the flattened visible order: visible index 12 with scroll value 10,
        /// RowHeight 20 and RowsRect.Y 24 gives top 64. Rows above the view get negative tops.
        /// </summary>
        public override Rectangle GetRowBounds(TableViewRow row)
        {
            // A null row or one with Index -1 has no bounds.
            if ((row == null) || (row.Index == -1))
            {
                return Rectangle.Empty;
            }
            OutlineViewRow tvRow = (OutlineViewRow)row;
            // A row belonging to another OutlineView throws ArgumentException.
            if (!object.Equals(tvRow.OutlineView, this))
            {
                throw new ArgumentException();
            }
            int visibleIndex = tvRow.GetAllVisibleIndex();
            if (visibleIndex < 0)
            {
                return Rectangle.Empty;
            }
            int top = base.RowsRect.Y + ((visibleIndex - this.vscrollBar.Value) * this.RowHeight);
            // The width covers all columns when they are narrower than the area or a horizontal
            // bar is shown; otherwise it is the area minus the vertical bar.
            int width = ((this.allColsWidth < base.RowsRect.Width) || this.hscrollBar.Visible) ? this.allColsWidth : (base.RowsRect.Width - base.vsize);
            return new Rectangle(base.RowsRect.X, top, width, this.RowHeight);
        }

        /// <summary>
        /// Only rows laid out in visibleRows have on-screen bounds; any other row returns
        /// Rectangle.Empty.
        /// </summary>
        public override Rectangle GetVisibleRowBounds(TableViewRow row)
        {
            for (int i = 0; i < this.visibleRows.Count; i++)
            {
                OutlineViewRow item = this.visibleRows[i];
                if (object.Equals(item, row))
                {
                    return this.GetVisibleRowBounds(i, item.Level);
                }
            }
            return Rectangle.Empty;
        }

        /// <summary>
        /// The rectangle starts after the indent and edge buffer, excluding the branch-line area:
        /// level 2 with indent 19, EdgeBuffer 20, RowsRect.X 2 and no scroll starts at x 60.
        /// </summary>
        private Rectangle GetVisibleRowBounds(int visibleIndex, int level)
        {
            if ((visibleIndex < 0) || (visibleIndex > (this.visibleRows.Count - 1)))
            {
                return Rectangle.Empty;
            }
            Rectangle rowsRect = base.RowsRect;
            rowsRect.Width -= base.vsize;
            int x = (rowsRect.X + (this.Indent * level)) + this.EdgeBuffer - this.HScrollValue;
            // When columns are narrower than the area, the width ends at the total column width;
            // otherwise it extends to the area edge plus the scroll offset.
            int width = (this.AllColsWidth < rowsRect.Width) ? (this.AllColsWidth - x) : (rowsRect.Width + this.HScrollValue);
            return new Rectangle(x, rowsRect.Y + (visibleIndex * this.RowHeight), width, this.RowHeight);
        }

        /// <summary>
        /// Computes a cell's content rectangle from the row's bounds: add the row header, scroll
        /// unless the column is fixed, add widths of visible earlier columns, then skip images and,
        /// in column 0, the tree area.
        /// </summary>
        public override Rectangle GetCellBounds(TableViewRow row, int columnIndex)
        {
            OutlineViewRow outlineRow = row as OutlineViewRow;
            Rectangle rowBounds = this.GetRowBounds(outlineRow);
            if ((outlineRow != null) && !object.Equals(rowBounds, Rectangle.Empty))
            {
                if (this.RowHeaderStyle != ColumnHeaderStyle.None)
                {
                    rowBounds.X += this.RowHeaderWidth;
                }
                if (columnIndex > this.FixEvenAppointedColumnIndex)
                    rowBounds.X -= this.HScrollValue;
                int offset = 0;
                offset += base.GetSmallImageOffset(row, columnIndex);
                // Column 0 skips the indent, edge buffer, 18 pixels (0x12) for a check box and the
                // state image, so its content starts after all tree decoration.
                if (columnIndex == 0)
                {
                    offset += (outlineRow.Level * this.indent) + this.EdgeBuffer;
                    if (this.CheckBoxes)
                    {
                        offset += 0x12;
                    }
                    offset += base.GetStateImageOffset(outlineRow);
                }
                TableColumnHeaderCollection columns = this.Columns;
                for (int i = 0; i < columnIndex; i++)
                {
                    if (columns[i].Visible)
                    {
                        rowBounds.X += columns[i].Width;
                    }
                }
                rowBounds.X += offset;
                // The width is the column width minus that offset, so with offset 50 a 120-pixel
                // column yields 70.
                rowBounds.Width = columns[columnIndex].Width - offset;
            }
            return rowBounds;
        }

        /// <summary>
        /// Rectangle of a cell's label area starting from the row's on-screen bounds; for column 0
        /// the tree offset only shortens the width, because the visible bounds already start after
        /// the indent.
        /// </summary>
        internal override Rectangle GetLabelCellBounds(TableViewRow row, int columnIndex)
        {
            if (columnIndex < 0)
            {
                return Rectangle.Empty;
            }
            Rectangle visibleRowBounds = this.GetVisibleRowBounds(row);
            if (!object.Equals(visibleRowBounds, Rectangle.Empty))
            {
                int offset = 0;
                if (columnIndex == 0)
                {
                    if (this.ShowPlusMinus)
                    {
                        offset += ((OutlineViewRow)row).Level * this.indent + this.EdgeBuffer;
                    }
                    if (this.CheckBoxes)
                    {
                        offset += 0x12;
                    }
                }
                else
                {
                    // Other columns are measured from x 0 plus the widths of the visible columns
                    // before them.
                    visibleRowBounds.X = 0;
                }
                visibleRowBounds.X -= this.HScrollValue;
                // Fixed columns do not scroll, so their start is reset to 0 before the row header
                // and column widths are added.
                if (columnIndex <= FixEvenAppointedColumnIndex)
                {
                    visibleRowBounds.X = 0;
                }
                if (RowHeaderStyle != ColumnHeaderStyle.None)
                {
                    visibleRowBounds.X += this.RowHeaderWidth;
                }
                TableColumnHeaderCollection columns = this.Columns;
                for (int i = 0; i < columnIndex; i++)
                {
                    if (columns[i].Visible)
                    {
                        visibleRowBounds.X += columns[i].Width;
                    }
                }
                visibleRowBounds.Width = columns[columnIndex].Width - offset;
            }
            return visibleRowBounds;
        }

        /// <summary>
        /// rowとcolumnIndexから、おおよその標準の表示範囲を返す
        /// </summary>
        public Rectangle GetLabelCellBounds(TableViewRow row, int columnIndex, Rectangle cellRect)
        {
            if (columnIndex < 0)
            {
                return Rectangle.Empty;
            }
            // Same calculation as the internal overload, but based on a given rectangle, adding
            // the column-0 offset to X as well and applying the scroll offset to every column.
            var visibleRowBounds = cellRect;
            if (!object.Equals(visibleRowBounds, Rectangle.Empty))
            {
                int offset = 0;
                if (columnIndex == 0)
                {
                    if (this.ShowPlusMinus)
                    {
                        offset += ((OutlineViewRow)row).Level * this.indent + this.EdgeBuffer;
                    }
                    if (this.CheckBoxes)
                    {
                        offset += 0x12;
                    }
                }
                else
                {
                    visibleRowBounds.X = 0;
                }
                visibleRowBounds.X -= this.HScrollValue;
                TableColumnHeaderCollection columns = this.Columns;
                for (int i = 0; i < columnIndex; i++)
                {
                    if (columns[i].Visible)
                    {
                        visibleRowBounds.X += columns[i].Width;
                    }
                }

                visibleRowBounds.X += offset;
                visibleRowBounds.Width = columns[columnIndex].Width - offset;
            }
            return visibleRowBounds;
        }

        /// <summary>
        /// Returns the live list that GenerateRowRects rebuilds, so its contents change after each
        /// layout, and changes made to it also affect hit testing and painting.
        /// </summary>
        public List<OutlineViewRow> GetVisibleRows()
        {
            return this.visibleRows;
        }

        public OutlineViewRow GetRowAt(Point point)
        {
            return this.GetRowAt(point.X, point.Y);
        }

        public OutlineViewRow GetRowAt(int x, int y)
        {
            return (this.GetRowAtInternal(x, y) as OutlineViewRow);
        }

        /// <summary>
        /// Maps a point to a row: the slot is (y - RowsRect.Y) / RowHeight, with points above the
        /// rows area treated as slot 0, and the point must also fall inside the row's label bounds,
        /// so clicks on branch lines or expand buttons return null.
        /// </summary>
        internal override object GetRowAtInternal(int x, int y)
        {
            Rectangle rowsRect = base.RowsRect;
            // Example: RowsRect.Y 24 and RowHeight 20 put y 70 in slot 2, the third entry of
            // visibleRows.
            int index = ((y - rowsRect.Y) > 0) ? ((y - rowsRect.Y) / this.RowHeight) : 0;
            if (index >= this.visibleRows.Count)
            {
                return null;
            }
            OutlineViewRow row = this.visibleRows[index];
            Rectangle bounds = this.GetVisibleRowBounds(index, row.Level);
            if (!bounds.Contains(x, y))
            {
                return null;
            }
            return row;
        }

        public OutlineViewHitTestInfo HitTest(Point point)
        {
            return this.HitTest(point.X, point.Y);
        }

        /// <summary>
        /// Describes what lies under a point: the row in that slot, the cell in that column, and
        /// whether the point is on the label or left or right of it. Points outside the client area
        /// return null.
        /// </summary>
        public OutlineViewHitTestInfo HitTest(int x, int y)
        {
            TableViewHitTestLocations location;
            Rectangle clientRectangle = base.ClientRectangle;
            if (!clientRectangle.Contains(x, y))
            {
                return null;
            }
            location = TableViewHitTestLocations.None;
            // The row is taken by slot alone, so the result can name a row even when the point is
            // left or right of its label.
            int rowIndex = ((y - base.RowsRect.Y) > 0) ? ((y - base.RowsRect.Y) / this.RowHeight) : 0;
            OutlineViewRow row = (rowIndex < this.visibleRows.Count) ? this.visibleRows[rowIndex] : null;
            int columnIndex = this.GetColumnIndexAtInternal(new Point(x, y));
            Rectangle bounds = this.GetVisibleRowBounds(row);
            if (object.Equals(bounds, Rectangle.Empty))
            {
                location = TableViewHitTestLocations.None;
            }
            else if (bounds.Contains(x, y))
            {
                location = TableViewHitTestLocations.Label;
            }
            else if (x > bounds.Right)
            {
                location = TableViewHitTestLocations.RightOfClientArea;
            }
            else if (x < bounds.Left)
            {
                location = TableViewHitTestLocations.LeftOfClientArea;
            }
            // The cell is null when no row is found or the column index falls outside that row's
            // cells.
            return new OutlineViewHitTestInfo(row, (row != null) && (columnIndex >= 0) && (columnIndex < row.Cells.Count) ? row.Cells[columnIndex] : null, location);
        }

        /// <summary>
        /// Reading SelectedCells may rebuild a stale cache first; the search stops at the first
        /// selected cell in that column.
        /// </summary>
        public override bool HasSelectedCell(int columnIndex)
        {
            for (int i = 0; i < this.SelectedCells.Count; i++)
            {
                if (this.SelectedCells[i].Index == columnIndex)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks the row's own cells directly, so the answer does not depend on the cell cache.
        /// </summary>
        public override bool HasSelectedCell(TableViewRow row)
        {
            if (row != null)
            {
                for (int i = 0; i < row.Cells.Count; i++)
                {
                    TableViewRow.TableViewCell cell = row.Cells[i];
                    if ((cell != null) && cell.Selected)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// One line per selected row holding that column's text, in SelectedRows order; rows
        /// without such a cell give an empty line, and an out-of-range column gives an empty
        /// string.
        /// </summary>
        public override string GetSelectedRowStringData(int columnIndex)
        {
            StringBuilder builder = new StringBuilder();
            if ((columnIndex >= 0) && (columnIndex < this.Columns.Count))
            {
                OutlineViewRowCollection selectedRows = this.SelectedRows;
                for (int i = 0; i < selectedRows.Count; i++)
                {
                    OutlineViewRow row = selectedRows[i];
                    TableViewRow.TableViewCell cell = (columnIndex < row.Cells.Count) ? row.Cells[columnIndex] : null;
                    string text = string.Empty;
                    if (cell != null)
                    {
                        text = cell.Text;
                    }
                    builder.AppendLine(text);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Joins each selected row's cell texts with separator and ends the row with a line break,
        /// e.g. a, b, c with a tab separator give "a\tb\tc" plus Environment.NewLine; rows without
        /// cells contribute nothing.
        /// </summary>
        public override string GetSelectedRowsStringDataAll(string separator)
        {
            StringBuilder builder = new StringBuilder();
            OutlineViewRowCollection selectedRows = this.SelectedRows;
            for (int i = 0; i < selectedRows.Count; i++)
            {
                OutlineViewRow row = selectedRows[i];
                if (row.Cells.Count > 0)
                {
                    int count = row.Cells.Count;
                    for (int j = 0; j < count; j++)
                    {
                        string text = row.Cells[j].Text;
                        builder.Append(text);
                        if (j < (count - 1))
                        {
                            builder.Append(separator);
                        }
                        else
                        {
                            builder.AppendLine();
                        }
                    }
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Toggle shortcut: asks for the opposite of the row's current state.
        /// </summary>
        private bool RowCheckedChange(OutlineViewRow row)
        {
            return this.RowCheckedChange(row, !row.Checked);
        }

        /// <summary>
        /// Changes a row's check state through a cancellable ItemCheck, keeps checkedRows in step,
        /// and raises ItemChecked; returns true only when the state really changed.
        /// </summary>
        private bool RowCheckedChange(OutlineViewRow row, bool check)
        {
            // Rows whose box is hidden, or that already have the requested state, are left alone
            // and return false.
            if (row.CheckedVisible && (row.Checked != check))
            {
                RowCheckEventArgs e = new RowCheckEventArgs(row, check);
                this.OnItemCheck(e);
                if (!e.Cancel)
                {
                    row.Checked = check;
                    if (row.Checked)
                    {
                        if (!this.checkedRows.Contains(row))
                        {
                            this.checkedRows.Add(row);
                        }
                    }
                    else if (this.checkedRows.Contains(row))
                    {
                        this.checkedRows.Remove(row);
                    }
                    this.OnItemChecked(new RowCheckedEventArgs(row));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Paints the hover band across the control's width at the hovered row's height, inside the
        /// borders.
        /// </summary>
        protected override void DrawHotTrack(Graphics g, Rectangle r)
        {
            if (Rows != null)
            {
                if (this.doRowTracking && HoveredRow != null)
                {
                    var hoverBounds = HoveredRow.Bounds;
                    using (SolidBrush brush = new SolidBrush(this.HotTrackingColor))
                    {
                        g.FillRectangle(brush, r.Left + borderWidth, hoverBounds.Top, r.Left + r.Width - borderWidth * 2, hoverBounds.Height);
                    }
                }
            }
        }

        /// <summary>
        /// Draws vertical grid lines at the right edge of each visible column, and horizontal ones
        /// only while branch lines are off, clipped to clipRect; the original clip is restored at
        /// the end.
        /// </summary>
        protected override void DrawGridlines(Graphics g, Rectangle clipRect)
        {
            using (Region region = new Region(clipRect))
            {
                Region clip = g.Clip;
                g.Clip = region;
                using (Pen p = new Pen(new SolidBrush(GridLineColor), 1))
                {
                    Rectangle rowsRect = RowsRect;
                    rowsRect.Width -= this.vsize;
                    rowsRect.Height -= this.hsize;
                    // Starting at -1 puts each line on the last pixel of its column.
                    int x = -1;
                    int horiScroll = this.HScrollValue;
                    int lineX = 0;
                    int width = (this.RowHeaderStyle != ColumnHeaderStyle.None) ? this.RowHeaderWidth : 0;
                    for (int i = 0; i < Columns.Count; i++)
                    {
                        TableColumnHeader header = Columns[i];
                        if (header.Visible)
                        {
                            // Fixed columns keep their unscrolled position; the others move left
                            // by the horizontal scroll.
                            if (i <= FixEvenAppointedColumnIndex)
                                lineX = rowsRect.X + x + header.Width;
                            else
                                lineX = rowsRect.X + x + header.Width - horiScroll;
                            lineX += this.RowHeaderStyle != ColumnHeaderStyle.None ? RowHeaderWidth : 0;
                            // Drawing stops at the first line past the clip or past the rows area,
                            // since later columns lie further right.
                            if (lineX >= clipRect.Right)
                            {
                                break;
                            }
                            if((lineX < clipRect.Right) && (lineX >= RowsRect.Right))
                            {
                                break;
                            }

                            if (lineX >= clipRect.X + width)
                            {
                                // Lines of scrolled columns that would fall inside the fixed area
                                // are skipped, and the line after the last fixed column is drawn 2
                                // pixels wide in FixedColumnSeparatorLineColor.
                                if ((i <= FixEvenAppointedColumnIndex) || (lineX > FixedColumnWidth + width))
                                {
                                    if (i == FixEvenAppointedColumnIndex)
                                    {
                                        using (Pen pFix = new Pen(new SolidBrush(FixedColumnSeparatorLineColor), 2))
                                        {
                                            g.DrawLine(pFix, lineX, rowsRect.Y, lineX, rowsRect.Bottom);
                                        }
                                    }
                                    else
                                    {
                                        g.DrawLine(p, lineX, rowsRect.Y, lineX, rowsRect.Bottom);
                                    }
                                }
                            }
                            x += header.Width;
                        }
                    }
                    // Horizontal lines sit on the last pixel of each whole row in the rows area;
                    // while branch lines are shown they are not drawn at all.
                    if (!this.ShowLines)
                    {
                        int xLeft = this.RowsRect.X;
                        int yStart = base.RowsRect.Y + base.RowHeight - 1;
                        int rows = base.RowsRect.Height / RowHeight;

                        for (int j = 0; j < rows; j++)
                        {
                            if ((yStart > rowsRect.Y) && (yStart <= rowsRect.Bottom))
                            {
                                g.DrawLine(p, xLeft, yStart, rowsRect.Right, yStart);
                                yStart += base.RowHeight;
                            }
                        }
                    }
                }
                g.Clip = clip;
            }
        }

        /// <summary>
        /// Fills every second row slot, starting with the second, in AlternateBackColor, staying
        /// inside the rows area, left of the vertical bar and above the last laid-out row;
        /// Transparent turns it off.
        /// </summary>
        protected override void DrawAlternateBackground(Graphics g, Rectangle clipRect)
        {
            if (this.AlternateBackColor != Color.Transparent)
            {
                // Fills stop below the last row in visibleRows, so empty space under a short tree
                // stays plain.
                int bottom = (this.visibleRows.Count * base.RowHeight) + base.RowsRect.Y;
                using (SolidBrush brush = new SolidBrush(this.AlternateBackColor))
                {
                    Rectangle r = clipRect;
                    if (r.X < base.RowsRect.X)
                    {
                        Rectangle rowsRect = base.RowsRect;
                        r.X = rowsRect.X;
                    }
                    if (r.Right > (base.RowsRect.Right - base.vsize))
                    {
                        Rectangle rowsRect2 = base.RowsRect;
                        r.Width = (rowsRect2.Right - r.X) - base.vsize;
                    }
                    //２行ごとに交互に色を変える
                    Rectangle rect = new Rectangle(r.X, base.RowsRect.Y + base.RowHeight, r.Width, base.RowHeight);
                    // With RowsRect.Y 24 and RowHeight 20, bands start at 44, 84, 124, each 20
                    // high; the last one is cut at the bottom of the rows area.
                    while ((rect.Y < clipRect.Bottom) && (rect.Y < bottom))
                    {
                        if (rect.Bottom > base.RowsRect.Bottom)
                        {
                            rect.Height = base.RowsRect.Bottom - rect.Y;
                        }
                        g.FillRectangle(brush, rect);
                        rect.Y += base.RowHeight * 2;
                    }
                }
            }
        }

        /// <summary>
        /// Paints row backgrounds in two passes around the grid lines: first each row's background
        /// and cell backgrounds, then, after grid lines, the selection highlight, so highlights lie
        /// over the lines.
        /// </summary>
        protected override void DrawRowsBackground(Graphics g, Rectangle clipRect)
        {
            Region clip = g.Clip;
            // One argument object is reused for every row when a DrawRowBackground handler is
            // attached, and its flags are reset for each row.
            DrawOutlineViewBackgroundEventArgs drawArgs = (this.DrawRowBackground != null) ? new DrawOutlineViewBackgroundEventArgs(g, null, Rectangle.Empty, 0) : null;
            bool flag = false;
            int rowHeight = base.RowHeight;
            // Remembers each selected row and whether its handler wanted the default highlight,
            // for the second pass.
            Dictionary<OutlineViewRow, bool> dictionary = new Dictionary<OutlineViewRow, bool>();
            if ((this.Columns.Count > 0) && (this.rows != null))
            {
                Rectangle bounds = base.RowsRect;
                bounds.Width = base.RowsRect.Width - base.vsize;
                // With grid lines and no branch lines, rows are one pixel shorter so the
                // horizontal grid line is not painted over.
                bounds.Height = (this.GridLines && !this.ShowLines) ? (rowHeight - 1) : rowHeight;
                var width = ((this.RowHeaderStyle != ColumnHeaderStyle.None)) ? this.RowHeaderWidth : 0;
                Rectangle r = new Rectangle(bounds.X + width, bounds.Y, bounds.Width - width, bounds.Height);
                KeyValuePair<int, TableColumnHeader>[] sortDisplayIndexColumns = OutlineViewInternal.OutlineViewUtility.GetSortDisplayIndexColumns(this);
                // The handler receives absolute positions in the visible order, so the first
                // on-screen row reports its flattened index rather than 0.
                int index = (this.visibleRows.Count > 0) ? this.visibleRows[0].GetAllVisibleIndex() : 0;
                for (int i = 0; i < this.visibleRows.Count; i++)
                {
                    // Only rows that overlap the clip rectangle are painted; the last one is cut
                    // at the top of the horizontal bar.
                    if (bounds.Bottom >= clipRect.Top && bounds.Top < clipRect.Bottom)
                    {
                        if (bounds.Bottom > base.RowsRect.Bottom - base.hsize)
                        {
                            bounds.Height = (base.RowsRect.Bottom - base.hsize) - bounds.Y;
                        }
                        Region region = new Region(bounds);
                        try
                        {
                            g.Clip = region;
                            OutlineViewRow row = this.visibleRows[i];
                            if (drawArgs != null)
                            {
                                drawArgs.SetBoundsInternal(bounds);
                                drawArgs.SetRowInternal(row);
                                drawArgs.SetVisibleIndexInternal(i + index);
                                drawArgs.DrawDefault = false;
                                drawArgs.DrawDefaultHighlight = true;
                                drawArgs.DrawDefaultFocused = true;
                                drawArgs.DrawDefaultFocusedCell = true;
                                this.OnDrawRowBackground(drawArgs);
                                // drawDefaultFocused ends up true when at least one handler call
                                // left DrawDefaultFocused set; with no handler it stays false.
                                if (!flag)
                                {
                                    flag = drawArgs.DrawDefaultFocused;
                                }
                            }
                            // Default painting runs when no handler is attached or the handler set
                            // DrawDefault; row BackColor is filled only when it differs from the
                            // control's BackColor.
                            if ((drawArgs == null) || drawArgs.DrawDefault)
                            {
                                if (!object.Equals(row.BackColor, this.BackColor))
                                {
                                    using (SolidBrush brush = new SolidBrush(row.BackColor))
                                    {
                                        g.FillRectangle(brush, bounds);
                                    }
                                }
                                int count = row.Cells.Count;
                                int columnLeft = bounds.X;

                                r = new Rectangle(columnLeft, bounds.Y, bounds.Width, bounds.Height);
                                int lastVisibleColumnCount = 0;
                                // Cell backgrounds go in display order: the first
                                // FixEvenAppointedColumnIndex + 1 visible columns stay in place,
                                // later ones shift left by the scroll.
                                foreach (var keyValueKvp in sortDisplayIndexColumns)
                                {
                                    var columnHeader = keyValueKvp.Value;
                                    if (columnHeader.Visible)
                                    {
                                        var colIndex = keyValueKvp.Key;
                                        var colWidth = columnHeader.Width;
                                        if ((colIndex >= 0) && (colIndex < count))
                                        {
                                            var realDrawXOffset = lastVisibleColumnCount <= this.FixEvenAppointedColumnIndex ? columnLeft : columnLeft - this.HScrollValue;
                                            r.X = realDrawXOffset + width;
                                            r.Width = (this.GridLines && !this.ShowLines) ? (colWidth - 1) : colWidth;
                                            if ((realDrawXOffset < clipRect.Right) || ((realDrawXOffset + colWidth) < clipRect.X))
                                            {
                                                TableViewRow.TableViewCell cell = row.Cells[colIndex];
                                                if (realDrawXOffset < base.RowsRect.Right)
                                                {
                                                    if (((realDrawXOffset + colWidth) > base.RowsRect.X) && NeedDrawCellBackground(cell))
                                                    {
                                                        // Scrolled cells are clipped to start right of the
                                                        // fixed area, so they never paint over fixed
                                                        // columns.
                                                        var drawRect = Rectangle.FromLTRB((lastVisibleColumnCount <= this.FixEvenAppointedColumnIndex) ? columnLeft : Math.Max(realDrawXOffset, FixedColumnWidth + width), r.Top, Math.Min(r.Right, bounds.Right), r.Bottom);
                                                        using (Region cellRegion = new Region(drawRect))
                                                        {
                                                            g.Clip = cellRegion;
                                                            if (NeedDrawCellBackground(cell))
                                                            {
                                                                DrawCellBackground(g, r, cell);
                                                            }
                                                            g.Clip = region;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        columnLeft += columnHeader.Width;
                                        lastVisibleColumnCount++;
                                    }
                                }
                            }
                            if (row.Selected)
                            {
                                dictionary.Add(row, (drawArgs != null) ? drawArgs.DrawDefaultHighlight : true);
                            }
                            g.Clip = clip;
                        }
                        finally
                        {
                            if (region != null)
                            {
                                region.Dispose();
                            }
                        }
                    }
                    bounds.Y += rowHeight;
                    if (bounds.Y > clipRect.Bottom)
                    {
                        break;
                    }
                }
            }
            // Grid lines are drawn after backgrounds and before the selection pass.
            if (this.GridLines)
            {
                this.DrawGridlines(g, clipRect);
            }
            if (dictionary.Count > 0)
            {
                Rectangle selectedBounds = base.RowsRect;
                selectedBounds.Width = base.RowsRect.Width - base.vsize;
                selectedBounds.Height = (this.GridLines && !this.ShowLines) ? (rowHeight - 1) : rowHeight;
                for (int i = 0; i < this.visibleRows.Count; i++)
                {
                    if (selectedBounds.Bottom >= clipRect.Top && selectedBounds.Top < clipRect.Bottom)
                    {
                        if (selectedBounds.Bottom > base.RowsRect.Bottom - base.hsize)
                        {
                            selectedBounds.Height = (base.RowsRect.Bottom - base.hsize) - selectedBounds.Y;
                        }
                        Region selectedRegion = new Region(selectedBounds);
                        try
                        {
                            g.Clip = selectedRegion;
                            OutlineViewRow item = this.visibleRows[i];
                            if (item.Selected)
                            {
                                // Each selected row uses the DrawDefaultHighlight choice stored
                                // for it in the first pass.
                                bool drawDefaultHighlight = dictionary[item];
                                this.DrawSelectedRowBackground(g, item, selectedBounds, drawDefaultHighlight);
                            }
                            g.Clip = clip;
                        }
                        finally
                        {
                            if (selectedRegion != null)
                            {
                                selectedRegion.Dispose();
                            }
                        }
                    }
                    selectedBounds.Y += rowHeight;
                    if (selectedBounds.Y > clipRect.Bottom)
                    {
                        break;
                    }
                }
            }
            this.drawDefaultFocused = flag;
            g.Clip = clip;
        }

        /// <summary>
        /// Paints numbered row headers on the left: each slot shows its 1-based position in the
        /// flattened visible order, drawn by a handler when one is attached, otherwise as a button
        /// with centered text.
        /// </summary>
        protected override void DrawRowHeaders(Graphics g, Rectangle bounds)
        {
            if (RowHeaderStyle != ColumnHeaderStyle.None)
            {
                int width = RowHeaderWidth;
                int canDrawCount = RowsRect.Height / RowHeight;
                // Rounds up so a partly visible last slot also gets a header: height 190 with
                // RowHeight 20 gives 10.
                if (RowsRect.Height % RowHeight != 0) { canDrawCount++; }
                Rectangle headerRect = new Rectangle(bounds.X, bounds.Y, width, bounds.Height);
                Region clip = g.Clip;
                Region rectRegion = new Region(RowsRect);
                try
                {
                    g.Clip = rectRegion;
                    int i = 0;
                    Rectangle r = new Rectangle(headerRect.X, headerRect.Y, headerRect.Width, RowHeight);
                    int index = visibleRows.Count > 0 ? visibleRows[0].GetAllVisibleIndex() : 0;
                    if (CanVisualStyle)
                    {
                        DrawVisiualStyleRowHeader(g, headerRect, canDrawCount, index);
                    }
                    else
                    {
                        using (SolidBrush brush = new SolidBrush(SystemColors.Control))
                        {
                            g.FillRectangle(brush, headerRect.X, headerRect.Y + 1, headerRect.Width, headerRect.Height - 1);
                        }
                        DrawTableRowHeaderEventArgs args = null;
                        if (IsDrawRowHeaderEvent())
                        {
                            args = new DrawTableRowHeaderEventArgs(g, null, 0, Rectangle.Empty, this);
                        }
                        for (int numOfRowDrawTimes = 0; numOfRowDrawTimes < canDrawCount; numOfRowDrawTimes++)
                        {
                            // With the first on-screen row at visible index 40, slot 0 shows
                            // number 41.
                            int number = numOfRowDrawTimes + index + 1;
                            if (args != null)
                            {
                                OutlineViewRow row = (numOfRowDrawTimes < visibleRows.Count) ? visibleRows[numOfRowDrawTimes] : null;
                                args.SetBoundsInternal(r);
                                args.SetRowInternal(row);
                                args.SetNumberInternal(number);
                                args.SetButtonStateInternal(ButtonState.Normal);
                                this.OnRowHeader(args);
                            }
                            else
                            {
                                ControlPaint.DrawButton(g, r, ButtonState.Normal);
                                DrawRowHeaderText(g, r, HorizontalAlignment.Center, number.ToString());
                            }
                            r.Y += RowHeight;
                            i++;
                        }
                    }
                    g.Clip = clip;
                }
                finally
                {
                    if (rectRegion != null)
                    {
                        rectRegion.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Paints on-screen rows, then branch lines, then expand buttons on top. Check-box,
        /// state-image and row-image hit maps are cleared here and rebuilt while rows are drawn, so
        /// clicks use the last painted positions.
        /// </summary>
        protected override void DrawRows(Graphics g, Rectangle r, Rectangle clipRect)
        {
            if ((this.Columns.Count > 0) && (this.rows != null))
            {
                this.checkRects.Clear();
                this.stateImageRects.Clear();
                this.rowImageRects.Clear();

                Rectangle bounds = base.RowsRect;
                // The vertical bar's width is taken off the row width only while that bar is
                // visible.
                if (this.vscrollBar.Visible)
                {
                    Rectangle rowsRect = base.RowsRect;
                    bounds.Width = rowsRect.Width - this.vscrollBar.Width;
                }
                bounds.Height = base.RowHeight;
                for (int i = 0; i < this.visibleRows.Count; i++)
                {
                    OutlineViewRow row = this.visibleRows[i];
                    if (bounds.Bottom >= clipRect.Top && bounds.Top < clipRect.Bottom)
                    {
                        // The last row is cut at the top of the horizontal bar.
                        if (bounds.Bottom > base.RowsRect.Bottom - base.hsize)
                        {
                            bounds.Height = (base.RowsRect.Bottom - base.hsize) - bounds.Y;
                        }

                        this.RenderRow(row, g, r, row.Index, i, bounds, clipRect);
                        if (row.Focused)
                        {
                            this.DrawRowFocused(g, row, bounds, clipRect);
                        }
                    }
                    else if (this.CheckBoxes && (row.CheckedVisible && row.CheckedEnable))
                    {
                        // Rows outside the clip are not drawn but still register their check-box
                        // rectangle, so a partial repaint does not lose check-box hit areas.
                        int indent = this.indent * row.Level;
                        int x = (bounds.X + indent) + this.EdgeBuffer - this.HScrollValue;
                        int y = ((r.Top + base.headerBuffer) + (base.RowHeight * i)) + (this.EdgeBuffer / 4) - 2 + 1;
                        this.checkRects.Add(new Rectangle(x, y, 0x10, 0x10), row);
                    }

                    bounds.Y += bounds.Height;
                    // Every laid-out row's redraw flag is cleared, whether or not it was painted.
                    redrawRows[i] = false;
                }
                this.RenderIndentLines(g, r, clipRect);
                this.RenderPlusMinus(g, clipRect);
            }
        }

        /// <summary>
        /// Draws one row: drop highlight, then column 0 with check box, icons and text after the
        /// indent, then the remaining columns, and finally the focused-cell frame.
        /// </summary>
        private void RenderRow(OutlineViewRow row, Graphics g, Rectangle r, int index, int totalRend, Rectangle rowBounds, Rectangle clipRect)
        {
            Region clip = g.Clip;
            int horiScroll = this.HScrollValue;
            int rowLevel = row.Level;
            TableColumnHeaderCollection headers = this.Columns;
            int buffer = this.EdgeBuffer;
            int ind = this.indent * rowLevel;
            int x = 0;
            int headerBuffer = base.headerBuffer;
            int borderWidth = base.borderWidth;
            int rowHeaderW = (this.RowHeaderStyle != ColumnHeaderStyle.None) ? this.RowHeaderWidth : 0;
            // A row is drawn only when at least one column is visible.
            TableColumnHeader headerFirst = Columns.GetVisibleColumn(0);
            if (headerFirst == null)
            {
                return;
            }
            Rectangle o_rect = Rectangle.Empty;
            // Left edge of column-0 content after indent, edge buffer and row header, moved by the
            // horizontal scroll.
            int iconPlace = rowBounds.X + ind + x + buffer + rowHeaderW - horiScroll;
            Rectangle rowSelectRect = new Rectangle(iconPlace, rowBounds.Y, (allColsWidth < (rowBounds.Width - iconPlace)) ? (allColsWidth - iconPlace) : (rowBounds.Width - iconPlace), rowBounds.Height);

            using (Region rowRegion = new Region(rowBounds))
            {
                g.Clip = rowRegion;
                // When this row is the drop target and the drop would make children, its
                // background shows the drop highlight.
                if ((row == this.ItemDropRow) && (this.RowMoveState == EnumRowMoveStates.Child))
                {
                    this.RenderDropRowBackground(g, row, rowBounds);
                }
                g.Clip = clip;
            }
            // Column 0 is drawn only while its right edge, after scrolling unless it is fixed,
            // lies right of the clip's left side.
            int firstHeaderWidth = FixEvenAppointedColumnIndex == -1 ? headerFirst.Width - horiScroll : headerFirst.Width;
            if (firstHeaderWidth > clipRect.X)
            {
                if (CheckBoxes)
                {
                    // The 16-pixel box is vertically centered and shifts later content 17 pixels;
                    // rows without a box under a parent that has one still reserve those pixels so
                    // their text lines up with the siblings'.
                    if (row.CheckedVisible)
                    {
                        using (Region cbRegion = new Region(rowSelectRect))
                        {
                            g.Clip = cbRegion;
                            int x2 = FixEvenAppointedColumnIndex == -1 ? iconPlace : iconPlace + horiScroll;
                            int y = r.Top + headerBuffer + RowHeight * totalRend + (RowHeight - 16) / 2;
                            RenderCheckBox(g, x2, y, 16, 16, row);
                            x = 17;
                            g.Clip = clip;
                        }
                    }
                    else if (row.Parent != null && row.Parent.CheckedVisible)
                    {
                        x = 17;
                    }
                }

                var dRect = new Rectangle(iconPlace, rowBounds.Y, headerFirst.Width < rowBounds.Width ? headerFirst.Width - iconPlace : rowBounds.Width - iconPlace, rowBounds.Height);
                using (Region iconRegion = new Region(dRect))
                {
                    g.Clip = iconRegion;
                    var x2 = FixEvenAppointedColumnIndex == -1 ? iconPlace : iconPlace + horiScroll;
                    Point location = new Point(x2, rowBounds.Y + (int)Math.Max((double)(RowHeight - 16) * 0.5, 0));
                    // RenderRowIcon advances x by each icon slot it uses, so text starts after the
                    // icons.
                    this.RenderRowIcon(row, g, location, ref x);
                    g.Clip = clip;
                }

                Region cellRegion = new Region(new Rectangle(rowBounds.X + rowHeaderW, rowBounds.Y, headerFirst.Width, RowHeight));
                g.Clip = cellRegion;
                int paint_y = rowBounds.Y + 1;
                // Text is drawn when column 0 is still on screen after scrolling, or always when a
                // fixed column keeps it in place.
                if ((r.Left + headerFirst.Width) - horiScroll > r.X || FixEvenAppointedColumnIndex >= 0)
                {
                    var fixedLeft = FixEvenAppointedColumnIndex == -1 ? horiScroll : 0;
                    Size textSize = GetTextSize(row.Text, row.Font);
                    // The text is centered: RowHeight 20 and text height 13 give (20 - 13) / 2 - 1
                    // = 2.5, truncated to 2, plus one pixel below the row top.
                    int y = (int)Math.Max(((double)RowHeight - textSize.Height) * 0.5 - 1, 0) + paint_y;
                    int visibleWidth = headerFirst.Width - horiScroll > RowsRect.Right ? headerFirst.Width - (headerFirst.Width - horiScroll - RowsRect.Right) : headerFirst.Width;
                    int height = y + RowHeight >= RowsRect.Bottom ? RowsRect.Bottom - y : RowHeight;
                    // The text area begins 4 pixels after indent, buffer, check box and icons.
                    Rectangle iconRectangle = new Rectangle(r.X + ind + x + buffer + rowHeaderW + 4 - fixedLeft, y, visibleWidth - (ind + buffer + x + 4), height);
                    bool rendered = false;
                    // The column's RenderCell may draw the content itself; check-box columns get
                    // the full row height. Default text is drawn only when it returns false.
                    if (headerFirst is TableCheckBoxColumnHeader)
                    {
                        rendered = headerFirst.RenderCell(g, new Rectangle(iconRectangle.X, rowBounds.Y, iconRectangle.Width, rowBounds.Height), row);
                    }
                    else
                    {
                        rendered = headerFirst.RenderCell(g, iconRectangle, row);
                    }
                    if (!rendered)
                    {
                        // A selected row uses SelectedForeColor while the control has focus or is
                        // editing, unless the row has its own fore color.
                        Color foreColor = (row.Selected && (this.IsFocused || (this.Editing != EnumEditStatus.None))) ? ((row.ForeColor == this.ForeColor) ? this.SelectedForeColor : row.ForeColor) : row.ForeColor;
                        base.DrawText(g,
                                      row.Text,
                                      row.Hovered && Columns.Count == 1 ? new Font(row.Font, FontStyle.Underline | row.Font.Style) : row.Font,
                                      iconRectangle,
                                      foreColor,
                                      ((visibleWidth == headerFirst.Width) || (headerFirst.Width - fixedLeft > RowsRect.Right)) ? TextFormatFlags.EndEllipsis : TextFormatFlags.Default
                                     );
                    }
                    // The focus frame for column 0 starts after the row image slot when the row
                    // has an image.
                    if ((row.Selected && (lastFocusedColumnIndex == 0)) && (row.Cells[0] == FocusedCell))
                    {
                        int iconMargin = (row.ImageIndex >= 0) ? 20 : 0;
                        o_rect = new Rectangle((r.X + ind + buffer + iconMargin + rowHeaderW) - fixedLeft, rowBounds.Top, visibleWidth - (ind + buffer + iconMargin), RowHeight - 1);
                    }
                }
                g.Clip = clip;
                cellRegion.Dispose();
            }

            // Other columns start at minus the scroll offset and advance by the width of each
            // visible column.
            int left = -horiScroll;
            if (headers.Count > 0) /* 列情報が存在する */
            {
                int widthNextSub = headerFirst.Width;
                int fixedColumnWidth = FixedColumnWidth;//固定列の幅
                TableColumnHeader header;
                for (int j = 1; (j < row.Cells.Count) && (j < headers.Count); j++)
                {
                    header = headers[j];
                    if (header.Visible)
                    {
                        left += widthNextSub;
                        // A column is drawn when it is fixed or when any part of it lies within
                        // the rows area horizontally.
                        if (FixEvenAppointedColumnIndex >= 0 && j <= FixEvenAppointedColumnIndex ||
                                (((left < RowsRect.Right) &&
                                (left + header.Width > RowsRect.X))))
                        {
                            // Fixed columns cancel the scroll; scrolled columns begin no further
                            // left than the right edge of the fixed area.
                            int computeLeft = (j <= FixEvenAppointedColumnIndex) ? (left + borderWidth) + horiScroll :
                                Math.Max(left + borderWidth, borderWidth + fixedColumnWidth);
                            computeLeft += rowHeaderW;
                            Rectangle cellBounds = new Rectangle(computeLeft, rowBounds.Top, left + header.Width < rowBounds.Right ? header.Width - 1 : rowBounds.Right - (left + 2), rowBounds.Height);

                            if (cellBounds.X < clipRect.Right && cellBounds.Right > clipRect.X)
                            {
                                Region labelRegion = new Region(cellBounds);
                                g.Clip = labelRegion;
                                int leftPlus = j > FixEvenAppointedColumnIndex ? 0 : horiScroll;
                                DrawCellLabel(g, new Point(r.X + left + borderWidth + rowHeaderW + leftPlus, rowBounds.Y), header, row.Cells[header.Index]);
                                // The focus frame goes around this column when it holds the
                                // focused cell of a selected row.
                                if (row.Selected && (lastFocusedColumnIndex == j) && (row.Cells[j] == FocusedCell))
                                {
                                    o_rect = new Rectangle((r.X + left + 1) + rowHeaderW + leftPlus, rowBounds.Y, header.Width, RowHeight - 1);
                                }
                                g.Clip = clip;
                                labelRegion.Dispose();
                            }
                        }
                        widthNextSub = header.Width;
                    }
                }
            }
            // The frame is drawn last so no cell content covers it.
            if (row.Selected && !o_rect.IsEmpty)
            {
                this.DrawCellFocused(g, this.FocusedCell, o_rect);
            }
            g.Clip = clip;
        }

        /// <summary>
        /// Draws the state image, then the small row image, advancing iconBuffer by 18 pixels per
        /// slot used and recording each drawn rectangle for click hit tests.
        /// </summary>
        private void RenderRowIcon(OutlineViewRow row, Graphics g, Point location, ref int iconBuffer)
        {
            if (this.StateImageList != null)
            {
                int i = row.StateImageIndex;
                // The state image slot is reserved whenever a StateImageList is set, even when
                // this row's index is out of range, so text lines up across rows.
                if ((i >= 0) && (i < this.StateImageList.Images.Count))
                {
                    Rectangle rectangle = new Rectangle(location.X + iconBuffer, location.Y, 0x10, 0x10);
                    g.DrawImage(this.StateImageList.Images[i], rectangle);
                    this.stateImageRects.Add(rectangle, row);
                }
                iconBuffer += 0x12;
            }
            ImageList list = base.SmallImageList;
            if (list != null)
            {
                // Expanded rows use ExpandedImageIndex and fall back to ImageIndex when it is -1.
                int imageIndex = row.IsExpanded ? row.ExpandedImageIndex : row.ImageIndex;
                if (row.IsExpanded && imageIndex == -1)
                {
                    imageIndex = Math.Max(row.ImageIndex, imageIndex);
                }
                if ((imageIndex >= 0) && (imageIndex < list.Images.Count))
                {
                    Rectangle destRect = new Rectangle(location.X + iconBuffer, location.Y, 0x10, 0x10);
                    Image image = list.Images[imageIndex];
                    // A DrawRowImage handler replaces the default drawing, but the rectangle is
                    // still recorded for clicks.
                    if (this.DrawRowImage != null)
                    {
                        this.DrawRowImage(this, new DrawTableViewRowImageEventArgs(g, image, destRect, row));
                    }
                    else
                    {
                        g.DrawImage(image, destRect);
                    }
                    this.rowImageRects.Add(destRect, row);
                    iconBuffer += 0x12;
                }
                else if (((row.ImageIndex >= 0) && (imageIndex < list.Images.Count)) || ((row.ExpandedImageIndex >= 0) && (imageIndex < list.Images.Count)))
                {
                    // A row that has an image in only one state still reserves the slot: collapsed
                    // with ImageIndex -1 and ExpandedImageIndex 3 reserves 18 pixels, so its text
                    // does not jump when the row expands.
                    iconBuffer += 0x12;
                }
            }
        }

        /// <summary>
        /// Draws the expand buttons recorded in pmRects, clipped to the first column, by the first
        /// available way: the DrawPlusMinus handler, custom icons, themed tree glyphs, or a simple
        /// drawn box.
        /// </summary>
        private void RenderPlusMinus(Graphics g, Rectangle clipRect)
        {
            if (this.pmRects.Count > 0)
            {
                TableColumnHeader firstColumn = (this.Columns.Count > 0) ? this.Columns[0] : null;
                if (firstColumn == null)
                {
                    return;
                }
                Rectangle bounds = firstColumn.Bounds;
                // Nothing is drawn when the first column lies entirely left of the clip, unless it
                // is a fixed column still reaching into it.
                if ((bounds.Right >= clipRect.X) || ((firstColumn.Index <= this.FixEvenAppointedColumnIndex) && firstColumn.Width >= clipRect.X))
                {
                    if ((this.visibleRows.Count > 0) && (firstColumn != null))
                    {
                        Region clip = g.Clip;
                        int rowHeaderWidth = (base.RowHeaderStyle != ColumnHeaderStyle.None) ? base.RowHeaderWidth : 0;
                        Rectangle rowsRect = base.RowsRect;
                        Region cellRegion = new Region(new Rectangle(rowsRect.X + rowHeaderWidth, clipRect.Y, firstColumn.Width, (clipRect.Bottom < base.RowsRect.Bottom ? clipRect.Bottom : base.RowsRect.Bottom) - clipRect.Y));
                        g.Clip = cellRegion;
                        // With a handler attached, every button is passed to it and the built-in
                        // drawing is skipped.
                        if (DrawPlusMinus != null)
                        {
                            DrawOutlineViewPlusMinusEventArgs drawArgs = new DrawOutlineViewPlusMinusEventArgs(g, null, Rectangle.Empty);
                            for (int j = 0; j < this.pmRects.Count; j++)
                            {
                                OutlineViewInternal.ExpandButtonRects plusMinusRects = this.pmRects[j];
                                drawArgs.SetRowInternal(plusMinusRects.Row);
                                drawArgs.SetBoundsInternal(plusMinusRects.BottunRect);
                                drawArgs.SetIsExpandedInternal(plusMinusRects.Row.IsExpanded);
                                this.DrawPlusMinus(this, drawArgs);
                            }
                            g.Clip = clip;
                            cellRegion.Dispose();
                            return;
                        }
                        if ((this.ExpandIcon != null) && (this.CollapseIcon != null))
                        {
                            for (int i = 0; i < this.pmRects.Count; i++)
                            {
                                OutlineViewInternal.ExpandButtonRects buttons = this.pmRects[i];
                                if (buttons.Row.IsExpanded)
                                {
                                    g.DrawImage(this.ExpandIcon, buttons.BottunRect);
                                }
                                else
                                {
                                    g.DrawImage(this.CollapseIcon, buttons.BottunRect);
                                }
                            }
                        }
                        else if ((this.BorderStyle == BorderStyle.Fixed3D) && this.CanVisualStyle)
                        {
                            // Themed glyphs are used only with a Fixed3D border and visual styles
                            // available.
                            VisualStyleRenderer open = new VisualStyleRenderer(VisualStyleElement.TreeView.Glyph.Opened);
                            VisualStyleRenderer closed = new VisualStyleRenderer(VisualStyleElement.TreeView.Glyph.Closed);
                            Size glyphSize = new Size(9, 9);
                            // The 9-pixel glyph sits inside the 16-pixel button: (16 - 9) / 2
                            // truncated to 3, minus 1 gives 2 across, and 3 + 1 gives 4 down.
                            int x = (int)(((double)(0x10 - glyphSize.Width)) * 0.5) - 1;
                            int y = (int)(((double)(0x10 - glyphSize.Height)) * 0.5) + 1;
                            for (int k = 0; k < this.pmRects.Count; k++)
                            {
                                OutlineViewInternal.ExpandButtonRects buttonRects = this.pmRects[k];
                                Rectangle buttonRect = buttonRects.BottunRect;
                                if (buttonRects.Row.IsExpanded)
                                {
                                    open.DrawBackground(g, new Rectangle((buttonRect.X + x), (buttonRect.Y + y), 9, 9));
                                }
                                else
                                {
                                    closed.DrawBackground(g, new Rectangle((buttonRect.X + x), (buttonRect.Y + y), 9, 9));
                                }
                            }
                        }
                        else
                        {
                            // The plain box is 8 pixels at offsets 2 and 4, with a horizontal bar
                            // and, for collapsed rows, a vertical bar making a plus; only buttons
                            // overlapping the clip are drawn.
                            Size boxSize = new Size(8, 8);
                            int offsetX = (int)(((double)(0x10 - boxSize.Width)) * 0.5) - 2;
                            int offsetY = (int)(((double)(0x10 - boxSize.Height)) * 0.5);
                            for (int i = 0; i < this.pmRects.Count; i++)
                            {
                                var r = this.pmRects[i].BottunRect;
                                if (r.Bottom >= clipRect.Y && r.Top < clipRect.Bottom)
                                {
                                    g.DrawRectangle(SystemPens.ControlDark, r.X + offsetX, r.Y + offsetY, boxSize.Width, boxSize.Height);
                                    g.FillRectangle(Brushes.White, (r.X + offsetX) + 1, (r.Y + offsetY) + 1, boxSize.Width - 1, boxSize.Height - 1);
                                    g.DrawLine(Pens.Black, (r.X + offsetX) + 2, (r.Y + offsetY) + 4, (r.X + offsetX) + (boxSize.Width - 2), (r.Y + offsetY) + 4);
                                    if (!this.pmRects[i].Row.IsExpanded)
                                    {
                                        g.DrawLine(Pens.Black, (r.X + offsetX) + 4, (r.Y + 2) + offsetY, (r.X + offsetX) + 4, (r.Y + offsetY) + (boxSize.Width - 2));
                                    }
                                }
                            }
                        }

                        g.Clip = clip;
                        cellRegion.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Draws dotted branch lines for the on-screen rows inside the first column. One open
        /// vertical line is kept per level: a deeper row opens its level, a shallower row closes
        /// deeper levels, and every row gets a short horizontal stub.
        /// </summary>
        private void RenderIndentLines(Graphics g, Rectangle r, Rectangle clipRect)
        {
            if (this.showLines)
            {
                Point[] point;
                OutlineViewRow[] children;
                TableColumnHeader firstColumn = (this.Columns.Count > 0) ? this.Columns[0] : null;
                if ((this.visibleRows.Count > 0) && (firstColumn != null))
                {
                    int rowHeaderWidth = (base.RowHeaderStyle != ColumnHeaderStyle.None) ? base.RowHeaderWidth : 0;
                    Region clip = g.Clip;
                    Rectangle rowsRect = base.RowsRect;
                    Region cellRegion = new Region(new Rectangle(rowsRect.X + rowHeaderWidth, clipRect.Y, firstColumn.Width, (clipRect.Bottom < base.RowsRect.Bottom ? clipRect.Bottom : base.RowsRect.Bottom) - clipRect.Y));
                    g.Clip = cellRegion;
                    int index = 0;
                    int buffer = this.EdgeBuffer;
                    // Level j's vertical line sits at half the edge buffer plus j times the
                    // indent, moving with the horizontal scroll unless a column is fixed.
                    int x = (base.FixEvenAppointedColumnIndex == -1) ? (r.X + (buffer / 2) - base.HScrollValue) : r.X + (buffer / 2);
                    x += rowHeaderWidth;
                    int ypos = base.RowHeight / 2;
                    {
                        Rectangle rowsRect2 = base.RowsRect;
                        int y = rowsRect2.Y + (index * base.RowHeight);
                        // The walk always starts at the first on-screen row, since index stays 0.
                        int level = this.visibleRowLevels[index];
                        // One entry per level up to maxinumLevel.
                        point = new Point[this.maxinumLevel + 1];
                        bool[] flagArray = new bool[this.maxinumLevel + 1];
                        children = new OutlineViewRow[this.maxinumLevel + 1];
                        if (point.Length == 0)
                        {
                            g.Clip = clip;
                            cellRegion.Dispose();
                        }
                        else
                        {
                            for (int j = 0; j < (this.maxinumLevel + 1); j++)
                            {
                                // Levels up to the first row's level start open at the top of the
                                // area, because the first row's ancestors continue from above the
                                // view.
                                flagArray[j] = (j <= level);
                                point[j] = new Point(x + (this.indent * j), y);
                            }
                            // At the very top of the tree, the root line starts at the first row's
                            // center instead of the area's top.
                            if ((index == 0) && (base.VScrollValue == 0))
                            {
                                point[0].Y += ypos;
                            }
                            for (int k = index; k < this.visibleRows.Count; k++)
                            {
                                int rowLevel = this.visibleRowLevels[k];
                                // A deeper row opens the line of its level at its top; with
                                // HideRootLines, level 0 never opens.
                                if (rowLevel > level)
                                {
                                    if ((rowLevel != 0) || !this.HideRootLines)
                                    {
                                        flagArray[rowLevel] = true;
                                        point[rowLevel].Y = y;
                                    }
                                }
                                else if (rowLevel < level)
                                {
                                    // A shallower row ends the previous level's line at the center
                                    // of the row above it.
                                    if ((level != 0) || !this.HideRootLines)
                                    {
                                        flagArray[level] = false;
                                        g.DrawLine(this.linePen, point[level].X, point[level].Y, point[level].X, (y + ypos) - base.RowHeight);
                                    }
                                }
                                // The horizontal stub runs from the level's line to half the edge
                                // buffer further right, at the row's center.
                                if ((rowLevel != 0) || !this.HideRootLines)
                                {
                                    g.DrawLine(this.linePen, point[rowLevel].X, y + ypos, point[rowLevel].X + (buffer / 2), y + ypos);
                                }
                                y += base.RowHeight;
                                level = rowLevel;
                                // The last row seen at each level decides, after the walk, how far
                                // that level's line runs.
                                if ((rowLevel != 0) || !this.HideRootLines)
                                {
                                    children[rowLevel] = this.visibleRows[k];
                                }
                            }
                            // Lines still open at the end run to the bottom of the rows area when
                            // their last row has a following sibling, otherwise only to that row's
                            // center.
                            int bottom = base.RowsRect.Bottom;
                            for (int i = 0; i < (this.maxinumLevel + 1); i++)
                            {
                                OutlineViewRow row = children[i];
                                if (flagArray[i] && (row != null))
                                {
                                    OutlineViewRow nextRow = row.NextRow;
                                    if (nextRow != null)
                                    {
                                        g.DrawLine(this.linePen, point[i].X, point[i].Y, point[i].X, bottom);
                                    }
                                    else
                                    {
                                        for (int j = 0; j < this.visibleRows.Count; j++)
                                        {
                                            if (object.Equals(this.visibleRows[j], row))
                                            {
                                                int rowCenterY = base.RowsRect.Y + (j * base.RowHeight) + ypos;
                                                if (row.Index == 0)
                                                {
                                                    if ((nextRow != null) && row.IsExpanded)
                                                    {
                                                        g.DrawLine(this.linePen, point[i].X, point[i].Y + ypos, point[i].X, Math.Min(rowCenterY, bottom));
                                                    }
                                                    else
                                                    {
                                                        g.DrawLine(this.linePen, point[i].X, point[i].Y, point[i].X, point[i].Y + ypos);
                                                    }
                                                }
                                                else
                                                {
                                                    g.DrawLine(this.linePen, point[i].X, point[i].Y, point[i].X, Math.Min(rowCenterY, bottom));
                                                }
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            g.Clip = clip;
                            cellRegion.Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks where an Insert or Parent drop will land with a 2-pixel line across the rows:
        /// along the top of the target row for Insert, along its bottom for Parent. Child drops are
        /// shown by the background highlight in RenderRow instead.
        /// </summary>
        protected override void RenderDropLine(Graphics g, object source)
        {
            OutlineViewRow src = source as OutlineViewRow;
            if (src != null)
            {
                Rectangle bounds2 = src.Bounds;
                // The line starts where column-0 content begins, with the small-image offset taken
                // back so it also spans the icon.
                Rectangle cellBounds = this.GetCellBounds(src, 0);
                cellBounds.X -= this.GetSmallImageOffset(src, 0);
                using (Pen _linePen = new Pen(this.DropLineBrush, 2f))
                {
                    switch (this.RowMoveState)
                    {
                        case EnumRowMoveStates.Insert:
                            g.DrawLine(_linePen, cellBounds.X, bounds2.Y + 1, base.RowsRect.Right - base.vsize,
                                bounds2.Y + 1);
                            break;

                        case EnumRowMoveStates.Parent:
                            g.DrawLine(_linePen, cellBounds.X, (bounds2.Y + bounds2.Height) - 1, base.RowsRect.Right - base.vsize,
                                bounds2.Y + bounds2.Height - 1);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Only visibleRows is changed; redrawRows and visibleRowLevels keep their entries until
        /// GenerateRowRects rebuilds all three together.
        /// </summary>
        internal void RemoveVisibleRow(OutlineViewRow row)
        {
            if (this.visibleRows.Contains(row))
            {
                this.visibleRows.Remove(row);
            }
        }

        /// <summary>
        /// Empties the visible-row list alone, leaving the parallel lists to the next
        /// GenerateRowRects.
        /// </summary>
        internal void ClearVisibleRow()
        {
            this.visibleRows.Clear();
        }

        /// <summary>
        /// Disposes owned components when disposing, stops the selection auto-scroll timer in every
        /// case, and drops cached rectangles and references to rows, icons and editors before the
        /// base class disposes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            // The timer is stopped before the state it uses is released.
            base.StopSelectItemAutoScroll();
            this.collapseIcon = null;
            this.expandIcon = null;
            if (this.pmRects != null)
            {
                this.pmRects.Clear();
            }
            if (this.redrawRows != null)
            {
                this.redrawRows.Clear();
            }
            if (this.rowImageRects != null)
            {
                this.rowImageRects.Clear();
            }
            if (this.stateImageRects != null)
            {
                this.stateImageRects.Clear();
            }
            this.firstSelectedRow = null;
            base.focusedCell = null;
            base.focusedRow = null;
            base.headerMenu = null;
            this.lastSelectedRow = null;
            this.topRow = null;
            base.editColumn = null;
            base.editRow = null;
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Creates the container that Dispose disposes.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
