/*
 * Plain data holders describe an audio configuration, its cue sheets, cues, DSP settings, buses,
 * bus links, effects, game variables and AISAC graphs, with almost no logic beyond defaults.
 * AcTomConfig and AcTomCueSheet are the two roots, each holding many typed lists that other code
 * fills and reads. A cue points at its content through an AcTomObjectBase reference, and DSP
 * settings and snapshots hold buses, which in turn hold effects and bus links. AcTomFx is the
 * effect base class: it has overridable size and type members and small unit conversions for
 * cents, decibels and normalized frequency. Every list property returns the live list and its
 * setter swaps the reference, so objects share state by reference, not by copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Xml.Serialization;
using System.Security.Cryptography;

using VellaNia.SolraTro.AcCore.AcCoreTomObject;
using VellaNia.SolraTro.AcCore;

namespace VellaNia.SolraTro.AcCore.AcCoreTomObject {
	/// <summary>
	/// Root of the configuration-wide tables and settings; each list starts empty, so readers can
	/// enumerate without a null check unless a setter has stored null.
	/// </summary>
	public class AcTomConfig {
		/// <summary>
		/// Starts as an empty string, not null, so string operations on ConfigFilePath work before
		/// it is assigned.
		/// </summary>
		private string configFilePath = "";

		#region プロパティ

		/// <summary>
		/// ファイルパス
		/// </summary>
		public String ConfigFilePath {
			get { return configFilePath; }
			set { configFilePath = value; }
		}

		// ターゲット指定
		private EnumTargetType targetType;
		/// <summary>
		/// Explicit values 0 and 1; the CharacterEncodingType property below is a plain byte and
		/// nothing here ties it to this enum.
		/// </summary>
		public enum CharacterCodeTypes {
			Utf8 = 0,
			ShiftJis = 1
		};
		/// <summary>
		/// Values are numbered explicitly, so reordering the names leaves each number unchanged;
		/// _3DS needs the underscore because a C# identifier cannot start with a digit.
		/// </summary>
		public enum EnumTargetType {
			Default = 0,
			PC = 1,
			Xbox360 = 2,
			PS3 = 3,
			Wii = 4,
			DS = 5,
			PSP = 6,
			iPhone = 7,
			_3DS = 8,
			PSP2 = 9,
			Y3 = 10,
			Public = 11,
			Android_Freemium = 12,
			WiiU = 13,
			PS4 = 14,
			XboxOne = 15,
			WebGL = 16,
			Android = 17
		};
		// MD5ハッシュ
		private byte[] md5Hash;
		// 制限データテーブルのリストのサイズ
		private ushort numCueLimitListWorks;
		// 制限データテーブルのノードのサイズ
		private uint numCueLimitNodeWorks;
		// ゲーム内プレビュー用バイナリサイズ
		private uint inGamePreviewBinarySize;
		// スナップショットワークサイズ
		private ushort snapshotWorkSize;
		// ボイスリミットグループリスト
		private List<AcTomVoiceLimitGroup> voiceLimitGroupList = new List<AcTomVoiceLimitGroup>();
		/// <summary>
		/// The getter hands out the same list instance each time, so adding to it changes this
		/// config directly; the setter replaces the reference, and anyone still holding the old
		/// list keeps the old contents.
		/// </summary>
		internal List<AcTomVoiceLimitGroup> VoiceLimitGroupList { get { return voiceLimitGroupList; } set { voiceLimitGroupList = value; } }
		// DSP設定リスト
		private List<AcTomDspSetting> dspSettingList = new List<AcTomDspSetting>();
		internal List<AcTomDspSetting> DspSettingList { get { return dspSettingList; } set { dspSettingList = value; } }
		// DSP設定スナップリスト
		private List<AcTomDspSettingSnapshot> dspSettingSnapshotList = new List<AcTomDspSettingSnapshot>();
		internal List<AcTomDspSettingSnapshot> DspSettingSnapshotList { get { return dspSettingSnapshotList; } set { dspSettingSnapshotList = value; } }
		// バスリスト
		private List<AcTomBus> busList = new List<AcTomBus>();
		internal List<AcTomBus> BusList { get { return busList; } set { busList = value; } }
		// DSPフィルタリスト
		private List<AcTomFx> dspFxList = new List<AcTomFx>();
		/// <summary>
		/// Unlike most lists in this class, the effect and bus link lists are public, so code
		/// outside the assembly can read and replace them too.
		/// </summary>
		public List<AcTomFx> DspFxList { get { return dspFxList; } set { dspFxList = value; } }
		// DSPバスリンクリスト
		private List<AcTomBusLink> dspBusLinkList = new List<AcTomBusLink>();
		public List<AcTomBusLink> DspBusLinkList { get { return dspBusLinkList; } set { dspBusLinkList = value; } }
		// AISAC制御リスト (AISAC_CONTROL名称順) (octet level 2) [ [属性、SelectorGraph]*、lowerId、upperId] の並び
		private List<AcTomAisacControl> aisacControlNameList = new List<AcTomAisacControl>();
		/// <summary>
		/// Both AISAC control lists hold AcTomAisacControl, one in name order and one in control ID
		/// order; adding or removing an entry in one leaves the other list unchanged.
		/// </summary>
		internal List<AcTomAisacControl> AisacControlNameList { get { return aisacControlNameList; } set { aisacControlNameList = value; } }
		// AISAC制御リスト (AISAC_CONTROL Control Id順) (octet level 2) [ [属性、SelectorGraph]*、lowerId、upperId] の並び
		private List<AcTomAisacControl> aisacControlIdList = new List<AcTomAisacControl>();
		internal List<AcTomAisacControl> AisacControlIdList { get { return aisacControlIdList; } set { aisacControlIdList = value; } }
		// グローバルAISAC adx5以降
		private List<AcTomAisac> globalAisacList = new List<AcTomAisac>();
		/// <summary>
		/// GlobalAisacList and AisacList further down are separate List&lt;AcTomAisac&gt;
		/// instances, so an AISAC placed in one does not appear in the other.
		/// </summary>
		internal List<AcTomAisac> GlobalAisacList { get { return globalAisacList; } set { globalAisacList = value; } }
		// グローバルAISAC名リスト adx5以降
		private List<AcTomAisacName> globalAisacNameList = new List<AcTomAisacName>();
		internal List<AcTomAisacName> GlobalAisacNameList { get { return globalAisacNameList; } set { globalAisacNameList = value; } }
		// カテゴリリスト
		private List<AcTomCategory> categoryList = new List<AcTomCategory>();
		internal List<AcTomCategory> CategoryList { get { return categoryList; } set { categoryList = value; } }
		// カテゴリ名リスト
		private List<AcTomCategoryName> categoryNameList = new List<AcTomCategoryName>();
		internal List<AcTomCategoryName> CategoryNameList { get { return categoryNameList; } set { categoryNameList = value; } }
		// REACTリスト
		private List<AcTomReact> reactList = new List<AcTomReact>();
		internal List<AcTomReact> ReactList { get { return reactList; } set { reactList = value; } }
		// ゲーム変数リスト
		private List<AcTomGameVariable> gameVariableList = new List<AcTomGameVariable>();
		internal List<AcTomGameVariable> GameVariableList { get { return gameVariableList; } set { gameVariableList = value; } }
		// ゲーム変数名リスト
		private List<AcTomGameVariableName> gameVariableNameList = new List<AcTomGameVariableName>();
		internal List<AcTomGameVariableName> GameVariableNameList { get { return gameVariableNameList; } set { gameVariableNameList = value; } }
		// ターゲット種別
		public EnumTargetType TargetType { get { return targetType; } set { targetType = value; } }
		// MD5ハッシュ
		public byte[] Md5Hash { get { return md5Hash; } set { md5Hash = value; } }
		// 制限データテーブルのリストのサイズ
		public ushort NumCueLimitListWorks { get { return numCueLimitListWorks; } set { numCueLimitListWorks = value; } }
		// 制限データテーブルのノードのサイズ
		public uint NumCueLimitNodeWorks { get { return numCueLimitNodeWorks; } set { numCueLimitNodeWorks = value; } }
		// ゲーム内プレビュー用バイナリサイズ
		public uint InGamePreviewBinarySize { get { return inGamePreviewBinarySize; } set { inGamePreviewBinarySize = value; } }
		// AISACリスト
		private List<AcTomAisac> aisacList = new List<AcTomAisac>();
		internal List<AcTomAisac> AisacList { get { return aisacList; } set { aisacList = value; } }
		// ACF名
		private string name = string.Empty;
		public string Name { get { return name; } set { name = value; } }
		// スナップショットワークサイズ
		public ushort SnapshotWorkSize { get { return snapshotWorkSize; } set { snapshotWorkSize = value; } }
		// カテゴリ/プレイバック
		private ushort categoriesPerPlayback = 4;
		/// <summary>
		/// Defaults to 4 until a caller assigns another value.
		/// </summary>
		public ushort CategoriesPerPlayback { get { return categoriesPerPlayback; } set { categoriesPerPlayback = value; } }
		// 文字コード
		private string stringEncode = "utf-8";
		/// <summary>
		/// StringEncode defaults to "utf-8" and CharacterEncodingType defaults to 0, which is Utf8
		/// in CharacterCodeTypes; setting either one does not update the other.
		/// </summary>
		public string StringEncode { get { return stringEncode; } set { stringEncode = value; } }
		// 文字コードタイプ
		private byte characterEncodingType;
		public byte CharacterEncodingType { get { return this.characterEncodingType; } set { this.characterEncodingType = value; } }
		// SelectorList
		private List<AcTomSelector> selectorList = new List<AcTomSelector>();
		internal List<AcTomSelector> SelectorList { get { return selectorList; } set { selectorList = value; } }
		// StringValueList
		private List<AcTomStringValue> stringValueList = new List<AcTomStringValue>();
		internal List<AcTomStringValue> StringValueList { get { return stringValueList; } set { stringValueList = value; } }
		// RegistrationOptionList
		private List<AcTomRegistrationOptions> registrationOptionList = new List<AcTomRegistrationOptions>();
		internal List<AcTomRegistrationOptions> RegistrationOptionList { get { return registrationOptionList; } set { registrationOptionList = value; } }
		// PreReadTime
		private uint preReadTime = 0xFFFFFFFF;
		/// <summary>
		/// Starts at 0xFFFFFFFF, the largest uint, until a real value is assigned.
		/// </summary>
		public uint PreReadTime { get { return preReadTime; } set { preReadTime = value; } }
		// v7_38から追加バスリスト
		private List<AcTomStringValue> busNameList = new List<AcTomStringValue>();
		/// <summary>
		/// Holds AcTomStringValue entries rather than AcTomBus objects, and is kept apart from
		/// BusList, so bus names and bus data are filled separately.
		/// </summary>
		internal List<AcTomStringValue> BusNameList { get { return busNameList; } set { busNameList = value; } }
		// v7_39から追加バスリスト-(AISAC_GRAPH)
		private List<AcTomStringValue> busNameListForAisacGraphType = new List<AcTomStringValue>();
		internal List<AcTomStringValue> BusNameListForAisacGraphType { get { return busNameListForAisacGraphType; } set { busNameListForAisacGraphType = value; } }
		//CueCategory連動リミッターフラグ
		private bool linkedCueCategoryLimitFlag;
		/// <summary>
		/// An unassigned bool, so the cue/category linked limiter starts off (false).
		/// </summary>
		internal bool LinkedCueCategoryLimitFlag { get { return this.linkedCueCategoryLimitFlag; } set { this.linkedCueCategoryLimitFlag = value; } }
		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public AcTomConfig() {
		}

	}


	/// <summary>
	/// A cue points at whatever plays through ReferenceItem, typed as the shared base
	/// AcTomObjectBase, so any derived object, including an AcTomOutsideLink, can be stored there.
	/// </summary>
	public class AcTomCue:AcTomObjectBase {
		#region プロパティー
		// ID
		private UInt32? id = 0;
		/// <summary>
		/// Nullable, but it starts at 0 rather than null; a caller has to assign null explicitly to
		/// mark the ID as absent.
		/// </summary>
		public UInt32? Id {
			get { return id; }
			set { id = value; }
		}
		// 参照
		private AcTomObjectBase referenceItem;
		public AcTomObjectBase ReferenceItem {
			get { return referenceItem; }
			set { referenceItem = value; }
		}
		// カテゴリ
		private List<AcTomCategory> categoryList = new List<AcTomCategory>();
		public List<AcTomCategory> CategoryList {
			get { return categoryList; }
			set { categoryList = value; }
		}
		// コマンドリスト
		private List<AcTomCommand> commandList;
		/// <summary>
		/// Unlike CategoryList, the command list has no initializer, so CommandList is null until a
		/// list is assigned and readers must check for that.
		/// </summary>
		public List<AcTomCommand> CommandList {
			get { return commandList; }
			set { commandList = value; }
		}
		// ユーザーデータ
		private string userData = String.Empty;
		public string UserData {
			get { return userData; }
			set { userData = value; }
		}
		// unique ID of Cue
		private Guid uniqId;
		public Guid UniqId {
			get { return uniqId; }
			set { uniqId = value; }
		}
		/// <summary>
		/// Kept apart from UniqId; both are Guid.Empty until assigned, and changing one does not
		/// change the other.
		/// </summary>
		private Guid originalUniqId;
		public Guid OriginalUniqId {
			get { return this.originalUniqId; }
			set { this.originalUniqId = value; }
		}
		// ワークサイズ
		private Int32 worksize;
		public Int32 Worksize {
			get { return worksize; }
			set { worksize = value; }
		}
		// AisacControlMap
		private byte[] aisacControlMap = new byte[32];
		/// <summary>
		/// Starts as a 32-byte zeroed array, but the setter stores any array as given, with no
		/// check on its length.
		/// </summary>
		public byte[] AisacControlMap {
			get { return aisacControlMap; }
			set { aisacControlMap = value; }
		}
		//ヘッダ表示
		private Boolean headerVisibility = true;
		public Boolean HeaderVisibility { get { return this.headerVisibility; } set { this.headerVisibility = value; } }
		/// <summary>
		/// Only the first name has an explicit value, so the rest count up from 0:
		/// switch_game_variable is 5, switch_selector is 7 and music_transition is 8. Inserting a
		/// name in the middle renumbers every later entry.
		/// </summary>
		public enum TomCueType {
			polyphonic = 0,
			sequential,
			shuffle,
			random,
			randomNoRepeat,
			switch_game_variable,
			comboSequential,
			switch_selector,
			music_transition
		};
		#endregion

	}


	/// <summary>
	/// Pairs a display name with the cue it labels; several names can point at the same AcTomCue
	/// object, and SubCueFlag starts false.
	/// </summary>
	internal class AcTomCueName {
		// キュー名
		private String name = String.Empty;
		public String Name {
			get { return name; }
			set { name = value; }
		}
		// キュー
		private AcTomCue cue;
		public AcTomCue Cue {
			get { return cue; }
			set { cue = value; }
		}
		// サブキューフラグ
		private Boolean subCueFlag = false;
		public Boolean SubCueFlag {
			get { return subCueFlag; }
			set { subCueFlag = value; }
		}
	}

	/// <summary>
	/// Root of one cue sheet: it holds the cues, names, waveforms, synths, AISACs, sequences and
	/// link tables, plus output paths, limits and preview sizes, each with a default until set.
	/// </summary>
	public class AcTomCueSheet {
		// ACFハッシュ
		private byte[] acfMd5Hash;
		// ストリーム再生数の最大値
		private uint streamFileNum;
		// AWBファイルのパス
		private string awbFilePath = "";
		// StreamAwbList
		private List<AcTomStreamAwb> streamAwbList = new List<AcTomStreamAwb>();
		// バイナリ化する場所のフルパス
		private string cueSheetBinaryOutputFilePath = "";
		// ゲーム内プレビュー用バイナリサイズ
		private uint inGamePreviewBinarySize;
		// パディングサイズ
		private uint inGamePreviewPaddingSize;
		// パディングサイズ有効フラグ
		private bool inGamePreviewPaddingSizeEnableFlag = true;
		// Configを参照するか
		private bool referConfigFlag;
		// 制限データテーブルのリストのサイズ
		private ushort numCueLimitListWorks;
		// 制限データテーブルのノードのサイズ
		private ushort numCueLimitNodeWorks;
		// CueList
		private List<AcTomCue> cueList = new List<AcTomCue>();
		// キュー名リスト
		private List<AcTomCueName> cueNameList = new List<AcTomCueName>();
		/// <summary>
		/// CueNameList and CueList are separate lists; removing a cue from CueList does not remove
		/// the AcTomCueName that refers to it.
		/// </summary>
		internal List<AcTomCueName> CueNameList { get { return cueNameList; } set { cueNameList = value; } }
		// 波形リスト
		private List<AcTomWaveform> waveformList = new List<AcTomWaveform>();
		internal List<AcTomWaveform> WaveformList { get { return waveformList; } set { waveformList = value; } }
		// 合成リスト
		private List<AcTomSynth> synthList = new List<AcTomSynth>();
		internal List<AcTomSynth> SynthList { get { return synthList; } set { synthList = value; } }
		// AISACリスト
		private List<AcTomAisac> aisacList = new List<AcTomAisac>();
		internal List<AcTomAisac> AisacList { get { return aisacList; } set { aisacList = value; } }
		// グローバルAISACリスト
		private List<AcTomAisac> globalAisacList = new List<AcTomAisac>();
		internal List<AcTomAisac> GlobalAisacList { get { return globalAisacList; } set { globalAisacList = value; } }
		// AISAC制御リスト (AISAC_CONTROL名称順) (octet level 2) [ [属性、SelectorGraph]*、lowerId、upperId] の並び
		private List<AcTomAisacControl> aisacControlNameList = new List<AcTomAisacControl>();
		internal List<AcTomAisacControl> AisacControlNameList { get { return aisacControlNameList; } set { aisacControlNameList = value; } }
		// AISAC制御リスト (AISAC_CONTROL Control Id順) (octet level 2) [ [属性、SelectorGraph]*、lowerId、upperId] の並び
		private List<AcTomAisacControl> aisacControlIdList = new List<AcTomAisacControl>();
		internal List<AcTomAisacControl> AisacControlIdList { get { return aisacControlIdList; } set { aisacControlIdList = value; } }
		// AutoModulationList AutoModulation adx5以降
		private List<AcTomAutoModulation> autoModulationList = new List<AcTomAutoModulation>();
		internal List<AcTomAutoModulation> AutoModulationList { get { return autoModulationList; } set { autoModulationList = value; } }
		// Sequence
		private List<AcTomSequence> sequenceList = new List<AcTomSequence>();
		internal List<AcTomSequence> SequenceList { get { return sequenceList; } set { sequenceList = value; } }
		// BlockSequence
		private List<AcTomBlockSequence> blockSequenceList = new List<AcTomBlockSequence>();
		internal List<AcTomBlockSequence> BlockSequenceList { get { return blockSequenceList; } set { blockSequenceList = value; } }
		// StringValueリスト
		private List<AcTomStringValue> stringValueList = new List<AcTomStringValue>();
		internal List<AcTomStringValue> StringValueList { get { return stringValueList; } set { stringValueList = value; } }
		// OutsideLinkList
		private List<AcTomOutsideLink> outsideLinkList = new List<AcTomOutsideLink>();
		internal List<AcTomOutsideLink> OutsideLinkList { get { return outsideLinkList; } set { outsideLinkList = value; } }
		// ActionTrackList
		private List<AcTomActionTrack> actionTrackList = new List<AcTomActionTrack>();
		internal List<AcTomActionTrack> ActionTrackList { get { return actionTrackList; } set { actionTrackList = value; } }
		// AcfReferenceList
		private List<AcTomAcfReference> acfReferenceList = new List<AcTomAcfReference>();
		internal List<AcTomAcfReference> AcfReferenceList { get { return acfReferenceList; } set { acfReferenceList = value; } }
		// WaveformExtensionDataList
		private List<AcTomWaveformExtensionData> waveformExtensionDataList = new List<AcTomWaveformExtensionData>();
		internal List<AcTomWaveformExtensionData> WaveformExtensionDataList { get { return waveformExtensionDataList; } set { waveformExtensionDataList = value; } }
		// BeatSyncInfoList
		private List<AcTomBeatSyncInfo> beatSyncInfoList = new List<AcTomBeatSyncInfo>();
		internal List<AcTomBeatSyncInfo> BeatSyncInfoList { get { return beatSyncInfoList; } set { beatSyncInfoList = value; } }
		// 制限データテーブルのリストのサイズ
		public ushort NumCueLimitListWorks { get { return numCueLimitListWorks; } set { numCueLimitListWorks = value; } }
		// 制限データテーブルのノードのサイズ
		public ushort NumCueLimitNodeWorks { get { return numCueLimitNodeWorks; } set { numCueLimitNodeWorks = value; } }
		// ACB GUID
		private Guid acbGuid = Guid.Empty;
		/// <summary>
		/// Starts as Guid.Empty until a real GUID is assigned.
		/// </summary>
		public Guid AcbGuid { get { return acbGuid; } set { this.acbGuid = value; } }
		// ACB名
		private string name = string.Empty;
		public string Name { get { return name; } set { this.name = value; } }
		// [(7.39)追加] キュー優先度同値時優先方式
		private byte cuePriorityType = 255;
		/// <summary>
		/// Defaults to 255, the largest byte value, rather than 0.
		/// </summary>
		public byte CuePriorityType { get { return this.cuePriorityType; } set { this.cuePriorityType = value; } }
		// キューの最大同時発音数
		private ushort numCueLimit;
		public ushort NumCueLimit { get { return this.numCueLimit; } set { this.numCueLimit = value; } }
		// ACBボリューム
		private float acbVolume = 1.0f;
		/// <summary>
		/// Defaults to 1.0f, a volume factor that leaves levels unchanged when multiplied.
		/// </summary>
		public float AcbVolume { get { return this.acbVolume; } set { this.acbVolume = value; } }

		private AcTomCueSheet referenceTomCueSheet;
		/// <summary>
		/// Null by default; when set, it shares another cue sheet object by reference rather than
		/// copying it.
		/// </summary>
		public AcTomCueSheet ReferenceTomCueSheet { get { return this.referenceTomCueSheet; } set { this.referenceTomCueSheet = value; } }

		//ファイル名をACBに含ませるかどうか
		private Boolean includesCueNameToAcb = true;

		/// <summary>
		/// Defaults to true.
		/// </summary>
		public Boolean IncludesCueNameToAcb { get { return this.includesCueNameToAcb; } set { this.includesCueNameToAcb = value; } }
		#region プロパティ
		public string AwbFilePath {
			get { return awbFilePath; }
			set { awbFilePath = value; }
		}
		public List<AcTomStreamAwb> StreamAwbList {
			get { return streamAwbList; }
			set { streamAwbList = value; }
		}
		public string CueSheetBinaryOutputFilePath {
			get { return cueSheetBinaryOutputFilePath; }
			set { cueSheetBinaryOutputFilePath = value; }
		}
		public byte[] AcfMd5Hash {
			get { return acfMd5Hash; }
			set { acfMd5Hash = value; }
		}
		public uint StreamFileNum {
			get { return streamFileNum; }
			set { streamFileNum = value; }
		}
		public uint InGamePreviewBinarySize {
			get { return inGamePreviewBinarySize; }
			set { inGamePreviewBinarySize = value; }
		}
		public uint InGamePreviewPaddingSize {
			get { return inGamePreviewPaddingSize; }
			set { inGamePreviewPaddingSize = value; }
		}
		/// <summary>
		/// The padding flag defaults to true while InGamePreviewPaddingSize defaults to 0, so the
		/// flag alone does not imply a non-zero padding.
		/// </summary>
		public bool InGamePreviewPaddingSizeEnableFlag {
			get { return inGamePreviewPaddingSizeEnableFlag; }
			set { inGamePreviewPaddingSizeEnableFlag = value; }
		}
		/// <summary>
		/// Defaults to false. NumCueLimitNodeWorks is a ushort here but a uint in AcTomConfig, so
		/// copying that value from a config needs an explicit cast, and values above 65535 do not
		/// fit.
		/// </summary>
		public bool ReferConfigFlag {
			get { return referConfigFlag; }
			set { referConfigFlag = value; }
		}

		public List<AcTomCue> CueList {
			get { return cueList; }
			set { cueList = value; }
		}
		#endregion
	}

	/// <summary>
	/// A named DSP setting with two bus lists, a snapshot list and the snapshot work size; a
	/// snapshot has the same pair of bus lists, so the two can be filled the same way.
	/// </summary>
	public class AcTomDspSetting {
		// DSP設定名
		private String name = String.Empty;
		public String Name {
			get { return name; }
			set { name = value; }
		}
		// (v7.38まで)バスリスト
		private List<AcTomBus> busList = new List<AcTomBus>();
		public List<AcTomBus> BusList {
			get { return busList; }
			set { busList = value; }
		}
		// extendバスリスト(v7.38から追加)
		private List<AcTomBus> extendBusList = new List<AcTomBus>();
		public List<AcTomBus> ExtendBusList {
			get { return extendBusList; }
			set { extendBusList = value; }
		}
		// スナップショットリスト
		private List<AcTomDspSettingSnapshot> snapshotList = new List<AcTomDspSettingSnapshot>();
		public List<AcTomDspSettingSnapshot> SnapshotList {
			get { return snapshotList; }
			set { snapshotList = value; }
		}
		// スナップショットのワークサイズ
		private ushort snapshotWorkSize;
		/// <summary>
		/// A ushort, so the snapshot work size stored here is limited to 0 to 65535.
		/// </summary>
		public ushort SnapshotWorkSize {
			get { return snapshotWorkSize; }
			set { snapshotWorkSize = value; }
		}
	}

	/// <summary>
	/// Holds the same name and two bus lists as AcTomDspSetting, without a snapshot list or work
	/// size of its own.
	/// </summary>
	public class AcTomDspSettingSnapshot {
		// スナップショット名
		private String name = String.Empty;
		public String Name {
			get { return name; }
			set { name = value; }
		}
		// (v7.38まで)バスリスト
		private List<AcTomBus> busList = new List<AcTomBus>();
		public List<AcTomBus> BusList {
			get { return busList; }
			set { busList = value; }
		}
		// extendバスリスト(v7.38から追加)
		private List<AcTomBus> extendBusList = new List<AcTomBus>();
		public List<AcTomBus> ExtendBusList {
			get { return extendBusList; }
			set { extendBusList = value; }
		}
	}

	/// <summary>
	/// One bus with its volume, 3D panning values, effects and outgoing links; all four float
	/// parameters start at 1.0f.
	/// </summary>
	public class AcTomBus {
		// バスのユニークID (v7.38まで)
		private Guid uniqId;
		public Guid UniqId {
			get { return uniqId; }
			set { uniqId = value; }
		}
		// 音量ボリューム
		private float volume = 1.0f;
		public float Volume {
			get { return volume; }
			set { volume = value; }
		}
		// 3D音響音量
		private float pan3dVolume = 1.0f;
		public float Pan3dVolume {
			get { return pan3dVolume; }
			set { pan3dVolume = value; }
		}
		// 3D音響角度
		private float pan3dAngle = 1.0f;
		public float Pan3dAngle {
			get { return pan3dAngle; }
			set { pan3dAngle = value; }
		}
		// 3D音響距離
		private float pan3dDistance = 1.0f;
		public float Pan3dDistance {
			get { return pan3dDistance; }
			set { pan3dDistance = value; }
		}
		// バスのFXデータリスト
		private List<AcTomFx> fxList = new List<AcTomFx>();
		public List<AcTomFx> FxList {
			get { return fxList; }
			set { fxList = value; }
		}
		// DSPバスリンクのリスト
		private List<AcTomBusLink> dspBusLinkList = new List<AcTomBusLink>();
		public List<AcTomBusLink> DspBusLinkList {
			get { return dspBusLinkList; }
			set { dspBusLinkList = value; }
		}
		/// <summary>
		/// Starts at 0xffff, the largest ushort, until a bus number is assigned.
		/// </summary>
		private ushort busNo = 0xffff;
		// バスNo
		public ushort BusNo {
			get { return busNo; }
			set { busNo = value; }
		}
		// 音量, 3D オーディオパラメータ等のバックアップ ワークのオフセットを、スナップショットバッ クアップ ワーク先頭からのオフセットを uint 単位で記述します。音量ボリュームバックアップの設定がないバスは、0xFFFF にセットします。
		private ushort backupWorkOffset = 0xffff;
		/// <summary>
		/// Counted in uint units, that is 4 bytes each, so an offset of 3 means byte 12 of the
		/// backup work. Because 0xFFFF is the largest ushort, a real offset must stay at or below
		/// 0xFFFE.
		/// </summary>
		public ushort BackupWorkOffset {
			get { return backupWorkOffset; }
			set { backupWorkOffset = value; }
		}
		// 中間バス名(DRADAVAN_EX_ACF_DSPBUS_INDEPENDENT_MAX_SIZE文字の文字数を持つ UTF-8 フォー マットの NULL 終端文字列)
		private AcTomStringValue name;
		/// <summary>
		/// An AcTomStringValue with no initializer, so Name is null until set, whereas
		/// AcTomBusLink.BusSendName starts as an empty string.
		/// </summary>
		public AcTomStringValue Name {
			get { return this.name; }
			set { this.name = value; }
		}
	}

	/// <summary>
	/// One send from a bus to another: target bus number, send type, level, backup offset and
	/// target name.
	/// </summary>
	public class AcTomBusLink {
		// バスリンクの送り先バス番号
		private ushort busSendNo = 0xffff;
		public ushort BusSendNo {
			get { return busSendNo; }
			set { busSendNo = value; }
		}
		// バスリンクの送りのタイプ DRADAVANDSP_BUSSENDTYPE_POST_VOLUME(PostVoume)
		public enum enumBusSendType {
			/// <summary>
			/// Explicit values 0 to 2, so reordering the names does not change their numbers.
			/// </summary>
			PreVolume = 0,
			PostVolume = 1,
			PostPan = 2
		};
		/// <summary>
		/// No initializer, so a new link's send type is PreVolume (0) until assigned.
		/// </summary>
		private enumBusSendType busSendType;
		public enumBusSendType BusSendType {
			get { return busSendType; }
			set { busSendType = value; }
		}
		// バスリンクの送りレベル
		private float busSendLevel = 1.0f;
		/// <summary>
		/// Defaults to 1.0f, a send level that passes the signal at full strength.
		/// </summary>
		public float BusSendLevel {
			get { return busSendLevel; }
			set { busSendLevel = value; }
		}
		//音量, 3D オーディオパラメータ等のバックアップ ワークのオフセットを、スナップショットバッ クアップ ワーク先頭からのオフセットを uint 単位で記述します。音量ボリュームバックアップの設定がないバスリンクは、0xFFFF にセットします。
		private ushort backupWorkOffset = 0xffff;
		public ushort BackupWorkOffset {
			get { return backupWorkOffset; }
			set { backupWorkOffset = value; }
		}
		// 中間バス名(DRADAVAN_EX_ACF_DSPBUS_INDEPENDENT_MAX_SIZE文字の文字数を持つ UTF-8 フォー マットのNULL終端文字列)
		private string busSendName = String.Empty;
		public string BusSendName {
			get { return busSendName; }
			set { busSendName = value; }
		}
	}

	public class AcTomEnums {
		public AcTomEnums () {
		}
	}
	/// <summary>
	/// エフェクトの基底クラス。全エフェクトはこのクラスを継承しています。
	/// </summary>
	public class AcTomFx {
		/// <summary>
		/// Base implementations return 0 for FxType and SoundRendererType and do nothing in
		/// InitParams, so subclasses override these to give each effect kind its own values.
		/// </summary>
		public virtual byte FxType { get { return 0; } }
		// エフェクト名
		public String FxName {
			// An auto-property with no initializer, so FxName is null, not empty, until assigned.
			get;
			set;
		}
		// バイパスフラグ
		private byte bypass;
		public byte Bypass {
			get { return bypass; }
			set { bypass = value; }
		}
		// プラグインのタイプ
		private byte pluginType = 1;
		/// <summary>
		/// Defaults to 1, while the bypass byte defaults to 0.
		/// </summary>
		public byte PluginType {
			get { return pluginType; }
			set { pluginType = value; }
		}
		// 音量ボリュームバックアップ ワーク
		private ushort backupWorkOffset = 0xffff;
		public ushort BackupWorkOffset {
			get { return backupWorkOffset; }
			set { backupWorkOffset = value; }
		}
		// サウンド レンダラー専用のデータ
		public virtual byte SoundRendererType { get { return 0; } }

		// サイズ関連
		public virtual int GetParametersSize() { return 0; }
		public virtual object[] GetPrameters() { return null; }
		/// <summary>
		/// The backup work size is the number of parameters from GetPrameters times 4 bytes, cast
		/// to UInt16, so it depends on a subclass overriding GetPrameters; for example, 6
		/// parameters give 24.
		/// </summary>
		public virtual UInt16 GetSizeofDspBusFxBackupWork() { return (UInt16)(GetPrameters().Length * 4); }

		// デフォルトの引数の埋め込み
		public virtual void InitParams(AcOoDspFxBase fx) {
		}

		// 変換------
		protected float ConvertCentToRatio(float cent) {
			// Cents to a frequency ratio: 1200 gives 2.0, -1200 gives 0.5, and 100 gives about
			// 1.0595.
			return (float)Math.Pow(2.0f, (cent / 1200.0f));
		}
		protected float ConvertDecibelToRatio(float db) {
			// Decibels to an amplitude ratio: 0 gives 1.0, 20 gives 10.0, and -6 gives about
			// 0.501.
			return (float)Math.Pow(10.0f, (db / 20.0f));
		}
		// 正規化周波数を戻す
		private const float NORMALIZED_FREQ_EPSILON = (1.0f / 65536);
		/// <summary>
		/// Inputs within 1/65536 of 0 or 1 are snapped straight to these low and high limits, so
		/// the power function is not evaluated at the ends.
		/// </summary>
		private const float NORMALIZATION_FREQ_LOW = 24.0f;
		private const float NORMALIZATION_FREQ_HIGH = 24000.0f;
		private const float DENORMALIZE_FREQ_RANGE = 2.1735804f;
		private const float DENORMALIZE_FREQ_LOW_LOG2 = 4.5849624f;
		/// <summary>
		/// Maps a 0 to 1 value onto a logarithmic curve that runs from about 24 at 0 to about 24000
		/// at 1, clamped to that range.
		/// </summary>
		protected float DenormalizeFrequency(float normalized_freq) {
			if (normalized_freq <= NORMALIZED_FREQ_EPSILON) {
				return NORMALIZATION_FREQ_LOW;
			}
			else if (normalized_freq >= 1.0f - NORMALIZED_FREQ_EPSILON) {
				return NORMALIZATION_FREQ_HIGH;
			}
			else {
				// Traced: at 0.5 the exponent is (1 + 2.1735804 × 0.5) × 4.5849624, about 9.568,
				// and 2 raised to that is about 759, the geometric mean of 24 and 24000.
				float freq = (float)Math.Pow(2, (1.0f + DENORMALIZE_FREQ_RANGE * normalized_freq) * DENORMALIZE_FREQ_LOW_LOG2);
				// These clamps keep float rounding from pushing the result slightly outside 24 to
				// 24000.
				freq = Math.Max(freq, NORMALIZATION_FREQ_LOW);
				freq = Math.Min(freq, NORMALIZATION_FREQ_HIGH);
				return freq;
			}
		}
	}
	/// <summary>
	/// An ID and an initial value for one game variable; both default to 0.
	/// </summary>
	public class AcTomGameVariable {
		// ゲーム変数ID
		private ushort id;
		// ゲーム変数の初期値	
		private float value;
		#region プロパティ
		public ushort Id {
			get { return id; }
			set { id = value; }
		}
		public float Value {
			// Inside a get accessor, value is not a keyword, so this returns the field; the setter
			// needs this.value to tell the field apart from its implicit parameter.
			get { return value; }
			set { this.value = value; }
		}
		#endregion
	}
	/// <summary>
	/// Pairs a name with the game variable it labels, in the same way AcTomCueName pairs a name
	/// with a cue.
	/// </summary>
	internal class AcTomGameVariableName {
		// ゲーム変数名
		private string name = string.Empty;
		public string Name { get { return name; } set { this.name = value; } }
		// ゲーム変数
		private AcTomGameVariable gameVariable;
		public AcTomGameVariable GameVariable { get { return gameVariable; } set { this.gameVariable = value; } }
		// コンストラクタ
		public AcTomGameVariableName() {
		}
	}

	/// <summary>
	/// An AISAC graph: what it controls plus its list of points; the control type starts as non (0)
	/// because the field has no initializer.
	/// </summary>
	public class AcTomGraph {
		// コントロール対象タイプ
		private EnumAisacControlGraphType controlDestinationType;
		/// <summary>
		/// Only the first three names have explicit values, so the rest count on from 2: bus_0_send
		/// is 7, aisac_0 is 20, priority is 36 and pan_spread is 52. Inserting a name shifts every
		/// later number.
		/// </summary>
		public enum EnumAisacControlGraphType {
			non = 0,
			volume = 1,
			pitch = 2,
			bandpass_hi,
			bandpass_low,
			biquad_freq,
			biquad_q,
			bus_0_send,
			bus_1_send,
			bus_2_send,
			bus_3_send,
			bus_4_send,
			bus_5_send,
			bus_6_send,
			bus_7_send,
			pan3d_angle,
			pan3d_volume,
			pan3d_interior_distance,
			pan3d_center,
			pan3d_lfe,
			aisac_0,
			aisac_1,
			aisac_2,
			aisac_3,
			aisac_4,
			aisac_5,
			aisac_6,
			aisac_7,
			aisac_8,
			aisac_9,
			aisac_10,
			aisac_11,
			aisac_12,
			aisac_13,
			aisac_14,
			aisac_15,
			priority,		// waveform
			pre_delay_time,	// waveform
			biquad_gain,	// waveform
			pan3d_mixdown_center,	// waveform
			pan3d_mixdown_lfe,	// waveform
			eg_attack,		// waveform
			eg_release,		// waveform
			playback_ratio, // waveform
			dry_send_l, //waveform
			dry_send_r, //waveform
			dry_send_center, //waveform
			dry_send_lfe, //waveform
			dry_send_sl, //waveform
			dry_send_sr, //waveform
			dry_send_ex1, //waveform
			dry_send_ex2, //waveform
			pan_spread // waveform
		};
		public EnumAisacControlGraphType ControlDestinationType {
			get { return controlDestinationType; }
			set { controlDestinationType = value; }
		}
		// ポイントリスト
		private List<AcTomPoints> pointList = new List<AcTomPoints>();
		/// <summary>
		/// Internal, so only code in the same assembly can read or replace the point list.
		/// </summary>
		internal List<AcTomPoints> PointList {
			get { return pointList; }
			set { pointList = value; }
		}
	}
	/// <summary>
	/// Derives from AcTomObjectBase, so it can sit in a cue's ReferenceItem; its Id starts at
	/// 0xFFFFFFFF, the largest uint, until set.
	/// </summary>
	internal class AcTomOutsideLink : AcTomObjectBase{
		// ID
		private uint id = 0xFFFFFFFF;
		public uint Id {
			get { return id; }
			set { id = value; }
		}
		// Name
		private AcTomStringValue name;
		public AcTomStringValue Name {
			get { return this.name; }
			set { this.name = value; }
		}
		// UniqId
		private Guid uniqId;
		public Guid UniqId {
			get { return uniqId; }
			set { uniqId = value; }
		}
		// 接続先ACBの名前
		private AcTomStringValue cuesheetName;
		/// <summary>
		/// Null by default, like Name, because neither AcTomStringValue field has an initializer.
		/// </summary>
		public AcTomStringValue CuesheetName {
			get { return this.cuesheetName; }
			set { this.cuesheetName = value; }
		}
	}
}
