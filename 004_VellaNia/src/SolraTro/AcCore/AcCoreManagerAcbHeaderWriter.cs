/*
 * Writes a generated header for an Atom CueSheet Binary through the inherited writer sw. In Csv
 * mode the output is a C-style #define file, and in Java mode it is a Java class. The class also
 * supplies composite format templates that callers fill with string.Format to emit one constant
 * per cue, block, category or other item. Each writer method branches on the inherited ExportMode,
 * and only Csv and Java produce constants. In Java mode braces are opened and closed across
 * separate calls, so the output stays balanced only when calls nest as WriteHeader,
 * WriteCueListHeader, the item lines, WriteCueListFooter, then WriteFooter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace VellaNia.SolraTro.AcCore
{
    public class AcCoreManagerAcbHeaderWriter : AcCoreManagerBaseHeaderWriter
    {
        private int maxCueDefineLength = 0;
        private int maxCueId = 0;

        /// <summary>
        /// Only the Encoding.UTF8 instance takes the first branch, because Encoding has no ==
        /// overload and the test compares references. With useBom that instance is passed and the
        /// writer emits a byte order mark. Without it, the two-argument StreamWriter overload
        /// writes UTF-8 with no BOM. Any other encoding is passed through unchanged, and in every
        /// branch an existing file is truncated because append is false.
        /// </summary>
        public AcCoreManagerAcbHeaderWriter(string filePath, Encoding textEncoding, bool useBom)
        {
            if (textEncoding == Encoding.UTF8)
            {
                if (useBom) sw = new StreamWriter(filePath, false, textEncoding);
                else sw = new StreamWriter(filePath, false);
            }
            else
            {
                sw = new StreamWriter(filePath, false, textEncoding);
            }
        }

        /// <summary>
        /// The static format methods do not read this or MaxCueId, so callers must pass widths to
        /// them explicitly.
        /// </summary>
        public int MaxCueDefineLength
        {
            set { this.maxCueDefineLength = value; }
            get { return this.maxCueDefineLength; }
        }

        public int MaxCueId
        {
            set { this.maxCueId = value; }
            get { return this.maxCueId; }
        }

        public void WriteHeader(string projectName, string version,
            string filePath, long fileSize, DateTime dateTime,
            string target, int numCues,
            string cueSheetName, string cueSheetComment,
            string[] streamAwbFilePaths)
        {
            StringBuilder outStrings = new StringBuilder();
            outStrings.AppendLine("/*===========================================================================*");
            outStrings.AppendLine(" *  Header file for Atom CueSheet Binary" );
            outStrings.AppendLine(" *  Project          : " + projectName);
            outStrings.AppendLine(" *  Tool Ver.        : " + version);
            outStrings.AppendLine(" *  File Path        : " + filePath);
            outStrings.AppendLine(" *  File Name        : " + Path.GetFileName(filePath));
            // N0 and the short date and time formats follow the current culture, so a fileSize of
            // 1234567 shows as 1,234,567 under en-US.
            outStrings.AppendLine(" *  File Size        : " + fileSize.ToString("N0") + " bytes");
            outStrings.AppendLine(" *  Date Time        : " + dateTime.ToShortDateString() + " " + dateTime.ToShortTimeString());
            outStrings.AppendLine(" *  Target           : " + target);
            outStrings.AppendLine(" *  Cues             : " + numCues.ToString("N0"));
            outStrings.AppendLine(" *  CueSheet Comment : " + cueSheetComment);
            outStrings.AppendLine(" *  Stream Awb Path  : " + GetStreamAwbFilePathsString(streamAwbFilePaths));
            outStrings.AppendLine(" *===========================================================================*/");
            outStrings.AppendLine();

            // For example, numCues 42 produces a define line ending in _CUENUM (42).
            if (this.ExportMode == EnumExportMode.Csv)
            {
                outStrings.AppendLine("#define CRI_" + ConvToDefineString(cueSheetName, false) + "_CUENUM (" + numCues.ToString() + ")");
                outStrings.AppendLine();
            }

            // Opens a public class named after the output file name without its extension. Its
            // closing brace is written only by WriteFooter, so a Java header without that footer
            // leaves the class open.
            if (this.ExportMode == EnumExportMode.Java)
            {
                outStrings.AppendLine("package com.vellania.adx2;");
                outStrings.AppendLine();
                outStrings.AppendLine("public class " + Path.GetFileNameWithoutExtension(filePath) + " {");
                outStrings.AppendLine("\tpublic static final int CRI_" + ConvToDefineString(cueSheetName, false) + "_CUENUM = " + numCues.ToString() + ";");
                outStrings.AppendLine("");
            }

            sw.Write(outStrings.ToString());
        }

        /// <summary>
        /// Closes the outer Java class opened in WriteHeader, so the nested Cues class must already
        /// be closed by WriteCueListFooter. The end marker and the trailing blank line are written
        /// in every mode.
        /// </summary>
        public void WriteFooter()
        {
            if (this.ExportMode == EnumExportMode.Java)
            {
                sw.WriteLine("}");
            }

            sw.WriteLine("/* end of file */");
            sw.WriteLine();
        }

        /// <summary>
        /// In Java mode this writes a Javadoc-style comment and then opens the nested Cues class,
        /// which WriteCueListFooter closes. Other modes get only a plain C comment line.
        /// </summary>
        public void WriteCueListHeader()
        {
            if (this.ExportMode == EnumExportMode.Java)
            {
                sw.Write("\t");
                sw.WriteLine("/** Cue List (Cue ID) */");
            }
            else
            {
                sw.WriteLine("/* Cue List (Cue ID) */");
            }

            if (this.ExportMode == EnumExportMode.Java)
            {
                sw.WriteLine("\tpublic class Cues {");
            }
        }

        /// <summary>
        /// The blank line is written in every mode, separating the cue list from whatever follows.
        /// </summary>
        public void WriteCueListFooter()
        {
            if (this.ExportMode == EnumExportMode.Java)
            {
                sw.WriteLine("\t}");
            }

            sw.WriteLine();
        }

        /// <summary>
        /// Joins only the file-name parts with " ," (space before the comma). For example,
        /// {"a/x.awb","b/y.awb"} gives "x.awb ,y.awb". Null or empty input yields an empty string.
        /// </summary>
        public static string GetStreamAwbFilePathsString(string[] streamAwbFilePaths)
        {
            StringBuilder sb = new StringBuilder();
            if (streamAwbFilePaths != null)
            {
                for (int i = 0; i < streamAwbFilePaths.Length; i++)
                {
                    string onlyFileName = Path.GetFileName(streamAwbFilePaths[i]);
                    sb.Append(onlyFileName);
                    if (i < (streamAwbFilePaths.Length - 1)) sb.Append(" ,");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns a template with five placeholders. {0} is the prefix, {1} is the item name
        /// left-aligned and padded to maxCueDefineLength, {2} is the ID right-aligned, and {3} and
        /// {4} go into a trailing comment. Any mode other than Csv or Java returns an empty string.
        /// </summary>
        public static string GetCueDefineFormatString(int maxCueDefineLength, int maxCueId, EnumExportMode mode)
        {
            // Negating makes ToString include a minus sign, so the ID width is the digit count
            // plus one. For example, maxCueId 123 becomes -123 with length 4, giving {2, 4}, so ID
            // 5 renders as "(    5)" and ID 123 as "( 123)". A maxCueId of 0 gives width 1, and a
            // negative input turns positive and gets no extra column.
            maxCueId *= -1;
            string outString = "";
            if (mode == EnumExportMode.Csv)
            {
                outString = "#define CRI_{0}_{1, -"
                        + maxCueDefineLength + "} (" + "{2, " + maxCueId.ToString().Length + "}" + ")" + " /* {3} {4} */";
            }
            if (mode == EnumExportMode.Java)
            {
                outString = "\t\tpublic static final int CRI_{0}_{1, -"
                            + maxCueDefineLength + "} = " + "{2, " + maxCueId.ToString().Length + "}" + "; /* {3} {4} */";
            }
            return outString;
        }

        /// <summary>
        /// Same layout and ID-width rule as GetCueDefineFormatString, with BLOCK_ inserted before
        /// the name.
        /// </summary>
        public static string GetBlockDefineFormatString(int maxBlockDefineLength, int maxBlockId, EnumExportMode mode)
        {
            maxBlockId *= -1;
            string outString = "";
            if (mode == EnumExportMode.Csv)
            {
                outString = "#define CRI_{0}_BLOCK_{1, -"
                        + maxBlockDefineLength + "} (" + "{2, " + maxBlockId.ToString().Length + "}" + ")" + " /* {3} {4} */";
            }
            if (mode == EnumExportMode.Java)
            {
                outString = "\t\tpublic static final int CRI_{0}_BLOCK_{1, -"
                            + maxBlockDefineLength + "} = " + "{2, " + maxBlockId.ToString().Length + "}" + "; /* {3} {4} */";
            }
            return outString;
        }

        /// <summary>
        /// Same layout and ID-width rule as GetCueDefineFormatString, with CATEGORY_ inserted
        /// before the name.
        /// </summary>
        public static string GetCategoryDefineFormatString(int maxDefineLength, int maxId, EnumExportMode mode)
        {
            maxId *= -1;
            string outString = "";
            if (mode == EnumExportMode.Csv)
            {
                outString = "#define CRI_{0}_CATEGORY_{1, -"
                        + maxDefineLength + "} (" + "{2, " + maxId.ToString().Length + "}" + ")" + " /* {3} {4} */";
            }
            if (mode == EnumExportMode.Java)
            {
                outString = "\t\tpublic static final int CRI_{0}_CATEGORY_{1, -"
                            + maxDefineLength + "} = " + "{2, " + maxId.ToString().Length + "}" + "; /* {3} {4} */";
            }
            return outString;
        }

        /// <summary>
        /// Same layout and ID-width rule as GetCueDefineFormatString, with AISACCONTROL_ inserted
        /// before the name.
        /// </summary>
        public static string GetAisacControlDefineFormatString(int maxCueDefineLength, int maxCueId, EnumExportMode mode)
        {
            maxCueId *= -1;
            string outString = "";
            if (mode == EnumExportMode.Csv)
            {
                outString = "#define CRI_{0}_AISACCONTROL_{1, -"
                        + maxCueDefineLength + "} (" + "{2, " + maxCueId.ToString().Length + "}" + ")" + " /* {3} {4} */";
            }
            if (mode == EnumExportMode.Java)
            {
                outString = "\t\tpublic static final int CRI_{0}_AISACCONTROL_{1, -"
                            + maxCueDefineLength + "} = " + "{2, " + maxCueId.ToString().Length + "}" + "; /* {3} {4} */";
            }
            return outString;
        }

        public static string GetGlobalAisacDefineFormatString(int maxDefineLength, int maxNameLength, EnumExportMode mode)
        {
            // Unlike the ID templates, the negated length is used directly as the alignment, so
            // {2} is left-aligned and padded. For example, maxNameLength 12 gives {2, -12}, 0
            // gives no padding, and a negative input turns into right alignment. The Csv form puts
            // no parentheses around the value, and the Java form declares a String constant.
            maxNameLength *= -1;
            string outString = "";
            if (mode == EnumExportMode.Csv)
            {
                outString = "#define CRI_{0}_GLOBALAISAC_{1, -"
                            + maxDefineLength + "}" + " {2, " + maxNameLength + "}" + " /* {3} {4} */";
            }
            if (mode == EnumExportMode.Java)
            {
                outString = "\t\tpublic static final String CRI_{0}_GLOBALAISAC_{1, -"
                        + maxDefineLength + "}" + " = {2, " + maxNameLength + "}" + "; /* {3} {4} */";
            }
            return outString;
        }

        /// <summary>
        /// Same layout and ID-width rule as GetCueDefineFormatString, with VOICELIMITGROUP_
        /// inserted before the name.
        /// </summary>
        public static string GetVoiceLimitGroupDefineFormatString(
            int maxVoiceLimitGroupDefineLength, int maxVoiceLimitGroupId, EnumExportMode mode)
        {
            maxVoiceLimitGroupId *= -1;
            string outString = "";
            if (mode == EnumExportMode.Csv)
            {
                outString = "#define CRI_{0}_VOICELIMITGROUP_{1, -"
                        + maxVoiceLimitGroupDefineLength + "} (" + "{2, " + maxVoiceLimitGroupId.ToString().Length + "}" + ")" + " /* {3} {4} */";
            }
            if (mode == EnumExportMode.Java)
            {
                outString = "\t\tpublic static final int CRI_{0}_VOICELIMITGROUP_{1, -"
                            + maxVoiceLimitGroupDefineLength + "} = " + "{2, " + maxVoiceLimitGroupId.ToString().Length + "}" + "; /* {3} {4} */";
            }
            return outString;
        }

        /// <summary>
        /// Uses the same left-aligned value padding as GetGlobalAisacDefineFormatString, but the
        /// Java form declares an int constant.
        /// </summary>
        public static string GetGameVariableDefineFormatString(int maxGameVariableDefineLength, int maxNameLength, EnumExportMode mode)
        {
            maxNameLength *= -1;
            string outString = "";
            if (mode == EnumExportMode.Csv)
            {
                outString = "#define CRI_{0}_GAMEVARIABLE_{1, -"
                            + maxGameVariableDefineLength + "}" + " {2, " + maxNameLength + "}" + " /* {3} {4} */";
            }
            if (mode == EnumExportMode.Java)
            {
                outString = "\t\tpublic static final int CRI_{0}_GAMEVARIABLE_{1, -"
                        + maxGameVariableDefineLength + "}" + " = {2, " + maxNameLength + "}" + "; /* {3} {4} */";
            }
            return outString;
        }

        /// <summary>
        /// Uses the same left-aligned value padding as GetGlobalAisacDefineFormatString, with an
        /// int constant in Java.
        /// </summary>
        public static string GetSelectorDefineFormatString(int maxSelectorDefineLength, int maxNameLength, EnumExportMode mode)
        {
            maxNameLength *= -1;
            string outString = "";
            if (mode == EnumExportMode.Csv)
            {
                outString = "#define CRI_{0}_SELECTOR_{1, -"
                        + maxSelectorDefineLength + "}" + " {2, " + maxNameLength + "}" + " /* {3} {4} */";
            }
            if (mode == EnumExportMode.Java)
            {
                outString = "\t\tpublic static final int CRI_{0}_SELECTOR_{1, -"
                            + maxSelectorDefineLength + "}" + " = {2, " + maxNameLength + "}" + "; /* {3} {4} */";
            }
            return outString;
        }

        /// <summary>
        /// Uses the same left-aligned value padding as GetGlobalAisacDefineFormatString, with an
        /// int constant in Java.
        /// </summary>
        public static string GetSelectorLabelDefineFormatString(int maxSelectorLabelDefineLength, int maxNameLength, EnumExportMode mode)
        {
            maxNameLength *= -1;
            string outString = "";
            if (mode == EnumExportMode.Csv)
            {
                outString = "#define CRI_{0}_SELECTORLABEL_{1, -"
                        + maxSelectorLabelDefineLength + "}" + " {2, " + maxNameLength + "}" + " /* {3} {4} */";
            }
            if (mode == EnumExportMode.Java)
            {
                outString = "\t\tpublic static final int CRI_{0}_SELECTORLABEL_{1, -"
                            + maxSelectorLabelDefineLength + "}" + " = {2, " + maxNameLength + "}" + "; /* {3} {4} */";
            }
            return outString;
        }

        /// <summary>
        /// Uses the same left-aligned value padding as GetGlobalAisacDefineFormatString, with a
        /// String constant in Java.
        /// </summary>
        public static string GetDspSettingDefineFormatString(int maxDefineLength, int maxNameLength, EnumExportMode mode)
        {
            maxNameLength *= -1;
            string outString = "";
            if (mode == EnumExportMode.Csv)
            {
                outString = "#define CRI_{0}_DSPSETTING_{1, -"
                            + maxDefineLength + "}" + " {2, " + maxNameLength + "}" + " /* {3} {4} */";
            }
            if (mode == EnumExportMode.Java)
            {
                outString = "\t\tpublic static final String CRI_{0}_DSPSETTING_{1, -"
                        + maxDefineLength + "}" + " = {2, " + maxNameLength + "}" + "; /* {3} {4} */";
            }
            return outString;
        }

        /// <summary>
        /// Uses the same left-aligned value padding as GetGlobalAisacDefineFormatString, with a
        /// String constant in Java.
        /// </summary>
        public static string GetDspSettingSnapshotDefineFormatString(int maxDefineLength, int maxNameLength, EnumExportMode mode)
        {
            maxNameLength *= -1;
            string outString = "";
            if (mode == EnumExportMode.Csv)
            {
                outString = "#define CRI_{0}_DSPSETTINGSNAPSHOT_{1, -"
                            + maxDefineLength + "}" + " {2, " + maxNameLength + "}" + " /* {3} {4} */";
            }
            if (mode == EnumExportMode.Java)
            {
                outString = "\t\tpublic static final String CRI_{0}_DSPSETTINGSNAPSHOT_{1, -"
                            + maxDefineLength + "}" + " = {2, " + maxNameLength + "}" + "; /* {3} {4} */";
            }
            return outString;
        }

        /// <summary>
        /// Only three placeholders appear here with no trailing comment, so any {3} and {4}
        /// arguments a caller passes are not rendered.
        /// </summary>
        public static string GetBusNameDefineFormatString(int maxDefineLength, int maxNameLength, EnumExportMode mode)
        {
            maxNameLength *= -1;
            string outString = "";
            if (mode == EnumExportMode.Csv)
            {
                outString = "#define CRI_{0}_DSPBUSNAME_{1, -"
                            + maxDefineLength + "}" + " {2, " + maxNameLength + "}";
            }
            if (mode == EnumExportMode.Java)
            {
                outString = "\t\tpublic static final String CRI_{0}_DSPBUSNAME_{1, -"
                        + maxDefineLength + "}" + " = {2, " + maxNameLength + "};";
            }
            return outString;
        }
    }
}
