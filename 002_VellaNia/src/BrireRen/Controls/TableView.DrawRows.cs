/*
 * Paints the table view's rows: numbered row headers, selection backgrounds and gridline
 * separators, the first column's check box, icons and text, the remaining cells, and the focus
 * frames. DrawRows drives one pass over the visible rows. For each row it raises the
 * row-background event, then calls DrawSelectedRowBackground, RenderCheckBox and RenderStateIcon,
 * and then DrawCellLabel for every later visible column. DrawCellLabel hands each cell to the
 * column's own renderer, to an item control, or to RenderCellLabelText. Each pass refills
 * checkRects and stateImageRects with the rectangles it paints. It also sets drawDefaultFocused,
 * which DrawRowFocused reads after the loop. Every clipped step saves the Graphics clip and
 * restores it afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.ComponentModel;
using VellaNia.BrireRen.Win32;
using VellaNia.BrireRen.Controls.OutlineViewInternal;

namespace VellaNia.BrireRen.Controls
{
    /// <summary>
    /// Provides an item control that displays items in a table.
    /// </summary>
    public partial class TableView : Control, INotifyPropertyChanged
    {

        #region method

        #region drawing

        /// <summary>
        /// Gets whether it is capable of drawing visual style of themes.
        /// Theme are available only when visual styles of table view are enabled and OS supports visual style. 
        /// </summary>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        protected virtual bool DrawVisiualStyleRowHeader(Graphics g, Rectangle rowHeaderRect, int rowCount, int number)
        {
            // flag records whether the themed backgrounds were painted without an exception. When
            // it is false the method returns false and draws no numbers.
            bool flag = true;
            Region previousClip = g.Clip;
            // Clipping to RowsRect keeps the themed header pieces inside the rows area.
            Region clip = new Region(RowsRect);
            g.Clip = clip;

            // While the HDC is held, the Graphics object cannot be used for GDI+ drawing. That is
            // why the number text is drawn only after the finally block has released it.
            IntPtr hdc = g.GetHdc();

            try
            {
                // With no theme handle the loop is skipped, but the method still counts as
                // successful and draws the numbers.
                if (headerThemeHandle != IntPtr.Zero)
                {
                    int y = rowHeaderRect.Y;
                    // rectTheme covers the whole header column and is passed to
                    // DrawThemeBackground as its clipping rectangle.
                    RECT rectTheme = new RECT(rowHeaderRect.X, rowHeaderRect.Y, rowHeaderRect.Right, rowHeaderRect.Bottom);

                    for (int i = 0; i < rowCount; i++)
                    {
                        int stateId = VisualStyleElement.Header.Item.Normal.State;
                        // Each row gets its own band starting at y, and y advances by RowHeight
                        // after every row.
                        RECT rectContent = new RECT(rowHeaderRect.X, y, rowHeaderRect.Width, y + RowHeight);

                        // The header item is drawn in its normal state for every row, so no hot or
                        // pressed look is shown here.
                        UxTheme.DrawThemeBackground(headerThemeHandle, hdc, VisualStyleElement.Header.Item.Normal.Part, stateId, ref rectContent, ref rectTheme);
                        y += RowHeight;
                    }
                }
            }
            catch (System.Security.SecurityException)
            {
                // A security failure on the unmanaged theme call is reported as false instead of
                // being thrown.
                flag = false;
            }
            catch (Exception)
            {
                // Any other failure during themed drawing also makes the method report false.
                flag = false;
            }
            finally
            {
                // The HDC is released in finally so the Graphics object is usable again even when
                // theme drawing throws.
                if (hdc != IntPtr.Zero)
                    g.ReleaseHdc(hdc);
            }
            
            if (!flag)
            {
                return false;
            }

            // bounds starts at the top of the header column and is exactly one row high. It moves
            // down one RowHeight per iteration.
            Rectangle bounds = new Rectangle(rowHeaderRect.X, rowHeaderRect.Y, rowHeaderRect.Width, RowHeight);

            for (int i = 0; i < rowCount; i++)
            {
                // Numbers are one-based and offset by number. For example, number 10 labels the
                // first painted row "11".
                DrawRowHeaderText(g, bounds, HorizontalAlignment.Center, (i + number + 1).ToString());

                bounds.Y = bounds.Y + RowHeight;
            }

            // Restores the clip that was saved before the rows-area clip was applied.
            g.Clip = previousClip;
            return true;
        }

        /// <summary>
        /// Draws row header text in the specified <see cref="System.Drawing.Graphics" /> at the specified
        /// area and with the specified alignment.
        /// </summary>
        /// <param name="g">The <see cref="System.Drawing.Graphics" /> to draw this text.</param>
        /// <param name="bounds">The bounds inside of which the text should be drawn.</param>
        /// <param name="align">The alignment of the text.</param>
        /// <param name="text">The text to draw.</param>
        protected internal void DrawRowHeaderText(Graphics g, Rectangle bounds, HorizontalAlignment align, string text)
        {
            TextFormatFlags drawFlags = TextFormatFlags.Default;

            // Left gives only vertical centering, which leaves the text at the default left
            // position. Right adds right alignment. Any other value centers the text both ways.
            switch (align)
            {
                case HorizontalAlignment.Left:
                    { drawFlags = TextFormatFlags.VerticalCenter; }
                    break;

                case HorizontalAlignment.Right:
                    { drawFlags = (TextFormatFlags.Right | TextFormatFlags.VerticalCenter); }
                    break;

                default:
                    { drawFlags = (TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter); }
                    break;
            }

            // The row header text uses the control's Font and RowHeaderForeColor. DrawText adds
            // NoPrefix and keeps the clip the caller set.
            DrawText(g, text, Font, bounds, RowHeaderForeColor, drawFlags);
        }
        #endregion

        #region Drawing Rows

        /// <summary>
        /// Draws the TableView's rows.
        /// <param name="g">The drawing surface.</param>
        /// <param name="r">The entire clipping area.</param>
        /// <param name="clipRect"></param>
        /// </summary>
        protected virtual void DrawRows(Graphics g, Rectangle r, Rectangle clipRect)
        {
            // Nothing is painted when no column is visible.
            if (columns.VisibleCount > 0)
            {
                // xo is the offset of the current cell's left edge from rowX. It is reset at the
                // start of every row.
                int xo = 0;
                // x is the horizontal scroll in pixels. h converts the vertical scroll position,
                // which counts rows, into pixels; for example, value 5 with rowHeight 20 gives
                // 100.
                int x = this.HScrollValue;
                int h = this.vscrollBar.Value * rowHeight;

                // rowX is the scrolled left edge of the row content. It includes RowHeaderWidth
                // only when a row header is shown, plus a 2 px inset. rowsX is the unscrolled left
                // edge and always adds RowHeaderWidth.
                int rowX = r.Left + (RowHeaderStyle != ColumnHeaderStyle.None ? RowHeaderWidth : 0) + 2 - x;
                int rowsX = r.Left + RowHeaderWidth + 2;
                // rowY is where row 0 would start after vertical scrolling, so row n's top is rowY
                // + rowHeight * n. rowsY is the fixed top of the rows area, just below the header
                // buffer.
                int rowY = r.Top + 2 + headerBuffer - h;
                int rowsY = r.Top + 2 + headerBuffer;

                // lastVisibleRow is exclusive. It is found by dividing the height left below rowsY
                // and above hsize by rowHeight and rounding up, so a partly visible row is still
                // drawn. For example, height 300, rowsY 27, hsize 17 and rowHeight 20 give 12.8,
                // which rounds to 13 rows after the first.
                int firstVisibleRow = this.vscrollBar.Value;
                int lastVisibleRow = (r.Height - (rowsY + hsize)) > 0 ?
                    (int)(Math.Ceiling((r.Height - (rowsY + hsize)) / (double)rowHeight) + firstVisibleRow) : firstVisibleRow;
                // The visible range is capped at the row count, so the loop never indexes past the
                // last row.
                lastVisibleRow = Math.Min(lastVisibleRow, this.rows.Count);

                // focusedRow stays Empty unless the focused row is among the rows drawn. That
                // Empty value is what the focus-frame check tests after the loop.
                Rectangle focusedRow = Rectangle.Empty;

                // Both rectangle maps are cleared here and refilled as check boxes and state
                // images are painted, so they hold only what this pass drew.
                checkRects.Clear();
                stateImageRects.Clear();

                Region previousClip = g.Clip;
                // Event args are created only when a background handler is attached, and one
                // instance is reused for every row.
                DrawTableViewBackgroundEventArgs drawArgs = (this.DrawRowBackgroundEvent != null) ? new DrawTableViewBackgroundEventArgs(g, null, Rectangle.Empty, 0) : null;

                //Iterator Variables
                int lineWidth = 0;
                TableColumnHeader column;

                for (int rowCount = firstVisibleRow; rowCount < lastVisibleRow; rowCount++)
                {
                    xo = 0;
                    TableViewRow r1 = rows[rowCount];

                    // draw selected area by default
                    using (Region clip = new Region(new Rectangle(r.Left + 2, r.Top + headerBuffer + 2, r.Width - vsize - 5, r.Height - hsize - 5)))
                    {
                        // The selection band is clipped to the area inside the borders, below the
                        // header, and clear of both scrollbars.
                        g.Clip = clip;

                        // The band spans all columns when they are narrower than the control or
                        // when the horizontal scrollbar is shown. Otherwise it fills the visible
                        // width minus vsize. Without fullRowSelect it covers only the first
                        // column, less 2 px.
                        int width = this.allColsWidth < r.Width - 5 || hscrollBar.Visible ? this.allColsWidth : r.Width - vsize - 5;
                        if (!this.fullRowSelect)
                            width = this.Columns[0].Width - 2;

                        // r2 uses the unscrolled rowsX horizontally and the scrolled row position
                        // vertically.
                        Rectangle r2 = new Rectangle(rowsX, rowY + (rowHeight * rowCount), width, rowHeight);
                        // The three flags are reset for every row, so a handler's choice for one
                        // row does not carry over to the next.
                        if (drawArgs != null)
                        {
                            drawArgs.SetBoundsInternal(r2);
                            drawArgs.SetRowInternal(r1);
                            drawArgs.SetVisibleIndexInternal(rowCount);
                            drawArgs.DrawDefault = false;
                            drawArgs.DrawDefaultHighlight = true;
                            drawArgs.DrawDefaultFocused = true;
                            this.OnDrawRowBackground(drawArgs);
                        }
                        // The default highlight is painted unless a handler cleared
                        // DrawDefaultHighlight.
                        DrawSelectedRowBackground(g, r1, r2, drawArgs == null || drawArgs.DrawDefaultHighlight);

                        // For the focused row, its bounds and the handler's focus choice are kept.
                        // DrawRowFocused uses them after the loop.
                        if (this.FocusedRow == r1)
                        {
                            focusedRow = r2;
                            this.drawDefaultFocused = drawArgs == null || drawArgs.DrawDefaultFocused;
                        }

                        g.Clip = previousClip;
                    }

                    // The first column is always drawn from columns[0], whether or not it is
                    // marked visible.
                    column = this.columns[0];

                    // Clips the first column to its width minus 2. When the column is wider than
                    // the control, the clip uses the control width minus 6.
                    using (Region clip = new Region(new Rectangle(rowsX + 2, rowsY, column.Width > r.Width ? r.Width - 6 : column.Width - 2, r.Height - hsize - 5)))
                    {
                        g.Clip = clip;

                        // iconBuffer counts the horizontal space taken by the check box and icons,
                        // so the text starts after them.
                        int iconBuffer = 0;
                        if (this.checkBoxes)
                        {
                            // The check box is 16×16, placed 4 px into the row and 2 px below the
                            // row top. RenderCheckBox also records its rectangle.
                            RenderCheckBox(g, rowX + 4, rowY + (rowHeight * rowCount) + 2, 16, 16, r1);
                            iconBuffer = CheckBoxesIconWidth;
                        }

                        Point location = new Point(rowX + iconBuffer + 4, rowY + rowHeight * rowCount);
                        // State and small images are placed after the check box, and iconBuffer is
                        // advanced by each slot they take.
                        RenderStateIcon(r1, g, location, ref iconBuffer);

                        Font font = r1.Font;

                        // Since the first column of cells requires text and icon
                        // drawing here, we need to perform the first column of
                        // cells outside of the cells iteration below

                        string text = r1.Text;
                        // textY starts 1 px below the row top and moves down by half the spare
                        // height minus 1, never by less than 0. For example, rowHeight 20 and text
                        // height 15 add 1 px.
                        int textY = rowY + (int)(rowHeight * rowCount + 1);
                        Size _textSize = GetTextSize(text, font);
                        textY = (int)(Math.Max((rowHeight - _textSize.Height) * 0.5 - 1, 0)) + textY;

                        // The text height is cut so that a partly visible last row does not draw
                        // past the bottom of RowsRect.
                        int textHeight = textY + rowHeight < RowsRect.Bottom ? rowHeight : rowsRect.Bottom - textY;

                        Color textColor;

                        // A selected row switches to SelectedForeColor only when the control is
                        // focused or editing, and only if the row still uses the control's
                        // ForeColor. A custom row color is kept.
                        if (r1.Selected && isFocused || r1.Selected && this.Editing != EnumEditStatus.NOEDIT)
                        {
                            textColor = r1.ForeColor == ForeColor ? SelectedForeColor : r1.ForeColor;
                        }
                        else
                        {
                            textColor = r1.ForeColor;
                        }

                        // The text rectangle starts 4 px after the icons and is as wide as the
                        // column minus iconBuffer. Text that does not fit ends with an ellipsis.
                        DrawText(g, text, font, new Rectangle(rowX + 4 + iconBuffer, textY, column.Width - iconBuffer, textHeight), textColor, TextFormatFlags.EndEllipsis);
                    }

                    g.Clip = previousClip;

                    // Updated to use cells list

                    if (columns.Count > 0)
                    {
                        // Note: We are starting the iteration at 'index:1' because
                        // we have already drawn the first column above. See above.
                        lineWidth = columns[0].Width;
                        // Starts at column 1 because column 0 was drawn above. The loop stops at
                        // whichever is shorter, the row's cells or the columns.
                        for (int i = 1; i < r1.Cells.Count && i < columns.Count; i++)
                        {
                            column = columns[i];

                            // Hidden columns add nothing to xo. Before a visible cell is drawn, xo
                            // grows by the width of the previous visible column (lineWidth,
                            // starting with column 0). For example, widths 100 and 80 put columns
                            // 1 and 2 at xo 100 and 180.
                            if (column.Visible)
                            {
                                //=========================
                                // RECT: DATA CELL
                                //=========================
                                xo += lineWidth;

                                // A cell is drawn only when it overlaps the visible width, and
                                // when its row top lies between the header and the horizontal
                                // scrollbar.
                                if (rowX + 2 + xo + column.Width > r.Left + 4
                                    && rowX + xo < r.Left + r.Width - 4
                                    && rowY + (rowHeight * rowCount) + 2 > r.Top + 2
                                    && rowY + (rowHeight * rowCount) + 2 < r.Top + r.Height - 2 - hsize
                                    )
                                {
                                    // The clip keeps each cell inside its own column. Its width is
                                    // column.Width minus 6, or the control width minus 6 when the
                                    // cell would reach past the control.
                                    using (Region clip = new Region(
                                        new Rectangle(rowX + xo + 4,
                                            rowsY,
                                            xo + column.Width > r.Width - 6 ? r.Width - 6 : column.Width - 6,
                                            r.Height - hsize - 5)))
                                    {
                                        g.Clip = clip;

                                        // The cell is picked by column.Index, not by the loop
                                        // index.
                                        DrawCellLabel(g, new Point(rowX + xo + 2,
                                                                    rowY + (rowHeight * rowCount)),
                                                        column, r1.Cells[column.Index]);

                                        g.Clip = previousClip;
                                    }
                                }

                                // Remembers this column's width so that the next visible column is
                                // offset by it.
                                lineWidth = column.Width;
                            }
                        }
                    }
                }

                g.Clip = previousClip;

                // The focus frame is drawn only if the focused row was among the rows drawn in
                // this pass.
                if (!object.Equals(focusedRow, Rectangle.Empty))
                {
                    DrawRowFocused(g, this.FocusedRow, focusedRow, clipRect);
                }
            }
        }

        /// <summary>
        /// Draws the row's state image and then its small image side by side at location, adding to
        /// iconBuffer for each slot taken.
        /// </summary>
        void RenderStateIcon(TableViewRow row, Graphics g, Point location, ref int iconBuffer)
        {
            // Whenever a StateImageList is set, a slot is reserved even if the index is out of
            // range, so text lines up across rows.
            if (this.StateImageList != null)
            {
                int index = row.StateImageIndex;
                if (index >= 0 && index < this.StateImageList.Images.Count)
                {
                    Rectangle rect = new Rectangle(location.X + iconBuffer, location.Y, 16, 16);
                    g.DrawImage(this.StateImageList.Images[index], rect);

                    // Records the painted state image rectangle together with its row.
                    this.stateImageRects.Add(rect, row);
                }

                iconBuffer += CheckBoxesIconWidth;
            }

            System.Windows.Forms.ImageList imageList = this.SmallImageList;
            if (imageList != null)
            {
                int imageIndex = row.ImageIndex;
                if (imageIndex >= 0 && imageIndex < imageList.Images.Count)
                {
                    // The small image's X already includes the state image slot through
                    // iconBuffer.
                    g.DrawImage(imageList.Images[imageIndex], location.X + iconBuffer, location.Y, 16, 16);
                }

                // A slot is reserved for any non-negative ImageIndex, even one past the end of the
                // list. A negative index reserves nothing.
                if (imageIndex >= 0)
                {
                    iconBuffer += CheckBoxesIconWidth;
                }
            }
        }
        #endregion

        #region Cell Drawing

        /// <summary>
        /// Same as the full overload with disabled set to false.
        /// </summary>
        public void RenderCellIcon(TableViewRow.TableViewCell cell, Graphics g,
                               Point location, ref int iconBuffer)
        {
            RenderCellIcon(cell, g, location, false, ref iconBuffer);
        }

        public void RenderCellIcon(TableViewRow.TableViewCell cell, Graphics g,
                               Point location, bool disabled, ref int iconBuffer)
        {
            // SmallImageList is preferred, and StateImageList is used only when no small list is
            // set.
            System.Windows.Forms.ImageList imageList = this.SmallImageList != null ? this.SmallImageList : this.StateImageList;
            if (imageList != null)
            {
                int imageIndex = cell.ImageIndex;
                if (imageIndex >= 0 && imageIndex < imageList.Images.Count)
                {
                    // Centers a 16 px icon vertically in the row; for example, RowHeight 22 gives
                    // a 3 px offset.
                    int y = location.Y + (int)Math.Max((this.RowHeight - 16) * 0.5, 0);
                    int x = location.X + iconBuffer + 4;

                    if (disabled)
                    {
                        // A disabled icon is drawn greyed against the SystemColors.Control
                        // background.
                        ControlPaint.DrawImageDisabled(g, imageList.Images[imageIndex], x, y, SystemColors.Control);
                    }
                    else
                    {
                        g.DrawImage(imageList.Images[imageIndex], x, y, 16, 16);
                    }

                    // Unlike RenderStateIcon, space is taken only when an icon was actually drawn.
                    iconBuffer += CheckBoxesIconWidth;
                }
            }
        }
        #endregion

        protected virtual void DrawRowsBackground(Graphics g, Rectangle clipRect)
        {
            // The rows background consists only of gridlines, and only when gridLines is on.
            if (this.gridLines)
            {
                this.DrawGridlines(g, clipRect);
            }
        }

        protected virtual void DrawSelectedRowBackground(Graphics g, TableViewRow row, Rectangle bounds)
        {
            // Draws the default highlight.
            this.DrawSelectedRowBackground(g, row, bounds, true);
        }

        /// <summary>
        /// Draws the selected row background in the specified <see cref="System.Drawing.Graphics" /> with the
        /// specified bounds and <see cref="VellaNia.BrireRen.Controls.TableViewRow" />.
        /// </summary>
        /// <param name="g">The <see cref="System.Drawing.Graphics" /> to draw this background.</param>
        /// <param name="row">The <see cref="VellaNia.BrireRen.Controls.TableViewRow" /> where the selected row belongs to.
        /// It can be <c>null</c> or of a <see langword="type" /> derived from 
        /// <see cref="VellaNia.BrireRen.Controls.TableViewRow" />.</param>
        /// <param name="bounds">The bounds of the selected row. The background will be drawn inside of this
        /// rectangle.</param>
        /// <param name="drawDefaultHighlight">
        /// <see langword="true" /> if the <see cref="TableViewRow" /> should paint its default background, overwriting
        /// <see cref="BackColor" /> and <see cref="BackgroundImage" />.
        /// <see langword="false" /> if the <see cref="TableViewRow" /> should return and display the background it has
        /// set.
        /// </param>
        protected virtual void DrawSelectedRowBackground(Graphics g, TableViewRow row, Rectangle bounds, bool drawDefaultHighlight)
        {
            // Rows that are not selected get no background here.
            if (row.Selected)
            {
                Rectangle _bounds = bounds;
                // The one-pixel-shorter _bounds is used for the separators and the column loop.
                // The fill uses the full bounds.
                _bounds.Height -= 1;

                // The focused highlight is used while the control has focus or a cell is being
                // edited.
                if (this.isFocused || this.Editing != EnumEditStatus.NOEDIT)
                {
                    // While the mouse is captured, the row equal to itemDropRow gets no highlight.
                    if (!this.Capture || !object.Equals(row, itemDropRow))
                    {
                        if (drawDefaultHighlight)
                        {
                            g.FillRectangle(this.SelectedRowBackBrush, bounds);
                        }

                        // Clean column highlighting
                        if (this.gridLines)
                        {
                            // Starting xOffset at -1 puts each separator one pixel left of the
                            // column's right edge.
                            int xOffset = -1; // b/c of double gridline between highlighted rows

                            int x = 0;

                            // When scrolling horizontally, the data columns do not scroll beneath
                            // the header/row-column, the gridline needs to take this into account...

                            int scrollOffset = this.HScrollValue;

                            // When column-0 is scrollable, additional adjustment is required...
                            int columnHeaderShiftOffset = (this.RowHeaderStyle != ColumnHeaderStyle.None)
                                ? this.RowHeaderWidth : 0;

                            // The separator color is a lighter variant of the selection color:
                            // Light for dark colors and LightLight for bright ones. It is then set
                            // to alpha 64 so it blends with the fill.
                            Color dColor = (this.SelectedRowBackColor.GetBrightness() <= 0.5F)
                                ? ControlPaint.Light(this.selectedRowBackColor)
                                : ControlPaint.LightLight(this.selectedRowBackColor);

                            dColor = Color.FromArgb(64, dColor);
                            using (Pen pen = new Pen(dColor))
                            {
                                for (int j = 0; j < this.columns.Count; j++)
                                {
                                    TableColumnHeader column = this.columns[j];
                                    if (column.Visible)
                                    {
                                        // The loop stops once the next separator would reach the
                                        // right edge of the bounds.
                                        if (_bounds.X + xOffset + column.Width >= _bounds.Right)
                                        {
                                            break;
                                        }

                                        // Columns up to FixEvenAppointedColumnIndex are not
                                        // shifted by horizontal scroll, but later ones are. For
                                        // example, X 22, width 100, RowHeaderWidth 40 and scroll
                                        // 50 give 22 - 1 + 100 + 40 - 50 = 111.
                                        x = j <= this.FixEvenAppointedColumnIndex ? _bounds.X + xOffset + column.Width + columnHeaderShiftOffset :
                                            _bounds.X + xOffset + column.Width + columnHeaderShiftOffset - scrollOffset;

                                        if (x > 0)
                                        {
                                            // A scrolled separator is drawn only to the right of
                                            // FixedColumnWidth plus the row header width, so it
                                            // never overlaps the unscrolled columns.
                                            if (j <= this.FixEvenAppointedColumnIndex
                                                || x > this.FixedColumnWidth + columnHeaderShiftOffset)
                                            {
                                                g.DrawLine(pen, x, _bounds.Y, x, _bounds.Bottom);
                                            }
                                        }

                                        // xOffset adds only visible columns, so hidden columns
                                        // leave no gap.
                                        xOffset += column.Width;
                                    }
                                }
                            }
                        }
                    }
                }
                else if (!this.isFocused && !this.hideSelection)
                {
                    // When the control is unfocused and hideSelection is off, selected rows are
                    // filled with unfocusedSelectedRowColor. A new brush is created and disposed
                    // on each call.
                    using (SolidBrush grayNotFocusedBrush = new SolidBrush(this.unfocusedSelectedRowColor))
                    {
                        // In this branch, itemDropRow is skipped whether or not the mouse is
                        // captured.
                        if (drawDefaultHighlight && !object.Equals(row, itemDropRow))
                        {
                            g.FillRectangle(grayNotFocusedBrush, bounds);
                        }
                    }
                }
            }
        }

        protected virtual void DrawSelectedCellsBackground(Graphics g, TableViewRow row, Rectangle bounds)
        {
            // Draws the default highlight.
            this.DrawSelectedCellsBackground(g, row, bounds, true);
        }

        /// <summary>
        /// Draws the selected cells background in the specified <see cref="System.Drawing.Graphics" /> with the
        /// specified bounds and <see cref="VellaNia.BrireRen.Controls.TableViewRow" />.
        /// </summary>
        /// <param name="g">The <see cref="System.Drawing.Graphics" /> to draw this background.</param>
        /// <param name="row">The <see cref="VellaNia.BrireRen.Controls.TableViewRow" /> where the selected cells belongs to.
        /// It can be <c>null</c> or of a <see langword="type" /> derived from 
        /// <see cref="VellaNia.BrireRen.Controls.TableViewRow" />.</param>
        /// <param name="bounds">The bounds of the selected cells. The background will be drawn inside of this
        /// rectangle.</param>
        /// <param name="drawDefaultHighlight">
        /// <see langword="true" /> if the <see cref="TableViewRow" /> should paint its default background, overwriting
        /// <see cref="BackColor" /> and <see cref="BackgroundImage" />.
        /// <see langword="false" /> if the <see cref="TableViewRow" /> should return and display the background it has
        /// set.
        /// </param>
        protected virtual void DrawSelectedCellsBackground(Graphics g, TableViewRow row, Rectangle bounds, bool drawDefaultHighlight)
        {
            // Uses the same steps, separator rules and colors as DrawSelectedRowBackground.
            if (row.Selected)
            {
                Rectangle _bounds = bounds;
                _bounds.Height -= 1;

                // The focused highlight is used while the control has focus or a cell is being
                // edited.
                if (this.isFocused || this.Editing != EnumEditStatus.NOEDIT)
                {
                    if (!this.Capture || !object.Equals(row, itemDropRow))
                    {
                        if (drawDefaultHighlight)
                        {
                            g.FillRectangle(this.SelectedRowBackBrush, bounds);
                        }

                        // Clean column highlighting
                        if (this.gridLines)
                        {
                            // Starting xOffset at -1 puts each separator one pixel left of the
                            // column's right edge.
                            int xOffset = -1; // b/c of double gridline between highlighted rows

                            int x = 0;

                            // When scrolling horizontally, the data columns do not scroll beneath
                            // the header/row-column, the gridline needs to take this into account...

                            int scrollOffset = this.HScrollValue;

                            // When column-0 is scrollable, additional adjustment is required...
                            int columnHeaderShiftOffset = (this.RowHeaderStyle != ColumnHeaderStyle.None)
                                ? this.RowHeaderWidth : 0;

                            Color dColor = (this.SelectedRowBackColor.GetBrightness() <= 0.5F)
                                ? ControlPaint.Light(this.selectedRowBackColor)
                                : ControlPaint.LightLight(this.selectedRowBackColor);

                            dColor = Color.FromArgb(64, dColor);
                            using (Pen pen = new Pen(dColor))
                            {
                                for (int j = 0; j < this.columns.Count; j++)
                                {
                                    TableColumnHeader column = this.columns[j];
                                    if (column.Visible)
                                    {
                                        if (_bounds.X + xOffset + column.Width >= _bounds.Right)
                                        {
                                            break;
                                        }

                                        // Columns up to FixEvenAppointedColumnIndex ignore
                                        // horizontal scroll, and later ones subtract HScrollValue.
                                        x = j <= this.FixEvenAppointedColumnIndex ? _bounds.X + xOffset + column.Width + columnHeaderShiftOffset :
                                            _bounds.X + xOffset + column.Width + columnHeaderShiftOffset - scrollOffset;

                                        if (x > 0)
                                        {
                                            if (j <= this.FixEvenAppointedColumnIndex
                                                || x > this.FixedColumnWidth + columnHeaderShiftOffset)
                                            {
                                                g.DrawLine(pen, x, _bounds.Y, x, _bounds.Bottom);
                                            }
                                        }

                                        xOffset += column.Width;
                                    }
                                }
                            }
                        }
                    }
                }
                else if (!this.isFocused && !this.hideSelection)
                {
                    // When the control is unfocused and hideSelection is off, the unfocused
                    // selection color is used.
                    using (SolidBrush grayNotFocusedBrush = new SolidBrush(this.unfocusedSelectedRowColor))
                    {
                        if (drawDefaultHighlight && !object.Equals(row, itemDropRow))
                        {
                            g.FillRectangle(grayNotFocusedBrush, bounds);
                        }
                    }
                }
            }
        }

        protected virtual void DrawRowFocused(Graphics g, TableViewRow focusedRow, Rectangle rowBounds, Rectangle clipRect)
        {
            // Nothing is drawn when a background handler turned off the default focus, or when
            // ShowFocusedCell is on (DrawCellFocused then draws a cell frame instead).
            if (!this.drawDefaultFocused || this.ShowFocusedCell)
            {
                return;
            }

            // The row must overlap clipRect vertically and must exist.
            if (rowBounds.Bottom >= clipRect.Top && rowBounds.Top < clipRect.Bottom
                && focusedRow != null)
            {
                // The dotted frame appears when the control is unfocused with HideSelection on, or
                // focused with MultiSelect on.
                if ((this.isFocused == false && this.HideSelection == true)
                    || (this.MultiSelect == true && this.isFocused == true))   // showing focus on Selected Tablerows on MultiSelect.
                {
                    // Left position of row depends on existence of RowHeader Column
                    int rowHeaderWidth = this.RowHeaderStyle != ColumnHeaderStyle.None
                                         ? this.RowHeaderWidth : 0;

                    // The clip runs from the right of the row header across the rows area, down to
                    // the nearer of clipRect's bottom and RowsRect's bottom.
                    Rectangle rect32 = new Rectangle(RowsRect.X + rowHeaderWidth, clipRect.Y, RowsRect.Width - rowHeaderWidth,
                        (clipRect.Bottom < RowsRect.Bottom ? clipRect.Bottom : RowsRect.Bottom) - clipRect.Y);

                    using (Region clip = new Region(rect32))
                    {
                        Region save = g.Clip;
                        g.Clip = clip;
                        Rectangle bounds = rowBounds;
                        // The frame is shifted right by the row header width and is made one pixel
                        // shorter so it stays inside the row.
                        bounds.X += rowHeaderWidth;
                        bounds.Height -= 1;
                        ControlPaint.DrawFocusRectangle(g, bounds);
                        g.Clip = save;
                    }
                }
            }
        }


        protected bool NeedDrawCellBackground(TableViewRow.TableViewCell cell)
        {
            // True only when the cell has a color of its own that differs from its row's
            // BackColor.
            return !OutlineViewUtility.IsEqualsColor(cell.BackColor, Color.Empty)
                && cell.BackColor != cell.Owner.BackColor;
        }

        protected virtual void DrawCellBackground(Graphics g, Rectangle bounds, TableViewRow.TableViewCell cell)
        {
            // Fills the whole bounds with the cell's BackColor, using a brush created and disposed
            // for this call.
            using (SolidBrush backBrush = new SolidBrush(cell.BackColor))
            {
                g.FillRectangle(backBrush, bounds);
            }
        }

        protected virtual void DrawCellFocused(Graphics g, TableViewRow.TableViewCell cell, Rectangle cellBounds)
        {
            // A cell frame is drawn only when no edit is in progress, ShowFocusedCell is on, and
            // the cell is focusedCell.
            if (this.Editing == EnumEditStatus.NOEDIT)
            {
                if (!this.ShowFocusedCell)
                {
                    return;
                }

                if (cell != null && cell == this.focusedCell)
                {
                    // In effect the frame shows whenever the control is focused, and when
                    // unfocused only if HideSelection is on.
                    if ((this.isFocused == false && this.HideSelection == true)
                        || this.isFocused == true)
                    {
                        Rectangle rectangle = cellBounds;
                        int col = cell.Index;
                        int rowHeaderWidth = this.RowHeaderStyle != ColumnHeaderStyle.None
                                             ? this.RowHeaderWidth : 0;

                        // The clip is 2 px larger on every side so the 2 px pen is not cut off at
                        // the cell edges.
                        rectangle.Inflate(2, 2);
                        if (col > this.FixEvenAppointedColumnIndex)
                        {
                            // For a column past FixEvenAppointedColumnIndex, the clip's left edge
                            // is pushed past the fixed area, so the frame never paints over the
                            // fixed columns.
                            rectangle.X = Math.Max(rectangle.X, this.FixedColumnWidth + rowHeaderWidth + this.BorderSize);
                        }

                        using (Region clip = new Region(rectangle))
                        {
                            Region save = g.Clip;
                            g.Clip = clip;
                            // Without a frame color set, the selection color is darkened by 32 in
                            // each channel, never going below 0. For example, (51,153,255) becomes
                            // (19,121,223).
                            Color borderColor = this.IsFocusedCellFrameColorEmpty
                                ? Color.FromArgb(Math.Max(this.SelectedRowBackColor.R - 32, 0),
                                                        Math.Max(this.SelectedRowBackColor.G - 32, 0),
                                                        Math.Max(this.SelectedRowBackColor.B - 32, 0)
                                                 )
                                : this.FocusedCellFrameColor;

                            // A cell that is read-only at the row, cell or column level gets a
                            // faint frame with alpha 96.
                            using (Pen pen = new Pen(
                                (cell.Owner.ReadOnly || cell.ReadOnly || this.Columns[col].ReadOnly)
                                ? Color.FromArgb(96, borderColor) : borderColor))
                            {
                                pen.StartCap = System.Drawing.Drawing2D.LineCap.Round;
                                pen.Width = 2;
                                // The rectangle follows the original cellBounds; the inflated clip
                                // lets the outer half of the pen show.
                                g.DrawRectangle(pen, cellBounds);
                            }

                            g.Clip = save;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the bounds of the requested size.
        /// </summary>
        /// <param name="s">The string to measure.</param>
        /// <param name="font">The Font to measure with.</param>
        /// <returns>A Size object that represents the requested dimensions</returns>
        public virtual Size GetTextSize(string s, Font font)
        {
            // Measures with TextRenderer, the same GDI renderer DrawText uses, so measured and
            // drawn sizes agree.
            return TextRenderer.MeasureText(s, font);
        }

        /// <summary>
        /// Returns the bounds of the requested size.
        /// </summary>
        /// <param name="s">The string to measure.</param>
        /// <param name="font">The Font to measure with.</param>
        /// <param name="area">The area to measure within.</param>
        /// <returns>A Size object that represents the requested dimensions</returns>
        public virtual Size GetTextSize(string s, Font font, Size area)
        {
            // Measures within area using the same ellipsis and no-prefix flags used for clipped
            // cell text.
            return TextRenderer.MeasureText(s, font, area, TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        }

        /// <summary>
        /// Draws the specified text inside of this TableView.
        /// </summary>
        /// <param name="g">The Graphics object that the string will be drawn in.</param>
        /// <param name="s">The string to draw.</param>
        /// <param name="font">The Font to draw with.</param>
        /// <param name="bounds">Location and size of text output area.</param>
        /// <param name="color">The color of the text.</param>
        public virtual void DrawText(Graphics g, string s, Font font, Rectangle bounds, Color color, TextFormatFlags textFormatFlags)
        {
            // NoPrefix shows '&' literally, and PreserveGraphicsClipping makes the caller's clip
            // region apply to the text.
            TextRenderer.DrawText(g, s, font, bounds, color, textFormatFlags | TextFormatFlags.NoPrefix | TextFormatFlags.PreserveGraphicsClipping);
        }

        /// <summary>
        /// Renders the specified cell inside of this TableView
        /// </summary>
        /// <param name="g">Drawing layer</param>
        /// <param name="location">Starting location to draw the item buffer</param>
        /// <param name="column">TableColumnHeader</param>
        /// <param name="cell">TableViewCell</param>
        protected virtual void DrawCellLabel(Graphics g, Point location,
                               TableColumnHeader column, TableViewRow.TableViewCell cell)
        {
            // Try render this cell owner's enherited column first
            Rectangle cellBounds = new Rectangle(location.X, location.Y, column.Width, rowHeight);
            // The column's own renderer goes first. When it returns true, the cell is treated as
            // drawn and nothing else happens.
            if (column.RenderCell(g, cellBounds, cell.Owner))
            {
                return;
            }

            // Place the cell's control, if any
            if (cell.ItemControl != null)
            {
                // An item control is repositioned on every paint: inset 2 px, 6 px narrower and 4
                // px shorter than the cell, and parented to this view.
                Control ctrl = cell.ItemControl;
                ctrl.Location = new Point(location.X + 2, location.Y + 2);
                ctrl.ClientSize = new Size(column.Width - 6, rowHeight - 4);

                ctrl.Parent = this;
            }
            else
            {
                // Render the cell text
                RenderCellLabelText(g, location, cell.Font, column, cell);
            }
        }

        /// <summary>
        /// Updated this method to use a TableViewCell instead of TableViewRow.
        /// </summary>
        [System.Obsolete]
        public void RenderCellLabelText(Graphics g, Point location,
                                            Font font, TableColumnHeader column, TableViewRow row)
        {
            // Looks up the row's cell by column.Index and draws it with the cell overload.
            RenderCellLabelText(g, location, font, column, row.Cells[column.Index]);
        }

        #region Text Formatter

        public static TextFormatFlags GetTextFormatFlags(HorizontalAlignment align, int textWitdh, TableColumnHeader column)
        {
            // Left and Right get an ellipsis only when the width passed equals the column width,
            // which RenderCellLabelText passes when the column is not cut off at the rows area
            // edge. Center always gets an ellipsis.
            TextFormatFlags drawFlags = TextFormatFlags.Default;

            switch (align)
            {
                case HorizontalAlignment.Left:
                    { drawFlags = (textWitdh == column.Width) ? TextFormatFlags.EndEllipsis : TextFormatFlags.Default; }
                    break;

                case HorizontalAlignment.Right:
                    { drawFlags = (textWitdh == column.Width) ? TextFormatFlags.EndEllipsis : TextFormatFlags.Default; }
                    break;

                default:     // Center
                    { drawFlags = TextFormatFlags.EndEllipsis; }
                    break;
            }
            return drawFlags;
        }

        public void RenderCellLabelText(Graphics g, Point location,
                                            Font font, TableColumnHeader column, TableViewRow.TableViewCell cell)
        {
            //=========================
            // RENDER CELL ICONS
            //=========================
            int iconBuffer = 0;
            // The owning row supplies the selection state used for the text color.
            TableViewRow row = cell.Owner;
            // Icons come first so that iconBuffer is known before the text is placed.
            RenderCellIcon(cell, g, location, ref iconBuffer);

            string text = cell.Text;
            // Null or empty text is replaced by the cell's EmptyLabel.
            if (string.IsNullOrEmpty(text))
            {
                text = cell.EmptyLabel;
            }

            //=========================
            // RENDER TEXT
            //=========================
            Color textColor;
            // Follows the same rule as the first column: SelectedForeColor replaces only a cell
            // color that equals the control's ForeColor.
            if (row.Selected && isFocused || row.Selected && this.Editing != EnumEditStatus.NOEDIT)
            {
                textColor = OutlineViewUtility.IsEqualsColor(cell.ForeColor, this.ForeColor)
                    ? SelectedForeColor : cell.ForeColor;
            }
            else
            {
                textColor = cell.ForeColor;
            }

            Size xSize = this.GetTextSize(text, font);
            int cellY = location.Y + 1;

            int x, textY, w;
            x = textY = w = 0;
            // Vertical centering matches the first column: 1 px below the row top plus half the
            // spare height minus 1, never negative.
            textY = (int)Math.Max((rowHeight - xSize.Height) * 0.5 - 1, 0) + cellY;
            // The height is cut at the bottom of the rows area for a partly visible row.
            int textHeight = textY + rowHeight < rowsRect.Bottom ? RowHeight : rowsRect.Bottom - textY;

            Rectangle textBounds = Rectangle.Empty;
            TextFormatFlags flags = TextFormatFlags.Default;

            // Render Text
            switch (column.TextAlign)
            {
                case HorizontalAlignment.Right:
                    // x comes from GetTextAlignXOffset, with the cell's left edge added.
                    x = OutlineViewUtility.GetTextAlignXOffset(xSize, column.Width, iconBuffer,
                            column.TextAlign) + location.X;

                    // If the text's right end plus 4 px fits inside RowsRect, the full column
                    // width is used. Otherwise the overhang is taken off the text width; for
                    // example, x 500, width 80 and Right 560 give 80 - 24 = 56.
                    int from1 = x + xSize.Width + 4;
                    int to1 = this.RowsRect.Right;
                    int textWidth = (from1 <= to1 ? column.Width : xSize.Width - (x + xSize.Width + 4 - this.RowsRect.Right));
                    // The width is also capped at the column width minus iconBuffer minus 11.
                    w = Math.Min(textWidth, column.Width - iconBuffer - 11);
                    flags = GetTextFormatFlags(column.TextAlign, textWidth, column);
                    break;
                case HorizontalAlignment.Center:
                    // Centered text is measured within the space left after the icons.
                    Size areaSize = new Size(column.Width - iconBuffer, rowHeight);
                    Size textSize = this.GetTextSize(text, font, areaSize);

                    // Text wider than that space starts right after the icons and fills it.
                    // Otherwise it is centered; for example, column 120, icons 20 and text 40 give
                    // x = 40 + 20 past the left edge and w = 60.
                    x = textSize.Width > column.Width - iconBuffer ? location.X + iconBuffer : location.X + (column.Width - textSize.Width) / 2 + iconBuffer;
                    w = textSize.Width > column.Width - iconBuffer ? column.Width - iconBuffer : column.Width - (column.Width - textSize.Width) / 2 - iconBuffer;

                    flags = GetTextFormatFlags(column.TextAlign, 0, column);
                    break;
                case HorizontalAlignment.Left:
                default:
                    x = OutlineViewUtility.GetTextAlignXOffset(xSize, column.Width, iconBuffer,
                            column.TextAlign) + location.X;

                    // If the column's right end lies within RowsRect, tmp is the full width.
                    // Otherwise it is reduced by the part past the right edge. The icon space is
                    // then taken off for w.
                    int from = x + column.Width;
                    int to = this.RowsRect.Right;
                    int tmp = (from <= to ? column.Width : column.Width - (x + column.Width - this.RowsRect.Right));
                    w = tmp - iconBuffer;
                    flags = GetTextFormatFlags(column.TextAlign, tmp, column);
                    break;
            }

            // The right edge is capped at one pixel inside the column, so text never spills into
            // the next cell.
            textBounds = Rectangle.FromLTRB(x,
                                         textY,
                                         Math.Min(x + w, location.X + column.Width - 1),
                                         textY + textHeight);

            DrawText(g, text, font, textBounds, textColor, flags);
        }
        #endregion Text Formatter

        #region CheckBox
        protected virtual void RenderCheckBox(Graphics g, int x, int y,
                                              int w, int h, TableViewRow row)
        {
            // A DrawRowCheckBox handler replaces the default drawing. Its y is moved up 1 px, and
            // that moved y is also what gets recorded below.
            if (DrawRowCheckBox != null)
            {
                y--;
                DrawTableViewRowCheckBoxEventArgs ce =
                    new DrawTableViewRowCheckBoxEventArgs(g, x, y, w, h, row);

                this.DrawRowCheckBox(this, ce);
            }
            else
            {
                RenderCheckBoxImage(g, x, y, w, h, row);
            }

            // Only rows with CheckedEnable get a rectangle in checkRects.
            if (row.CheckedEnable)
            {
                checkRects.Add(new Rectangle(x, y, w, h), row);
            }
        }

        /// <summary>
        /// Chooses one of three looks: visual-style check boxes, the view's own checked and
        /// unchecked images, or classic ControlPaint boxes.
        /// </summary>
        internal static void RenderCheckBoxImage(Graphics g, int x, int y,
                                                 int w, int h, TableViewRow row)
        {
            // The view is taken from the row, so the row must belong to a TableView.
            TableView tableView = row.TableView;
            if (tableView.CanVisualStyle)
            {
                // Visual-style boxes are placed 4 px lower than y.
                Point pCheckBox = new Point(x, y + 4);
                // A disabled view always uses the disabled states. An enabled view uses them only
                // for rows whose CheckedEnable is off.
                if (tableView.Enabled)
                {
                    // We are only using Checked and Unchecked
                    // because we do not support Indeterminate States
                    // or Mixed States
                    if (row.Checked)
                    {
                        if (row.CheckedEnable)
                        {
                            CheckBoxRenderer.DrawCheckBox(g, pCheckBox, CheckBoxState.CheckedNormal);
                        }
                        else
                        {
                            CheckBoxRenderer.DrawCheckBox(g, pCheckBox, CheckBoxState.CheckedDisabled);
                        }
                    }
                    else
                    {
                        if (row.CheckedEnable)
                        {
                            CheckBoxRenderer.DrawCheckBox(g, pCheckBox, CheckBoxState.UncheckedNormal);
                        }
                        else
                        {
                            CheckBoxRenderer.DrawCheckBox(g, pCheckBox, CheckBoxState.UncheckedDisabled);
                        }
                    }
                }
                else
                {
                    if (row.Checked)
                    {
                        CheckBoxRenderer.DrawCheckBox(g, pCheckBox, CheckBoxState.CheckedDisabled);
                    }
                    else
                    {
                        CheckBoxRenderer.DrawCheckBox(g, pCheckBox, CheckBoxState.UncheckedDisabled);
                    }
                }
            }
            else
            {
                // Classic boxes are placed 2 px lower than y and use the given size.
                Rectangle r = new Rectangle(x, y + 2, w, h);
                // The custom images are used only when both are set, and they are drawn at 16×16,
                // 1 px lower than y.
                if (tableView.UnCheckedImage != null && tableView.CheckedImage != null)
                {
                    if (tableView.Enabled && row.CheckedEnable)
                    {
                        if (row.Checked)
                        {
                            g.DrawImage(tableView.CheckedImage, x, y + 1, 16, 16);
                        }
                        else
                        {
                            g.DrawImage(tableView.UnCheckedImage, x, y + 1, 16, 16);
                        }
                    }
                    else
                    {
                        if (row.Checked)
                        {
                            // In a disabled view or a row with CheckedEnable off, the image is
                            // drawn greyed.
                            ControlPaint.DrawImageDisabled(g, tableView.CheckedImage, x, y + 1, Color.Transparent);
                        }
                        else
                        {
                            ControlPaint.DrawImageDisabled(g, tableView.UnCheckedImage, x, y + 1, Color.Transparent);
                        }
                    }
                }
                else
                {
                    if (tableView.Enabled && row.CheckedEnable)
                    {
                        if (row.Checked)
                        {
                            ControlPaint.DrawCheckBox(g, r, ButtonState.Checked);
                        }
                        else
                        {
                            ControlPaint.DrawCheckBox(g, r, ButtonState.Normal);
                        }
                    }
                    else
                    {
                        // The inactive box looks the same whether the row is checked or not.
                        ControlPaint.DrawCheckBox(g, r, ButtonState.Inactive);
                    }
                }
            }
        }
        #endregion

        #endregion
    }
}
