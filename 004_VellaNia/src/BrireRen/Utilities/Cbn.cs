/*
 * Turns a list of objects into a binary table that starts with the "@UTF" tag. MakeBinary returns
 * it as a byte array and MakeBinaryFile writes it to a file. Both read the public fields and
 * properties of the first object, sort each set by CbnIndexAttribute index, and map each member
 * type to a type number through the InitMetaDef table. They then write a header with zeroed
 * offsets, one descriptor per column, every record, the string pool and the variable-length data
 * pool, and rewrite the header once those offsets are known. Strings and byte data go into the
 * instance's str_pool and vld_pool, so records hold only offsets into them.
 */
using System;
using System.IO;
using System.Collections;
using System.Reflection;
using System.Text;

namespace VellaNia.BrireRen.Utilities
{
    /// <summary>
    /// バイナリファイルを作るライブラリ
    /// </summary>
    /// <remarks>
    /// 注意：MakeBinaryやMakeBinaryFileでは、処理対象はpublicフィールド もしくはpublicプロパティ。
    /// propertyフィールドの場合は、それぞれのメソッドpropertiesで処理をする必要がある。
    /// この処理系では、フィールド定義、プロパティ定義ともに定義されている順序を必ず 守る必要がある。
    /// </remarks>
    public class Cbn
    {
        /// <summary>
        /// Byte multiple the finished output is padded to; 0, the default, adds no trailing
        /// padding.
        /// </summary>
        private int sizeAlign;
        public int SizeAlign
        {
            get { return sizeAlign; }
            set { sizeAlign = value; }
        }

        /// <summary>
        /// フィールド情報
        /// </summary>
        public class CbnFieldInfo
        {
            //フィールド情報
            public CbnFieldTypeNo ftno;
            /// <summary>
            /// Member name used to read each record's value back by reflection; the Make methods in
            /// this class always fill it from the member, so every descriptor they build carries
            /// CBN_FFLAG_NAME.
            /// </summary>
            public string fld_name;
            /// <summary>
            /// True when every item in the table holds one equal value for this column; that value
            /// is then stored once in the column descriptor and left out of each record.
            /// </summary>
            public bool defval_flag;
            /// <summary>
            /// The shared value when defval_flag is set, otherwise null; a shared null results when
            /// every item holds null.
            /// </summary>
            public object defval;
            /// <summary>
            /// フィールド情報格納用のコンストラクタ
            /// </summary>
            /// <param name="ftno"></param>
            /// <param name="fld_name"></param>
            /// <param name="def_flag"></param>
            /// <param name="defval"></param>
            public CbnFieldInfo(CbnFieldTypeNo ftno, string fld_name, bool def_flag, object defval)
            {
                this.ftno = ftno;
                this.fld_name = fld_name;
                this.defval_flag = def_flag;
                this.defval = defval;
            }
        }
        /// <summary>
        /// フィールドフラグ定数
        /// </summary>
        public enum CbnFieldFlagDef
        {
            /// <summary>
            /// Flag bits sit above the type number, which uses the low four bits (0x00 to 0x0C),
            /// and are OR'd into one descriptor byte: a named per-record Sint32 column gives 0x05 |
            /// 0x10 | 0x40 = 0x55, a named shared Float64 column 0x09 | 0x10 | 0x20 = 0x39.
            /// </summary>
            CBN_FFLAG_NAME = 0x10,
            /// <summary>
            /// Column value is stored once, right after the descriptor, instead of in each record.
            /// </summary>
            CBN_FFLAG_DEFVAL = 0x20,
            /// <summary>
            /// Column value appears in every record; the descriptor loops set exactly one of this
            /// flag and CBN_FFLAG_DEFVAL.
            /// </summary>
            CBN_FFLAG_RECORD = 0x40,
        }
        /// <summary>
        /// フィールド情報タイプ
        /// </summary>
        private enum CbnFieldInfoType
        {
            /// <summary>
            /// Tells GetIndexAttribute whether the object[] it receives is really a FieldInfo[] or
            /// a PropertyInfo[], so it can cast back to the right array type.
            /// </summary>
            CBN_FINFO_TYPE_FieldInfo = 0,
            CBN_FINFO_TYPE_PropertyInfo = 1,
        }
        /// <summary>
        /// フィールドのメタ定義情報
        /// </summary>
        public class CbnFieldMetaDef
        {
            public CbnFieldTypeNo ftno;
            /// <summary>
            /// Compared for exact equality with a member's declared type by FindFieldTypeNo and
            /// FindPropertyTypeNo.
            /// </summary>
            public Type ftype;
            /// <summary>
            /// Bytes the type takes inside a record: the value itself for numbers, a 4-byte pool
            /// offset for strings, 8 bytes (offset plus length) for variable-length data, 16 for a
            /// Guid.
            /// </summary>
            public uint fsize;
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="ftno"></param>
            /// <param name="ftype"></param>
            /// <param name="fsize"></param>
            public CbnFieldMetaDef(CbnFieldTypeNo ftno, Type ftype, uint fsize)
            {
                this.ftno = ftno;
                this.ftype = ftype;
                this.fsize = fsize;
            }
        }
        /// <summary>
        /// フィールドタイプ定数
        /// </summary>
        public enum CbnFieldTypeNo
        {
            /// <summary>
            /// Values 0x00 to 0x0C fit in the low four bits of the column descriptor byte.
            /// </summary>
            CBN_FTYPE_Uint8 = 0x00,
            CBN_FTYPE_Sint8 = 0x01,
            CBN_FTYPE_Uint16 = 0x02,
            CBN_FTYPE_Sint16 = 0x03,
            CBN_FTYPE_Uint32 = 0x04,
            CBN_FTYPE_Sint32 = 0x05,
            CBN_FTYPE_Uint64 = 0x06,
            CBN_FTYPE_Sint64 = 0x07,
            CBN_FTYPE_Float32 = 0x08,
            CBN_FTYPE_Float64 = 0x09,
            CBN_FTYPE_String = 0x0A,
            CBN_FTYPE_VLData = 0x0B,
            CBN_FTYPE_Uint128 = 0x0C,
            CBN_FTYPE_Undef = -1,
        }

