/*
 * Reads a big-endian table image out of a byte array. The constructor reads a header that starts 8
 * bytes past ofst and a run of field descriptors that starts 32 bytes past it. From these it gets
 * the area offsets, the record count and width, and each field's byte offset inside a record.
 * GetData then finds one cell by record and field number and decodes it by field type. Float and
 * Guid decoding reuse the one cnvtmp scratch buffer across calls.
 */
using System;
using System.Text;

namespace VellaNia.BrireRen.Utilities
{
	public class CbnRtv
	{
		public uint nrec;
		public uint record_area;
		public uint strings_area;
		public uint vldata_area;
		public uint record_width;
		public ushort nfield;
		public uint recptr;
		public Cbn.CbnFieldTypeNo[] field_type;
		public uint[] field_offset;
		private Cbn.CbnFieldMetaDef[] cfmdef;
		private byte[] cnvtmp;
		private byte[] cbn_data;
		private uint cbn_ofst;
		private uint cbn_size;
		/// <summary>
		/// Offsets counted from the ofst passed to the constructor: the header starts at 8 and the
		/// 5-byte field descriptors start at 32.
		/// </summary>
		private static uint HDR_OFST;
		private static uint FLD_OFST;
		private Encoding encstr;
		
		static CbnRtv()
		{
			HDR_OFST = 8u;
			FLD_OFST = 32u;
		}
		
		public CbnRtv(byte[] cbn_data, int ofst, int size, string encode)
		{
			encstr = Encoding.GetEncoding(encode);
			uint num = 0u;
			uint num2 = CbnRtv.HDR_OFST + (uint)ofst;
			uint num3 = CbnRtv.FLD_OFST + (uint)ofst;
			cfmdef = Cbn.InitMetaDef();
			cnvtmp = new byte[16];
			// The area offsets in the header are relative to the header's start. For example, with
			// ofst 0 and a 16-bit value of 24 at header+2, record_area is 8 + 24 = 32. Only this
			// offset is read as 16 bits; the strings and vldata offsets are 32-bit.
			record_area = num2 + Uty.LoadBeUint16(cbn_data, num2 + 2u);
			strings_area = num2 + Uty.LoadBeUint32(cbn_data, num2 + 4u);
			vldata_area = num2 + Uty.LoadBeUint32(cbn_data, num2 + 8u);
			nfield = Uty.LoadBeUint16(cbn_data, num2 + 16u);
			record_width = (uint)Uty.LoadBeUint16(cbn_data, num2 + 18u);
			nrec = Uty.LoadBeUint32(cbn_data, num2 + 20u);
			recptr = record_area;
			field_offset = new uint[(int)nfield];
			field_type = new Cbn.CbnFieldTypeNo[(int)nfield];
			uint num4 = num3;
			// The low 4 bits of each descriptor's first byte give the field type. The offsets are
			// a running sum of the type sizes from cfmdef, so field 0 sits at 0 and field k sits
			// right after field k-1.
			for (uint num5 = 0u; num5 < (uint)nfield; num5 += 1u)
			{
				field_offset[(int)num5] = num;
				field_type[(int)num5] = (Cbn.CbnFieldTypeNo)(Uty.LoadBeByte(cbn_data, num4) & 15);
				num += cfmdef[(int)field_type[(int)num5]].fsize;
				num4 += 5u;
			}
			// The array is kept by reference, and every later GetData reads from it.
			this.cbn_data = cbn_data;
			cbn_ofst = (uint)ofst;
			cbn_size = (uint)size;
		}
		
		~CbnRtv()
		{
		}
		
		public int GetNumField()
		{
			return (int)nfield;
		}
		
		public Cbn.CbnFieldTypeNo GetFieldTypeNo(int field_no)
		{
			return field_type[field_no];
		}
		
		public int GetNumRecord()
		{
			return (int)nrec;
		}
		
