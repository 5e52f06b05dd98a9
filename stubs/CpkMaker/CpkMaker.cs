// Stand-in for the outside managed packer library "CriCpkMaker" (not available here).
// Only the members that AwbMaker calls. It builds the archive for real, in this plain layout
// (all numbers little-endian):
//   AFS2 mode (StartToBuildAfs2):
//     0  "AFS2"                          4 bytes
//     4  uint32 file count N
//     8  uint32 data alignment A
//     12 uint16 hash value (Afs2HashValue), uint16 0
//     16 N x uint32 ids, in the order the files were added
//     .. (N + 1) x uint32 offsets: where each file's data starts (a multiple of A), the last one is the archive size
//     .. the files' data, each padded with zeros up to the next multiple of A
//   CPK mode (StartToBuild): the same with "CPK " as magic, and after the offsets N content names
//     (uint16 byte length + UTF-8 bytes each) before the aligned data.
// ExportHeader writes a C header of the ids, one "#define <NAME>_<CONTENT> (id) /* "content" */" line per file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CriCpkMaker
{
	/// <summary>Build status returned by CpkMaker.Execute.</summary>
	public enum Status
	{
		None, Stop, Initialize, Configing, Pending, Executeing, Writeing, Closing, Finished, Complete, Success,
		Error, Err, ErrArg, ErrCannotWorkCompress, ErrCompress, ErrCriFsV2Lib, ErrCrilibV2Lib, ErrExist, ErrFileIoLib,
		ErrFileNotFound, ErrFileOutput, ErrFormat, ErrHeaderFileOutput, ErrLzaLib, ErrNotFoundFile, ErrOdaLib, Buffmax, TocMax,
	}

	/// <summary>Packs files into an AFS2 or CPK archive, one file per Execute call.</summary>
	public class CpkMaker : IDisposable
	{
		public enum EnumCpkFileMode { IdOnly, FilenameOnly, IdAndFilename }

		class Entry { public string LocalFile; public string ContentName; public uint Id; }

		readonly List<Entry> entries = new List<Entry>();
		FileStream output;
		string outputPath;
		bool afs2;
		int next = -1;
		long[] offsets;

		public string ToolVersion { get; set; }
		public uint DataAlign { get; set; } = 32;
		public bool ForceCompress { get; set; }
		public bool EnableTopTocInfo { get; set; }
		public bool EnableDateTimeInfo { get; set; }
		public ushort Afs2HashValue { get; set; }
		public EnumCpkFileMode CpkFileMode { get; set; }

		public void ClearFile() { entries.Clear(); }

		public void AddFile(string localFile, string contentName, uint id)
		{
			entries.Add(new Entry { LocalFile = localFile, ContentName = contentName, Id = id });
		}

		public void StartToBuild(string path) { Start(path, false); }

		public void StartToBuildAfs2(string path) { Start(path, true); }

		void Start(string path, bool afs2Mode)
		{
			Close();
			outputPath = path;
			afs2 = afs2Mode;
			next = -1;
		}

		/// <summary>Advances the build by one step: header, then one file per call, then Complete.</summary>
		public Status Execute()
		{
			if (outputPath == null) return Status.Error;
			try
			{
				if (next < 0)
				{
					foreach (Entry e in entries)
						if (!File.Exists(e.LocalFile)) { Close(); return Status.Error; }
					output = new FileStream(outputPath, FileMode.Create, FileAccess.Write);
					WriteHeader();
					next = 0;
					return Status.Executeing;
				}
				if (next < entries.Count)
				{
					output.Position = offsets[next];
					byte[] data = File.ReadAllBytes(entries[next].LocalFile);
					output.Write(data, 0, data.Length);
					next++;
					return Status.Writeing;
				}
				output.SetLength(offsets[entries.Count]);
				Close();
				next = entries.Count + 1;
				return Status.Complete;
			}
			catch (IOException)
			{
				Close();
				return Status.Error;
			}
		}

		void WriteHeader()
		{
			uint align = DataAlign == 0 ? 1 : DataAlign;
			var names = new MemoryStream();
			if (!afs2)
				foreach (Entry e in entries)
				{
					byte[] b = Encoding.UTF8.GetBytes(e.ContentName ?? "");
					names.Write(BitConverter.GetBytes((ushort)b.Length), 0, 2);
					names.Write(b, 0, b.Length);
				}
			long pos = 16 + 4 * entries.Count + 4 * (entries.Count + 1) + names.Length;
			offsets = new long[entries.Count + 1];
			for (int i = 0; i <= entries.Count; i++)
			{
				pos = (pos + align - 1) / align * align;
				offsets[i] = pos;
				if (i < entries.Count) pos += new FileInfo(entries[i].LocalFile).Length;
			}
			var w = new BinaryWriter(output);
			w.Write(Encoding.ASCII.GetBytes(afs2 ? "AFS2" : "CPK "));
			w.Write((uint)entries.Count);
			w.Write(align);
			w.Write(Afs2HashValue);
			w.Write((ushort)0);
			foreach (Entry e in entries) w.Write(e.Id);
			foreach (long o in offsets) w.Write((uint)o);
			names.WriteTo(output);
			w.Flush();
		}

		/// <summary>Share of the files written so far, 0 to 100.</summary>
		public double GetProgress()
		{
			if (next < 0) return 0;
			return entries.Count == 0 ? 100 : 100.0 * Math.Min(next, entries.Count) / entries.Count;
		}

		/// <summary>Writes a C header defining each file's id, named after the archive and the content.</summary>
		public void ExportHeader(string headerPath, EnumCpkFileMode mode)
		{
			string area = Path.GetFileNameWithoutExtension(outputPath ?? "").ToUpper();
			var sb = new StringBuilder();
			sb.AppendLine("/*===========================================================================*");
			sb.AppendLine(" * " + Path.GetFileName(headerPath) + " : " + ToolVersion);
			sb.AppendLine("*===========================================================================*/");
			sb.AppendLine("#ifndef " + area + "_CPK_H");
			sb.AppendLine("#define " + area + "_CPK_H");
			sb.AppendLine("/* CPK file information (Unique) */");
			foreach (Entry e in entries)
			{
				string name = (e.ContentName ?? "").ToUpper().Replace('.', '_').Replace(' ', '_');
				if (mode != EnumCpkFileMode.IdOnly)
					sb.AppendLine("#define " + area + "_CPK_FILENAME_" + name + "\t\"" + e.ContentName + "\"");
				if (mode != EnumCpkFileMode.FilenameOnly)
					sb.AppendLine("#define " + area + "_" + name + "\t(" + e.Id + ")\t/* \"" + e.ContentName + "\" */");
			}
			sb.AppendLine("#endif");
			File.WriteAllText(headerPath, sb.ToString(), Encoding.ASCII);
		}

		void Close()
		{
			if (output != null) { output.Dispose(); output = null; }
		}

		public void Dispose() { Close(); }
	}
}
