/*
 * Describes the rows of several tables as plain data classes: each class carries an AcCdgnTable
 * name, and each public property wraps one private field and carries a CbnIndex number. The
 * properties hold no logic; they store and return values unchanged, so validation and ordering
 * rules are not enforced here. The header class mixes scalars with byte-array properties named
 * after the other tables. The 4Md5Hash classes reuse the table names of their full counterparts
 * but expose only a subset of columns, renumbered from zero. Defaults set in field initialisers,
 * such as 0xFFFF indexes and 1.0 levels, are what a new row holds until a caller assigns values.
 */
using System;
using static VellaNia.BrireRen.Utilities.Cbn;

namespace VellaNia.Adx2.CodeGenerator
{
    /// <summary>
    /// Exposes 64 properties with CbnIndex 0 through 63 and no gaps; index order differs from field
    /// declaration order, so a new column needs an index that does not collide with one already
    /// used.
    /// </summary>
    [AcCdgnTable("Header")]
    public class AcCdgnAcfHeader
    {
        /// <summary>
        /// No initialiser, so this starts at 0 until FileIdentifier is assigned.
        /// </summary>
        private UInt32 fileIdentifier;
        private UInt32 size;
        /// <summary>
        /// A new header reports this fixed value through Version unless a caller overwrites it.
        /// </summary>
        private UInt32 version = 0x01150100;
        /// <summary>
        /// The default text begins with a line-feed character, which stays part of the value
        /// returned by VersionString.
        /// </summary>
        private string versionString = "\nACF Format/";
        private Byte type;
        private Byte target;
        /// <summary>
        /// Null until assigned; like every byte[] field in the class, the class never allocates it.
        /// </summary>
        private byte[] md5Hash;

        /// <summary>
        /// These byte[] fields all start null and keep whatever array reference a setter receives.
        /// </summary>
        private byte[] voiceLimitGroupTable;
        private byte[] voiceLimitGroupWork;
        private byte[] dspSettingTable;
        private byte[] busTable;
        private byte[] dspFxTable;
        private byte[] busLinkTable;
        private byte[] aisacControlNameTable;
        private byte[] globalAisacTable;
        private byte[] graphTable;
        private byte[] globalAisacNameTable;
        private byte[] autoModulationTable;
        private byte[] categoryTable;
        private byte[] categoryNameTable;
        private byte[] commandTable;
        private byte[] reactTable;
        private byte[] cueLimitWorkTable;

        /// <summary>
        /// Two 16-bit counts, so each ranges 0 to 65535 and wraps if a caller casts a larger int
        /// into it.
        /// </summary>
        private UInt16 numCueLimitListWorks;
        private UInt16 numCueLimitNodeWorks;

        private byte[] aisacTable;

        /// <summary>
        /// Starts as an empty string rather than null, unlike the byte[] fields around it.
        /// </summary>
        private string name = string.Empty;

        private byte[] gameVariableTable;
        private byte[] gameVariableNameTable;
        private byte[] snapshotBackupWork;
        private byte[] dspSettingSnapshotTable;
        /// <summary>
        /// The only byte field here with a non-zero default, 0x04; the other byte scalars start at
        /// 0.
        /// </summary>
        private byte categoriesParPlayback = 0x04;
        private byte characterEncodingType;
        private byte linkedCueCategoryLimitFlag;

        private byte[] selectorTable;
        private byte[] stringValueTable;
        private byte[] aisacControlIdTable;

        /// <summary>
        /// Defaults to 0xFFFFFFFF, the largest UInt32 value, rather than 0.
        /// </summary>
        private UInt32 preReadTime = 0xFFFFFFFF;

        private byte[] busNameTable;
        private byte[] busNameActiveWork;
        private byte[] busNameIndexListForAisacGraphType;
        /// <summary>
        /// Last byte[] field; it sits at CbnIndex 41, just before the reserved bytes.
        /// </summary>
        private byte[] registrationOption;


