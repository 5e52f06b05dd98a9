/*
 * Writers that turn per-channel double samples in 16-bit amplitude units into files.
 * CreateInstance maps a format to WaveWriter, ImaAdpcmWriter or RawDataWriter, or returns null for
 * any other format. It also turns the caller's loop end, one past the last frame, into the last
 * loop frame. Callers write with WriteSamples and must then call Close or Dispose, which runs the
 * subclass's Finish only once to write the final header and release the file.
 */
using System;
using System.IO;
using VellaNia.BrireRen.Audio.Media.IO.IMAADPCMencd;
using VellaNia.BrireRen.Audio.Media.IO.Wave;

namespace VellaNia.BrireRen.Audio.Media.IO
{
	/// <summary>
	/// オーディオファイルの書き出し。サンプルは 16bit の振幅を単位とする double か short で渡す。
	/// ヘッダとループ情報は Close で確定する。
	/// </summary>
	public abstract class AudioWriter : IDisposable
	{
		protected readonly string path;
		/// <summary>
		/// Set before Finish runs, so repeated Close or Dispose calls do nothing.
		/// </summary>
		private bool closed;

		protected AudioWriter(string path, uint samplingRate, ushort channels)
		{
			this.path = path;
			this.SamplingRate = samplingRate;
			this.Channels = channels;
		}

		/// <summary>書くフレーム数 (Close の前に実際の数を設定する)</summary>
		public long SampleFrames { get; set; }
		public EnumLoopType LoopType { get; set; }
		public long LoopStart { get; set; }
		/// <summary>ループの最後のフレーム</summary>
		public long LoopEnd { get; set; }
		public uint SamplingRate { get; private set; }
		public ushort Channels { get; private set; }
		/// <summary>Close 後のファイルのバイト数</summary>
		public long FileSize { get; protected set; }

		/// <summary>形式に合った書き出しを作る。</summary>
		public static AudioWriter CreateInstance(EnumFileFormat format, string path, uint samplingRate, ushort channels, ushort bits)
		{
			return CreateInstance(format, path, samplingRate, channels, bits, 0, 0, 0);
		}

		/// <summary>形式とフレーム数、ループ位置 (loopEnd はループの最後のフレームの次) を指定して書き出しを作る。対応しない形式は null。</summary>
		public static AudioWriter CreateInstance(EnumFileFormat format, string path, uint samplingRate, ushort channels, ushort bits, long sampleFrames, uint loopStart, uint loopEnd)
		{
			AudioWriter writer = null;
			switch (format)
			{
				case EnumFileFormat.WAVE:
					// bufferFrames 0 gives WaveWriter its minimum 4096-byte buffer.
					writer = new WaveWriter(path, EnumWaveFormat.WaveFormatPcm, samplingRate, channels, bits, 0, loopStart, loopEnd, EnumLoopChunkAlignment.LoopChunkAlign_AddLoopFlag);
					break;
				case EnumFileFormat.BWAV:
					writer = new ImaAdpcmWriter(path, samplingRate, channels);
					// The ImaAdpcmWriter constructor takes no loop arguments, so the start is set
					// here; the loop end is set below for every writer.
					writer.LoopStart = loopStart;
					break;
				case EnumFileFormat.RIFF_PCM:
				case EnumFileFormat.RIFFX_PCM:
					writer = new Raw.RawDataWriter(path, format, samplingRate, channels, sampleFrames);
					break;
			}
			if (writer != null)
			{
				writer.SampleFrames = sampleFrames;
				// Example: loopStart 1000 and loopEnd 5000 give DoLooping and LoopEnd 4999.
				// loopEnd 0 gives NoLooping and LoopEnd 0. This overwrites the loop end the
				// WaveWriter constructor stored.
				writer.LoopType = loopStart < loopEnd ? EnumLoopType.DoLooping : EnumLoopType.NoLooping;
				writer.LoopEnd = loopEnd > 0 ? loopEnd - 1 : 0;
			}
			return writer;
		}

		/// <summary>ファイルの中身を書き足し、そのバイト数を返す。</summary>
		public static long WriteInFile(BinaryWriter writer, string file)
		{
			// Reads the whole file into memory before appending it.
			byte[] bytes = File.ReadAllBytes(file);
			writer.Write(bytes);
			return bytes.Length;
		}

