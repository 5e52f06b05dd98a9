/*
 * Builds the synth table row for one synth and appends it to synthList. Child references, AISACs
 * and action tracks are written as positions within the cue sheet's own lists, so those lists must
 * be complete and ordered before this runs. Command and parameter-pallet binaries go through
 * MakeCommandTable with the shared commandHashTable field. Global AISAC names are appended to a
 * caller-owned list that grows across synths. MakeValueTable turns the control values summed in
 * the reference loop into per-track weights or string indices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using VellaNia.SolraTro.AcCore.AcCoreTomObject;
using System.Runtime.InteropServices;

namespace VellaNia.Adx2.CodeGenerator {
	/***********************/
	/* CodeGenクラスの処理 */
	/***********************/
	public partial class CodeGen {
		void MakeSynthTable (AcTomSynth tomSynth, ArrayList synthList, ArrayList [] commandLists,
		                     ArrayList globalAisacReferenceList) {
			AcCdgnSynthTable cdgnSynthTable;
			// Evaluation builds use the plain row type and every other type uses the preview row.
			// Only preview and in-game preview builds give that row the synth's GUID.
			if (type == enumCodeGenType.evaluation) {
				cdgnSynthTable = new AcCdgnSynthTable ();
			} else {
				AcCdgnSynthTable4Preview cdgnSynthTable4Preview = new AcCdgnSynthTable4Preview ();
				if (type == enumCodeGenType.in_game_preview || type == enumCodeGenType.preview) {
					cdgnSynthTable4Preview.Guid = tomSynth.UniqId.ToByteArray ();
				}
				cdgnSynthTable = cdgnSynthTable4Preview;
			}
			// The row is appended at the end of this method, so the current count is the position
			// it will take.
			cdgnSynthTable.ControlWorkArea1 = (ushort)synthList.Count;
			cdgnSynthTable.ControlWorkArea2 = (ushort)synthList.Count;
			cdgnSynthTable.Type = (byte)tomSynth.Type;

			// 参照テーブルの作成
			int refTableSize = tomSynth.ReferenceList.Count;
			// For Type 2 the buffer is doubled, but the loop fills only four bytes per reference,
			// so the second half stays zero.
			if (cdgnSynthTable.Type == 2) {
				refTableSize *= 2;
			}
			int numBytes = refTableSize * 4;
			byte [] refTable = new byte [numBytes];
			float totalValue = 0f;
			// Each reference takes four bytes: a zero, a type byte, then the target's index
			// big-endian. For example, a waveform at index 258 becomes 00 01 01 02. Cue-flagged
			// synths, sequences and block sequences use the inside-link type codes instead.
			for (int i = 0, j = 0; i < tomSynth.ReferenceList.Count; i++) {
				if (tomSynth.ReferenceList [i] is AcTomWaveform) {
					AcTomWaveform tomWaveform = tomSynth.ReferenceList [i] as AcTomWaveform;
					ushort value = (ushort)this.tomCueSheet.WaveformList.IndexOf (tomWaveform);
					refTable [j++] = 0;
					refTable [j++] = 1;
					refTable [j++] = (byte)(value >> 8);
					refTable [j++] = (byte)(value & 0xff);
				} else if (tomSynth.ReferenceList [i] is AcTomSynth) {
					AcTomSynth tomSynth2 = tomSynth.ReferenceList [i] as AcTomSynth;
					if (tomSynth2.IsCue) {
						refTable [j++] = 0;
						refTable [j++] = (byte)enumReferenceType.insideLinkSynth;
					} else {
						refTable [j++] = 0;
						refTable [j++] = (byte)enumReferenceType.synth;
					}
					refTable [j++] = (byte)((ushort)this.tomCueSheet.SynthList.IndexOf (tomSynth2) >> 8);
					refTable [j++] = (byte)((ushort)this.tomCueSheet.SynthList.IndexOf (tomSynth2) & 0xff);
				} else if (tomSynth.ReferenceList [i] is AcTomSequence) {
					AcTomSequence tomSequence = tomSynth.ReferenceList [i] as AcTomSequence;
					if (tomSequence.IsCue) {
						refTable [j++] = 0;
						refTable [j++] = (byte)enumReferenceType.insideLinkSequence;
					} else {
						refTable [j++] = 0;
						refTable [j++] = (byte)enumReferenceType.sequence;
					}
					refTable [j++] = (byte)((ushort)this.tomCueSheet.SequenceList.IndexOf (tomSequence) >> 8);
					refTable [j++] = (byte)((ushort)this.tomCueSheet.SequenceList.IndexOf (tomSequence) & 0xff);
				} else if (tomSynth.ReferenceList [i] is AcTomBlockSequence) {
					AcTomBlockSequence tomBlockSeq = tomSynth.ReferenceList [i] as AcTomBlockSequence;
					if (tomBlockSeq.IsCue) {
						refTable [j++] = 0;
						refTable [j++] = (byte)enumReferenceType.insideLinkBlockSequence;
					} else {
						refTable [j++] = 0;
						refTable [j++] = (byte)enumReferenceType.blockSequence;
					}
					refTable [j++] = (byte)((ushort)this.tomCueSheet.BlockSequenceList.IndexOf (tomBlockSeq) >> 8);
					refTable [j++] = (byte)((ushort)this.tomCueSheet.BlockSequenceList.IndexOf (tomBlockSeq) & 0xff);
				} else if (tomSynth.ReferenceList [i] is AcTomOutsideLink) {
					AcTomOutsideLink tomOutsideLink = tomSynth.ReferenceList [i] as AcTomOutsideLink;
					refTable [j++] = 0;
					refTable [j++] = (byte)enumReferenceType.outsideLink;
					refTable [j++] = (byte)((ushort)this.tomCueSheet.OutsideLinkList.IndexOf (tomOutsideLink) >> 8);
					refTable [j++] = (byte)((ushort)this.tomCueSheet.OutsideLinkList.IndexOf (tomOutsideLink) & 0xff);
				} else if (tomSynth.ReferenceList [i] != null) {
					refTable [j++] = 0xff;
					refTable [j++] = 0xff;
					refTable [j++] = 0xff;
					refTable [j++] = 0xff;
				} else {
					throw new System.NotImplementedException ("このタイプの参照は未実装ですよ！！");
				}
				// For the random and switch types, control values are summed so that
				// MakeValueTable can scale or top them up.
				switch ((enumCueType)cdgnSynthTable.Type) {
					case enumCueType.random:
					case enumCueType.randomNoRepeat:
					case enumCueType.switchGameVariable:
					case enumCueType.switchSelector:
						totalValue += tomSynth.ReferenceList [i].Variable;
						continue;
				}
			}
			cdgnSynthTable.ReferenceItems = refTable;

			// ボイスリミットグループ
			if (tomSynth.VoiceLimitGroup != null) {
				cdgnSynthTable.VoiceLimitGroupName = tomSynth.VoiceLimitGroup.VoiceLimitGroupName;
			}

			// コマンドリスト
			if (tomSynth.CommandList.Count > 0) {
				// With an empty ACB GUID only one synth command table is built. The first synth to
				// find the list empty creates it, and later synths get index 0. If
				// MakeCommandTable returns 0xffff, the list stays empty and the next synth tries
				// again.
				if (tomCueSheet.AcbGuid.CompareTo (Guid.Empty) == 0) {
					if (commandLists [(int)enumCommandListType.synth].Count == 0) {
						cdgnSynthTable.CommandIndex
							= MakeCommandTable (tomSynth.CommandList,
											    commandLists [(int)enumCommandListType.synth],
											    commandHashTable [(int)enumCommandListType.synth]
										       );
					} else {
						cdgnSynthTable.CommandIndex = 0;
					}
				} else {
					cdgnSynthTable.CommandIndex
						= MakeCommandTable (tomSynth.CommandList,
										    commandLists [(int)enumCommandListType.synth],
										    commandHashTable [(int)enumCommandListType.synth]
										   );
				}
			}

			// パラメータパレット
			if (tomSynth.ParameterPallet != null && tomSynth.ParameterPallet.Count > 0) {
				cdgnSynthTable.ParameterPallet
					= MakeCommandTable (tomSynth.ParameterPallet,
										commandLists [(int)enumCommandListType.synthParameterPallet],
										commandHashTable [(int)enumCommandListType.synthParameterPallet]
									   );
			}

			// AISAC
			if (tomSynth.AisacList.Count > 0) {
				var localAisac = new List <AcTomAisac> ();
				var globalAisac = new List <AcTomAisac> ();
				// Global AISACs are recorded by name. The others are recorded by their index into
				// the cue sheet's AISAC list, as two big-endian bytes each.
				foreach (AcTomAisac whichAisac in tomSynth.AisacList) {
					if (whichAisac.AisacReferenceType == AcTomAisac.EnumAisacReferenceType.Global) {
						globalAisac.Add (whichAisac);
					} else {
						localAisac.Add (whichAisac);
					}
				}

				// Local
				if (localAisac.Count > 0) {
					var localAisacs = new byte [localAisac.Count * 2];
					for (int i = 0, k = 0; i < localAisac.Count; i++) {
						ushort localIndex = (ushort)tomCueSheet.AisacList.IndexOf (localAisac [i]);
						localAisacs [k++] = (byte)(localIndex >> 8);
						localAisacs [k++] = (byte)(localIndex & 0xff);
					}
					cdgnSynthTable.LocalAisacs = localAisacs;
				}

				// Global
				if (globalAisac.Count > 0) {
					// The start is read before appending, so with three existing entries and two
					// globals this synth owns entries 3 and 4.
					cdgnSynthTable.GlobalAisacStartIndex = (ushort)globalAisacReferenceList.Count;
					cdgnSynthTable.GlobalAisacNumRefs = (ushort)globalAisac.Count;
					for (int i = 0; i < globalAisac.Count; i++) {
						AcCdgnGlobalAisacReferenceTable globalRefTb = new AcCdgnGlobalAisacReferenceTable ();
						globalRefTb.Name = globalAisac [i].Name;
						globalAisacReferenceList.Add (globalRefTb);
					}
				}
			}

			// トラック用の値配列
			cdgnSynthTable.TrackValues = MakeValueTable ((enumCueType)cdgnSynthTable.Type, totalValue, tomSynth.ReferenceList);

			// アクション用トラック
			if (tomSynth.ActionTrackList.Count > 0) {
				// Only the first track's position and the count are stored, so a reader sees the
				// synth's tracks as a contiguous run in the cue sheet list starting there.
				cdgnSynthTable.ActionTrackStartIndex = (ushort)tomCueSheet.ActionTrackList.IndexOf ((AcTomActionTrack)(object)tomSynth.ActionTrackList [0]);
				cdgnSynthTable.NumActionTracks = (ushort)tomSynth.ActionTrackList.Count;
			}

			synthList.Add (cdgnSynthTable);
		}

		/// <summary>
		/// Returns big-endian ushort values, one per track plus possibly one extra slot. Cue types
		/// other than the two random and two switch types get null.
		/// </summary>
		byte [] MakeValueTable (enumCueType enumCueType, float total_value, List <AcTomObjectBase> itemList) {
			byte[] buf  = null;
			switch (enumCueType) {
				case enumCueType.random:
				case enumCueType.randomNoRepeat:
					/* 振り方が特殊。MapファイルとMUGENを比較する限り、
					 * ・100を下回ることはない
					 * ・下回ったら、100になった時に自動で最後の要素にその値が追加される
					 * ・制御値が負のものが存在する場合：
					 * 　最後の要素自体がなくても、最後の要素がないとして100になるよう制御される
					 * ・制御値がマイナスのものが存在しない場合：
					 * 　総和は100より小さく、最後の要素が存在するとみなされる
					 */
					int itemCount;
					// Values are written as whole ushorts. With variables 30 and 50 the total is
					// 80, which is below 100, so a third slot holds 100 - 80 = 20.
					if (total_value < 100f) {
						total_value = 100;
						itemCount = itemList.Count + 1;
					} else {
						itemCount = itemList.Count;
					}
					int bufSize = itemCount * 2;	// ushortの配列
					buf = new byte [bufSize];
					ushort sum = 0;
					for (int i = 0, j = 0; i < itemList.Count; i++) {
						ushort current = (ushort)(itemList [i].Variable);
						sum += current;
						buf [j++] = (byte)((current >> 8) & 0xff);
						buf [j++] = (byte)((current    ) & 0xff);
					}
					if (itemList.Count != itemCount) {
						ushort current = (ushort)(100 - sum);
						buf [itemCount * 2 - 2] = (byte)((current >> 8) & 0xff);
						buf [itemCount * 2 - 1] = (byte)((current    ) & 0xff);
					}
					break;
				case enumCueType.switchGameVariable:
				case enumCueType.switchSelector:
					/* 振り方が特殊。MapファイルとMUGENを比較する限り、
					 * ・1000を下回ることはない
					 * ・下回ったら、1000になった時に自動で最後の要素にその値が追加される
					 * ・制御値が負のものが存在する場合：
					 * 　最後の要素自体がなくても、最後の要素がないとして1000になるよう制御される
					 * ・制御値がマイナスのものが存在しない場合：
					 * 　総和は1000より小さく、最後の要素が存在するとみなされる
					 */
					if (enumCueType == enumCueType.switchGameVariable) {
						// Game-variable switches scale to 1000. Variables 1, 1 and 2 total 4,
						// giving 250 and 250, and the last slot takes the remainder 500. A total
						// under 1 is raised to 1 and an extra slot is added, so 0.2 and 0.3 give
						// 200, 300 and 500.
						if (total_value < 1f) {
							total_value = 1f;
							itemCount = itemList.Count + 1;
						} else {
							itemCount = itemList.Count;
						}
					} else {
						itemCount = itemList.Count;
					}
					bufSize = itemCount * 2;
					buf = new byte [bufSize];
					sum = 0;
					for (int i = 0, j = 0; i < itemCount; i++) {
						ushort current;
						if (enumCueType == enumCueType.switchGameVariable) {
							// The last slot takes what remains of 1000 instead of its own scaled
							// value, which absorbs rounding.
							if (i != itemCount - 1) {
								current = (ushort)(itemList [i].Variable * 1000f / total_value + 0.5f);
								sum += current;
							} else {
								current = (ushort)(1000 - sum);
							}
						} else {
							// Selector switches store the index of each track's string value in
							// the cue sheet's string list, and the total is not used.
							current = (ushort)tomCueSheet.StringValueList.IndexOf (itemList [i].TrackStringValue);
						}
						buf [j++] = (byte)((current >> 8) & 0xff);
						buf [j++] = (byte)((current) & 0xff);
					}
					break;
			}
			return buf;
		}
	}
}
