/*
 * Runs Ape2CodeOptimizer.exe under mono on a fresh copy of data/ and checks what it leaves beside
 * menu.ape. The checks cover the binary .aeb read back field by field, the .c and .h kept or
 * deleted by option, the .xlsx sheets, and the bytes StradaEmb sends to a local TCP listener. Each
 * test calls CopyData first, so no two tests share output files. Other tests call the library
 * directly: Main's drop handler, ApeMapping.Word, and AtreConverter on a small template. Values
 * are read as 4-byte integers, so value n of a record sits at its start plus 4 × n.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Ape2CodeOptimizer;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Xunit;

namespace Ape2CodeOptimizer.Tests
{
    public class Ape2CodeOptimizerTests
    {
        /// <summary>The root bin/ where the build puts the programs, as a user starts them.</summary>
        static readonly string RootBin = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "bin"));

        /// <summary>A fresh copy of data/ (menu.ape and its files); returns the .ape path.</summary>
        static string CopyData()
        {
            // Every file under data/ is copied with its subfolders; the target keeps the part
            // after src, so data/menu/gauge.png lands at dir/menu/gauge.png.
            string src = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            // A new GUID-named folder per call keeps one test's .aeb, .c, .h or .xlsx from being
            // seen by another.
            string dir = Path.Combine(Path.GetTempPath(), "a2c-" + Guid.NewGuid().ToString("N"));
            foreach (string f in Directory.GetFiles(src, "*", SearchOption.AllDirectories))
            {
                string to = dir + f.Substring(src.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(f, to);
            }
            return Path.Combine(dir, "menu.ape");
        }

        /// <summary>Runs "mono bin/Ape2CodeOptimizer.exe menu.ape OPTIONS" in the .ape's folder, with bin/ on PATH; returns its exit code.</summary>
        static int Run(string bin, string ape, string options)
        {
            // Only the executable path is quoted. menu.ape is passed bare because the working
            // directory is the .ape's folder. Options are appended as one raw string, so "" gives
            // the one-argument run.
            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(bin, "Ape2CodeOptimizer.exe") + "\" menu.ape " + options)
            {
                WorkingDirectory = Path.GetDirectoryName(ape),
                UseShellExecute = false
            };
            // Putting bin first on PATH makes any program started by name resolve to this bin,
            // which lets the /trans test swap in its own copy.
            psi.EnvironmentVariables["PATH"] = bin + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH");
            using (var p = Process.Start(psi))
            {
                // A run longer than 60 s fails the test instead of hanging it; ExitCode is read
                // only after the process has exited.
                Assert.True(p.WaitForExit(60000));
                return p.ExitCode;
            }
        }

        /// <summary>
        /// Outputs share the .ape's folder and base name: menu.ape gives menu.aeb, menu.c, menu.h
        /// or menu.xlsx.
        /// </summary>
        static string Out(string ape, string ext) => Path.ChangeExtension(ape, ext);

        static int I(byte[] d, int offset) => BitConverter.ToInt32(d, offset);

        static string Str(byte[] d, int offset)
        {
            // Reads a zero-terminated Shift_JIS string. If no zero byte follows, IndexOf gives -1
            // and the negative count makes GetString throw.
            int end = Array.IndexOf(d, (byte)0, offset);
            return Encoding.GetEncoding("shift_jis").GetString(d, offset, end - offset);
        }

        [Fact]
        public void OneArgumentWritesTheAebAndDeletesTheCode()
        {
            string ape = CopyData();
            // The exit code is ignored here; the file checks below decide the outcome.
            Run(RootBin, ape, "");
            Assert.False(File.Exists(Out(ape, ".c")) || File.Exists(Out(ape, ".h")));
            byte[] d = File.ReadAllBytes(Out(ape, ".aeb"));

            Assert.Equal(AebFormat.HEADER_TAG, BitConverter.ToUInt32(d, 0));
            // After the header tag comes the file's own total length, so value 1 must equal the
            // byte count read.
            Assert.Equal(d.Length, I(d, 4));
            // Data: slides, numbers, parameter controls, areas, regions, sounds (pointer, count).
            Assert.Equal(new[] { 2, 1, 2, 1, 0, 16 }, Enumerable.Range(0, 6).Select(i => I(d, 12 + 8 * i)));
            // With zero regions, the regions pointer at offset 40 stays 0.
            Assert.Equal(0, I(d, 40));
            int slides = I(d, 8), paramCtrls = I(d, 24), sounds = I(d, 48);

            // Slide 1 (13 values): its 4 shapes, standard type, theme trans_left, 2.5 s as frames, camera on.
            Assert.Equal(4, I(d, slides + 4));
            // Offsets map to slide values as follows: +12 is value 3, +28 value 7, +32 value 8,
            // +40 value 10 and +48 value 12.
            Assert.Equal((int)AebFormat.CRI_AEROL.CRI_AEROL_STANDARD, I(d, slides + 12));
            Assert.Equal((int)AebFormat.CRI_AEROL_THEME.CRI_AEROL_THEME_TRANS_LEFT, I(d, slides + 28));
            Assert.Equal(unchecked((int)0xff0000ff), I(d, slides + 32));
            // An expected 150 frames for 2.5 s works out to 60 frames per second.
            Assert.Equal(150, I(d, slides + 40));
            Assert.Equal(1, I(d, slides + 48));

            // Shapes (34 values): the gauge's picture is embedded with its size before it, its
            // parameter control is index 0; the button's parent is the gauge, shape 1.
            int shapes = I(d, slides);
            byte[] png = File.ReadAllBytes(Path.Combine(Path.GetDirectoryName(ape), "menu", "gauge.png"));
            // Shapes are 136 bytes (34 × 4), so shape 1 starts at shapes + 136, and its value 14
            // (+56) points at the embedded picture data.
            int tex = I(d, shapes + 136 + 56);
            // The picture's byte count sits in the 4 bytes just before the data the pointer names.
            Assert.Equal(png.Length, I(d, tex - 4));
            Assert.Equal(png, d.Skip(tex).Take(png.Length));
            // Value 5 of a shape is an address, so control index 0 appears as the address of the
            // first control.
            Assert.Equal(paramCtrls, I(d, shapes + 136 + 20));
            // Shape 3's value 6 holds its parent as the index 1, not as an address.
            Assert.Equal(1, I(d, shapes + 3 * 136 + 24));
            Assert.Equal((int)AebFormat.CRI_AEROL_EFFECT.CRI_AEROL_EFFECT_BUTTON, I(d, shapes + 3 * 136 + 23 * 4));
            Assert.Equal(0, I(d, shapes + 31 * 4));

            // Parameter controls (31 values) in StradaEmb's order: the stamp_up shape's is left out,
            // the volume's is index 1 and targets the gauge.
            Assert.Equal("Gauge", Str(d, I(d, paramCtrls)));
            Assert.Equal("音量", Str(d, I(d, paramCtrls + 124)));
            Assert.Equal(0, I(d, paramCtrls + 124 + 40));
            // Slide 1 takes 13 × 4 = 52 bytes, so slide 2's shape pointer is at slides + 52.
            int slide2Shapes = I(d, slides + 52);
            // Slide 2's shape 0 has no control, so its pointer stays 0; its shape 1 points at the
            // second control.
            Assert.Equal(0, I(d, slide2Shapes + 20));
            Assert.Equal(paramCtrls + 124, I(d, slide2Shapes + 136 + 20));

            // Sound 0: the file, its size, the comment; sound 1 has no file.
            Assert.Equal(64, I(d, sounds + 4));
            Assert.Equal((byte)'H', d[I(d, sounds)]);
            Assert.Equal("決定音", Str(d, I(d, sounds + 8)));
            Assert.Equal(0, I(d, sounds + 12));
        }

        [Fact]
        public void EachOptionKeepsOnlyItsOutputs()
        {
            string ape = CopyData();
            // With /code alone, the tool writes .c and .h but no .aeb; the .h defines each control
            // and number by its index.
            Run(RootBin, ape, "/code");
            Assert.False(File.Exists(Out(ape, ".aeb")));
            string h = File.ReadAllText(Out(ape, ".h"));
            Assert.Contains("#define MENU_PARAM_Gauge (0)", h);
            Assert.Contains("#define MENU_NUMBER_Score (0)", h);
            // The .c holds the .aeb as a byte array; the values after the opening newline and tab
            // are the .aeb's first four bytes.
            Assert.Contains("menu_aeb[MENU_AEB_SIZE] = {\n\t0x43, 0x42, 0x45, 0x41,", File.ReadAllText(Out(ape, ".c")));

            // An /aeb run in the same folder must also remove the .c and .h left by the /code run.
            Run(RootBin, ape, "/aeb");
            Assert.True(File.Exists(Out(ape, ".aeb")));
            Assert.False(File.Exists(Out(ape, ".c")) || File.Exists(Out(ape, ".h")));

            Run(RootBin, ape, "/aeb /code");
            Assert.True(File.Exists(Out(ape, ".aeb")) && File.Exists(Out(ape, ".c")) && File.Exists(Out(ape, ".h")));
            // With both options, the .h carries the .aeb's byte count in parentheses, taken here
            // from the file just written.
            Assert.Contains("(" + new FileInfo(Out(ape, ".aeb")).Length + ")", File.ReadAllText(Out(ape, ".h")));

            // A build that fails (here: no .ape) tells its caller by the exit code.
            File.Delete(ape);
            // Exit code 1 is the signal checked for a failed build.
            Assert.Equal(1, Run(RootBin, ape, "/aeb"));
        }

        [Fact]
        public void XlsxListsWhatTheDeviceCanBeTold()
        {
            string ape = CopyData();
            Run(RootBin, ape, "/xlsx");
            Assert.False(File.Exists(Out(ape, ".aeb")));
            using (var doc = SpreadsheetDocument.Open(Out(ape, ".xlsx"), false))
            {
                var wb = doc.WorkbookPart;
                // Each row of the named sheet becomes its cells' InnerText. That is the shown text
                // only for cells that store it inline; a shared-string cell would give its index.
                Func<string, string[][]> rows = name =>
                {
                    var sheet = wb.Workbook.Descendants<Sheet>().First(s => s.Name == name);
                    return ((WorksheetPart)wb.GetPartById(sheet.Id)).Worksheet.Descendants<Row>()
                        .Select(r => r.Elements<Cell>().Select(c => c.InnerText).ToArray()).ToArray();
                };
                Assert.Equal(new[] { "1", "設定", "2" }, rows("Slides")[2]);
                Assert.Equal(new[] { "1", "音量", "0", "10" }, rows("Parameters")[2]);
                // Parameters has three rows: a header and the two controls, so [2] is the volume
                // control, index 1.
                Assert.Equal(3, rows("Parameters").Length);
                Assert.Equal(new[] { "0", "Score", "0", "99" }, rows("Numbers")[1]);
                Assert.Equal(new[] { "0", "決定音", "menu\\se0.hca" }, rows("Sounds")[1]);
            }
        }

        [Fact]
        public async Task TransSendsTheAebThroughStradaEmb()
        {
            string ape = CopyData();
            // A copy of bin/ whose StradaEmb setting points at this test's listener.
            string bin = Path.Combine(Path.GetDirectoryName(ape), "bin");
            Directory.CreateDirectory(bin);
            foreach (string f in Directory.GetFiles(RootBin)) File.Copy(f, Path.Combine(bin, Path.GetFileName(f)));
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string config = Path.Combine(bin, "StradaEmb.exe.config");
            // Port 0 let the system pick a free port, which is read back and written over the
            // default by plain text replacement. The replacement works only if the config holds
            // exactly <value>7743</value>.
            File.WriteAllText(config, File.ReadAllText(config).Replace("<value>7743</value>", "<value>" + ((IPEndPoint)listener.LocalEndpoint).Port + "</value>"));
            try
            {
                // Accepting starts before Run, so the connection StradaEmb makes during the run is
                // caught.
                var received = listener.AcceptTcpClientAsync();
                Run(bin, ape, "/trans");
                // The bytes sent must equal this run's .aeb, and /trans alone leaves no .c behind.
                Assert.Equal(File.ReadAllBytes(Out(ape, ".aeb")), await Receive(received));
                Assert.False(File.Exists(Out(ape, ".c")));

                // /reuse sends the .aeb as it stands.
                File.WriteAllBytes(Out(ape, ".aeb"), new byte[] { 1, 2, 3 });
                received = listener.AcceptTcpClientAsync();
                Run(bin, ape, "/trans /reuse");
                Assert.Equal(new byte[] { 1, 2, 3 }, await Receive(received));
            }
            finally
            {
                // The listener is stopped and the copied bin/ deleted even when an assertion
                // fails.
                listener.Stop();
                Directory.Delete(bin, true);
            }
        }

        /// <summary>What one connection sent, waiting at most 30 s for it.</summary>
        static async Task<byte[]> Receive(Task<TcpClient> accept)
        {
            // WhenAny returns whichever task finishes first, so if the 30 s delay wins,
            // Assert.Same fails instead of awaiting forever.
            Assert.Same(accept, await Task.WhenAny(accept, Task.Delay(30000)));
            var data = new MemoryStream();
            // CopyTo reads until the sender closes its side, so the result is the whole of that
            // one connection.
            using (var client = await accept) client.GetStream().CopyTo(data);
            return data.ToArray();
        }

        /// <summary>
        /// Subclassing Main gives access to its protected OnDragDrop. The handler is fed a FileDrop
        /// payload holding one path, with Copy as both allowed and chosen effect.
        /// </summary>
        class DropMain : Main
        {
            public void Drop(string file) => OnDragDrop(new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { file }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
        }

        [Fact]
        public void AnApeDroppedOnTheWindowIsBuilt()
        {
            string ape = CopyData();
            using (var form = new DropMain())
            {
                form.Show();
                // The checks run right after the form is disposed, so the build must be done by
                // the time the drop handler returns.
                form.Drop(ape);
            }
            Assert.True(File.Exists(Out(ape, ".aeb")));
            Assert.False(File.Exists(Out(ape, ".c")));
        }

        [Fact]
        public void WordsOfTheApeMapToAebFormatValues()
        {
            // Word gives a word of the .ape as the decimal value of the matching member of the
            // given enum, found with the given name prefix.
            Assert.Equal("1", ApeMapping.Word(typeof(AebFormat.CRI_AEROL), "CRI_AEROL_", "static"));
            Assert.Equal("7", ApeMapping.Word(typeof(AebFormat.CRI_AEROL_THEME), "CRI_AEROL_THEME_", "inout_3d"));
            Assert.Equal("3", ApeMapping.Word(typeof(AebFormat.CRI_AEROL_EFFECT), "CRI_AEROL_EFFECT_", "stamp_3d"));
            // Words with no value ("default" theme, "param_ctrl" effect, none) give 0.
            Assert.Equal("0", ApeMapping.Word(typeof(AebFormat.CRI_AEROL_THEME), "CRI_AEROL_THEME_", "default"));
            Assert.Equal("0", ApeMapping.Word(typeof(AebFormat.CRI_AEROL_EFFECT), "CRI_AEROL_EFFECT_", "param_ctrl"));
            Assert.Equal("0", ApeMapping.Word(typeof(AebFormat.CRI_AEROL_EFFECT), "CRI_AEROL_EFFECT_", ""));
        }

        /// <summary>
        /// Data is ten 4-byte values: ItemArray pointer, its count, Item pointer, three fixed
        /// SINTs, Name, two FILE pointers and Scale. ItemArray's Item member has array = -1 and
        /// takes as many items as are given.
        /// </summary>
        const string Template = @"<ATRT>
            <Data>
                <Member type = ""POINTER"", name = ""ItemArray"", link = ""NAME"" />
                <Member type = ""ARRAY_SIZE"", name = ""ItemNum"", size = 4, array = ""ItemArray"" />
                <Member type = ""POINTER"", name = ""Item"", link = ""NAME"" />
                <Member type = ""SINT"", name = ""Fixed"", size = 4, array = 3 />
                <Member type = ""STRING"", name = ""Name"", link = """", size = 4 />
                <Member type = ""POINTER"", name = ""FileA"", link = ""FILE"" />
                <Member type = ""POINTER"", name = ""FileB"", link = ""FILE"" />
                <Member type = ""FLOAT"", name = ""Scale"", size = 4 />
            </Data>
            <ItemArray>
                <Member type = ""Item"", name = ""Item"", array = -1 />
            </ItemArray>
            <Item>
                <Member type = ""UINT"", name = ""v"", size = 4 />
            </Item>
        </ATRT>";

        [Fact]
        public void ConverterStoresCountsPointersFixedArraysStringsAndFilesOnce()
        {
            // One temp file of three bytes is named by both FileA and FileB.
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, new byte[] { 9, 8, 7 });
            // The first argument is the nesting depth: Data at 0, its members at 1, each Item at 2
            // and its field at 3.
            var items = new AtreInstance();
            items.AppendStructBegin(2, "Item", "First");
            items.AppendValue(3, "v", "0xff0000ff");
            items.AppendStructEnd(2, "Item");
            items.AppendStructBegin(2, "Item", "Second");
            items.AppendValue(3, "v", "-1");
            items.AppendStructEnd(2, "Item");
            var data = new AtreInstance();
            data.AppendStruct(1, "ItemArray", items);
            data.AppendValue(1, "Item", "Second");
            data.AppendValue(1, "Fixed", "4, 5");
            data.AppendString(1, "Name", "名前");
            data.AppendFile(1, "FileA", file);
            data.AppendFile(1, "FileB", file);
            data.AppendValue(1, "Scale", "1.5");
            var inst = new AtreInstance();
            inst.AppendStruct(0, "Data", data);

            byte[] d = new AtreConverter(Template).Convert(inst.GetText());

            // Data is 10 values from offset 8; the items follow it.
            Assert.Equal(48, I(d, 8));
            Assert.Equal(2, I(d, 12));
            // The hex text is stored as its 32-bit pattern, so it is compared as unchecked signed.
            Assert.Equal(unchecked((int)0xff0000ff), I(d, 48));
            Assert.Equal(52, I(d, 16));
            Assert.Equal(-1, I(d, 52));
            // A fixed array takes all its places; missing values are 0.
            Assert.Equal(new[] { 4, 5, 0 }, new[] { I(d, 20), I(d, 24), I(d, 28) });
            Assert.Equal("名前", Str(d, I(d, 32)));
            // The string is placed at an offset that is a multiple of 4.
            Assert.Equal(0, I(d, 32) % 4);
            int f = I(d, 36);
            // Both FILE pointers hold one address, so the shared file is stored once, with its
            // length 3 just before it.
            Assert.Equal(f, I(d, 40));
            Assert.Equal(3, I(d, f - 4));
            Assert.Equal(new byte[] { 9, 8, 7 }, d.Skip(f).Take(3));
            Assert.Equal(1.5f, BitConverter.ToSingle(d, 44));
        }

        [Fact]
        public void ConverterLeavesAnEmptyPointerAndItsCountAtZeroAndRejectsAnUnknownName()
        {
            var data = new AtreInstance();
            // An empty value for a pointer member gives it no target.
            data.AppendValue(1, "ItemArray", "");
            var inst = new AtreInstance();
            inst.AppendStruct(0, "Data", data);
            byte[] d = new AtreConverter(Template).Convert(inst.GetText());
            // The pointer, its count and the unset Item pointer are all 0. At 48 bytes, the output
            // is the 8 leading bytes plus Data, with nothing appended.
            Assert.Equal(new[] { 0, 0, 0 }, new[] { I(d, 8), I(d, 12), I(d, 16) });
            Assert.Equal(48, d.Length);

            // data still holds the empty ItemArray; adding an Item name that no struct carries
            // makes Convert throw InvalidDataException.
            data.AppendValue(1, "Item", "Missing");
            inst = new AtreInstance();
            inst.AppendStruct(0, "Data", data);
            Assert.Throws<InvalidDataException>(() => new AtreConverter(Template).Convert(inst.GetText()));
        }
    }
}
