/*
 * Column header whose cells are edited by choosing a value from a drop-down context menu strip
 * placed under the cell. Edit checks the row and fires the view's begin-edit event, then records
 * the cell bounds and value (StandbyEditor) and shows the menu (ShowEditor). It moves a private
 * state from None through Standby to Edit. When the menu raises EditEnd, Commit reads the selected
 * value, converts it and writes it to the row. Errors are reported through the view's DataError
 * event. Cancelling resets the state. Display text maps a cell value back to its menu label. For
 * enum values with no data source, the list is built automatically. RenderCell can also draw a
 * rounded button with a drop-down arrow next to the label.
 */
namespace VellaNia.BrireRen.Controls
{
	using System;
	using System.Drawing;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Reflection;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms.Design;

	/// <summary>
	/// <see cref="TableColumnHeader"/>クラスをメニュー選択型エディットにしたカラムヘッダーです。
	/// </summary>
	public class TableMenuSelectColumnHeader : TableColumnHeader
	{
		#region フィールド

		/// <summary>
		/// Cell value captured when editing starts; ShowEditor preselects it in the menu.
		/// </summary>
		private object editValue;
		/// <summary>
		/// Created by InitializeSubControl in every constructor; DataSource, DisplayMember and
		/// ValueMember forward to it, so it must exist before those are used.
		/// </summary>
		private TableViewContextMenuStrip contextMenuStrip;

		/// <summary>
		/// 編集前に境界を決定するのに使われます。これによりCellHeaderとのサイズが釣り合います。
		/// </summary>
		private Rectangle cellBounds = Rectangle.Empty;

		/// <summary>
		/// Editor rectangle stored by StandbyEditor.
		/// </summary>
		private Rectangle menuStripBounds = Rectangle.Empty;

		/// <summary>
		/// Commit reads the menu's selection only while this is Edit.
		/// </summary>
		private EditStates editState;
		/// <summary>
		/// Read on every RenderCell to decide whether the button is drawn and how it looks.
		/// </summary>
		private readonly TableMenuSelectAppearance editorAppearance;

		#endregion

		#region 構築

		/// <summary>
		/// <see cref="TableColumnHeader"/>クラスの定義済みの既定値に基づいて初期化された、
		/// <see cref="TableMenuSelectColumnHeader"/>クラスの新しいインスタンスを初期化します。
		/// </summary>
		public TableMenuSelectColumnHeader()
		{
			// The menu strip is created and wired first, so its events reach this header from the
			// first edit.
			this.InitializeSubControl();
			this.editorAppearance = new TableMenuSelectAppearance(this);
		}

		/// <summary>
		/// 指定したヘッダーテキストで初期化された、<see cref="TableMenuSelectColumnHeader"/>クラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="text">列ヘッダーに表示するテキスト。</param>
		public TableMenuSelectColumnHeader(string text)
			: base(text)
		{
			this.InitializeSubControl();
			this.editorAppearance = new TableMenuSelectAppearance(this);
		}

		/// <summary>
		/// 指定した列ヘッダーテキスト, 列幅  で初期化された、
		/// <see cref="TableMenuSelectColumnHeader"/>クラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="text">列ヘッダーに表示するテキスト。</param>
		/// <param name="columnWidth">列幅(ピクセル単位)を指定する <see cref="int"/>。</param>
		public TableMenuSelectColumnHeader(string text, int columnWidth) : base(text, -1, columnWidth)
		{
			this.InitializeSubControl();
			this.editorAppearance = new TableMenuSelectAppearance(this);
		}

		#endregion

		#region プロパティ群

		/// <summary>
		/// 編集するメニューコントローラを取得します。
		/// </summary>
		[DefaultValue(null)]
		[Browsable(false)]
		[Description("編集するメニューコントローラを取得します。")]
		public TableViewContextMenuStrip ContextMenuStrip
		{
			get { return this.contextMenuStrip; }
		}

