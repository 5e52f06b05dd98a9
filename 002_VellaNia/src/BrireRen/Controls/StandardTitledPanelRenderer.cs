using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using VellaNia.BrireRen.DrawingUtilities;

namespace VellaNia.BrireRen.Controls
{
	/// <summary>
	/// Standard renderer for TitledPanelRenderer
	/// </summary>
	public class StandardTitledPanelRenderer : ITitledPanelRenderer
	{
		private readonly TitledPanel owner;

		/// <summary>
		/// Instantiates StandardTitledPanelRenderer class.
		/// </summary>
		/// <param name="owner">the owner of this renderer</param>
		public StandardTitledPanelRenderer(TitledPanel owner)
		{
			this.owner = owner;
		}

		#region Implementations of ITitledPanelRenderer

		/// <summary>
		/// Renders the background of the Panel.
		/// </summary>
		/// <param name="pevent">A System.Windows.Forms.PaintEventArgs that contains the event data.</param>
		public void RenderBackground(PaintEventArgs pevent)
		{
			var startingColor = owner.ContentsBackColor;
			if (!owner.Enabled)
			{
				// grayscale conversion by "HDTV (ITU-R BT.709)" formula and Power (linearity turning) by Coeff
				startingColor = GrayscaleHdtv(startingColor, 2.2f);
			}
			// Each end-colour channel is the start channel times the gradient coefficient, clamped
			// to 0..255 so Color.FromArgb never throws. For example, 200 × 1.2 = 240, and 200 ×
			// 1.5 = 300, which becomes 255. Alpha comes from the configured colour.
			var endingColor = Color.FromArgb(owner.ContentsBackColor.A,
					Math.Min(255, Math.Max(0, (int)(startingColor.R * owner.ContentsGradientCoefficient))),
					Math.Min(255, Math.Max(0, (int)(startingColor.G * owner.ContentsGradientCoefficient))),
					Math.Min(255, Math.Max(0, (int)(startingColor.B * owner.ContentsGradientCoefficient))));

			// The body starts below the header. When the header is as tall as the panel, the
			// height is zero or less and nothing is filled, because the gradient brush rejects an
			// empty rectangle.
			var contentBounds = new Rectangle(0, owner.HeaderHeight, owner.Width, owner.Height - owner.HeaderHeight);
			if (contentBounds.Width > 0 && contentBounds.Height > 0)
			{
				using (var path = MakeHeaderRenderingPath(contentBounds, owner.HasRoundedCorner))
				using (var b = new LinearGradientBrush(contentBounds, endingColor, startingColor, owner.ContentsGradientAngle))
				{
					pevent.Graphics.FillPath(b, path);
				}
			}
		}

		/// <summary>
		/// Renders the background of the Header.
		/// </summary>
		/// <param name="pevent">A System.Windows.Forms.PaintEventArgs that contains the event data.</param>
		/// <param name="subControl">The sub control that occupies the title</param>
		public void RenderHeaderBackground(PaintEventArgs pevent, Control subControl)
		{
			if (owner.HeaderHeight <= 0)
			{
				// Do nothing if header height is zero
				return;
			}

			var startingColor = owner.HeaderColor;
			var secondColor = owner.HeaderColor2nd;
			if (!owner.Enabled)
			{
				// grayscale conversion by "HDTV (ITU-R BT.709)" formula and Power (linearity turning) by Coeff
				startingColor = GrayscaleHdtv(startingColor, 2.2f);
			}
			var endingColor =
				Color.FromArgb(owner.HeaderColor.A,
					Math.Min(255, Math.Max(0, (int)(startingColor.R * owner.HeaderGradientCoefficient))),
					Math.Min(255, Math.Max(0, (int)(startingColor.G * owner.HeaderGradientCoefficient))),
					Math.Min(255, Math.Max(0, (int)(startingColor.B * owner.HeaderGradientCoefficient))));
			var hasUpperRightDrawn = false;
			Color endingColor2 = Color.Empty;
			if (!secondColor.IsEmpty)
			{
				hasUpperRightDrawn = true;

				endingColor2 = Color.FromArgb(owner.HeaderColor2nd.A,
					Math.Min(255, Math.Max(0, (int)(secondColor.R * owner.HeaderGradientCoefficient))),
					Math.Min(255, Math.Max(0, (int)(secondColor.G * owner.HeaderGradientCoefficient))),
					Math.Min(255, Math.Max(0, (int)(secondColor.B * owner.HeaderGradientCoefficient))));
			}

			var headerRect = owner.HeaderRectangle;
			if (subControl != null)
			{
				// The header rectangle is in the owner's client space. When painting onto a sub
				// control, it is converted through screen space into that control's client space.
				headerRect = subControl.RectangleToClient(owner.RectangleToScreen(headerRect));
			}

			if (headerRect.Width > 0 && headerRect.Height > 0)
			{
				// renders backgound fill of header.
				// body fill 
				using (var path = MakeHeaderRenderingPath(headerRect, owner.HasRoundedCorner))
				{
					using (var b = new LinearGradientBrush(headerRect, endingColor, startingColor, owner.HeaderGradientAngle))
					{
						if (hasUpperRightDrawn)
						{
							// With a second colour, the header blends from end to start over the
							// first 45%, crosses to the second pair between 45% and 55%, and
							// finishes on the second colour.
							var blend = new ColorBlend();
							blend.Colors = new[] { endingColor, startingColor, endingColor2, secondColor };
							blend.Positions = new[] {0f, 0.45f, 0.55f, 1f};
							b.InterpolationColors = blend;
						}
						pevent.Graphics.FillPath(b, path);
					}

					// border
					using (var b = new Pen(owner.BorderColor))
					{
						pevent.Graphics.DrawPath(b, path);
					}
				}
			}
		}

