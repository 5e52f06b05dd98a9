/*
 * Declares the state and the event plumbing of a custom-drawn table control. The fields hold
 * selection, focus, column and row layout, editing, drag and theme state, and all of them start at
 * fixed defaults. The constructor sets the paint styles, builds the column and selection
 * collections, and creates two hidden scroll bars whose value changes go to OnHScroll and
 * OnVScroll. It then calls the virtual Initialize, which creates the row collections and layout,
 * and finally CreateThemeDataHandle. Each public event here keeps its subscribers in a private
 * delegate field through explicit add and remove accessors, and the private expression-bodied
 * properties read those delegates when an event is raised.
 */
namespace VellaNia.BrireRen.Controls
{
   using System;
   using System.ComponentModel;
   using System.Collections.Generic;
   using System.Collections.Specialized;
   using System.Drawing;
   using System.Drawing.Design;
   using System.Drawing.Drawing2D;
   using System.Drawing.Imaging;
   using System.Windows.Forms;
   using System.Runtime.InteropServices;

   using VellaNia.BrireRen.Controls.OutlineViewInternal;
   
	/// <summary>
	/// TableView
	/// </summary>
	[DefaultProperty("Rows")]
	[DefaultEvent("SelectedIndexChanged")]
	[ToolboxBitmap(typeof(ListView))]
   public partial class TableView: System.Windows.Forms.Control, INotifyPropertyChanged
   {
      #region 内部クラス
      #region MouseSelectOperation
      /// <summary>
      /// Tracks the stage of a mouse-driven selection; the current stage lives in
      /// columnMouseSelectOparation, which starts at None.
      /// </summary>
      protected enum MouseSelectOperation
      {
         None = 0,               // クリックしない（押されていない状態）
         Row,                    // 行が選択されている
         Column,                 // 列が選択されている
         CellSelectAnchorSet,    // セルの選択でアンカープールはセットされたが、選択はまだ決まっていない状態
         CellSelected            // セルの選択
      }
      #endregion
      #endregion

      protected const int CheckBoxesIconWidth = 18;
      /// <summary>
      /// Readonly fixes only the list reference, so its items can still be added, changed or
      /// cleared.
      /// </summary>
      protected readonly List<bool> redrawRows = new List<bool>();

      /// <summary>
      /// HybridDictionary keeps a small list-based store and switches to a hash table as entries
      /// grow, so a few entries stay cheap; its keys and values are untyped objects.
      /// </summary>
      protected System.Collections.Specialized.HybridDictionary checkRects = new System.Collections.Specialized.HybridDictionary();
      protected System.Collections.Specialized.HybridDictionary stateImageRects = new System.Collections.Specialized.HybridDictionary();
      // Forms controls
      protected ContextMenu headerMenu;      // 情報はテーブルのヘッダーのコンテキストメニュー
      protected ContextMenu itemMenu;        // 情報は行のコンテキストメニュー
      protected ContextMenu contextMenuInternal; // 行ヘッダーのコンテキストメニュー
      /// <summary>
      /// Created, parented and hidden in the constructor, with a range of 0 to 0 until something
      /// widens it.
      /// </summary>
      protected ScrollBar hscrollBar;
      protected ScrollBar vscrollBar;

      /// <summary>
      /// Starts false and is exposed read-only through IsFocused.
      /// </summary>
      protected bool isFocused = false; // コントロールがフォーカスされている

      // 行選択のためのモード
      /// <summary>選択インデックス 最初の行</summary>
      protected int firstSelected = -1;
      /// <summary>選択インデックス 最後の行</summary>
      protected int lastSelected = -1;
      /// <summary>
      /// Starts as Rectangle.Empty, so its width and height are zero until a real rectangle is
      /// assigned.
      /// </summary>
      protected Rectangle xorRectangle = Rectangle.Empty;
      protected int scaledCol = -1;
      protected int lastColPressed = -1;
      protected int lastColSelected = -1;
      protected Point lastClickedPoint = Point.Empty;
      protected TableViewRow lastClickedRow = null;
      protected int lastRowHovered = -1;

      protected Color colTrackColor = Color.Silver;

