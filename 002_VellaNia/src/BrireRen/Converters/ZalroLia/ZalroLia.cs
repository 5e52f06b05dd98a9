using System.Text;
using System.Diagnostics;
using VellaNia.BrireRen.DrawingUtilities;

namespace VellaNia.BrireRen.Converters.ZalroLia
{
	/// <summary>
	/// 配置ファイル出力モード
	/// </summary>
	public enum EnumAwbFileMode
	{
		/// <summary>
		/// ID のみ
		/// </summary>
		IdOnly,
		/// <summary>
		/// ファイル名のみ
		/// </summary>
		FilenameOnly,
		/// <summary>
		/// ID＋ファイル名
		/// </summary>
		IdAndFilename,
	}

	/// <summary>
	/// チャンネルミックスモード
	/// </summary>
	public enum EnumChannelMixMode
	{
		/// <summary>
		/// 無し
		/// </summary>
		None = 0,
		/// <summary>
		/// ステレオからモノラル
		/// </summary>
		StereoToMono,
		/// <summary>
		/// モノラルからステレオ
		/// </summary>
		MonoToStereo,
		/// <summary>
		/// モノラルへダウンミックス
		/// </summary>
		DownMixToMono,
		/// <summary>
		/// ステレオへダウンミックス
		/// </summary>
		DownMixToStereo,
	}

	/// <summary>
	/// リサンプル品質指定モード
	/// </summary>
	public enum Quality
	{
		/// <summary>
		/// 最高品質
		/// </summary>
		HIGHEST = 0,
		/// <summary>
		/// 高品質
		/// </summary>
		HIGH,
		/// <summary>
		/// 中品質
		/// </summary>
		MIDDLE,
		/// <summary>
		/// 低品質
		/// </summary>
		LOW,
		/// <summary>
		/// 最低品質
		/// </summary>
		LOWEST,
	}

	/// <summary>
	/// エンコードステータス
	/// </summary>
	public enum EncodeState
	{
		/// <summary>
		/// エンコード準備
		/// </summary>
		Ready = 0,
		/// <summary>
		/// エンコード中止
		/// </summary>
		Stop,
		/// <summary>
		/// 全てのエンコード終了
		/// </summary>
		AllComplited,
		/// <summary>
		/// ファイル読み込み完了
		/// </summary>
		FileRead,
		/// <summary>
		/// リサンプリング中
		/// </summary>
		Resampling,
		/// <summary>
		/// エンコード中
		/// </summary>
		Encoding,
		/// <summary>
		/// ファイルエンコード完了
		/// </summary>
		ComplitedFileEncode,
		/// <summary>
		/// ユーザーデータコピー中
		/// </summary>
		CpkDataCopying,
		/// <summary>
		/// ファイルロード完了
		/// </summary>
		CpkPacking,
		/// <summary>
		/// cpkパック完了
		/// </summary>
		ComplitedPackedCpk,
		/// <summary>
		/// awbファイル作成完了
		/// </summary>
		Complited,

