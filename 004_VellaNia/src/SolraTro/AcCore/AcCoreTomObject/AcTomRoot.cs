/*
 * Top of the object tree: a config, null until set, and the cue sheet list, which starts empty.
 * Both are internal to the assembly.
 */
using System.Collections.Generic;
namespace VellaNia.SolraTro.AcCore.AcCoreTomObject {
public class AcTomRoot {
private AcTomConfig config;
internal AcTomConfig Config {get { return config; } set { config = value; }}
private List<AcTomCueSheet> cuesheetList = new List<AcTomCueSheet>();
internal List<AcTomCueSheet> CuesheetList {get { return cuesheetList; } set { cuesheetList = value; }}
}
}