        /// <summary>
        /// フィールドメタデータを初期化します。
        /// </summary>
        /// <returns>フィールドメタデータ</returns>
        public static CbnFieldMetaDef[] InitMetaDef()
        {
            // The array is sized from the enum's reflected field count, but only indices 0 to 13
            // are filled below; any slot past them stays null, and the lookup loops throw on
            // reaching a null slot, which is how an unsupported member type is rejected.
            int num_field = typeof(CbnFieldTypeNo).GetFields().Length;
            CbnFieldMetaDef[] cfmd = new CbnFieldMetaDef[num_field];
            cfmd[0] = new CbnFieldMetaDef(CbnFieldTypeNo.CBN_FTYPE_Uint8, typeof(Byte), 1);
            // Sint8 also maps to Byte, so a lookup by type stops at Uint8 first and a byte member
            // is always typed Uint8; sbyte has no entry.
            cfmd[1] = new CbnFieldMetaDef(CbnFieldTypeNo.CBN_FTYPE_Sint8, typeof(Byte), 1);
            cfmd[2] = new CbnFieldMetaDef(CbnFieldTypeNo.CBN_FTYPE_Uint16, typeof(UInt16), 2);
            cfmd[3] = new CbnFieldMetaDef(CbnFieldTypeNo.CBN_FTYPE_Sint16, typeof(Int16), 2);
            cfmd[4] = new CbnFieldMetaDef(CbnFieldTypeNo.CBN_FTYPE_Uint32, typeof(UInt32), 4);
            cfmd[5] = new CbnFieldMetaDef(CbnFieldTypeNo.CBN_FTYPE_Sint32, typeof(Int32), 4);
            cfmd[6] = new CbnFieldMetaDef(CbnFieldTypeNo.CBN_FTYPE_Uint64, typeof(UInt64), 8);
            cfmd[7] = new CbnFieldMetaDef(CbnFieldTypeNo.CBN_FTYPE_Sint64, typeof(Int64), 8);
            cfmd[8] = new CbnFieldMetaDef(CbnFieldTypeNo.CBN_FTYPE_Float32, typeof(float), 4);
            cfmd[9] = new CbnFieldMetaDef(CbnFieldTypeNo.CBN_FTYPE_Float64, typeof(double), 8);
            // Only the offset into str_pool is stored in a record, hence 4 bytes.
            cfmd[10] = new CbnFieldMetaDef(CbnFieldTypeNo.CBN_FTYPE_String, typeof(string), 4);
            // byte[] here and FileInfo at index 13 share VLData; lookups by type number stop at
            // this first VLData entry, and both sizes are 8.
            cfmd[11] = new CbnFieldMetaDef(CbnFieldTypeNo.CBN_FTYPE_VLData, typeof(byte[]), 8);
            // Guid is the only type behind Uint128.
            cfmd[12] = new CbnFieldMetaDef(CbnFieldTypeNo.CBN_FTYPE_Uint128, typeof(Guid), 16);
            cfmd[13] = new CbnFieldMetaDef(CbnFieldTypeNo.CBN_FTYPE_VLData, typeof(FileInfo), 8);
            return cfmd;
        }
        private UInt16 GetNumField(Type t)
        {
            // Used by MakeBinary as the bound of the field loops, so it must equal the length of
            // the descriptor array built from the same GetFields call; the UInt16 cast keeps only
            // the low 16 bits.
            return (UInt16)t.GetFields().Length;
        }
        private UInt16 GetNumProperty(Type t)
        {
            // Property count, bounded and cast the same way as GetNumField.
            return (UInt16)t.GetProperties().Length;
        }
        //フィールド情報中のデータサイズを計算して返します。
        private UInt16 CalcFieldRecordSize(Type t, CbnFieldInfo[] fi)
        {
            // Sums the record bytes of the sorted descriptors; the reflected field list only
            // drives the count and the error text, while fi[index] supplies the type. Example:
            // per-record int, string and double fields give 4 + 4 + 8 = 16, or 12 if the string is
            // shared.
            UInt16 formatsize = 0; ;
            int index = 0;
            //payload size & payload  を求める（レコード情報）
            foreach (FieldInfo t1 in t.GetFields())
            {
                    // Finds the first metadata entry with this type number; a shared column adds
                    // nothing because its value lives in the descriptor, and reaching a null slot
                    // first throws.
                    foreach (CbnFieldMetaDef cfmd in cfmdef)
                    {
                        if (cfmd == null)
                        {
                            throw new Exception("CBN：サポートされていない型の値がフィールド定義に使用されていますr\n" + t1.FieldType);
                        }
                        if (cfmd.ftno == fi[index].ftno)
                        {
                            if (fi[index].defval_flag)
                            {
                                break;
                            }
                            formatsize += (ushort)cfmd.fsize;
                            break;
                        }
                    }
                index++;
            }
            return formatsize;
        }
        //プロパティ情報中のデータサイズを計算して返します。
        private UInt16 CalcPropertyRecordSize(Type t, CbnFieldInfo[] pi)
        {
            // Same sum for the property descriptors using cpmdef; MakeBinary adds it to the field
            // total to get the record size in the header.
            UInt16 formatsize = 0; ;
            int index = 0;
            //payload size & payload  を求める（レコード情報）
            foreach (PropertyInfo i in t.GetProperties())
            {
                    foreach (CbnFieldMetaDef cfmd in cpmdef)
                    {
                        if (cfmd == null)
                        {
                            throw new Exception("CBN：サポートされていない型の値がプロパティ定義に使用されていますr\n" + i.PropertyType);
                        }
                        if (cfmd.ftno == pi[index].ftno)
                        {
                            if (pi[index].defval_flag)
                            {
                                break;
                            }
                            formatsize += (ushort)cfmd.fsize;
                            break;
                        }
                    }
                index++;   
            }
            return formatsize;
        }
        //フィールドメタ情報中からデータ型を検索して、そのフィールドタイプ番号を 返します。
        private CbnFieldTypeNo FindFieldTypeNo(Type t)
        {
            // Linear scan on the exact declared type, so nullable types and sbyte find no entry;
            // the first hit wins, which makes byte resolve to Uint8.
            foreach (CbnFieldMetaDef i in cfmdef)
            {
                if (i == null)
                {
                    throw new Exception("CBN：サポートされていない型の値がフィールド定義に使用されていますr\n" + t);
                }
                if (i.ftype == t)
                {
                    return i.ftno;
                }
            }
            return CbnFieldTypeNo.CBN_FTYPE_Undef;
        }
        //プロパティメタ情報中からデータ型を検索して、その
        //フィールドタイプ番号を返します。
        private CbnFieldTypeNo FindPropertyTypeNo(Type t)
        {
            // Property counterpart reading cpmdef, which holds the same entries from its own
            // InitMetaDef call.
            foreach (CbnFieldMetaDef i in cpmdef)
            {
                if (i == null)
                {
                    throw new Exception("CBN：サポートされていない型の値がプロパティ定義に使用されていますr\n" + t);
                }
                if (i.ftype == t)
                {
                    return i.ftno;
                }
            }
            return CbnFieldTypeNo.CBN_FTYPE_Undef;
        }