		//以下，異常系
		/// <summary>
		/// ファイルが適切に読み込めませんでした
		/// </summary>
		FileOpenError,
		/// <summary>
		/// サポートしていないファイル形式です
		/// </summary>
		NotSupportFileFormatError,
		/// <summary>
		/// 保存先のファイルを書き込めませんでした
		/// </summary>
		FilWriteError,
		/// <summary>
		/// 参照ファイルが見つかりません
		/// </summary>
		NotFoundSourceFilePath,
		/// <summary>
		/// エンコードに失敗しました
		/// </summary>
		EncodeError,
		/// <summary>
		/// ADX エンコーダーが見つかりません
		/// </summary>
		NotFoundAdxEncoder,
		/// <summary>
		/// 3DS エンコーダーが見つかりません
		/// </summary>
		NotFound3DSEncoder,
		/// <summary>
		/// HCA エンコーダーが見つかりません
		/// </summary>
		NotFoundHCAEncoder,
		/// <summary>
		/// Atrac3 エンコーダーが見つかりません
		/// </summary>
		NotFoundAtrac3Encoder,
		/// <summary>
		/// ATRAC9 エンコーダーが見つかりません
		/// </summary>
		NotFoundAtrac9Encoder,
		/// <summary>
		/// VAG エンコーダーが見つかりません
		/// </summary>
		NotFoundVagEncoder,
		/// <summary>
		/// WiiU ADPCM エンコーダーが見つかりません
		/// </summary>
		NotFoundWiiUAdpcmEncoder,
		/// <summary>
		/// Atrac3 では、チャンネル数7以上をサポートしていません
		/// </summary>
		NotSupportChannelsInAtrac3,
		/// <summary>
		/// PS4 ATRAC9 ではチャンネル数、MONO, STEREO のみサポートしています。
		/// </summary>
		NotSupportChannelsInPs4Atrac9,
		/// <summary>
		/// HCA ではチャンネル数9以上をサポートしていません。
		/// </summary>
		NotSupportChannelsInHCA,
		/// <summary>
		/// ネットワーク再生では、モノラルとステレオのみチャンネル数をサポートしています
		/// </summary>
		OnlySupportChannelsMonoAndStereo,
		/// <summary>
		/// 外部エンコーダーが見つかりません
		/// </summary>
		NotFoundProssesEncExe,
		/// <summary>
		/// ビルドのために外部エンコーダの実行に失敗しました
		/// </summary>
		FailedExecutionExternalEncoder,
		/// <summary>
		/// cpkファイルに、きちんとエンコードされたファイルが同梱されていないため、cpkを作成できませんでした（エラー発生後にcpkファイルが生成される事がありますが、その場合はcpkファイルは無視して下さい）
		/// </summary>
		CannotMakeAcbIsIncludeEncodedFile,
		/// <summary>
		/// 非対応のサンプリングレートです
		/// </summary>
		NotSupportSamplingRate,
		/// <summary>
		/// サポートしていないフォーマットです
		/// </summary>
		Insufficient_buffer,
		/// <summary>
		/// リサンプラーが見つかりません
		/// </summary>
		NotFoundResampler,
		/// <summary>
		/// 古いエンコーダが入っています
		/// </summary>
		OldEncoderVersion,
		/// <summary>
		/// ４チャンネル以上の、VAG/ATRAC9 エンコードはサポートされていません
		/// </summary>
		NotSupportVagEncoder,


		/// <summary>
		/// AAC エンコーダが見つかりません。
		/// </summary>
		NotFoundAacEncoder,

	}

	/// <summary>
	/// エンコードのクオリティ指定
	/// </summary>
	public enum EnumQualityResampling
	{
		/// <summary>
		/// HighQuality
		/// </summary>
		[System.ComponentModel.Category("Hi Quality")]
		MaximumQuality = 10,
		/// <summary>
		/// Default
		/// </summary>
		[System.ComponentModel.Category("Default(High speed)")]
		MinimumQuality = 3
	}

	/// <summary>
	/// ループの解釈モード
	/// ※ stream_info.query で、未使用ビットを参照出来るなら、それさえ使えればこの指定は不要になる。
	/// ※ 参照ファイルに対する指定なので、参照ファイルの型に依存させるのが本来の姿だが、現状はひとつの選択肢として存在しているので、そのままにしておく。
	/// </summary>
	public enum LoopInterpretation
	{
		/// <summary>
		/// Use All Markers (Default)
		/// </summary>
		[System.ComponentModel.Description("Use All Markers (Default)")]
		UseAllMarkers,
		/// <summary>
		/// "Use Loop Markers"
		/// </summary>
		[System.ComponentModel.Description("Use Loop Markers")]
		UseLoopMarkers,
		/// <summary>
		/// "Ignore All Markers"
		/// </summary>
		[System.ComponentModel.Description("Ignore All Markers")]
		IgnoreAllMarkers,
	}

	/// <summary>
	/// ループブロック境界の調整モード
	/// ※ stream_info.query で、未使用ビットを参照出来るなら、それさえ使えればこの指定は不要になる。
	/// </summary>
	public enum LoopBlockBoundaryMode
	{
		/// <summary>
		/// Shift is declared first with no explicit value, so it equals 0. Any field or array
		/// element of this type that is never assigned therefore selects Shift. Inserting a member
		/// above it would change which mode that default selects.
		/// </summary>
		Shift,
		/// <summary>
		/// Interpolate takes the value 1 from its position. New modes should be appended after it,
		/// so that numeric values already stored or compared keep their meaning.
		/// </summary>
		Interpolate,
	}

