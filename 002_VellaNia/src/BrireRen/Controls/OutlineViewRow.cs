/*
 * Represents one node of a hierarchical row list: each row holds its own child collection, an
 * optional parent link and an expanded flag, and derives its position in the owning OutlineView
 * from those. Sibling and visible-row navigation walks parent links and the view's root
 * collection, and treats a row with no parent as a root. The visible-index and visible-count
 * methods flatten the tree in display order, and Bounds turns that index into a pixel rectangle
 * using the view's scroll values and row height. Expand and collapse requests go through
 * RaiseExpandEvent and RaiseCollapseEvent, which fire the view's cancelable Before event once per
 * batch and only then change the flags and fire the After event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;


namespace VellaNia.BrireRen.Controls
{
	/// <summary>
	/// 階層的な項目を表す OutlineView の階層リストの項目を表すクラスです。
	/// </summary>
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
	[DefaultProperty("Text")]
	[TypeConverter("OutlineViewRowConverter")]
	public class OutlineViewRow : TableViewRow
	{
		/// <summary>
		/// 現在値管理オブジェクト
		/// </summary>
		protected CurrencyManager currencyManager;

		/// <summary>
		/// Parent row, or null for a row that sits directly in the view's Rows collection; Index
		/// and the sibling navigation use null to pick which collection holds this row.
		/// </summary>
		private OutlineViewRow parent;

		/// <summary>
		/// Child rows, created in every constructor with this row as owner, so the collection is
		/// never null.
		/// </summary>
		private readonly OutlineViewRowCollection rows;

        /// <summary>
        /// Expanded flag read by IsExpanded; it changes only through ExpandInternal and
        /// CollapseInternal, so state changes follow the event flow.
        /// </summary>
        private bool expanded;

           /// <summary>
		/// OutlineViewRow の新しいインスタンスを初期化します。
		/// </summary>
		public OutlineViewRow()
			: this(new object[1] { null }, -1, -1)
		{
		}

		/// <summary>
		/// 指定した値を使用して、OutlineViewRow クラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="value"> Text プロパティで表示するテキスト。 </param>
		public OutlineViewRow(object value)
            : this(new object[] { value }, -1, -1)
		{
		}

		/// <summary>
		/// 指定した値の配列を使用して、OutlineViewRow クラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="values"> 新しい OutlineViewRow の Cell プロパティに含まれる TableViewCell 型の配列、または検索に使用できる他のオブジェクトが含まれている配列。 </param>
		public OutlineViewRow(object[] values)
            : this(values, -1, -1)
		{
		}

        /// <summary>
        /// 指定した値の配列を使用して、OutlineViewRow クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="items"> 新しい OutlineViewRow の Cell プロパティに含まれる TableViewCell 型の配列、または検索に使用できる他のオブジェクトが含まれている配列。 </param>
        /// <param name="imageIndex"> アイテムコントロールの ImageList セット内の子 ImageList オブジェクトの 0 から始まるインデックスボードのイメージのインデックス値。 </param>
        /// <param name="expandedImageIndex"> 子項目が表示しているときのアイデックのインデックス </param>
        public OutlineViewRow(TableViewCell[] items, int imageIndex, int expandedImageIndex)
            : base(items, imageIndex)
        {
            // Every constructor repeats these three steps. The parameterless and single-value
            // forms reach the object[] form with -1 for both image indices, and a new row starts
            // collapsed.
            this.expandedImageIndex = expandedImageIndex;
            this.rows = new OutlineViewRowCollection(this);
            // Forwards mouse-down reported by the child collection to the base sub-item handler,
            // so clicks on children surface through this row.
            this.rows.MouseDown += new MouseEventHandler(OnSubNodeMouseDown);
        }

        /// <summary>
        /// 指定した値の配列を使用して、OutlineViewRow クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="value"> 新しい ListViewRow の Cell プロパティに含まれる TableViewCell オブジェクト </param>
        /// <param name="imageIndex"> アイテムコントロールの ImageList セット内の子 ImageList オブジェクトの 0 から始まるインデックスです。ボードに表示されるイメージのインデックス値です。 </param>
        /// <param name="expandedImageIndex"> 子項目が表示しているときのアイデックのインデックス </param>
        public OutlineViewRow(object value, int imageIndex, int expandedImageIndex)
            : base(value, imageIndex)
        {
            this.expandedImageIndex = expandedImageIndex;
            this.rows = new OutlineViewRowCollection(this);
            this.rows.MouseDown += new MouseEventHandler(OnSubNodeMouseDown);
        }

        /// <summary>
        /// 指定した値の配列を使用して、ListViewRow クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="items"> 新しい OutlineViewRow の Cell プロパティに含まれる TableViewCell 型の配列、または検索に使用できる他のオブジェクトが含まれている配列。 </param>
        /// <param name="imageIndex"> アイテムコントロールの ImageList セット内の子 ImageList オブジェクトの 0 から始まるインデックスです。ボードに表示されるイメージのインデックス値です。 </param>
        /// <param name="expandedImageIndex"> 子項目が表示しているときのアイデックのインデックス </param>
        public OutlineViewRow(object[] values, int imageIndex, int expandedImageIndex)
            : base(values, imageIndex)
        {
            this.expandedImageIndex = expandedImageIndex;
            this.rows = new OutlineViewRowCollection(this);
            this.rows.MouseDown += new MouseEventHandler(OnSubNodeMouseDown);
        }

        /// <summary>
        /// 指定した値の配列を使用して、OutlineViewRow クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="items"> 新しい OutlineViewRow の Cell プロパティに含まれる TableViewCell 型の配列、または検索に使用できる他のオブジェクトが含まれている配列。 </param>
        /// <param name="imageIndex"> アイテムコントロールの ImageList セット内の子 ImageList オブジェクトの 0 から始まるインデックスです。ボードに表示されるイメージのインデックス値です。 </param>
        /// <param name="expandedImageIndex"> 子項目が表示しているときのアイデックのインデックス </param>
        /// <param name="foreColor"> 新しい OutlineViewRow オブジェクトの前景色 </param>
        /// <param name="backColor"> 新しい OutlineViewRow オブジェクトの背景色 </param>
        /// <param name="font"> 新しい OutlineViewRow オブジェクトに割り当てるフォント </param>
        public OutlineViewRow(object[] values, int imageIndex, int expandedImageIndex, Color foreColor, Color backColor, Font font)
            : base(values, imageIndex, foreColor, backColor, font)
        {
            this.expandedImageIndex = expandedImageIndex;
            this.rows = new OutlineViewRowCollection(this);
            this.rows.MouseDown += new MouseEventHandler(OnSubNodeMouseDown);
        }

		/// <summary>
		/// 子Rowイメージの 0 から始まるインデックス
		/// </summary>
		/// <returns> アイテムコントロールの ImageList セット内の子 ImageList オブジェクトの 0 から始まるインデックスの値です。ボードに表示されるイメージのインデックス値です。既定値は -1 です。 </returns>
		[Category("動作")]
		[Description("子Rowが表示しているときのアイコンのIndexを取得または設定します。")]
		[DefaultValue(-1)]
		public int ExpandedImageIndex { 
			get { 
				return this.expandedImageIndex; 
			} 
			set {
				expandedImageIndex = value;
			}
		}

		[Browsable(false)]
		[DefaultValue(typeof(Rectangle), "0, 0, 100, 18")]
		[Description("サブ項目を含めた、項目の外接する四角形を取得します。")]
        public override Rectangle Bounds
		{
			get
			{
                // Stays empty when the row is not displayed: a child with a collapsed parent, a
                // root row with no view, or a row whose flattened index is -1.
                Rectangle rect = Rectangle.Empty;

                // A root row counts as displayed whenever it has a view; a child counts only while
                // its direct parent is expanded, and GetAllVisibleIndex then checks the ancestors
                // above that.
                if ((this.OutlineView != null && this.parent == null) 
                    || (this.parent != null && this.parent.IsExpanded) )
                {
                    int allVisibleIdx = GetAllVisibleIndex();

                    if (allVisibleIdx >= 0)
                    {
                        int edgeBuffer = OutlineView.EdgeBuffer;
                        int startX = OutlineView.Indent * Level;
                        Rectangle rowsRect = this.OutlineView.RowsRect;
                        // Horizontal start is one Indent per Level plus EdgeBuffer, shifted left
                        // by the horizontal scroll; e.g. Level 2, Indent 16, EdgeBuffer 4,
                        // RowsRect.X 0 and HScrollValue 10 give X = 26.
                        int sumX = rowsRect.X + startX + edgeBuffer - OutlineView.HScrollValue;
                        int rowHeight = OutlineView.RowHeight;
                        // Y counts rows from the first scrolled-in row: index 5 with VScrollValue
                        // 2 and RowHeight 18 places the row 54 pixels below RowsRect.Y, and rows
                        // above the scroll position get a negative offset. The width covers all
                        // columns whatever the indent.
                        rect = new Rectangle(sumX, rowsRect.Y + (allVisibleIdx - OutlineView.VScrollValue) * rowHeight, OutlineView.AllColsWidth, rowHeight);
                    }
                }

				return rect;
			}
        }

		[Description("親のリストアイテムを取得または設定します。")]
		[DefaultValue(null)]
		[Browsable(false)]
		public OutlineViewRow Parent
		{
			get
			{
				return parent;
						}
			set
			{
				parent = value;
			}
		}

		[Category("動作")]
		[Description("階層リストビューのノードのコレクションを取得します。")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [EditorAttribute(typeof(System.ComponentModel.Design.CollectionEditor), typeof(UITypeEditor))]
		public OutlineViewRowCollection Rows
		{
			get { return rows; }
		}

		[Category("動作")]
		[Description("OutlineRowが展開されていかどうかを示す値を取得します。")]
		[DefaultValue(false)]
		public bool IsExpanded
		{
			get { return expanded;}
		}

        private int expandedImageIndex = -1;

		[Category("動作")]
		[Description("OutlineRowが表示されている、または部分的に表示されているかどうかを示す値を取得します。")]
		[DefaultValue(true)]
		public bool IsVisible
		{
			get { return isVisible; }
		}

		private Rectangle bounds = new Rectangle(0,0,100,18);
		private bool isVisible = true;

		[Browsable(false)]
		[DefaultValue("")]
		[Description("ルートOutlineRowから現在のOutlineRowまでのパスを取得します。")]
		public string FullPath
		{
			get
			{
				string displayPath = this.Text;
                // Without a view the separator is a backslash.
                string pathSeparator = OutlineView == null ? "\\" : OutlineView.PathSeparator;

				// Prepends each ancestor's text, nearest first, so a child c of b under root a
				// yields a\b\c with the default separator.
				for( OutlineViewRow outlineRow = this.Parent; outlineRow != null; outlineRow = outlineRow.Parent )
				{
					// When an ancestor's text contains the separator anywhere, its last
					// separator-length characters are dropped before joining.
					string crntRowStr = outlineRow.Text.Contains(pathSeparator) ? outlineRow.Text.Substring( 0 , outlineRow.Text.Length - pathSeparator.Length ) : outlineRow.Text;
					
					displayPath = crntRowStr + pathSeparator + displayPath;
				}
				
				return displayPath;
			}
		}

		[Browsable(false)]
		[Description("OutlineRow コレクション内の最初の子OutlineRowを取得します。")]
		[DefaultValue(null)]
		public OutlineViewRow FirstRow
		{
			get
			{
				// Null for a row without children; LastRow follows the same rule.
				if (this.Rows.Count <= 0)
				{
					return null;
				}
				else
				{
					return this.Rows[0];
				}
			}
		}

		[DefaultValue(null)]
		[Description("最後の子OutlineRowを取得します。")]
		[Browsable(false)]
		public OutlineViewRow LastRow
		{
			get
			{
				if (this.Rows.Count <= 0)
				{
					return null;
				}
				else
				{
					return this.Rows[this.Rows.Count - 1];
				}
			}
		}

		[Browsable(false)]
		[Description("OutlineView コントロールにおけるOutlineRowの深さを取得します。最初の深さは 0 です。")]
		[DefaultValue(0)]
		public int Level
		{
			get
			{
				// Counts parent links up to a root, so a root row is 0 and its children are 1; the
				// view is not consulted.
				int num = 0;
				OutlineViewRow outlineNode = this;

				while (outlineNode.parent != null)
				{
					num++;
					outlineNode = outlineNode.parent;
				}

				return num;
			}
		}

		[DefaultValue(null)]
		[Description("前のレベルにある兄弟OutlineViewRowを取得します。")]
		[Browsable(false)]
		public OutlineViewRow PrevRow
		{
			get
			{
				OutlineViewRow outlineRow = null;

				// Index is the position in whichever collection holds this row, so the previous
				// sibling is the entry before it there; null for the first row or for a root row
				// without a view.
				int index = this.Index;

				if (parent != null)
				{
					if (index > 0)
					{
						outlineRow = parent.Rows[index - 1];
					}
				}
				else
				{
                    if (this.OutlineView != null && index > 0)
					{
						outlineRow = this.OutlineView.Rows[index - 1];
					}
				}

				return outlineRow;
			}
		}

		[DefaultValue(null)]
		[Browsable(false)]
		[Description("前のレベルにある表示状態のOutlineViewRowを取得します。")]
		public OutlineViewRow PrevVisibleRow
		{
			get
			{
				// Walks backwards in display order: to the previous sibling and then down its
				// expanded last descendants, or up to the parent when there is no previous
				// sibling, repeating until a row with both Visible and IsVisible set is reached.
				OutlineViewRow crntRow = this;

                if (this.OutlineView == null)
                {
                    return null;
                }

				bool isComplete = false;

				do
				{
					OutlineViewRow prevRow = crntRow.PrevRow;

					if (prevRow != null)
					{
						crntRow = prevRow;

						if (crntRow.GetRowCount(false) > 0 && crntRow.IsExpanded)
						{
							// Descends through the last child at each level while that row is
							// expanded, and stops at a childless or collapsed row, which becomes
							// the candidate.
							do
							{
								crntRow = crntRow.LastRow;

								if (crntRow == null || crntRow.GetRowCount(false) <= 0)
								{
									break;
								}
							}while (crntRow.IsExpanded);
						}
					}
					else  // prevRow == null
					{
						if (crntRow.Parent != null)
						{
							crntRow = crntRow.Parent;
						}
						else
						{
							// Reached only for a root row with no previous sibling; a root row is
							// returned only if its own children contain the current row and it is
							// shown, otherwise the walk ends with null.
							foreach (OutlineViewRow rootOutlineRow in this.OutlineView.Rows)
							{
								if (rootOutlineRow.Rows.Contains(crntRow))
								{
									return rootOutlineRow.Visible && rootOutlineRow.IsVisible ? rootOutlineRow : null;
								}
							}
							return null;
						}
					}

					if (crntRow != null)
					{
						isComplete = crntRow.Visible && crntRow.IsVisible;
					}
				}
				while (!isComplete && crntRow != null);

				return crntRow;
			}
		}

		public OutlineViewRow PrevUnselectedVisibleRow
		{
			get
			{
				// Starts from the previous visible row and keeps stepping backwards past selected
				// rows; null when every earlier visible row is selected.
				OutlineViewRow crntRow = PrevVisibleRow;
				for (
					  ; crntRow != null
					  ; crntRow = crntRow.PrevVisibleRow)
				{
					if (!crntRow.Selected)
					{
						break;
					}
				}

				return crntRow;
			}
		}

		[Browsable(false)]
		[DefaultValue(null)]
		[Description("次のレベルにある兄弟OutlineViewRowを取得します。")]
		public OutlineViewRow NextRow
		{
			get
			{
				OutlineViewRow crntRow = null;

				int index = this.Index;

				if (parent != null)
				{
					// Null for the last row of its collection or for a root row without a view.
					if (index < parent.Rows.Count - 1)
					{
						crntRow = parent.Rows[index + 1];
					}
				}
				else
				{
                    if (this.OutlineView != null && index < this.OutlineView.Rows.Count - 1)
					{
						crntRow =  this.OutlineView.Rows[index + 1];
					}
				}

				return crntRow;
			}
		}

		[DefaultValue(null)]
		[Browsable(false)]
		[Description("次のレベルにある表示状態のOutlineViewRowを取得します。")]
		public OutlineViewRow NextVisibleRow
		{
			get
			{
				// Steps forward in display order: into the first child of an expanded row, else to
				// the next sibling, else up through ancestors to the next sibling of the nearest
				// one that has one; repeats until a row with Visible and IsVisible set is found.
				OutlineViewRow crntRow = this;

				bool isComplete = false;

				do
				{
					if (crntRow.IsExpanded && crntRow.Rows.Count > 0)
					{
						crntRow = crntRow.FirstRow;
					}
					else
					{
						OutlineViewRow parentRow;
						if ((parentRow=crntRow.NextRow) != null)
						{
							crntRow = parentRow;
						}
						else
						{
							if (crntRow.Parent != null)
							{
								// The climb returns the first visible ancestor sibling it lands
								// on; if the loop ends without one, null is returned instead of
								// resuming the outer walk.
								do
								{
									crntRow = crntRow.Parent;

                                    if ((parentRow = crntRow.NextRow) != null)
                                    {
                                        crntRow = parentRow;
                                        if (crntRow.Visible && crntRow.IsVisible)
                                        {
                                            return crntRow;
                                        }
                                    }
								}while (crntRow.NextRow == null && crntRow.Parent != null);

								return null;
							}
							else
							{
                                // A root row with no next sibling ends the walk with null.
                                crntRow = null;
							}
						}
					}

					if (crntRow != null)
					{
                        isComplete = crntRow.Visible && crntRow.IsVisible;
					}
				}
				while (!isComplete && crntRow != null);

				// Guards against handing back the starting row itself.
				if (object.Equals(crntRow, this))
				{
					return null;
				}
				else
				{
					return crntRow;
				}
			}
		}

		public OutlineViewRow NextUnselectedVisibleRow
		{
			get
			{
				// Starts from the next visible row and keeps stepping forward past selected rows;
				// null when every later visible row is selected.
				OutlineViewRow crntRow = NextVisibleRow;
				for (
					  ; crntRow != null
					  ; crntRow = crntRow.NextVisibleRow)
				{
					if (!crntRow.Selected)
					{
						break;
					}
				}
				return crntRow;
			}
		}

		/// <summary>
		/// 項目と同じ階層の項目のうち最初の項目を取得します。
		/// </summary>
		public OutlineViewRow FirstSiblingRow
		{
			get
			{
				OutlineViewRow outlineRow = null;

				if (parent != null)
				{
					// Reads index 0 of the collection that holds this row; a root row without a
					// view gives null.
					outlineRow = parent.Rows[0];
				}
				else
				{
                    if (this.OutlineView != null)
					{
						outlineRow = this.OutlineView.Rows[0];
					}
				}
				return outlineRow;
			}
		}

		/// <summary>
		/// 項目と同じ階層の項目のうち最後の項目を取得します。
		/// </summary>
		public OutlineViewRow LastSiblingRow
		{
			get
			{
				OutlineViewRow outlineRow = null;

				if (parent != null)
				{
					outlineRow = parent.Rows[parent.Rows.Count - 1];
				}
				else
				{
                    if (this.OutlineView != null)
					{
						outlineRow = this.OutlineView.Rows[this.OutlineView.Rows.Count - 1];
					}
				}

				return outlineRow;
			}
		}

		public override bool Selected
		{
			get
			{
				return base.Selected;
			}
			set
			{
                // With OnlyRowWithSameParentSelect, selecting is refused silently while the
                // focused row is selected and has a different parent, which keeps a
                // multi-selection among children of one parent; deselecting is never blocked.
                if (value && this.OutlineView != null && this.OutlineView.OnlyRowWithSameParentSelect)
				{
                    OutlineViewRow focusRow = this.OutlineView.FocusedRow;
                    if (focusRow != null && focusRow.Selected && !object.Equals(focusRow.Parent, this.Parent))
                    {
                        return;
                    }
				}

				base.Selected = value;
			}
		}

		[Description("項目を格納している OutlineView コントロールを取得します。")]
		[DefaultValue(null)]
		[Browsable(false)]
        [Obsolete("古いプロパティです。OutlineViewを使用してください。")]
		public OutlineView View
		{
			get
			{
				return base.View as OutlineView;
			}
		}

		[Description("項目を格納している OutlineView コントロールを取得します。")]
		[DefaultValue(null)]
		[Browsable(false)]
		public OutlineView OutlineView
		{
			get
			{
                // Null when the row has no owner or the owner is a TableView that is not an
                // OutlineView; members here treat null as a detached row.
                return base.TableView as OutlineView;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public TableView TableView
		{
			get
			{
				return base.TableView;
			}
		}

		[Browsable(false)]
		[Description("TableView コントロール内の項目の 0 から始まるインデックスを取得します。")]
		[DefaultValue(-1)]
		public override int Index
		{
			get
			{
				// Position among siblings from the parent's collection, or among roots in the
				// view; -1 for a root row without a view.
				if (parent != null)
				{
					return parent.rows.IndexOf(this);
				}
				else
				{
                    if (this.OutlineView != null)
					{
						return this.OutlineView.Rows.IndexOf(this);
					}
					else
					{
						return -1;	//	-1 の時は View が null。とりあえず、ListViewItem のとき も -1 に しておく
					}
				}
			}
		}

		private void OnSubNodeMouseDown(object sender, MouseEventArgs e)
		{
			base.OnSubItemMouseDown(sender, e);
		}

		internal void RaiseCollapseEvent( OutlineViewRow[] items , OutlineViewAction action )
		{
            // One cancelable Before event covers the whole batch: if a handler cancels, no row in
            // items is collapsed and no After event fires. Without a view the flags change with no
            // events.
            if (this.OutlineView != null)
            {
                OutlineViewCancelEventArgs args = new OutlineViewCancelEventArgs(items, false, action);
                this.OutlineView.OnBeforeCollapseInternal(args);
                if (!args.Cancel)
                {
                    foreach (OutlineViewRow myItems in items)
                    {
                        myItems.CollapseInternal();
                    }
                    this.OutlineView.OnAfterCollapseInternal(new OutlineViewEventArgs(items, action));
                }
            }
            else
            {
                foreach (OutlineViewRow myItems in items)
                {
                    myItems.CollapseInternal();
                }
            }
		}

		public void Collapse()
		{
			// Collapses even an already collapsed row, so the events still fire; Expand, by
			// contrast, skips an expanded row.
			Collapse( OutlineViewAction.Collapse );
		}

		internal void Collapse( OutlineViewAction action )
		{
			RaiseCollapseEvent( new OutlineViewRow[]{this} , action );
		}

		internal void CollapseInternal()
		{
			expanded = false;
		}

		public void CollapseAll()
		{
			// Collects this row and every descendant that is currently expanded, in pre-order, and
			// collapses them as one cancelable batch.
			List< OutlineViewRow > list = new List< OutlineViewRow >();
			GetExpandRowAll( list );
			RaiseCollapseEvent( list.ToArray() , OutlineViewAction.Collapse );
		}

		private void GetCollapseRowAll( List< OutlineViewRow > list )
		{
			// Adds collapsed rows, this one included, in pre-order, and descends into every child
			// whether or not this row is expanded.
			if( !IsExpanded )
			{
				list.Add( this );
			}

			for( int i = 0 ; i < rows.Count ; i++ )
			{
				OutlineViewRow outlineRow = rows[ i ];
				outlineRow.GetCollapseRowAll( list );
			}
		}

		internal void RaiseExpandEvent( OutlineViewRow[] items , OutlineViewAction action )
		{
            if (this.OutlineView != null)
            {
                OutlineViewCancelEventArgs args = new OutlineViewCancelEventArgs(items, false, action);
				this.OutlineView.OnBeforeExpandInternal(args);
				if (!args.Cancel)
				{
					foreach (OutlineViewRow myItems in items)
					{
						myItems.ExpandInternal();
					}
					this.OutlineView.OnAfterExpandInternal(new OutlineViewEventArgs(items, action));
				}
			}
			else
			{
				foreach (OutlineViewRow myItems in items)
				{
					myItems.ExpandInternal();
				}
			}
		}

		public void Expand()
		{
            // Skipping an already expanded row avoids a redundant Before/After pair.
            if (!IsExpanded)
			{
				Expand(OutlineViewAction.Expand);
			}
		}

		internal void Expand( OutlineViewAction action )
		{
			RaiseExpandEvent( new OutlineViewRow[]{this} , action );
		}

		internal void ExpandInternal()
		{
			expanded = true;
		}

		public void ExpandAll()
		{
			List< OutlineViewRow > list = new List< OutlineViewRow >();
			// Collects every collapsed row in the subtree, this one included, so rows under
			// collapsed ancestors are also expanded in the same batch.
			GetCollapseRowAll( list );
			RaiseExpandEvent( list.ToArray() , OutlineViewAction.Expand );
		}

		internal void GetExpandRowAll( List< OutlineViewRow > list )
		{
			if( IsExpanded )
			{
				list.Add( this );
			}

            foreach (OutlineViewRow child in rows)
			{
				child.GetExpandRowAll( list );
			}
		}

		public override void EnsureVisible()
		{
			// Expands ancestors from the immediate parent upwards before the base call scrolls; a
			// canceled BeforeExpand leaves that ancestor collapsed and this row hidden.
			OutlineViewRow node = parent;
			while ( node != null )
			{
				node.Expand();
				node = node.Parent;
			}

			base.EnsureVisible();
		}

		public int GetRowCount(bool includeSubRows)
		{
			int count = 0;

			// With includeSubRows the result is the whole descendant count: a row with 2 children,
			// one of which has 3 children, gives 3 + 2 = 5; without it, only the 2 direct
			// children.
			if (includeSubRows)
			{
				for (int i = 0; i < rows.Count; i++)
				{
                    count += rows[i].GetRowCount(true);
				}
			}
			count += rows.Count;

			return count;
		}

		public int GetVisibleRowCount(bool includeSubRows)
		{
			int count = 0;

			// A hidden row contributes no descendants and a collapsed row none either; only
			// children with both Visible and IsVisible count, and with includeSubRows an expanded
			// child adds its own visible count.
			if (!this.isVisible || !Visible)
			{
				return count;
			}

			if (this.expanded)
			{
				for (int i = 0; i < rows.Count; i++)
				{
                    OutlineViewRow row = rows[i];
					if (row.Visible && row.IsVisible)
					{
						if (includeSubRows && row.IsExpanded)
						{
                            count += row.GetVisibleRowCount(true);
						}

						count += 1;
					}
				}
			}

			return count;
		}

		public int GetAllVisibleIndex()
		{
			OutlineViewRow outlineRow = this;

            // Computes the zero-based display position by walking from this row to the root: at
            // each level it adds one per visible sibling up to and including the row on the path,
            // plus every visible descendant of the earlier siblings.
            if (this.OutlineView == null)
            {
                return -1;
            }

			int idx = 0;
			OutlineViewRowCollection rows = null;

			//自信の上からの序列を計算する
			do
			{
				int outlineRowIndex = outlineRow.Index;

				outlineRow = outlineRow.Parent;

				if (outlineRow != null)
				{
					//ルート直下以外の場合、親アイテムが展開されていない場合は、表示オブジェクトではないので、計算外
					if (!outlineRow.IsExpanded)
					{
						// Any collapsed ancestor means the row is not displayed.
						return -1;
					}

					//1つ上のレベルのコレクション。ループの中で表示されている自分をチェックしながら回る
					rows = outlineRow.Rows;
				}
				else
				{					
					//ルート直下の場合OutlineView直下のコレクション。ループの中で表示されている自分をチェックしながら回る
					rows = this.OutlineView.Rows;
				}

				for (int i = 0; i < rows.Count; i++)
				{
					OutlineViewRow row = rows[i];

					// Only Visible is tested here, not IsVisible.
					if (row.Visible)
					{
						idx++;

						//検出した番号＝自分自身・・・ループ抜けて次のループへ
						if (i == outlineRowIndex)
						{
							break;
						}

						//自信ではない場合・・・検出した階層に配下についてもチェックして、合計する。
						idx += row.GetVisibleRowCount(true);
					}
				}


			} while (outlineRow != null);

			// Each level counted the path row itself, so the sum is a 1-based position. Example:
			// root A expanded with two shown children, then root B; for B the root loop adds 1 for
			// A, 2 for A's children and 1 for B, giving 4, returned as 3.
			return idx = idx - 1;
		}

		public override void Remove()
		{
			// Removes from the parent's collection or, for a root, from the view's; a root row
			// without a view is left as is.
			if (Parent != null)
			{
				Parent.Rows.Remove(this);
			}
			else
			{
                if (this.OutlineView != null)
				{
					this.OutlineView.Rows.Remove(this);
				}
			}
		}

		public void Toggle()
		{
			// Toggle reports OutlineViewAction.Unknown as the action to event handlers.
			ToggleInternal(OutlineViewAction.Unknown);
		}

		internal void ToggleInternal( OutlineViewAction action )
		{
			if( expanded )
			{
				RaiseCollapseEvent( new OutlineViewRow[]{this} , action );
			}
			else
			{
				RaiseExpandEvent( new OutlineViewRow[]{this} , action );
			}
		}

        internal override void SetOwnerInternal(TableView owner)
        {
            base.SetOwnerInternal(owner);

            // Passes the owner on to the child collection; the cast requires the owner to be an
            // OutlineView or null, otherwise it throws InvalidCastException.
            this.Rows.AddOwnerViewInternal((OutlineView)owner);
        }

		/// <summary>
		/// 項目のコピーを生成します。
		/// </summary>
		/// <returns> このインスタンスのコピーである Object </returns>
		/// <filterpriority> 2 </filterpriority>
		public object Clone()
		{
            // Deep-copies cells, font and child rows, the latter through GetCloneRows; Tag and
            // SmallImageList are shared with the source. The expanded flag is not copied, so the
            // clone starts collapsed.
            TableViewCell[] values = new TableViewCell[this.Cells.Count];
			int i = 0;
			for (; i < this.Cells.Count; i++)
			{
				values[i] = (TableViewCell)this.Cells[i].Clone();
			}

			OutlineViewRow outlineNode = new OutlineViewRow(values, ImageIndex, this.ExpandedImageIndex);
			// Rebuilding the color from its ARGB value keeps the numeric color but not a
			// named-color identity.
			outlineNode.BackColor = Color.FromArgb(BackColor.ToArgb());
			outlineNode.Checked = Checked;
			outlineNode.ExpandedImageIndex = expandedImageIndex;
			outlineNode.Font = Font == null ? null : (Font)Font.Clone();
            outlineNode.ForeColor = Color.FromArgb(ForeColor.ToArgb());
            outlineNode.SmallImageList = this.SmallImageList;
			outlineNode.StateImageIndex = StateImageIndex;
			outlineNode.Tag = Tag;
			outlineNode.Text = (string)Text.Clone();
			outlineNode.ToolTipText = (string)ToolTipText.Clone();
			outlineNode.UseItemStyleForSubItems = UseItemStyleForSubItems;

			if (this.GetRowCount(false) > 0)
			{
				outlineNode.Rows.AddRange(GetCloneRows(this));
			}

			return outlineNode;
		
		}

		internal OutlineViewRow[] GetCloneRows(OutlineViewRow parent)
		{
			// Clones each child of the given row, and each child's Clone copies its own children,
			// so the whole subtree is duplicated.
			OutlineViewRow[] result = new OutlineViewRow[parent.Rows.Count];

			for (int i = 0; i < result.Length; i++)
			{
				result[i] = (OutlineViewRow)parent.Rows[i].Clone();
			}

			return result;
		}

		/// <summary>
		/// アイテムのテキスト表現を取得します。
		/// </summary>
		/// <returns> 現在の項目のテキストを含む String。 </returns>
		/// <filterpriority> 2 </filterpriority>
		public override string ToString()
		{
			string result = base.ToString();

			// Appends the parent's text, or なし for a root, and the Level to the base text.
			return result + ", Prarent: " + (this.Parent != null ? this.Parent.Text.ToString() : "なし") + ", Level: " + this.Level;
		}
	}
}