        /// <summary>
        /// プロパティ情報を入れ替えます。ソート用処理内部で用います。
        /// </summary>
        /// <param name="pi"></param>
        /// <param name="i"></param>
        /// <param name="j"></param>
        private void SwapPropertyInfo(object[] pi, int i, int j)
        {
            // pi is really a FieldInfo[] or PropertyInfo[] through array covariance; storing
            // elements taken from the same array passes the runtime store check.
            object t = pi[i];
            pi[i] = pi[j];
            pi[j] = t;
        }
        /// <summary>
        /// プロパティ情報をソートします。ソート処理内部で用います。
        /// </summary>
        /// <param name="pi"></param>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <param name="type"></param>
        private void SortPropertyInfo(object[] pi, int left, int right, CbnFieldInfoType type)
        {
            // Quicksort on each member's CbnIndexAttribute.Index, ascending, with the middle
            // element's key as pivot. Example: keys [3,1,2] take pivot 1, swap to [1,3,2], then
            // the right part [3,2] swaps to give [1,2,3].
            int lscan = left;
            int rscan = right;
            int pivot = GetIndexAttribute(pi, (left + right) / 2, type);
            // Each pass moves lscan past keys below the pivot and rscan past keys above it, then
            // swaps the out-of-place pair until the scans cross.
            while (true)
            {
                int lkey = GetIndexAttribute(pi, lscan, type);
                int rkey = GetIndexAttribute(pi, rscan, type);
                while (lkey < pivot)
                {
                    lscan++;
                    lkey = GetIndexAttribute(pi, lscan, type);
                }
                while (pivot < rkey)
                {
                    rscan--;
                    rkey = GetIndexAttribute(pi, rscan, type);
                }
                if (lscan >= rscan)
                {
                    break;
                }
                SwapPropertyInfo(pi, lscan, rscan);
                lscan++;
                rscan--;
            }
            // Recurse only into parts with at least two elements; equal keys may end up in either
            // order.
            if (left < lscan - 1)
            {
                SortPropertyInfo(pi, left, lscan - 1, type);
            }
            if (rscan + 1 < right)
            {
                SortPropertyInfo(pi, rscan + 1, right, type);
            }
        }
        //属性情報を取得します。
        private int GetIndexAttribute(object[] pi, int i, CbnFieldInfoType type)
        {
            object[] attrs;
            if (type == CbnFieldInfoType.CBN_FINFO_TYPE_PropertyInfo)
            {
                // The cast back succeeds only because callers pass an array of exactly this type;
                // the other kind would throw InvalidCastException.
                attrs = ((PropertyInfo[])pi)[i].GetCustomAttributes(typeof(CbnIndexAttribute), false);
            }
            else
            {
                attrs = ((FieldInfo[])pi)[i].GetCustomAttributes(typeof(CbnIndexAttribute), false);
            }
            // Every member needs CbnIndexAttribute whenever two or more are sorted; a type with a
            // single field or property is never sorted and needs none.
            if (attrs.Length == 0)
            {
                throw new NotImplementedException("プロパティにCbnIndexAttributeが設定されていません！！");
            }
            return ((CbnIndexAttribute)attrs[0]).Index;
        }

        //カスタム属性
        public class CbnIndexAttribute : Attribute
        {
            /// <summary>
            /// Columns are written in ascending order of this value, fields first and then
            /// properties, whatever their declaration order.
            /// </summary>
            private int index = 0;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="in_index"></param>
            public CbnIndexAttribute(int in_index)
            {
                this.index = in_index;
            }

            /// <summary>
            /// フィールドの並び順を示すインデックスです。
            /// </summary>
            public int Index
            {
                get { return this.index; }
            }
        }

        /// <summary>
        /// フィールド情報の作成を行います。フィールド情報の作成処理前に、フィールド配列 をソートします。
        /// </summary>
        /// <param name="t"></param>
        /// <returns>フィールド情報</returns>
        private CbnFieldInfo[] MakeCbnFieldInfo(Type t)
        {
            // Descriptors built here never mark a column as shared, so every column is written in
            // every record.
            FieldInfo[] fi = t.GetFields();
            CbnFieldInfo[] cai = new CbnFieldInfo[fi.Length];
            if (fi.Length > 1)
            {
                // Sorting before the descriptors are built makes cai follow CbnIndexAttribute
                // order, which is the order columns are both described and written.
                SortPropertyInfo(fi, 0, fi.Length - 1, CbnFieldInfoType.CBN_FINFO_TYPE_FieldInfo);
            }
            for (uint u = 0; u < fi.Length; u++)
            {
                string name = fi[u].Name;
                // FindFieldTypeNo throws for a field type missing from the metadata table.
                cai[u] = new CbnFieldInfo(FindFieldTypeNo(fi[u].FieldType), name, false, null);
            }
            return cai;
        }

