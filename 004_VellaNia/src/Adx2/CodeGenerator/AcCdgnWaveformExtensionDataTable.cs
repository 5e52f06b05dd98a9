/*
 * Holds one WaveformExtensionData row with uint LoopStart and LoopEnd at CbnIndex 0 and 1, both
 * zero by default.
 */
using VellaNia.BrireRen.Utilities;
using static VellaNia.BrireRen.Utilities.Cbn;

namespace VellaNia.Adx2.CodeGenerator
{
	[AcCdgnTable(new[] { "WaveformExtensionData" })]
	public class AcCdgnWaveformExtensionDataTable {
		uint loopStart;
		uint loopEnd;

		[CbnIndex(0)]
		public uint LoopStart { get { return loopStart; } set { loopStart = value; } }
		[CbnIndex(1)]
		public uint LoopEnd { get { return loopEnd; } set { loopEnd = value; } }
	}
}
