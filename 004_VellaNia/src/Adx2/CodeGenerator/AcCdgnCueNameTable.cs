/*
 * Holds one CueName row that pairs a name with a ushort CueIndex in CbnIndex order 0 then 1; the
 * name starts empty and the index starts at zero.
 */
using VellaNia.BrireRen.Utilities;
using static VellaNia.BrireRen.Utilities.Cbn;

namespace VellaNia.Adx2.CodeGenerator
{
	[AcCdgnTable(new[] { "CueName" })]
	public class AcCdgnCueNameTable {
		string cueName = string.Empty;
		ushort cueIndex;

		[CbnIndex(0)]
		public string CueName { get { return cueName; } set { cueName = value; } }
		[CbnIndex(1)]
		public ushort CueIndex { get { return cueIndex; } set { cueIndex = value; } }
	}
}
