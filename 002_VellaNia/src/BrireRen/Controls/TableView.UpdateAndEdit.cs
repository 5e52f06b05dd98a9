/*
 * Implements update batching, repainting, mouse handling on the header and rows, and cell editing
 * for the table control. All Begin/End methods share one counter, updateHoldLevel. While it is
 * above zero, UpdateView, UpdateRowArea and FullUpdate skip the layout work; EndUpdate then runs
 * the deferred full or plain update once the counter returns to zero. The mouse-down handlers
 * record the pressed column, the focused row and column index, the scaled column and the user
 * mode. Edit, WaitEdit and OnBeginlabelEdit later read these values to choose the cell to edit.
 * OnEditorMoveInternal moves an open editor using FindNextEditor and FindPrevEditor, then starts
 * editing on the chosen cell.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace VellaNia.BrireRen.Controls
{
	public partial class TableView : System.Windows.Forms.Control, INotifyPropertyChanged
	{
		/// <summary>
		/// 右端にあるColumn要素のインデックスを取得する。
		/// </summary>
		public int GetRightLastColumnIndex()
		{
			// Probes a point one border width inside the control's right edge, at y = 0, and
			// returns the column index that GetLastColumnIndexAt finds there.
			return GetLastColumnIndexAt( new Point (Right - BorderSize, 0));
		}

		/// <summary>
		/// Does nothing when either the tooltip or the cell is null. The tooltip is reactivated
		/// before Show because HideToolTip deactivates the whole tooltip rather than hiding one
		/// tip.
		/// </summary>
		private void UpdateToolTip(TableViewRow.TableViewCell cell, Point pt)
		{
			if (toolTip != null && cell != null)
			{
				if (!toolTip.Active) toolTip.Active = true;

				toolTip.Show( cell.Text, this, pt);
			}
		}
		/// <summary>
		/// Only clears Active, so the next UpdateToolTip call must set it back to true before
		/// showing text.
		/// </summary>
		private void HideToolTip()
		{
			toolTip.Active = false;
		}

		/// <summary>
		/// 指定された列に選択行があるかを取得する。
		/// </summary>
		public virtual bool HasSelectedCell( int columnIndex) { throw new Exception(); }
		public virtual bool HasSelectedCell( TableViewRow row) { throw new Exception(); }

		/// <summary>
		/// 行の状態が変わった時に呼ばれる。
		/// </summary>
		internal void InvalidateInternal( TableViewRow row)
		{
		}

		/// <summary>
		/// 行を再描画要求する。
		/// </summary>
		public void Invalidate( TableViewRow row)
		{
			// The row's bounds are grown by one pixel on every side, so the invalidated area also
			// covers the pixels just around the row.
			Rectangle rc = row.Bounds;
			rc.Inflate( 1, 1);
			Invalidate( rc);
		}
		/// <summary>
		/// 複数行を再描画要求する。
		/// </summary>
		public void Invalidate( IEnumerable<TableViewRow> rows)
		{
			// Invalidates each row on its own, so each row gets the same one-pixel inflation as
			// the single-row overload.
			foreach (TableViewRow r in rows)
				Invalidate( r);
		}

		/// <summary>
		/// 行の描画を要求する。
		/// </summary>
		protected void UpdateRows()
		{
			// Builds one rectangle covering every row flagged in redrawRows, where row i occupies
			// the band starting at RowsRect.Y + i * RowHeight. Example: RowsRect.Y 30, RowHeight
			// 20, flags at 2 and 5 give bands at y 70 and y 130, so the union spans y 70 to 150.
			// Unflagged rows in between are therefore repainted too.
			bool isFirstRow = true;
			Rectangle r = new Rectangle();

			Rectangle rowsRect = RowsRect;
			// The width is reduced by vsize and the height set to one row, so rowsRect serves as
			// the template for a single row band whose Y is offset per index below.
			rowsRect.Width -= vsize;
			rowsRect.Height = RowHeight;
			for (int i=0; i<redrawRows.Count; i++)
			{
				if ( redrawRows[i])
				{
					// The first flagged row seeds r, and later rows are merged with
					// Rectangle.Union, so r is always the bounding box of the flagged bands.
					if (!isFirstRow)
						r = Rectangle.Union( r, new Rectangle ( rowsRect.X, (rowsRect.Y + (i * RowHeight)), rowsRect.Width, rowsRect.Height));	
					else
					{
						r = new Rectangle ( rowsRect.X, (rowsRect.Y + (i * RowHeight)), rowsRect.Width, rowsRect.Height);
						isFirstRow = false;
					}
				}
			}                       

			// Inflated by one pixel like Invalidate(row). Update then paints at once instead of
			// waiting for the message loop.
			r.Inflate( 1, 1);
			Invalidate(r);
			Update(); 
		}
		
		/// <summary>
		/// 描画の更新が必要な行に登録する（マウス位置から）
		/// </summary>
		protected void SetUpdateRow( int x, int y)
		{
			Rectangle rowsRect = RowsRect;

			// Converts a y position to a row index by integer division by RowHeight, and points at
			// or above the top of RowsRect map to row 0. Example: RowsRect.Y 30, RowHeight 20, y
			// 75 gives (75 - 30) / 20 = 2. The x argument is not used.
			int row = ((y - rowsRect.Y) > 0) ? ((y - rowsRect.Y) / RowHeight) : 0;

			SetUpdateRow( row);
		}

		/// <summary>
		/// 描画の更新が必要な行に登録する（直接インデクスしてい）
		/// </summary>
		protected void SetUpdateRow( int index)
		{
			// Indexes outside redrawRows, such as those from points below the last row, are
			// ignored without error.
			if (index >= 0 && index < redrawRows.Count) redrawRows[index] = true;
		}

		/// <summary>
		/// The column, row and cell Begin/End pairs and BeginUpdate/EndUpdate all raise and lower
		/// the same updateHoldLevel counter, so they nest with one another.
		/// </summary>
		protected virtual void BeginUpdateColumns ()
		{
			updateHoldLevel++;
		}

		/// <summary>
		/// Unlike EndUpdate, only lowers the counter and never runs the deferred update, even when
		/// the counter reaches zero.
		/// </summary>
		protected virtual void EndUpdateColumns ()
		{
			updateHoldLevel--;
		}

		protected virtual void BeginUpdateRows()
		{
			updateHoldLevel++;
		}

		protected virtual void EndUpdateRows()
		{
			updateHoldLevel--;
		}

		protected virtual void BeginUpdateCells()
		{
			updateHoldLevel++;
		}

		protected virtual void EndUpdateCells()
		{
			updateHoldLevel--;
		}

		/// <summary>
		/// 編集開始を知らせる
		/// </summary>
		public void BeginUpdate()
		{
			// Calls may nest. The deferred update runs only when the matching outermost EndUpdate
			// brings the counter back to zero.
			updateHoldLevel++;
		}

		/// <summary>
		/// 編集終了を知らせる
		/// </summary>
		public void EndUpdate()
		{
			updateHoldLevel--;
			// An enclosing BeginUpdate is still active, so the update stays deferred.
			if (updateHoldLevel > 0) return;

			// Clamps the counter, so extra unmatched EndUpdate calls leave it at zero rather than
			// negative.
			updateHoldLevel = 0;
			// needsFullUpdate is set only by FullUpdate when it was called during a hold. The full
			// path can also raise OnSelectedIndexChanged before the same UpdateView.
			if (needsFullUpdate)
			{
				FullUpdate();
			}
			else
			{
				UpdateView();
			}
		}

		/// <summary>
		/// 内部計算の再計算しつつ描画を要求する。
		/// コントロール全体が再計算必要のため、フル再計算する。
		/// </summary>
		internal void FullUpdate()
		{
			// During a hold, only records the request so that EndUpdate can replay it later.
			if (updateHoldLevel > 0)
			{
				needsFullUpdate = true;
			}
			else
			{
				if (needRefreshSelectedRows)
					OnSelectedIndexChanged( EventArgs.Empty);
				UpdateView();
				needsFullUpdate = false;
			}
		}
		/// <summary>
		/// Differs from UpdateView in three ways: it does not regenerate column rectangles, it
		/// forces the paint with Update, and it does not set needsFullUpdate when skipped during a
		/// hold.
		/// </summary>
		private void UpdateRowArea()
		{
			if (updateHoldLevel == 0)
			{
				RefreshSelectedRows();
				GenerateRowsRect();
				AdjustScrollbars();
				GenerateRowRects();
				Invalidate( false);
				Update();
			}
		}
		/// <summary>
		/// パーティ全体の描画を要求する。
		/// </summary>
		internal void UpdateView()
		{
			// Refreshes the selected rows, then lays out in the same order as the other layout
			// methods: columns, rows area, scrollbars, and finally the per-row rectangles.
			// Invalidate(false) excludes child controls and leaves painting to the message loop.
			// Skipped while updates are held.
			if (updateHoldLevel == 0)
			{
				RefreshSelectedRows();
				GenerateColumnRects();
				GenerateRowsRect();
				AdjustScrollbars();
				GenerateRowRects();
				Invalidate( false);
			}
		}

		/// <summary>
		/// 表示領域を再計算して再描画する
		/// </summary>
		internal void ResetUIState()
		{
			// Ignores updateHoldLevel and also regenerates the header rectangle, but does not
			// rebuild per-row rectangles or refresh selected rows. Visible scrollbars are
			// invalidated explicitly as well as the control.
			GenerateHeaderRect();
			GenerateColumnRects();
			GenerateRowsRect();
			AdjustScrollbars();
			this.Invalidate();
			if (hscrollBar.Visible) hscrollBar.Invalidate();
			if (vscrollBar.Visible) vscrollBar.Invalidate();
		}

		/// <summary>
		/// 列ヘッダ部でマウスボタンが押された
		/// </summary>
		protected virtual void MouseDownOnColumn( MouseEventArgs e)
		{
			// columnRects and columnSizeRects are indexed by visible position, so visColIdx
			// advances only for visible columns while i walks every column. Example: with columns
			// A (hidden), B and C, B's rectangle is columnRects[0].
			int visColIdx = 0;
			for (int i=0; i<columns.Count; i++)
			{
				int ii = i;

				TableColumnHeader column = Columns[ii];
				if (column.Visible)
				{
					// Each visible column checked before the hit is reset to unpressed. Columns
					// after the hit keep their Pressed value because the loop returns early.
					column.Pressed = false;
					if (columnRects[visColIdx].Contains( e.Location) &&
						!columnSizeRects[visColIdx].Contains( e.Location))	// Mouse is pressing the column except sizing rectangle of right side 
					{
						column.Pressed = true;
						lastColPressed = ii;
						// userMode changes only for clickable headers. Other header styles still
						// show the pressed look.
						if (HeaderStyle == ColumnHeaderStyle.Clickable) userMode = OutlineViewInternal.EnumTableViewUserMode.ColumnClicked;

						this.Invalidate( headerRect);
						this.Update();
						return;
					}
					visColIdx++;
				}
			}
			// Reached when no label area was hit, including a press on a sizing strip. The header
			// is still repainted because Pressed flags may have been cleared.
			this.Invalidate( headerRect);
			this.Update();
		}

		/// <summary>
		/// 列ヘッダ部でマウスボタンが離された
		/// </summary>
		protected virtual void MouseUpOnColumn( MouseEventArgs e)
		{
			// Relies on lastColPressed from MouseDownOnColumn. GetVisibleIndex turns it into the
			// visible position that columnRects uses.
			TableColumnHeader column = columns[lastColPressed];
			int visColIdx = column.GetVisibleIndex();

			column.Pressed = false;

			// Counts as a click only for a left-button release over the same column's label area,
			// not its sizing strip. A release elsewhere still clears the pressed look.
			if (columnRects[visColIdx].Contains( e.Location) &&
			    !columnSizeRects[visColIdx].Contains( e.Location) &&
				e.Button == MouseButtons.Left)
			{

				// Only one column stays selected: the previously clicked one is deselected first,
				// and the range check guards against a negative or out-of-range index.
				if (lastColSelected >= 0 && lastColSelected < columns.Count)
				{
					columns[lastColSelected].Selected = false;
				}

				column.Selected = true;
				OnColumnClick( new ColumnClickEventArgs( lastColPressed));

				lastColSelected = lastColPressed;
			}

			// Cleared so that a later release cannot reuse this column.
			lastColPressed = -1;
			userMode = OutlineViewInternal.EnumTableViewUserMode.None;

			this.Invalidate( headerRect);
			this.Invalidate( RowsRect);
			this.Update();
		}


		protected virtual void SelectColumnByMouseMove( MouseEventArgs e)
		{
		}


		/// <summary>
		/// マウスで列幅のサイズ変更を行う
		/// </summary>
		protected virtual void ChangeColumnWidthByMouseMove( MouseEventArgs e)
		{
			SetHoveredColumnInternal( null);

			Cursor.Current = Cursors.VSplit;

			ColumnWidthChangingEventArgs cwce = null;

			// The drag distance is measured from lastClickedPoint, the mouse-down position, and
			// added to colScaleWidth, the width captured at mouse down.
			colScalePos = e.X - lastClickedPoint.X;

			if (colScalePos != 0 && columns[scaledCol].WidthResizable)
			{
				// Proposes the start width plus the drag distance, clamped to at least 1. Example:
				// width 80 with a drag of -30 proposes 50; with a drag of -100 the sum is -20, so
				// 1 is proposed.
				cwce = new ColumnWidthChangingEventArgs ( scaledCol, colScalePos + colScaleWidth <= 0 ? 1 : colScalePos + colScaleWidth);
				// Handlers may cancel the change or alter NewWidth, so the width applied is
				// cwce.NewWidth, not the computed value.
				OnColumnWidthChanging( cwce);
				if (!cwce.Cancel)
				{
					columns[scaledCol].Width = cwce.NewWidth;
					OnColumnWidthChanged( new ColumnWidthChangedEventArgs(scaledCol));
				}
			}

			// Layout is rebuilt only when a width was proposed and not cancelled. A zero drag or a
			// non-resizable column changes nothing.
			if (cwce != null && !cwce.Cancel)
			{
				GenerateColumnRects();
				AdjustScrollbars();
				this.Invalidate();
				this.Update();
			}
		}



		/// <summary>
		/// 行のマウスが押された
		/// </summary>
		protected virtual void MouseDownOnRow( MouseEventArgs e)
		{
			bool checkedSelectedRow = false;

			if (rowsRect.Contains( e.Location) && rows.Count > 0)
			{

				// mouseRow may be null, for example below the last row. Every later use checks it
				// first.
				TableViewRow mouseRow = lastClickedRow = this.GetRowAt( e.Location);

				// 指定列を選択
				// アイテムが見つからなくてもセルインデックスは返すので
				// DoubleClickで操作される
				lastFocusedColumnIndex = this.GetColumnIndexAtInternal( e.Location);
				// Cleared before the lookup, so a press that finds no row or no column leaves no
				// focused cell.
				focusedCell = null;
				// アイテムが見つかり、指定列が有効なら
				// このセルをfocusedCellにする
				if (lastFocusedColumnIndex != -1 && mouseRow != null)
				{
					SetFocusedCellInternal( lastFocusedColumnIndex, mouseRow.Cells[lastFocusedColumnIndex]);
					Columns[lastFocusedColumnIndex].OnMouseDownInternal( e, mouseRow);
				}
				// チェックボックスが必要な列で押されていないか？
				TableViewRow rowCheck = this.RowCheckClicked(e);
				if (rowCheck != null)
				{
					// Collects only the rows whose checked state actually changed, so
					// OnRowsChecked is raised once for all of them. When the clicked row is
					// selected, every selected row is set to the clicked row's new Checked value,
					// and the whole selection toggles together.
					List<TableViewRow> tvrs = new List<TableViewRow>();
					if (this.RowCheckedChange(rowCheck)) tvrs.Add (rowCheck);
					if (rowCheck.Selected)
					{
						for (int i=0; i<selectedRows.Count; i++)
						{
							TableViewRow selRow = selectedRows[i];
							if (RowCheckedChange( selRow, rowCheck.Checked)) tvrs.Add (selRow);
						}
					}

					// あるならチェックが変更される
					if (tvrs.Count > 0) this.OnRowsChecked(new RowsCheckedEventArgs(tvrs.ToArray()));

					// ボックスエリアを更新
					this.GenerateRowRects();
					// Refresh repaints at once, after the box rectangles have been regenerated.
					this.Refresh();
				}
				else
				{
					// ステートイメージがクリックされたか？
					TableViewRow stateRow = this.RowStateImageClicked(e);
					if (stateRow != null)
					{
						this.OnStateImageMouseDown(new TableViewMouseEventArgs(e, stateRow, 0));
						// Remembers which row's state image was pressed, so MouseUpOnRow can fire
						// the image click only when the release lands on that same image.
						this.SetLastClickRowImageInfo(stateRow, 0);
					}
					else
					{
						// アイテム全体に対するイベントの動き
						if (SelectMode == MultiSelectMode.Single)
						{
							// Pressing an already selected row only moves focus and keeps the
							// selection. Pressing elsewhere clears the selection, then selects and
							// focuses the row whose rectangle holds the point, but only when a
							// column index was found.
							if (mouseRow != null && mouseRow.Selected == true)
							{
								mouseRow.Focused = true;
								focusedIndex = firstSelected = mouseRow.Index;
							}
							else
							{
								UnselectRows();
								if (lastFocusedColumnIndex >= 0)
								{
									int count = 0;
									// rowRects is indexed like rows, so count pairs each row with
									// its rectangle.
									foreach (TableViewRow row in rows)
									{
										if (rowRects[count].Contains(e.Location))
										{
											row.Focused = true;
											focusedIndex = firstSelected = count;
											row.Selected = true;
											MakeSelectedVisible();
										}
										count++;
									}
								}
							}
						}
						else if (SelectMode == MultiSelectMode.Range)
						{
							for (int i=0; i<rows.Count; i++)
							{
								// firstSelected is the range anchor. With no anchor (-1), the
								// first iteration anchors, focuses and selects row 0 wherever the
								// click was, and later iterations extend from there.
								if (firstSelected == -1)
								{
									rows[i].Focused = true;
									firstSelected = focusedIndex = i;
									selectedIndices.Clear();
									selectedIndices.Add (i);
									selectedRows.Clear();
									selectedRows.Add (rows[i]);
									rows[i].Selected = true;
									MakeSelectedVisible();
								}
								else
								{
									if (focusedIndex >= 0 && focusedIndex < rows.Count)
										rows[focusedIndex].Focused = false;

									// The row under the point becomes lastSelected and the new
									// focus. On other iterations lastSelected keeps its previous
									// value.
									if (rowRects[i].Contains(e.Location))
									{
										lastSelected = focusedIndex = i;
									}

									// Clicked row above the anchor: the rows from lastSelected to
									// the anchor are reselected and focus goes to lastSelected.
									// Example: anchor 5 and click on row 2 select rows 2, 3, 4 and
									// 5, with 2 focused.
									if (lastSelected >= 0 && lastSelected < firstSelected)
									{
										UnselectRows();
										for (int j=0; j<rows.Count; j++)
										{
											if (j <= firstSelected &&
												j >= lastSelected)
											{
												rows[j].Selected = true;
												checkedSelectedRow = true;
											}
											rows[j].Focused = j == lastSelected;
										}
									}
									else if (lastSelected >=  0 && lastSelected > firstSelected)
									{
										// Mirror case with the clicked row below the anchor.
										// Example: anchor 2 and click on row 5 select rows 2 to 5,
										// with 5 focused.
										UnselectRows();
										for (int j=0; j<rows.Count; j++)
										{
											if (j >= firstSelected &&
												j <= lastSelected)
											{
												rows[j].Selected = true;
												checkedSelectedRow = true;
											}
											rows[j].Focused = j == lastSelected;
										}
									}
									else
									{
										// Equal indexes leave only the anchor selected and
										// focused. If lastSelected is still negative, no index
										// matches and nothing stays selected.
										UnselectRows();
										for (int j=0; j<rows.Count; j++)
										{
											if (j == firstSelected && j == lastSelected)
											{
												rows[j].Focused = true;
												rows[j].Selected = true;
												checkedSelectedRow = true;
											}
										}
									}

								}
								if (checkedSelectedRow)
								{
									this.MakeSelectedVisible();
								}
							}
						}
						else if (SelectMode == MultiSelectMode.Selective)
						{
							// Toggles only the row under the point: a selected row is deselected
							// and unfocused, and an unselected row is selected and focused.
							// focusedIndex moves to it either way.
							this.IsLastClickSelected = false;
							for (int i=0; i<rows.Count; i++)
							{
								if (rowRects[i].Contains(e.Location))
								{
									if (focusedIndex >= 0 && focusedIndex < rows.Count)
										rows[focusedIndex].Focused = false;

									if (rows[i].Selected)
									{
										rows[i].Focused = false;
										rows[i].Selected = false;
										this.MakeSelectedVisible();
									}
									else
									{
										rows[i].Focused = true;
										rows[i].Selected = true;
										this.MakeSelectedVisible();
									}
									focusedIndex = i;
								}
							}
						}


						// Resynchronises focusedRow from focusedIndex after any of the three
						// selection modes.
						if (focusedIndex >= 0)
						{
							focusedRow = rows[focusedIndex];
						}
						else
						{
							focusedRow = null;
						}

						if (mouseRow != null)
						{
							userMode = OutlineViewInternal.EnumTableViewUserMode.RowItemClicked;
							// The click events follow the selection.
							if (e.Button == MouseButtons.Left && e.Clicks == 2)
							{
								// Because these events follow the selection update, handlers see
								// the new selection. The second press of a double click raises the
								// double-click pair instead of the click pair.
								this.OnRowDoubleClick(new TableViewEventArgs(mouseRow));
								this.OnCellDoubleClick(new TableViewCellEventArgs(mouseRow, lastFocusedColumnIndex));
							}
							else if (e.Button == MouseButtons.Left)
							{
								this.OnRowClick(new TableViewEventArgs(mouseRow));
								this.OnCellClick(new TableViewCellEventArgs(mouseRow, lastFocusedColumnIndex));
							}

							// rc is the label area of the pressed cell. A press on a cell image
							// goes to the image events instead of editing. Editing needs a left
							// press inside rc on a selected row with CellEdit on. EditOnClick then
							// edits at once, while EditOnTwiceClick edits only when the row is
							// already FocusedRow. Since && binds tighter than ||, the FocusedRow
							// check applies only to EditOnTwiceClick.
							Rectangle rc = GetLabelCellBounds(mouseRow, lastFocusedColumnIndex);
							if (stateRow == null && lastFocusedColumnIndex >= 0 && HasCellImageOnMouse(mouseRow.Cells[lastFocusedColumnIndex], rc, e))
							{
								// セルイメージがある場合は編集処理にいかない
								this.OnCellImageMouseDown(new TableViewMouseEventArgs(e, mouseRow, lastFocusedColumnIndex));
								this.SetLastClickRowImageInfo(mouseRow, 0);
							}
							else if (e.Button == MouseButtons.Left && this.CellEdit && mouseRow.Selected &&
								rc.Contains(e.Location))
							{
								// if Single then edit in first click else
								// selected row must be clicked
								if ((this.EditMode & EnumTableViewEditMove.EditOnClick) == EnumTableViewEditMove.EditOnClick ||
									(this.EditMode & EnumTableViewEditMove.EditOnTwiceClick) == EnumTableViewEditMove.EditOnTwiceClick &&
									mouseRow.Equals(this.FocusedRow))
									this.Edit();
							}
						}

						// Invalidates the whole control, because the selection may have changed on
						// any row.
						this.Invalidate( );
					}
				}
			}
		}

		/// <summary>
		/// 行のマウス動き
		/// </summary>
		protected virtual void MouseMoveOnRow( MouseEventArgs e)
		{
			if (rows.Count > 0) // no rows, nothing to do
			{
				// Both rectangle sets are regenerated on every move, so hit tests use the current
				// layout.
				GenerateRowsRect();
				if (rowsRect.Contains( e.Location))
				{
					int prevHoveredRow = lastRowHovered;
					GenerateRowRects();
					// Marks the first row containing the point as Hovered and remembers its index.
					// This method does not clear Hovered on other rows.
					for (int i=0; i<rows.Count; i++)
					{
						TableViewRow row = rows[i];
						if (rowRects[i].Contains( e.Location))
						{
							row.Hovered = true;
							lastRowHovered = i;
							break;
						}
					} // for

					// With RowTracking on, the control repaints only when the hovered index
					// changes, not on every move.
					if (this.RowTracking)
					{
						if (prevHoveredRow != lastRowHovered) this.Invalidate( );
					}
				} // if i in rowRect
			} // if rows.Count > 0
		} // mouseMove

		/// <summary>
		/// 行上でマウスボタンが離された
		/// </summary>
		protected virtual void MouseUpOnRow( MouseEventArgs e)
		{
			// Pairs with MouseDownOnRow. The state-image click fires only when the press was
			// recorded on the same row's image and the release is a single left click. In that
			// case the mouse-up event fires for any button.
			TableViewRow stateMouseUp = this.RowStateImageClicked(e);
			if (stateMouseUp != null)
			{
				if (this.IsSameLastClickRowImageInfo(stateMouseUp, 0))
				{
					// クリックイベント確認
					if (e.Button == MouseButtons.Left && e.Clicks == 1)
					{
						// クリックイベント発動
						this.OnStateImageClicked(new TableViewImageClickEventArgs(stateMouseUp, 0));
					}

					// マウスアップイベント発動
					this.OnStateImageMouseUp(new TableViewMouseEventArgs(e, stateMouseUp, 0));
				}
				// The image info is recorded again after every release over a state image.
				this.SetLastClickRowImageInfo(stateMouseUp, 0);
			}

			TableViewRow mouseRowMouseUp = this.GetRowAt(e.Location);
			// The cell is found through lastFocusedColumnIndex from the press, not the column
			// under the release point.
			if (mouseRowMouseUp != null && lastFocusedColumnIndex >= 0)
			{
				// セルボタンイベント
				Rectangle rc = GetLabelCellBounds(mouseRowMouseUp, lastFocusedColumnIndex);

				// セルイメージがある場合は編集処理にいかない
				if (stateMouseUp == null && this.HasCellImageOnMouse(mouseRowMouseUp.Cells[lastFocusedColumnIndex], rc, e))
				{
					// クリックイベント確認
					if (e.Button == MouseButtons.Left)
					{
						// One click raises the image click, two raise the image double click.
						// Neither fires for other buttons, though the mouse-up event below still
						// does.
						if (e.Clicks == 1)
						{
							// クリックイベント発動
							this.OnCellImageClick(new TableViewImageClickEventArgs(mouseRowMouseUp, 0));
						}
						else if (e.Clicks == 2)
						{
							// ダブルクリックイベント発動
							this.OnCellImageDoubleClick(new TableViewImageClickEventArgs(mouseRowMouseUp, 0));
						}
					}

					// マウスアップイベント発動
					this.OnCellImageMouseUp(new TableViewMouseEventArgs(e, mouseRowMouseUp, lastFocusedColumnIndex));
					this.SetLastClickRowImageInfo(mouseRowMouseUp, 0);
				}
			}
		}

		/// <summary>
		/// Empty hooks for subclasses. The base control does nothing for drag selection of rows or
		/// cells.
		/// </summary>
		protected virtual void OnMouseMoveRowSelection( MouseEventArgs e) {}
		protected virtual void SelectCellByMouseMove( MouseEventArgs e) {}

		/// <summary>
		/// 列の幅の調整を行う。
		/// </summary>
		/// <returns>見つかり有効ならtrue</returns>
		protected virtual bool MouseDownColumnWidthScale( MouseEventArgs e)
		{
			// Hit-tests the sizing strips by visible position, and only columns with ScaleStyle
			// Slide respond. Returns false when no such strip is under the point.
			int visColIdx = 0;
			for (int i=0; i<columns.Count; i++)
			{
				TableColumnHeader column = Columns[i];
				if (column.Visible)
				{
					// Only columns with ScaleStyle Slide react to their sizing strip.
					if (columnSizeRects[visColIdx].Contains( e.Location) &&
						columns[i].ScaleStyle == EnumColumnScaleStyle.Slide)
					{
						if (e.Clicks == 2 && e.Button == MouseButtons.Left)
						{
							// A left double click on the strip sets the width from
							// GetAdjustColumWidth and relays out at once, without entering scale
							// mode.
							column.Width = GetAdjustColumWidth( column);
							AdjustScrollbars();
							GenerateColumnRects();
							this.Invalidate( headerRect);
							this.Invalidate( RowsRect);
							this.Update();
							return true;

						}
						else
						{
							userMode = OutlineViewInternal.EnumTableViewUserMode.ColumnScale;

							// Captures the starting width and column index that
							// ChangeColumnWidthByMouseMove uses while the drag continues in
							// ColumnScale mode.
							colScaleWidth = column.Width;
							scaledCol = column.Index;

							return true;
						}
					}
					visColIdx++;
				}
			}
			return false;
		}


		/// <summary>
		/// 強制テキスト編集を行う。
		/// </summary>
		protected virtual void OnBeginlabelEditOnF2()
		{
			// Only the EditOnF2 bit of EditMode is tested. Other bits do not block it.
			if ((EditMode & EnumTableViewEditMove.EditOnF2) == EnumTableViewEditMove.EditOnF2)
			{
				OnBeginlabelEdit();
			}
		}

		/// <summary>
		/// 規定のテキスト編集を行う。
		/// </summary>
		protected virtual void OnBeginlabelEdit()
		{
			// CellEdit is switched on as a side effect, even when no edit starts. Editing starts
			// only when the focused row is selected and FocusedCell is the cell at
			// lastFocusedColumnIndex in that row.
			if (CellEdit == false) CellEdit = true;
			TableViewRow focusedRow = FocusedRow;

			// 選択列と、選択行があり、
			// そのセルが有効なら編集できる
			if (focusedRow != null && focusedRow.Selected == true &&
				lastFocusedColumnIndex != -1 &&
				lastFocusedColumnIndex < focusedRow.Cells.Count && FocusedCell != null &&
				FocusedCell == focusedRow.Cells[lastFocusedColumnIndex])
				FocusedCell.BeginEdit();
		}

		/// <summary>
		/// Calltger when column came editing by it's BeginEdit() call.
		/// This allow us to work with editor without column touching
		/// when item changed. For examle, we can change textbox position
		/// </summary>
		/// <param name="bounds">New Bounds if changed. Or empty if no.</param>
		public virtual void ColumnStartedEditing(Rectangle bounds)
		{
			// Acts only when empty bounds are passed, the edit column is a text-box column and a
			// focused row and column exist. It then places the text box over the full cell bounds.
			// Non-empty bounds are ignored here.
			if (bounds.IsEmpty && editColumn is TableTextBoxColumnHeader && focusedRow != null && lastFocusedColumnIndex != -1)
			{
				TableTextBoxColumnHeader tvc = editColumn as TableTextBoxColumnHeader;
				Rectangle cellBounds = GetCellBounds(focusedRow, lastFocusedColumnIndex);

				tvc.TextBox.Bounds = cellBounds;
			}
		}

		public Rectangle GetEditorBounds(TableViewRow row, int columnIndex, TableViewRow.TableViewCell cell)
		{
			// Starts from the cell's label bounds and moves the left edge past the small image.
			// Column 0 also skips the state image and, when shown, the checkbox. Example: label X
			// 100, width 120, image offset 16, checkbox 14 in column 0 give X 130, width 90.
			Rectangle editorBounds = GetLabelCellBounds(row, columnIndex);

			int offset = GetSmallImageOffset(cell);
			if (columnIndex == 0)
			{
				offset += GetStateImageOffset(row);
				if (CheckBoxes == true && row.CheckedVisible == true)
					offset += CheckBoxesIconWidth;
			}
			editorBounds.X += offset;
			editorBounds.Width -= offset;
			
			int rowHeaderWidth = RowHeaderStyle == ColumnHeaderStyle.None ? 0 : RowHeaderWidth;

			// For columns after FixEvenAppointedColumnIndex, the left edge is pulled right to
			// FixedColumnWidth plus the row header width while Right stays. Example: fixed 150,
			// header 30 and X 120 give X 180.
			if (columnIndex > FixEvenAppointedColumnIndex)
			{
				if (editorBounds.X < FixedColumnWidth + rowHeaderWidth) 
					editorBounds = Rectangle.FromLTRB ( FixedColumnWidth + rowHeaderWidth, editorBounds.Y, editorBounds.Right, editorBounds.Bottom);
			}

			// Clips the right edge to Right - vsize - 2. Example: Right 500, vsize 17 and an
			// editor Right of 495 shrink the width by 495 - 500 + 17 + 2 = 14, ending at 481.
			if (editorBounds.Right > Right - vsize - 2) 
				editorBounds.Width -= editorBounds.Right - Right + vsize + 2;

			return editorBounds;
		}

		protected virtual void WaitEdit(string displayText)
		{
			// Like Edit(string), but it calls the column's WaitEdit, also accepts the EditStandby
			// state, and does not auto-scroll to the cell.
			if (CellEdit && (Editing == OutlineViewInternal.EnumEditStatus.None
				|| Editing == OutlineViewInternal.EnumEditStatus.EditStandby))
			{
				bool userRequested = true;

				editRow = focusedRow;	
				if (editRow != null && lastFocusedColumnIndex >= 0 &&
					lastFocusedColumnIndex < editRow.Cells.Count)
				{
					editColumn = columns[lastFocusedColumnIndex];
					if (editColumn == null)
						return;

					TableViewRow.TableViewCell cell = editRow.Cells[lastFocusedColumnIndex];
					
					Rectangle editorBounds = GetEditorBounds ( editRow, lastFocusedColumnIndex, cell);

					SetFocusedCellInternal( lastFocusedColumnIndex, cell);
					// The column's returned status becomes Editing. Any status other than None
					// switches userMode to CellEdit.
					this.Editing = editColumn.WaitEdit( editRow, editorBounds, cell.ReadOnly , displayText, userRequested, null);
					if (this.Editing != OutlineViewInternal.EnumEditStatus.None)
						this.userMode = OutlineViewInternal.EnumTableViewUserMode.CellEdit;
				}
			}
		}
		
		public bool raise_BeginCellEdit( TableViewRow.TableViewCell cell)
		{
			// Returns false without raising OnBeginCellEdit when the cell is null or read-only at
			// cell or column level. Otherwise it returns true unless a handler set CancelEdit.
			if (cell != null && !cell.ReadOnly && !Columns[cell.Index].ReadOnly)
			{
				OutlineViewCellChangeEventArgs r = new OutlineViewCellChangeEventArgs( cell.Owner, cell.Index, null);
				OnBeginCellEdit( r);

				return r.CancelEdit == false;
			}
			else
				return false;
		}
		
		protected void Edit()
		{
			this.Edit(null);
		}

		protected virtual void Edit(string displayText)
		{
			// Starts only when CellEdit is on and no edit is in progress. The target is focusedRow
			// with lastFocusedColumnIndex from the mouse handlers, and it returns quietly if
			// either is missing or the index is outside the row's cells.
			if (CellEdit && Editing == OutlineViewInternal.EnumEditStatus.None)
			{
				bool userRequested = true;

				editRow = focusedRow;	
				if (editRow != null && lastFocusedColumnIndex >= 0 &&
					lastFocusedColumnIndex < editRow.Cells.Count)
				{
					editColumn = columns[lastFocusedColumnIndex];
					if (editColumn == null)
						return;

					TableViewRow.TableViewCell cell = editRow.Cells[lastFocusedColumnIndex];

					// Scrolls before the bounds are computed, so the editor is placed where the
					// cell ends up.
					if (this.CellEditAutoScroll) this.MakeCellVisible(cell);

					Rectangle editorBounds = GetEditorBounds ( editRow, lastFocusedColumnIndex, cell);

					SetFocusedCellInternal( lastFocusedColumnIndex, cell);
					this.Editing = editColumn.Edit( editRow, editorBounds, cell.ReadOnly , displayText, userRequested, null);
					if (this.Editing != OutlineViewInternal.EnumEditStatus.None)
						this.userMode = OutlineViewInternal.EnumTableViewUserMode.CellEdit;
				}
			}
		}


		public void Edit(TableViewRow row, int cellIndex)
		{
			// List values start at element 0. Other values pass -1, the same value FindNextEditor
			// gives non-array cells.
			int valueIndex = (row.Cells[cellIndex].Value is IList ? 0 : -1);

			Edit( row, cellIndex, valueIndex);
		}

		public void Edit(TableViewRow row, int cellIndex, int valueIndex)
		{
			// Unlike Edit(string), it ignores CellEdit and the current Editing state. It makes the
			// row visible and focused first, and passes valueIndex as a one-element array.
			editColumn = columns[cellIndex];
			editRow = row; 

			this.MakeRowVisible( editRow);

			TableViewRow.TableViewCell cell = row.Cells[cellIndex];
			if (this.CellEditAutoScroll) this.MakeCellVisible(cell);

			Rectangle editorBounds = GetEditorBounds ( row, cellIndex, cell);

			this.editRow.Focused = true;
			
			this.Editing = this.editColumn.Edit( row, editorBounds, cell.ReadOnly , null, true, 
				new int[]{valueIndex});

			if (this.Editing != OutlineViewInternal.EnumEditStatus.None)
				this.userMode = OutlineViewInternal.EnumTableViewUserMode.CellEdit;
		}

		internal void SetEditInfo(TableViewRow row, int columnIndex, OutlineViewInternal.EnumEditStatus status)
		{
			// Records an edit state without calling the column's editor. userMode follows the
			// status the same way as in Edit.
			editColumn = columns[columnIndex];
			editRow = row;
			this.Editing = status;

			TableViewRow.TableViewCell cell = row.Cells[columnIndex];
			SetFocusedCellInternal( lastFocusedColumnIndex, cell);
			if (this.Editing != OutlineViewInternal.EnumEditStatus.None)
				this.userMode = OutlineViewInternal.EnumTableViewUserMode.CellEdit;
		}

		
		private void ResetColumnEditState()
		{
			this.Editing = OutlineViewInternal.EnumEditStatus.None;
		}

		public void SetCurrentEditor( Control editor)
		{
			currentEditor = editor;
		}

		protected virtual void OnEditorMove( TableViewEditorMoveEventArgs e)
		{
			// Handlers can cancel the move or change its target through the event args, and
			// OnEditorMoveInternal reads both back.
			if (EditorMove != null) EditorMove( this, e);
		}

		internal virtual void OnEditorMoveInternal( TableViewEditorMoveEventArgs e)
		{
			TableViewRow.TableViewCell cell = e.Row.Cells[e.ColumnIndex];

			// Loops until a target cell with non-null text is found. Each pass computes a
			// candidate from e.State and lets OnEditorMove handlers adjust or cancel it. If the
			// candidate column is beyond the row's cells or its text is null, the candidate
			// becomes the new starting point and the search repeats from there.
			while (true)
			{
				switch (e.State)
				{
					case EditorMoveStates.Next:
						this.FindNextEditor( e);
						break;
					case EditorMoveStates.Prev:
						this.FindPrevEditor( e);
						break;

					case EditorMoveStates.Up:
						// Outline rows use their own PrevRow and NextRow. Reaching the first or
						// last row cancels the move.
						TableViewRow row = (e.Row is OutlineViewRow) ? ((OutlineViewRow)e.Row).PrevRow : e.Row.PrevRow;
						if (row == null)
						{
							e.Cancel = true;
						}
						else
						{
							e.NewRow = row;
						}
						break;
					case EditorMoveStates.Down:
						TableViewRow row1 = (e.Row is OutlineViewRow) ? ((OutlineViewRow)e.Row).NextRow : e.Row.NextRow;
						if (row1 == null)
						{
							e.Cancel = true;
						}
						else
						{
							e.NewRow = row1;
						}
						break;

					// Left and Right compute nothing here, so the candidate is whatever the event
					// args already hold.
					case EditorMoveStates.Left:
						break;
					case EditorMoveStates.Right:
						break;
				}

				this.OnEditorMove( e);
				if (e.Cancel == true) return;
				else if(e.NewColumnIndex < e.NewRow.Cells.Count && e.NewRow.Cells[e.NewColumnIndex].Text != null)
				{
					break;
				}
				else
				{
					
					e.SetRowInternal(e.NewRow);
					e.SetColumnIndexInternal(e.NewColumnIndex);
				}
			}

			// Once a target is found, the edit target moves there. If OnBeginCellEdit then
			// cancels, editColumn and editRow still point at the new cell, but no editor opens.
			editColumn = columns[e.NewColumnIndex];
			editRow = e.NewRow;

			OutlineViewCellChangeEventArgs r = new OutlineViewCellChangeEventArgs( e.NewRow, e.NewColumnIndex, null);
			OnBeginCellEdit( r);

			if (r.CancelEdit) return;


			TableViewRow.TableViewCell newEditCell = e.NewRow.Cells[e.NewColumnIndex];

			if (this.CellEditAutoScroll) this.MakeCellVisible(newEditCell);

			Rectangle newBounds = GetEditorBounds( e.NewRow, e.NewColumnIndex, newEditCell);

			this.editRow.Focused = true;
			SetFocusedCellInternal( e.NewColumnIndex, newEditCell);
			// e.NewValueIndex picks the element inside an array value, as set by FindNextEditor or
			// FindPrevEditor.
			this.Editing = editColumn.Edit( e.NewRow, newBounds, newEditCell.ReadOnly , null, true, 
				new int[]{e.NewValueIndex});

			if (this.Editing != OutlineViewInternal.EnumEditStatus.None)
				this.userMode = OutlineViewInternal.EnumTableViewUserMode.CellEdit;


			// In single-select mode the edited row becomes the selection through
			// OnSingleSelectChanging, without MakeRowVisible. Other modes only scroll the row into
			// view.
			if ((SelectMode == MultiSelectMode.Single))
			{
				OnSingleSelectChanging(editRow);
				return;
			}
			MakeRowVisible(editRow);
		}


		protected void FindNextEditor(TableViewEditorMoveEventArgs e)
		{
			#region find next valueIndex
			// For array values, the move first steps through the current cell's elements:
			// ValueIndex 0 of a 3-element array goes to 1, then 2. Only after the last element
			// does it move to another cell.
			if (e.ColumnIndex >= 0 && e.ColumnIndex < e.Row.Cells.Count)
			{
				TableViewRow.TableViewCell cell = e.Row.Cells[e.ColumnIndex];
				if (cell.Value is System.Array && e.ValueIndex + 1 < ((System.Array)cell.Value).Length)
				{
					e.NewValueIndex = e.ValueIndex + 1;
					return;
				}
			}
			e.NewValueIndex = -1;
			#endregion

			#region find next cell
			int newColumnIndex = e.ColumnIndex;
			TableViewRow newRow = e.Row;

			do 
			{
				// Walks columns rightwards, wrapping to column 0 and advancing one row at each
				// wrap. Outline rows use NextVisibleRow, and past the last row the walk wraps to
				// Rows[0]. Example: with 4 columns, starting at 3 moves to column 0 of the next
				// row. Columns without an editor, hidden columns and columns with empty header
				// text are skipped.
				newColumnIndex = (newColumnIndex < (columns.Count - 1) ? (newColumnIndex + 1) : 0);
				if (newColumnIndex == 0)
				{
					newRow = newRow is OutlineViewRow ? 
						((OutlineViewRow)newRow).NextVisibleRow : (newRow.NextRow);
					if (newRow == null)
					{
						if (this is OutlineView)
							newRow = ((OutlineView)this).Rows[0];
						else
							newRow = Rows[0];
					}
				}
			}
			while (!TableColumnHeader.HasEditor(columns[newColumnIndex]) ||
				!columns[newColumnIndex].Visible ||
				string.IsNullOrEmpty(columns[newColumnIndex].Text));
			#endregion

			e.NewRow = newRow;
			e.NewColumnIndex = newColumnIndex;
			// The new cell starts at its first array element, or -1 for non-array values.
			e.NewValueIndex = (newRow.Cells[newColumnIndex].Value is System.Array ? 0 : -1);
		}

		protected void FindPrevEditor(TableViewEditorMoveEventArgs e)
		{
			#region find prev valueIndex
			if (e.ColumnIndex >= 0 && e.ColumnIndex < e.Row.Cells.Count)
			{
				TableViewRow.TableViewCell cell = e.Row.Cells[e.ColumnIndex];
				// Mirror of the forward step: moves back through array elements while ValueIndex
				// is above 0.
				if (cell.Value is System.Array && e.ValueIndex > 0)
				{
					e.NewValueIndex = e.ValueIndex - 1;
					return;
				}
			}
			e.NewValueIndex = -1;
			#endregion

			#region find prev cell
			int newColumnIndex = e.ColumnIndex;
			TableViewRow newRow = e.Row;

			do 
			{
				// Walks columns leftwards, wrapping to the last column and stepping to the
				// previous row at each wrap. Before the first row it wraps to the last visible row
				// of an outline view, or otherwise to the last row.
				newColumnIndex = (newColumnIndex > 0 ? (newColumnIndex - 1) : (columns.Count - 1));
				if (newColumnIndex == (columns.Count - 1))
				{
					newRow = newRow is OutlineViewRow ? 
						((OutlineViewRow)newRow).PrevVisibleRow : newRow.PrevRow;
					if (newRow == null)
					{
						if (this is OutlineView)
							newRow = ((OutlineView)this).GetLastVisibleRow();
						else
							newRow = Rows[Rows.Count - 1];
					}
				}

			}
			while (!TableColumnHeader.HasEditor(columns[newColumnIndex]) ||
				!columns[newColumnIndex].Visible ||
				string.IsNullOrEmpty(columns[newColumnIndex].Text));
			#endregion

			e.NewRow = newRow;
			e.NewColumnIndex = newColumnIndex;
			// Entering an array cell from the right starts at its last element, so backward moves
			// visit the elements in reverse.
			e.NewValueIndex = (newRow.Cells[newColumnIndex].Value is System.Array ? 
				((System.Array)newRow.Cells[newColumnIndex].Value).Length - 1 : -1);
		}

		public void CancelEdit()
		{
			// Does nothing when no edit is active. The column's CancelEdit is skipped when
			// editColumn is null or its Index is negative, but the state is reset either way.
			// editRow is left unchanged.
			if (Editing != OutlineViewInternal.EnumEditStatus.None)
			{
				if (editColumn != null && editColumn.Index >= 0)
				{
					editColumn.CancelEdit();
				}
				editColumn = null; 
				Editing = OutlineViewInternal.EnumEditStatus.None;
			}
		}


		protected virtual void OnSingleColumnSelectChanging( TableColumnHeader cmn)
		{
			// With a column, other selections are cleared when it is unselected or when two or
			// more columns are selected; then it is selected and becomes the anchor. The change
			// event is raised only if a clear happened. With null, the selection is released only
			// when ClickOutsideReleaseSelection is set.
			if (cmn != null)
			{
				bool changeSelCol = false;

				BeginUpdateColumns();

				if (!cmn.Selected ||
					SelectedColumnHeaders.Count >= 2)
				{
					UnselectColumns(false);
					changeSelCol = true;
				}
				if (!cmn.Selected)
				{
					cmn.Selected = true;

					// The column is added only when Selected reads back true after being set.
					if (cmn.Selected)
					{
						selectedColumnHeaders.Add(cmn);
					}
				}

				FirstSelectColumnIndex = lastSelectColumnIndex = cmn.Index;

				EndUpdateColumns();

				// Cleared because selectedColumnHeaders was updated directly above.
				needRefreshSelectedColumnHeaders = false;

				if (changeSelCol)
				{
					OnSelectedColumnHeadersChanged(EventArgs.Empty);
				}

				if (!MakeColumnVisible(cmn))
				{
					this.Invalidate(headerRect);
				}
			}
			else
			{
				if (ClickOutsideReleaseSelection)
				{
					BeginUpdateColumns();

					bool unSelCol = SelectedColumnHeaders.Count > 0;
					if (unSelCol) UnselectColumns( false);

					EndUpdateColumns();

					needRefreshSelectedColumnHeaders = false;

					if (unSelCol) OnSelectedColumnHeadersChanged( EventArgs.Empty);

					this.Invalidate( headerRect);
				}
			}
		}

		private void ColumnSelective( TableColumnHeader column)
		{
			// Toggles one column in a multi-column selection. needRefreshSelectedColumnHeaders is
			// saved and restored around the change, so this toggle leaves the flag unchanged.
			// Deselecting does not move the anchor.
			bool needRefreshRows = this.needRefreshSelectedColumnHeaders;
			BeginUpdateColumns();

			if (column.Selected)
			{
				column.Selected = false;
				selectedColumnHeaders.Remove(column);
			}
			else
			{
				column.Selected = true;

				if (column.Selected)
				{
					if (!selectedColumnHeaders.Contains(column))
						selectedColumnHeaders.Add(column);
					FirstSelectColumnIndex = lastSelectColumnIndex = column.Index; 
				}
			}

			EndUpdateColumns();

			// Repaints only the toggled column's bounds.
			base.Invalidate(column.Bounds);
			needRefreshSelectedColumnHeaders = needRefreshRows;

			OnSelectedColumnHeadersChanged( EventArgs.Empty);
		}

		protected void ColumnSelecteRange( TableColumnHeader start, TableColumnHeader end)
		{
			if (start != null && end != null)
			{
				TableColumnHeaderCollection tchc = this.Columns;


				BeginUpdateColumns();

				// Selects every column from start to end by index, inclusive and in either order.
				// Example: start 5 and end 2 take GetRange(2, 4), columns 2 to 5. Only
				// lastSelectColumnIndex moves to end; FirstSelectColumnIndex is not changed here.
				int start_i = start.Index;
				int end_i = end.Index;
				int min = Math.Min(start_i, end_i);
				int max = Math.Max(start_i, end_i);

				List<TableColumnHeader> clms = tchc.GetRange(min, max - min + 1);

				AddRangeSelectedColumns( clms);

				EndUpdateColumns();
				lastSelectColumnIndex = end.Index;

				OnSelectedColumnHeadersChanged (EventArgs.Empty);

				MakeColumnVisible(end);

				this.Invalidate(headerRect);
			}
		}

	}
}
