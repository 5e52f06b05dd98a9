/*
 * Holds one AutoModulation row in CbnIndex order 0 to 3: two byte settings, a uint Time, and a
 * uint Key that starts at 0xffffffff.
 */
using System;

using VellaNia.BrireRen.Utilities;
using static VellaNia.BrireRen.Utilities.Cbn;

namespace VellaNia.Adx2.CodeGenerator
{
	[AcCdgnTable(new[] { "AutoModulation" })]
	public class AcCdgnAutoModulationTable {
		byte type;
		byte triggerType;
		uint time;
		// Every bit is set by default, so an unassigned Key can be told apart from a Key
		// explicitly set to zero.
		uint key = 0xffffffff;

		[CbnIndex(0)]
		public byte Type { get { return type; } set { type = value; } }
		[CbnIndex(1)]
		public byte TriggerType { get { return triggerType; } set { triggerType = value; } }
		[CbnIndex(2)]
		public uint Time { get { return time; } set { time = value; } }
		[CbnIndex(3)]
		public uint Key { get { return key; } set { key = value; } }
	}
}
