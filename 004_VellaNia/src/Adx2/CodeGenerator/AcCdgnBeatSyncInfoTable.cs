/*
 * Holds one BeatSyncInfo row of seven values in CbnIndex order 0 to 6: a float Bpm, two signed
 * counts, and four uint fields. Every field starts at zero.
 */
using VellaNia.BrireRen.Utilities;
using static VellaNia.BrireRen.Utilities.Cbn;

namespace VellaNia.Adx2.CodeGenerator
{
	[AcCdgnTable(new[] { "BeatSyncInfo" })]
	public class AcCdgnBeatSyncInfoTable {
		float bpm;
		// NumBeats and BeatDenominator are int, unlike the uint fields below, so their setters
		// accept negative values.
		int numBeats;
		int beatDenominator;
		uint syncBeatFlags;
		uint baseRate;
		// StartSample and EndSample are set separately, and nothing here relates one to the other.
		uint startSample;
		uint endSample;

		[CbnIndex(0)]
		public float Bpm { get { return bpm; }set { bpm = value; } }
		[CbnIndex(1)]
		public int NumBeats { get { return numBeats; } set { numBeats = value; } }
		[CbnIndex(2)]
		public int BeatDenominator { get { return beatDenominator; } set { beatDenominator = value; } }
		[CbnIndex(3)]
		public uint SyncBeatFlags { get { return syncBeatFlags; } set { syncBeatFlags = value; } }
		[CbnIndex(4)]
		public uint BaseRate { get { return baseRate; } set { baseRate = value; } }
		[CbnIndex(5)]
		public uint StartSample { get { return startSample; } set { startSample = value; } }
		[CbnIndex(6)]
		public uint EndSample { get { return endSample; } set { endSample = value; } }
	}
}