      /// <summary>
      /// Index fields here start at -1, which is below any valid list index, so -1 serves as the
      /// value for no row or column.
      /// </summary>
      protected int focusedIndex = -1;
      protected int focusedColumnIndex = -1;
      /// <summary>
      /// Internal rather than protected, so any code in the same assembly can read and write it.
      /// </summary>
      internal int lastFocusedColumnIndex = -1;
      /// <summary>
      /// Private, but derived classes reach it through the FirstSelectColumnIndex property.
      /// </summary>
      private int firstSelectColumnIndex = -1;
      protected int lastSelectColumnIndex = -1;
      protected int twoLastClickedColumn = -1;
      protected int colScalePos = 0;
      protected int colScaleWidth = 0;
      protected int allColsWidth = 0;
      protected int allRowsHeight = 0;
      internal int insertLineHeigh = 4;
      /// <summary>
      /// Starts at 0; it is a counter rather than a flag.
      /// </summary>
      protected int updateHoldLevel = 0;

      /// <summary>
      /// These four refresh flags all start false, so no deferred repaint is pending after
      /// construction.
      /// </summary>
      protected bool needsFullUpdate  = false;
      protected bool needRefreshSelectedColumnHeaders = false;
      protected bool needRefreshSelectedRows          = false;
      protected bool needRefreshSelectedCells         = false;

      // Edit用         ここから
      protected OutlineViewInternal.EnumTableViewUserMode userMode = OutlineViewInternal.EnumTableViewUserMode.None;

      protected TableColumnHeader editColumn;
      protected TableViewRow editRow;

      /// <summary>
      /// Holds the current MouseSelectOperation stage, starting at None.
      /// </summary>
      protected MouseSelectOperation columnMouseSelectOparation = MouseSelectOperation.None;
      protected bool drawDefaultFocused = true;
      protected TableViewRow.TableViewCell firstSelectedCell;
      protected TableViewRow.TableViewCell lastSelectedCell;

   	private int lastClickedImageRowColumnIndex = -1;
   	private TableViewRow lastClickedImageRow;

		// External theme data handles
		private IntPtr listViewThemeHandle = IntPtr.Zero;
		/// <summary>
		/// Both theme handles start as IntPtr.Zero; the constructor's last step calls
		/// CreateThemeDataHandle.
		/// </summary>
		private IntPtr headerThemeHandle = IntPtr.Zero;

		/// <summary>
		/// Guid.NewGuid gives each instance its own value when the field initializer runs.
		/// </summary>
		private Guid uniqId = Guid.NewGuid();

		// イベントのハンドラー
		private ColumnClickEventHandler columnClickHandler;
		/// <summary>
		/// Backing fields for the public events. Each one stays null until the matching add
		/// accessor combines a first handler into it.
		/// </summary>
		private EventHandler itemActivateHandler;
		private EventHandler rowsAddedHandler;
		private EventHandler rowsRemovedHandler;
		private ItemDragEventHandler itemDragHandler;
		private EventHandler<TableViewRowMouseHoverEventArgs> rowMouseHoverHandler;
		private ColumnWidthChangedEventHandler columnWidthChangedHandler;
		private ColumnWidthChangingEventHandler columnWidthChangingHandler;
		private EventHandler selectedColumnHeadersChangedHandler;
		private EventHandler selectedCellsChangedHandler;
		private EventHandler selectedIndexChangedHandler;
		private EventHandler<TableViewCellChangeEventArgs> beginCellEditHandler;
		private EventHandler<TableViewCellChangeEventArgs> cellChangingHandler;
		private EventHandler<TableViewCellChangedEventArgs> cellChangedHandler;
		private EventHandler<TableViewDataErrorEventArgs> dataErrorHandler;
		private EventHandler<TableViewEndCellEditEventArgs> endCellEditHandler;
		private EventHandler<RowCheckEventArgs> rowCheckHandler;
		private EventHandler<RowCheckedEventArgs> rowCheckedHandler;
		private RowsCheckedEventHandler rowsCheckedHandler;
		private EventHandler checkedRowsChangedHandler;
		private EventHandler editorShownHandler;
		private EventHandler<TableViewEditorMoveEventArgs> editorMoveHandler;
		private EventHandler<DrawTableViewBackgroundEventArgs> drawBackgroundHandler;
		private DrawTableColumnHeaderEventHandler drawColumnHeaderHandler;
		private DrawTableRowHeaderEventHandler drawRowHeaderHandler;
		private DrawTableViewRowCheckBoxEventHandler drawRowCheckBoxHandler;
		private TableViewMouseEventHandler cellMouseDownHandler;
		private TableViewMouseEventHandler cellMouseUpHandler;
		private TableViewMouseEventHandler cellMouseClickHandler;
		private TableViewMouseEventHandler cellMouseDoubleClickHandler;
		private TableViewImageClickEventHandler smallImageClickHandler;
		private TableViewImageClickEventHandler stateImageClickHandler;
		private TableViewImageClickEventHandler imageDoubleClickHandler;
		private TableViewEventHandler rowHeaderClickHandler;
		private TableViewEventHandler rowHeaderDoubleClickHandler;
		private EventHandler columnsChangedHandler;
		private TableViewCellEventHandler cellEnterHandler;
		private TableViewCellEventHandler cellLeaveHandler;
		private TableViewGenerateCellsCallback generateCellsCallback;
		private TableViewSetValueCallback setValueCallback;
		private PropertyChangedEventHandler propertyChangedHandler;

