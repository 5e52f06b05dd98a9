/*
 * Builds an AWB archive by driving a CpkMaker. The caller sets options on AwbMaker and adds files
 * by ID, then calls StartBuild, which copies those options into the CpkMaker and starts either an
 * AFS2 build or a plain one. Execute, or GetStatus, and GetProgress then advance the work and
 * report on it. ExportHeaderFile has CpkMaker write a C header, then rewrites it in place,
 * renaming CPK macros to AWB ones and inserting buffer-size macros. The options sit in private
 * fields shared by the properties and StartBuild, so they only take effect when set before
 * StartBuild.
 */
using System;
using System.Collections.Generic;
using System.Text;

using CriCpkMaker;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using System.Drawing.Design;
using System.Diagnostics;
using System.Drawing.Imaging;

namespace VellaNia.BrireRen.Converters.ZalroLia {
    /// <summary>
    /// AWBメイカー
    /// </summary>
    public class AwbMaker : IDisposable {
        //---------------------------------------------
        // 定数
        //---------------------------------------------
        // パディングアライン
        private const int CpkAlignmentSize = 32;
        // AWBタグ
        private const string AwbTag = "awb";
        // AFS2タグ
        private const string Afs2Tag = "awb-afs2";

        //---------------------------------------------

        /// <summary>CPKメーカー</summary>
        private CpkMaker cpkMaker = null;
        /// <summary>破棄フラグ</summary>
        private bool disposed = false;
        /// <summary>CPK成果物進捗イベントハンドラ</summary>
        private MakeCpkProgressChangedEventHandler hd;
        /// <summary>AWBバージョン名</summary>
        private string awbVersion = "01.21.00";
        /// <summary>ファイルのモード</summary>
        private EnumAwbFileMode fileMode;
        /// <summary>入力ファイルを削除するフラグ</summary>
        private bool removeInputFiles = false;

        // **** AWB 固有パラメータ **** //
        /// <summary>ターゲット名</summary>
        private string target = String.Empty;
        /// <summary>AWBファイルパス</summary>
        private string cpkFilePath = String.Empty;
        /// <summary>ヘッダファイルを作成するモード</summary>
        private bool isMakeHeaderFile = true;
        /// <summary>データアライン</summary>
        private uint dataAlign = CpkAlignmentSize;
        /// <summary>AFS2モード</summary>
        private bool afs2Mode = true;
        /// <summary>AFS2用ハッシュ値</summary>
        private UInt16 afs2Hash = 0;

        /// <summary>
        /// Creates the CpkMaker that almost every member forwards to; it lives until Dispose sets
        /// the field to null.
        /// </summary>
        public AwbMaker() {
            cpkMaker = new CpkMaker();
        }

        /// <summary>
        /// ファイルのクリア
        /// </summary>
        public void ClearFile() {
            // This null check lets ClearFile do nothing after Dispose; the build methods have no
            // such check and need an undisposed instance.
            if (cpkMaker != null) {
                cpkMaker.ClearFile();
            }
        }

        //-----------------------------------------------
        // Get/Set
        //-----------------------------------------------

        /// <summary>
        /// AWBバージョン名
        /// </summary>
        public string AwbVersion {
            set { awbVersion = value; }
            get { return awbVersion; }
        }

        /// <summary>
        /// ターゲット名
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        public string Target {
            // An empty or null Target drops the " for target" part from the ToolVersion string
            // built by GetToolVersion.
            set { target = value; }
            get { return target; }
        }

        #region IDisposable メンバ

        /// <summary>
        /// IDisposableの実装
        /// </summary>
        public void Dispose() {
            Dispose(true);
        }

        /// <summary>
        /// 実質的なマネージャオブジェクトの破棄を行う
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            // The release runs only once. With disposing false, as from the finalizer, the
            // CpkMaker is left alone and only the flag is set.
            if (this.disposed == false) {
                if (disposing) {
                    if (cpkMaker != null) {
                        // Nulling the field afterwards makes ClearFile and any later Dispose skip
                        // it.
                        cpkMaker.Dispose();
                        cpkMaker = null;
                    }

                    GC.Collect();
                }
            }
            this.disposed = true;
        }

        /// <summary>
        /// ファイナライザ
        /// </summary>
        ~AwbMaker() {
            // ファイナライザから呼ばれる場合は、
            // 引数 disposing に false を渡す
            Dispose(false);
        }
        #endregion

