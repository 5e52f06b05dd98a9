/*
 * Keeps the application's settings in PrinoNix.ini in the output directory, with one static method
 * per setting to read it or write it back. Each getter reads the whole file, scans its lines for
 * one tag and splits the matching line on double quotes, so the values sit at the odd indexes 1,
 * 3, 5 and so on. Each setter reads the whole file into memory, then truncates it and writes every
 * line back, replacing or dropping the lines for its tag; most setters insert a fresh line just
 * before the closing /SELLAZA_INI line. No state is kept between calls apart from the file itself
 * and Sellaza.StradaIndex, which GetStradaParamFromFile sets as a side effect. Every other method
 * opens the existing file, so CreateInitFile must run first; it writes a default file only when
 * none exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace Sellaza
{
    /// <summary>
    /// All methods here work line by line on the Shift_JIS file PrinoNix.ini in the output
    /// directory. Each tag is matched by substring anywhere in a line, so a stored value containing
    /// a tag name is treated as that tag. A match also needs IndexOf &gt; 0, so a tag at the very
    /// start of a line is never matched. Written lines start with a tab or '&lt;', which keeps them
    /// matchable.
    /// </summary>
    public class SellazaIni
    {
        /// <summary>
        /// 指定したインデックスのターゲットデータを取得する
        /// </summary>
        /// <param name="index">指定したいインデックス</param>
        /// <returns></returns>
        public static StradaParam GetStradaParam(int index)
        {
            // Each call rereads the whole file through GetStradaParamFromFile, so it also updates
            // Sellaza.StradaIndex whenever the active target is found.
            List<StradaParam> dist_list = GetStradaParamFromFile();
            StradaParam ret = new StradaParam();

            if (dist_list != null)
            {
                // An index outside 0..Count-1 falls back to the first target instead of failing.
                // For example, with three targets, index 5 or -1 returns entry 0.
                if (index >= 0 && index < dist_list.Count)
                {
                    ret = dist_list[index];
                }
                else
                {
                    ret = dist_list[0];
                }
            }

            //使用を終えたtarget_listをクリアする
            dist_list.Clear();

            return ret;
        }


        /// <summary>
        /// ファイルからターゲット情報(ターゲット名、ビューアのパス、接続先IP、制御クラス名)を取得する
        /// </summary>
        /// <returns></returns>
        public static List<StradaParam> GetStradaParamFromFile()
        {
            // Stays null until the whole scan has finished, so the catch path leaves null here
            // rather than a partially filled list.
            List<StradaParam> dist_list = null;
            dist_list = null;
            string file_url = Utility.GetOutputDir() + "/PrinoNix.ini";
            List<StradaParam> ret = new List<StradaParam>();
            try
            {
                StreamReader sr = new StreamReader(file_url, Encoding.GetEncoding("shift_jis"));
                string str = sr.ReadToEnd();
                sr.Close();
                // active_target holds the name taken from the ActiveTargetName line. active_count
                // counts the TARGET lines added so far, which equals the index each new entry gets
                // in ret.
                string active_target = "";
                int active_count = 0;
                using (StringReader sre = new StringReader(str))
                {
                    while (sre.Peek() >= 0)//最終行まで実行
                    {
                        string line = sre.ReadLine();
                        // The ActiveTargetName test comes first. The later test needs a space
                        // after TARGET, so the TARGET_ARRAY lines and their closing tag never
                        // reach the TARGET branch.
                        if (line.IndexOf("ActiveTargetName") > 0)
                        {
                            // Piece 1 after splitting on quotes is the first quoted value, which
                            // is the active target name.
                            string[] s = line.Split(new Char[] { '"' });
                            //アクティブなターゲットを見つける
                            active_target = s[1];
                        }
                        else if (line.IndexOf("TARGET ") > 0)
                        {
                            //使用するストラダパラメータ
                            StradaParam param = new StradaParam();

                            // A TARGET line with four quoted values splits into nine pieces: piece
                            // 0 is the tag text, and the values sit at 1, 3, 5 and 7. Only these
                            // positions are read, never the attribute names. A line with fewer
                            // than four values makes this indexing throw, which ends in the catch.
                            string[] s = line.Split(new Char[] { '"' });
                            param.TargetName = s[1];
                            param.ViewerPath = s[3];
                            param.MachineName = s[5];
                            param.ControlType = s[7];
                            // The match below only works when the ActiveTargetName line comes
                            // before the TARGET lines. For example, with targets A, B, C and
                            // active B, StradaIndex becomes 1. If no name matches, StradaIndex
                            // keeps whatever value it had before.
                            ret.Add(param);

                            //追加したのがアクティブなターゲットの場合
                            if (param.TargetName == active_target)
                            {
                                //グローバル変数に入れる
                                Sellaza.StradaIndex = active_count;
                            }
                            active_count++;
                        }

                    }
                    dist_list = ret;
                }
            }
            catch (Exception e)
            {
                Utility.ThrowError("iniファイルからターゲットデータリストを取得中にエラーが発生しました。", e);
            }
            return dist_list;
        }

        /// <summary>
        /// アクティブなターゲットをファイルに書き込む
        /// </summary>
        /// <param name="target_name">アクティブなターゲット名</param>
        /// <returns></returns>
        public static bool SetActiveTarget(string target_name)
        {
            bool ret = false;
            ret = false;
            string file_url = Utility.GetOutputDir() + "/PrinoNix.ini";
            try
            {
                StreamReader sr = new StreamReader(file_url, Encoding.GetEncoding("shift_jis"));
                string str = sr.ReadToEnd();
                sr.Close();

                // The file is read completely and its reader closed before this writer opens with
                // append set to false. That constructor truncates the file, so opening the writer
                // first would lose the text being copied back.
                StreamWriter sw = new StreamWriter(file_url, false, Encoding.GetEncoding("shift_jis"));
                using (StringReader sre = new StringReader(str))
                {
                    while (sre.Peek() >= 0)//最終行まで実行
                    {
                        string line = sre.ReadLine();
                        // Only the line holding ActiveTargetName is rewritten; all other lines,
                        // TARGET lines included, are copied unchanged. The name is not checked
                        // against the TARGET list. If no such line exists, the file is written
                        // back as it was.
                        if (line.IndexOf("ActiveTargetName") > 0)
                        {
                            // The whole line is regenerated with a single tab indent, so any other
                            // text that stood on it is dropped.
                            sw.WriteLine("\t<TARGET_ARRAY ActiveTargetName = \"" + target_name + "\">");
                        }
                        else
                        {
                            sw.WriteLine(line);
                        }
                    }
                }
                sw.Close();
                // Set only after the writer has closed, so any failure before that point leaves
                // ret false.
                ret = true;
            }
            catch (Exception e)
            {
                Utility.ThrowError("アクティブなターゲットをiniファイルに出力中にエラーが発生しました。", e);
            }
            return ret;
        }

        /// <summary>
        /// ターゲットに関する情報をファイルに書き込む
        /// </summary>
        /// <param name="strada_list"></param>
        /// <param name="active"></param>
        /// <returns></returns>
        public static bool SetStradaParamToFile(List<StradaParam> strada_list, StradaParam active)
        {
            string file_url = Utility.GetOutputDir() + "/PrinoNix.ini";
            try
            {
                StreamReader sr = new StreamReader(file_url, Encoding.GetEncoding("shift_jis"));
                string str = sr.ReadToEnd();
                sr.Close();

                // active supplies only the ActiveTargetName value and need not be one of
                // strada_list's entries.
                StreamWriter sw = new StreamWriter(file_url, false, Encoding.GetEncoding("shift_jis"));
                using (StringReader sre = new StringReader(str))
                {
                    while (sre.Peek() >= 0)//最終行まで実行
                    {
                        string line = sre.ReadLine();
                        // The new list is written right after the regenerated TARGET_ARRAY line,
                        // and every old line containing 'TARGET ' is skipped. The list is
                        // therefore replaced as a whole and stays between the opening and closing
                        // TARGET_ARRAY lines.
                        if (line.IndexOf("ActiveTargetName") > 0)
                        {
                            //アクティブなターゲットを記述する
                            sw.WriteLine("\t<TARGET_ARRAY ActiveTargetName = \"" + active.TargetName + "\">");
                            //書き込むべきデータを走査して記述する
                            foreach (StradaParam param in strada_list)
                            {
                                // Entries are written in list order. On the next read that order
                                // becomes their index for GetStradaParam and Sellaza.StradaIndex.
                                StradaParam it = param;
                                // ViewerPath is stored under the attribute name ViewerName.
                                // GetStradaParamFromFile reads it back by position as piece 3, so
                                // the differing names do not matter.
                                sw.WriteLine("\t\t<TARGET TargetName = \"" + it.TargetName + "\", ViewerName = \"" + it.ViewerPath + "\", MachineName = \"" + it.MachineName + "\", ControlType = \"" + it.ControlType + "\" />");
                            }
                        }
                        else if (line.IndexOf("TARGET ") > 0)
                        {
                            //ターゲット情報がある行の場合は、ファイル出力をスルーする
                        }
                        else
                        {
                            //それ以外の行は、普通に書き込む
                            sw.WriteLine(line);
                        }

                    }
                }

                sw.Close();
            }
            catch (Exception e)
            {
                Utility.ThrowError("ストラダのパラメータをファイルに出力中にエラーが発生しました。", e);
            }
            return false;
        }


        /// <summary>
        /// レイアウト出力するときのオプション設定を取得する
        /// </summary>
        /// <returns></returns>
        public static OptionParam GetExportOptionFromFile()
        {
            string file_url = Utility.GetOutputDir() + "/PrinoNix.ini";
            OptionParam ret = new OptionParam();
            // Init fills in defaults first. Fields the file lacks keep those defaults, whether the
            // EXPORT_OPTION line is missing or in an older, shorter form.
            ret.Init();
            try
            {
                StreamReader sr = new StreamReader(file_url, Encoding.GetEncoding("shift_jis")); string str = sr.ReadToEnd();
                sr.Close();

                using (StringReader sre = new StringReader(str))
                {
                    while (sre.Peek() >= 0)//最終行まで実行
                    {
                        string line = sre.ReadLine();
                        if (line.IndexOf("EXPORT_OPTION") > 0)
                        {
                            // A line with n quoted values splits into 2n+1 pieces, so the length
                            // tells how many options were stored. Eight values give 17 pieces and
                            // fill through StrictLevel; seven give 15, six give 13 and five give
                            // 11. With only four values (9 pieces), the fourth is taken as
                            // OptimizeLevel and ExportApe keeps its default. With fewer than four,
                            // s[7] throws.
                            string[] s = line.Split(new Char[] { '"' });
                            ret.LinkBackground = s[1];
                            ret.SkipPicture = s[3];
                            ret.ShapeCaution = s[5];
                            //読み込むデータ数に応じたバージョン対応を行う
                            if (s.Length >= 17)
                            {
                                ret.ExportApe = s[7];
                                ret.OptimizeLevel = s[9];
                                ret.CollisionLevel = s[11];
                                ret.OutputSlide = s[13];
                                ret.StrictLevel = s[15];
                            }
                            else if (s.Length >= 15)
                            {
                                ret.ExportApe = s[7];
                                ret.OptimizeLevel = s[9];
                                ret.CollisionLevel = s[11];
                                ret.OutputSlide = s[13];
                            }
                            else if (s.Length >= 13)
                            {
                                ret.ExportApe = s[7];
                                ret.OptimizeLevel = s[9];
                                ret.CollisionLevel = s[11];
                            }
                            else if (s.Length >= 11)
                            {
                                ret.ExportApe = s[7];
                                ret.OptimizeLevel = s[9];
                            }
                            else
                            {
                                ret.OptimizeLevel = s[7];
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Utility.ThrowError("Exportのオプションをiniファイルから読込中にエラーが発生しました。", e);
            }
            return ret;
        }

        /// <summary>
        /// Exportオプションを設定する
        /// </summary>
        /// <param name="opt">保存したいエクスポートオプション設定</param>
        /// <returns></returns>
        public static bool SetExportOptionToFile(OptionParam opt)
        {
            string file_url = Utility.GetOutputDir() + "/PrinoNix.ini";
            try
            {
                StreamReader sr = new StreamReader(file_url, Encoding.GetEncoding("shift_jis")); string str = sr.ReadToEnd();
                sr.Close();

                StreamWriter sw = new StreamWriter(file_url, false, Encoding.GetEncoding("shift_jis"));
                using (StringReader sre = new StringReader(str))
                {
                    // force records whether an EXPORT_OPTION line was already replaced. The
                    // fallback before the closing line then adds the options only when the file
                    // had none.
                    bool force = false;
                    while (sre.Peek() >= 0)//最終行まで実行
                    {
                        string line = sre.ReadLine();
                        // Every line containing EXPORT_OPTION is replaced in place with all eight
                        // values, so the next read takes the 17-piece branch.
                        if (line.IndexOf("EXPORT_OPTION") > 0)//読み込んで記述する場合
                        {
                            sw.WriteLine(
                                "\t<EXPORT_OPTION" +
                                " LinkBackground = \"" + opt.LinkBackground + "\"" +
                                ", SkipPicture = \"" + opt.SkipPicture + "\"" +
                                ", ShapeCaution = \"" + opt.ShapeCaution + "\"" +
                                ", ExportApe = \"" + opt.ExportApe + "\"" +
                                ", OptimizeLevel = \"" + opt.OptimizeLevel + "\"" +
                                ", CollisionLevel = \"" + opt.CollisionLevel + "\"" +
                                ", OutputSlide = \"" + opt.OutputSlide + "\"" +
                                ", StrictLevel = \"" + opt.StrictLevel + "\" />");
                            force = true;
                        }
                        else if (line.IndexOf("/SELLAZA_INI") > 0 && force == false)
                        {
                            //無理矢理書くバージョン
                            sw.WriteLine(
                                "\t<EXPORT_OPTION" +
                                " LinkBackground = \"" + opt.LinkBackground + "\"" +
                                ", SkipPicture = \"" + opt.SkipPicture + "\"" +
                                ", ShapeCaution = \"" + opt.ShapeCaution + "\"" +
                                ", ExportApe = \"" + opt.ExportApe + "\"" +
                                ", OptimizeLevel = \"" + opt.OptimizeLevel + "\"" +
                                ", CollisionLevel = \"" + opt.CollisionLevel + "\"" +
                                ", OutputSlide = \"" + opt.OutputSlide + "\"" +
                                ", StrictLevel = \"" + opt.StrictLevel + "\" />");
                            // The closing line is copied after the inserted options so that it
                            // stays after them.
                            sw.WriteLine(line);
                        }
                        else
                        {
                            //それ以外はデフォルトの記述法
                            sw.WriteLine(line);
                        }
                    }
                }
                sw.Close();
            }
            catch (Exception e)
            {
                Utility.ThrowError("Exportオプションをiniファイルに出力中にエラーが発生しました。", e);
            }
            return true;
        }

        /// <summary>
        /// レイアウト出力先パスを取得する
        /// </summary>
        /// <returns></returns>
        public static string GetExportPathFromFile()
        {
            string ret = null;
            string file_url = Utility.GetOutputDir() + "/PrinoNix.ini";
            // Starts as an empty string, which is what callers get when the file has no
            // EXPORT_PATH line.
            ret = "";
            try
            {
                StreamReader sr = new StreamReader(file_url, Encoding.GetEncoding("shift_jis")); string str = sr.ReadToEnd();
                sr.Close();

                using (StringReader sre = new StringReader(str))
                {
                    while (sre.Peek() >= 0)//最終行まで実行
                    {
                        string line = sre.ReadLine();
                        if (line.IndexOf("EXPORT_PATH") > 0)
                        {
                            string[] s = line.Split(new Char[] { '"' });
                            // The last matching line wins. For a line of the form '<EXPORT_PATH
                            // path= "X" />', piece 1 is X.
                            ret = s[1];
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Utility.ThrowError("Export先のパスをiniファイルから取得中にエラーが発生しました。", e);
            }
            return ret;
        }

        /// <summary>
        /// レイアウト出力先パスを設定する
        /// </summary>
        /// <param name="path">パス</param>
        public static bool SetExportPathToFile(string path)
        {
            string file_url = Utility.GetOutputDir() + "/PrinoNix.ini";
            // There is no try block here. A missing file is skipped and true is returned without
            // writing, while an exception raised during reading or writing reaches the caller.
            if (File.Exists(file_url))
            {
                StreamReader sr = new StreamReader(file_url, Encoding.GetEncoding("shift_jis"));
                string str = sr.ReadToEnd();
                sr.Close();

                StreamWriter sw = new StreamWriter(file_url, false, Encoding.GetEncoding("shift_jis"));
                using (StringReader sre = new StringReader(str))
                {
                    while (sre.Peek() >= 0)//最終行まで実行
                    {
                        string line = sre.ReadLine();
                        // Existing EXPORT_PATH lines are dropped and one new line is written just
                        // before the closing line, so the path moves to the end and duplicates
                        // collapse to one. If no line contains /SELLAZA_INI, the file ends up with
                        // no EXPORT_PATH line.
                        if (line.IndexOf("EXPORT_PATH") > 0)//読み込んで記述する場合
                        {
                        }
                        else if (line.IndexOf("/SELLAZA_INI") > 0)//無理矢理書くバージョン
                        {
                            // Written with the value as the first quoted text, so
                            // GetExportPathFromFile finds it as piece 1.
                            sw.WriteLine("\t<EXPORT_PATH path= \"" + path + "\" />");
                            sw.WriteLine(line);
                        }
                        else
                        {
                            //それ以外はデフォルトの記述法
                            sw.WriteLine(line);
                        }
                    }
                }
                sw.Close();
            }
            return true;
        }

        /// <summary>
        /// ビューア設定データを返す
        /// </summary>
        /// <returns></returns>
        public static ViewerParam GetViewerParamFromFile()
        {
            ViewerParam ret = new ViewerParam();
            string file_url = Utility.GetOutputDir() + "/PrinoNix.ini";
            ViewerParam param = new ViewerParam();

            // Init supplies the defaults that are kept for any value the VIEWER_OPTION line lacks.
            param.Init();
            // From here ret and param are the same object, so values parsed into param before an
            // exception are still in what is returned.
            ret = param;
            try
            {
                StreamReader sr = new StreamReader(file_url, Encoding.GetEncoding("shift_jis")); string str = sr.ReadToEnd();
                sr.Close();

                using (StringReader sre = new StringReader(str))
                {
                    while (sre.Peek() >= 0)//最終行まで実行
                    {
                        string line = sre.ReadLine();
                        if (line.IndexOf("VIEWER_OPTION") > 0)
                        {
                            string[] s = line.Split(new Char[] { '"' });
                            // Each value is taken only if enough pieces exist. Three quoted values
                            // give seven pieces, so all three checks pass. A line holding only
                            // OutputPath gives three pieces, which leaves CaptureWait and
                            // MovieBitRate at their Init values.
                            if (s.Count() > 1)
                            {
                                param.OutputPath = s[1];
                            }
                            if (s.Count() > 3)
                            {
                                // Int32.Parse throws on non-numeric text. That ends the scan in
                                // the catch with OutputPath already set.
                                param.CaptureWait = Int32.Parse(s[3]);
                            }
                            if (s.Count() > 5)
                            {
                                param.MovieBitRate = Int32.Parse(s[5]);
                            }
                            ret = param;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Utility.ThrowError("ビューア設定をiniファイルから取得中にエラーが発生しました。", e);
            }
            return ret;
        }

        /// <summary>
        /// ビューアの情報をファイルに書き込む
        /// </summary>
        /// <param name="opt"></param>
        /// <returns></returns>
        public static bool SetViewerParamToFile(ViewerParam opt)
        {
            bool ret = false;
            string file_url = Utility.GetOutputDir() + "/PrinoNix.ini";
            ret = false;
            try
            {
                StreamReader sr = new StreamReader(file_url, Encoding.GetEncoding("shift_jis"));
                string str = sr.ReadToEnd();
                sr.Close();

                StreamWriter sw = new StreamWriter(file_url, false, Encoding.GetEncoding("shift_jis"));
                using (StringReader sre = new StringReader(str))
                {
                    while (sre.Peek() >= 0)//最終行まで実行
                    {
                        string line = sre.ReadLine();
                        // Each existing VIEWER_OPTION line is dropped here, and one regenerated
                        // line is written before the closing line instead.
                        if (line.IndexOf("VIEWER_OPTION") > 0)//読み込んで記述する場合
                        {
                            //viewer optionの記述は1種類のみに限定する
                        }
                        else if (line.IndexOf("/SELLAZA_INI") > 0)//無理矢理書くバージョン
                        {
                            // The integers become text through string concatenation. The values
                            // stay in the order OutputPath, CaptureWait, MovieBitRate, which
                            // GetViewerParamFromFile reads as pieces 1, 3 and 5.
                            sw.WriteLine(
                                "\t<VIEWER_OPTION" +
                                " OutputPath= \"" + opt.OutputPath + "\"" +
                                " CaptureWait = \"" + opt.CaptureWait + "\"" +
                                " MovieBitRate = \"" + opt.MovieBitRate + "\"" +
                                "/>");
                            sw.WriteLine(line);
                        }
                        else
                        {
                            //それ以外はデフォルトの記述法
                            sw.WriteLine(line);
                        }
                    }
                }
                sw.Close();
                ret = true;
            }
            catch (Exception e)
            {
                Utility.ThrowError("ビューア設定をiniファイルへ出力中にエラーが発生しました。", e);
            }
            return ret;
        }

        /// <summary>
        /// 外部データ参照パスを設定する
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool SetExternalDataPathToFile(string path)
        {
            string file_url = Utility.GetOutputDir() + "/PrinoNix.ini";
            if (File.Exists(file_url))
            {
                StreamReader sr = new StreamReader(file_url, Encoding.GetEncoding("shift_jis"));
                string str = sr.ReadToEnd();
                sr.Close();

                StreamWriter sw = new StreamWriter(file_url, false, Encoding.GetEncoding("shift_jis"));
                using (StringReader sre = new StringReader(str))
                {
                    while (sre.Peek() >= 0)//最終行まで実行
                    {
                        string line = sre.ReadLine();
                        // Follows the same scheme as SetExportPathToFile for the
                        // EXTERNAL_DATA_PATH tag. Old lines are dropped, one new line goes before
                        // the closing line, and nothing is written when the file is missing.
                        if (line.IndexOf("EXTERNAL_DATA_PATH") > 0)//読み込んで記述する場合
                        {
                        }
                        else if (line.IndexOf("/SELLAZA_INI") > 0)//無理矢理書くバージョン
                        {
                            sw.WriteLine("\t<EXTERNAL_DATA_PATH path= \"" + path + "\" />");
                            sw.WriteLine(line);
                        }
                        else
                        {
                            //それ以外はデフォルトの記述法
                            sw.WriteLine(line);
                        }
                    }
                }
                sw.Close();
            }
            return true;
        }

        /// <summary>
        /// 動画参照パスを設定
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool SetMoviePathToFile(string path)
        {
            string file_url = Utility.GetOutputDir() + "/PrinoNix.ini";
            if (File.Exists(file_url))
            {
                StreamReader sr = new StreamReader(file_url, Encoding.GetEncoding("shift_jis"));
                string str = sr.ReadToEnd();
                sr.Close();

                StreamWriter sw = new StreamWriter(file_url, false, Encoding.GetEncoding("shift_jis"));
                using (StringReader sre = new StringReader(str))
                {
                    while (sre.Peek() >= 0)//最終行まで実行
                    {
                        string line = sre.ReadLine();
                        // Follows the same scheme for MOVIE_PATH. Old lines are dropped, one new
                        // line goes in before the closing line, and a missing file is skipped
                        // while true is still returned.
                        if (line.IndexOf("MOVIE_PATH") > 0)//読み込んで記述する場合
                        {
                        }
                        else if (line.IndexOf("/SELLAZA_INI") > 0)//無理矢理書くバージョン
                        {
                            sw.WriteLine("\t<MOVIE_PATH path= \"" + path + "\" />");
                            sw.WriteLine(line);
                        }
                        else
                        {
                            //それ以外はデフォルトの記述法
                            sw.WriteLine(line);
                        }
                    }
                }
                sw.Close();
            }
            return true;
        }

        /// <summary>
        /// 外部ファイル参照パスを取得する
        /// </summary>
        /// <returns></returns>
        public static string GetExternalDataPathFromFile()
        {
            string ret = null;
            string file_url = Utility.GetOutputDir() + "/PrinoNix.ini";
            ret = "";
            try
            {
                StreamReader sr = new StreamReader(file_url, Encoding.GetEncoding("shift_jis")); string str = sr.ReadToEnd();
                sr.Close();

                using (StringReader sre = new StringReader(str))
                {
                    while (sre.Peek() >= 0)//最終行まで実行
                    {
                        string line = sre.ReadLine();
                        if (line.IndexOf("EXTERNAL_DATA_PATH") > 0)//読み込んで記述する場合
                        {
                            // Returns an empty string when no EXTERNAL_DATA_PATH line exists;
                            // otherwise piece 1 of the last matching line.
                            string[] s = line.Split(new Char[] { '"' });
                            ret = s[1];
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Utility.ThrowError("外部ファイル参照パスをiniファイルから取得中にエラーが発生しました。", e);
            }
            return ret;
        }

        /// <summary>
        /// ファイルから動画参照パスを取得する
        /// </summary>
        /// <returns></returns>
        public static string GetMoviePathFromFile()
        {
            string ret = null;
            string file_url = Utility.GetOutputDir() + "/PrinoNix.ini";
            ret = "";
            try
            {
                StreamReader sr = new StreamReader(file_url, Encoding.GetEncoding("shift_jis")); string str = sr.ReadToEnd();
                sr.Close();

                using (StringReader sre = new StringReader(str))
                {
                    while (sre.Peek() >= 0)//最終行まで実行
                    {
                        string line = sre.ReadLine();
                        if (line.IndexOf("MOVIE_PATH") > 0)//読み込んで記述する場合
                        {
                            // Returns an empty string when no MOVIE_PATH line exists; otherwise
                            // piece 1 of the last matching line.
                            string[] s = line.Split(new Char[] { '"' });
                            ret = s[1];
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Utility.ThrowError("動画ファイル参照パスをiniファイルから取得中にエラーが発生しました。", e);
            }
            return ret;
        }

        /// <summary>
        /// 初期化するためのファイルを作成する
        /// </summary>
        public static void CreateInitFile()
        {
            string file_url = Utility.GetOutputDir() + "/PrinoNix.ini";
            // An existing file is never overwritten, so stored settings survive repeated calls and
            // the defaults are written only when no file exists.
            if (File.Exists(file_url) == true)
            {
                return;
            }

            StreamWriter sw = new StreamWriter(file_url, false, Encoding.GetEncoding("shift_jis"));
            sw.WriteLine("<SELLAZA_INI>");
            // This active name matches no TARGET line in the default file, so reading a new file
            // leaves Sellaza.StradaIndex as it was.
            sw.WriteLine("\t<TARGET_ARRAY ActiveTargetName = \"標準\">");
            // A new file holds this single target. GetStradaParam therefore returns it for any
            // index, either directly or through the fallback to entry 0.
            sw.WriteLine("\t\t<TARGET TargetName = \"RZ/A\", ViewerName = \"\", MachineName = \"192.168.1.10\", ControlType = \"StradaTabControlR\"  />");
            sw.WriteLine("\t</TARGET_ARRAY>");
            // All eight export values are present, so GetExportOptionFromFile takes its 17-piece
            // branch on a new file.
            sw.WriteLine("\t<EXPORT_OPTION LinkBackground = \"True\", SkipPicture = \"False\", ShapeCaution = \"False\", ExportApe = \"False\", OptimizeLevel = \"0\", CollisionLevel = \"0\", OutputSlide = \"False\", StrictLevel = \"0\" />");
            // No EXPORT_PATH, EXTERNAL_DATA_PATH or MOVIE_PATH line is written. Their getters
            // return an empty string until the matching setter adds one.
            sw.WriteLine("\t<VIEWER_OPTION OutputPath= \"C:\\capture\" CaptureWait = \"5\" MovieBitRate = \"4000\"/>");
            // Every Set method inserts its missing lines just before the line containing
            // "/SELLAZA_INI". This closing line must stay last and must not be removed.
            sw.WriteLine("</SELLAZA_INI>");
            sw.Close();
        }
    }

}
