/*
 * Exercises the audio library end to end against files written into a per-instance temporary
 * folder. The constructor writes a looped stereo WAV that the encoder, trimmer and AWB packing
 * tests share as their source. The reader test writes its own AIFF and cue-marked WAV bytes with
 * the helpers at the end of the class. xUnit builds a new instance for each test, so each test
 * gets its own folder and source, and Dispose removes the folder recursively. Expected frame
 * counts and loop points come from AtomEncoder.ConvertPosition, so they follow the encoder's own
 * rate conversion instead of a hand-rounded value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using VellaNia.BrireRen.Audio.Media.IO;
using VellaNia.BrireRen.Audio.Media.IO.Raw;
using VellaNia.BrireRen.Audio.Media.IO.Wave;
using VellaNia.BrireRen.Audio.Vst;
using VellaNia.BrireRen.Audio.Vst.VstGui;
using VellaNia.BrireRen.Converters;
using VellaNia.BrireRen.Converters.ZalroLia;
using Xunit;

namespace VellaNia.Tests
{
	public class AudioTests : IDisposable
	{
		/// <summary>
		/// Frames is half a second at Rate (22050 of 44100). That is long enough to hold the
		/// source's 1000 to 20000 loop.
		/// </summary>
		const int Frames = 22050, Rate = 44100;
		/// <summary>
		/// The GUID suffix keeps concurrent runs, or folders left over from earlier runs, from
		/// sharing a directory.
		/// </summary>
		readonly string dir = Path.Combine(Path.GetTempPath(), "AudioTests_" + Guid.NewGuid().ToString("N"));
		readonly string source;

		public AudioTests()
		{
			Directory.CreateDirectory(dir);
			// The loop covers frames 1000 up to 20000, exclusive. Several tests assert against
			// these two numbers after converting them to another rate.
			source = WriteSource("src.wav", 1000, 20000);
		}

		public void Dispose()
		{
			Directory.Delete(dir, true);
		}

		// A two-channel 16-bit WAV with a smpl loop over frames [loopStart, loopEnd).
		string WriteSource(string name, long loopStart, long loopEnd)
		{
			string path = Path.Combine(dir, name);
			var data = new[] { new double[Frames], new double[Frames] };
			for (int i = 0; i < Frames; i++)
			{
				// The left channel is a sine of amplitude 10000 and the right channel is the
				// constant -4000, so the RAW float check can predict a right-channel sample
				// exactly.
				data[0][i] = 10000 * Math.Sin(i * 0.05);
				data[1][i] = -4000;
			}
			// The loop type and points are assigned while the writer is still open, after the
			// samples and before the using block disposes it.
			using (var w = new WaveWriter(path, EnumWaveFormat.WaveFormatPcm, Rate, 2, 16, 0, 0, 0, EnumLoopChunkAlignment.LoopChunkAlign_AddLoopFlag))
			{
				w.SampleFrames = Frames;
				w.WriteSamples(data, 0, Frames);
				w.LoopType = EnumLoopType.DoLooping;
				w.LoopStart = loopStart;
				// The writer takes an inclusive end, so the exclusive end passed in is reduced by
				// one: 20000 becomes 19999.
				w.LoopEnd = loopEnd - 1;
			}
			return path;
		}

		// Each codec path writes a file whose frames follow the input (padding to the codec's block aside).
		[Theory]
		[InlineData(EnumEncodeCodecs.WAV, 2, null)]
		[InlineData(EnumEncodeCodecs.ADX, 2, null)]
		[InlineData(EnumEncodeCodecs.HCA, 2, null)]
		[InlineData(EnumEncodeCodecs.DSADPCM, 1, null)]
		[InlineData(EnumEncodeCodecs.VAG, 1, VAGCompressionMode.HIGH)]
		[InlineData(EnumEncodeCodecs.VITAVAG, 1, VAGCompressionMode.HIGH)]
		[InlineData(EnumEncodeCodecs.WIIADPCM, 1, null)]
		[InlineData(EnumEncodeCodecs._3DSADPCM, 1, null)]
		[InlineData(EnumEncodeCodecs.ATRAC3, 2, 132)]
		[InlineData(EnumEncodeCodecs.VITAATRAC9, 2, 96)]
		[InlineData(EnumEncodeCodecs.XMA, 2, 80)]
		[InlineData(EnumEncodeCodecs.AAC_M4A, 2, 128)]
		public void EncodeWritesEachCodec(EnumEncodeCodecs codec, int channels, object userData)
		{
			// The handlers are attached before Encode, so any error message and the highest
			// progress value are collected during the call.
			var encoder = new AtomEncoder();
			var errors = new List<string>();
			int progress = -1;
			encoder.EncodeError += (s, e) => errors.Add(e.Message);
			// Only the largest percentage is kept. If no progress event fires, the value stays -1
			// and the progress > 0 check fails.
			encoder.EncodeProgressChnaged += (s, e) => progress = Math.Max(progress, e.ProgressPercentage);
			string output = Path.Combine(dir, "out." + codec);

			// Each row converts 44100 to 48000 with loop start and end 0. userData is the
			// per-codec extra setting from InlineData, or null.
			uint size = encoder.Encode(source, output, codec, 48000, 0, 0, userData);

			Assert.Empty(errors);
			// Encode's return value is the byte count of the written file, compared here with the
			// size on disk.
			Assert.Equal(new FileInfo(output).Length, size);
			Assert.True(progress > 0);
			var info = new AudioFileInfo(output);
			// 22050 frames scaled from 44100 to 48000 is proportionally 24000. The 128-frame slack
			// admits codec block padding beyond that value.
			long expected = AtomEncoder.ConvertPosition(Frames, Rate, 48000);
			// The ADPCM and VAG rows expect one channel even though the source is stereo.
			Assert.Equal(channels, info.Channels);
			Assert.Equal(48000u, info.SamplingRate);
			Assert.InRange(info.SampleFrames, expected, expected + 128);
		}

		// Rules: the temp WAV keeps the loop (resampled), the float writer's header, the raw writer's byte order.
		[Fact]
		public void WaveAndRawOutputsKeepLoopAndFormat()
		{
			var encoder = new AtomEncoder();
			string wav = Path.Combine(dir, "f.wav"), raw = Path.Combine(dir, "f.raw");
			// The float WAV resamples to 48000 with an explicit 1000 to 20000 loop. The big-endian
			// RAW keeps 44100 and has no loop.
			encoder.Encode(source, wav, EnumEncodeCodecs.WAV_FLOAT32, 48000, 1000, 20000, null);
			encoder.Encode(source, raw, EnumEncodeCodecs.RAW_FLOAT32_BIG, Rate, 0, 0, null);

			var info = new AudioFileInfo(wav);
			Assert.Equal(EnumLoopType.DoLooping, info.LoopType);
			Assert.Equal(AtomEncoder.ConvertPosition(1000, Rate, 48000), info.LoopStart);
			Assert.Equal(AtomEncoder.ConvertPosition(20000, Rate, 48000), info.LoopEnd);
			// In a canonical RIFF header, offset 20 is the fmt chunk's format tag and offset 34 is
			// its bits per sample. Reading them there relies on fmt directly following the 12-byte
			// RIFF header.
			byte[] head = File.ReadAllBytes(wav);
			Assert.Equal(3, BitConverter.ToUInt16(head, 20));   // IEEE float
			Assert.Equal(32, BitConverter.ToUInt16(head, 34));
			byte[] r = File.ReadAllBytes(raw);
			// RAW output has no header: 22050 frames × 2 channels × 4 bytes = 176400 bytes.
			Assert.Equal(Frames * 2 * 4, r.Length);
			// Bytes 4 to 7 hold the first frame's right channel in big-endian order. Reversing
			// them for the little-endian BitConverter gives -4000 scaled by 1/32768.
			Assert.Equal(-4000 / 32768f, BitConverter.ToSingle(new[] { r[7], r[6], r[5], r[4] }, 0));
		}

		// XMA reads source frames up to the loop end taken at the source rate, not the resampled one.
		[Fact]
		public void XmaWithLoopAndResamplingReachesConvertedLoopEnd()
		{
			var encoder = new AtomEncoder();
			string xma = Path.Combine(dir, "loop.xma");
			// The target is 24000 Hz with IgnoreAllMarkers and 80 as the codec's extra setting.
			// The parameterless Encode then runs this prepared job.
			encoder.Initialize(source, xma, EnumEncodeCodecs.XMA, EnumQualityResampling.MinimumQuality, 24000, LoopInterpretation.IgnoreAllMarkers, 80);

			encoder.Encode();

			// 20000 source frames at 44100 scale to about 10884 at 24000. The ±2 window absorbs
			// rounding.
			long loopEnd = AtomEncoder.ConvertPosition(20000, Rate, 24000);
			Assert.InRange(new AudioFileInfo(xma).SampleFrames, loopEnd - 2, loopEnd + 2);
		}

		// Reader rules: AIFF with an INST sustain loop over MARK markers, WAV loops from cue markers skipping excluded names.
		[Fact]
		public void ReadersFindLoopsInAiffAndWaveMarkers()
		{
			string aiff = Path.Combine(dir, "a.aiff");
			// One hundred mono frames at 22050, with marker 1 at frame 10 and marker 2 at frame
			// 90. The INST sustain loop refers to these two marker ids.
			File.WriteAllBytes(aiff, Aiff(channels: 1, frames: 100, rate: 22050, markers: new[] { 10, 90 }));
			var a = new AudioFileInfo(aiff);
			Assert.Equal(EnumFileFormat.AIFF, a.FileFormat);
			Assert.Equal(22050u, a.SamplingRate);
			Assert.Equal(100, a.SampleFrames);
			Assert.Equal(LoopMarkerTypes.LoopPoints, a.LoopMarkerType);
			Assert.Equal(10, a.LoopStart);
			Assert.Equal(90, a.LoopEnd);

			string wav = Path.Combine(dir, "m.wav");
			// Cues at frames 5, 30 and 60 carry the labels #skip, A and B.
			File.WriteAllBytes(wav, WaveWithCues(new[] { 5, 30, 60 }, new[] { "#skip", "A", "B" }));
			var reader = AudioReader.CreateInstance(wav);
			// This is set before OpenRead reads the markers. Labels beginning with '#' are passed
			// over, so the loop comes from cues A and B: 30 to 60.
			reader.MarkerCharacterOutsideForLoop = new[] { "#" };
			reader.OpenRead();
			Assert.Equal(LoopMarkerTypes.Old, reader.LoopMarkerType);
			Assert.Equal(30, reader.LoopStart);
			Assert.Equal(60, reader.LoopEnd);
			// WaveWithCues writes each sample's value as its own frame index, so frame 7 reads 7.
			Assert.Equal(7, reader.Samples[0][7]);
		}

		// Channel mixing: 5.1 to stereo and mono, centre and surrounds at 0.7071.
		[Fact]
		public void DownMixWeightsCentreAndSurrounds()
		{
			// Left expects 1000 + 0.7071 × (400 + 100) and right expects 2000 + 0.7071 × (400 +
			// 200). The 9999 in the fourth channel appears in neither sum, so any share of it
			// would change the result.
			var input = new[] { 1000.0, 2000, 400, 9999, 100, 200 }.Select(v => new[] { v }).ToArray();
			var stereo = new[] { new double[1], new double[1] };
			var mono = new[] { new double[1] };
			ConvertSample.DownMix(input, stereo, 6, 2, 1, 1.0);
			// The mono target with 0.5 as the last argument is expected to equal the stereo pair
			// summed, then multiplied by 0.7071 and by 0.5.
			ConvertSample.DownMix(input, mono, 6, 1, 1, 0.5);
			Assert.Equal(1000 + 0.7071 * 500, stereo[0][0], 6);
			Assert.Equal(2000 + 0.7071 * 600, stereo[1][0], 6);
			Assert.Equal((stereo[0][0] + stereo[1][0]) * 0.7071 * 0.5, mono[0][0], 6);
		}

		// Sources encoded on the worker thread and packed; the AWB holds the ids and aligned offsets of the files.
		[Fact]
		public void AwbMakerManagerEncodesAndPacks()
		{
			// DataAlign 32 is checked later against the offsets read back from the AWB. No header
			// file is requested.
			var manager = new AwbMakerManager { AwbFilePath = Path.Combine(dir, "bank.awb"), DataAlign = 32, IsMakeAwb = true, MakeHeaderFile = false };
			for (int i = 0; i < 2; i++)
			{
				// Ids 7 and 8 are what the AWB's id table must hold. IsEncoded is false for both,
				// and the packed bytes are later compared with the snd0.hca written here.
				manager.EncodeSources.Add(new ZalroLiaEncodeSource("snd" + i, source, Path.Combine(dir, "snd" + i + ".hca"),
					EnumEncodeCodecs.HCA, EnumQualityResampling.MinimumQuality, Rate, LoopInterpretation.UseAllMarkers) { Id = 7 + i, IsEncoded = false });
			}
			bool completed = false;
			var errors = new List<string>();
			manager.EncodeCompleted += (s, e) => completed = true;
			manager.EncodeError += (s, e) => errors.Add(e.Message);

			// StartEncoding runs the job on a worker thread. WaitForThread blocks until that
			// thread ends, so the events and the file are complete before the checks run.
			manager.StartEncoding();
			manager.WaitForThread();

			Assert.Empty(errors);
			Assert.True(completed);
			using (var br = new BinaryReader(File.OpenRead(manager.AwbFilePath)))
			{
				// The header is read here as 32-bit fields: the magic, the entry count 2, a field
				// equal to the alignment 32, one skipped field, then one id per entry.
				Assert.Equal("AFS2", Encoding.ASCII.GetString(br.ReadBytes(4)));
				Assert.Equal(2u, br.ReadUInt32());
				Assert.Equal(32u, br.ReadUInt32());
				br.ReadUInt32();
				Assert.Equal(new[] { 7u, 8u }, new[] { br.ReadUInt32(), br.ReadUInt32() });
				// Count + 1 offsets follow the ids, and each must be a multiple of 32.
				uint[] offsets = { br.ReadUInt32(), br.ReadUInt32(), br.ReadUInt32() };
				Assert.All(offsets, o => Assert.Equal(0u, o % 32));
				byte[] first = File.ReadAllBytes(Path.Combine(dir, "snd0.hca"));
				br.BaseStream.Position = offsets[0];
				// The first entry's bytes equal snd0.hca, and the gap to the next offset is only 0
				// to 31 bytes of alignment padding.
				Assert.Equal(first, br.ReadBytes(first.Length));
				Assert.InRange(offsets[1] - offsets[0] - first.Length, 0, 31);
			}

			// The same manager packs again on a second start, and, run as the build window runs it, after a run stopped midway.
			completed = false;
			// A second StartEncoding on the same manager must raise EncodeCompleted again.
			manager.StartEncoding();
			manager.WaitForThread();
			Assert.True(completed);
			// EncodingProc runs on this thread. This handler calls StopForThread at the first
			// progress report, and after the handler is removed a further EncodingProc must still
			// complete.
			AtomEncodeProgressChangedEventHandler stop = (s, e) => manager.StopForThread();
			manager.EncodeProgressChanged += stop;
			manager.EncodingProc();
			manager.EncodeProgressChanged -= stop;
			completed = false;
			manager.EncodingProc();
			Assert.True(completed);
		}

		// Error events: a missing source stops the single encode and the batch, and no AWB is written.
		[Fact]
		public void MissingSourceRaisesErrors()
		{
			var encoder = new AtomEncoder();
			AtomEncodeErrorEventArgs error = null;
			encoder.EncodeError += (s, e) => error = e;
			// A missing source makes Encode return 0 and report NotFoundSourceFilePath through
			// EncodeError.
			Assert.Equal(0u, encoder.Encode(Path.Combine(dir, "none.wav"), Path.Combine(dir, "x.hca"), EnumEncodeCodecs.HCA, Rate, null));
			Assert.Equal(EncodeState.NotFoundSourceFilePath, error.State);

			var manager = new AwbMakerManager { AwbFilePath = Path.Combine(dir, "none.awb"), IsMakeAwb = true };
			manager.EncodeSources.Add(new ZalroLiaEncodeSource("x", Path.Combine(dir, "none.wav"), Path.Combine(dir, "x.adx"),
				EnumEncodeCodecs.ADX, EnumQualityResampling.MinimumQuality, Rate, LoopInterpretation.UseAllMarkers) { IsEncoded = false });
			int batchErrors = 0;
			manager.EncodeError += (s, e) => batchErrors++;
			// The batch run on the worker thread must raise at least one error and leave no AWB
			// behind.
			manager.StartEncoding();
			manager.WaitForThread();
			Assert.True(batchErrors > 0);
			Assert.False(File.Exists(manager.AwbFilePath));

			// Packing fails when the AWB's folder is missing: an error, and no completion.
			manager = new AwbMakerManager { AwbFilePath = Path.Combine(dir, "none", "y.awb") };
			manager.EncodeSources.Add(new ZalroLiaEncodeSource("y", source, source,
				EnumEncodeCodecs.HCA, EnumQualityResampling.MinimumQuality, Rate, LoopInterpretation.UseAllMarkers));
			bool completed = false;
			batchErrors = 0;
			manager.EncodeCompleted += (s, e) => completed = true;
			manager.EncodeError += (s, e) => batchErrors++;
			// Because EncodingProc runs synchronously, the counters are final when it returns.
			// Exactly one error is expected, and EncodeCompleted must not fire.
			manager.EncodingProc();
			Assert.Equal(1, batchErrors);
			Assert.False(completed);
			Assert.NotEqual(EncodeState.Complited, manager.EncodingStatus);
		}

		// Trimming an encoded file cuts it at the requested time; the converter's output length follows the rates.
		[Fact]
		public void TrimAndResample()
		{
			string hca = Path.Combine(dir, "t.hca"), trimmed = Path.Combine(dir, "t.trim.hca");
			new AtomEncoder().Encode(source, hca, EnumEncodeCodecs.HCA, Rate, null);
			// 100 is treated as milliseconds: 4410 frames at 44100 × 2 channels × 2 bytes is
			// 17640, and with 40 more bytes the expected size is 17680.
			Assert.Equal(EncodeFileTrimmer.EnumTrimFileError.NoError, EncodeFileTrimmer.Trim(hca, trimmed, 100));
			Assert.Equal(40 + 4410 * 2 * 2, new FileInfo(trimmed).Length);
			// A file that can't be read is reported, not trimmed.
			Assert.NotEqual(EncodeFileTrimmer.EnumTrimFileError.NoError, EncodeFileTrimmer.Trim(Path.Combine(dir, "none.hca"), trimmed, 100));
			// Removing an ADX footer leaves a file of another format as it is.
			byte[] wav = File.ReadAllBytes(source);
			// RemoveAdxFooter returns true for the WAV, and the file's bytes compare equal before
			// and after the call.
			Assert.True(new AtomEncoder().RemoveAdxFooter(source));
			Assert.Equal(wav, File.ReadAllBytes(source));

			using (var converter = new SamplingRateConverterEx())
			{
				// Two channels, converted from 44100 to 32000, with 10 as the last setting.
				converter.Initialize(2, 44100, 32000, 10);
				var input = new[] { new short[44100], new short[44100] };
				input[0][100] = 1000;
				// One second of input per channel, with 4096 as the last argument, must give
				// exactly 32000 samples per channel. The only non-zero input is 1000 at index 100
				// of channel 0.
				short[][] output = converter.ConvertAll(input, 44100, 4096);
				Assert.Equal(32000, output[0].Length);
				Assert.Equal(32000, output[1].Length);
				// Position 100 at 44100 scales to 100 × 32000 / 44100 ≈ 72.6, which is expected as
				// 73.
				Assert.Equal(73, converter.ConvertPosition(100));
			}
		}

		// Choosing a plug-in opens its editor window with one slider per parameter; moving one sets the parameter.
		[Fact]
		public void EffectWindowsShowAndChangeParameters()
		{
			// A 16-byte file named Gain.dll sits in the plug-in folder. The window title is
			// checked against its file name, and the slider count against item.VstHost.NumParam.
			File.WriteAllBytes(Path.Combine(dir, "Gain.dll"), new byte[16]);
			using (var form = new Form())
			{
				var item = new VstEffectSelectItem { PluginFolder = dir };
				form.Controls.Add(item);
				// The form is shown before LoadPlugin, and the editor window is then found among
				// this form's OwnedForms.
				form.Show();
				item.LoadPlugin("Gain.dll");

				VstEffectEdotorWindow window = form.OwnedForms.OfType<VstEffectEdotorWindow>().Single();
				Assert.Equal("Gain", window.Text);
				ParamController[] sliders = Descendants(window).OfType<ParamController>().ToArray();
				Assert.Equal(item.VstHost.NumParam, sliders.Length);
				TrackBar bar = Descendants(sliders[0]).OfType<TrackBar>().Single();
				bar.Value = 1000;
				// Setting Value raises ValueChanged but not Scroll, so the protected OnScroll is
				// invoked by reflection to run the user-drag path. A value of 1000 is expected to
				// set parameter 0 to 1.0.
				typeof(TrackBar).GetMethod("OnScroll", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bar, new object[] { EventArgs.Empty });
				Assert.Equal(1f, item.VstHost.GetParameter(0));
				window.Close();
			}
		}

		/// <summary>
		/// Depth-first traversal that yields each control before its own children, covering
		/// controls nested at any depth.
		/// </summary>
		static IEnumerable<Control> Descendants(Control c)
		{
			foreach (Control child in c.Controls)
			{
				yield return child;
				foreach (Control d in Descendants(child)) yield return d;
			}
		}

		/// <summary>
		/// Builds an AIFF in memory: COMM, MARK, INST and SSND chunks with big-endian sizes,
		/// wrapped in a FORM header. The SSND sample bytes are all zero.
		/// </summary>
		static byte[] Aiff(int channels, int frames, int rate, int[] markers)
		{
			var chunks = new MemoryStream();
			var w = new BigEndianWriter(chunks);
			w.Chunk("COMM", b =>
			{
				b.U16(channels); b.U32(frames); b.U16(16);
				// For 22050, the highest set bit is bit 14. Shifting by 49 moves that bit to
				// mantissa bit 63, and the exponent 16383 + 14 restores the value.
				int e = 16383 + 14; ulong m = (ulong)rate << (63 - 14);   // 80-bit extended for rates in [2^14, 2^15)
				b.U16(e); b.U32((uint)(m >> 32)); b.U32((uint)m);
			});
			w.Chunk("MARK", b =>
			{
				b.U16(markers.Length);
				// Marker ids start at 1 to match the ids INST refers to. Each name is a Pascal
				// string of count byte 1 plus one character, 2 bytes in total, so it needs no pad
				// byte.
				for (int i = 0; i < markers.Length; i++) { b.U16(i + 1); b.U32(markers[i]); b.Bytes(new byte[] { 1, (byte)'m' }); }
			});
			// The sustain loop uses play mode 1, begin marker 1 and end marker 2. The 8 leading
			// bytes and the 6-byte release loop are zero.
			w.Chunk("INST", b => { b.Bytes(new byte[8]); b.U16(1); b.U16(1); b.U16(2); b.Bytes(new byte[6]); });
			w.Chunk("SSND", b => { b.U32(0); b.U32(0); b.Bytes(new byte[frames * channels * 2]); });
			var file = new MemoryStream();
			var f = new BigEndianWriter(file);
			// The FORM size counts the 4-byte AIFF type plus every chunk, pad bytes included.
			f.Bytes(Encoding.ASCII.GetBytes("FORM")); f.U32(4 + (int)chunks.Length); f.Bytes(Encoding.ASCII.GetBytes("AIFF")); f.Bytes(chunks.ToArray());
			return file.ToArray();
		}

		// A mono 16-bit WAV of 100 frames whose samples equal their index, with cue points and their labels.
		static byte[] WaveWithCues(int[] positions, string[] labels)
		{
			var ms = new MemoryStream();
			var w = new BinaryWriter(ms);
			var body = new MemoryStream();
			var b = new BinaryWriter(body);
			// The fmt chunk declares PCM, mono, 8000 Hz, 16000 bytes per second, block align 2 and
			// 16 bits.
			b.Write(Encoding.ASCII.GetBytes("fmt ")); b.Write(16); b.Write((ushort)1); b.Write((ushort)1); b.Write(8000); b.Write(16000); b.Write((ushort)2); b.Write((ushort)16);
			b.Write(Encoding.ASCII.GetBytes("data")); b.Write(200);
			for (short i = 0; i < 100; i++) b.Write(i);
			// The cue chunk size is a 4-byte count plus 24 bytes per point. Each point stores its
			// frame both as position and as sample offset into the data chunk.
			b.Write(Encoding.ASCII.GetBytes("cue ")); b.Write(4 + 24 * positions.Length); b.Write(positions.Length);
			for (int i = 0; i < positions.Length; i++) { b.Write(i + 1); b.Write(positions[i]); b.Write(Encoding.ASCII.GetBytes("data")); b.Write(0); b.Write(0); b.Write(positions[i]); }
			var list = new MemoryStream();
			var l = new BinaryWriter(list);
			l.Write(Encoding.ASCII.GetBytes("adtl"));
			for (int i = 0; i < labels.Length; i++)
			{
				byte[] text = Encoding.ASCII.GetBytes(labels[i] + "\0");
				// Each labl size counts the 4-byte cue id and the NUL-terminated text. An odd size
				// gets one pad byte that is not counted, as RIFF requires.
				l.Write(Encoding.ASCII.GetBytes("labl")); l.Write(4 + text.Length); l.Write(i + 1); l.Write(text);
				if (text.Length % 2 == 1) l.Write((byte)0);
			}
			b.Write(Encoding.ASCII.GetBytes("LIST")); b.Write((int)list.Length); b.Write(list.ToArray());
			// The RIFF size counts the 4-byte WAVE tag plus the body.
			w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(4 + (int)body.Length); w.Write(Encoding.ASCII.GetBytes("WAVE")); w.Write(body.ToArray());
			return ms.ToArray();
		}

		/// <summary>
		/// Writes values most significant byte first. U16 and U32 keep only the low 16 or 32 bits
		/// of what they are given.
		/// </summary>
		class BigEndianWriter
		{
			readonly Stream s;
			public BigEndianWriter(Stream s) { this.s = s; }
			public void Bytes(byte[] b) { s.Write(b, 0, b.Length); }
			public void U16(int v) { Bytes(new[] { (byte)(v >> 8), (byte)v }); }
			public void U32(long v) { Bytes(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }); }
			/// <summary>
			/// The body is rendered into its own buffer first, so its length can be written ahead
			/// of it. Odd lengths then get one pad byte that the size does not include.
			/// </summary>
			public void Chunk(string id, Action<BigEndianWriter> body)
			{
				var ms = new MemoryStream();
				body(new BigEndianWriter(ms));
				Bytes(Encoding.ASCII.GetBytes(id)); U32(ms.Length); Bytes(ms.ToArray());
				if (ms.Length % 2 == 1) s.WriteByte(0);
			}
		}
	}
}
