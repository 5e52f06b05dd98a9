/*
 * Encodes a list of audio sources on a background thread, then optionally packs the outputs into
 * one AWB file and writes a C header beside it. StartEncoding starts EncodingProc on a new thread,
 * StopForThread raises a flag that is checked between files, and WaitForThread joins the thread.
 * EncodingProc calls EncodeFiles, which runs one AtomEncoder over every source, and then
 * MakeCpkFile, which drives AwbMaker until it completes or fails. Progress is counted in units:
 * one per file, with the remaining units given to packing. OnEncodeProgressChanged turns these
 * units into TotalProgressPersentage. EncodeCompleted is raised only when every step succeeds, and
 * all events fire on the worker thread.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System.ComponentModel;

using System.Diagnostics;
using VellaNia.BrireRen.Converters.ZalroLia.Utility;

namespace VellaNia.BrireRen.Converters.ZalroLia
{
	/// <summary>
	/// 音声のエンコードとAWBファイルの作成を行うマネージャクラスです。
	/// </summary>
	public class AwbMakerManager : IDisposable
	{
		#region フィールド
		/// <summary>リソースを解放したかどうかを格納するフィールドです。</summary>
		private bool		 disposed = false;

		/// <summary>エンコードを行うスレッド</summary>
		private Thread		 thread = null;

		/// <summary>エンコード中断のリクエストが出ているかどうか</summary>
		private bool		 stopTreadRequest = false;

		/// <summary>エンコード中断中かどうか</summary>
		private bool		 isTreadStop = true;

		/// <summary>エンコード中かどうか</summary>
		private volatile bool isEncoding = false;

		/// <summary>AwbMakerバージョン</summary>
		private string		 awbVersion = "01.00.00";

		/// <summary>ゲーム機機種</summary>
		private string		 target = string.Empty;

		#region イベントハンドラフィールド
		/// <summary>进度变化时调用的事件数据 Progress change event args.</summary>
		private AtomEncodeProgressChangedEventHandler he;

		/// <summary>エンコード完了時に呼び出されるイベントデータ Encoding completed event args</summary>
		private AtomEncodeCompletedEventHandler	 hf;

		/// <summary>有错误发生时调用的事件数据 Error occurs/event args</summary>
		private AtomEncodeErrorEventHandler		 hg;

		/// <summary>エンコードが中断された場合に発生する StopRequested</summary>
		private EventHandler					 hh;

		/// <summary>エフェクト演算後の音声データが渡されるときの処理 Process after effects calculated is passed</summary>
		private ProcessReplacingEventHandler	 hi;

		#endregion

		#region AWBファイル作成時のオプション
		/// <summary>AWBファイル作成を行うかどうか</summary>
		private bool			 isMakeAwb = true;

		/// <summary>AWBファイルのファイルのパス</summary>
		private string			 awbFilePath = string.Empty;

		/// <summary>ID管理モード</summary>
		private EnumAwbFileMode  fileMode;

		/// <summary>ヘッダファイルを出力するかどうか</summary>
		private bool			 isMakeHeaderFile = true;

		/// <summary>ヘッダファイルのパス</summary>
		private string AwbHeaderFilePath
		{
			get
			{
				// The header sits next to the AWB file with "_awb.h" added to its base name. For
				// example, out/bgm.awb gives out/bgm_awb.h.
				string dir	  = Path.GetDirectoryName(awbFilePath);
				string name	  = Path.GetFileNameWithoutExtension(awbFilePath);
				return Path.Combine(dir, name + "_awb.h");
			}
		}

		/// <summary>エンコードを行うアイテムを格納したコレクション</summary>
		private readonly List<ZalroLiaEncodeSource>		   encodeSources = null;

		/// <summary>ヘッダファイルに出力する追加情報が格納されるコレクション</summary>
		private readonly List<AwbHeaderAdditionalInfoItem> awbHeaderItems = null;

		/// <summary>コンテントIDの#defineの末尾に拡張子をつけるかどうか</summary>
		private bool			   isExtensionAddedToContentIdDefine = true;
		#endregion

		#region AtomEncoderのプロパティフィールド
		/// <summary>Key code</summary>
		private ulong		  keyCode = 0;

		/// <summary>Logファイルを作るかどうか</summary>
		private bool		  makeEncodeLog = false;

		/// <summary>Encode時に時間がかかる解析をスキップするオプション</summary>
		private bool		  isLiteEocode = false;
		#endregion




		/// <summary>
		/// This value is copied into AwbMaker in MakeCpkFile.
		/// </summary>
		private bool			   afs2Mode = true;

		/// <summary>データのアライメント</summary>
		private uint			   dataAlign = 32;
		#endregion



		/// <summary>ゲーム機機種をセットする</summary>
		[DefaultValue("")]
		public string			   Target
		{
			get { return target														; }
			set { target = value													; }
		}

		/// <summary>AwbMakerバージョン</summary>
		public string AwbVersion
		{
			get { return awbVersion																	; }
			set { awbVersion = value																; }
		}

		#region 非同期のイベント管理---------------------------------------------------------------

		/// <summary>エンコードの進捗状況を通知する</summary>
		[Category("非同期")]
		[Description("エンコードの進捗状況が通知されるときに発生します。")]
		public event AtomEncodeProgressChangedEventHandler EncodeProgressChanged
		{
			// Subscribing without a lock works like this: the current delegate is read, the
			// combined delegate is built, and CompareExchange publishes it only if the field still
			// holds the value that was read. Otherwise the loop retries, so concurrent subscribers
			// are never lost. The remove accessor and the other four events follow the same
			// pattern.
			add		{ AtomEncodeProgressChangedEventHandler prevHandler , newHandler ; do { prevHandler = he ; newHandler = (AtomEncodeProgressChangedEventHandler)System.Delegate.Combine( prevHandler , value ) ; } while( prevHandler != System.Threading.Interlocked.CompareExchange( ref he , newHandler , prevHandler ) ) ; }
			remove	{ AtomEncodeProgressChangedEventHandler prevHandler , newHandler ; do { prevHandler = he ; newHandler = (AtomEncodeProgressChangedEventHandler)System.Delegate.Remove( prevHandler , value ) ; } while( prevHandler != System.Threading.Interlocked.CompareExchange( ref he , newHandler , prevHandler ) ) ; }
		}

		/// <summary>进度变化时调用的事件数据的方法 Calculates Total Progress Percentage,and passes it to EncodeProgressChanged event</summary>
		/// <param name="e"></param>
		protected void OnEncodeProgressChanged(AtomEncodeProgressChangedEventArgs e)
		{
			// The status is updated whether or not anyone is subscribed.
			encodingStatus		  = e.State;

			if( he != null )
			{
				// Progress counts finished units, each worth 100, and the current file's
				// percentage is added on top. For ComplitedFileEncode nothing is added, because
				// Progress was already incremented for that file. For example, with
				// MaxinumProgress 5, Progress 1 and a file at 50%: current is 150, and the total
				// is 150*100/500 = 30. A file completing with Progress 2 gives 200, which is 40.
				int current = (this.progress * 100) + ((e.State == EncodeState.ComplitedFileEncode) ? 0 : e.ProgressPercentage);
				e.TotalProgressPersentage = (current > 0) ? (int)(current * 100 / (this.maxinumProgress * 100.0f)) : 0;
				he(this, e);
			}
		}

		/// <summary>エンコードが完了したときのイベントハンドラを宣言します。</summary>
		[Description("エンコードが完了したときに発生します。")]
		[Category("非同期")]
		public event AtomEncodeCompletedEventHandler EncodeCompleted
		{
			add		{ AtomEncodeCompletedEventHandler prevHandler , newHandler ; do { prevHandler = hf ; newHandler = (AtomEncodeCompletedEventHandler)System.Delegate.Combine( prevHandler , value ) ; } while( prevHandler != System.Threading.Interlocked.CompareExchange( ref hf , newHandler , prevHandler ) ) ; }
			remove	{ AtomEncodeCompletedEventHandler prevHandler , newHandler ; do { prevHandler = hf ; newHandler = (AtomEncodeCompletedEventHandler)System.Delegate.Remove( prevHandler , value ) ; } while( prevHandler != System.Threading.Interlocked.CompareExchange( ref hf , newHandler , prevHandler ) ) ; }
		}

		/// <summary>エンコードが完了したときに発生するイベントハンドラを呼び出すメソッド</summary>
		/// <param name="e"></param>
		protected void OnEncodeCompleted(AtomEncodeCompletedEventArgs e)
		{
			// The status becomes Complited before any handler runs, so handlers already see the
			// final status.
			encodingStatus		  = EncodeState.Complited;
			if( hf != null )
			{
				hf( this , e ) ;
			}
		}

		/// <summary>エンコード中にエラーが発生したときのイベントハンドラを宣言します。</summary>
		[Category("非同期")]
		[Description("エンコード中にエラーが発生したときに発生します。")]
		public event AtomEncodeErrorEventHandler EncodeError
		{
			add		{ AtomEncodeErrorEventHandler prevHandler , newHandler ; do { prevHandler = hg ; newHandler = (AtomEncodeErrorEventHandler)System.Delegate.Combine( prevHandler , value ) ; } while( prevHandler != System.Threading.Interlocked.CompareExchange( ref hg , newHandler , prevHandler ) ) ; }
			remove	{ AtomEncodeErrorEventHandler prevHandler , newHandler ; do { prevHandler = hg ; newHandler = (AtomEncodeErrorEventHandler)System.Delegate.Remove( prevHandler , value ) ; } while( prevHandler != System.Threading.Interlocked.CompareExchange( ref hg , newHandler , prevHandler ) ) ; }
		}

		/// <summary>エンコード中にエラーが発生したときに発生するイベントハンドラを呼び出すメソッド</summary>
		/// <param name="e"></param>
		protected void OnEncodeError(AtomEncodeErrorEventArgs e)
		{
			encodingStatus		  = e.State;
			if( hg != null )
			{
				hg( this , e ) ;
			}
		}

		/// <summary>エンコードが中断された時に発生するイベントハンドラを宣言します。</summary>
		public event EventHandler StopRequested
		{
			add		{ EventHandler prevHandler , newHandler ; do { prevHandler = hh ; newHandler = (EventHandler)System.Delegate.Combine( prevHandler , value ) ; } while( prevHandler != System.Threading.Interlocked.CompareExchange( ref hh , newHandler , prevHandler ) ) ; }
			remove	{ EventHandler prevHandler , newHandler ; do { prevHandler = hh ; newHandler = (EventHandler)System.Delegate.Remove( prevHandler , value ) ; } while( prevHandler != System.Threading.Interlocked.CompareExchange( ref hh , newHandler , prevHandler ) ) ; }
		}

		/// <summary>エンコードが中断された時に発生するイベントハンドラを呼び出すメソッド</summary>
		/// <param name="e"></param>
		protected void OnStopRequested(EventArgs e)
		{
			if( hh != null )
			{
				// Handlers always receive EventArgs.Empty, whatever was passed in.
				hh( this , EventArgs.Empty ) ;
			}
		}

		/// <summary>处理过的波形数据被传递到时发生的事件 eventhandler</summary>
		public event ProcessReplacingEventHandler ProcessReplacing
		{
			add		{ ProcessReplacingEventHandler prevHandler , newHandler ; do { prevHandler = hi ; newHandler = (ProcessReplacingEventHandler)System.Delegate.Combine( prevHandler , value ) ; } while( prevHandler != System.Threading.Interlocked.CompareExchange( ref hi , newHandler , prevHandler ) ) ; }
			remove	{ ProcessReplacingEventHandler prevHandler , newHandler ; do { prevHandler = hi ; newHandler = (ProcessReplacingEventHandler)System.Delegate.Remove( prevHandler , value ) ; } while( prevHandler != System.Threading.Interlocked.CompareExchange( ref hi , newHandler , prevHandler ) ) ; }
		}

		/// <summary>エフェクト演算後の音声データが渡されるときに発生するイベントハンドラを呼び出すメソッド</summary>
		/// <param name="sender"></param>
		/// <param name="inputs"></param>
		/// <param name="outputs"></param>
		/// <param name="blockSize"></param>
		protected void OnProcessReplacing(object sender, double[][] inputs, double[][] outputs, int blockSize)
		{
			if( hi != null )
			{
				hi(sender, inputs, outputs, blockSize);
			}
		}

		#endregion


		#region AWBファイル作成時のプロパティ関連

		/// <summary>AWBファイル作成を行うかどうか</summary>
		public bool IsMakeAwb
		{
			get { return isMakeAwb																	; }
			set { isMakeAwb										= value								; }
		}

		/// <summary>AWBファイルのファイルのパス</summary>
		[DefaultValue("")]
		public string AwbFilePath
		{
			get { return awbFilePath																; }
			set { awbFilePath									= value								; }
		}

		/// <summary>ID管理モード</summary>
		[DefaultValue(EnumAwbFileMode.IdOnly)]
		public EnumAwbFileMode AwbFileMode
		{
			get { return fileMode																	; }
			set { fileMode										= value								; }
		}

		/// <summary>ヘッダファイルを作成するかどうか</summary>
		[DefaultValue(false)]
		public bool MakeHeaderFile
		{
			get { return isMakeHeaderFile															; }
			set { isMakeHeaderFile								= value								; }
		}


		/// <summary>エンコードを行うアイテムを格納したコレクション</summary>
		public List<ZalroLiaEncodeSource> EncodeSources
		{
			get { return encodeSources																; }
		}

		/// <summary>ヘッダファイルに出力する追加情報が格納されるコレクション</summary>
		public List<AwbHeaderAdditionalInfoItem> AwbHeaderItems
		{
			get { return awbHeaderItems; }
		}

		/// <summary>コンテントIDの#defineの末尾に拡張子をつけるかどうか</summary>
		[DefaultValue(true)]
		public bool IsExtensionAddedToContentIdDefine
		{
			get { return isExtensionAddedToContentIdDefine											; }
			set { isExtensionAddedToContentIdDefine = value											; }
		}
		
		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public AwbMakerManager()
		{
			// Both lists are created here once and are readonly. Callers fill them through the
			// EncodeSources and AwbHeaderItems getters rather than replacing them.
			this.encodeSources								= new List<ZalroLiaEncodeSource>();
			this.awbHeaderItems							= new List<AwbHeaderAdditionalInfoItem>();
		}


		#region IDisposable メンバ

		/// <summary>
		/// このインスタンスが占有しているリソースを解放します。
		/// </summary>
		/// <remarks>このメソッドの呼び出し後、他のインスタンスメソッドは呼び出さないで下さい。</remarks>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// オブジェクトに割り当てられたアンマネージドリソースを解放し、オプションでマネージドリソースも解放します。
		/// </summary>
		/// <param name="disposing">マネージドリソースとアンマネージドリソースの両方を解放する場合は true 。アンマネージドリソースだけを解放する場合は false 。</param>
		/// <remarks>
		/// <para>Dispose( bool disposing ) は、デストラクタ（Framework 要語では「ファイナライザー」）と IDisposable.Dispose の両方から呼び出されます。Dispose メソッドの実装は次のようにすべきです:</para>
		/// <code>
		///    protected override void Dispose(bool disposing)
		///    {
		///       if( !disposed )
		///       {
		///          if( disposing )
		///          {
		///             //このメソッドの中では、参照元から渡されたすべてのインスタンスを安全に解放します。
		///          }
		///       }
		///       disposed = true;
		///    }
		/// </code>
		/// </remarks>
		protected virtual void Dispose(bool disposing)
		{
			// Disposing only requests a stop. It does not join the thread, so the worker finishes
			// its current file first. The finalizer path, with disposing false, does nothing
			// besides setting the flag.
			if(	!this.disposed )
			{
				if( disposing )
				{
					//スレッドの停止をリクエストします。
					StopForThread();
				}
			}
			// The flag is set even when the object was already disposed, so calling Dispose twice
			// is harmless.
			this.disposed = true;
		}

		/// <summary>
		/// デストラクタ。Dispose( bool disposing ) を false で呼び出します。
		/// </summary>
		~AwbMakerManager()
		{
			this.Dispose( false );
		}

		#endregion

		#region フィールドプロパティアクセサ

		/// <summary>エンコード中かどうか</summary>
		public bool IsEncoding
		{
			get { return isEncoding																	; }
			set { isEncoding									= value								; }
		}

		#endregion

		#region AWBファイル作成プロパティ関連


		/// <summary>
		/// エンコード時に使用するキーコードを設定してください
		/// </summary>
		public ulong KeyCode
		{
			get { return keyCode																	; }
			set { keyCode										= value								; }
		}

		/// <summary>Logファイルを作成するかどうか</summary>
		public bool MakeEncodeLog
		{
			get { return makeEncodeLog																; }
			set { makeEncodeLog									= value								; }
		}

		public bool Afs2Mode
		{
			get { return afs2Mode																	; }
			set { afs2Mode										= value								; }
		}

		/// <summary>データのアライメント</summary>
		public uint DataAlign
		{
			get { return dataAlign																	; }
			set { dataAlign										= value								; }
		}

		/// <summary>Encode時に時間がかかる解析を行うかを決定する</summary>
		public bool IsLiteEncode
		{
			get { return isLiteEocode																; }
			set { isLiteEocode									= value								; }
		}
		

		private void CreateTempFileFoloder()
		{
		}

		#endregion

		#region 最大プログレス値プロパティ関連

		/// <summary>プログレスバーの最大値</summary>
		private int maxinumProgress = 0;		

		/// <summary>プグレスバーの最大値</summary>
		[DefaultValue(0)]
		public int MaxinumProgress
		{
			get { return maxinumProgress															; }
			set
			{
				// Assigning the same value again does nothing.
				if (value != maxinumProgress)
				{
					maxinumProgress						= value										;
				}
			}
		}

		/// <summary>現在の進捗状況を MaxinumProgress を越えずに指定できます。<br />（進捗状況パラメータの定義方法)<br /> file数 * 2 + 1(cpk作成)</summary>
		[DefaultValue(0)]
		public int		   Progress
		{
			get { return progress																	; }
			set { progress										= value								; }
		}

		#endregion

		#region 進捗状態を表す変数関連

		/// <summary>排他制御用のオブジェクト</summary>
		private static object  lockObject						= new object();

		/// <summary>アトムエンコーダで処理されている進捗数</summary>
		private int				 progress						= 0;

		/// <summary>現在のエンコード進行状態。</summary>
		private EncodeState	   encodingStatus					= EncodeState.Ready;
		#endregion

		#region　動作中の状態を知りたい場合のプロパティ用変数
		/// <summary>動作中の状態を知りたい場合のプロパティ</summary>
		public EncodeState EncodingStatus
		{
			get { return encodingStatus																; }
			private set { encodingStatus						= value								; }
		}
		#endregion

		#region エンコードの開始、キャンセル、同期の処理
		/// <summary>
		/// 非同期でファイルのエンコードを開始する
		/// </summary>
		public void StartEncoding()
		{
			// The check and reset of isTreadStop run under the lock, so two simultaneous calls
			// start at most one thread. A call made while a run is in progress, when isTreadStop
			// is false, is ignored.
			bool lockTaken = false;
			try
			{
				Monitor.Enter(lockObject, ref lockTaken);
				if (isTreadStop)
				{
					isTreadStop = false;
					stopTreadRequest = false;
					thread = new Thread(EncodingProc);
					thread.Priority = ThreadPriority.Normal;
					thread.Start();
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(lockObject);
				}
			}
		}

		/// <summary>スレッドの停止をリクエストします</summary>
		public void StopForThread()
		{
			// This only sets a flag. EncodeFiles checks it before each source, so a file that is
			// already encoding runs to the end, and packing does not check it.
			stopTreadRequest									= true							;
		}

		/// <summary>スレッドが停止するまで待ちます</summary>
		public void WaitForThread()
		{
			// This blocks until EncodingProc returns on the worker thread. It returns at once if
			// StartEncoding was never called.
			if (thread != null)
			{
				thread.Join();
			}
		}
		#endregion

		/// <summary>
		/// エンコードの工程を行う関数
		/// </summary>
		public void EncodingProc( )
		{
			// This is the worker thread's body. It resets its own progress counters on each run.
			isEncoding							= true;
			bool result							= false;

			// The unit count is one per source, plus a reserve for packing when an AWB is made.
			// For example, 3 sources with packing gives 3*2+1 = 7, while 3 sources without packing
			// gives 3.
			Progress							= 0									;

			//進捗状況の計算
			MaxinumProgress						= isMakeAwb ? (encodeSources.Count * 2 +1 ) 
															: encodeSources.Count				;

			// Only the encoding stage is guarded here. A throw is reported as EncodeError with
			// empty paths, and result stays false, so packing and completion are skipped.
			try
			{
				//ファイルのエンコードを行う
				result							= EncodeFiles( this.encodeSources );

			}
			catch( Exception e )
			{
				OnEncodeError( new AtomEncodeErrorEventArgs(
										EncodeState.EncodeError
										, string.Empty
										, string.Empty
										, e.Message
										, null
										, e ) );
			}

			//エンコードで例外が発生していない。
			if( result )
			{
				//エンコードであとにCPK化を行う
				if (isMakeAwb)
				{
					// When packing fails, EncodeError is raised inside MakeCpkFile and
					// EncodeCompleted is not raised.
					result						= MakeCpkFile();
				}

				//エンコードの一連の工程が終了したイベントを発生させる
				if( result )
				{
					// Completion is not raised after a stop request, an encoding error or a
					// packing error. Those cases end with StopRequested or EncodeError instead.
					OnEncodeCompleted( new AtomEncodeCompletedEventArgs() );
				}
			}

			//処理を終える
			stopTreadRequest					= false;
			// These flags are reset on every outcome, so StartEncoding can launch a new run
			// afterwards.
			isTreadStop							= true;
			isEncoding							= false;
		}

		/// <summary>音声ファイルのエンコード</summary>
		/// <param name="sources"></param>
		private bool EncodeFiles( List<ZalroLiaEncodeSource> sources )
		{
			//出力先のフォルダ
			List<string> dirs						= new List<string>();
			//エンコード後のファイル
			List<string> dests						= new List<string>();

			//エンコードクラスのインスタンス化
			AtomEncoder   enc						= new AtomEncoder();

			//波形変更時のイベント
			enc.ProcessReplacing					+= this.encoder_ProcessReplacing;

			//エンコードの進捗状況を発するイベント		
			enc.EncodeProgressChnaged				+= this.atomEncoder_EncodeProgressChanged;

			//エンコードエラー時のイベントハンドラ
			enc.EncodeError							+= this.atomEncoder_EncodeError;

			// Sources are processed in list order, and the stop flag is tested before each one.
			for( int i=0; i < sources.Count; i++ )
			{
				// A source whose IsEncoded is true skips encoding but still advances Progress and
				// raises ComplitedFileEncode, so it counts toward the total like an encoded file.
				ZalroLiaEncodeSource src			= sources[i];

				//ストップのボタンが押されているか
				if(	stopTreadRequest )
				{
					// Returning false here means EncodingProc neither packs nor raises
					// EncodeCompleted.
					isTreadStop						= true;

					//ストップリクエストが押された時のハンドラー
					OnStopRequested( EventArgs.Empty );
					return false;
				}

				//まだエンコードが終わっていない
				if( !src.IsEncoded )
				{
					// ******エンコード後ファイル作成********
					string dir = Path.GetDirectoryName( src.OutputFilePath );

					// Each output folder is created once per run, and the dirs list remembers
					// which ones are done. An output path with no directory part yields an empty
					// dir and is skipped.
					if(	!string.IsNullOrEmpty( dir ) && !dirs.Contains( dir ) )
					{
						Directory.CreateDirectory( dir );
						dirs.Add( dir );
					}

					// *******進捗状態(開始)を通知*********
					this.OnEncodeProgressChanged( new AtomEncodeProgressChangedEventArgs(
																			 src.SourceFilePath
																			,src.OutputFilePath
																			,src
																			,EncodeState.Ready
																			,0
																			,string.Empty ) );

					// ********エンコード開始**********
					if( !EncodeFile( enc , src ) )
					{
						//ファイルのエンコードが失敗した場合
						this.OnEncodeError( new AtomEncodeErrorEventArgs( enc.EncodingStatus 
																		, src.SourceFilePath
																		, src.OutputFilePath
																		, enc.LastErrorMessage
																		, src
																		, null ) );

						// The first failing file stops the whole batch, and the files after it are
						// never encoded.
						return false;
					}

					// 成功したらCPKファイルと設定ファイルのアイテム追加対象
					dests.Add(src.OutputFilePath);
					
				}

				//プログレスの値を進める
				++this.Progress;
				
				// ***********エンコード終了**********
				this.OnEncodeProgressChanged( new AtomEncodeProgressChangedEventArgs(
					src.SourceFilePath
					,src.OutputFilePath
					,src
					,EncodeState.ComplitedFileEncode
					,100
					,string.Empty ) ) ;
			}

			//ハンドラの削除
			enc.ProcessReplacing					-= this.encoder_ProcessReplacing;

			//エンコードクラスの破棄
			enc.Dispose();

			// An empty source list reaches this point immediately and returns true. With IsMakeAwb
			// set, that leads to packing an AWB that holds no files.
			return true;
		}

		/// <summary>
		/// 音声ファイルのエンコード
		/// </summary>
		/// <param name="enc"			>エンコーダ    </param>
		/// <param name="src"			>エンコード情報</param>
		private bool EncodeFile( AtomEncoder enc , ZalroLiaEncodeSource src )
		{
			//エンコードのパラメータをセットする
			enc.Initialize(
						 src.SourceFilePath 
						,src.OutputFilePath 
						,src.Codec 
						,src.Quality 
						,src.ResamplingRate 
						,src.LoopInterpretation 
						,src.UserData);

			// The settings that Initialize does not take are assigned afterwards, per source.
			// KeyCode and IsLiteEncode come from the manager and are the same for every file.
			enc.MonoToSrereo						= src.MonoToSrereo;

			//オプションの設定
			enc.SourceObject						= src;
			enc.Tag									= src.Tag;
			enc.Volume								= src.Volume;

			//エンコード設定
			enc.KeyCode								= this.keyCode;
			enc.ChannelMixMode						= src.ChannelMixMode;
			enc.IsLiteEncode						= this.isLiteEocode;
			enc.Nodelterm							= src.Nodelterm;

			//サイズ
			long size								= 0;

			// Without a loop, Encode uses what Initialize set. With a loop, the overload passes
			// LoopStart, LoopEnd, UserData and Volume explicitly.
			if (!src.UseLoop)
			{
				size								= enc.Encode();
			}
			else
			{
				size								= enc.Encode(
						 src.SourceFilePath
						,src.OutputFilePath 
						,src.Codec 
						,src.ResamplingRate 
						,src.LoopStart
						,src.LoopEnd
						,src.UserData
						,src.Volume);
			}

			//エンコード失敗
			if( size == 0 )
			{
				// A returned size of 0 is the only failure signal. Any other value counts as
				// success.
				return false;
			}

			//成功時の後処理
			src.OutputFileSize						= size;
			src.EncodeDateTime						= DateTime.Now;

			return true;
		}
		/// <summary>
		/// CPKファイルの作成
		/// </summary>
		/// <returns></returns>
		public bool MakeCpkFile()
		{
			// Result starts true and becomes false only on an Error status or a thrown exception.
			bool result							= true;
			AwbMaker awbMaker					= null;

			try
			{
				//複数の音声データをcpkファイルにパッキングする
				this.OnEncodeProgressChanged(
					new AtomEncodeProgressChangedEventArgs( string.Empty ,
					this.AwbFilePath,
					EncodeState.CpkPacking,
					0,
					string.Empty ) );
				awbMaker						= new AwbMaker();
				awbMaker.Afs2Mode				= this.Afs2Mode;
				awbMaker.AwbVersion				= AwbVersion;
				awbMaker.Target					= Target;

				awbMaker.AwbFileMode			= AwbFileMode;
				awbMaker.MakeHeaderFile			= MakeHeaderFile;
				awbMaker.DataAlign				= DataAlign;

				awbMaker.MakeCpkProgressChanged	+= this.makeCpk_MakeCpkProgressChanged;

				//パッキングの工程で古いプロパティ内容を控えておく
				int progrress					= this.Progress;
				// The units reserved for packing are what remains after encoding, minus one. For
				// example, MaxinumProgress 7 after 3 encoded files gives 7-3-1 = 3. The last unit
				// is then covered by the event percentage, since 600 + 100 = 700 gives 100%.
				int timeOutPacking				= this.MaxinumProgress - progrress - 1;
				for( int i = 0 ; i < EncodeSources.Count; ++i )
				{
					ZalroLiaEncodeSource src			= EncodeSources[i];

					// Every source is added, including ones skipped as already encoded, and each
					// is read from its OutputFilePath. A negative Id wraps on the unsigned cast,
					// so -1 becomes 4294967295.
					uint	  encodeID					= (uint)src.Id;
					string	  filePath					= src.OutputFilePath;
					string	  contentId					= src.Name;
					
					// Path.GetExtension includes the dot. For example, Name bgm01 with output
					// x/bgm01.hca gives the content id bgm01.hca.
					if( isExtensionAddedToContentIdDefine )
					{
						contentId						+= Path.GetExtension( filePath );
					}

					awbMaker.AddFile(encodeID, filePath, contentId);
				}

				AtomEncObjectUtility.UnlockReadOnlyState(this.AwbFilePath);

				awbMaker.StartBuild(this.AwbFilePath);
				CriCpkMaker.Status status         ;
				// Execute is called repeatedly until it reports Error or Complete. Each pass
				// recomputes Progress from the packer's own percentage.
				do
				{
					status							= awbMaker.Execute();

					//進捗状況を更新する
					double percentage				= awbMaker.GetProgress();
					// For example, with 3 reserved units at 50%, floor(3*50*0.01) = 1, so Progress
					// goes from 3 to 4.
					int amemberProgress				= (int)Math.Floor(timeOutPacking * percentage * 0.01);
					this.Progress					= amemberProgress + progrress;

					//進捗状況イベントを発火
					this.OnEncodeProgressChanged( new AtomEncodeProgressChangedEventArgs(
						string.Empty,
						this.AwbFilePath,
						EncodeState.CpkPacking,
						(int)percentage,
						string.Empty ) );

					switch( status )
					{
						case CriCpkMaker.Status.Error		:
							result						= false;
							// The Error status also ends the do-while, so nothing is retried.
							this.OnEncodeError( new AtomEncodeErrorEventArgs( EncodeState.FilWriteError , string.Empty , AwbFilePath , "Failed write file. " + AwbFilePath ) ) ;
							break;
						case CriCpkMaker.Status.Configing	:
							break;
						case CriCpkMaker.Status.Complete	:

							//ヘッダファイル書き出し
							if( MakeHeaderFile )
							{
								// The header is handled only once packing completes. If headers
								// are turned off, an existing header at the same path is deleted
								// so that it does not sit beside the new AWB.
								awbMaker.ExportHeaderFile( AwbHeaderFilePath , awbHeaderItems.ToArray() ) ;
							}
							else if (File.Exists(AwbHeaderFilePath))
							{
								File.Delete(AwbHeaderFilePath);
							}

							//進捗状況イベントを発火
							this.OnEncodeProgressChanged( new AtomEncodeProgressChangedEventArgs( 
								string.Empty,
								this.AwbFilePath,
								EncodeState.ComplitedPackedCpk,
								(int)percentage,
								string.Empty ) );
							break;

					}

				}
				while ((status != CriCpkMaker.Status.Error) && (status != CriCpkMaker.Status.Complete));
			}
			catch ( Exception e )
			{
				//例外時はイベントを発生させる
				this.OnEncodeError( new AtomEncodeErrorEventArgs(
										 EncodeState.CpkPacking
										, string.Empty
										, AwbFilePath
										, e.Message
										, null
										, e ) ) ;
				
				result							= false;
			}
			finally
			{
				// The packer is disposed on every path, including after an exception.
				if( awbMaker != null )
				{
					awbMaker.Dispose();
				}
			}
			return result;
		}

		#region イベントハンドラ
		/// <summary>処理後の波形が渡されるイベントハンドラ</summary>
		/// <param name="sender"	></param>
		/// <param name="inputs"	></param>
		/// <param name="outputs"	></param>
		/// <param name="blockSize"	></param>
		protected void encoder_ProcessReplacing( object sender, double[][] inputs, double[][] outputs, int blockSize )
		{
			// Waveform blocks from the encoder are passed on with the encoder as sender, not this
			// manager.
			if( hi != null )
			{
				hi( sender , inputs , outputs , blockSize ) ;
			}
		}

		/// <summary>エンコードの進捗状況を発するイベントハンドラ</summary>
		/// <param name="sender"	></param>
		/// <param name="e"			></param>
		private void atomEncoder_EncodeProgressChanged( object sender , AtomEncodeProgressChangedEventArgs e )
		{
			// Encoder progress goes through OnEncodeProgressChanged, so the overall percentage is
			// computed before the manager's subscribers see it.
			this.OnEncodeProgressChanged( e ) ;
		}

		/// <summary>CSharpWrapperで発火されたイベントを再送する</summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void makeCpk_MakeCpkProgressChanged( object sender , MakeCpkProgressChangedEventArgs e ) 
		{
			// The packer's percentage is tripled before being relayed, so 20 becomes 60 and 40
			// becomes 120. That value is then added to Progress*100 in OnEncodeProgressChanged.
			this.OnEncodeProgressChanged( new AtomEncodeProgressChangedEventArgs(
				string.Empty,
				this.AwbFilePath,
				EncodeState.CpkPacking,
				(e.ProgressPercentage) * 3,
				e.Message ) ) ;

		}

		/// <summary>CSharpWrapperで発火されたイベントを再送する</summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void atomEncoder_EncodeError(object sender, AtomEncodeErrorEventArgs e) 
		{
			// Encoder errors reach subscribers unchanged, and the manager's status is taken from
			// their State.
			OnEncodeError( e ) ;
		} 

		#endregion

	}
}
