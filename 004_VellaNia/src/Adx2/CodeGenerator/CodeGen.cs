using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using VellaNia.SolraTro.AcCore.AcCoreTomObject;
using VellaNia.BrireRen.Utilities;

namespace VellaNia.Adx2.CodeGenerator
{
    /// <summary>
    /// コード生成
    /// </summary>
    public partial class CodeGen
    {
        enumCodeGenType type;
        AcTomCueSheet tomCueSheet;
        AcTomConfig tomConfig;
        bool cleanBuildFlag;   // true:クリーンビルド

        /// <summary>
        /// Seven dictionaries, one per index 0 to 6; the count 7 is repeated as a literal in the
        /// constructor and CleanAllHashTable loops, so changing the array size means updating both
        /// loops too.
        /// </summary>
        HybridDictionary[] commandHashTable = new HybridDictionary[7];

        public CodeGen()
        {
            // Each slot gets its own empty dictionary, so CleanAllHashTable can call Clear on
            // every entry without a null check.
            for (int i = 0; i < 7; ++i)
            {
                commandHashTable[i] = new HybridDictionary();
            }
        }

        /// <summary>
        /// Empties all seven dictionaries in place rather than replacing them. GenerateBinary calls
        /// it before each cue sheet and once after the last, so entries don't carry over from one
        /// cue sheet to the next.
        /// </summary>
        public void CleanAllHashTable()
        {
            // ハッシュをクリア
            for (int i = 0; i < 7; ++i)
            {
                commandHashTable[i].Clear();
            }
        }

        /// <summary>
        /// クリーンビルドフラグ
        /// </summary>
        public bool CleanBuildFlag
        {
            get { return cleanBuildFlag; }
            set { this.cleanBuildFlag = value; }
        }

		/// <summary>
		/// ログ出力
		/// </summary>
		public event SendLogMessageFn SendLogMessage;
		/// <summary>
		/// Raises SendLogMessage with this object as sender; with no subscriber the message is
		/// dropped instead of throwing a NullReferenceException.
		/// </summary>
		protected void OnSendLogMessage( string message )
		{
			if ( this.SendLogMessage != null )
			{
				SendLogMessage( this, message );
			}
		}

        /// <summary>
        /// Both alignments default to 32 bytes and, among the methods here, are applied only to the
        /// header table in GenerateAcfMd5Hash; DataAlign can change the data alignment, while
        /// sizeAlign has no setter here and stays 32.
        /// </summary>
        int dataAlign = 32;
        int sizeAlign = 32;

        /// <summary>
        /// Pointer width in bytes, 8 by default; GetEnumCodeGenTarget overwrites it on every call
        /// that doesn't throw, so its value reflects the last target resolved.
        /// </summary>
        int PointerSize = 8;