        //---------------------------------------------
        // イベント
        //---------------------------------------------
        //-----------------------------------------------
        /// <summary>
        /// CIEの進捗イベント
        /// </summary>
        public event MakeCpkProgressChangedEventHandler MakeCpkProgressChanged {
            // Adds a handler without a lock. It reads the current delegate and builds the combined
            // one, and CompareExchange stores that only if hd still holds what was read. If
            // another thread changed hd in between, the loop retries with the new value.
            add {
                MakeCpkProgressChangedEventHandler mhd;
                MakeCpkProgressChangedEventHandler chd;
                do {
                    mhd = hd;
                    chd = (MakeCpkProgressChangedEventHandler)System.Delegate.Combine(mhd, value);
                }
                while (mhd != System.Threading.Interlocked.CompareExchange(ref this.hd, chd, mhd));
            }
            // Mirrors add, using Delegate.Remove. Removing a handler that was never added leaves
            // the list unchanged, and the loop ends after one pass.
            remove {
                MakeCpkProgressChangedEventHandler mhd;
                MakeCpkProgressChangedEventHandler chd;
                do {
                    mhd = this.hd;
                    chd = (MakeCpkProgressChangedEventHandler)System.Delegate.Remove(mhd, value);
                }
                while (mhd != System.Threading.Interlocked.CompareExchange(ref this.hd, chd, mhd));
            }
        }

        /// <summary>
        /// CIE進捗通知発行
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected void OnMakeCpkProgressChanged(MakeCpkProgressChangedEventArgs e) {
            // Invokes the registered handlers with this AwbMaker as sender; nothing happens when
            // none are registered.
            if (this.hd != null) {
                this.hd(this, e);
            }
        }

        // **** AWB 固有パラメータ **** //
        #region AWB固有プロパティ

        /// <summary>
        /// AWBファイルパス
        /// </summary>
        public string CpkFilePath {
            // StartBuild overwrites this with its filePath, and ExportHeaderFile takes the macro
            // prefix from its file name.
            get { return cpkFilePath; }
            set { cpkFilePath = value; }
        }

        /// <summary>
        /// Awbのモード
        /// </summary>
        public EnumAwbFileMode AwbFileMode {
            set { fileMode = value; }
            get { return fileMode; }
        }

        /// <summary>
        /// 入力ファイルを削除するフラグ
        /// </summary>
        public bool RemoveInputFiles {
            set { removeInputFiles = value; }
            get { return removeInputFiles; }
        }

        /// <summary>
        /// ヘッダファイルを作成するモード
        /// </summary>
        public bool MakeHeaderFile {
            set { isMakeHeaderFile = value; }
            get { return isMakeHeaderFile; }
        }

        /// <summary>
        /// データアライン
        /// </summary>
        public uint DataAlign {
            // Starts at CpkAlignmentSize (32) and is passed to CpkMaker unchanged in StartBuild,
            // with no range check here.
            set { dataAlign = value; }
            get { return dataAlign; }
        }
        #endregion

        /// <summary>
        /// ファイル追加
        /// CPKメーカーの呼び出し
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="localfile">入力ファイルのパス</param>
        /// <param name="cpkName">CPK内に保存するファイル名</param>
        /// <returns>true : 成功 , false : 失敗</returns>
        public bool AddFile(uint id, string localfile, string cpkName) {
            // うまくいかないと厳しいから。
            if (System.IO.File.Exists(localfile) == false) {
                // A missing input file is rejected before it reaches CpkMaker, so false means only
                // that the path does not exist. True means the file was handed on, not that the
                // build will accept it.
                return false;
            }
            // CpkMaker takes the arguments in a different order from this method: path, stored
            // name, then ID.
            cpkMaker.AddFile(localfile, cpkName, id);
            return true;
        }

        /// <summary>
        /// Ensures a file of at least buffSize bytes exists. An existing file that is long enough
        /// is left untouched and counts as success. Otherwise the file is created or truncated and
        /// filled with buffSize zero bytes; for example, an existing 100-byte file with buffSize
        /// 256 is replaced by 256 zeros.
        /// </summary>
        public static bool CreateDummyFile(string dummyFilePath, int buffSize) {
            bool res = false;
            try {
                if (File.Exists(dummyFilePath)) {
                    FileInfo fi = new FileInfo(dummyFilePath);
                    res = (fi.Length >= buffSize);
                }

                if (res == false) {
                    BinaryWriter bw = new BinaryWriter(new FileStream(dummyFilePath, FileMode.Create, FileAccess.Write, FileShare.Write));
                    bw.Write(new byte[buffSize]);
                    bw.Close();
                    res = true;
                }
            }
            catch (Exception) {
                // nothing to do.
            }

            // Any exception, from the length check or from the write, leaves res false, so the
            // caller gets false instead of an exception.
            return res;
        }

