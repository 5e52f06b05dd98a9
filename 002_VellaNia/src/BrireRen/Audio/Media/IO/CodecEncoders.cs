// The codec encoders of the library. Each fronts an outside encoder (a tool run through ProcessEncoder,
// or a library called through EncoderLibrary), found next to the program that runs; here those outside
// encoders are the stand-ins of stubs/CodecEncoders.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using VellaNia.BrireRen.Utilities;

namespace VellaNia.BrireRen.Audio.Media.IO.HCA
{
	/// <summary>HCA の品質 (値は ZalroLia.Quality と同じ並び)</summary>
	public enum Quality
	{
		/// <summary>
		/// HcaEncoder.Encode sends the numeric value of the chosen member straight to -q, so member
		/// order is part of the tool's command line. Non goes out as -1 and HIGHEST as 0.
		/// </summary>
		Non = -1,
		[LocalizeText("Highest", "ja-JP", "最高")]
		HIGHEST = 0,
		[LocalizeText("High", "ja-JP", "高")]
		HIGH,
		[LocalizeText("Middle", "ja-JP", "中")]
		MIDDLE,
		[LocalizeText("Low", "ja-JP", "低")]
		LOW,
		[LocalizeText("Lowest", "ja-JP", "最低")]
		LOWEST,
		[LocalizeText("Voice (high)", "ja-JP", "音声(高)")]
		VOICE_HIGH,
		[LocalizeText("Highest (before cutoff)", "ja-JP", "最高(カットオフ前)")]
		HIGHESTBeforeCutoff,
	}

	/// <summary>HCA エンコーダ</summary>
	public interface IHcaEncoder : IDisposable
	{
		/// <summary>WAVE を HCA にする。0 なら成功。</summary>
		int Encode(string inputFile, string outputFile, int sourceChannels, int sourceRate, int channels, int outputRate, Quality quality, int cutoff, ulong key, bool qualityLimit);

		string LastErrorMessage { get; }
	}

	/// <summary>HCA エンコーダ (hcaenc.exe を実行する)</summary>
	public class HcaEncoder : IHcaEncoder
	{
		/// <summary>
		/// This only builds the path of hcaenc.exe in the program's base folder. Whether the file
		/// exists is found out later, when ProcessEncoder.Encode runs it.
		/// </summary>
		public static string HcaencPath
		{
			get { return ProcessEncoder.GetEntryEncoderApplicationPath("hcaenc.exe"); }
		}

		/// <summary>
		/// Encode runs whatever path this returns, so a subclass changes the tool only by
		/// overriding it.
		/// </summary>
		protected virtual string EncoderPath
		{
			get { return HcaencPath; }
		}

		/// <summary>
		/// This is set on every call, success included, so it always describes the latest run.
		/// </summary>
		public string LastErrorMessage { get; private set; }

		/// <summary>
		/// Example: channels 2, outputRate 48000, Quality.HIGH, cutoff 0, key 0 and qualityLimit
		/// false give "in" "out" -ch 2 -rate 48000 -q 1 -cutoff 0 -key 0.
		/// </summary>
		public int Encode(string inputFile, string outputFile, int sourceChannels, int sourceRate, int channels, int outputRate, Quality quality, int cutoff, ulong key, bool qualityLimit)
		{
			ProcessEncoder encoder = new ProcessEncoder();
			// Both paths are wrapped in quotes so a path with spaces stays one argument. The key
			// is written in decimal, and " -limit" is added only when qualityLimit is true.
			string args = string.Format("\"{0}\" \"{1}\" -ch {2} -rate {3} -q {4} -cutoff {5} -key {6}{7}",
				inputFile, outputFile, channels, outputRate, (int)quality, cutoff, key, qualityLimit ? " -limit" : "");
			ProcessEncoder.ProcessEncoderResult result = encoder.Encode(EncoderPath, args);
			// A missing tool gets a message naming the path that was tried. Any other result keeps
			// the tool's collected console output.
			LastErrorMessage = result == ProcessEncoder.ProcessEncoderResult.NotFoundExe ? "Not found " + EncoderPath : encoder.Messages;
			// A missing tool and a failed run both become -1. Callers can tell them apart only
			// through LastErrorMessage.
			return result == ProcessEncoder.ProcessEncoderResult.Success ? 0 : -1;
		}

		public void Dispose()
		{
		}
	}

