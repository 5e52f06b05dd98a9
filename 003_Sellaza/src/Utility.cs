/*
 * Static helpers for the PowerPoint add-in. They resolve and create the output folder under
 * Documents, append error logs, build and show error messages, and find a tool folder from the
 * registry or the .afc file association. They also convert paths between relative and absolute
 * forms and keep resource files inside the presentation as SellazaData custom XML parts.
 * ImportToCustomXML stores a file as comma-separated hex text, ExportFromCustomXML writes it back
 * to disk, and the other two custom XML helpers read or remove parts by their tag attribute.
 * SetSellazaType sets the only shared state, the suffix of the registry key that GetAfcPath opens.
 */
using System;
using System.Linq;
using System.Text;

namespace Sellaza
{
    public class Utility
    {
        /// <summary>
        /// Call this before GetAfcPath. The value is appended to "SOFTWARE\Sellaza" to form the
        /// registry key it opens.
        /// </summary>
        public static void SetSellazaType(string type)
        {
            SellazaType = type;
        }

        /// <summary>
        /// Returns the Sellaza folder under the user's Documents folder and creates it on first
        /// use. The path helpers below fall back to it when no base path is given.
        /// </summary>
        public static string GetOutputDir()
        {
            // SpecialFolder.Personal is the Documents folder. An example result is
            // C:\Users\name\Documents\Sellaza.
            string strFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Sellaza");
            if (!System.IO.Directory.Exists(strFolder))
            {
                System.IO.Directory.CreateDirectory(strFolder);
            }
            return strFolder;
        }

        public static string GetSimulatorName()
        {
            return "SellazaSimulator";
        }

        public static void LogError(System.Exception ex)
        {                        
            // GetOutputDir already ends in "Sellaza", so the log is written to
            // Documents\Sellaza\Sellaza\SellazaError.log. GetOutputDir only creates the outer
            // folder, which is why the inner one is created on the next line.
            string strPath = System.IO.Path.Combine(Utility.GetOutputDir(), "Sellaza", "SellazaError.log");
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(strPath));
            //ファイルを書き込みのために開く
            //ファイルが存在しないときは、新しいファイルを作成する
            System.IO.StreamWriter sw = new System.IO.StreamWriter(strPath, true, System.Text.Encoding.GetEncoding("shift_jis"));
            // The StreamWriter is opened in append mode with Shift_JIS encoding. Each entry is
            // three lines: the local time, the message, and the stack trace.
            sw.WriteLine(System.DateTime.Now);
            sw.WriteLine(ex.Message);
            sw.WriteLine(ex.StackTrace);
            sw.Close();                        
        }

