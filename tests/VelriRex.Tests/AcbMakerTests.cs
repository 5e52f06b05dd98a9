using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using VellaNia.Adx2.CodeGenerator;
using VellaNia.BrireRen.Utilities;
using VellaNia.DradaVan;
using VellaNia.DradaVan.AcbMaker;
using VellaNia.SolraTro.AcCore;
using VellaNia.SolraTro.AcCore.AcCoreTomObject;
using Xunit;

namespace VelriRex.Tests
{
	public class AcbMakerTests : IDisposable
	{
		readonly string dir = Path.Combine(Path.GetTempPath(), "velrirex_" + Guid.NewGuid().ToString("N"));

		public AcbMakerTests() { Directory.CreateDirectory(dir); }

		public void Dispose() { Directory.Delete(dir, true); }

		/// <summary>Runs VelriRex.exe as AtmEnc does; returns the exit code and the output.</summary>
		static int Run(string workDir, out string output, params string[] args)
		{
			string exe = new Uri(typeof(Program).Assembly.CodeBase).LocalPath;
			StringBuilder line = new StringBuilder();
			foreach (string a in args) line.Append(a.StartsWith("-") ? a + " " : "\"" + a + "\" ");
			bool mono = Type.GetType("Mono.Runtime") != null;
			ProcessStartInfo info = new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + line)
			{ UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = workDir };
			using (Process p = Process.Start(info))
			{
				output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
				p.WaitForExit();
				return p.ExitCode;
			}
		}

		/// <summary>A minimal AFS2 archive header with one entry.</summary>
		static void WriteAwb(string path)
		{
			byte[] data = new byte[80];
			Encoding.ASCII.GetBytes("AFS2").CopyTo(data, 0);
			data[4] = 1; data[5] = 4; data[6] = 2; data[8] = 1; data[12] = 32;
			File.WriteAllBytes(path, data);
		}

		static CbnRtv Table(byte[] data) { return new CbnRtv(data, 0, data.Length, "utf-8"); }

		/// <summary>The value of a named column, looking the name up in the table's own field list.</summary>
		static object Get(CbnRtv table, byte[] data, int rec, string column)
		{
			for (int i = 0; i < table.GetNumField(); i++)
			{
				int at = (int)table.strings_area + (int)Uty.LoadBeUint32(data, (uint)(32 + i * 5 + 1));
				int end = Array.IndexOf(data, (byte)0, at);
				if (Encoding.ASCII.GetString(data, at, end - at) == column) return table.GetData(rec, i);
			}
			throw new KeyNotFoundException(column);
		}

		[Fact]
		public void MakesAcbAndHeaderFromAtmEncCsv()
		{
			// The CSV as AtmEnc.GenarateAcbCsv writes it: no header, a trailing comma.
			File.WriteAllText(Path.Combine(dir, "cues.csv"),
				",se_shot,3,Memory,ADX,48000,1,24000,0,\r\n,bgm_main,1,Stream,HCA,44100,2,441000,1,\r\n");
			WriteAwb(Path.Combine(dir, "stream.awb"));
			WriteAwb(Path.Combine(dir, "memory.awb"));

			string output;
			int code = Run(dir, out output, "cues.csv", "out.acb", "stream.awb", "memory.awb", "-target=pc", "-codetype=Utf8", "-bussendlevel0=0.5");
			Assert.True(code == 0, output);
			Assert.Contains("VelriRex Ver.1.03.00", output);

			string header = File.ReadAllText(Path.Combine(dir, "out_acb.h"));
			Assert.Contains("#define CRI_OUT_CUENUM (2)", header);
			Assert.Matches(@"#define CRI_OUT_SE_SHOT +\( 3\)", header);
			Assert.Matches(@"#define CRI_OUT_BGM_MAIN +\( 1\)", header);

			byte[] acb = File.ReadAllBytes(Path.Combine(dir, "out.acb"));
			CbnRtv head = Table(acb);
			Assert.Equal("out", Get(head, acb, 0, "Name"));
			byte[] cues = (byte[])Get(head, acb, 0, "CueTable");
			CbnRtv cueTable = Table(cues);
			Assert.Equal(2, cueTable.GetNumRecord());
			Assert.Equal(1u, Get(cueTable, cues, 0, "CueId"));
			// With bus sends every cue plays a synth that holds the commands.
			byte[] commands = (byte[])Get(head, acb, 0, "SynthCommandTable");
			byte[] command = (byte[])Get(Table(commands), commands, 0, "Command");
			// bus0Send (44), two bytes, 0.5 at FloatResolution.
			Assert.Contains("002C021388", BitConverter.ToString(command).Replace("-", ""));
			byte[] streamAwb = (byte[])Get(head, acb, 0, "StreamAwbHash");
			Assert.Equal("stream", Get(Table(streamAwb), streamAwb, 0, "Name"));

			// Fewer than four paths print the usage; a failure prints its message and exits 1.
			Assert.Equal(0, Run(dir, out output, "cues.csv", "out.acb", "stream.awb"));
			Assert.Contains("usage:", output);
			Assert.Equal(1, Run(dir, out output, "cues.csv", "other.acb", "", "missing.awb"));
			Assert.Contains("other.acb", output);
			// The out.acb left by the first run does not turn a failed build into a success.
			Assert.Equal(1, Run(dir, out output, "cues.csv", "out.acb", "", "missing.awb"));
		}
	}
}
