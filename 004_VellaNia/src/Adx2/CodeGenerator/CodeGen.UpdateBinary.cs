/*
 * Turns authoring objects into update binaries for preview, one for a cue sheet (ACB) and one for
 * a config (ACF). Each public entry point stores its inputs in shared fields, then walks the
 * object lists in a fixed order. Each builder appends AcCdgnUpdate records to one ArrayList; a
 * record holds a type code, a key (Guid bytes, numeric Id or name string) and a Data payload. The
 * list is finally serialized by Cbn as a table named "Update". Nested payloads (Graph, Block, Bus,
 * DspFx, BusLink) are serialized by their own Cbn instances and embedded as Data, and each builder
 * sets the shared type field to preview first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using VellaNia.BrireRen.Utilities;
using VellaNia.SolraTro.AcCore.AcCoreTomObject;

namespace VellaNia.Adx2.CodeGenerator
{
	public partial class CodeGen
	{
        /**
         * @brief   Acbの更新バイナリ生成
         * 
         * @param   tomCueSheet キューシートのTOMオブジェクト
         * @param   tomConfig コンフィグのTOMオブジェクト
         * @return  出力されるバイナリ
         */
        public byte[] GenerateAcbUpdateBinary(AcTomCueSheet tomCueSheet, AcTomConfig tomConfig)
        {
            /* TOMオブジェクト */
            this.tomCueSheet = tomCueSheet;
            // Kept in a field because every helper reads StringEncode from it when it creates Cbn
            // instances or serializes payloads.
            this.tomConfig = tomConfig;

            // Record order follows the loops below: synths, then sequences with their pallets and
            // tracks, then AISACs, then block sequences with their tracks and blocks.
            ArrayList updateList = new ArrayList();

            /* Synth */
            foreach (AcTomSynth tomSynth in tomCueSheet.SynthList)
            {
                /* インサート */
                MakeSynthUpdate(tomSynth, updateList);
            }

            /* Sequence */
            foreach (AcTomSequence tomSequence in tomCueSheet.SequenceList)
            {
                /* Sequence */
                MakeSequenceUpdate(tomSequence, updateList);
            }

            /* Aisac */
            foreach (AcTomAisac tomAisac in tomCueSheet.AisacList)
            {
                /* Aisac */
                MakeAisacUpdate(tomAisac, updateList, false);
            }

            /* BlockSequence */
            foreach (AcTomBlockSequence tomBlockSequence in tomCueSheet.BlockSequenceList)
            {
                /* BlockSequence */
                MakeBlockSequenceUpdate(tomBlockSequence, updateList);
            }
            // The outer table uses the same string encoding as every nested payload, so the names
            // written into nested tables and the outer one are encoded the same way.
            Cbn cbn = new Cbn(this.tomConfig.StringEncode);
            cbn.table_name = "Update";



            // The row count passed is the full list length, so every record appended by the
            // builders becomes one row of the Update table.
            return cbn.MakeBinary(updateList, updateList.Count, false, tomConfig.StringEncode);
        }

        /**
         * @brief   Synthのアップデートバイナリ生成
         * 
         * @param   tomSynth Synthオブジェクト
         * @param   updateList 更新リスト
         */
        private void MakeSynthUpdate(AcTomSynth tomSynth, ArrayList updateList)
		{
			/* Updateテーブル */
			AcCdgnUpdate acCdgnUpdate = new AcCdgnUpdate();

			/* タイプを設定 */
			type = enumCodeGenType.preview;

			// Type code 1 marks a synth record; the first cue's referenced item also gets bit
			// 0x80, so a referenced synth is written as 0x81.
			acCdgnUpdate.Type = 1;
			// Only entry 0 of CueList is checked, so CueList needs at least one entry for this
			// index to succeed.
			if (tomCueSheet.CueList[0].ReferenceItem == tomSynth)
			{
				/* 再生対象 */
				acCdgnUpdate.Type |= 0x80;
			}

			// The 16-byte Guid form of UniqId keys the record; the pallet record added next uses
			// the same Guid.
			acCdgnUpdate.Guid = tomSynth.UniqId.ToByteArray();
			acCdgnUpdate.Data = MakeCommandBinary(tomSynth.CommandList);
			// The command record is appended before its pallet record, so a pallet row always
			// follows the row of its owner.
			updateList.Add(acCdgnUpdate);

			/* パラメータパレット */
			MakeParameterPalletUpdate(tomSynth.ParameterPallet, tomSynth.UniqId, updateList);
		}

        /**
         * @brief   Sequenceのアップデートバイナリ生成
         * 
         * @param   tomSequence Sequenceオブジェクト
         * @param   updateList 更新リスト
         */
        private void MakeSequenceUpdate(AcTomSequence tomSequence, ArrayList updateList)
		{
			/* Updateテーブル */
			AcCdgnUpdate acCdgnUpdate = new AcCdgnUpdate();

			/* タイプを設定 */
			type = enumCodeGenType.preview;

			// Type code 2 marks a sequence; as the first cue's reference it becomes 2 | 0x80 =
			// 0x82 (130).
			acCdgnUpdate.Type = 2;
			if (tomCueSheet.CueList[0].ReferenceItem == tomSequence)
			{
				/* 再生対象 */
				acCdgnUpdate.Type |= 0x80;
			}

			acCdgnUpdate.Guid = tomSequence.UniqId.ToByteArray();
			acCdgnUpdate.Data = MakeCommandBinary(tomSequence.CommandList);
			updateList.Add(acCdgnUpdate);

			/* パラメータパレット */
			MakeParameterPalletUpdate(tomSequence.ParameterPallet, tomSequence.UniqId, updateList);

			/* トラック */
			for (int i = 0; i < tomSequence.TrackList.Count; i++)
			{
				/* Track */
				MakeSequenceTrackUpdate(tomSequence.TrackList[i], updateList);
			}
		}

        /**
         * @brief   Sequenceトラックのアップデートバイナリ生成
         * 
         * @param   tomTrack トラックオブジェクト
         * @param   updateList 更新リスト
         */
        private void MakeSequenceTrackUpdate(AcTomTrack tomTrack, ArrayList updateList)
		{
			/* Updateテーブル */
			AcCdgnUpdate acCdgnUpdate = new AcCdgnUpdate();

			/* タイプを設定 */
			type = enumCodeGenType.preview;

			// A track writes two records with the same Guid: type 3 carries CommandList, and type
			// 15 further down carries EventList.
			acCdgnUpdate.Type = 3;
			// Both track records test the first cue's reference, so a referenced track gets 0x83
			// and 0x8F.
			if (tomCueSheet.CueList[0].ReferenceItem == tomTrack)
			{
				/* 再生対象 */
				acCdgnUpdate.Type |= 0x80;
			}

			acCdgnUpdate.Guid = tomTrack.UniqId.ToByteArray();
			acCdgnUpdate.Data = MakeCommandBinary(tomTrack.CommandList);
			updateList.Add(acCdgnUpdate);

			/* パラメータパレット */
			MakeParameterPalletUpdate(tomTrack.ParameterPallet, tomTrack.UniqId, updateList);

			/* Updateテーブル */
			acCdgnUpdate = new AcCdgnUpdate();

			/* タイプを設定 */
			type = enumCodeGenType.preview;

			// Type 15 holds the track's EventList rather than its commands; with a pallet present
			// a track yields three rows in the order 3, 13, 15.
			acCdgnUpdate.Type = 15;
			if (tomCueSheet.CueList[0].ReferenceItem == tomTrack)
			{
				/* 再生対象 */
				acCdgnUpdate.Type |= 0x80;
			}

			acCdgnUpdate.Guid = tomTrack.UniqId.ToByteArray();
			acCdgnUpdate.Data = MakeCommandBinary(tomTrack.EventList);
			updateList.Add(acCdgnUpdate);
		}

        /**
         * @brief   Aisacのアップデートバイナリ生成
         * 
         * @param   tomAisac Aisacオブジェクト
         * @param   updateList 更新リスト
         * @param   globalFlag グローバルフラグ
         */
        private void MakeAisacUpdate(AcTomAisac tomAisac, ArrayList updateList, bool globalFlag)
		{
			// MakeAisacTable fills all three lists, but only graphlist is read here to build the
			// record.
			ArrayList poslist = new ArrayList();
			ArrayList graphlist = new ArrayList();
			ArrayList controlnolist = new ArrayList();

			type = enumCodeGenType.preview;

			MakeAisacTable(tomAisac, poslist, graphlist, controlnolist);

			// An AISAC with no graph entries adds no record at all, not even an empty one.
			if (graphlist.Count > 0)
			{
				/* Updateテーブル */
				AcCdgnUpdate acCdgnUpdate = new AcCdgnUpdate();

				// Callers pass true only for the config's GlobalAisacList, giving type 14;
				// cue-sheet and config AISACs both get type 4, and neither gets the 0x80 bit.
				if (globalFlag)
				{
					acCdgnUpdate.Type = 14;
				}
				else
				{
					acCdgnUpdate.Type = 4;
				}

				acCdgnUpdate.Guid = tomAisac.UniqId.ToByteArray();
				// The graph rows become a separate table named "Graph", whose bytes are stored as
				// the record's Data.
				Cbn gpcbn = new Cbn(tomConfig.StringEncode);
				gpcbn.table_name = "Graph";
				acCdgnUpdate.Data = gpcbn.MakeBinary(graphlist, graphlist.Count, false, tomConfig.StringEncode);
				updateList.Add(acCdgnUpdate);
			}
		}

        /**
         * @brief   BlockSequenceのアップデートバイナリ生成
         * 
         * @param   tomBlockSequence BlockSequenceオブジェクト
         * @param   updateList 更新リスト
         */
        private void MakeBlockSequenceUpdate(AcTomBlockSequence tomBlockSequence, ArrayList updateList)
		{
			/* Updateテーブル */
			AcCdgnUpdate acCdgnUpdate = new AcCdgnUpdate();

			/* タイプを設定 */
			type = enumCodeGenType.preview;

			// Type code 10 marks a block sequence; its tracks go through the same track builder as
			// plain sequences, then each block adds a type 11 record.
			acCdgnUpdate.Type = 10;
			if (tomCueSheet.CueList[0].ReferenceItem == tomBlockSequence)
			{
				/* 再生対象 */
				acCdgnUpdate.Type |= 0x80;
			}

			acCdgnUpdate.Guid = tomBlockSequence.UniqId.ToByteArray();
			acCdgnUpdate.Data = MakeCommandBinary(tomBlockSequence.CommandList);
			updateList.Add(acCdgnUpdate);

			/* パラメータパレット */
			MakeParameterPalletUpdate(tomBlockSequence.ParameterPallet, tomBlockSequence.UniqId, updateList);

			/* トラック */
			for (int i = 0; i < tomBlockSequence.TrackList.Count; i++)
			{
				/* Track */
				MakeSequenceTrackUpdate(tomBlockSequence.TrackList[i], updateList);
			}

			/* ブロック */
			for (int i = 0; i < tomBlockSequence.BlockList.Count; i++)
			{
				/* Block */
				MakeBlockUpdate(tomBlockSequence.BlockList[i], updateList);
			}
		}

        /**
         * @brief   Blockのアップデートバイナリ生成
         * 
         * @param   tomBlock Blockオブジェクト
         * @param   updateList 更新リスト
         */
        private void MakeBlockUpdate(AcTomBlock tomBlock, ArrayList updateList)
		{
			/* Updateテーブル */
			AcCdgnUpdate acCdgnUpdate = new AcCdgnUpdate();

			/* タイプを設定 */
			type = enumCodeGenType.preview;

			// Blocks are keyed by Guid like the other cue-sheet objects but never receive the 0x80
			// bit.
			acCdgnUpdate.Type = 11;
			acCdgnUpdate.Guid = tomBlock.UniqId.ToByteArray();

			/* BlockTable */
			AcCdgnBlockTable acCdgnBlockTable = new AcCdgnBlockTable();
			acCdgnBlockTable.StartPosition = tomBlock.StartPosition;
			// For integral or enum sources the explicit byte casts keep only the low eight bits in
			// C#'s default unchecked context, so a source value of 256 would be written as 0.
			acCdgnBlockTable.PlaybackType = (byte)tomBlock.PlaybackType;
			acCdgnBlockTable.NumLoops = tomBlock.NumLoops;
			acCdgnBlockTable.TransitionTiming = (byte)tomBlock.TransitionTiming;
			acCdgnBlockTable.TransitionTimingValue = (byte)tomBlock.TransitionTimingValue;
			// The source names differ from the table fields here: TransitionBehavior fills
			// JumpPreviousBehavior and TransitionDestination fills JumpDestination.
			acCdgnBlockTable.JumpPreviousBehavior = (byte)tomBlock.TransitionBehavior;
			acCdgnBlockTable.JumpDestination = (byte)tomBlock.TransitionDestination;

			// The block payload is a one-row table named "Block"; its serialized bytes become the
			// record's Data.
			Cbn cbn = new Cbn(tomConfig.StringEncode);
			cbn.table_name = "Block";
			ArrayList cdgnList = new ArrayList();
			cdgnList.Add(acCdgnBlockTable);
			acCdgnUpdate.Data = cbn.MakeBinary(cdgnList, cdgnList.Count, false, tomConfig.StringEncode);
			updateList.Add(acCdgnUpdate);
		}

        /**
         * @brief   Acfの更新バイナリ生成
         * 
         * @param   tomConfig コンフィグオブジェクト
         * @return  出力されるバイナリ
         */
        public byte[] GenerateAcfUpdateBinary(AcTomConfig tomConfig)
		{
			/* TOMオブジェクト */
			this.tomConfig = tomConfig;

			// The config path leaves tomCueSheet untouched, and none of the helpers it calls read
			// that field.
			ArrayList updateList = new ArrayList();

			/* Category */
			foreach (AcTomCategory tomCategory in tomConfig.CategoryList)
			{
				/* Category */
				MakeCategoryUpdate(tomCategory, updateList);
			}

			/* DspSetting */
			foreach (AcTomDspSetting tomDspSetting in tomConfig.DspSettingList)
			{
				/* DspSetting */
				MakeDspSettingUpdate(tomDspSetting, updateList);
			}

			/* DspSettingSnapshot */
			foreach (AcTomDspSettingSnapshot tomDspSettingSnapshot in tomConfig.DspSettingSnapshotList)
			{
				/* DspSettingSnapshot */
				MakeDspSettingSnapshotUpdate(tomDspSettingSnapshot, updateList);
			}

			/* Bus */
			foreach (AcTomBus tomBus in tomConfig.BusList)
			{
				/* Bus */
				MakeBusUpdate(tomBus, updateList);
			}

			/* DspFx */
			MakeDspFxUpdate(updateList);

			/* BusLink */
			MakeBusLinkUpdate(updateList);

			/* GlobalAisac */
			foreach (AcTomAisac tomAisac in tomConfig.GlobalAisacList)
			{
				/* GlobalAisac */
				MakeAisacUpdate(tomAisac, updateList, true);
			}

			/* Aisac */
			foreach (AcTomAisac tomAisac in tomConfig.AisacList)
			{
				/* Aisac */
				MakeAisacUpdate(tomAisac, updateList, false);
			}
			// Serialized the same way as the ACB path, so both update binaries share the "Update"
			// table layout.
			Cbn cbn = new Cbn(tomConfig.StringEncode);
			cbn.table_name = "Update";
			return cbn.MakeBinary(updateList, updateList.Count, false, tomConfig.StringEncode);
		}

        /**
         * @brief   Categoryのアップデートバイナリ生成
         * 
         * @param   tomCategory Categoryオブジェクト
         * @param   updateList 更新リスト
         */
        private void MakeCategoryUpdate(AcTomCategory tomCategory, ArrayList updateList)
		{
			/* Updateテーブル */
			AcCdgnUpdate acCdgnUpdate = new AcCdgnUpdate();

			/* タイプを設定 */
			type = enumCodeGenType.preview;

			// Categories are keyed by numeric Id instead of a Guid, so their pallet goes through
			// the Id-keyed pallet builder.
			acCdgnUpdate.Type = 5;
			acCdgnUpdate.Id = tomCategory.Id;
			acCdgnUpdate.Data = MakeCommandBinary(tomCategory.CommandList);
			updateList.Add(acCdgnUpdate);

			/* パラメータパレット */
			MakeParameterPalletUpdateById(tomCategory.ParameterPallet, tomCategory.Id, updateList);
		}

        /**
         * @brief   パラメータパレットのアップデートバイナリ生成
         * 
         * @param   parameterPallet パラメータパレット
         * @param   uniqId ユニークID
         * @param   updateList 更新リスト
         */
        private void MakeParameterPalletUpdate(List<AcTomCommand> parameterPallet, Guid uniqId, ArrayList updateList)
		{
			// An empty pallet adds no record; a null list would throw a NullReferenceException at
			// Count.
			if (parameterPallet.Count > 0)
			{
				/* Updateテーブル */
				AcCdgnUpdate acCdgnUpdate = new AcCdgnUpdate();

				/* タイプを設定 */
				type = enumCodeGenType.preview;

				// Type 13 is shared by both pallet builders; this one fills Guid and the Id-keyed
				// one fills Id.
				acCdgnUpdate.Type = 13;
				acCdgnUpdate.Guid = uniqId.ToByteArray();
				acCdgnUpdate.Data = MakeCommandBinary(parameterPallet);
				updateList.Add(acCdgnUpdate);
			}
		}

        /**
         * @brief   パラメータパレットのアップデートバイナリ生成
         * 
         * @param   parameterPallet パラメータパレット
         * @param   id ID
         * @param   updateList 更新リスト
         */
        private void MakeParameterPalletUpdateById(List<AcTomCommand> parameterPallet, uint id, ArrayList updateList)
		{
			if (parameterPallet.Count > 0)
			{
				/* Updateテーブル */
				AcCdgnUpdate acCdgnUpdate = new AcCdgnUpdate();

				/* タイプを設定 */
				type = enumCodeGenType.preview;

				acCdgnUpdate.Type = 13;
				acCdgnUpdate.Id = id;
				acCdgnUpdate.Data = MakeCommandBinary(parameterPallet);
				updateList.Add(acCdgnUpdate);
			}
		}

        /**
         * @brief   DspSettingのアップデートバイナリ生成
         * 
         * @param   tomDspSetting DspSettingオブジェクト
         * @param   updateList 更新リスト
         */
        private void MakeDspSettingUpdate(AcTomDspSetting tomDspSetting, ArrayList updateList)
		{
			/* Updateテーブル */
			AcCdgnUpdate acCdgnUpdate = new AcCdgnUpdate();

			/* タイプを設定 */
			type = enumCodeGenType.preview;

			// Type 6 records are keyed by the setting's Name string, not by Guid or Id.
			acCdgnUpdate.Type = 6;
			acCdgnUpdate.Strings = tomDspSetting.Name;

			/* 指定DSP設定ではBUSが定義されているのならBUSを使用する(GUIのチェックが入っている) */
			acCdgnUpdate.Data = new byte[1];
			// The one-byte payload inverts the bus count test: a setting with two buses writes 0,
			// one with no buses writes 1.
			if (tomDspSetting.BusList.Count > 0)
			{
				acCdgnUpdate.Data[0] = 0;
			}
			else
			{
				acCdgnUpdate.Data[0] = 1;
			}

			updateList.Add(acCdgnUpdate);
		}

        /**
         * @brief   DspSettingSnapshotのアップデートバイナリ生成
         * 
         * @param   tomDspSettingSnapshot DspSettingSnapshotオブジェクト
         * @param   updateList 更新リスト
         */
        private void MakeDspSettingSnapshotUpdate(AcTomDspSettingSnapshot tomDspSettingSnapshot, ArrayList updateList)
		{
			/* Updateテーブル */
			AcCdgnUpdate acCdgnUpdate = new AcCdgnUpdate();

			/* タイプを設定 */
			type = enumCodeGenType.preview;

			// Type 12 uses the same name key and the same 0/1 bus-count byte as the DSP setting
			// record.
			acCdgnUpdate.Type = 12;
			acCdgnUpdate.Strings = tomDspSettingSnapshot.Name;

			acCdgnUpdate.Data = new byte[1];
			if (tomDspSettingSnapshot.BusList.Count > 0)
			{
				acCdgnUpdate.Data[0] = 0;
			}
			else
			{
				acCdgnUpdate.Data[0] = 1;
			}

			updateList.Add(acCdgnUpdate);
		}
		
        /**
         * @brief   Busのアップデートバイナリ生成
         * 
         * @param   tomBus Busオブジェクト
         * @param   updateList 更新リスト
         */
        private void MakeBusUpdate(AcTomBus tomBus, ArrayList updateList)
		{
			/* Updateテーブル */
			AcCdgnUpdate acCdgnUpdate = new AcCdgnUpdate();

			/* タイプを設定 */
			type = enumCodeGenType.preview;

			// Type 7 records are keyed by the bus number, which goes into the Id field.
			acCdgnUpdate.Type = 7;
			acCdgnUpdate.Id = tomBus.BusNo;

			/* BusTable */
			ArrayList cdgnList = new ArrayList();
			// MakeBusTable appends the bus rows; they become a nested table named "Bus" that is
			// stored as Data.
			MakeBusTable(tomBus, cdgnList);

			Cbn cbn = new Cbn(tomConfig.StringEncode);
			cbn.table_name = "Bus";
			acCdgnUpdate.Data = cbn.MakeBinary(cdgnList, cdgnList.Count, false, tomConfig.StringEncode);
			updateList.Add(acCdgnUpdate);
		}

        /**
         * @brief   DspFxのアップデートバイナリ生成
         * 
         * @param   updateList 更新リスト
         */
        private void MakeDspFxUpdate(ArrayList updateList)
		{
			/* タイプを設定 */
			type = enumCodeGenType.preview;

			/* DspFxTable */
			ArrayList cdgnList = new ArrayList();
			// All effects are merged into one table, so the config gets at most one DspFx record,
			// and it has no Guid, Id or name key.
			foreach (AcTomFx tomFx in tomConfig.DspFxList)
			{
				MakeDspFxTable(tomFx, cdgnList);
			}
			Cbn cbn = new Cbn(tomConfig.StringEncode);
			cbn.table_name = "DspFx";

			// The Cbn is built either way, but with no effects rows no record is added.
			if (cdgnList.Count > 0)
			{
				/* Updateテーブル */
				AcCdgnUpdate acCdgnUpdate = new AcCdgnUpdate();

				acCdgnUpdate.Type = 8;
				acCdgnUpdate.Data = cbn.MakeBinary(cdgnList, cdgnList.Count, false, tomConfig.StringEncode);
				updateList.Add(acCdgnUpdate);
			}
		}

        /**
         * @brief   BusLinkのアップデートバイナリ生成
         * 
         * @param   updateList 更新リスト
         */
        private void MakeBusLinkUpdate(ArrayList updateList)
		{
			/* タイプを設定 */
			type = enumCodeGenType.preview;

			/* BusLinkTable */
			ArrayList cdgnList = new ArrayList();
			// All bus links are merged into a single BusLink table, giving at most one type 9
			// record with no key.
			foreach (AcTomBusLink tomBusLink in tomConfig.DspBusLinkList)
			{
				MakeBusLinkTable(tomBusLink, cdgnList);
			}

			Cbn cbn = new Cbn(tomConfig.StringEncode);
			cbn.table_name = "BusLink";

			// An empty link list adds nothing, the same as the DspFx case.
			if (cdgnList.Count > 0)
			{
				AcCdgnUpdate acCdgnUpdate = new AcCdgnUpdate();

				acCdgnUpdate.Type = 9;
				acCdgnUpdate.Data = cbn.MakeBinary(cdgnList, cdgnList.Count, false, tomConfig.StringEncode);
				updateList.Add(acCdgnUpdate);
			}
        }
	};

	/// <summary>
	/// Shared constants: format version values and banner strings for ACF and ACB output,
	/// per-command payload sizes in bytes, engine work sizes and float conversion resolutions.
	/// </summary>
	public class CueSheetDefines
	{
		public const uint acf_version = 0x01150100;
		public const string acf_format_string = "\nACF Format/";
		public const string acf_version_string = " Ver.1.15.01 Build:\n";

		public const uint acb_version = 0x01290200;
		public const string acb_format_string = "\nACB Format/";
		public const string acb_version_string = " Ver.1.29.02 Build:\n";

		public const int defaultMaxCategorys = 4;		/* コンフィグに登録するカテゴリのデフォルト数 */

		/// <summary>
		/// commandSize is the header size; the other commandSize values give payload byte counts.
		/// </summary>
		public const int commandSize					         = 0x03;	/* コマンドのサイズ(Halfword+1Byte) */
		public const int commandSizeZero				         = 0x00;	/* パラメータなしのコマンドのサイズ */
		public const int commandSizeVolumeGain			         = 0x02;	/* ボリューム設定コマンドのサイズ */
		public const int commandSizeVolumeGainRandomRange   	 = 0x02;	/* ボリューム設定ランダムレンジコマンドのサイズ */
		public const int commandSizeVolumeGainWithRandomRange    = 0x04;	/* ボリューム設定＋ランダムレンジコマンドのサイズ */
		public const int commandSizeMaximumPitch			     = 0x02;	/* 最大ピッチ設定コマンドのサイズ(Halfword) */
		public const int commandSizePitchOffset				     = 0x02;	/* ピッチオフセットコマンドのサイズ */
		public const int commandSizePitchOffsetRandomRange       = 0x02;	/* ピッチオフセットランダムレンジコマンドのサイズ */
		public const int commandSizePitchOffsetWithRandomRange   = 0x04;	/* ピッチオフセット＋ランダムレンジコマンドのサイズ */
		public const int commandSizePriorityModeAndValue 	     = 0x02;	/* 優先度変更コマンドのサイズ(Halfword) */
		public const int commandSizePan3dVolume				     = 0x02;	/* 3Dボリュームコマンドのサイズ */
		public const int commandSizePan3dAngle				     = 0x02;	/* 3D角度コマンドのサイズ */
		public const int commandSizePan3dAngleRandomRange        = 0x02;	/* 3D角度ランダムレンジコマンドのサイズ */
		public const int commandSizePan3dAngleWithRandomRange    = 0x04;	/* 3D角度＋ランダムレンジコマンドのサイズ */
		public const int commandSizePan3dInteriorDistanceGain    = 0x02;	/* 3D内部距離ゲインコマンドのサイズ */
		public const int commandSizePan3dInteriorDistanceGainRandomRange = 0x02;	/* 3D内部距離ゲインランダムレンジコマンドのサイズ */
		public const int commandSizePan3dInteriorDistanceGainWithRandomRange = 0x04;	/* 3D内部距離ゲイン＋ランダムレンジコマンドのサイズ */
		public const int commandSizeBiquad					     = 0x07;	/* Biquadコマンドのサイズ */
		/// <summary>
		/// 0x0B is 11 bytes, four more than the plain Biquad size of 7, matching the four-byte gap
		/// between the other plain and WithRandomRange pairs.
		/// </summary>
		public const int commandSizeBiquadWithRandomRange        = 0x0B;	/* Biquadフィルタ設定＋ランダムレンジコマンドのサイズ */
		public const int commandSizeBandpass				     = 0x04;	/* Bandpassフィルタコマンドのサイズ */
		public const int commandSizeMute					     = 0x01;	/* muteコマンドのサイズ */
		public const int commandSizeProbability				     = 0x01;	/* 確率再生コマンドのサイズ */
		public const int commandSizeBusSendGain				     = 0x02;	/* BUSセンドレベルコマンドのサイズ */
		public const int commandSizeDrySend					     = 0x02;	/* ドライセンドレベルコマンドのサイズ */
		public const int commandSizeLoopStart				     = 0x04;	/* ループ開始コマンドのサイズ */
		public const int commandSizeLoopEnd				       = 0x06;	/* ループ終了コマンドのサイズ */
		public const int commandSizeNoteOn				       = 0x04;	/* ノートオンコマンドのサイズ */
		public const int commandSizeNoteOff                      = 0x02;	/* ノートオフコマンドのサイズ */
		public const int commandSizeNoteOnWithNo			     = 0x06;	/* SSTGEN用ノートオンシーケンスNoコマンドのサイズ */
		public const int commandSizeDelay					     = 0x04;	/* 遅延コマンドのサイズ */
		public const int commandSizeCategory				     = 0x04;	/* カテゴリ再生制御コマンドのサイズ */
		public const int commandSizeCategoryMode			     = 0x01;	/* ボイスリミットグループのカテゴリ選択モードコマンドのサイズ */
		public const int commandSizeVolumeEnvelopeRateAndCurve   = 0x04;	/* 音量立ち上げ/下げ速度/カーブコマンドのサイズ */
		public const int commandSizeVolumeEnvelopeDelayAndHold   = 0x04;	/* 音量エンベロープ時の発音遅延＋キープタイムコマンドのサイズ */
		public const int commandSizeVolumeEnvelopeEnvelopeSustainLevel = 0x02;	/* 音量エンベロープ時のサステインレベル設定コマンドのサイズ */
		public const int commandSizePos3dVolume				     = 0x02;	/* 3D定位ボリュームコマンドのサイズ */
		public const int commandSizePos3dInsideAndOutsideAngle   = 0x04;	/* 3D定位内部角/外部角コマンドのサイズ */
		public const int commandSizePos3dDistance			     = 0x04;	/* 3D定位距離コマンドのサイズ */
		public const int commandSizePanType					     = 0x01;	/* パンタイプコマンドのサイズ */
		public const int commandSizePreDelayRandomRange		   = 0x02;	/* 先行発音ディレイ秒ランダムレンジコマンドのサイズ */
		public const int commandSizePreDelay				     = 0x02;	/* 先行発音ディレイ秒コマンドのサイズ */
		/// <summary>
		/// 0x004 is simply 4, the sum of the two 2-byte pre-delay parts.
		/// </summary>
		public const int commandSizePreDelayWithRandomRange 	 = 0x004;	/* 先行発音ディレイ秒＋ランダムレンジコマンドのサイズ */
		public const int commandSizeCuePriority				     = 0x01;	/* 再生優先度コマンドのサイズ */

		/* キューリミットコマンドのサイズ */
		public const int commandSizeCuePriorityModeAndValue  = 0x02;	/* 再生優先度ModeAndValueコマンドのサイズ */
		public const int commandSizeCuePriorityMode		     = 0x01;	/* 再生優先度Modeコマンドのサイズ */
		public const int commandSizeCueLimits					     = 0x04;	/* 再生リミットコマンドのサイズ */
		public const int commandSizeCueLimitsAndMode			   = 0x05;	/* 再生リミット＋モードコマンドのサイズ */
		public const int commandSizePos3dDopplerCoefficient  = 0x02;	/* 3D定位ドップラー係数コマンドのサイズ */
		public const int commandSizePos3dAisacControl        = 0x02; /* 3D定位オートAISAC制御値開始コマンドのサイズ */
		public const int commandSizeSequence32bit1param   = 0x04;	/* 32bit値が1つのみのコマンドのサイズ(シーケンス) */
		public const int commandSizeSequence16bit1param   = 0x02;	/* 16bit値が1つのみのコマンドのサイズ(シーケンス) */
		public const int commandSizeSequence32bit1And16bit1param = 0x06;  /* 32bit値1つ＋16bit値1つのみのコマンドのサイズ(シーケンス) */
		public const int commandSizeSequence32bit1And16bit2param = 0x08;  /* 32bit値1つ＋16bit値2つのみのコマンドのサイズ(シーケンス) */


		public const int commandSizeSilentMode = 0x01;	/* サイレントモードコマンドのサイズ */
		public const int commandSizePlaybackRatio = 0x02;	/* 再生スピードコマンドのサイズ */
		public const int commandSizeSwitchVariable = 0x02;	/* スイッチ変数コマンドのサイズ */
		public const int commandSizeTrackMonoFlag  = 0x01; /* 各トラックモノラル化フラグコマンドのサイズ */
		/// <summary>
		/// 0x0E is 14 bytes.
		/// </summary>
		public const int commandSizeComboTimeAndLoopBack = 0x0E;	/* 画面コンボ時間・ループバック状態フラグのサイズ */

		public const int commandSizeDeviceSend      = 0x02; /* DEVICEセンドレベルコマンドのサイズ */

		/// <summary>
		/// The values from here on are written in decimal rather than hex, but they are byte counts
		/// just like the values above.
		/// </summary>
		public const int commandSizeBeatInfo = 10; /* ビート情報のサイズ */
		public const int commandSizeMuteTrack = 5; /* ミュートトラックのサイズ */
		public const int commandSizeFadeTime4MusicTransition = 4;	/* ミュージックトランジッション時のフェードアウト時間のサイズ */
		public const int commandSizeFadeCurveType4MusicTransition = 1;	/* ミュージックトランジッション時のフェードアウト曲線値のサイズ */
		public const int commandSizeDummy2				 = 0x02;/* ダミー2バイト */
		public const int commandSizeUsePlayerFader		 = 0x01;/* Playerフェーダーを見るかどうかのフラグ */
		public const int commandSizeDummy1				 = 0x01;/* ダミー1バイト */
		public const int commandSizeFrontBypass = 0x01;	/* フロントバイパスフラグのサイズ */
		public const int commandSizeOutputAsrRackId = 0x01;	/* ASR Rack IDのサイズ */
		public const int commandSizeRendererType = 0x01;	/* レンダラータイプ */
		public const int commandSizeCuePlaybackMode = 0x01;	/* 再生モード(Event Playback時の可変/固定長指定) */
		public const int commandSizeBusSendLevelWithName = 0x04;    /* 名前指定バス・センドレベルのサイズ */
		public const int commandSizeDummy4 = 0x04;    /* ダミー4バイト */
		public const int commandSizeBeatSyncInfos = 4;/* ビート同期情報のサイズ */
		public const int commandSizeFlag = 1;/* フラグ情報のサイズ */
		public const int commandSizeTrackBpm4TrackTransition = 12; /* トラックトランジッション向けのBPM情報のサイズ */
		public const int commandSizeMultiplePlaybackProhibitionTime = 10; /* 再生禁則時間情報のサイズ */
		
		public const int commandSizeStartHapticEffectWithPriority = 4;   /* ハプティック再生コマンド(優先設定有り)のサイズ */
		public const int commandSizeTrackSelectorLabel = 4;   /* トラックにセレクタラベルを設定するためのコマンドのサイズ */
		public const int commandSizeChangePlaybackParameter = 8;   /* 再生パラメータ変更コマンドのサイズ */
		public const int commandSizeChangePlaybackParameterFloatRatio = 10;   /* 再生パラメータ浮動小数点変更[%]コマンドのサイズ */
		public const int commandSizeChangePlaybackParameterFloatRatioWithCurve = 12;   /* 再生パラメータ浮動小数点変更[%]+補間種別+補間時間コマンドのサイズ */
		public const int commandSizeSetSelectorLabel = 4;   /* セレクタ用ラベル設定コマンドのサイズ */
		public const int commandSizeFaderSetting = 5;   /* ACFで制御するbank volume設定コマンドのサイズ */
		

		/// <summary>
		/// Each 64-bit work size is twice the 32-bit one: 24 against 12 for the list and 16 against
		/// 8 for the node.
		/// </summary>
		public const int workSizeCueLimitList_64bit = 24; /* 64bitエンジンが必要としているCueLimitListのworkサイズ */
		public const int workSizeCueLimitList_32bit = 12; /* 32bitエンジンが必要としているCueLimitListのworkサイズ */
		public const int workSizeCueLimitNode_64bit = 16; /* 64bitエンジンが必要としているCueLimitNodeのworkサイズ */
		public const int workSizeCueLimitNode_32bit = 8;  /* 32bitエンジンが必要としているCueLimitNodeのworkサイズ */

		/// <summary>
		/// Four resolutions are offered (10000, 1000, 100 and 10); they are powers of ten apart.
		/// </summary>
		public const float FloatResolution   = 10000.0f;    /* float <--> int 相互変換時の分解能 */
		public const float FloatResolution_1000 = 1000.0f;  /* float <--> int 相互変換時の分解能 */
		public const float FloatResolution_100  = 100.0f;   /* float <--> int 相互変換時の分解能 */
		public const float FloatResolution_10   = 10.0f;    /* float <--> int 相互変換時の分解能 */
    }

    /// <summary>
    /// Usable only on classes and at most once per class, so a lookup never finds more than one
    /// instance.
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Class, AllowMultiple = false)]
    public class AcCdgnTableAttribute : System.Attribute
    {
      /// <summary>
      /// This initializer is always replaced by the constructor; calling the constructor with no
      /// arguments still stores an empty array, because params then passes one.
      /// </summary>
      private readonly String[] texts = new String[0];

      public AcCdgnTableAttribute(params String[] text)
      {
        // The array passed in is stored as given, so a caller that still holds the array can
        // change the texts later.
        this.texts = text;
      }

      public String[] Texts
      {
        get { return texts; }
      }

      public static AcCdgnTableAttribute GetAttribute(System.Type t)
      {
        // This overload of Attribute.GetCustomAttribute also searches base classes.
        Attribute attribute = Attribute.GetCustomAttribute(t, typeof(AcCdgnTableAttribute));
        // Returns null when the class carries no AcCdgnTableAttribute, so callers must check for
        // null before reading Texts.
        return attribute as AcCdgnTableAttribute;
      }
    }
}