		// The names that the raising code in TableView.EventsAndProperties.cs uses for the events above and in TableView.CellAndRowEvents.cs.
		private EventHandler SelectedCellsChangedEvent => selectedCellsChangedHandler;
		/// <summary>
		/// Each property reads its delegate at the moment it is called, so a raise sees every
		/// subscriber added up to then, and the result is null when no one is subscribed.
		/// </summary>
		private EventHandler SelectedIndexChangedEvent => selectedIndexChangedHandler;
		private EventHandler<TableViewDataErrorEventArgs> DataErrorEvent => dataErrorHandler;
		private ColumnWidthChangedEventHandler ColumnWidthChangedEvent => columnWidthChangedHandler;
		private ColumnWidthChangingEventHandler ColumnWidthChangingEvent => columnWidthChangingHandler;
		/// <summary>
		/// The right-hand sides name events used as values inside their own class, which C# allows
		/// only for field-like events, so these also yield null with no subscribers.
		/// </summary>
		private EventHandler<RowCheckEventArgs> ItemCheckEvent => RowCheck;
		private EventHandler<RowCheckedEventArgs> ItemCheckedEvent => RowChecked;
		private RowsCheckedEventHandler RowsCheckedEvent => RowsChecked;
		private EventHandler HScrolledEvent => HScroll;
		private EventHandler VScrolledEvent => VScroll;
		private EventHandler<DrawTableViewBackgroundEventArgs> DrawRowBackgroundEvent => DrawRowBackground;
		private DrawTableColumnHeaderEventHandler DrawColumnHeaderEvent => DrawColumnHeader;
		private DrawTableRowHeaderEventHandler DrawRowHeaderEvent => DrawRowHeader;
		private TableViewMouseEventHandler StateImageMouseDownEvent => StateImageMouseDown;
		private TableViewMouseEventHandler StateImageMouseUpEvent => StateImageMouseUp;
		private TableViewMouseEventHandler CellImageMouseDownEvent => CellImageMouseDown;
		private TableViewMouseEventHandler CellImageMouseUpEvent => CellImageMouseUp;
		private TableViewImageClickEventHandler StateImageClickedEvent => StateImageClicked;
		private TableViewImageClickEventHandler CellImageClickEvent => CellImageClick;
		private TableViewImageClickEventHandler CellImageDoubleClickEvent => CellImageDoubleClick;
		private TableViewEventHandler RowClickEvent => RowClick;
		private TableViewEventHandler RowDoubleClickEvent => RowDoubleClick;
		private EventHandler HoveredRowChangedEvent => HoveredRowChanged;
		private TableViewCellEventHandler CellClickEvent => CellClick;
		private TableViewCellEventHandler CellDoubleClickEvent => CellDoubleClick;
		
		
		// プロパティを保存するフィールド
		private ItemActivation activation;
		/// <summary>
		/// Transparent by default, so an alternate row color has no visible effect until it is set.
		/// </summary>
		private Color alternateBackColor = Color.Transparent;
		private BorderStyle borderStyle = BorderStyle.Fixed3D;
		private Color borderColor = SystemColors.ControlDarkDark;
		/// <summary>
		/// Internal, defaulting to 2, and paired with the Fixed3D default of borderStyle.
		/// </summary>
		internal int borderWidth = 2;
		private bool allowColumnReorder = false;
		private  bool alternatingRowBackground = false;
		private bool captureFocusClick = true;
		private bool canUserOperation = true;
      /// <summary>
      /// CheckBox列の状態画像を取得または設定します。
      /// </summary>
		private bool checkBoxes = false;
      /// <summary>
      /// チェックがオン状態のセルや列ヘッダーで使われる画像を取得または設定します。
      /// </summary>
		private System.Drawing.Image checkedImage = null;
		/// <summary>
		/// No initializer, so it is null like checkedImage until assigned.
		/// </summary>
		private System.Drawing.Image unCheckedImage;
		/// <summary>
		/// Assigned in Initialize, not here, using the same two-argument form as selectedRows.
		/// </summary>
		private TableViewRowCollection checkedRows;
		/// <summary>
		/// Readonly, so only the constructor can assign it, and it does so right after
		/// InitializeComponent.
		/// </summary>
		private readonly TableColumnHeaderCollection columns;
      /// <summary>
      /// No access modifier, so it is private; as an enum field with no initializer it starts at
      /// ColumnHeaderStyle.None, the zero value.
      /// </summary>
      System.Windows.Forms.ColumnHeaderStyle rowHeaderStyle;
      /// <summary>
      /// 行ヘッダーの幅を取得または設定します。
      /// </summary>
		private int rowHeaderWidth;
		private bool cellEdit = false;
      /// <summary>
      /// セルの小さな画像をクリックすると編集する
      /// </summary>
		public bool cellEditBySmallImageClick;
		private ColumnWidthEditMode columnWidthEditMode;
		/// <summary>
		/// Stays null until a data source is set.
		/// </summary>
		private object dataSource = null;
      /// <summary>
      /// 編集モードを取得または設定します。
      /// </summary>
		private EnumTableViewEditMove editMode = EnumTableViewEditMove.EditOnClickOrF2;
		private System.Windows.Forms.Control currentEditor;
		/// <summary>
		/// Starts at None, so no edit is in progress after construction.
		/// </summary>
		private OutlineViewInternal.EnumEditStatus editing = OutlineViewInternal.EnumEditStatus.None;
      private bool fullRowSelect = true;
      /// <summary>
      /// グリッド線を取得する
      /// </summary>
		private bool gridLines = false;
      /// <summary>
      /// グリッド線の色を取得宇または設定します
      /// </summary>
		private Color gridLineColor = SystemColors.Control;
		/// <summary>
		/// Defaults to true, unlike hoverSelection and gridLines, which default to false.
		/// </summary>
		private  bool hideSelection = true;
		private bool hoverSelection = false;
		private TableViewRow hoveredRow;
		private TableColumnHeader hoveredColumn;
		private EnumRowMoveStates rowMoveState;
		private Color hotTrackingColor = SystemColors.ControlDark;
		private Color selectedColumnColor = SystemColors.Window;

