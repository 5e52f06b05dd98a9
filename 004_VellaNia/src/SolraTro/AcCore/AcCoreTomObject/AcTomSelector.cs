/*
 * A named selector with its list of labels and a global default label. The name starts empty, the
 * label list starts empty, and the default label is null until assigned.
 */
using System;using System.Collections.Generic;
namespace VellaNia.SolraTro.AcCore.AcCoreTomObject {
public class AcTomSelector{
private string name = string.Empty;
private List<AcTomStringValue> labels = new List<AcTomStringValue>();
private AcTomStringValue globalDefaultLabel ;
public string Name {get { return name; } set { name = value; } }
public List<AcTomStringValue> Labels {get { return labels; } set { labels = value; } }
public AcTomStringValue GlobalDefaultLabel {get { return globalDefaultLabel; } set { globalDefaultLabel = value; } }
}
}
