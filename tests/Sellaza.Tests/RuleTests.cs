/*
 * Three of the tests start the add-in on a fresh three-slide presentation through Host.Start, and
 * the path test needs no presentation; all of them check results only through assertions. The
 * expected values therefore record how the shape tag calls, the custom-XML store, the path helpers
 * and the settings reader must behave. The tests share Host.Home, Host.Shown and the settings file
 * in the output folder, and the assembly turns off parallel runs, so they run one at a time.
 */
using System;
using System.IO;
using System.Text;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;

namespace Sellaza.Tests
{
    /// <summary>The rules the jobs rest on: the shape tag API, the custom-XML store, paths, settings parsing.</summary>
    public class RuleTests
    {
        [Fact]
        public void ShapeTagsAddReplaceAndRemove()
        {
            PowerPointApplication app = Host.Start();
            Shape shp = Host.Shape(app, 1, 1);
            shp.AlternativeText = "typed by the user";
            // The user's plain alternative text is expected to give way to an XML document holding
            // a SELLAZA_SHAPE element, as the next two asserts check.
            SellazaShape.AddAttributeParam("AREA", "name", "a", ref shp);
            Assert.StartsWith("<?xml", shp.AlternativeText);
            Assert.Contains("<SELLAZA_SHAPE>", shp.AlternativeText);
            SellazaShape.AddAttributeParam("AREA", "name", "b", ref shp);
            SellazaShape.AddAttributeParam("SHAPE", "type", "area", ref shp);
            // Adding the same element and attribute a second time replaces the value, so "b" is
            // read back rather than "a".
            Assert.Equal("b", SellazaShape.GetAttributeParam("AREA", "name", ref shp));
            // The slide overload looks through the slide's shapes: slide 1 holds the tagged
            // rectangle, and slide 2 has no shapes at all.
            Assert.True(SellazaShape.HasAttributeData("SHAPE", app.ActivePresentation.Slides[1]));
            Assert.False(SellazaShape.HasAttributeData("SHAPE", app.ActivePresentation.Slides[2]));

            // An empty attribute name removes the whole AREA element.
            SellazaShape.RemoveAttributeParam("AREA", "", ref shp);
            Assert.False(SellazaShape.HasAttributeData("AREA", shp));
            // Removing SHAPE's only attribute is expected to keep the element itself, so only
            // RemoveElement makes the check false.
            SellazaShape.RemoveAttributeParam("SHAPE", "type", ref shp);
            Assert.True(SellazaShape.HasAttributeData("SHAPE", shp));
            SellazaShape.RemoveElement("SHAPE", ref shp);
            Assert.False(SellazaShape.HasAttributeData("SHAPE", shp));

            shp.AlternativeText = "<?xml version=\"1.0\"?><broken";
            // When the alternative text is not well-formed XML, the test expects an empty GRAPH
            // element to appear in the text without the name attribute, and both lookups to find
            // nothing.
            SellazaShape.AddAttributeParam("GRAPH", "name", "g", ref shp);
            Assert.Contains("<GRAPH />", shp.AlternativeText);
            Assert.False(SellazaShape.HasAttributeData("GRAPH", shp));
            Assert.Equal("", SellazaShape.GetAttributeParam("GRAPH", "name", ref shp));
        }

        [Fact]
        public void CustomXmlStoreImportsOnceExportsWithoutOverwritingAndDeletesByTag()
        {
            PowerPointApplication app = Host.Start();
            Presentation p = app.ActivePresentation;
            string wav = Host.Wav("store.wav");
            p.CustomXMLParts.Add("<Other />");
            ProgressDialog pd = new ProgressDialog();
            Utility.ImportToCustomXML(p, "t1", "sub", wav, pd);
            // A second import under the same tag adds nothing, so the count is the foreign <Other
            // /> part plus one part each for t1 and t2, which makes 3.
            Utility.ImportToCustomXML(p, "t1", "sub", wav, pd);
            Utility.ImportToCustomXML(p, "t2", "", wav, pd);
            Assert.Equal(3, p.CustomXMLParts.Count);
            Assert.Contains("folder=\"sub\"", Utility.GetDataStringFromCustomXML(p, "t1", 0));
            // Index 1 gives "" because t1 has a single part.
            Assert.Equal("", Utility.GetDataStringFromCustomXML(p, "t1", 1));

            string dir = Path.Combine(Host.Home, "store");
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            // The export writes to dir/tag/folder/file and keeps the bytes unchanged.
            Utility.ExportFromCustomXML(p, "t1", dir);
            string written = Path.Combine(dir, "t1", "sub", "store.wav");
            Assert.Equal(File.ReadAllBytes(wav), File.ReadAllBytes(written));
            File.WriteAllText(written, "kept");
            // A file that already exists is kept as it is and not overwritten.
            Utility.ExportFromCustomXML(p, "t1", dir);
            Assert.Equal("kept", File.ReadAllText(written));

            p.CustomXMLParts.Add("<SellazaData tag=\"t3\" folder=\"../out\" file=\"x.wav\"><Data>1,</Data></SellazaData>");
            // A folder that climbs out of the export folder is expected to show one message box,
            // which the guard records by its caption (Host.Start cleared Host.Shown), and to write
            // nothing.
            Utility.ExportFromCustomXML(p, "t3", dir);
            Assert.Equal("Sellaza:操作を続行できません;", Host.Shown);
            Assert.False(File.Exists(Path.Combine(dir, "out", "x.wav")));

            Utility.DeleteDataFromCustomXML(p, "t1");
            Assert.Equal("", Utility.GetDataStringFromCustomXML(p, "t1", 0));
            Assert.NotEqual("", Utility.GetDataStringFromCustomXML(p, "t2", 0));
            // Before this call the store holds four parts: Other, t2, t3 and the removed t1's
            // place now gone. A null tag is expected to remove every tagged part but leave <Other
            // />, so one part remains.
            Utility.DeleteDataFromCustomXML(p, null);
            Assert.Equal(1, p.CustomXMLParts.Count);
        }

