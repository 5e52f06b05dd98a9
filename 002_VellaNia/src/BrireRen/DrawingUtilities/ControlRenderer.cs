using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
namespace VellaNia.BrireRen.DrawingUtilities
{
	/// <summary>
	/// コントロールの外観を描画された GUI コントロールを有する
	/// </summary>
	[CLSCompliant(false)]
	public class ControlRenderer
	{
		/// <summary>
		/// Draws the background of the scroll bar
		/// </summary>
		/// <param name="g">
		/// Drawn <see cref="Graphics"/>
		/// </param>
		/// <param name="bounds">
		/// The <see cref="Rectangle"/>occupied by the
		/// scroll bar
		/// </param>
		/// <param name="color1">
		/// The first <see cref="Color"/>
		/// </param>
		/// <param name="corner">
		/// Corner style
		/// </param>
		public static void RenderBackgroundHSlider(Graphics g, Rectangle bounds, Color color1, int corner)
		{
			if (corner <= 0)
			{
				g.FillRectangle(Brushes.DimGray, bounds);
				// With square corners, a 1-pixel dark frame surrounds the silver track.
				bounds.Inflate(-1, -1);
				g.FillRectangle(Brushes.Silver, bounds);
			}
			else
			{
				GraphicRenderer.FillRoundedCornerRectangle(g, bounds, Color.DimGray, corner);
				// With a rounded frame, the track is inset 2 pixels to clear the curved edge.
				bounds.Inflate(-2, -2);
				g.FillRectangle(Brushes.Silver, bounds);
			}
		}

		/// <summary>
		/// Draws the horizontal scroll bar
		/// </summary>
		/// <param name="g">
		/// Drawn <see cref="Graphics"/>
		/// </param>
		/// <param name="bounds">
		/// The <see cref="Rectangle"/>occupied by the
		/// scroll bar
		/// </param>
		/// <param name="color1">
		/// The first <see cref="Color"/>
		/// </param>
		/// <param name="thumbwidth">
		/// The thumb width
		/// </param>
		/// <param name="corner">
		/// Corner style
		/// </param>
		/// <param name="maximum">
		/// Maximum scroll bar value
		/// </param>
		/// <param name="minimum">
		/// Minimum scroll bar value
		/// </param>
		/// <param name="defaultvalue">
		/// Default scroll bar value
		/// </param>
		/// <param name="value">
		/// Scroll bar value
		/// </param>
		public static void RenderHSlider(Graphics g, Rectangle bounds, Color color1, int thumbwidth, int corner, double maximum, double minimum, double defaultvalue, double value)
		{
			double range = maximum - minimum;
			// The inset matches the track inset in RenderBackgroundHSlider, with one extra pixel
			// vertically. maximum must differ from minimum.
			int offset = (corner > 0) ? 2 : 1;
			bounds.Inflate(-offset, -(offset + 1));

			int fillend = (int)((bounds.Width - 1) * (value - minimum) / range);
			int fillendminus = (int)((bounds.Width - 1) * (defaultvalue - minimum) / range);
			// The khaki fill runs between the default value and the current value in either
			// direction. With a width of 101, range 0..100 and default 50, value 80 fills x+50 to
			// x+80, and value 20 fills x+20 to x+50.
			var fillrect = new Rectangle((fillend - fillendminus > 0) ? bounds.X + fillendminus : bounds.X + fillend,
				bounds.Y,
				(fillend - fillendminus > 0) ? fillend - fillendminus : fillendminus - fillend,
				bounds.Height);

			g.FillRectangle(Brushes.Khaki, fillrect);

			// The thumb travels over Width - thumbwidth - 1, so at maximum it stays inside the
			// track.
			var thumbrect = new Rectangle((int)(((bounds.Width - thumbwidth - 1) * ((value - minimum) / range)) + bounds.X + 1), 
				bounds.Y, 
				thumbwidth, 
				bounds.Height);

			if (corner <= 0)
			{ 
				g.FillRectangle(Brushes.Gray, thumbrect);
			} 
			else
			{ 
				g.FillRectangle(Brushes.DimGray, thumbrect);
			}

			// The lighter inner fill is one pixel smaller, leaving a dark edge on the right and
			// bottom when corners are rounded.
			thumbrect.Width -= 1;
			thumbrect.Height -= 1;
			
			if (corner > 0)
			{
				g.FillRectangle(Brushes.Gray, thumbrect);
			}

			// A dark line next to a light one forms the grip at the thumb's centre.
			g.DrawLine(Pens.DimGray, thumbrect.X + (thumbrect.Width / 2), thumbrect.Y + 1, thumbrect.X + (thumbrect.Width / 2), thumbrect.Bottom);
			g.DrawLine(Pens.Silver, thumbrect.X + (thumbrect.Width / 2) + 1, thumbrect.Y + 1, thumbrect.X + (thumbrect.Width / 2) + 1, thumbrect.Bottom);
		}

		public static void RenderBorder(Graphics g, Rectangle bounds, BorderStyle borderstyle)
		{
			using (var region = new Region(bounds))
			{
				var oldRegion = g.Clip;

				// Clipping to bounds keeps the border from drawing outside it; the previous clip
				// is restored afterwards.
				g.Clip = region;
				switch (borderstyle)
				{
					case BorderStyle.FixedSingle:
						ControlPaint.DrawBorder(g, bounds, SystemColors.ControlDarkDark, ButtonBorderStyle.Solid);
						break;

					case BorderStyle.Fixed3D:
						// Width and height are reduced by 1 because DrawRectangle covers width + 1
						// pixels. The white inner line sits one pixel inside.
						g.DrawRectangle(new Pen(SystemBrushes.ActiveBorder), bounds.Left, bounds.Top, bounds.Width - 1, bounds.Height - 1);
						g.DrawRectangle(new Pen(Brushes.White), bounds.Left + 1, bounds.Top + 1, bounds.Width - 3, bounds.Height - 3);
						break;

					// None draws nothing, and values not listed here fall through the same way.
					case BorderStyle.None:
						break;
				}

				g.Clip = oldRegion;
			}
		}
	}
}