		/// <summary>
		/// Renders the header's text.
		/// </summary>
		/// <param name="pevent">A System.Windows.Forms.PaintEventArgs that contains the event data.</param>
		/// <param name="subControl">The sub control that occupies the title</param>
		public void RenderHeader(PaintEventArgs pevent, Control subControl)
		{
			if (owner.HeaderHeight <= 0)
			{
				// Do nothing if header height is zero
				return;
			}

			var headerRect = owner.HeaderRectangle;
			if (subControl != null)
			{
				headerRect = subControl.RectangleToClient(owner.RectangleToScreen(headerRect));
			}

			if (headerRect.Width > 0 && headerRect.Height > 0)
			{
				var color = owner.HeaderTextColor;
				if (!owner.Enabled)
				{
					// grayscale conversion by "HDTV (ITU-R BT.709)" formula and Power (linearity turning) by Coeff
					color = GrayscaleHdtv(color, 2.2f);
				}

				var font = owner.HeaderFont;
				var fontHeight = font.GetHeight(pevent.Graphics);
				// This centres one line of text in the header height. For example, 24 - 14 = 10,
				// so the text starts 5 px down.
				var yOffset = (owner.HeaderHeight - fontHeight) / 2.0f;

				using (Brush b = new SolidBrush(color))
				{
					pevent.Graphics.DrawString(owner.HeaderText, font, b, headerRect.X + 6, headerRect.Y + yOffset);
				}
			}
		}

		/// <summary>
		/// Renders the border of the contents.
		/// </summary>
		/// <param name="pevent">A System.Windows.Forms.PaintEventArgs that contains the event data.</param>
		/// <param name="subControl">The sub control that occupies the title</param>
		public void RenderContentsBorder(PaintEventArgs pevent, Control subControl)
		{
			var borderRect = owner.ContentsBounds;
			if (subControl != null)
			{
				borderRect = subControl.RectangleToClient(owner.RectangleToScreen(borderRect));
			}

			if (borderRect.Width > 0 && borderRect.Height > 0)
			{
				using (var b = new Pen(owner.BorderColor))
				{
					pevent.Graphics.DrawRectangle(b, borderRect.X, borderRect.Y, borderRect.Width, borderRect.Height);
				}
			}
		}
		#endregion

		private static GraphicsPath MakeHeaderRenderingPath(Rectangle headerRect, bool hasRoundedCorner)
		{
			if (hasRoundedCorner)
			{
				// Only the top corners are rounded, with radius 3, so the bottom edges stay
				// square.
				return PathMaker.MakeRectanglePath(headerRect.X, headerRect.Y, headerRect.Width, headerRect.Height, 3,
					RectangleCorners.TopLeft | RectangleCorners.TopRight);
			}
			else
			{
				var path = new GraphicsPath();
				path.AddRectangle(new Rectangle(headerRect.X, headerRect.Y, headerRect.Width, headerRect.Height));
				return path;
			}
		}

		private static Color GrayscaleHdtv(Color org, float coeff)
		{
			// Each channel is linearised with the power, weighted, and raised back by the inverse
			// power. The weights sum to 1, so the result stays within 0..255. Pure red gives about
			// 255 × 0.222^(1/2.2) ≈ 128.
			var lv = (Math.Pow(org.R, coeff) * 0.222015) + (Math.Pow(org.G, coeff) * 0.706655) + (Math.Pow(org.B, coeff) * 0.07133);
			lv = Math.Pow(lv, 1.0 / coeff);
			return Color.FromArgb(org.A, (int)lv, (int)lv, (int)lv);
		}
	}
}