        private CbnFieldInfo[] MakeCbnFieldInfo(ArrayList tbl,bool recordCompress)
        {
            // The column layout comes from the first item only, so tbl needs at least one item;
            // later items are read by member name and must expose members of the same names and
            // types.
            Type subject = (Type)tbl[0].GetType();
            FieldInfo[] fi = subject.GetFields();
            CbnFieldInfo[] cai = new CbnFieldInfo[fi.Length];
            if (fi.Length > 1)
            {
                SortPropertyInfo(fi, 0, fi.Length - 1, CbnFieldInfoType.CBN_FINFO_TYPE_FieldInfo);
            }
            for (uint u = 0; u < fi.Length; u++)
            {
                bool defval_flag = false;
                object defval = null;
                // Shared-value detection runs only with recordCompress and more than one item; a
                // single item always gives per-record columns.
                if (tbl.Count > 1)
                {
                    if (recordCompress)
                    {
                        defval_flag = true;
                        // The first item's value is the candidate and each later one must Equals
                        // it; a null candidate holds only while later values are also null.
                        // Example: 5, 5, 5 keep defval 5, while 5, 5, 6 clear the flag at the
                        // third item.
                        defval = subject.InvokeMember(fi[u].Name, BindingFlags.GetField, null, tbl[0], null);
                        // The scan covers all tbl.Count items even when MakeBinary writes fewer
                        // records through nrec; byte[] values compare by reference, so separate
                        // arrays with equal contents are not shared.
                        for (int i = 1; i < tbl.Count; i++)
                        {
                            object p = subject.InvokeMember(fi[u].Name, BindingFlags.GetField, null, tbl[i], null);
                            if (defval != null)
                            {
                                if (defval.Equals(p))
                                {
                                    continue;
                                }
                                else
                                {
                                    defval_flag = false;
                                    defval = null;
                                    break;
                                }
                            }
                            else if( p != null ){
                                defval_flag = false	;
                                defval = null;
                                break;
                            }
                        }
                    }
                }
                string name = fi[u].Name;
                cai[u] = new CbnFieldInfo(FindFieldTypeNo(fi[u].FieldType), name, defval_flag, defval);
            }
            return cai;
        }
        /// <summary>
        ///  プロパティ情報の作成を行います。プロパティ情報の作成処理前に、プロパティ配列をソートします。
        /// </summary>
        /// <param name="t"></param>
        /// <returns>プロパティ情報</returns>
        private CbnFieldInfo[] MakeCbnPropertyInfo(Type t)
        {
            // Property counterpart of MakeCbnFieldInfo(Type), sorted the same way and never
            // marking a column as shared.
            PropertyInfo[] pi = t.GetProperties();
            CbnFieldInfo[] cfi = new CbnFieldInfo[pi.Length];
            if (pi.Length > 1)
            {
                SortPropertyInfo(pi, 0, pi.Length - 1, CbnFieldInfoType.CBN_FINFO_TYPE_PropertyInfo);
            }
            for (uint u = 0; u < pi.Length; u++)
            {
                string name = pi[u].Name;
                cfi[u] = new CbnFieldInfo(FindPropertyTypeNo(pi[u].PropertyType), name, false, null);
            }
            return cfi;
        }

        private CbnFieldInfo[] MakeCbnPropertyInfo(ArrayList tbl, bool recordCompress)
        {
            // Same detection as the field version, but through BindingFlags.GetProperty, so each
            // getter runs once per item here and again when records are written.
            Type subject = (Type)tbl[0].GetType();
            PropertyInfo[] pi = subject.GetProperties();
            CbnFieldInfo[] cfi = new CbnFieldInfo[pi.Length];
            if (pi.Length > 1)
            {
                SortPropertyInfo(pi, 0, pi.Length - 1, CbnFieldInfoType.CBN_FINFO_TYPE_PropertyInfo);
            }
            for (uint u = 0; u < pi.Length; u++)
            {
                bool defval_flag = false;
                object defval = null;
                if (tbl.Count > 1)
                {
                    if (recordCompress)
                    {
                        defval_flag = true;
                        defval = subject.InvokeMember(pi[u].Name, BindingFlags.GetProperty, null, tbl[0], null);
                        for (int i = 1; i < tbl.Count; i++)
                        {
                            object p = subject.InvokeMember(pi[u].Name, BindingFlags.GetProperty, null, tbl[i], null);
                            if (defval != null)
                            {
                                if (defval.Equals(p))
                                {
                                    continue;
                                }
                                else
                                {
                                    defval_flag = false;
                                    defval = null;
                                    break;
                                }
                            }
                            else if( p != null ){
                                defval_flag = false	;
                                defval = null;
                                break;
                            }
                        }
                    }
                }
                string name = pi[u].Name;
                cfi[u] = new CbnFieldInfo(FindPropertyTypeNo(pi[u].PropertyType), name, defval_flag, defval);
            }
            return cfi;
        }

        /// <summary>
        ///byte配列をストリームに書き込みます。
        /// </summary>
        /// <param name="stm"></param>
        /// <param name="bin"></param>
        private void WriteToStream(Stream stm, byte[] bin)
        {
            stm.Write(bin, 0, bin.Length);
        }

        private void WriteToStream(Stream stm, byte val)
        {
            stm.WriteByte(val);
        }

        private void WriteToStream(Stream stm, UInt16 val)
        {
            // High byte first: 0x1234 becomes 12 34.
            byte[] bin = new byte[2]{(byte)(val >> 8), (byte)val};
            stm.Write(bin, 0, 2);
        }

