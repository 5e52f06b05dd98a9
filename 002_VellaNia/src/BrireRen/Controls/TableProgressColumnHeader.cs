/*
 * Column header that draws each cell as a progress bar, either with the system visual style or as
 * a flat filled rectangle, chosen by FlatStyle. Minimum and Maximum define the value range, and
 * their setters keep the cached progressRange equal to Maximum minus Minimum.
 * GetProgresBarPixelPosition turns a cell value into a fill width. A value that cannot be
 * converted, or a calculation that fails, is reported through the view's DataError event.
 * RenderCell draws only cells with text: the bar first, then the label when ShowLabel is set.
 */
namespace VellaNia.BrireRen.Controls
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Cellを<see cref="ProgressBar"/>相当にするColumnHeaderです。
	/// </summary>
	public class TableProgressColumnHeader : TableColumnHeader
	{
		#region フィールド

		/// <summary>
		/// フラットスタイルのProgressBarのAppearance
		/// </summary>
		private readonly FlatProgressAppearance flatProgressAppearance;

		/// <summary>
		/// progressRange caches Maximum minus Minimum and is refreshed by either setter, so it is
		/// 100 until one of them changes.
		/// </summary>
		private bool showLabel = true;
		private decimal minimum = 0m, maximum = 100m, progressRange = 100m;
		/// <summary>
		/// System makes RenderCellBackground use the visual-style renderer when available; Flat
		/// uses the padding, brush and pen from flatProgressAppearance.
		/// </summary>
		private FlatStyle flatStyle = FlatStyle.System;

		#endregion

		#region 構築
		/// <summary>
		/// <see cref="TableColumnHeader"/>クラスの定義済みの既定値に基づいて初期化された、
		/// <see cref="TableProgressColumnHeader"/>クラスの新しいインスタンスを初期化します。
		/// </summary>
		public TableProgressColumnHeader()
		{
			// Each constructor creates its own appearance object, because the field is readonly
			// and every path must set it.
			this.flatProgressAppearance = new FlatProgressAppearance();
		}

		/// <summary>
		/// 指定したイメージのインデックスで初期化された、<see cref="TableProgressColumnHeader"/>クラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="imageIndex">
		/// このヘッダーに表示するヘッダーのイメージを指定する <see cref="ImageList"/>のインデックス。
		/// </param>
		public TableProgressColumnHeader(int imageIndex)
			: base(imageIndex)
		{
			this.flatProgressAppearance = new FlatProgressAppearance();
		}

		/// <summary>
		/// 指定したヘッダーテキストで初期化された、<see cref="TableProgressColumnHeader"/>クラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="text">列ヘッダーに表示するテキスト。</param>
		public TableProgressColumnHeader(string text)
			: base(text)
		{
			this.flatProgressAppearance = new FlatProgressAppearance();
		}

		/// <summary>
		/// 指定した列ヘッダーテキスト, 表示イメージのイメージインデックスを持つ、
		/// <see cref="TableProgressColumnHeader"/>クラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="text">列ヘッダーに表示するテキスト。</param>
		/// <param name="imageIndex">
		/// このヘッダーに表示するヘッダーのイメージを指定する <see cref="ImageList"/>のインデックス。
		/// </param>
		public TableProgressColumnHeader(string text, int imageIndex)
			: base(text, imageIndex)
		{
			this.flatProgressAppearance = new FlatProgressAppearance();
		}

		/// <summary>
		/// 指定した列ヘッダーテキスト, 列幅, 表示イメージのイメージインデックスを持つ、
		/// <see cref="TableProgressColumnHeader"/>クラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="text">列ヘッダーに表示するテキスト。</param>
		/// <param name="imageIndex">
		/// このヘッダーに表示するヘッダーのイメージを指定する <see cref="ImageList"/>のインデックス。
		/// </param>
		/// <param name="columnWidth">列幅(ピクセル単位)を指定する <see cref="int"/>。</param>
		public TableProgressColumnHeader(string text, int imageIndex, int columnWidth)
			: base(text, imageIndex, columnWidth)
		{
			this.flatProgressAppearance = new FlatProgressAppearance();
		}

		#endregion

		#region プロパティ
		/// <summary>
		/// Cellにラベルを表示するかどうかを示します。
		/// </summary>
		[Category("動作")]
		[Description("Cellにラベルを表示するかどうかを示します。")]
		[DefaultValue(true)]
		public bool ShowLabel
		{
			get { return this.showLabel; }
			set { this.showLabel = value; }
		}

		/// <summary>
		/// ProgressBarで表現する範囲の最大値です。
		/// </summary>
		[Description("ProgressBarで表現する範囲の最大値です。")]
		[DefaultValue(typeof(decimal), "100")]
		[Category("動作")]
		public decimal Maximum
		{
			get
			{
				return this.maximum;
			}

			set
			{
				if (value != this.maximum)
				{
					this.maximum = value;
					// The range is recomputed only when the value really changes.
					this.progressRange = this.UpdateProgresRange();
				}
			}
		}

		/// <summary>
		/// ProgressBarで表現する範囲の最小値です。
		/// </summary>
		[DefaultValue(typeof(decimal), "0")]
		[Description("ProgressBarで表現する範囲の最小値です。")]
		[Category("動作")]
		public decimal Minimum
		{
			get
			{
				return this.minimum;
			}

			set
			{
				if (value != this.minimum)
				{
					this.minimum = value;
					// Same recomputation as in Maximum, so the cached range stays in step
					// whichever bound is set.
					this.progressRange = this.UpdateProgresRange();
				}
			}
		}

		/// <summary>
		/// 描画時のスタイルです。
		/// </summary>
		[DefaultValue(typeof(FlatStyle), "System")]
		[Category("表示")]
		[Description("ProgressBarの概観を取得または設定します。")]
		public FlatStyle FlatStyle
		{
			get { return this.flatStyle; }
			set { this.flatStyle = value; }
		}

		/// <summary>
		/// フラットスタイルのProgressBarのAppearanceを取得します。
		/// </summary>
		public FlatProgressAppearance FlatProgressAppearance
		{
			get { return this.flatProgressAppearance; }
		}

		/// <summary>
		/// ProgressBar用に使いやすくしたMaximumからMinimumを引いた値を取得します。
		/// </summary>
		[Browsable(false)]
		[DefaultValue(typeof(decimal), "100")]
		private decimal ProgressRange
		{
			get
			{
				return this.progressRange;
			}
		}
		#endregion

		/// <summary>
		/// A maximum below the minimum gives a negative range; positive offsets then produce
		/// negative positions, which are clamped to 0.
		/// </summary>
		private decimal UpdateProgresRange()
		{
			return this.maximum - this.minimum;
		}

		/// <summary>
		/// 指定した、値に相当する<see cref="ProgressBar"/>のハンドル値を整数で取得します。
		/// </summary>
		/// <param name="cell">表示するセル</param>
		/// <param name="pixelWidth">初期値0、Maximum及びMimimumの範囲を有効とした、描画pixel幅</param>
		protected int GetProgresBarPixelPosition(TableViewRow.TableViewCell cell, int pixelWidth)
		{
			Exception catchedException = null;
			int position = 0;
			try
			{
				// Convert.ToDecimal fails on text or objects it cannot convert; the failure is
				// caught below.
				decimal value = Convert.ToDecimal(cell.Value);
				// A value equal to Minimum returns 0 without dividing, even when the range is 0.
				// Otherwise the offset is scaled by the pixel width. For example, with min 0, max
				// 100, value 25 and width 200, the position is 50.
				position = (value - this.minimum != 0)
					? (int)((value - this.minimum) / (this.progressRange) * pixelWidth)
					: 0;
				// The result is clamped to [0, pixelWidth], so values outside the range draw as
				// empty or full bars.
				position = Math.Min(Math.Max(position, 0), pixelWidth);
			}
			catch (Exception e)
			{
				// This also covers division by a zero range and overflow in the int cast; the
				// position stays 0.
				catchedException = e;
			}
			if (catchedException != null)
			{
				TableViewDataErrorContexts context = TableViewDataErrorContexts.Display;
				// The event carries the Display context, the cell's owner row, this column and the
				// raw value, with value index -1.
				TableViewDataErrorEventArgs e = new TableViewDataErrorEventArgs(catchedException, new TableViewRow[] { cell.Owner }, this.Index, cell.Value, -1, context);
				this.View.raise_DataError(e);
			}
			return position;
		}

		/// <inheritdoc/>
		public override bool RenderCell(Graphics g, Rectangle bounds, TableViewRow row)
		{
			var index = this.Index;
			if (index != -1 && index < row.Cells.Count)
			{
				var cell = row.Cells[index];
				// Cells with empty text get neither a bar nor a label.
				if (!String.IsNullOrEmpty(cell.Text))
				{
					this.RenderCellBackground(g, bounds, cell);
					if (this.ShowLabel)
					{
						this.RenderCellLabel(g, bounds, cell);
					}
				}
			}
			return true;
		}

		/// <summary>
		/// ラベルを描画します。
		/// (フラットスタイルProgressBar用)
		/// </summary>
		/// <param name="g">表示するGraphicsオブジェクト</param>
		/// <param name="bounds">Boundingボックス</param>
		/// <param name="cell">セル</param>
		protected override void RenderCellLabel(Graphics g, Rectangle bounds, TableViewRow.TableViewCell cell)
		{
			// The displayed text comes from GetCellDisplayText; it is drawn with the cell's font
			// and fore colour.
			var cellText = this.GetCellDisplayText(cell);
			this.RenderCellLabel(g, cellText, cell.Font, bounds, cell.ForeColor);
		}

		/// <summary>
		/// セルの背景を描画します。
		/// </summary>
		/// <param name="g">表示するGraphicsオブジェクト</param>
		/// <param name="bounds">Boundingボックス</param>
		/// <param name="cell">セル</param>
		private bool RenderCellBackground(Graphics g, Rectangle bounds, TableViewRow.TableViewCell cell)
		{
			// System, Popup and any other style use the visual-style path.
			switch (this.FlatStyle)
			{
				case FlatStyle.Flat:
					this.RenderFlatStyleBackground(g, bounds, cell);
					break;
				case FlatStyle.System:
				case FlatStyle.Popup:
				default:
					// If visual styles are unsupported, nothing is drawn for the bar.
					if (ProgressBarRenderer.IsSupported)
					{
						this.RenderVisualStyleBackground(g, bounds, cell);
					}
					break;
			}
			return true;
		}

		/// <summary>
		/// VisualStyleが有効な時のBackgroundの描画処理を行います。
		/// </summary>
		protected virtual void RenderVisualStyleBackground(Graphics g, Rectangle bounds, TableViewRow.TableViewCell cell)
		{
			// The frame shrinks by 1 pixel on each side horizontally and moves up 1 pixel with 1
			// less height. The chunks are inset by 3 from the left and top, with 6 less height.
			// For example, bounds (0,0,102,20) give a frame of (1,-1,100,19); a value of 50 out of
			// 0..100 gives chunks of (4,2,50,13).
			var rect = bounds;
			rect.Inflate(-1, 0);
			--rect.Y;
			--rect.Height;
			var position = this.GetProgresBarPixelPosition(cell, rect.Width);
			var progress = new Rectangle(rect.X + 3, rect.Y + 3, position, rect.Height - 6);
			ProgressBarRenderer.DrawHorizontalBar(g, rect);
			ProgressBarRenderer.DrawHorizontalChunks(g, progress);
		}

		/// <summary>
		/// フラットスタイルの場合の描画を行います。
		/// </summary>
		protected virtual void RenderFlatStyleBackground(Graphics g, Rectangle bounds, TableViewRow.TableViewCell cell)
		{
			// The rectangle loses 1 pixel at the top, right and bottom, then shrinks by the
			// appearance padding; the fill width is measured against what remains.
			var rect = bounds;
			--rect.Y;
			--rect.Width;
			--rect.Height;
			var padding = this.flatProgressAppearance.Padding;
			rect.X += padding.Left;
			rect.Y += padding.Top;
			rect.Width -= padding.Left + padding.Right;
			rect.Height -= padding.Top + padding.Bottom;
			var position = this.GetProgresBarPixelPosition(cell, rect.Width);

			var brush = this.flatProgressAppearance.BackBrush;
			// The fill starts at the left edge and is as wide as the computed position; the rest
			// of the bar is left unpainted.
			g.FillRectangle(brush, rect.X, rect.Y, position, rect.Height);

			// Borderの描画
			if (this.flatProgressAppearance.BorderSize > 0)
			{
				// The border is drawn around the whole padded rectangle, not only the filled part.
				g.DrawRectangle(this.flatProgressAppearance.BorderPen, rect);
			}
		}

		/// <summary>
		/// 描画スタイルを決定するenumです。
		/// </summary>
		public enum ProgressStyles
		{
			/// <summary>
			/// OSの指定に従います。
			/// </summary>
			System,
			/// <summary>
			/// ProgressBarの描画スタイルはフラットです。
			/// </summary>
			Flat
		}
	}
}
