/*
 * Draws a running number in each row's cell for this column instead of the cell's own text.
 * RenderCell finds the row's cell at this column's Index and draws nothing if that cell's text is
 * empty. Otherwise it adds StartNumber to the row index, formats the result with CellFormat if one
 * is set, and picks a text color. It then builds a text rectangle from TextAlign and the column
 * width and hands the drawing to the view's DrawText.
 */
using VellaNia.BrireRen.Controls.OutlineViewInternal;

namespace VellaNia.BrireRen.Controls
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Drawing.Design;

    public class TableSequentialNumberColumnHeader : TableColumnHeader {
        /// <summary>
        /// 連番の開始位置
        /// </summary>
        private int startNumber = 0;
        /// <summary>
        /// An empty format makes RenderCell fall back to the plain ToString of the number.
        /// </summary>
        private string cellFormat = string.Empty;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TableSequentialNumberColumnHeader() : base() { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="imageIndex"></param>
        public TableSequentialNumberColumnHeader(int imageIndex) : base(imageIndex) { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="text"></param>
        public TableSequentialNumberColumnHeader(string text) : base(text) { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="text"></param>
        /// <param name="imageIndex"></param>
        public TableSequentialNumberColumnHeader(string text, int imageIndex) : base(text, imageIndex) { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="text"></param>
        /// <param name="imageIndex"></param>
        /// <param name="columnWidth"></param>
        public TableSequentialNumberColumnHeader(string text, int imageIndex, int columnWidth) : base(text, imageIndex, columnWidth) { }

        /// <summary>
        /// Cellに表示するインデックスの表示フォーマットを取得または設定します。
        /// </summary>
        [Description("Cellに表示するインデックスの表示フォーマットを取得または設定します。")]
        [DefaultValue("")]
        public string CellFormat {
            get { return (this.cellFormat); }
            set { this.cellFormat = value; }
        }

        /// <summary>
        /// 連番表示をするときの開始番号を取得または設定します
        /// </summary>
        [Description("連番表示をするときの開始番号を取得または設定します")]
        [DefaultValue("0")]
        public int StartNumber {
            get { return (this.startNumber); }
            set { this.startNumber = value; }
        }

        public override bool RenderCell(Graphics g, Rectangle bounds, TableViewRow row) {
            Rectangle r;
            Size size;
            // Index is -1 when the column is not placed in a view, and a row may have fewer cells
            // than columns, so both cases are checked before the cell is read.
            int end = this.Index;

            if((end != -1) && (end < row.Cells.Count)) {
                TableViewRow.TableViewCell c = row.Cells[end];
                // The cell's text is never drawn; it only decides whether a number appears at all.
                if(string.IsNullOrEmpty(c.Text) == false) {
                    // For example, row index 0 with StartNumber 1 gives 1, so numbering starts at
                    // one.
                    int index = row.Index + this.startNumber;
                    // CellFormat is a composite format with the number as argument 0, so "{0:000}"
                    // turns 1 into "001".
                    string text = (!string.IsNullOrEmpty(this.CellFormat)) ? (string.Format(this.CellFormat, index)) : (index.ToString());

                    Font font = c.Font;
                    // A selected cell that uses the view's default fore color switches to the
                    // view's selected fore color, while a cell with its own color keeps that color
                    // even when selected.
                    Color tc = IsSelectedCell(c) ? (OutlineViewUtility.IsEqualsColor(c.ForeColor, this.View.ForeColor) ? this.View.SelectedForeColor : c.ForeColor) : c.ForeColor;

                    Size tsize = this.View.GetTextSize(text, font);

                    int tx = 0;
                    // Centers the text vertically and moves it up one pixel: a row 20 high with
                    // text 14 high gives (20-14)*0.5-1 = 2, plus bounds.Y. Text taller than the
                    // row is clamped to the top.
                    int ty = (int)(Math.Max(((bounds.Height - tsize.Height) * 0.5d) - 1d, 0d)) + bounds.Y;
                    int width = 0;
                    int height = bounds.Height;

                    TextFormatFlags flags = TextFormatFlags.Default;
                    switch(this.TextAlign) {
                        case HorizontalAlignment.Left:
                            // Left alignment starts 4 px in and uses the full column width,
                            // trimming long text with an ellipsis.
                            tx = bounds.X + 4;
                            width = this.Width;
                            flags = TextFormatFlags.EndEllipsis;
                            break;

                        case HorizontalAlignment.Right:
                            // Right alignment starts 8 px in and narrows the width by 11 px, so
                            // the right-aligned text stays clear of the column's right edge.
                            tx = bounds.X + 4 + 4;
                            width = this.Width - 11;
                            flags = TextFormatFlags.EndEllipsis | TextFormatFlags.Right;
                            break;

                        default:
                            // For centered text, with Width 100 and a measured width of 30, tx is
                            // bounds.X+35 and the width is 65. Text wider than the column starts
                            // at bounds.X and uses the full width, where the ellipsis trims it.
                            size = this.View.GetTextSize(text, font, new Size(this.Width, bounds.Height));
                            tx = (size.Width > this.Width) ? (bounds.X) : (bounds.X + ((this.Width - size.Width) / 2));
                            width = (size.Width > this.Width) ? (this.Width) : (this.Width - ((this.Width - size.Width) / 2));
                            flags = TextFormatFlags.EndEllipsis;
                            break;
                    }

                    r = Rectangle.FromLTRB(tx, ty, tx + width, ty + height);
                    this.View.DrawText(g, text, font, r, tc, flags);
                }
            }
            // The result is true whether or not a number was drawn.
            return (true);
        }
    }
}
