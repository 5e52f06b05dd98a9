using System;

namespace VellaNia.BrireRen.DrawingUtilities
{
	/// <summary>
	/// 矩形の角を指定指し矩形のパラメータ
	/// </summary>
	[Flags()]
	public enum RectangleCorners
	{
		/// <summary>
		/// 無し
		/// </summary>
		None = 0,

		/// <summary>
		/// 左上
		/// </summary>
		TopLeft = 1,

		/// <summary>
		/// 右上
		/// </summary>
		TopRight = 2,

		/// <summary>
		/// 左下
		/// </summary>
		BottomLeft = 4,

		/// <summary>
		/// 右下
		/// </summary>
		BottomRight = 8,

		/// <summary>
		/// 四角全て
		/// </summary>
		All = 15
	}
}
