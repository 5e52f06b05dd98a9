using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Sellaza;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Sellaza.Tests
{
    /// <summary>
    /// Plays the host: a presentation in the PowerPoint stand-in, the add-in started on it, and
    /// dialogs driven through their own handlers.
    /// </summary>
    static class Host
    {
        public static string Home = Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal)).FullName;

        /// <summary>Three slides; slide 1 holds a rectangle and a text box.</summary>
        public static PowerPointApplication Start()
        {
            PowerPointApplication app = new PowerPointApplication { ActivePresentation = new Presentation() };
            Presentation p = app.ActivePresentation;
            for (int i = 1; i <= 3; i++) p.Slides.Add(i).Name = "S" + i;
            p.Slides[1].Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 10, 20, 100, 50);
            p.Slides[1].Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 200, 20, 300, 40).TextFrame.TextRange.Text = "Title";
            Guard();
            Shown = "";
            SellazaAddIn.Start(app);
            // The install folder is bin/ at the root, where the outside tools' stand-ins are.
            Sellaza.SellazaPath = Path.GetFullPath(Path.Combine(new Uri(typeof(Host).Assembly.CodeBase).LocalPath, "../../../../../../bin")) + "/";
            return app;
        }

        public static Shape Shape(PowerPointApplication app, int slide, int shape)
        {
            return app.ActivePresentation.Slides[slide].Shapes[shape];
        }

        public static void Call(object target, string handler, EventArgs e = null)
        {
            try
            {
                target.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(target, new object[] { null, e ?? EventArgs.Empty });
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        public static T Get<T>(Control c, string name) where T : Control
        {
            return (T)c.Controls.Find(name, true)[0];
        }

        /// <summary>Saves in the stand-in's file format and opens the file again.</summary>
        public static Presentation Reopen(PowerPointApplication app)
        {
            string file = Path.Combine(Home, "reopen.pptxml");
            app.ActivePresentation.SaveAs(file);
            app.ActivePresentation = Presentation.Open(file);
            return app.ActivePresentation;
        }

        /// <summary>The captions of the message boxes shown so far; each was answered OK.</summary>
        public static string Shown = "";
        [ThreadStatic] private static Timer guard;

        /// <summary>
        /// Answers every message box this thread shows with OK, so that no test waits for a user.
        /// </summary>
        public static void Guard()
        {
            if (guard != null) return;
            guard = new Timer { Interval = 100 };
            guard.Tick += (s, e) =>
            {
                foreach (Form f in new ArrayList(Application.OpenForms))
                {
                    if (f.GetType().FullName.Contains("MessageBox"))
                    {
                        Shown += f.Text + ";";
                        f.DialogResult = DialogResult.OK;
                    }
                }
            };
            guard.Start();
        }

        /// <summary>A short 8 kHz mono 16-bit WAVE file.</summary>
        public static string Wav(string name)
        {
            string file = Path.Combine(Home, name);
            using (BinaryWriter w = new BinaryWriter(File.Create(file)))
            {
                w.Write(Encoding.ASCII.GetBytes("RIFF"));
                w.Write(36 + 800);
                w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                w.Write(16);
                w.Write((short)1);
                w.Write((short)1);
                w.Write(8000);
                w.Write(16000);
                w.Write((short)2);
                w.Write((short)16);
                w.Write(Encoding.ASCII.GetBytes("data"));
                w.Write(800);
                for (int i = 0; i < 400; i++) w.Write((short)(i * 37));
            }
            return file;
        }
    }
}
