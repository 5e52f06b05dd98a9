/*
 * Builds the ACF config binary from an AcTomConfig. GenerateConfigBinary first sets shared state:
 * the log callback, this.tomConfig, this.type and seven fresh command hash tables. It then walks
 * each source list in a fixed order and turns every item into an AcCdgnAcf row object through the
 * Make*Table helpers. Each non-empty row list is serialized with a Cbn into a field of one
 * AcCdgnAcfHeader. The helpers read this.tomConfig to turn object references into ushort indices.
 * At the end the header itself is serialized with alignment, written to a temporary file and
 * swapped into the config path through an MD5 comparison with a backup path.
 */
using System;
using System.Reflection;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.Specialized;

using VellaNia.BrireRen.Utilities;

using VellaNia.SolraTro.AcCore;
using VellaNia.SolraTro.AcCore.AcCoreTomObject;


namespace VellaNia.Adx2.CodeGenerator
{

public partial class CodeGen
{
	/// <summary>
	/// Configバイナリを作成
	/// </summary>
	/// <param name="tomConfig">元データ</param>
	/// <param name="type">何を作成するか</param>
	/// <returns>true=成功/false=失敗</returns>
	public bool GenerateConfigBinary(AcTomConfig tomConfig, enumCodeGenType type, SendLogMessageFn func, ref string errorLog)
	{
		//出力イベント登録
		this.SendLogMessage = func;	//コールバックを登録

		// The Make*Table helpers below read this.tomConfig (bus, string, game-variable and
		// bus-name lists) to turn references into indices, so it must be assigned before any of
		// them runs.
		this.tomConfig = tomConfig;	//元データをコピー

		//ヘッダー生成
		ArrayList array = new ArrayList();
		// This one header object collects every serialized table; it is the only element of array,
		// which is itself serialized at the end as the "Header" table.
		AcCdgnAcfHeader AcCdgnAcfHeader = new AcCdgnAcfHeader();
		array.Add(AcCdgnAcfHeader);


		//ハッシュテーブルを初期化
		for ( int i = 0;
			  i < 7;
			  ++i)
		{
			// The seven command hash tables are replaced with new, empty dictionaries on every
			// call, so entries from an earlier generation do not carry into this one.
			commandHashTable[i] = new HybridDictionary();
		}
		// The header stores the generation type as a raw byte, and the same value is kept in
		// this.type for the terminator alignment switch further down.
		AcCdgnAcfHeader.Type = (byte)type;	//面倒だからenumCdgnAcfTypeは使わない
		this.type = type;

		// Only in_game_final switches the tables to big-endian; final, preview and in_game_preview
		// all stay little-endian.
		bool isBigEndian = false;	//リトルエンディアン

		//コンソールゲーム用バイナリなら
		if (this.type == enumCodeGenType.in_game_final)
		{
			isBigEndian = true;	//ビッグエンディアン
		}

		// The target is resolved from tomConfig.TargetType and stored as a byte; it is cast back
		// to enumCodeGenTarget two lines below so its enum field can be inspected.
		AcCdgnAcfHeader.Target = (byte)GetEnumCodeGenTarget( tomConfig.TargetType, null );	//どのatomレンダラー用のデータか
		AcCdgnAcfHeader.Name = tomConfig.Name;	//Config名
		AcCdgnAcfHeader.CategoriesParPlayback = (byte)tomConfig.CategoriesPerPlayback;	//１再生あたりに消費できるカテゴリー数

		enumCodeGenTarget target = (enumCodeGenTarget)AcCdgnAcfHeader.Target;	//ターゲットプラットフォーム
		// Reads by reflection the CategoryAttribute on the target's enum member; its Category text
		// becomes the start of the version string, and a member without that attribute gives null
		// here, so the next line throws.
		CategoryAttribute ca = (CategoryAttribute)Attribute.GetCustomAttribute(target.GetType().GetField( target.ToString() ), typeof( CategoryAttribute ));

		// Appends to whatever VersionString already holds, e.g. a category "X" adds "X Ver.1.15.01
		// Build:" followed by a newline.
		AcCdgnAcfHeader.VersionString += ca.Category + " Ver.1.15.01 Build:\n";	//暫定でビルドバージョンを登録
		AcCdgnAcfHeader.Md5Hash = tomConfig.Md5Hash;	//Md5Hash値

		AcCdgnAcfHeader.CharacterEncodingType = tomConfig.CharacterEncodingType;	//文字列エンコードタイプ
		AcCdgnAcfHeader.PreReadTime = tomConfig.PreReadTime;

		// The flag is written only when enabled; otherwise the header field keeps its initial
		// value.
		if (tomConfig.LinkedCueCategoryLimitFlag == true)
		{
			AcCdgnAcfHeader.LinkedCueCategoryLimitFlag = (byte)1;
		}
		//VoiceLimitGroupリスト生成
		ArrayList voiceLimitGroupList = new ArrayList();

		foreach (AcTomVoiceLimitGroup tomVoiceLimitGroup in tomConfig.VoiceLimitGroupList)
		{
			//VoiceLimitGroupテーブル生成
			MakeVoiceLimitGroupTable(tomVoiceLimitGroup, voiceLimitGroupList);
		}
		// Every table below follows this pattern: a Cbn set up with the string encoding and a
		// table name turns the row list into bytes, and the header field is assigned only when the
		// list has rows, so an empty source list leaves that field unset.
		Cbn cbn = new Cbn(tomConfig.StringEncode);
		cbn.table_name = "VoiceLimitGroup";
		if (voiceLimitGroupList.Count > 0)
		{
			AcCdgnAcfHeader.VoiceLimitGroupTable = cbn.MakeBinary(voiceLimitGroupList, voiceLimitGroupList.Count, isBigEndian, tomConfig.StringEncode);
		}

		ArrayList voiceLimitGroupWorkList = new ArrayList();
		// Work rows are derived from the finished voiceLimitGroupList, so this must run after the
		// group loop; unlike the other tables, the work table is serialized even when it has no
		// rows.
		MakeVoiceLimitGroupWrok(voiceLimitGroupList, voiceLimitGroupWorkList);
		Cbn cbnVoiceLimitGroupWork = new Cbn(tomConfig.StringEncode);
		cbnVoiceLimitGroupWork.table_name = "VoiceLimitGroupWork";
		AcCdgnAcfHeader.VoiceLimitGroupWork = cbnVoiceLimitGroupWork.MakeBinary(voiceLimitGroupWorkList, voiceLimitGroupWorkList.Count, isBigEndian, tomConfig.StringEncode);

		//DspSettingリスト生成
		ArrayList dspSettingList = new ArrayList();

		foreach (AcTomDspSetting tomDspSetting in tomConfig.DspSettingList)
		{
			//DspSettingテーブル生成
			MakeDspSettingTable(tomDspSetting, dspSettingList);
		}
		Cbn cbnDspSetting = new Cbn(tomConfig.StringEncode);
		cbnDspSetting.table_name = "DspSetting";
		if (dspSettingList.Count > 0)
		{
			AcCdgnAcfHeader.DspSettingTable = cbnDspSetting.MakeBinary(dspSettingList, dspSettingList.Count, isBigEndian, tomConfig.StringEncode);
		}

		//DspSettingSnapshotリスト生成
		ArrayList dspSettingSnapshotList = new ArrayList();

		foreach (AcTomDspSettingSnapshot tomDspSettingSnapshot in tomConfig.DspSettingSnapshotList)
		{
			//DspSettingSnapshotテーブル生成
			MakeDspSettingSnapshotTable(tomDspSettingSnapshot, dspSettingSnapshotList);
		}
		Cbn cbnDspSettingSnapshot = new Cbn(tomConfig.StringEncode);
		cbnDspSettingSnapshot.table_name = "DspSettingSnapshot";
		if (dspSettingSnapshotList.Count > 0)
		{
			AcCdgnAcfHeader.DspSettingSnapshotTable = cbnDspSettingSnapshot.MakeBinary(dspSettingSnapshotList, dspSettingSnapshotList.Count, isBigEndian, tomConfig.StringEncode);
		}

		//Busリスト生成
		ArrayList busList = new ArrayList();

		foreach (AcTomBus tomBus in tomConfig.BusList)
		{
			//Busテーブル生成
			MakeBusTable(tomBus, busList);
		}
		Cbn cbnBus = new Cbn(tomConfig.StringEncode);
		cbnBus.table_name = "Bus";
		if (busList.Count > 0)
		{
			AcCdgnAcfHeader.BusTable = cbnBus.MakeBinary(busList, busList.Count, isBigEndian, tomConfig.StringEncode);
		}

		//DspFxリスト生成
		ArrayList dspFxList = new ArrayList();

		foreach (AcTomFx tomDspFx in tomConfig.DspFxList)
		{
			//DspFxテーブル生成
			MakeDspFxTable(tomDspFx, dspFxList);
		}
		Cbn cbnDspFx = new Cbn(tomConfig.StringEncode);
		cbnDspFx.table_name = "DspFx";
		if (dspFxList.Count > 0)
		{
			// DspFx passes false instead of isBigEndian, so this table keeps the little-endian
			// flag even for in_game_final; GameVariable and Selector below do the same.
			AcCdgnAcfHeader.DspFxTable = cbnDspFx.MakeBinary(dspFxList, dspFxList.Count, false, tomConfig.StringEncode);
		}

		//BusLinkリスト生成
		ArrayList dspBusLinkList = new ArrayList();

		foreach (AcTomBusLink tomDspBusLink in tomConfig.DspBusLinkList)
		{
			//BusLinkテーブル生成
			MakeBusLinkTable(tomDspBusLink, dspBusLinkList);
		}
		Cbn cbnBusLink = new Cbn(tomConfig.StringEncode);
		cbnBusLink.table_name = "BusLink";
		if (dspBusLinkList.Count > 0)
		{
			AcCdgnAcfHeader.BusLinkTable = cbnBusLink.MakeBinary(dspBusLinkList, dspBusLinkList.Count, isBigEndian, tomConfig.StringEncode);
		}

		//BusNameリスト生成
		ArrayList busNameList = new ArrayList();

		foreach (AcTomStringValue tomBusName in tomConfig.BusNameList)
		{
			//BusNameテーブル生成
			MakeStringValueTable(tomBusName, busNameList);
		}
		Cbn cbnBusName = new Cbn(tomConfig.StringEncode);
		cbnBusName.table_name = "BusName";
		if (busNameList.Count > 0)
		{
			AcCdgnAcfHeader.BusNameTable = cbnBusName.MakeBinary(busNameList, busNameList.Count, isBigEndian, tomConfig.StringEncode);
		}

		//Busの個数分だけバッファ確保
		AcCdgnAcfHeader.BusNameActiveWork = new byte[tomConfig.BusNameList.Count * 2 + 8];

		//AisacControlNameリスト生成
		ArrayList aisacControlNameList = new ArrayList();

		foreach (AcTomAisacControl tomAisacControlName in tomConfig.AisacControlNameList)
		{
			//AisacControlName生成
			MakeAisacControlTable(tomAisacControlName, aisacControlNameList);
		}
		Cbn cbnAisacControlName = new Cbn(tomConfig.StringEncode);
		cbnAisacControlName.table_name = "AisacControlName";
		if (aisacControlNameList.Count > 0)
		{
			AcCdgnAcfHeader.AisacControlNameTable = cbnAisacControlName.MakeBinary(aisacControlNameList, aisacControlNameList.Count, isBigEndian, tomConfig.StringEncode);
		}

		//AisacControlIdリスト生成
		ArrayList aisacControlIdList = new ArrayList();

		foreach (AcTomAisacControl tomAisacControlId in tomConfig.AisacControlIdList)
		{
			//AisacControlId生成
			MakeAisacControlTable(tomAisacControlId, aisacControlIdList);
		}
		Cbn cbnAisacControlId = new Cbn(tomConfig.StringEncode);
		cbnAisacControlId.table_name = "AisacControlId";
		if (aisacControlIdList.Count > 0)
		{
			AcCdgnAcfHeader.AisacControlIdTable = cbnAisacControlId.MakeBinary(aisacControlIdList, aisacControlIdList.Count, isBigEndian, tomConfig.StringEncode);
		}

		//AisacControlを表示するのに必要なBus名を取得するためのテーブル
		ArrayList busNameListForAisacGraphTypeList = new ArrayList();

		foreach (AcTomStringValue busNameListForAisacGraphType in tomConfig.BusNameListForAisacGraphType)
		{
			// Each row records a position in tomConfig.BusNameList, the same list and order the
			// BusName table was built from above.
			MakeBusIdListForAisacGraphTypeTable(busNameListForAisacGraphType, busNameListForAisacGraphTypeList);	//BusId一覧テーブル生成
		}

		Cbn cbnAisacControl = new Cbn(tomConfig.StringEncode);
		cbnAisacControl.table_name = "BusIdListForAisacControl";
		if (busNameListForAisacGraphTypeList.Count > 0)
		{
			AcCdgnAcfHeader.BusNameIndexListForAisacGraphType = cbnAisacControl.MakeBinary(busNameListForAisacGraphTypeList, busNameListForAisacGraphTypeList.Count, isBigEndian, tomConfig.StringEncode);
		}


		//Aisacリスト生成
		ArrayList globalAisacList = new ArrayList();
		// graphList and autoModulationList are shared by the global and the per-cue Aisac loops,
		// so the Graph and AutoModulation tables hold rows from GlobalAisacList first, then from
		// AisacList, and are serialized only after both loops.
		ArrayList aisacList = new ArrayList();
		ArrayList graphList = new ArrayList();
		ArrayList autoModulationList = new ArrayList();
		foreach (AcTomAisac tomGlobalAisac in tomConfig.GlobalAisacList)
		{
			MakeAisacTable(tomGlobalAisac, globalAisacList, graphList, autoModulationList);	//Aisacテーブル生成
		}

		Cbn cbnGlobalAisac = new Cbn(tomConfig.StringEncode);
		cbnGlobalAisac.table_name = "GlobalAisac";
		if (globalAisacList.Count > 0)
		{
			AcCdgnAcfHeader.GlobalAisacTable = cbnGlobalAisac.MakeBinary(globalAisacList, globalAisacList.Count, isBigEndian, tomConfig.StringEncode);
		}

		foreach (AcTomAisac tomAisac in tomConfig.AisacList)
		{
			MakeAisacTable(tomAisac, aisacList, graphList, autoModulationList);	//Aisacテーブル生成
		}

		Cbn cbnAisac = new Cbn(tomConfig.StringEncode);
		cbnAisac.table_name = "Aisac";
		if (aisacList.Count > 0)
		{
			AcCdgnAcfHeader.AisacTable = cbnAisac.MakeBinary(aisacList, aisacList.Count, isBigEndian, tomConfig.StringEncode);
		}


		Cbn cbnGraph = new Cbn(tomConfig.StringEncode);
		cbnGraph.table_name = "Graph";
		if (graphList.Count > 0)
		{
			AcCdgnAcfHeader.GraphTable = cbnGraph.MakeBinary(graphList, graphList.Count, isBigEndian, tomConfig.StringEncode);
		}

		Cbn cbnAutoModulation = new Cbn(tomConfig.StringEncode);
		cbnAutoModulation.table_name = "AutoModulation";
		if (autoModulationList.Count > 0)
		{
			AcCdgnAcfHeader.AutoModulationTable = cbnAutoModulation.MakeBinary(autoModulationList, autoModulationList.Count, isBigEndian, tomConfig.StringEncode);
		}

		//GlobalAisacName生成
		ArrayList globalAisacNameList = new ArrayList();

		// Each name is built together with tomConfig.GlobalAisacList, which is passed in alongside
		// it, as CategoryList is for the category names and React rows.
		foreach (AcTomAisacName tomGlobalAisacName in tomConfig.GlobalAisacNameList)
		{
			//AisacName生成
			MakeAisacNameTable(tomGlobalAisacName, globalAisacNameList, tomConfig.GlobalAisacList);
		}
		Cbn cbnAisacName = new Cbn(tomConfig.StringEncode);
		cbnAisacName.table_name = "GlobalAisacName";
		if (globalAisacNameList.Count > 0)
		{
			AcCdgnAcfHeader.GlobalAisacNameTable = cbnAisacName.MakeBinary(globalAisacNameList, globalAisacNameList.Count, isBigEndian, tomConfig.StringEncode);
		}

		//Categoryリスト生成
		ArrayList categoryList = new ArrayList();
		ArrayList commandList = new ArrayList();

		// makedCategory is shared across the whole category loop so MakeCategoryTable can see
		// which categories it already produced; commandList is filled by the same calls.
		HybridDictionary makedCategory = new HybridDictionary();	//生成済みのCategoryテーブル対応表

		foreach (AcTomCategory tomCategory in tomConfig.CategoryList)
		{
			//Categoryテーブル生成
			MakeCategoryTable(tomCategory, categoryList, commandList, makedCategory );
		}
		Cbn cbnCategory = new Cbn(tomConfig.StringEncode);
		cbnCategory.table_name = "Category";
		if (categoryList.Count > 0)
		{
			AcCdgnAcfHeader.CategoryTable = cbnCategory.MakeBinary(categoryList, categoryList.Count, isBigEndian, tomConfig.StringEncode);
		}

		//CategoryName生成
		ArrayList categoryNameList = new ArrayList();

		foreach (AcTomCategoryName tomCategoryName in tomConfig.CategoryNameList)
		{
			//CategoryName生成
			MakeCategoryNameTable(tomCategoryName, categoryNameList, tomConfig.CategoryList);
		}
		Cbn cbnCategoryName = new Cbn(tomConfig.StringEncode);
		cbnCategoryName.table_name = "CategoryName";
		if (categoryNameList.Count > 0)
		{
			AcCdgnAcfHeader.CategoryNameTable = cbnCategoryName.MakeBinary(categoryNameList, categoryNameList.Count, isBigEndian, tomConfig.StringEncode);
		}

		// The Command table is serialized only after the category loop, because that loop is what
		// fills commandList.
		Cbn cbnCommand = new Cbn(tomConfig.StringEncode);
		cbnCommand.table_name = "Command";
		if (commandList.Count > 0)
		{
			AcCdgnAcfHeader.CommandTable = cbnCommand.MakeBinary(commandList, commandList.Count, isBigEndian, tomConfig.StringEncode);
		}

		//Reactリスト生成
		ArrayList reactList = new ArrayList();

		// React rows store their source and destination as positions in tomConfig.CategoryList,
		// the same order the Category table was built in above.
		foreach (AcTomReact tomReact in tomConfig.ReactList)
		{
			//Reactテーブル生成
			MakeReactTable(tomReact, reactList, tomConfig.CategoryList);
		}
		Cbn cbnReact = new Cbn(tomConfig.StringEncode);
		cbnReact.table_name = "React";
		if (reactList.Count > 0)
		{
			AcCdgnAcfHeader.ReactTable = cbnReact.MakeBinary(reactList, reactList.Count, isBigEndian, tomConfig.StringEncode);
		}

		//CueLimitWorkTableのサイズ取得

		ushort cueLimitListWorks = 0;
		ushort cueLimitNodeWorks = 0;
		int cueLimitWorkTableSize = 0;

		// Both branches read the same two counts; any other type leaves both at zero, which skips
		// the cue-limit work buffer entirely.
		switch (type)
		{
			case enumCodeGenType.final:
			case enumCodeGenType.preview:
				cueLimitListWorks = tomConfig.NumCueLimitListWorks;
				cueLimitNodeWorks = (ushort)tomConfig.NumCueLimitNodeWorks;
				break;
			case enumCodeGenType.in_game_final:
			case enumCodeGenType.in_game_preview:
				cueLimitListWorks = tomConfig.NumCueLimitListWorks;
				cueLimitNodeWorks = (ushort)tomConfig.NumCueLimitNodeWorks;
				break;
			default:
				break;
		}

		// The size is 8 bytes plus two list buffers and the node list, scaled by PointerSize: with
		// 3 list works and 10 node works it is 8 + 3*24*2 + 10*16 = 312 bytes for PointerSize 8,
		// or 8 + 3*12*2 + 10*8 = 160 bytes otherwise.
		if (cueLimitListWorks > 0)
		{
			cueLimitWorkTableSize = 8 + 0;	//バージョンチェック用

			if (PointerSize == 8)
			{
				cueLimitWorkTableSize += cueLimitListWorks * 24 * 2;	//ListBuffer * 2
				cueLimitWorkTableSize += cueLimitNodeWorks * 16;		//CueLimitNodeList
			}
			else
			{
				cueLimitWorkTableSize += cueLimitListWorks * 12 * 2;	//ListBuffer * 2
				cueLimitWorkTableSize += cueLimitNodeWorks * 8;			//CueLimitNodeList
			}

			//AcCdgnAcfHeader格納
			AcCdgnAcfHeader.NumCueLimitListWorks = cueLimitListWorks;
			AcCdgnAcfHeader.NumCueLimitNodeWorks = cueLimitNodeWorks;
			//バッファ確保
			AcCdgnAcfHeader.CueLimitWorkTable = new byte[cueLimitWorkTableSize];
		}


		//GameVariableリスト生成
		ArrayList gameVariableList = new ArrayList();

		foreach (AcTomGameVariable tomGameVariable in tomConfig.GameVariableList)
		{
			MakeGameVariableTable(tomGameVariable, gameVariableList);	//GameVariableテーブル生成
		}

		Cbn cbnGameVariable = new Cbn(tomConfig.StringEncode);
		cbnGameVariable.table_name = "GameVariable";
		if (gameVariableList.Count > 0)
		{
			AcCdgnAcfHeader.GameVariableTable = cbnGameVariable.MakeBinary(gameVariableList, gameVariableList.Count, false, tomConfig.StringEncode);
		}

		ArrayList gameVariableNameList = new ArrayList();

		foreach (AcTomGameVariableName tomGameVariableName in tomConfig.GameVariableNameList)
		{
			MakeGameVariableNameTable(tomGameVariableName, gameVariableNameList);	//GameVariableNameテーブル生成
		}

		Cbn cbnGameVariableName = new Cbn(tomConfig.StringEncode);
		cbnGameVariableName.table_name = "GameVariableName";
		if (gameVariableNameList.Count > 0)
		{
			AcCdgnAcfHeader.GameVariableNameTable = cbnGameVariableName.MakeBinary(gameVariableNameList, gameVariableNameList.Count, isBigEndian, tomConfig.StringEncode);
		}

		//Snapshotのバッファが必要なら確保
		if (tomConfig.SnapshotWorkSize != 0)
		{
			// The snapshot backup buffer is allocated only for a non-zero size, and as a new array
			// it holds only zeros.
			AcCdgnAcfHeader.SnapshotBackupWork = new byte[tomConfig.SnapshotWorkSize];
		}

		//Selectorリスト生成
		ArrayList selectorList = new ArrayList();

		foreach (AcTomSelector tomSelector in tomConfig.SelectorList)
		{
			//Selectorテーブル生成
			MakeSelectorTable(tomSelector, selectorList);
		}
		Cbn cbnSelector = new Cbn(tomConfig.StringEncode);
		cbnSelector.table_name = "Selector";
		if (selectorList.Count > 0)
		{
			AcCdgnAcfHeader.SelectorTable = cbnSelector.MakeBinary(selectorList, selectorList.Count, false, tomConfig.StringEncode);
		}

		//StringValueリスト生成
		ArrayList stringValueList = new ArrayList();

		// StringValueList is the list MakeSelectorTable indexes for LabelStartIndex, and its rows
		// are serialized in that same order as the "Strings" table.
		foreach (AcTomStringValue tomStringValue in tomConfig.StringValueList)
		{
			MakeStringValueTable(tomStringValue, stringValueList);	//StringValueテーブル生成
		}

		Cbn cbnStringValue = new Cbn(tomConfig.StringEncode);
		cbnStringValue.table_name = "Strings";
		if (stringValueList.Count > 0)
		{
			AcCdgnAcfHeader.StringValueTable = cbnStringValue.MakeBinary(stringValueList, stringValueList.Count, isBigEndian, tomConfig.StringEncode);
		}

		//RegistrationOptionリスト生成
		ArrayList registrationOptionList = new ArrayList();

		foreach (AcTomRegistrationOptions tomRegistrationOption in tomConfig.RegistrationOptionList)
		{
			//AcTomRegistrationOptionsテーブル生成
			MakeRegistrationOptionTable(tomRegistrationOption, registrationOptionList);
		}
		Cbn cbnRegistrationOption = new Cbn(tomConfig.StringEncode);
		cbnRegistrationOption.table_name = "RegistrationOptions";
		if (registrationOptionList.Count > 0)
		{
			AcCdgnAcfHeader.RegistrationOption = cbnRegistrationOption.MakeBinary(registrationOptionList, registrationOptionList.Count, isBigEndian, tomConfig.StringEncode);
		}

		// The header is serialized last because every table above is first stored into
		// AcCdgnAcfHeader; VldAlign sets the alignment of where the data starts.
		Cbn cbnAcfHeader = new Cbn(tomConfig.StringEncode);	//ヘッダー

		//アライメントのサイズ
		cbnAcfHeader.VldAlign = dataAlign;	//開始地点のアライメント

		//terminatorのアラインメント
		switch (this.type)
		{
			// in_game_final pads to tomConfig.InGamePreviewBinarySize and the other three types to
			// sizeAlign; any other enum value leaves SizeAlign as the Cbn set it.
			case enumCodeGenType.final:
			case enumCodeGenType.preview:
			case enumCodeGenType.in_game_preview:
				cbnAcfHeader.SizeAlign = sizeAlign;
				break;

			case enumCodeGenType.in_game_final:
				cbnAcfHeader.SizeAlign = (int)tomConfig.InGamePreviewBinarySize;
				break;
		}


		cbnAcfHeader.table_name = "Header";
		byte[] bin_header = cbnAcfHeader.MakeBinary( array, array.Count, isBigEndian, tomConfig.StringEncode );


		// The new binary is written first to path + "_tmp"; CompareMd5HashAndReplaceFile then
		// handles the swap into path, with path + "_bak" as the backup location.
		string path = tomConfig.ConfigFilePath;
		string newpath = path + "_tmp";
		string backuppath = path + "_bak";

		Uty.SaveFile( newpath, bin_header );


		bool isPreUnchanged;
		// On failure the error text is logged and false is returned before CleanAllHashTable runs.
		if( !AcCoreManagerFileUtility.CompareMd5HashAndReplaceFile( newpath, path, backuppath, ref errorLog, false, out isPreUnchanged, cleanBuildFlag ) ) {
			OnSendLogMessage(errorLog);
			return false;
		}
		// When isPreUnchanged comes back false, a localized CancelUpdateFile message is logged
		// with the path's backslashes turned into forward slashes.
		if( !isPreUnchanged ) {
			OnSendLogMessage( string.Format(LocalizeTextHelper.GetText(Messages.CancelUpdateFile), path.Replace("\\","/") ) );
		}

		//Hashテーブルを初期化
		CleanAllHashTable();

		// true is returned whether or not isPreUnchanged was set, once the compare-and-replace
		// call succeeded.
		return true;
	}

//以下内部処理

