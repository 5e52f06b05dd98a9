using System;
using System.ComponentModel;

namespace VellaNia.BrireRen.Audio.Media.IO
{
	/// <summary>
	/// オーディオファイルの形式。値は先頭の FourCC (ビッグエンディアンで読んだ値)。
	/// </summary>
	public enum EnumFileFormat
	{
		/// <summary>読めない形式</summary>
		NONE = 0,
		/// <summary>RIFF WAVE ("RIFF")</summary>
		WAVE = 0x52494646,
		/// <summary>AIFF / AIFF-C ("FORM")</summary>
		AIFF = 0x464F524D,
		/// <summary>IMA ADPCM の WAVE ("BWAV")</summary>
		BWAV = 0x42574156,
		/// <summary>ヘッダ無し 32bit float リトルエンディアン</summary>
		RIFF_PCM = 0x52415746,
		/// <summary>ヘッダ無し 32bit float ビッグエンディアン</summary>
		RIFFX_PCM = 0x52415758,
		HeaderlessPCM_16 = 0x50434D10,
		HeaderlessPCM_24 = 0x50434D18,
		HeaderlessPCM_32 = 0x50434D20,
		AWB = 0x41465332,
		ADX = 0x41445820,
		AHX = 0x41485820,
		HCA = 0x48434120,
		MHCA = 0x4D484341,
		AT3 = 0x41543320,
		AT3P = 0x41543350,
		ATRAC9 = 0x41543920,
		PS4_AT9 = 0x50533439,
		VAG = 0x56414720,
		VITAVAG = 0x48564147,
		VAG_EXT = 0x56414745,
		VITA_EXT = 0x48564145,
		VPK = 0x56504B20,
		WIIADPCM = 0x44535020,
		DSPWAV = 0x44535057,
		ADPCM3DS = 0x43574156,
		XMA = 0x584D4120,
		AXWav = 0x41585756,
		Atx = 0x41545820,
		AAC = 0x41414320,
	}

	/// <summary>ループの有無</summary>
	public enum EnumLoopType
	{
		/// <summary>ループしない</summary>
		NoLooping = 0,
		/// <summary>ループする</summary>
		DoLooping = 1,
		/// <summary>旧名 (DoLooping と同じ)</summary>
		[Obsolete("Use DoLooping.")]
		Normal = DoLooping,
	}

	/// <summary>ループ位置の出どころ</summary>
	public enum LoopMarkerTypes
	{
		/// <summary>ループ情報なし</summary>
		None = 0,
		/// <summary>smpl チャンク (WAVE) または INST チャンク (AIFF) のループ</summary>
		LoopPoints,
		/// <summary>マーカー (cue / MARK) から求めたループ</summary>
		Old,
	}

	/// <summary>WAVE のサンプル形式</summary>
	public enum EnumWaveFormat
	{
		WaveFormatPcm = 1,
		WaveFormatIeeeFloat = 3,
		WaveFormatALaw = 6,
	}

	/// <summary>ループチャンクの書き方 (WaveWriter はどちらでも、ループするときに smpl チャンクを 1 つ書く)</summary>
	public enum EnumLoopChunkAlignment
	{
		/// <summary>一時ファイル用</summary>
		LoopChunkAlign_AddLoopFlag,
		/// <summary>ループ位置が有効な WAVE 出力用</summary>
		LoopChunkAlign_OnlyWaveChunk,
	}

	/// <summary>読み込みの段階</summary>
	public enum ReadingState
	{
		ReadHeader,
		ReadData,
		Completed,
	}

	/// <summary>読み込み進捗イベントの引数</summary>
	public class ReadProgressChangedEventArgs : ProgressChangedEventArgs
	{
		public ReadProgressChangedEventArgs(string path, ReadingState state, long fileSize, long position, long sampleFrames, long index)
			: base(sampleFrames > 0 ? (int)(Math.Min(index, sampleFrames) * 100 / sampleFrames) : 0, null)
		{
			this.Path = path;
			this.State = state;
			this.FileSize = fileSize;
			this.Position = position;
			this.SampleFrames = sampleFrames;
			this.Index = index;
		}

		public string Path { get; private set; }
		public ReadingState State { get; private set; }
		public long FileSize { get; private set; }
		public long Position { get; private set; }
		public long SampleFrames { get; private set; }
		public long Index { get; private set; }
	}

	/// <summary>読み込み進捗イベントのデリゲート</summary>
	public delegate void ReadProgressChangedEventHandler(object sender, ReadProgressChangedEventArgs e);
}