        /* RESERVED R__ */
        private byte r21, r20, r19, r18, r17, r16, r15, r14, r13, r12, r11, r10, r9, r8, r7, r6, r5, r4, r3, r2, r1, r0;

        /// <summary>
        /// Index 0 opens the numbering; the remaining 63 properties follow at 1 through 63.
        /// </summary>
        [CbnIndex(0)]
        public UInt32 FileIdentifier { get => fileIdentifier; set => fileIdentifier = value; }

        [CbnIndex(1)]
        public UInt32 Size { get => size; set => size = value; }

        [CbnIndex(2)]
        public UInt32 Version { get => version; set => version = value; }

        [CbnIndex(3)]
        public byte Type { get => type; set => type = value; }

        [CbnIndex(4)]
        public byte Target { get => target; set => target = value; }

        /// <summary>
        /// Md5Hash is one of the header's own columns, while the separate AcCdgnAcfHeader4Md5Hash
        /// class carries none of Md5Hash, Size or Version.
        /// </summary>
        [CbnIndex(5)]
        public byte[] Md5Hash { get => md5Hash; set => md5Hash = value; }
        
        [CbnIndex(6)]
        public byte[] VoiceLimitGroupTable { get => voiceLimitGroupTable; set => voiceLimitGroupTable = value; }
        
        [CbnIndex(7)]
        public byte[] VoiceLimitGroupWork { get => voiceLimitGroupWork; set => voiceLimitGroupWork = value; }
        
        [CbnIndex(8)]
        public byte[] DspSettingTable { get => dspSettingTable; set => dspSettingTable = value; }
        
        [CbnIndex(9)]
        public byte[] BusTable { get => busTable; set => busTable = value; }
        
        [CbnIndex(10)]
        public byte[] DspFxTable { get => dspFxTable; set => dspFxTable = value; }
        
        [CbnIndex(11)]
        public byte[] BusLinkTable { get => busLinkTable; set => busLinkTable = value; }
       
        [CbnIndex(12)]
        public byte[] AisacControlNameTable { get => aisacControlNameTable; set => aisacControlNameTable = value; }
        
        [CbnIndex(13)]
        public byte[] GlobalAisacTable { get => globalAisacTable; set => globalAisacTable = value; }
        
        [CbnIndex(14)]
        public byte[] GraphTable { get => graphTable; set => graphTable = value; }
        
        [CbnIndex(15)]
        public byte[] GlobalAisacNameTable { get => globalAisacNameTable; set => globalAisacNameTable = value; }

        [CbnIndex(16)]
        public byte[] AutoModulationTable { get => autoModulationTable; set => autoModulationTable = value; }
        
        [CbnIndex(17)]
        public byte[] CategoryTable { get => categoryTable; set => categoryTable = value; }
        
        [CbnIndex(18)]
        public byte[] CategoryNameTable { get => categoryNameTable; set => categoryNameTable = value; }
        
        [CbnIndex(19)]
        public byte[] CommandTable { get => commandTable; set => commandTable = value; }
        
        [CbnIndex(20)]
        public byte[] ReactTable { get => reactTable; set => reactTable = value; }
        
        /// <summary>
        /// VersionString is declared near the top of the field list but numbered 21, between
        /// ReactTable and CueLimitWorkTable.
        /// </summary>
        [CbnIndex(21)]
        public string VersionString { get => versionString; set => versionString = value; }
        
        [CbnIndex(22)]
        public byte[] CueLimitWorkTable { get => cueLimitWorkTable; set => cueLimitWorkTable = value; }

        /// <summary>
        /// The two UInt16 counts sit at 23 and 24, between the cue-limit byte array and AisacTable.
        /// </summary>
        [CbnIndex(23)]
        public UInt16 NumCueLimitListWorks { get => numCueLimitListWorks; set => numCueLimitListWorks = value; }
        
        [CbnIndex(24)]
        public UInt16 NumCueLimitNodeWorks { get => numCueLimitNodeWorks; set => numCueLimitNodeWorks = value; }

        [CbnIndex(25)]
        public byte[] AisacTable { get => aisacTable; set => aisacTable = value; }
        