	/// <summary>
	/// HCAよるオーディオエンコーダの、ステレオエンコードの方法の種類
	/// </summary>
	public enum HcaStereoCodingMode
	{
		/// <summary>
		/// ディスクリートステレオエンコード
		/// </summary>
		[System.ComponentModel.Description("Discrete")]
		Discrete,
		/// <summary>
		/// 強度ステレオエンコード
		/// </summary>
		[System.ComponentModel.Description("IntensityStereo")]
		IntensityStereo,
	}

	/// <summary>
	/// VAGによるオーディオエンコーダの、圧縮率のモード
	/// </summary>
	public enum VAGCompressionMode
	{
		/// <summary>
		/// Std
		/// </summary>
		STD = 1,
		/// <summary>
		/// 高圧縮率
		/// </summary>
		HIGH = 2,
		/// <summary>
		/// 低圧縮率
		/// </summary>
		LOW = 3,
		/// <summary>
		/// 非圧縮
		/// </summary>
		STRAIGHT = 4,
	}

	/// <summary>
	/// プラットフォーム
	/// </summary>
	public enum PlatformType
	{
		/// <summary>
		/// 未知
		/// </summary>
		UNKNOWN = 0,
		/// <summary>
		/// Windows PC
		/// </summary>
		WINDOWS,
		/// <summary>
		/// XBOX 360
		/// </summary>
		XBOX360,
		/// <summary>
		/// XBOX ONE
		/// </summary>
		XBOXONE,
		/// <summary>
		/// PS3
		/// </summary>
		PS3,
		/// <summary>
		/// PS4
		/// </summary>
		PS4,
		/// <summary>
		/// PSP
		/// </summary>
		PSP,
		/// <summary>
		/// PS VITA
		/// </summary>
		VITA,
		/// <summary>
		/// NINTENDO 3DS
		/// </summary>
		_3DS,
		/// <summary>
		/// NINTENDO Wii
		/// </summary>
		WII,
		/// <summary>
		/// NINTENDO Wii U
		/// </summary>
		WIIU,
		/// <summary>
		/// Mac、OS X用
		/// </summary>
		MACOSX,
		/// <summary>
		/// iOS用
		/// </summary>
		IOS,
		/// <summary>
		/// Android用
		/// </summary>
		ANDROID,
		/// <summary>
		/// WebGL用
		/// </summary>
		WebGL,
		/// <summary>
		/// nintendo switch用,
		/// </summary>
		Switch
	}

	/// <summary>
	/// ターゲットに対応する情報
	/// </summary>
	public enum EnumTarget
	{
		/// <summary>
		/// デフォルト(PC)
		/// </summary>
		Default = 0,
		/// <summary>
		/// Android
		/// </summary>
		Android = 1,
	}

