// Part of the PowerPoint stand-in: draws slides and shapes into real images with System.Drawing
// (fill, outline, picture, text), for Slide.Export and Shape.Export. Coordinates are points.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    internal static class Render
    {
        /// <summary>PowerPoint's paths are Windows paths: backslashes separate folders.</summary>
        internal static string Local(string path)
        {
            return Path.DirectorySeparatorChar == '/' ? path.Replace('\\', '/') : path;
        }

        internal static Color ToColor(int bgr, int alpha = 255)
        {
            return Color.FromArgb(alpha, bgr & 0xFF, (bgr >> 8) & 0xFF, (bgr >> 16) & 0xFF);
        }

        static ImageFormat Format(string filter)
        {
            switch ((filter ?? "png").ToLowerInvariant().TrimStart('.'))
            {
                case "bmp": return ImageFormat.Bmp;
                case "jpg": case "jpeg": return ImageFormat.Jpeg;
                case "gif": return ImageFormat.Gif;
                default: return ImageFormat.Png;
            }
        }

        internal static void ExportSlide(Slide slide, string file, string filter, int w, int h)
        {
            PageSetup page = slide.Pres.PageSetup;
            if (w <= 0) w = (int)page.SlideWidth;
            if (h <= 0) h = (int)page.SlideHeight;
            using (Bitmap bmp = new Bitmap(w, h))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(ToColor(slide.Background.Fill.ForeColor.RGB));
                g.ScaleTransform(w / page.SlideWidth, h / page.SlideHeight);
                foreach (Shape s in slide.Shapes.List) Draw(g, s);
                bmp.Save(Local(file), Format(filter));
            }
        }

        internal static void ExportShape(Shape s, string file, int w, int h)
        {
            PageSetup page = s.Parent.Pres.PageSetup;
            float sx = w > 0 ? w / page.SlideWidth : 1f;
            float sy = h > 0 ? h / page.SlideHeight : sx;
            float pad = s.Line.Visible == MsoTriState.msoTrue ? s.Line.Weight / 2 : 0;
            int pw = Math.Max(1, (int)Math.Ceiling((s.Width + 2 * pad) * sx));
            int ph = Math.Max(1, (int)Math.Ceiling((s.Height + 2 * pad) * sy));
            using (Bitmap bmp = new Bitmap(pw, ph, PixelFormat.Format32bppArgb))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.Transparent);
                g.ScaleTransform(sx, sy);
                g.TranslateTransform(pad - s.Left, pad - s.Top);
                Draw(g, s);
                bmp.Save(Local(file), ImageFormat.Png);
            }
        }

        /// <summary>
        /// Only the shape's box is drawn: fill, picture, outline, text and group items. Glow,
        /// shadow, reflection and 3-D settings are not drawn, unlike in PowerPoint's exports, and
        /// every autoshape comes out as a rectangle.
        /// </summary>
        static void Draw(Graphics g, Shape s)
        {
            GraphicsState state = g.Save();
            RectangleF r = new RectangleF(s.Left, s.Top, s.Width, s.Height);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            if (s.Rotation != 0)
            {
                g.TranslateTransform(r.X + r.Width / 2, r.Y + r.Height / 2);
                g.RotateTransform(s.Rotation);
                g.TranslateTransform(-(r.X + r.Width / 2), -(r.Y + r.Height / 2));
            }
            if (s.Fill.Visible && s.Fill.Transparency < 1)
            {
                using (Brush b = new SolidBrush(ToColor(s.Fill.ForeColor.RGB, (int)((1 - s.Fill.Transparency) * 255))))
                    g.FillRectangle(b, r);
            }
            Image im = null;
            if (s.Type == MsoShapeType.msoPicture && s.Picture != null)
                im = Image.FromStream(new MemoryStream(s.Picture));
            else if (s.Type == MsoShapeType.msoLinkedPicture && File.Exists(Local(s.LinkFormat.SourceFullName ?? "")))
                im = Image.FromFile(Local(s.LinkFormat.SourceFullName));
            if (im != null)
            {
                g.DrawImage(im, r);
                im.Dispose();
            }
            if (s.Line.Visible == MsoTriState.msoTrue && s.Line.Weight > 0)
            {
                using (Pen p = new Pen(ToColor(s.Line.ForeColor.RGB), s.Line.Weight))
                {
                    if (s.Type == MsoShapeType.msoLine) g.DrawLine(p, r.Left, r.Top, r.Right, r.Bottom);
                    else g.DrawRectangle(p, r.X, r.Y, r.Width, r.Height);
                }
            }
            DrawText(g, s, r);
            foreach (Shape item in s.GroupItems.List) Draw(g, item);
            g.Restore(state);
        }

        static void DrawText(Graphics g, Shape s, RectangleF r)
        {
            TextFrame tf = s.TextFrame;
            TextRange tr = tf.TextRange;
            if (s.HasTextFrame != MsoTriState.msoTrue || tr.Text.Length == 0) return;
            RectangleF box = new RectangleF(r.X + tf.MarginLeft, r.Y + tf.MarginTop,
                Math.Max(1, r.Width - tf.MarginLeft - tf.MarginRight), Math.Max(1, r.Height - tf.MarginTop - tf.MarginBottom));
            using (StringFormat sf = new StringFormat())
            using (Font font = new Font(tr.Font.Name, Math.Max(1, tr.Font.Size), GraphicsUnit.Pixel))
            using (Brush b = new SolidBrush(ToColor(tr.Font.Color.RGB)))
            {
                switch (tr.ParagraphFormat.Alignment)
                {
                    case PpParagraphAlignment.ppAlignCenter: sf.Alignment = StringAlignment.Center; break;
                    case PpParagraphAlignment.ppAlignRight: sf.Alignment = StringAlignment.Far; break;
                    // Distributed paragraphs are drawn left-aligned here, whereas PowerPoint
                    // spreads their characters across the line.
                    default: sf.Alignment = StringAlignment.Near; break;
                }
                switch (tf.VerticalAnchor)
                {
                    case MsoVerticalAnchor.msoAnchorMiddle: sf.LineAlignment = StringAlignment.Center; break;
                    case MsoVerticalAnchor.msoAnchorBottom: case MsoVerticalAnchor.msoAnchorBottomBaseLine: sf.LineAlignment = StringAlignment.Far; break;
                    default: sf.LineAlignment = StringAlignment.Near; break;
                }
                if (tf.WordWrap != MsoTriState.msoTrue) sf.FormatFlags |= StringFormatFlags.NoWrap;
                // Every non-horizontal orientation is drawn the same way here, whereas PowerPoint
                // turns upward and downward text in opposite directions.
                if (tf.Orientation != MsoTextOrientation.msoTextOrientationHorizontal) sf.FormatFlags |= StringFormatFlags.DirectionVertical;
                string text = tr.Text.Replace("\r\n", "\n").Replace('\r', '\n').Replace((char)11, '\n');
                g.DrawString(text, font, b, box, sf);
            }
        }
    }
}
