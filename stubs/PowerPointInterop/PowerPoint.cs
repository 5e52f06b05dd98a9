// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): it keeps one
// presentation in memory with the members the add-in calls. The application object is named
// PowerPointApplication and the text font FontFormat so that no name clashes with Windows Forms
// or System.Drawing. Store.cs reads and writes the presentation, Render.cs draws it.
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public enum MsoAnimTriggerType { msoAnimTriggerOnPageClick = 1, msoAnimTriggerWithPrevious, msoAnimTriggerAfterPrevious }
    public enum PpExportMode { ppRelativeToSlide = 1 }
    public enum PpMediaType { ppMediaTypeSound = 1 }
    public enum PpParagraphAlignment { ppAlignLeft = 1, ppAlignCenter, ppAlignRight, ppAlignDistribute = 5 }
    public enum PpShapeFormat { ppShapeFormatPNG = 2 }

    /// <summary>The host application ("Application" in the object model).</summary>
    public class PowerPointApplication
    {
        /// <summary>
        /// This stub returns a fixed value, whereas PowerPoint reports the version of the program
        /// that is running.
        /// </summary>
        public string Version { get; set; } = "14.0";
        public Presentation ActivePresentation { get; set; }
        public DocumentWindow ActiveWindow { get { return ActivePresentation.Windows[1]; } }
        public FileDialogs FileDialog { get; } = new FileDialogs();
    }

    public class FileDialogs
    {
        public Core.FileDialog this[MsoFileDialogType Type] { get { return new Core.FileDialog(); } }
    }

    public partial class Presentation
    {
        internal int NextSlideId = 256;
        /// <summary>The file the presentation was opened from or saved to; empty until saved.</summary>
        public string FullName { get; internal set; } = "";
        public string Name { get { return FullName == "" ? "Presentation1" : System.IO.Path.GetFileName(FullName); } }
        public string Path { get { return FullName == "" ? "" : System.IO.Path.GetDirectoryName(FullName); } }
        public PageSetup PageSetup { get; } = new PageSetup();
        public Slides Slides { get; }
        public DocumentWindows Windows { get; }
        public CustomXMLParts CustomXMLParts { get; } = new CustomXMLParts();
        public SlideShowSettings SlideShowSettings { get; } = new SlideShowSettings();

        public Presentation()
        {
            Slides = new Slides(this);
            Windows = new DocumentWindows(this);
        }
    }

    public class PageSetup
    {
        public float SlideWidth { get; set; } = 960;
        public float SlideHeight { get; set; } = 540;
    }

    public class SlideShowSettings { public MsoTriState LoopUntilStopped { get; set; } }

    public class DocumentWindows
    {
        private DocumentWindow window;
        internal DocumentWindows(Presentation p) { window = new DocumentWindow(p); }
        public DocumentWindow this[int index]
        {
            // Only the one window exists, and any other index throws ArgumentOutOfRangeException
            // here, where PowerPoint raises a COMException.
            get { if (index != 1) throw new ArgumentOutOfRangeException("index"); return window; }
        }
    }

    public class DocumentWindow
    {
        public Selection Selection { get; }
        public WindowView View { get; }
        internal DocumentWindow(Presentation p) { Selection = new Selection(p); View = new WindowView(Selection); }
    }

    /// <summary>The window's view ("View" in the object model).</summary>
    public class WindowView
    {
        private Selection sel;
        internal WindowView(Selection s) { sel = s; }
        public Slide Slide { get { return sel.Current; } }
    }

    /// <summary>The current slide and the shapes selected on it.</summary>
    public class Selection
    {
        private Presentation pres;
        private Slide current;
        internal List<Shape> Shapes = new List<Shape>();
        internal Selection(Presentation p) { pres = p; }

        internal Slide Current
        {
            get
            {
                if (current == null || current.Pres == null)
                    current = pres.Slides.Count > 0 ? pres.Slides[1] : null;
                return current;
            }
            set { current = value; Shapes.Clear(); }
        }

        /// <summary>Throws when no shape is selected, as PowerPoint does.</summary>
        public ShapeRange ShapeRange
        {
            get
            {
                Slide s = Current;
                Shapes.RemoveAll(x => x.Parent != s);
                // PowerPoint raises a COMException in this case, so callers of this stub, such as
                // the host window's painting, catch InvalidOperationException instead.
                if (Shapes.Count == 0) throw new InvalidOperationException("Nothing appropriate is currently selected.");
                return new ShapeRange(Shapes);
            }
        }

        public SlideRange SlideRange { get { return new SlideRange(new[] { Current }); } }
        public void Unselect() { Shapes.Clear(); }
    }

    public class Slides : IEnumerable
    {
        private Presentation pres;
        internal List<Slide> List = new List<Slide>();
        internal Slides(Presentation p) { pres = p; }
        public int Count { get { return List.Count; } }
        public Slide this[object index] { get { return Pick(List, index, s => s.Name); } }
        public IEnumerator GetEnumerator() { return List.ToArray().GetEnumerator(); }

        /// <summary>Adds an empty slide at the 1-based index.</summary>
        public Slide Add(int Index)
        {
            Slide s = new Slide(pres, pres.NextSlideId++);
            List.Insert(Index - 1, s);
            s.Name = "Slide" + s.SlideID;
            return s;
        }

        internal static T Pick<T>(List<T> list, object index, Func<T, string> name)
        {
            // A name that matches nothing gives null in this stub, where PowerPoint throws, and a
            // number out of range throws ArgumentOutOfRangeException rather than a COMException.
            if (index is string) return list.Find(x => name(x) == (string)index);
            return list[Convert.ToInt32(index) - 1];
        }
    }

    /// <summary>The slide interface that Export is called through.</summary>
    public interface _Slide
    {
        void Export(string FileName, string FilterName, int ScaleWidth = 0, int ScaleHeight = 0);
    }

    public class Slide : _Slide
    {
        internal Presentation Pres;
        internal int NextShapeId = 2;
        public int SlideID { get; internal set; }
        public int SlideIndex { get { return Pres.Slides.List.IndexOf(this) + 1; } }
        public string Name { get; set; }
        public Shapes Shapes { get; }
        public ShapeRange Background { get; } = new ShapeRange(new List<Shape>());
        public MsoTriState FollowMasterBackground { get; set; } = MsoTriState.msoTrue;
        public SlideShowTransition SlideShowTransition { get; } = new SlideShowTransition();
        public TimeLine TimeLine { get; } = new TimeLine();

        internal Slide(Presentation p, int id)
        {
            Pres = p;
            SlideID = id;
            Shapes = new Shapes(this);
            Background.Fill.ForeColor.RGB = 0xFFFFFF;
        }

        public void Delete()
        {
            Pres.Slides.List.Remove(this);
            // After this, members that go through Pres, such as SlideIndex, throw
            // NullReferenceException, where PowerPoint raises a COMException for a deleted slide.
            Pres = null;
        }

        /// <summary>Inserts a copy (same shapes and shape ids) right after this slide.</summary>
        public SlideRange Duplicate()
        {
            Slide copy = Store.ReadSlide(Pres, Store.WriteSlide(new System.Xml.XmlDocument(), this), Pres.NextSlideId++);
            Pres.Slides.List.Insert(SlideIndex, copy);
            return new SlideRange(new[] { copy });
        }

        public void Select() { Pres.Windows[1].Selection.Current = this; }

        /// <summary>Writes the slide as an image; a size of 0 means one pixel per point.</summary>
        public void Export(string FileName, string FilterName, int ScaleWidth = 0, int ScaleHeight = 0)
        {
            Render.ExportSlide(this, FileName, FilterName, ScaleWidth, ScaleHeight);
        }
    }

    public class SlideRange
    {
        private Slide[] slides;
        internal SlideRange(Slide[] s) { slides = s; }
        public Slide this[object index] { get { return slides[Convert.ToInt32(index) - 1]; } }

        /// <summary>Moves the slides to the 1-based index.</summary>
        public void MoveTo(int toPos)
        {
            foreach (Slide s in slides)
            {
                s.Pres.Slides.List.Remove(s);
                s.Pres.Slides.List.Insert(toPos - 1, s);
            }
        }
    }

    public class SlideShowTransition
    {
        public MsoTriState Hidden { get; set; } = MsoTriState.msoFalse;
        public MsoTriState AdvanceOnClick { get; set; } = MsoTriState.msoTrue;
        public MsoTriState AdvanceOnTime { get; set; } = MsoTriState.msoFalse;
        public float AdvanceTime { get; set; }
    }

    public class TimeLine { public Sequence MainSequence { get; } = new Sequence(); }

    public class Sequence : IEnumerable
    {
        internal List<Effect> List = new List<Effect>();
        public int Count { get { return List.Count; } }
        public IEnumerator GetEnumerator() { return List.GetEnumerator(); }
    }

    public class Effect
    {
        public Shape Shape { get; internal set; }
        public Timing Timing { get; } = new Timing();
    }

    public class Timing
    {
        public MsoAnimTriggerType TriggerType { get; set; }
        public float TriggerDelayTime { get; set; }
    }

    public class Shapes : IEnumerable
    {
        private Slide slide;
        internal List<Shape> List = new List<Shape>();
        internal Shapes(Slide s) { slide = s; }
        public int Count { get { return List.Count; } }
        public Shape this[object index] { get { return Slides.Pick(List, index, s => s.Name); } }
        public IEnumerator GetEnumerator() { return List.ToArray().GetEnumerator(); }

        internal Shape New(MsoShapeType type, string name, float left, float top, float width, float height)
        {
            Shape s = new Shape { Parent = slide, Type = type, Id = slide.NextShapeId++, Left = left, Top = top, Width = width, Height = height };
            s.Name = name + " " + s.Id;
            List.Add(s);
            return s;
        }

        /// <summary>A rectangle with the default blue fill and a dark blue outline.</summary>
        public Shape AddShape(MsoAutoShapeType Type, float Left, float Top, float Width, float Height)
        {
            // The Type argument is ignored, so every call makes a rectangle, whereas PowerPoint
            // draws the autoshape it is given.
            Shape s = New(MsoShapeType.msoAutoShape, "Rectangle", Left, Top, Width, Height);
            s.Fill.Solid();
            s.Fill.ForeColor.RGB = 0xC47244;
            s.Line.Visible = MsoTriState.msoTrue;
            s.TextFrame.TextRange.Font.Color.RGB = 0xFFFFFF;
            s.TextFrame.TextRange.ParagraphFormat.Alignment = PpParagraphAlignment.ppAlignCenter;
            s.TextFrame.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;
            return s;
        }

        public Shape AddTextbox(MsoTextOrientation Orientation, float Left, float Top, float Width, float Height)
        {
            Shape s = New(MsoShapeType.msoTextBox, "TextBox", Left, Top, Width, Height);
            s.TextFrame.Orientation = Orientation;
            return s;
        }

        public Shape AddLine(float BeginX, float BeginY, float EndX, float EndY)
        {
            // Width and Height come out negative here when the end lies left of or above the
            // start, whereas PowerPoint keeps them positive and flips the line instead.
            Shape s = New(MsoShapeType.msoLine, "Line", BeginX, BeginY, EndX - BeginX, EndY - BeginY);
            s.Line.Visible = MsoTriState.msoTrue;
            return s;
        }

        /// <summary>A picture from a file: linked (kept as its path) or embedded (its bytes).</summary>
        public Shape AddPicture(string FileName, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width = -1, float Height = -1)
        {
            bool link = LinkToFile == MsoTriState.msoTrue;
            // SaveWithDocument is ignored, so a linked picture keeps only its path, while
            // PowerPoint also stores a copy of the image when both flags are true.
            Shape s = New(link ? MsoShapeType.msoLinkedPicture : MsoShapeType.msoPicture, "Picture", Left, Top, Width, Height);
            if (link) s.LinkFormat.SourceFullName = FileName;
            else s.Picture = System.IO.File.ReadAllBytes(FileName);
            if (Width < 0 || Height < 0)
            {
                // The image's pixel count is taken as its size in points, while PowerPoint
                // converts the native size using the image's resolution; a single given dimension
                // is overwritten here too.
                using (var im = System.Drawing.Image.FromFile(FileName)) { s.Width = im.Width; s.Height = im.Height; }
            }
            return s;
        }
    }

    public class ShapeRange : IEnumerable
    {
        private List<Shape> list;
        private FillFormat fill;
        internal ShapeRange(List<Shape> shapes) { list = new List<Shape>(shapes); if (shapes.Count == 0) fill = new FillFormat(); }
        public int Count { get { return list.Count; } }
        public Shape this[object index] { get { return Slides.Pick(list, index, s => s.Name); } }
        /// <summary>
        /// Setting a colour through the range's Fill changes only its first shape here, whereas
        /// PowerPoint applies the change to every shape in the range.
        /// </summary>
        public FillFormat Fill { get { return fill ?? list[0].Fill; } }
        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
    }

    public class GroupShapes : IEnumerable
    {
        internal List<Shape> List = new List<Shape>();
        public IEnumerator GetEnumerator() { return List.GetEnumerator(); }
    }

    public class Shape
    {
        internal Slide Parent;
        /// <summary>The bytes of an embedded picture.</summary>
        internal byte[] Picture;
        private string alt = "";

        public int Id { get; internal set; }
        public string Name { get; set; }
        public MsoShapeType Type { get; internal set; }
        public float Left { get; set; }
        public float Top { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public float Rotation { get; set; }
        /// <summary>Never null: empty text reads as "".</summary>
        public string AlternativeText { get { return alt; } set { alt = value ?? ""; } }
        public FillFormat Fill { get; } = new FillFormat();
        public LineFormat Line { get; } = new LineFormat();
        public GlowFormat Glow { get; } = new GlowFormat();
        public ShadowFormat Shadow { get; } = new ShadowFormat();
        public ReflectionFormat Reflection { get; } = new ReflectionFormat();
        public ThreeDFormat ThreeD { get; } = new ThreeDFormat();
        public TextFrame TextFrame { get; } = new TextFrame();
        public TextEffectFormat TextEffect { get { return new TextEffectFormat(TextFrame); } }
        public LinkFormat LinkFormat { get; } = new LinkFormat();
        public MediaFormat MediaFormat { get; } = new MediaFormat();
        public PpMediaType MediaType { get; internal set; }
        public GroupShapes GroupItems { get; } = new GroupShapes();

        public MsoTriState HasTextFrame
        {
            get
            {
                return Type == MsoShapeType.msoAutoShape || Type == MsoShapeType.msoTextBox || Type == MsoShapeType.msoPlaceholder
                    ? MsoTriState.msoTrue : MsoTriState.msoFalse;
            }
        }

        public void Delete() { Parent.Shapes.List.Remove(this); }

        /// <summary>Selects the shape (and its slide); msoFalse adds it to the selection.</summary>
        public void Select(MsoTriState Replace = MsoTriState.msoTrue)
        {
            Selection sel = Parent.Pres.Windows[1].Selection;
            if (sel.Current != Parent) sel.Current = Parent;
            if (Replace == MsoTriState.msoTrue) sel.Shapes.Clear();
            if (!sel.Shapes.Contains(this)) sel.Shapes.Add(this);
        }

        /// <summary>Writes the shape as an image, scaled as the slide would be at ScaleWidth x ScaleHeight.</summary>
        public void Export(string PathName, PpShapeFormat Filter, int ScaleWidth = 0, int ScaleHeight = 0, PpExportMode ExportMode = PpExportMode.ppRelativeToSlide)
        {
            Render.ExportShape(this, PathName, ScaleWidth, ScaleHeight);
        }
    }

    public class ColorFormat { public int RGB { get; set; } }

    public class FillFormat
    {
        internal bool Visible;
        public ColorFormat ForeColor { get; } = new ColorFormat();
        public float Transparency { get; set; }
        public void Solid() { Visible = true; }
    }

    public class LineFormat
    {
        public MsoTriState Visible { get; set; }
        public float Weight { get; set; } = 0.75f;
        internal ColorFormat ForeColor { get; } = new ColorFormat { RGB = 0x7F3F1F };
    }

    public class LinkFormat { public string SourceFullName { get; set; } }
    public class MediaFormat { public bool IsLinked { get; set; } }

    public class TextFrame
    {
        public TextRange TextRange { get; } = new TextRange();
        public MsoTriState HasText { get { return TextRange.Text.Length > 0 ? MsoTriState.msoTrue : MsoTriState.msoFalse; } }
        public void DeleteText() { TextRange.Text = ""; }
        public MsoHorizontalAnchor HorizontalAnchor { get; set; } = MsoHorizontalAnchor.msoAnchorNone;
        public MsoVerticalAnchor VerticalAnchor { get; set; } = MsoVerticalAnchor.msoAnchorTop;
        public float MarginLeft { get; set; } = 7.2f;
        public float MarginRight { get; set; } = 7.2f;
        public float MarginTop { get; set; } = 3.6f;
        public float MarginBottom { get; set; } = 3.6f;
        public MsoTextOrientation Orientation { get; set; } = MsoTextOrientation.msoTextOrientationHorizontal;
        public MsoTriState WordWrap { get; set; } = MsoTriState.msoTrue;
    }

    public class TextRange
    {
        private string text = "";
        public string Text { get { return text; } set { text = value ?? ""; } }
        public FontFormat Font { get; } = new FontFormat();
        public ParagraphFormat ParagraphFormat { get; } = new ParagraphFormat();
    }

    /// <summary>The text's font ("Font" in the object model).</summary>
    public class FontFormat
    {
        public ColorFormat Color { get; } = new ColorFormat();
        public string Name { get; set; } = "Arial";
        public float Size { get; set; } = 18;
    }

    public class ParagraphFormat { public PpParagraphAlignment Alignment { get; set; } = PpParagraphAlignment.ppAlignLeft; }

    public class TextEffectFormat
    {
        private TextFrame frame;
        internal TextEffectFormat(TextFrame f) { frame = f; }
        public float FontSize { get { return frame.TextRange.Font.Size; } }
        public string Text { get { return frame.TextRange.Text; } }
    }
}