	/// <summary>HCA エンコーダの軽量版 (hcaenc_lite.exe を実行する)</summary>
	public class HcaEncoderLite : HcaEncoder
	{
		/// <summary>
		/// 'new' hides the base static property rather than overriding it. HcaEncoder.HcaencPath
		/// still names hcaenc.exe, and instances reach the lite tool only through the EncoderPath
		/// override below.
		/// </summary>
		public static new string HcaencPath
		{
			get { return ProcessEncoder.GetEntryEncoderApplicationPath("hcaenc_lite.exe"); }
		}

		protected override string EncoderPath
		{
			get { return HcaencPath; }
		}
	}
}

namespace VellaNia.BrireRen.Audio.Media.IO.Atrac3
{
	/// <summary>ATRAC3 / ATRAC3plus エンコーダ (at3tool.exe)</summary>
	public class Atrac3Encoder : ProcessEncoder
	{
		/// <param name="bitrate">ビットレート (kbps)</param>
		public ProcessEncoderResult Encode(string inputFile, string outputFile, int bitrate)
		{
			// This reuses the inherited process runner, so Messages holds the at3tool output
			// afterwards. Example: bitrate 132 gives -e -br 132 "in" "out".
			return Encode(GetEntryEncoderApplicationPath("at3tool.exe"), string.Format("-e -br {0} \"{1}\" \"{2}\"", bitrate, inputFile, outputFile));
		}
	}
}

namespace VellaNia.BrireRen.Audio.Media.IO.Atrac9
{
	/// <summary>エンコーダのバージョン ("2.1.0.0" の形)。空はツールが無いことを表す。</summary>
	public class EncoderVersion : IComparable<EncoderVersion>
	{
		/// <summary>
		/// This stays null when the text does not parse. Null is what IsEmpty and ToString treat as
		/// "no tool".
		/// </summary>
		private readonly Version version;

		public EncoderVersion(string text)
		{
			// Null text becomes an empty string, and TryParse of that fails. So null, empty and
			// unparsable text all give an empty version, and none of them throws.
			Version.TryParse(text ?? string.Empty, out version);
		}

		public static bool IsEmpty(EncoderVersion value)
		{
			// A null reference and a parse failure both count as empty, so callers may pass
			// either.
			return value == null || value.version == null;
		}

		public int CompareTo(EncoderVersion other)
		{
			Version a = version ?? new Version(0, 0);
			Version b = IsEmpty(other) ? new Version(0, 0) : other.version;
			return a.CompareTo(b);
		}

		public override string ToString()
		{
			return version == null ? string.Empty : version.ToString();
		}
	}

	/// <summary>ATRAC9 エンコーダ (at9tool.exe)</summary>
	public class Atrac9Encoder : ProcessEncoder
	{
		/// <summary>
		/// This is the lowest version that CanRateOf12And24kHz accepts.
		/// </summary>
		public static readonly EncoderVersion At9ToolVersion2100 = new EncoderVersion("2.1.0.0");

		/// <summary>at9tool.exe のファイルバージョン (無ければ空)</summary>
		public static EncoderVersion GetAt9ToolVersion()
		{
			string path = GetEntryEncoderApplicationPath("at9tool.exe");
			// When at9tool.exe is absent, null is passed in and an empty version results. The
			// version comes from the file's metadata; the tool is not run.
			return new EncoderVersion(File.Exists(path) ? FileVersionInfo.GetVersionInfo(path).FileVersion : null);
		}

		/// <summary>12kHz と 24kHz に対応したバージョン (2.1 以降) か</summary>
		public static bool CanRateOf12And24kHz()
		{
			return GetAt9ToolVersion().CompareTo(At9ToolVersion2100) >= 0;
		}

		/// <param name="bitrate">ビットレート (kbps)</param>
		/// <param name="samplingRate">出力のサンプリングレート</param>
		public ProcessEncoderResult Encode(string inputFile, string outputFile, int bitrate, int samplingRate)
		{
			// samplingRate goes out as -fs without any check against the tool's version. Example:
			// bitrate 96 and samplingRate 48000 give -e -br 96 -fs 48000 "in" "out".
			return Encode(GetEntryEncoderApplicationPath("at9tool.exe"), string.Format("-e -br {0} -fs {1} \"{2}\" \"{3}\"", bitrate, samplingRate, inputFile, outputFile));
		}
	}
}

namespace VellaNia.BrireRen.Audio.Media.IO.AAC
{
	/// <summary>AAC エンコーダ (CriAACEncoder.dll)</summary>
	public class AacEncoder
	{
		public static string AacEncDllPath
		{
			get { return ProcessEncoder.GetEntryEncoderApplicationPath("CriAACEncoder.dll"); }
		}

