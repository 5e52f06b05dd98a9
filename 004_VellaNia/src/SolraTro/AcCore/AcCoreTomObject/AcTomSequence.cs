/*
 * Holds a sequence: its playback ratio, cue type and work size, lists of AISAC entries, tracks,
 * action tracks and commands, a parameter pallet, and a 32-byte AISAC control map.
 * CheckCircuitStructure, together with the methods of the same name on AcTomSynth and
 * AcTomBlockSequence, walks the objects below this one to find whether a given Guid appears
 * anywhere among them. It searches the TmpChildList inherited from AcTomObjectBase.
 */
using System;using System.Collections.Generic;
namespace VellaNia.SolraTro.AcCore.AcCoreTomObject {
/// <summary>
/// Sequenceの実体、シーケンスに対する詳細な設定とそのグループにしたいアイテムの参照を持つ
/// </summary>
internal class AcTomSequence:AcTomObjectBase{
private float playbackRatio;
private Guid uniqId;
private Guid originalUniqId;
private AcTomCue.TomCueType type;
private int worksize;
public float PlaybackRatio {get { return playbackRatio; } set { playbackRatio = value; } }
private List<AcTomAisac> aisacList = new List<AcTomAisac>();
public List<AcTomAisac> AisacList {get { return aisacList; } set { aisacList = value; } }
private List<AcTomTrack> trackList = new List<AcTomTrack>();
public List<AcTomTrack> TrackList {get { return trackList; } set { trackList = value; } }
private List<AcTomActionTrack> actionTrackList = new List<AcTomActionTrack>();
public List<AcTomActionTrack> ActionTrackList {get { return actionTrackList; } set { actionTrackList = value; } }
public Guid UniqId {get { return uniqId; } set { uniqId = value; } }
public Guid OriginalUniqId {get { return originalUniqId; } set { originalUniqId = value; } }
private List<AcTomCommand> commandList = new List<AcTomCommand>();
public List<AcTomCommand> CommandList {get { return commandList; } set { commandList = value; } }
private string name = string.Empty;
public string Name {get { return name; } set { name = value; } }
/// <summary>
/// Sized to 32 entries, the same count as AcTomDefines.MaxAisacControls.
/// </summary>
private byte[] aisacControlMap = new byte[32];
public byte[] AisacControlMap {get { return aisacControlMap; } set { aisacControlMap = value; } }
private List<AcTomCommand> parameterPallet = new List<AcTomCommand>();
public List<AcTomCommand> ParameterPallet {get { return parameterPallet; } set { parameterPallet = value; } }
public AcTomCue.TomCueType Type {get { return type; } set { type = value; } }
public int Worksize {get { return worksize; } set { worksize = value; } }
/// <summary>
/// 循環参照をチェックする
/// </summary>
public bool CheckCircuitStructure(Guid targetGuid) {
// The first pass checks only direct children, so a match one level down is found before any
// recursion starts.
foreach (object actionObj in TmpChildList) {
if (actionObj is AcTomSynth) {
AcTomSynth synth = (AcTomSynth)actionObj;
if(!(synth.UniqId == targetGuid))continue;
return true;
}
if (actionObj is AcTomSequence) {
AcTomSequence seq = (AcTomSequence)actionObj;
if(!(seq.OriginalUniqId == targetGuid))continue;
return true;
}
if (actionObj is AcTomBlockSequence) {
AcTomBlockSequence block = (AcTomBlockSequence)actionObj;
if (block.OriginalUniqId == targetGuid) return true;
}
}
// The second pass descends depth-first into each child in list order and returns on the first hit.
// Children of any other type are skipped.
foreach (object obj in TmpChildList) {
if (obj is AcTomSynth) {
AcTomSynth synth = (AcTomSynth)obj;
if (!synth.CheckCircuitStructure(targetGuid)) continue;
return true;
}
if (obj is AcTomSequence) {
AcTomSequence seq = (AcTomSequence)obj;
if (!seq.CheckCircuitStructure(targetGuid)) continue;
return true;
}
if (obj is AcTomBlockSequence) {
AcTomBlockSequence block = (AcTomBlockSequence)obj;
if (block.CheckCircuitStructure(targetGuid)) return true;
}
}
// Reached when TmpChildList is empty or no descendant matched.
return false;
}
}
}
