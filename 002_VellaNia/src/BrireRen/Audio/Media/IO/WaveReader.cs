/*
 * Reads RIFF WAVE and AIFF/AIFF-C files into the channel count, sampling rate, frame count and
 * loop held by the AudioReader base, then reads the samples from a remembered data offset. Each
 * ReadHeader walks the chunk list once, storing format and data position in fields and collecting
 * loop sources on the way; ReadData relies on those fields, so ReadHeader must run first. A WAVE
 * loop comes from the first smpl loop, or else from cue positions paired with labl names. An AIFF
 * loop comes from the INST sustain loop when its marks are usable, or else from all MARK entries.
 * IsImaAdpcm is a separate static probe that finds only the fmt chunk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using VellaNia.BrireRen.Audio.Media.IO.IMAADPCMencd;

namespace VellaNia.BrireRen.Audio.Media.IO
{
	/// <summary>
	/// RIFF WAVE の読み込み: PCM 8/16/24/32bit、IEEE float 32/64bit、IMA ADPCM。
	/// ループは smpl チャンク (LoopPoints)、無ければ cue チャンクのマーカーと LIST/adtl の labl 名 (Old)。
	/// </summary>
	internal class WaveReader : AudioReader
	{
		private int formatTag;
		private int bits;
		private int blockAlign;
		private long dataOffset;
		private long dataSize;

		public WaveReader(string path, EnumFileFormat format) : base(path, format) { }

		/// <summary>
		/// Starts at offset 12, after the RIFF header, and steps chunk by chunk. It answers from
		/// the first fmt chunk's format tag and returns false when there is no fmt chunk.
		/// </summary>
		internal static bool IsImaAdpcm(BinaryReader br)
		{
			br.BaseStream.Position = 12;
			while (br.BaseStream.Position + 8 <= br.BaseStream.Length)
			{
				string id = Encoding.ASCII.GetString(br.ReadBytes(4));
				uint size = br.ReadUInt32();
				if (id == "fmt ")
				{
					return br.ReadUInt16() == ImaAdpcmWriter.FormatTag;
				}
				// Chunk bodies are padded to an even length, so a 5-byte chunk advances 6 bytes
				// and a 6-byte chunk advances 6.
				br.BaseStream.Position += size + (size & 1);
			}
			return false;
		}

		protected override void ReadHeader(BinaryReader br)
		{
			Dictionary<uint, long> cues = new Dictionary<uint, long>();
			Dictionary<uint, string> labels = new Dictionary<uint, string>();
			// -1 marks a missing fact chunk, because 0 is a valid frame count.
			long factFrames = -1;
			bool smplLoop = false;
			br.BaseStream.Position = 12;
			long length = br.BaseStream.Length;
			while (br.BaseStream.Position + 8 <= length)
			{
				string id = Encoding.ASCII.GetString(br.ReadBytes(4));
				uint size = br.ReadUInt32();
				// The next chunk position is fixed before the body is read, so every case may read
				// as much or as little as it needs. Unknown chunks are skipped by the reposition
				// at the end of the loop.
				long next = br.BaseStream.Position + size + (size & 1);
				switch (id)
				{
					case "fmt ":
						formatTag = br.ReadUInt16();
						Channels = br.ReadUInt16();
						SamplingRate = br.ReadUInt32();
						// Skips the average bytes-per-second field.
						br.ReadUInt32();
						blockAlign = br.ReadUInt16();
						bits = br.ReadUInt16();
						// For the extensible tag with a full extension, skips cbSize, valid bits
						// and channel mask (8 bytes). The real tag is the first two bytes of the
						// subformat GUID.
						if (formatTag == 0xFFFE && size >= 40)
						{
							br.ReadBytes(8);
							formatTag = br.ReadUInt16();
						}
						break;
					case "data":
						dataOffset = br.BaseStream.Position;
						// Clamped so a declared size larger than the rest of the file does not
						// make later reads run past the end.
						dataSize = Math.Min(size, length - dataOffset);
						break;
					case "fact":
						factFrames = br.ReadUInt32();
						break;
					case "smpl":
						// Skips the seven fixed 4-byte fields before the loop count. Only the
						// first loop's cue id, type, start and end are read.
						br.ReadBytes(28);
						uint loops = br.ReadUInt32();
						br.ReadUInt32();
						if (loops > 0)
						{
							br.ReadUInt32();
							br.ReadUInt32();
							uint start = br.ReadUInt32();
							uint end = br.ReadUInt32();
							// The smpl end is inclusive, so 1 is added; start 100 and end 199
							// become a loop of 100 to 200.
							SetLoop(start, (long)end + 1, LoopMarkerTypes.LoopPoints);
							smplLoop = true;
						}
						break;
					case "cue ":
						// Each cue point is 24 bytes: the id, 16 skipped bytes, then the sample
						// offset that is kept. A repeated id overwrites the earlier entry.
						uint count = br.ReadUInt32();
						for (uint i = 0; i < count; i++)
						{
							uint cueId = br.ReadUInt32();
							br.ReadBytes(16);
							cues[cueId] = br.ReadUInt32();
						}
						break;
					case "LIST":
						// The inner walk is bounded by the LIST end, so sub-chunks never run into
						// the next top-level chunk.
						if (Encoding.ASCII.GetString(br.ReadBytes(4)) == "adtl")
						{
							while (br.BaseStream.Position + 8 <= next)
							{
								string sub = Encoding.ASCII.GetString(br.ReadBytes(4));
								uint subSize = br.ReadUInt32();
								long subNext = br.BaseStream.Position + subSize + (subSize & 1);
								if (sub == "labl" && subSize >= 4)
								{
									uint labelId = br.ReadUInt32();
									// The text is the sub-chunk minus its 4-byte id, decoded with
									// the system default encoding, with trailing NULs removed. A
									// repeated id keeps the last name.
									labels[labelId] = Encoding.Default.GetString(br.ReadBytes((int)subSize - 4)).TrimEnd('\0');
								}
								br.BaseStream.Position = subNext;
							}
						}
						break;
				}
				br.BaseStream.Position = next;
			}
			// Both fields stay 0 without a fmt chunk. The check also guards the division by
			// blockAlign below.
			if (Channels == 0 || blockAlign == 0)
			{
				throw new InvalidDataException("No fmt chunk: " + path);
			}
			// For IMA ADPCM the fact count is preferred; otherwise whole blocks times
			// SamplesPerBlock are used. For PCM, 4000 bytes at blockAlign 4 (16-bit stereo) give
			// 1000 frames.
			SampleFrames = formatTag == ImaAdpcmWriter.FormatTag
				? (factFrames >= 0 ? factFrames : dataSize / blockAlign * ImaAdpcmWriter.SamplesPerBlock)
				: dataSize / blockAlign;
			// Cue markers are used only when smpl gave no loop. A cue without a label gets a null
			// name.
			if (!smplLoop)
			{
				List<KeyValuePair<long, string>> markers = new List<KeyValuePair<long, string>>();
				foreach (KeyValuePair<uint, long> cue in cues)
				{
					string name;
					labels.TryGetValue(cue.Key, out name);
					markers.Add(new KeyValuePair<long, string>(cue.Value, name));
				}
				SetLoopFromMarkers(markers);
			}
		}

		protected override double[][] ReadData(BinaryReader br)
		{
			br.BaseStream.Position = dataOffset;
			if (formatTag == ImaAdpcmWriter.FormatTag)
			{
				// The whole data chunk is read into memory at once and decoded to SampleFrames
				// frames.
				return ImaAdpcmWriter.Decode(br.ReadBytes((int)dataSize), Channels, SampleFrames);
			}
			bool isFloat = formatTag == (int)EnumWaveFormat.WaveFormatIeeeFloat;
			// The width passed is the per-channel container size, blockAlign / Channels * 8. For
			// example, 20-bit samples in 3-byte slots are read as 24-bit. The last argument false
			// means little-endian.
			return ReadPcm(br, Channels, SampleFrames, blockAlign / Channels * 8 == bits ? bits : blockAlign / Channels * 8, isFloat, false);
		}
	}

	/// <summary>
	/// AIFF / AIFF-C ("NONE", "sowt", "fl32") の読み込み。
	/// ループは INST チャンクのサステインループ (LoopPoints)、無ければ MARK チャンクのマーカー (Old)。
	/// </summary>
	internal class AiffReader : AudioReader
	{
		private int bits;
		private long dataOffset;
		private bool littleEndian;
		private bool isFloat;

		public AiffReader(string path) : base(path, EnumFileFormat.AIFF) { }

		protected override void ReadHeader(BinaryReader br)
		{
			Dictionary<ushort, KeyValuePair<long, string>> marks = new Dictionary<ushort, KeyValuePair<long, string>>();
			int playMode = 0;
			ushort beginId = 0, endId = 0;
			// The form type at offset 8 decides whether COMM carries a compression type.
			br.BaseStream.Position = 8;
			bool aifc = ReadUInt32BE(br) == 0x41494643;
			long length = br.BaseStream.Length;
			while (br.BaseStream.Position + 8 <= length)
			{
				string id = Encoding.ASCII.GetString(br.ReadBytes(4));
				uint size = ReadUInt32BE(br);
				long next = br.BaseStream.Position + size + (size & 1);
				switch (id)
				{
					case "COMM":
						Channels = ReadUInt16BE(br);
						SampleFrames = ReadUInt32BE(br);
						bits = ReadUInt16BE(br);
						// The rate is an 80-bit extended float, rounded to a whole number.
						SamplingRate = (uint)Math.Round(ReadExtended(br));
						if (aifc)
						{
							string compression = Encoding.ASCII.GetString(br.ReadBytes(4));
							// Only sowt selects little-endian and only fl32/FL32 selects float.
							// Plain AIFF and other types stay big-endian integer.
							littleEndian = compression == "sowt";
							isFloat = compression == "fl32" || compression == "FL32";
						}
						break;
					case "SSND":
						uint offset = ReadUInt32BE(br);
						// Skips the block-size field that follows the offset; data starts offset
						// bytes after it.
						dataOffset = br.BaseStream.Position + 4 + offset;
						break;
					case "MARK":
						ushort count = ReadUInt16BE(br);
						for (int i = 0; i < count; i++)
						{
							ushort markId = ReadUInt16BE(br);
							uint pos = ReadUInt32BE(br);
							// A mark name is a length byte plus text, padded to an even total. "A"
							// takes 2 bytes with no pad, while "AB" takes 3 bytes plus one pad
							// byte.
							int len = br.ReadByte();
							string name = Encoding.ASCII.GetString(br.ReadBytes(len));
							if ((len & 1) == 0)
							{
								br.ReadByte();
							}
							marks[markId] = new KeyValuePair<long, string>(pos, name);
						}
						break;
					case "INST":
						// Skips base note, detune, the note and velocity ranges, and gain (8
						// bytes) to reach the sustain loop's play mode and mark ids.
						br.ReadBytes(8);
						playMode = ReadUInt16BE(br);
						beginId = ReadUInt16BE(br);
						endId = ReadUInt16BE(br);
						break;
				}
				br.BaseStream.Position = next;
			}
			if (Channels == 0)
			{
				throw new InvalidDataException("No COMM chunk: " + path);
			}
			// Play mode 0 means no sustain loop. Both marks must exist and begin must precede end;
			// the end position is passed unchanged.
			if (playMode != 0 && marks.ContainsKey(beginId) && marks.ContainsKey(endId) && marks[beginId].Key < marks[endId].Key)
			{
				SetLoop(marks[beginId].Key, marks[endId].Key, LoopMarkerTypes.LoopPoints);
			}
			else
			{
				SetLoopFromMarkers(new List<KeyValuePair<long, string>>(marks.Values));
			}
		}

		protected override double[][] ReadData(BinaryReader br)
		{
			br.BaseStream.Position = dataOffset;
			// Bits are rounded up to whole bytes, so 12 becomes 16 and 24 stays 24. Data is
			// big-endian unless the type was sowt.
			return ReadPcm(br, Channels, SampleFrames, (bits + 7) / 8 * 8, isFloat, !littleEndian);
		}

		/// <summary>80bit 拡張精度浮動小数点 (ビッグエンディアン) を読む。</summary>
		private static double ReadExtended(BinaryReader br)
		{
			byte[] b = br.ReadBytes(10);
			// The exponent has a bias of 16383, and the 64-bit mantissa carries an explicit
			// integer bit, hence the extra 63. For 44100, the exponent is 16398 and the mantissa
			// is 44100·2^48, giving 44100·2^48·2^-48.
			int exponent = ((b[0] & 0x7F) << 8) | b[1];
			ulong mantissa = 0;
			for (int i = 2; i < 10; i++)
			{
				mantissa = (mantissa << 8) | b[i];
			}
			double value = mantissa * Math.Pow(2, exponent - 16383 - 63);
			return (b[0] & 0x80) != 0 ? -value : value;
		}
	}
}
