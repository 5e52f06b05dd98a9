using System;
using VellaNia.BrireRen.Utilities;

namespace VellaNia.DradaVan.Encode
{
	/// <summary>
	/// AtmEnc のビルド処理の状態
	/// </summary>
	public enum BuildState
	{
		[LocalizeText("Ready", "ja-JP", "準備完了")]
		Ready,
		[LocalizeText("Encoding...", "ja-JP", "エンコード中...")]
		Encode,
		[LocalizeText("Making the stream AWB file...", "ja-JP", "ストリーム用AWBファイル作成中...")]
		MakeAwbForStream,
		[LocalizeText("Making the memory AWB file...", "ja-JP", "メモリ用AWBファイル作成中...")]
		MakeAwbForMemory,
		[LocalizeText("Making the ACB file...", "ja-JP", "ACBファイル作成中...")]
		MakeAcb,
		[LocalizeText("Completed", "ja-JP", "完了")]
		Completed,
		[LocalizeText("Finished", "ja-JP", "終了")]
		Finish,
		[LocalizeText("Aborted", "ja-JP", "中止しました")]
		Abort,
		[LocalizeText("Error", "ja-JP", "エラー")]
		Error,
	}

	/// <summary>
	/// ビルドログの形式
	/// </summary>
	public enum LogTypes
	{
		Project,
		Csv,
	}

	/// <summary>
	/// ACB作成ツールへ渡すシンセパラメータ (名前がオプション名です)
	/// </summary>
	public enum SynthParameters
	{
		/// <summary>
		/// Member names are used as the option names, so they must not be renamed or recased.
		/// </summary>
		bussendlevel0,
		bussendlevel1,
		bussendlevel2,
		bussendlevel3,
		bussendlevel4,
		bussendlevel5,
		bussendlevel6,
		bussendlevel7,
	}

	/// <summary>
	/// コマンドライン引数の解析エラー
	/// </summary>
	public enum DradaVanEncedArgmentAnalizeError
	{
		NoError,
		NotFoundInputDirectory,
		NotFoundEncodeFiles,
		NotFoundOutputEncodeFilePath,
		NotFoundOutputAwbFilePath,
		NotSupportTarget,
		NotSupportedCommandLineArgment,
		IllegalCharacterIsTargetType,
		IllegalCharacterIsCodecType,
		IllegalCharacterIsQuality,
		IllegalCharacterIsHcaQuality,
		IllegalCharacterIsPolyohony,
		IllegalCharacterIsBufferSize,
		IllegalCharacterIsCPKFileMode,
		BufferSizeCannotAppointValueOfUnder512,
		FailedReadingOfCsvFile,
		FailedRegisterdSourceFile,
		OutputFileNameIncludedZenkakuCode,
	}

	public delegate void AtomEncoderBuildCompletedEventHandler(object sender, AtomEncoderBuildCompletedEventArgs e);
	public delegate void ArgmentAnalizeErrorEventHandler(object sender, ArgmentAnalizeErrorEventArgs e);

	/// <summary>
	/// ビルドで作られたファイル
	/// </summary>
	public class BuildResultFiles
	{
		public string StreamAwbFile;
		public string StreamAwbHeaderFile;
		public string AcbFile;
		public string AcbHeaderFile;
		public string LogFile;
		public bool bStreamAwbFile;
		public bool bStreamAwbHeaderFile;
		public bool bAcbFile;
		public bool bAcbHeaderFile;
		public bool bLogFile;
	}

	/// <summary>
	/// ビルド完了通知のデータ
	/// </summary>
	public class AtomEncoderBuildCompletedEventArgs : EventArgs
	{
		/// <summary>
		/// The value is set once in the constructor and cannot change after the event is raised.
		/// </summary>
		private readonly string buildResultInfo;

		public AtomEncoderBuildCompletedEventArgs(string buildResultInfo)
		{
			this.buildResultInfo = buildResultInfo;
		}

		/// <summary>
		/// 作成したファイルの一覧テキスト
		/// </summary>
		public string BuildResultInfo
		{
			get { return this.buildResultInfo; }
		}
	}

	/// <summary>
	/// コマンドライン引数の解析エラー通知のデータ
	/// </summary>
	public class ArgmentAnalizeErrorEventArgs : EventArgs
	{
		private readonly DradaVanEncedArgmentAnalizeError error;
		private readonly string argValue;

		public ArgmentAnalizeErrorEventArgs(DradaVanEncedArgmentAnalizeError error, string argValue)
		{
			this.error = error;
			this.argValue = argValue;
		}

		public DradaVanEncedArgmentAnalizeError Error
		{
			get { return this.error; }
		}

		public string ArgValue
		{
			get { return this.argValue; }
		}
	}
}