		/// <summary>WAVE を AAC にする。0 なら成功、-1000 は DLL が無い。</summary>
		public int Encode(string inputFile, string outputFile, int bitrate, long loopStart, long loopEnd, ulong key)
		{
			// The DLL is checked up front so that its absence comes back as -1000. Without this
			// check, EncoderLibrary.Call would throw DllNotFoundException; other failures inside
			// the call still throw.
			if (!File.Exists(AacEncDllPath))
			{
				return -1000;
			}
			// The returned object is unboxed with (int), so the library's aacEncode must return an
			// int. Any other type throws InvalidCastException.
			return (int)EncoderLibrary.Call("CriAACEncoder.dll", "aacEncode", inputFile, outputFile, bitrate, loopStart, loopEnd, key);
		}
	}
}

namespace VellaNia.BrireRen.Audio.Media.IO.ADX
{
	/// <summary>ADX エンコーダの定義</summary>
	public static class AdxEncoder
	{
		public const string Extension = ".adx";
	}
}

namespace VellaNia.BrireRen.Audio.Media.IO
{
	/// <summary>コーデック</summary>
	public enum AudioCodec
	{
		/// <summary>
		/// StartEncoding maps Adx to -codec=ADX and every other value to AHX.
		/// </summary>
		Adx,
		Ahx,
	}

	/// <summary>入出力の指定</summary>
	public class EncodeParameter
	{
		public string InputFileName { get; set; }
		public string OutputFileName { get; set; }
		public AudioCodec Codec { get; set; }
	}

	/// <summary>ADX の指定</summary>
	public class AdxEncodeParameter
	{
		public bool LoopEnabled { get; set; }
		public long LoopBegin { get; set; }
		public long LoopEnd { get; set; }
		/// <summary>
		/// This is written as -key in decimal. For ADX it is sent whether or not looping is on.
		/// </summary>
		public ulong EncryptionNumber { get; set; }
	}

	/// <summary>AHX の指定</summary>
	public class AhxEncodeParameter
	{
		/// <summary>
		/// The array always has 32 entries and is exposed only through a getter, so callers set
		/// entries in place. All 32 values always reach -bap, zeros included.
		/// </summary>
		private readonly int[] bitAllocationPattern = new int[32];

		public ulong EncryptionNumber { get; set; }

		/// <summary>サブバンドごとのビット配分</summary>
		public int[] BitAllocationPattern
		{
			get { return bitAllocationPattern; }
		}
	}

	/// <summary>ADX / AHX のエンコードを別スレッドで行う (adxencd.exe)。</summary>
	public class AsyncAudioEncoder : IDisposable
	{
		private Thread thread;
		private Exception error;

		/// <summary>
		/// The three parameter objects are created once and kept for the encoder's life. Callers
		/// fill them before StartEncoding reads them.
		/// </summary>
		public AsyncAudioEncoder()
		{
			Parameter = new EncodeParameter();
			AdxParameter = new AdxEncodeParameter();
			AhxParameter = new AhxEncodeParameter();
		}

		public EncodeParameter Parameter { get; private set; }
		public AdxEncodeParameter AdxParameter { get; private set; }
		public AhxEncodeParameter AhxParameter { get; private set; }

		/// <summary>進捗 (開始で 0、終了で 100)</summary>
		public event ProgressChangedEventHandler ProgressChanged;