        /// <summary>
        /// データの開始位置を何バイトアラインするかを指定
        /// </summary>
        public int DataAlign
        {
            set { this.dataAlign = value; }
            get { return this.dataAlign; }
        }
        /// <summary>
        /// ターゲット取得
        /// </summary>
        public enumCodeGenTarget GetEnumCodeGenTarget(AcTomConfig.EnumTargetType TargetType, List<AcTomWaveform> waveformList)
        {
            // ターゲット設定
            switch (TargetType) {
                // Each case both sets PointerSize to 4 or 8 and returns a code generation target.
                // PC, iPhone, PS3, PS4, XboxOne, WebGL and Android map to pc with 8-byte pointers,
                // DS maps to pc with 4, and PSP, Wii, 3DS, PSP2 and WiiU get their own targets
                // with 4.
                case AcTomConfig.EnumTargetType.DS:
                    PointerSize = 4;
                    return enumCodeGenTarget.pc;
                case AcTomConfig.EnumTargetType.iPhone:
                    PointerSize = 8;
                    return enumCodeGenTarget.pc;
                case AcTomConfig.EnumTargetType.PC:
                    PointerSize = 8;
                    return enumCodeGenTarget.pc;
                case AcTomConfig.EnumTargetType.PS3:
                    PointerSize = 8;
                    return enumCodeGenTarget.pc;
                case AcTomConfig.EnumTargetType.PS4:
                    PointerSize = 8;
                    return enumCodeGenTarget.pc;
                case AcTomConfig.EnumTargetType.PSP:
                    PointerSize = 4;
                    return enumCodeGenTarget.psp;
                case AcTomConfig.EnumTargetType.Wii:
                    PointerSize = 4;
                    return enumCodeGenTarget.wii;
                case AcTomConfig.EnumTargetType.Xbox360:
                    // Xbox360 depends on the waveforms: the first waveform encoded as xbox360_xma
                    // selects the xbox360 target with 4-byte pointers and ends the scan; a null
                    // list, an empty list or one with no XMA waveform falls through to pc with
                    // 8-byte pointers.
                    if (waveformList != null) {
                        foreach (AcTomWaveform w in waveformList) {
                            if (w.EncodeType == AcTomWaveform.enumEncodeType.xbox360_xma) {
                                PointerSize = 4;
                                return enumCodeGenTarget.xbox360;
                            }
                        }
                    }
                    PointerSize = 8;
                    return enumCodeGenTarget.pc;
                case AcTomConfig.EnumTargetType.XboxOne:
                    PointerSize = 8;
                    return enumCodeGenTarget.pc;
                case AcTomConfig.EnumTargetType._3DS:
                    PointerSize = 4;
                    return enumCodeGenTarget._3ds;
                case AcTomConfig.EnumTargetType.PSP2:
                    PointerSize = 4;
                    return enumCodeGenTarget.psp2;
                // Public is the only 8-byte target that returns its own _public value instead of
                // pc.
                case AcTomConfig.EnumTargetType.Public:
                    PointerSize = 8;
                    return enumCodeGenTarget._public;
                case AcTomConfig.EnumTargetType.WiiU:
                    PointerSize = 4;
                    return enumCodeGenTarget.wiiu;
                case AcTomConfig.EnumTargetType.WebGL:
                    PointerSize = 8;
                    return enumCodeGenTarget.pc;
                case AcTomConfig.EnumTargetType.Android:
                    PointerSize = 8;
                    return enumCodeGenTarget.pc;
                // Any target type without a case throws, so a new target type must get a case here
                // before code generation can run for it.
                default:
                    throw new NotImplementedException("このターゲットは未対応ですよ！！");
            }
        }


		#region ■■■ 開発者用Debug機能 ■■■

		/// <summary>
		/// テスト用のバイナリを作成する
		/// </summary>
		public bool GenerateBinary(
			AcTomRoot tomRoot,
			enumCodeGenType type,
			bool afs2Mode,
			SendLogMessageFn func,
			ref string errorLog
		)
		{
			// Assigning replaces every handler already subscribed to SendLogMessage with func
			// alone; a null func turns logging off through the null check in OnSendLogMessage.
			this.SendLogMessage = func;

			foreach ( AcTomCueSheet c in tomRoot.CuesheetList ) {
				// Cleared before each cue sheet so entries left by the previous sheet can't affect
				// this one.
				this.CleanAllHashTable();

				// Every cue sheet shares the same config, afs2Mode and errorLog; errorLog is
				// passed by ref, so whatever GenerateCuesheetBinary writes into it reaches the
				// caller.
				if ( !this.GenerateCuesheetBinary(
					c,
					type,
					tomRoot.Config,
					afs2Mode,
					ref errorLog
				) ) {
					// Stops at the first failing cue sheet: later sheets are skipped and the
					// closing clear below is not reached, so the dictionaries keep that sheet's
					// entries until the next clear.
					return false;
				}
			}
			// On success the dictionaries are left empty; with an empty CuesheetList this is the
			// only clear and the method still returns true.
			this.CleanAllHashTable();
			return true;
		}

		#endregion