	#region 各Acfテーブル生成関数

	/// <summary>
	/// RegistrationOptionsテーブル生成
	/// </summary>
	/// <param name="tomRegistrationOption">RegistrationOptionsの元データ</param>
	/// <param name="registrationOptionList">格納先のリスト</param>
	private void MakeRegistrationOptionTable(AcTomRegistrationOptions tomRegistrationOption, ArrayList registrationOptionList)
	{
		// Copies the nine registration values unchanged into one row; GenerateConfigBinary adds
		// one row per entry of RegistrationOptionList.
		AcCdgnAcfRegistrationOptionTable AcCdgnAcfRegistrationOptionTable = new AcCdgnAcfRegistrationOptionTable();

		AcCdgnAcfRegistrationOptionTable.HcamxOutputSamplingRate = tomRegistrationOption.HcamxOutputSamplingRate;
		AcCdgnAcfRegistrationOptionTable.DefaultDspBusSettingName = tomRegistrationOption.DefaultDspBusSettingName;
		AcCdgnAcfRegistrationOptionTable.MaxVirtualVoices = tomRegistrationOption.MaxVirtualVoices;
		AcCdgnAcfRegistrationOptionTable.MaxParameterBlocks = tomRegistrationOption.MaxParameterBlocks;
		AcCdgnAcfRegistrationOptionTable.MaxSequences = tomRegistrationOption.MaxSequences;
		AcCdgnAcfRegistrationOptionTable.MaxTracks = tomRegistrationOption.MaxTracks;
		AcCdgnAcfRegistrationOptionTable.MaxTrackItems = tomRegistrationOption.MaxTrackItems;
		AcCdgnAcfRegistrationOptionTable.MaxPitch = tomRegistrationOption.MaxPitch;
		AcCdgnAcfRegistrationOptionTable.MaxFaders = tomRegistrationOption.MaxFaders;

		//リストに追加
		registrationOptionList.Add( AcCdgnAcfRegistrationOptionTable );
	}