		/// <summary>チャンネルごとのサンプルを全部書く。</summary>
		public void WriteSamples(short[][] buffer)
		{
			double[][] d = new double[buffer.Length][];
			for (int ch = 0; ch < buffer.Length; ch++)
			{
				d[ch] = Array.ConvertAll(buffer[ch], s => (double)s);
			}
			// The frame count comes from channel 0, so the buffer needs at least one channel.
			WriteSamples(d, 0, buffer[0].Length);
		}

		/// <summary>チャンネルごとのサンプルの offset から count フレームを書く。</summary>
		public abstract void WriteSamples(double[][] buffer, int offset, int count);

		/// <summary>ヘッダとループ情報を書いてファイルを閉じる。</summary>
		public void Close()
		{
			if (!closed)
			{
				closed = true;
				Finish();
			}
		}

		protected abstract void Finish();

		public void Dispose()
		{
			Close();
		}
	}
}

namespace VellaNia.BrireRen.Audio.Media.IO.Wave
{
	/// <summary>
	/// RIFF WAVE の書き出し (PCM 8/16/24/32bit、IEEE float 32bit)。ループするときは smpl チャンクを付ける。
	/// </summary>
	public class WaveWriter : AudioWriter
	{
		private readonly EnumWaveFormat waveFormat;
		private readonly int bits;
		private readonly BinaryWriter writer;
		private long frames;

		/// <param name="bufferFrames">書き込みバッファのフレーム数</param>
		public WaveWriter(string path, EnumWaveFormat waveFormat, uint samplingRate, ushort channels, uint bits, int bufferFrames, long loopStart, long loopEnd, EnumLoopChunkAlignment loopChunkAlign)
			: base(path, samplingRate, channels)
		{
			// Any format other than IEEE float is written as PCM, and float always uses 32 bits.
			this.waveFormat = waveFormat == EnumWaveFormat.WaveFormatIeeeFloat ? waveFormat : EnumWaveFormat.WaveFormatPcm;
			this.bits = waveFormat == EnumWaveFormat.WaveFormatIeeeFloat ? 32 : (int)bits;
			this.LoopStart = loopStart;
			this.LoopEnd = loopEnd;
			// Example: 1024 frames, 2 channels and 16 bits give 4096 bytes; smaller results are
			// raised to 4096.
			int bufferSize = Math.Max(4096, bufferFrames * channels * this.bits / 8);
			writer = new BinaryWriter(new BufferedStream(new FileStream(path, FileMode.Create, FileAccess.Write), bufferSize));
			// Reserves room for the RIFF, fmt and data headers (12 + 24 + 8 bytes), which Finish
			// fills once the sizes are known.
			writer.Write(new byte[44]);
		}

		public override void WriteSamples(double[][] buffer, int offset, int count)
		{
			for (int i = offset; i < offset + count; i++)
			{
				for (int ch = 0; ch < Channels; ch++)
				{
					// Channels missing from the buffer are written as silence.
					double v = ch < buffer.Length ? buffer[ch][i] : 0;
					if (waveFormat == EnumWaveFormat.WaveFormatIeeeFloat)
					{
						writer.Write((float)(v / 32768.0));
					}
					else if (bits == 8)
					{
						// Integer division truncates toward zero: -32768 becomes 0, -1 becomes
						// 128, and 32767 becomes 255.
						writer.Write((byte)(AudioReader.ToInt16(v) / 256 + 128));
					}
					else if (bits == 16)
					{
						writer.Write(AudioReader.ToInt16(v));
					}
					else
					{
						// 24- and 32-bit samples are clamped, scaled by 2^(bits-16) and written
						// little-endian. Example: 32767 at 24 bits becomes 8388352.
						long s = (long)Math.Round(Math.Max(-32768.0, Math.Min(32767.0, v)) * (1L << (bits - 16)));
						for (int k = 0; k < bits / 8; k++)
						{
							writer.Write((byte)(s >> (8 * k)));
						}
					}
				}
			}
			// Counts frames, not bytes; Finish derives the data size from this.
			frames += count;
		}

