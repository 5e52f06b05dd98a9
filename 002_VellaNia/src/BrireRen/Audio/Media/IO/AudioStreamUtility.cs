/*
 * Small binary helpers. StructureToArray copies a struct's marshaled layout into bytes through
 * unmanaged memory. ReverseEndian swaps the byte order of a uint. A packed 32-byte struct
 * describes a container header, and GetMachineType reads the Machine field of a PE header.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace VellaNia.BrireRen.Audio.Media.IO
{
	/// <summary>構造体とバイト列、エンディアンの変換</summary>
	public static class AudioStreamUtility
	{
		/// <summary>構造体をメモリ上の並びのままバイト列にする。</summary>
		public static byte[] StructureToArray<T>(T structure)
		{
			int size = Marshal.SizeOf(typeof(T));
			byte[] bytes = new byte[size];
			// The unmanaged buffer is freed in finally even when marshaling throws.
			IntPtr ptr = Marshal.AllocHGlobal(size);
			try
			{
				Marshal.StructureToPtr(structure, ptr, false);
				Marshal.Copy(ptr, bytes, 0, size);
			}
			finally
			{
				Marshal.FreeHGlobal(ptr);
			}
			return bytes;
		}

		/// <summary>バイト順を逆にする。</summary>
		public static uint ReverseEndian(uint value)
		{
			// Example: 0x11223344 becomes 0x44332211.
			return (value >> 24) | ((value >> 8) & 0xFF00) | ((value << 8) & 0xFF0000) | (value << 24);
		}
	}

	/// <summary>Wii U の複数チャンネル bcwav をまとめるコンテナのヘッダ (32 バイト、値はビッグエンディアン)</summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 32)]
	public struct CriWiiUBcwavContainerFormat
	{
		public uint FormatId;
		public byte Channels;
		/// <summary>
		/// The fields take 4 + 1 + 24 = 29 bytes; Size pads the struct to 32.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
		public uint[] DataOffset;
	}

	/// <summary>DLL や EXE の PE ヘッダからマシンの種類を読む。</summary>
	public static class AssemblyMachineTypeAnalyzer
	{
		/// <summary>PE ヘッダの Machine。読めないときは AMD64 (対応外として扱われる)。</summary>
		public static ImageFileMachine GetMachineType(string file)
		{
			try
			{
				using (BinaryReader br = new BinaryReader(File.OpenRead(file)))
				{
					// Checks the DOS header signature, follows the PE header offset stored at
					// 0x3C, and checks the PE signature before reading the Machine field that
					// follows it.
					if (br.ReadUInt16() == 0x5A4D)
					{
						br.BaseStream.Position = 0x3C;
						br.BaseStream.Position = br.ReadInt32();
						if (br.ReadUInt32() == 0x00004550)
						{
							return (ImageFileMachine)br.ReadUInt16();
						}
					}
				}
			}
			catch (IOException)
			{
			}
			catch (UnauthorizedAccessException)
			{
			}
			// Files that are not PE files, or that cannot be read, fall through to AMD64.
			return ImageFileMachine.AMD64;
		}
	}
}
