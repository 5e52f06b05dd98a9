namespace VellaNia.BrireRen.Controls
{
	using System;
	using System.Drawing;

	/// <summary>
	/// Cellを<see cref="PictureBox"/>相当にするColumnHeaderです。
	/// </summary>
	public class TablePictureBoxColumnHeader : TableColumnHeader
	{
		#region 構築

		/// <summary>
		/// <see cref="TableColumnHeader"/>クラスの定義済みの既定値に基づいて初期化された、
		/// <see cref="TablePictureBoxColumnHeader"/>クラスの新しいインスタンスを初期化します。
		/// </summary>
		public TablePictureBoxColumnHeader()
		{
		}

		/// <summary>
		/// 指定したイメージのインデックスで初期化された、<see cref="TablePictureBoxColumnHeader"/>クラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="imageIndex">
		/// このヘッダーに表示するヘッダーのイメージを指定する <see cref="ImageList"/>のインデックス。
		/// </param>
		public TablePictureBoxColumnHeader(int imageIndex)
			: base(imageIndex)
		{
		}

		/// <summary>
		/// 指定したヘッダーテキストで初期化された、<see cref="TablePictureBoxColumnHeader"/>クラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="text">列ヘッダーに表示するテキスト。</param>
		public TablePictureBoxColumnHeader(string text)
			: base(text)
		{
		}

		/// <summary>
		/// 指定した列ヘッダーテキスト, 表示イメージのイメージインデックスを持つ、
		/// <see cref="TablePictureBoxColumnHeader"/>クラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="text">列ヘッダーに表示するテキスト。</param>
		/// <param name="imageIndex">
		/// このヘッダーに表示するヘッダーのイメージを指定する <see cref="ImageList"/>のインデックス。
		/// </param>
		public TablePictureBoxColumnHeader(string text, int imageIndex)
			: base(text, imageIndex)
		{
		}

		/// <summary>
		/// 指定した列ヘッダーテキスト、列幅、表示イメージのイメージインデックスを持つ、
		/// <see cref="TablePictureBoxColumnHeader"/>クラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="text">列ヘッダーに表示するテキスト。</param>
		/// <param name="imageIndex">
		/// このヘッダーに表示するヘッダーのイメージを指定する <see cref="ImageList"/>のインデックス。
		/// </param>
		/// <param name="columnWidth">列幅(ピクセル単位)を指定する <see cref="int"/>。</param>
		public TablePictureBoxColumnHeader(string text, int imageIndex, int columnWidth)
			: base(text, imageIndex, columnWidth)
		{
		}

		#endregion

		#region Methods

		/// <inheritdoc/>
		public override bool RenderCell(Graphics g, Rectangle bounds, TableViewRow row)
		{
			var index = this.Index;
			// Index -1, or a row with fewer cells than the index requires, draws nothing.
			if (index != -1 && index < row.Cells.Count)
			{
				var cell = row.Cells[index];

				if (cell.Value != null)
				{
					this.RenderCellBackground(g, bounds, cell);
				}
			}
			// Always reports true, even when nothing was drawn.
			return true;
		}

		/// <summary>
		/// セルの背景を描画します。
		/// </summary>
		/// <param name="g">表示するGraphicsオブジェクト</param>
		/// <param name="bounds">Boundingボックス</param>
		/// <param name="cell">セル</param>
		private bool RenderCellBackground(Graphics g, Rectangle bounds, TableViewRow.TableViewCell cell)
		{
			// Only Image values are drawn, stretched to the full cell bounds. Other non-null
			// values leave the cell blank, with no label.
			var image = cell.Value as Image;
			if (image != null)
			{
				g.DrawImage(image, bounds);
			}
			return true;
		}
		#endregion
	}
}
