/*
 * Holds one header record as sixty-four properties, each over its own private field and each
 * tagged with a CbnIndex number. The numbers run from 0 to 63 in declaration order with no gaps or
 * repeats. The class itself is tagged AcCdgnTable("Header"). No member reads or combines fields:
 * every getter returns its field and every setter stores the value as given, with no range, length
 * or null check. Any agreement between sizes, counts and tables is therefore up to the code that
 * fills the object. Most tables are raw byte arrays that start null, and most scalars start at
 * zero unless an initializer gives another value.
 */
using System;
using System.IO;
using VellaNia.BrireRen.Utilities;

namespace VellaNia.Adx2.CodeGenerator
{
    [AcCdgnTable("Header")]
    public class AcCdgnAcbHeader
    {
        #region CBN_INDEX(0)
        /// <summary>
        /// A plain uint starting at 0. Nothing here compares it with an expected value, so a header
        /// filled with any identifier is kept as is, including one left at 0.
        /// </summary>
        private uint fileIdentifier = 0;

        /// <summary>
        /// ファイル識別子
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(0)]
        public uint FileIdentifier
        {
            get { return this.fileIdentifier; }
            set { this.fileIdentifier = value; }
        }
        #endregion
        #region CBN_INDEX(1)
        /// <summary>
        /// A uint, so it can hold 0 to 4,294,967,295. It is not computed from the byte arrays below
        /// and does not change when they are replaced, so it has to be set again after the tables
        /// reach their final size.
        /// </summary>
        private uint size = 0;