		public void StartEncoding()
		{
			StringWriter args = new StringWriter();
			// Example: input a.wav, output a.adx and codec Adx give "a.wav" "a.adx" -codec=ADX.
			args.Write("\"{0}\" \"{1}\" -codec={2}", Parameter.InputFileName, Parameter.OutputFileName, Parameter.Codec == AudioCodec.Adx ? "ADX" : "AHX");
			if (Parameter.Codec == AudioCodec.Adx)
			{
				// Loop points are added only when LoopEnabled is set. Example: LoopBegin 0 and
				// LoopEnd 44100 add -lps=0 -lpe=44100 before -key.
				if (AdxParameter.LoopEnabled)
				{
					args.Write(" -lps={0} -lpe={1}", AdxParameter.LoopBegin, AdxParameter.LoopEnd);
				}
				args.Write(" -key={0}", AdxParameter.EncryptionNumber);
			}
			else
			{
				// The 32 entries are joined with commas and no spaces. Example: first entry 3 and
				// the rest 0 give -bap=3,0,0,… with 32 values.
				args.Write(" -key={0} -bap={1}", AhxParameter.EncryptionNumber, string.Join(",", Array.ConvertAll(AhxParameter.BitAllocationPattern, b => b.ToString())));
			}
			// The error is cleared before the new thread starts, so a failure from an earlier run
			// is not rethrown by this run's WaitForExit.
			error = null;
			// 0 is raised synchronously on the caller's thread, before the tool is even looked
			// for.
			OnProgressChanged(0);
			// The argument string is finished before the thread is created, so changing the
			// parameter objects after StartEncoding does not affect this run.
			thread = new Thread(() =>
			{
				ProcessEncoder encoder = new ProcessEncoder();
				ProcessEncoder.ProcessEncoderResult result = encoder.Encode(ProcessEncoder.GetEntryEncoderApplicationPath("adxencd.exe"), args.ToString());
				// The failure is only stored here. The worker ends normally, and WaitForExit on
				// the caller's thread throws the stored exception.
				if (result == ProcessEncoder.ProcessEncoderResult.NotFoundExe)
				{
					error = new FileNotFoundException("Not Found ADX Encoder(adxencd.exe)");
				}
				else if (result != ProcessEncoder.ProcessEncoderResult.Success)
				{
					error = new IOException(encoder.Messages);
				}
			});
			// As a background thread, a running encode does not keep the process alive at exit.
			thread.IsBackground = true;
			thread.Start();
		}

		/// <summary>エンコードの終了を待つ。失敗していれば例外を投げる。</summary>
		public void WaitForExit()
		{
			// This does nothing before StartEncoding or after an earlier wait, because thread is
			// reset to null. Join also makes the error written by the worker visible here.
			if (thread != null)
			{
				thread.Join();
				// thread is cleared before throwing, so a second WaitForExit neither rethrows nor
				// raises 100.
				thread = null;
				if (error != null)
				{
					throw error;
				}
				// 100 is raised only when no error was recorded. A failed run reports 0 and then
				// the exception.
				OnProgressChanged(100);
			}
		}

		private void OnProgressChanged(int percentage)
		{
			if (ProgressChanged != null)
			{
				ProgressChanged(this, new ProgressChangedEventArgs(percentage, null));
			}
		}

		public void Dispose()
		{
			// This waits for the worker but neither throws its error nor raises 100. Those happen
			// only through WaitForExit.
			if (thread != null)
			{
				thread.Join();
				thread = null;
			}
		}
	}
}

namespace VellaNia.BrireRen.Audio.Media.IO.Vag
{
	using VellaNia.BrireRen.Converters.ZalroLia;

	/// <summary>VAG のブロック属性</summary>
	public enum SCE_VAG_BLKATR
	{
		SCE_VAG_BLKATR_CONTINUE,
		SCE_VAG_BLKATR_END,
		SCE_VAG_BLKATR_LOOP_FIRST,
		SCE_VAG_BLKATR_LOOP_MID,
		SCE_VAG_BLKATR_LOOP_END,
	}

	/// <summary>モノラルの VAG を 28 サンプルのブロックずつ受け取り、Dispose で vagconv.dll に書かせる。</summary>
	public class VagEncoder : IDisposable
	{
		private readonly string outputFile;
		private readonly uint samplingRate;
		private readonly VAGCompressionMode mode;
		/// <summary>
		/// This holds only the first channel's samples, in arrival order, until Dispose hands them
		/// to the library.
		/// </summary>
		private readonly List<short> samples = new List<short>();
		/// <summary>
		/// This is set by the block that ends the stream; every later WriteSamples call is ignored.
		/// </summary>
		private bool ended;

		public VagEncoder(string outputFile, uint samplingRate, VAGCompressionMode mode)
		{
			this.outputFile = outputFile;
			this.samplingRate = samplingRate;
			this.mode = mode;
		}

		public EnumLoopType LoopType { get; set; }
		public long LoopStart { get; set; }
		public long LoopEnd { get; set; }

		/// <summary>1 ブロック (先頭チャンネルの 28 サンプル) を書く。END か LOOP_END のブロックで終わる。</summary>
		public void WriteSamples(short[][] block, SCE_VAG_BLKATR attribute)
		{
			if (!ended)
			{
				// Only block[0] is kept and its length is not checked, so the output is mono and
				// every sample of that array is appended.
				samples.AddRange(block[0]);
				// The END or LOOP_END block is itself stored before input closes. Example:
				// CONTINUE, CONTINUE, END, CONTINUE stores three blocks.
				ended = attribute == SCE_VAG_BLKATR.SCE_VAG_BLKATR_END || attribute == SCE_VAG_BLKATR.SCE_VAG_BLKATR_LOOP_END;
			}
		}

