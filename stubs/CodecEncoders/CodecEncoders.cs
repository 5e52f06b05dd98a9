// Stand-in for the outside codec encoders that the library's encoder classes front (they can't be had
// here): the tools at3tool.exe, at9tool.exe, adxencd.exe, hcaenc.exe, hcaenc_lite.exe, xma2encode.exe,
// ctr_WaveConverter32.exe, dspadpcm.exe and LoopAdjuster.exe, and the libraries CriAACEncoder.dll,
// vagconv.dll, vagconv2.dll and dsptool.dll. The build copies this one program under each of those names;
// run as a tool it acts by its own file name, loaded as a library its public static functions are called.
//
// No compression: every encoder writes the input samples in this plain layout (little-endian):
//   0  FourCC of the format (4 ASCII bytes: "ADX ", "AHX ", "HCA ", "AT3 " (66/105/132 kbps) or "AT3P",
//      "AT9 ", "AAC ", "VAG ", "HVAG", "DSP ", "CWAV", "XMA ")
//   4  uint32 header size (40)        8  uint16 channels      10 uint16 bits per sample (16)
//   12 uint32 sampling rate           16 uint32 sample frames 20 uint32 loop flag (0 or 1)
//   24 uint32 loop start              28 uint32 loop end (the frame after the last looped one)
//   32 uint32 codec parameter (bit rate, quality or mode as given)   36 uint32 data size in bytes
//   40 interleaved 16-bit PCM
// Tool input is a 16-bit PCM RIFF WAVE (its smpl chunk gives the loop). Errors go to standard error with
// exit code 1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace CodecEncoders
{
	/// <summary>Samples of one file, channel by channel.</summary>
	public class Pcm
	{
		public int Rate;
		public short[][] Data;
		public bool Loop;
		public long LoopStart, LoopEnd;

		public int Frames { get { return Data[0].Length; } }

		/// <summary>Reads a 16-bit PCM RIFF WAVE.</summary>
		public static Pcm ReadWave(string path)
		{
			using (BinaryReader br = new BinaryReader(File.OpenRead(path)))
			{
				if (Encoding.ASCII.GetString(br.ReadBytes(4)) != "RIFF" || br.ReadUInt32() == 0 || Encoding.ASCII.GetString(br.ReadBytes(4)) != "WAVE")
				{
					throw new InvalidDataException("Not a WAVE file: " + path);
				}
				Pcm pcm = new Pcm();
				int channels = 0, bits = 0;
				byte[] data = null;
				while (br.BaseStream.Position + 8 <= br.BaseStream.Length)
				{
					string id = Encoding.ASCII.GetString(br.ReadBytes(4));
					uint size = br.ReadUInt32();
					long next = br.BaseStream.Position + size + (size & 1);
					if (id == "fmt ")
					{
						int tag = br.ReadUInt16();
						channels = br.ReadUInt16();
						pcm.Rate = br.ReadInt32();
						br.ReadBytes(6);
						bits = br.ReadUInt16();
						if (tag != 1 || bits != 16) throw new InvalidDataException("Not 16-bit PCM: " + path);
					}
					else if (id == "data")
					{
						data = br.ReadBytes((int)size);
					}
					else if (id == "smpl" && size >= 60)
					{
						br.ReadBytes(28);
						if (br.ReadUInt32() > 0)
						{
							br.ReadBytes(12);
							pcm.Loop = true;
							pcm.LoopStart = br.ReadUInt32();
							pcm.LoopEnd = br.ReadUInt32() + 1L;
						}
					}
					br.BaseStream.Position = next;
				}
				if (channels == 0 || data == null) throw new InvalidDataException("No fmt or data chunk: " + path);
				int frames = data.Length / (2 * channels);
				pcm.Data = new short[channels][];
				for (int ch = 0; ch < channels; ch++)
				{
					pcm.Data[ch] = new short[frames];
					for (int i = 0; i < frames; i++) pcm.Data[ch][i] = BitConverter.ToInt16(data, (i * channels + ch) * 2);
				}
				return pcm;
			}
		}

		/// <summary>Writes the plain layout described at the top of this file.</summary>
		public void WritePlain(string path, string fourCC, uint parameter)
		{
			using (BinaryWriter w = new BinaryWriter(new FileStream(path, FileMode.Create, FileAccess.Write)))
			{
				w.Write(Encoding.ASCII.GetBytes(fourCC));
				w.Write(40u);
				w.Write((ushort)Data.Length);
				w.Write((ushort)16);
				w.Write((uint)Rate);
				w.Write((uint)Frames);
				w.Write(Loop ? 1u : 0u);
				w.Write(Loop ? (uint)LoopStart : 0u);
				w.Write(Loop ? (uint)LoopEnd : 0u);
				w.Write(parameter);
				w.Write((uint)(Frames * Data.Length * 2));
				for (int i = 0; i < Frames; i++)
					for (int ch = 0; ch < Data.Length; ch++)
						w.Write(Data[ch][i]);
			}
		}

		/// <summary>Writes a 16-bit PCM RIFF WAVE with a smpl chunk when it loops.</summary>
		public void WriteWave(string path)
		{
			using (BinaryWriter w = new BinaryWriter(new FileStream(path, FileMode.Create, FileAccess.Write)))
			{
				int ch = Data.Length, dataSize = Frames * ch * 2;
				w.Write(Encoding.ASCII.GetBytes("RIFF"));
				w.Write(36 + dataSize + (Loop ? 68 : 0));
				w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
				w.Write(16);
				w.Write((ushort)1);
				w.Write((ushort)ch);
				w.Write(Rate);
				w.Write(Rate * ch * 2);
				w.Write((ushort)(ch * 2));
				w.Write((ushort)16);
				w.Write(Encoding.ASCII.GetBytes("data"));
				w.Write(dataSize);
				for (int i = 0; i < Frames; i++)
					for (int c = 0; c < ch; c++)
						w.Write(Data[c][i]);
				if (Loop)
				{
					w.Write(Encoding.ASCII.GetBytes("smpl"));
					w.Write(60);
					w.Write(new byte[28]);
					w.Write(1);
					w.Write(new byte[12]);
					w.Write((uint)LoopStart);
					w.Write((uint)(LoopEnd - 1));
					w.Write(new byte[8]);
				}
			}
		}
	}

	/// <summary>The library entry points (vagconv.dll, vagconv2.dll, dsptool.dll, CriAACEncoder.dll).</summary>
	public static class Library
	{
		/// <summary>CriAACEncoder.dll: WAVE file to "AAC ". 0 when done.</summary>
		public static int aacEncode(string input, string output, int bitrate, long loopStart, long loopEnd, ulong key)
		{
			Pcm pcm = Pcm.ReadWave(input);
			pcm.Loop = loopStart < loopEnd;
			pcm.LoopStart = loopStart;
			pcm.LoopEnd = loopEnd;
			pcm.WritePlain(output, "AAC ", (uint)bitrate);
			return 0;
		}

		/// <summary>vagconv.dll: mono samples to "VAG ". 0 when done.</summary>
		public static int vagEncode(string output, uint rate, int mode, short[] samples, int loopFlag, long loopStart, long loopEnd)
		{
			Pcm pcm = new Pcm { Rate = (int)rate, Data = new[] { samples }, Loop = loopFlag != 0, LoopStart = loopStart, LoopEnd = loopEnd };
			pcm.WritePlain(output, "VAG ", (uint)mode);
			return 0;
		}

		/// <summary>vagconv2.dll: mono WAVE file to "HVAG". 0 done, -1 not mono, -2 not 16-bit PCM WAVE, -3 unreadable, -4 unwritable.</summary>
		public static int heVagEncode(string input, string output, int mode)
		{
			Pcm pcm;
			try { pcm = Pcm.ReadWave(input); }
			catch (InvalidDataException) { return -2; }
			catch (IOException) { return -3; }
			if (pcm.Data.Length != 1) return -1;
			try { pcm.WritePlain(output, "HVAG", (uint)mode); }
			catch (IOException) { return -4; }
			return 0;
		}

		/// <summary>dsptool.dll: one channel's samples as the data part of the plain layout.</summary>
		public static byte[] dspEncode(short[] samples)
		{
			byte[] bytes = new byte[samples.Length * 2];
			Buffer.BlockCopy(samples, 0, bytes, 0, bytes.Length);
			return bytes;
		}
	}

	/// <summary>The tools, chosen by the name this program is run under.</summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string tool = Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location).ToLowerInvariant();
			List<string> files = new List<string>();
			Dictionary<string, string> options = new Dictionary<string, string>();
			for (int i = 0; i < args.Length; i++)
			{
				string a = args[i];
				string[] kv = a.TrimStart('-', '/').Split(new[] { '=' }, 2);
				string name = kv[0].ToLowerInvariant();
				bool valued = Array.IndexOf(ValuedOptions, name) >= 0;
				if ((a.StartsWith("-") || a.StartsWith("/")) && (valued || Array.IndexOf(FlagOptions, name) >= 0))
				{
					options[name] = kv.Length > 1 ? kv[1] : valued && i + 1 < args.Length ? args[++i] : "";
				}
				else
				{
					files.Add(a);
				}
			}
			try
			{
				Run(tool, files, options);
				return 0;
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(tool + ": " + ex.Message);
				return 1;
			}
		}

		private static readonly string[] ValuedOptions = { "br", "fs", "o", "ch", "rate", "q", "cutoff", "key", "quality", "targetfile", "codec", "lps", "lpe", "bap" };
		private static readonly string[] FlagOptions = { "e", "limit", "loop" };

		private static uint Option(Dictionary<string, string> options, string name)
		{
			string v;
			uint n;
			return options.TryGetValue(name, out v) && uint.TryParse(v, out n) ? n : 0;
		}

		private static void Run(string tool, List<string> files, Dictionary<string, string> options)
		{
			string output;
			options.TryGetValue("o", out output);
			string target;
			if (options.TryGetValue("targetfile", out target)) output = target;
			if (output == null && files.Count >= 2) output = files[files.Count - 1];
			if (files.Count == 0 || output == null) throw new ArgumentException("usage: " + tool + " input output");
			switch (tool)
			{
				case "at3tool":
					{
						uint br = Option(options, "br");
						Pcm.ReadWave(files[0]).WritePlain(output, br == 66 || br == 105 || br == 132 ? "AT3 " : "AT3P", br);
						break;
					}
				case "at9tool":
					Pcm.ReadWave(files[0]).WritePlain(output, "AT9 ", Option(options, "br"));
					break;
				case "adxencd":
					{
						Pcm pcm = Pcm.ReadWave(files[0]);
						bool adx = !options.ContainsKey("codec") || options["codec"].ToUpperInvariant() == "ADX";
						pcm.Loop = adx && options.ContainsKey("lps");
						pcm.LoopStart = Option(options, "lps");
						pcm.LoopEnd = Option(options, "lpe");
						pcm.WritePlain(output, adx ? "ADX " : "AHX ", Option(options, "key"));
						break;
					}
				case "hcaenc":
				case "hcaenc_lite":
					Pcm.ReadWave(files[0]).WritePlain(output, "HCA ", Option(options, "q"));
					break;
				case "ctr_waveconverter32":
					Pcm.ReadWave(files[0]).WritePlain(output, "CWAV", 0);
					break;
				case "dspadpcm":
					{
						Pcm pcm = Pcm.ReadWave(files[0]);
						if (pcm.Data.Length == 1)
						{
							pcm.WritePlain(output, "DSP ", 0);
						}
						else
						{
							// One file per channel: name_0.dsp, name_1.dsp ... beside the output name.
							string stem = Path.Combine(Path.GetDirectoryName(output), Path.GetFileNameWithoutExtension(output));
							for (int ch = 0; ch < pcm.Data.Length; ch++)
							{
								Pcm one = new Pcm { Rate = pcm.Rate, Data = new[] { pcm.Data[ch] }, Loop = pcm.Loop, LoopStart = pcm.LoopStart, LoopEnd = pcm.LoopEnd };
								one.WritePlain(stem + "_" + ch + Path.GetExtension(output), "DSP ", 0);
							}
						}
						break;
					}
				case "xma2encode":
					{
						// Mono inputs, one per channel, joined into one file.
						List<short[]> channels = new List<short[]>();
						Pcm first = null;
						foreach (string file in files)
						{
							if (string.Equals(file, output)) continue;
							Pcm pcm = Pcm.ReadWave(file);
							first = first ?? pcm;
							channels.AddRange(pcm.Data);
						}
						first.Data = channels.ToArray();
						first.Loop = first.Loop && options.ContainsKey("loop");
						first.WritePlain(output, "XMA ", Option(options, "quality"));
						break;
					}
				case "loopadjuster":
					AdjustLoop(uint.Parse(files[0]), files[1], files[2]);
					break;
				default:
					throw new ArgumentException("unknown tool name " + tool);
			}
		}

		/// <summary>
		/// LoopAdjuster.exe boundary in out: stretches the whole sound (linear interpolation) so that the loop
		/// length becomes the next multiple of boundary, and moves the loop points with it.
		/// </summary>
		private static void AdjustLoop(uint boundary, string input, string output)
		{
			Pcm pcm = Pcm.ReadWave(input);
			long length = pcm.LoopEnd - pcm.LoopStart;
			if (!pcm.Loop || length <= 0 || boundary == 0 || length % boundary == 0)
			{
				pcm.WriteWave(output);
				return;
			}
			double ratio = (double)(length / boundary * boundary + boundary) / length;
			int frames = (int)Math.Round(pcm.Frames * ratio);
			for (int ch = 0; ch < pcm.Data.Length; ch++)
			{
				short[] src = pcm.Data[ch], dst = new short[frames];
				for (int i = 0; i < frames; i++)
				{
					double t = i / ratio;
					int i0 = Math.Min((int)t, src.Length - 1), i1 = Math.Min(i0 + 1, src.Length - 1);
					dst[i] = (short)Math.Round(src[i0] + (src[i1] - src[i0]) * (t - i0));
				}
				pcm.Data[ch] = dst;
			}
			long start = (long)Math.Round(pcm.LoopStart * ratio);
			pcm.LoopEnd = start + length / boundary * boundary + boundary;
			pcm.LoopStart = start;
			pcm.Rate = pcm.Rate;
			pcm.WriteWave(output);
		}
	}
}
