/*
 * Collects a file's size and write time from the file system and its audio header fields from the
 * reader that AudioReader.CreateInstance picks. ReadInfo must run before the reader's properties
 * are copied, and the reader is disposed straight afterwards, so no sample data is kept.
 */
using System;
using System.IO;

namespace VellaNia.BrireRen.Audio.Media.IO
{
	/// <summary>
	/// オーディオファイルのヘッダ情報。読めないファイルでは FileFormat が NONE で、数値は 0。
	/// </summary>
	public class AudioFileInfo
	{
		public AudioFileInfo(string path)
		{
			FileInfo fi = new FileInfo(path);
			if (!fi.Exists)
			{
				// For a missing file every property stays at its default: FileFormat NONE, numbers
				// 0, and the default DateTime.
				return;
			}
			this.Length = fi.Length;
			this.LastWriteTime = fi.LastWriteTime;
			try
			{
				using (AudioReader reader = AudioReader.CreateInstance(path))
				{
					reader.ReadInfo();
					this.FileFormat = reader.FileFormat;
					this.Channels = reader.Channels;
					this.SamplingRate = reader.SamplingRate;
					this.SampleFrames = reader.SampleFrames;
					this.LoopType = reader.LoopType;
					this.LoopStart = reader.LoopStart;
					this.LoopEnd = reader.LoopEnd;
					this.LoopMarkerType = reader.LoopMarkerType;
					this.FileSize = reader.FileSize;
				}
			}
			catch (Exception ex) when (ex is IOException || ex is InvalidDataException || ex is EndOfStreamException)
			{
				// Reached when header reading fails with an I/O error (end-of-stream included) or
				// invalid data; other exceptions propagate. The header fields stay at their
				// defaults, while Length and LastWriteTime keep their file values.
				this.FileFormat = EnumFileFormat.NONE;
			}
		}

		public EnumFileFormat FileFormat { get; private set; }
		public ushort Channels { get; private set; }
		public uint SamplingRate { get; private set; }
		public long SampleFrames { get; private set; }
		public EnumLoopType LoopType { get; private set; }
		public long LoopStart { get; private set; }
		public long LoopEnd { get; private set; }
		public LoopMarkerTypes LoopMarkerType { get; private set; }
		public long FileSize { get; private set; }
		/// <summary>ファイルのバイト数</summary>
		public long Length { get; private set; }
		public DateTime LastWriteTime { get; private set; }
	}
}
