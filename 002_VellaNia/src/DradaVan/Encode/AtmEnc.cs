/*
 * Runs a multi-stage audio build on a background thread: it encodes sound sources, then can pack
 * stream and memory AWB archives, write an ACB through an external tool, export a build log and
 * report a text summary. StartEncode first calls Prepair on the caller's thread. Prepair copies
 * settings onto the project, works out from each active source's stream type which outputs are
 * needed, deletes stale outputs and records the expected file names. BuildProc then steps through
 * BuildState values as a state machine. Encoder events, relayed through the On* methods, update
 * the shared progress fields, and Error or Abort end the loop. Every notification goes to this
 * object's subscribers and, when one is assigned, to the NordeTecManager, which must be set before
 * any build call.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

using VellaNia.DradaVan.Core;
using VellaNia.DradaVan.Objects;

using VellaNia.BrireRen.Converters.ZalroLia;
using VellaNia.BrireRen.Audio.Media.IO;
using VellaNia.BrireRen.Utilities;

#endregion


namespace VellaNia.DradaVan.Encode
{
	/// <summary>
	/// エンコード処理を提供するクラスです。
	/// </summary>
	public class AtmEnc : IDisposable
	{
        /// <summary>
        /// AFS2のコマンドラインオプション
        /// </summary>
		public const string AFS2Argment = "-afs2";

        /// <summary>
        /// メモリ再生のコマンドラインオプション
        /// </summary>
		public const string MemoryAcbArgment = "-memory";

        /// <summary>
        /// 全体の進捗率の最大値
        /// </summary>
        private const int MaxTotalProgressPersentage = 100;

        /// <summary>
        /// ACB作成ツールの実行ファイル名
        /// </summary>
        private const string AcbMakerExeName = "VelriRex.exe";

        /// <summary>
        /// ACB作成用の一時CSVファイル名
        /// </summary>
        private const string TmpACBFimeName = "tmp_acb.csv";

        #region フィールド
		
		/// <summary>
		/// AWBを作成するスレッド
		/// </summary>
		private Thread thread;
		/// <summary>
		/// スレッドを終了を要求しているかを示す値
		/// </summary>
		private bool stopTreadRequest = false;
		/// <summary>
		/// スレッドを終了しているかを示す値
		/// </summary>
		private bool isTreadStop = true;
		/// <summary>
		/// The current step of the build state machine. BuildProc writes it, and so can encoder
		/// event handlers and StopEncode from other threads, so an Error or Abort written mid-stage
		/// changes where the loop goes next.
		/// </summary>
		private BuildState buildStatus = BuildState.Encode;

        /// <summary>
        /// Gates every archive and ACB stage. When false, BuildProc goes straight from Encode to
        /// Finish, and Prepair neither deletes old outputs nor records output file names.
        /// </summary>
        private bool isMakeAwb = true;
        /// <summary>
        /// Prepair resets this flag and isMakeMemoryAwb to false and then sets them from the
        /// sources, so values assigned before StartEncode do not survive into the build.
        /// </summary>
        private bool isMakeStreamAwb = true;
        private bool isMakeMemoryAwb = true;
        /// <summary>
        /// Output path of the stream AWB. The stream header name, the deletion list and the log
        /// paths are all derived from it, and it is also passed to the ACB tool.
        /// </summary>
        private string awbFilePath = String.Empty;
        private string awbFilePathForMemory = String.Empty;

        /// <summary>
        /// Only stored and returned by SourceFiles; builds work from the FensaRaSoundSource array
        /// instead.
        /// </summary>
        private string[] sourceFiles = null;
        private EnumAwbFileMode fileMode = EnumAwbFileMode.IdOnly;
        private EnumQualityResampling quality = EnumQualityResampling.MinimumQuality;
        private bool isMakeHeaderFile = true;
        /// <summary>
        /// Prepair sets this true for Memory and ZeroLatencyStream sources but never sets it back
        /// to false, so once set it stays true for later builds of this instance unless a caller
        /// clears it.
        /// </summary>
        private bool makeAcbFile;
        private bool isExtensionAddedToContentIdDefine = true;
        private ulong keyCode;
        /// <summary>
        /// Defaults to 8; the Polyphony setter never stores a value below 1.
        /// </summary>
        private uint polyphony = 8;
        /// <summary>
        /// Each entry is appended to the ACB tool's command line as " -Key=Value"; when null,
        /// nothing is appended.
        /// </summary>
        private Dictionary<SynthParameters, object> synthParamters = null;
        private bool preview = false;
        /// <summary>
        /// Starts true even before any build runs. BuildProc sets it true on entry and sets it
        /// false when it reaches Completed, Error or Abort.
        /// </summary>
        private bool encoding = true;
        private uint soundBufferSize = 0;
        private LogTypes logType = LogTypes.Project;
        /// <summary>
        /// Prepair replaces this with a fresh instance for every build and fills in the paths.
        /// BuildProc sets the b* flags as stages run, and GetBuildResultInfo reads them to build
        /// the summary.
        /// </summary>
        private BuildResultFiles buildResultFiles = new BuildResultFiles();

        private bool disposed;
        private string sourceFilePath = String.Empty;
        private string destFilePath = String.Empty;
        /// <summary>
        /// Holds the message of the latest OnEncodeError and is exposed through LastEncodeMessage.
        /// </summary>
        private string lastEncoderMessage = String.Empty;
        private NordeTecManager encoderComponentManager;
        private AwbMakerManager encoder;
        /// <summary>
        /// Mirrors the state of the last progress, error, stop or completion notification.
        /// </summary>
        private EncodeState state;
        private int totalProgressPersentage;
        /// <summary>
        /// Reset to 0 at the start of the Encode stage and raised once for each ComplitedFileEncode
        /// notification.
        /// </summary>
        private int completedFileLength;
        /// <summary>
        /// Kept from StartEncode so that both AWB stages can hand the same source array to
        /// PrepairMakeAwb.
        /// </summary>
        private FensaRaSoundSource[] encodeSources;
		
		#endregion
		#region コンストラクタ

        /// <summary>
        /// AtmEncクラスの新しいインスタンスを初期化します。
        /// </summary>
        public AtmEnc()
        {
            // A single AwbMakerManager is created and owned for the life of this object. All five
            // of its events are routed into the handlers below, which forward them through the On*
            // methods.
            this.encoder = new AwbMakerManager();
            this.completedFileLength = 0;

            // Builds AwbVersion from the running assembly's file version, padding the minor and
            // build parts to two digits: version 1.2.3 gives "1.02.03". The revision part is not
            // used.
            FileVersionInfo ver = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            this.encoder.AwbVersion = String.Format("{0}.{1:D2}.{2:D2}", ver.FileMajorPart, ver.FileMinorPart, ver.FileBuildPart);
            this.encoder.EncodeProgressChanged += new AtomEncodeProgressChangedEventHandler(this.encoder_EncodeProgressChanged);
            this.encoder.StopRequested += new EventHandler(this.encoder_StopRequested);
            this.encoder.EncodeCompleted += new AtomEncodeCompletedEventHandler(this.encoder_EncodeCompleted);
            this.encoder.EncodeError += new AtomEncodeErrorEventHandler(this.encoder_EncodeError);
            this.encoder.ProcessReplacing += new ProcessReplacingEventHandler(this.encoder_ProcessReplacing);
        }
		
		#endregion
		#region デザトラクタ(Disposeパターン)

		/// <summary>
		/// このクラスが使用しているすべてのリソースを解放します。
		/// </summary>
		/// <remarks>
		/// <para>
		/// 一般的に、アンマネージ リソースを破棄するデストラクタを実装するのには、
		/// 大きなコストが掛かります。 したがって、<see cref="IDisposable"/>
		/// インターフェイスを実装して、すべてのアンマネージ リソースを<see cref="Dispose()"/>
		/// メソッド内で解放することで、デストラクタの必要性を回避する方法が推奨されています。
		/// </para>
		/// </remarks>
		public void Dispose()
		{
			// Finalization is suppressed after disposal, so the finalizer only runs for instances
			// that were never disposed.
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		///  オブジェクトが使用していたファイルリソース、
		///  接続リソースなどのアンマネージドリソースを解放し、
		///  必要に応じてマネージドリソースを解放します。
		/// </summary>
		/// <param name="disposing">
		/// マネージド オブジェクトおよびアンマネージド オブジェクトを解放する場合は true。
		/// アンマネージド オブジェクトだけを解放する場合は false。
		/// </param>
		protected virtual void Dispose(bool disposing)
		{
			// The disposed flag is set and the encoder released whatever the value of disposing,
			// so the finalizer path also disposes the encoder. A second call finds the encoder
			// null and does nothing.
			if (!this.disposed)
			{
			}

			this.disposed = true;

			if (this.encoder != null)
			{
				this.encoder.Dispose();
				this.encoder = null;
			}
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~AtmEnc()
		{
			this.Dispose(false);
		}
		
		#endregion
        #region クラスイベント

		/// <summary>
		/// ビルドイベントの状態が変わったときに発生目します。
		/// </summary>
		[Description("ビルドの処理が変わるときに発生します。")]
		[Category("非同期")]
        public event EventHandler BuildStateChanged;
		/// <summary>
		/// <see cref="BuildStateChanged"/>イベントを発生させます。
		/// </summary>
		/// <param name="e">イベントデータを格納しているオブジェクト。</param>
		protected virtual void OnBuildStateChanged(EventArgs e)
		{
			// Carries no data. Listeners read BuildStatus to find the new stage, and because
			// BuildProc raises this, handlers run on the build thread.
			if(this.BuildStateChanged!=null)
			{
				this.BuildStateChanged(this, e);
			}
		}

		/// <summary>
		/// エンコードの進捗状況が通知されるときに発生します。
		/// </summary>
		[Description("エンコードの進捗状況が通知されるときに発生します。")]
		[Category("非同期")]
        public event AtomEncodeProgressChangedEventHandler EncodeProgressChanged;
        /// <summary>
        /// <see cref="EncodeProgressChanged"/>イベントを発生させます。
        /// </summary>
        /// <param name="e">イベントデータを格納しているオブジェクト。</param>
        protected void OnEncodeProgressChanged(AtomEncodeProgressChangedEventArgs e)
        {
            // State, progress and paths are stored before any listener is called, so handlers that
            // read this object's properties see the values from this notification.
            this.state = e.State;
            this.totalProgressPersentage = e.TotalProgressPersentage;
            this.sourceFilePath = e.SourceFilePath;
            this.destFilePath = e.DestFilePath;

            ZalroLiaEncodeSource encoderSource = e.Tag as ZalroLiaEncodeSource;
            if (this.state == EncodeState.ComplitedFileEncode)
            {
                // The encode date is copied back only when the tag is a ZalroLiaEncodeSource. The
                // completed-file counter is raised for every ComplitedFileEncode either way.
                if (encoderSource != null)
                {
                    // The encode source's Tag is cast directly to FensaRaSoundSource, so any other
                    // Tag type throws InvalidCastException here.
                    ZalroLiaEncodeSource encodeSource = (ZalroLiaEncodeSource)e.Tag;
                    FensaRaSoundSource source = (FensaRaSoundSource)encodeSource.Tag;
                    source.LastEncodeDateTime = encodeSource.EncodeDateTime;
                }
                this.completedFileLength++;
            }

            // Subscribers of this object are notified first, then the manager.
            if (this.EncodeProgressChanged != null)
            {
                this.EncodeProgressChanged(this, e);
            }

			if(this.encoderComponentManager != null)
			{
				this.encoderComponentManager.raize_EncodeProgressChanged(this, e);
			}
        }

		/// <summary>
		/// エンコードが完了したときに発生します。
		/// </summary>
		[Description("エンコードが完了したときに発生します。")]
		[Category("非同期")]
        public event AtomEncoderBuildCompletedEventHandler EncodeCompleted;
        /// <summary>
        /// <see cref="EncodeCompleted"/>イベントを発生させます。
        /// </summary>
        /// <param name="e">イベントデータを格納しているオブジェクト。</param>
        protected void OnEncodeCompleted(AtomEncoderBuildCompletedEventArgs e)
        {
            // Whatever the last reported progress was, completion always leaves State at
            // AllComplited and TotalProgressPersentage at 100.
            this.state = EncodeState.AllComplited;
            this.totalProgressPersentage = MaxTotalProgressPersentage;

            if (this.EncodeCompleted != null)
            {
                this.EncodeCompleted(this, e);
            }

			if(this.encoderComponentManager != null)
			{
				this.encoderComponentManager.raize_EncodeCompleted(this, e);
			}
        }

		/// <summary>
		/// エンコード中にエラーが発生したときに発生します。
		/// </summary>
		[Description("エンコード中にエラーが発生したときに発生します。")]
		[Category("非同期")]
        public event AtomEncodeErrorEventHandler EncodeError;
        /// <summary>
        /// <see cref="EncodeError"/>イベントを発生させます。
        /// </summary>
        /// <param name="e">イベントデータを格納しているオブジェクト。</param>
        protected void OnEncodeError(AtomEncodeErrorEventArgs e)
        {
            // Does not touch BuildStatus; encoder_EncodeError is the path that also sets Error
            // before calling this.
            this.state = e.State;
            this.sourceFilePath = e.SourceFilePath;
            this.destFilePath = e.DestFilePath;
            this.lastEncoderMessage = e.Message;
            if (this.EncodeError != null)
            {
                this.EncodeError(this, e);
            }

			if(this.encoderComponentManager != null)
			{
				this.encoderComponentManager.raize_EncodeError(this, e);
			}
        }

        /// <summary>
        /// エンコーダーのエンコードが停止したときに発生します。
        /// </summary>
        public event EventHandler StopRequested;
        /// <summary>
        /// <see cref="StopRequested"/>イベントを発生させます。
        /// </summary>
        /// <param name="e">イベントデータを格納しているオブジェクト。</param>
        protected void OnStopRequested(EventArgs e)
        {
            // Own subscribers always receive EventArgs.Empty, while the manager receives the
            // EventArgs passed in.
            this.state = EncodeState.Stop;
            if (this.StopRequested != null)
            {
                this.StopRequested(this, EventArgs.Empty);
            }

			if(this.encoderComponentManager != null)
			{
				this.encoderComponentManager.raize_StopRequested(this, e);
			}
        }

        /// <summary>
        /// エンコードのコマンドライン引数の解析でエラーが発生したときに呼び出されます。
        /// </summary>
        public ArgmentAnalizeErrorEventHandler ArgmentAnalizeError;
        /// <summary>
        /// <see cref="ArgmentAnalizeError"/>を呼び出します。
        /// </summary>
        /// <param name="e">イベントデータを格納しているオブジェクト。</param>
        protected void OnArgmentAnalizeError(ArgmentAnalizeErrorEventArgs e)
        {
            // ArgmentAnalizeError is a public delegate field, not an event, so outside code can
            // replace or invoke it directly.
            if (this.ArgmentAnalizeError != null)
            {
                this.ArgmentAnalizeError(this, e);
            }
        }
        #endregion

        #region プロパティ

		/// <summary>
		/// %AWBビルド処理を取得、または設定します。
		/// </summary>
        public BuildState BuildStatus
		{
			get { return this.buildStatus; }
			set
			{
				// Only stores the value and raises nothing. Listeners learn of stage changes only
				// through the OnBuildStateChanged calls inside BuildProc.
				if( value != this.buildStatus )
				{
					this.buildStatus = value;
				}
			}
		}

        /// <summary>
        /// AWBファイルを作成するかを示す値を取得、または設定します。
        /// </summary>
        public bool IsMakeAwb
        {
            get { return this.isMakeAwb; }
            set { this.isMakeAwb = value; }
        }

        /// <summary>
        /// ストリーム再生のAWBファイルを作成するかを示す値を取得、または設定します。
        /// </summary>
        public bool IsMakeStreamAwb
        {
            get { return this.isMakeStreamAwb; }
            set { this.isMakeStreamAwb = value; }
        }

        /// <summary>
        /// メモリ再生のAWBファイルを作成するかを示す値を取得、または設定します。
        /// </summary>
        public bool IsMakeMemoryAwb
        {
            get { return this.isMakeMemoryAwb; }
            set { this.isMakeMemoryAwb = value; }
        }

        /// <summary>
        /// AWBファイルの出力先のパスを取得、または設定します。
        /// </summary>
        public string AwbFilePath
        {
            get { return this.awbFilePath; }
            set { this.awbFilePath = value; }
        }

        /// <summary>
        /// メモリ再生用AWBファイルの出力先のパスを取得、または設定します。
        /// </summary>
        public string MemoryAwbFilePath
        {
            get { return this.awbFilePathForMemory; }
            set { this.awbFilePathForMemory = value; }
        }

        /// <summary>
        /// エンコードするファイルのパスの配列を取得、または設定します。
        /// </summary>
        public string[] SourceFiles
        {
            get { return this.sourceFiles; }
            set { this.sourceFiles = value; }
        }

        /// <summary>
        /// CBR/VBRを取得、または設定します。
        /// </summary>
        public EnumAwbFileMode AwbFileMode
        {
            get { return this.fileMode; }
            set { this.fileMode = value; }
        }

        /// <summary>
        /// 変換時の計算精度を取得、または設定します。
        /// </summary>
        public EnumQualityResampling Quality
        {
            get { return this.quality; }
            set { this.quality = value; }
        }

        /// <summary>
        /// ヘッダファイルを出力するかを示す値を取得、または設定します。
        /// </summary>
        public bool MakeHeaderFile
        {
            get { return this.isMakeHeaderFile; }
            set { this.isMakeHeaderFile = value; }
        }

        /// <summary>
        /// ACBファイルを作成するかを示す値を取得、または設定します。
        /// 内部的に<see cref="VellaNia.DradaVan.Encode.AtmEnc.IsMakeStreamAwb"/>, <see cref="VellaNia.DradaVan.Encode.AtmEnc.IsMakeMemoryAwb"/>がtrueの場合、
        /// メモリ再生とストリーム再生両対応のACBファイルを作成します。
        /// </summary>
        public bool MakeAcbFile
        {
            get { return this.makeAcbFile; }
            set { this.makeAcbFile = value; }
        }

        /// <summary>
        /// コンテンツIDの定義に拡張子を付加するかを示す値を取得、または設定します。
        /// </summary>
        [DefaultValue(true)]
        public bool IsExtensionAddedToContentIdDefine
        {
            get { return this.isExtensionAddedToContentIdDefine; }
            set { this.isExtensionAddedToContentIdDefine = value; }
        }

        /// <summary>
        /// キーコードを取得、または設定します。
        /// </summary>
        public ulong KeyCode
        {
            get { return this.keyCode; }
            set { this.keyCode = value; }
        }

        /// <summary>
        /// シンセパラメータを取得、または設定します。
        /// </summary>
        public Dictionary<SynthParameters, object> SynthParamters
        {
            get { return this.synthParamters; }
            set { this.synthParamters = value; }
        }

        /// <summary>
        /// プレビュー用の変換かを示す値を取得、または設定します。
        /// </summary>
        public bool Preview
        {
            get { return this.preview; }
            set { this.preview = value; }
        }

        /// <summary>
        /// サウンドオブジェクトのバッファサイズを取得、または設定します。
        /// </summary>
        public uint SoundBufferSize
        {
            get { return this.soundBufferSize; }
            set { this.soundBufferSize = value; }
        }

        /// <summary>
        /// ポリフォニー数を取得、または設定します。
        /// </summary>
        public uint Polyphony
        {
            get { return this.polyphony; }
            set
            {
                // A value of 0 is stored as 1.
                if (value < 1)
                {
                    value = 1;
                }
                this.polyphony = value;
            }
        }

        /// <summary>
        /// ログファイルの種類を取得、または設定します。
        /// </summary>
        public LogTypes LogType
        {
            get { return this.logType; }
            set { this.logType = value; }
        }

        /// <summary>
        /// 対象プロジェクトを含む<see cref="VellaNia.DradaVan.Core.NordeTecManager"/>を取得、または設定します。
        /// </summary>
        public NordeTecManager EncoderComponentManager
        {
            get { return this.encoderComponentManager; }
            set { this.encoderComponentManager = value; }
        }

		/// <summary>
		/// エンコーダを取得します。
		/// </summary>
		public AwbMakerManager Encoder
		{
			get { return this.encoder; }
		}

        /// <summary>
        /// エンコードに状態を取得します。
        /// </summary>
        public EncodeState State
        {
            get { return this.state; }
        }

        /// <summary>
        /// エンコード処理中かを示す値を取得します。
        /// </summary>
        public bool Encoding
        {
            get { return this.encoding; }
        }

        /// <summary>
        /// 全体の進捗率を取得します。
        /// </summary>
        public int TotalProgressPersentage
        {
            get { return this.totalProgressPersentage; }
        }

        /// <summary>
        /// 完了したファイルの数を取得します。
        /// </summary>
        public int CompletedFileLength
        {
            get { return this.completedFileLength; }
        }

        /// <summary>
        /// ソースファイルのパスを取得します。
        /// </summary>
        public string SourceFilePath
        {
            get { return this.sourceFilePath; }
        }

        /// <summary>
        /// 出力先ファイルのパスを取得します。
        /// </summary>
        public string DestFilePath
        {
            get { return this.destFilePath; }
        }

        /// <summary>
        /// Empty until the first error. Later builds do not clear it, so it keeps the most recent
        /// error's message.
        /// </summary>
        public string LastEncodeMessage
        {
            get { return this.lastEncoderMessage; }
        }
        #endregion

        /// <summary>
		/// 指定したソースファイルをエンコードできるように初期化を行います。
		/// </summary>
		public void Prepair(FensaRaSoundSource[] sources)
		{
            // Any exception here is reported through OnEncodeError with EncodeError state and
            // empty paths. BuildStatus is not changed, so StartEncode still starts the build
            // thread afterwards.
            try
            {
                // Both flags are cleared first so that they reflect only the sources of this
                // build.
                this.IsMakeMemoryAwb = false;
                this.IsMakeStreamAwb = false;

                // encoderComponentManager must already be assigned; a null manager throws here,
                // and the catch below reports that as an encode error.
                FensaRaProject project = this.encoderComponentManager.Project;
                TargetType targetType = project.TargetType;

                // These settings are copied from this object's properties onto the project before
                // PrepairEncoding is called.
                project.AwbFilePath = this.AwbFilePath;
                project.Quality = this.Quality;
                project.AwbFileMode = this.AwbFileMode;
                project.MakeHeaderFile = this.MakeHeaderFile;
                project.IsExtensionAddedToContentIdDefine = this.IsExtensionAddedToContentIdDefine;

                //  変換の準備処理をする
                this.encoderComponentManager.PrepairEncoding(this.encoder, sources, this.Preview);

                //  プレビューの場合は外部AWBAFSファイル変換を行わない
                if (!this.Preview)
                {
                    // Only active sources that NordeTecManager.CanEncode accepts count. Memory
                    // turns on the memory AWB and the ACB, Stream turns on the stream AWB only,
                    // and ZeroLatencyStream turns on all three. For example, one Stream and one
                    // Memory source need both AWBs and the ACB. Other stream types change nothing.
                    foreach (FensaRaSoundSource source in sources)
                    {
                        if (source.Active)
                        {
                            if (NordeTecManager.CanEncode(source, targetType))
                            {
                                switch (source.EncodingStreamType)
                                {
                                    case FensaRaObject.EnumStreamType.Memory:
                                        this.IsMakeMemoryAwb = true;
                                        this.MakeAcbFile = true;
                                        break;
                                    case FensaRaObject.EnumStreamType.Stream:
                                        this.IsMakeStreamAwb = true;
                                        break;
                                    case FensaRaObject.EnumStreamType.ZeroLatencyStream:
                                        this.MakeAcbFile = true;
                                        this.IsMakeMemoryAwb = true;
                                        this.IsMakeStreamAwb = true;
                                        break;
                                }
                            }
                        }
                    }
                }

                // The previous build's paths and flags are dropped before new ones are recorded.
                this.buildResultFiles = new BuildResultFiles();
                if (this.IsMakeAwb)
                {
                    // Deletes every output a build could produce, whichever of the flags below are
                    // set.
                    this.DeleteBuildOutputFiles();
                    //  ストリームAWBファイル
                    if (this.isMakeStreamAwb)
                    {
                        this.buildResultFiles.StreamAwbFile = this.AwbFilePath;
                        if (this.MakeHeaderFile)
                        {
                            // The header name comes from text replacement: "bgm.awb" becomes
                            // "bgm_awb.h". String.Replace changes every occurrence of ".awb" in
                            // the full path, not only the extension.
                            this.buildResultFiles.StreamAwbHeaderFile = this.buildResultFiles.StreamAwbFile.Replace(".awb", "_awb.h");
                        }
                    }

                    //  ACBファイル
                    if (this.MakeAcbFile)
                    {
                        this.buildResultFiles.AcbFile = this.GetAcbFilePath();
                        // The ACB header is recorded whenever an ACB is made, whatever
                        // MakeHeaderFile says, and BuildProc marks it built on the same terms.
                        this.buildResultFiles.AcbHeaderFile = this.buildResultFiles.AcbFile.Replace(".acb", "_acb.h");
                    }

                    //  ログファイル
                    if (this.encoder.MakeEncodeLog)
                    {
                        // LogTypes other than Csv and Project leave LogFile unset. The path is
                        // derived from the encoder's AwbFilePath.
                        switch (this.LogType)
                        {
                            case LogTypes.Csv:
                                this.buildResultFiles.LogFile = this.encoderComponentManager.GetEncodeFileListPath(this.encoder.AwbFilePath);
                                break;
                            case LogTypes.Project:
                                this.buildResultFiles.LogFile = this.encoderComponentManager.GetProjectLogFilePath(this.encoder.AwbFilePath);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.OnEncodeError(new AtomEncodeErrorEventArgs(EncodeState.EncodeError, String.Empty, String.Empty, ex.Message, null, ex));
            }
		}

        /// <summary>
        /// ビルドで出力されるファイルを削除
        /// </summary>
        private void DeleteBuildOutputFiles()
        {
            // Collects every path a previous build may have produced: the stream AWB and its
            // header, the memory AWB, the ACB and its header, and both kinds of log.
            List<String> files = new List<String>();

            // AWBファイル
            files.Add(this.AwbFilePath);
            // Uses the same ".awb" to "_awb.h" replacement as Prepair, so the file that gets
            // deleted is the one a build would record.
            string streamAwbHeaderFile = this.AwbFilePath.Replace(".awb", "_awb.h");
            files.Add(streamAwbHeaderFile);

            //  メモリAWBファイル
            files.Add(this.MemoryAwbFilePath);

            //  ACBファイル
            string acbFile = this.GetAcbFilePath();
            files.Add(acbFile);
            string acbHeaderFile = acbFile.Replace(".acb", "_acb.h");
            files.Add(acbHeaderFile);

            // ログファイル
            files.Add(this.encoderComponentManager.GetEncodeFileListPath(this.AwbFilePath));
            files.Add(this.encoderComponentManager.GetProjectLogFilePath(this.AwbFilePath));

            // Each file is handled on its own. Paths that do not exist, including null or empty
            // ones for which File.Exists returns false, are skipped, and any deletion failure is
            // swallowed so the remaining files are still tried.
            foreach (string fileName in files)
            {
                try
                {
                    if (System.IO.File.Exists(fileName))
                    {
                        System.IO.File.Delete(fileName);
                    }
                }
                catch (Exception)
                { }
            }
        }

		/// <summary>
		/// 変換処理を開始します。
		/// </summary>
		public void StartEncode()
		{
            // Gathers the root sound source folder's ChildOrcaObjects. The typed foreach casts
            // each child, so any child that is not a FensaRaSoundSource throws
            // InvalidCastException.
            FensaRaProject project = this.encoderComponentManager.Project;
            List<FensaRaSoundSource> sourceList = new List<FensaRaSoundSource>();
            FensaRaSoundSourceFolder rootFolder = project.SoundSourceFolder;
            foreach (FensaRaSoundSource source in rootFolder.ChildOrcaObjects)
            {
                sourceList.Add(source);
            }

            this.StartEncode(sourceList.ToArray());
		}

        /// <summary>
        /// 変換処理を開始します。
        /// </summary>
        /// <param name="sources">ソース波形フォルダ内のソース波形一覧</param>
        public void StartEncode(FensaRaSoundSource[] sources)
        {
			// Ready is only a placeholder; BuildProc sets Encode as soon as the thread starts.
			this.BuildStatus = BuildState.Ready;
            this.encodeSources = sources;

            //  事前処理
			this.Prepair( sources );

			// The lock and isTreadStop allow only one build thread at a time. If a build is
			// already running, Prepair above has still run, resetting flags and deleting outputs,
			// but no new thread is started. lockObject is static, so all instances share this
			// lock.
			lock(lockObject)
			{
				if( this.isTreadStop )
				{
					this.isTreadStop = false;

					// A new Thread is a foreground thread by default, so the process stays alive
					// until the build loop ends.
					this.thread = new Thread( new ThreadStart( BuildProc ) );
					this.thread.Priority = ThreadPriority.Normal;	
					this.thread.Start();
				}
			}
		}

		/// <summary>
		/// スレッドで実行する処理
		/// </summary>
		private void BuildProc()
		{
			// Each loop pass runs one stage, and that stage chooses the next BuildStatus. The loop
			// ends only in Completed, Error or Abort. Because handlers and StopEncode may write
			// Error or Abort while a stage runs, each stage moves on only if BuildStatus still
			// holds its own value.
			this.BuildStatus = BuildState.Encode;
            this.encoding = true;
			while( this.encoding )
			{
                switch (this.BuildStatus)
                {
                    //  エンコード処理
                    case BuildState.Encode:
                        this.OnBuildStateChanged(EventArgs.Empty);

                        // Reset here so that CompletedFileLength counts only the files of this
                        // build.
                        this.completedFileLength = 0;

                        //  ストリームAWB作成
                        this.encoder.IsMakeAwb = false;
                        this.encoder.Afs2Mode = true;
                        this.encoder.EncodingProc();

                        //  ビルドの状態が進捗中の時のみ、次の処理に進める。
                        if (this.BuildStatus == BuildState.Encode)
                        {
                            // With IsMakeAwb false the flow is Encode, Finish, Completed, and the
                            // AWB and ACB stages are skipped entirely.
                            if (!this.IsMakeAwb)
                            {
                                this.BuildStatus = BuildState.Finish;
                            }
                            else
                            {
                                this.BuildStatus = BuildState.MakeAwbForStream;
                            }
                        }
                        break;

                    //  ストリームAWB作成
                    case BuildState.MakeAwbForStream:
                        // When no stream AWB is needed, the next pass moves straight to the memory
                        // AWB stage.
                        if (this.IsMakeStreamAwb)
                        {
                            this.OnBuildStateChanged(EventArgs.Empty);
                            // Keeps BuildStatus equal to this stage's value so the check below can
                            // tell whether an error or stop replaced it during packing.
                            this.BuildStatus = BuildState.MakeAwbForStream;

                            //  ストリームAWB作成
                            this.encoder.IsMakeAwb = true;
                            // The current stage value is passed along; the same call serves both
                            // the stream and the memory AWB stages.
                            this.encoderComponentManager.PrepairMakeAwb(this.encoder, this.encodeSources, this.BuildStatus);
                            this.encoder.MakeCpkFile();

                            // Flags are set right after packing. The summary is only built on
                            // reaching Completed, which an error or stop during packing prevents.
                            this.buildResultFiles.bStreamAwbFile = true;
                            if (this.MakeHeaderFile)
                            {
                                this.buildResultFiles.bStreamAwbHeaderFile = true;
                            }
                        }
                        else
                        {
                            this.BuildStatus = BuildState.MakeAwbForMemory;
                        }


                        //  CPKアーカイバーの実行後の処理
                        if (this.BuildStatus == BuildState.MakeAwbForStream)
                        {
                            this.BuildStatus = BuildState.MakeAwbForMemory;
                        }
                        break;

                    //  メモリ再生用AWB作成
                    case BuildState.MakeAwbForMemory:
                        // Same pattern as the stream stage: skip to MakeAcb when no memory AWB is
                        // needed, otherwise pack and advance only if the status was left
                        // unchanged.
                        if (this.IsMakeMemoryAwb)
                        {
                            this.OnBuildStateChanged(EventArgs.Empty);
                            this.BuildStatus = BuildState.MakeAwbForMemory;

                            //  メモリ再生用AWB作成
                            this.encoder.IsMakeAwb = true;
                            this.encoderComponentManager.PrepairMakeAwb(this.encoder, this.encodeSources, this.BuildStatus);
                            this.encoder.MakeCpkFile();
                        }
                        else
                        {
                            this.BuildStatus = BuildState.MakeAcb;
                        }


                        //  CPKアーカイバーの実行後の処理
                        if (this.BuildStatus == BuildState.MakeAwbForMemory)
                        {
                            this.BuildStatus = BuildState.MakeAcb;
                        }
                        break;

                    //  ACB作成
                    case BuildState.MakeAcb:
                        // MakeAcb's return value is not checked here. An exception inside it
                        // reaches encoder_EncodeError, which sets Error, and the check below then
                        // leaves that status in place.
                        if (this.MakeAcbFile)
                        {
                            this.OnBuildStateChanged(EventArgs.Empty);

                            this.BuildStatus = BuildState.MakeAcb;
                            this.MakeAcb();
                            this.buildResultFiles.bAcbFile = true;
                            this.buildResultFiles.bAcbHeaderFile = true;
                        }
                        else
                        {
                            this.BuildStatus = BuildState.Finish;
                        }

                        if (this.BuildStatus == BuildState.MakeAcb)
                        {
                            this.BuildStatus = BuildState.Finish;
                        }
                        break;

                    //  Finish処理
                    case BuildState.Finish:
                        // Finish exports the log if enabled, runs the manager's post-process and
                        // then the post-build event, and always moves on to Completed.
                        this.OnBuildStateChanged(EventArgs.Empty);
                        if (this.encoder.MakeEncodeLog)
                        {
                            this.ExportBuildLog();
                            this.buildResultFiles.bLogFile = true;
                        }

                        this.EncoderComponentManager.DoEncodePostProcess();
                        this.DoPostBuildEvent();
                        this.BuildStatus = BuildState.Completed;
                        break;

                    case BuildState.Completed:
                        // The summary text built from the recorded output files becomes the
                        // completion event's message.
                        string buildResultMessage = this.GetBuildResultInfo(this.buildResultFiles);

                        this.OnEncodeCompleted(new AtomEncoderBuildCompletedEventArgs(buildResultMessage.ToString()));
                        this.encoding = false;
                        break;

                    // Error and Abort end the loop without raising EncodeCompleted; callers have
                    // already been told through EncodeError or StopRequested.
                    case BuildState.Error:
                    case BuildState.Abort:

                        this.encoding = false;
                        break;
                }
			}

			// Cleared under the same lock StartEncode uses, so a later StartEncode can start a new
			// thread.
			lock(lockObject)
			{
				this.isTreadStop = true;
			}
		}

		/// <summary>
		/// 別スレッドの終了を待ちます。
		/// </summary>
		public void WaitForThread()
		{
			// Blocks until the last started build thread ends. Returns at once if no thread was
			// ever started or if it has already finished.
			if ( this.thread != null )
			{
				this.thread.Join();
			}
		}

        /// <summary>
        /// エンコーダーを停止させます。
        /// </summary>
        public void StopEncode()
		{
			// Abort is set first so the stage now running does not advance, then the encoder is
			// asked to stop its own thread.
			this.BuildStatus = BuildState.Abort;

			// エンコードスレッドを停止
			this.encoder.StopForThread();
		}

		/// <summary>
		/// ACBファイルのパスを取得します。
		/// </summary>
		/// <returns><b>ACBファイルのフルパス</b></returns>
		public string GetAcbFilePath()
		{
			// Prepair, DeleteBuildOutputFiles and MakeAcb all take the ACB path from here, so the
			// recorded, deleted and built paths always agree.
			return EncoderComponentManager.GetAcbFilePath();
		}

		/// <summary>
		/// ACBを作成します。
		/// </summary>
		public bool MakeAcb()
		{
            string acbMaker = ProcessEncoder.GetEntryEncoderApplicationPath(AcbMakerExeName);
			string acbFilePath = GetAcbFilePath();

			// Reports 99 percent with CpkPacking state before the tool runs. The same event object
			// is sent again at 100 after success, and each report also updates this object's state
			// and paths.
			AtomEncodeProgressChangedEventArgs encEvent = 
				new AtomEncodeProgressChangedEventArgs(string.Empty, acbFilePath, EncodeState.CpkPacking, MaxTotalProgressPersentage - 1, string.Empty);
			encEvent.TotalProgressPersentage = MaxTotalProgressPersentage - 1;
			OnEncodeProgressChanged(encEvent);
            
            string tmpCsvPath = string.Empty;
			try
			{
                // Assigned inside try, so the finally block deletes the temporary CSV only if one
                // was actually created.
                tmpCsvPath = Path.GetTempFileName();
                // When GenarateAcbCsv returns false, the tool is not run and no 100 percent report
                // is sent, yet the method still returns true.
                if (this.GenarateAcbCsv(tmpCsvPath))
                {
                    // ファイルリストファイルから ACBを作成
                    ProcessEncoder encoder = new ProcessEncoder();
                    string makerArgment = GenarateAcbMakerArgs(tmpCsvPath, acbFilePath);
                    // The local named encoder here is a ProcessEncoder that runs the external
                    // tool; it is separate from the field this.encoder.
                    encoder.Encode(acbMaker, makerArgment);
                    encEvent.TotalProgressPersentage = 100;
                    OnEncodeProgressChanged(encEvent);
                }
			}
			catch (Exception ex)
			{
				//  エラーが発生した場合は全体の進捗率を加算しないで抜ける。
				this.encoder_EncodeError(this, new AtomEncodeErrorEventArgs(EncodeState.EncodeError, string.Empty, acbFilePath, ex.Message, null, ex));
				// Errors go through encoder_EncodeError, which sets Error, so BuildProc stops
				// after this stage instead of going on to Finish.
				return false;
            }
			finally
			{
                // ファイルリストファイルを消去
                if (!string.IsNullOrEmpty(tmpCsvPath))
                {
    				// Runs on success and on failure: it removes the temporary CSV and then the
    				// memory AWB file, which GetBuildResultInfo never lists.
    				File.Delete(tmpCsvPath);
                }

                //  メモリ再生用AWBファイルを削除
                if (!string.IsNullOrEmpty(this.MemoryAwbFilePath) && File.Exists(this.MemoryAwbFilePath))
                {
                    File.Delete(this.MemoryAwbFilePath);
                }
			}

			return true;
		}
		
		/// <summary>
		/// ACB生成のソースリストを作成します。
		/// </summary>
		public bool GenarateAcbCsv(string csvFilePath)
		{
            // These are the property names written as CSV columns for each source. When the
            // project uses IDs for content names, the second column switches from OrcaName to
            // IdName.
            string[] colums = {"", "OrcaName", "Id", "EncodingStreamType", "CodecType", "EncodingSamplingRate", 
                               "OutputChannels", "EncodedSampleFrames", "LoopFlag"};
            if (EncoderComponentManager.Project.UseIDtoContentsName)
            {
                colums[1] = "IdName";
            }

            CsvSerializer serializer = new CsvSerializer(typeof(FensaRaSoundSource), colums);
            List<FensaRaSoundSource> FileList = new List<FensaRaSoundSource>();
            FensaRaProject project = this.encoderComponentManager.Project;
            FensaRaSoundSourceFolder rootFolder = project.SoundSourceFolder;
            foreach (FensaRaSoundSource source in rootFolder.ChildOrcaObjects)
			{
                // A source that is an encoded file with any codec other than ADX, HCA or HCAMX
                // stops the whole CSV: an error naming that source is raised, nothing is written
                // and false is returned. The check runs before CanEncode and does not look at
                // Active, so such a source blocks the ACB even if it would not be encoded.
                if (source.Codec != EnumEncodeCodecs.ADX 
                 && source.Codec != EnumEncodeCodecs.HCA
                 && source.Codec != EnumEncodeCodecs.HCAMX
                 && source.IsEncodedFile)
                {
                    FileList.Clear();
                    string msg = string.Format(Properties.Resources.CannotMakeAcbIsIncludeEncodedFile, Path.GetFileName(source.SourceFilePath));
                    OnEncodeError(new AtomEncodeErrorEventArgs(EncodeState.CannotMakeAcbIsIncludeEncodedFile, source.SourceFilePath, string.Empty, msg, source, null));
                    return false;
                }

                // Only sources that CanEncode accepts for the target are written. Unlike Prepair,
                // this does not filter on Active.
                if (NordeTecManager.CanEncode(source, project.TargetType))
                {
                    FileList.Add(source);
                }
			}

			serializer.Serialize(csvFilePath, FileList);
            return true;
		}

        /// <summary>
        /// AcbMaker.exe 用のコマンドライン引数を作成します。
        /// </summary>
        /// <param name="csvpath">ソースリストのCSVファイルのパス</param>
        /// <param name="acbpath">ACBファイルのパス</param>
        /// <returns>コマンドライン引数</returns>
        public string GenarateAcbMakerArgs(string csvpath, string acbpath)
        {
            StringBuilder argment = new StringBuilder();
            // Targets not listed below keep "pc".
            string targetPlatform = "pc";
            switch (EncoderComponentManager.TargetType)
            {
                case TargetType.Nintendo3DS:
                    targetPlatform = "_3ds";
                    break;
                case TargetType.PSP:
                    targetPlatform = "psp";
                    break;
                case TargetType.Wii:
                    targetPlatform = "wii";
                    break;
                case TargetType.PSP2:
                    targetPlatform = "psp2";
                    break;
                case TargetType.Xbox360:
                    targetPlatform = "xbox360";
                    break;
                case TargetType.Android:
                    targetPlatform = "android";
                    break;
                case TargetType.WiiU:
                    targetPlatform = "wiiu";
                    break;
            }

            // The character code type's enum name is passed as -codetype.
            string charaCode = EncoderComponentManager.Project.CharacterCodeType.ToString();

            // An AWB that is not being built is passed as an empty quoted argument. For example, a
            // stream-only PSP build gives "x.tmp" "out.acb" "out.awb"  "" -target=psp -codetype=
            // followed by the enum name.
            string streamPath = IsMakeStreamAwb ? this.AwbFilePath : string.Empty;
            string memoryPath = IsMakeMemoryAwb ? this.MemoryAwbFilePath : string.Empty;

            argment.Append(string.Format("\"{0}\" \"{1}\" \"{2}\"  \"{3}\" -target={4} -codetype={5}", 
                                          csvpath, acbpath, streamPath, memoryPath, targetPlatform, charaCode));

            if (this.synthParamters != null)
            {
                foreach (KeyValuePair<SynthParameters, object> item in this.synthParamters)
                {
                    // Keys are written using their ToString, so an enum key appears by name, and
                    // values are written using their ToString. Entries follow the dictionary's
                    // enumeration order.
                    argment.Append(string.Format(" -{0}={1}", item.Key, item.Value));
                }
            }
            return argment.ToString();
        }

        /// <summary>
        /// デバッグログを出力します。
        /// </summary>
        private void ExportBuildLog()
        {
            // A CSV log is exported with the manager's path type, and a Project log is written by
            // saving the project. An empty path skips the export, and any other LogType writes
            // nothing.
            switch (this.LogType)
            {
                case LogTypes.Csv:
                    string csvLogPath = this.encoderComponentManager.GetEncodeFileListPath(this.AwbFilePath);

                    if (!string.IsNullOrEmpty(csvLogPath))
                    {
                        EnumFilePathType csvPathType = encoderComponentManager.GetEncodeLogPathType();
                        encoderComponentManager.ExportSoundSourceCSVFile(csvLogPath, csvPathType);
                    }
                    break;
                case LogTypes.Project:
                    string orcaProjectLogPath = this.encoderComponentManager.GetProjectLogFilePath(this.AwbFilePath);

                    if (!string.IsNullOrEmpty(orcaProjectLogPath))
                    {
                        encoderComponentManager.SaveProject(orcaProjectLogPath);
                    }

                    break;
            }
        }

        /// <summary>
        /// ビルド後のイベントを実行します。
        /// </summary>
        private void DoPostBuildEvent()
        {
            // The post-build script runs only for non-preview builds while the manager reports a
            // connection; its PostEncodeEvent text is handed to DoPreviewPostEvent.
            if (!this.Preview)
            {
                if (this.EncoderComponentManager.IsConnected)
                {
                    string eventScript = this.EncoderComponentManager.PostEncodeEvent;
                    this.EncoderComponentManager.DoPreviewPostEvent(eventScript);
                }
            }
        }

        /// <summary>
        /// Builds the summary: a separator line, the output directory taken from the encoder's AWB
        /// path with backslashes turned into forward slashes, one line per built file showing its
        /// file name only, and a closing separator. Header lines appear only when both the file
        /// flag and its header flag are set.
        /// </summary>
        private string GetBuildResultInfo(BuildResultFiles buildResult)
        {
            StringBuilder buildResultInfo = new StringBuilder();

            buildResultInfo.AppendLine("====================================");
            buildResultInfo.AppendLine("[Output Directory]");
            buildResultInfo.AppendLine(Path.GetDirectoryName(this.encoder.AwbFilePath).Replace("\\", "/"));
            buildResultInfo.AppendLine("[Built Files]");

            // AWB ファイル
            if (this.buildResultFiles.bStreamAwbFile)
            {
                buildResultInfo.Append("AWB File           :");
                buildResultInfo.AppendLine(Path.GetFileName(this.buildResultFiles.StreamAwbFile));
                if (this.buildResultFiles.bStreamAwbHeaderFile)
                {
                    buildResultInfo.Append("AWB Header File :");
                    buildResultInfo.AppendLine(Path.GetFileName(this.buildResultFiles.StreamAwbHeaderFile));
                }
            }

            //  ACB ファイル
            if (this.buildResultFiles.bAcbFile)
            {
                buildResultInfo.Append("ACB File           :");
                buildResultInfo.AppendLine(Path.GetFileName(this.buildResultFiles.AcbFile));

                if (this.buildResultFiles.bAcbHeaderFile)
                {
                    buildResultInfo.Append("ACB Header File :");
                    buildResultInfo.AppendLine(Path.GetFileName(this.buildResultFiles.AcbHeaderFile));
                }
            }

            //  エンコードログ（プロジェクトのログ／エンコードログCSVファイル）
            if (this.buildResultFiles.bLogFile)
            {
                buildResultInfo.Append("Build Log File     :");
                buildResultInfo.AppendLine(Path.GetFileName(this.buildResultFiles.LogFile));
            }

            buildResultInfo.AppendLine("====================================");

            return buildResultInfo.ToString();
        }
        #region エンコーダーのイベントハンドラ

		/// <summary>
		/// エンコが停止したときのイベント
		/// </summary>
		private void encoder_StopRequested(object sender, EventArgs e)
		{
			// An encoder-side stop sets Abort before notifying, so BuildProc ends after the
			// current stage.
			this.BuildStatus = BuildState.Abort;

            this.OnStopRequested(e);
        }

        /// <summary>
		/// エンコも進捗率が変わったとき
		/// </summary>
		private void encoder_EncodeProgressChanged(object sender, AtomEncodeProgressChangedEventArgs e)
		{
            // Progress is relayed unchanged; OnEncodeProgressChanged stores the values and counts
            // completed files.
            this.OnEncodeProgressChanged(e);

        }

		/// <summary>
		/// エンコードが完了したとき
		/// </summary>
		private void encoder_EncodeCompleted(object sender, AtomEncodeCompletedEventArgs e)
		{
		}

		/// <summary>
		/// エンコード中にエラーが発生したとき
		/// </summary>
		private void encoder_EncodeError( object sender, AtomEncodeErrorEventArgs e)
		{
			// Error is set before notifying, so listeners already see a build that will not
			// continue to Finish.
			this.BuildStatus = BuildState.Error;
			OnEncodeError(e);
		}

		/// <summary>
		/// Processing Replacingイベントの処理
		/// </summary>
		/// <param name="sender">エンコーダオブジェクト</param>
		/// <param name="inputs">入力オーディオサンプルバッファ</param>
		/// <param name="outputs">出力オーディオサンプルバッファ</param>
		/// <param name="blockSize">ブロックサイズ</param>
        protected void encoder_ProcessReplacing(object sender, double[][] inputs, double[][] outputs, int blockSize)
        {
            // The sender must be an AtomEncoder, or this cast throws. Sources without a
            // ZalroLiaEncodeSource tag or without plugins are left alone.
            AtomEncoder encoder = (AtomEncoder)sender;

            // The buffers are left untouched unless the encoder's source is a ZalroLiaEncodeSource
            // whose Tag is a FensaRaSoundSource with at least one plugin child.
            ZalroLiaEncodeSource eSource = encoder.SourceObject as ZalroLiaEncodeSource;
            FensaRaSoundSource source = eSource != null ? eSource.Tag as FensaRaSoundSource : null;

            if (source != null && source.Plugins != null && source.Plugins.Children > 0)
            {
                // Copies each channel from double to float. Every channel is sized by the length
                // of channel 0, so all channels are taken to be that long.
                float[][] inputs2 = new float[inputs.Length][];
                float[][] outputs2 = new float[inputs.Length][];

                for (int i = 0; i < inputs.Length; i++)
                {
                    inputs2[i] = new float[inputs[0].Length];

                    for (int j = 0; j < inputs2[i].Length; j++)
                    {
                        inputs2[i][j] = (float)inputs[i][j];
                    }
                }

                // The output buffers start as copies of the input samples.
                for (int i = 0; i < inputs.Length; i++)
                {
                    outputs2[i] = new float[inputs[0].Length];
                    inputs2[i].CopyTo(outputs2[i], 0);
                }

                bool useVst = false;
                foreach (FensaRaEffectPluginObject plugin in source.Plugins.ChildOrcaObjects)
                {
                    // A plugin runs only when its effect is loaded with a non-zero handle, is not
                    // a synth and is not bypassed. After each run, inputs2 is pointed at the
                    // outputs2 arrays so the next plugin reads the previous one's result. From
                    // then on, input and output share the same arrays.
                    if ( plugin.VstEffect != null && plugin.VstEffect.Handle != IntPtr.Zero && !plugin.VstEffect.IsSynth && !plugin.Bypass)
                    {
                        plugin.VstEffect.ProcessReplacing(inputs2, outputs2, blockSize);

                        for (int j = 0; j < inputs2.Length & j < outputs2.Length; j++)
                        {
                            inputs2[j] = outputs2[j];
                        }
                        useVst = true;
                    }
                }

				// Results are written back only when at least one plugin ran. They are copied into
				// the caller's inputs arrays, widened from float to double.
				if (useVst)
				{
					for (int i = 0; i < inputs.Length; i++)
					{
						for (int j = 0; j < inputs2[i].Length; j++)
						{
							inputs[i][j] = inputs2[i][j];
						}
					}
				}
            }
        }

		#endregion


		#region フィールド

		/// <summary>
		/// Static, so one lock is shared by every AtmEnc instance and guards isTreadStop in
		/// StartEncode and BuildProc.
		/// </summary>
		private static object lockObject = new object();

		#endregion
	}
}