		private Color itemDropRowBackColor = SystemColors.Highlight;
		private Color itemDropRowForeColor = SystemColors.HighlightText;
      private TableViewRow itemDropRow;
      private TableViewRowCollection rows;
      internal TableViewRow focusedRow;
      internal TableViewRow.TableViewCell focusedCell;
      private Color lineColor = Color.DarkGray;
		private Color gradientlineColor = Color.DarkGray;
		/// <summary>
		/// Brushes.DarkGray is a shared stock brush rather than one created for this control, so
		/// this instance does not own it.
		/// </summary>
		private Brush dropLineBrush = Brushes.DarkGray;
		private EnumDragDropStyles dragDropStyle = EnumDragDropStyles.MovetoChild;
      /// <summary>
      /// 空行をクリックした際に、選択行を解除するならtrue
      /// 範囲選択中に、空白行に来たら選択解除しないなど、使い方は人それぞれぽぃです。
      /// </summary>
      private bool clickOutsideReleaseSelection = true;
      /// <summary>
      /// The constructor copies this value into vscrollBar.SmallChange, so one small vertical step
      /// moves 18 pixels at construction time.
      /// </summary>
      private int rowHeight = 18;
      private Color rowHeaderForeColor = SystemColors.WindowText;
		private bool cellEditAutoScroll = true;
		private bool multiSelect = true;
		private int canDrawRowCount;
		private bool doColTracking;
		protected bool doRowTracking;
		/// <summary>
		/// The selection collections are readonly and built in the constructor, so they are never
		/// null once construction completes.
		/// </summary>
		private readonly TableColumnHeaderCollection selectedColumnHeaders;
		private readonly List<int> selectedIndices;
		private TableViewRowCollection selectedRows;
		protected readonly TableViewSelectedCellCollection selectedCells;
		private ImageList smallImageList;
		private SortOrder sorting;
		private ImageList stateImageList;
		private TableViewRow topRow;
		private Color selectedForeColor = SystemColors.HighlightText;
		private Color selectedRowBackColor = SystemColors.Highlight;
		/// <summary>
		/// SystemBrushes.Highlight is a shared system brush that matches the selectedRowBackColor
		/// default.
		/// </summary>
		private System.Drawing.Brush selectedRowBackBrush = SystemBrushes.Highlight;
		private Color unfocusedSelectedRowColor = SystemColors.Control;
		/// <summary>
		/// Color.Empty is the unset value here, and IsFocusedCellFrameColorEmpty starts true to
		/// match it.
		/// </summary>
		private Color focusedCellFrameColor = System.Drawing.Color.Empty;
		protected bool IsFocusedCellFrameColorEmpty = true;
		private bool scrollable = true;
		private bool visualStyles = true;
		private OutlineViewScrollBars scrollBars = OutlineViewScrollBars.Both;
		private ColumnHeaderStyle headerStyle = ColumnHeaderStyle.Clickable;
      /// <summary>選択セルのフォーカスの描画を有効にする</summary>
      private bool showFocusedCell;
      /// <summary>
      /// Defaults to 22.
      /// </summary>
      protected int headerBuffer = 22;
		private bool isLastClickSelected = false;
		private bool mouseSelectAutoScroll = false;
		protected  int vsize;
		protected int hsize;
		private ToolTip toolTip;
		private int fixedColumnWidth;

