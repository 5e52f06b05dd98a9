/*
 * Holds one curve point that maps a control value to a destination value, with the curve type and
 * curve strength used to reach it. The Guid is fixed at construction and the strength starts at 1.
 */
using System;
namespace VellaNia.SolraTro.AcCore.AcCoreTomObject{public class AcTomPoints{
private float controlValue;
private float destinationValue;
public enum_CurveType curveType;
private Guid uniqId;
public float ControlValue {get { return controlValue; } set { controlValue = value; } }
public float DestinationValue {get { return destinationValue; } set { destinationValue = value; } }
public enum_CurveType CurveType {get { return curveType; } set { curveType = value; } }
public float CurveStrength {get { return curveStrength; } set { curveStrength = value; } }
public Guid UniqId {get { return uniqId; } set { uniqId = value; } }
public float curveStrength = 1f;
public AcTomPoints (Guid uniqId){ UniqId = uniqId; }
}
}
