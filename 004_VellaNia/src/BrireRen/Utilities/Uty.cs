/*
 * Provides helpers for reading and writing whole files, decoding big-endian integers and floats,
 * and reversing byte order, plus two pools that build binary blobs. VldPool and StringPool each
 * take items one at a time and return the offset each item will have in the final output. Each
 * pool keeps a running size, so those offsets hold only if the items are written later in the same
 * order they were added. VldPool pads each item to its alignment. StringPool writes its strings
 * null-terminated in the chosen encoding.
 */
using System;
using System.IO;
using System.Collections;
using System.Text;
using System.Runtime.InteropServices;
 
namespace VellaNia.BrireRen.Utilities {

public class Uty {

	public const Int32	GmiMajorVersion = 0;
	public const Int32	GmiMinorVersion = 42;
	public const Int32	GmiRevision = 0;
	public const String	GmiDisplayName = "CABIN";
	public const String	GmiDescription = "";
		
	
	public static Byte[] LoadFile(String file_path){
		FileStream	fs;
		Byte[]		data;
		
		fs = new FileStream(file_path, FileMode.Open, FileAccess.Read);
		data = new Byte[fs.Length];
		fs.Read(data, 0, (Int32)fs.Length);
		fs.Close();
		return data;
	}

	public static void SaveFile(String file_path, Byte[] data){
		FileStream	fs;

		// ディレクトリが存在しない場合、作成する
		if (file_path != Path.GetFileName(file_path)) {
			Directory.CreateDirectory(Path.GetDirectoryName(file_path));
		}
		
		fs = new FileStream(file_path, FileMode.Create);
		fs.Write(data, 0, data.Length);
		fs.Close();	
	}
	
	
	
	

// ビッグエンディアンのデータ読み出し

	public static Byte LoadBeByte(Byte[] data, UInt32 ofst){
		return data[ofst+0];
	}
		
	/// <summary>
	/// The most significant byte comes first, so bytes 0x12,0x34 at ofst give 0x1234; ofst plus the
	/// width must lie inside data, or an IndexOutOfRangeException is thrown.
	/// </summary>
	public static UInt16 LoadBeUint16(Byte[] data, UInt32 ofst){
		return (UInt16)(
			((data[ofst+0] <<  8) & 0xFF00) |
			((data[ofst+1] <<  0) & 0x00FF));
	}
	
	public static UInt32 LoadBeUint32(Byte[] data, UInt32 ofst){
		return 
			((UInt32)data[ofst+0] << 24) |
			((UInt32)data[ofst+1] << 16) |
			((UInt32)data[ofst+2] <<  8) |
			((UInt32)data[ofst+3] <<  0);
	}
	
	public static UInt64 LoadBeUint64(Byte[] data, UInt32 ofst){
		return 
			((UInt64)data[ofst+0] << 56) |
			((UInt64)data[ofst+1] << 48) |
			((UInt64)data[ofst+2] << 40) |
			((UInt64)data[ofst+3] << 32) |
			((UInt64)data[ofst+4] << 24) |
			((UInt64)data[ofst+5] << 16) |
			((UInt64)data[ofst+6] <<  8) |
			((UInt64)data[ofst+7] <<  0);
	}
	
	/// <summary>
	/// Copies the bytes at ofst into dst in reverse order, always starting at dst[0]; dst must hold
	/// at least 2, 4 or 8 bytes respectively.
	/// </summary>
	public static void RearrangeEndian16(Byte[] src, UInt32 ofst, Byte[] dst){
		dst[0] = src[ofst+1];
		dst[1] = src[ofst+0];
	}
	
	public static void RearrangeEndian32(Byte[] src, UInt32 ofst, Byte[] dst){
		dst[0] = src[ofst+3];
		dst[1] = src[ofst+2];
		dst[2] = src[ofst+1];
		dst[3] = src[ofst+0];
	}
	
	public static void RearrangeEndian64(Byte[] src, UInt32 ofst, Byte[] dst){
		dst[0] = src[ofst+7];
		dst[1] = src[ofst+6];
		dst[2] = src[ofst+5];
		dst[3] = src[ofst+4];
		dst[4] = src[ofst+3];
		dst[5] = src[ofst+2];
		dst[6] = src[ofst+1];
		dst[7] = src[ofst+0];
	}		
	
	/// <summary>
	/// Reads four bytes big-endian and reinterprets their bits as an IEEE single through the
	/// overlapping union, e.g. bytes 3F 80 00 00 yield 1.0.
	/// </summary>
	public static void GetFloat32(Byte[] data, UInt32 ofst, ref Single value){
		union_u32_f32	rf;
		
		rf = new union_u32_f32();
		rf.u32 = LoadBeUint32(data, ofst);
		value = rf.f32;
	}

	//内部型変換用
	[StructLayout(LayoutKind.Explicit)]
	private struct union_u32_f32
	{
		/// <summary>
		/// Both fields share offset 0, so writing u32 and then reading f32 reinterprets the same
		/// four bytes without any numeric conversion.
		/// </summary>
		[FieldOffset(0)] public UInt32	u32;
		[FieldOffset(0)] public Single	f32;
	}
}

public class VldPool {
	UInt32	total_size;
	Int32	vldAlign = 1;
	public Int32	VldAlign {
		get {
			return vldAlign;
		}
		set {
			vldAlign = value;
		}
	}
	
	
	ArrayList	vld_list = new ArrayList();
	
