/*
 * Extends the Aisac row with two more columns: a 16-byte Guid at CbnIndex 9 and PreviewWork at
 * CbnIndex 10. These follow indexes 0 to 8, which repeat the base class. Each override reads and
 * writes this class's own private fields, so the base class fields keep their defaults and these
 * properties never touch them. The class declares no AcCdgnTable attribute of its own.
 */
using System;

using VellaNia.BrireRen.Utilities;
using static VellaNia.BrireRen.Utilities.Cbn;

namespace VellaNia.Adx2.CodeGenerator
{
	public class AcCdgnAisacTable4Preview : AcCdgnAisacTable {
		/// <summary>
		/// These fields share names with the base fields. The base fields are private, so only the
		/// overrides below reach these fields.
		/// </summary>
		short id;
		byte type;
		ushort controlId;
		float randomRange;
		ushort autoModulationIndex = 0xffff;
		byte[] graphIndexes;
		byte defaultControlFlag;
		float defaultControl;
		byte graphBitFlag;
		/// <summary>
		/// Starts as sixteen zero bytes. The setter replaces the array without checking its length
		/// and also accepts null.
		/// </summary>
		byte[] guid = new byte[16];
		byte previewWork;

		[CbnIndex(0)]
		public override short Id { get { return id; } set { id = value; } }
		[CbnIndex(1)]
		public override byte Type { get { return type; } set { type = value; } }
		[CbnIndex(2)]
		public override ushort ControlId { get { return controlId; } set { controlId = value; } }
		[CbnIndex(3)]
		public override float RandomRange { get { return randomRange; } set { randomRange = value; } }
		[CbnIndex(4)]
		public override ushort AutoModulationIndex { get { return autoModulationIndex; } set { autoModulationIndex = value; } }
		[CbnIndex(5)]
		public override byte[] GraphIndexes { get { return graphIndexes; } set { graphIndexes = value; } }
		[CbnIndex(6)]
		public override byte DefaultControlFlag { get { return defaultControlFlag; } set { defaultControlFlag = value; } }
		[CbnIndex(7)]
		public override float DefaultControl { get { return defaultControl; } set { defaultControl = value; } }
		[CbnIndex(8)]
		public override byte GraphBitFlag { get { return graphBitFlag; } set { graphBitFlag = value; } }
		[CbnIndex(9)]
		public byte[] Guid { get { return guid; } set { guid = value; } }
		[CbnIndex(10)]
		public byte PreviewWork { get { return previewWork; } set { previewWork = value; } }
	}
}
