/*
 * Tests the StradaEmb program and its event-based TcpClient. The window, opened on the sample .ape
 * file, fills its slide, parameter and number lists. Each button or dropped .aeb file goes to a
 * device process on a loopback port, which prints one line per connection, and those lines are
 * what the tests assert. Main is reached by reflection on the non-public StradaProgram type, so
 * its argument rules are tested in process. Forms that would block a test are closed from
 * Application.Idle handlers. The TcpClient tests use a TcpListener on port 0, which picks a free
 * port, and cover framing of received text, refused connects and disconnect notices.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace StradaEmb.Tests
{
    public class StradaEmbTests
    {
        static string Write(string name, int size)
        {
            // The Guid prefix keeps names unique while the given suffix keeps the extension Main
            // checks; byte i is i*7 cut to a byte, so the first four are 00 07 0E 15, the prefix
            // the device prints.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + name);
            File.WriteAllBytes(path, Enumerable.Range(0, size).Select(i => (byte)(i * 7)).ToArray());
            return path;
        }

        static int Main(params string[] args)
        {
            // The whole argument array is passed as the single object parameter that a string[]
            // method takes, and the cast requires Main to return an int.
            return (int)Device.Call(typeof(StradaEmb).Assembly.GetType("StradaEmb.StradaProgram"), "Main", new object[] { args });
        }

        [Fact]
        public void AebArgumentIsSentWithoutWindowAndApeArgumentOpensIt()
        {
            using (Device device = new Device())
            {
                string aeb = Write("x.aeb", 3000);
                // A lone .aeb argument is sent without a window, Main returns 0, and the received
                // copy must match the file byte for byte.
                Assert.Equal(0, Main(aeb));
                Assert.StartsWith("file 3000 bytes: 00-07-0E-15", device.Next());
                Assert.Equal(File.ReadAllBytes(aeb), File.ReadAllBytes(Path.Combine(device.Received, "received1.bin")));

                string[] slides = null;
                EventHandler idle = null;
                idle = (s, e) =>
                {
                    // The handler removes itself first so it runs once; it then reads the lists of
                    // the window Main opened and closes it, which ends Main's message loop.
                    Application.Idle -= idle;
                    Form form = Application.OpenForms[0];
                    slides = Device.Find<ComboBox>(form, "TransNameList").Items.Cast<string>().ToArray();
                    form.Close();
                };
                Application.Idle += idle;
                // With an .ape argument as well, the .aeb is still sent and the window opens on
                // the sample, listing its two standard slides.
                Assert.Equal(0, Main(aeb, Device.Sample));
                Assert.StartsWith("file 3000 bytes", device.Next());
                Assert.Equal(new[] { "Title", "Second" }, slides);
            }
        }

        // The lists show the first standard slide's items, even with a background slide before it.
        [Fact]
        public void WindowListsStandardSlidesAndTheSelectedSlidesItems()
        {
            using (StradaEmb form = Device.Window(Device.Sample))
            {
                Assert.Equal(new[] { "Title", "Second" }, Device.Find<ComboBox>(form, "TransNameList").Items.Cast<string>());
                Assert.Equal(new[] { "Arm", "Lid" }, Device.Find<ComboBox>(form, "ParamList").Items.Cast<string>());
                // The min and max boxes show 0 and 100 for the parameter listed first on the first
                // standard slide.
                Assert.Equal("0", Device.Find<TextBox>(form, "ParamMin").Text);
                Assert.Equal("100", Device.Find<TextBox>(form, "ParamMax").Text);
                Assert.Equal(new[] { "Score" }, Device.Find<ComboBox>(form, "NumList").Items.Cast<string>());
            }
        }

        // Files dropped on the panel
        [Fact]
        public void DroppedApeIsLoadedAndDroppedAebIsSent()
        {
            using (Device device = new Device())
            using (StradaEmb form = Device.Window())
            {
                // The drop handler gets the form as sender and a FileDrop holding one path.
                Action<string> drop = path => Device.Call(form, "PannelMain_DragDrop", form,
                    new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { path }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
                drop(Device.Sample);
                Assert.Equal(2, Device.Find<ComboBox>(form, "TransNameList").Items.Count);
                // A dropped .aeb goes to the device rather than into the lists.
                drop(Write("y.aeb", 500));
                Assert.StartsWith("file 500 bytes", device.Next());
            }
        }

        [Fact]
        public void ConnectSucceedsWithTheDeviceAndFailsWithout()
        {
            using (Device device = new Device())
            using (StradaEmb form = Device.Window())
            {
                Device.Click(form, "ButtonConnect");
                Assert.Equal("Succeeded.", Device.Find<TextBox>(form, "TextRecv").Text);
                // The connection test shows "Succeeded." in TextRecv, and the device prints the
                // greeting it received.
                Assert.Equal("connection test: Hello", device.Next());
            }
            // A listener started on port 0 and stopped again leaves a port with nothing listening,
            // so Connect is refused and the window shows the failure.
            TcpListener unused = new TcpListener(IPAddress.Loopback, 0);
            unused.Start();
            Device.Point(((IPEndPoint)unused.LocalEndpoint).Port);
            unused.Stop();
            using (StradaEmb form = Device.Window())
            {
                Device.Click(form, "ButtonConnect");
                Assert.Equal("Connection Failed.", Device.Find<TextBox>(form, "TextRecv").Text);
            }
        }

        // Each command is saved to send.cmd, then sent.
        [Fact]
        public void CameraOnAndOff()
        {
            using (Device device = new Device())
            using (StradaEmb form = Device.Window())
            {
                Device.Click(form, "CameraON");
                Assert.Equal("command camera on", device.Next());
                Device.Click(form, "CameraOFF");
                Assert.Equal("command camera off", device.Next());
                // After the second click send.cmd holds the camera-off command, at a fixed 256
                // bytes.
                byte[] saved = File.ReadAllBytes(Path.Combine(StradaEmb.GetOutputDir(), "send.cmd"));
                Assert.Equal(256, saved.Length);
                Assert.Equal(new byte[] { 1, 0, 0 }, saved.Take(3));
            }
        }

        // The slide index goes out, and the lists follow the slide.
        [Fact]
        public void ChangeSlide()
        {
            using (Device device = new Device())
            using (StradaEmb form = Device.Window(Device.Sample))
            {
                // Selecting an index sends nothing by itself; the TransPage click sends the list
                // index and refills the parameter and number lists for that slide.
                Device.Find<ComboBox>(form, "TransNameList").SelectedIndex = 1;
                Device.Click(form, "TransPage");
                Assert.Equal("command change slide 1", device.Next());
                Assert.Equal(new[] { "Door" }, Device.Find<ComboBox>(form, "ParamList").Items.Cast<string>());
                Assert.Equal(new[] { "Level" }, Device.Find<ComboBox>(form, "NumList").Items.Cast<string>());
            }
        }

        // On the second slide the device gets the document-wide index (4) for Door.
        [Fact]
        public void ParameterSetByTextAndTrackBarAndRandom()
        {
            using (Device device = new Device())
            using (StradaEmb form = Device.Window(Device.Sample))
            {
                Device.Find<ComboBox>(form, "TransNameList").SelectedIndex = 1;
                Device.Click(form, "TransPage");
                // This discards the slide-change line, so the next read is the parameter command.
                device.Next();
                Device.Find<TextBox>(form, "ParamParam").Text = "12";
                Device.Click(form, "ParamSet");
                Assert.Equal("command parameter 4 value 12", device.Next());
                // Setting Value does not raise Scroll, so the handler is called by hand to make
                // ParamSet send 17.
                Device.Find<TrackBar>(form, "ParamTrack").Value = 17;
                Device.Call(form, "ParamTrack_Scroll", form, EventArgs.Empty);
                Device.Click(form, "ParamSet");
                Assert.Equal("command parameter 4 value 17", device.Next());
                Device.Click(form, "ParamAuto");
                string[] line = device.Next().Split(' ');
                Assert.Equal("command parameter 4 value", string.Join(" ", line.Take(4)));
                // The random value must stay within 5 to 20, the bounds this test sets for Door.
                Assert.InRange(int.Parse(line[4]), 5, 20);
                // A value that is not a whole number from 0 to 255 is refused with a message; nothing goes out.
                Device.Find<TextBox>(form, "ParamParam").Text = "1.5";
                EventHandler idle = null;
                // Closes the first open form other than the window, the message box, so the modal
                // click returns; it is removed again after the click in case no box appeared.
                idle = (s, e) => { foreach (Form f in Application.OpenForms) if (f != form) { Application.Idle -= idle; f.Close(); return; } };
                Application.Idle += idle;
                Device.Click(form, "ParamSet");
                Application.Idle -= idle;
                // Quiet waits 1.5 seconds and is true only if no line arrived.
                Assert.True(device.Quiet());
            }
        }

        [Fact]
        public void NumberSetAndRandom()
        {
            using (Device device = new Device())
            using (StradaEmb form = Device.Window(Device.Sample))
            {
                Device.Find<ComboBox>(form, "TransNameList").SelectedIndex = 1;
                Device.Click(form, "TransPage");
                device.Next();
                Device.Find<TextBox>(form, "NumParam").Text = "42";
                Device.Click(form, "NumSet");
                // Level on the second slide goes out as number index 2, counted over the whole
                // document.
                Assert.Equal("command number 2 value 42", device.Next());
                Device.Click(form, "NumAuto");
                string[] line = device.Next().Split(' ');
                Assert.Equal("command number 2 value", string.Join(" ", line.Take(4)));
                Assert.InRange(int.Parse(line[4]), 1, 99);
            }
        }

        [Fact]
        public void EmptyAndOverOneMebibyteFilesAreRefused()
        {
            using (Device device = new Device())
            using (StradaEmb form = Device.Window())
            {
                foreach (int size in new[] { 0, 1024 * 1024 + 1 })
                {
                    // Both an empty file and one byte over 1 MiB are refused: the window shows the
                    // failure and the device sees a connection with no data, while exactly 1048576
                    // bytes is still sent.
                    form._TransferFile(Write("z.aeb", size));
                    Assert.Equal("Connection Failed.", Device.Find<TextBox>(form, "TextRecv").Text);
                    Assert.Equal("empty connection", device.Next());
                }
                form._TransferFile(Write("z.aeb", 1024 * 1024));
                Assert.StartsWith("file 1048576 bytes", device.Next());
            }
        }

        // Replies are raised only when the buffered bytes end in CR LF, terminator included.
        [Fact]
        public void ReceivedTextIsFramedByTrailingCrLf()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            List<string> got = new List<string>();
            TcpClient client = new TcpClient();
            client.OnConnected += e => { };
            client.OnDisconnected += (s, e) => { };
            // The list is locked because the event may come from another thread than the test.
            client.OnReceiveData += (s, e) => { lock (got) got.Add(e); };
            client.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            using (NetworkStream stream = listener.AcceptTcpClient().GetStream())
            {
                // The parts split one message in two and put a CR LF inside the second, with
                // sleeps so each arrives as its own read; only buffers ending in CR LF are raised,
                // giving two events.
                foreach (string part in new[] { "3;a", ".txt\r\n", "b\r\nc", "\r\n" })
                {
                    stream.Write(Encoding.UTF8.GetBytes(part), 0, part.Length);
                    Thread.Sleep(200);
                }
                client.Close();
            }
            listener.Stop();
            Assert.Equal(new[] { "3;a.txt\r\n", "b\r\nc\r\n" }, got);
        }

        // A refused connection makes Connect throw; without an OnConnected handler the receive still starts.
        [Fact]
        public void ConnectThrowsWhenRefusedAndNeedsNoConnectedHandler()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            string got = null;
            TcpClient client = new TcpClient();
            client.OnReceiveData += (s, e) => got = e;
            client.Connect("127.0.0.1", port);
            using (Socket server = listener.AcceptSocket())
            {
                server.Send(Encoding.UTF8.GetBytes("x\r\n"));
                Thread.Sleep(300);
                client.Close();
            }
            listener.Stop();
            Assert.Equal("x\r\n", got);
            // With the listener stopped, nothing listens on the port, so a new client's Connect
            // throws SocketException.
            Assert.Throws<SocketException>(() => new TcpClient().Connect("127.0.0.1", port));
        }

        // Close needs no handler, and Dispose after Close does not notify again.
        [Fact]
        public void DisconnectIsRaisedOnceAndNeedsNoHandler()
        {
            // Close on a client that never connected and has no handler must not throw.
            new TcpClient().Close();
            int count = 0;
            TcpClient client = new TcpClient();
            client.OnDisconnected += (s, e) => count++;
            client.Close();
            // Close raised OnDisconnected once, and Dispose after it must not raise it again, so
            // count stays 1.
            client.Dispose();
            Assert.Equal(1, count);
        }

        // A server that sends a line (no OnReceiveData handler here) and closes the link, normally or
        // by reset, closes the client and raises OnDisconnected.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ServerClosingClosesTheClient(bool reset)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            ManualResetEvent disconnected = new ManualResetEvent(false);
            TcpClient client = new TcpClient();
            client.OnDisconnected += (s, e) => disconnected.Set();
            client.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            using (Socket server = listener.AcceptSocket())
            {
                server.Send(Encoding.UTF8.GetBytes("x\r\n"));
                // A zero-timeout linger makes disposing the socket send a reset instead of a
                // normal close, the second case of the theory.
                if (reset) server.LingerState = new LingerOption(true, 0);
            }
            listener.Stop();
            // Waits up to five seconds for the notice, after which IsClosed must be true.
            Assert.True(disconnected.WaitOne(5000));
            Assert.True(client.IsClosed);
        }

        [Fact]
        public void ParameterAndNumberIndicesCountTheWholeDocument()
        {
            using (StradaEmb form = new StradaEmb(Device.Sample))
            {
                // Parameters are counted across every slide, so Door on the second slide is 4; an
                // unknown name returns 0, the same as Glow.
                Assert.Equal(new object[] { 0, 1, 3, 4, 0 }, new[] { "Glow", "Arm", "Lid", "Door", "None" }.Select(n => Device.Call(form, "GetParamNum", n)));
                // Numbers count the same way: Clock 0, Score 1, Level 2, and an unknown name 0.
                Assert.Equal(new object[] { 0, 1, 2, 0 }, new[] { "Clock", "Score", "Level", "None" }.Select(n => Device.Call(form, "GetNumberNum", n)));
            }
        }

        // Only lowercase suffixes count, the last of each kind wins, and no .ape with arguments means no window.
        [Fact]
        public void MainArgumentRules()
        {
            using (Device device = new Device())
            {
                // The uppercase "X.AEB" is not taken as an .aeb and "notes.txt" is ignored, so
                // nothing is sent.
                Assert.Equal(0, Main(Write("X.AEB", 10), "notes.txt"));
                Assert.True(device.Quiet());
                // With two .aeb arguments only the last, 20 bytes, is sent; Quiet confirms there
                // is no second transfer.
                Assert.Equal(0, Main(Write("a.aeb", 10), Write("b.aeb", 20)));
                Assert.StartsWith("file 20 bytes", device.Next());
                Assert.True(device.Quiet());
            }
        }
    }
}
