/*
 * Root project object in the Orca object tree. It holds project-wide encode settings: target, AWB
 * path and mode, quality, key code, post-process command, and log and header options, together
 * with file-extension and version constants. CreateInstance makes a project under a root object,
 * and Initialize adds one sound bank folder and one sound source folder as children and tries to
 * create the AWB output directory. Those folders are later found by scanning the project's
 * children and then cached. The Quality setter uses them to push a new value down to every bank
 * and to stamp every source.
 */
using System;
using System.IO;
using System.Windows.Forms;
using VellaNia.DradaVan.Core;
using VellaNia.BrireRen.Utilities;
using VellaNia.BrireRen.Core;
using VellaNia.BrireRen.Converters.ZalroLia;
using System.ComponentModel;

namespace VellaNia.DradaVan.Objects
{
    /// <summary>
    /// AtomEncoderのプロジェクト
    /// </summary>
    [FensaRaCsvSerialize("Project", typeof(FensaRaProject),
        new string[] { "Name", "TargetType", "Version", "AwbFileMode", "Quality", 
        "MakeHeaderFile", "AwbFilePath", "OrcaType" })]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignTimeVisible(false)]
    [CsvSerializable()]
    public class FensaRaProject : FensaRaObject, IFensaRaSoundBank
    {
        #region 定義
        /// <summary>使用するツールのバージョン値(ADX7にて生成したacbファイルのMakeAcbFunctionを検出するためのバージョン値)</summary>
        public const double ADX7_MAKEACBFILE_VERSION = 0.99;

        /// <summary>使用するツールのバージョン値(ADX7にて生成したacbファイルのContentsIdを使用するためのバージョン値</summary>
        public const double ADX7_USE_CONTENTS_ID = 1.0;

        /// <summary>旧バージョンのツールがバージョンチェンジを行った時のバージョン</summary>
        public const double OLD_VERSGION_ID_CHANGE = 0.9;

        /// <summary>使用するツールのバージョン値(デフォルトのレート値仕様変更時に追加)</summary>
        public const double DEFAUTL_ADX2_RATE_VERSION = 0.96;

        /// <summary>使用するツールのバージョン値(HCAMX自動ループがサポートされた時のバージョン値)</summary>
        public const double HCAMX_LOOP_VERSION = 1.0;

        /// <summary>使用するツールのバージョン値(High Compression Audio DecoderModule for TIOS/TIOSH2 v2.15 R5以降)</summary>
        public const double SUPPORTED_TARGET_CODEC = 1.01;

        /// <summary>ACBのヘッダを圧縮する機能がサポートされた時のバージョン値</summary>
        public const double SUPPORTED_ACB_COMPRESSION = 1.10;

        /// <summary>AWBファイルにCueIndex情報が埋め込める時のバージョン値</summary>
        public const double SUPPORTED_STREAM_AND_PREFETCH = 1.11;
        #endregion

        /// <summary>現在のAtomEncoderが保存するプロジェクトファイルのバージョン値</summary>
        public const double ToolProjectVersion = SUPPORTED_STREAM_AND_PREFETCH;

        /// <summary>新規プロジェクト名</summary>
        public const string NewProjectName = "NewProject";
        /// <summary>新規サウンドバンク名称</summary>
        public const string NewAtomSoundBankName = "NewAtomSoundBank";
        /// <summary>プロジェクト拡張子</summary>
        public const string ProjectExtension = ".ateproj";
        /// <summary>AWB拡張子</summary>
        public const string AwbFileExtension = ".awb";
        /// <summary>C言語用DEFINEファイル拡張子</summary>
        public const string AwbHeaderExtension = "_awb.h";
        /// <summary>エンコードリスト拡張子</summary>
        public const string EncodeFileListExtension = "_list.csv";
        /// <summary>エンコードファイルプロジェクト拡張子</summary>
        public const string EncodeFileProjectExtension = "_log" + ProjectExtension;
        /// <summary>ACB拡張子</summary>
        public const string AcbFileExtension = ".acb";
        /// <summary>C言語用DEFINEファイル拡張子</summary>
        public const string AcbHeaderFileExtension = "_acb.h";
        #region プロパティ名の定数値
        // Property-name strings. Each matches the name of a property declared below, so renaming a
        // property means updating its constant as well.
        public const string ConstStringAwbFilePath = "AwbFilePath";
        public const string ConstStringKeyCode = "KeyCode";
        public const string ConstStringDownMixMode = "DownMixMode";
        public const string ConstStringLocalFilePathType = "LocalFilePathType";
        /// <summary>プロジェクトファイルパス</summary>
        public const string ConstStringProjectFilePath = "ProjectFilePath";
        #endregion

        #region メンバ変数
        /// <summary>ターゲットのタイプ</summary>
        private TargetType targetType;

        /// <summary>バージョン値</summary>
        private double version = ToolProjectVersion;

        /// <summary>
        /// エンコードを行ったAWBファイルのパス(フルパス値で格納する)
        /// AWBファイルの場合は、awbを持たない
        /// </summary>
        private string awbFilePath = string.Empty;

        /// <summary>編集済みフラグ</summary>
        private bool edited;

        /// <summary>AWB出力モード</summary>
        private EnumAwbFileMode fileMode;

        /// <summary>エンコードクオリティー</summary>
        private EnumQualityResampling quality = EnumQualityResampling.MinimumQuality;

        /// <summary>
        /// ヘッダファイル出力フラグ
        /// </summary>
        private bool isMakeHeaderFile = true;

        /// <summary>エンコードファイルの拡張子を付けてヘッダを生成する</summary>
        private bool isExtensionAddedToContentIdDefine = true;

        /// <summary>複合鍵の値</summary>
        private ulong? keyCode = null;

        /// <summary>ACBファイルを作成するかどうか。</summary>
        private bool makeAcbFile;

        /// <summary>Encode時に使用する文字コードの種類</summary>
        private CharacterCodeTypes characterCodeType;

        /// <summary>再生ダウンミックスの方式</summary>
        private DownMixMode downMixMode;

        /// <summary>エンコード後にポスト処理を行うか</summary>
        private bool usePostProcess;

        /// <summary>エンコードポストプロセス後ツール引数</summary>
        private string postProcessOption = "\"%AWBPATH%\" \"%OUTPUT%\"";

        /// <summary>エンコードポストプロセスツール実行時にコンソールを表示するか否か</summary>
        private bool postProcessShowToolWindow = true;

        /// <summary>エンコードポストプロセス実行ファイルパス</summary>
        private string postProcessExecutePath = string.Empty;

        /// <summary>エンコードポストプロセス出力ファイル名</summary>
        private string postProcessOptionOutputPath = string.Empty;

        /// <summary>ファイル作成先設定のファイルパス変更の方式</summary>
        private EnumFilePathType localFilePathType;

        /// <summary>プロジェクトファイルのフルパス</summary>
        private string projectFilePath = string.Empty;

        /// <summary>サンプリング周波数のリスト</summary>
        private FensaRaResamplingRateObject[] resamplingRateTable;

        /// <summary>
        /// 選択されているリサンプリングレートのIndex
        /// </summary>
        private int selectedResamplingRateIndex = 1;

        /// <summary>DspBestFreqを使用するか</summary>
        private bool useDsSamplingRate;

        /// <summary>エンコードログを作成するか</summary>
        private bool makeEncodeLog;

        /// <summary>エンコードログのファイルパスの方式</summary>
        private EnumFilePathType encodeLogPathType;

        /// <summary>キューID値としてContentIDを指定するフラグ</summary>
        private bool useIDtoContentsName;

        /// <summary>所属するサウンドバンクフォルダ</summary>
        private FensaRaSoundBankFolder soundBankFolder;

        /// <summary>所属するサウンドソースフォルダ</summary>
        private FensaRaSoundSourceFolder soundSourceFolder;

        /// <summary>出力ファイル名拡張子付加フラグ</summary>
        private bool addExtensionToFileName = true;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FensaRaProject()
        {
        }
        #endregion

        #region プロパティ

        /// <summary>
        ///　AtomEncoderの初期プロジェクト名
        /// </summary>
        public static string DefaultName
        {
            get { return NewProjectName; }
        }

        /// <summary>
        /// ターゲットのタイプ
        /// </summary>
        [CsvSerializable()]
        [DefaultValue(typeof(TargetType), "ADX2")]
        public TargetType TargetType
        {
            get { return this.targetType; }
            set 
            {
                if (value != this.targetType)
                {
                    this.targetType = value;
                }
            }
        }

        /// <summary>
        /// プロジェクトのバージョン値
        /// </summary>
        [CsvSerializable()]
        [DefaultValue(ToolProjectVersion)]
        public double Version
        {
            get { return this.version; }
            set
            {
                this.version = value;
            }
        }

        // Alias that reads and writes Version. It is marked obsolete and excluded from Orca
        // serialization, so only Version carries the saved value.
        [OrcaSerializeable(false)]
        [Obsolete("削除予定")]
        public double Versgion
        {
            get { return Version; }
            set { Version = value; }
        }

        /// <summary>
        /// 編集済みフラグ
        /// </summary>
        [OrcaSerializeable(false)]
        [Browsable(false)]
        [DefaultValue(false)]
        public bool Edited
        {
            get { return this.edited; }
            set
            {
                if (value != this.edited)
                {
                    this.edited = value;
                }
            }
        }

        /// <summary>
        /// ターゲットプラットフォーム上のAWBファイルのファイルパス(拡張子なし)
        /// </summary>
        [CsvSerializable()]
        public string AwbFilePath
        {
            // When no AWB path is stored but ProjectFilePath is set, this getter derives a default
            // and stores it. A read can therefore change state, and a later change to
            // ProjectFilePath no longer affects the path unless the path is cleared again.
            get 
            {
                //AWBファイルパスを持たない時は、デフォルト値を生成して返す
                if (string.IsNullOrEmpty(this.awbFilePath) &&
                    !string.IsNullOrEmpty(this.ProjectFilePath))
                {
                    // For example, a ProjectFilePath ending in Game.ateproj gives projectName
                    // Game, which GetDefaultAwbFilePath turns into the path that is stored.
                    string projectName 
                        = System.IO.Path.GetFileNameWithoutExtension(this.ProjectFilePath);
                    this.awbFilePath 
                        = FensaRaObjectUtility.GetDefaultAwbFilePath(projectName);
                }

                return awbFilePath;
            }
            set
            {
                // string.Equals compares ordinally and accepts null. Setting null or empty lets
                // the getter derive a default again on its next read.
                if (!string.Equals(value, this.awbFilePath))
                {
                    this.awbFilePath = value;
                }
            }
        }

        /// <summary>
        /// AWBファイルがメモリ化されている際に使用するネイティブファイルのパスだけを取得する
        /// </summary>
        public string MemoryAwbFilePath
        {
            // Reads through AwbFilePath, so it may trigger the default-path derivation there.
            get { return FensaRaObjectUtility.GetMemoryAwbFilePath(this.AwbFilePath); }
        }

        /// <summary>
        /// AWB出力モードの設定
        /// </summary>
        [CsvSerializable()]
        public EnumAwbFileMode AwbFileMode
        {
            get { return this.fileMode; }
            set { this.fileMode = value; }
        }

        /// <summary>
        /// サンプリング周波数の変換クオリティー
        /// </summary>
        [CsvSerializable()]
        public EnumQualityResampling Quality
        {
            get { return this.quality; }
            set
            {
                // Nothing is propagated when the assigned value equals the current one.
                if (value != this.quality)
                {
                    this.quality = value;
                    // Child1以下のエンコードクオリティを置き換える
                    FensaRaSoundBankFolder soundBankFolder 
                        = this.SoundBankFolder;
                    // Without a bank folder only the project's own value changes; the source
                    // timestamps below are still updated.
                    if (soundBankFolder != null)
                    {
                        // The foreach casts each child to FensaRaSoundBank, so the
                        // folder must hold only sound banks.
                        foreach (FensaRaSoundBank soundBank in
                            soundBankFolder.ChildOrcaObjects)
                        {
                            // Each bank's own Quality is overwritten, so any per-bank value chosen
                            // earlier is replaced whenever the project value changes.
                            soundBank.Quality = value;
                        }
                    }

                    // SoundSourceの最終編集日付を現在の日付にかえる
                    FensaRaSoundSourceFolder soundSourceFolder =
                        this.SoundSourceFolder;
                    if (soundSourceFolder != null)
                    {
                        // One timestamp is taken before the loop so every source receives the same
                        // LastEditDateTime.
                        DateTime now = System.DateTime.Now;
                        // Like the bank loop, this foreach casts every child, here to
                        // FensaRaSoundSource.
                        foreach (FensaRaSoundSource soundSource in 
                            soundSourceFolder.ChildOrcaObjects)
                        {
                            soundSource.LastEditDateTime = now;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ヘッダファイルを出力するか否か
        /// </summary>
        [CsvSerializable()]
        public bool MakeHeaderFile
        {
            get { return this.isMakeHeaderFile; }
            set { this.isMakeHeaderFile = value; }
        }

        /// <summary>
        /// ACB出力モードの有効/無効
        /// </summary>
        [DefaultValue(false)]
        public bool MakeAcbFile
        {
            get { return this.makeAcbFile; }
            set { this.makeAcbFile = value; }
        }

        /// <summary>
        /// Encode時に使用する文字コードの種類
        /// </summary>
        public CharacterCodeTypes CharacterCodeType
        {
            get { return this.characterCodeType; }
            set { this.characterCodeType = value; }
        }

        /// <summary>
        /// エンコードファイルの拡張子を付けてヘッダを生成する
        /// </summary>
        [DefaultValue(true)]
        public bool IsExtensionAddedToContentIdDefine
        {
            get { return this.isExtensionAddedToContentIdDefine; }
            set { this.isExtensionAddedToContentIdDefine = value; }
        }

        /// <summary>
        /// XPCによって設定される複合鍵の値
        /// </summary>
        public ulong? KeyCode
        {
            // Null means no key code is set. GetKeyCode reads null as 0, and GetKeyCodeText reads
            // it as an empty string.
            get { return this.keyCode; }
            set { this.keyCode = value; }
        }

        /// <summary>
        /// 再生ダウンミックスの方式。
        /// </summary>
        [OrcaDefaultValue(typeof(DownMixMode), "None")]
        public DownMixMode DownMixMode
        {
            get { return this.downMixMode; }
            set { this.downMixMode = value; }
        }

        /// <summary>
        /// エンコード後にポスト処理を行うか。
        /// </summary>
        [OrcaDefaultValue(false)]
        public bool UsePostProcess
        {
            get { return this.usePostProcess; }
            set { this.usePostProcess = value; }
        }

        /// <summary>
        /// エンコードポストプロセス引数
        /// </summary>
        [OrcaDefaultValue("\"%AWBPATH%\" \"%OUTPUT%\"")]
        public string PostProcessOption
        {
            // The OrcaDefaultValue above repeats the field initializer's string; keep the two
            // identical when changing the default.
            get { return this.postProcessOption; }
            set { this.postProcessOption = value; }
        }

        /// <summary>
        /// エンコードポストプロセスツール実行時にコンソールを表示するか否か
        /// </summary>
        [OrcaDefaultValue(true)]
        public bool PostProcessShowToolWindow
        {
            get { return this.postProcessShowToolWindow; }
            set { this.postProcessShowToolWindow = value; }
        }

        /// <summary>
        /// エンコードポストプロセス実行ファイルパス
        /// </summary>
        [OrcaDefaultValue("")]
        public string PostProcessExecutePath
        {
            get { return this.postProcessExecutePath; }
            set { this.postProcessExecutePath = value; }
        }

        /// <summary>
        /// エンコードポストプロセス出力ファイル名
        /// </summary>
        [OrcaDefaultValue("")]
        public string PostProcessOptionOutputPath
        {
            get { return this.postProcessOptionOutputPath; }
            set { this.postProcessOptionOutputPath = value; }
        }

        /// <summary>
        /// ファイル作成先設定のファイルパス変更の方式。
        /// </summary>
        public EnumFilePathType LocalFilePathType
        {
            get { return this.localFilePathType; }
            set { this.localFilePathType = value; }
        }

        /// <summary>
        /// プロジェクトファイルのフルパス
        /// </summary>
        public string ProjectFilePath
        {
            get { return this.projectFilePath; }
            set { this.projectFilePath = value; }
        }

        #region 不要なもの
        /// <summary>
        /// サンプリング周波数のリスト
        /// </summary>
        [OrcaSerializeable(false)]
        public FensaRaResamplingRateObject[] ResamplingRateTable
        {
            // Excluded from Orca serialization. Nothing in this class assigns it, so it stays null
            // until set from outside.
            get { return this.resamplingRateTable; }
            set { this.resamplingRateTable = value; }
        }

        /// <summary>
        /// 選択中のサンプリング周波数。
        /// ※値の保存に使用
        /// </summary>
        public int SelectedResamplingRate
        {
            // Maps the stored index to a rate value. An index outside the table, including a
            // negative one, yields 0 instead of throwing, while index 1 in a three-entry table
            // returns that entry's Value. ResamplingRateTable must be non-null when this is read,
            // since its Length is used.
            get
            {
                // 選択値が初期値のまま使用されたときは[0]のレートが選択される
                if (this.selectedResamplingRateIndex < 0 || 
                    this.selectedResamplingRateIndex >= this.ResamplingRateTable.Length)
                {
                    return 0;
                }
                return this.ResamplingRateTable[this.selectedResamplingRateIndex].Value;
            }
        }

        /// <summary>
        /// 選択中のサンプリング周波数のインデックス。
        /// ※値の保存は、SelectedResamplingRateで行う
        /// </summary>
        [OrcaSerializeable(false)]
        public int SelectedResamplingRateIndex
        {
            // Starts at 1 and is not range-checked on assignment; only SelectedResamplingRate
            // guards against out-of-range values.
            get { return this.selectedResamplingRateIndex; }
            set { this.selectedResamplingRateIndex = value; }
        }

        /// <summary>
        /// リサンプリングしないプラグインにおいて使用する、
        /// DspBestFreq。エンコード前に値を取得して使用する。
        /// </summary>
        public bool UseDsSamplingRate
        {
            get { return this.useDsSamplingRate; }
            set { this.useDsSamplingRate = value; }
        }

        public bool MakeEncodeLog
        {
            get { return this.makeEncodeLog; }
            set { this.makeEncodeLog = value; }
        }

        public EnumFilePathType EncodeLogPathType
        {
            get { return this.encodeLogPathType; }
            set { this.encodeLogPathType = value; }
        }

        /// <summary>
        /// キューID値としてCueの名前の代わりにContentIDを指定するフラグ
        /// 新規プロジェクトのデフォルトはOFF
        /// </summary>
        [DefaultValue(false)]
        public bool UseIDtoContentsName
        {
            get { return useIDtoContentsName; }
            set { useIDtoContentsName = value; }
        }

        #endregion


        #region 所属情報／検索
        /// <summary>
        /// 自分が所属する サウンドバンクフォルダ を返す。
        /// サウンドバンクが無い時はnullを返す。
        /// </summary>
        [OrcaSerializeable(false)]
        internal FensaRaSoundBankFolder SoundBankFolder
        {
            // The first non-null lookup is cached. A null result is not cached, so the children
            // are scanned again on each read until a bank folder exists. A folder replaced after
            // caching is not noticed.
            get
            {
                if (this.soundBankFolder == null)
                {
                    this.soundBankFolder = FindSoundBankFolder();
                }
                return this.soundBankFolder;
            }
        }

        /// <summary>
        /// 自分が所属する サウンドソースフォルダ を返す。
        /// サウンドソースが無い時はnullを返す。
        /// </summary>
        [OrcaSerializeable(false)]
        public FensaRaSoundSourceFolder SoundSourceFolder
        {
            // Cached the same way as SoundBankFolder: non-null results only, and never refreshed
            // afterwards.
            get
            {
                if (this.soundSourceFolder == null)
                {
                    this.soundSourceFolder = FindSoundSourceFolder();
                }
                return this.soundSourceFolder;
            }
        }
        #endregion

        /// <summary>
        /// 出力ファイル名拡張子付加フラグ
        /// </summary>
        [OrcaSerializeable(false)]
        public bool AddExtensionToFileName
        {
            get { return addExtensionToFileName; }
            set { addExtensionToFileName = value; }
        } 
        #endregion

        #region static メソッド
        /// <summary>
        /// ルートOrcaObjectに ProjectOrcaObject を新規作成して返す
        /// </summary>
        /// <param name="rootObject"></param>
        public static FensaRaProject CreateInstance(OrcaObject rootObject,
                                                           string projectName)
        {
            FensaRaProject project = null;
            // A null root gives a null project. Otherwise the root's manager creates the project
            // as a child named projectName.
            if (rootObject != null)
            {
                OrcaManager manager = rootObject.OrcaManager;
                project = manager.Create<FensaRaProject>(rootObject, projectName);
                // Initialize reads this.OrcaManager, so it is called on the project returned by
                // Create, after creation.
                project.Initialize();
            }
            return project;
        }

        /// <summary>
        /// 内部構造を初期化、作成する
        /// </summary>
        public void Initialize()
        {
            // プロジェクトフォルダー配下のフォルダ群を作成する
            OrcaManager manager = this.OrcaManager;
            // The bank folder is created first, under its default name, and its NextSoundBankId is
            // set to 0.
            FensaRaSoundBankFolder soundBankFolder = 
                (FensaRaSoundBankFolder)manager.Create(
                    this,
                    FensaRaSoundBankFolder.DefaultName, 
                    typeof(FensaRaSoundBankFolder));
            soundBankFolder.NextSoundBankId = 0;

            // The return value is not kept; SoundSourceFolder finds this folder among the children
            // when it is first read.
            manager.Create(
                this,
                FensaRaSoundSourceFolder.DefaultName,
                typeof(FensaRaSoundSourceFolder));

            // AWBファイル出力先フォルダを作成
            try
            {
                // Reading AwbFilePath here may derive and store a default path from
                // ProjectFilePath.
                if (!string.IsNullOrEmpty(this.AwbFilePath))
                {
                    // Only the parent directory is made here; the AWB file itself is not written.
                    string parentDirectory 
                        = System.IO.Path.GetDirectoryName(this.AwbFilePath);
                    if (!System.IO.Directory.Exists(parentDirectory))
                    {
                        // Any failure is swallowed, so project creation still completes. An
                        // example is a path with no directory part, which makes CreateDirectory
                        // reject an empty string.
                        System.IO.Directory.CreateDirectory(parentDirectory);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 自分が所属する サウンドバンクフォルダ を返す内部呼び出し。
        /// サウンドバンクが無い時はnullを返す。
        /// </summary>
        /// <returns></returns>
        private FensaRaSoundBankFolder FindSoundBankFolder()
        {
            FensaRaSoundBankFolder soundBankFolder = null;
            // Returns the first direct child of the bank folder type, or null. Deeper descendants
            // are not searched.
            foreach (OrcaObject child in this.ChildOrcaObjects)
            {
                if (child is FensaRaSoundBankFolder)
                {
                    soundBankFolder = (FensaRaSoundBankFolder)child;
                    break;
                }
            }
            return soundBankFolder;
        }

        /// <summary>
        /// 自分が所属する サウンドソースフォルダ を返す内部呼び出し。
        /// サウンドソースが無い時はnullを返す。
        /// </summary>
        /// <returns></returns>
        private FensaRaSoundSourceFolder FindSoundSourceFolder()
        {
            FensaRaSoundSourceFolder soundSourceFolder = null;
            // Same search as FindSoundBankFolder: first direct child of the source folder type,
            // otherwise null.
            foreach (OrcaObject child in this.ChildOrcaObjects)
            {
                if (child is FensaRaSoundSourceFolder)
                {
                    soundSourceFolder = (FensaRaSoundSourceFolder)child;
                    break;
                }
            }

            return soundSourceFolder;
        }

        /// <summary>
        /// 指定の文字列の値が正しいか判定する
        /// </summary>
        /// <param name="keyCode"></param>
        /// <returns></returns>
        public bool KeyCodeStringValidate(string keyCode)
        {
            // True only when every character is an ASCII digit 0 to 9: 12345 passes and 12a4
            // fails. An empty string passes because the loop never runs, and a null string throws
            // in foreach. Only the characters are checked, not whether the number fits in a ulong.
            bool result = true;
            foreach (char ch in keyCode)
            {
                if (ch < '0' || ch > '9')
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// XPCによって設定される複合鍵の値を取得
        /// </summary>
        /// <returns></returns>
        public ulong GetKeyCode()
        {
            // A null key code reads as 0.
            ulong keyCodeTemp = (ulong)(this.keyCode.HasValue ? this.keyCode.Value : 0);
            return keyCodeTemp;
        }

        /// <summary>
        /// HCA Liteエンコーダを使用するか
        /// </summary>
        /// <returns></returns>
        public bool UseHcaLiteEncoder()
        {
            // Always returns false, whatever the project settings are.
            return false;
        }

        /// <summary>
        /// UI用のキーコードを取得
        /// </summary>
        /// <returns></returns>
        public string GetKeyCodeText()
        {
            // A set key code is rendered as its decimal digits, and a null one as an empty string;
            // both forms pass KeyCodeStringValidate.
            return keyCode.HasValue ? keyCode.ToString() : string.Empty;
        }
        #endregion
    }
}