	/// <summary>
	/// BusIdListForAisacControlテーブル生成
	/// </summary>
	/// <param name="busName">BusNameの元データ</param>
	/// <param name="busNameListForAisacGraphType">格納先のリスト</param>
	private void MakeBusIdListForAisacGraphTypeTable(AcTomStringValue busName, ArrayList busNameListForAisacGraphType)
	{
		AcCdgnAcfBusIdTable AcCdgnAcfBusIdTable = new AcCdgnAcfBusIdTable();

		// The row holds only the bus name's position in tomConfig.BusNameList, cast to ushort.
		AcCdgnAcfBusIdTable.Id = (ushort)tomConfig.BusNameList.IndexOf(busName);

		//リストに追加
		busNameListForAisacGraphType.Add( AcCdgnAcfBusIdTable );
	}

	/// <summary>
	/// Selectorテーブル生成
	/// </summary>
	/// <param name="tomSelector">Selectorの元データ</param>
	/// <param name="selectorList">格納先のリスト</param>
	private void MakeSelectorTable(AcTomSelector tomSelector, ArrayList selectorList)
	{
		AcCdgnAcfSelectorTable AcCdgnAcfSelectorTable = new AcCdgnAcfSelectorTable();

		AcCdgnAcfSelectorTable.Name				= tomSelector.Name;	//名前
		AcCdgnAcfSelectorTable.NumLabels		= (ushort)tomSelector.Labels.Count;	//ラベル数

		if (tomSelector.GlobalDefaultLabel != null)
		{
			// GlobalLabelIndex is the default label's position inside the selector's own Labels,
			// not in the string table; without a default label the field keeps its initial value.
			AcCdgnAcfSelectorTable.GlobalLabelIndex = (ushort)tomSelector.Labels.IndexOf(tomSelector.GlobalDefaultLabel); //デフォルトラベルのインデックス
		}

		if (tomSelector.Labels.Count > 0)
		{
			// Only the first label's position in tomConfig.StringValueList is stored, next to
			// NumLabels; a selector with no labels leaves LabelStartIndex at its initial value.
			AcCdgnAcfSelectorTable.LabelStartIndex	= (ushort)tomConfig.StringValueList.IndexOf(tomSelector.Labels[0]);	//ラベルのインデックス
		}
		//リストに追加
		selectorList.Add( AcCdgnAcfSelectorTable );
	}