        #region AFS2モード関連
        /// Afs2モードフラグ
        public bool Afs2Mode {
            // Starts true and decides both which start call StartBuild makes and which tag
            // GetToolVersion uses.
            set { afs2Mode = value; }
            get { return afs2Mode; }
        }

        /// AFS2ハッシュ値
        public UInt16 Afs2Hash {
            set { afs2Hash = value; }
            get { return afs2Hash; }
        }
        #endregion

        private string GetToolVersion() {
            string awbToolVersion = String.Empty;
            if (!String.IsNullOrEmpty(target)) {
                if (Afs2Mode == false) {
                    awbToolVersion = String.Format("{0} for {1}.{2}", AwbTag, target, AwbVersion);
                }
                else {
                    awbToolVersion = String.Format("{0} for {1}.{2}", Afs2Tag, target, AwbVersion);
                }
            }
            else {
                if (Afs2Mode == false) {
                    awbToolVersion = String.Format("{0}.{1}", AwbTag, AwbVersion);
                }
                else {
                    awbToolVersion = String.Format("{0}.{1}", Afs2Tag, AwbVersion);
                }
            }

            return awbToolVersion;
        }

        /// <summary>
        /// AWB成果物作成開始
        /// CriCpkMakerの開始処理を行う。
        /// 詳細は、CriCpkMaker.CpkMaker.StartToBuildを参照せよ。
        /// </summary>
        /// <param name="filePath">AWBファイルのフルパス</param>
        public void StartBuild(string filePath) {
            // ガベージコレクト呼んどかないと、ハッシュテーブルがちゃんと解放されない。怖い。
            GC.Collect();

            // ファイルパスコピー
            cpkFilePath = filePath;
            // Every option here is read from the fields at this moment, so property changes made
            // after StartBuild do not reach this build.
            cpkMaker.ToolVersion = GetToolVersion();
            cpkMaker.DataAlign = DataAlign;
            // AFS2だとForceCompressはExecute時に見られて、AFS2の圧縮テーブル作られて大停止する。
            // Afs2Bindでは作りようがないので、強制圧縮はfalseにする。
            cpkMaker.ForceCompress = false;
            // These two CpkMaker settings are fixed here and have no AwbMaker property.
            cpkMaker.EnableTopTocInfo = true;
            cpkMaker.EnableDateTimeInfo = false;
            // The hash is passed in both modes; GenerateAwbHash is one source of a random value
            // for it.
            cpkMaker.Afs2HashValue = Afs2Hash;

            // For Header File Information.
            switch (AwbFileMode) {
                // Each AwbFileMode maps to the CpkMaker mode of the same name. Any other value
                // leaves CpkFileMode as it was, and ExportHeaderFile later reuses that mode.
                case EnumAwbFileMode.IdOnly: {
                        cpkMaker.CpkFileMode = CpkMaker.EnumCpkFileMode.IdOnly;
                        break;
                    }
                case EnumAwbFileMode.FilenameOnly: {
                        cpkMaker.CpkFileMode = CpkMaker.EnumCpkFileMode.FilenameOnly;
                        break;
                    }
                case EnumAwbFileMode.IdAndFilename: {
                        cpkMaker.CpkFileMode = CpkMaker.EnumCpkFileMode.IdAndFilename;
                        break;
                    }
            }
            // AFS2Modeによって処理を分岐する

            if (Afs2Mode) {
                // The same flag also chose the tag in ToolVersion above.
                cpkMaker.StartToBuildAfs2(filePath);
            }
            else {
                cpkMaker.StartToBuild(filePath);
            }
        }

        /// <summary>
        /// ステータス取得
        /// </summary>
        public Status GetStatus() {
            // Makes the same cpkMaker.Execute call as Execute but without the debug output, so
            // each status read is one more Execute call on the CpkMaker.
            return cpkMaker.Execute();
        }

        /// <summary>
        /// 進捗(0~100で返される)
        /// CriCpkMaker.CpkMaker.GetProgressProgressを参照せよ。
        /// </summary>
        /// <returns>進捗率</returns>
        public double GetProgress() {
            // Passes CpkMaker's value straight through with no scaling.
            return cpkMaker.GetProgress();
        }

