/*
 * Converts one cue from the tool object model into a cue table row and appends it to cueList. The
 * row points at its target by a reference type plus the target's position in the matching cue
 * sheet list, so those lists must already be in their final order when this runs.
 */
using System.Collections;
using VellaNia.SolraTro.AcCore.AcCoreTomObject;

namespace VellaNia.Adx2.CodeGenerator {
	/***********************/
	/* CodeGenクラスの処理 */
	/***********************/
	public partial class CodeGen {
		void MakeCueTable (AcTomCue tomCue, ArrayList cueList, ArrayList [] commandLists) {
			// キューバイナリの作成
			if (tomCue.Id == 2147483647u && type != enumCodeGenType.preview) {
				return;
			}
			AcCdgnCueTable cdgnCueTable = new AcCdgnCueTable ();
			cdgnCueTable.CueId = (uint)tomCue.Id;

			// The first matching runtime type decides the reference, and a null or any other
			// ReferenceItem reaches the throw. A target missing from its list gets IndexOf's -1,
			// which the cast turns into 0xffff.
			if (tomCue.ReferenceItem is AcTomWaveform) {
				AcTomWaveform tomWaveform = tomCue.ReferenceItem as AcTomWaveform;
				cdgnCueTable.ReferenceType = (byte)enumReferenceType.waveform;
				cdgnCueTable.ReferenceIndex
					= (ushort)this.tomCueSheet.WaveformList.IndexOf (tomWaveform);

			} else if (tomCue.ReferenceItem is AcTomSynth) {
				AcTomSynth tomSynth = tomCue.ReferenceItem as AcTomSynth;
				cdgnCueTable.ReferenceType = (byte)enumReferenceType.synth;
				cdgnCueTable.ReferenceIndex
					= (ushort)this.tomCueSheet.SynthList.IndexOf (tomSynth);

			} else if (tomCue.ReferenceItem is AcTomSequence) {
				AcTomSequence tomSequence = tomCue.ReferenceItem as AcTomSequence;
				cdgnCueTable.ReferenceType = (byte)enumReferenceType.sequence;
				cdgnCueTable.ReferenceIndex
					= (ushort)this.tomCueSheet.SequenceList.IndexOf (tomSequence);

			} else if (tomCue.ReferenceItem is AcTomBlockSequence) {
				AcTomBlockSequence tomBlkS = tomCue.ReferenceItem as AcTomBlockSequence;
				cdgnCueTable.ReferenceType = (byte)enumReferenceType.blockSequence;
				cdgnCueTable.ReferenceIndex
					= (ushort)this.tomCueSheet.BlockSequenceList.IndexOf (tomBlkS);

			} else if (tomCue.ReferenceItem is AcTomOutsideLink) {
				AcTomOutsideLink tomOutsideLink = tomCue.ReferenceItem as AcTomOutsideLink;
				cdgnCueTable.ReferenceType = (byte)enumReferenceType.outsideLink;
				cdgnCueTable.ReferenceIndex
					= (ushort)this.tomCueSheet.OutsideLinkList.IndexOf (tomOutsideLink);

			} else {
				throw new System.NotImplementedException ("このタイプのCueは未実装ですよ！！");
			}
			cdgnCueTable.UserData = tomCue.UserData;
			cdgnCueTable.Worksize = (ushort)tomCue.Worksize;
			// NumAisacControlMaps becomes one past the highest nonzero entry among the first 32.
			// For example, nonzero entries at 0 and 4 give 5, and entries 1 to 3 are copied even
			// though they are zero.
			if (tomCue.AisacControlMap != null) {
				for (uint i = 0; i < 32; i++) {
					if (tomCue.AisacControlMap [i] != 0) {
						cdgnCueTable.NumAisacControlMaps = (byte)(i + 1);
					}
				}
			}
			if (cdgnCueTable.NumAisacControlMaps != 0) {
				cdgnCueTable.AisacControlMap = new byte [cdgnCueTable.NumAisacControlMaps];
				for (uint i = 0; i < cdgnCueTable.NumAisacControlMaps; i++) {
					cdgnCueTable.AisacControlMap [i] = tomCue.AisacControlMap [i];
				}
			}
			cdgnCueTable.Length = (uint)tomCue.ReferenceItem.Length;
			cdgnCueTable.HeaderVisibility = (byte)(tomCue.HeaderVisibility ? 1 : 0);
			cueList.Add (cdgnCueTable);
		}
	}
}
