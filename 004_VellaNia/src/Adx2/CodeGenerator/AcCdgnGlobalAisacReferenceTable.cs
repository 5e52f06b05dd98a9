/*
 * Holds one GlobalAisacReference row with a single Name column at CbnIndex 0, which stays empty
 * until set.
 */
using VellaNia.BrireRen.Utilities;
using static VellaNia.BrireRen.Utilities.Cbn;

namespace VellaNia.Adx2.CodeGenerator
{
	[AcCdgnTable(new[] { "GlobalAisacReference" })]
	public class AcCdgnGlobalAisacReferenceTable {
		string name = string.Empty;

		[CbnIndex(0)]
		public string Name { get { return name; } set { name = value; } }
	}
}