	/// <summary>
	/// エンコード種別を列挙します。
	/// ※エンコードに関しては、”PreDefined.Enc”で未定義でエラーになる場合、”ResAwbMakerDataForm.csPreDefinedData”に定義を設定
	/// </summary>
	public enum EnumEncodeCodecs
	{
		/// <summary>
		/// DSADPCM
		/// </summary>
		[System.ComponentModel.Category("DS ADPCM")]
		[System.ComponentModel.DefaultValue("DSADPCM")]
		DSADPCM = 0,
		/// <summary>
		/// ADX
		/// </summary>
		[System.ComponentModel.Category("ADX")]
		[System.ComponentModel.DefaultValue("ADX")]
		ADX,
		/// <summary>
		/// ADX エキストラ
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Category("AHX")]
		[System.ComponentModel.DefaultValue("AHX")]
		AHX,
		/// <summary>
		/// HCA
		/// </summary>
		[System.ComponentModel.Category("HCA")]
		[System.ComponentModel.DefaultValue("HCA")]
		HCA,
		/// <summary>
		/// HCA-MX
		/// </summary>
		[System.ComponentModel.Category("HCA-MX")]
		[System.ComponentModel.DefaultValue("HCAMX")]
		HCAMX,
		/// <summary>
		/// WAV 16bit(int)
		/// </summary>
		[System.ComponentModel.Category("LPCM16")]
		[System.ComponentModel.DefaultValue("LPCM16")]
		WAV,
		/// <summary>
		/// WAV float
		/// </summary>
		[System.ComponentModel.Category("LPCMFloat32")]
		[System.ComponentModel.DefaultValue("LPCMFloat32")]
		WAV_FLOAT32,
		/// <summary>
		/// RAWデータ(float，リトルエンディアン)
		/// </summary>
		[System.ComponentModel.Category("Row-Float32 LITTLE")]
		[System.ComponentModel.DefaultValue("Row-Float32 LITTLE")]
		RAW_FLOAT32_LITTLE,
		/// <summary>
		/// RAWデータ(float，ビッグエンディアン)
		/// </summary>
		[System.ComponentModel.Category("Row-Float32 BIG")]
		[System.ComponentModel.DefaultValue("Row-Float32 BIG")]
		RAW_FLOAT32_BIG,
		/// <summary>
		/// VAG
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Category("PSP VAG")]
		[System.ComponentModel.DefaultValue("VAG")]
		VAG,
		/// <summary>
		/// PSP ATRAC3
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Category("PSP ATRAC3")]
		[System.ComponentModel.DefaultValue("PSPATRAC3")]
		PSPATRAC3,
		/// <summary>
		/// PSP ATRAC3 plus
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Category("PSP ATRAC3 plus")]
		[System.ComponentModel.DefaultValue("PSPATRAC3PLUS")]
		PSPATRAC3PLUS,
		/// <summary>
		/// ADPCM Wii
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Category("Wii ADPCM")]
		[System.ComponentModel.DefaultValue("WIIADPCM")]
		WIIADPCM,
		/// <summary>
		/// ADPCM WiiU
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Category("WiiU ADPCM")]
		[System.ComponentModel.DefaultValue("WIIUADPCM")]
		WIIUADPCM,
		/// <summary>
		/// 3DSADPCM
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Category("3DS ADPCM")]
		[System.ComponentModel.DefaultValue("3DSADPCM")]
		_3DSADPCM,
		/// <summary>
		/// VITAVAG
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Category("VITA VAG")]
		[System.ComponentModel.DefaultValue("VITAVAG")]
		VITAVAG,
		/// <summary>
		/// VITAATRAC9
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Category("VITA ATRAC9")]
		[System.ComponentModel.DefaultValue("VITAATRAC9")]
		VITAATRAC9,
		/// <summary>
		/// PS4ATRAC9
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Category("PS4 ATRAC9")]
		[System.ComponentModel.DefaultValue("PS4ATRAC9")]
		PS4ATRAC9,
		/// <summary>
		/// XMA
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Category("XMA")]
		[System.ComponentModel.DefaultValue("XMA")]
		XMA,
		/// <summary>
		/// AAC
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		AAC_M4A,
		/// <summary>
		/// None
		/// </summary>
		[System.ComponentModel.Category("Non")]
		Non,

		/// <summary>
		/// 3DS ADPCM
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		Nintendo3dsAdpcm,	// srcデータ向けなので，本来Not selecatbleなのだが，一応設定．
		/// <summary>
		/// 3DS ADPCM
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		ADPCM3DS,	// 互換性の為だけの指定
		/// <summary>
		/// WII ADPCM
		/// </summary>
		ADPCMWII,
		/// <summary>
		/// PSP2VAG
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		PSP2VAG,
		/// <summary>
		/// PSP2ATRAC9
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		PSP2ATRAC9,
		/// <summary>
		/// PSPATRAC3
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Category("PSP ATRAC3 plus")]
		ATRAC3,
	}

	/// <summary>
	/// ファイルコンバートプロセスのデリゲート
	/// </summary>
	/// <param name="sender">実行ツールオブジェクト</param>
	/// <param name="e">進捗イベントの引数</param>
	public delegate void MakeCpkProgressChangedEventHandler(object sender, MakeCpkProgressChangedEventArgs e);

	/// <summary>
	/// オーディオ処理ブロック置き換えのデリゲート
	/// </summary>
	/// <param name="sender">実行オブジェクト</param>
	/// <param name="inputs">チャンネルごとの入力サンプル</param>
	/// <param name="outputs">チャンネルごとの出力サンプル</param>
	/// <param name="blockSize">ブロックサイズ</param>
	public delegate void ProcessReplacingEventHandler(object sender, double[][] inputs, double[][] outputs, int blockSize);

}