        /// <summary>
        /// ヘッダファイルをエクスポート
        /// </summary>
        /// <param name="headerFilePath">ヘッダファイルのパス</param>
        /// <param name="additionalInfoItems">ヘッダ付加情報</param>
        /// <returns></returns>
        public bool ExportHeaderFile(string headerFilePath, AwbHeaderAdditionalInfoItem[] additionalInfoItems) {
            // CpkMaker first writes the header using the mode set in StartBuild, and the rest of
            // the method rewrites that same file. If no file was created, the method still returns
            // true.
            cpkMaker.ExportHeader(headerFilePath, cpkMaker.CpkFileMode);

            if (System.IO.File.Exists(headerFilePath)) {
                // pos will hold the index of the line just after the banner line, or stay 0 if no
                // banner is found.
                int pos = 0;
                bool isUniqueArea = false;

                System.IO.StringReader sr;

                string line = String.Empty;
                string strmBuff;

                int lineCount = 0;
                //----------------------------
                // ヘッダファイルから定義を読み込む
                //----------------------------
                using (System.IO.StreamReader strm = new System.IO.StreamReader(headerFilePath, System.Text.Encoding.GetEncoding("Shift_JIS"))) {
                    // The whole header is kept in strmBuff because the file is reopened below for
                    // writing, which truncates it. Both passes read from this copy.
                    strmBuff = strm.ReadToEnd();
                    sr = new System.IO.StringReader(strmBuff);
                }

                while ((line = sr.ReadLine()) != null) {
                    line = line.Trim();

                    // First pass: find the banner. pos is set to lineCount + 1, so it is at least
                    // 1 once found and this branch never runs again; a banner at index 4 gives pos
                    // 5.
                    if (pos == 0) {
                        // 普通の定義の始まりを検出
                        if (String.Equals(line, "*===========================================================================*/") == true) {
                            pos = lineCount + 1;
                        }
                    }
                    else if (isUniqueArea == false) { // 固有定義の始まりを探す。
                        // After the banner, lines are scanned for the unique-information marker.
                        // The pass ends on the line that follows it, with pos already fixed.
                        if (String.Equals(line, "/* CPK file information (Unique) */")) {
                            isUniqueArea = true;
                        }
                    }
                    else { // 固有定義の始まり以降では、IDの定義が来るので、それを検出。
                        // IDは、ダブルクォーテーションよりもうしろの文字列なのでそれよりも前を抜き出す。
                        int qpos = line.IndexOf((char)('\"'));
                        line = line.Remove(qpos);
                        line = line.Replace("#define", "");
                        line = line.Trim();
                        line.Replace("_CPK_FILENAME", "");
                        break;
                    }

                    lineCount++;
                }
                sr.Close();
                sr.Dispose();

                // Reset so that the second pass counts lines from zero and can be compared with
                // pos.
                lineCount = 0;

                //----------------------------
                // 見付けた定義行をAWBに置き換えながら書き込む
                //----------------------------
                string awbAreaName = Path.GetFileNameWithoutExtension(cpkFilePath).ToUpper();
                // The tags come from the upper-cased file name of cpkFilePath. For "se_main.awb"
                // they are "#define SE_MAIN_" and "#define SE_MAIN_AWB_", plus the matching
                // #ifndef forms.
                string tag = String.Format("#define {0}_", awbAreaName);
                string awbtag = String.Format("#define {0}_AWB_", awbAreaName);
                string defTag = String.Format("#ifndef {0}_", awbAreaName);
                string awbDefTag = String.Format("#ifndef {0}_AWB_", awbAreaName);

                // Opening with append set to false truncates the header file, so the original text
                // now exists only in strmBuff.
                using (System.IO.StreamWriter awbHeaderWriter = new System.IO.StreamWriter(headerFilePath, false, System.Text.Encoding.GetEncoding("Shift_JIS"))) {

                    // まずはバッファを置き換える
                    strmBuff = strmBuff.Replace("CPK", "AWB");
                    // Every "CPK" in the buffer, in macros and comment text alike, becomes "AWB"
                    // before any line is examined, so the tag checks below see the replaced text.
                    sr = new System.IO.StringReader(strmBuff);
                    while ((line = sr.ReadLine()) != null) {

                        // AWB追加固有定義を挿入
                        if (additionalInfoItems != null && additionalInfoItems.Length > 0) {
                            // The extra blocks are written just before the line whose index equals
                            // pos, which is right after the banner. With pos 0 they go before the
                            // first line. Each item adds its own block.
                            if (pos == lineCount) {
                                foreach (AwbHeaderAdditionalInfoItem item in additionalInfoItems) {
                                    StringBuilder sb = new StringBuilder();
                                    sb.AppendLine("#ifndef AWB_DISABLE_COMMON_DEFINITION /////////////////////////////////////////");
                                    sb.AppendLine("");
                                    sb.AppendLine("#define SOUND_BUFFER_SIZE\t({1})");
                                    sb.AppendLine("#define POLYPHONY\t({2})");
                                    sb.AppendLine("#define TOTAL_SOUND_BUFFER_SIZE\t(SOUND_BUFFER_SIZE * POLYPHONY)");
                                    sb.AppendLine("");
                                    sb.AppendLine("#endif");
                                    sb.AppendLine("");
                                    sb.AppendLine("#ifndef AWB_DISABLE_UNIQUE_DEFINITION /////////////////////////////////////////");
                                    sb.AppendLine("");
                                    sb.AppendLine("#define {0}_AWB_SOUND_BUFFER_SIZE\t({1})");
                                    sb.AppendLine("#define {0}_AWB_POLYPHONY\t({2})");
                                    sb.AppendLine("#define {0}_AWB_TOTAL_SOUND_BUFFER_SIZE\t({0}_AWB_SOUND_BUFFER_SIZE * {0}_AWB_POLYPHONY)");
                                    sb.AppendLine("");
                                    sb.AppendLine("#endif // end of AWB_DISABL_UNIQUE_DEFINITION");

                                    string temp = sb.ToString();
                                    // Format fills {0} with the upper-cased file name, {1} with
                                    // SoundBufferSize and {2} with Polyphony. For SE_MAIN, 4096
                                    // and 8, one line becomes SE_MAIN_AWB_SOUND_BUFFER_SIZE, a
                                    // tab, then (4096).
                                    temp = String.Format(temp, awbAreaName, item.SoundBufferSize, item.Polyphony);

                                    // The text already ends with a line break from AppendLine, so
                                    // WriteLine leaves an empty line after each block.
                                    awbHeaderWriter.WriteLine(temp);
                                }
                            }
                        }

                        //AWBに置き換え
                        if (line.Contains(tag)) {
                            // Lines that already carry the AWB prefix are skipped so the prefix is
                            // not doubled. Otherwise "#define SE_MAIN_AWB_X" would become "#define
                            // SE_MAIN_AWB_AWB_X".
                            if (line.Contains(awbtag) == false) {

                                // splitdata[1] is the text after the first "//", which the check
                                // below treats as a dependency name.
                                string[] splitdata = line.Split(new string[] { "//" }, StringSplitOptions.RemoveEmptyEntries);

                                // C#/C++間の処理系の違いにより、String.contains(symbol)が、Dependencyフルパス中にSymbolが含まれているとtrueになる。
                                // Symbolは、Dependency名からマーカーの「.」をアンダースコアに変更して生成されるため、それを検索してみて、含まれていない場合のみReplaceするようにする。
                                bool isDependencySymbol = false;

                                if (splitdata != null) {
                                    if (splitdata.Length >= 2) {
                                        // Comment text "bgm.wav" becomes "BGM_WAV". If the line
                                        // already contains that symbol, the line is written
                                        // unchanged.
                                        string upperExtractIdDef = splitdata[1].ToUpper();
                                        // 大文字にする
                                        upperExtractIdDef = upperExtractIdDef.Replace('.', '_');

                                        if (line.Contains(upperExtractIdDef) == true) {
                                            isDependencySymbol = true;
                                        }
                                    }
                                }

                                if (isDependencySymbol == false) {
                                    line = line.Replace(tag, awbtag);
                                }
                            }
                        }

                        // defineの始まりを置き換え
                        else if (line.Contains(defTag)) {
                            // Header guards get the same renaming as the defines unless they
                            // already have the prefix. Because this is an else branch, a line that
                            // matched the define tag is never checked here.
                            if ((line.Contains(awbDefTag) == false)) {
                                line = line.Replace(defTag, awbDefTag);
                            }
                        }

                        // ヘッダファイルの更新
                        awbHeaderWriter.WriteLine(line);

                        // Cpk固有情報と共通情報の間の部分を進める
                        lineCount++;

                    } // end of while
                } // end of using (System.IO.StreamWriter awbHeaderWriter = new System.IO.StreamWriter(headerFilePath, false, System.Text.Encoding.GetEncoding("Shift_JIS")))
            } // end of if System.IO.File.Exists(headerFilePath))

            // Returns true in every case, including when no header file was written; errors during
            // the rewrite propagate as exceptions.
            return true;
        }

