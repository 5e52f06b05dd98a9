/*
 * Handles the TableView's hit testing, row drag-and-drop, check box and state image clicks, and
 * the painting of the background, stripes, hot tracking, grid lines, column headers and row
 * headers. Everything works from cached layout held on the control: rowsRect and rowRects for
 * rows, columnRects for visible columns, checkRects and stateImageRects for clickable parts, plus
 * HScrollValue and FixEvenAppointedColumnIndex, which keep the leading columns fixed while the
 * rest scroll. A drag starts in RaiseItemDrag, which packages one row or the sorted selected rows.
 * GetDragDropEffect then picks an effect over the row under the cursor, and DragDropRowMove
 * applies it through MoveRows. Header painting runs CalcSpringWidths, then tries the themed
 * DrawHeadersStyled, and only falls back to plain buttons or the DrawColumnHeader handlers when
 * that returns false.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Collections.Generic;
using VellaNia.BrireRen.Controls;
using VellaNia.BrireRen.Controls.OutlineViewInternal;
using VellaNia.BrireRen.Types;
using VellaNia.BrireRen.Win32;

namespace VellaNia.BrireRen.Controls
{
	public partial class TableView : Control, INotifyPropertyChanged
	{
		#region メソッド

		#region private系メンバ
		/// <summary>
		/// 指定された列ヘッダのコレクションを、列ヘッダのSelectedColumnHeadersに選択済み列ヘッダとして追加します。
		/// </summary>
		private void AddRangeSelectedColumns(List<TableColumnHeader> items)
		{
			// The flag is captured before SelectedColumnHeaders is read and written back at the
			// end. It therefore ends false after a plain replace and unchanged after a Ctrl
			// extend.
			bool tmpNeedRefreshSelectedColumnHeaders = this.needRefreshSelectedColumnHeaders;
			bool isCtrlKeyPressed = VellaNia.BrireRen.Controls.OutlineViewInternal.OutlineViewUtility.IsCtrlKeyPressed;
			TableColumnHeaderCollection tmpSelectedColumnHedrsRange = this.SelectedColumnHeaders;
			int oldCount = tmpSelectedColumnHedrsRange.Count;
			// Without Ctrl the selection is replaced: every column is unselected first, and then
			// items becomes the whole selection.
			if (!isCtrlKeyPressed)
			{
				this.UnselectColumns(false);
				for (int i = 0; i < items.Count; i++)
				{
					TableColumnHeader header = items[i];
					// Only visible headers get Selected set, yet the AddRange below adds every
					// item, hidden ones included.
					if (header.Visible && !header.Selected) header.Selected = true;
				}
				this.selectedColumnHeaders.AddRange(items);
				tmpNeedRefreshSelectedColumnHeaders = false;
			}
			else
			{
				// With Ctrl the selection is extended. Headers that are already selected are
				// gathered here and removed from the caller's items list so they are not added
				// twice. For example, with items {A, B} where A is already selected, only B is
				// added.
				List<TableColumnHeader> tmp = new List<TableColumnHeader>();
				for (int i = 0; i < items.Count; i++)
				{
					TableColumnHeader header = items[i];
					if (!header.Selected) header.Selected = true;
					else tmp.Add(header);
				}
				for (int i = 0; i < tmp.Count; i++)
					items.Remove(tmp[i]);
				this.SelectedColumnHeaders.AddRange(items);
			}
			this.needRefreshSelectedColumnHeaders = tmpNeedRefreshSelectedColumnHeaders;
		}
		/// <summary>
		/// 行が選択され行の選択変更をできるように行を設定します。
		/// </summary>
		protected virtual void OnSingleSelectChanging(TableViewRow row)
		{ }
		/// <summary>
		/// 行が選択された範囲を取得します。
		/// </summary>
		protected virtual void RowSelecteRange(OutlineViewRow start, OutlineViewRow end)
		{ }
		/// <summary>
		/// セルが選択され、セル選択の変更を有効に処理できるようにセルを設定します。
		/// </summary>
		protected virtual void OnSingleCellSelectChanging(TableViewRow.TableViewCell cell)
		{ }
		/// <summary>
		/// セルが選択された範囲を取得します。
		/// </summary>
		protected virtual void CellSelecteRange(TableViewRow.TableViewCell start, TableViewRow.TableViewCell end)
		{ }
		/// <summary>
		/// ドラッグ イベントをノードに発行するかどうかを判断します。
		/// </summary>
		protected virtual bool RaiseItemDrag(System.Windows.Forms.MouseEventArgs e)
		{
			// A drag is raised only while userMode carries the RowItemDrag flag, which is set
			// elsewhere when a row is pressed.
			if ((this.userMode & EnumTableViewUserMode.RowItemDrag) == EnumTableViewUserMode.RowItemDrag)
			{
				// Turns y into a visible row slot. With RowsRect.Y 20 and RowHeight 18, a press at
				// y 60 gives slot (40)/18 = 2 and a pointer at y 80 gives slot 3, so the drag
				// fires. Points at or above the rows area give -1.
				int from = lastClickedPoint.Y > RowsRect.Y ? (lastClickedPoint.Y - RowsRect.Y) / RowHeight : -1;
				int to = e.Y > RowsRect.Y ? (e.Y - RowsRect.Y) / RowHeight : -1;

				// The press must have been inside the rows area, and the pointer must have left
				// that slot.
				if (from >= 0 && from != to)
				{
					// userMode is cleared so the same press cannot raise a second drag.
					this.userMode = EnumTableViewUserMode.None;
					object dragingobjects = null;
					// In single-select mode the payload is the row under the press point, which
					// may be null. Otherwise it is the selected rows, sorted by ascending index,
					// as an array.
					if (!MultiSelect)
						dragingobjects = GetRowAt(lastClickedPoint);
					else
					{
						TableViewRowCollection rows = SelectedRows;
						rows.Sort(new TableViewRowSorter(0, SortOrder.Ascending, ComparerMode.Index));
						TableViewRow[] drows = new TableViewRow[rows.Count];
						rows.CopyTo(drows);
						dragingobjects = drows;
					}

					// Only a missing row under the press point stops the event. An array is raised
					// even when empty.
					if (dragingobjects != null)
					{
						OnItemDrag(new System.Windows.Forms.ItemDragEventArgs(e.Button, dragingobjects));
						return true;
					}
				}
			}
			return false;
		}
		#endregion

		#region protected系メンバ
		/// <summary>
		/// ドラッグ中のオートスクロールを行うかどうかを判断します。
		/// </summary>
		protected virtual bool DoDragAutoScroll(int x, int y)
		{
			// Auto-scroll only happens on a scrollable control, and each call moves the scroll bar
			// by at most one step.
			if (this.Scrollable)
			{
				// Scrolls up when the cursor is within 5 px below headerBuffer and the bar is not
				// already at its minimum.
				if (y < headerBuffer + 5 && this.vscrollBar.Value > this.vscrollBar.Minimum)
				{
					this.vscrollBar.Value -= 1;
					return true;
				}
				// Scrolls down when the cursor is within hsize + 5 px of the bottom edge, and only
				// if the row under the cursor has a next row.
				if (y > this.Height - (this.hsize + 5) && this.vscrollBar.Value < this.vscrollBar.Maximum)
				{
					TableViewRow _lastItem = this.GetRowAt(x, y);
					_lastItem = (_lastItem != null) ? _lastItem.NextRow : null;
					if (_lastItem != null)
					{
						this.vscrollBar.Value += 1;
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// ドラッグされたデータを受け入れる可能性がある試行されたエフェクトを決定します。
		/// </summary>
		protected virtual DragDropEffects GetDragDropEffect(DragEventArgs drgevent)
		{
			// The incoming effect is kept unless the drop point is over a row.
			DragDropEffects _return = drgevent.Effect;
			// DragEventArgs reports screen coordinates, so they are converted to client
			// coordinates before the hit test.
			Point _dropScreenPoint = this.PointToClient(new Point(drgevent.X, drgevent.Y));
			if (this.RowsRect.Contains(_dropScreenPoint))
			{
				TableViewRow _dropRow = this.GetRowAt(_dropScreenPoint);
				if (_dropRow != null)
				{
					_return = this.GetDragDropEffect(drgevent, _dropRow);
				}
			}
			return _return;
		}
		/// <summary>
		/// ドラッグされたオブジェクトを受け入れる可能性がある試行されたエフェクトを決定します。指定された行が必要です。
		/// </summary>
		protected virtual DragDropEffects GetDragDropEffect(DragEventArgs drgevent, TableViewRow row)
		{
			DragDropEffects _ret = drgevent.Effect;
			// For a single dragged row, dropping it onto itself gives None. Otherwise the effect
			// is Move, or Copy|Move while Ctrl is held.
			if (drgevent.Data.GetDataPresent(typeof(TableViewRow)))
			{
				TableViewRow move = (TableViewRow)drgevent.Data.GetData(typeof(TableViewRow));
				if (object.Equals(row, move))
					_ret = DragDropEffects.None;
				else
					_ret = VellaNia.BrireRen.Controls.OutlineViewInternal.OutlineViewUtility.IsCtrlKeyPressed ? DragDropEffects.Copy | DragDropEffects.Move : DragDropEffects.Move;
			}
			else if (drgevent.Data.GetDataPresent(typeof(TableViewRow[])))
			{
				// For an array payload, the effect is None if the target row is one of the dragged
				// rows. Otherwise the same Ctrl rule applies.
				TableViewRow[] moveRows = (TableViewRow[])drgevent.Data.GetData(typeof(TableViewRow[]));
				bool hitHover = true;
				foreach (TableViewRow move in moveRows)
					if (object.Equals(row, move))
					{
						hitHover = false;
						break;
					}
				_ret = hitHover ? (VellaNia.BrireRen.Controls.OutlineViewInternal.OutlineViewUtility.IsCtrlKeyPressed ? DragDropEffects.Copy | DragDropEffects.Move : DragDropEffects.Move) : DragDropEffects.None;
			}
			return _ret;
		}
		/// <summary>
		/// ドラッグドロップされたエフェクトのデータを表示するスタイルを決定します。
		/// デフォルトは行追加時の挿せオプションを設定するスタイルを試行します。
		/// </summary>
		protected virtual EnumRowMoveStates GetDragDropStyle(DragEventArgs drgevent, object source, Point cursorPoint)
		{
			// Child is always overwritten: the result is Insert when the source is a TableViewRow
			// and Non otherwise.
			EnumRowMoveStates _return = EnumRowMoveStates.Child;
			TableViewRow _rowSource = source as TableViewRow;
			if (_rowSource != null)
			{
				Rectangle _rowBounds = _rowSource.Bounds;
				_return = EnumRowMoveStates.Insert;
			}
			else
				_return = EnumRowMoveStates.Non;
			return _return;
		}
		#endregion

		#region public系メンバ
		/// <summary>
		/// 選択されたtargetの行にあるsourceを移動します。
		/// </summary>
		public TableViewRow MoveRows(TableViewRow target, TableViewRow source, EnumRowMoveStates state)
		{
			// With a null argument or state Non nothing moves, and source is returned as given.
			if (target != null && source != null && state != EnumRowMoveStates.Non)
			{
				// The target index is read before the source is removed. If the source sits above
				// the target, the removal shifts the target up by one. For example, with source 2
				// and target 5 the target ends at 4, and inserting at 4 puts the source just
				// before it.
				int targetindex = target.Index;
				bool sourceSelected = source.Selected;
				TableViewRow focusrow = null;
				// A row not in Rows, such as a clone, skips the removal and is placed directly.
				if (this.Rows.Contains(source))
				{
					if (source.Index < targetindex)
						targetindex--;
					// Focus is reapplied after reinsertion when the moved row was the focused one.
					if (object.Equals(source, this.FocusedRow))
						focusrow = source;
					source.Remove();
				}
				switch (state)
				{
					// Only Insert (before the target) and Parent (appended at the end) put the row
					// back into Rows.
					case EnumRowMoveStates.Insert:
						this.Rows.Insert(targetindex, source);
						break;
					case EnumRowMoveStates.Parent:
						this.Rows.Add(source);
						break;
				}
				if (focusrow != null)
					focusrow.Focused = true;
			}
			// DragDropRowMove makes the returned row the target for the next dragged row, so each
			// following row is inserted just before the one moved before it.
			return source;
		}
		/// <summary>
		/// マウスの座標までドラッグアンドドロップで行を移動します。
		/// </summary>
		public virtual void DragDropRowMove(DragEventArgs drgevent)
		{
			// Screen coordinates from the event are turned into client coordinates before testing
			// the rows area.
			Point _dropScreenPoint = this.PointToClient(new Point(drgevent.X, drgevent.Y));
			if (this.rowsRect.Contains(_dropScreenPoint))
			{
				TableViewRow _dropRow = this.GetRowAt(_dropScreenPoint);
				TableViewRow[] _moveRows = null;
				// A drop that is not over a row does nothing, not even a focus change.
				if (_dropRow == null) return;

				// A single row or a row array is normalised into one array so the loop below
				// handles both.
				if (drgevent.Data.GetData(typeof(TableViewRow)) is TableViewRow)
					_moveRows = new TableViewRow[] { (TableViewRow)drgevent.Data.GetData(typeof(TableViewRow)) };
				else if (drgevent.Data.GetData(typeof(TableViewRow[])) is TableViewRow[])
					_moveRows = (TableViewRow[])drgevent.Data.GetData(typeof(TableViewRow[]));
				if (_moveRows != null)
				{
					// BeginUpdate and EndUpdate bracket the moves so a multi-row drop repaints
					// once.
					this.BeginUpdate();
					foreach (TableViewRow move in _moveRows)
					{
						// Move relocates the original row, and Copy inserts a clone while leaving
						// the original. Copy|Move, which GetDragDropEffect returns while Ctrl is
						// held, matches neither case and only focuses the target. Placement
						// follows the rowMoveState field.
						switch (drgevent.Effect)
						{
							case DragDropEffects.Move:
								_dropRow = this.MoveRows(_dropRow, move, this.rowMoveState);
								move.Focused = true;
								break;
							case DragDropEffects.Copy:
								TableViewRow moveclone = (TableViewRow)move.Clone();
								_dropRow = this.MoveRows(_dropRow, moveclone, this.rowMoveState);
								moveclone.Focused = true;
								break;
							default:
								_dropRow.Focused = true;
								break;
						}
					}
					this.EndUpdate();
				}
				else
					_dropRow.Focused = true;
			}
		}
		/// <summary>
		/// 指定されたポイントにある Outline 行を取得します。 
		/// </summary>
		public TableViewRow GetRowAt(Point point) { return this.GetRowAt(point.X, point.Y); }
		/// <summary>
		/// 指定されたポイントにある Outline 行を取得します。 
		/// </summary>
		public TableViewRow GetRowAt(int x, int y) { return this.GetRowAtInternal(x, y) as TableViewRow; }
		/// <summary>
		/// 指定されたポイントにある Outline 行を取得する部分のメソッド
		/// </summary>
		internal virtual object GetRowAtInternal(int x, int y)
		{
			// Scans rowRects in parallel with rows and returns the first rectangle that contains
			// the point. rowRects needs at least as many entries as rows.
			if (this.rowsRect.Contains(x, y) && this.rowRects != null)
				for (int i = 0; i < this.rows.Count; i++)
					if (this.rowRects[i].Contains(x, y))
						return this.rows[i];
			return null;
		}
		/// <summary>
		/// 指定したインデックスにある列ヘッダを取得します。 
		/// </summary>
		public TableColumnHeader GetColumn(int columnIndex)
		{
			// An out-of-range index gives null instead of throwing.
			if ((columnIndex >= 0) && (columnIndex < this.Columns.Count))
			{
				return this.Columns[columnIndex];
			}
			return null;
		}
		/// <summary>
		/// 指定されたポイントにある列ヘッダのインデックスを取得します。
		/// </summary>
		public int GetColumnIndexAt(Point pt) { return this.GetColumnIndexAtInternal(pt); }
		/// <summary>
		/// 指定されたポイントにある列ヘッダのインデックスを取得する部分のメソッド
		/// </summary>
		internal int GetColumnIndexAtInternal(Point pt)
		{
			// columnRects holds one rectangle per visible column, so index walks the rectangles
			// while i walks all columns. The result is a Columns index that counts hidden columns.
			// With A hidden, B and C visible, columnRects[0] is B and a hit returns 1. Both edges
			// are inclusive, so a shared border matches the left column.
			if ((this.columnRects != null) && (this.columnRects.Length != 0))
			{
				int index = 0;
				for (int i = 0; i < this.columns.Count; i++)
				{
					TableColumnHeader header = this.columns[i];
					if (header.Visible)
					{
						if (index >= this.columnRects.Length)
							break;
						if ((pt.X >= this.columnRects[index].X) && (pt.X <= this.columnRects[index].Right))
							return i;
						index++;
					}
				}
			}
			return -1;
		}
		/// <summary>
		/// 指定されたポイントにある列ヘッダのインデックスを取得します。
		/// </summary>
		public int GetLastColumnIndexAt(Point pt)
		{
			// Works from column widths rather than cached rectangles. Columns past
			// FixEvenAppointedColumnIndex are shifted by the scroll offset, and the loop keeps
			// going so the last match wins. With RowsRect.X 0, a 40 px row header, widths 100 and
			// 80, fixed index 0 and scroll 30, column 0 spans 40..140 and column 1 spans 110..190.
			// A point at x 120 therefore returns 1.
			int _return = -1;
			int _leftPoint = this.RowsRect.X;
			if (this.RowHeaderStyle != ColumnHeaderStyle.None) _leftPoint += this.RowHeaderWidth;
			for (int i = 0; i < this.Columns.Count; i++)
			{
				TableColumnHeader _columnHeader = this.Columns[i];
				if (_columnHeader.Visible)
				{
					int _startX = _leftPoint;
					int _endX = _leftPoint + _columnHeader.Width;
					if (i > this.FixEvenAppointedColumnIndex)
					{
						_startX -= this.HScrollValue;
						_endX -= this.HScrollValue;
					}
					if (pt.X >= _startX && pt.X < _endX)
						_return = i;
					_leftPoint += _columnHeader.Width;
				}
			}
			return _return;
		}
		/// <summary>
		/// 指定したインデックスにある列セルを取得します。
		/// </summary>
		public TableViewRow.TableViewCell GetCell(OutlineViewRow row, int cellIndex)
		{
			// Returns null for a null row or an index outside its cells.
			if (row != null && cellIndex >= 0 && cellIndex < row.Cells.Count)
				return row.Cells[cellIndex];
			return null;
		}
		/// <summary>
		/// 選択されている一番上の行で指定した列のデータを直接取得します
		/// </summary>
		public virtual string GetSelectedRowStringData(int columnIndex) { return string.Empty; }
		/// <summary>
		/// 選択されている行で指定した列のデータを対象先にして、区切り文字列で連結した結果を取得します
		/// </summary>
		public virtual string GetSelectedRowsStringDataAll(string separator) { return string.Empty; }
		/// <summary>
		/// 指定した座標に基づいて、コントロールのどこにクリックがあったのかを判断します。
		/// </summary>
		[Obsolete("未実装です")]
		public TableViewHitTestInfo HitTest(Point point) { return this.HitTest(point.X, point.Y); }
		/// <summary>
		/// 指定した座標に基づいて、コントロールのどこにクリックがあったのかを判断します。
		/// </summary>
		[Obsolete("未実装です")]
		public TableViewHitTestInfo HitTest(int x, int y)
		{
			// The column index counts hidden columns and is used directly on row.Cells. The
			// location is always reported as Label.
			TableViewRow row = this.GetRowAt(x, y);
			int colIndex = this.GetColumnIndexAtInternal(new Point(x, y));
			return new TableViewHitTestInfo(row, row != null && colIndex >= 0 ? row.Cells[colIndex] : null, TableViewHitTestLocations.Label);
		}
		#endregion

		#region protected系メンバ
		/// <summary>
		/// 行のチェックボックスがクリックされたのを取得します。
		/// </summary>
		protected virtual TableViewRow RowCheckClicked(MouseEventArgs e)
		{
			// checkRects pairs each check box rectangle with its row. The first rectangle that
			// contains the click decides the row.
			foreach (DictionaryEntry hybrid in this.checkRects)
			{
				Rectangle check = (Rectangle)hybrid.Key;
				if (check.Contains(e.Location))
					return (TableViewRow)hybrid.Value;
			}
			return null;
		}
		#endregion

		#region private系メンバ
		/// <summary>
		/// 行のチェックボックスがクリックされ、状態を切り替えます。
		/// </summary>
		private bool RowCheckedChange(TableViewRow row) { return this.RowCheckedChange(row, !row.Checked); }
		/// <summary>
		/// 行のチェックボックスがクリックされ、指定した状態に切り替えます。
		/// </summary>
		private bool RowCheckedChange(TableViewRow row, bool check)
		{
			// Acts only on rows whose check box is shown and whose state differs. OnItemCheck
			// handlers can cancel through e.Cancel. Otherwise the state is set, checkedRows is
			// kept free of duplicates and OnItemChecked is raised. The return value is true only
			// when the state changed.
			if (row.CheckedVisible && (row.Checked != check))
			{
				VellaNia.BrireRen.Controls.RowCheckEventArgs e = new VellaNia.BrireRen.Controls.RowCheckEventArgs(row, check);
				this.OnItemCheck(e);
				if (!e.Cancel)
				{
					row.Checked = check;
					if (row.Checked)
					{
						if (!this.checkedRows.Contains(row)) this.checkedRows.Add(row);
					}
					else
						if (this.checkedRows.Contains(row)) this.checkedRows.Remove(row);
					this.OnItemChecked(new VellaNia.BrireRen.Controls.RowCheckedEventArgs(row));
					return true;
				}
			}
			return false;
		}
		#endregion

		#region protected系メンバ
		/// <summary>
		/// 行の特殊部分にあたるヘッダ部などがクリック番をした情報を格納します
		/// </summary>
		protected void SetLastClickRowImageInfo(TableViewRow row, int columnIndex)
		{
			this.lastClickedImageRow = row;
			this.lastClickedImageRowColumnIndex = columnIndex;
		}
		/// <summary>
		/// 指定した情報と同じかどうかを調べます
		/// </summary>
		protected bool IsSameLastClickRowImageInfo(TableViewRow row, int columnIndex)
		{
			// A null row never matches, even when the stored row is also null.
			if (row == null || !object.Equals(row, this.lastClickedImageRow) || columnIndex != this.lastClickedImageRowColumnIndex) return false;
			return true;
		}
		/// <summary>
		/// StateImageの部分のクリックがあったらその行を取得
		/// </summary>
		protected virtual TableViewRow RowStateImageClicked(MouseEventArgs e)
		{
			// Same lookup as the check boxes, over the state image rectangles.
			foreach (DictionaryEntry hybrid in this.stateImageRects)
			{
				Rectangle stateImage = (Rectangle)hybrid.Key;
				if (stateImage.Contains(e.Location))
					return (TableViewRow)hybrid.Value;
			}
			return null;
		}
		/// <summary>
		/// 指定したセルのマウスオーバーしている部分がイメージ扱いかどうかを取得します。
		/// </summary>
		/// <param name="row">検査するセル行</param>
		/// <param name="columnIndex">検査する行の列</param>
		/// <param name="e">検査対象のマウスイベント</param>
		/// <returns>セルイメージ上にカーソルがあれば真</returns>
		protected bool HasCellImageOnMouse(TableViewRow row, int columnIndex, System.Windows.Forms.MouseEventArgs e)
		{
			// The cell's label bounds from GetLabelCellBounds serve as the area to test.
			Rectangle r = this.GetLabelCellBounds(row, columnIndex);
			TableViewRow.TableViewCell cell = row.Cells[columnIndex];
			return this.HasCellImageOnMouse(cell, r, e);
		}
		/// <summary>
		/// 指定したセルのマウスオーバーしている部分がイメージ扱いかどうかを取得します。
		/// </summary>
		/// <param name="cell">検査するセル</param>
		/// <param name="cellBounds">検査する矩形</param>
		/// <param name="e">検査対象のマウスイベント</param>
		/// <returns>セルイメージ上にカーソルがあれば真</returns>
		protected bool HasCellImageOnMouse(TableViewRow.TableViewCell cell, Rectangle cellBounds, System.Windows.Forms.MouseEventArgs e)
		{
			bool ret = false;
			int columnIndex = cell.Index;
			// In the first column the image follows the state image offset; in other columns it
			// sits 4 px in. The vertical position is centred: with RowHeight 20 and a 16 px image
			// it sits 2 px down, and a negative gap is clamped to 0.
			int xoffset = columnIndex == 0 ? this.GetStateImageOffset(cell.Owner) : 4;
			bool hasImage = this.GetSmallImageOffset(cell) > 0;
			if (hasImage)
			{
				Size imageSize = this.DefaultImageSize;
				Rectangle imageRect = new Rectangle(cellBounds.X + xoffset, cellBounds.Y + (int)Math.Max((this.RowHeight - imageSize.Height) * 0.5, 0), imageSize.Width, imageSize.Height);
				if (imageRect.Contains(e.Location))
				{
					ret = true;
				}
			}
			return ret;
		}
		#endregion

		#region protected系メンバ
		/// <summary>
		/// //背景部分を描画します。
		/// </summary>
		protected virtual void RenderBackground(Graphics g, Rectangle clipRect)
		{
			// The clip rectangle is clamped to the rows area minus the scroll bar sizes vsize and
			// hsize. Its top is clamped to the header top, not the rows top.
			Rectangle r = clipRect;
			if (r.X < this.RowsRect.X) r.X = this.RowsRect.X;
			if (r.Y < this.headerRect.Y) r.Y = this.headerRect.Y;
			if (r.Right > this.RowsRect.Right - vsize) r.Width = this.RowsRect.Right - r.X - vsize;
			if (r.Bottom > this.RowsRect.Bottom - hsize) r.Height = this.RowsRect.Bottom - r.Y - hsize;

			// When visual styles apply and BackColor is the system Window color, neither the fill
			// nor the stripes are drawn here.
			if (!CanVisualStyle || (BackColor != System.Drawing.SystemColors.Window))
			{
				using (SolidBrush b = new SolidBrush(BackColor))
					g.FillRectangle(b, r);
				this.DrawAlternateBackground(g, clipRect);
			}
		}
		/// <summary>
		/// 背景の交互色を描画します。
		/// </summary>
		protected virtual void DrawAlternateBackground(Graphics g, Rectangle clipRect)
		{
			// A Transparent AlternateBackColor turns striping off. Stripes begin at the second row
			// slot and repeat every other slot by screen position, regardless of scrolling. With
			// RowsRect.Y 20 and RowHeight 18 they start at 38, 74 and 110. The last stripe is cut
			// at the rows bottom.
			if (this.AlternateBackColor != Color.Transparent)
				using (SolidBrush b = new SolidBrush(this.AlternateBackColor))
				{
					Rectangle r = clipRect;
					if (r.X < this.RowsRect.X) r.X = this.RowsRect.X;
					if (r.Right > this.RowsRect.Right - vsize) r.Width = this.RowsRect.Right - r.X - vsize;
					Rectangle bgrect = new Rectangle(r.X, this.RowsRect.Y + this.RowHeight, r.Width, this.RowHeight);
					while (bgrect.Y < clipRect.Bottom)
					{
						if (bgrect.Bottom > this.RowsRect.Bottom)
							bgrect.Height = this.RowsRect.Bottom - bgrect.Y;
						g.FillRectangle(b, bgrect);
						bgrect.Y += this.RowHeight * 2;
					}
				}
		}
		/// <summary>
		/// ホットトラッキングを描画します。
		/// </summary>
		protected virtual void DrawHotTrack(Graphics g, Rectangle r)
		{
			// HoveredColumnIndex is compared with VisibleCount because columnRects is indexed by
			// visible position. The highlight starts 22 px from the top.
			int colHover = this.HoveredColumnIndex;
			// Draw highlighting on active column
			if (this.doColTracking && (colHover >= 0) && (colHover < this.columns.VisibleCount))
			{
				using (SolidBrush b = new SolidBrush(this.colTrackColor))
				{
					g.FillRectangle(b, this.columnRects[colHover].Left, 22, this.columnRects[colHover].Width, r.Height - 22);
				}
			}
			// lastRowHovered indexes rowRects, and the highlight spans the client width inside the
			// border.
			if (this.rows != null && this.doRowTracking && (lastRowHovered >= 0) && (lastRowHovered < this.rows.Count))
			{
				using (SolidBrush b = new SolidBrush(this.hotTrackingColor))
					g.FillRectangle(b, r.Left + this.borderWidth, this.rowRects[this.lastRowHovered].Top, r.Left + r.Width - this.borderWidth * 2, this.rowHeight);
			}
		}
		/// <summary>
		/// 行の枠線を描画します。
		/// </summary>
		protected virtual void DrawGridlines(Graphics g, Rectangle clipRect)
		{
			// The caller's clip is saved here and restored at the end.
			Region oldClip = g.Clip;
			g.Clip = new Region(clipRect);
			using (Pen p = new Pen(gridLineColor, 1))
			{
				//gridlines with normal columns move
				Rectangle realRowsRect = this.RowsRect;
				realRowsRect.Width -= this.vsize;
				realRowsRect.Height -= this.hsize;

				// Starting xoffset at -1 puts each line on the last pixel of its column. With no
				// row header, no scroll and widths 100 and 80, lines fall at x 99 and 179. Here
				// every column, fixed ones too, is shifted by the scroll value.
				int xoffset = -1, horzPos = this.HScrollValue;
				int x = 0;
				for (int i = 0; i < this.columns.Count; i++)
				{
					TableColumnHeader col = this.Columns[i];
					if (col.Visible)
					{
						x = realRowsRect.X + xoffset + col.Width - horzPos;
						x += this.RowHeaderStyle != ColumnHeaderStyle.None ? this.RowHeaderWidth : 0;
						if (x >= this.RowsRect.X && x < this.RowsRect.Right)
						{
							// Columns further right cannot be inside the clip, so the loop stops.
							if (x >= clipRect.Right) break;
							if (x >= this.RowsRect.Right) break;
							if (x >= clipRect.X) g.DrawLine(p, x, realRowsRect.Y, x, realRowsRect.Bottom);
						}
						xoffset += col.Width;
					}
				}
				{
					int canvasX = this.RowsRect.X;
					// Horizontal lines sit on the bottom pixel of each full row slot. With a rows
					// height of 100 and RowHeight 18 that is 5 lines, at offsets 17, 35, 53, 71
					// and 89.
					for (int y = this.RowsRect.Y + this.RowHeight - 1, i = 0; i < (this.RowsRect.Height / this.RowHeight); y += this.RowHeight, i++)
					{
						if (y > (realRowsRect.Y) && y <= realRowsRect.Bottom)
							g.DrawLine(p, canvasX, y, realRowsRect.Right, y);
					}
				}
			}
			g.Clip = oldClip;

		}
		/// <summary>
		/// 列ヘッダを描画します。 
		/// </summary>
		protected virtual void DrawHeaders(Graphics g, Rectangle r)
		{
			if (this.headerStyle != ColumnHeaderStyle.None)
			{
				// The header strip starts after the row header column when one is shown.
				int rowHeaderWidth = (this.RowHeaderStyle != ColumnHeaderStyle.None) ? this.RowHeaderWidth : 0;
				r.X += rowHeaderWidth;
				r.Width -= rowHeaderWidth;
				int horzPos = this.HScrollValue;
				// Spring widths are computed before either painting path, because
				// DrawHeadersStyled reads SpringWidth.
				this.CalcSpringWidths(r);
				// A successful themed paint ends the method; a false result falls through to plain
				// painting.
				if (this.CanVisualStyle)
					if (this.DrawHeadersStyled(g, r)) return;
				using (SolidBrush b = new SolidBrush(SystemColors.Control))
					g.FillRectangle(b, r.X, r.Y + 1, r.Width, r.Height - 1);
				if (this.columns.VisibleCount == 0) return;
				DrawTableColumnHeaderEventArgs args = null;
				// When DrawColumnHeader has handlers, one args object is reused for every header,
				// and its bounds, column, index and state are reset each time.
				if (this.DrawColumnHeader != null)
					args = new DrawTableColumnHeaderEventArgs(g, null, Rectangle.Empty, this, horzPos);
				int x = 0;
				// This is the left edge of the first column after scrolling.
				int realRowsWidth = r.X - horzPos;

				// Clipping the top row so we don't draw over the border
				using (Region clipper = new Region(new Rectangle(r.X, r.Y, r.Width, r.Height)))
				{
					Region oldClip = g.Clip;
					g.Clip = clipper;

					//draw realcolumns
					for (int i = 0; i < this.Columns.Count; i++)
					{
						TableColumnHeader col = this.Columns[i];
						if (col.Visible)
						{
							// Only columns that intersect the strip are painted; fixed columns are
							// always painted.
							if (((realRowsWidth + x + col.Width) > r.X && col.Width > 0 && (realRowsWidth + x) < r.Right)
								|| i <= this.FixEvenAppointedColumnIndex)
							{
								// Scrolling columns are clipped to start after the fixed area, so
								// they never paint over fixed headers. Fixed columns get the whole
								// strip.
								Rectangle cellClipRctg = new Rectangle(
									i <= this.FixEvenAppointedColumnIndex ? r.X : Math.Max(r.X, this.FixedColumnWidth + rowHeaderWidth),
									r.Y,
									i <= this.FixEvenAppointedColumnIndex ? r.Width : Math.Max(r.Width, r.Width - this.FixedColumnWidth),
									r.Height);
								using (Region _clipper = new Region(cellClipRctg))
								{
									g.Clip = _clipper;

									Rectangle rect = new Rectangle(realRowsWidth + x, r.Y, col.Width, r.Height);
									// Adding horzPos back cancels the scroll for fixed columns.
									if (i <= this.FixEvenAppointedColumnIndex)
										rect.X += horzPos;
									ButtonState state = col.GetHeaderItemState(this.HeaderStyle, false);

									if (args == null)
									{
										ControlPaint.DrawButton(g, rect, state);
										// The text offset is unscrolled; DrawHeaderColumnText
										// subtracts the scroll itself for non-fixed columns.
										Point offset = col.TextAlign == HorizontalAlignment.Center ? new Point(x + rowHeaderWidth, r.Top + 4) : new Point(x + rowHeaderWidth + 2, r.Top + 4);
										this.DrawHeaderColumnText(g, col, offset);
									}
									else
									{
										args.SetBoundsInternal(rect);
										args.SetColumnInternal(col);
										args.SetColumnIndexInternal(i);
										args.SetButtonStateInternal(state);
										this.OnDrawColumnHeader(args);
									}
									// The outer header clip is restored after each per-column
									// clip.
									g.Clip = clipper;
								}
							}
							x += col.Width;
						}
					}
					//draw remaining header area to the right of the columns
					if (realRowsWidth + x < r.Right)
					{
						Rectangle rect = new Rectangle(realRowsWidth + x, r.Y, r.Right - (realRowsWidth + x), r.Height);
						if (args == null)
							ControlPaint.DrawButton(g, rect, ButtonState.Normal);
						else
						{
							args.SetBoundsInternal(rect);
							args.SetColumnInternal(null);
							args.SetColumnIndexInternal(-1);
							args.SetButtonStateInternal(ButtonState.Normal);
							this.OnDrawColumnHeader(args);
						}
					}
					g.Clip = oldClip;
				}
			}
		}
		/// <summary>
		/// Visual Styleが有効な場合の列のbackgrundを描画します。
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected virtual bool DrawHeadersStyled(Graphics g, Rectangle r)
		{
			// Returning false lets DrawHeaders fall back to plain painting. The HDC is released in
			// finally before any text is drawn with the Graphics object.
			bool _styled = true;
			int colwidth = 0, width = 0;
			int horzPos = this.HScrollValue;
			int rectRowsWidth = r.X - horzPos;
			int rowHeaderWidth = (this.RowHeaderStyle != ColumnHeaderStyle.None) ? this.RowHeaderWidth : 0;
			// With no visible columns the strip is filled and counted as handled.
			if (this.columns.VisibleCount == 0)
			{
				g.FillRectangle(SystemBrushes.Control, r);
				return true;
			}

			IntPtr hdc = g.GetHdc();
			try
			{
				if (this.headerThemeHandle != IntPtr.Zero)
				{
					for (int i = 0; i < this.columns.Count; i++)
					{
						TableColumnHeader col = this.columns[i];
						if (col.Visible)
						{
							// Spring columns are painted at SpringWidth, other columns at their
							// own Width.
							colwidth = col.ScaleStyle == EnumColumnScaleStyle.Spring ? this.SpringWidth : col.Width;
							if (((rectRowsWidth + width + col.Width) >= r.X && (rectRowsWidth + width) < r.Right)
								|| i <= this.FixEvenAppointedColumnIndex)
							{
								int state = col.GetVisualStyleHeaderItemState(this.headerStyle, false);
								// Fixed columns get the scroll added back. When fixed columns
								// exist, scrolling columns are clipped to start 2 px after the
								// fixed area plus the row header.
								RECT bounds = i <= this.FixEvenAppointedColumnIndex ? new RECT(rectRowsWidth + width + horzPos, r.Y, rectRowsWidth + width + colwidth + horzPos, r.Bottom)
									: new RECT(rectRowsWidth + width, r.Y, rectRowsWidth + width + colwidth, r.Bottom),

								clipping = new RECT(
									this.FixEvenAppointedColumnIndex >= 0 && i > this.FixEvenAppointedColumnIndex ? this.FixedColumnWidth + rowHeaderWidth + 2 : r.X,
									r.Y,
									r.Right,
									r.Bottom);
								UxTheme.DrawThemeBackground(headerThemeHandle, hdc,
									VisualStyleElement.Header.Item.Normal.Part, state, ref bounds, ref clipping);
							}
							width += colwidth;
						}
					}

					// Any width left after the columns gets the theme's right-hand filler part.
					if (r.X + width - this.HScrollValue < r.Right)
					{
						RECT bounds = new RECT(rectRowsWidth + width, r.Y, r.Right, r.Bottom);
						RECT clipping = new RECT(r.X, r.Y, r.Right, r.Bottom);
						UxTheme.DrawThemeBackground(headerThemeHandle, hdc, VisualStyleElement.Header.ItemRight.Normal.Part,
							VisualStyleElement.Header.ItemRight.Normal.State, ref bounds, ref clipping);
					}
				}
			}
			catch (SecurityException)
			{
				_styled = false;
			}
			catch (Exception)
			{
				_styled = false;
			}
			finally
			{
				if (hdc != IntPtr.Zero) g.ReleaseHdc(hdc);
			}
			if (!_styled) return false;
			//draw texts
			width = 1;
			Region clip = g.Clip;
			for (int i = 0; i < this.columns.Count; i++)
			{
				TableColumnHeader col = this.columns[i];
				if (col.Visible)
				{
					colwidth = col.ScaleStyle == EnumColumnScaleStyle.Spring ? this.SpringWidth : col.Width;
					// x is clamped to the strip's left edge, and lastWidth trims a column that
					// runs past the right edge.
					int x = i <= this.FixEvenAppointedColumnIndex ?
						((rectRowsWidth + width + horzPos) > r.X ? (rectRowsWidth + width + horzPos) : r.X) : ((rectRowsWidth + width) > r.X ? (rectRowsWidth + width) : r.X),
						lastWidth = ((x + colwidth) < r.Right) ? colwidth : r.Right - (r.X + width);
					Rectangle cellClipRctg = new Rectangle(
									i <= this.FixEvenAppointedColumnIndex ? x : Math.Max(x, this.FixedColumnWidth + rowHeaderWidth + 2),
									r.Y,
									i <= this.FixEvenAppointedColumnIndex ? lastWidth + horzPos - 2 : lastWidth + horzPos - 2,
									r.Height);
					using (Region newClipper = new Region(cellClipRctg))
					{
						g.Clip = newClipper;
						//タイトル描画
						if (col.TextAlign == HorizontalAlignment.Center)
							this.DrawHeaderColumnText(g, col, new Point(width + rowHeaderWidth, r.Y + 3));
						else
							this.DrawHeaderColumnText(g, col, new Point(width + rowHeaderWidth + 4, r.Y + 3));
						width += colwidth;
						g.Clip = clip;
					}
				}
			}
			g.Clip = clip;
			return true;
		}
		/// <summary>
		/// ユーザーは、非公開にすることはできません初期列のテキストを描画します。
		/// </summary>
		internal virtual void DrawHeaderColumnTextInternal(Graphics g, TableColumnHeader column, Point offset) { this.DrawHeaderColumnText(g, column, offset); }
		/// <summary>
		/// 初期列のテキストを描画します。
		/// </summary>
		protected virtual void DrawHeaderColumnText(Graphics g, TableColumnHeader column, Point offset)
		{
			// Fixed columns ignore the horizontal scroll.
			int horzPos = column.Index <= this.FixEvenAppointedColumnIndex ? 0 : this.HScrollValue;
			int xoffset = 0;
			HorizontalAlignment textalign = column.TextAlign;
			// The image is drawn only for an index that exists in smallImageList. It then pushes
			// the text 29 px right and forces left alignment.
			if (this.smallImageList != null && column.ImageIndex > -1 && column.ImageIndex < this.smallImageList.Images.Count)
			{
				g.DrawImage(this.smallImageList.Images[column.ImageIndex], offset.X - horzPos + 6, offset.Y, 16, 16);
				xoffset = 29;
				textalign = HorizontalAlignment.Left;
			}
			int x = 0, y = offset.Y, width = 0;
			int lastHeaderBuff = headerBuffer;

			TextFormatFlags tf = TextFormatFlags.Default;
			switch (textalign)
			{
				case HorizontalAlignment.Left:
					// Left: the width is cut where the column crosses RowsRect.Right, and an
					// ellipsis is used only when the whole column fits. A 100 px column starting
					// at 450 with the right edge at 500 gets cwidth 50.
					int cwidth = ((offset.X - horzPos + column.Width) > this.RowsRect.Right) ?
						column.Width - ((offset.X - horzPos + column.Width) - this.RowsRect.Right) : column.Width;
					x = offset.X - horzPos + xoffset;
					width = cwidth - xoffset - 4;
					tf = cwidth == column.Width ? TextFormatFlags.EndEllipsis : 0;
					break;
				case HorizontalAlignment.Right:
					// Right: the text's right edge sits 4 px inside the column. It is never placed
					// left of the image offset plus 4 px.
					SizeF tsizeCalc = (SizeF)this.GetTextSize(column.Text, this.Font);
					int tmpX = Math.Max((offset.X - horzPos + column.Width) - (int)tsizeCalc.Width - 4, offset.X - horzPos + xoffset + 4);
					int truewidth = (tmpX + (int)tsizeCalc.Width + 4) > this.RowsRect.Right ? (int)tsizeCalc.Width - ((tmpX + (int)tsizeCalc.Width + 4) - this.RowsRect.Right) : column.Width;
					x = tmpX;
					width = Math.Min(truewidth, column.Width - xoffset - 11);
					tf = truewidth == column.Width ? TextFormatFlags.EndEllipsis : 0;
					break;
				// Center: the text is centred when it fits the column, and left-aligned at the
				// image offset when it is wider.
				default:
					Size tsize = this.GetTextSize(column.Text, this.Font, new Size(column.Width - xoffset, headerBuffer));
					x = tsize.Width > column.Width - xoffset ? offset.X - horzPos + xoffset : offset.X + (column.Width - tsize.Width) / 2 - horzPos + xoffset;
					width = tsize.Width > column.Width - xoffset ? column.Width - xoffset : column.Width - (column.Width - tsize.Width) / 2 - xoffset;
					tf = TextFormatFlags.EndEllipsis;
					break;
			}
			// The bottom of the text rectangle is headerBuffer, which is the header's height
			// measured from the top.
			System.Drawing.Rectangle rt = System.Drawing.Rectangle.FromLTRB(x, y, x + width, lastHeaderBuff);
			this.DrawText(g, column.Text, this.Font, rt, column.ForeColor, tf);
		}
		/// <summary>
		/// 行のヘッダー部分を描画します。
		/// </summary>
		protected virtual void DrawRowHeaders(Graphics g, Rectangle bounds)
		{
			ColumnHeaderStyle style = this.RowHeaderStyle;
			if (style == ColumnHeaderStyle.None) return;
			// Numbers follow the scroll position (the top row scrolled to index 10 shows 11); a
			// partly shown bottom row gets a header too.
			int index = this.vscrollBar.Value;
			// This rounds up. A 100 px rows area with RowHeight 18 gives (100 + 17) / 18 = 6
			// headers.
			int canDrawCount = (this.RowsRect.Height + this.RowHeight - 1) / this.RowHeight;
			Rectangle headerRect = new Rectangle(bounds.X, bounds.Y, this.RowHeaderWidth, bounds.Height);
			Region oldClip = g.Clip;
			// Like the column headers: the theme where there is one, else plain buttons, or the
			// DrawRowHeader handlers when attached.
			if (this.CanVisualStyle && this.DrawVisiualStyleRowHeader(g, headerRect, canDrawCount, index)) return;
			// The plain row headers are clipped to the rows area.
			using (Region clipper = new Region(this.RowsRect))
			{
				g.Clip = clipper;
				using (SolidBrush b = new SolidBrush(SystemColors.Control))
					g.FillRectangle(b, headerRect);
				DrawTableRowHeaderEventArgs args = null;
				// When IsDrawRowHeaderEvent is true, one args object is reused and each header is
				// drawn through OnRowHeader instead of a button.
				if (this.IsDrawRowHeaderEvent())
					args = new DrawTableRowHeaderEventArgs(g, null, 0, Rectangle.Empty, this);
				Rectangle rect = new Rectangle(headerRect.X, headerRect.Y, headerRect.Width, this.RowHeight);
				for (int i = 0; i < canDrawCount; i++, rect.Y += this.RowHeight)
				{
					if (args == null)
					{
						ControlPaint.DrawButton(g, rect, ButtonState.Normal);
						this.DrawRowHeaderText(g, rect, HorizontalAlignment.Center, (index + i + 1).ToString());
					}
					else
					{
						args.SetBoundsInternal(rect);
						// Slots below the last row still get a number but pass a null row.
						args.SetRowInternal(index + i < this.rows.Count ? this.rows[index + i] : null);
						args.SetNumberInternal(index + i + 1);
						args.SetButtonStateInternal(ButtonState.Normal);
						this.OnRowHeader(args);
					}
				}
				g.Clip = oldClip;
			}
		}
		#endregion

		#endregion
	}
}
