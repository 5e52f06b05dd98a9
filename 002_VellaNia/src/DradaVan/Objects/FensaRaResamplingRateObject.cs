/*
 * Describes one selectable resampling rate. It holds an integer Value, full and short display
 * text, an index and a display index, a template string and an untyped Tag. Instances come from
 * the constructors or from Load. Load reads a text file holding up to 32 integer lines followed by
 * a RATE= line, and stores the integers in Tag.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using VellaNia.DradaVan.Core;

namespace VellaNia.DradaVan.Objects
{
    /// <summary>
    /// リサンプリングレートの表示部分をリスト化するための情報
    /// </summary>
    public class FensaRaResamplingRateObject
    {
        private int value;
        private string display;
        //リスト用短縮名
        private string shortDisplay;
        private object tag;
        private string template = string.Empty;
        /// <summary>
        /// Index and DisplayIndex both stay at -1 when the parameterless constructor is used and
        /// they are not set afterwards.
        /// </summary>
        private int index = -1;
        public int Value
        {
            get { return value; }
            set { this.value = value; }
        }
        public string Display
        {
            get { return display; }
            set { this.display = value; }
        }
        public string ShortDisplay
        {
            get { return shortDisplay; }
            set { this.shortDisplay = value; }
        }
        public string Template
        {
            get { return template; }
            set { this.template = value; }
        }
        public int Index
        {
            get { return index; }
            set { this.index = value; }
        }
        public int DisplayIndex
        {
            get { return displayIndex; }
            set { this.displayIndex = value; }
        }
        private int displayIndex = -1;
        /// <summary>
        /// プラグイン側でオリジナルに付けたい時に使用する
        /// </summary>
        [XmlIgnore]
        public object Tag
        {
            // Tag is marked XmlIgnore, so XmlSerializer leaves it out; the integer array that Load
            // places here is not kept in XML.
            get { return tag; }
            set { this.tag = value; }
        }

        /// <summary>
        /// Parameterless constructor, which XmlSerializer needs in order to create instances.
        /// </summary>
        public FensaRaResamplingRateObject()
        {
        }
        /// <summary>
        /// This overload copies display into shortDisplay; the next overload takes a separate short
        /// name.
        /// </summary>
        public FensaRaResamplingRateObject(int index, int displayIndex, string display, int value, string template, object tag)
        {
            this.index = index;
            this.displayIndex = displayIndex;
            this.display = display;
            this.shortDisplay = display;
            this.value = value;
            this.template = template;
            this.tag = tag;
        }
        public FensaRaResamplingRateObject(int index, int displayIndex, string display, string shortDisplay, int value, string template, object tag)
        {
            this.index = index;
            this.displayIndex = displayIndex;
            this.display = display;
            this.shortDisplay = shortDisplay;
            this.value = value;
            this.template = template;
            this.tag = tag;
        }

        public override string ToString()
        {
            return "Value :" + this.value + " Display :" + this.display;
        }

        public static FensaRaResamplingRateObject Load(string filePath, int index)
        {
            bool result = true;
            FensaRaResamplingRateObject resamplingRateObject = null;
            StreamReader sr = null;
            // Slots for unparsed or missing lines stay 0, so a file with fewer than 32 lines still
            // yields a 32-entry array.
            int[] ary = new int[32];
            int samplingRate = 0;
            string shortDisplay = string.Empty;
            try
            {
                // The file name without its extension becomes both display strings; for example,
                // Filter48k.txt gives Filter48k.
                shortDisplay = Path.GetFileNameWithoutExtension(filePath);
                // The file is read as Shift_JIS text.
                sr = new StreamReader(filePath, System.Text.Encoding.GetEncoding("Shift_JIS"));
                
                int lineCt = 0;
                while (sr.EndOfStream == false)
                {
                    string tLine = sr.ReadLine();
                    tLine.Trim();

                    //最大32件分のフィルタ値を取得
                    if (lineCt < 32)
                    {
                        int i = 0;
                        if (int.TryParse(tLine, out i))
                        {
                            ary[lineCt] = i;
                        }
                    }
                    else if (lineCt == 32)
                    {
                        //33件目がRATEを取得
                        if (string.Compare(tLine, 0, "RATE=", 0, "RATE=".Length) == 0)
                        {
                            // Only the 33rd line is checked for the case-sensitive RATE= prefix;
                            // for example, RATE=48000 sets samplingRate to 48000. A missing or
                            // malformed rate leaves 0, and lines after the 33rd are ignored.
                            tLine = tLine.Remove(0, "RATE=".Length);
                            int i = 0;
                            if (int.TryParse(tLine, out i))
                            {
                                samplingRate = i;
                            }
                        }
                    }
                    lineCt++;
                }
            }
            catch (Exception)
            {
                // Any exception, such as a missing file, sets result to false, and Load then
                // returns null.
                result = false;
            }
            finally
            {
                // The reader is closed in finally on both the success and the failure path.
                if (sr != null)
                {
                    sr.Close();
                }
                if (result)
                {
                    // The object is built only when reading succeeded. Index and DisplayIndex both
                    // take the index argument, and Template keeps its empty default.
                    resamplingRateObject = new FensaRaResamplingRateObject();
                    resamplingRateObject.Index = index;
                    resamplingRateObject.DisplayIndex = index;
                    resamplingRateObject.Display = shortDisplay;
                    resamplingRateObject.ShortDisplay = shortDisplay;
                    resamplingRateObject.Value = samplingRate;
                    resamplingRateObject.Tag = ary;
                }
            }
            return resamplingRateObject;
        }
    }
}
