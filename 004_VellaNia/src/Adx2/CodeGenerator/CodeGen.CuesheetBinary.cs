/*
 * Builds the binary cue sheet for one AcTomCueSheet and writes it to disk. Each Make*Table helper
 * turns one list of the cue sheet into row objects in an ArrayList, and a Cbn named after the
 * table serializes that list. The result is stored on one AcCdgnAcbHeader, which is the only
 * element of cbnList. Several helpers also fill shared lists, such as the command lists, tracks,
 * blocks and global Aisac references, that are serialized later, so the order of the table steps
 * matters. The header is written to the output path plus "_tmp" and then passed to a
 * compare-and-replace step that also uses a "_bak" path; in-game build types first write a
 * measuring copy to size a padding area.
 */
using System.IO;
using System;
using System.Collections;
using VellaNia.BrireRen.Utilities;
using VellaNia.SolraTro.AcCore;
using VellaNia.SolraTro.AcCore.AcCoreTomObject;
using System.ComponentModel;
using System.Reflection;

namespace VellaNia.Adx2.CodeGenerator
{
    /// <summary>
    ///  コード生成クラス
    /// </summary>
    public partial class CodeGen
    {
		/// <summary>
		/// Returns false with errorLog set when the track table or any of the seven command lists
		/// reaches 65535 rows, or when the compare-and-replace step fails. Otherwise it returns
		/// true, even when the existing output file was left unchanged.
		/// </summary>
		private bool GenerateCuesheetBinary(AcTomCueSheet tomCueSheet, enumCodeGenType type, AcTomConfig tomConfig, bool afs2Mode, ref string errorLog)
		{
			OnSendLogMessage(("DEBUG#CodeGen - Start generate ACB"));

			// ライブラリのOutputに渡すデータを全格納するリスト
			// テーブルのカウント数も全部これ
			ArrayList cbnList = new ArrayList();

			// The header is the only object added to cbnList. Every table below ends up as a field
			// on it, so the final write serializes the whole cue sheet through this one entry.
			AcCdgnAcbHeader mainHeader = new AcCdgnAcbHeader();
			cbnList.Add(mainHeader);

	        // Stored on the instance because helpers read it: MakeOutsideLinkTable uses
	        // this.tomCueSheet and MakeActionTrackTable uses this.type. Both fields must be set
	        // before any Make*Table call.
	        this.tomCueSheet = tomCueSheet;

			// The header keeps the raw enum value of the build type as a byte.
			mainHeader.Type = (byte)type;
	        this.type = type;
            // Only the final build type passes true as the decoded-command-to-string argument of
            // every MakeBinary call below.
            bool isChangeDecodedCommnadToString = false;
            if (this.type == enumCodeGenType.final)
            {
                isChangeDecodedCommnadToString = true;
            }

			mainHeader.Target = (byte)GetEnumCodeGenTarget(tomConfig.TargetType, tomCueSheet.WaveformList);
			mainHeader.AcfMd5Hash = tomCueSheet.AcfMd5Hash;
            // The GUID is stored in its 16-byte array form.
            mainHeader.AcbGuid = tomCueSheet.AcbGuid.ToByteArray();
            mainHeader.AcbVolume = tomCueSheet.AcbVolume;
            mainHeader.Name = tomCueSheet.Name;
			mainHeader.CharacterEncodingType = tomConfig.CharacterEncodingType;
            mainHeader.CuePriorityType = tomCueSheet.CuePriorityType;
            mainHeader.NumCueLimit = tomCueSheet.NumCueLimit;

	        enumCodeGenTarget t = (enumCodeGenTarget)mainHeader.Target;
	        // Reads the CategoryAttribute declared on the enum member for this target. Its
	        // Category text is appended to the header's version string on the next line.
	        CategoryAttribute c = (CategoryAttribute)Attribute.GetCustomAttribute( ((System.Enum)t).GetType().GetField(((System.Enum)t).ToString()), typeof(CategoryAttribute));

	        mainHeader.VersionString = string.Concat(new object[] { mainHeader.VersionString, c.Category, " Ver.1.29.02 Build:\n" });

            // ビルダに引き渡さずに、本クラスで生成するもの

			ArrayList cueTable = new ArrayList();
			// Seven shared command lists are filled by the cue, synth, sequence, block sequence
			// and action track helpers. Going by the error messages below, index 0 holds sequence
			// commands, 1 track commands, 2 synth commands, 3 track events, 4 sequence parameter
			// pallets, 5 track parameter pallets and 6 synth parameter pallets.
			ArrayList[] eachCommandList = new ArrayList[7];
			for (int i = 0; i < 7; i++)
			{
				eachCommandList[i] = new ArrayList();
			}

		    // Runs once per build, before any helper that works with commandHashTable entries,
		    // such as MakeActionTrackTable.
		    CleanAllHashTable();

			// These lists are shared across helpers. trackTable is filled by the sequence and
			// block sequence helpers, blockTable only by the block sequence helper, and
			// globalAisacReferenceTable by the synth, sequence and block sequence helpers. Each is
			// serialized only after all of those loops have finished.
			ArrayList trackTable = new ArrayList();
            ArrayList aisacControlNameTable = new ArrayList();
            ArrayList globalAisacReferenceTable = new ArrayList();
			ArrayList blockTable = new ArrayList();

			///// キューテーブル //////////////////////////////
			foreach (AcTomCue cue in tomCueSheet.CueList)
			{
				MakeCueTable(cue, cueTable, eachCommandList);
			}
			Cbn cbnCue = new Cbn(tomConfig.StringEncode);
			cbnCue.table_name = "Cue";
			// Every table follows this pattern: an empty list leaves the matching header field
			// unassigned instead of writing an empty table.
			if (cueTable.Count > 0)
			{
				mainHeader.CueTable = cbnCue.MakeBinary(cueTable, cueTable.Count, isChangeDecodedCommnadToString, tomConfig.StringEncode);
			}

			///// キュー名テーブル //////////////////////////////
			ArrayList cueNameTable = new ArrayList();
			// Cue names are left out only for the final type when IncludesCueNameToAcb is false;
			// every other build type includes them.
			if ((this.type != enumCodeGenType.final) || (tomCueSheet.IncludesCueNameToAcb))
			{
				foreach (AcTomCueName cueName in tomCueSheet.CueNameList)
				{
					MakeCueNameTable(cueName, cueNameTable);
				}
			}
			Cbn cbnCueName = new Cbn(tomConfig.StringEncode);
			cbnCueName.table_name = "CueName";
			if (cueNameTable.Count > 0)
			{
				mainHeader.CueNameTable = cbnCueName.MakeBinary(cueNameTable, cueNameTable.Count, isChangeDecodedCommnadToString, tomConfig.StringEncode);
			}

			///// シンズテーブル //////////////////////////////
			ArrayList synthTable = new ArrayList();

	        foreach (AcTomSynth tomSynth in tomCueSheet.SynthList)
			{
				MakeSynthTable(tomSynth, synthTable, eachCommandList, globalAisacReferenceTable);
			}
			Cbn cbnSynth = new Cbn(tomConfig.StringEncode);
			cbnSynth.table_name = "Synth";
			if (synthTable.Count > 0)
			{
				mainHeader.SynthTable = cbnSynth.MakeBinary(synthTable, synthTable.Count, isChangeDecodedCommnadToString, tomConfig.StringEncode);
			}

			///// 波形テーブル //////////////////////////////
			ArrayList waveformTable = new ArrayList();
			foreach (AcTomWaveform tomWaveform in tomCueSheet.WaveformList)
			{
				MakeWaveformTable(tomWaveform, waveformTable);
			}
			Cbn cbnWaveform = new Cbn(tomConfig.StringEncode);
			cbnWaveform.table_name = "Waveform";
			if (waveformTable.Count > 0)
			{
				mainHeader.WaveformTable = cbnWaveform.MakeBinary(waveformTable, waveformTable.Count, isChangeDecodedCommnadToString, tomConfig.StringEncode);
			}

			///// シーケンステーブル //////////////////////////////
			ArrayList sequenceTable = new ArrayList();

	        foreach (AcTomSequence tomSequence in tomCueSheet.SequenceList)
			{
				MakeSequenceTable(tomSequence, sequenceTable, eachCommandList, trackTable, globalAisacReferenceTable);
			}
			Cbn cbnSequence = new Cbn(tomConfig.StringEncode);
			cbnSequence.table_name = "Sequence";
			if (sequenceTable.Count > 0)
			{
				mainHeader.SequenceTable = cbnSequence.MakeBinary(sequenceTable, sequenceTable.Count, isChangeDecodedCommnadToString, tomConfig.StringEncode);
			}

			///// ブロックシーケンステーブル //////////////////////////////
			ArrayList blockSequenceTable = new ArrayList();

	        // Block sequences are the only source of blockTable rows, which are written later
	        // under the Block table name.
	        foreach (AcTomBlockSequence tomBlockSequence in tomCueSheet.BlockSequenceList)
			{
				MakeBlockSequenceTable(tomBlockSequence, blockSequenceTable, eachCommandList, trackTable, globalAisacReferenceTable, blockTable);
			}
			Cbn cbnBlockSequence = new Cbn(tomConfig.StringEncode);
			cbnBlockSequence.table_name = "BlockSequence";
			if (blockSequenceTable.Count > 0)
			{
				mainHeader.BlockSequenceTable = cbnBlockSequence.MakeBinary(blockSequenceTable, blockSequenceTable.Count, isChangeDecodedCommnadToString, tomConfig.StringEncode);
			}

			///// Aisac テーブル //////////////////////////////
			ArrayList aisacTable = new ArrayList();
			// Graph and AutoModulation rows come out of this same Aisac loop, so their tables are
			// written from the lists filled here.
			ArrayList graphTable = new ArrayList();
			ArrayList autoModulationTable = new ArrayList();
	        foreach (AcTomAisac tomAisac in tomCueSheet.AisacList)
			{
				MakeAisacTable(tomAisac, aisacTable, graphTable, autoModulationTable);
			}
			Cbn cbnAisac = new Cbn(tomConfig.StringEncode);
			cbnAisac.table_name = "Aisac";
			if (aisacTable.Count > 0)
			{
				mainHeader.AisacTable = cbnAisac.MakeBinary(aisacTable, aisacTable.Count, isChangeDecodedCommnadToString, tomConfig.StringEncode);
			}

			///// Graph テーブル //////////////////////////////
			Cbn cbnGraph = new Cbn(tomConfig.StringEncode);
			cbnGraph.table_name = "Graph";
			if (graphTable.Count > 0)
			{
				mainHeader.GraphTable = cbnGraph.MakeBinary(graphTable, graphTable.Count, isChangeDecodedCommnadToString, tomConfig.StringEncode);
			}

            ///// GlobalAisacReference テーブル //////////////////////////////
            Cbn cbnGlobalAisacReference = new Cbn(tomConfig.StringEncode);
            cbnGlobalAisacReference.table_name = "GlobalAisacReference";
            if (globalAisacReferenceTable.Count > 0)
            {
                // Marks the cue sheet as referring to config whenever any global Aisac reference
                // row exists. The flag is checked near the end to decide whether AcfMd5Hash is
                // kept.
                tomCueSheet.ReferConfigFlag = true;
                mainHeader.GlobalAisacReferenceTable = cbnGlobalAisacReference.MakeBinary(globalAisacReferenceTable, globalAisacReferenceTable.Count, isChangeDecodedCommnadToString, tomConfig.StringEncode);
            }

            ///// AutoModulation テーブル //////////////////////////////
            Cbn cbnAuto = new Cbn(tomConfig.StringEncode);
            cbnAuto.table_name = "AutoModulation";
            if (autoModulationTable.Count > 0)
            {
                mainHeader.AutoModulationTable = cbnAuto.MakeBinary(autoModulationTable, autoModulationTable.Count, isChangeDecodedCommnadToString, tomConfig.StringEncode);
            }

            ///// トラックテーブル //////////////////////////////
			if (trackTable.Count >= 65535)
			{
                errorLog = String.Format("The number of tracks (\"{0}\") has exceeded the upper limit(65534).", trackTable.Count);
				return false;
			}
			Cbn cbnTrack = new Cbn(tomConfig.StringEncode);
			cbnTrack.table_name = "Track";
			if (trackTable.Count > 0)
			{
				mainHeader.TrackTable = cbnTrack.MakeBinary(trackTable, trackTable.Count, isChangeDecodedCommnadToString, tomConfig.StringEncode);
			}

            ///// AisacControlNameテーブル //////////////////////////////
            foreach (AcTomAisacControl tomAisacCtrl in tomCueSheet.AisacControlNameList)
			{
                MakeAisacControlTable(tomAisacCtrl, aisacControlNameTable);
			}
            Cbn cbnAisacControl = new Cbn(tomConfig.StringEncode);
            cbnAisacControl.table_name = "AisacControlName";
            if (aisacControlNameTable.Count > 0)
            {
                mainHeader.AisacControlNameTable = cbnAisacControl.MakeBinary(aisacControlNameTable, aisacControlNameTable.Count, isChangeDecodedCommnadToString, tomConfig.StringEncode);
            }

			///// Stringテーブル //////////////////////////////
			ArrayList stringVauleTable = new ArrayList();
            foreach (AcTomStringValue tomStringValue in tomCueSheet.StringValueList)
			{
				MakeStringValueTable(tomStringValue, stringVauleTable);
			}
			Cbn cbnString = new Cbn(tomConfig.StringEncode);
			cbnString.table_name = "Strings";
			if (stringVauleTable.Count > 0)
			{
				mainHeader.StringValueTable = cbnString.MakeBinary(stringVauleTable, stringVauleTable.Count, isChangeDecodedCommnadToString, tomConfig.StringEncode);
			}

            ///// OutsideLinkテーブル //////////////////////////////
            ArrayList outsideLinkTable = new ArrayList();
            foreach (AcTomOutsideLink tomOutsideLink in tomCueSheet.OutsideLinkList)
            {
                MakeOutsideLinkTable(tomOutsideLink, outsideLinkTable);
            }
            Cbn cbnOutsideLink = new Cbn(tomConfig.StringEncode);
            cbnOutsideLink.table_name = "OutsideLink";
            if (outsideLinkTable.Count > 0)
            {
                mainHeader.OutsideLinkTable = cbnOutsideLink.MakeBinary(outsideLinkTable, outsideLinkTable.Count, isChangeDecodedCommnadToString, tomConfig.StringEncode);
            }

			///// ブロックテーブル //////////////////////////////
			Cbn cbnBlock = new Cbn(tomConfig.StringEncode);
			cbnBlock.table_name = "Block";
			if (blockTable.Count > 0)
			{
				mainHeader.BlockTable = cbnBlock.MakeBinary(blockTable, blockTable.Count, isChangeDecodedCommnadToString, tomConfig.StringEncode);
			}

			///// アクショントラックテーブル //////////////////////////////
			ArrayList actionTrackTable = new ArrayList();
			// Action tracks add track events to eachCommandList[3], so this loop must run before
			// the TrackEvent table is serialized below.
			foreach (AcTomActionTrack tomActionTrack in tomCueSheet.ActionTrackList)
			{
				MakeActionTrackTable(tomActionTrack, actionTrackTable, eachCommandList);
			}
			Cbn cbnActionTrack = new Cbn(tomConfig.StringEncode);
			cbnActionTrack.table_name = "ActionTrack";
			if (actionTrackTable.Count > 0)
			{
				mainHeader.ActionTrackTable = cbnActionTrack.MakeBinary(actionTrackTable, actionTrackTable.Count, isChangeDecodedCommnadToString, tomConfig.StringEncode);
			}

            ///// Acf参照テーブル //////////////////////////////
            ArrayList acfReferenceTable = new ArrayList();
            foreach (AcTomAcfReference tomAcfReference in tomCueSheet.AcfReferenceList)
            {
                MakeAcfReferenceTable(tomAcfReference, acfReferenceTable);
            }
            Cbn cbnAcfReference = new Cbn(tomConfig.StringEncode);
            cbnAcfReference.table_name = "AcfReference";
            if (acfReferenceTable.Count > 0)
            {
                mainHeader.AcfReferenceTable = cbnAcfReference.MakeBinary(acfReferenceTable, acfReferenceTable.Count, isChangeDecodedCommnadToString, tomConfig.StringEncode);
            }

            ///// コマンドテーブル //////////////////////////////
			if (eachCommandList[0].Count >= 65535)
			{
                errorLog = String.Format("The number of sequence command tables (\"{0}\") has exceeded the upper limit(65534).", eachCommandList[0].Count);
				return false;
			}
			Cbn cbnSeqCommand = new Cbn(tomConfig.StringEncode);
			cbnSeqCommand.table_name = "SequenceCommand";
			if (eachCommandList[0].Count > 0)
			{
				mainHeader.SeqCommandTable = cbnSeqCommand.MakeBinary(eachCommandList[0], eachCommandList[0].Count, isChangeDecodedCommnadToString, tomConfig.StringEncode);
			}

			if (eachCommandList[1].Count >= 65535)
			{
                errorLog = String.Format("The number of track command tables (\"{0}\") has exceeded the upper limit(65534).", eachCommandList[1].Count);
				return false;
			}
			Cbn cbnTrackCommand = new Cbn(tomConfig.StringEncode);
			cbnTrackCommand.table_name = "TrackCommand";
			if (eachCommandList[1].Count > 0)
			{
				mainHeader.TrackCommandTable = cbnTrackCommand.MakeBinary(eachCommandList[1], eachCommandList[1].Count, isChangeDecodedCommnadToString, tomConfig.StringEncode);
			}

			if (eachCommandList[2].Count >= 65535)
			{
                errorLog = String.Format("The number of synth command tables (\"{0}\") has exceeded the upper limit(65534).", eachCommandList[2].Count);
				return false;
			}
			Cbn cbnSynthCommand = new Cbn(tomConfig.StringEncode);
			cbnSynthCommand.table_name = "SynthCommand";
			if (eachCommandList[2].Count > 0)
			{
				mainHeader.SynthCommandTable = cbnSynthCommand.MakeBinary(eachCommandList[2], eachCommandList[2].Count, isChangeDecodedCommnadToString, tomConfig.StringEncode);
			}

			if (eachCommandList[3].Count >= 65535)
			{
                errorLog = String.Format("The number of track event tables (\"{0}\") has exceeded the upper limit(65534).", eachCommandList[3].Count);
				return false;
			}
			Cbn cbnTrackEvent = new Cbn(tomConfig.StringEncode);
			cbnTrackEvent.table_name = "TrackEvent";
			if (eachCommandList[3].Count > 0)
			{
				mainHeader.TrackEventTable = cbnTrackEvent.MakeBinary(eachCommandList[3], eachCommandList[3].Count, isChangeDecodedCommnadToString, tomConfig.StringEncode);
			}

			if (eachCommandList[4].Count >= 65535)
			{
                errorLog = String.Format("The number of sequence parameter pallet tables (\"{0}\") has exceeded the upper limit(65534).", eachCommandList[4].Count);
				return false;
			}
			Cbn cbnSeqParameterPallet = new Cbn(tomConfig.StringEncode);
			cbnSeqParameterPallet.table_name = "SeqParameterPallet";
			if (eachCommandList[4].Count > 0)
			{
				mainHeader.SeqParameterPalletTable = cbnSeqParameterPallet.MakeBinary(eachCommandList[4], eachCommandList[4].Count, isChangeDecodedCommnadToString, tomConfig.StringEncode);
			}

			if (eachCommandList[5].Count >= 65535)
			{
                errorLog = String.Format("The number of track parameter pallet tables (\"{0}\") has exceeded the upper limit(65534).", eachCommandList[5].Count);
				return false;
			}
			Cbn cbnTrackParameterPallet = new Cbn(tomConfig.StringEncode);
			cbnTrackParameterPallet.table_name = "TrackParameterPallet";
			if (eachCommandList[5].Count > 0)
			{
				mainHeader.TrackParameterPalletTable = cbnTrackParameterPallet.MakeBinary(eachCommandList[5], eachCommandList[5].Count, isChangeDecodedCommnadToString, tomConfig.StringEncode);
			}

			if (eachCommandList[6].Count >= 65535)
			{
                errorLog = String.Format("The number of synth parameter pallet tables (\"{0}\") has exceeded the upper limit(65534).", eachCommandList[6].Count);
				return false;
			}
			Cbn cbnSynthParameterPallet = new Cbn(tomConfig.StringEncode);
			cbnSynthParameterPallet.table_name = "SynthParameterPallet";
			if (eachCommandList[6].Count > 0)
			{
				mainHeader.SynthParameterPalletTable = cbnSynthParameterPallet.MakeBinary(eachCommandList[6], eachCommandList[6].Count, isChangeDecodedCommnadToString, tomConfig.StringEncode);
			}
			///// ウェイブフォームエクステンションテーブル //////////////////////////////
			ArrayList waveformExtensionDataTable = new ArrayList();
			foreach (AcTomWaveformExtensionData tomWaveformExtension in tomCueSheet.WaveformExtensionDataList)
			{
				MakeWaveformExtensionDataTable(tomWaveformExtension, waveformExtensionDataTable);
			}
			Cbn cbnWaveformExtensionData = new Cbn(tomConfig.StringEncode);
			cbnWaveformExtensionData.table_name = "WaveformExtensionData";
			if (waveformExtensionDataTable.Count > 0)
			{
				mainHeader.WaveformExtensionDataTable = cbnWaveformExtensionData.MakeBinary(waveformExtensionDataTable, waveformExtensionDataTable.Count, isChangeDecodedCommnadToString, tomConfig.StringEncode);
			}

			///// BeatSyncInfoテーブル //////////////////////////////
			ArrayList beatSyncInfoTable = new ArrayList();
			foreach (AcTomBeatSyncInfo tmpBsi in tomCueSheet.BeatSyncInfoList)
			{
				MakeBeatSyncInfoTable(tmpBsi, beatSyncInfoTable);
			}
			Cbn cbnBeatSyncInfo = new Cbn(tomConfig.StringEncode);
			cbnBeatSyncInfo.table_name = "BeatSyncInfo";
            if (beatSyncInfoTable.Count > 0)
            {
                mainHeader.BeatSyncInfoTable = cbnBeatSyncInfo.MakeBinary(beatSyncInfoTable, beatSyncInfoTable.Count, isChangeDecodedCommnadToString, tomConfig.StringEncode);
            }

            // If ReferConfigFlag is still false here, the cue sheet's AcfMd5Hash is overwritten
            // with a new 16-byte array, and the header takes that same array.
            if (!tomCueSheet.ReferConfigFlag)
            {
                tomCueSheet.AcfMd5Hash = new byte[16];
                mainHeader.AcfMd5Hash = tomCueSheet.AcfMd5Hash;
            }

            // Reserves a work area sized by pointer width. With PointerSize 8, 2 list works and 5
            // node works, the size is 8 + 2*3*8*2 (96) + 5*2*8 (80) = 184 bytes. With 4-byte
            // pointers the same counts give 8 + 48 + 40 = 96 bytes.
            if (tomCueSheet.NumCueLimitListWorks > 0)
            {
                int size = 8;
                if (PointerSize == 8)
                {
                    //  64bit
                    size += tomCueSheet.NumCueLimitListWorks * 3 * 8 * 2;
                    size += tomCueSheet.NumCueLimitNodeWorks * 2 * 8;
                }
                else
                {
                    //  32bit
                    size += tomCueSheet.NumCueLimitListWorks * 3 * 4 * 2;
                    size += tomCueSheet.NumCueLimitNodeWorks * 2 * 4;
                }
                mainHeader.NumCueLimitListWorks = tomCueSheet.NumCueLimitListWorks;
                mainHeader.NumCueLimitNodeWorks = tomCueSheet.NumCueLimitNodeWorks;
                mainHeader.CueLimitWorkTable = new byte[size];
            }

            GC.Collect();

            ///// 新規AFS2作成 //////////////////////////////
            if (tomCueSheet.AwbFilePath.Length > 0)
            {
                // AwbFile is set only for a non-empty path and is cleared to null just before the
                // successful return.
                mainHeader.AwbFile = new FileInfo(tomCueSheet.AwbFilePath);
            }

            ArrayList streamAwbList = new ArrayList();
            foreach (AcTomStreamAwb tomStreamAwb in tomCueSheet.StreamAwbList)
            {
                MakeStreamAwbTable(tomStreamAwb, streamAwbList);
            }
            Cbn cbnStreamAwb = new Cbn(tomConfig.StringEncode);
            cbnStreamAwb.table_name = "StreamAwb";
            if (streamAwbList.Count > 0)
            {
                // Without stream AWB entries the hash field still gets a 16-byte array, so the
                // header always has a value there.
                mainHeader.StreamAwbHash = cbnStreamAwb.MakeBinary(streamAwbList, streamAwbList.Count, isChangeDecodedCommnadToString, tomConfig.StringEncode);
            }
            else
            {
                mainHeader.StreamAwbHash = new byte[16];
            }

            long tmpSoftPaddingSize = 0;

            // The do/while(false) block runs exactly once.
            do
            {
                if (tomCueSheet.StreamAwbList.Count > 0)
                {
                    // Reserved TOC work size example: for 2 stream AWBs, 2048*2 + 8*2 + 8*2 + 64 =
                    // 4192 bytes. A non-zero tmpSoftPaddingSize later tells the in-game branch
                    // that this work area exists.
                    tmpSoftPaddingSize += 2048 * tomCueSheet.StreamAwbList.Count;
                    tmpSoftPaddingSize += 8 * tomCueSheet.StreamAwbList.Count;
                    tmpSoftPaddingSize += 8 * tomCueSheet.StreamAwbList.Count;
                    tmpSoftPaddingSize += 8 * 8;

                    mainHeader.StreamAwbTocWork = new byte[tmpSoftPaddingSize];

                    ///// 各行先AFS2のヘッダテーブル //////////////////////////////
                    ArrayList streamAwbHeaderList = new ArrayList();
                    // Opens each stream AWB file from its Path, so every path must exist and be
                    // readable at this point.
                    foreach (AcTomStreamAwb tomStreamAwb in tomCueSheet.StreamAwbList)
                    {
                        MakeStreamAwbHeaderTable(tomStreamAwb, streamAwbHeaderList);
                    }
                    Cbn cbnStreamAwbHeader = new Cbn(tomConfig.StringEncode);
                    cbnStreamAwbHeader.table_name = "StreamAwbHeader";
                    if (streamAwbHeaderList.Count > 0)
                    {
                        mainHeader.StreamAwbAfs2Header = cbnStreamAwbHeader.MakeBinary(streamAwbHeaderList, streamAwbHeaderList.Count, isChangeDecodedCommnadToString, tomConfig.StringEncode);
                    }
                }
            } while (false);

            // The new binary is always written to the "_tmp" path first. The real path is touched
            // only by the compare-and-replace call, which also receives the "_bak" path.
            String tmpCfgPath = tomCueSheet.CueSheetBinaryOutputFilePath;
            String tmpCfgPathT = tmpCfgPath + "_tmp";
            String tmpCfgPathB = tmpCfgPath + "_bak";
            Cbn cbnHeader = new Cbn(tomConfig.StringEncode);
            cbnHeader.table_name = "Header";

            cbnHeader.VldAlign = this.dataAlign;
            byte[] tmpZeroPad = new byte[16];
            // Saved so the in-game branch can restore the real TOC work after its measuring write.
            byte[] origStreamAwbTocWork = mainHeader.StreamAwbTocWork;

            // The final and preview types only set the size alignment. The two in-game types also
            // size PaddingArea from a measuring write to the same "_tmp" path.
            switch (type)
            {
                case enumCodeGenType.final:
                case enumCodeGenType.preview:
                    {
                        cbnHeader.SizeAlign = this.sizeAlign;
                        break;
                    }
                case enumCodeGenType.in_game_final:
                case enumCodeGenType.in_game_preview:
                    {
                        Cbn cbnInGameTmp = new Cbn(tomConfig.StringEncode);
                        // Starts at sizeAlign, which is the padding that in_game_preview keeps
                        // because the size logic below runs only for in_game_final.
                        long tmpInGamePaddingSize = sizeAlign;

                        cbnInGameTmp.table_name = "Header";
                        cbnInGameTmp.VldAlign = this.dataAlign;
                        cbnInGameTmp.SizeAlign = this.sizeAlign;    
                        // For the measuring write, PaddingArea holds the 16-byte zero array, and
                        // so does StreamAwbTocWork when TOC work was reserved. The temporary file
                        // length then reflects the header without the full padding and work area.
                        if ( tmpSoftPaddingSize > 0 )
                            mainHeader.StreamAwbTocWork = tmpZeroPad;
                        mainHeader.PaddingArea = tmpZeroPad;
                        cbnInGameTmp.MakeBinaryFile(cbnList, cbnList.Count, tmpCfgPathT, tomConfig.StringEncode);

                        FileStream tmpFsTmp = new FileStream(tmpCfgPathT, FileMode.Open);
                        if (type == enumCodeGenType.in_game_final)
                        {
                            // With this flag on, the padding is InGamePreviewPaddingSize, raised
                            // to at least sizeAlign.
                            if (tomCueSheet.InGamePreviewPaddingSizeEnableFlag)
                            {
                                tmpInGamePaddingSize = tomCueSheet.InGamePreviewPaddingSize;
                                if (tmpInGamePaddingSize < sizeAlign)
                                {
                                    tmpInGamePaddingSize = sizeAlign;
                                }
                            }
                            else
                            {
                                // Otherwise the padding fills the file out to
                                // InGamePreviewBinarySize. For a 1000-byte measuring file, no TOC
                                // work and a target of 4000, the padding is 3000. If the target is
                                // below the file length plus TOC work, it becomes that sum plus
                                // sizeAlign, so the padding ends up equal to sizeAlign.
                                tmpInGamePaddingSize = tomCueSheet.InGamePreviewBinarySize;
                                if (tmpInGamePaddingSize < (tmpFsTmp.Length+tmpSoftPaddingSize))
                                {
                                    tmpInGamePaddingSize = (tmpFsTmp.Length + tmpSoftPaddingSize) + sizeAlign;
                                }
                                tmpInGamePaddingSize -= tmpFsTmp.Length;
                                tmpInGamePaddingSize -= tmpSoftPaddingSize;
                            }
                        }
                        // The stream is closed here because the same "_tmp" path is written again
                        // by the final write.
                        tmpFsTmp.Close();
                        mainHeader.PaddingArea = new byte[tmpInGamePaddingSize];

                        if (tmpSoftPaddingSize > 0)
                            mainHeader.StreamAwbTocWork = origStreamAwbTocWork;
                        cbnHeader.SizeAlign = sizeAlign;
                        break;
                    }
            }
            OnSendLogMessage(String.Format("DEBUG#CodeGen - Save File \"{0}\"", tmpCfgPath));
            // This final write overwrites the measuring file at the same "_tmp" path.
            cbnHeader.MakeBinaryFile(cbnList, cbnList.Count, tmpCfgPathT, tomConfig.StringEncode);
            bool tmpReplaceFlag;
            // On failure the error text is logged and false is returned. tmpReplaceFlag reports
            // whether the real file was replaced.
            if (!AcCoreManagerFileUtility.CompareMd5HashAndReplaceFile(tmpCfgPathT, tmpCfgPath, tmpCfgPathB, ref errorLog, false, out tmpReplaceFlag, cleanBuildFlag))
            {
                    OnSendLogMessage(errorLog);
                    return false;
            }
            // When the file was not replaced, a localized message is logged with the path written
            // using forward slashes, and the method still succeeds.
            if (tmpReplaceFlag == false)
            {
                OnSendLogMessage(String.Format(LocalizeTextHelper.GetText(Messages.CancelUpdateFile), tmpCfgPath.Replace(@"\", "/")));
            }

            mainHeader.AwbFile = null;
            return true;
        }

		/// <summary>
		/// Copies the leading header bytes of one stream AWB file into a row. The entry count is
		/// read little-endian from byte offset 8 and incremented by one. The header size is 0x10
		/// plus that count times the sum of the three per-entry size bytes read from offsets 5 to
		/// 7. For example, a stored count of 3 with sizes 4, 2 and 2 gives 4 entries and 16 + 16 +
		/// 8 + 8 = 48 bytes.
		/// </summary>
		private void MakeStreamAwbHeaderTable(AcTomStreamAwb tomStreamAwb, ArrayList streamAwbHeaderList)
		{
			AcCdgnStreamAwbHeaderTable cdgTable = new AcCdgnStreamAwbHeaderTable();

			// AFS2処理
			FileStream fs = new FileStream(tomStreamAwb.Path, FileMode.Open, FileAccess.Read);
			byte[] tmpByte4 = new byte[4];
			byte[] tmpNumFiles = new byte[4];
			byte[] tmpVersion = new byte[1];
			byte[] tmpOffsetSize = new byte[1];
			byte[] tmpSampleIdxSize = new byte[1];
			byte[] tmpById2Size = new byte[1];
			fs.Read(tmpByte4, 0, 4);
			fs.Read(tmpVersion, 0, 1);
			fs.Read(tmpOffsetSize, 0, 1);
			fs.Read(tmpSampleIdxSize, 0, 1);
			fs.Read(tmpById2Size, 0, 1);
			fs.Read(tmpNumFiles, 0, 4);
			UInt32 numFiles = (UInt32)((tmpNumFiles[0] + (tmpNumFiles[1] << 8)) + (tmpNumFiles[2] << 16) + (tmpNumFiles[3] << 24));
			numFiles += 1;
			UInt32 headerSize = (UInt32)(0x10 + (tmpOffsetSize[0] * numFiles) + (tmpSampleIdxSize[0] * numFiles) + (tmpById2Size[0] * numFiles));
			byte[] afs2Header = new byte[headerSize];
			// Rewinds so that the copied header starts at byte 0 and includes the fields already
			// read.
			fs.Seek(0, SeekOrigin.Begin);
			fs.Read(afs2Header, 0, (int)headerSize);
			fs.Close();

			cdgTable.Header = afs2Header;

			streamAwbHeaderList.Add(cdgTable);
		}

		/// <summary>
		/// Adds one row per stream AWB with its name and hash. Rows keep StreamAwbList order, as do
		/// the header rows built later.
		/// </summary>
		private void MakeStreamAwbTable(AcTomStreamAwb tomStreamAwb, ArrayList streamAwbList)
		{
			AcCdgnStreamAwbTable cdgTable = new AcCdgnStreamAwbTable();
			cdgTable.Name = tomStreamAwb.Name;
			cdgTable.Hash = tomStreamAwb.Hash;

			streamAwbList.Add(cdgTable);
		}

		private void MakeAcfReferenceTable(AcTomAcfReference tomAcfReference, ArrayList acfReferenceList)
		{
			AcCdgnAcfReferenceTable cdgTable = new AcCdgnAcfReferenceTable();
			// The reference type is narrowed to a byte for the row.
			cdgTable.Type = (byte)tomAcfReference.Type;
			cdgTable.Id = tomAcfReference.Id;
			cdgTable.Name = tomAcfReference.Name;
			cdgTable.Name2 = tomAcfReference.Name2;

			acfReferenceList.Add(cdgTable);
		}

		/// <summary>
		/// Final builds get the plain row type and every other type gets the preview row. Only
		/// preview and in_game_preview fill its Guid, so in_game_final rows leave Guid unset.
		/// </summary>
		private void MakeActionTrackTable(AcTomActionTrack tomActionTrack, ArrayList actionTrackList, ArrayList[] commandLists)
		{
			AcCdgnActionTrackTable cdgTable = null;
            AcCdgnActionTrackTable4Preview cdgTable4Prv = null;
			if (type == enumCodeGenType.final)
			{
				cdgTable = new AcCdgnActionTrackTable();
			}
			else
			{
				cdgTable4Prv = new AcCdgnActionTrackTable4Preview();
				if (type == enumCodeGenType.in_game_preview || type == enumCodeGenType.preview)
				{
					cdgTable4Prv.Guid = tomActionTrack.UniqId.ToByteArray();
				}
				cdgTable = cdgTable4Prv;
			}
            
            cdgTable.TargetType = (byte)tomActionTrack.TargetType;
            cdgTable.Scope = (byte)tomActionTrack.Scope;
            cdgTable.TargetAcbName = tomActionTrack.TargetAcbName;
            cdgTable.TargetTrackNo = (ushort)tomActionTrack.TargetTrackIndex;
			// UInt32.MaxValue marks a missing id; such rows store TargetName instead of TargetId.
			if (tomActionTrack.TargetId != UInt32.MaxValue)
			{
				cdgTable.TargetId = tomActionTrack.TargetId;
			}
			else
			{
				cdgTable.TargetName = tomActionTrack.TargetName;
			}
			if (tomActionTrack.EventList != null)
			{
				if (tomActionTrack.EventList.Count > 0)
				{
					// Events go into the shared track event list at index 3 through
					// commandHashTable[3]. CommandIndex is set only when EventList is non-null and
					// non-empty.
					cdgTable.CommandIndex = MakeCommandTable(tomActionTrack.EventList, commandLists[3], commandHashTable[3]);
				}
			}
			// Both branches add the same object, because for non-final types cdgTable refers to
			// cdgTable4Prv.
			if (type == enumCodeGenType.final)
			{
				actionTrackList.Add(cdgTable);
			}
			else
			{
				actionTrackList.Add(cdgTable4Prv);
			}
		}

		/// <summary>
		/// An Id equal to UInt32.MaxValue falls back to a string index, which is the position of
		/// Name in StringValueList. The Strings table is built from that same list in the same
		/// order, so a found index points at the matching Strings row.
		/// </summary>
		private void MakeOutsideLinkTable(AcTomOutsideLink tomOutsideLink, ArrayList outsideLinkList)
		{
			AcCdgnOutsideLinkTable cdgTable = new AcCdgnOutsideLinkTable();
			if (tomOutsideLink.Id != UInt32.MaxValue)
			{
				cdgTable.Id = tomOutsideLink.Id;
			}
			else
			{
				// IndexOf returns -1 when nothing matches, and the ushort cast turns that into
				// 65535.
				cdgTable.StringIndex = (ushort)tomCueSheet.StringValueList.IndexOf(tomOutsideLink.Name);
			}
			// AcbNameStringIndex is set only when CuesheetName is non-null, and it is looked up in
			// the same list.
			if (tomOutsideLink.CuesheetName != null)
			{
				cdgTable.AcbNameStringIndex = (ushort)tomCueSheet.StringValueList.IndexOf(tomOutsideLink.CuesheetName);
			}
			outsideLinkList.Add(cdgTable);
		}

		/// <summary>
		/// Adds one Strings row per entry in StringValueList order; the index lookups in
		/// MakeOutsideLinkTable depend on that order.
		/// </summary>
		private void MakeStringValueTable(AcTomStringValue tomStringValue, ArrayList stringValueList)
		{
			AcCdgnStringTable cdgTable = new AcCdgnStringTable();
			cdgTable.StringValue = tomStringValue.StringValue;
			stringValueList.Add(cdgTable);
		}
    }
}