        /// <summary>
        /// Name is numbered 26, after AisacTable, although its field appears later in the list than
        /// most of the byte arrays.
        /// </summary>
        [CbnIndex(26)]
        public string Name { get => name; set => name = value; }

        [CbnIndex(27)]
        public byte[] GameVariableTable { get => gameVariableTable; set => gameVariableTable = value; }
        
        [CbnIndex(28)]
        public byte[] GameVariableNameTable { get => gameVariableNameTable; set => gameVariableNameTable = value; }
        
        [CbnIndex(29)]
        public byte[] SnapshotBackupWork { get => snapshotBackupWork; set => snapshotBackupWork = value; }
        
        [CbnIndex(30)]
        public byte[] DspSettingSnapshotTable { get => dspSettingSnapshotTable; set => dspSettingSnapshotTable = value; }

        [CbnIndex(31)]
        public byte CategoriesParPlayback { get => categoriesParPlayback; set => categoriesParPlayback = value; }

        [CbnIndex(32)]
        public byte CharacterEncodingType { get => characterEncodingType; set => characterEncodingType = value; }

        [CbnIndex(33)]
        public byte LinkedCueCategoryLimitFlag { get => linkedCueCategoryLimitFlag; set => linkedCueCategoryLimitFlag = value; }

        [CbnIndex(34)]
        public byte[] SelectorTable { get => selectorTable; set => selectorTable = value; }
        
        [CbnIndex(35)]
        public byte[] StringValueTable { get => stringValueTable; set => stringValueTable = value; }

        [CbnIndex(36)]
        public byte[] AisacControlIdTable { get => aisacControlIdTable; set => aisacControlIdTable = value; }

        /// <summary>
        /// Declared as uint, the C# alias of the UInt32 field it wraps, so the type matches despite
        /// the different spelling.
        /// </summary>
        [CbnIndex(37)]
        public uint PreReadTime { get => preReadTime; set => preReadTime = value; }

        [CbnIndex(38)]
        public byte[] BusNameTable { get => busNameTable; set => busNameTable = value; }

        [CbnIndex(39)]
        public byte[] BusNameActiveWork { get => busNameActiveWork; set => busNameActiveWork = value; }

        [CbnIndex(40)]
        public byte[] BusNameIndexListForAisacGraphType { get => busNameIndexListForAisacGraphType; set => busNameIndexListForAisacGraphType = value; }

        [CbnIndex(41)]
        public byte[] RegistrationOption { get => registrationOption; set => registrationOption = value; }

        /// <summary>
        /// The 22 reserved bytes run in reverse name order: R21 takes index 42 and each following
        /// one adds 1, so R0 ends at 63. All of them start at 0.
        /// </summary>
        [CbnIndex(42)]
        public byte R21 { get => r21; set => r21 = value; }

        [CbnIndex(43)]
        public byte R20 { get => r20; set => r20 = value; }

        [CbnIndex(44)]
        public byte R19 { get => r19; set => r19 = value; }
        
        [CbnIndex(45)]
        public byte R18 { get => r18; set => r18 = value; }
        
        [CbnIndex(46)]
        public byte R17 { get => r17; set => r17 = value; }
        
        [CbnIndex(47)]
        public byte R16 { get => r16; set => r16 = value; }

        [CbnIndex(48)]
        public byte R15 { get => r15; set => r15 = value; }
        
        [CbnIndex(49)]
        public byte R14 { get => r14; set => r14 = value; }
        
        [CbnIndex(50)]
        public byte R13 { get => r13; set => r13 = value; }
        
        [CbnIndex(51)]
        public byte R12 { get => r12; set => r12 = value; }

        [CbnIndex(52)]
        public byte R11 { get => r11; set => r11 = value; }
        
        [CbnIndex(53)]
        public byte R10 { get => r10; set => r10 = value; }
        
        [CbnIndex(54)]
        public byte R9 { get => r9; set => r9 = value; }
        
        [CbnIndex(55)]
        public byte R8 { get => r8; set => r8 = value; }
        
