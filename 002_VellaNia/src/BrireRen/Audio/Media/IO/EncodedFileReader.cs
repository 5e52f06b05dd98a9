using System;
using System.IO;
using System.Text;

namespace VellaNia.BrireRen.Audio.Media.IO
{
	/// <summary>
	/// stubs/CodecEncoders の代替エンコーダが書く、圧縮しない素朴な形式の読み込み
	/// (リトルエンディアン、40 バイトのヘッダ):
	///   0 FourCC (ビッグエンディアンで読んだ値が EnumFileFormat)、4 ヘッダサイズ (40)、
	///   8 チャンネル数 (16bit)、10 ビット数 (16bit, 16)、12 サンプリングレート、16 フレーム数、
	///   20 ループフラグ、24 ループ開始、28 ループ終了 (最後のフレームの次)、32 コーデックのパラメータ、
	///   36 データのバイト数、40 インターリーブされた 16bit PCM。
	/// </summary>
	public class EncodedFileReader : AudioReader
	{
		public const uint HeaderSize = 40;

		public EncodedFileReader(string path, EnumFileFormat format) : base(path, format) { }

		/// <summary>データの終わり (ヘッダ＋データ) のバイト位置</summary>
		protected long DataEnd { get; private set; }

		protected override void ReadHeader(BinaryReader br)
		{
			br.BaseStream.Position = 8;
			Channels = br.ReadUInt16();
			br.ReadUInt16();
			SamplingRate = br.ReadUInt32();
			SampleFrames = br.ReadUInt32();
			uint loopFlag = br.ReadUInt32();
			uint loopStart = br.ReadUInt32();
			uint loopEnd = br.ReadUInt32();
			br.ReadUInt32();
			DataEnd = HeaderSize + br.ReadUInt32();
			if (loopFlag != 0)
			{
				SetLoop(loopStart, loopEnd, LoopMarkerTypes.LoopPoints);
			}
		}

		protected override double[][] ReadData(BinaryReader br)
		{
			br.BaseStream.Position = HeaderSize;
			return ReadPcm(br, Channels, SampleFrames, 16, false, false);
		}
	}
}

namespace VellaNia.BrireRen.Audio.Media.IO
{
	/// <summary>ADX ファイルの読み込み</summary>
	public class AdxReader : EncodedFileReader
	{
		public AdxReader(string path) : base(path, EnumFileFormat.ADX) { }

		/// <summary>フッタの始まる位置 (ヘッダとデータの後ろ)</summary>
		public uint CalcFooterPosition()
		{
			return (uint)DataEnd;
		}
	}
}