	/// <summary>
	/// DspSettingSnapshotテーブル生成
	/// </summary>
	/// <param name="tomDspSettingSnapshot">DspSettingSnapshotの元データ</param>
	/// <param name="dspSettingSnapshotList">格納先のリスト</param>
	private void MakeDspSettingSnapshotTable(AcTomDspSettingSnapshot tomDspSettingSnapshot, ArrayList dspSettingSnapshotList)
	{
		AcCdgnAcfDspSettingSnapshotTable AcCdgnAcfDspSettingSnapshotTable = new AcCdgnAcfDspSettingSnapshotTable();
		AcCdgnAcfDspSettingSnapshotTable.Name = tomDspSettingSnapshot.Name;	//名前
		AcCdgnAcfDspSettingSnapshotTable.NumBuses = (byte)tomDspSettingSnapshot.BusList.Count;	//バス数
		// StartIndex ends as the smallest tomConfig.BusList index among the snapshot's buses, but
		// an index replaces it only when below the value StartIndex starts with; e.g. buses at 4,
		// 2 and 7 with a larger start value give 2.
		foreach(AcTomBus tomBus in tomDspSettingSnapshot.BusList)
		{
			if (tomConfig.BusList.IndexOf(tomBus) < AcCdgnAcfDspSettingSnapshotTable.StartIndex)
			{
				AcCdgnAcfDspSettingSnapshotTable.StartIndex = (ushort)tomConfig.BusList.IndexOf(tomBus);
			}
		}
		AcCdgnAcfDspSettingSnapshotTable.NumExtendBuses = (byte)tomDspSettingSnapshot.ExtendBusList.Count;	//エクスバス数
		// Extended buses get the same minimum search into StartExtendBusIndex, also over
		// tomConfig.BusList.
		foreach(AcTomBus tomExtendBus in tomDspSettingSnapshot.ExtendBusList)
		{
			if (tomConfig.BusList.IndexOf(tomExtendBus) < AcCdgnAcfDspSettingSnapshotTable.StartExtendBusIndex)
			{
				AcCdgnAcfDspSettingSnapshotTable.StartExtendBusIndex = (ushort)tomConfig.BusList.IndexOf(tomExtendBus);
			}
		}

		//リストに追加
		dspSettingSnapshotList.Add( AcCdgnAcfDspSettingSnapshotTable );
	}



