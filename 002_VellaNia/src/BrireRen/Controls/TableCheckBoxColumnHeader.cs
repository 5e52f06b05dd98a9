/*
 * Shows a boolean cell value as a check box and toggles it when a left-button press and release
 * happen in the same row. RenderCell chooses what to draw in a fixed order: the
 * CheckedImage/UnCheckedImage pair, then two indexes into StateImageList, then a 16x16 system
 * check box. GetDrawOrgImgSize and GetDrawImgRect follow the same order, so hit-testing uses the
 * drawn rectangle. MouseDown sets the inherited editRow and a Pressed state. MouseUp reads both
 * before calling Commit with the inverted value, and MouseLeave clears them. Commit either stores
 * the value or reports the failure through the view's DataError.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms.VisualStyles;

namespace VellaNia.BrireRen.Controls
{
    /// <summary>
    /// テーブルのセル内にチェックボックスを表示します。
    /// </summary>
    public class TableCheckBoxColumnHeader : TableColumnHeader
    {
        /// <summary>
        /// Row most recently passed to UpdateCheckBoxState; it is reset to null on mouse leave.
        /// </summary>
        private object hoveredRow;

        private ImageList stateImageList;

        /// <summary>
        /// A value of -1 means no index is set. Image-list drawing is used only when both indexes
        /// are above -1 and a list is assigned.
        /// </summary>
        private int checkedImageIndex = -1;
        private int unCheckedImageIndex = -1;

        /// <summary>
        /// Used only when both images are non-null; in that case they take priority over the image
        /// list.
        /// </summary>
        private Image checkedImage;
        private Image unCheckedImage;

        /// <summary>
        /// Holds one state for the whole column, not one per row. Mouse handling sets it, and
        /// MouseUp requires a Pressed value here before toggling.
        /// </summary>
        private CheckBoxState currentCheckBoxState = CheckBoxState.UncheckedNormal;

        /// <summary>
        /// <see cref="TableCheckBoxColumnHeader" />クラスのインスタンスを初期化します。
        /// </summary>
        public TableCheckBoxColumnHeader()
        { 
        }

        /// <summary>
        /// 帯テキストで使用する画像リストのインデックスを指定して、<see cref="TableCheckBoxColumnHeader" />クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="imageIndex">帯テキストで使用する画像リストのインデックス。</param>
        public TableCheckBoxColumnHeader(int imageIndex)
            : base(imageIndex)
        {

        }

        /// <summary>
        /// 帯テキストを指定して、<see cref="TableCheckBoxColumnHeader" />クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="text">帯テキスト。</param>
        public TableCheckBoxColumnHeader(string text)
            : base(text)
        {

        }

        /// <summary>
        /// 帯テキストおよび帯テキストで使用する画像リストのインデックスを指定して、<see cref="TableCheckBoxColumnHeader" />クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="text">帯テキスト。</param>
        /// <param name="imageIndex">帯テキストで使用する画像リストのインデックス。</param>
        public TableCheckBoxColumnHeader(string text, int imageIndex)
            : base(text, imageIndex)
        {

        }

        /// <summary>
        /// 帯テキスト、帯テキストで使用する画像リストのインデックスおよび帯の幅を指定して、<see cref="TableCheckBoxColumnHeader" />クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="text">帯テキスト。</param>
        /// <param name="imageIndex">帯テキストで使用する画像リストのインデックス。</param>
        /// <param name="columnWidth">帯の幅。</param>
        public TableCheckBoxColumnHeader(string text, int imageIndex, int columnWidth)
            : base(text, imageIndex, columnWidth)
        {

        }

        /// <summary>
        /// チェック状態を表す画像のインデックスを取得または設定します。
        /// </summary>
        public int CheckedImageIndex
        {
            get
            {
                return checkedImageIndex;
            }
            set
            {
                checkedImageIndex = value;
            }
        }

        /// <summary>
        /// 非チェック状態を表す画像のインデックスを取得または設定します。
        /// </summary>
        public int UnCheckedImageIndex
        {
            get
            {
                return unCheckedImageIndex;
            }
            set
            {
                unCheckedImageIndex = value;
            }
        }

        /// <summary>
        /// 使用するイメージの配列を取得または設定します。
        /// </summary>
        public ImageList StateImageList
        {
            get
            {
                return stateImageList;
            }
            set
            {
                stateImageList = value;
            }
        }

        /// <summary>
        /// 指定された行の指定された列の逆チェックボックスが Checked であるかどうかを示す Image を取得または設定します。
        /// </summary>
        [DefaultValue(null)]
        public Image CheckedImage
        {
            get
            {
                return checkedImage;
            }
            set
            {
                checkedImage = value;
            }
        }

        /// <summary>
        /// 指定された行の指定された列の逆チェックボックスが UnChecked であるかどうかを示す Image を取得または設定します。
        /// </summary>
        [DefaultValue(null)]
        public Image UnCheckedImage
        {
            get
            {
                return unCheckedImage;
            }
            set
            {
                unCheckedImage = value;
            }
        }

        /// <summary>
        /// Returns the cell value when it is a bool and sets result to true. A non-bool value,
        /// including null, sets result to false and returns false. A null row, or an index past the
        /// row's cells, leaves result as the caller passed it.
        /// </summary>
        private bool GetCellValue(TableViewRow row, ref bool result)
        {
            bool checkedValue = false;
            if (row != null)
            {
                int index = this.Index;
                if (index < row.Cells.Count)
                {
                    TableViewRow.TableViewCell cell = row.Cells[index];
                    // DataTableの場合(または同等の)は、boolに出来る データ形式のはずなので、.Value で比較してみる
                    if (cell.Value is bool)
                    {
                        checkedValue = (bool)cell.Value;
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
            }

            return checkedValue;
        }

        /// <summary>
        /// Recomputes the column's state for a row from the pointer position. The state is Pressed
        /// when the view has mouse capture and the point is inside the image rectangle, Hot when
        /// the point is inside without capture, Normal when it is outside, and Disabled when the
        /// view is disabled. Items that are not a TableViewRow are ignored.
        /// </summary>
        private void UpdateCheckBoxState(object item, Rectangle bounds, Point position)
        {
            if (item is TableViewRow)
            {
                TableViewRow row = (TableViewRow)item;

                CheckBoxState beforeState = currentCheckBoxState;
                hoveredRow = row;
                bool resultGetCell = false;
                bool checkedValue = GetCellValue(row, ref resultGetCell);

                // The image rectangle uses the same size and placement as RenderCell, so the hit
                // area matches what is painted. Empty bounds give an empty rectangle that contains
                // no point, so the result is Normal or Disabled.
                Size imgSize = GetDrawOrgImgSize(checkedValue);
                Rectangle drawImgRect = (bounds == Rectangle.Empty) ? Rectangle.Empty : GetDrawImgRect(bounds, imgSize.Width, imgSize.Height);
                if (this.View.Enabled)
                {
                    if (drawImgRect.Contains(position))
                    {
                        if (this.View.Capture)
                        {
                            currentCheckBoxState = checkedValue ? CheckBoxState.CheckedPressed : CheckBoxState.UncheckedPressed;
                        }
                        else
                        {
                            currentCheckBoxState = checkedValue ? CheckBoxState.CheckedHot : CheckBoxState.UncheckedHot;
                        }
                    }
                    else
                    {
                        currentCheckBoxState = checkedValue ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal;
                    }
                }
                else
                {
                    currentCheckBoxState = checkedValue ? CheckBoxState.CheckedDisabled : CheckBoxState.UncheckedDisabled;
                }
                // Repaints the cell only when the state has actually changed.
                if (beforeState != currentCheckBoxState)
                {
                    View.Invalidate(bounds);
                }
            }
        }

        /// <summary>
        /// Returns the state used for painting. It is Disabled when the view is disabled or when
        /// the row, this column or the cell is read-only, and Normal otherwise. It never returns
        /// Hot or Pressed, and a null row gives UncheckedNormal.
        /// </summary>
        private CheckBoxState GetCheckBoxState(TableViewRow row)
        {
            CheckBoxState boxState = CheckBoxState.UncheckedNormal;
            if (row != null)
            {
                bool result = false;
                bool checkedValue = GetCellValue(row, ref result);
                int index = this.Index;
                if (!View.Enabled || (row.ReadOnly || this.ReadOnly || ((row.Cells.Count > index) && row.Cells[index].ReadOnly)))
                {
                    boxState = checkedValue ? CheckBoxState.CheckedDisabled: CheckBoxState.UncheckedDisabled;
                }
                else
                {
                    boxState = checkedValue ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal;
                }
            }

            return boxState;
        }

        /// <summary>
        /// Maps to a ControlPaint ButtonState for drawing without visual styles. Hot states map the
        /// same way as Normal, Disabled adds Inactive, and Pressed adds Pushed.
        /// </summary>
        private ButtonState GetButtonState(CheckBoxState state)
        {
            ButtonState buttonState = ButtonState.Normal;
            switch (state)
            {
                case CheckBoxState.CheckedDisabled:
                    buttonState = ButtonState.Checked | ButtonState.Inactive;
                    break;
                case CheckBoxState.CheckedHot:
                    buttonState = ButtonState.Checked;
                    break;
                case CheckBoxState.CheckedNormal:
                    buttonState = ButtonState.Checked;
                    break;
                case CheckBoxState.CheckedPressed:
                    buttonState = ButtonState.Checked | ButtonState.Pushed;
                    break;
                case CheckBoxState.UncheckedDisabled:
                    buttonState = ButtonState.Inactive;
                    break;
                case CheckBoxState.UncheckedHot:
                    buttonState = ButtonState.Normal;
                    break;
                case CheckBoxState.UncheckedNormal:
                    buttonState = ButtonState.Normal;
                    break;
                case CheckBoxState.UncheckedPressed:
                    buttonState = ButtonState.Pushed;
                    break;
            }
            return buttonState;
        }

        /// <exclude />
        public override OutlineViewInternal.EnumEditStatus Edit(TableViewRow source, Rectangle bounds, bool readOnly, string displayText, bool cellIsVisible, params int[] valueIndexes)
        {
            // A non-None status from the base is passed through; otherwise the column reports
            // itself as Editing.
            OutlineViewInternal.EnumEditStatus outlineStatus = base.Edit(source, bounds, readOnly, displayText, cellIsVisible, valueIndexes);

            if (outlineStatus != OutlineViewInternal.EnumEditStatus.None)
            {
                return outlineStatus;
            }

            return OutlineViewInternal.EnumEditStatus.Editing;
        }

        /// <exclude />
        protected internal override void MouseDown(MouseEventArgs e, TableViewRow row)
        {
            base.MouseDown(e, row);
            // If CanEdit is false, or the begin-edit call returns false, editRow is cleared so
            // that the next MouseUp cannot toggle.
            bool isFixed = this.CanEdit(row);
            if (isFixed)
            {
                SetEditRow(row);
                int index = this.Index;
                // The begin-edit notification goes through the view with this column's cell; only
                // a true result keeps editRow and updates the state.
                if (View.raise_BeginCellEdit(editRow.Cells[index]))
                {
                    // When the view holds capture and the press is on the image, this sets the
                    // Pressed state that MouseUp requires.
                    UpdateCheckBoxState(row, View.GetCellBounds(row, index), e.Location);
                    View.Editing = OutlineViewInternal.EnumEditStatus.Editing;
                }
                else
                {
                    SetEditRow(null);
                }
            }
            else
            {
                SetEditRow(null);
            }
        }

        /// <exclude />
        protected internal override void MouseMove(MouseEventArgs e, TableViewRow row)
        {
            base.MouseMove(e, row);
        }

        /// <exclude />
        protected internal override void MouseUp(MouseEventArgs e, TableViewRow row)
        {
            // A toggle needs all of the following: editRow set, a valid index, CanEdit true, a
            // single left click with X strictly between the column's left and right edges, the
            // release on the same row as the press, a Pressed state, and a bool cell value.
            int index = this.Index;
            if (editRow != null && index >= 0 && index < editRow.Cells.Count)
            {
                bool isFixed = this.CanEdit(row);
                if (isFixed)
                {
                    Rectangle bounds = this.Bounds;
                    // Example: for column Bounds X=50, Right=70, a release at X=50 or X=70 fails
                    // and one at X=51 passes.
                    if (e.Button == System.Windows.Forms.MouseButtons.Left && e.Clicks == 1 && e.X > bounds.X && e.X < bounds.Right && object.Equals(row, editRow))
                    {
                        if (currentCheckBoxState == CheckBoxState.CheckedPressed || currentCheckBoxState == CheckBoxState.UncheckedPressed)
                        {
                            bool result = false;
                            bool checkedValue = GetCellValue(row, ref result);
                            if (result)
                            {
                                // Commit stores the inverted value, and EditEnd is then called
                                // with a CancelEventArgs that is not cancelled.
                                Commit(!checkedValue);
                                EditEnd(this, new System.ComponentModel.CancelEventArgs(false));
                            }
                        }
                    }
                }
                // The state is then recomputed from the release position and the current capture.
                if (row != null)
                {
                    UpdateCheckBoxState(row, this.View.GetCellBounds(row, index), e.Location);
                }
            }
            // Editing is reset even when no toggle happened, and the base handler runs last.
            if (View.Editing != OutlineViewInternal.EnumEditStatus.None)
            {
                View.Editing = OutlineViewInternal.EnumEditStatus.None;
            }
            base.MouseUp(e, row);
        }

        /// <exclude />
        protected internal override void MouseLeave(EventArgs e)
        {
            // Recomputing with empty bounds drops any Hot or Pressed state; clearing editRow
            // afterwards stops a later release from toggling.
            base.MouseLeave(e);
            if (editRow != null)
            {
                UpdateCheckBoxState(editRow, Rectangle.Empty, Point.Empty);
                SetEditRow(null);
            }
            hoveredRow = null;
        }

		/// <exclude />
		protected bool Commit(object newValue)
		{
            // ConvertEditedCellValue runs first, and the value is written with SetColumnValueAtRow
            // only if that call throws nothing.
            bool result = true;
			// InitialValueRestoration is the context for ScanExeption and InvalidCastException;
			// NullReferenceException, ArgumentException and any other exception use Commit.
			TableViewDataErrorContexts context = TableViewDataErrorContexts.InitialValueRestoration;
			Exception exception = null;
			try
			{
                ConvertEditedCellValue(editRow, newValue);
			}

			catch (VellaNia.BrireRen.Utilities.ScanExeption se)
			{
				exception = se;
			}

			catch (System.InvalidCastException iCE)
			{
				context = TableViewDataErrorContexts.InitialValueRestoration;
				exception = iCE;
			}
			catch (System.NullReferenceException nruE)
			{
				context = TableViewDataErrorContexts.Commit;
				exception = nruE;
			}
			catch (System.ArgumentException argE)
			{
				context = TableViewDataErrorContexts.Commit;
				exception = argE;
			}
			catch (Exception e)
			{
				context = TableViewDataErrorContexts.Commit;
				exception = e;
			}

			if (exception != null)
			{
                // The error is reported for editRow alone, at this column, together with the
                // rejected value, and the method then returns false.
                TableViewDataErrorEventArgs dee =
                    new TableViewDataErrorEventArgs(exception, new TableViewRow[] { editRow }, this.Index, newValue, 0, context);
				View.raise_DataError(dee);
                result = false;
			}
            else
            {
                // セルの値を更新
                SetColumnValueAtRow(editRow, newValue);
            }
			// Editing is reset whether or not the conversion succeeded.
			if (View.Editing != OutlineViewInternal.EnumEditStatus.None)
			{
				View.Editing = OutlineViewInternal.EnumEditStatus.None;
			}

            return result;
		}

        /// <exclude />
        public override bool RenderCell(Graphics g, Rectangle bounds, TableViewRow row)
        {
            // The state comes from GetCheckBoxState, so painting shows only the Normal or Disabled
            // forms. Non-bool cell values draw nothing, and true is still returned.
            CheckBoxState state = GetCheckBoxState(row);

            bool checkedValue = false;
            bool resultGetCell = false;
            checkedValue = GetCellValue(row, ref resultGetCell);

            if (resultGetCell)
            {

                // The image pair is chosen by the checked half of the state, while the image-list
                // branch is chosen by the cell value.
                if (checkedImage != null && unCheckedImage != null)
                {
                    Image drawImage = null;
                    switch (state)
                    {
                        case CheckBoxState.CheckedNormal:
                        case CheckBoxState.CheckedHot:
                        case CheckBoxState.CheckedPressed:
                        case CheckBoxState.CheckedDisabled:
                            drawImage = checkedImage;
                            break;
                        case CheckBoxState.UncheckedDisabled:
                            drawImage = unCheckedImage;
                            break;
                        default:
                            drawImage = unCheckedImage;
                            break;
                    }
                    DrawImageButton(g, bounds, drawImage, state);
                }
                else if (checkedImageIndex > -1 && unCheckedImageIndex > -1 && stateImageList != null)
                {
                    Image img = stateImageList.Images[checkedValue ? checkedImageIndex : unCheckedImageIndex];
                    DrawImageButton(g, bounds, img, state);
                }
                else
                {
                    // デフォルトのチェックボックスを表示
                    Rectangle drawBounds = GetDrawImgRect(bounds, 16, 16);

                    // With visual styles, the 16x16 box is drawn at the rectangle's corner moved
                    // down 2 pixels; without them, ControlPaint draws it in the rectangle itself.
                    if (View != null && View.CanVisualStyle)
                    {
                        CheckBoxRenderer.DrawCheckBox(g, new Point(drawBounds.X, drawBounds.Y + 2), state);
                    }
                    else
                    {
                        ControlPaint.DrawCheckBox(g, drawBounds, GetButtonState(state));
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 指定されたセル内に、指定された状態でイメージを描画します。
        /// </summary>
        /// <param name="g">描画に使う<see cref="Graphics" />。</param>
        /// <param name="rectangle">描画先の四角形。</param>
        /// <param name="image">描画するイメージ。</param>
        /// <param name="state">表示イメージの状態。</param>
        protected void DrawImageButton(Graphics g, Rectangle rectangle, Image image, CheckBoxState state)
        {
            // Disabled states draw a copy of the image scaled to the target rectangle and grayed
            // against the Control system color. Other states draw the image stretched into the
            // rectangle.
            Rectangle drawBounds = GetDrawImgRect(rectangle, image.Width, image.Height);

            if (state == CheckBoxState.UncheckedDisabled || state == CheckBoxState.CheckedDisabled)
            {
                Bitmap disabledBm = new Bitmap(image, drawBounds.Width, drawBounds.Height);

                ControlPaint.DrawImageDisabled(g, disabledBm, drawBounds.X, drawBounds.Y, SystemColors.Control);
            }
            else
            {
                g.DrawImage(image, drawBounds);
            }
        }

        /// <summary>
        /// Follows the same order as RenderCell and returns the unscaled size: the image pair
        /// first, then the list image, then 16x16.
        /// </summary>
        private Size GetDrawOrgImgSize(bool Checked)
        {
            Size imgSize = Size.Empty;
            if (checkedImage != null && unCheckedImage != null)
            {
                Image img = null;
                if (Checked)
                {
                    img = checkedImage;
                }
                else
                {
                    img = unCheckedImage;
                }
                imgSize = img.Size;
            }
            else if (checkedImageIndex > -1 && unCheckedImageIndex > -1 && stateImageList != null)
            {
                Image img = stateImageList.Images[Checked ? checkedImageIndex : unCheckedImageIndex];
                imgSize = img.Size;
            }
            else
            {
                // デフォルトのチェックボックスを表示
                imgSize.Width = 16;
                imgSize.Height = 16;
            }
            return imgSize;
        }

        private Rectangle GetDrawImgRect(Rectangle CellBounds, int imgWidth, int imgHeight)
        {
            Rectangle drawBounds = Rectangle.Empty;
            
            // Images taller than 16 pixels are scaled so their height becomes 16, keeping the
            // aspect ratio; an image 24 wide and 32 tall is drawn 12x16.
            double imgScale = (16 < imgHeight) ? 16.0 / imgHeight : 1.0;
            // In cells taller than 16 pixels the image is centered vertically using its unscaled
            // height. For example, a cell with Y=0, Height=24 and a 12-pixel image gives a top of
            // 6. Shorter cells place the image at the cell top.
            int imgTop = (CellBounds.Height > 16) ? CellBounds.Y + (CellBounds.Height - imgHeight) / 2 : CellBounds.Y;
            // Horizontal placement follows TextAlign with a 4-pixel margin. Center, and any other
            // value, centers the image but never closer than 4 pixels to the left edge. For
            // example, a cell with X=0, Width=20 and a 16-pixel image gives X=2, which is moved to
            // 4.
            switch (TextAlign)
            {
                case HorizontalAlignment.Left:
                    drawBounds = new Rectangle(CellBounds.X + 4, imgTop, (int)(imgWidth * imgScale), (int)(imgHeight * imgScale));
                    break;
                case HorizontalAlignment.Right:
                    drawBounds = new Rectangle((int)(CellBounds.X + CellBounds.Width - (imgWidth * imgScale) - 4), imgTop, (int)(imgWidth * imgScale), (int)(imgHeight * imgScale));
                    break;
                case HorizontalAlignment.Center:
                default:
                    drawBounds = new Rectangle((int)(CellBounds.X + (CellBounds.Width - imgWidth * imgScale) / 2), imgTop, (int)(imgWidth * imgScale), (int)(imgHeight * imgScale));
                    if (drawBounds.X < CellBounds.X + 4)
                    { drawBounds.X = CellBounds.X + 4; }
                    break;
            }

            return drawBounds;
        }
    }
}
