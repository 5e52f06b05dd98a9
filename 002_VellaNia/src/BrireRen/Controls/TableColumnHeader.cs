/*
 * Describes one column of a TableView: its header text, image index, width, alignment, visibility
 * and mouse state, plus the logic that lays out its header, edits the matching cell of a row and
 * draws that cell's text. The column learns its owner only through AddOwnerInternal. Almost every
 * computed member (Index, Bounds, neighbours, visible index) reads the owner's Columns collection,
 * so without an owner these fall back to -1, null or an empty rectangle. Editing starts in Edit,
 * which hands off to the cell and remembers it; EditEnd or a CancelEdit overload then reports the
 * result through the view's end-edit hook and forgets the cell. Value writes pass a type and
 * equality filter in SetColumnValueAtRow before OnNotifyValueChanged raises the view's changing
 * and changed hooks.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using VellaNia.BrireRen.Controls;
using VellaNia.BrireRen.Controls.OutlineViewInternal;

namespace VellaNia.BrireRen.Controls
{
	/// <summary>
	/// TableViewに表示される列のヘッダーを表します。
	/// </summary>
	[
	DefaultProperty("Text"),
	Localizable(true),
	ToolboxItem(false),
	DesignTimeVisible(false),
	Serializable,
	TypeConverter(typeof(TableColumnHeaderConverter))
	]
	public class TableColumnHeader : Component, ICloneable
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TableColumnHeader"/> class.
		/// </summary>
		public TableColumnHeader()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="TableColumnHeader"/> class.
		/// </summary>
		/// <param name="container"></param>
		public TableColumnHeader(IContainer container)
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			container.Add(this);
			// The column joins the designer container before its own components container is
			// created.
			InitializeComponent();
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="TableColumnHeader"/> class.
		/// </summary>
		/// <param name="text"></param>
		public TableColumnHeader( string text )
		{
			InitializeComponent();
			// Writes the field directly; the Text property would store the same value and has no
			// side effects.
			this.text = text;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="TableColumnHeader"/> class.
		/// </summary>
		/// <param name="imageIndex"></param>
		public TableColumnHeader( int imageIndex )
		{
			InitializeComponent();
			// Assigns the field, so the image index is stored without going through the property.
			imageindex = imageIndex;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="TableColumnHeader"/> class.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="imageIndex"></param>
		public TableColumnHeader( string text, int imageIndex )
		{
			InitializeComponent();
			this.text = text;
			this.imageindex = imageIndex;
		}
		public TableColumnHeader( string text , int imageIndex , int columnWidth )
		{
			InitializeComponent();
			this.text = text;
			this.imageindex = imageIndex;
			// Writes the width field rather than the Width property, so -1 is not replaced by an
			// auto-fit width and WidthResized is not raised during construction.
			this.width = columnWidth;
		}

        protected string oldValue;

		#region " Properties "

		#region  Hide Properties
		
		/// <summary>
		/// Header rectangle in view coordinates. It is empty when there is no owner, when the
		/// column is not in the owner's list, or when the visible columns before it already reach
		/// the right edge of the rows area.
		/// </summary>
		public Rectangle Bounds
		{
			get 
			{
				if( View == null ) return Rectangle.Empty;

				int HScrollValue = View.HScrollValue;
				Rectangle rowRect = View.RowsRect;
				// Columns at or before FixEvenAppointedColumnIndex ignore horizontal scrolling.
				// For example, with rowRect.X 0 and HScrollValue 30, a scrolling column starts at
				// -30 and a fixed one starts at 0.
				int left = this.Index > View.FixEvenAppointedColumnIndex? rowRect.X - HScrollValue : rowRect.X;
				if( View.RowHeaderStyle != ColumnHeaderStyle.None )
				{
					left += View.RowHeaderWidth;
				}
				// Continuing the example with a 20-pixel row header, left becomes -10. A visible
				// 50-wide column adds 50 and a hidden one adds nothing, so the next column starts
				// at X 40.
				for( int iColumn=0; iColumn<View.Columns.Count; iColumn++ )
				{
					TableColumnHeader column = View.Columns[iColumn]; 
					if( Object.Equals( column, this ) )
					{
						// The width is cut to what remains before rowRect.Right, and the height is
						// the view's header height starting at its border.
						return new Rectangle( left, View.BorderSize , left + column.width <= rowRect.Right ? column.width : rowRect.Right - left , View.HeaderHeight );
					}
					else
					{
						if ( column.Visible==true )
						{
							left += column.Width;
							// Once the running edge passes the rows area, later columns cannot be
							// on screen, so the loop stops and Empty is returned.
							if( left >= rowRect.Right ) break;
						}
					}
				}
				return Rectangle.Empty;
			}
		}
		
		#endregion

		#region  Unsupported Properties

		[
		Obsolete("設定しても動作しません"),
		Category("動作"),
		DefaultValue(-1),
		Description("現在表示されている列を基準とした列の表示順序を設定または取得します。")
		]
		public int DisplayIndex 
		{
			get { return displayIndex; }
			set { displayIndex = value; }
		}
		int displayIndex = -1;

		#endregion

		#region Designer Properties
		[
		DefaultValue(null),
		Description("書式を取得または設定します。")
		]
		public string Format
		{
			get{ return format; }
			set{ format = value; }
		}
		string format;

		[
		Obsolete("未実装です"),
		DefaultValue(null),
		]
		public IFormatProvider FormatInfo 
		{
			get{ return formatInfo; }
			set
			{
				// The value is assigned when no provider is stored yet or when it differs from the
				// stored one.
				if( formatInfo == null || formatInfo.Equals( value ) == false )
				{
					formatInfo = value;
				}
			}
		}
		IFormatProvider formatInfo;

		[
		Browsable(false),
		DefaultValue(false),
		Description("TableColumnHeaderが選択されているかどうかを示す値を取得または設定します。")
		]
		public bool Selected 
		{
			get{ return selected; }
			set
			{
				// The view's SelectedColumnHeadersChanged hook runs only on a real change, and
				// only when the column has an owner.
				if ( value != selected )
				{
					selected = value;
					if ( this.View != null )
					{
						this.View.raise_SelectedColumnHeadersChanged( this , EventArgs.Empty );
					}
				}
			}
		}
		private bool selected;

		[
		DefaultValue(-1),
		Category("動作"),
		Description("ColumnHeader に表示されるイメージのインデックスを取得または設定します。")
		]
		public int ImageIndex
		{
			get{ return imageindex; }
			set{ imageindex = value; }
		}
		private int imageindex = -1;

		[
		DefaultValue(EnumColumnScaleStyle.Slide),
		Category("動作"),
		Description("Determines how a column reacts when another column is scaled.")
		]
		public EnumColumnScaleStyle ScaleStyle
		{
			get{ return scaleStyle; }
			set{ scaleStyle = value; }
		}
		private EnumColumnScaleStyle scaleStyle;

		[
		DefaultValue( EnumColumnStates.None ),
		Browsable( false ),
		Description("カラムの状態を取得または設定します。")
		]
		public EnumColumnStates ColumnStates
		{
			get{ return columnStates; }
			set{ columnStates = value; }
		}
		private EnumColumnStates columnStates;

		[
		DefaultValue(-1),
		Category("データ"),
		Description("カラムのコレクションのインデックスを取得または設定します。")
		]
		public int Index
		{
			get	
			{ 
				if ( view == null ) return -1;
				// The position is looked up in the owner's Columns list on each read, so it
				// follows reordering. It is -1 without an owner or when the column is not in the
				// list.
				return view.Columns.IndexOf( this );
			}
		}

		[
		DefaultValue(""),
		Category("データ"),
		Description("TableColumnHeaderの名前を取得または設定します。")
		]
		public string Name
		{
			get 
			{
				return name;
			}
			set 
			{
				name = value;
			}
		}
		string name = String.Empty;

		[
		Browsable( false ),
		Description("前のレベルにある兄弟TableColumnHeaderを取得します。")
		]
		public TableColumnHeader PrevHeader
		{
			get
			{
				int index = Index;
				// The first column, index 0, has no predecessor.
				if(  view == null || index <= 0 )
				{
					return null;
				}
				return view.Columns[index - 1];
			}
		}

		[
		Browsable( false ),
		Description("次の兄弟TableColumnHeaderを取得します。")
		]
		public TableColumnHeader NextHeader
		{
			get
			{
				int index = Index;
				// The last column has no successor. An Index of -1 would return the first column,
				// but the view check above covers the ownerless case.
				if( view == null || index >= view.Columns.Count - 1 )
				{
					return null;
				}
				return view.Columns[index + 1];
			}
		}

		[
		Browsable( false ),
		Description("前のレベルにある兄弟TableColumnHeaderを取得します。")
		]
		public TableColumnHeader PrevVisibleHeader
		{
			get 
			{
				TableColumnHeader column = this;

				if( view == null ) return null;

				// Steps back through PrevHeader and skips hidden columns. It returns null if every
				// earlier column is hidden.
				do
				{
					column = column.PrevHeader;
					if( column != null && column.Visible == true ) break;
				}
				while( column != null );
				
				return column;
			}
		}

		[
		Browsable( false ),
		Description("次の兄弟TableColumnHeaderを取得します。")
		]
		public TableColumnHeader NextVisibleHeader
		{
			get 
			{
				TableColumnHeader column = this;

				if( view == null ) return null;

				// Same walk forwards through NextHeader. It returns null when no later column is
				// visible.
				do
				{
					column = column.NextHeader;
					if( column != null && column.Visible == true ) break;
				}
				while( column != null );
				
				return column;
			}
		}

		[
		DefaultValue(null),
		Category("データ"),
		Description("カラムヘッダーが含まれるTableViewを取得します。")
		]
		public TableView View
		{
			get{ return view; }
		}
		private TableView view;

		[
		Localizable(true),
		Category(""),
		DefaultValue(""),
		Description("列ヘッダーに表示されるテキストを取得または設定します。")
		]
		public string Text
		{
			get{ return text; }
			set{ text = value; }
		}
		string text = String.Empty;

		[
		Category("データ"),
		DefaultValue(null),
		Description("ColumnHeader に関連付けるデータを含むオブジェクトを取得または設定します。")
		]
		public object Tag
		{
			get{ return tag; }
			set{ this.tag = value; }
		}
		private object tag;

		[
		DefaultValue(HorizontalAlignment.Left),
		Category("動作"),
		Description("ColumnHeader で表示されたテキストの水平方向の配置を取得または設定します。")
		]
		public HorizontalAlignment TextAlign
		{
			get{ return textAlign; }
			set{ textAlign = value; }
		}
		private HorizontalAlignment textAlign;

		[
		DefaultValue(typeof(Color),"ControlText")
		]
		public Color ForeColor 
		{
			get { return foreColor; }
			set { foreColor = value; }
		}
		Color foreColor = SystemColors.ControlText;

		[
		Localizable(true),
		Obsolete("未実装です"),
		DefaultValue(""),
		Category("表示"),
		Description("ツールヒントに表示するテキストです。")
		]
		public string ToolTipText 
		{
			get { return toolTipText; }
			set { toolTipText = value; }
		}
		string toolTipText = String.Empty;

		[
		DefaultValue( 60 ),
		Localizable(true),
		Category("動作"),
		Description("列の幅を取得または設定します。")
		]
		public int Width 
		{
			get	{ return width;	}
			set 
			{
				// A width of -1 asks the owner for an auto-fit width. With no owner, -1 is stored
				// as is.
				if( value == -1 && View != null ) value = View.GetAdjustColumWidth( this );
				width = value;
				// Raised on every assignment, even when the value is unchanged.
				this.OnWidthResized();
			}
		}
		int width = 60;

		[
		DefaultValue(true),
		Category("動作"),
		Description("列の幅が変更可能かどうかを示します。")
		]
		public bool WidthResizable
		{
			get { return widthResizable; }
			set { widthResizable = value; }
		}
		private bool widthResizable = true;

		public event EventHandler VisibleChanged;


		[
		DefaultValue(true),
		Category("動作"),
		Description("列を表示するかどうかを示す値を取得または設定します。")
		]
		public bool Visible 
		{
			get{ return visible; }
			set{ 
				
				if( visible != value )
				{
					// The field is updated before VisibleChanged fires, so handlers see the new
					// value. The owner's UI state is reset afterwards.
					visible = value;
				
					if( VisibleChanged != null )  VisibleChanged(this, EventArgs.Empty);				

					if( view != null ) view.ResetUIState();

				}
			}
		}
		private bool visible = true;

		[
		DefaultValue(false),
		Browsable( false )
		]
		public bool Hovered 
		{
			// Hover state lives in the view, not in this column, so at most one column of a view
			// reads as hovered.
			get { return ( View != null && Object.Equals ( View.HoveredColumn, this ) ); }
			set 
			{
				if( View != null )
				{
					if( value )
					{
						View.SetHoveredColumnInternal( this );
					}
					else
					{
						// Clearing only releases the view's hover when it points at this column,
						// so another column's hover is left alone.
						if( Object.Equals ( View.HoveredColumn, this ) ) View.SetHoveredColumnInternal( null );
					}
				}
			}
		}

		[
		DefaultValue(false),
		Browsable( false )
		]		
		public bool Pressed 
		{
			get	{ return pressed; }
			set { pressed = value; }
		}
		private bool pressed;

		[
		DefaultValue(false),
		Category("動作"),
		Description("ユーザーが列のセルを編集できるかどうかを示す値を取得または設定します。")		
		]
		public bool ReadOnly
		{
			get { return readOnly; }
			set { this.readOnly = value; }
		}
		private bool readOnly;

		/// <summary>
		/// The cell that Edit reported as being edited. EditEnd and both CancelEdit overloads set
		/// it back to null.
		/// </summary>
		protected TableViewRow.TableViewCell EditCell
		{
			get { return editCell; }
			set { this.editCell = value; }
		}
		private TableViewRow.TableViewCell editCell;
		/// <summary>
		/// Row under edit. It is set only through SetEditRow and read by EditEnd and the CancelEdit
		/// overloads.
		/// </summary>
		protected TableViewRow editRow;

		public bool AllowChangeModelValueDiffer
		{
			get{ return allowChangeModelValueDiffer; }
			set{ allowChangeModelValueDiffer = value; }
		}
		/// <summary>
		/// When true, SetColumnValueAtRow skips the type check against the cell's ValueType.
		/// </summary>
		private bool allowChangeModelValueDiffer;

		internal event ColumnWidthChangedEventHandler WidthResized;
		private void OnWidthResized()
		{
			if(WidthResized != null)
			{
				// Carries this column's current Index, which is -1 when there is no owner.
				WidthResized(this,new ColumnWidthChangedEventArgs(this.Index));
			}
		}
		#endregion
		#endregion


		/// <summary>
		/// Entry point the view uses to attach the column; subclasses hook in by overriding
		/// AddOwner.
		/// </summary>
		internal virtual void AddOwnerInternal( TableView view )
		{
			this.AddOwner( view );
		}
		protected virtual void AddOwner( TableView view )
		{
			this.view = view;
		}
		internal int GetVisibleIndex()
		{
			// Counts visible columns up to and including this one. For example, with A visible, B
			// hidden and this column visible, the count goes 0 at A, stays 0 at B and reaches 1
			// here.
			int index = -1;
			if( this.View != null )
			{
				for( int i=0; i < this.View.Columns.Count; i++ )
				{
					TableColumnHeader obj = this.View.Columns[i];
					if( obj.Visible ) index++;
					if( Object.Equals ( obj, this ) ) break;
				}
			}
			// A hidden column, or one with no owner, has no visible position and returns -1.
			if( !this.Visible ) return -1;
			return index;
		} 
		protected void SetEditRow( TableViewRow row )
		{
			this.editRow = row;
		}
		/// <summary>
		/// The base overload decides only from the column's own ReadOnly flag and ignores its other
		/// arguments.
		/// </summary>
		public virtual bool CanEdit( TableViewRow source , Rectangle bounds ,  bool readOnly , string displayText , bool cellIsVisible )
		{
			return !this.readOnly;
		}
		protected virtual bool CanEdit( TableViewRow row )
		{
			bool canEdit = false;
			// Editing needs the column, the row and the cell all writable. A row with fewer cells
			// than this column's index gives no cell, so the answer is false.
			if( row != null && ReadOnly == false && row.ReadOnly == false )
			{
				int cellIndex = this.Index;
				TableViewRow.TableViewCell cell = cellIndex < row.Cells.Count ? row.Cells[ cellIndex ] : null;
				if( cell != null && cell.ReadOnly == false )
				{
					canEdit = true;
				}
			}
			return canEdit;
		}

		/// <summary>
		/// Column に Edit メソッドが実装されているかどうかを取得します。
		/// </summary>
		/// <param name="column"></param>
		/// <returns></returns>
		public static bool HasEditor( TableColumnHeader column )
		{
			if( column != null ) 
			{
				if( column is TableTextBoxColumnHeader ) return true;				
				if ( column is TableColumnHeader  ) return true;
			}
			return false;
		}
		protected virtual string GetEditingText( string foramt , TableViewRow row )
		{
			// Turns the row's current cell value into text with the given format string.
			return OutlineViewUtility.ConvertToString( foramt , GetColumnValueAtRow( row ) );
		}
		internal virtual EnumEditStatus WaitEdit( TableViewRow source , Rectangle bounds , bool readOnly , string displayText , bool cellIsVisible , params int[] valueIndexes )
		{
			EnumEditStatus status = EnumEditStatus.None;
			// The base class performs no waiting edit and reports None.
			return status;
		}
		public virtual EnumEditStatus Edit( TableViewRow source , Rectangle bounds , bool readOnly , string displayText , bool cellIsVisible , params int[] valueIndexes )
		{
			EnumEditStatus status = EnumEditStatus.None;

			int index = this.Index;
			// A null row or a column index past the row's cells leaves the status at None.
			TableViewRow.TableViewCell cell = source != null && index < source.Cells.Count ? source.Cells[ index ] : null;
			if( cell != null )
			{
				status = cell.Edit( bounds , readOnly , valueIndexes );
				// The cell is remembered only when its edit actually started, which is what the
				// cancel paths later rely on.
				editCell = ( status != EnumEditStatus.None ) ? cell : null;
			}
			return status;
		}
		protected virtual void ShowEditor()
		{
		}
		protected virtual string GetCellDisplayText( TableViewRow.TableViewCell cell )
		{
			if( cell == null ) return String.Empty;
			return cell.Text;
		}
		protected virtual void EditEnd( object sender , CancelEventArgs e )
		{
            // The index is read once and reused for the event arguments.
            int columnIndex = this.Index; // 一時変数化

            if( editRow != null)
            {
                // Outline views get outline-specific event arguments, and only when the row is an
                // OutlineViewRow still attached to an outline view. Other views need the row to
                // belong to a table.
                if (this.View is OutlineView)
                {
                    OutlineViewRow row = editRow as OutlineViewRow;
                    if (row != null && row.OutlineView != null)
                    {
                        this.View.OnEndCellEditInternal(new OutlineViewEndCellEditEventArgs(editRow, columnIndex, editRow.Cells[columnIndex].Value, false));
                    }
                }
                else
                {
                    if (editRow.TableView != null)
                    {
                        this.View.OnEndCellEditInternal(new TableViewEndCellEditEventArgs(editRow, columnIndex, editRow.Cells[columnIndex].Value, false));
                    }
                }
            }
			// The edit cell is cleared whether or not an end-edit event was raised.
			this.EditCell = null;
		}
		public virtual void CancelEdit()
		{
			int columnIndex = this.Index;

			// 一応、このコードまで刻んでおこう
			if( this.EditCell != null )
			{
				// Lets the cell undo its own editing state before the view is told the edit ended.
				this.EditCell.CancelEdit();
			}

			// The view is notified with cancel set to true, and only when the row has a cell at
			// this column.
			if( editRow != null && editRow.Cells.Count > columnIndex )
			{
				if (this.View is OutlineView)
				{
					this.View.OnEndCellEditInternal(new OutlineViewEndCellEditEventArgs(editRow, columnIndex, editRow.Cells[columnIndex].Value, true));
				}
				else
				{
					this.View.OnEndCellEditInternal(new TableViewEndCellEditEventArgs(editRow, columnIndex, editRow.Cells[columnIndex].Value, true));
				}
			}
			this.EditCell = null;
		}
		protected virtual void CancelEdit( object sender , CancelEventArgs e )
		{

			int columnIndex = this.Index;
			// 一応、このコードまで刻んでおこう
			if( this.EditCell != null )
			{
				this.EditCell.CancelEdit();
			}
			if( editRow != null )
			{
				if (this.View is OutlineView)
				{
					// The cancel flag comes from the caller's CancelEventArgs instead of always
					// being true.
					this.View.OnEndCellEditInternal(new OutlineViewEndCellEditEventArgs(editRow, columnIndex, editRow.Cells[columnIndex].Value, e.Cancel));
				}
				else
				{
					this.View.OnEndCellEditInternal(new TableViewEndCellEditEventArgs(editRow, columnIndex, editRow.Cells[columnIndex].Value, e.Cancel));
				}
			}

			this.EditCell = null;
		}

		internal static bool IsTypeEqualOrClassType( Type valueType , object value )
		{
			// A null value has no runtime type to compare.
			Type type = value != null ? value.GetType() : null;
			if( Object.Equals( valueType , type ) )
			{
				return true;
			}
			else if ( valueType != null && type == null )
			{
				// A null value fits any reference or interface type, but no value type. With a
				// null valueType and a null value, the equality check above already returns true.
				if( valueType.IsClass || valueType.IsInterface )
				{
					return true;
				}
			}
			else if( valueType != null && type != null )
			{
				if( valueType.IsInterface )
				{
					// For an interface target, the value's type must implement an interface with
					// the same full name that is also the same Type object.
					Type typeInterface = type.GetInterface( valueType.FullName ); 
					if( Object.Equals( valueType , typeInterface ) )
					{
						return true;
					}
				}
				else if(	valueType.IsClass
						 && valueType != typeof(object)
						 && type.IsSubclassOf( valueType ) )
				{
					return true;
				}
				
			}
			return false;
		}
		internal static bool IsTypeEquals( Type baseType , Type valueType )
		{
			// Works like IsTypeEqualOrClassType but compares two Type objects, so it has no
			// null-value rule: a null on either side matches only another null.
			if( Object.Equals( baseType , valueType ) )
			{
				return true;
			}
			else if( baseType != null && valueType != null )
			{
				if( baseType.IsInterface )
				{
					Type typeInterface = valueType.GetInterface( baseType.FullName ); 
					if( Object.Equals( baseType , typeInterface ) )
					{
						return true;
					}
				}
				else if(	baseType.IsClass
						 && baseType != typeof(object)
						 && valueType.IsSubclassOf( baseType ) )
				{
					return true;
				}
			}
			return false;
		}

		protected virtual bool Commit( )
		{
			// The base class commits nothing and reports false.
			return false;
		}
		protected virtual object ConvertEditedCellValue( TableViewRow source , object value )
		{
			object newValue = null;
			int index = this.Index;
			// Throws ArgumentOutOfRangeException when the column has no valid index in the row,
			// for example when it has no owner.
			if ( index >= 0 && index < source.Cells.Count )
			{
				TableViewRow.TableViewCell cell = source.Cells[ index ];
				// The cell needs either a value or a declared type to decide how to convert.
				if ( cell.Value == null && cell.ValueType == null )
					throw new NullReferenceException( @"TableViewCell.Cell is undefined." );
				if( IsTypeEqualOrClassType( cell.ValueType , value ) )
				{
					newValue = value;
				}
				else
				{
					// A value that does not fit the cell type is cast to string and parsed using
					// the cell's format, with the cell's current value also passed in.
					newValue = OutlineViewUtility.ConvertToValue( (string)value , cell.Format , cell.Value );
				}
			}
			else
				throw new System.ArgumentOutOfRangeException( @"TableViewCell.Index" );

			return newValue;
		}
		protected virtual void SetColumnValueAtRow( TableViewRow source , object value )
		{
			// The default path skips the write when the new value equals the current one.
			SetColumnValueAtRow( source , value , true );
		}
		protected virtual void SetColumnValueAtRow( TableViewRow source , object value , bool checkEquals )
		{
			int index = this.Index;
			if ( index >= 0 && index < source.Cells.Count )
			{
				TableViewRow.TableViewCell cell = source.Cells[ index ];

				// Values of the wrong type are dropped silently unless AllowChangeModelValueDiffer
				// is set.
				if ( AllowChangeModelValueDiffer || IsTypeEqualOrClassType( cell.ValueType , value ) )
				{
					if( !checkEquals || !OutlineViewUtility.IsEqualsValue( cell.Value , value ) )
					{
						this.OnNotifyValueChanged( source , index , value );
					}
				}
			}
		}
		protected virtual void OnNotifyValueChanged( TableViewRow source , int cellIndex , object value )
		{
			OutlineViewCellChangeEventArgs eventArgs = new OutlineViewCellChangeEventArgs( source , cellIndex , value );
				
			// Handlers of the view's changing hook can set CancelEdit to block the write.
			this.View.OnCellChangingInternal( eventArgs );

			if( !eventArgs.CancelEdit )
			{
				// The row, column index and new value are read back from the event arguments, so
				// whatever they hold after the changing hook is what gets written and reported.
				source.Cells[ eventArgs.ColumnIndex ].Value = eventArgs.NewValue;
				this.View.OnCellChangedInternal( new OutlineViewCellChangedEventArgs( eventArgs.Row , eventArgs.ColumnIndex , eventArgs.NewValue ) );
			}

		}
		protected virtual object GetColumnValueAtRow( TableViewRow source )
		{
			// A row with too few cells yields null instead of throwing.
			if ( this.Index >= source.Cells.Count ) return null;
			return source.Cells[ this.Index ].Value;
		}

		#region " ICloneable Members "

		public object Clone()
		{
			// The copy gets only the column states, text, alignment and width. It has no owner, so
			// setting Width here runs with no view.
			return new TableColumnHeader()
			{
				columnStates = this.columnStates,
				Text = (string)this.text.Clone(),
				TextAlign = this.textAlign,
				Width = this.width
			};
		}

		#endregion

		#region " Public Methods "

		public int GetVisualStyleHeaderItemState()
		{
			// Uses the owner's header style with selection ignored, so an owner is required.
			return GetVisualStyleHeaderItemState( View.HeaderStyle , false );
		}
		internal int GetVisualStyleHeaderItemState( ColumnHeaderStyle headerStyle , bool headerSelectable )
		{
			// Starts from the normal state. In selectable mode, selection wins over pressed and
			// pressed wins over hot; pressed and hot apply only to clickable headers.
			int state = VisualStyleElement.Header.Item.Normal.State;
			if( headerSelectable )
			{
				if( this.Selected )
				{
					state = VisualStyleElement.Header.Item.Pressed.State;
				}
				else
				{
					if( headerStyle == ColumnHeaderStyle.Clickable && this.Pressed )
					{
						state = VisualStyleElement.Header.Item.Pressed.State;
					}
					else if( headerStyle == ColumnHeaderStyle.Clickable && this.Hovered )
					{
						state = VisualStyleElement.Header.Item.Hot.State;
					}
				}
			}
			else
			{
				// Without selection, pressed shows only while the pointer is still over the
				// header. For example, a press that drags off the header draws as normal, not
				// pressed.
				if( headerStyle == ColumnHeaderStyle.Clickable && this.Pressed && this.Hovered )
				{
					state = VisualStyleElement.Header.Item.Pressed.State;
				}
				else if( headerStyle == ColumnHeaderStyle.Clickable && this.Hovered )
				{
					state = VisualStyleElement.Header.Item.Hot.State;
				}
			}
			return state;
		}
		public ButtonState GetHeaderItemState()
		{
			return GetHeaderItemState( View.HeaderStyle , false );
		}
		internal ButtonState GetHeaderItemState( ColumnHeaderStyle headerStyle , bool headerSelectable )
		{
			ButtonState state = ButtonState.Normal;
			// Flat stands for a pushed header: pressed while hovered on a clickable header, or
			// selected when selection is enabled. Anything else stays normal.
			if( headerStyle == ColumnHeaderStyle.Clickable && this.Pressed && this.Hovered )
			{
				state = ButtonState.Flat;
			}
			if( headerSelectable && this.Selected )
			{
				state = ButtonState.Flat;
			}
			return state;
		}
		public override string ToString()
		{
			return text;
		}
		#endregion

		#region Mouse Events

		/// <summary>
		/// Mouse input passes from the view through the Internal method to On, then to the plain
		/// virtual method, so a subclass can intercept at any of the three levels.
		/// </summary>
		internal virtual void OnMouseDownInternal( MouseEventArgs e , TableViewRow row )
		{
			this.OnMouseDown( e , row );
		}
		internal virtual void OnMouseMoveInternal( MouseEventArgs e , TableViewRow row )
		{
			this.OnMouseMove( e , row );
		}
		internal virtual void OnMouseUpInternal( MouseEventArgs e , TableViewRow row )
		{
			this.OnMouseUp( e , row );
		}
		internal virtual void OnMouseLeaveInternal( EventArgs e )
		{
			this.OnMouseLeave( e );
		}
		protected virtual void OnMouseDown( MouseEventArgs e , TableViewRow row )
		{
			this.MouseDown( e , row );
		}
		protected virtual void OnMouseMove( MouseEventArgs e , TableViewRow row )
		{
			this.MouseMove( e , row );
		}
		protected virtual void OnMouseUp( MouseEventArgs e , TableViewRow row )
		{
			this.MouseUp( e , row );
		}
		protected virtual void OnMouseLeave( EventArgs e )
		{
			this.MouseLeave( e );
		}
		protected internal virtual void MouseDown( MouseEventArgs e , TableViewRow row )
		{
			// Remembers where the press happened for use by subclasses.
			this.lastClickedPoint = e.Location;
		}
		protected internal virtual void MouseMove( MouseEventArgs e , TableViewRow row )
		{
		}
		protected internal virtual void MouseUp( MouseEventArgs e , TableViewRow row )
		{
		}
		protected internal virtual void MouseLeave( EventArgs e )
		{
			// Leaving clears hover and pressed state and repaints the view for each flag that was
			// set.
			if( this.Hovered )
			{
				this.Hovered = false;
				this.View.Invalidate();
			}
			if( this.Pressed )
			{
				this.Pressed = false;
				this.View.Invalidate();
			}
		}

		#endregion

		#region Render Methods
		protected bool IsSelectedCell( TableViewRow.TableViewCell cell )
		{
			// A cell counts as selected when its row is selected and the view either has focus or
			// is editing. For example, a selected row in an unfocused view that is not editing
			// returns false.
			if( !cell.Owner.Selected || this.View.IsFocused == false )
			{
				if( !cell.Owner.Selected || this.View.Editing == EnumEditStatus.None )
				{
					return false;
				}
			}
			return true;
		}
		public virtual bool RenderCell( System.Drawing.Graphics g , System.Drawing.Rectangle bounds,  TableViewRow row )
		{
			// The base column draws nothing and returns false.
			return false;
		}
		protected virtual void RenderCellLabel( Graphics g , Rectangle bounds ,  TableViewRow.TableViewCell cell )
		{
			string text = this.GetCellDisplayText( cell );
			Font font = cell.Font;
			// The view's selected text colour replaces the cell colour only for a selected cell
			// whose colour matches the view's default fore colour; cells with their own colour
			// keep it.
			Color color = IsSelectedCell( cell ) ?
				OutlineViewUtility.IsEqualsColor( cell.ForeColor , View.ForeColor ) ?
				View.SelectedForeColor :
				cell.ForeColor :
				cell.ForeColor;
			this.RenderCellLabel( g , text , font , bounds , color );
		}
		protected virtual void RenderCellLabel( Graphics g , string s , Font font , Rectangle bounds , Color color )
		{
			Size strSize = this.view.GetTextSize( s , font );

			int x = 0;
			// Centres the text vertically, one pixel high, never above the top. For example, a
			// 20-high cell with 13-high text gives (20-13)*0.5-1 = 2.5, truncated to 2, plus
			// bounds.Y.
			int y = (int)System.Math.Max( (bounds.Height - strSize.Height) * 0.5d - 1 , 0 ) + bounds.Y;
			int width = 0;

			TextFormatFlags flag = TextFormatFlags.Default;

			switch( this.TextAlign )
			{
				case HorizontalAlignment.Right:

					x = OutlineViewUtility.GetTextAlignXOffset( strSize , bounds.Width , 0 , this.TextAlign ) + bounds.X;
					
					// Checks whether the text plus 4 pixels of padding runs past the right edge of
					// the rows area; if it does, the drawable width shrinks by the overflow.
					int maxRight = x + strSize.Width + 4;

					int right;
					
					if( maxRight <= this.View.RowsRect.Right )
					{
						right = bounds.Width;
					}
					else
					{
						right = strSize.Width - ( maxRight - this.View.RowsRect.Right );
					}
					
					// The width is also capped at the column width less 11 pixels.
					width = Math.Min( right, this.width - 11 );
										
					// An ellipsis is drawn only when the rows area did not clip the text.
					flag = ( right == bounds.Width ? TextFormatFlags.EndEllipsis : TextFormatFlags.Default );
					
					break;

				case HorizontalAlignment.Center:

					// Measures the text constrained to the column width and cell height.
					Size s2 = this.view.GetTextSize( s , font , new Size( this.Width , bounds.Height ) );

					// Text wider than the column starts at the left edge. Otherwise, with Width
					// 100 and text 40, the offset is (60*0.5+0.5) = 30.5, truncated to 30, and the
					// width is (int)(100-30.5) = 69.
					x = ( s2.Width > this.Width ) ?
						bounds.X :
						(int)(bounds.X + ( this.Width - s2.Width ) * 0.5d + 0.5d ) ;

					width = ( s2.Width > this.Width ) ?
						this.Width :
						(int)(this.Width - ( ( this.Width - s2.Width ) * 0.5d + 0.5d ) ) ;

					flag = TextFormatFlags.EndEllipsis;
					break;

				case HorizontalAlignment.Left:
				default:
	
					x = OutlineViewUtility.GetTextAlignXOffset( strSize , this.Width , 0 , this.TextAlign ) + bounds.X;

					// The width is cut by how far bounds.X + 4 + Width passes the rows area. For
					// example, at X 300 with Width 100 and a right edge of 380, it gives
					// 100-(404-380) = 76.
					int clipWidth = (bounds.X + 4 + this.Width > this.View.RowsRect.Right )?this.width - ((bounds.X + 4 + this.Width) - this.View.RowsRect.Right):this.width;

					width = ( clipWidth == this.Width ) ?
						clipWidth :
						clipWidth ;

					// Clipped text is drawn without an ellipsis; unclipped text gets one.
					flag = (clipWidth == this.Width ) ?
						TextFormatFlags.EndEllipsis :
						0;

					break;
			}
			// Keeps the drawing rectangle within the cell, measured from the text's starting X.
			Rectangle rect = new Rectangle( x , y , Math.Min( width , bounds.Width - ( x - bounds.X ) ) , bounds.Height );
			View.DrawText( g , s , font , rect , color , flag );
		}
		#endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
		{
			// Disposes the components container created in InitializeComponent, then the base
			// component.
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}
        protected Point lastClickedPoint = Point.Empty;
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion

	}
}