        /// <summary>
        /// Same as the overload above, except optmsg is written on its own line between the time
        /// and the exception message.
        /// </summary>
        public static void LogError(System.Exception ex, string optmsg)
        {            
            string strPath = System.IO.Path.Combine(Utility.GetOutputDir(), "Sellaza", "SellazaError.log");
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(strPath));
            //ファイルを書き込みのために開く
            //ファイルが存在しないときは、新しいファイルを作成する
            System.IO.StreamWriter sw = new System.IO.StreamWriter(strPath, true, System.Text.Encoding.GetEncoding("shift_jis"));
            sw.WriteLine(System.DateTime.Now);
            sw.WriteLine(optmsg);
            sw.WriteLine(ex.Message);
            sw.WriteLine(ex.StackTrace);
            sw.Close();            
        }

        /// <summary>
        /// The text is msg, a blank line, the "[内容]" header, then ex.Message. For example, "Save
        /// failed" with the message "Access denied" gives four lines, the second of them empty.
        /// </summary>
        public static void ThrowError(string msg, System.Exception ex)
        {
            throw (new System.ApplicationException(msg + System.Environment.NewLine + System.Environment.NewLine + "[内容]" + System.Environment.NewLine + ex.Message));            
        }

        /// <summary>
        /// Same layout as the overload above, but with a caller-supplied string in place of an
        /// exception message.
        /// </summary>
        public static void ThrowError(string msg, string content)
        {
            throw (new System.ApplicationException(msg + System.Environment.NewLine + System.Environment.NewLine + "[内容]" + System.Environment.NewLine + content));
        }

        /// <summary>
        /// Shows only ex.Message under the error caption. The stack trace is not shown.
        /// </summary>
        public static void DispError(System.Exception ex)
        {
            System.Windows.Forms.MessageBox.Show(ex.Message, "Sellaza:エラーが発生しました", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        }

        public static void DispError(System.Exception ex, string optmsg)
        {
            System.Windows.Forms.MessageBox.Show(optmsg + System.Environment.NewLine + ex.Message, "Sellaza:エラーが発生しました", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);        
        }

        /// <summary>
        /// Builds exactly the same ApplicationException text as ThrowError. ExportFromCustomXML
        /// relies on it being thrown and caught by its own catch block, which ends the export.
        /// </summary>
        public static void ThrowCaution(string msg, System.Exception ex)
        {
            throw (new System.ApplicationException(msg + System.Environment.NewLine + System.Environment.NewLine + "[内容]" + System.Environment.NewLine + ex.Message));
        }

        public static void ThrowCaution(string msg, string content)
        {
            throw (new System.ApplicationException(msg + System.Environment.NewLine + System.Environment.NewLine + "[内容]" + System.Environment.NewLine + content));
        }

        /// <summary>
        /// Differs from DispError only in its caption. Every custom XML helper below reports its
        /// failures through this method and never rethrows.
        /// </summary>
        public static void DispCaution(System.Exception ex)
        {            
            System.Windows.Forms.MessageBox.Show(ex.Message, "Sellaza:操作を続行できません", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        }

        /// <summary>
        /// Stays "" until SetSellazaType is called, so GetAfcPath then reads SOFTWARE\Sellaza.
        /// </summary>
        private static string SellazaType = "";

        // 登録レジストリのパスからフルパスを取得
        [System.Runtime.InteropServices.DllImport("Shlwapi.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        static extern int AssocQueryString(AssocF flags, AssocStr str, string
        pszAssoc, string pszExtra, System.Text.StringBuilder pszOut, ref uint
        pcchOut);
        /// <summary>
        /// Bit flags for AssocQueryString. Init_ByExeName and Open_ByExeName share 0x2, which
        /// [Flags] allows. Only Verify is used here.
        /// </summary>
        [Flags]
        private enum AssocF
        {
            Init_NoRemapCLSID = 0x1,
            Init_ByExeName = 0x2,
            Open_ByExeName = 0x2,
            Init_DefaultToStar = 0x4,
            Init_DefaultToFolder = 0x8,
            NoUserSettings = 0x10,
            NoTruncate = 0x20,
            Verify = 0x40,
            RemapRunDll = 0x80,
            NoFixUps = 0x100,
            IgnoreBaseClass = 0x200
        }
        /// <summary>
        /// Starts at 1, so Executable is 2 and each later member is one higher. Only Executable is
        /// used.
        /// </summary>
        private enum AssocStr
        {
            Command = 1,
            Executable,
            FriendlyDocName,
            FriendlyAppName,
            NoOpen,
            ShellNewValue,
            DDECommand,
            DDEIfExec,
            DDEApplication,
            DDETopic
        }


        // SellazaCreateのパスを取得
        public static string GetAfcPath()
        {
            // Stays "" when neither lookup succeeds, and that empty string is what gets returned.
            string aeroFolder = "";            

            System.Text.StringBuilder strPath = new System.Text.StringBuilder();

            // レジストリからパスを検索
            try
            {
                // 先に、古いSellazaの出力フォルダからSellazaCreate.exeのパスを探索(5.3以前は""キーへ出力)
                Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Sellaza" + SellazaType, false);
                // The registry key takes priority. The file association is only asked when the key
                // is missing.
                if (regKey == null)
                {
                    string assoc = null;
                    uint pcchOut = 0;
                    // The first call passes a null buffer so that pcchOut receives the size
                    // needed. The second call fills a buffer of that size.
                    AssocQueryString(AssocF.Verify, AssocStr.Executable, ".afc", assoc, null, ref pcchOut);
                    strPath = new System.Text.StringBuilder(Convert.ToInt32(pcchOut));
                    AssocQueryString(AssocF.Verify, AssocStr.Executable, ".afc", assoc, strPath, ref pcchOut);
                    aeroFolder = strPath.ToString();

                    // Cuts the executable name off to leave its folder. For example,
                    // "C:\Tools\App.exe" becomes "C:\Tools". If there is no backslash (-1) or it
                    // is at index 0 or 1, the full string is kept.
                    int delPt = aeroFolder.LastIndexOf(@"\");
                    if (delPt > 1)
                    {
                        try
                        {
                            aeroFolder = aeroFolder.Substring(0, delPt);
                        }
                        catch (System.Exception)
                        {}
                    }
                }
                else
                {
                    // Convert.ToString turns a missing RootDir value (null) into "".
                    aeroFolder = System.Convert.ToString(regKey.GetValue("RootDir"));
                    regKey.Close();
                }
            }
            catch (System.Exception)
            {}

            strPath = null;

            return aeroFolder;
        }

        /// <summary>
        /// Returns false when the active presentation's Path is null or empty. PowerPoint reports
        /// an empty Path for a presentation that has never been saved to disk.
        /// </summary>
        public static bool CheckPresentationSaved()
        {
            bool ret = false;

            ret = true;
            if (System.String.IsNullOrEmpty(Globals.Main.Application.ActivePresentation.Path))
            {
                ret = false;                
            }

            return ret;
        }

        /// <summary>
        /// Returns "" for an empty full_path and uses GetOutputDir when base_path is empty. The
        /// result uses backslashes and may climb out of the base. For example, base C:\a\b gives
        /// "c\d.png" for C:\a\b\c\d.png and "..\x.png" for C:\a\x.png.
        /// </summary>
        public static string GetRelativePath(string base_path, string full_path)
        {
            string ret = null;

            ret = "";

            if (String.IsNullOrEmpty(full_path))
            {
                return ret;
            }

            if(System.String.IsNullOrEmpty(base_path))
            {
                base_path = GetOutputDir();
            }

             // The trailing backslash makes the Uri treat base_path as a folder. Without it, the
             // last segment of the base would be dropped when the relative path is built.
             System.Uri baseUri = new System.Uri(base_path + @"\");
            System.Uri fullPathUri = new System.Uri(full_path);
            System.Uri relativeUri = baseUri.MakeRelativeUri(fullPathUri);
            ret = relativeUri.ToString();
            // MakeRelativeUri returns an escaped string, for example with %20 for spaces. It is
            // unescaped here so the result is a plain file path.
            ret = System.Uri.UnescapeDataString(ret);
            ret = ret.Replace("%25", "%");
            // The Uri returns forward slashes, and they are turned into Windows separators here.
            ret = ret.Replace('/', '\\');

            return ret;
        }

        /// <summary>
        /// The reverse of GetRelativePath. It returns "" for an empty relative_path and falls back
        /// to GetOutputDir for the base. Any ".." segments are resolved against the base folder.
        /// </summary>
        public static string GetAbsolutePath(string base_path, string relative_path)
        {
            string ret = null;

            ret = "";

            if (String.IsNullOrEmpty(relative_path))
            {
                return ret;
            }

            if (System.String.IsNullOrEmpty(base_path))
            {
                base_path = GetOutputDir();
            }

            // The trailing backslash is needed so the relative path is resolved inside base_path
            // and does not replace its last segment.
            System.Uri baseUri = new System.Uri(base_path + @"\");
            System.Uri fullPathUri = new System.Uri(baseUri, relative_path);            
            // LocalPath turns the file URI back into a Windows path with its escapes decoded.
            ret = fullPathUri.LocalPath;
            ret = ret.Replace("%25", "%");

            return ret;
        }

        /// <summary>
        /// Returns the hardware address of the first interface, in GetAllNetworkInterfaces order,
        /// whose status is Up. It returns null when no interface is up.
        /// </summary>
        public static string GetMacAddress()
        {
            string ret = null;

            System.Net.NetworkInformation.NetworkInterface[] interfaces = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();

            foreach (System.Net.NetworkInformation.NetworkInterface ifs in interfaces)
            {
                if (ifs.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up)
                {
                    // PhysicalAddress.ToString gives hex digits with no separators, for example
                    // "001122AABBCC".
                    ret = ifs.GetPhysicalAddress().ToString();
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Stores the file as an SellazaData part with tag, folder and file attributes and a Data
        /// element of comma-separated hex bytes. Nothing is added if a part with the same folder
        /// and file already exists. Errors are shown, not thrown.
        /// </summary>
        public static void ImportToCustomXML(Microsoft.Office.Interop.PowerPoint.Presentation ppt, string tag, string folder, string path, ProgressDialog progress)
        {
            // Any failure is caught below and shown through DispCaution. If the failure happens
            // while reading, no part is added.
            try
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                // Every custom XML part in the presentation is parsed, including parts that are
                // not SellazaData. The root element name filters those out.
                foreach (Microsoft.Office.Core.CustomXMLPart part in ppt.CustomXMLParts)
                {
                    
                    doc.LoadXml(part.XML);
                    // The duplicate check compares folder and the full path stored in "file". The
                    // tag is not compared, so the same file under another tag counts as already
                    // imported.
                    if (doc.DocumentElement.Name == "SellazaData" && folder == doc.DocumentElement.Attributes.GetNamedItem("folder").Value & path == doc.DocumentElement.Attributes.GetNamedItem("file").Value)
                    {
                        return;
                    }                        
                }
                
                // XML要素(base64にするとデータがスライドに保存できないので、直値で保存)
                string[] pathNameAry = path.Split('\\');
                // The last segment after the final backslash is used only for the progress
                // message.
                string fileName = pathNameAry[pathNameAry.GetLength(0) - 1];
                // The attributes are XML-escaped so that quotes, ampersands and angle brackets in
                // tag, folder or path cannot break the hand-built markup.
                string sXmlData = "<SellazaData tag=\"" + System.Security.SecurityElement.Escape(tag) + "\" folder=\"" + System.Security.SecurityElement.Escape(folder) + "\" file=\"" + System.Security.SecurityElement.Escape(path) + "\"><Data>";

                System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);                
                byte[] data = new byte[fs.Length];
                
                progress.InitBar(100, 1, "リソースのインポート");
                progress.SetMessage(fileName + "をインポート中");
                progress.Refresh();

                // Reads the whole file into memory in one call before any text is built.
                fs.Read(data, 0, (int)fs.Length);

                long prgCnt = 0;

                // Walks the bytes in blocks of up to 262144, each split into runs of up to 512.
                // Every loop advances by its inner count plus its own ++. For a 1000-byte file,
                // i=0 takes read2loop=999. The inner run at j=0 covers bytes 0–511, then j=512
                // covers 512–999 with read1loop=487. After that j=1000 and i=1000, and both loops
                // stop.
                for (long i = 0; i <= fs.Length - 1; i++)
                {
                    long read2loop = 262143;
                    string strby2 = "";
                    
                    // For the final partial block, the bound is cut to the last byte index so
                    // reads never go past the array.
                    if (fs.Length - i < 262144)
                    {
                        read2loop = fs.Length - i - 1;
                    }

                    for (long j = 0; j <= read2loop; j++)
                    {
                        long read1loop = 511;
                        string sBy1 = "";

                        if (fs.Length - i - j < 512)
                        {
                            read1loop = fs.Length - i - j - 1;
                        }

                        for (int k = 0; k <= read1loop; k++)
                        {
                            prgCnt++;
                            // Steps the bar about once per hundredth of the file. For files under
                            // 100 bytes the threshold is 0, so every byte steps it.
                            if(prgCnt > fs.Length / 100)
                            {
                                progress.StepBar();
                                prgCnt = 0;
                            }
                            
                            // Hex is written without padding, so 10 becomes "a" and 255 becomes
                            // "ff". Every byte, including the last, is followed by a comma.
                            // ExportFromCustomXML depends on both of these forms.
                            sBy1 += Convert.ToString(data[i + j + k], 16) + ",";
                        }
                        strby2 += sBy1;
                        j += read1loop;
                    }
                    sXmlData += strby2;
                    i += read2loop;
                }

                progress.FinishBar();
                sXmlData += "</Data></SellazaData>";
                fs.Close();

                // The part is only added once the whole Data text and the closing tags are
                // complete.
                ppt.CustomXMLParts.Add(sXmlData);                
            }
            catch (System.Exception ex)
            {
                DispCaution(ex);
            }            
        }

        /// <summary>
        /// Writes each SellazaData part with this tag to path\tag\[folder\]file, keeping only the
        /// file name of the stored path. An existing file returns at once, so later parts are not
        /// written either.
        /// </summary>
        public static void ExportFromCustomXML(Microsoft.Office.Interop.PowerPoint.Presentation ppt, string tag, string path)
        {
            // fs is declared outside the try so that the catch block can close a stream left open
            // by a failure part-way through a write.
            System.IO.FileStream fs = null;
            bool bFsOpen = false;

            try
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                foreach (Microsoft.Office.Core.CustomXMLPart part in ppt.CustomXMLParts)
                {                    
                    doc.LoadXml(part.XML);
                    // Only the tag is matched here. Folder and file then decide where each
                    // matching part is written.
                    if (doc.DocumentElement.Name == "SellazaData" && tag == doc.DocumentElement.Attributes.GetNamedItem("tag").Value)
                    {
                        // The output is laid out as path\tag, then an optional folder, then the
                        // file name.
                        string strBasePath = System.IO.Path.Combine(path, doc.DocumentElement.Attributes.GetNamedItem("tag").Value);
                        if (!System.IO.Directory.Exists(strBasePath))
                        {
                            System.IO.Directory.CreateDirectory(strBasePath);
                        }

                        // Only a non-empty folder adds a level. It must resolve inside the tag
                        // folder, otherwise ThrowCaution jumps to the catch and no later parts are
                        // exported.
                        if (!String.IsNullOrEmpty(doc.DocumentElement.Attributes.GetNamedItem("folder").Value))
                        {
                            string strTagPath = strBasePath;
                            strBasePath = System.IO.Path.Combine(strBasePath, doc.DocumentElement.Attributes.GetNamedItem("folder").Value);
                            if (!IsWithinFolder(strTagPath, strBasePath))
                            {
                                ThrowCaution("リソースの出力先フォルダが不正です", strBasePath);
                            }
                            if (!System.IO.Directory.Exists(strBasePath))
                            {
                                System.IO.Directory.CreateDirectory(strBasePath);
                            }
                        }

                        string strFilePath = doc.DocumentElement.Attributes.GetNamedItem("file").Value;
                        // Only the last segment of the stored path is kept, whether it was split
                        // on backslash or forward slash. For example, "C:\src\img\a.png" becomes
                        // "a.png".
                        string[] pathNameAry = strFilePath.Split('\\', '/');
                        strFilePath = pathNameAry[pathNameAry.GetLength(0) - 1];
                        strFilePath = System.IO.Path.Combine(strBasePath, strFilePath);

                        if (!IsWithinFolder(strBasePath, strFilePath))
                        {
                            ThrowCaution("リソースの出力先ファイルが不正です", strFilePath);
                        }

                        // The return ends the whole method, not just this part.
                        if (System.IO.File.Exists(strFilePath) == true)
                        {
                            // リソースファイルは上書きを行わない
                            return;
                        }

                        // Each Data child gets its own FileStream created with FileMode.Create.
                        foreach (System.Xml.XmlNode node in doc.DocumentElement.ChildNodes)
                        {
                            if (node.Name == "Data")
                            {
                                fs = new System.IO.FileStream(strFilePath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                                bFsOpen = true;

                                // The first child of Data is the hex text written by
                                // ImportToCustomXML.
                                string strValues = node.FirstChild.Value;
                                string[] saNodes = strValues.Split(',');

                                foreach (string byte_str in saNodes)
                                {
                                    string strByte = byte_str;

                                    // The trailing comma from the import leaves an empty last
                                    // element, and this break stops at it.
                                    if (strByte.Length == 0)
                                    {
                                        break;
                                    }

                                    // Pads one-character values such as "a" to "0a" before they
                                    // are parsed as base-16 bytes.
                                    if (strByte.Length == 1)
                                    {
                                        strByte = "0" + strByte;
                                    }
                                    byte by = Convert.ToByte(strByte, 16);

                                    fs.WriteByte(by);
                                }

                                fs.Close();
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // bFsOpen is never reset to false, so this Close can run on a stream that is
                // already closed.
                if(bFsOpen)
                {
                    fs.Close();
                }
                DispCaution(ex);
            }
        }

        /// <summary>
        /// Both paths are made absolute, which resolves any ".." segments, and trailing separators
        /// are trimmed. A path counts as inside the base only if it is equal to it or starts with
        /// the base plus a separator. For example, C:\out\tag2 is not inside C:\out\tag. The
        /// comparison ignores case.
        /// </summary>
        private static bool IsWithinFolder(string basePath, string targetPath)
        {
            string baseFull = System.IO.Path.GetFullPath(basePath).TrimEnd('\\', '/');
            string targetFull = System.IO.Path.GetFullPath(targetPath).TrimEnd('\\', '/');
            return String.Equals(targetFull, baseFull, StringComparison.OrdinalIgnoreCase)
                || targetFull.StartsWith(baseFull + System.IO.Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns the whole XML of the index-th (zero-based) SellazaData part with this tag,
        /// counting only matching parts. Returns "" if there are fewer.
        /// </summary>
        public static string GetDataStringFromCustomXML(Microsoft.Office.Interop.PowerPoint.Presentation ppt, string tag, int index)
        {
            // Stays "" when there are fewer matching parts than index + 1, or when an error is
            // shown.
            string ret = null;
            ret = "";

            try
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

                // Counts only the parts whose tag matches. If parts 0, 2 and 5 match, index 1
                // returns part 2.
                int iterator = 0;
                foreach (Microsoft.Office.Core.CustomXMLPart part in ppt.CustomXMLParts)
                {                    
                    doc.LoadXml(part.XML);
                    if (doc.DocumentElement.Name == "SellazaData" && doc.DocumentElement.Attributes.GetNamedItem("tag").Value == tag)
                    {
                        if (index == iterator)
                        {
                            // Returns the whole part, including the root element and its
                            // attributes, not just the Data text.
                            ret = doc.InnerXml;
                            break;
                        }
                        iterator++;
                    }
                }
            }
            catch (System.Exception ex)
            {
                DispCaution(ex);
            }

            return ret;
        }

        /// <summary>
        /// Deletes the SellazaData parts with this tag, or all of them if tag is null or empty.
        /// </summary>
        public static void DeleteDataFromCustomXML(Microsoft.Office.Interop.PowerPoint.Presentation ppt, string tag)
        {
            try
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

                // The collection is copied to a list first, so deleting parts does not change the
                // sequence being enumerated.
                foreach (Microsoft.Office.Core.CustomXMLPart part in ppt.CustomXMLParts.Cast<Microsoft.Office.Core.CustomXMLPart>().ToList())
                {                    
                    doc.LoadXml(part.XML);
                    if (doc.DocumentElement.Name == "SellazaData")
                    {
                        // With a null or empty tag, every SellazaData part is deleted, whatever
                        // tag it carries.
                        if (String.IsNullOrEmpty(tag) || doc.DocumentElement.Attributes.GetNamedItem("tag").Value == tag)
                        {
                            part.Delete();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                DispCaution(ex);
            }
        }

        /// <summary>
        /// Adds up Shapes.Count for every slide in the active presentation. On an error, the
        /// caution is shown and the sum so far is returned.
        /// </summary>
        public static int GetTotalShapeNum()
        {
            int retNum = 0;

            retNum = 0;

            try
            {
                foreach (Microsoft.Office.Interop.PowerPoint.Slide slide in Globals.Main.Application.ActivePresentation.Slides)
                {
                    Microsoft.Office.Interop.PowerPoint.Slide pptSlide = slide;
                    retNum += pptSlide.Shapes.Count;
                }
            }
            catch (System.Exception ex)
            {
                DispCaution(ex);
            }

            return retNum;
        }

        /// <summary>
        /// ToOle packs the channels as R + G×256 + B×65536. For example, (255,0,0) gives 255 and
        /// (0,0,255) gives 16711680.
        /// </summary>
        public static int GetFontColorRGB(byte R, byte G, byte B)
        { 
            //5.1.7のRGB指定になっています。
            int Color = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(R, G, B));
            return Color; 
        }
    }
}
