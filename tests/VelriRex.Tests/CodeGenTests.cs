/*
 * xUnit tests for the code generator: command-line parsing, target and character-code selection,
 * bus send levels, the ACB update binary built from synth commands, and writing the config binary.
 * xUnit makes a new instance for each test, so every test gets its own fresh temp directory, and
 * Dispose deletes it recursively. Analyze wraps argument parsing, and Hex turns encoded bytes into
 * a string that can be matched by prefix or substring.
 */
using System;
using System.Collections.Generic;
using System.IO;
using VellaNia.Adx2.CodeGenerator;
using VellaNia.BrireRen.Utilities;
using VellaNia.DradaVan;
using VellaNia.DradaVan.AcbMaker;
using VellaNia.SolraTro.AcCore;
using VellaNia.SolraTro.AcCore.AcCoreTomObject;
using Xunit;

namespace VelriRex.Tests
{
	public class CodeGenTests : IDisposable
	{
		/// <summary>
		/// Format "N" gives 32 hex digits with no hyphens, so each instance gets a unique directory
		/// name.
		/// </summary>
		readonly string dir = Path.Combine(Path.GetTempPath(), "velrirex_" + Guid.NewGuid().ToString("N"));

		public CodeGenTests() { Directory.CreateDirectory(dir); }

		public void Dispose() { Directory.Delete(dir, true); }

		static CAnalyCmdArgs Analyze(params string[] args)
		{
			CAnalyCmdArgs analy = new CAnalyCmdArgs();
			analy.AnalizeCmdArgs(args);
			return analy;
		}

		/// <summary>
		/// BitConverter.ToString yields uppercase pairs like "00-59-04"; dropping the dashes gives
		/// "005904".
		/// </summary>
		static string Hex(byte[] data) { return BitConverter.ToString(data).Replace("-", ""); }

		[Fact]
		public void ArgumentsKeepEmptyPathsAndReadBareAndValuedOptions()
		{
			// The empty strings still count as filenames, and 5000000000 is above the Int32 range,
			// so it must be read as Int64.
			CAnalyCmdArgs analy = Analyze("a.csv", "a.acb", "", "", "-target=psp", "-acb", "-lps=5000000000");
			Assert.Equal(new[] { "a.csv", "a.acb", "", "" }, analy.Filename);
			Assert.Equal("psp", analy.GetMatchArgs("target").ParamString);
			// A bare option with no "=" reads as an empty ParamString, not null.
			Assert.Equal("", analy.GetMatchArgs("acb").ParamString);
			Assert.Equal(5000000000L, analy.GetMatchArgs("lps").ParamInt64Value);
			Assert.Null(analy.GetMatchArgs("codetype"));
		}

		[Fact]
		public void TargetAndCodeTypeMatchEnumNamesExactlyElseDefault()
		{
			Assert.Equal(enumCodeGenTarget._3ds, Program.GetTarget(Analyze("-target=_3ds")));
			// "PSP" differs in case from the enum name, so the result falls back to pc.
			Assert.Equal(enumCodeGenTarget.pc, Program.GetTarget(Analyze("-target=PSP")));
			Assert.Equal(AcTomConfig.CharacterCodeTypes.ShiftJis, Program.CharacterCodeType(Analyze("-codetype=ShiftJis")));
			Assert.Equal(AcTomConfig.CharacterCodeTypes.Utf8, Program.CharacterCodeType(Analyze("-codetype=UTF8")));
		}

		[Fact]
		public void BusSendLevelsSkipUnparsableValuesAndBusesPastSeven()
		{
			// "abc" fails to parse, so bus 2 is skipped, and bus 8 is past seven, so only key 1
			// remains.
			Dictionary<int, float> levels = Program.GetBusSendLevelList(Analyze("-bussendlevel1=1", "-bussendlevel2=abc", "-bussendlevel8=1"));
			Assert.Equal(new[] { 1 }, levels.Keys);
			Assert.Equal(1f, levels[1]);
		}