        private void WriteToStream(Stream stm, Int16 val)
        {
            // Same layout for signed values: -2 (0xFFFE) becomes FF FE.
            byte[] bin = new byte[2] { (byte)(val >> 8), (byte)val };
            stm.Write(bin, 0, 2);
        }

        private void WriteToStream(Stream stm, UInt32 val)
        {
            // BitConverter gives host byte order, so the reverse yields high byte first on a
            // little-endian host: 0x10 becomes 00 00 00 10.
            byte[] bin = BitConverter.GetBytes(val);
            Array.Reverse(bin);
            stm.Write(bin, 0, bin.Length);
        }

        private void WriteToStream(Stream stm, Int32 val)
        {
            // Shifts give high byte first on any host; each cast to byte keeps the low 8 bits.
            byte[] bin = new byte[4]{(byte)(val >> 24), (byte)(val >> 16), (byte)(val >> 8), (byte)val};
            stm.Write(bin, 0, 4);
        }

        private void WriteToStream(Stream stm, UInt64 val)
        {
            // Eight bytes, high byte first, by the same shift method.
            byte[] bin = new byte[8]
            {
                (byte)(val >> 56), 
                (byte)(val >> 48), 
                (byte)(val >> 40),
                (byte)(val >> 32),
                (byte)(val >> 24),
                (byte)(val >> 16), 
                (byte)(val >> 8), 
                (byte)val
            };
            stm.Write(bin, 0, 8);
        }

        private void WriteToStream(Stream stm, Int64 val)
        {
            byte[] bin = new byte[8] 
            {
                (byte)(val >> 56),
                (byte)(val >> 48), 
                (byte)(val >> 40), 
                (byte)(val >> 32), 
                (byte)(val >> 24), 
                (byte)(val >> 16), 
                (byte)(val >> 8), 
                (byte)val 
            };
            stm.Write(bin, 0, 8);
        }

        private void WriteToStream(Stream stm, float val)
        {
            // Writing BitConverter's bytes from last to first reverses host order, so a
            // little-endian host emits 1.0f as 3F 80 00 00.
            byte[] bin = BitConverter.GetBytes(val);
            for (int i = 0; i < 4; i++)
            {
                stm.Write(bin, 3 - i, 1);
            }
        }

        private void WriteToStream(Stream stm, double val)
        {
            // Same reversal over 8 bytes: 1.0 comes out as 3F F0 00 00 00 00 00 00.
            byte[] bin = BitConverter.GetBytes(val);
            for (int i = 0; i < 8; i++)
            {
                stm.Write(bin, 7 - i, 1);
            }
        }

        private void WriteToStream(Stream stm, Guid val)
        {
            // Guid bytes go out in ToByteArray order with no reversal, unlike the numeric
            // overloads.
            byte[] bin = val.ToByteArray();
            stm.Write(bin, 0, 16);
        }

        /// <summary>
        /// フィールドタイプに応じて値をストリームに書き込みます。
        /// </summary>
        /// <param name="stm"></param>
        /// <param name="obj"></param>
        /// <param name="ftno"></param>
        