		public object GetData(int rec_no, int field_no)
		{
			Cbn.CbnFieldTypeNo cbnFieldTypeNo = field_type[field_no];
			// Cell address = record_area + record_width * rec_no + field_offset. For example, with
			// record_area 40, width 12, record 2 and field offset 4, the address is 68.
			uint num = record_area + record_width * (uint)rec_no + field_offset[field_no];
			switch (cbnFieldTypeNo)
			{
			case Cbn.CbnFieldTypeNo.CBN_FTYPE_Uint8:
				return cbn_data[(int)((uint)num)];
			case Cbn.CbnFieldTypeNo.CBN_FTYPE_Sint8:
				return (sbyte)cbn_data[(int)((uint)num)];
			case Cbn.CbnFieldTypeNo.CBN_FTYPE_Uint16:
				return Uty.LoadBeUint16(cbn_data, num);
			case Cbn.CbnFieldTypeNo.CBN_FTYPE_Sint16:
				return (short)Uty.LoadBeUint16(cbn_data, num);
			case Cbn.CbnFieldTypeNo.CBN_FTYPE_Uint32:
				return Uty.LoadBeUint32(cbn_data, num);
			case Cbn.CbnFieldTypeNo.CBN_FTYPE_Sint32:
				return (int)Uty.LoadBeUint32(cbn_data, num);
			case Cbn.CbnFieldTypeNo.CBN_FTYPE_Uint64:
				return Uty.LoadBeUint64(cbn_data, num);
			case Cbn.CbnFieldTypeNo.CBN_FTYPE_Sint64:
				return (long)Uty.LoadBeUint64(cbn_data, num);
			case Cbn.CbnFieldTypeNo.CBN_FTYPE_Float32:
				// The 4 bytes at num go through Uty.RearrangeEndian32 into cnvtmp, and
				// BitConverter.ToSingle then reads them from index 0.
				Uty.RearrangeEndian32(cbn_data, num, cnvtmp);
				return BitConverter.ToSingle(cnvtmp, 0);
			case Cbn.CbnFieldTypeNo.CBN_FTYPE_Float64:
				Uty.RearrangeEndian64(cbn_data, num, cnvtmp);
				return BitConverter.ToDouble(cnvtmp, 0);
			case Cbn.CbnFieldTypeNo.CBN_FTYPE_String:
			{
				// The cell holds a 32-bit offset into the strings area. The NUL scan is capped at
				// the end of the table (ofst + size). For example, with ofst 0, size 100 and a
				// start of 98, at most 2 bytes are read. A start at or past the end gives a limit
				// of 0 and an empty string.
				uint num2 = strings_area + Uty.LoadBeUint32(cbn_data, num);
				uint num3 = (num2 < cbn_ofst + cbn_size) ? cbn_ofst + cbn_size - num2 : 0u;
				uint num4;
				for (num4 = 0u; num4 < num3; num4 += 1u)
				{
					if (cbn_data[num2 + num4] == 0)
					{
						break;
					}
				}
				return encstr.GetString(cbn_data, (int)num2, (int)num4);
			}
			case Cbn.CbnFieldTypeNo.CBN_FTYPE_VLData:
			{
				// The cell holds an offset into the vldata area followed by a length. The sum is
				// checked in ulong against the whole array, not the table size, so it cannot wrap.
				// The bytes come back as a new array.
				uint num5 = vldata_area + Uty.LoadBeUint32(cbn_data, num);
				uint num6 = Uty.LoadBeUint32(cbn_data, num + 4u);
				if ((ulong)num5 + (ulong)num6 > (ulong)cbn_data.LongLength)
				{
					throw new Exception("CBNRTV：データ範囲が不正です。\r\n");
				}
				byte[] array = new byte[(long)num6];
				for (uint num7 = 0u; num7 < num6; num7 += 1u)
				{
					array[num7] = cbn_data[num5 + num7];
				}
				return array;
			}
			case Cbn.CbnFieldTypeNo.CBN_FTYPE_Uint128:
			{
				// The 16 bytes are handed to Guid(byte[]) in stored order, without the big-endian
				// reordering used for the numeric types.
				for (uint num8 = 0u; num8 < 16u; num8 += 1u)
				{
					cnvtmp[(int)num8] = cbn_data[num + num8];
				}
				return new Guid(cnvtmp);
			}
			default:
				break;
			}
			// Any type number not handled above ends here.
			throw new Exception("CBNRTV：サポートされていない型が指定されました。\r\n");
		}
	}
}
