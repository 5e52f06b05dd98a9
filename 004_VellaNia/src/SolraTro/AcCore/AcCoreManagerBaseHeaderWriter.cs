using System;
using System.Text;
using System.IO;

namespace VellaNia.SolraTro.AcCore
{
    /// <summary>
    /// Base of the header writers: owns the output stream and the export mode.
    /// </summary>
    public class AcCoreManagerBaseHeaderWriter : IDisposable
    {
        /// <summary>
        /// Csv is the C define output; C names the same mode.
        /// </summary>
        public enum EnumExportMode
        {
            Csv,
            Java,
            C = Csv
        }

        protected StreamWriter sw;

        private EnumExportMode exportMode = EnumExportMode.Csv;

        public EnumExportMode ExportMode
        {
            set { this.exportMode = value; }
            get { return this.exportMode; }
        }

        /// <summary>
        /// Turns a name into a define identifier: every character that is not a letter, digit or
        /// '_' becomes '_', and the result is upper-cased unless keepCase is set.
        /// </summary>
        public static string ConvToDefineString(string name, bool keepCase)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in name ?? string.Empty)
            {
                bool valid = (c < 0x80) && (char.IsLetterOrDigit(c) || c == '_');
                sb.Append(valid ? c : '_');
            }
            return keepCase ? sb.ToString() : sb.ToString().ToUpperInvariant();
        }

        public void WriteLine(string format, string[] values)
        {
            sw.WriteLine(string.Format(format, (object[])values));
        }

        public void WriteAisacControlListHeader(bool isGlobal)
        {
            string title = isGlobal ? "Global AISAC Control List" : "AISAC Control List (AISAC Control ID)";
            if (this.ExportMode == EnumExportMode.Java)
            {
                sw.WriteLine("\t/** " + title + " */");
                sw.WriteLine(isGlobal ? "\tpublic class GlobalAisacControls {" : "\tpublic class AisacControls {");
            }
            else
            {
                sw.WriteLine("/* " + title + " */");
            }
        }

        public void WriteAisacControlListFooter()
        {
            if (this.ExportMode == EnumExportMode.Java)
            {
                sw.WriteLine("\t}");
            }

            sw.WriteLine();
        }

        public void Dispose()
        {
            if (sw != null)
            {
                sw.Dispose();
                sw = null;
            }
        }
    }
}