	/// <summary>
	/// GameVariableNameテーブル生成
	/// </summary>
	/// <param name="tomGameVariableName">名前の元データ</param>
	/// <param name="gameVariableNameList">格納先のリスト</param>
	private void MakeGameVariableNameTable(AcTomGameVariableName tomGameVariableName, ArrayList gameVariableNameList)
	{
		AcCdgnAcfGameVariableNameTable AcCdgnAcfGameVariableNameTable = new AcCdgnAcfGameVariableNameTable();

		AcCdgnAcfGameVariableNameTable.Name = tomGameVariableName.Name;	//文字列
		// Index is the linked game variable's position in tomConfig.GameVariableList, the order
		// the GameVariable table rows are built in.
		AcCdgnAcfGameVariableNameTable.Index = (ushort)tomConfig.GameVariableList.IndexOf(tomGameVariableName.GameVariable);

		//リストに追加
		gameVariableNameList.Add(AcCdgnAcfGameVariableNameTable);
	}


	/// <summary>
	/// GameVariableテーブル生成
	/// </summary>
	/// <param name="tomGameVariable">GameVariableの元データ</param>
	/// <param name="gameVariableList">格納先のリスト</param>
	private void MakeGameVariableTable(AcTomGameVariable tomGameVariable, ArrayList gameVariableList)
	{
		AcCdgnAcfGameVariableTable AcCdgnAcfGameVariableTable = new AcCdgnAcfGameVariableTable();

		AcCdgnAcfGameVariableTable.Id = tomGameVariable.Id;	//Id
		// The source Value becomes the row's DefaultValue.
		AcCdgnAcfGameVariableTable.DefaultValue = tomGameVariable.Value;

		//リストに追加
		gameVariableList.Add(AcCdgnAcfGameVariableTable);
	}