        /// <summary>
        /// CpkMakerの実行処理を呼び出す。
        /// しかし、CpkMakerの実行ステータスは、必ずしも進捗に従っているわけではないので
        /// デバッグの際には辛い部分があるかもしれない。
        /// 処理ステータスはCriCpkMaker.Statusを参照せよ。
        /// </summary>
        /// <returns></returns>
        public Status Execute() {
            // Makes one Execute call on the CpkMaker and returns its status unchanged. The switch
            // only writes debug text for Buffmax, Initialize, Pending, Stop, Success and Writeing;
            // every other status does nothing.
            Status currentStatus = cpkMaker.Execute();
            Status retStatus = currentStatus;

            switch (retStatus) {
                case Status.Buffmax: {
                        System.Diagnostics.Debug.Write("Status : Buffmax");
                        break;
                    }
                case Status.Closing: {
                        break;
                    }
                case Status.Err: {
                        break;
                    }
                case Status.ErrArg: {
                        break;
                    }
                case Status.ErrCannotWorkCompress: {
                        break;
                    }
                case Status.ErrCompress: {
                        break;
                    }
                case Status.ErrCriFsV2Lib: {
                        break;
                    }
                case Status.ErrCrilibV2Lib: {
                        break;
                    }
                case Status.ErrExist: {
                        break;
                    }
                case Status.ErrFileIoLib: {
                        break;
                    }
                case Status.ErrFileNotFound: {
                        break;
                    }
                case Status.ErrFileOutput: {
                        break;
                    }
                case Status.ErrFormat: {
                        break;
                    }
                case Status.ErrHeaderFileOutput: {
                        break;
                    }
                case Status.ErrLzaLib: {
                        break;
                    }
                case Status.ErrNotFoundFile: {
                        break;
                    }
                case Status.ErrOdaLib: {
                        break;
                    }
                case Status.Executeing: {
                        break;
                    }
                case Status.Finished: {
                        break;
                    }
                case Status.Initialize: {
                        System.Diagnostics.Debug.Write("Initlalize");
                        break;
                    }
                case Status.None: {
                        break;
                    }
                case Status.Pending: {
                        System.Diagnostics.Debug.Write("Pending");
                        break;
                    }
                case Status.Stop: {
                        System.Diagnostics.Debug.Write("Stop");
                        break;
                    }
                case Status.Success: {
                        System.Diagnostics.Debug.Write("Status : Success");
                        break;
                    }
                case Status.TocMax: {
                        break;
                    }
                case Status.Writeing: {
                        System.Diagnostics.Debug.Write("Status : Writeing");
                        break;
                    }
            }

            return retStatus;
        }

