using VellaNia.BrireRen.Utilities;
using VellaNia.DradaVan.Objects;

namespace VellaNia.DradaVan.Core
{
	/// <summary>
	/// ソースの登録・検査の結果。NoError 以外は LocalizeTextHelper.GetText でメッセージになります。
	/// </summary>
	public enum EnumAtomEncoderError
	{
		/// <summary>
		/// NoError is 0, so a default or uninitialized value means no error.
		/// </summary>
		NoError = 0,
		/// <summary>
		/// The LocalizeText attribute is the message source. NoError has none because it is never
		/// shown.
		/// </summary>
		[LocalizeText("This audio file has already been added.", "ja-JP", "この音声ファイルはすでに登録されています。")]
		AlreadyAddedAudioFile,
		[LocalizeText("The -lps/-lpe options and the -lpa option cannot be used at the same time.", "ja-JP", "-lps/-lpe オプションと -lpa オプションは同時に使用できません。")]
		CannotUseLpsLpeAndLpaOpsionSimultaneously,
		[LocalizeText("The codec differs from the codec of the sound bank.", "ja-JP", "コーデックがサウンドバンクと異なります。")]
		CodecTabIsDefference,
		[LocalizeText("The file has no channels.", "ja-JP", "チャンネル数が0のファイルです。")]
		FileIsChannel0,
		[LocalizeText("The file is not an audio file.", "ja-JP", "音声ファイルではありません。")]
		FileIsNoVoiceFile,
		[LocalizeText("The file format is not supported.", "ja-JP", "サポートしていないファイル形式です。")]
		FileIsNotSupportFormat,
		[LocalizeText("The file has no sample frames.", "ja-JP", "サンプル数が0のファイルです。")]
		FileIsNumFrame0,
		[LocalizeText("The sampling rate of the file is below 1000 Hz.", "ja-JP", "サンプリングレートが1000Hz未満のファイルです。")]
		FileIsSamplingRate1000,
		[LocalizeText("The contents name contains double-byte characters.", "ja-JP", "コンテンツ名に全角文字が含まれています。")]
		HasContantNameZenkakuCode,
		[LocalizeText("The file name contains double-byte characters.", "ja-JP", "ファイル名に全角文字が含まれています。")]
		HasFileNameZenkakuCode,
		[LocalizeText("The input file is an encoded file.", "ja-JP", "入力ファイルはエンコード済みファイルです。")]
		InputFileIsEncodedFile,
		[LocalizeText("The file was not found.", "ja-JP", "ファイルが見つかりません。")]
		NotFoundFilePath,
		[LocalizeText("A compression type must be selected.", "ja-JP", "圧縮タイプを選択してください。")]
		SelectedCompressTypeByAll,
		[LocalizeText("This ID is already used.", "ja-JP", "このIDはすでに使用されています。")]
		UsedContantId,
		[LocalizeText("This contents name is already used.", "ja-JP", "このコンテンツ名はすでに使用されています。")]
		UsedContantName,
	}

	/// <summary>
	/// NordeTecEventArgs が表す更新の種類
	/// </summary>
	public enum EnumAtomEncoderUpdateEventTypes
	{
		/// <summary>
		/// NoEvent is first, so the default value carries no update.
		/// </summary>
		NoEvent,
		LocalFileAdding,
		LocalFileAdded,
		SourceAdded,
		SourceRemoving,
		SourceRemoved,
		SourceParamterChanged,
	}

	/// <summary>
	/// サウンドリストCSVの列。名前がヘッダ文字列で、先頭の8つは ValidCsvHeaders の順です。
	/// </summary>
	public enum SoundListCsvParams
	{
		/// <summary>
		/// Member names are written as header strings, so renaming a member changes the CSV format.
		/// The first eight must stay in the ValidCsvHeaders order.
		/// </summary>
		FilePath,
		ContentsName,
		ContentsId,
		Codec,
		ResamplingRate,
		EncodingQuality,
		Volume,
		CutoffFrequency,
		StreamType,
		PrefetchTime,
		LoopFlag,
		Channels,
		Duration,
		BuildStatus,
		LastEditedTime,
		LastEncodedTime,
		Reserve1,
		Reserve2,
	}

	public delegate void SoundSourceAddedEventHanlder(object sender, SoundSourceAddedEventArgs e);
	public delegate void SoundSourceRemovedEventHanlder(object sender, SoundSourceRemovedEventArgs e);
	public delegate void SoundSourceRemovingEventHanlder(object sender, SoundSourceRemovingEventArgs e);
	public delegate void SoundSourceMovedEventHanlder(object sender, SoundSourceMovedEventArgs e);
	public delegate void SoundSourceParamterChangedEventHanlder(object sender, SoundSourceParamterChangedEventArgs e);
	public delegate void PlaySoundLocationEventHanlder(object sender, PlaySoundLocationEventArgs e);
	public delegate void LocalFileAddedErrorEventHandler(object sender, LocalFileAddedErrorEventArgs e);
	public delegate void LocalFileAddedEventHandler(object sender, LocalFileAddedEventArgs e);

	/// <summary>
	/// ターゲット機でのプレビュー再生(開発機ごとに1つ)。
	/// </summary>
	public interface IFensaRaPreview
	{
		FensaRaSoundSource SoundLocation { get; }
		ulong KeyCode { set; }
		void Play();
		void Stop();
		void Reset();
		void EncodedFilePlay();
	}
}