        [CbnIndex(56)]
        public byte R7 { get => r7; set => r7 = value; }
        
        [CbnIndex(57)]
        public byte R6 { get => r6; set => r6 = value; }

        [CbnIndex(58)]
        public byte R5 { get => r5; set => r5 = value; }

        [CbnIndex(59)]
        public byte R4 { get => r4; set => r4 = value; }

        [CbnIndex(60)]
        public byte R3 { get => r3; set => r3 = value; }

        [CbnIndex(61)]
        public byte R2 { get => r2; set => r2 = value; }

        [CbnIndex(62)]
        public byte R1 { get => r1; set => r1 = value; }

        [CbnIndex(63)]
        public byte R0 { get => r0; set => r0 = value; }

       
    }

    /// <summary>
    /// Shares the table name "Header" but lists only 11 byte-array columns, renumbered 0 to 10.
    /// They keep the relative order they have in AcCdgnAcfHeader; for example, VoiceLimitGroupTable
    /// moves from 6 to 0 and BusNameTable from 38 to 10. Work tables, scalars, strings and the hash
    /// column itself are absent.
    /// </summary>
    [AcCdgnTable("Header")]
    public class AcCdgnAcfHeader4Md5Hash
    {
        private byte[] voiceLimitGroupTable;
        private byte[] dspSettingTable;
        private byte[] aisacControlNameTable;
        private byte[] globalAisacNameTable;
        private byte[] categoryTable;
        private byte[] categoryNameTable;
        private byte[] gameVariableTable;
        private byte[] gameVariableNameTable;
        private byte[] selectorTable;
        private byte[] aisacControlIdTable;
        private byte[] busNameTable;

        /// <summary>
        /// Being at CbnIndex 0 here, VoiceLimitGroupTable matches the first column of
        /// AcCdgnAcfVoiceLimitGroupTable4Md5Hash's parent table by name only; nothing links the two
        /// classes in code.
        /// </summary>
        [CbnIndex(0)]
        public byte[] VoiceLimitGroupTable { get => voiceLimitGroupTable; set => voiceLimitGroupTable = value; }

        [CbnIndex(1)]
        public byte[] DspSettingTable { get => dspSettingTable; set => dspSettingTable = value; }
      
        [CbnIndex(2)]
        public byte[] AisacControlNameTable { get => aisacControlNameTable; set => aisacControlNameTable = value; }
       
        [CbnIndex(3)]
        public byte[] GlobalAisacNameTable { get => globalAisacNameTable; set => globalAisacNameTable = value; }
        
        [CbnIndex(4)]
        public byte[] CategoryTable { get => categoryTable; set => categoryTable = value; }
       
        [CbnIndex(5)]
        public byte[] CategoryNameTable { get => categoryNameTable; set => categoryNameTable = value; }
        
        [CbnIndex(6)]
        public byte[] GameVariableTable { get => gameVariableTable; set => gameVariableTable = value; }
        
        [CbnIndex(7)]
        public byte[] GameVariableNameTable { get => gameVariableNameTable; set => gameVariableNameTable = value; }
        
        /// <summary>
        /// SelectorTable and AisacControlIdTable are adjacent here (8, 9) although 35 separates...
        /// StringValueTable sits between them at 35 in the full header.
        /// </summary>
        [CbnIndex(8)]
        public byte[] SelectorTable { get => selectorTable; set => selectorTable = value; }
        
        [CbnIndex(9)]
        public byte[] AisacControlIdTable { get => aisacControlIdTable; set => aisacControlIdTable = value; }
        
        /// <summary>
        /// The last column of this subset; all 11 fields start null.
        /// </summary>
        [CbnIndex(10)]
        public byte[] BusNameTable { get => busNameTable; set => busNameTable = value; }
    }

    #region AcfVoiceLimitGroup

