/*
 * Holds the loop start and end positions used as a waveform's ExtensionData. Both are 0 until set.
 */
namespace VellaNia.SolraTro.AcCore.AcCoreTomObject {
public class AcTomWaveformExtensionData{
private long loopStart;
private long loopEnd;
public long LoopStart {get { return loopStart; } set { loopStart = value; } }
public long LoopEnd {get { return loopEnd; } set { loopEnd = value; } }
}
}