		private Color fixedColumnSeparatorLineColor = SystemColors.Control;

		/// <summary>
		/// Starts at -1, meaning no column has been remembered yet.
		/// </summary>
		private int prevEndSelectColumnIndex = -1;// プロパティ選択開始時のセルメモ用
		protected TableViewRow.TableViewCell prevEndSelectCellFromTimerSelect;

		/// <summary>
		/// These three options all default to true.
		/// </summary>
		private bool rowClickSelectedRelease = true;
		private bool dragSelectionProcessing = true;
		private bool standerdTab = true;// 仕様

		private int fixEvenAppointedColumnIndex = -1;
      protected System.Drawing.Rectangle headerRect;
      protected Rectangle[] columnRects;
      protected Rectangle[] columnSizeRects;
      protected Rectangle rowHeaderRect;
      Rectangle rowsRect;
      private Rectangle[] rowRects;

      private bool isPressed = false;

      private CurrencyManager listManager; // データソースのリバインド(再描画)が必要な時に呼び出すためのもの
      private int springWidth = 0; // スプリング指定列が使用できるサイズ
      private int springCount = 0; // スプリング指定列ヘッダーの数
      #region タイマー関係

      /// <summary>
      /// Stays null until a timer is assigned; duringTimerSelectExecution starts false.
      /// </summary>
      private Timer selectItemAutoScrollTimer = null;
      protected bool duringTimerSelectExecution = false;

      #endregion

      /// <summary>
      /// Initialize passes this container to the ToolTip, so the constructor calls
      /// InitializeComponent before Initialize.
      /// </summary>
      private System.ComponentModel.IContainer components;