        private void WriteToStream(Stream stm, object obj, CbnFieldTypeNo ftno)
        {
            // Unboxing casts such as (UInt16)obj need the boxed value to be exactly the type
            // paired with ftno, or InvalidCastException is thrown; a null numeric value throws
            // NullReferenceException.
            UInt32 offset, size;
            byte[] cnt;
            FileInfo cfi;

            switch (ftno)
            {
                case CbnFieldTypeNo.CBN_FTYPE_Uint8:
                    WriteToStream(stm, (Byte)obj);
                    return;

                case CbnFieldTypeNo.CBN_FTYPE_Sint8:
                    WriteToStream(stm, (Byte)obj);
                    return;

                case CbnFieldTypeNo.CBN_FTYPE_Uint16:
                    WriteToStream(stm, (UInt16)obj);
                    return;

                case CbnFieldTypeNo.CBN_FTYPE_Sint16:
                    WriteToStream(stm, (Int16)obj);
                    return;

                case CbnFieldTypeNo.CBN_FTYPE_Uint32:
                    WriteToStream(stm, (UInt32)obj);
                    return;

                case CbnFieldTypeNo.CBN_FTYPE_Sint32:
                    WriteToStream(stm, (Int32)obj);
                    return;

                case CbnFieldTypeNo.CBN_FTYPE_Uint64:
                    WriteToStream(stm, (UInt64)obj);
                    return;

                case CbnFieldTypeNo.CBN_FTYPE_Sint64:
                    WriteToStream(stm, (Int64)obj);
                    return;

                case CbnFieldTypeNo.CBN_FTYPE_Float32:
                    WriteToStream(stm, (float)obj);
                    return;

                case CbnFieldTypeNo.CBN_FTYPE_Float64:
                    WriteToStream(stm, (double)obj);
                    return;

                case CbnFieldTypeNo.CBN_FTYPE_String:
                    // A null string is stored as offset 0; any other string is added to str_pool
                    // and its offset is written as 4 bytes.
                    if (obj == null)
                    {
                    offset = 0;
                    }
                    else
                    {
                     offset = str_pool.PutString((string)obj);
                    }
                    WriteToStream(stm, offset);
                    return;

                case CbnFieldTypeNo.CBN_FTYPE_VLData:
                    // A null variable-length value writes 8 zero bytes: offset 0, length 0.
                    if (obj == null)
                    {
                        offset = 0;
                        size = 0;
                        WriteToStream(stm, offset);
                        WriteToStream(stm, size);
                        return;
                    }
                    if (obj is byte[])
                    {
                        // The array goes into vld_pool; the record holds its pool offset and byte
                        // length.
                        cnt = (byte[])obj;
                        offset = vld_pool.PutData(cnt);
                        size = (uint)cnt.Length;
                        WriteToStream(stm, offset);
                        WriteToStream(stm, size);
                        return;
                    }
                    if (obj is FileInfo)
                    {
                        cfi = (FileInfo)obj;
                        // The pool receives the file, and the record holds its offset and the file
                        // length cut to its low 32 bits.
                        offset = vld_pool.PutData(cfi);
                        WriteToStream(stm, offset);
                        WriteToStream(stm, (uint)cfi.Length);
                        return;
                    }
                    break;

                case CbnFieldTypeNo.CBN_FTYPE_Uint128:
                    WriteToStream(stm, (Guid)obj);
                    return;
                default:
                    // Reached for Undef or any number not handled above.
                    throw new Exception("CBN：サポートされていない型の値がレコードに記録されていました\r\n" + obj.ToString());
            }
        }

        
        /// <summary>
        /// バイナリファイルの作成を行います。バイナリの作成を終えたら、
        /// バイナリのヘッダ部を作り、ファイルにその情報を記録してバイナリを返します。
        /// </summary>
        /// <param name="tbl"></param>
        /// <param name="nrec"></param>
        /// <param name="recordCompress"></param>
        /// <param name="encode"></param>
        /// <returns></returns>
        public byte[] MakeBinary(ArrayList tbl, int nrec, bool recordCompress, string encode)
        {
            // Passes the current VldAlign to the pool before anything is added to it in this call.
            vld_pool.VldAlign = vldAlign;
            MemoryStream ms = new MemoryStream();
            CbnFieldInfo[] cfi, cpi;
            // Descriptors come first because the header's record size depends on which columns are
            // shared.
            cfi = MakeCbnFieldInfo(tbl,recordCompress);
            cpi = MakeCbnPropertyInfo(tbl,recordCompress);
            // The offsets below, measured from byte 8, and the 24-byte rewrite assume this tag
            // encodes to four bytes, as ASCII does in UTF-8.
            byte[] u = encstr.GetBytes("@UTF");
            uint total_size = 0;
            UInt16 data_offset = 0;
            byte version = 0;
            byte encoding = 0;
            uint string_pool = 0;
            uint vld_pool_offset = 0;

            // First-pass header: total size, version, encoding and the three offsets are written
            // as zero placeholders so the following sections land at their final positions.
            WriteToStream(ms, u);
            WriteToStream(ms, total_size);
            WriteToStream(ms, version);
            WriteToStream(ms, encoding);
            WriteToStream(ms, data_offset);
            WriteToStream(ms, string_pool);
            WriteToStream(ms, vld_pool_offset);
            WriteToStream(ms, str_pool.PutString(table_name));
            //プロパティ情報記録
            UInt16 num_field = GetNumField(tbl[0].GetType());
            UInt16 num_property = GetNumProperty(tbl[0].GetType());
            // Column count, record size in bytes, then nrec as a 4-byte Int32.
            WriteToStream(ms, (UInt16)(num_field + num_property));
            UInt16 fieldsize = CalcFieldRecordSize(tbl[0].GetType(), cfi);
            fieldsize += CalcPropertyRecordSize(tbl[0].GetType(), cpi);
            WriteToStream(ms, fieldsize);
            WriteToStream(ms, nrec);
            //レコード情報記録
            //フィールド情報記録
            for (uint i = 0; i < num_field; i++)
            {
                // Each descriptor is one byte of type number and flags, then the name's
                // string-pool offset, then, only for a shared column, its value encoded as in a
                // record.
                byte v = 0;
                v |= (byte)(cfi[i].ftno);
                if (cfi[i].fld_name != null)
                {
                    v |= (byte)CbnFieldFlagDef.CBN_FFLAG_NAME;
                }
                if (cfi[i].defval_flag)
                {
                    v |= (byte)CbnFieldFlagDef.CBN_FFLAG_DEFVAL;
                }
                else
                {
                    v |= (byte)CbnFieldFlagDef.CBN_FFLAG_RECORD;
                }
                WriteToStream(ms, v);
                if (cfi[i].fld_name != null)
                {
                    WriteToStream(ms, str_pool.PutString(cfi[i].fld_name));
                }
                if (cfi[i].defval_flag)
                {
                    WriteToStream(ms, cfi[i].defval, cfi[i].ftno);
                }
            }
            //プロパティ情報記録
            for (uint i = 0; i < num_property; i++)
            {
                // Property descriptors follow all field descriptors, matching the order the record
                // loop writes values.
                byte v = 0;
                v |= (byte)(cpi[i].ftno);
                if (cpi[i].fld_name != null)
                {
                    v |= (byte)CbnFieldFlagDef.CBN_FFLAG_NAME;
                }
                if (cpi[i].defval_flag)
                {
                    v |= (byte)CbnFieldFlagDef.CBN_FFLAG_DEFVAL;
                }
                else
                {
                    v |= (byte)CbnFieldFlagDef.CBN_FFLAG_RECORD;
                }
                WriteToStream(ms, v);
                if (cpi[i].fld_name != null)
                {
                    WriteToStream(ms, str_pool.PutString(cpi[i].fld_name));
                }
                if (cpi[i].defval_flag)
                {
                    WriteToStream(ms, cpi[i].defval, cpi[i].ftno);
                }
            }
            // Start of the records, measured from byte 8; the UInt16 cast keeps only the low 16
            // bits, so a position beyond 65543 wraps.
            data_offset = (UInt16)(ms.Position - 8);
            //ストリームに記録
            for (int i = 0; i < nrec; i++)
            {
                //フィールド記録
                for (int j = 0; j < num_field; j++)
                {
                    //レコード圧縮しているとき定数値のフィールドは出力しない。
                    if (!cfi[j].defval_flag)
                    {
                        // Records 0 to nrec - 1 are taken from tbl, so nrec larger than tbl.Count
                        // throws; each value is read by name on the item's own type and encoded by
                        // the column's type number.
                        Type st = tbl[i].GetType();
                        object candi = st.InvokeMember(cfi[j].fld_name, BindingFlags.GetField, null, tbl[i], null);
                        WriteToStream(ms, candi, cfi[j].ftno);
                    }
                }
                //プロパティ記録
                for (int j = 0; j < num_property; j++)
                {
                    //レコード圧縮しているとき定数値のフィールドは出力しない。
                    if (!cpi[j].defval_flag)
                    {
                        Type st = tbl[i].GetType();
                        object candi = st.InvokeMember(cpi[j].fld_name, BindingFlags.GetProperty, null, tbl[i], null);
                        WriteToStream(ms, candi, cpi[j].ftno);
                    }
                }
            }
            // The string pool follows the records directly; its offset is measured from byte 8
            // like the others.
            string_pool = (uint)(ms.Position - 8);
            str_pool.WriteBinary(ms);

            // Pads with zero bytes to a multiple of VldAlign before the data pool; the default 1
            // adds none, and 0 makes the modulo throw DivideByZeroException.
            while (ms.Position % vldAlign != 0)
            {
                WriteToStream(ms, (byte)0);
            }
            vld_pool_offset = (uint)(ms.Position - 8);
            vld_pool.WriteBinary(ms);
            // The body ends on a 4-byte boundary.
            while (ms.Position % 4 != 0)
            {
                WriteToStream(ms, (byte)0);
            }

            // total_size leaves out the 8 bytes of tag and size field.
            total_size = (uint)(ms.Position - 8);
            // GetBuffer returns the internal array, which may be longer than Position; only the
            // written part is copied below.
            byte[] todati = ms.GetBuffer();
            // Example: Position 100 with SizeAlign 32 gives padsize 32 - 4 = 28, so the output
            // array is 128 bytes.
            long padsize = SizeAlign != 0 ? SizeAlign - ((ms.Position) % (SizeAlign)) : 0;
            //データサイズを確定する。
            byte[] baos = new byte[ms.Position + padsize];

            // Stays 0 and fills the last four of the 24 rewritten header bytes.
            int ex_header_size = 0;
            // A MemoryStream over a fixed array cannot grow, so the rewrite, the copy and the
            // padding must fit in baos.
            MemoryStream baosos = new MemoryStream(baos);
            //UTF8 識別検査
            if (0 == encode.CompareTo("utf-8"))
            {
                //utf8対応
                encoding = 1;
            }

            //　各レコードのアドレスが確定しているのでペイロードサイズを求めてからヘッダーのペイロードサイズを修正
            WriteToStream(baosos, u);
            // Final header with real values; the encoding byte is 1 only when encode compares
            // equal to the lowercase text "utf-8", else 0, independent of the Encoding chosen in
            // the constructor.
            WriteToStream(baosos, total_size);
            WriteToStream(baosos, version);
            WriteToStream(baosos, encoding);
            WriteToStream(baosos, data_offset);
            WriteToStream(baosos, string_pool);
            WriteToStream(baosos, vld_pool_offset);
            WriteToStream(baosos, ex_header_size);
            // Copies the first-pass bytes from offset 24 to the end of the data, ms.Position - 24
            // bytes, behind the new header.
            baosos.Write(todati, (int)baosos.Position, (int)(baos.Length - (int)baosos.Position - padsize));
            // Zero bytes fill from the end of the data up to the next SizeAlign boundary inside
            // baos.
            if (SizeAlign != 0)
            {
                while (0 != baosos.Position % (SizeAlign))
                {
                    WriteToStream(baosos, (byte)0);
                }
            }
            return baos;
        }
        
