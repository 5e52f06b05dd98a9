using System;
using System.Windows.Forms;

namespace Sellaza
{
    /// <summary>
    /// The add-in's ribbon tab: one button per action. The host shows it under its own menu.
    /// </summary>
    public class Sellaza : ToolStrip
    {
        /// <summary>
        /// The install folder holding the tools and Template, ending with a separator. It is read
        /// from the registry; without an entry it is the folder this add-in was loaded from.
        /// </summary>
        public static string SellazaPath = "";

        /// <summary>
        /// The list position of the active target, set when the settings file's targets are read.
        /// </summary>
        public static int StradaIndex = 0;

        public Sellaza()
        {
            SellazaPath = Utility.GetAfcPath();
            if (String.IsNullOrEmpty(SellazaPath))
            {
                SellazaPath = System.IO.Path.GetDirectoryName(typeof(Sellaza).Assembly.Location);
            }
            if (!SellazaPath.EndsWith("\\") && !SellazaPath.EndsWith("/"))
            {
                SellazaPath += System.IO.Path.DirectorySeparatorChar;
            }

            Name = "Sellaza";
            AddButton("エリア", "AreaButton", () => ShowForm(new AreaDialog()));
            AddButton("コメント", "CommentButton", () => ShowForm(new CommentDialog()));
            AddButton("グラフ", "GraphButton", () => ShowForm(new GraphDialog()));
            AddButton("多目的ボタン", "MultipurposeButton", () => ShowForm(new MultipurposeButtonDialog()));
            AddButton("サウンドリスト", "SoundListButton", () => ShowForm(new SoundListDialog()));
            AddButton("対象の追加", "AddStradaButton", () => ShowForm(new AddStradaWizard()));
            AddButton("Export", "ExportButton", () => ExportPresentation(false));
            AddButton("Convert", "ConvertButton", () => ExportPresentation(true));
        }

        /// <summary>
        /// Writes the presentation as an .ape: Export asks where, Convert writes it into the
        /// preview folder and then makes the .afb from it. The size is the active target's
        /// resolution setting, or the slide size.
        /// </summary>
        public static void ExportPresentation(bool convert)
        {
            Microsoft.Office.Interop.PowerPoint.Presentation ppt = Globals.Main.Application.ActivePresentation;
            if (!Utility.CheckPresentationSaved())
            {
                Utility.ThrowCaution("プレゼンテーションが保存されていません。", "保存してから実行してください。");
            }
            string name = System.IO.Path.GetFileNameWithoutExtension(ppt.Name);
            string apefile = ExportFileName(convert, name);
            if (apefile == null)
            {
                return;
            }

            SellazaIni.GetStradaParamFromFile();
            StradaParam target = SellazaIni.GetStradaParam(StradaIndex);
            int width = (int)ppt.PageSetup.SlideWidth;
            int height = (int)ppt.PageSetup.SlideHeight;
            System.Text.RegularExpressions.Match size = System.Text.RegularExpressions.Regex.Match(target.ViewerPath, @"-width=(\d+) -height=(\d+)");
            if (size.Success)
            {
                width = int.Parse(size.Groups[1].Value);
                height = int.Parse(size.Groups[2].Value);
            }

            using (Export export = new Export(true))
            {
                if (export.ExecExport(apefile, width, height, SellazaIni.GetExportOptionFromFile(), name) && convert)
                {
                    export.ConvertApeToAfb(apefile);
                }
            }
        }

        /// <summary>
        /// Convert uses the preview folder that ConvertApeToAfb expects; Export asks for a file,
        /// starting in the last export folder or the presentation's. Returns null on cancel.
        /// </summary>
        private static string ExportFileName(bool convert, string name)
        {
            if (convert)
            {
                string preview = System.IO.Path.Combine(Utility.GetOutputDir(), "Sellaza", "preview");
                System.IO.Directory.CreateDirectory(preview);
                return System.IO.Path.Combine(preview, name + ".ape");
            }
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = "ape (*.ape)|*.ape";
                dlg.FileName = name + ".ape";
                string dir = SellazaIni.GetExportPathFromFile();
                dlg.InitialDirectory = System.IO.Directory.Exists(dir) ? dir : Globals.Main.Application.ActivePresentation.Path;
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    return null;
                }
                SellazaIni.SetExportPathToFile(System.IO.Path.GetDirectoryName(dlg.FileName));
                return dlg.FileName;
            }
        }

        private void AddButton(string text, string name, Action click)
        {
            ToolStripButton button = new ToolStripButton(text);
            button.Name = name;
            button.Click += (sender, e) =>
            {
                try
                {
                    click();
                }
                catch (Exception ex)
                {
                    Utility.DispError(ex);
                }
            };
            Items.Add(button);
        }

        private static void ShowForm(Form form)
        {
            using (form)
            {
                form.ShowDialog();
            }
        }
    }
}
