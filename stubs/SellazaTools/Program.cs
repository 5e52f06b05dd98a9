// Stand-in for the three outside tools that 003_Sellaza/src/Export.cs launches by name from its
// install folder. The program is copied under each name and acts by the name it was started as:
//   hcaencoder.exe --quality=N --no-limit "in.wav" "out.hca"   sound encoder: reads the WAV and
//       writes out.hca (a plain header with the format, then the samples); errors are printed as
//       "...Error: message|||||", the log the add-in reads.
//   AfcBuilder.exe "x.ape"   packs x.ape and every file it names (file, collisionmap and bgm
//       attributes, relative to its folder) into the archive x.afc (zip).
//   SpangleCompiler.exe "x.afc" ["-script_inst_file_name=..."] ["-alic_file_name=..."]   compiles
//       x.afc into x.afb: each slide's shapes as records, then the archived files; a shape whose
//       SOUND id names no sound file of the SOUND_LIST is an error.
// Builder and compiler print errors as <Error>...</Error> and exit with 1.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml;

namespace SellazaTools
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string tool = Path.GetFileNameWithoutExtension(System.Reflection.Assembly.GetEntryAssembly().Location);
            Console.WriteLine(tool + " " + string.Join(" ", args));
            try
            {
                switch (tool.ToLowerInvariant())
                {
                    case "hcaencoder": Encode(args.Where(a => !a.StartsWith("--")).ToArray()); break;
                    case "afcbuilder": Build(Local(args[0])); break;
                    case "spanglecompiler": Compile(Local(args[0]), args.Skip(1).ToArray()); break;
                    default: throw new ArgumentException("unknown tool name " + tool);
                }
                return 0;
            }
            catch (Exception e)
            {
                if (tool.ToLowerInvariant() == "hcaencoder")
                    Console.WriteLine(tool + ": Error: " + e.Message + "|||||");
                else
                    Console.WriteLine("<Error>" + e.Message + "</Error>");
                return 1;
            }
        }

        /// <summary>The add-in writes Windows paths; here a backslash separates folders too.</summary>
        static string Local(string path)
        {
            return Path.DirectorySeparatorChar == '/' ? path.Replace('\\', '/') : path;
        }

        static void Encode(string[] files)
        {
            string input = Local(files[0]), output = Local(files[1]);
            byte[] wav = File.ReadAllBytes(input);
            if (wav.Length < 12 || Encoding.ASCII.GetString(wav, 0, 4) != "RIFF" || Encoding.ASCII.GetString(wav, 8, 4) != "WAVE")
                throw new InvalidDataException(input + " is not a WAVE file");
            int channels = 0, rate = 0, bits = 0, pos = 12;
            byte[] data = null;
            while (pos + 8 <= wav.Length)
            {
                string id = Encoding.ASCII.GetString(wav, pos, 4);
                int size = BitConverter.ToInt32(wav, pos + 4);
                if (id == "fmt ")
                {
                    channels = BitConverter.ToInt16(wav, pos + 10);
                    rate = BitConverter.ToInt32(wav, pos + 12);
                    bits = BitConverter.ToInt16(wav, pos + 22);
                }
                else if (id == "data")
                {
                    data = new byte[Math.Min(size, wav.Length - pos - 8)];
                    Array.Copy(wav, pos + 8, data, 0, data.Length);
                }
                pos += 8 + size + (size & 1);
            }
            if (data == null || channels == 0) throw new InvalidDataException(input + " has no fmt or data chunk");
            // The output is the PCM samples copied unchanged after a short header, not a
            // compressed HCA stream. Main drops the -- options such as --quality before calling
            // Encode, so they have no effect here.
            using (BinaryWriter w = new BinaryWriter(File.Create(output)))
            {
                w.Write(Encoding.ASCII.GetBytes("HCA\0"));
                w.Write((short)channels);
                w.Write(rate);
                w.Write((short)bits);
                w.Write(data.Length / Math.Max(1, channels * bits / 8));
                w.Write(data);
            }
            Console.WriteLine(input + " -> " + output);
        }

        static XmlDocument ReadApe(Stream s)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(s);
            if (doc.DocumentElement.Name != "EXPORTED_SELLAZA") throw new InvalidDataException("not an exported presentation");
            return doc;
        }

        static void Build(string ape)
        {
            XmlDocument doc;
            using (FileStream fs = File.OpenRead(ape)) doc = ReadApe(fs);
            string dir = Path.GetDirectoryName(Path.GetFullPath(ape));
            List<string> files = new List<string>();
            foreach (XmlAttribute a in doc.SelectNodes("//@file|//@collisionmap|//@bgm"))
            {
                if (a.Value == "" || files.Contains(a.Value)) continue;
                if (!File.Exists(Path.Combine(dir, Local(a.Value)))) throw new FileNotFoundException("ファイルがありません: " + a.Value);
                files.Add(a.Value);
            }
            string afc = Path.ChangeExtension(ape, ".afc");
            File.Delete(afc);
            using (ZipArchive zip = ZipFile.Open(afc, ZipArchiveMode.Create))
            {
                zip.CreateEntryFromFile(ape, Path.GetFileName(ape));
                foreach (string f in files) zip.CreateEntryFromFile(Path.Combine(dir, Local(f)), Local(f));
            }
            Console.WriteLine(afc + ": " + (files.Count + 1) + " files");
        }

        static void Compile(string afc, string[] options)
        {
            foreach (string opt in options)
            {
                string file = Local(opt.Substring(opt.IndexOf('=') + 1));
                if (!File.Exists(file)) throw new FileNotFoundException("ファイルがありません: " + file);
            }
            using (ZipArchive zip = ZipFile.OpenRead(afc))
            {
                ZipArchiveEntry apeEntry = zip.Entries.FirstOrDefault(e => e.FullName.EndsWith(".ape"));
                if (apeEntry == null) throw new InvalidDataException(afc + " holds no .ape");
                XmlDocument doc;
                using (Stream s = apeEntry.Open()) doc = ReadApe(s);
                HashSet<string> sounds = new HashSet<string>();
                foreach (XmlElement e in doc.SelectNodes("//SOUND_LIST/SOUND_DATA"))
                    if (e.GetAttribute("file") != "") sounds.Add(e.GetAttribute("id"));

                string afb = Path.ChangeExtension(afc, ".afb");
                using (BinaryWriter w = new BinaryWriter(new MemoryStream()))
                {
                    XmlNodeList slides = doc.SelectNodes("//SLIDE");
                    w.Write(Encoding.ASCII.GetBytes("AFB1"));
                    w.Write(slides.Count);
                    foreach (XmlElement slide in slides)
                    {
                        XmlNodeList shapes = slide.SelectNodes("SHAPE");
                        w.Write(int.Parse(slide.GetAttribute("page")));
                        w.Write(slide.GetAttribute("name"));
                        w.Write(shapes.Count);
                        foreach (XmlElement shape in shapes)
                        {
                            foreach (XmlElement se in shape.SelectNodes("SOUND"))
                                if (!sounds.Contains(se.GetAttribute("id")))
                                    throw new InvalidDataException("スライド " + slide.GetAttribute("page") + " シェイプ " + shape.GetAttribute("name") + ": サウンド " + se.GetAttribute("id") + " はサウンドリストにありません");
                            w.Write(shape.GetAttribute("type"));
                            foreach (string n in new[] { "id", "x", "y", "width", "height" }) w.Write(int.Parse(shape.GetAttribute(n)));
                        }
                    }
                    w.Write(zip.Entries.Count);
                    foreach (ZipArchiveEntry entry in zip.Entries)
                    {
                        MemoryStream data = new MemoryStream();
                        using (Stream s = entry.Open()) s.CopyTo(data);
                        w.Write(entry.FullName);
                        w.Write((int)data.Length);
                        w.Write(data.ToArray());
                    }
                    File.WriteAllBytes(afb, ((MemoryStream)w.BaseStream).ToArray());
                }
                Console.WriteLine(afb);
            }
        }
    }
}