	public VldPool() {
		total_size = 0;
	}

	/// <summary>
	/// Returns the offset this item will have in WriteBinary's output, which holds only if VldAlign
	/// is not changed between adding items and writing them.
	/// </summary>
	public UInt32 PutData(Byte[] dt){
		UInt32	pos = total_size;
		UInt32	pad;
		
		vld_list.Add(dt);
		// With align 4, a 10-byte item gets pad 2 and the next item starts at 12; an 8-byte item
		// gets a full pad of 4, because the formula never yields 0 when alignment is above 1.
		pad = (UInt32)(vldAlign > 1 ? vldAlign - (dt.Length % vldAlign) : 0);
		total_size += (UInt32)dt.Length + pad;
		return pos;
	}
	
	/// <summary>
	/// The file's length is taken now but the file is read only in WriteBinary, so its size must
	/// not change in between for the offsets to stay valid.
	/// </summary>
	public UInt32 PutData(FileInfo fi){
		UInt32	pos = total_size;
		UInt32	pad;
		
		vld_list.Add(fi);
		pad = (UInt32)(vldAlign > 1 ? vldAlign - (fi.Length % vldAlign) : 0);
		total_size += (UInt32)fi.Length + pad;
		return pos;
	}
	
	public UInt32 GetSize(){
		return total_size;
	}
	
	public void WriteBinary(Stream stm){
		UInt32	pad;

		// データ出力

		foreach (Object o in vld_list) {
			pad = 0;
			if (o is Byte[]) {
				// Byte配列
				Byte[] t = (Byte[])o;
				stm.Write(t, 0, t.Length);
				pad = (UInt32)(vldAlign > 1 ? vldAlign - (t.Length % vldAlign) : 0);
			} else if (o is FileInfo) {
				// ファイル
				FileInfo	fi = (FileInfo)o;
				FileStream	fs;

				fs = new FileStream(fi.FullName, FileMode.Open, FileAccess.Read);
				try {
					Byte[]	buf = new Byte[1 << 20];	// 1MB
					Int32	rsize;
					// Copies in 1 MB chunks until a read returns less than a full buffer.
					do {
						rsize = fs.Read(buf, 0, buf.Length);
						stm.Write(buf, 0, rsize);
					} while (rsize >= buf.Length);
				} finally {
					if (fs != null) ((IDisposable)fs).Dispose();
				}
				pad = (UInt32)(vldAlign > 1 ? vldAlign - (fi.Length % vldAlign) : 0);
			}
			// Zero bytes fill the gap so the next item starts at the offset PutData returned for
			// it.
			if (pad > 0) {
				Byte[] pb = new Byte[pad];
				stm.Write(pb, 0, pb.Length);
			}
		}
	}
}

class StringItem : IComparable {
	public String	str;
	public UInt32	pos;
	/// <summary>
	/// Orders items by their text; any other object is passed straight to String.CompareTo against
	/// str.
	/// </summary>
	public int CompareTo(object obj) {
		if (obj.GetType() == typeof(StringItem)) {
			StringItem	si = (StringItem)obj;
			return str.CompareTo(si.str);
		} else {
			return str.CompareTo(obj);
		}
	}
}

public class StringPool {
	UInt32		total_size;
	
	ArrayList	str_input_list = new ArrayList();
	
	Encoding	encstr = Encoding.GetEncoding("utf-8");

	public StringPool() {
		total_size = 0;
	}

	public StringPool(String encode) {
		total_size = 0;
		encstr = Encoding.GetEncoding(encode);
	}

	public UInt32 PutString(String str){
		// 登録処理
		StringItem	si = new StringItem();
		
		si.str = str;
		si.pos = total_size;
		// Each string takes its encoded byte count plus one terminator byte, so "abc" in UTF-8 at
		// offset 0 occupies 4 bytes and the next string starts at 4.
		total_size += (UInt32)encstr.GetByteCount(str) + 1;
		str_input_list.Add(si);
		
		return si.pos;
	}
	
	public UInt32 GetSize(){
		return total_size;
	}
	/// <summary>
	/// Lays the strings out in insertion order, matching the offsets from PutString; an empty pool
	/// gives an empty array.
	/// </summary>
	public Byte[] MakeBinary(){
		Byte[]		buf = new Byte[total_size];
		Int64		ofst = 0;
		
		foreach(StringItem x in str_input_list){
			Byte[]	bytestr;
			bytestr = encstr.GetBytes(x.str);
			bytestr.CopyTo(buf, ofst);
			ofst += bytestr.Length;
			buf[ofst++] = 0x00;
		}
		return buf;
	}

	/// <summary>
	/// Writes the same bytes as MakeBinary, but directly to the stream.
	/// </summary>
	public void WriteBinary(Stream stm){
		foreach(StringItem x in str_input_list){
			Byte[]	bytestr;
			bytestr = encstr.GetBytes(x.str);
			stm.Write(bytestr, 0, bytestr.Length);
			stm.WriteByte(0x00);
		}
	}
}

  
} // namespace
