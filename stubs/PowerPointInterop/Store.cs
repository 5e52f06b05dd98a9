// Part of the PowerPoint stand-in: the stand-in's own plain file format, an XML file holding the
// slides and their shapes (size, position, fill, outline, text, picture, alternative text) and
// the presentation's custom XML parts. Also used to copy a slide for Slide.Duplicate.
using System;
using System.Globalization;
using System.Xml;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public partial class Presentation
    {
        /// <summary>
        /// Real PowerPoint opens files through the application's Presentations collection and reads
        /// its own presentation formats. This static Open reads only the XML that SaveAs below
        /// writes, and it does not take the other arguments that the real Open accepts.
        /// </summary>
        public static Presentation Open(string FileName)
        {
            Presentation p = new Presentation();
            XmlDocument doc = new XmlDocument();
            doc.Load(FileName);
            XmlElement root = doc.DocumentElement;
            p.PageSetup.SlideWidth = Store.F(root, "width");
            p.PageSetup.SlideHeight = Store.F(root, "height");
            p.SlideShowSettings.LoopUntilStopped = Store.B(root, "loop");
            foreach (XmlElement e in root.SelectNodes("part")) p.CustomXMLParts.Add(e.InnerText);
            foreach (XmlElement e in root.SelectNodes("slide"))
            {
                int id = int.Parse(e.GetAttribute("id"));
                p.Slides.List.Add(Store.ReadSlide(p, e, id));
                p.NextSlideId = Math.Max(p.NextSlideId, id + 1);
            }
            p.FullName = System.IO.Path.GetFullPath(FileName);
            return p;
        }

        /// <summary>
        /// Real PowerPoint's SaveAs also takes optional file format and font embedding arguments
        /// and writes a PowerPoint file. This one takes only the file name and always writes the
        /// stub's XML, with newlines in text entitized so that they survive a reload.
        /// </summary>
        public void SaveAs(string FileName)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("presentation");
            doc.AppendChild(root);
            Store.Set(root, "width", PageSetup.SlideWidth);
            Store.Set(root, "height", PageSetup.SlideHeight);
            Store.Set(root, "loop", SlideShowSettings.LoopUntilStopped == MsoTriState.msoTrue);
            foreach (CustomXMLPart part in CustomXMLParts.List) root.AppendChild(doc.CreateElement("part")).InnerText = part.XML;
            foreach (Slide s in Slides.List) root.AppendChild(Store.WriteSlide(doc, s));
            XmlWriterSettings ws = new XmlWriterSettings { Indent = true, NewLineHandling = NewLineHandling.Entitize };
            using (XmlWriter w = XmlWriter.Create(FileName, ws)) doc.Save(w);
            FullName = System.IO.Path.GetFullPath(FileName);
        }

    }

    internal static class Store
    {
        internal static float F(XmlElement e, string name)
        {
            string v = e.GetAttribute(name);
            return v == "" ? 0 : float.Parse(v, CultureInfo.InvariantCulture);
        }
        internal static MsoTriState B(XmlElement e, string name) { return e.GetAttribute(name) == "1" ? MsoTriState.msoTrue : MsoTriState.msoFalse; }
        internal static void Set(XmlElement e, string name, float v) { e.SetAttribute(name, v.ToString("R", CultureInfo.InvariantCulture)); }
        internal static void Set(XmlElement e, string name, bool v) { e.SetAttribute(name, v ? "1" : "0"); }

        internal static XmlElement WriteSlide(XmlDocument doc, Slide s)
        {
            XmlElement e = doc.CreateElement("slide");
            e.SetAttribute("id", s.SlideID.ToString());
            e.SetAttribute("name", s.Name);
            Set(e, "hidden", s.SlideShowTransition.Hidden == MsoTriState.msoTrue);
            Set(e, "bg", s.Background.Fill.ForeColor.RGB);
            Set(e, "onclick", s.SlideShowTransition.AdvanceOnClick == MsoTriState.msoTrue);
            Set(e, "ontime", s.SlideShowTransition.AdvanceOnTime == MsoTriState.msoTrue);
            Set(e, "time", s.SlideShowTransition.AdvanceTime);
            foreach (Shape shp in s.Shapes.List) e.AppendChild(WriteShape(doc, shp));
            return e;
        }

        internal static Slide ReadSlide(Presentation p, XmlElement e, int id)
        {
            Slide s = new Slide(p, id);
            s.Name = e.GetAttribute("name");
            s.SlideShowTransition.Hidden = B(e, "hidden");
            s.Background.Fill.ForeColor.RGB = (int)F(e, "bg");
            s.SlideShowTransition.AdvanceOnClick = B(e, "onclick");
            s.SlideShowTransition.AdvanceOnTime = B(e, "ontime");
            s.SlideShowTransition.AdvanceTime = F(e, "time");
            foreach (XmlElement se in e.SelectNodes("shape"))
            {
                Shape shp = ReadShape(se);
                shp.Parent = s;
                s.Shapes.List.Add(shp);
                s.NextShapeId = Math.Max(s.NextShapeId, shp.Id + 1);
            }
            return s;
        }

        static XmlElement WriteShape(XmlDocument doc, Shape s)
        {
            XmlElement e = doc.CreateElement("shape");
            e.SetAttribute("id", s.Id.ToString());
            e.SetAttribute("name", s.Name);
            e.SetAttribute("type", s.Type.ToString());
            Set(e, "left", s.Left);
            Set(e, "top", s.Top);
            Set(e, "width", s.Width);
            Set(e, "height", s.Height);
            Set(e, "rotation", s.Rotation);
            if (s.Fill.Visible) Set(e, "fill", s.Fill.ForeColor.RGB);
            Set(e, "transparency", s.Fill.Transparency);
            if (s.Line.Visible == MsoTriState.msoTrue) Set(e, "line", s.Line.Weight);
            TextRange tr = s.TextFrame.TextRange;
            e.SetAttribute("text", tr.Text);
            e.SetAttribute("font", tr.Font.Name);
            Set(e, "size", tr.Font.Size);
            Set(e, "color", tr.Font.Color.RGB);
            e.SetAttribute("align", tr.ParagraphFormat.Alignment.ToString());
            e.SetAttribute("anchor", s.TextFrame.VerticalAnchor.ToString());
            if (s.Picture != null) e.SetAttribute("picture", Convert.ToBase64String(s.Picture));
            if (s.LinkFormat.SourceFullName != null) e.SetAttribute("link", s.LinkFormat.SourceFullName);
            e.SetAttribute("alt", s.AlternativeText);
            return e;
        }

        static Shape ReadShape(XmlElement e)
        {
            Shape s = new Shape();
            s.Id = int.Parse(e.GetAttribute("id"));
            s.Name = e.GetAttribute("name");
            s.Type = (MsoShapeType)Enum.Parse(typeof(MsoShapeType), e.GetAttribute("type"));
            s.Left = F(e, "left");
            s.Top = F(e, "top");
            s.Width = F(e, "width");
            s.Height = F(e, "height");
            s.Rotation = F(e, "rotation");
            if (e.HasAttribute("fill")) { s.Fill.Solid(); s.Fill.ForeColor.RGB = (int)F(e, "fill"); }
            s.Fill.Transparency = F(e, "transparency");
            if (e.HasAttribute("line")) { s.Line.Visible = MsoTriState.msoTrue; s.Line.Weight = F(e, "line"); }
            TextRange tr = s.TextFrame.TextRange;
            tr.Text = e.GetAttribute("text");
            if (e.HasAttribute("font")) tr.Font.Name = e.GetAttribute("font");
            if (e.HasAttribute("size")) tr.Font.Size = F(e, "size");
            tr.Font.Color.RGB = (int)F(e, "color");
            if (e.HasAttribute("align")) tr.ParagraphFormat.Alignment = (PpParagraphAlignment)Enum.Parse(typeof(PpParagraphAlignment), e.GetAttribute("align"));
            if (e.HasAttribute("anchor")) s.TextFrame.VerticalAnchor = (MsoVerticalAnchor)Enum.Parse(typeof(MsoVerticalAnchor), e.GetAttribute("anchor"));
            if (e.HasAttribute("picture")) s.Picture = Convert.FromBase64String(e.GetAttribute("picture"));
            if (e.HasAttribute("link")) s.LinkFormat.SourceFullName = e.GetAttribute("link");
            s.AlternativeText = e.GetAttribute("alt");
            return s;
        }
    }
}
