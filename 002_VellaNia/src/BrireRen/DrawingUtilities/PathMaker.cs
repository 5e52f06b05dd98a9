using System.Drawing.Drawing2D;

namespace VellaNia.BrireRen.DrawingUtilities
{
	/// <summary>
	/// 図形のパスを作成します。
	/// </summary>
	public static class PathMaker
	{
		/// <summary>
		/// 指定した角を半径 radius で丸めた矩形のパスを作成します。radius が 0 以下の角は直角になります。
		/// </summary>
		public static GraphicsPath MakeRectanglePath(int x, int y, int w, int h, int radius, RectangleCorners corners)
		{
			// The corners are added clockwise from the top left, and GraphicsPath joins each
			// segment to the previous one with a straight edge, so this order produces the four
			// sides.
			var path = new GraphicsPath();
			// d is the diameter of each corner arc. For example, x=0, y=0, w=100, h=50, radius=10
			// gives d=20, and the top-right arc's bounding box is (80, 0, 20, 20).
			int d = radius * 2;
			int right = x + w, bottom = y + h;
			// A corner that is not rounded adds a zero-length line at the corner point, so the
			// figure still passes through that exact point.
			if (radius > 0 && (corners & RectangleCorners.TopLeft) != 0)
				path.AddArc(x, y, d, d, 180, 90);
			else
				path.AddLine(x, y, x, y);
			if (radius > 0 && (corners & RectangleCorners.TopRight) != 0)
				path.AddArc(right - d, y, d, d, 270, 90);
			else
				path.AddLine(right, y, right, y);
			if (radius > 0 && (corners & RectangleCorners.BottomRight) != 0)
				path.AddArc(right - d, bottom - d, d, d, 0, 90);
			else
				path.AddLine(right, bottom, right, bottom);
			if (radius > 0 && (corners & RectangleCorners.BottomLeft) != 0)
				path.AddArc(x, bottom - d, d, d, 90, 90);
			else
				path.AddLine(x, bottom, x, bottom);
			// Closing the figure adds the left side, from the bottom-left corner back to the start
			// at the top left.
			path.CloseFigure();
			return path;
		}
	}
}
