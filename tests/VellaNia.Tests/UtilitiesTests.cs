/*
 * Checks the shared helper classes: CSV writing and reading of a plain row class, enum texts
 * chosen by the UI culture through LocalizeText attributes, format-driven parsing with Scanf,
 * relative and absolute file paths with natural name ordering, and colour conversion and scaling.
 * CsvRow and StreamKind are the fixtures. CsvRow's property names match the Columns list, which is
 * passed to the serializer as its column names.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using VellaNia.BrireRen.DrawingUtilities;
using VellaNia.BrireRen.Utilities;
using Xunit;

namespace VellaNia.Tests
{
	public enum StreamKind
	{
		/// <summary>
		/// One default text plus one culture-specific text, which GetTexts returns under ja-JP.
		/// </summary>
		[LocalizeText("Memory", "ja-JP", "メモリ")]
		Memory,
		[LocalizeText("Shift-JIS")]
		ShiftJis,
		/// <summary>
		/// Has no attribute, so its text is null and GetAttribute returns null.
		/// </summary>
		Plain,
	}

	public class CsvRow
	{
		public string Name { get; set; }
		public int Id { get; set; }
		public StreamKind Kind { get; set; }
		public double Rate { get; set; }
	}

	public class UtilitiesTests
	{
		static readonly string[] Columns = { "Name", "Id", "Kind", "Rate" };

		[Fact]
		public void CsvRoundTripAndBadValues()
		{
			string path = Path.GetTempFileName();
			var serializer = new CsvSerializer(typeof(CsvRow), Columns);
			// Covers non-ASCII text, an enum, a fractional double and a negative number, and each
			// reads back unchanged.
			serializer.Serialize(path, new[] {
				new CsvRow { Name = "効果音", Id = 3, Kind = StreamKind.ShiftJis, Rate = 0.5 },
				new CsvRow { Name = "bgm", Id = -1, Kind = StreamKind.Memory, Rate = 2 } });
			object[] rows = serializer.Deserialize(path);
			Assert.Equal(2, rows.Length);
			var first = (CsvRow)rows[0];
			Assert.Equal("効果音", first.Name);
			Assert.Equal(3, first.Id);
			Assert.Equal(StreamKind.ShiftJis, first.Kind);
			Assert.Equal(0.5, first.Rate);
			Assert.Equal(-1, ((CsvRow)rows[1]).Id);
			// A value holding the separator or a quote reads back as one field.
			serializer.Serialize(path, new[] { new CsvRow { Name = "a, \"b\"", Id = 4 } });
			var quoted = (CsvRow)serializer.Deserialize(path)[0];
			Assert.Equal("a, \"b\"", quoted.Name);
			Assert.Equal(4, quoted.Id);
			// With headers, the names are written first and every row reads back.
			var withHeaders = new CsvSerializer(typeof(CsvRow), Columns, true);
			withHeaders.Serialize(path, new[] { new CsvRow { Name = "se", Id = 5 } });
			Assert.Equal(5, ((CsvRow)Assert.Single(withHeaders.Deserialize(path))).Id);
			Assert.Equal(Columns, withHeaders.GetHeaderCsv(path));

			// A value that does not convert throws, or is reported and can cancel the read.
			File.WriteAllText(path, "x,not a number,Memory,1\r\n");
			// Without a SerializeError handler, the unparsable Id makes Deserialize throw
			// FormatException. With a handler that sets Cancel, Deserialize returns null and the
			// handler is told which property failed.
			Assert.Throws<FormatException>(() => serializer.Deserialize(path));
			string reported = null;
			serializer.SerializeError += (s, e) => { reported = e.PropertyName; e.Cancel = true; };
			Assert.Null(serializer.Deserialize(path));
			Assert.Equal("Id", reported);
			File.Delete(path);
		}

		[Fact]
		public void LocalizedEnumTextsFollowTheUICulture()
		{
			// The UI culture is thread-wide state, so the finally block restores it even when an
			// assertion fails.
			CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
			try {
				Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
				Assert.Equal("Memory", LocalizeTextHelper.GetText(StreamKind.Memory));
				// Value lookup ignores case: shift-jis matches the default text Shift-JIS.
				Assert.Equal(StreamKind.ShiftJis, LocalizeTextHelper.GetValue<StreamKind>("shift-jis"));
				Thread.CurrentThread.CurrentUICulture = new CultureInfo("ja-JP");
				// Under ja-JP, Memory uses its localized text, ShiftJis falls back to its default
				// text and Plain gives null.
				Assert.Equal(new[] { "メモリ", "Shift-JIS", null }, LocalizeTextHelper.GetTexts(typeof(StreamKind)));
				Assert.Equal(StreamKind.Memory, LocalizeTextHelper.GetValue<StreamKind>("メモリ"));
				Assert.Single(LocalizeTextAttribute.GetAttribute(StreamKind.Memory).LocalizedTextList);
				Assert.Null(LocalizeTextAttribute.GetAttribute(StreamKind.Plain));
			} finally {
				Thread.CurrentThread.CurrentUICulture = saved;
			}
		}

		[Fact]
		public void ScanfReadsTypedAndHexFields()
		{
			object[] values = { 0, "" };
			// The single space in the format matches the run of three spaces; the Int32 field
			// drops the leading zeros, while the String field keeps them.
			Scanf.Scan("00052   0004", "{0:Int32} {1:String}", values);
			Assert.Equal(52, values[0]);
			Assert.Equal("0004", values[1]);
			object[] hex = { 0u };
			// X reads hexadecimal: 1f is 16 + 15 = 31, stored as the uint the slot was seeded
			// with.
			Scanf.Scan("1f", "{0:X}", hex);
			Assert.Equal(31u, hex[0]);
		}

		[Fact]
		public void FileUtilityPathsAndNameOrder()
		{
			string baseDir = Path.Combine(Path.GetTempPath(), "proj dir");
			string file = Path.Combine(baseDir, "se", "a b.wav");
			string relative = FileUtility.GetRelativePath(baseDir, file);
			// Paths with spaces convert both ways, and .. in a relative path resolves to the
			// parent of baseDir.
			Assert.Equal(Path.Combine("se", "a b.wav"), relative);
			Assert.Equal(file, FileUtility.GetAbsolutePath(baseDir, relative));
			Assert.Equal(Path.Combine(Path.GetTempPath(), "x.wav"), FileUtility.GetAbsolutePath(baseDir, Path.Combine("..", "x.wav")));
			var names = new System.Collections.Generic.List<string> { "se10.wav", "SE2.wav", "se1.wav" };
			// FileNameCompare ignores case and orders digit runs by value, giving se1, SE2, se10
			// rather than an order made by comparing the digits one character at a time.
			names.Sort(FileUtility.FileNameCompare);
			Assert.Equal(new[] { "se1.wav", "SE2.wav", "se10.wav" }, names);
		}

		[Fact]
		public void ColourHelpers()
		{
			// Hue 90 at full saturation and brightness gives (127, 255, 0).
			Assert.Equal(Color.FromArgb(127, 255, 0).ToArgb(), ColorConvertor.HSBToRGBColor(90, 1, 1).ToArgb());
			// Multiply scales alpha too and drops fractions: 255 × 0.5 = 127.5 becomes 127, and
			// alpha 50 becomes 25.
			Assert.Equal(Color.FromArgb(25, 127, 100, 50), ColorMaker.Multiply(Color.FromArgb(50, 255, 200, 100), 0.5f));
			Color dark = ColorMaker.MultiplyLightness(Color.FromArgb(128, 255, 0, 0), 0.5f);
			// Lightness scaling leaves alpha at 128 and halves pure red from 255 to 127.
			Assert.Equal(new[] { 128, 127, 0, 0 }, new int[] { dark.A, dark.R, dark.G, dark.B });
			Color grey = ColorMaker.MultiplySaturation(Color.FromArgb(255, 0, 0), 0f);
			// Zero saturation gives a grey whose level is only checked to lie between 120 and 135.
			Assert.True(grey.R == grey.G && grey.G == grey.B && grey.R > 120 && grey.R < 135);
		}
	}
}
