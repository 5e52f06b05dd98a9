/*
 * Holds one row of the Aisac table as nine properties, and their CbnIndex values 0 to 8 fix the
 * column order. Every property is virtual, so a subclass can override all of them and keep the
 * values in its own fields.
 */
using System;

using VellaNia.BrireRen.Utilities;
using static VellaNia.BrireRen.Utilities.Cbn;

namespace VellaNia.Adx2.CodeGenerator
{
	[AcCdgnTable(new[] { "Aisac" })]
	public class AcCdgnAisacTable {
		short id;
		byte type;
		ushort controlId;
		float randomRange;
		// Starts at 0xffff rather than zero, so a row whose AutoModulationIndex is never assigned
		// keeps that value.
		ushort autoModulationIndex = 0xffff;
		// Null until assigned. The setter stores the caller's array reference, so later changes to
		// that array show through GraphIndexes.
		byte[] graphIndexes;
		byte defaultControlFlag;
		float defaultControl;
		byte graphBitFlag;

		[CbnIndex(0)]
		public virtual short Id { get { return id; } set { id = value; } }
		[CbnIndex(1)]
		public virtual byte Type { get { return type; } set { type = value; } }
		[CbnIndex(2)]
		public virtual ushort ControlId { get { return controlId; } set { controlId = value; } }
		[CbnIndex(3)]
		public virtual float RandomRange { get { return randomRange; } set { randomRange = value; } }
		[CbnIndex(4)]
		public virtual ushort AutoModulationIndex { get { return autoModulationIndex; } set { autoModulationIndex = value; } }
		[CbnIndex(5)]
		public virtual byte[] GraphIndexes { get { return graphIndexes; } set { graphIndexes = value; } }
		[CbnIndex(6)]
		public virtual byte DefaultControlFlag { get { return defaultControlFlag; } set { defaultControlFlag = value; } }
		[CbnIndex(7)]
		public virtual float DefaultControl { get { return defaultControl; } set { defaultControl = value; } }
		[CbnIndex(8)]
		public virtual byte GraphBitFlag { get { return graphBitFlag; } set { graphBitFlag = value; } }
	}
}
