/*
 * A track that adds to AcTomTrackBase its own AISAC list, command list and parameter pallet, all
 * starting empty. It also holds two Guids, UniqId and OriginalUniqId, which are left at Guid.Empty
 * until set.
 */
using System;
using System.Collections.Generic;
namespace VellaNia.SolraTro.AcCore.AcCoreTomObject {
public class AcTomTrack : AcTomTrackBase {
private Guid uniqId;
private Guid originalUniqId;
private List<AcTomAisac> aisacList= new List<AcTomAisac>();
public List<AcTomAisac> AisacList { get { return aisacList; } set { aisacList = value; } }
private List<AcTomCommand> commandList = new List<AcTomCommand>();
public List<AcTomCommand> CommandList {get { return commandList; } set { commandList = value; }}
public Guid UniqId {get { return uniqId; } set { uniqId = value; } }
public Guid OriginalUniqId{get { return originalUniqId; } set { originalUniqId = value; }}
private List<AcTomCommand> parameterPallet = new List<AcTomCommand>();
public List<AcTomCommand> ParameterPallet {get { return parameterPallet; } set { parameterPallet = value; } }
}
}