        /// ランダム値を作成する。
        /// 内部でRNGCryptoServiceProviderを使用しているため、
        /// 若干時間がかかるだろう。
        public static UInt16 GenerateAwbHash() {
            // 1バイトごとのバッファで領域確保
            byte[] buff = new byte[2];

            // 乱数取得
            System.Security.Cryptography.RNGCryptoServiceProvider rand = new System.Security.Cryptography.RNGCryptoServiceProvider();
            // Both bytes come from the cryptographic generator, so any of the 65536 values can
            // result.
            rand.GetBytes(buff);

            // UINT16に変換
            UInt16 hash = BitConverter.ToUInt16(buff, 0);

            // BitConverter reads the two bytes in the machine's byte order.
            return hash;
        }

        /// スクランブル鍵計算
        public static UInt64 ScrambleKey(UInt64 user_key, UInt16 data_key) {
            /*
                Key = User_Key * (( Data_Key << 16) + (~Data_Key + 2) )
            */
            UInt16 komihash = (UInt16)(~data_key + 2);
            // komihash is computed as an int and cut to 16 bits, so it equals (1 - data_key) mod
            // 65536: data_key 0 gives 1, and data_key 1 gives 0. The shift leaves the low 16 bits
            // zero, so the OR here equals the "+" in the formula; for data_key 1 the multiplier is
            // 0x00010000.
            UInt32 multiplier = ((uint)data_key << 16) | (uint)komihash;
            // The product is 64 bits wide and wraps modulo 2^64 in an unchecked context. User_key
            // 3 with data_key 1 gives 3 × 65536 = 196608, while data_key 0 gives multiplier 1 and
            // returns user_key unchanged.
            UInt64 ret = (UInt64)(user_key * multiplier);

            return ret;
        }
    }
}