      /// <summary>
      /// コンストラクタ
      /// </summary>
      public TableView()
      {
         // UserPaint means the control draws itself, and AllPaintingInWmPaint with DoubleBuffer
         // draws to an off-screen buffer in one pass to avoid flicker. ResizeRedraw repaints on
         // every resize, and Selectable lets the control take focus.
         SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable |
                  ControlStyles.UserMouse | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
         BackColor = SystemColors.Window;
         // Runs before the collections and scroll bars are created, and before Initialize.
         InitializeComponent();

         // The columns collection is built with the single-argument form, while the
         // selected-header view is built with an extra false argument.
         columns = new TableColumnHeaderCollection(this);
         selectedColumnHeaders = new TableColumnHeaderCollection(this, false);
         selectedIndices = new List<int>();
         selectedCells = new TableViewSelectedCellCollection(this);

         // 水平スクロールバー
         hscrollBar = new HScrollBar();
         // Setting Parent adds the scroll bar to this control's Controls collection, so it is laid
         // out and drawn as a child.
         hscrollBar.Parent = this;
         hscrollBar.Minimum = 0;
         // Minimum and Maximum both 0 leave no scroll range until the content size is known.
         hscrollBar.Maximum = 0;
         // Each small horizontal step, such as a press on the arrow button, moves 10 units.
         hscrollBar.SmallChange = 10;
         hscrollBar.Hide();
         // ValueChanged fires for every change of Value, whether from the user or from code, so
         // setting Value in code also runs OnHScroll.
         hscrollBar.ValueChanged += new EventHandler(OnHScroll);

         // 垂直スクロールバー
         vscrollBar = new VScrollBar();
         vscrollBar.Parent = this;
         vscrollBar.Minimum = 0;
         vscrollBar.Maximum = 0;
         // Copies the current rowHeight of 18, so one small vertical step moves one default row
         // height.
         vscrollBar.SmallChange = rowHeight;
         vscrollBar.Hide();
         // Same as the horizontal bar: any Value change calls OnVScroll.
         vscrollBar.ValueChanged += new EventHandler(OnVScroll);

         // Virtual and called from the constructor, so an override in a derived class runs before
         // that class's constructor body.
         Initialize();
         // Runs last, after the child scroll bars and collections exist.
         CreateThemeDataHandle();
      }

      /// <summary>
      /// 行コレクションなどを初期化する
      /// </summary>
      protected virtual void Initialize()
      {
         // Passing components registers the tooltip with that container.
         toolTip = new ToolTip(components);
         // Rows, selected rows and checked rows are created here; the two selection views use the
         // extra false argument.
         rows = new TableViewRowCollection(this);
         selectedRows = new TableViewRowCollection(this, false);
         checkedRows = new TableViewRowCollection(this, false);
         // Runs after all row collections exist.
         AttachEvents();
         // Runs after the rows exist, and the header layout is built after the column layout.
         GenerateColumnRects();
         GenerateHeaderRect();
      }

