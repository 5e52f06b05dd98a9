/*
 * Base of the format readers. CreateInstance sniffs the file with CheckFormat and picks a
 * subclass; each subclass fills the header properties in ReadHeader and returns per-channel
 * samples from ReadData. ReadInfo resets all state and parses only the header. Samples are loaded
 * once, by OpenRead or the first ReadSamples, and kept as doubles in 16-bit amplitude units until
 * Close or the next ReadInfo. ReadSamples and Seek share one frame cursor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace VellaNia.BrireRen.Audio.Media.IO
{
	/// <summary>
	/// オーディオファイルの読み込み。ヘッダ (ReadInfo) とサンプル (OpenRead / ReadSamples) を読む。
	/// サンプルは 16bit の振幅 (-32768～32767) を単位とする double で扱う。
	/// </summary>
	public abstract class AudioReader : IDisposable
	{
		protected readonly string path;
		/// <summary>
		/// All samples per channel. This is null until LoadData runs, and null again after ReadInfo
		/// or Close.
		/// </summary>
		private double[][] data;
		private long position;
		/// <summary>
		/// Cache of data converted to 16-bit. ReadInfo clears it.
		/// </summary>
		private short[][] samples;

		protected AudioReader(string path, EnumFileFormat format)
		{
			this.path = path;
			this.FileFormat = format;
		}

		/// <summary>読み込み進捗</summary>
		public event ReadProgressChangedEventHandler ReadProgressChanged;

		public EnumFileFormat FileFormat { get; protected set; }
		public ushort Channels { get; protected set; }
		public uint SamplingRate { get; protected set; }
		public long SampleFrames { get; protected set; }
		/// <summary>ループ開始サンプル</summary>
		public long LoopStart { get; protected set; }
		/// <summary>ループ終了サンプルの次の位置 (ループしないときは 0)</summary>
		public long LoopEnd { get; protected set; }
		public EnumLoopType LoopType { get; protected set; }
		public LoopMarkerTypes LoopMarkerType { get; protected set; }
		public long FileSize { get; protected set; }
		/// <summary>この文字列で始まる名前のマーカーはループ位置に使わない (OpenRead の前に設定する)</summary>
		public string[] MarkerCharacterOutsideForLoop { get; set; }

		/// <summary>OpenRead で読んだ全サンプル (チャンネルごと)</summary>
		public short[][] Samples
		{
			get
			{
				// Converts the samples once, on first access after loading, with ToInt16 clamping.
				// It returns null while no data has been loaded.
				if (samples == null && data != null)
				{
					samples = new short[data.Length][];
					for (int ch = 0; ch < data.Length; ch++)
					{
						samples[ch] = new short[data[ch].Length];
						for (int i = 0; i < data[ch].Length; i++)
						{
							samples[ch][i] = ToInt16(data[ch][i]);
						}
					}
				}
				return samples;
			}
		}

		/// <summary>ファイルの形式に合った読み込みを作る。読めない形式なら FileFormat が NONE のものを返す。</summary>
		public static AudioReader CreateInstance(string path)
		{
			// BWAV shares WaveReader. Every recognised format without a reader of its own gets
			// EncodedFileReader.
			EnumFileFormat format = CheckFormat(path);
			switch (format)
			{
				case EnumFileFormat.WAVE:
				case EnumFileFormat.BWAV:
					return new WaveReader(path, format);
				case EnumFileFormat.AIFF:
					return new AiffReader(path);
				case EnumFileFormat.NONE:
					return new UnknownReader(path);
				case EnumFileFormat.ADX:
					return new AdxReader(path);
				default:
					return new EncodedFileReader(path, format);
			}
		}

		/// <summary>先頭のバイト列からファイル形式を判定する。</summary>
		public static EnumFileFormat CheckFormat(string path)
		{
			try
			{
				using (BinaryReader br = new BinaryReader(File.OpenRead(path)))
				{
					// Fewer than 12 bytes cannot hold the magic, size and type fields read below.
					if (br.BaseStream.Length < 12)
					{
						return EnumFileFormat.NONE;
					}
					// Reads the magic big-endian, skips the size field, then reads the form type
					// that tells apart the RIFF and FORM variants.
					uint magic = ReadUInt32BE(br);
					br.ReadUInt32();
					uint type = ReadUInt32BE(br);
					if (magic == (uint)EnumFileFormat.WAVE && type == 0x57415645)
					{
						// IsImaAdpcm reads on from byte 12 to decide between BWAV and WAVE.
						return WaveReader.IsImaAdpcm(br) ? EnumFileFormat.BWAV : EnumFileFormat.WAVE;
					}
					if (magic == (uint)EnumFileFormat.AIFF && (type == 0x41494646 || type == 0x41494643))
					{
						return EnumFileFormat.AIFF;
					}
					// For other formats, the magic must be a defined enum value and the
					// little-endian uint at offset 4 must equal EncodedFileReader.HeaderSize.
					br.BaseStream.Position = 4;
					if (Enum.IsDefined(typeof(EnumFileFormat), (int)magic) && br.ReadUInt32() == EncodedFileReader.HeaderSize)
					{
						return (EnumFileFormat)(int)magic;
					}
				}
			}
			catch (IOException)
			{
			}
			catch (UnauthorizedAccessException)
			{
			}
			return EnumFileFormat.NONE;
		}

		/// <summary>ヘッダだけを読む。</summary>
		public void ReadInfo()
		{
			// Clears cached samples, the cursor and the loop fields, so a reused reader starts
			// clean and ReadHeader only has to set loops it finds.
			data = null;
			samples = null;
			position = 0;
			LoopType = EnumLoopType.NoLooping;
			LoopMarkerType = LoopMarkerTypes.None;
			LoopStart = 0;
			LoopEnd = 0;
			FileSize = new FileInfo(path).Length;
			using (BinaryReader br = new BinaryReader(File.OpenRead(path)))
			{
				ReadHeader(br);
			}
		}

		/// <summary>ヘッダと全サンプルを読む。</summary>
		public void OpenRead()
		{
			ReadInfo();
			LoadData();
		}

		private void LoadData()
		{
			// Data that is already loaded is neither read again nor reported again.
			if (data != null)
			{
				return;
			}
			// Reports 0 percent at the start. The Completed event below passes index equal to
			// SampleFrames, which gives 100, or 0 when SampleFrames is 0.
			OnReadProgressChanged(new ReadProgressChangedEventArgs(path, ReadingState.ReadData, FileSize, 0, SampleFrames, 0));
			using (BinaryReader br = new BinaryReader(File.OpenRead(path)))
			{
				data = ReadData(br);
			}
			OnReadProgressChanged(new ReadProgressChangedEventArgs(path, ReadingState.Completed, FileSize, FileSize, SampleFrames, SampleFrames));
		}

		protected virtual void OnReadProgressChanged(ReadProgressChangedEventArgs e)
		{
			if (ReadProgressChanged != null)
			{
				ReadProgressChanged(this, e);
			}
		}

		/// <summary>ヘッダを読んで各プロパティを設定する。</summary>
		protected abstract void ReadHeader(BinaryReader br);

		/// <summary>全サンプルをチャンネルごとに読む。</summary>
		protected abstract double[][] ReadData(BinaryReader br);

		/// <summary>現在位置から count フレームを読む。足りない分は 0 で埋める。戻り値は読んだフレーム数。</summary>
		public long ReadSamples(double[][] buffer, ref long remain, int count)
		{
			LoadData();
			// n is the number of frames left after the cursor, capped by count and never negative.
			// Example: 1000 frames, position 900, count 256 gives n = 100; elements 100 to 255 of
			// each buffer row are cleared, and remain becomes 0.
			long n = Math.Max(0, Math.Min(count, SampleFrames - position));
			for (int ch = 0; ch < buffer.Length && ch < data.Length; ch++)
			{
				// Each buffer row must hold at least n values. Channels beyond the file's channel
				// count are left untouched.
				Array.Copy(data[ch], position, buffer[ch], 0, n);
				Array.Clear(buffer[ch], (int)n, Math.Max(0, Math.Min(count, buffer[ch].Length) - (int)n));
			}
			position += n;
			remain = SampleFrames - position;
			return n;
		}

		/// <summary>現在位置から count フレームを 16bit で読む。</summary>
		public long ReadSamples(short[][] buffer, ref long remain, int count)
		{
			LoadData();
			long n = Math.Max(0, Math.Min(count, SampleFrames - position));
			for (int ch = 0; ch < buffer.Length && ch < data.Length; ch++)
			{
				for (int i = 0; i < count && i < buffer[ch].Length; i++)
				{
					// Uses the same frame rule as the double overload, with each value rounded and
					// clamped to 16 bits.
					buffer[ch][i] = i < n ? ToInt16(data[ch][position + i]) : (short)0;
				}
			}
			position += n;
			remain = SampleFrames - position;
			return n;
		}

		/// <summary>読み込み位置をフレーム単位で移す。</summary>
		public void Seek(long frame)
		{
			// Clamps the cursor to the range 0 to SampleFrames.
			position = Math.Max(0, Math.Min(frame, SampleFrames));
		}

		public void Close()
		{
			// Drops only the samples. The cursor is kept, and the next ReadSamples reloads the
			// data from the file.
			data = null;
		}

		public void Dispose()
		{
			Close();
		}

		/// <summary>マーカー位置から、除外名を除いた最初の 2 つでループを決める。</summary>
		protected void SetLoopFromMarkers(List<KeyValuePair<long, string>> markers)
		{
			// Keeps markers inside 0 to SampleFrames whose names have no excluded prefix, sorts
			// them, and loops between the two smallest. Example: 500 and 100 give a loop from 100
			// to 500, while 100, 100 and 500 give no loop because the first two are equal.
			List<long> positions = new List<long>();
			foreach (KeyValuePair<long, string> m in markers)
			{
				if (!IsOutsideForLoop(m.Value) && m.Key >= 0 && m.Key <= SampleFrames)
				{
					positions.Add(m.Key);
				}
			}
			positions.Sort();
			if (positions.Count >= 2 && positions[0] < positions[1])
			{
				SetLoop(positions[0], positions[1], LoopMarkerTypes.Old);
			}
		}

		private bool IsOutsideForLoop(string name)
		{
			if (MarkerCharacterOutsideForLoop != null && name != null)
			{
				foreach (string prefix in MarkerCharacterOutsideForLoop)
				{
					// Prefixes are compared ordinally; null and empty prefixes are skipped.
					if (!string.IsNullOrEmpty(prefix) && name.StartsWith(prefix, StringComparison.Ordinal))
					{
						return true;
					}
				}
			}
			return false;
		}

		protected void SetLoop(long start, long end, LoopMarkerTypes markerType)
		{
			LoopType = EnumLoopType.DoLooping;
			LoopStart = start;
			LoopEnd = end;
			LoopMarkerType = markerType;
		}

		internal static short ToInt16(double v)
		{
			// Math.Round rounds halves to even, then the value is clamped. Examples: 2.5 gives 2,
			// and 32767.6 rounds to 32768 and is clamped to 32767.
			v = Math.Round(v);
			return (short)(v > 32767 ? 32767 : v < -32768 ? -32768 : v);
		}

		internal static uint ReadUInt32BE(BinaryReader br)
		{
			byte[] b = br.ReadBytes(4);
			return (uint)(b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3]);
		}

		internal static ushort ReadUInt16BE(BinaryReader br)
		{
			byte[] b = br.ReadBytes(2);
			return (ushort)(b[0] << 8 | b[1]);
		}

		/// <summary>インターリーブされた PCM を 16bit 振幅単位の double に読む。</summary>
		internal static double[][] ReadPcm(BinaryReader br, int channels, long frames, int bits, bool isFloat, bool bigEndian)
		{
			// Scales every sample format to 16-bit amplitude: floats by 32768, unsigned 8-bit
			// centred on 128 and multiplied by 256, wider integers sign-extended and divided by
			// 2^(bits-16). Example: 24-bit 0x7FFFFF is 8388607 / 256, about 32767.996.
			int bytes = bits / 8;
			double[][] result = new double[channels][];
			for (int ch = 0; ch < channels; ch++)
			{
				result[ch] = new double[frames];
			}
			byte[] raw = br.ReadBytes((int)(frames * channels * bytes));
			// frames is cut to the whole frames actually read, so a short file leaves the tail of
			// each channel at 0.
			frames = raw.Length / (channels * bytes);
			byte[] b = new byte[8];
			for (long i = 0, p = 0; i < frames; i++)
			{
				for (int ch = 0; ch < channels; ch++, p += bytes)
				{
					for (int k = 0; k < bytes; k++)
					{
						// Puts the bytes of every sample in little-endian order in b, whatever the
						// file's byte order.
						b[k] = raw[p + (bigEndian ? bytes - 1 - k : k)];
					}
					double v;
					if (isFloat)
					{
						v = (bytes == 8 ? BitConverter.ToDouble(b, 0) : BitConverter.ToSingle(b, 0)) * 32768.0;
					}
					else if (bytes == 1)
					{
						v = (b[0] - 128) * 256.0;
					}
					else
					{
						long s = 0;
						for (int k = bytes - 1; k >= 0; k--)
						{
							s = (s << 8) | b[k];
						}
						// Shifting the value to the top of 64 bits and back again sign-extends it.
						s = (s << (64 - bits)) >> (64 - bits);
						v = s / (double)(1L << (bits - 16));
					}
					result[ch][i] = v;
				}
			}
			return result;
		}
	}

	/// <summary>読めない形式のファイル (FileFormat は NONE)。</summary>
	internal class UnknownReader : AudioReader
	{
		/// <summary>
		/// The header stays at its defaults and ReadData yields no channels, so ReadSamples copies
		/// nothing and only zero-fills.
		/// </summary>
		public UnknownReader(string path) : base(path, EnumFileFormat.NONE) { }

		protected override void ReadHeader(BinaryReader br) { }

		protected override double[][] ReadData(BinaryReader br)
		{
			return new double[0][];
		}
	}
}