        /// <summary>
        /// サイズ
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(1)]
        public uint Size
        {
            get { return this.size; }
            set { this.size = value; }
        }
        #endregion
        #region CBN_INDEX(2)
        /// <summary>
        /// Unlike FileIdentifier and Size, which start at 0, this field starts at a fixed constant.
        /// A new header already carries a version unless Version is assigned. The constant is
        /// stored as a single uint.
        /// </summary>
        private uint version = 0x01290200;
        /// <summary>
        /// バージョン
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(2)]
        public uint Version
        {
            get { return this.version; }
            set { this.version = value; }
        }
        #endregion
        #region CBN_INDEX(3)
        /// <summary>
        /// Type and Target are single bytes, so each holds 0 to 255. An int passed in needs an
        /// explicit cast, and in an unchecked context that cast wraps: 256 becomes 0 and 300
        /// becomes 44.
        /// </summary>
        private byte type = 0;
        /// <summary>
        /// 種別
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(3)]
        public byte Type
        {
            get { return this.type; }
            set { this.type = value; }
        }
        #endregion
        #region CBN_INDEX(4)
        /// <summary>
        /// Target is stored independently of Type. Setting one never resets or checks the other,
        /// and both start at 0.
        /// </summary>
        private byte target = 0;

        /// <summary>
        /// ターゲット
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(4)]
        public byte Target
        {
            get { return this.target; }
            set { this.target = value; }
        }
        #endregion
        #region CBN_INDEX(5)
        /// <summary>
        /// Starts null, like every byte[] field in this class except AcbGuid. The setter does not
        /// check length, so a hash of any size, or null, is stored.
        /// </summary>
        private byte[] acfMd5Hash = null;
        /// <summary>
        /// ACFのMD5ハッシュ値
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(5)]
        public byte[] AcfMd5Hash
        {
            get { return this.acfMd5Hash; }
            set { this.acfMd5Hash = value; }
        }
        #endregion
        #region CBN_INDEX(6)
        /// <summary>
        /// A byte that starts at 0. Nothing limits it to 0 or 1, so any value from 0 to 255 is kept
        /// unchanged.
        /// </summary>
        private byte categoryExtension = 0;
        /// <summary>
        /// カテゴリ拡張フラグ
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(6)]
        public byte CategoryExtension
        {
            get { return this.categoryExtension; }
            set { this.categoryExtension = value; }
        }
        #endregion
        #region CBN_INDEX(7)
        /// <summary>
        /// This is the first of the byte[] properties at indices 7 to 20, each of which holds an
        /// opaque block. The class never parses them, and the getter returns the same array
        /// instance, so changing its elements changes this header's data without going through the
        /// setter.
        /// </summary>
        private byte[] cueTable = null;
        /// <summary>
        /// ACBキューテーブル
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(7)]
        public byte[] CueTable
        {
            get { return this.cueTable; }
            set { this.cueTable = value; }
        }
        #endregion
        #region CBN_INDEX(8)
        /// <summary>
        /// A byte[] like its neighbours. Its contents are held as given, and nothing here converts
        /// them into names or positions.
        /// </summary>
        private byte[] cueNameTable = null;
        /// <summary>
        /// キュー名テーブルオフセット
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(8)]
        public byte[] CueNameTable
        {
            get { return this.cueNameTable; }
            set { this.cueNameTable = value; }
        }
        #endregion
        #region CBN_INDEX(9)
        private byte[] waveformTable = null;
        /// <summary>
        /// 波形情報テーブル
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(9)]
        public byte[] WaveformTable
        {
            get { return this.waveformTable; }
            set { this.waveformTable = value; }
        }
        #endregion
        #region CBN_INDEX(10)
        /// <summary>
        /// AisacTable, GraphTable and GlobalAisacReferenceTable at indices 10 to 12 are separate
        /// arrays. Replacing one leaves the others unchanged, and nothing checks their lengths
        /// against each other.
        /// </summary>
        private byte[] aisacTable = null;
        /// <summary>
        /// AISACコントロールテーブルデータオフセット
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(10)]
        public byte[] AisacTable
        {
            get { return this.aisacTable; }
            set { this.aisacTable = value; }
        }
        #endregion
        #region CBN_INDEX(11)
        private byte[] graphTable = null;
        /// <summary>
        /// グラフテーブルデータオフセット
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(11)]
        public byte[] GraphTable
        {
            get { return this.graphTable; }
            set { this.graphTable = value; }
        }
        #endregion
        #region CBN_INDEX(12)
        private byte[] globalAisacReferenceTable = null;
        /// <summary>
        /// グローバルAISAC参照テーブル
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(12)]
        public byte[] GlobalAisacReferenceTable
        {
            get { return this.globalAisacReferenceTable; }
            set { this.globalAisacReferenceTable = value; }
        }
        #endregion
        #region CBN_INDEX(13)
        /// <summary>
        /// AisacNameTable at 13 and AisacControlNameTable at 18 are unrelated fields here. Neither
        /// is filled or checked from the other.
        /// </summary>
        private byte[] aisacNameTable = null;
        /// <summary>
        /// AISAC名テーブル
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(13)]
        public byte[] AisacNameTable
        {
            get { return this.aisacNameTable; }
            set { this.aisacNameTable = value; }
        }
        #endregion
        #region CBN_INDEX(14)
        private byte[] synthTable = null;
        /// <summary>
        /// シンセサイズテーブル
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(14)]
        public byte[] SynthTable
        {
            get { return this.synthTable; }
            set { this.synthTable = value; }
        }
        #endregion
        #region CBN_INDEX(15)
        /// <summary>
        /// SeqCommandTable, TrackTable and SequenceTable at indices 15 to 17 start null and are
        /// assigned one by one. A header can hold any mix of null and non-null tables.
        /// </summary>
        private byte[] seqCommandTable = null;
        /// <summary>
        /// シーケンスコマンドオフセット
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(15)]
        public byte[] SeqCommandTable
        {
            get { return this.seqCommandTable; }
            set { this.seqCommandTable = value; }
        }
        #endregion
        #region CBN_INDEX(16)
        private byte[] trackTable = null;
        /// <summary>
        /// トラックテーブルオフセット
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(16)]
        public byte[] TrackTable
        {
            get { return this.trackTable; }
            set { this.trackTable = value; }
        }
        #endregion
        #region CBN_INDEX(17)
        private byte[] sequenceTable = null;
        /// <summary>
        /// シーケンステーブルオフセット
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(17)]
        public byte[] SequenceTable
        {
            get { return this.sequenceTable; }
            set { this.sequenceTable = value; }
        }
        #endregion
        #region CBN_INDEX(18)
        private byte[] aisacControlNameTable = null;
        /// <summary>
        /// AISACコントロール名テーブルオフセット
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(18)]
        public byte[] AisacControlNameTable
        {
            get { return this.aisacControlNameTable; }
            set { this.aisacControlNameTable = value; }
        }
        #endregion
        #region CBN_INDEX(19)
        private byte[] autoModulationTable = null;
        /// <summary>
        /// AutoModulationテーブル
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(19)]
        public byte[] AutoModulationTable
        {
            get { return this.autoModulationTable; }
            set { this.autoModulationTable = value; }
        }
        #endregion
        #region CBN_INDEX(20)
        /// <summary>
        /// Index 20. A separate field with the nearly identical name StreamAwbTocWork_Old sits at
        /// index 28, and StreamAwbTocWork sits at 62. When editing, match by CbnIndex rather than
        /// by name.
        /// </summary>
        private byte[] streamAwbTocWorkOld = null;
        /// <summary>
        /// (廃止)ストリーミングAWB(Bank分)
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(20)]
        public byte[] StreamAwbTocWorkOld
        {
            get { return this.streamAwbTocWorkOld; }
            set { this.streamAwbTocWorkOld = value; }
        }
        #endregion
        #region CBN_INDEX(21)
        /// <summary>
        /// The only property typed as a System.IO.FileInfo instead of raw data. It starts null, and
        /// only the reference is stored, so assigning it neither opens the file nor checks that it
        /// exists.
        /// </summary>
        private FileInfo awbFile = null;
        /// <summary>
        /// 参照AWBファイル
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(21)]
        public FileInfo AwbFile
        {
            get { return this.awbFile; }
            set { this.awbFile = value; }
        }
        #endregion
        #region CBN_INDEX(22)
        /// <summary>
        /// Starts with a newline character followed by the text shown. It is not built from the
        /// Version field, so changing Version leaves this string as it was.
        /// </summary>
        private String versionString = "\nACB Format/";
        /// <summary>
        /// バージョン文字列
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(22)]
        public string VersionString
        {
            get { return this.versionString; }
            set { this.versionString = value; }
        }
        #endregion
        #region CBN_INDEX(23)
        /// <summary>
        /// Starts null. Its length is not compared with NumCueLimitListWorks, NumCueLimitNodeWorks
        /// or NumCueLimit.
        /// </summary>
        private byte[] cueLimitWorkTable = null;
        /// <summary>
        /// CueLimitWorkテーブル
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(23)]
        public byte[] CueLimitWorkTable
        {
            get { return this.cueLimitWorkTable; }
            set { this.cueLimitWorkTable = value; }
        }
        #endregion
        #region CBN_INDEX(24)
        /// <summary>
        /// NumCueLimitListWorks and NumCueLimitNodeWorks are UInt16, so each holds 0 to 65535.
        /// Neither is derived from CueLimitWorkTable's length, so the caller keeps them in step.
        /// </summary>
        private UInt16 numCueLimitListWorks = 0;
        /// <summary>
        /// CueLimitListWorkの数
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(24)]
        public UInt16 NumCueLimitListWorks
        {
            get { return this.numCueLimitListWorks; }
            set { this.numCueLimitListWorks = value; }
        }
        #endregion
        #region CBN_INDEX(25)
        private UInt16 numCueLimitNodeWorks = 0;
        /// <summary>
        /// CueLimitNodeWorkの数
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(25)]
        public UInt16 NumCueLimitNodeWorks
        {
            get { return this.numCueLimitNodeWorks; }
            set { this.numCueLimitNodeWorks = value; }
        }
        #endregion
        #region CBN_INDEX(26)
        /// <summary>
        /// The only byte[] field given an array up front: each new header allocates its own
        /// 16-element array. The setter replaces it without checking length, so a 15- or 17-byte
        /// array, or null, is accepted. The getter returns the live array, not a copy.
        /// </summary>
        private byte[] acbGuid = new byte[16];
        /// <summary>
        /// AcbのGUID(Ver.2.01.02以前では不定な値)
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(26)]
        public byte[] AcbGuid
        {
            get { return this.acbGuid; }
            set { this.acbGuid = value; }
        }
        #endregion
        #region CBN_INDEX(27)
        /// <summary>
        /// Starts null. It is not computed from StreamAwbTocWork or StreamAwbAfs2Header, so
        /// replacing those arrays leaves this value as it was.
        /// </summary>
        private byte[] streamAwbHash = null;
        /// <summary>
        /// ストリーミングAWB(Bank分)のHash
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(27)]
        public byte[] StreamAwbHash
        {
            get { return this.streamAwbHash; }
            set { this.streamAwbHash = value; }
        }
        #endregion
        #region CBN_INDEX(28)
        /// <summary>
        /// Index 28; see index 20 for the similarly named field. The two are independent, and
        /// setting one does not affect the other.
        /// </summary>
        private byte[] streamAwbTocWork_Old = null;
        /// <summary>
        /// (廃止)ストリーミングAWB(TOC)
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(28)]
        public byte[] StreamAwbTocWork_Old
        {
            get { return this.streamAwbTocWork_Old; }
            set { this.streamAwbTocWork_Old = value; }
        }
        #endregion
        #region CBN_INDEX(29)
        /// <summary>
        /// The only float in the header. It starts at 1 rather than 0, and any float, including a
        /// negative value or NaN, is stored unchanged.
        /// </summary>
        private float acbVolume = 1f;
        /// <summary>
        /// ACBボリューム
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(29)]
        public float AcbVolume
        {
            get { return this.acbVolume; }
            set { this.acbVolume = value; }
        }
        #endregion
        #region CBN_INDEX(30)
        /// <summary>
        /// StringValueTable and OutsideLinkTable at indices 30 and 31 start null and are replaced
        /// as whole arrays.
        /// </summary>
        private byte[] stringValueTable = null;
        /// <summary>
        /// <strVal>テーブル
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(30)]
        public byte[] StringValueTable
        {
            get { return this.stringValueTable; }
            set { this.stringValueTable = value; }
        }
        #endregion
        #region CBN_INDEX(31)
        private byte[] outsideLinkTable = null;
        /// <summary>
        /// 外部リンクテーブル
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(31)]
        public byte[] OutsideLinkTable
        {
            get { return this.outsideLinkTable; }
            set { this.outsideLinkTable = value; }
        }
        #endregion
        #region CBN_INDEX(32)
        /// <summary>
        /// BlockSequenceTable at 32 and BlockTable at 33 are separate arrays. Nothing links their
        /// sizes or requires one to be set when the other is.
        /// </summary>
        private byte[] blockSequenceTable = null;
        /// <summary>
        /// Blockシーケンステーブル
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(32)]
        public byte[] BlockSequenceTable
        {
            get { return this.blockSequenceTable; }
            set { this.blockSequenceTable = value; }
        }
        #endregion
        #region CBN_INDEX(33)
        private byte[] blockTable = null;
        /// <summary>
        /// Blockテーブル
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(33)]
        public byte[] BlockTable
        {
            get { return this.blockTable; }
            set { this.blockTable = value; }
        }
        #endregion
        #region CBN_INDEX(34)
        /// <summary>
        /// Starts as an empty string rather than null, but the setter accepts null. Code reading
        /// Name cannot rely on a non-null value once it has been assigned.
        /// </summary>
        private String name = String.Empty;
        /// <summary>
        /// Acb名
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(34)]
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }
        #endregion
        #region CBN_INDEX(35)
        /// <summary>
        /// A single byte, 0 to 255. It is stored apart from Name and VersionString and does not
        /// change how either string is held in this object.
        /// </summary>
        private byte characterEncodingType = 0;
        /// <summary>
        /// 文字エンコード種別
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(35)]
        public byte CharacterEncodingType
        {
            get { return this.characterEncodingType; }
            set { this.characterEncodingType = value; }
        }
        #endregion
        #region CBN_INDEX(36)
        /// <summary>
        /// EventTable through BeatSyncInfoTable, at indices 36 to 40, are byte[] fields that start
        /// null, and each can be replaced on its own.
        /// </summary>
        private byte[] eventTable = null;
        /// <summary>
        /// AIOイベントポイント情報テーブル
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(36)]
        public byte[] EventTable
        {
            get { return this.eventTable; }
            set { this.eventTable = value; }
        }
        #endregion
        #region CBN_INDEX(37)
        private byte[] actionTrackTable = null;
        /// <summary>
        /// AIOアクショントラック情報テーブル
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(37)]
        public byte[] ActionTrackTable
        {
            get { return this.actionTrackTable; }
            set { this.actionTrackTable = value; }
        }
        #endregion
        #region CBN_INDEX(38)
        private byte[] acfReferenceTable = null;
        /// <summary>
        /// ACF参照テーブル
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(38)]
        public byte[] AcfReferenceTable
        {
            get { return this.acfReferenceTable; }
            set { this.acfReferenceTable = value; }
        }
        #endregion
        #region CBN_INDEX(39)
        private byte[] waveformExtensionDataTable = null;
        /// <summary>
        /// 波形情報拡張テーブル
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(39)]
        public byte[] WaveformExtensionDataTable
        {
            get { return this.waveformExtensionDataTable; }
            set { this.waveformExtensionDataTable = value; }
        }
        #endregion
        #region CBN_INDEX(40)
        private byte[] beatSyncInfoTable = null;
        /// <summary>
        /// BeatSync情報テーブル
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(40)]
        public byte[] BeatSyncInfoTable
        {
            get { return this.beatSyncInfoTable; }
            set { this.beatSyncInfoTable = value; }
        }
        #endregion
        #region CBN_INDEX(41)
        /// <summary>
        /// Starts at 0xFF, the largest byte value, while every other byte field in the header
        /// starts at 0. A header that never assigns CuePriorityType therefore carries 0xFF, not 0.
        /// </summary>
        private byte cuePriorityType = 0xFF;
        /// <summary>
        /// Cue優先度種別
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(41)]
        public byte CuePriorityType
        {
            get { return this.cuePriorityType; }
            set { this.cuePriorityType = value; }
        }
        #endregion
        #region CBN_INDEX(42)
        /// <summary>
        /// Declared with the ushort alias, the same type as the UInt16 counts at indices 24 and 25.
        /// It is not derived from any table length.
        /// </summary>
        private ushort numCueLimit = 0;
        /// <summary>
        /// CueLimit数
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(42)]
        public ushort NumCueLimit
        {
            get { return this.numCueLimit; }
            set { this.numCueLimit = value; }
        }
        #endregion
        #region CBN_INDEX(43)
        /// <summary>
        /// Indices 43 to 48 are six more opaque byte[] tables, all starting null and all stored as
        /// whole arrays through their setters.
        /// </summary>
        private byte[] trackCommandTable = null;
        /// <summary>
        /// トラックコマンドテーブル
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(43)]
        public byte[] TrackCommandTable
        {
            get { return this.trackCommandTable; }
            set { this.trackCommandTable = value; }
        }
        #endregion
        #region CBN_INDEX(44)
        private byte[] synthCommandTable = null;
        /// <summary>
        /// シンセサイザコマンドテーブル
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(44)]
        public byte[] SynthCommandTable
        {
            get { return this.synthCommandTable; }
            set { this.synthCommandTable = value; }
        }
        #endregion
        #region CBN_INDEX(45)
        private byte[] trackEventTable = null;
        /// <summary>
        /// トラックイベントテーブル
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(45)]
        public byte[] TrackEventTable
        {
            get { return this.trackEventTable; }
            set { this.trackEventTable = value; }
        }
        #endregion
        #region CBN_INDEX(46)
        private byte[] seqParameterPalletTable = null;
        /// <summary>
        /// シーケンスパラメータパレットテーブル
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(46)]
        public byte[] SeqParameterPalletTable
        {
            get { return this.seqParameterPalletTable; }
            set { this.seqParameterPalletTable = value; }
        }
        #endregion
        #region CBN_INDEX(47)
        private byte[] trackParameterPalletTable = null;
        /// <summary>
        /// トラックパラメータパレットテーブル
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(47)]
        public byte[] TrackParameterPalletTable
        {
            get { return this.trackParameterPalletTable; }
            set { this.trackParameterPalletTable = value; }
        }
        #endregion
        #region CBN_INDEX(48)
        private byte[] synthParameterPalletTable = null;
        /// <summary>
        /// シンセサイザーパラメータパレットテーブル
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(48)]
        public byte[] SynthParameterPalletTable
        {
            get { return this.synthParameterPalletTable; }
            set { this.synthParameterPalletTable = value; }
        }
        #endregion
        #region CBN_INDEX(49)
        /// <summary>
        /// R11 through R0 are declared in descending order while their CbnIndex values rise, so
        /// CbnIndex = 60 - n: R11 is 49, R5 is 55 and R0 is 60. None has an initializer, so each
        /// starts at 0 by default.
        /// </summary>
        private byte r11;
        /// <summary>
        /// 予約11
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(49)]
        public byte R11
        {
            get { return this.r11; }
            set { this.r11 = value; }
        }
        #endregion
        #region CBN_INDEX(50)
        private byte r10;
        /// <summary>
        /// 予約10
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(50)]
        public byte R10
        {
            get { return this.r10; }
            set { this.r10 = value; }
        }
        #endregion
        #region CBN_INDEX(51)
        private byte r9;
        /// <summary>
        /// 予約9
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(51)]
        public byte R9
        {
            get { return this.r9; }
            set { this.r9 = value; }
        }
        #endregion
        #region CBN_INDEX(52)
        private byte r8;
        /// <summary>
        /// 予約8
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(52)]
        public byte R8
        {
            get { return this.r8; }
            set { this.r8 = value; }
        }
        #endregion
        #region CBN_INDEX(53)
        private byte r7;
        /// <summary>
        /// 予約7
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(53)]
        public byte R7
        {
            get { return this.r7; }
            set { this.r7 = value; }
        }
        #endregion
        #region CBN_INDEX(54)
        private byte r6;
        /// <summary>
        /// 予約6
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(54)]
        public byte R6
        {
            get { return this.r6; }
            set { this.r6 = value; }
        }
        #endregion
        #region CBN_INDEX(55)
        private byte r5;
        /// <summary>
        /// 予約5
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(55)]
        public byte R5
        {
            get { return this.r5; }
            set { this.r5 = value; }
        }
        #endregion
        #region CBN_INDEX(56)
        private byte r4;
        /// <summary>
        /// 予約4
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(56)]
        public byte R4
        {
            get { return this.r4; }
            set { this.r4 = value; }
        }
        #endregion
        #region CBN_INDEX(57)
        private byte r3;
        /// <summary>
        /// 予約3
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(57)]
        public byte R3
        {
            get { return this.r3; }
            set { this.r3 = value; }
        }
        #endregion
        #region CBN_INDEX(58)
        private byte r2;
        /// <summary>
        /// 予約2
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(58)]
        public byte R2
        {
            get { return this.r2; }
            set { this.r2 = value; }
        }
        #endregion
        #region CBN_INDEX(59)
        private byte r1;
        /// <summary>
        /// 予約1
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(59)]
        public byte R1
        {
            get { return this.r1; }
            set { this.r1 = value; }
        }
        #endregion
        #region CBN_INDEX(60)
        private byte r0;
        /// <summary>
        /// 予約0
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(60)]
        public byte R0
        {
            get { return this.r0; }
            set { this.r0 = value; }
        }
        #endregion
        #region CBN_INDEX(61)
        /// <summary>
        /// Has no initializer, so it starts null. Unlike the single bytes before it, it is an array
        /// whose length is whatever the caller assigns.
        /// </summary>
        private byte[] paddingArea;

        /// <summary>
        /// 予約
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(61)]
        public byte[] PaddingArea
        {
            get { return this.paddingArea; }
            set { this.paddingArea = value; }
        }
        #endregion

        #region CBN_INDEX(62)
        /// <summary>
        /// Index 62 comes after PaddingArea at 61. This field and the one at 63 differ only in name
        /// and index, so index order, not position in the header's purpose, decides where each
        /// sits.
        /// </summary>
        private byte[] streamAwbTocWork = null;

        /// <summary>
        /// ストリーミングAWB(Bank分)
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(62)]
        public byte[] StreamAwbTocWork
        {
            get { return this.streamAwbTocWork; }
            set { this.streamAwbTocWork = value; }
        }
        #endregion
        #region CBN_INDEX(63)
        /// <summary>
        /// Starts null like the other stream arrays. It is the last property, at index 63.
        /// </summary>
        private byte[] streamAwbAfs2Header = null;
        /// <summary>
        /// ストリーミングAWB(Bank分)
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(63)]
        public byte[] StreamAwbAfs2Header
        {
            get { return this.streamAwbAfs2Header; }
            set { this.streamAwbAfs2Header = value; }
        }
        #endregion

    }
}