		protected override void Finish()
		{
			int blockAlign = Channels * bits / 8;
			long dataSize = frames * blockAlign;
			// RIFF chunks are word-aligned, so an odd data size gets one pad byte while the data
			// size field keeps the odd value. Example: 3 mono 8-bit frames.
			if ((dataSize & 1) != 0)
			{
				writer.Write((byte)0);
			}
			if (LoopType == EnumLoopType.DoLooping)
			{
				// smpl チャンク: ヘッダ 36 バイトとループ 1 つ (24 バイト)。LoopEnd は最後のフレーム。
				writer.Write(new[] { (byte)'s', (byte)'m', (byte)'p', (byte)'l' });
				// Chunk size 60 is the 36-byte header plus one 24-byte loop. Manufacturer and
				// product follow as 0.
				writer.Write(60);
				writer.Write(0);
				writer.Write(0);
				// Sample period in nanoseconds; 48000 Hz gives 20833.
				writer.Write((int)(1000000000L / Math.Max(1, SamplingRate)));
				// MIDI unity note 60, then 12 zero bytes for pitch fraction, SMPTE format and
				// SMPTE offset.
				writer.Write(60);
				writer.Write(new byte[12]);
				// One loop with no sampler data, followed by cue ID 0 and loop type 0.
				writer.Write(1);
				writer.Write(0);
				writer.Write(0);
				writer.Write(0);
				writer.Write((uint)LoopStart);
				writer.Write((uint)LoopEnd);
				// Fraction 0, and play count 0, meaning endless.
				writer.Write(0);
				writer.Write(0);
			}
			// Measured after the pad byte and the smpl chunk so the RIFF size counts both; the 8
			// bytes of the RIFF header itself are excluded.
			long riffSize = writer.BaseStream.Position - 8;
			writer.Seek(0, SeekOrigin.Begin);
			writer.Write(new[] { (byte)'R', (byte)'I', (byte)'F', (byte)'F' });
			writer.Write((uint)riffSize);
			writer.Write(new[] { (byte)'W', (byte)'A', (byte)'V', (byte)'E', (byte)'f', (byte)'m', (byte)'t', (byte)' ' });
			writer.Write(16);
			writer.Write((ushort)waveFormat);
			writer.Write(Channels);
			writer.Write(SamplingRate);
			// Byte rate: for example, 44100 Hz with 2-channel 16-bit samples (block align 4) gives
			// 176400.
			writer.Write(SamplingRate * (uint)blockAlign);
			writer.Write((ushort)blockAlign);
			writer.Write((ushort)bits);
			writer.Write(new[] { (byte)'d', (byte)'a', (byte)'t', (byte)'a' });
			writer.Write((uint)dataSize);
			writer.Flush();
			// The file size includes the headers and the smpl chunk.
			FileSize = writer.BaseStream.Length;
			writer.Close();
		}
	}
}

namespace VellaNia.BrireRen.Audio.Media.IO.Raw
{
	/// <summary>
	/// ヘッダの無い 32bit float のインターリーブ形式の書き出し。RIFF_PCM はリトルエンディアン、RIFFX_PCM はビッグエンディアン。
	/// </summary>
	public class RawDataWriter : AudioWriter
	{
		private readonly bool bigEndian;
		private readonly BinaryWriter writer;

		public RawDataWriter(string path, EnumFileFormat format, uint samplingRate, ushort channels, long sampleFrames)
			: base(path, samplingRate, channels)
		{
			this.bigEndian = format == EnumFileFormat.RIFFX_PCM;
			this.SampleFrames = sampleFrames;
			writer = new BinaryWriter(new BufferedStream(new FileStream(path, FileMode.Create, FileAccess.Write)));
		}

		public override void WriteSamples(double[][] buffer, int offset, int count)
		{
			for (int i = offset; i < offset + count; i++)
			{
				for (int ch = 0; ch < Channels; ch++)
				{
					// Each sample becomes a float from -1 to 1; channels missing from the buffer
					// are written as 0.
					byte[] b = BitConverter.GetBytes((float)((ch < buffer.Length ? buffer[ch][i] : 0) / 32768.0));
					if (bigEndian)
					{
						// The float's bytes are reversed only for RIFFX_PCM.
						Array.Reverse(b);
					}
					writer.Write(b);
				}
			}
		}

		/// <summary>
		/// There is no header, so closing only flushes the data and records the size.
		/// </summary>
		protected override void Finish()
		{
			writer.Flush();
			FileSize = writer.BaseStream.Length;
			writer.Close();
		}
	}
}
