/*
 * Draws a rounded, gradient-filled button with a downward triangle in each cell of a column,
 * places the cell's text beside it, and raises Click when a mouse press and release both land in
 * the same cell. RenderCell calls RenderButtonIcon, which takes its outline from GetRoundRect and
 * its triangle from GetSelectButtonPath, and then narrows the bounds for the label. ButtonAlign
 * decides which side the button sits on. Colors come from a TableButtonAppearance owned by the
 * header, which the designer edits through TableButtonAppearanceConverter. MouseDown must run
 * before MouseUp, because it records the press point that MouseUp tests.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace VellaNia.BrireRen.Controls
{
    /// <summary>
    /// テーブルのセル内にボタンを表示する機能を追加したヘッダです。
    /// </summary>
    public class TableButtonColumnHeader : TableColumnHeader
    {
        private ImageList stateImageList;
        /// <summary>
        /// Only MiddleRight puts the button at the right end of the cell; every other value puts it
        /// at the left, both in RenderButtonIcon and in the label offset applied by RenderCell.
        /// </summary>
        private ContentAlignment buttonAlign = ContentAlignment.MiddleRight;
        /// <summary>
        /// Backing delegate for Click, which the event accessors update without a lock.
        /// </summary>
        private EventHandler clickHandler;
        /// <summary>
        /// Created in every constructor with this header as owner and exposed read-only, so the
        /// designer edits its members in place rather than replacing it.
        /// </summary>
        readonly private TableButtonAppearance buttonAppearance;

        /// <summary>
        /// Client point of the last press, compared with the cell bounds on release; it stays
        /// Point.Empty until the first press.
        /// </summary>
        private Point mouseDownPoint = Point.Empty;

        /// <summary>
        /// <see cref="TableButtonColumnHeader" />クラスのインスタンスを初期化します。
        /// </summary>
        public TableButtonColumnHeader()
        {
            // Every constructor creates its own appearance instance, and because the field is
            // readonly a constructor is the only place it can be set.
            buttonAppearance = new TableButtonAppearance(this);
        }

        /// <summary>
        /// 帯テキストで使用する画像リストのインデックスを指定して、<see cref="TableButtonColumnHeader" />クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="imageIndex">帯テキストで使用する画像リストのインデックス。</param>
        public TableButtonColumnHeader(int imageIndex)
            : base(imageIndex)
        {
            buttonAppearance = new TableButtonAppearance(this);
        }

        /// <summary>
        /// 帯テキストを指定して、<see cref="TableButtonColumnHeader" />クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="text">帯テキスト。</param>
        public TableButtonColumnHeader(string text)
            : base(text)
        {
            buttonAppearance = new TableButtonAppearance(this);
        }

        /// <summary>
        /// 帯テキストおよび帯テキストで使用する画像リストのインデックスを指定して、<see cref="TableButtonColumnHeader" />クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="text">帯テキスト。</param>
        /// <param name="imageIndex">帯テキストで使用する画像リストのインデックス。</param>
        public TableButtonColumnHeader(string text, int imageIndex)
            : base(text, imageIndex)
        {
            buttonAppearance = new TableButtonAppearance(this);
        }

        /// <summary>
        /// 帯テキスト、帯テキストで使用する画像リストのインデックスおよび帯の幅を指定して、<see cref="TableButtonColumnHeader" />クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="text">帯テキスト。</param>
        /// <param name="imageIndex">帯テキストで使用する画像リストのインデックス。</param>
        /// <param name="columnWidth">帯の幅。</param>
        public TableButtonColumnHeader(string text, int imageIndex, int columnWidth)
            : base(text, imageIndex, columnWidth)
        {
            buttonAppearance = new TableButtonAppearance(this);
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
        /// テーブルのセル内のボタンの配置位置を取得または設定します。
        /// </summary>
        [DefaultValue(typeof(ContentAlignment), "MiddleRight")]
        public ContentAlignment ButtonAlign
        {
            get
            {
                return buttonAlign;
            }
            set
            {
                buttonAlign = value;
            }
        }

        /// <summary>
        /// ボタンの外観を取得します。
        /// </summary>
        /// <value>ボタンの外観。</value>
        [
        Browsable(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Category("表示")
        ]
        public TableButtonAppearance ButtonAppearance
        {
            get { return buttonAppearance; }
        }

        /// <summary>
        /// セル内のボタンがクリックされたときに発生します。
        /// </summary>
        public event EventHandler Click
        {
            add
            {
                EventHandler invocationList = clickHandler;
                EventHandler combinedDelegate;

                // This is a compare-and-swap loop: it combines the handler into the snapshot and
                // publishes the result only if clickHandler still holds that snapshot; otherwise
                // it retries with the value another thread stored in the meantime.
                do
                {
                    combinedDelegate = invocationList;
                    var newDelegate =
                        (EventHandler)Delegate.Combine(combinedDelegate, value);
                    invocationList = System.Threading.Interlocked.CompareExchange(ref clickHandler, newDelegate, combinedDelegate);
                } while ((object)invocationList != (object)combinedDelegate);
            }

            remove
            {
                EventHandler invocationList = clickHandler;
                EventHandler combinedDelegate;

                // This uses the same retry loop as add but with Delegate.Remove. Removing a
                // handler that is not subscribed leaves the list as it is, and removing the last
                // one leaves null.
                do
                {
                    combinedDelegate = invocationList;
                    var newDelegate =
                        (EventHandler)Delegate.Remove(combinedDelegate, value);
                    invocationList = System.Threading.Interlocked.CompareExchange(ref clickHandler, newDelegate, combinedDelegate);
                } while ((object)invocationList != (object)combinedDelegate);
            }
        }

        /// <summary>
        /// <see cref="Click" />イベントを発生させます。
        /// </summary>
        /// <param name="e">
        /// イベント データを格納している<see cref="EventArgs" />。
        /// </param>
        protected virtual void OnClick(EventArgs e)
        {
            // Raised with this header as sender; nothing happens when no handler is subscribed.
            if (clickHandler != null)
            {
                clickHandler(this, e);
            }
        }

        /// <exclude />
        protected internal override void MouseDown(MouseEventArgs e, TableViewRow row)
        {
            // Recorded so that MouseUp can tell whether the press began in the same cell as the
            // release.
            mouseDownPoint = e.Location;
            base.MouseDown(e, row);
        }

        /// <exclude />
        protected internal override void MouseUp(MouseEventArgs e, TableViewRow row)
        {
            // The base handler runs first and the click test second, so Click handlers run after
            // the base release handling.
            base.MouseUp(e, row);
            // A release in the cell where the press began is a click on its button.
            Rectangle cellBounds = row != null ? this.View.GetCellBounds(row, this.Index) : Rectangle.Empty;
            // With a null row the bounds are Rectangle.Empty, which contains no point, so no Click
            // is raised. A drag that starts in one cell and ends in another raises none either.
            if (cellBounds.Contains(mouseDownPoint) && cellBounds.Contains(e.Location))
                OnClick(EventArgs.Empty);
        }

        /// <exclude />
        public override bool RenderCell(Graphics g, Rectangle bounds, TableViewRow row)
        {

            // An Index of -1, or an index past the row's cells, draws nothing, but true is still
            // returned.
            int index = this.Index;
            if (index != -1 && index < row.Cells.Count)
            {

                TableViewRow.TableViewCell cell = row.Cells[index];
                // The button is painted over the full cell before the bounds are adjusted for the
                // label.
                RenderButtonIcon(g, bounds);
                // The label area is moved down one pixel and then narrowed so the text does not
                // overlap the button.
                bounds.Y += 1;
                // Example: for bounds X=100, Width=80, right alignment gives a label area of
                // X=100, Width=63, and any other alignment gives X=118, Width=62.
                if (buttonAlign == ContentAlignment.MiddleRight)
                {
                    bounds.Width -= 17;
                }
                else
                {
                    bounds.X += 18;
                    bounds.Width -= 18;
                }
                // A null value skips the label, but the button has already been drawn.
                if (cell.Value != null)
                {
                    RenderCellLabel(g, bounds, cell);
                }
            }
            return true;
        }

        /// <summary>
        /// ボタンのアイコン画像を描画します。
        /// </summary>
        /// <param name="g">描画する際に使用する Graphics</param>
        /// <param name="bounds">描画する図形の範囲を示す Rectangle</param>
        protected virtual void RenderButtonIcon(Graphics g, Rectangle bounds)
        {

            // Anti-aliasing is switched on for the rounded outline and the triangle, and is set
            // back to Default at the end.
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // Example: bounds (0,0,80,20) become drawBounds (1,0,77,18) once Inflate takes a pixel
            // from each side and the width and height are trimmed.
            Rectangle drawBounds = bounds;
            drawBounds.Inflate(-1, 0);
            drawBounds.Width -= 1;
            drawBounds.Height -= 2;

            // The arrow area is a square as tall as drawBounds. In the example it is (60,0,18,18)
            // when right-aligned and (1,0,18,18) otherwise.
            Rectangle arrowBounds = new Rectangle((buttonAlign == ContentAlignment.MiddleRight) ? (drawBounds.X + drawBounds.Width - drawBounds.Height) : drawBounds.X, drawBounds.Y, drawBounds.Height, drawBounds.Height);

            // Cells too small for a visible button draw nothing. The check comes after arrowBounds
            // is computed but before any painting.
            if ((drawBounds.Width <= 2) || (drawBounds.Height <= 2))
            {
                return;
            }
            GraphicsPath roundRrectangle = GetRoundRect(drawBounds, 2);

            // Fills a vertical gradient from GradientColor at the top to BackColor at the bottom.
            using (Brush brush = new LinearGradientBrush(drawBounds, buttonAppearance.GradientColor, buttonAppearance.BackColor, LinearGradientMode.Vertical))
            {
                g.FillPath(brush, roundRrectangle);
            }
            using (Pen pen = new Pen(buttonAppearance.BorderColor))
            {
                g.DrawPath(pen, roundRrectangle);
                // This line is drawn along the left edge of the arrow square, from its top to its
                // bottom.
                g.DrawLine(pen, arrowBounds.Location, new Point(arrowBounds.X, arrowBounds.Bottom));
            }
            using (Brush brush = new SolidBrush(buttonAppearance.BorderColor))
            {
                // Shrinking by 4 on each side and moving down 1 turns the example square
                // (60,0,18,18) into (64,5,10,10), which is the box for the triangle.
                arrowBounds.Inflate(-4, -4);
                arrowBounds.Y += 1;

                Point[] points = GetSelectButtonPath(arrowBounds);

                g.FillPolygon(brush, points, FillMode.Winding);
            }

            g.SmoothingMode = SmoothingMode.Default;
        }

        /// <summary>
        /// Builds a closed path clockwise from the top-left corner. Each corner is a 90-degree arc
        /// inside a square of side radius*2, and straight edges join the arcs. RenderButtonIcon
        /// passes radius 2, so each corner arc spans a 4x4 box.
        /// </summary>
        private GraphicsPath GetRoundRect(Rectangle rect, int radius)
        {
            GraphicsPath gp = new GraphicsPath();
            gp.StartFigure();

            gp.AddArc(rect.Left, rect.Top, radius * 2, radius * 2, 180, 90);
            gp.AddLine(rect.Left + radius, rect.Top, rect.Right - radius, rect.Top);

            gp.AddArc(rect.Right - radius * 2, rect.Top, radius * 2, radius * 2, 270, 90);
            gp.AddLine(rect.Right, rect.Top + radius, rect.Right, rect.Bottom - radius);

            gp.AddArc(rect.Right - radius * 2, rect.Bottom - radius * 2, radius * 2, radius * 2, 0, 90);
            gp.AddLine(rect.Right - radius, rect.Bottom, rect.Left + radius, rect.Bottom);

            gp.AddArc(rect.Left, rect.Bottom - radius * 2, radius * 2, radius * 2, 90, 90);
            gp.AddLine(rect.Left, rect.Bottom - radius, rect.Left, rect.Top + radius);

            gp.CloseFigure();

            return gp;
        }

        /// <summary>
        /// プルダウン部分のパスを取得します。
        /// </summary>
        /// <param name="bounds">ボタンの論理ディスプレイ領域。</param>
        private Point[] GetSelectButtonPath(Rectangle bounds)
        {
            Point[] points = new Point[3];
            // The triangle's depth is the box width times the sine of a fixed constant, truncated
            // to an integer, so it grows with the width and not with the box height.
            int heightShift = (int)(Math.Sin(1.0471870962087246) * bounds.Width);
            // The points are top-left, top-right, and an apex centered horizontally below them,
            // which forms a downward arrow. For the box (64,5,10,10) the apex X is 69.
            points[0].X = bounds.X;
            points[0].Y = bounds.Y;
            points[1].X = bounds.Right;
            points[1].Y = bounds.Y;
            points[2].X = bounds.X + (int)(bounds.Width * 0.5F);
            points[2].Y = bounds.Y + heightShift;
            return points;
        }
    }

    /// <summary>
    /// テーブルのセル内のボタンの外観を表します。
    /// </summary>
    [TypeConverter(typeof(TableButtonAppearanceConverter))]
    public class TableButtonAppearance : IDisposable
    {
        /// <summary>
        /// Back reference to the header that created this appearance; only the internal constructor
        /// sets it.
        /// </summary>
        private TableButtonColumnHeader owner;

        /// <summary>
        /// These defaults hold until code or the designer sets new colors; RenderButtonIcon reads
        /// the current values on every paint.
        /// </summary>
        private Color backColor = Color.DarkGray;
        private Color gradientColor = Color.LightGray;
        private Color borderColor = Color.DimGray;
        private int roundedConerSize = 3;

        internal TableButtonAppearance(TableButtonColumnHeader owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// テーブルのセル内のボタンの背景色を取得または設定します。
        /// </summary>
        /// <remarks>
        /// ボタンのグラデーションエンド色を指定します。
        /// </remarks>
        [ApplicableToTableButton]
        public Color BackColor
        {
            get
            {
                return backColor;
            }
            set
            {
                backColor = value;
            }
        }

        /// <summary>
        /// テーブルのセル内のボタンの背景色を取得または設定します。
        /// </summary>
        /// <remarks>
        /// ボタンのグラデーションスタート色を指定します。
        /// </remarks>
        [ApplicableToTableButton]
        public Color GradientColor
        {
            get
            {
                return gradientColor;
            }
            set
            {
                gradientColor = value;
            }
        }

        /// <summary>
        /// テーブルのセル内のボタンの枠線の色を取得または設定します。
        /// </summary>
        [ApplicableToTableButton]
        public Color BorderColor
        {
            get
            {
                return borderColor;
            }
            set
            {
                borderColor = value;
            }
        }

        /// <summary>
        /// コントロールの角丸サイズを取得または設定します。
        /// </summary>
        /// <value>コントロールの角丸サイズ。</value>
        [
        Description("コントロールの角丸サイズを示します。"),
        NotifyParentProperty(true),
        ApplicableToTableButton,
        DefaultValue(3)
        ]
        public int RoundedConerSize
        {
            get { return roundedConerSize; }
            set
            {
                if (roundedConerSize != value)
                {
                    roundedConerSize = value;
                }
            }
        }

        #region IDisposable メンバ

        /// <summary>
        /// TableButtonAppearanceによって使われているすべてのリソースを 破棄します。
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Dispose()
        {
        }

        #endregion
    }

    /// <summary>
    /// Marker attribute placed on the appearance properties so that property lists can be filtered
    /// by it.
    /// </summary>
    internal sealed class ApplicableToTableButtonAttribute : Attribute
    {
    }

    /// <summary>
    /// Expandable converter that lets a property grid show TableButtonAppearance as a nested set of
    /// properties.
    /// </summary>
    internal class TableButtonAppearanceConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// Converting to string returns an empty string, so a collapsed appearance entry shows no
        /// summary text; other target types go to the base converter.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return string.Empty;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // When the descriptor context's instance is a WinForms Button, an
            // ApplicableToTableComboBoxAttribute is appended to the requested attributes, and
            // TypeDescriptor then returns only the properties that match the filter.
            if (context != null &&
                context.Instance is System.Windows.Forms.Button)
            {
                var attrs = new Attribute[attributes.Length + 1];
                attributes.CopyTo(attrs, 0);
                attrs[attributes.Length] = new ApplicableToTableComboBoxAttribute();
                attributes = attrs;
            }
            return TypeDescriptor.GetProperties(value, attributes);
        }
    }
}