        /// <summary>
        /// バイナリファイルを作って、ファイルに出力します。
        /// </summary>
        /// <param name="tbl"></param>
        /// <param name="nrec"></param>
        /// <param name="file_path"></param>
        /// <param name="encode"></param>
        /// <returns></returns>
        public bool MakeBinaryFile(ArrayList tbl, int nrec, string file_path, string encode)
        {
            //ファイルのディレクトリを作る
            if (file_path != Path.GetFileName(file_path))
            {
                // Creates the directory part only when file_path is more than a bare file name; an
                // existing directory is left as is.
                Directory.CreateDirectory(Path.GetDirectoryName(file_path));
            }

            // FileMode.Create replaces any existing file.
            FileStream fs = new FileStream(file_path, FileMode.Create);

            vld_pool.VldAlign = vldAlign;
            CbnFieldInfo[] cfi, cpi;
            // The Type-based descriptors never mark a column as shared, so unlike MakeBinary every
            // column goes into every record.
            cfi = MakeCbnFieldInfo(tbl[0].GetType());
            cpi = MakeCbnPropertyInfo(tbl[0].GetType());

            byte[] u = encstr.GetBytes("@UTF");
            uint total_size = 0;
            UInt16 data_offset = 0;
            byte version = 0;
            byte encoding = 0;
            uint string_pool = 0;
            uint vld_pool_offset = 0;

            WriteToStream(fs, u);
            WriteToStream(fs, total_size);
            WriteToStream(fs, version);
            WriteToStream(fs, encoding);
            WriteToStream(fs, data_offset);
            WriteToStream(fs, string_pool);
            WriteToStream(fs, vld_pool_offset);
            WriteToStream(fs, str_pool.PutString(table_name));
            //プロパティ情報記録
            UInt16 num_field = GetNumField(tbl[0].GetType());
            UInt16 num_property = GetNumProperty(tbl[0].GetType());
            WriteToStream(fs, (UInt16)(num_field + num_property));
            UInt16 fieldsize = CalcFieldRecordSize(tbl[0].GetType(), cfi);
            fieldsize += CalcPropertyRecordSize(tbl[0].GetType(), cpi);
            WriteToStream(fs, fieldsize);
            WriteToStream(fs, nrec);
            //レコード情報記録
            //フィールド情報記録
            for (uint i = 0; i < num_field; i++)
            {
                byte v = 0;
                v |= (byte)(cfi[i].ftno);
                if (cfi[i].fld_name != null)
                {
                    v |= (byte)CbnFieldFlagDef.CBN_FFLAG_NAME;
                }
                if (cfi[i].defval_flag)
                {
                    v |= (byte)CbnFieldFlagDef.CBN_FFLAG_DEFVAL;
                }
                else
                {
                    v |= (byte)CbnFieldFlagDef.CBN_FFLAG_RECORD;
                }
                WriteToStream(fs, v);
                if (cfi[i].fld_name != null)
                {
                    WriteToStream(fs, str_pool.PutString(cfi[i].fld_name));
                }
                if (cfi[i].defval_flag)
                {
                    WriteToStream(fs, cfi[i].defval, cfi[i].ftno);
                }
            }
            //プロパティ情報記録
            for (uint i = 0; i < num_property; i++)
            {
                byte v = 0;
                v |= (byte)(cpi[i].ftno);
                if (cpi[i].fld_name != null)
                {
                    v |= (byte)CbnFieldFlagDef.CBN_FFLAG_NAME;
                }
                if (cpi[i].defval_flag)
                {
                    v |= (byte)CbnFieldFlagDef.CBN_FFLAG_DEFVAL;
                }
                else
                {
                    v |= (byte)CbnFieldFlagDef.CBN_FFLAG_RECORD;
                }
                WriteToStream(fs, v);
                if (cpi[i].fld_name != null)
                {
                    WriteToStream(fs, str_pool.PutString(cpi[i].fld_name));
                }
                if (cpi[i].defval_flag)
                {
                    WriteToStream(fs, cpi[i].defval, cpi[i].ftno);
                }
            }
            // Start of the records, from byte 8, cut to 16 bits as in MakeBinary.
            data_offset = (UInt16)(fs.Position - 8);
            //ストリームに記録
            for (int i = 0; i < nrec; i++)
            {
                //フィールド記録
                for (int j = 0; j < num_field; j++)
                {
                        // No shared-column check here: each field value is written in every
                        // record.
                        Type st = tbl[i].GetType();
                        object candi = st.InvokeMember(cfi[j].fld_name, BindingFlags.GetField, null, tbl[i], null);
                        WriteToStream(fs, candi, cfi[j].ftno);
                }
                //プロパティ記録
                for (int j = 0; j < num_property; j++)
                {
                        Type st = tbl[i].GetType();
                        object candi = st.InvokeMember(cpi[j].fld_name, BindingFlags.GetProperty, null, tbl[i], null);
                        WriteToStream(fs, candi, cpi[j].ftno);
                }
            }
            // Same pool and padding layout as MakeBinary, written straight to the file.
            string_pool = (uint)(fs.Position - 8);
            str_pool.WriteBinary(fs);

            // VldAlign must be at least 1, as in MakeBinary.
            while (fs.Position % vldAlign != 0)
            {
                WriteToStream(fs, (byte)0);
            }
            vld_pool_offset = (uint)(fs.Position - 8);
            vld_pool.WriteBinary(fs);
            while (fs.Position % 4 != 0)
            {
                WriteToStream(fs, (byte)0);
            }

            total_size = (uint)(fs.Position - 8);

            //データサイズを確定する。
            long total = fs.Position;
            int ex_header_size = 0;
            //UTF8 識別検査
            if (0 == encode.CompareTo("utf-8"))
            {
                //utf8対応
                encoding = 1;
            }

            //　各レコードのアドレスが確定しているのでペイロードサイズを求めてからヘッダーのペイロードサイズを修正
            fs.Seek(0, SeekOrigin.Begin);

            // Seeks to the start and overwrites the first 24 bytes with the real sizes and
            // offsets.
            WriteToStream(fs, u);
            WriteToStream(fs, total_size);
            WriteToStream(fs, version);
            WriteToStream(fs, encoding);
            WriteToStream(fs, data_offset);
            WriteToStream(fs, string_pool);
            WriteToStream(fs, vld_pool_offset);
            WriteToStream(fs, ex_header_size);
            // Returns to the end of the data so SizeAlign padding is appended after it rather than
            // over the records.
            fs.Seek(total, SeekOrigin.Begin);
            // With SizeAlign 32 and the data ending at byte 100, 28 zero bytes bring the file to
            // 128.
            if (SizeAlign != 0)
            {
                while (0 != fs.Position % (SizeAlign))
                {
                    WriteToStream(fs, (byte)0);
                }
            }

            // Closing flushes buffered bytes to disk; reaching this point returns true, and
            // failures surface as exceptions.
            fs.Close();
            return true;
        }