    /// <summary>
    /// One row per voice limit group: a name and a byte limit, so MaxNumbers ranges 0 to 255.
    /// </summary>
    [AcCdgnTable("VoiceLimitGroup")]
    public class AcCdgnAcfVoiceLimitGroupTable
    {
        private string groupName = string.Empty;
        /// <summary>
        /// No initialiser, so a new group reports a limit of 0 until MaxNumbers is set.
        /// </summary>
        private byte maxNumbers;

        [CbnIndex(0)]
        public string GroupName { get => groupName; set => groupName = value; }

        [CbnIndex(1)]
        public byte MaxNumbers { get => maxNumbers; set => maxNumbers = value; }
    }

    /// <summary>
    /// Same table name as AcCdgnAcfVoiceLimitGroupTable but keeps only GroupName at index 0 and
    /// drops MaxNumbers.
    /// </summary>
    [AcCdgnTable("VoiceLimitGroup")]
    public class AcCdgnAcfVoiceLimitGroupTable4Md5Hash
    {
        private string groupName = string.Empty;

        [CbnIndex(0)]
        public string GroupName { get => groupName; set => groupName = value; }
        
    }

    /// <summary>
    /// A single byte[] column; the array starts null and is stored by reference.
    /// </summary>
    [AcCdgnTable("VoiceLimitGroupWork")]
    public class AcCdgnAcfVoiceLimitWork
    {
        private byte[] work;

        [CbnIndex(0)]
        public byte[] Work { get => work; set => work = value; }
    }
    #endregion

    #region AcfDspSetting

    /// <summary>
    /// Pairs each start index with a count: buses, extend buses and snapshots. A new row holds
    /// 0xFFFF, the largest ushort, as every start index and 0 as every count.
    /// </summary>
    [AcCdgnTable("DspSetting")]
    public class AcCdgnAcfDspSettingTable
    {
        private string name = string.Empty;
        private UInt16 startIndex = 0xFFFF;
        /// <summary>
        /// Bus counts are bytes (0 to 255) while NumSnapshots is a ushort, so the two ranges
        /// differ.
        /// </summary>
        private byte numBuses;
        private UInt16 startExtendBusIndex = 0xFFFF;
        private byte numExtendBuses;
        private UInt16 snapshotStartIndex = 0xFFFF;
        private UInt16 numSnapshots;
        /// <summary>
        /// No initialiser, so the work size is 0 until SnapshotWorkSize is set.
        /// </summary>
        private UInt16 snapshotWorkSize;

        [CbnIndex(0)]
        public string Name { get => name; set => name = value; }

        [CbnIndex(1)]
        public ushort StartIndex { get => startIndex; set => startIndex = value; }

        [CbnIndex(2)]
        public byte NumBuses { get => numBuses; set => numBuses = value; }

        [CbnIndex(3)]
        public ushort StartExtendBusIndex { get => startExtendBusIndex; set => startExtendBusIndex = value; }

        [CbnIndex(4)]
        public byte NumExtendBuses { get => numExtendBuses; set => numExtendBuses = value; }

        [CbnIndex(5)]
        public ushort SnapshotStartIndex { get => snapshotStartIndex; set => snapshotStartIndex = value; }

        [CbnIndex(6)]
        public ushort NumSnapshots { get => numSnapshots; set => numSnapshots = value; }

        [CbnIndex(7)]
        public ushort SnapshotWorkSize { get => snapshotWorkSize; set => snapshotWorkSize = value; }
    }
   
    #endregion

    #region AcfBus

    /// <summary>
    /// Each row starts with BusNo, every start index and BackupWorkOffset at 0xFFFF, and all four
    /// float levels at 1.0.
    /// </summary>
    [AcCdgnTable("Bus")]
    public class AcCdgnAcfBusTable
    {

        private ushort busNo = 0xFFFF;
        private float volume = 1.0f;
        private float pan3dVolume = 1.0f;
        private float pan3dAngle = 1.0f;
        private float pan3dDistance = 1.0f;
        private ushort startFxIndex = 0xFFFF;
        /// <summary>
        /// Counts are bytes, up to 255 effects or links per row, while the matching start indexes
        /// are ushorts.
        /// </summary>
        private byte numFxs;
        private ushort startBusLinkIndex = 0xFFFF;
        private byte numBusLinks;
        private ushort backupWorkOffset = 0xFFFF;
        /// <summary>
        /// Defaults to 0, unlike BusNameIndex in AcCdgnAcfBusLinkTable, which defaults to 0xFFFF.
        /// </summary>
        private ushort busNameIndex;

