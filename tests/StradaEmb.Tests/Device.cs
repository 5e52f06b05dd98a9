using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StradaEmb.Tests
{
    /// <summary>
    /// Runs stubs/DeviceStandIn on a free loopback port, points StradaEmb's Host/Port settings at it
    /// and hands on the lines it prints, one per connection.
    /// </summary>
    sealed class Device : IDisposable
    {
        public static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;
        public readonly string Received = Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid().ToString("N"));
        readonly Process _process;
        readonly BlockingCollection<string> _lines = new BlockingCollection<string>();

        public Device()
        {
            Directory.CreateDirectory(Received);
            string exe = Path.Combine(Folder, "DeviceStandIn.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            _process = Process.Start(new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + "0 \"" + Received + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            _process.OutputDataReceived += (s, e) => { if (e.Data != null) _lines.Add(e.Data); };
            _process.BeginOutputReadLine();
            Point(int.Parse(Next().Split(':')[1]));
        }

        /// <summary>Host and Port as a config file beside the exe would set them.</summary>
        public static void Point(int port)
        {
            Properties.Settings.Default["Host"] = "127.0.0.1";
            Properties.Settings.Default["Port"] = port;
        }

        public string Next()
        {
            string line;
            Assert.True(_lines.TryTake(out line, 10000), "the device stand-in printed nothing");
            return line;
        }

        public bool Quiet()
        {
            string line;
            return !_lines.TryTake(out line, 1500);
        }

        public void Dispose()
        {
            _process.Kill();
            _process.Dispose();
        }

        /// <summary>The window as a user sees it, shown so that its buttons take clicks.</summary>
        public static StradaEmb Window(string ape = "")
        {
            StradaEmb form = new StradaEmb(ape);
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        public static void Click(Form form, string name)
        {
            Find<Button>(form, name).PerformClick();
        }

        /// <summary>Calls a private handler or method of the form or program.</summary>
        public static object Call(object target, string name, params object[] args)
        {
            Type type = target as Type ?? target.GetType();
            return type.GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                .Invoke(target is Type ? null : target, args);
        }

        public static string Sample
        {
            get { return Path.Combine(Folder, "sample.ape"); }
        }
    }
}