        /// <summary>
        /// StringPool型のオブジェクト代入
        /// </summary>
        private StringPool str_pool;
        /// <summary>
        /// フィールド・プロパティのメタ定義
        /// </summary>
        private Cbn.CbnFieldMetaDef[] cfmdef;
        /// <summary>
        /// Property lookups use this separate table with the same entries as cfmdef.
        /// </summary>
        private Cbn.CbnFieldMetaDef[] cpmdef;

        /// <summary>
        /// Alignment for the start of the vld pool; must be 1 or more.
        /// </summary>
        private int vldAlign = 1;
        public int VldAlign
        {
            get { return vldAlign; }
            set { vldAlign = value; }
        }

        private System.Text.Encoding encstr = Encoding.GetEncoding("utf-8");

        //VLPool型のオブジェクト準備
        private VldPool vld_pool = new VldPool();

        /// <summary>
        /// Added to str_pool while the header is written, so it must be set before MakeBinary or
        /// MakeBinaryFile to change the stored name.
        /// </summary>
        public string table_name = "New Table";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Cbn()
        {
            // Field and property lookups get separate but identical tables.
            this.cfmdef = InitMetaDef();
            this.cpmdef = InitMetaDef();
            encstr = Encoding.GetEncoding("utf-8");
            str_pool = new StringPool();
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="encode"></param>
        public Cbn(string encode)
        {
            this.cfmdef = InitMetaDef();
            this.cpmdef = InitMetaDef();
            // Encoding.GetEncoding throws ArgumentException for an unknown name; the same name is
            // passed on to StringPool.
            encstr = Encoding.GetEncoding(encode);
            str_pool = new StringPool(encode);
        }
    }
}
