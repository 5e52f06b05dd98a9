/*
 * Holds the colors, border width and corner size used to paint a flat scroll bar owned by a
 * RichScrollBar, and draws its parts on request. Each setter that changes a value rebuilds the
 * matching cached brush or pen where there is one, and calls owner.Invalidate() so the control
 * repaints; BackColor is also copied to the owner. The drawing methods take a Graphics and bounds
 * from the owner's painting code: the background is a border-colored fill with an inset back fill,
 * an arrow button is composed in an offscreen bitmap and then copied, and a thumb is two nested
 * rectangles with a tint when pressed. DrawRect is the shared shape primitive, and Dispose
 * releases cached brushes and the pen unless they are shared stock instances.
 * ApplicableToScrollBarAttribute, at the end, is a marker with no members.
 */
namespace VellaNia.BrireRen.Controls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;

    /// <summary>
    /// フラットスタイルをサポートしたコントロールのためのアピアランスを定義します。
    /// </summary>
    [TypeConverter(typeof(FlatScrollBarAppearanceConverter))]
    public class FlatScrollBarAppearance : IDisposable
    {
        /// <summary>
        /// The control that gets invalidated, and receives BackColor, when a setting changes;
        /// setters use it without a null check, so a null owner makes those setters throw.
        /// </summary>
        private RichScrollBar owner;

        /// <summary>
        /// 指定した所有者を使用して、<see cref="FlatScrollBarAppearance"/> クラス
        /// 新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="owner">
        /// このオブジェクトのコントロールとなる <see cref="RichScrollBar"/> オブジェクト。
        /// </param>
        internal FlatScrollBarAppearance(RichScrollBar owner)
        {
            // Stored as given, with no validation; the owner is expected to create this object.
            this.owner = owner;
        }

        /// <summary>
        /// Until BackColor is first set to a different value, BackBrush still returns the stock
        /// Silver brush rather than a brush built from this color.
        /// </summary>
        private Color backColor = Color.FromArgb(64, 64, 64);
        /// <summary>
        /// 進捗バーのクライアント領域の色を取得または設定します。
        /// </summary>
        /// <value>
        /// 進捗バーのクライアント領域の <see cref="Color"/> 。
        /// 既定値は RGB (64, 64, 64) です。
        /// </value>
        [ApplicableToScrollBar,
        DefaultValue(typeof(Color), "64, 64, 64"),
        NotifyParentProperty(true),
        Description("進捗バーのクライアント領域の色を取得または設定します。")]
        public Color BackColor
        {
            get { return backColor; }
            set
            {
                // The check runs before any state changes, so a rejected value leaves the old
                // color, the brush and the owner untouched; Color.Equals also compares the
                // named-color state, so only the named Transparent matches here, not, for example,
                // Color.FromArgb(0, 255, 255, 255).
                if (value.Equals(Color.Transparent)) throw new NotSupportedException("透明色はサポートされていません。");
                // Because Color equality includes the name, setting Color.Gray over an equal
                // Color.FromArgb(128, 128, 128) still counts as a change and repaints.
                if (!value.Equals(backColor))
                {
                    backColor = value;
                    GenerateBackBrush();

                    // Keeps the control's own BackColor in step, so areas that this class does not
                    // paint show the same color.
                    owner.BackColor = value;
                    owner.Invalidate();
                }
            }
        }

        /// <summary>
        /// Used directly by DrawBackground, by the arrow-button buffer clear and as the outer layer
        /// of each thumb; the cached BorderPen is built from it only after the first change.
        /// </summary>
        private Color borderColor = Color.FromArgb(64, 64, 64);
        /// <summary>
        /// 進捗バーを囲む境界線の色を取得または設定します。
        /// </summary>
        /// <value>
        /// 進捗バーを囲む境界線の <see cref="Color"/> 。
        /// 既定値は RGB (64, 64, 64) です。
        /// </value>
        [ApplicableToScrollBar,
        DefaultValue(typeof(Color), "64, 64, 64"),
        NotifyParentProperty(true),
        Description("進捗バーを囲む境界線の色を取得または設定します。")]
        public Color BorderColor
        {
            get { return borderColor; }
            set
            {
                if (!value.Equals(borderColor))
                {
                    borderColor = value;
                    GenerateBorderPen();
                    owner.Invalidate();
                }
            }
        }

        /// <summary>
        /// Inset in pixels applied on each side by DrawBackground and the thumb methods, and along
        /// one axis by DrawArrowButton; there is no range check, and since each use inflates by the
        /// negated value, a negative size makes the inner rectangles larger than the outer ones.
        /// </summary>
        private int borderSize = 1;
        /// <summary>
        /// 進捗バーを囲む境界線のサイズをピクセル単位で指定する値を取得または設定します。
        /// </summary>
        /// <value>
        /// 進捗バーを囲む境界線のサイズをピクセル単位で指定する整数値。
        /// 既定値は 1 です。
        /// </value>
        [ApplicableToScrollBar,
        DefaultValue(1),
        NotifyParentProperty(true),
        Description("進捗バーを囲む境界線のサイズをピクセル単位で指定する値を取得または設定します。")]
        public int BorderSize
        {
            get { return borderSize; }
            set
            {
                if (!value.Equals(borderSize))
                {
                    borderSize = value;
                    owner.Invalidate();
                }
            }
        }

        /// <summary>
        /// The draw methods read this field directly, for both the thumb face and the arrow button
        /// face; ThumbBrush starts as a separate brush of RGB (32, 32, 32) until this color is
        /// changed.
        /// </summary>
        private Color thumbColor = Color.Gray;
        /// <summary>
        /// つまみのカラーを取得または設定します。
        /// </summary>
        [ApplicableToScrollBar,
        DefaultValue(typeof(Color), "Gray"),
        NotifyParentProperty(true),
        Description("つまみのカラーを取得または設定します。")]
        public Color ThumbColor
        {
            get { return thumbColor; }
            set
            {
                // Same rule as BackColor: the named Transparent color is rejected before anything
                // is stored.
                if (value.Equals(Color.Transparent)) throw new NotSupportedException("透明色はサポートされていません。");
                if (thumbColor != value)
                {
                    thumbColor = value;
                    GenerateThumbBrush();
                    owner.Invalidate();
                }
            }
        }

        /// <summary>
        /// Read only by DrawArrowButton to fill the triangle.
        /// </summary>
        private Color allowButtonColor = Color.FromArgb(32, 32, 32);
        /// <summary>
        /// 矢印ボタンの矢印の色を取得または設定します。
        /// </summary>
        /// <value>
        /// 矢印の <see cref="Color"/> 。
        /// 既定値は RGB (32, 32, 32) です。
        /// </value>
        [ApplicableToScrollBar,
        DefaultValue(typeof(Color), "32, 32, 32"),
        NotifyParentProperty(true),
        Description("進捗バーを囲む境界線の色を取得または設定します。")]
        public Color AllowButtonColor
        {
            get { return allowButtonColor; }
            set
            {
                // Stored without comparison or Invalidate, so a new arrow color shows only at the
                // next repaint that something else triggers.
                allowButtonColor = value;
            }
        }

        /// <summary>
        /// Starts as the shared Silver brush; Dispose checks for that instance so it is left alone.
        /// </summary>
        private Brush backBrush = Brushes.Silver;
        /// <summary>
        /// 進捗バーのクライアント領域の色を示す <see cref="Brush"/> を取得または設定します。
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal Brush BackBrush
        {
            get { return backBrush; }
        }

        /// <summary>
        /// The pressed overlays use this color with alpha forced to 50; with the default Empty
        /// color (all channels 0) the overlay is a black tint at alpha 50.
        /// </summary>
        private Color selectedBackColor = Color.Empty;
        /// <summary>
        /// 押下時に重ねる背景色を取得または設定します。
        /// </summary>
        [DefaultValue(typeof(Color), ""),
        NotifyParentProperty(true)]
        public Color SelectedBackColor
        {
            get { return selectedBackColor; }
            set
            {
                if (!value.Equals(selectedBackColor))
                {
                    selectedBackColor = value;
                    GenerateSelectedBackBrush();
                    owner.Invalidate();
                }
            }
        }
        /// <summary>
        /// Starts as the shared Highlight system brush, replaced by a brush of SelectedBackColor
        /// only after that property changes.
        /// </summary>
        private Brush selectedBackBrush = SystemBrushes.Highlight;
        /// <summary>
        /// 押下時の背景色を示す <see cref="Brush"/> を取得します。
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal Brush SelectedBackBrush
        {
            get { return selectedBackBrush; }
        }

        /// <summary>
        /// Passed to DrawRect as the corner size: 0 and any positive value go through the
        /// rounded-rectangle helper, and only a negative value selects the flat fill with light and
        /// dark edges; antialiasing is turned on only for values above 0.
        /// </summary>
        private int roundedConerSize;
        /// <summary>
        /// コントロールの角丸サイズを示す数値を取得または設定します。
        /// </summary>
        [DefaultValue(0), ApplicableToScrollBar, NotifyParentProperty(true), Description("コントロールの角丸サイズを示します。")]
        public int RoundedConerSize
        {
            get { return roundedConerSize; }
            set
            {
                if (!value.Equals(roundedConerSize))
                {
                    roundedConerSize = value;
                    owner.Invalidate();
                }
            }
        }

        /// <summary>
        /// Stock black pen until BorderColor changes; Dispose skips it while it is still this
        /// shared instance.
        /// </summary>
        private Pen borderPen = Pens.Black;
        /// <summary>
        /// コントロールの境界を示す <see cref="Pen"/> を取得します。
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal Pen BorderPen
        {
            get { return borderPen; }
        }

        /// <summary>
        /// Unlike the other cached objects this starts as a brush created here, not a stock
        /// instance.
        /// </summary>
        private Brush thumbBrush = new SolidBrush(Color.FromArgb(32, 32, 32));
        /// <summary>
        /// つまみの色を示す <see cref="Brush"/> を取得します。
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal Brush ThumbBrush
        {
            get { return thumbBrush; }
        }



        /// <summary>
        /// 背景を描画する時に使用する <see cref="Brush"/> を作成します。
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void GenerateBackBrush()
        {
            // Called from the BackColor setter only after the color has been stored, so the brush
            // always matches the new value.
            backBrush = new SolidBrush(backColor);
        }
        /// <summary>
        /// 押下時の背景を描画する時に使用する <see cref="Brush"/> を作成します。
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void GenerateSelectedBackBrush()
        {
            // Built from the color as stored, so setting SelectedBackColor back to Empty gives a
            // brush with all channels 0.
            selectedBackBrush = new SolidBrush(selectedBackColor);
        }

        /// <summary>
        /// 境界線を描画する時に使用する <see cref="Pen"/> を作成します。
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void GenerateBorderPen()
        {
            // Creates a 1-pixel pen in the new border color.
            borderPen = new Pen(borderColor);
        }

        /// <summary>
        /// サムの色を表す <see cref="Brush"/> を作成します。
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void GenerateThumbBrush()
        {
            // Called from the ThumbColor setter after the color is stored.
            thumbBrush = new SolidBrush(thumbColor);
        }




        /// <summary>
        /// 指定したグラフィックに <see cref="RichScrollBar"/> の背景を描画します。
        /// </summary>
        /// <param name="g">
        /// コントロールの背景を描画する <see cref="Graphics"/> 。
        /// </param>
        /// <param name="bounds">
        /// 背景を描画する範囲の <see cref="Rectangle"/> 。
        /// </param>
        /// <param name="clipRect">
        /// 不透明で再描画する必要がある背景の <see cref="Rectangle"/> 。
        /// </param>
        internal void DrawBackground(Graphics g, Rectangle bounds, Rectangle clipRect)
        {
            // Paints the full bounds in the border color first; the back fill below covers all but
            // a borderSize-wide frame, for example bounds of 17 by 100 with borderSize 1 leave a
            // 15 by 98 inner area starting one pixel in.
            using (Brush borderBrush = new SolidBrush(this.borderColor))
            {
                g.FillRectangle(borderBrush, bounds);
            }

            // Bounds is a struct copy, so shrinking it here does not change the caller's
            // rectangle.
            bounds.Inflate(-borderSize, -borderSize);

            // Uses a new local brush from the BackColor property rather than the cached BackBrush.
            using (Brush backBrush = new SolidBrush(this.BackColor))
            {
                g.FillRectangle(backBrush, bounds);
            }
        }

        internal void DrawArrowButton(Graphics g, Rectangle bounds, ScrollBarArrowButtonState arrowButtonState)
        {
            // Read once so the same value drives both the antialiasing choice and the shape.
            int roundedConerSize = this.RoundedConerSize;   // 角丸サイズ取得


            // Local coordinates starting at 0,0 because the button is drawn into a bitmap of the
            // button's size and copied to bounds.X, bounds.Y at the end.
            Rectangle allowBounds = new Rectangle(0, 0, bounds.Width, bounds.Height);   // 描画領域
            // Starts as the whole buffer and is narrowed by the direction switch to the small box
            // that holds the arrow triangle.
            Rectangle imageAllowBounds = allowBounds;   // 矢印パスの囲む領域
            const int arrowHeight = 5;                      // ボタン描画範囲サイズ（高さ）
            const int arrowWidth = 12;                      // ボタン描画範囲サイズ（幅）
            // Bitmap throws ArgumentException when bounds has zero or negative width or height, so
            // the caller must pass a non-empty rectangle.
            Bitmap buffer = new Bitmap(allowBounds.Width, allowBounds.Height);
            Graphics gBuf = Graphics.FromImage(buffer);     // バックバッファ用グラフィック
            Point[] arrowPoint = null;                      // 矢印描画パス
            AnchorStyles anchor = AnchorStyles.Left;        // 矢印スタイル



            #region 矢印サイズ、矢印スタイル分類

            // Every buffer pixel not covered by the button face, such as the inset strips and any
            // rounded corners, is left in the border color.
            gBuf.Clear(this.BorderColor);   // クリアしちゃうのもどうかと思うけど

            SmoothingMode oldSmooth = gBuf.SmoothingMode; // 平滑化モード保存

            // Each direction shrinks the face by borderSize across its width and drops one pixel
            // row or column on the side facing the track, then sets a 12 by 5 (or 5 by 12) arrow
            // box; an unknown state keeps the full face and the full-buffer arrow box with a
            // left-pointing arrow.
            switch (arrowButtonState)
            {
                case ScrollBarArrowButtonState.DownNormal:
                case ScrollBarArrowButtonState.DownHot:
                case ScrollBarArrowButtonState.DownPressed:
                case ScrollBarArrowButtonState.DownDisabled:
                    allowBounds.Inflate(-borderSize, 0);
                    allowBounds.Height -= 1;

                    imageAllowBounds.Width = arrowWidth;
                    imageAllowBounds.Height = arrowHeight;
                    imageAllowBounds.Y = 6;
                    // Centers the 12-pixel arrow box across the buffer width; the +0.4999 and
                    // truncation round halves down, so width 17 gives (17 - 12) * 0.5 + 0.4999 =
                    // 2.9999, which becomes 2, and width 18 gives 3.
                    imageAllowBounds.X = (int)(((float)buffer.Width - (float)arrowWidth) * 0.5f + 0.4999f);
                    anchor = AnchorStyles.Bottom;
                    break;
                case ScrollBarArrowButtonState.LeftNormal:
                case ScrollBarArrowButtonState.LeftHot:
                case ScrollBarArrowButtonState.LeftPressed:
                case ScrollBarArrowButtonState.LeftDisabled:
                    allowBounds.Inflate(0, -borderSize);
                    // Moves the left edge right by one pixel, so the leftmost buffer column keeps
                    // the border color.
                    allowBounds.X += 1;
                    allowBounds.Width -= 1;

                    imageAllowBounds.Width = arrowHeight;
                    imageAllowBounds.Height = arrowWidth;
                    imageAllowBounds.X = 5;
                    imageAllowBounds.Y = (int)(((float)buffer.Height - (float)arrowWidth) * 0.5f + 0.4999f);
                    anchor = AnchorStyles.Left;
                    break;
                case ScrollBarArrowButtonState.RightNormal:
                case ScrollBarArrowButtonState.RightHot:
                case ScrollBarArrowButtonState.RightPressed:
                case ScrollBarArrowButtonState.RightDisabled:
                    allowBounds.Inflate(0, -borderSize);
                    // Only the width shrinks here, so the rightmost column keeps the border color.
                    allowBounds.Width -= 1;

                    imageAllowBounds.Width = arrowHeight;
                    imageAllowBounds.Height = arrowWidth;
                    imageAllowBounds.X = 6;
                    imageAllowBounds.Y = (int)(((float)buffer.Height - (float)arrowWidth) * 0.5f + 0.4999f);
                    anchor = AnchorStyles.Right;
                    break;
                case ScrollBarArrowButtonState.UpNormal:
                case ScrollBarArrowButtonState.UpHot:
                case ScrollBarArrowButtonState.UpPressed:
                case ScrollBarArrowButtonState.UpDisabled:
                    allowBounds.Inflate(-borderSize, 0);
                    // Moves the top edge down by one pixel, so the top buffer row keeps the border
                    // color.
                    allowBounds.Y += 1;
                    allowBounds.Height -= 1;

                    imageAllowBounds.Height = arrowHeight;
                    imageAllowBounds.Width = arrowWidth;
                    imageAllowBounds.Y = 5;
                    imageAllowBounds.X = (int)(((float)buffer.Width - (float)arrowWidth) * 0.5f + 0.4999f);
                    anchor = AnchorStyles.Top;
                    break;
            }

            #endregion

            if (roundedConerSize > 0)
            {
                gBuf.SmoothingMode = SmoothingMode.AntiAlias;
            }
            // The button face uses the thumb color, so arrow buttons and thumb share one face
            // color.
            this.DrawRect(gBuf, allowBounds, this.thumbColor, roundedConerSize); // ボタン部分描画

            // Turned on unconditionally so the diagonal edges of the triangle are smoothed even
            // when corners are square.
            gBuf.SmoothingMode = SmoothingMode.AntiAlias; // 平滑化

            arrowPoint = this.CreateTriangularFormPath(imageAllowBounds, anchor);   // パス作成

            if (arrowPoint != null)
            {
                using (Brush allowBrush = new SolidBrush(this.allowButtonColor))
                {
                    gBuf.FillPolygon(allowBrush, arrowPoint);
                }
            }

            // Restored after the triangle so only the shapes above were drawn with the temporary
            // mode.
            gBuf.SmoothingMode = oldSmooth; // 平滑化モード復元


            switch (arrowButtonState)
            {
                case ScrollBarArrowButtonState.UpPressed:
                case ScrollBarArrowButtonState.DownPressed:
                case ScrollBarArrowButtonState.LeftPressed:
                case ScrollBarArrowButtonState.RightPressed:
                    // ボタンがクリックされている時はちょっとだけエフェクトをかける
                    using (Brush selectedBackBrush = new SolidBrush(Color.FromArgb(50, this.selectedBackColor)))
                    {
                        // The tint covers the whole buffer, face, arrow and border-colored margins
                        // alike.
                        gBuf.FillRectangle(selectedBackBrush, gBuf.ClipBounds);
                    }

                    // Jumps to the shared copy-and-dispose code, so pressed states are copied to
                    // the screen too.
                    goto default;

                case ScrollBarArrowButtonState.UpNormal:
                case ScrollBarArrowButtonState.UpHot:
                case ScrollBarArrowButtonState.UpDisabled:
                case ScrollBarArrowButtonState.DownNormal:
                case ScrollBarArrowButtonState.DownHot:
                case ScrollBarArrowButtonState.DownDisabled:
                case ScrollBarArrowButtonState.LeftNormal:
                case ScrollBarArrowButtonState.LeftHot:
                case ScrollBarArrowButtonState.LeftDisabled:
                case ScrollBarArrowButtonState.RightNormal:
                case ScrollBarArrowButtonState.RightHot:
                case ScrollBarArrowButtonState.RightDisabled:
                default:
                    // Draws the buffer at its own size at the button's origin, then releases the
                    // Graphics before the Bitmap it draws on; every state reaches this branch,
                    // either directly or through the goto.
                    g.DrawImage(buffer, bounds.X, bounds.Y, buffer.Width, buffer.Height);
                    gBuf.Dispose();
                    buffer.Dispose();

                    break;
            }
        }

        /// <summary>
        /// 指定したパラメータを使用して水平スクロールバーのサムボタンの境界を
        /// 指定したグラフィックスオブジェクトに描画します。
        /// </summary>
        /// <param name="g">サムを描画する <see cref="Graphics"/> </param>
        /// <param name="bounds">サムの境界を示す <see cref="Rectangle"/> </param>
        /// <param name="state">コントロールの状態</param>
        internal void DrawHorizontalThumb(
            Graphics g,
            Rectangle bounds,
            ScrollBarState state)
        {
            // Read once so the smoothing choice and both rectangles use the same corner size.
            int roundedConerSize = this.RoundedConerSize;   // 角丸サイズ取得


            SmoothingMode oldSmooth = g.SmoothingMode; // 平滑化モード保存

            if (roundedConerSize > 0)
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
            }

            // The outer shape in the border color, then the same shape inset by borderSize in the
            // thumb color, leaves a borderSize-wide border ring.
            this.DrawRect(g, bounds, BorderColor, roundedConerSize);
            bounds.Inflate(-borderSize, -borderSize);
            this.DrawRect(g, bounds, thumbColor, roundedConerSize);

            if (roundedConerSize > 0)
            {
                // Restored only when it was changed above.
                g.SmoothingMode = oldSmooth; // 平滑化モード復元
            }

            switch (state)
            {
                case ScrollBarState.Pressed:
                    using (Brush selectedBackBrush = new SolidBrush(Color.FromArgb(50, this.selectedBackColor)))
                    {
                        // The tint is a plain rectangle over the inset area, drawn after smoothing
                        // is restored.
                        g.FillRectangle(selectedBackBrush, bounds);
                    }

                    // Continues into the no-op cases; the non-pressed states need no extra
                    // drawing.
                    goto case ScrollBarState.Normal;

                case ScrollBarState.Normal:
                case ScrollBarState.Hot:
                case ScrollBarState.Disabled:
                    break;
            }
        }

        /// <summary>
        /// 指定したパラメータを使用して水平スクロールバーのサムグリップを
        /// 指定したグラフィックスオブジェクトに描画します。
        /// </summary>
        /// <param name="g">サムグリップを描画する <see cref="Graphics"/> </param>
        /// <param name="bounds">サムグリップの境界を示す <see cref="Rectangle"/> </param>
        /// <param name="state">コントロールの状態</param>
        internal void DrawHorizontalThumbGrip(Graphics g, Rectangle bounds, ScrollBarState state)
        {
        }

        /// <summary>
        /// 指定したパラメータを使用して垂直スクロールバーのサムボタンの境界を
        /// 指定したグラフィックスオブジェクトに描画します。
        /// </summary>
        /// <param name="g">サムを描画する <see cref="Graphics"/> </param>
        /// <param name="bounds">サムボタンの境界を示す <see cref="Rectangle"/> </param>
        /// <param name="state">コントロールの状態</param>
        internal void DrawVerticalThumb(
            Graphics g,
            Rectangle bounds,
            ScrollBarState state)
        {
            // Same two-layer drawing as the horizontal thumb, but the smoothing mode is not
            // changed here, so edge quality depends on the mode already set on g.
            this.DrawRect(g, bounds, BorderColor, RoundedConerSize);
            bounds.Inflate(-borderSize, -borderSize);
            this.DrawRect(g, bounds, thumbColor, RoundedConerSize);

            switch (state)
            {
                case ScrollBarState.Pressed:
                    using (Brush selectedBackBrush = new SolidBrush(Color.FromArgb(50, this.selectedBackColor)))
                    {
                        g.FillRectangle(selectedBackBrush, bounds);
                    }

                    goto case ScrollBarState.Normal;

                case ScrollBarState.Normal:
                case ScrollBarState.Hot:
                case ScrollBarState.Disabled:
                    break;
            }
        }

        /// <summary>
        /// 描画処理を行います。
        /// </summary>
        /// <param name="g">描画デバイス</param>
        /// <param name="bounds">領域</param>
        /// <param name="color">中心色</param>
        /// <param name="corner">角丸サイズ</param>
        private void DrawRect(Graphics g, Rectangle bounds, Color color, int corner)
        {
            // Zero counts as rounded here, so only a negative corner reaches the flat branch.
            if (corner >= 0)
            {
                // The rounded shape is delegated to GraphicRenderer.FillRoundedCornerRectangle
                // with the color and corner size as given.
                VellaNia.BrireRen.DrawingUtilities.GraphicRenderer.FillRoundedCornerRectangle(g, bounds, color, corner);
            }
            else
            {
                using (Brush backBrush = new SolidBrush(color))
                {
                    g.FillRectangle(backBrush, bounds);
                }

                // Bottom and right edges are drawn 8 steps darker per channel on the last row and
                // column inside bounds.
                using (Pen no1 = new Pen(ChangeColor(color, -8))) // 影効果後
                {
                    g.DrawLine(no1, bounds.X, bounds.Y + bounds.Height - 1, bounds.X + bounds.Width - 1, bounds.Y + bounds.Height - 1);
                    g.DrawLine(no1, bounds.X + bounds.Width - 1, bounds.Y, bounds.X + bounds.Width - 1, bounds.Y + bounds.Height - 1);
                }

                // The lighter top and left edges are drawn after the dark ones, so the shared
                // corner pixels at top-right and bottom-left end up light and only the
                // bottom-right corner stays dark.
                using (Pen no2 = new Pen(ChangeColor(color, 8))) // 影効果前
                {
                    g.DrawLine(no2, bounds.X, bounds.Y, bounds.X + bounds.Width - 1, bounds.Y);
                    g.DrawLine(no2, bounds.X, bounds.Y, bounds.X, bounds.Y + bounds.Height - 1);
                }
            }
        }

        /// <summary>
        /// 指定した色を変化させます。
        /// </summary>
        /// <param name="orgColor">古い色</param>
        /// <param name="ofs">変化指数</param>
        /// <returns>新しい色</returns>
        private Color ChangeColor(Color orgColor, int ofs)
        {
            // Adds ofs to each of R, G and B and clamps the result to 0..255, so (250, 10, 128)
            // becomes (255, 18, 136) with +8 and (242, 2, 120) with -8.
            Color end = new Color();

            // Only a positive offset can exceed 255, so only it needs the upper clamp; zero and
            // negative offsets use the lower clamp.
            if (ofs > 0)
            {
                // The three-argument FromArgb gives an opaque color, so the input's alpha is not
                // carried over.
                end = Color.FromArgb(
                    orgColor.R + ofs > 255 ? 255 : orgColor.R + ofs,
                    orgColor.G + ofs > 255 ? 255 : orgColor.G + ofs,
                    orgColor.B + ofs > 255 ? 255 : orgColor.B + ofs
                    );

            }
            else
            {
                end = Color.FromArgb(
                    orgColor.R + ofs < 0 ? 0 : orgColor.R + ofs,
                    orgColor.G + ofs < 0 ? 0 : orgColor.G + ofs,
                    orgColor.B + ofs < 0 ? 0 : orgColor.B + ofs
                    );
            }

            return end;
        }

        /// <summary>
        /// 指定したパラメータを使用して垂直スクロールバーのサムグリップを
        /// 指定したグラフィックスオブジェクトに描画します。
        /// </summary>
        /// <param name="g">サムグリップを描画する <see cref="Graphics"/> </param>
        /// <param name="bounds">サムグリップの境界を示す <see cref="Rectangle"/> </param>
        /// <param name="state">コントロールの状態</param>
        internal void DrawVerticalThumbGrip(Graphics g, Rectangle bounds, ScrollBarState state)
        {
        }

        /// <summary>
        /// ボタンスタイルのパスを作成します。
        /// </summary>
        /// <param name="bounds">三角形の境界を示す <see cref="Rectangle"/> </param>
        /// <param name="style">上下左右のスタイル</param>
        /// <returns>三角形の頂点を示す配列です。</returns>
        private Point[] CreateTriangularFormPath(Rectangle bounds, AnchorStyles style)
        {
            // Builds a triangle inside bounds whose apex points in the given direction; the base
            // spans the whole box minus 2 pixels at each end, and the apex sits at the far side's
            // midpoint.
            Point[] result = new Point[3];

            // Shrinks only the axis along the base, by 2 pixels on each side.
            int inflateSize = -2;

            switch (style)
            {
                case AnchorStyles.Top:
                    // For an up arrow box at X 2, Y 5, 12 by 5, the inflate gives X 4 and width 8,
                    // so the points are (4, 10), (8, 5) and (12, 10), using Bottom = Y + Height
                    // and Right = X + Width.
                    bounds.Inflate(inflateSize, 0);
                    result[0].X = bounds.X;
                    result[0].Y = bounds.Bottom;
                    result[1].X = bounds.X + (int)(bounds.Width * 0.5);
                    result[1].Y = bounds.Y;
                    result[2].X = bounds.Right;
                    result[2].Y = bounds.Bottom;
                    break;
                case AnchorStyles.Left:
                    bounds.Inflate(0, inflateSize);
                    // Base on the right edge, apex at the left edge halfway down.
                    result[0].X = bounds.Right;
                    result[0].Y = bounds.Y;
                    result[1].X = bounds.X;
                    result[1].Y = bounds.Y + (int)(bounds.Height * .5);
                    result[2].X = bounds.Right;
                    result[2].Y = bounds.Bottom;
                    break;
                case AnchorStyles.Bottom:
                    bounds.Inflate(inflateSize, 0);
                    // Base along the top edge, apex at the bottom edge halfway across.
                    result[0].X = bounds.X;
                    result[0].Y = bounds.Y;
                    result[1].X = bounds.Right;
                    result[1].Y = bounds.Y;
                    result[2].X = bounds.X + (int)(bounds.Width * 0.5);
                    result[2].Y = bounds.Bottom;
                    break;
                case AnchorStyles.Right:
                // Any other style, including None, is drawn as a right-pointing arrow.
                default:
                    bounds.Inflate(0, inflateSize);
                    result[0].X = bounds.X;
                    result[0].Y = bounds.Y;
                    result[1].X = bounds.Right;
                    result[1].Y = bounds.Y + (int)(bounds.Height * 0.5);
                    result[2].X = bounds.X;
                    result[2].Y = bounds.Bottom;
                    break;
            }

            return result;
        }

        #region IDisposable メンバ

        /// <summary>アンマネージ リソースの解放またはリセットに
        /// 関連付けられているアプリケーション定義のタスクを実行します。
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Dispose()
        {
            // The stock Silver, Highlight and Black instances are shared library objects that this
            // object does not own, so only replacements created by the Generate methods are
            // disposed.
            if (backBrush != null && backBrush != Brushes.Silver)
            {
                backBrush.Dispose();
            }

            if (selectedBackBrush != null && selectedBackBrush != SystemBrushes.Highlight)
            {
                selectedBackBrush.Dispose();
            }

            if (borderPen != null && borderPen != Pens.Black)
            {
                borderPen.Dispose();
            }
        }

        #endregion
    }

    /// <summary>
    /// プロパティをコントロールに適用することを示します。
    /// </summary>
    internal sealed class ApplicableToScrollBarAttribute : Attribute
    {
    }
}
