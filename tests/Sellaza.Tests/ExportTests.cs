/*
 * Builds presentations in the PowerPoint host that Host.Start returns, tags rectangles with
 * attribute triples through SellazaShape.AddAttributeParam, then exports and reads the results
 * back. Export.ExecExport writes the .ape, which ReadApe parses as Shift_JIS XML for XPath
 * queries. Sellaza.ExportPresentation writes .ape, .afc and .afb into Sellaza/preview under the
 * output dir, and one test feeds that .ape to Ape2CodeOptimizer. Export options live in a file
 * accessed through SellazaIni and are read at each export. Deck and some tests rewrite that file,
 * so a setting stays for later tests unless the test puts it back.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;

namespace Sellaza.Tests
{
    /// <summary>Export (.ape) and Convert (.afc, .afb) on a presentation built in the stand-in.</summary>
    public class ExportTests
    {
        static Shape Rect(Slide s, float x, float y, params string[] tags)
        {
            Shape shp = s.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, x, y, 80, 40);
            // Tags come in triples of category, name and value. A trailing group of fewer than
            // three is ignored, and a call with none gives an untagged 80 × 40 rectangle.
            for (int i = 0; i + 2 < tags.Length; i += 3) SellazaShape.AddAttributeParam(tags[i], tags[i + 1], tags[i + 2], ref shp);
            return shp;
        }

        /// <summary>
        /// Slides: a background one, a standard one with every kind of shape and a BGM, a hidden one
        /// and a last standard one; a sound list with an embedded and a linked sound.
        /// </summary>
        public static PowerPointApplication Deck(string dir)
        {
            PowerPointApplication app = Host.Start();
            Presentation p = app.ActivePresentation;
            Directory.CreateDirectory(dir);
            string bell = Host.Wav("bell.wav");
            using (var img = new System.Drawing.Bitmap(32, 24)) img.Save(Path.Combine(Host.Home, "pic.png"));
            // beep.wav and bgm.wav are copied into the deck's folder, where the relative names
            // used below (the bgm tag and sound 1's file) point.
            File.Copy(Host.Wav("beep.wav"), Path.Combine(dir, "beep.wav"), true);
            File.Copy(Host.Wav("bgm.wav"), Path.Combine(dir, "bgm.wav"), true);
            // Slides 1 to 3 come from Host.Start and serve as background, top and hidden; slide 4
            // is added here.
            Slide back = p.Slides[1], top = p.Slides[2], hidden = p.Slides[3], end = p.Slides.Add(4);
            end.Name = "S4";
            // A rectangle named SellazaSlideSetting carries the SLIDE tags: slide 1 becomes a
            // background page and slide 2 gets bgm.wav.
            Rect(back, 0, 0, "SLIDE", "page", "background").Name = "SellazaSlideSetting";
            Rect(top, 0, 0, "SLIDE", "bgm", "bgm.wav").Name = "SellazaSlideSetting";
            top.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 100, 10, 200, 40).TextFrame.TextRange.Text = "Hello";
            Rect(top, 100, 100, "SHAPE", "type", "number", "NUMBER", "name", "score", "NUMBER", "min", "0", "NUMBER", "max", "999", "NUMBER", "align", "right", "NUMBER", "type", "integer", "NUMBER", "digit", "3");
            Rect(top, 200, 100, "SHAPE", "type", "area", "AREA", "name", "zone");
            Rect(top, 300, 100, "SHAPE", "type", "graph", "GRAPH", "name", "g", "GRAPH", "color1", "255,0,0", "GRAPH", "color2", "0,0,255");
            Rect(top, 400, 100, "SHAPE", "effect", "param_ctrl", "PARAM_CTRL", "name", "p", "PARAM_CTRL", "p_min", "0", "PARAM_CTRL", "p_max", "100", "PARAM_CTRL", "flag", "1", "PARAM_CTRL", "time", "0.5", "PARAM_CTRL", "x_max", "50");
            // The comment holds < and quotes so the test can check that they come back unchanged.
            Rect(top, 500, 300, "SHAPE", "effect", "button", "MESSAGE", "element", "go", "PAGE", "type", "transition", "PAGE", "dst", "next", "SOUND", "id", "0", "SHAPE", "comment", "a<\"b\"");
            // The picture path is bell's path with the file name swapped for pic.png.
            top.Shapes.AddPicture(bell.Replace("bell.wav", "pic.png"), MsoTriState.msoFalse, MsoTriState.msoTrue, 600, 10, 64, 48);
            hidden.SlideShowTransition.Hidden = MsoTriState.msoTrue;
            // The last slide's button targets slide 2 by its SlideID.
            Rect(end, 10, 10, "SHAPE", "effect", "button", "PAGE", "type", "transition", "PAGE", "dst", top.SlideID.ToString());

            // bell.wav is imported under the tag snd, which sound 0 below carries.
            Utility.ImportToCustomXML(p, "snd", "", bell, new ProgressDialog());
            // All 16 sound slots are written, and only 0 and 1 get files. Each comment is
            // XML-escaped, so c&amp;0 is read back as c&0.
            for (int i = 0; i < 16; i++)
            {
                string file = i == 0 ? "bell.wav" : i == 1 ? "beep.wav" : "";
                p.CustomXMLParts.Add("<SellazaSoundList id=\"" + i + "\" comment=\"c&amp;" + i + "\" file=\"" + file + "\" tag=\"" + (i == 0 ? "snd" : "") + "\" />");
            }
            p.SaveAs(Path.Combine(dir, "deck.pptxml"));
            OptionParam opt = SellazaIni.GetExportOptionFromFile();
            // Collision level 1 is saved to the options file, which each later export reads.
            opt.CollisionLevel = "1";
            SellazaIni.SetExportOptionToFile(opt);
            return app;
        }

        static XmlDocument ReadApe(string file)
        {
            XmlDocument doc = new XmlDocument();
            // The text is already decoded from Shift_JIS, so its encoding declaration is removed
            // before LoadXml parses it.
            doc.LoadXml(File.ReadAllText(file, Encoding.GetEncoding("shift_jis")).Replace("encoding=\"shift_jis\"", ""));
            return doc;
        }

        [Fact]
        public void ExportWritesTheApeWithImagesSoundsAndCollisionMap()
        {
            string dir = Path.Combine(Host.Home, "deck");
            PowerPointApplication app = Deck(dir);
            string ape = Path.Combine(dir, "deck.ape");
            Export export = new Export(true);
            Assert.True(export.ExecExport(ape, 1920, 1080, SellazaIni.GetExportOptionFromFile(), "deck"));
            ProgressBar bar = export.Progress.Controls.OfType<ProgressBar>().Single();
            // The export at 1920 × 1080 must leave its progress bar full, at 12 of 12.
            Assert.Equal(new[] { 12, 12 }, new[] { bar.Maximum, bar.Value });

            XmlDocument doc = ReadApe(ape);
            Assert.Equal(16, doc.SelectNodes("//SOUND_LIST/SOUND_DATA").Count);
            string sound0 = ((XmlElement)doc.SelectSingleNode("//SOUND_DATA[@id='0']")).GetAttribute("file");
            // Sound 0, tagged snd, goes into deck\snd; sound 1 keeps a bare converted file name.
            Assert.Equal("deck\\snd\\bell.hca", sound0);
            Assert.Equal("beep.hca", ((XmlElement)doc.SelectSingleNode("//SOUND_DATA[@id='1']")).GetAttribute("file"));
            // Hidden slide 3 is left out, so the pages are 1, 2 and 4. Slide 2 names page 1 as its
            // background, and its bgm becomes deck\se0.acb.
            Assert.Equal(new[] { "1", "2", "4" }, doc.SelectNodes("//SLIDE").Cast<XmlElement>().Select(e => e.GetAttribute("page")));
            XmlElement top = (XmlElement)doc.SelectSingleNode("//SLIDE[@page='2']");
            Assert.Equal("1", top.GetAttribute("bgpage"));
            Assert.Equal("deck\\se0.acb", top.GetAttribute("bgm"));
            Assert.True(File.Exists(Path.Combine(dir, "deck", "se0.acb")));
            Assert.True(File.Exists(Path.Combine(dir, "deck", "snd", "bell.hca")));
            // Paths in the .ape use backslashes and are converted before the file check.
            Assert.True(File.Exists(Path.Combine(dir, top.GetAttribute("collisionmap").Replace('\\', '/'))));
            XmlElement button = (XmlElement)top.SelectSingleNode("SHAPE[@effect='button']");
            Assert.Equal(new[] { "999", "599", "162", "82" }, new[] { "x", "y", "width", "height" }.Select(button.GetAttribute));
            // The button's dst "next" from page 2 skips hidden slide 3 and lands on 4.
            Assert.Equal("4", ((XmlElement)button.SelectSingleNode("PAGE")).GetAttribute("dst_id"));
            Assert.Equal("0", ((XmlElement)button.SelectSingleNode("SOUND")).GetAttribute("id"));
            Assert.Equal(new[] { "a<\"b\"", "c&0" }, new[] { button.GetAttribute("comment"), ((XmlElement)doc.SelectSingleNode("//SOUND_DATA[@id='0']")).GetAttribute("comment") });
            foreach (string tag in new[] { "NUMBER", "AREA", "GRAPH", "PARAMETER_CONTROL", "MESSAGE", "TEXT" })
                Assert.NotNull(top.SelectSingleNode("SHAPE/" + tag));
            foreach (XmlElement pic in doc.SelectNodes("//PICTURE"))
                Assert.True(File.Exists(Path.Combine(dir, pic.GetAttribute("file").Replace('\\', '/'))), pic.GetAttribute("file"));
            // The SlideID target set in Deck resolves to page number 2.
            Assert.Equal("2", ((XmlElement)doc.SelectSingleNode("//SLIDE[@page='4']/SHAPE/PAGE")).GetAttribute("dst_id"));

            // With ShapeCaution on, the export fails with an ApplicationException whose message
            // names the added line shape.
            app.ActivePresentation.Slides[4].Shapes.AddLine(0, 0, 50, 50).Name = "odd line";
            OptionParam opt = SellazaIni.GetExportOptionFromFile();
            opt.ShapeCaution = "True";
            Exception error = Assert.Throws<ApplicationException>(() => new Export(true).ExecExport(ape, 1920, 1080, opt, "deck"));
            Assert.Contains("odd line", error.Message);
        }
    
        [Fact]
        public void ConvertMakesTheAfcAndAfbAndShowsACompilerError()
        {
            string dir = Path.Combine(Host.Home, "conv");
            PowerPointApplication app = Deck(dir);
            string preview = Path.Combine(Utility.GetOutputDir(), "Sellaza", "preview");
            string log = Path.Combine(Utility.GetOutputDir(), "Sellaza", "SellazaError.log");
            // The log is deleted first so the later content check sees only this test's entries.
            File.Delete(log);
            Sellaza.ExportPresentation(true);
            // Host.Shown stays empty when no message was shown.
            Assert.Equal("", Host.Shown);
            Assert.True(File.Exists(Path.Combine(preview, "deck.afc")));
            byte[] afb = File.ReadAllBytes(Path.Combine(preview, "deck.afb"));
            Assert.Equal("AFB1", Encoding.ASCII.GetString(afb, 0, 4));
            // The .afb starts with the ASCII tag AFB1, then a 4-byte integer expected to be 3.
            Assert.Equal(3, BitConverter.ToInt32(afb, 4));

            Shape shp = app.ActivePresentation.Slides[4].Shapes[1];
            // Pointing slide 4's first shape at sound 5, which has no file in the deck, makes the
            // second export show an error and log that sound.
            SellazaShape.AddAttributeParam("SOUND", "id", "5", ref shp);
            Sellaza.ExportPresentation(true);
            Assert.Equal("Sellaza:エラーが発生しました;", Host.Shown);
            Assert.Contains("サウンド 5", File.ReadAllText(log, Encoding.GetEncoding("shift_jis")));
        }
    
        [Fact]
        public void Ape2CodeOptimizerBuildsTheAebFromTheExport()
        {
            PowerPointApplication app = Deck(Path.Combine(Host.Home, "chain"));
            Sellaza.ExportPresentation(true);
            string ape = Path.Combine(Utility.GetOutputDir(), "Sellaza", "preview", "deck.ape");
            string aeb = Path.ChangeExtension(ape, ".aeb");
            // The old .aeb is deleted so only this run's output can pass the check.
            File.Delete(aeb);
            // The .ape path is passed in full and quoted, so no working directory is set.
            var psi = new System.Diagnostics.ProcessStartInfo("mono", "\"" + Path.Combine(Sellaza.SellazaPath, "Ape2CodeOptimizer.exe") + "\" \"" + ape + "\" /aeb") { UseShellExecute = false };
            using (var p = System.Diagnostics.Process.Start(psi)) Assert.True(p.WaitForExit(60000));
            Assert.Equal("CBEA", Encoding.ASCII.GetString(File.ReadAllBytes(aeb), 0, 4));
        }

        static XmlDocument ExportAll(PowerPointApplication app, string name)
        {
            // The presentation is saved into Host.Home/name first, then exported at 960 × 540 with
            // the options currently in the file, and the .ape is parsed.
            string dir = Path.Combine(Host.Home, name);
            Directory.CreateDirectory(dir);
            app.ActivePresentation.SaveAs(Path.Combine(dir, name + ".pptxml"));
            Assert.True(new Export(true).ExecExport(Path.Combine(dir, name + ".ape"), 960, 540, SellazaIni.GetExportOptionFromFile(), name));
            return ReadApe(Path.Combine(dir, name + ".ape"));
        }

        static string Types(XmlDocument doc, int page)
        {
            // Joins the type attributes of a page's shapes in document order, for example
            // picture,linked_picture,area.
            return string.Join(",", doc.SelectNodes("//SLIDE[@page='" + page + "']/SHAPE").Cast<XmlElement>().Select(e => e.GetAttribute("type")));
        }

        [Fact]
        public void EachShapeTypeGetsItsCategoryOrIsLeftOut()
        {
            PowerPointApplication app = Host.Start();
            Slide s = app.ActivePresentation.Slides[2];
            string pic = Path.Combine(Host.Home, "cat.png");
            using (var img = new System.Drawing.Bitmap(8, 8)) img.Save(pic);
            // Slide 2 gets one shape of each kind. The empty text box, the line, the HIDE_SHAPE
            // one, the one named exclude and, while background linking is on, the background one
            // all stay out of the page's types.
            s.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, 50, 20);
            s.Shapes.AddPicture(pic, MsoTriState.msoFalse, MsoTriState.msoTrue, 0, 0, 8, 8);
            // This second picture is linked rather than embedded and exports as linked_picture.
            s.Shapes.AddPicture(pic, MsoTriState.msoTrue, MsoTriState.msoFalse, 0, 0, 8, 8);
            s.Shapes.AddLine(0, 0, 10, 10);
            Rect(s, 0, 0, "HIDE_SHAPE", "", "");
            Rect(s, 0, 0).Name = "exclude";
            Rect(s, 0, 0, "SHAPE", "type", "background");
            Rect(s, 0, 0, "SHAPE", "type", "tex_group");
            Rect(s, 0, 0, "SHAPE", "type", "area", "AREA", "name", "a");
            // An untagged rectangle exports with the type shape.
            Rect(s, 0, 0);
            // Text holding &, quotes and < must come back unchanged in the text attribute.
            Host.Shape(app, 1, 2).TextFrame.TextRange.Text = "Tom & \"Jerry\" <3";
            Rect(app.ActivePresentation.Slides[3], 0, 0, "SHAPE", "type", "parts", "PARTS_SAMPLE", "file", "part.xml", "PARTS_SAMPLE", "width", "80", "PARTS_SAMPLE", "height", "40");
            // part.xml is written into the folder where ExportAll will save the cat deck, before
            // the export runs.
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(Host.Home, "cat")).FullName, "part.xml"), "<x/>");
            XmlDocument doc = ExportAll(app, "cat");
            Assert.Equal("part.xml", ((XmlElement)doc.SelectSingleNode("//PARTS")).GetAttribute("file"));
            Assert.Equal("shape,text", Types(doc, 1));
            Assert.Equal("Tom & \"Jerry\" <3", ((XmlElement)doc.SelectSingleNode("//TEXT")).GetAttribute("text"));
            Assert.Equal("picture,linked_picture,tex_group,area,shape", Types(doc, 2));
            // The linked picture's file is stored relative to the export folder.
            Assert.Equal("..\\cat.png", ((XmlElement)doc.SelectSingleNode("//LINKED_PICTURE")).GetAttribute("file"));

            // Without background linking the background shape is exported as a picture.
            OptionParam opt = SellazaIni.GetExportOptionFromFile();
            opt.LinkBackground = "False";
            SellazaIni.SetExportOptionToFile(opt);
            // The finally block puts LinkBackground back on for later tests, even if this export
            // throws.
            try { doc = ExportAll(app, "cat"); }
            finally { opt.LinkBackground = "True"; SellazaIni.SetExportOptionToFile(opt); }
            Assert.Equal("picture,linked_picture,background,tex_group,area,shape", Types(doc, 2));
            Assert.NotNull(doc.SelectSingleNode("//SHAPE[@type='background']/PICTURE"));
        }

        [Fact]
        public void PagesAndTransitionsResolveToStandardSlides()
        {
            PowerPointApplication app = Host.Start();
            Presentation p = app.ActivePresentation;
            p.Slides.Add(4).Name = "S4";
            p.Slides[3].SlideShowTransition.Hidden = MsoTriState.msoTrue;
            // Slides 1 and 4 get PAGE transitions, slide 3 is hidden, and slide 2 sets its slide
            // transition to slide 1.
            Rect(p.Slides[1], 0, 0, "PAGE", "type", "transition", "PAGE", "dst", "prev");
            Rect(p.Slides[1], 0, 0, "PAGE", "type", "transition", "PAGE", "dst", p.Slides[3].SlideID.ToString());
            Rect(p.Slides[4], 0, 0, "PAGE", "type", "transition", "PAGE", "dst", "next");
            Rect(p.Slides[2], 0, 0, "SLIDE", "transition", p.Slides[1].SlideID.ToString()).Name = "SellazaSlideSetting";
            XmlDocument doc = ExportAll(app, "pages");
            // In document order: prev from page 1 wraps to 4, a target of hidden slide 3 resolves
            // to 2, and next from page 4 wraps to 1.
            Assert.Equal(new[] { "4", "2", "1" }, doc.SelectNodes("//PAGE").Cast<XmlElement>().Select(e => e.GetAttribute("dst_id")));
            // Page 1, with no setting, goes to the next standard slide, 2; page 2 goes to slide 1
            // as set; page 4 wraps to 1.
            Assert.Equal(new[] { "2", "1", "1" }, doc.SelectNodes("//SLIDE").Cast<XmlElement>().Select(e => e.GetAttribute("transition")));
        }

        [Fact]
        public void CollisionMapHoldsTheVisibleButtonsByTheirIds()
        {
            PowerPointApplication app = Host.Start();
            Slide s = app.ActivePresentation.Slides[1];
            Shape button = Rect(s, 0, 0, "SHAPE", "effect", "button");
            // The second button is tagged HIDE_SHAPE, so it must not appear in the map.
            Rect(s, 200, 0, "SHAPE", "effect", "button", "HIDE_SHAPE", "", "");
            button.Width = 200;
            button.Height = 200;
            OptionParam opt = SellazaIni.GetExportOptionFromFile();
            // Level 4 is copied into the slide's collisionmesh, and the 960 × 540 export yields a
            // 240 × 135 map, a quarter on each side.
            opt.CollisionLevel = "4";
            SellazaIni.SetExportOptionToFile(opt);
            XmlDocument doc = ExportAll(app, "col");
            string map = ((XmlElement)doc.SelectSingleNode("//SLIDE[@page='1']")).GetAttribute("collisionmap");
            Assert.Equal("4", ((XmlElement)doc.SelectSingleNode("//SLIDE[@page='1']")).GetAttribute("collisionmesh"));
            using (var bmp = new System.Drawing.Bitmap(Path.Combine(Host.Home, "col", map.Replace('\\', '/'))))
            {
                Assert.Equal(new[] { 240, 135 }, new[] { bmp.Width, bmp.Height });
                // Inside the visible button, the pixel's blue channel equals the shape's Id; the
                // two points checked outside it stay white.
                Assert.Equal(button.Id, bmp.GetPixel(20, 20).B);
                Assert.Equal(System.Drawing.Color.White.ToArgb(), bmp.GetPixel(70, 20).ToArgb());
                Assert.Equal(System.Drawing.Color.White.ToArgb(), bmp.GetPixel(120, 100).ToArgb());
            }
        }
    }
}
