using System;
using System.Drawing;
using System.Windows.Forms;

namespace VellaNia.BrireRen.Controls {

	/// <summary>
	/// Simple render for TitledPanelRenderer
	/// </summary>
	public class SimpleTitledPanelRenderer : ITitledPanelRenderer {
		private readonly TitledPanel owner;

		/// <summary>
		/// Initialize new SimpleTitledPanelRenderer with specified owner.
		/// </summary>
		/// <param name="owner">the owner of this renderer</param>
		public SimpleTitledPanelRenderer( TitledPanel owner ) {
			this.owner = owner;
		}

		#region Implementations of ITitledPanelRenderer

		/// <summary>
		/// Renders the background of the Panel.
		/// </summary>
		/// <param name="pevent">A System.Windows.Forms.PaintEventArgs that contains the event data.</param>
		public void RenderBackground( PaintEventArgs pevent ) {
		}

		/// <summary>
		/// Renders the background of the Header.
		/// </summary>
		/// <param name="pevent">A System.Windows.Forms.PaintEventArgs that contains the event data.</param>
		/// <param name="subControl">The sub control that occupies the title</param>
		public void RenderHeaderBackground( PaintEventArgs pevent, Control subControl ) {
		}

		/// <summary>
		/// Renders the header's text.
		/// </summary>
		/// <param name="pevent">A System.Windows.Forms.PaintEventArgs that contains the event data.</param>
		/// <param name="subControl">The sub control that occupies the title</param>
		public void RenderHeader( PaintEventArgs pevent, Control subControl ) {
			if ( owner.HeaderHeight <= 0 ) {
				// Do nothing if header height is zero
				return;
			}

			var g = pevent.Graphics;

			var headerRect = owner.HeaderRectangle;
			if ( subControl != null ) {
				headerRect = subControl.RectangleToClient( owner.RectangleToScreen( headerRect ) );
			}

			if ( headerRect.Width > 0 && headerRect.Height > 0 ) {
				var color = owner.HeaderTextColor;
				if ( !owner.Enabled ) {
					// grayscale conversion by "HDTV (ITU-R BT.709)" formula and Power (linearity turning) by Coeff
					color = GrayscaleHDTV( color, 2.2f );
				}
				var font = owner.HeaderFont;
				var fontHeight = font.GetHeight( g );
				var yOffset = ( owner.HeaderHeight - fontHeight ) / 2.0f;

				var pt = new PointF( headerRect.X + 6, headerRect.Y + yOffset );

				// The divider is placed relative to the measured text. DockStyle.None skips this
				// block, and DockStyle.Fill matches no case, so neither draws a line.
				if ( owner.BorderPosition != DockStyle.None ) {
					using ( var border = new Pen( owner.BorderColor ) ) {
						border.Width = owner.BorderThickness;
						var sizeS = g.MeasureString( owner.HeaderText, font );
						switch ( owner.BorderPosition ) {
						case DockStyle.Bottom:
						// Bottom runs the line just below the text, from the text inset to the
						// owner's width.
						g.DrawLine( border,
							headerRect.X + 6, headerRect.Y + yOffset + sizeS.Height,
							headerRect.X + owner.Width, headerRect.Y + yOffset + sizeS.Height );
						break;
						case DockStyle.Left:
						// Left moves the text so it ends at the owner's width and runs the line at
						// mid text height up to the text.
						pt.X = headerRect.X + owner.Width - sizeS.Width;
						g.DrawLine( border,
							headerRect.X + 6, headerRect.Y + yOffset + sizeS.Height / 2.0f,
							headerRect.X + owner.Width - sizeS.Width, headerRect.Y + yOffset + sizeS.Height / 2.0f );
						break;
						case DockStyle.Right:
						// Right starts the line just after the text, which keeps its 6 px inset.
						g.DrawLine( border,
							headerRect.X + sizeS.Width + 6, headerRect.Y + yOffset + sizeS.Height / 2.0f,
							headerRect.X + owner.Width, headerRect.Y + yOffset + sizeS.Height / 2.0f );
						break;
						case DockStyle.Top:
						// Top runs along the header's upper edge, independent of the text
						// position.
						g.DrawLine( border,
							headerRect.X + 6, headerRect.Y,
							headerRect.X + owner.Width, headerRect.Y );
						break;
						}
					}
				}

				// The text is drawn after the divider, so any overlap shows the text on top.
				using ( Brush b = new SolidBrush( color ) ) {
					g.DrawString( owner.HeaderText, font, b, pt );
				}
			}
		}

		/// <summary>
		/// Renders the border of the contents.
		/// </summary>
		/// <param name="pevent">A System.Windows.Forms.PaintEventArgs that contains the event data.</param>
		/// <param name="subControl">The sub control that occupies the title</param>
		public void RenderContentsBorder( PaintEventArgs pevent, Control subControl ) {
		}

		#endregion

		private static Color GrayscaleHDTV( Color org, float coeff ) {
			// This is the same luminance conversion as in the standard renderer. The weights sum
			// to 1, so values stay within 0..255.
			var lv = ( Math.Pow( org.R, coeff ) * 0.222015 ) + ( Math.Pow( org.G, coeff ) * 0.706655 ) + ( Math.Pow( org.B, coeff ) * 0.07133 );
			lv = Math.Pow( lv, 1.0 / coeff );
			return Color.FromArgb( org.A, (int)lv, (int)lv, (int)lv );
		}
	}
}
