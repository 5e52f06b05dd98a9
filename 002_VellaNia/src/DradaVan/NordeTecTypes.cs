/*
 * Declares enums and event delegates, with LocalizeText attributes on most enum members giving the
 * display text that LocalizeTextHelper reads. GetText takes the first LocalizeText attribute on a
 * member, returns the entry whose culture equals CurrentUICulture and otherwise the attribute's
 * DefaultText, while members without the attribute give null. GetValue runs the other way,
 * comparing a display string with each member's text while ignoring case.
 */
namespace VellaNia.DradaVan
{
	using System.Windows.Forms;
	using System.IO;
	using VellaNia.BrireRen.Utilities;
	using System.Windows.Forms.Design;

	#region FensaRaBuildEvent

	/// <summary>
	/// ビルドイベントで利用可能なマクロ
	/// </summary>
	public enum FensaRaBuildEventMacro {
		/// <summary>
		/// GetTexts returns these three texts in declaration order, because the implicit values 0
		/// to 2 follow it.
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

	/// <summary>
	/// Same sender-and-args shape as the three delegates above, so it can back a standard C# event.
	/// </summary>
	public delegate void ComplessParameterChangedEventHandler(object sender, ComplessParameterChangedEventArgs e);

	/// <summary>
	/// エディットモード
	/// </summary>
	public enum EditMode {
		/// <summary>
		/// No LocalizeText here, so GetText on either member returns null.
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
		/// GetValue ignores case, so the text utf8 resolves to Utf8 whenever GetText gives UTF8.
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
		/// <summary>
		/// No member has an attribute, so GetText and GetTexts give null for each.
		/// </summary>
		ProjectManager,
		SoundBankFolder,
		SoundBank,
		SoundSettingFolder,
	}

	/// <summary>
	/// ダウンミックスの方法
	/// </summary>
	public enum DownMixMode {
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
		[LocalizeText("32 kHz")]
		Adpcm32KHz,
		[LocalizeText("22 kHz")]
		Adpcm22KHz,
		[LocalizeText("16 kHz")]
		Adpcm16KHz,
		[LocalizeText("11 kHz")]
		Adpcm11KHz,
		/// <summary>
		/// The leading space is part of the text, so GetValue matches " 8 kHz" but not "8 kHz".
		/// </summary>
		[LocalizeText(" 8 kHz")]
		Adpcm8KHz,
		/// <summary>
		/// Several enums label NoResample with the same strings; GetValue searches only the enum
		/// type it is given, so they never compete.
		/// </summary>
		[LocalizeText("No resampling", "ja-JP", "リサンプルなし")]
		NoResample
	}

	/// <summary>
	/// ADXオーディオ:サンプリングレートの定数
	/// </summary>
	public enum EnumAdxRsamplingTemprate {
		/// <summary>
		/// Names and order equal those of EnumShortAdxRsamplingTemprate, so members with the same
		/// name share a value, e.g. Music24 is 1 in both.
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

	/// <summary>
	/// ADXオーディオ:サンプリングレートの短い表示名
	/// </summary>
	public enum EnumShortAdxRsamplingTemprate {
		[LocalizeText("MC30")]
		Music30,
		[LocalizeText("MC24")]
		Music24,
		[LocalizeText("MC20")]
		Music20,
		[LocalizeText("MC16")]
		Music16,
		[LocalizeText("MC12")]
		Music12,
		[LocalizeText("No resampling", "ja-JP", "リサンプルなし")]
		NoResample
	}

	/// <summary>
	/// AHXオーディオ:サンプリングレートとビット配分の定数
	/// </summary>
	public enum EnumAhxRsamplingTemprate {
		/// <summary>
		/// Names and order equal those of EnumShortAhxRsamplingTemprate, so members with the same
		/// name share a value, e.g. VoiceGC9 is 10 in both.
		/// </summary>
		[LocalizeText("FS2:Female voice S (24 kHz)", "ja-JP", "FS2: 女性音声S (24kHz)")]
		VoiceFS2,
		[LocalizeText("FA3:Female voice A (20 kHz)", "ja-JP", "FA3: 女性音声A (20kHz)")]
		VoiceFA3,
		[LocalizeText("FB3:Female voice B (16 kHz)", "ja-JP", "FB3: 女性音声B (16kHz)")]
		VoiceFB3,
		[LocalizeText("FC4:Female voice C (16 kHz)", "ja-JP", "FC4: 女性音声C (16kHz)")]
		VoiceFC4,
		[LocalizeText("FD5:Female voice D (16 kHz)", "ja-JP", "FD5: 女性音声D (16kHz)")]
		VoiceFD5,
		[LocalizeText("MA5:Male voice A (12 kHz)", "ja-JP", "MA5: 男性音声A (12kHz)")]
		VoiceMA5,
		[LocalizeText("MB6:Male voice B (12 kHz)", "ja-JP", "MB6: 男性音声B (12kHz)")]
		VoiceMB6,
		[LocalizeText("MC6:Male voice C (8 kHz)", "ja-JP", "MC6: 男性音声C (8kHz)")]
		VoiceMC6,
		[LocalizeText("GA7:Voice A (8 kHz)", "ja-JP", "GA7: 音声A (8kHz)")]
		VoiceGA7,
		[LocalizeText("GB8:Voice B (8 kHz)", "ja-JP", "GB8: 音声B (8kHz)")]
		VoiceGB8,
		[LocalizeText("GC9:Voice C (8 kHz)", "ja-JP", "GC9: 音声C (8kHz)")]
		VoiceGC9,
	}

	/// <summary>
	/// AHXオーディオ:短い表示名
	/// </summary>
	public enum EnumShortAhxRsamplingTemprate {
		[LocalizeText("FS2")]
		VoiceFS2,
		[LocalizeText("FA3")]
		VoiceFA3,
		[LocalizeText("FB3")]
		VoiceFB3,
		[LocalizeText("FC4")]
		VoiceFC4,
		[LocalizeText("FD5")]
		VoiceFD5,
		[LocalizeText("MA5")]
		VoiceMA5,
		[LocalizeText("MB6")]
		VoiceMB6,
		[LocalizeText("MC6")]
		VoiceMC6,
		[LocalizeText("GA7")]
		VoiceGA7,
		[LocalizeText("GB8")]
		VoiceGB8,
		[LocalizeText("GC9")]
		VoiceGC9,
	}

	/// <summary>
	/// HCAオーディオ:サンプリングレートの定数
	/// </summary>
	public enum EnumHcaRsamplingTemprate {
		[LocalizeText("24 kHz")]
		Hca24KHz,
		[LocalizeText("20 kHz")]
		Hca20KHz,
		[LocalizeText("16 kHz")]
		Hca16KHz,
		[LocalizeText("12 kHz")]
		Hca12KHz,
		[LocalizeText(" 8 kHz")]
		Hca8KHz,
		/// <summary>
		/// Declared after 8 kHz, Hca32KHz has value 5, so GetTexts lists 24, 20, 16, 12, 8 and 32
		/// kHz and then the NoResample text, not in order of rate.
		/// </summary>
		[LocalizeText("32 kHz")]
		Hca32KHz,
		[LocalizeText("No resampling", "ja-JP", "リサンプルなし")]
		NoResample
	}

	#endregion EnumCodecs
	#endregion Property列挙体
}
