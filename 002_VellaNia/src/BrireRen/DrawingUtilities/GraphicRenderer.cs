using System.Drawing;
using System.Drawing.Drawing2D;

namespace VellaNia.BrireRen.DrawingUtilities
{
	/// <summary>
	/// 基本的な図形を描画します。
	/// </summary>
	public static class GraphicRenderer
	{
		/// <summary>
		/// 四隅を半径 cornerRadius で丸めた矩形を color で塗りつぶします。cornerRadius が 0 以下なら通常の矩形です。
		/// </summary>
		public static void FillRoundedCornerRectangle(Graphics g, Rectangle bounds, Color color, int cornerRadius)
		{
			using (GraphicsPath path = PathMaker.MakeRectanglePath(bounds.X, bounds.Y, bounds.Width, bounds.Height, cornerRadius, RectangleCorners.All))
			using (Brush brush = new SolidBrush(color))
			{
				g.FillPath(brush, path);
			}
		}
	}
}