		public void Dispose()
		{
			// The file is written only here. If vagconv.dll is missing, nothing is written and the
			// gathered samples stay in memory.
			if (samples != null && File.Exists(ProcessEncoder.GetEntryEncoderApplicationPath("vagconv.dll")))
			{
				// The loop flag is 1 only for DoLooping. LoopStart and LoopEnd are passed either
				// way.
				EncoderLibrary.Call("vagconv.dll", "vagEncode", outputFile, samplingRate, (int)mode, samples.ToArray(),
					LoopType == EnumLoopType.DoLooping ? 1 : 0, LoopStart, LoopEnd);
				samples.Clear();
			}
		}
	}
}

namespace VellaNia.BrireRen.Audio.Media.IO.HeVag
{
	using VellaNia.BrireRen.Converters.ZalroLia;

	/// <summary>HE-VAG エンコーダ (vagconv2.dll)</summary>
	public class HeVagEncoder : IDisposable
	{
		/// <summary>WAVE を HE-VAG にする。0 成功、-1 チャンネル数、-2 形式、-3 読み込み、-4 書き込みのエラー。</summary>
		public static int EncodeToHeVag(string inputFile, string outputFile, VAGCompressionMode mode, ref string message, ProgressChangedEventHandler progress)
		{
			// 0 is reported with a null sender before the library is called, whatever the outcome.
			if (progress != null) progress(null, new ProgressChangedEventArgs(0, null));
			int result;
			try
			{
				// The returned object must be a boxed int for this cast to succeed.
				result = (int)EncoderLibrary.Call("vagconv2.dll", "heVagEncode", inputFile, outputFile, (int)mode);
			}
			catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
			{
				// Only a missing library or entry point becomes -4, with its message copied out.
				// Any other exception from the library reaches the caller.
				message = ex.Message;
				return -4;
			}
			// 100 is reported only for result 0. A nonzero result leaves just the 0 report.
			if (progress != null && result == 0) progress(null, new ProgressChangedEventArgs(100, null));
			return result;
		}

		public void Dispose()
		{
		}
	}
}

namespace VellaNia.BrireRen.Audio.Media.IO.DspAdpcm
{
	using System.Runtime.InteropServices;

	/// <summary>DSP ADPCM ツール (dsptool.dll) の構造体</summary>
	public static class DspToolMethods
	{
		/// <summary>エンコード情報</summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct ADPCMINFO
		{
			/// <summary>
			/// This is set by EncodeToDspAdpcm to the file's frame count.
			/// </summary>
			public uint SampleFrames;
			/// <summary>
			/// This is the byte length of channel 0's encoded data, or 0 when the reader has no
			/// channels.
			/// </summary>
			public uint EncodedBytes;
		}

		/// <summary>
		/// .dsp ファイルのヘッダ。stubs/CodecEncoders の素朴な形式と同じ 40 バイト
		/// (FourCC "DSP "、ヘッダサイズ、チャンネル数、ビット数、レート、フレーム数、ループ、パラメータ、データ長)。
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct DSPADPCMHEADER
		{
			public uint FourCC;
			public uint HeaderSize;
			public ushort Channels;
			public ushort BitsPerSample;
			public uint SamplingRate;
			public uint SampleFrames;
			public uint LoopFlag;
			public uint LoopStart;
			public uint LoopEnd;
			public uint Parameter;
			public uint DataSize;
		}
	}

	/// <summary>DSP ADPCM のエンコード</summary>
	public static class DspAdpcmEncoder
	{
		/// <summary>読み込み中のファイルの全チャンネルを dsptool.dll でエンコードする。</summary>
		public static byte[][] EncodeToDspAdpcm(AudioReader reader, ref DspToolMethods.ADPCMINFO info)
		{
			// Each channel gets an array of the full file length, so the whole file is held in
			// memory before encoding starts.
			short[][] buffer = new short[reader.Channels][];
			for (int ch = 0; ch < buffer.Length; ch++)
			{
				buffer[ch] = new short[reader.SampleFrames];
			}
			long remain = 0;
			// The reader is rewound first, so earlier reads do not shorten what gets encoded.
			reader.Seek(0);
			reader.ReadSamples(buffer, ref remain, (int)reader.SampleFrames);
			byte[][] result = new byte[buffer.Length][];
			for (int ch = 0; ch < buffer.Length; ch++)
			{
				// Each channel is encoded by a separate library call, with no state shared between
				// channels. The result must be a byte array for the cast to succeed.
				result[ch] = (byte[])EncoderLibrary.Call("dsptool.dll", "dspEncode", buffer[ch]);
			}
			info.SampleFrames = (uint)reader.SampleFrames;
			info.EncodedBytes = result.Length > 0 ? (uint)result[0].Length : 0;
			return result;
		}