		/// <summary>
		/// The command encoding: the Update table carries a synth's command binary.
		/// </summary>
		[Fact]
		public void AcbUpdateBinaryEncodesTheSynthCommands()
		{
			TomGeneratorMakeSimpleTomStructure generator = new TomGeneratorMakeSimpleTomStructure();
			List<AcTomCommand> commands = generator.MakeTomCommandList(new Dictionary<int, float> { { 0, 0.5f } }, enumCodeGenTarget.pc);
			// A nonzero random range makes the volume command use its random-range variant, code
			// 89.
			commands[0].RandomRange = 0.1f;
			AcTomCue cue = generator.MakeTomCue(0, "", 0, AcTomWaveform.enumEncodeType.hca, AcTomWaveform.enumStreamFlag.memory, 1, 48000, 48000, false, commands);
			AcTomCueSheet sheet = generator.MakeTomCueSheet(new Dictionary<string, AcTomCue> { { "a", cue } }, 0, "sheet");

			byte[] update = new CodeGen().GenerateAcbUpdateBinary(sheet, new AcTomConfig());
			CbnRtv table = new CbnRtv(update, 0, update.Length, "utf-8");
			Assert.Equal(1, table.GetNumRecord());
			// A synth that the first cue plays.
			Assert.Equal((byte)0x81, table.GetData(0, 0));
			// Column 4 holds the command bytes. Each command is a 2-byte code, a 1-byte length and
			// a payload: 0x0059=89, length 4, 0x0064=100 (1.0×100), 0x000A=10 (0.1×100).
			string data = Hex((byte[])table.GetData(0, 4));
			// volumeGainWithRandomRange_Resolution100 (89): 1.0 and 0.1 at resolution 100.
			Assert.StartsWith("005904" + "0064" + "000A", data);
			// bus0Send (44): 0.5 at FloatResolution; mute (33): off.
			Assert.Contains("002C02" + "1388", data);
			// 0x1388 is 5000, or 0.5 at a resolution of 10000; 0x21 is 33, with a 1-byte payload
			// of 0.
			Assert.Contains("002101" + "00", data);
		}

		/// <summary>
		/// Config binary written through the MD5 compare-and-replace, its hash and update binary.
		/// </summary>
		[Fact]
		public void ConfigBinaryIsReplacedOnlyWhenItsContentChanges()
		{
			string path = Path.Combine(dir, "x.acf");
			AcTomConfig config = new AcTomConfig();
			config.TargetType = AcTomConfig.EnumTargetType.PC;
			config.ConfigFilePath = path;
			config.Name = "first";
			List<string> log = new List<string>();
			string errorLog = string.Empty;
			CodeGen codeGen = new CodeGen();

			Assert.True(codeGen.GenerateConfigBinary(config, enumCodeGenType.final, (s, m) => log.Add(m), ref errorLog));
			// Backdating the file proves the second call left it alone, since a rewrite would
			// stamp a new time.
			DateTime old = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			File.SetLastWriteTimeUtc(path, old);
			Assert.True(codeGen.GenerateConfigBinary(config, enumCodeGenType.final, (s, m) => log.Add(m), ref errorLog));
			// Unchanged content keeps the old file and says so.
			Assert.Equal(old, File.GetLastWriteTimeUtc(path));
			// The first write logs nothing; the only message is the unchanged-content notice.
			Assert.Single(log);
			Assert.Contains("x.acf", log[0]);

			config.Name = "second";
			Assert.True(codeGen.GenerateConfigBinary(config, enumCodeGenType.final, (s, m) => log.Add(m), ref errorLog));
			Assert.Single(log);
			// Replacing changed content adds no log entry and leaves no extra file in the
			// directory.
			Assert.Equal(new[] { path }, Directory.GetFiles(dir));
			Assert.Contains("second", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(path)));

			Assert.Equal(16, codeGen.GenerateAcfMd5Hash(config).Length);
			// The named, targeted config hashes the same as a default one, so those settings do
			// not enter the hash.
			Assert.Equal(codeGen.GenerateAcfMd5Hash(config), codeGen.GenerateAcfMd5Hash(new AcTomConfig()));
			config.DspFxList.Add(new AcTomFx());
			byte[] update = codeGen.GenerateAcfUpdateBinary(config);
			Assert.Equal((byte)8, new CbnRtv(update, 0, update.Length, "utf-8").GetData(0, 0));
		}
	}
}
