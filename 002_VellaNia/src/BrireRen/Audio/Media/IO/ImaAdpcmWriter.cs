/*
 * Buffers every sample of every channel in memory, then writes the whole IMA ADPCM WAVE file in
 * Finish: a 60-byte header, the encoded blocks, an optional loop chunk, and finally the patched
 * total size. Encode turns each sample's distance from a running predictor into a 4-bit code.
 * Update, used by both Encode and Decode, moves the predictor and step index from that code, so
 * both sides follow identical state. Decode reads back the block layout that Finish writes.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace VellaNia.BrireRen.Audio.Media.IO.IMAADPCMencd
{
	/// <summary>IMA ADPCM エンコーダの定義</summary>
	public static class ImaAdpcmEncoder
	{
		/// <summary>出力ファイルの拡張子</summary>
		public const string Extension = ".wav";
	}

	/// <summary>
	/// IMA ADPCM (WAVE_FORMAT_IMA_ADPCM) の WAVE の書き出し。1 ブロックは 1 チャンネルあたり 256 バイト、505 サンプル。
	/// ループするときは smpl チャンクを付ける。
	/// </summary>
	public class ImaAdpcmWriter : AudioWriter
	{
		public const int FormatTag = 0x11;
		public const int SamplesPerBlock = 505;
		private const int BlockBytesPerChannel = 256;
		/// <summary>
		/// The header is 12 bytes of file header, 8 + 20 for the format chunk, 8 + 4 for the
		/// frame-count chunk, and 8 for the data chunk header, which makes 60.
		/// </summary>
		private const int HeaderBytes = 60;

		private static readonly int[] IndexTable = { -1, -1, -1, -1, 2, 4, 6, 8, -1, -1, -1, -1, 2, 4, 6, 8 };
		private static readonly int[] StepTable = {
			7, 8, 9, 10, 11, 12, 13, 14, 16, 17, 19, 21, 23, 25, 28, 31, 34, 37, 41, 45, 50, 55, 60, 66, 73, 80, 88, 97, 107,
			118, 130, 143, 157, 173, 190, 209, 230, 253, 279, 307, 337, 371, 408, 449, 494, 544, 598, 658, 724, 796, 876, 963,
			1060, 1166, 1282, 1411, 1552, 1707, 1878, 2066, 2272, 2499, 2749, 3024, 3327, 3660, 4026, 4428, 4871, 5358, 5894,
			6484, 7132, 7845, 8630, 9493, 10442, 11487, 12635, 13899, 15289, 16818, 18500, 20350, 22385, 24623, 27086, 29794, 32767 };

		private readonly List<short>[] samples;

		public ImaAdpcmWriter(string path, uint samplingRate, ushort channels)
			: base(path, samplingRate, channels)
		{
			samples = new List<short>[channels];
			for (int ch = 0; ch < channels; ch++)
			{
				samples[ch] = new List<short>();
			}
		}

		/// <summary>エンコード後のファイルのバイト数 (ヘッダ込み、ループチャンク無し)</summary>
		public static uint CalcEncodeSize(uint sampleFrames, int channels, int samplingRate)
		{
			// Example: 1000 frames in stereo give 2 blocks, so the size is 2 × 512 + 60 = 1084
			// bytes.
			uint blocks = (uint)((sampleFrames + SamplesPerBlock - 1) / SamplesPerBlock);
			return blocks * (uint)(BlockBytesPerChannel * channels) + HeaderBytes;
		}

		public override void WriteSamples(double[][] buffer, int offset, int count)
		{
			for (int ch = 0; ch < Channels; ch++)
			{
				for (int i = offset; i < offset + count; i++)
				{
					// Channels missing from the buffer are filled with silence, so every list
					// keeps the same length.
					samples[ch].Add(ch < buffer.Length ? AudioReader.ToInt16(buffer[ch][i]) : (short)0);
				}
			}
		}

		protected override void Finish()
		{
			int frames = samples[0].Count;
			int blockAlign = BlockBytesPerChannel * Channels;
			using (BinaryWriter w = new BinaryWriter(new FileStream(path, FileMode.Create, FileAccess.Write)))
			{
				uint dataSize = CalcEncodeSize((uint)frames, Channels, (int)SamplingRate) - HeaderBytes;
				w.Write(0x46464952);
				w.Write(0);
				w.Write(0x45564157);
				w.Write(0x20746D66);
				w.Write(20);
				w.Write((ushort)FormatTag);
				w.Write(Channels);
				w.Write(SamplingRate);
				// Average bytes per second, computed in 64 bits. Example: 44100 Hz stereo gives
				// 44100 × 512 / 505 = 44711.
				w.Write((uint)((long)SamplingRate * blockAlign / SamplesPerBlock));
				w.Write((ushort)blockAlign);
				w.Write((ushort)4);
				w.Write((ushort)2);
				w.Write((ushort)SamplesPerBlock);
				w.Write(0x74636166);
				w.Write(4);
				w.Write(frames);
				w.Write(0x61746164);
				w.Write(dataSize);
				int[] predictor = new int[Channels];
				int[] index = new int[Channels];
				// Each channel's index carries over from one block to the next, while the
				// predictor restarts at the block's first sample.
				for (int start = 0; start < frames; start += SamplesPerBlock)
				{
					for (int ch = 0; ch < Channels; ch++)
					{
						// The first sample of each block is stored exactly in the 4-byte channel
						// header, with the current index and a zero byte.
						predictor[ch] = Sample(ch, start);
						w.Write((short)predictor[ch]);
						w.Write((byte)index[ch]);
						w.Write((byte)0);
					}
					// The remaining 504 samples form 63 groups of 8. Each group is 4 bytes per
					// channel, with channels interleaved, so each channel uses 4 + 63 × 4 = 256
					// bytes per block.
					for (int group = 0; group < (SamplesPerBlock - 1) / 8; group++)
					{
						for (int ch = 0; ch < Channels; ch++)
						{
							for (int k = 0; k < 8; k += 2)
							{
								// The earlier sample goes in the low nibble. Sample() pads past
								// the end with 0, which fills the last block.
								int lo = Encode(Sample(ch, start + 1 + group * 8 + k), ref predictor[ch], ref index[ch]);
								int hi = Encode(Sample(ch, start + 2 + group * 8 + k), ref predictor[ch], ref index[ch]);
								w.Write((byte)(lo | (hi << 4)));
							}
						}
					}
				}
				if (LoopType == EnumLoopType.DoLooping)
				{
					// This chunk body is 60 bytes: 28 zero bytes, a count of 1, 12 zero bytes, the
					// loop start and end, then 8 zero bytes.
					w.Write(0x6C706D73);
					w.Write(60);
					w.Write(new byte[28]);
					w.Write(1);
					w.Write(new byte[12]);
					w.Write((uint)LoopStart);
					w.Write((uint)LoopEnd);
					w.Write(new byte[8]);
				}
				// The total size is known only after everything is written, so it is patched here
				// at offset 4.
				w.Seek(4, SeekOrigin.Begin);
				w.Write((uint)(w.BaseStream.Length - 8));
				FileSize = w.BaseStream.Length;
			}
		}

		private int Sample(int ch, int i)
		{
			return i < samples[ch].Count ? samples[ch][i] : 0;
		}

		private static int Encode(int sample, ref int predictor, ref int index)
		{
			// Worked example: step 7 and diff 20 set bit 4 (remainder 13), bit 2 (remainder 10)
			// and bit 1, giving nibble 7. Update then adds 0 + 7 + 3 + 1 = 11 to the predictor.
			int step = StepTable[index];
			int diff = sample - predictor;
			int nibble = 0;
			if (diff < 0)
			{
				nibble = 8;
				diff = -diff;
			}
			for (int bit = 4; bit > 0; bit >>= 1, step >>= 1)
			{
				if (diff >= step)
				{
					nibble |= bit;
					diff -= step;
				}
			}
			Update(nibble, ref predictor, ref index);
			return nibble;
		}

		/// <summary>
		/// This is shared with Decode, so the encoder's predictor tracks exactly what a decoder
		/// reconstructs rather than the true input.
		/// </summary>
		private static void Update(int nibble, ref int predictor, ref int index)
		{
			int step = StepTable[index];
			int delta = step >> 3;
			if ((nibble & 4) != 0) delta += step;
			if ((nibble & 2) != 0) delta += step >> 1;
			if ((nibble & 1) != 0) delta += step >> 2;
			predictor = Math.Max(-32768, Math.Min(32767, predictor + ((nibble & 8) != 0 ? -delta : delta)));
			// The index is clamped to 0..88 so it always stays a valid StepTable position.
			index = Math.Max(0, Math.Min(88, index + IndexTable[nibble]));
		}

		/// <summary>IMA ADPCM のデータ部をデコードする。</summary>
		internal static double[][] Decode(byte[] data, int channels, long frames)
		{
			double[][] result = new double[channels][];
			for (int ch = 0; ch < channels; ch++)
			{
				result[ch] = new double[frames];
			}
			int blockAlign = BlockBytesPerChannel * channels;
			int[] predictor = new int[channels];
			int[] index = new int[channels];
			// Only whole blocks are decoded. A trailing partial block is ignored, and frames it
			// would have covered stay 0.
			for (int block = 0, start = 0; (block + 1) * blockAlign <= data.Length && start < frames; block++, start += SamplesPerBlock)
			{
				int p = block * blockAlign;
				for (int ch = 0; ch < channels; ch++, p += 4)
				{
					predictor[ch] = BitConverter.ToInt16(data, p);
					// The stored index is clamped the same way Update clamps it, so a bad byte
					// cannot index past StepTable.
					index[ch] = Math.Min(88, (int)data[p + 2]);
					result[ch][start] = predictor[ch];
				}
				for (int group = 0; group < (SamplesPerBlock - 1) / 8; group++)
				{
					for (int ch = 0; ch < channels; ch++)
					{
						for (int k = 0; k < 8; k++)
						{
							// Even k reads the low nibble and odd k the high one, mirroring how
							// Finish packs them.
							int nibble = (data[p + k / 2] >> (4 * (k & 1))) & 0xF;
							Update(nibble, ref predictor[ch], ref index[ch]);
							long i = start + 1 + group * 8 + k;
							if (i < frames)
							{
								result[ch][i] = predictor[ch];
							}
						}
						p += 4;
					}
				}
			}
			return result;
		}
	}
}