		/// <summary>1 チャンネル分のエンコード結果のヘッダを作る。</summary>
		public static DspToolMethods.DSPADPCMHEADER GetDSPAdpcmHeader(byte[] encoded, uint sampleFrames, uint samplingRate, bool loop, uint loopStart, uint loopEnd, ref DspToolMethods.ADPCMINFO info)
		{
			DspToolMethods.DSPADPCMHEADER header = new DspToolMethods.DSPADPCMHEADER();
			// The value is byte-swapped so that, taken big-endian, the file's first four bytes
			// give the format code, as EncodedFileReader expects.
			header.FourCC = AudioStreamUtility.ReverseEndian((uint)EnumFileFormat.WIIADPCM);
			// This uses the same 40-byte size that EncodedFileReader reads, which keeps writer and
			// reader in step.
			header.HeaderSize = EncodedFileReader.HeaderSize;
			// One header describes one channel, so a multichannel encode needs one header per
			// entry of EncodeToDspAdpcm's result.
			header.Channels = 1;
			header.BitsPerSample = 16;
			header.SamplingRate = samplingRate;
			header.SampleFrames = sampleFrames;
			header.LoopFlag = loop ? 1u : 0u;
			header.LoopStart = loop ? loopStart : 0;
			// With loop false, the flag and both loop points are 0. Otherwise the loop end is
			// clamped to the frame count. Example: loopEnd 50000 with 48000 frames gives 48000.
			header.LoopEnd = loop ? Math.Min(loopEnd, sampleFrames) : 0;
			// The data size is capped at two bytes per frame. Example: 1000 encoded bytes with 400
			// frames gives 800.
			header.DataSize = (uint)Math.Min(encoded.Length, sampleFrames * 2);
			return header;
		}
	}

	/// <summary>dspadpcm.exe の出力の扱い</summary>
	public static class DspAdpcmWriter
	{
		/// <summary>複数チャンネルの入力で dspadpcm.exe がチャンネルごとに書くファイル名 (名前_0.dsp, 名前_1.dsp ...)</summary>
		public static string[] GetSplitDspAdpcmFilePath(string filePath, int channels)
		{
			string[] paths = new string[channels];
			string stem = Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileNameWithoutExtension(filePath));
			for (int ch = 0; ch < channels; ch++)
			{
				// Example: a path ending in bgm.dsp with 2 channels gives bgm_0.dsp and bgm_1.dsp
				// in the same folder, keeping the extension.
				paths[ch] = stem + "_" + ch + Path.GetExtension(filePath);
			}
			return paths;
		}
	}
}

namespace VellaNia.BrireRen.Audio.Media.IO.Xma
{
	/// <summary>XMA エンコーダ (xma2encode.exe)。チャンネルごとのモノラル WAVE をまとめて 1 ファイルにする。</summary>
	public class XmaEncoder
	{
		public int Quality { get; set; }
		public bool LoopFlag { get; set; }
		public string Messages { get; private set; }

		public bool Encode(string toolPath, string[] inputFiles, string outputFile)
		{
			ProcessEncoder encoder = new ProcessEncoder();
			// Input files come first, each quoted, in array order, then the options. Example:
			// a.wav, b.wav, Quality 60 and a loop give "a.wav" "b.wav" /Quality 60 /Loop
			// /TargetFile "out".
			string args = "\"" + string.Join("\" \"", inputFiles) + "\"" + string.Format(" /Quality {0}{1} /TargetFile \"{2}\"", Quality, LoopFlag ? " /Loop" : "", outputFile);
			// Unlike the other encoders, the tool path comes from the caller and is not resolved
			// against the program folder.
			ProcessEncoder.ProcessEncoderResult result = encoder.Encode(toolPath, args);
			// This is set after every run, so it also holds the output of a successful one.
			Messages = encoder.Messages;
			return result == ProcessEncoder.ProcessEncoderResult.Success;
		}
	}
}