        [CbnIndex(0)]
        public ushort BusNo { get => busNo; set => busNo = value; }
        
        [CbnIndex(1)]
        public float Volume { get => volume; set => volume = value; }
        
        [CbnIndex(2)]
        public float Pan3dVolume { get => pan3dVolume; set => pan3dVolume = value; }
        
        [CbnIndex(3)]
        public float Pan3dAngle { get => pan3dAngle; set => pan3dAngle = value; }
        
        [CbnIndex(4)]
        public float Pan3dDistance { get => pan3dDistance; set => pan3dDistance = value; }
        
        [CbnIndex(5)]
        public ushort StartFxIndex { get => startFxIndex; set => startFxIndex = value; }
        
        [CbnIndex(6)]
        public byte NumFxs { get => numFxs; set => numFxs = value; }
        
        [CbnIndex(7)]
        public ushort StartBusLinkIndex { get => startBusLinkIndex; set => startBusLinkIndex = value; }
        
        [CbnIndex(8)]
        public byte NumBusLinks { get => numBusLinks; set => numBusLinks = value; }
        
        [CbnIndex(9)]
        public ushort BackupWorkOffset { get => backupWorkOffset; set => backupWorkOffset = value; }

        [CbnIndex(10)]
        public ushort BusNameIndex { get => busNameIndex; set => busNameIndex = value; }
    }

    #endregion

    #region AcfDspFx

