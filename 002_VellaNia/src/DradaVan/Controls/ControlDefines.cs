using VellaNia.BrireRen.Core;
using VellaNia.BrireRen.Utilities;

namespace VellaNia.DradaVan.Controls
{
	/// <summary>
	/// サウンドソース一覧の列。値が列とセルの位置です (Id = 0, Progress = 2)。
	/// </summary>
	public enum SourceListItem
	{
		/// <summary>
		/// The declaration order sets each column's index. Inserting or reordering members shifts
		/// every later column and cell.
		/// </summary>
		[LocalizeText("ID")]
		Id,
		[LocalizeText("Contents Name", "ja-JP", "コンテンツ名")]
		ContentsFileName,
		[LocalizeText("Progress", "ja-JP", "進捗")]
		Progress,
		[LocalizeText("Active", "ja-JP", "有効")]
		Active,
		[LocalizeText("Codec", "ja-JP", "コーデック")]
		Codec,
		[LocalizeText("Stream Type", "ja-JP", "ストリームタイプ")]
		StreamType,
		[LocalizeText("Sampling Rate", "ja-JP", "サンプリングレート")]
		SamplingRate,
		[LocalizeText("Resampling Rate", "ja-JP", "リサンプリングレート")]
		ResamplingRate,
		[LocalizeText("Compression", "ja-JP", "圧縮")]
		Compless,
		[LocalizeText("Quality", "ja-JP", "品質")]
		BisPerSecond,
		[LocalizeText("Cutoff", "ja-JP", "カットオフ")]
		HcaCutoffFreq,
		[LocalizeText("Encode Size", "ja-JP", "エンコードサイズ")]
		EncodeSize,
		[LocalizeText("File Size", "ja-JP", "ファイルサイズ")]
		FileSize,
		[LocalizeText("Volume", "ja-JP", "ボリューム")]
		Volume,
		[LocalizeText("Prefetch Time", "ja-JP", "プリフェッチ時間")]
		PrefetchTime,
		[LocalizeText("Loop", "ja-JP", "ループ")]
		Loop,
		[LocalizeText("Channels", "ja-JP", "チャンネル")]
		Channels,
		[LocalizeText("Frames", "ja-JP", "フレーム数")]
		Frames,
		[LocalizeText("Duration", "ja-JP", "再生時間")]
		Duration,
		[LocalizeText("Local File Path", "ja-JP", "ローカルファイルパス")]
		LocalFilePath,
	}

	/// <summary>
	/// サウンドソース一覧の表示フィルタ
	/// </summary>
	public enum FileListDisplayFilterTypes
	{
		All,
		Target,
		NoTarget,
		AutoResampling,
		ManualResampling,
	}

	/// <summary>
	/// AdpcmEncodeEditor が通知する編集の種類
	/// </summary>
	public enum EditTypes
	{
		Resampling,
		PlaybackLength,
		SoundBufferSize,
		Polyphony,
	}

	public delegate void ItemPropertyChangedEventHandler(object sender, ItemPropertyChangedEventArgs e);
	public delegate void AdpcmEncodeEditorParameterChangedEventHandler(object sender, AdpcmEncodeEditorParameterChangedEventArgs e);

	/// <summary>
	/// プロパティ1つの変更 (Target の PropertyName を OldValue から NewValue へ)。
	/// ReEncode が true なら再エンコードが必要な編集です。
	/// </summary>
	public struct UpdatePropertyStruct
	{
		public string PropertyName;
		public OrcaObject Target;
		public OrcaObject Parent;
		public object OldValue;
		public object NewValue;
		public bool ReEncode;
	}

	/// <summary>
	/// エンコードエディタ。Tag に編集対象のバンクを持ちます。
	/// </summary>
	public interface IEncodeEditor
	{
		object Tag { get; set; }
	}
}
