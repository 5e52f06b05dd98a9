/*
 * Describes a reaction from a source category to a destination category. It holds decrement and
 * increment times, a target level, a hold type and hold time, a count of pausing cues, a parameter
 * ID, and the curve type and strength for the start and for the end of the change. It is a plain
 * data holder with no logic, and every property reads or writes its field directly.
 */
using System;using System.Collections.Generic;using System.Text;
namespace VellaNia.SolraTro.AcCore.AcCoreTomObject {
public class AcTomReact{
private AcTomCategory srcCategory;
private AcTomCategory destCategory;
private ushort decrementTime;
private ushort incrementTime;
/// <summary>
/// Level, StartCurveStrength and EndCurveStrength start at 1. Every other field starts at its
/// type's zero value, or null for the two categories.
/// </summary>
private float level = 1f;
private enumTomReactHoldType holdType;
private ushort holdTime;
private byte countPausingCue;
private ushort parameterId;
private enum_CurveType startCurveType;
private float startCurveStrength = 1f;
private enum_CurveType endCurveType;
private float endCurveStrength = 1f;
public AcTomCategory SrcCategory {get { return srcCategory; } set { srcCategory = value; } }
public AcTomCategory DestCategory {get { return destCategory; } set { destCategory = value; } }
public ushort DecrementTime {get { return decrementTime; } set { decrementTime = value; } }
public ushort IncrementTime {get { return incrementTime; } set { incrementTime = value; } }
public float Level {get { return level; } set { level = value; } }
public enumTomReactHoldType HoldType {get { return holdType; } set { holdType = value; } }
public ushort HoldTime {get { return holdTime; } set { holdTime = value; } }
public byte CountPausingCue {get { return countPausingCue; } set { countPausingCue = value; } }
public ushort ParameterId {get { return parameterId; } set { parameterId = value; } }
public enum_CurveType StartCurveType {get { return startCurveType; } set { startCurveType = value; } }
public float StartCurveStrength {get { return startCurveStrength; } set { startCurveStrength = value; } }
public enum_CurveType EndCurveType {get { return endCurveType; } set { endCurveType = value; } }
public float EndCurveStrength {get { return endCurveStrength; } set { endCurveStrength = value; } }
}  }