    /// <summary>
    /// Stores an effect as two bytes, FxType and SrType, plus a parameter array. The nested enums
    /// number their members from 0, so one byte value names different effects. For example, 1 is
    /// Reverb in enumFxTypeAsr, ReverbStdWii in enumFxTypeWii and DelayPsp in enumFxTypePsp. The
    /// enumSrType member names line up with these enums.
    /// </summary>
    [AcCdgnTable("DspFx")]
    public class AcCdgnAcfDspFxTable
    {
        /// <summary>
        /// Members run 0 (Non) to 18 (Eq32Bands); NoType is pinned at 0xFF, leaving 19 to 254
        /// unnamed, and both Non and NoType carry the same trailing comment.
        /// </summary>
        public enum enumFxTypeAsr
        {
            Non,						                    // RA_NO_FXTYPE 
            Reverb,						                    // RA_FXTYPE_REVERB 
            Echo,						                    // RA_FXTYPE_ECHO 
            Biquad,						                    // RA_FXTYPE_BIQUAD 
            Bandpass,					                    // RA_FXTYPE_BANDPASS 
            Comp,						                    // RA_FXTYPE_COMP 
            Delay,						                    // RA_FXTYPE_DELAY 
            PitchShifter,				                    // RA_FXTYPE_PITCHSHIFTER 
            Eq,						                        // RA_FXTYPE_EQ 
            Chorus,						                    // RA_FXTYPE_CHORUS 
            Flanger,					                    // RA_FXTYPE_FLANGER 
            Distortion,					                    // RA_FXTYPE_DISTORTION 
            AmplitudeAnalyzer,			                    // RA_FXTYPE_AMPLITUDE_ANALYZER 
            Surrounder,					                    // RA_FXTYPE_SURROUNDER 
            I3DL2Reverb,				                    // RA_FXTYPE_3DL2REVERB 
            MultiTapDelay,				                    // RA_FXTYPE_MULTITAPDELAY 
            Limiter,					                    // RA_FXTYPE_LIMITER 
            Matrix,						                    // RA_FXTYPE_MATRIX 
            Eq32Bands,					                    // RA_FXTYPE_32BAND_EQ 
            NoType = 0xFF,					                // RA_NO_FXTYPE
        }
        /// <summary>
        /// Fourteen members, 0 (NonWii) through 13 (DelayExpDpl2Wii).
        /// </summary>
        public enum enumFxTypeWii
        {
            NonWii, 						                // RA_NO_FXTYPE_WII 
            ReverbStdWii, 					                // RA_FXTYPE_REVERB_STD_WII 
            ReverbStdExpWii, 				                // RA_FXTYPE_REVERB_STD_EXP_WII 
            ReverbStdExpDpl2Wii, 			                // RA_FXTYPE_REVERB_STD_EXP_DPL2_WII 
            ReverbHiWii, 					                // RA_FXTYPE_REVERB_HI_WII 
            ReverbHiDpl2Wii, 				                // RA_FXTYPE_REVERB_HI_DPL2_WII 
            ReverbHiExpWii, 				                // RA_FXTYPE_REVERB_HI_EXP_WII 
            ReverbHiExpDpl2Wii, 			                // RA_FXTYPE_REVERB_HI_EXP_DPL2_WII 
            ChorusWii, 						                // RA_FXTYPE_CHORUS_WII 
            ChorusExpWii, 					                // RA_FXTYPE_CHORUS_EXP_WII 
            ChorusExpDpl2Wii, 				                // RA_FXTYPE_CHORUS_EXP_DPL2_WII 
            DelayWii, 						                // RA_FXTYPE_DELAY_WII 
            DelayExpWii, 					                // RA_FXTYPE_DELAY_EXP_WII 
            DelayExpDpl2Wii, 				                // RA_FXTYPE_DELAY_EXP_DPL2_WII 
        }
        /// <summary>
        /// Four members, 0 through 3; the zero member reuses the name NonWii, which is legal
        /// because each enum has its own scope.
        /// </summary>
        public enum enumFxTypeWiiU
        {
            NonWii,                                         // RA_NO_FXTYPE_WII
            multiChChorusWiiU,                              // RA_FXTYPE_MULTI_CH_CHORUS_WIIU
            multiChDelayWiiU,                               // RA_FXTYPE_MULTI_CH_DELAY_WIIU
            multiChReverbWiiU,                              // RA_FXTYPE_MULTI_CH_REVERB_WIIU
        }
        /// <summary>
        /// Ten members, 0 (NonPsp) through 9 (StudioReverbCPsp).
        /// </summary>
        public enum enumFxTypePsp
        {
            NonPsp, 						                // RA_NO_FXTYPE_PSP 
            DelayPsp, 						                // RA_FXTYPE_DELAY_PSP 
            EchoPsp, 						                // RA_FXTYPE_ECHO_PSP 
            HallReverbPsp, 					                // RA_FXTYPE_HALLREVERB_PSP 
            PipeEchoPsp, 					                // RA_FXTYPE_PIPEECHO_PSP 
            RoomReverbPsp, 					                // RA_FXTYPE_ROOMREVERB_PSP 
            SpaceEchoPsp, 					                // RA_FXTYPE_SPACEECHO_PSP 
            StudioReverbAPsp, 				                // RA_FXTYPE_STUDIOREVERBA_PSP 
            StudioReverbBPsp, 				                // RA_FXTYPE_STUDIOREVERBB_PSP 
            StudioReverbCPsp, 				                // RA_FXTYPE_STUDIOREVERBC_PSP 
        }
        /// <summary>
        /// Sixteen members, 0 (NonVita) through 15 (PitchShifterPsp2).
        /// </summary>
        public enum enumFxTypeVita 
        {
            NonVita, 						                // RA_NO_FXTYPE_VITA 
            Atrac9PlayerPsp2, 				                // RA_FXTYPE_ATRAC9PLAYER_PSP2 
            CompressorPsp2, 				                // RA_FXTYPE_COMPRESSOR_PSP2 
            DelayPsp2, 						                // RA_FXTYPE_DELAY_PSP2 
            DistortionPsp2, 				                // RA_FXTYPE_DISTORTION_PSP2 
            EnvelopePsp2, 					                // RA_FXTYPE_ENVELOPE_PSP2 
            FilterPsp2, 					                // RA_FXTYPE_FILTER_PSP2 
            InputMixerPsp2, 				                // RA_FXTYPE_INPUTMIXER_PSP2 
            MixerPsp2, 						                // RA_FXTYPE_MIXER_PSP2 
            OutputPsp2, 					                // RA_FXTYPE_OUTPUT_PSP2 
            ParametricEqPsp2, 				                // RA_FXTYPE_PARAMETRICEQ_PSP2 
            PauserPsp2, 					                // RA_FXTYPE_PAUSER_PSP2 
            PlayerPsp2, 					                // RA_FXTYPE_PLAYER_PSP2 
            I3DL2ReverbPsp2, 				                // RA_FXTYPE_3DL2REVERB_PSP2 
            SignalGeneratorPsp2, 			                // RA_FXTYPE_SIGNALGENERATOR_PSP2 
            PitchShifterPsp2, 				                // RA_FXTYPE_PITCHSHIFTER_PSP2 
        }
        /// <summary>
        /// Three members, 0 through 2.
        /// </summary>
        public enum enumFxType3ds
        {
             Non3ds,            // RA_NO_FXTYPE_3DS 
             Delay3DS,          // RA_FXTYPE_DELAY_3DS 
             Reverb3DS,         // RA_FXTYPE_REVERB_3DS 
        }
        /// <summary>
        /// Six members, Asr = 0 through _3ds = 5; the leading underscore is needed because a C#
        /// identifier cannot start with a digit.
        /// </summary>
        public enum enumSrType
        {
            Asr,
            Wii,
            WiiU,
            Psp,
            Vita,
            _3ds
        }

