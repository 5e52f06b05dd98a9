// Stand-in for PowerPoint as the host of the Sellaza add-in: a small window that opens and saves
// a presentation in the PowerPoint stand-in's own file format (stubs/PowerPointInterop/Store.cs),
// lists the slides to pick the current one, shows it and lets the user select shapes on it
// (Ctrl+click adds to the selection). At start it calls the add-in's start and shows the
// add-in's ribbon buttons under its menu.
// Usage: PowerPointHost.exe [presentation file]
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace PowerPointHost
{
    public class HostForm : Form
    {
        private PowerPointApplication app = new PowerPointApplication();
        private ListBox slideList = new ListBox();
        private PictureBox view = new PictureBox();
        private float scale = 1;

        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new HostForm(args.Length > 0 ? args[0] : null));
        }

        public HostForm(string file)
        {
            Text = "PowerPoint (stand-in)";
            ClientSize = new Size(900, 560);
            app.ActivePresentation = file != null ? Presentation.Open(file) : new Presentation();
            if (app.ActivePresentation.Slides.Count == 0) app.ActivePresentation.Slides.Add(1);

            slideList.Dock = DockStyle.Left;
            slideList.Width = 180;
            slideList.SelectedIndexChanged += (s, e) =>
            {
                Slide slide = app.ActivePresentation.Slides[slideList.SelectedIndex + 1];
                if (app.ActiveWindow.View.Slide != slide) slide.Select();
                ShowSlide();
            };
            view.Dock = DockStyle.Fill;
            view.SizeMode = PictureBoxSizeMode.Normal;
            view.MouseDown += View_MouseDown;
            view.Paint += View_Paint;
            view.Resize += (s, e) => ShowSlide();
            Controls.Add(view);
            Controls.Add(slideList);

            Sellaza.SellazaAddIn addin = Sellaza.SellazaAddIn.Start(app);
            addin.Ribbon.Dock = DockStyle.Top;
            Controls.Add(addin.Ribbon);

            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem fileMenu = new ToolStripMenuItem("ファイル");
            fileMenu.DropDownItems.Add("開く", null, (s, e) => OpenFile());
            fileMenu.DropDownItems.Add("保存", null, (s, e) => SaveFile());
            menu.Items.Add(fileMenu);
            Controls.Add(menu);
            MainMenuStrip = menu;

            // A dialog of the add-in may have changed the presentation: show it again.
            Activated += (s, e) => ShowSlide();
            Fill();
        }

        private void Fill()
        {
            Text = app.ActivePresentation.Name + " - PowerPoint (stand-in)";
            slideList.Items.Clear();
            foreach (Slide s in app.ActivePresentation.Slides)
                slideList.Items.Add(s.SlideIndex + ". " + s.Name + (s.SlideShowTransition.Hidden == MsoTriState.msoTrue ? " (hidden)" : ""));
            slideList.SelectedIndex = app.ActiveWindow.View.Slide.SlideIndex - 1;
        }

        private void ShowSlide()
        {
            Slide slide = app.ActiveWindow.View.Slide;
            if (slide == null) return;
            if (slideList.Items.Count != app.ActivePresentation.Slides.Count) { Fill(); return; }
            PageSetup page = app.ActivePresentation.PageSetup;
            scale = Math.Min(Math.Max(1, view.Width - 20) / page.SlideWidth, Math.Max(1, view.Height - 20) / page.SlideHeight);
            string tmp = Path.GetTempFileName();
            slide.Export(tmp, "png", (int)(page.SlideWidth * scale), (int)(page.SlideHeight * scale));
            using (FileStream fs = File.OpenRead(tmp))
            {
                Image old = view.Image;
                view.Image = Image.FromStream(fs);
                if (old != null) old.Dispose();
            }
            File.Delete(tmp);
        }

        private void View_MouseDown(object sender, MouseEventArgs e)
        {
            Slide slide = app.ActiveWindow.View.Slide;
            float x = e.X / scale, y = e.Y / scale;
            Shape hit = null;
            foreach (Shape s in slide.Shapes)
                if (x >= s.Left && x <= s.Left + s.Width && y >= s.Top && y <= s.Top + s.Height) hit = s;
            // Ctrl+click only ever adds a shape here, whereas in PowerPoint Ctrl+click on a shape
            // that is already selected takes it out of the selection.
            if (hit != null) hit.Select((ModifierKeys & Keys.Control) != 0 ? MsoTriState.msoFalse : MsoTriState.msoTrue);
            else app.ActiveWindow.Selection.Unselect();
            view.Invalidate();
        }

        private void View_Paint(object sender, PaintEventArgs e)
        {
            ShapeRange range;
            try { range = app.ActiveWindow.Selection.ShapeRange; } catch (InvalidOperationException) { return; }
            using (Pen pen = new Pen(Color.Red, 2) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash })
                foreach (Shape s in range)
                    e.Graphics.DrawRectangle(pen, s.Left * scale, s.Top * scale, s.Width * scale, s.Height * scale);
        }

        private void OpenFile()
        {
            using (OpenFileDialog dlg = new OpenFileDialog { Filter = "Presentation (*.pptxml)|*.pptxml|All files|*.*" })
            {
                if (dlg.ShowDialog() != DialogResult.OK) return;
                app.ActivePresentation = Presentation.Open(dlg.FileName);
                if (app.ActivePresentation.Slides.Count == 0) app.ActivePresentation.Slides.Add(1);
                Fill();
            }
        }

        private void SaveFile()
        {
            string file = app.ActivePresentation.FullName;
            if (file == "")
            {
                using (SaveFileDialog dlg = new SaveFileDialog { Filter = "Presentation (*.pptxml)|*.pptxml" })
                {
                    if (dlg.ShowDialog() != DialogResult.OK) return;
                    file = dlg.FileName;
                }
            }
            app.ActivePresentation.SaveAs(file);
            Fill();
        }
    }
}