		/// <summary>
		/// <see cref="ColumnHeader"/>の編集状態を示します。
		/// </summary>
		[DefaultValue(EditStates.None)]
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[Description("ColumnHeaderの編集状態を示します。")]
		private EditStates EditState
		{
			get
			{
				return this.editState;
			}

			set
			{
				if (this.editState != value)
				{
					this.editState = value;
				}
			}
		}

		/// <summary>
		/// メニューストリップの選択項目を決定するデータ ソースを取得または設定します。
		/// </summary>
		/// <remarks>
		/// サポートされているデータ ソースの種類の詳細については、<see cref="System.Windows.Forms.BindingSource">BindingSource</see> のリファレンスを参照してください。
		/// </remarks>
		[DefaultValue(null)]
		[Description("メニューストリップの選択項目を決定するデータ ソースを取得または設定します。")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[AttributeProvider(typeof(IListSource))]
		public object DataSource
		{
			// There is no local storage: the value lives on the menu strip, and Edit refuses to
			// open while it is null.
			get { return this.contextMenuStrip.DataSource; }
			set { this.contextMenuStrip.DataSource = value; }
		}

		/// <summary>
		/// メニューストリップに表示される値を取得または設定する、
		/// このメニューストリップの <see cref="DataSource"/> によって指定されたプロパティの名前を取得または設定します。
		/// </summary>
		/// <remarks>
		/// サポートされているデータ ソースの種類の詳細については、<see cref="DataSource"/>のリファレンスを参照してください。
		/// </remarks>
		[DefaultValue("")]
		[Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
		[TypeConverter("System.Windows.Forms.Design.DataMemberFieldConverter, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		public string DisplayMember
		{
			get { return this.contextMenuStrip.DisplayMember; }
			set { this.contextMenuStrip.DisplayMember = value; }
		}

		/// <summary>
		/// メニューストリップの実際の値を取得または設定する、
		/// このメニューストリップの <see cref="DataSource"/> によって指定されたプロパティの名前を取得または設定します。
		/// </summary>
		/// <remarks>
		/// サポートされているデータ ソースの種類の詳細については、<see cref="DataSource"/>のリファレンスを参照してください。
		/// </remarks>
		[DefaultValue("")]
		[TypeConverter("System.Windows.Forms.Design.DataMemberFieldConverter, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
		public string ValueMember
		{
			get { return this.contextMenuStrip.ValueMember; }
			set { this.contextMenuStrip.ValueMember = value; }
		}

		/// <summary>
		/// 編集Appearanceを取得します。
		/// </summary>
		[Category("表示")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(true)]
		public TableMenuSelectAppearance EditorAppearance
		{
			get { return this.editorAppearance; }
		}

		#endregion

		#region 初期化

		/// <summary>
		/// Subscribes the header's handlers to the menu's end, cancel and next/previous navigation
		/// events.
		/// </summary>
		private void InitializeSubControl()
		{
			this.contextMenuStrip = new TableViewContextMenuStrip();
			this.contextMenuStrip.EditEnd += this.EditEnd;
			this.contextMenuStrip.CancelEdit += this.CancelEdit;
			this.contextMenuStrip.NextEditorMoved += this.NextEditorMoved;
			this.contextMenuStrip.PrevEditorMoved += this.PrevEditorMoved;
		}

		#endregion

		#region 編集/描画処理

		/// <summary>
		/// コードからメニューストリップの選択肢を生成します。
		/// </summary>
		/// <param name="cellValue">選択する値</param>
		protected virtual void GenerateMenuItemSource(object cellValue)
		{
			// Only enum values get an automatic list; null or non-enum values leave the data
			// source unchanged.
			if (cellValue != null && cellValue.GetType().IsEnum)
			{
				var bindingSource = new BindingSource();
				// Setting a Type as the data source gives the binding source a typed empty list
				// that the pairs can be added to.
				bindingSource.DataSource = typeof(KeyValuePair<string, object>);

				var enumType = cellValue.GetType();
				var enumValues = Enum.GetValues(enumType);
				foreach (var enumMember in enumValues)
				{
					var pair = new KeyValuePair<string, object>(Enum.GetName(enumType, enumMember), enumMember);
					bindingSource.Add(pair);
				}
				// DisplayMember "Key" shows the enum name and ValueMember "Value" holds the enum
				// value. For example, DayOfWeek.Monday becomes the pair ("Monday", Monday).
				this.contextMenuStrip.DataSource = bindingSource;
				this.contextMenuStrip.DisplayMember = "Key";
				this.contextMenuStrip.ValueMember = "Value";
			}
		}

		/// <summary>
		/// Hides the menu without committing or cancelling.
		/// </summary>
		internal protected virtual void ConcedeFocus()
		{
			this.contextMenuStrip.Visible = false;
		}

		/// <summary>
		/// 編集領域を隠します。
		/// </summary>
		protected void HideEditBox()
		{
			// Resets the view's editing status only if it is not already None.
			if (this.View.Editing != OutlineViewInternal.EnumEditStatus.None)
			{
				this.View.Editing = OutlineViewInternal.EnumEditStatus.None;
			}
		}

		/// <inheritdoc />
		public override bool CanEdit(
			TableViewRow source, Rectangle bounds, bool readOnly,
			string displayText, bool cellIsVisible)
		{
			if (!base.CanEdit(source, bounds, readOnly, displayText, cellIsVisible))
			{
				return false;
			}

			var index = this.Index;
			// Besides the base checks, this column must exist in the row and hold a non-null
			// value.
			if (index < 0 || index >= source.Cells.Count || source.Cells[index].Value == null)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// テキストボックスの設定情報を取得します。
		/// </summary>
		/// <param name="source">表示、編集の対象となる行</param>
		/// <param name="bounds">エディターを表示する領域</param>
		/// <param name="valueIndex">値のインデックス</param>
		/// <param name="displayText">現在または既定の表示テキスト</param>
		/// <param name="controlRect">編集ボックスの表示領域</param>
		/// <returns>エディタを開けるなら<c>true</c></returns>
		internal bool GetTextBoxSettingInfo(
			TableViewRow source, Rectangle bounds, int valueIndex,
			ref string displayText, ref Rectangle controlRect)
		{
			var result = false;
			var cell = source.Cells[this.Index];
			// Succeeds when the cell has a value or a declared value type.
			if (cell.Value != null || cell.ValueType != null)
			{
				// The rectangle comes from the cell bounds saved by Edit. For example,
				// (10,20,100,18) becomes (12,20,99,18).
				controlRect = this.cellBounds;
				controlRect.X += 2;
				controlRect.Width -= 1;
				valueIndex = 0;
				result = true;
			}
			return result;
		}

		/// <summary>
		/// セルの編集を開始します。
		/// </summary>
		public override OutlineViewInternal.EnumEditStatus Edit(
			TableViewRow source, Rectangle bounds, bool readOnly,
			string displayText, bool cellIsVisible, params int[] valueIndexes)
		{
			var index = this.Index;
			// A null row or an index past the row's cells gives a null cell, so the method returns
			// None before any editing starts.
			var cell = source != null && index < source.Cells.Count ? source.Cells[index] : null;
			if (readOnly || this.ReadOnly || cell == null)
			{
				return OutlineViewInternal.EnumEditStatus.None;
			}

			// If the base class starts its own edit, that status is returned and the menu is not
			// shown.
			var result = base.Edit(source, bounds, readOnly, displayText, cellIsVisible, valueIndexes);
			if (result != OutlineViewInternal.EnumEditStatus.None)
			{
				return result;
			}

			// The view's begin-edit event may refuse the edit, and then None is returned.
			if (this.View.raise_BeginCellEdit(cell))
			{
				// Without items to choose from, no menu is opened.
				if (this.DataSource == null)
				{
					return OutlineViewInternal.EnumEditStatus.None;
				}

				// This must be saved before GetTextBoxSettingInfo and ShowEditor run, because both
				// read cellBounds.
				this.cellBounds = bounds;
				var controlText = this.GetEditingText(cell.Format, source);
				var controlRect = Rectangle.Empty;
				if (!this.GetTextBoxSettingInfo(source, bounds, 0, ref controlText, ref controlRect))
				{
					return OutlineViewInternal.EnumEditStatus.None;
				}
				// Records the row, the value and the editor rectangle, then marks the state as
				// Standby before the menu appears.
				this.StandbyEditor(source, cell.Value, controlRect);
				this.EditState = EditStates.Standby;

				this.ShowEditor();
				// Registers the menu strip as the view's current editor, so the menu becomes the
				// active editor for the cell.
				this.View.SetCurrentEditor(contextMenuStrip);
				return OutlineViewInternal.EnumEditStatus.Editing;
			}
			return OutlineViewInternal.EnumEditStatus.None;
		}

		/// <summary>
		/// メニューストリップ及び境界を設定します。
		/// </summary>
		private void StandbyEditor(TableViewRow row, object editorValue, Rectangle bounds)
		{
			this.SetEditRow(row);
			this.editValue = editorValue;
			this.menuStripBounds = bounds;
		}

		/// <inheritdoc />
		protected override void ShowEditor()
		{
			base.ShowEditor();
			var cell = this.editRow.Cells[Index];
			// Preselects the value captured at standby, then opens the menu at the cell's
			// bottom-left corner.
			this.contextMenuStrip.SelectedValue = this.editValue;
			contextMenuStrip.Show(this.View, new Point(cellBounds.X, cellBounds.Bottom));
			// From here on, Commit reads the menu's selection.
			this.EditState = EditStates.Edit;
			this.View.Editing = OutlineViewInternal.EnumEditStatus.Editing;
		}

		/// <inheritdoc/>
		protected override string GetCellDisplayText(TableViewRow.TableViewCell cell)
		{
			var value = cell.Value;
			// A database null shows as empty text.
			if (value is DBNull)
			{
				return String.Empty;
			}

			try
			{
				// The first lookup on an enum column builds the menu list from that enum.
				if (this.contextMenuStrip.DataSource == null)
				{
					this.GenerateMenuItemSource(value);
				}
				var dataSource = this.contextMenuStrip.DataSource;
				if (dataSource is System.Collections.IEnumerable)
				{
					var display = this.contextMenuStrip.DisplayMember;
					var valueName = this.contextMenuStrip.ValueMember;
					// Each item is read by reflection using ValueMember and DisplayMember; the
					// first item whose value equals the cell value gives the label. Any exception
					// (for example a member name the item type lacks) is swallowed and the
					// fallback below is used.
					foreach (var item in dataSource as System.Collections.IEnumerable)
					{
						var type = item.GetType();
						var valueInfo = type.GetProperty(valueName);
						if (object.Equals(value, valueInfo.GetValue(item, null)))
						{
							var displayText = type.GetProperty(display).GetValue(item, null).ToString();
							// The label is passed through the cell's format string if one is set.
							// For example, the format "[{0}]" turns "Monday" into "[Monday]".
							return String.IsNullOrEmpty(cell.Format) ? displayText : String.Format(cell.Format, displayText);
						}
					}
				}
			}
			catch (Exception)
			{
			}

			// When no item matches, the cell's own text is shown for a non-null value, and empty
			// text for null.
			if (value != null)
			{
				return cell.Text;
			}
			return String.Empty;
		}

		#endregion

		#region イベント処理

		/// <summary>
		/// 前コントローラを選択した時のイベントハンドラです。
		/// </summary>
		/// <param name="sender">イベント発行元</param>
		/// <param name="e">イベント引数</param>
		private void PrevEditorMoved(object sender, EventArgs e)
		{
			this.EditorMoved(EditorMoveStates.Prev);
		}

		/// <summary>
		/// 次コントローラを選択した時のイベントハンドラです。
		/// </summary>
		/// <param name="sender">イベント発行元</param>
		/// <param name="e">イベント引数</param>
		private void NextEditorMoved(object sender, EventArgs e)
		{
			this.EditorMoved(EditorMoveStates.Next);
		}

		/// <summary>
		/// コントローラ移動を行います。
		/// </summary>
		/// <param name="state">移動方法を指定します。</param>
		private void EditorMoved(EditorMoveStates state)
		{
			// The row is read before ending the edit, so the move event refers to the row that was
			// being edited.
			TableViewRow oldranRow = this.editRow;
			this.EditEnd(this, new CancelEventArgs());
			if (!View.StanderdTab && this.EditState == EditStates.Edit)
			{
				// OutlineView rows get the OutlineView event arguments; any other row gets the
				// TableView ones. Both use value index 0 and the requested direction.
				if ((object)oldranRow is OutlineViewRow)
				{
					this.View.OnEditorMoveInternal(new OutlineViewEditorMoveEventArgs((OutlineViewRow)(object)oldranRow, this.Index, 0, state));
				}
				else
				{
					this.View.OnEditorMoveInternal(new TableViewEditorMoveEventArgs(oldranRow, this.Index, 0, state));
				}
			}
		}

		/// <inheritdoc/>
		protected override void EditEnd(object sender, CancelEventArgs e)
		{
			// The state is set to Edit before Commit so that Commit takes the menu's current
			// selection. The edit box is then hidden, and the base class finishes the edit.
			this.EditState = EditStates.Edit;
			this.Commit();
			HideEditBox();
			base.EditEnd(sender, e);
		}

		/// <inheritdoc/>
		public override void CancelEdit()
		{
			// Resetting to None before hiding stops a later Commit from reading the menu.
			this.EditState = EditStates.None;
			HideEditBox();
			base.CancelEdit();
		}

		/// <inheritdoc/>
		protected override void CancelEdit(object sender, CancelEventArgs e)
		{
			this.EditState = EditStates.None;
			HideEditBox();
			base.CancelEdit(sender, e);
		}

		/// <inheritdoc/>
		protected override bool Commit()
		{
			return this.Commit(null);
		}

		/// <summary>
		/// メニュー選択で決定された値をコミットします。
		/// </summary>
		/// <param name="newValue">選択された値。<c>null</c>なら編集前の値への復元を行います。</param>
		/// <returns>失敗時は<c>false</c></returns>
		protected bool Commit(object newValue)
		{
			// The error context starts as InitialValueRestoration; only the null-reference,
			// argument and general handlers change it to Commit.
			var retVal = true;
			TableViewDataErrorContexts dataErrorContext = TableViewDataErrorContexts.InitialValueRestoration;
			Exception catchedException = null;
			object convertedValue = null;
			try
			{
				// Outside the Edit state, the passed value is not converted, and convertedValue
				// stays null.
				if (this.EditState == EditStates.Edit)
				{
					newValue = this.contextMenuStrip.SelectedValue;
					convertedValue = this.ConvertEditedCellValue(this.editRow, newValue);
				}
			}
			catch (Utilities.ScanExeption e)
			{
				// A ScanExeption keeps the initial InitialValueRestoration context.
				catchedException = e;
			}
			catch (InvalidCastException ex)
			{
				dataErrorContext = TableViewDataErrorContexts.InitialValueRestoration;
				catchedException = ex;
			}
			catch (NullReferenceException ex)
			{
				dataErrorContext = TableViewDataErrorContexts.Commit;
				catchedException = ex;
			}
			catch (ArgumentException ex)
			{
				dataErrorContext = TableViewDataErrorContexts.Commit;
				catchedException = ex;
			}
			catch (Exception ex)
			{
				dataErrorContext = TableViewDataErrorContexts.Commit;
				catchedException = ex;
			}

			// On failure, the view's DataError event gets the exception, the edited row, this
			// column and the attempted value, and the result is false. Nothing is written to the
			// row.
			if (catchedException != null)
			{
				var e = new TableViewDataErrorEventArgs(catchedException, new TableViewRow[] { editRow }, this.Index, newValue, 0, dataErrorContext);
				this.View.raise_DataError(e);
				retVal = false;
			}
			else
			{
				var type = this.editRow.Cells[this.Index].ValueType;
				// A null result is written only when the cell's value type is a class.
				if (convertedValue != null || type != null && type.IsClass)
				{
					SetColumnValueAtRow(this.editRow, convertedValue);
				}
			}
			return retVal;
		}

		/// <inheritdoc/>
		public override bool RenderCell(Graphics g, Rectangle bounds, TableViewRow row)
		{
			// Draws nothing for a negative index or one past the row's cells, but still returns
			// true.
			var index = this.Index;
			if (index != -1 && index < row.Cells.Count)
			{
				var cell = row.Cells[index];

				// When the button is drawn, the label area shrinks so the label does not run under
				// it. For example, width 100 leaves 83 on the right-to-left No side, while
				// right-to-left starts 18 pixels in with width 82.
				if (this.editorAppearance.ShowEditor)
				{
					this.RenderMenuSelectButtonIcon(g, bounds);
					bounds.Y += 1;

					if (this.contextMenuStrip.RightToLeft == RightToLeft.No)
					{
						bounds.Width -= 17;
					}
					else
					{
						bounds.X += 18;
						bounds.Width -= 18;
					}
				}
				this.RenderCellLabel(g, bounds, cell);
			}
			return true;
		}

		/// <summary>
		/// メニュー選択ボタンのイメージを表示します。
		/// </summary>
		protected virtual void RenderMenuSelectButtonIcon(Graphics g, Rectangle bounds)
		{
			// Anti-aliasing is switched on for the rounded shape and arrow and set back to Default
			// at the end.
			g.SmoothingMode = SmoothingMode.AntiAlias;
			var rect = bounds;
			rect.Inflate(-1, 0);
			rect.Width -= 1;
			rect.Height -= 2;

			var buttonRect = rect;
			// The button is a square whose side is the body height, placed at the right end of the
			// body (or the left end in right-to-left mode). For example, bounds (0,0,100,20) give
			// a body of (1,0,97,18) and a button of (80,0,18,18).
			buttonRect = new Rectangle(contextMenuStrip.RightToLeft == RightToLeft.No ? rect.X + rect.Width - rect.Height : rect.X, rect.Y, rect.Height, rect.Height);

			// Bodies of 2 pixels or less in either direction are skipped entirely.
			if (rect.Width <= 2 || rect.Height <= 2)
			{
				return;
			}

			var path = this.GetRoundRect(rect, this.editorAppearance.RoundedConerSize);

			// When the two colours differ, a vertical gradient runs from GradientColor at the top
			// to BackColor at the bottom; otherwise the shape is filled with plain BackColor.
			if (this.editorAppearance.GradientColor != this.editorAppearance.BackColor)
			{
				using (var b = new LinearGradientBrush(rect, this.editorAppearance.GradientColor, this.editorAppearance.BackColor, LinearGradientMode.Vertical))
				{
					g.FillPath(b, path);
				}
			}
			else
			{
				using (var b = new SolidBrush(this.EditorAppearance.BackColor))
				{
					g.FillPath(b, path);
				}
			}

			using (var p = new Pen(this.editorAppearance.BorderColor))
			{
				g.DrawPath(p, path);
				// A vertical line at the button's left edge separates it from the label area.
				g.DrawLine(p, buttonRect.Location, new Point(buttonRect.X, buttonRect.Bottom));
			}

			using (var b = new SolidBrush(this.editorAppearance.BorderColor))
			{
				// The arrow fits in the button inset by 4 on every side and moved down by 1. For
				// the button above, this gives (84,5,10,10).
				buttonRect.Inflate(-4, -4);
				buttonRect.Y += 1;
				var selectButton = this.GetSelectButtonPath(buttonRect);
				g.FillPolygon(b, selectButton, FillMode.Winding);
			}

			// Restores the default smoothing so later drawing on the same Graphics is not
			// anti-aliased.
			g.SmoothingMode = SmoothingMode.Default;
		}

		/// <summary>
		/// 角丸用のグラフィックスパスを生成します。
		/// </summary>
		/// <param name="rect">適応範囲を指定します。</param>
		/// <param name="radius">角丸半径を指定します。</param>
		private GraphicsPath GetRoundRect(Rectangle rect, int radius)
		{
			// Builds a rounded rectangle from four quarter arcs of diameter radius*2, joined by
			// straight edges, starting at the top-left corner and going clockwise.
			GraphicsPath gp = new GraphicsPath();
			gp.StartFigure();
			gp.AddArc(rect.Left, rect.Top, radius * 2, radius * 2, 180f, 90f);
			gp.AddLine(rect.Left + radius, rect.Top, rect.Right - radius, rect.Top);
			gp.AddArc(rect.Right - radius * 2, rect.Top, radius * 2, radius * 2, 270f, 90f);
			gp.AddLine(rect.Right, rect.Top + radius, rect.Right, rect.Bottom - radius);
			gp.AddArc(rect.Right - radius * 2, rect.Bottom - radius * 2, radius * 2, radius * 2, 0f, 90f);
			gp.AddLine(rect.Right - radius, rect.Bottom, rect.Left + radius, rect.Bottom);
			gp.AddArc(rect.Left, rect.Bottom - radius * 2, radius * 2, radius * 2, 90f, 90f);
			gp.AddLine(rect.Left, rect.Bottom - radius, rect.Left, rect.Top + radius);
			gp.CloseFigure();

			return gp;
		}

		/// <summary>
		/// 対応のドロップダウン矢印のパスデータを生成します。
		/// </summary>
		private Point[] GetSelectButtonPath(Rectangle bounds)
		{
			var temp = new Point[3];
			// A downward-pointing triangle: two points span the top edge, and the apex sits
			// mid-width, below the top by the width times the sine of the fixed angle, truncated
			// to an integer.
			int sideLength = (int)(Math.Sin(1.0471870962087246) * bounds.Width);

			temp[0].X = bounds.X;
			temp[0].Y = bounds.Y;

			temp[1].X = bounds.Right;
			temp[1].Y = bounds.Y;

			temp[2].X = bounds.X + (int)(bounds.Width * 0.5f);
			temp[2].Y = bounds.Y + sideLength;
			return temp;
		}

		#endregion

		/// <summary>
		/// <see cref="TableView"/>を設定する前に<see cref="ContextMenuStrip"/>
		/// プロパティに設定した<see cref="TableViewContextMenuStrip"/>を
		/// <see cref="TableView"/>に関連付けます。
		/// </summary>
		/// <param name="view"><see cref="TableView"/></param>
		protected override void AddOwner(TableView view)
		{
			// The menu strip is taken out of the current view's controls, if it is there, before
			// the base class attaches the header to the new view.
			if (this.View != null && 
				this.View.Controls.Contains(this.ContextMenuStrip))
			{
				this.View.Controls.Remove(this.ContextMenuStrip);
			}
			base.AddOwner(view);
		}

		/// <summary>
		/// <see cref="TableMenuSelectColumnHeader"/>の編集状態を示します。
		/// </summary>
		private enum EditStates
		{
			/// <summary>
			/// 未編集
			/// </summary>
			None,
			/// <summary>
			/// 編集可能
			/// </summary>
			Standby,
			/// <summary>
			/// 編集中
			/// </summary>
			Edit,
		}
	}
}
