/*
 * An item group whose ReferenceList can hold synths, sequences and block sequences. It also
 * carries its own commands, AISAC entries, parameter pallet, a 32-byte AISAC control map, start
 * and end positions, an optional voice limit group, a cue type and a work size.
 * CheckCircuitStructure searches ReferenceList recursively, together with the same-named methods
 * on AcTomSequence and AcTomBlockSequence. It reports whether a given Guid is reachable below this
 * synth.
 */
using System;using System.Collections.Generic;
namespace VellaNia.SolraTro.AcCore.AcCoreTomObject {
/// <summary>
/// アイテム集合
/// SequenceやBlockSequenceの委譲を置くことが出来る
/// </summary>
internal class AcTomSynth:AcTomObjectBase {
/// <summary>
/// The children searched by CheckCircuitStructure. ActionTrackList is not part of that search.
/// </summary>
private List<AcTomObjectBase> referenceList = new List<AcTomObjectBase>();
public List<AcTomObjectBase> ReferenceList {get { return referenceList; } set { referenceList = value; } }
private List<AcTomObjectBase> actionTrackList = new List<AcTomObjectBase>();
public List<AcTomObjectBase> ActionTrackList {get { return actionTrackList; } set { actionTrackList = value; } }
private AcTomCue.TomCueType type;
public AcTomCue.TomCueType Type{get { return type; } set { type = value; }}
private Guid uniqId;
public Guid UniqId {get { return uniqId; }set { uniqId = value; }}
private uint startPostion;
public uint StartPostion {get { return startPostion; }set { startPostion = value; }}
private uint endPosition;
public uint EndPosition { get { return endPosition; } set { endPosition = value; } }
/// <summary>
/// Null until assigned, meaning no voice limit group is attached.
/// </summary>
private AcTomVoiceLimitGroup voiceLimitGroup;
public AcTomVoiceLimitGroup VoiceLimitGroup {get { return voiceLimitGroup; }set { voiceLimitGroup = value; }}
private List<AcTomCommand> commandList= new List<AcTomCommand>();
public List<AcTomCommand> CommandList {get { return commandList; } set { commandList = value; }}
private List<AcTomAisac> aisacList=new List<AcTomAisac>();
public List<AcTomAisac> AisacList { get { return aisacList; } set { aisacList = value; } }
private int worksize;
public int Worksize {get { return worksize; } set { worksize = value; }}
private string name = string.Empty;
public string Name {get { return name; } set { name = value; } }
private byte[] aisacControlMap = new byte[32];
public byte[] AisacControlMap {get { return aisacControlMap; } set { aisacControlMap = value; } }
private List<AcTomCommand> parameterPallet = new List<AcTomCommand>();
public List<AcTomCommand> ParameterPallet {get { return parameterPallet; } set { parameterPallet = value; } }
/// <summary>
/// 循環参照をチェックする
/// </summary>
public bool CheckCircuitStructure(Guid targetGuid) {
// The first pass compares only the direct references, so a shallow match returns before any
// recursive call.
foreach (object item in referenceList) {
if(item is AcTomSynth){
AcTomSynth synth=(AcTomSynth)item;
if(!(synth.UniqId == targetGuid))continue;
return true;
}
if(item is AcTomSequence ){
AcTomSequence seq =(AcTomSequence)item;
if(!(seq.OriginalUniqId == targetGuid))continue;
return true;
}
if (item is AcTomBlockSequence) {
AcTomBlockSequence block = (AcTomBlockSequence)item;
if (block.OriginalUniqId == targetGuid) return true;
}
}
// The second pass recurses into each reference in list order and stops at the first one that
// reports a match. Items of any other type are skipped.
foreach (object item in referenceList) {
if (item is AcTomSynth) {
AcTomSynth synth = (AcTomSynth)item;
if (!synth.CheckCircuitStructure(targetGuid)) continue;
return true;
}
if(item is AcTomSequence ){
AcTomSequence seq =(AcTomSequence)item;
if (!seq.CheckCircuitStructure(targetGuid)) continue;
return true;
}
if (item is AcTomBlockSequence) {
AcTomBlockSequence block = (AcTomBlockSequence)item;
if (block.CheckCircuitStructure(targetGuid)) return true;
}
}
// Reached when ReferenceList is empty or nothing below matched.
return false;
}
}
}