	/// <summary>
	/// Builds the same row type as MakeGameVariableTable but sets only Id, so DefaultValue keeps
	/// its initial value.
	/// </summary>
	private void MakeGameVariableTableForHash(AcTomGameVariable tomGameVariable, ArrayList gameVariableList)
	{
		AcCdgnAcfGameVariableTable AcCdgnAcfGameVariableTable = new AcCdgnAcfGameVariableTable();

		AcCdgnAcfGameVariableTable.Id = tomGameVariable.Id;	//Id

		//リストに追加
		gameVariableList.Add(AcCdgnAcfGameVariableTable);
	}


	/// <summary>
	/// Reactテーブル生成
	/// </summary>
	/// <param name="tomReact">Reactの元データ</param>
	/// <param name="reactList">格納先のリスト</param>
	private void MakeReactTable(AcTomReact tomReact, ArrayList reactList, List<AcTomCategory> list)
	{
		AcCdgnAcfReactTable AcCdgnAcfReactTable = new AcCdgnAcfReactTable();

		// Both categories are looked up in the passed list; List.IndexOf returns -1 for a category
		// not in it, which the ushort cast turns into 65535 under default unchecked arithmetic.
		AcCdgnAcfReactTable.Src				= (ushort)list.IndexOf(tomReact.SrcCategory);	//ソースカテゴリー
		AcCdgnAcfReactTable.Dest			= (ushort)list.IndexOf(tomReact.DestCategory);	//ディストカテゴリー

		AcCdgnAcfReactTable.DecrementTime = tomReact.DecrementTime;		//ディクリメントにかかる時間
		AcCdgnAcfReactTable.IncrementTime = tomReact.IncrementTime;		//インクリメントにかかる時間
		AcCdgnAcfReactTable.Level			= tomReact.Level;		//影響度

		AcCdgnAcfReactTable.HoldType		= (byte)tomReact.HoldType;
		AcCdgnAcfReactTable.HoldTime		= tomReact.HoldTime;
		AcCdgnAcfReactTable.CountPausingCue = tomReact.CountPausingCue;
		AcCdgnAcfReactTable.ParameterId		= tomReact.ParameterId;
		AcCdgnAcfReactTable.StartCurveType	= (byte)tomReact.StartCurveType;
		// Strength is scaled by 100 and has 0.5 added before the byte cast truncates, so it rounds
		// to the nearest whole number, e.g. 0.25 gives 25.5 and is stored as 25, and 0.257 gives
		// 26.2 and is stored as 26; EndCurveStrength uses the same conversion.
		AcCdgnAcfReactTable.StartCurveStrength = (byte)((tomReact.StartCurveStrength * 100) + 0.5f);	//TOMの数値をバイナリに変換
		AcCdgnAcfReactTable.EndCurveType	= (byte)tomReact.EndCurveType;
		AcCdgnAcfReactTable.EndCurveStrength	= (byte)((tomReact.EndCurveStrength * 100) + 0.5f);	//TOMの数値をバイナリに変換


		//リストに追加
		reactList.Add( AcCdgnAcfReactTable );
	}

	#endregion

}

}