        [Fact]
        public void RelativeAndAbsolutePaths()
        {
            // Results use backslashes even when the inputs use forward slashes, and a target above
            // the base gets "..".
            Assert.Equal("b\\c.png", Utility.GetRelativePath("/x/a", "/x/a/b/c.png"));
            Assert.Equal("..\\d.wav", Utility.GetRelativePath("/x/a", "/x/d.wav"));
            Assert.Equal("", Utility.GetRelativePath("/x/a", ""));
            Assert.Equal("/x/a/b/c.png", Utility.GetAbsolutePath("/x/a", "b\\c.png"));
            // An empty base resolves against the output folder.
            Assert.Equal(Path.Combine(Utility.GetOutputDir(), "c.png"), Utility.GetAbsolutePath("", "c.png"));
            Assert.Equal("", Utility.GetAbsolutePath("/x/a", ""));
        }

        [Fact]
        public void SettingsFileParsing()
        {
            string ini = Path.Combine(Utility.GetOutputDir(), "PrinoNix.ini");
            // The text is written in Shift JIS and is not well-formed XML (commas between
            // attributes, an unclosed TARGET_ARRAY), yet the test expects both TARGET lines to be
            // read.
            File.WriteAllText(ini,
                "<SELLAZA_INI>\n" +
                "\t\t<TARGET TargetName = \"A\", ViewerName = \"\", MachineName = \"m1\", ControlType = \"c1\" />\n" +
                "\t\t<TARGET TargetName = \"B\", ViewerName = \"-full_screen=1\", MachineName = \"\", ControlType = \"c2\" />\n" +
                "\t<TARGET_ARRAY ActiveTargetName = \"B\">\n" +
                "\t<EXPORT_OPTION LinkBackground = \"False\", SkipPicture = \"True\", ShapeCaution = \"True\", OptimizeLevel = \"3\" />\n" +
                "\t<VIEWER_OPTION OutputPath= \"/cap\" CaptureWait = \"x\"/>\n" +
                "</SELLAZA_INI>\n", Encoding.GetEncoding("shift_jis"));
            // Reading the targets is expected to leave StradaIndex at the value set here.
            Sellaza.StradaIndex = 5;
            Assert.Equal(2, SellazaIni.GetStradaParamFromFile().Count);
            Assert.Equal(5, Sellaza.StradaIndex);
            // Index 7 lies past the two entries and is expected to give the first one, while index
            // 1 is the second, B, whose ViewerName comes back as ViewerPath.
            Assert.Equal("A", SellazaIni.GetStradaParam(7).TargetName);
            Assert.Equal("-full_screen=1", SellazaIni.GetStradaParam(1).ViewerPath);

            OptionParam opt = SellazaIni.GetExportOptionFromFile();
            // ExportApe and CollisionLevel are absent from the line and are expected to default to
            // "False" and "0".
            Assert.Equal(new[] { "False", "True", "True", "3", "False", "0" },
                new[] { opt.LinkBackground, opt.SkipPicture, opt.ShapeCaution, opt.OptimizeLevel, opt.ExportApe, opt.CollisionLevel });
            // The VIEWER_OPTION line, with CaptureWait = "x", is expected to make the viewer read
            // throw, while the export path comes back empty.
            Assert.Throws<ApplicationException>(() => SellazaIni.GetViewerParamFromFile());
            Assert.Equal("", SellazaIni.GetExportPathFromFile());

            File.Delete(ini);
            Assert.Throws<ApplicationException>(() => SellazaIni.GetStradaParamFromFile());
            SellazaIni.CreateInitFile();
        }
    }
}
