/*
 * Declares the TableView events and the methods that raise them. Each protected On method invokes
 * its subscribed delegate when one is attached and does nothing otherwise. The internal wrappers
 * let code elsewhere in the assembly raise these events, and they call the protected method first
 * so that an override in a derived control still runs. The row and column wrappers then refresh
 * the layout. When updateHoldLevel is zero or below, they rebuild the affected rectangles,
 * readjust the scrollbars and repaint at once; otherwise they skip that work. Column changes and
 * selected-column changes also set needRefreshSelectedColumnHeaders, whatever the hold level is.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace VellaNia.BrireRen.Controls
{
	/// <summary>
	/// ユーザーへRowの一覧を表示するコントロールです。Table Viewコントロールは、カラムに、任意のフォーマットでデータを表示したいアイテムの一覧を作成するために使用します。
	/// </summary>
	public partial class TableView : Control, INotifyPropertyChanged
	{
		//--------------------------------------------------------------------
		#region カスタムイベント関リ

		/// <summary>
		/// ユーザーがセルの編集を終了したときに発生します。
		/// </summary>
		[Category( "動作" )]
		[Description( "ユーザーがセルの編集を終了したときに発生します。" )]
		public event EventHandler<TableViewEndCellEditEventArgs> EndCellEdit;

		/// <summary>
		/// アイテムのチェック状態が変わろうとしていることを示します。イベントが起こるまでは値は更新されません。
		/// </summary>
		[Category( "動作" )]
		[Description( "アイテムのチェック状態が変わろうとしていることを示します。イベントが起こるまでは値は更新されません。" )]
		public event EventHandler<RowCheckEventArgs> RowCheck;

		/// <summary>
		/// TableViewRow アイテムのチェックされたプロパティが変更するときに発生するイベントです。
		/// </summary>
		[Category( "動作" )]
		[Description( "TableViewRow アイテムのチェックされたプロパティが変更するときに発生するイベントです。" )]
		public event EventHandler<RowCheckedEventArgs> RowChecked;

		/// <summary>
		/// TableViewRow アイテムのチェックされたプロパティが変更するときに発生するイベントです。
		/// </summary>
		[Category( "動作" )]
		[Description( "TableViewRow アイテムのチェックされたプロパティが変更するときに発生するイベントです。" )]
		public event RowsCheckedEventHandler RowsChecked;

		/// <summary>
		/// 横スクロールバーの値が変更されたときに発生します。
		/// </summary>
		[Category( "アクション" )]
		[Description( "縦スクロールバーの値が変更されたときに発生します。" )]
		public event EventHandler HScroll;

		/// <summary>
		/// 縦スクロールバーの値が変更されたときに発生します。
		/// </summary>
		[Category( "アクション" )]
		[Description( "横スクロールバーの値が変更されたときに発生します。" )]
		public event EventHandler VScroll;

		/// <summary>
		/// 編集Cellが移動しようとするとき発生します。
		/// </summary>
		[Category( "動作" )]
		[Description( "編集Cellが移動しようとするとき発生します。 " )]
		public event EventHandler<TableViewEditorMoveEventArgs> EditorMove;

		/// <summary>
		/// ユーザーがRowの背景を描画しようとするとき発生します。
		/// </summary>
		[Category( "動作" )]
		[Description( "ユーザーがRowの背景を描画しようとするとき発生します。" )]
		public event EventHandler<DrawTableViewBackgroundEventArgs> DrawRowBackground;

		/// <summary>
		/// ユーザーがColumnを描画しようとするとき発生します。
		/// </summary>
		[Category( "動作" )]
		[Description( "ユーザーがColumnを描画しようとするとき発生します。" )]
		public event DrawTableColumnHeaderEventHandler DrawColumnHeader;

		/// <summary>
		/// ユーザーがRowヘッダーを描画しようとするとき発生します。
		/// </summary>
		[Category( "動作" )]
		[Description( "ユーザーがColumnを描画しようとするとき発生します。" )]
		public event DrawTableRowHeaderEventHandler DrawRowHeader;

		/// <summary>
		/// ユーザーがRowのチェックボックスを描画しようとするとき発生します。
		/// </summary>
		[Category( "動作" )]
		[Description( "ユーザーがRowのチェックボックスを描画しようとするとき発生します。" )]
		public event DrawTableViewRowCheckBoxEventHandler DrawRowCheckBox;

		/// <summary>
		/// マウスポインタがStateIconイメージ上にあり、マウス ボタンが押されたときに発生します。
		/// </summary>
		[Category( "マウス" )]
		[Description( "マウスポインタがStateIconイメージ上にあり、マウス ボタンが押されたときに発生します。" )]
		public event TableViewMouseEventHandler StateImageMouseDown;

		/// <summary>
		/// マウスポインタがStateIconイメージ上にあり、マウス ボタンが離されたときに発生します。
		/// </summary>
		[Category( "マウス" )]
		[Description( "マウスポインタがStateIconイメージ上にあり、マウス ボタンが離されたときに発生します。" )]
		public event TableViewMouseEventHandler StateImageMouseUp;

		/// <summary>
		/// マウスポインタがセル アイコンイメージ上にあり、マウス ボタンが押されたときに発生します。
		/// </summary>
		[Category( "マウス" )]
		[Description( "マウスポインタがセル アイコンイメージ上にあり、マウス ボタンが押されたときに発生します。" )]
		public event TableViewMouseEventHandler CellImageMouseDown;

		/// <summary>
		/// マウスポインタがセル アイコンイメージ上にあり、マウス ボタンが離されたときに発生します。
		/// </summary>
		[Category( "マウス" )]
		[Description( "マウスポインタがセル アイコンイメージ上にあり、マウス ボタンが離されたときに発生します。" )]
		public event TableViewMouseEventHandler CellImageMouseUp;

		/// <summary>
		/// Row の State Icon をクリックしたときに発生します。
		/// </summary>
		[Category( "アクション" )]
		[Description( "Row の State Icon をクリックしたときに発生します。" )]
		public event TableViewImageClickEventHandler StateImageClicked;

		/// <summary>
		/// Cell の Icon をクリックしたときに発生します。
		/// </summary>
		[Category( "アクション" )]
		[Description( "Cell の Icon をクリックしたときに発生します。" )]
		public event TableViewImageClickEventHandler CellImageClick;

		/// <summary>
		/// Cell の Icon をダブルクリックしたときに発生します。
		/// </summary>
		[Category( "アクション" )]
		[Description( "Cell の Icon をダブルクリックしたときに発生します。" )]
		public event TableViewImageClickEventHandler CellImageDoubleClick;

		/// <summary>
		/// Row をクリックしたときに発生します。
		/// </summary>
		[Category( "アクション" )]
		[Description( "Row をクリックしたときに発生します。" )]
		public event TableViewEventHandler RowClick;

		/// <summary>
		/// Row をダブルクリックしたときに発生します。
		/// </summary>
		[Category( "アクション" )]
		[Description( "Row をダブルクリックしたときに発生します。" )]
		public event TableViewEventHandler RowDoubleClick;

		/// <summary>
		/// マウス上のRowが変更されたときに発生します。
		/// </summary>
		[Category( "プロパティ変更" )]
		[Description( "マウス上のRowが変更されたときに発生します。" )]
		public event EventHandler HoveredRowChanged;

		/// <summary>
		/// CellSelectableが有効の時のCellをクリックしたときに発生します。
		/// </summary>
		[Category( "アクション" )]
		[Description( "CellSelectableが有効の時のCellをクリックしたときに発生します。" )]
		public event TableViewCellEventHandler CellClick;

		/// <summary>
		/// CellSelectableが有効の時のCell をダブルクリックしたときに発生します。
		/// </summary>
		[Category( "アクション" )]
		[Description( "CellSelectableが有効の時のCell をダブルクリックしたときに発生します。" )]
		public event TableViewCellEventHandler CellDoubleClick;

		/// <summary>
		/// CellがClumn情報と一致しないときときに発生します。
		/// </summary>
		[Category( "アクション" )]
		[Description( "CellがClumn情報と一致しないときときに発生します。" )]
		public event TableViewGenerateCellsCallback GenerateCellsCallback;

		/// <summary>
		/// CellのValue設定が必要なときに発生します。
		/// </summary>
		[Category( "アクション" )]
		[Description( "CellのValue設定が必要なときに発生します。" )]
		public event TableViewSetValueCallback SetCellValueCallback;

		/// <summary>
		/// Cellの編集開始時に発生します。
		/// </summary>
		protected virtual void OnBeginCellEdit( TableViewCellChangeEventArgs e )
		{
			// Invokes the delegate held in the beginCellEditHandler field rather than a field-like
			// event declared here. With no subscriber, the call is skipped.
			if ( this.beginCellEditHandler != null ) this.beginCellEditHandler( this, e );
		}

		/// <summary>
		/// Cellの情報変更開始時に発生します。
		/// </summary>
		protected virtual void OnCellChanging( TableViewCellChangeEventArgs e )
		{
			// Notifies cellChangingHandler subscribers that a cell is about to change, and is a
			// no-op when none are attached.
			if ( this.cellChangingHandler != null ) this.cellChangingHandler( this, e );
		}

		/// <summary>
		/// Cellの情報変更開始時に発生します。
		/// </summary>
		internal virtual void OnCellChangingInternal( TableViewCellChangeEventArgs e )
		{
			// Routes through the virtual OnCellChanging, so an override in a derived control sees
			// changes raised from inside the assembly.
			this.OnCellChanging( e );
		}

		/// <summary>
		/// Cellの情報変更終了時に発生します。
		/// </summary>
		protected virtual void OnCellChanged( TableViewCellChangedEventArgs e )
		{
			// Raises the cell-changed notification through cellChangedHandler, and nothing happens
			// when it is null.
			if ( this.cellChangedHandler != null ) this.cellChangedHandler( this, e );
		}

		/// <summary>
		/// Cellの情報変更終了時に発生します。
		/// </summary>
		internal virtual void OnCellChangedInternal( TableViewCellChangedEventArgs e )
		{
			// Only forwards the call; unlike the row and column wrappers, it triggers no layout
			// refresh or repaint.
			this.OnCellChanged( e );
		}

		/// <summary>
		/// Cellの編集終了時に発生します。
		/// </summary>
		protected virtual void OnEndCellEdit( TableViewEndCellEditEventArgs e )
		{
			// EndCellEdit is the field-like event declared above, so it is tested and invoked
			// directly.
			if ( this.EndCellEdit != null ) this.EndCellEdit( this, e );
		}

		/// <summary>
		/// Cellの編集終了時に発生します。
		/// </summary>
		internal virtual void OnEndCellEditInternal( TableViewEndCellEditEventArgs e )
		{
			// Forwards to the overridable OnEndCellEdit without touching layout.
			this.OnEndCellEdit( e );
		}

		/// <summary>
		/// Columnをクリックしたときに発生します。
		/// </summary>
		protected virtual void OnColumnClick( ColumnClickEventArgs e )
		{
			// columnClickHandler holds the column-click subscribers, so a click with none attached
			// is a no-op.
			if ( this.columnClickHandler != null ) this.columnClickHandler( this, e );
		}

		/// <summary>
		/// Rowをクリックしたときに発生します。
		/// </summary>
		protected void OnItemActivate( EventArgs e )
		{
			// Calls itemActivateHandler when it is set; unlike OnColumnClick, this method is not
			// virtual.
			if ( this.itemActivateHandler != null ) this.itemActivateHandler( this, e );
		}

		/// <summary>
		/// Rowをクリックしたときに発生します。
		/// </summary>
		internal void OnItemActivateInternal( EventArgs e )
		{
			// Subscribers run before the layout refresh, so they still see the rectangles and
			// scrollbars as they were before activation.
			OnItemActivate( e );

			// A positive updateHoldLevel, for example 1, skips the whole refresh, although the
			// event above has already been raised.
			if ( this.updateHoldLevel <= 0 )
			{
				// Rebuilds the rows area before the scrollbars are adjusted, in the same order as
				// OnColumnChangedInternal below.
				this.GenerateRowsRect();
				this.AdjustScrollbars();
				// Row rectangles are built after AdjustScrollbars, so any scroll change made there
				// is already applied.
				GenerateRowRects();

				// Invalidate(false) marks only this control's client area and not its child
				// controls; Update then paints synchronously instead of waiting for the message
				// queue.
				base.Invalidate( false );
				this.Update();
			}
		}

		/// <summary>
		/// Columnが変更されたときに発生します。
		/// </summary>
		internal void OnColumnChangedInternal( EventArgs e )
		{
			// A column change alters header and column geometry too, so this refresh begins with
			// two steps that the row-only path lacks.
			if ( this.updateHoldLevel <= 0 )
			{
				// The header rectangle and then the column rectangles are rebuilt before any
				// row-related step runs.
				this.GenerateHeaderRect();
				this.GenerateColumnRects();
				this.GenerateRowsRect();
				this.AdjustScrollbars();
				GenerateRowRects();

				base.Invalidate( false );
				this.Update();
			}

			// Set after the refresh and regardless of updateHoldLevel, so a held update still
			// marks the selected headers for rebuilding.
			this.needRefreshSelectedColumnHeaders = true;
		}

		/// <summary>
		/// Rowが追加されたときに発生します。
		/// </summary>
		protected void OnRowsAdded( EventArgs e )
		{
			// OnRowsAddedInternal raises this before UpdateRowArea, so handlers run before the
			// drawing area is recomputed.
			if ( this.rowsAddedHandler != null ) this.rowsAddedHandler( this, e );
		}

		/// <summary>
		/// Rowが追加されたときに発生します。
		/// </summary>
		internal void OnRowsAddedInternal( EventArgs e )
		{
			// イベントを発行
			this.OnRowsAdded( e );

			// 描画エリアを更新
			this.UpdateRowArea();
		}

		/// <summary>
		/// Rowが削除されたときに発行されます。
		/// </summary>
		protected virtual void OnRowsRemoved( EventArgs e )
		{
			// Virtual, unlike OnRowsAdded; an override that skips the base call keeps
			// rowsRemovedHandler from firing.
			if ( this.rowsRemovedHandler != null ) this.rowsRemovedHandler( this, e );
		}

		/// <summary>
		/// Rowが削除されたときに発行されます。
		/// </summary>
		internal virtual void OnRowsRemovedInternal( EventArgs e )
		{
			// イベントを発行
			this.OnRowsRemoved( e );

			// 描画エリアを更新
			this.UpdateRowArea();
		}

		/// <summary>
		/// ユーザーがアイテムのドラッグ アンド ドロップ操作を開始するときに発生します。
		/// </summary>
		/// <param name="e">ItemDragEventArgs</param>
		protected virtual void OnItemDrag( ItemDragEventArgs e )
		{
			// Raises the drag start through itemDragHandler, passing along the ItemDragEventArgs
			// unchanged.
			if ( this.itemDragHandler != null ) this.itemDragHandler( this, e );
		}

		/// <summary>
		/// マウス カーソルがTableViewRowの上でホバリングしたときに発生します。
		/// </summary>
		protected virtual void OnRowMouseHover( TableViewRowMouseHoverEventArgs e )
		{
			// Invokes rowMouseHoverHandler with the hover arguments when a subscriber exists.
			if ( this.rowMouseHoverHandler != null ) this.rowMouseHoverHandler( this, e );
		}

		/// <summary>
		/// Columnの選択状態が変更されたときに発生します。
		/// </summary>
		protected void OnSelectedColumnHeadersChanged( EventArgs e )
		{
			// raise_SelectedColumnHeadersChanged calls this only when updates are not held.
			if ( this.selectedColumnHeadersChangedHandler != null ) this.selectedColumnHeadersChangedHandler( this, e );
		}

		/// <summary>
		/// Columnの選択状態が変更されたときに発生します。
		/// </summary>
		internal virtual void raise_SelectedColumnHeadersChanged( TableColumnHeader column, EventArgs e )
		{
			// Both flags are set before the hold check, so a selection change made while updates
			// are held is still recorded.
			this.needRefreshSelectedColumnHeaders = true;

			this.needsFullUpdate = true;

			// With updateHoldLevel at 1, the flags stay set but this call notifies no subscribers.
			if ( this.updateHoldLevel <= 0 )
			{
				this.OnSelectedColumnHeadersChanged( e );
			}
		}
		#endregion
	}
}