      /// <summary>
      /// 破棄する。
      /// </summary>
		protected void DisposeResource(System.IDisposable resource)
      {
         // The null check lets callers pass fields that may never have been created.
         if (resource != null)
         {
            resource.Dispose();
         }
      }
		// ------------------------------ フォーカス関連 ------------------------------------
      /// <summary>
      /// 疑似フォーカスして選択されているか
      /// </summary>
		public bool IsFocused
      {
         get { return isFocused; }
      }
		/// <summary>
		/// Gives derived classes read and write access to the private firstSelectColumnIndex.
		/// </summary>
		protected int FirstSelectColumnIndex
      {
         get { return firstSelectColumnIndex; }
         set { firstSelectColumnIndex = value; }
      }
		/// <summary>
		/// Starts true, because no window handle exists when the control is built.
		/// </summary>
		private bool tableViewHandleDestroyed = true;
      #region イベント
      #region アクション:ColumnClick
      [Description("列ヘッダーをクリックしたときに発生します。")]
      [Category("アクション")]
		public event System.Windows.Forms.ColumnClickEventHandler ColumnClick
		{
			// Delegate.Combine returns a new multicast delegate and treats a null field as empty,
			// so the cast is needed because it returns the base Delegate type. Delegate.Remove
			// drops the last matching handler and leaves the field unchanged when the handler was
			// never added.
			add { columnClickHandler = (System.Windows.Forms.ColumnClickEventHandler)System.Delegate.Combine(columnClickHandler, value); }
			remove { columnClickHandler = (System.Windows.Forms.ColumnClickEventHandler)System.Delegate.Remove(columnClickHandler, value); }
		}
      #endregion
      #region アクション:ItemActivate
      [Description("アイテムがアクティブになったとき発生します。")]
      [Category("アクション")]
		public event System.EventHandler ItemActivate
		{
			// Same combine and remove pattern as ColumnClick, with no logic other than storing the
			// delegate.
			add { itemActivateHandler = (System.EventHandler)System.Delegate.Combine(itemActivateHandler, value); }
			remove { itemActivateHandler = (System.EventHandler)System.Delegate.Remove(itemActivateHandler, value); }
		}
      #endregion
      #region アクション:RowsAdded
      [Category("アクション")]
      [Description("コントロールにRowが追加されたときに発生します。")]
		public event System.EventHandler RowsAdded
		{
			// Removing the only handler sets the field back to null.
			add { rowsAddedHandler = (System.EventHandler)System.Delegate.Combine(rowsAddedHandler, value); }
			remove { rowsAddedHandler = (System.EventHandler)System.Delegate.Remove(rowsAddedHandler, value); }
		}
      #endregion
      #region アクション:RowsRemoved
      [Description("Rowがコントロールから削除されたときに発生します。")]
      [Category("アクション")]
		public event System.EventHandler RowsRemoved
		{
			add { rowsRemovedHandler = (System.EventHandler)System.Delegate.Combine(rowsRemovedHandler, value); }
			remove { rowsRemovedHandler = (System.EventHandler)System.Delegate.Remove(rowsRemovedHandler, value); }
		}
		#endregion
      #region アクション:ItemDrag
      [Description("ユーザーがアイテムのドラッグを始めたときに発生します。")]
      [Category("アクション")]
		public event System.Windows.Forms.ItemDragEventHandler ItemDrag
		{
			// Stores ItemDrag subscribers in itemDragHandler.
			add { itemDragHandler = (System.Windows.Forms.ItemDragEventHandler)System.Delegate.Combine(itemDragHandler, value); }
			remove { itemDragHandler = (System.Windows.Forms.ItemDragEventHandler)System.Delegate.Remove(itemDragHandler, value); }
		}
      #endregion
      #region アクション:RowMouseHover
      [Category("アクション")]
      [Description("マウスポインタをアイテムの上に移動したときに発生します。")]
		public event EventHandler<TableViewRowMouseHoverEventArgs> RowMouseHover
		{
			// The generic EventHandler of TableViewRowMouseHoverEventArgs needs its own cast after
			// Combine.
			add { rowMouseHoverHandler = (EventHandler<TableViewRowMouseHoverEventArgs>)System.Delegate.Combine(rowMouseHoverHandler, value); }
			remove { rowMouseHoverHandler = (EventHandler<TableViewRowMouseHoverEventArgs>)System.Delegate.Remove(rowMouseHoverHandler, value); }
		}
		#endregion
      #region プロパティ変更:ColumnWidthChanged
      [Category("プロパティ変更")]
      [Description("ユーザーが列のヘッダー区分線のドラッグを停止したとき発生します。")]
      public event ColumnWidthChangedEventHandler ColumnWidthChanged
      {
         // ColumnWidthChangedEvent reads this field when the event is raised.
         add { columnWidthChangedHandler = (ColumnWidthChangedEventHandler)System.Delegate.Combine(columnWidthChangedHandler, value); }
         remove { columnWidthChangedHandler = (ColumnWidthChangedEventHandler)System.Delegate.Remove(columnWidthChangedHandler, value); }
      }
      #endregion
      #region プロパティ変更:ColumnWidthChanging
      [Category("プロパティ変更")]
      [Description("ユーザーが列のヘッダー区分線のドラッグするとき発生します。")]
		public event ColumnWidthChangingEventHandler ColumnWidthChanging
		{
			// ColumnWidthChangingEvent reads this field, so the Changing and Changed events keep
			// separate subscriber lists.
			add { columnWidthChangingHandler = (ColumnWidthChangingEventHandler)System.Delegate.Combine(columnWidthChangingHandler, value); }
			remove { columnWidthChangingHandler = (ColumnWidthChangingEventHandler)System.Delegate.Remove(columnWidthChangingHandler, value); }
		}
		#endregion
      #region 動作:SelectedColumnHeadersChanged
      [Description("SelectedColumnHeadersプロパティが変更するとき発生します。")]
      [Category("動作")]
		public event System.EventHandler SelectedColumnHeadersChanged
		{
			// Unlike the cell and index events, this backing field has no private Event property
			// in this part.
			add { selectedColumnHeadersChangedHandler = (System.EventHandler)System.Delegate.Combine(selectedColumnHeadersChangedHandler, value); }
			remove { selectedColumnHeadersChangedHandler = (System.EventHandler)System.Delegate.Remove(selectedColumnHeadersChangedHandler, value); }
		}
      #endregion
      #region 動作:SelectedCellsChanged
      [Description("SelectedCellsプロパティが変更するとき発生します。")]
      [Category("動作")]
		public event System.EventHandler SelectedCellsChanged
		{
			// SelectedCellsChangedEvent returns this field.
			add { selectedCellsChangedHandler = (System.EventHandler)System.Delegate.Combine(selectedCellsChangedHandler, value); }
			remove { selectedCellsChangedHandler = (System.EventHandler)System.Delegate.Remove(selectedCellsChangedHandler, value); }
		}
      #endregion
      #region 動作:SelectedIndexChanged
      [Description("SelectedIndexプロパティが変更するとき発生します。")]
      [Category("動作")]
		public event System.EventHandler SelectedIndexChanged
		{
			// SelectedIndexChangedEvent returns this field.
			add { selectedIndexChangedHandler = (System.EventHandler)System.Delegate.Combine(selectedIndexChangedHandler, value); }
			remove { selectedIndexChangedHandler = (System.EventHandler)System.Delegate.Remove(selectedIndexChangedHandler, value); }
		}
      #endregion
      #region 動作:BeginCellEdit
      [Description("ユーザーがセルの値を編集を開始するときに発生します。")]
      [Category("動作")]
		public event EventHandler<TableViewCellChangeEventArgs> BeginCellEdit
		{
			// Stores BeginCellEdit subscribers, which receive TableViewCellChangeEventArgs.
			add { beginCellEditHandler = (EventHandler<TableViewCellChangeEventArgs>)System.Delegate.Combine(beginCellEditHandler, value); }
			remove { beginCellEditHandler = (EventHandler<TableViewCellChangeEventArgs>)System.Delegate.Remove(beginCellEditHandler, value); }
		}
      #endregion
      #region 動作:CellChanging
      [Category("動作")]
      [Description("TableViewRow内のセルの値が変更されているときに発生します。")]
		public event EventHandler<TableViewCellChangeEventArgs> CellChanging
		{
			// CellChanging shares its argument type with BeginCellEdit but uses a separate
			// delegate field.
			add { cellChangingHandler = (EventHandler<TableViewCellChangeEventArgs>)System.Delegate.Combine(cellChangingHandler, value); }
			remove { cellChangingHandler = (EventHandler<TableViewCellChangeEventArgs>)System.Delegate.Remove(cellChangingHandler, value); }
		}
      #endregion
      #region 動作:CellChanged
      [Description("TableViewRow内のセルの値が変更された後に発生します。")]
      [Category("動作")]
		public event EventHandler<TableViewCellChangedEventArgs> CellChanged
		{
			// CellChanged uses TableViewCellChangedEventArgs rather than the Change type used by
			// CellChanging.
			add { cellChangedHandler = (EventHandler<TableViewCellChangedEventArgs>)System.Delegate.Combine(cellChangedHandler, value); }
			remove { cellChangedHandler = (EventHandler<TableViewCellChangedEventArgs>)System.Delegate.Remove(cellChangedHandler, value); }
		}
      #endregion
      #region 動作:DataError
      [Category("動作")]
      [Description("外部のデータ解析または検証操作が例外をスローした場合、またはデータソースへのデータのコミットが失敗した場合に発生します。")]
		public event EventHandler<TableViewDataErrorEventArgs> DataError
		{
			// DataErrorEvent reads this field when the error is raised.
			add { dataErrorHandler = (EventHandler<TableViewDataErrorEventArgs>)System.Delegate.Combine(dataErrorHandler, value); }
			remove { dataErrorHandler = (EventHandler<TableViewDataErrorEventArgs>)System.Delegate.Remove(dataErrorHandler, value); }
		}
		#endregion
      #endregion
	}
}
