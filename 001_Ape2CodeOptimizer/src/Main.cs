using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Ape2CodeOptimizer
{
    /// <summary>
    /// Main Form: builds the .aeb, the code files and the order list of an .ape.
    /// The window takes a dropped .ape and does what a one-argument run does.
    /// </summary>
    public partial class Main : Form
    {
        private string _ApeFile = "";

        public Main()
        {
            InitializeComponent();
        }

        private void Main_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop)) e.Effect = DragDropEffects.Copy;
        }

        private void Main_DragDrop(object sender, DragEventArgs e)
        {
            string apefile = ((string[])e.Data.GetData(DataFormats.FileDrop))[0];
            Ape2C_SetApeFile(apefile);
            Ape2C_MakeData(true);
            _deleteCodes(apefile);
        }

        /// <summary>
        /// The output beside the .ape: same folder and name with another extension.
        /// </summary>
        private static string OutPath(string apePath, string ext)
        {
            return Path.ChangeExtension(Path.GetFullPath(apePath), ext);
        }

        public void Ape2C_SetApeFile(string path)
        {
            _ApeFile = Path.GetFullPath(path);
        }

        /// <summary>
        /// Builds the .aeb and the code files.
        /// </summary>
        /// <param name="bProgress">show the OptiProgress window while working</param>
        public void Ape2C_MakeData(bool bProgress)
        {
            OptiProgress progress = bProgress ? new OptiProgress() : null;
            Action<int> step = value =>
            {
                if (progress == null) return;
                progress.SetOptiValue(value);
                progress.Refresh();
            };
            try
            {
                if (progress != null) progress.Show();
                step(0);
                XmlDocument ape = ApeMapping.Load(_ApeFile);
                AtreInstance inst = ApeMapping.MakeInstance(ape, Path.GetDirectoryName(_ApeFile), p => step(10 + p * 70 / 100));
                byte[] aeb = new AtreConverter(AtreTemplate.TEXT).Convert(inst.GetText());
                step(90);
                File.WriteAllBytes(OutPath(_ApeFile, ".aeb"), aeb);
                WriteCodes(ape, aeb);
                step(100);
            }
            finally
            {
                if (progress != null) progress.Dispose();
            }
        }

        public void _deleteCodes(string apePath)
        {
            File.Delete(OutPath(apePath, ".c"));
            File.Delete(OutPath(apePath, ".h"));
        }

        public void _deleteAeb(string apePath)
        {
            File.Delete(OutPath(apePath, ".aeb"));
        }

        /// <summary>
        /// A C identifier made of a name: every other character becomes '_'.
        /// </summary>
        private static string Ident(string name)
        {
            string id = Regex.Replace(name, "[^A-Za-z0-9_]", "_");
            return id == "" || char.IsDigit(id[0]) ? "_" + id : id;
        }

        /// <summary>
        /// The code files: NAME.c holds the .aeb as a byte array, NAME.h its size and the indices
        /// that the device is told (standard slides, parameter controls, numbers).
        /// </summary>
        private void WriteCodes(XmlDocument ape, byte[] aeb)
        {
            string id = Ident(Path.GetFileNameWithoutExtension(_ApeFile));
            string ID = id.ToUpperInvariant();
            var defined = new Dictionary<string, string>();
            var h = new StringBuilder();
            h.Append("/* " + Path.GetFileName(OutPath(_ApeFile, ".h")) + ": written by Ape2CodeOptimizer */\n");
            h.Append("#ifndef " + ID + "_H\n#define " + ID + "_H\n\n");
            h.Append("#define " + ID + "_AEB_SIZE (" + aeb.Length + ")\n");
            h.Append("extern const unsigned char " + id + "_aeb[" + ID + "_AEB_SIZE];\n");
            Action<string, List<XmlElement>, string> defines = (kind, list, attr) =>
            {
                h.Append("\n/* " + kind.ToLowerInvariant() + " indices */\n");
                for (int i = 0; i < list.Count; i++)
                {
                    // A repeated name keeps its first index, as StradaEmb looks names up; another name
                    // that gives the same identifier (e.g. one in Japanese) gets its index added.
                    string text = list[i].GetAttribute(attr);
                    string name = ID + "_" + kind + "_" + Ident(text);
                    if (defined.ContainsKey(name) && defined[name] == text) continue;
                    if (defined.ContainsKey(name)) name += "_" + i;
                    defined[name] = text;
                    h.Append("#define " + name + " (" + i + ")\t/* " + text.Replace("*/", "* /") + " */\n");
                }
            };
            defines("SLIDE", ApeMapping.StandardSlides(ape), "name");
            defines("PARAM", ApeMapping.ParamCtrls(ape), "name");
            defines("NUMBER", ApeMapping.Numbers(ape), "name");
            h.Append("\n#endif\n");
            File.WriteAllText(OutPath(_ApeFile, ".h"), h.ToString());

            var c = new StringBuilder();
            c.Append("#include \"" + Path.GetFileName(OutPath(_ApeFile, ".h")) + "\"\n\n");
            c.Append("const unsigned char " + id + "_aeb[" + ID + "_AEB_SIZE] = {\n");
            for (int i = 0; i < aeb.Length; i += 16)
            {
                c.Append("\t" + string.Join(", ", aeb.Skip(i).Take(16).Select(b => "0x" + b.ToString("x2"))) + ",\n");
            }
            c.Append("};\n");
            File.WriteAllText(OutPath(_ApeFile, ".c"), c.ToString());
        }

        /// <summary>
        /// The order list NAME.xlsx: what the device can be told, with the indices it takes.
        /// </summary>
        public void Ape2C_OrderList()
        {
            XmlDocument ape = ApeMapping.Load(_ApeFile);
            using (SpreadsheetDocument doc = SpreadsheetDocument.Create(OutPath(_ApeFile, ".xlsx"), SpreadsheetDocumentType.Workbook))
            {
                WorkbookPart wb = doc.AddWorkbookPart();
                wb.Workbook = new Workbook(new Sheets());
                AddSheet(wb, "Slides", new[] { "index", "name", "page" },
                    ApeMapping.StandardSlides(ape).Select(e => new[] { e.GetAttribute("name"), e.GetAttribute("page") }));
                AddSheet(wb, "Parameters", new[] { "index", "name", "min", "max" },
                    ApeMapping.ParamCtrls(ape).Select(e => new[] { e.GetAttribute("name"), e.GetAttribute("p_min"), e.GetAttribute("p_max") }));
                AddSheet(wb, "Numbers", new[] { "index", "name", "min", "max" },
                    ApeMapping.Numbers(ape).Select(e => new[] { e.GetAttribute("name"), e.GetAttribute("min"), e.GetAttribute("max") }));
                AddSheet(wb, "Sounds", new[] { "id", "comment", "file" },
                    ApeMapping.Sounds(ape).Select(e => new[] { e.GetAttribute("comment"), e.GetAttribute("file") }));
            }
        }

        /// <summary>
        /// A sheet with a header row and one row per item, its index first.
        /// </summary>
        private static void AddSheet(WorkbookPart wb, string name, string[] header, IEnumerable<string[]> items)
        {
            var data = new SheetData();
            var rows = new[] { header }.Concat(items.Select((r, i) => new[] { i.ToString() }.Concat(r).ToArray()));
            foreach (string[] r in rows)
            {
                data.Append(new Row(r.Select(v =>
                {
                    double d;
                    return double.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d)
                        ? new Cell { DataType = CellValues.Number, CellValue = new CellValue(v) }
                        : new Cell { DataType = CellValues.InlineString, InlineString = new InlineString(new Text(v)) };
                })));
            }
            WorksheetPart ws = wb.AddNewPart<WorksheetPart>();
            ws.Worksheet = new Worksheet(data);
            Sheets sheets = wb.Workbook.Sheets;
            sheets.Append(new Sheet { Id = wb.GetIdOfPart(ws), SheetId = (uint)sheets.Count() + 1, Name = name });
        }
    }
}
