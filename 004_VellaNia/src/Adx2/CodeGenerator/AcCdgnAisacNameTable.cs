/*
 * Holds one AisacName record with two columns in CbnIndex order 0 then 1: a name string that
 * starts empty, and a ushort index that starts at 0xffff rather than zero.
 */
using System;

using VellaNia.BrireRen.Utilities;
using static VellaNia.BrireRen.Utilities.Cbn;


namespace VellaNia.Adx2.CodeGenerator
{
	[AcCdgnTable(new string[] { "AisacName" })]
	public class AcCdgnAisacNameTable {
		string name = string.Empty;
		ushort index = 0xffff;

		[CbnIndex(0)]
		public string Name { get { return name; } set { name = value; } }
		[CbnIndex(1)]
		public ushort Index { get { return index; } set { index = value; } }
	}
}
