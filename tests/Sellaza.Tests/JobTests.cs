/*
 * Drives each add-in job through its dialog's private handlers, as a user's clicks would, on the
 * three-slide presentation that Host.Start builds. The presentation is then saved and reopened,
 * and the test checks that the settings were written into the shapes' attribute data or the
 * presentation's custom XML parts. Most tests then load a fresh dialog on the reopened shape to
 * check that it reads the same values back. Some finish by clearing or unselecting and check the
 * message-box captions collected in the static Host.Shown. The settings tests delete the ini file
 * under Utility.GetOutputDir first so that they start from the defaults.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;

namespace Sellaza.Tests
{
    /// <summary>One test a job, each through the add-in's own dialogs on a stand-in presentation.</summary>
    public class JobTests
    {
        [Fact]
        public void AreaMarksTheSelectedShapesAndClearRemovesIt()
        {
            // Host.Start resets Host.Shown, so the caption checks later in this test see only the
            // boxes this test caused.
            PowerPointApplication app = Host.Start();
            // msoTrue replaces the current selection with shape 1, and msoFalse on the next line
            // adds shape 2 to it, so the dialog works on two selected shapes.
            Host.Shape(app, 1, 1).Select(MsoTriState.msoTrue);
            Host.Shape(app, 1, 2).Select(MsoTriState.msoFalse);
            AreaDialog dlg = new AreaDialog();
            Host.Get<TextBox>(dlg, "NameTextBox").Text = "Zone";
            // The handler gets a null sender and empty EventArgs through reflection, and Host.Call
            // rethrows the handler's own exception rather than the reflection wrapper.
            Host.Call(dlg, "OKButton_Click");

            // Reopening shows that the attributes survive a save to file, not only in memory;
            // shapes must be fetched again from p because the earlier Shape objects belong to the
            // previous Presentation object.
            Presentation p = Host.Reopen(app);
            Shape shp = p.Slides[1].Shapes[2];
            // GetAttributeParam takes the shape by ref, so it needs a local variable rather than
            // an indexer expression.
            Assert.Equal("area", SellazaShape.GetAttributeParam("SHAPE", "type", ref shp));
            Assert.Equal("Zone", SellazaShape.GetAttributeParam("AREA", "name", ref shp));

            // Load reads from the current selection, so the reopened shape is selected before the
            // second dialog is made.
            shp.Select(MsoTriState.msoTrue);
            dlg = new AreaDialog();
            Host.Call(dlg, "AreaDialog_Load");
            Assert.Equal("Zone", Host.Get<TextBox>(dlg, "NameTextBox").Text);
            // The assertions require Clear to show exactly one box, recorded with a trailing
            // semicolon, and to remove both the AREA data and the SHAPE type, which then reads as
            // an empty string.
            Host.Call(dlg, "ClearButton_Click");
            Assert.Equal("設定の解除;", Host.Shown);
            Assert.False(SellazaShape.HasAttributeData("AREA", shp));
            Assert.Equal("", SellazaShape.GetAttributeParam("SHAPE", "type", ref shp));
        }

        [Fact]
        public void CommentKeepsLineBreaks()
        {
            PowerPointApplication app = Host.Start();
            Host.Shape(app, 1, 1).Select(MsoTriState.msoTrue);
            CommentDialog dlg = new CommentDialog();
            Host.Get<TextBox>(dlg, "CommentTextBox").Text = "first\r\nsecond";
            // The CR LF pair inside the text must come back unchanged after the save and reopen,
            // so it is checked on a dialog loaded from the reopened shape.
            Host.Call(dlg, "OKButton_Click");

            Host.Reopen(app).Slides[1].Shapes[1].Select(MsoTriState.msoTrue);
            dlg = new CommentDialog();
            Host.Call(dlg, "CommentDialog_Load");
            Assert.Equal("first\r\nsecond", Host.Get<TextBox>(dlg, "CommentTextBox").Text);

            // With no shape selected, Load shows a caution instead of throwing.
            app.ActivePresentation.Windows[1].Selection.Unselect();
            // Host.Shown holds only this caution's caption, so the earlier OK and Load calls
            // showed no box.
            Host.Call(new CommentDialog(), "CommentDialog_Load");
            Assert.Equal("Sellaza:操作を続行できません;", Host.Shown);
        }

        [Fact]
        public void GraphOnTheSelectedShapeOrOnANewShape()
        {
            PowerPointApplication app = Host.Start();
            GraphDialog dlg = new GraphDialog();
            // Nothing is selected after Host.Start, so OK adds a third shape to slide 1, found at
            // Shapes[3] after reopening, at position 0,0 with size 320 by 180.
            Host.Call(dlg, "GraphDialog_Load");
            // The second type button is stored as GRAPH type "line", and the third style button is
            // stored as style "3".
            Host.Get<RadioButton>(dlg, "GraphTypeRadioButton2").Checked = true;
            Host.Get<RadioButton>(dlg, "GraphStyleRadioButton3").Checked = true;
            Host.Get<TextBox>(dlg, "NumberTextBox").Text = "12";
            // The colour is taken from the label's ForeColor and stored as decimal "R,G,B", here
            // "255,0,0".
            Host.Get<Label>(dlg, "ColorLabel1").ForeColor = System.Drawing.Color.FromArgb(255, 0, 0);
            Host.Call(dlg, "OKButton_Click");

            Shape shp = Host.Reopen(app).Slides[1].Shapes[3];
            Assert.Equal(new[] { 0f, 0f, 320f, 180f }, new[] { shp.Left, shp.Top, shp.Width, shp.Height });
            Assert.Equal("graph", SellazaShape.GetAttributeParam("SHAPE", "type", ref shp));
            Assert.Equal("line", SellazaShape.GetAttributeParam("GRAPH", "type", ref shp));
            Assert.Equal("3", SellazaShape.GetAttributeParam("GRAPH", "style", ref shp));
            Assert.Equal("12", SellazaShape.GetAttributeParam("GRAPH", "num", ref shp));
            Assert.Equal("255,0,0", SellazaShape.GetAttributeParam("GRAPH", "color1", ref shp));
            Assert.Equal("グラフ", shp.TextFrame.TextRange.Text);

            // With the graph shape selected, Load sets the controls from the stored attributes
            // instead of the defaults.
            shp.Select(MsoTriState.msoTrue);
            dlg = new GraphDialog();
            Host.Call(dlg, "GraphDialog_Load");
            Assert.True(Host.Get<RadioButton>(dlg, "GraphTypeRadioButton2").Checked);
            Assert.Equal("12", Host.Get<TextBox>(dlg, "NumberTextBox").Text);
        }

        [Fact]
        public void MultipurposeButtonMessageTransitionSoundAndSignal()
        {
            PowerPointApplication app = Host.Start();
            Presentation p = app.ActivePresentation;
            // A sound entry with id 2 is put straight into the presentation as a custom XML part,
            // and the button's SOUND id is later expected to be "2".
            p.CustomXMLParts.Add("<SellazaSoundList id=\"2\" comment=\"bell\" file=\"bell.wav\" tag=\"\" />");
            Host.Shape(app, 1, 1).Select(MsoTriState.msoTrue);
            MultipurposeButtonDialog dlg = new MultipurposeButtonDialog();
            // WaitOnLoad makes the preview image load synchronously, so it is in place before the
            // handlers run.
            Host.Get<PictureBox>(dlg, "SlidePreviewPictureBox").WaitOnLoad = true;
            Host.Call(dlg, "MultipurposeButtonDialog_Load");
            Host.Get<TextBox>(dlg, "NameTextBox").Text = "go";
            Host.Get<CheckBox>(dlg, "PageTransitionCheckBox").Checked = true;
            Host.Get<RadioButton>(dlg, "SpecifiedSlideRadioButton").Checked = true;
            TreeView tree = Host.Get<TreeView>(dlg, "SlideTreeView");
            // Scrolled so that the chosen slide is the top visible node; the choice still counts.
            tree.TopNode = tree.Nodes[0].Nodes[2];
            // Nodes[0].Nodes[2] is the third child of the first root; the test expects it to mean
            // slide 3, since PAGE dst is asserted to equal slide 3's SlideID.
            tree.SelectedNode = tree.Nodes[0].Nodes[2];
            // The handler is called directly with the chosen node, so the dialog records the
            // choice without a shown tree raising the event.
            Host.Call(dlg, "SlideTreeView_AfterSelect", new TreeViewEventArgs(tree.SelectedNode));
            Host.Get<CheckBox>(dlg, "SECheckBox").Checked = true;
            Host.Get<CheckBox>(dlg, "OutputCheckBox").Checked = true;
            // The assertions below expect OUT_SIGNAL out "2" for list index 1, and led "1".
            Host.Get<ComboBox>(dlg, "OutputComboBox").SelectedIndex = 1;
            Host.Get<RadioButton>(dlg, "OutputToggleRadioButton").Checked = true;
            Host.Get<CheckBox>(dlg, "SendMessageCheckBox").Checked = true;
            Host.Get<TextBox>(dlg, "AttributeTextBox1").Text = "score";
            Host.Get<TextBox>(dlg, "ParamTextBox1").Text = "10";
            Host.Call(dlg, "OKButton_Click");

            p = Host.Reopen(app);
            Shape shp = p.Slides[1].Shapes[1];
            Assert.Equal("button", SellazaShape.GetAttributeParam("SHAPE", "effect", ref shp));
            // PAGE dst holds the target slide's SlideID as a string, not its position in the deck.
            Assert.Equal(p.Slides[3].SlideID.ToString(), SellazaShape.GetAttributeParam("PAGE", "dst", ref shp));
            Assert.Equal("2", SellazaShape.GetAttributeParam("SOUND", "id", ref shp));
            Assert.Equal("1", SellazaShape.GetAttributeParam("OUT_SIGNAL", "led", ref shp));
            Assert.Equal("2", SellazaShape.GetAttributeParam("OUT_SIGNAL", "out", ref shp));
            Assert.Equal("score", SellazaShape.GetAttributeParam("MESSAGE", "attr1", ref shp));

            shp.Select(MsoTriState.msoTrue);
            dlg = new MultipurposeButtonDialog();
            Host.Call(dlg, "MultipurposeButtonDialog_Load");
            Assert.True(Host.Get<RadioButton>(dlg, "SpecifiedSlideRadioButton").Checked);
            Assert.Equal("go", Host.Get<TextBox>(dlg, "NameTextBox").Text);
            Assert.Equal("10", Host.Get<TextBox>(dlg, "ParamTextBox1").Text);

            // With the target slide gone the dialog falls back to "next", and so does the shape.
            p.Slides[3].Delete();
            // After the target slide is deleted, Load both checks the Next radio button and
            // rewrites the shape's PAGE dst to "next", so Load changes the document as well as the
            // dialog.
            dlg = new MultipurposeButtonDialog();
            Host.Call(dlg, "MultipurposeButtonDialog_Load");
            Assert.True(Host.Get<RadioButton>(dlg, "NextSlideRadioButton").Checked);
            Assert.Equal("next", SellazaShape.GetAttributeParam("PAGE", "dst", ref shp));

            // With no shape selected, Load shows the error instead of throwing.
            p.Windows[1].Selection.Unselect();
            // Host.Shown holds only the error's caption, so nothing earlier in this test showed a
            // box.
            Host.Call(new MultipurposeButtonDialog(), "MultipurposeButtonDialog_Load");
            Assert.Equal("Sellaza:エラーが発生しました;", Host.Shown);
        }

        [Fact]
        public void SoundListStoresTheFilesInThePresentation()
        {
            PowerPointApplication app = Host.Start();
            // Host.Wav writes a small WAVE file under this name in the Personal folder; its bytes
            // are compared after export.
            string bell = Host.Wav("bell.wav");
            SoundListDialog dlg = new SoundListDialog();
            Host.Call(dlg, "SoundListDialog_Load");
            DataObject drop = new DataObject(DataFormats.FileDrop, new[] { bell });
            // A FileDrop of one path onto row 3's file box fills that row, which is read back as
            // sound id "3".
            Host.Call(dlg, "FileNameTextBox3_DragDrop", new DragEventArgs(drop, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
            Host.Get<TextBox>(dlg, "CommentTextBox3").Text = "Bell";
            Host.Call(dlg, "OKButton_Click");

            Host.Reopen(app);
            string comment = "", file = "", tag = "";
            // GetSoundListData fills comment, file and tag by ref for id "3"; tag then names the
            // folder the stored file is exported into.
            SoundListDialog.GetSoundListData("3", ref comment, ref file, ref tag);
            Assert.Equal(new[] { "Bell", "bell.wav" }, new[] { comment, file });
            string outDir = Path.Combine(Host.Home, "j35");
            Utility.ExportFromCustomXML(app.ActivePresentation, tag, outDir);
            // The byte-for-byte match shows that the WAVE data itself was stored in the
            // presentation, not only its path.
            Assert.Equal(File.ReadAllBytes(bell), File.ReadAllBytes(Path.Combine(outDir, tag, "bell.wav")));

            dlg = new SoundListDialog();
            Host.Call(dlg, "SoundListDialog_Load");
            // Clear on the loaded list removes every custom XML part, the stored file's data
            // included, so the count drops to 0.
            Host.Call(dlg, "ClearButton_Click");
            Assert.Equal("設定の解除;", Host.Shown);
            Assert.Equal(0, app.ActivePresentation.CustomXMLParts.Count);
        }

        [Fact]
        public void AddTargetLocalWithSizeAndRemote()
        {
            PowerPointApplication app = Host.Start();
            // With the file deleted, CreateInitFile starts from the default list, whose single
            // entry sits at index 0, so the two added targets land at 1 and 2.
            File.Delete(Path.Combine(Utility.GetOutputDir(), "PrinoNix.ini"));
            SellazaIni.CreateInitFile();

            AddStradaWizard wiz = new AddStradaWizard();
            Host.Call(wiz, "NextButton_Click");
            Host.Get<RadioButton>(wiz, "SettingRadioButton").Checked = true;
            // The page width and height end up in the target's ViewerPath as "-width=1280
            // -height=720".
            Host.Get<TextBox>(wiz, "PageWidth").Text = "1280";
            Host.Get<TextBox>(wiz, "PageHeight").Text = "720";
            Host.Call(wiz, "NextButton_Click");
            Host.Get<TextBox>(wiz, "TargetName").Text = "Desk";
            Host.Call(wiz, "NextButton_Click");

            // The remote target gets no typed name; the wizard supplies the default name asserted
            // below, and the ControlType "StradaTabControlR" differs from the local
            // "StradaTabControlL0".
            wiz = new AddStradaWizard();
            Host.Get<RadioButton>(wiz, "RemoteRadioButton").Checked = true;
            Host.Call(wiz, "NextButton_Click");
            Host.Get<TextBox>(wiz, "MachineName").Text = "127.0.0.1";
            Host.Call(wiz, "NextButton_Click");
            Host.Call(wiz, "NextButton_Click");

            var targets = SellazaIni.GetStradaParamFromFile();
            Assert.Equal(3, targets.Count);
            Assert.Equal(new[] { "Desk", "-width=1280 -height=720", "", "StradaTabControlL0" },
                new[] { targets[1].TargetName, targets[1].ViewerPath, targets[1].MachineName, targets[1].ControlType });
            Assert.Equal(new[] { "再生", "127.0.0.1", "StradaTabControlR" },
                new[] { targets[2].TargetName, targets[2].MachineName, targets[2].ControlType });
            // StradaIndex ends at 2, the last target added.
            Assert.Equal(2, Sellaza.StradaIndex);
        }

        [Fact]
        public void SettingsFileCreatedAtStartAndReadBack()
        {
            // Deleting the file before Host.Start checks that start creates it with the default
            // target "RZ/A" and LinkBackground "True".
            File.Delete(Path.Combine(Utility.GetOutputDir(), "PrinoNix.ini"));
            Host.Start();
            Assert.Equal("RZ/A", SellazaIni.GetStradaParam(0).TargetName);
            OptionParam opt = SellazaIni.GetExportOptionFromFile();
            Assert.Equal("True", opt.LinkBackground);
            opt.CollisionLevel = "2";
            opt.OutputSlide = "True";
            // The assertions below call the FromFile getters again rather than reusing opt and
            // viewer, so they check what was written.
            SellazaIni.SetExportOptionToFile(opt);
            ViewerParam viewer = SellazaIni.GetViewerParamFromFile();
            viewer.CaptureWait = 9;
            SellazaIni.SetViewerParamToFile(viewer);
            SellazaIni.SetExportPathToFile("/tmp/out");
            SellazaIni.SetMoviePathToFile("/tmp/movie");

            Assert.Equal("2", SellazaIni.GetExportOptionFromFile().CollisionLevel);
            Assert.Equal("True", SellazaIni.GetExportOptionFromFile().OutputSlide);
            Assert.Equal(9, SellazaIni.GetViewerParamFromFile().CaptureWait);
            Assert.Equal("/tmp/out", SellazaIni.GetExportPathFromFile());
            Assert.Equal("/tmp/movie", SellazaIni.GetMoviePathFromFile());
            // SetActiveTarget returns true for a name in the file; after the target list is read
            // again, StradaIndex is that target's index, 0.
            Assert.True(SellazaIni.SetActiveTarget("RZ/A"));
            SellazaIni.GetStradaParamFromFile();
            Assert.Equal(0, Sellaza.StradaIndex);
        }
    }
}