        /// <summary>
        /// ACFのconfig情報からMD5ハッシュを生成する
        /// </summary>
        public byte[] GenerateAcfMd5Hash(AcTomConfig tomConfig)
        {
            // Stores the config in the shared field, replacing whatever an earlier call set.
            this.tomConfig = tomConfig;

            ArrayList headerList = new ArrayList();
            AcCdgnAcfHeader4Md5Hash headerAcf2 = new AcCdgnAcfHeader4Md5Hash();
            // The header is the only element of headerList and is serialized last, after the table
            // properties below have been assigned.
            headerList.Add(headerAcf2);

            #region テーブルの作成とバイナリ化

            #region リストをためるところまで
            // voicelimitgroup
            ArrayList vlgList = new ArrayList();
            // The first eight config collections are each turned into rows in their own list here;
            // the lists are serialized further down in the same order.
            foreach (AcTomVoiceLimitGroup vlg in tomConfig.VoiceLimitGroupList) {
                this.MakeVoiceLimitGroupTable4Md5Hash(vlg, vlgList);
            }
            // aisaccontrol
            ArrayList aisacControlList = new ArrayList();
            foreach (AcTomAisacControl aisacControl in tomConfig.AisacControlNameList) {
                this.MakeAisacControlTable(aisacControl, aisacControlList);
            }
            // aisaccontrol
            ArrayList aisacIdList = new ArrayList();
            foreach (AcTomAisacControl aisacControl in tomConfig.AisacControlIdList) {
                this.MakeAisacControlTable(aisacControl, aisacIdList);
            }
            // globalAisacName
            ArrayList globalAisacNameList = new ArrayList();
            foreach (AcTomAisacName g in tomConfig.GlobalAisacNameList) {
                // Global AISAC names are built with GlobalAisacList passed alongside, and category
                // names below with CategoryList.
                this.MakeAisacNameTable(g, globalAisacNameList, tomConfig.GlobalAisacList);
            }

            // Category
            ArrayList categoryList = new ArrayList();
            foreach (AcTomCategory tomCategory in tomConfig.CategoryList) {
                // Categories are built with both extra arguments null.
                this.MakeCategoryTable(tomCategory, categoryList, null, null);
            }

            // CategoryName
            ArrayList categoryNameList = new ArrayList();
            foreach (AcTomCategoryName c in tomConfig.CategoryNameList) {
                this.MakeCategoryNameTable(c, categoryNameList, tomConfig.CategoryList);
            }

            // GameVariable
            ArrayList gameVariableList = new ArrayList();
            foreach (AcTomGameVariable g in tomConfig.GameVariableList) {
                this.MakeGameVariableTableForHash(g, gameVariableList);
            }
            // GameVariableName
            ArrayList gameVariableNameList = new ArrayList();
            foreach (AcTomGameVariableName g in tomConfig.GameVariableNameList) {
                this.MakeGameVariableNameTable(g, gameVariableNameList);
            }

            #endregion

            // VoiceLimitGroup
            Cbn vlgTable = new Cbn( tomConfig.StringEncode );
            vlgTable.table_name = "VoiceLimitGroup";
            // Every table follows one pattern: a Cbn is created and named, but MakeBinary runs
            // only when its list has rows, so an empty collection leaves the matching header
            // property unassigned instead of holding an empty table.
            if ( vlgList.Count > 0 ) {
                headerAcf2.VoiceLimitGroupTable = vlgTable.MakeBinary(vlgList, vlgList.Count, true, tomConfig.StringEncode);
            }
            // AisacControlName
            Cbn aisacControlTable = new Cbn(tomConfig.StringEncode);
            aisacControlTable.table_name = "AisacControlName";
            if (aisacControlList.Count > 0)
            {
                headerAcf2.AisacControlNameTable = aisacControlTable.MakeBinary(aisacControlList, aisacControlList.Count, true, tomConfig.StringEncode);
            }
            // AisacControlId
            Cbn aisacIdTable = new Cbn(tomConfig.StringEncode);
            aisacIdTable.table_name = "AisacControlId";
            if (aisacIdList.Count > 0)
            {
                headerAcf2.AisacControlIdTable = aisacIdTable.MakeBinary(aisacIdList, aisacIdList.Count, true, tomConfig.StringEncode);
            }
            // globalAisacName
            Cbn globalAisacNameTable = new Cbn(tomConfig.StringEncode);
            globalAisacNameTable.table_name = "GlobalAisacName";
            if (globalAisacNameList.Count > 0)
            {
                headerAcf2.GlobalAisacNameTable = globalAisacNameTable.MakeBinary(globalAisacNameList, globalAisacNameList.Count, true, tomConfig.StringEncode);
            }
            
            // Category
            Cbn categoryTable = new Cbn(tomConfig.StringEncode);
            categoryTable.table_name = "Category";
            if (categoryList.Count > 0)
            {
                headerAcf2.CategoryTable = categoryTable.MakeBinary(categoryList, categoryList.Count, true, tomConfig.StringEncode);
            }

            // CategoryName
            Cbn categoryNameTable = new Cbn(tomConfig.StringEncode);
            categoryNameTable.table_name = "CategoryName";
            if (categoryNameList.Count > 0)
            {
                headerAcf2.CategoryNameTable = categoryNameTable.MakeBinary(categoryNameList, categoryNameList.Count, true, tomConfig.StringEncode);
            }

            // GameVariable
            Cbn gameVariableTable = new Cbn(tomConfig.StringEncode);
            gameVariableTable.table_name = "GameVariable";
            if (gameVariableList.Count > 0) {
                headerAcf2.GameVariableTable = gameVariableTable.MakeBinary(gameVariableList, gameVariableList.Count, true, tomConfig.StringEncode);
            }
            // GameVariableName
            Cbn gameVariableNameTable = new Cbn(tomConfig.StringEncode);
            gameVariableNameTable.table_name = "GameVariableName";
            if (gameVariableNameList.Count > 0) {
                headerAcf2.GameVariableNameTable = gameVariableNameTable.MakeBinary(gameVariableNameList, gameVariableNameList.Count, true, tomConfig.StringEncode);
            }

            // Selector
            ArrayList selectorList = new ArrayList();
            // Selector and bus name rows are collected and serialized right after the earlier
            // tables, so they are set on the header before it is built.
            foreach (AcTomSelector s in tomConfig.SelectorList) {
                this.MakeSelectorTable(s, selectorList);
            }
            Cbn selectorTable = new Cbn(tomConfig.StringEncode);
            selectorTable.table_name = "Selector";
            if (selectorList.Count > 0) {
                // Unlike every other table in this method, Selector passes false as the third
                // argument of MakeBinary.
                headerAcf2.SelectorTable = selectorTable.MakeBinary(selectorList, selectorList.Count, false, tomConfig.StringEncode);
            }

            // Busname
            ArrayList busNameList = new ArrayList();
            // Bus names are built as string-value rows by MakeStringValueTable.
            foreach (AcTomStringValue sv in tomConfig.BusNameList) {
                this.MakeStringValueTable(sv, busNameList);
            }
            Cbn busNameTable = new Cbn(tomConfig.StringEncode);
            busNameTable.table_name = "BusName";
            if (busNameList.Count > 0) {
                headerAcf2.BusNameTable = busNameTable.MakeBinary(busNameList, busNameList.Count, true, tomConfig.StringEncode);
            }


            // ヘッダの生成
            Cbn cbnHeader = new Cbn( tomConfig.StringEncode );
            // Only the header table gets the data and size alignment, so changing DataAlign
            // changes the header bytes and therefore the resulting hash.
            cbnHeader.VldAlign = this.dataAlign;
            cbnHeader.SizeAlign = this.sizeAlign;
            cbnHeader.table_name = "Header";
            byte[] buffer = cbnHeader.MakeBinary(headerList, headerList.Count, true, tomConfig.StringEncode);
            // The digest is computed over the serialized header bytes alone and returned as a raw
            // byte array; the table binaries enter it only through the header properties assigned
            // above.
            return FileUtility.GetMd5Bytes( buffer );

            #endregion

        }
    }
}
