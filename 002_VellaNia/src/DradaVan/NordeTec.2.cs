namespace VellaNia.DradaVan
{
	using System.Windows.Forms;
	using System.IO;
	using AudioStream;
	using VellaNia.BrireRen.Utilities;
	using System.Windows.Forms.Design;
	using CpkMaker;

	#region FensaRaBuildEvent

	/// <summary>
	/// ビルドイベントで利用可能なマクロ
	/// </summary>
	public enum FensaRaBuildEventMacro {
		/// <summary>
		/// LocalizeTextHelper.GetValue matches these texts, so editing one changes which strings
		/// parse back to this value.
		/// </summary>
		[LocalizeText("Encode File Path(.awb)", "ja-JP", "エンコードファイルパス(.awb)")]
		AwbFilePath,
		[LocalizeText("Encode File Path(.acb)", "ja-JP", "エンコードファイルパス(.acb)")]
		AcbFilePath,
		[LocalizeText("Preview File Path", "ja-JP", "プレビュー対象ファイル")]
		PreviewFilePath,
	}

	#endregion FensaRaBuildEvent

	#region FensaRaArgs

	/// <summary>
	/// エンコード完了通知イベント
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	public delegate void EncodeCompletedEventHandler(object sender, EncodeCompletedEventArgs e);

	/// <summary>
	/// エンコードエラー通知イベント
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	public delegate void EncodeErrorEventHandler(object sender, EncodeErrorEventArgs e);

	/// <summary>
	/// エンコードが進捗した点を通知するイベント
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	public delegate void EncodeProgressChangedEventHandler(object sender, EncodeProgressChangedEventArgs e);

	public delegate void ComplessParameterChangedEventHandler(object sender, ComplessParameterChangedEventArgs e);

	/// <summary>
	/// エディットモード
	/// </summary>
	public enum EditMode {
		/// <summary>
		/// With no LocalizeText attributes, LocalizeTextHelper.GetText returns null for these
		/// values.
		/// </summary>
		SoundSetting,
		Manual
	}

	#endregion FensaRaArgs
	#region Property列挙体

	/// <summary>
	/// CSVとACFXMLで使う文字コード
	/// </summary>
	public enum CharacterCodeTypes {
		/// <summary>
		/// Utf8 is value 0, so LocalizeTextHelper.GetValue&lt;CharacterCodeTypes&gt; returns it for
		/// unmatched text.
		/// </summary>
		[LocalizeText("UTF8")]
		Utf8,
		[LocalizeText("Shift-JIS")]
		ShiftJis,
	}

	#region EnumCodecs

	/// <summary>
	/// 初期化状態を表すフラグ
	/// </summary>
	internal enum DefaultContentsObjectNames {
		ProjectManager,
		SoundBankFolder,
		SoundBank,
		SoundSettingFolder,
	}

	/// <summary>
	/// ダウンミックスの方法
	/// </summary>
	public enum DownMixMode {
		/// <summary>
		/// None is value 0 and is what GetValue&lt;DownMixMode&gt; returns for unmatched text.
		/// </summary>
		[LocalizeText("None", "ja-JP", "なし")]
		None,
		[LocalizeText("Downmix(2ro4, 6, 8->1)", "ja-JP", "ダウンミックス(2, 4, 6, 8->1)")]
		DownMixMono,
		[LocalizeText("Downmix(4or6, 8->2)", "ja-JP", "ダウンミックス(4, 6, 8->2)")]
		DownMix,
	}

	/// <summary>
	/// ADPCMオーディオ:HCA兼用。
	///  サンプリングレートの定数
	/// </summary>
	public enum EnumAdpcmRsamplingTemprate {
		/// <summary>
		/// Adpcm32KHz is value 0, so unmatched text yields 32 kHz rather than NoResample.
		/// </summary>
		[LocalizeText("32 kHz")]
		Adpcm32KHz,
		[LocalizeText("22 kHz")]
		Adpcm22KHz,
		[LocalizeText("16 kHz")]
		Adpcm16KHz,
		[LocalizeText("11 kHz")]
		Adpcm11KHz,
		/// <summary>
		/// The leading space is part of the text. GetValue does not trim, so the input must be " 8
		/// kHz".
		/// </summary>
		[LocalizeText(" 8 kHz")]
		Adpcm8KHz,
		[LocalizeText("No resampling", "ja-JP", "リサンプルなし")]
		NoResample
	}

	/// <summary>
	/// ADXオーディオ:サンプリングレートの定数
	/// </summary>
	public enum EnumAdxRsamplingTemprate {
		/// <summary>
		/// Music30 is value 0 and is the fallback for unmatched text.
		/// </summary>
		[LocalizeText("MC30:30 min(MusicS 32 kHz)", "ja-JP", "MC30: 30分 (音楽S, 32kHz)")]
		Music30,
		[LocalizeText("MC24:24 min(MusicC 24 kHz)", "ja-JP", "MC24: 24分 (音楽C, 24kHz)")]
		Music24,
		[LocalizeText("MC20:20 min(MusicC 20 kHz)", "ja-JP", "MC20: 20分 (音楽C, 20kHz)")]
		Music20,
		[LocalizeText("MC16:16 min(MusicC 16 kHz)", "ja-JP", "MC16: 16分 (音楽C, 16kHz)")]
		Music16,
		[LocalizeText("MC12:12 min(MusicC 12 kHz)", "ja-JP", "MC12: 12分 (音楽C, 12kHz)")]
		Music12,
		[LocalizeText("No resampling", "ja-JP", "リサンプルなし")]
		NoResample
	}

	#endregion EnumCodecs
	#endregion Property列挙体
}