        /// <summary>
        /// Kept as a raw byte rather than an enum type, so any value 0 to 255 can be stored; it
        /// starts at 0, the first member of every effect enum.
        /// </summary>
        private byte fxType;
        /// <summary>
        /// Null until assigned; the class sets no length for it.
        /// </summary>
        private byte[] parameters;
        private ushort backupWorkOffset = 0xFFFF;
        /// <summary>
        /// Also a raw byte; it starts at 0, which is enumSrType.Asr.
        /// </summary>
        private byte srType;

        [CbnIndex(0)]
        public byte FxType { get => fxType; set => fxType = value; }
        
        [CbnIndex(1)]
        public byte[] Parameters { get => parameters; set => parameters = value; }
        
        [CbnIndex(2)]
        public UInt16 BackupWorkOffset { get => backupWorkOffset; set => backupWorkOffset = value; }

        [CbnIndex(3)]
        public byte SrType { get => srType; set => srType = value; }
    }

    #endregion

    #region AcfBusLink

    /// <summary>
    /// A new link row has Type 0, SendLevel 1.0, and SendBusNo, BackupWorkOffset and BusNameIndex
    /// all at 0xFFFF.
    /// </summary>
    [AcCdgnTable("BusLink")]
    public class AcCdgnAcfBusLinkTable
    {
        private byte type;
        private float sendLevel = 1.0f;
        private ushort sendBusNo = 0xFFFF;
        private ushort backupWorkOffset = 0xFFFF;
        private ushort busNameIndex = 0xFFFF;

        [CbnIndex(0)]
        public byte Type { get => type; set => type = value; }

        [CbnIndex(1)]
        public float SendLevel { get => sendLevel; set => sendLevel = value; }

        [CbnIndex(2)]
        public ushort SendBusNo { get => sendBusNo; set => sendBusNo = value; }
        
        [CbnIndex(3)]
        public ushort BackupWorkOffset { get => backupWorkOffset; set => backupWorkOffset = value; }
        
        /// <summary>
        /// Defaults to 0xFFFF here, whereas the same-named column in AcCdgnAcfBusTable defaults to
        /// 0.
        /// </summary>
        [CbnIndex(4)]
        public ushort BusNameIndex { get => busNameIndex; set => busNameIndex = value; }
    }

    #endregion
}
