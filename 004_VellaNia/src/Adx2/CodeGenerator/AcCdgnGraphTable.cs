/*
 * Holds one Graph row in CbnIndex order 0 to 5: a ushort Type, three byte arrays that stay null
 * until set, and two float work areas.
 */
using System;

using VellaNia.BrireRen.Utilities;
using static VellaNia.BrireRen.Utilities.Cbn;

namespace VellaNia.Adx2.CodeGenerator
{
	[AcCdgnTable(new[] { "Graph" })]
	public class AcCdgnGraphTable {
		ushort type;
		byte[] controls;
		byte[] destinations;
		byte[] curve;
		// ControlWorkArea starts at -1.0f, while DestinationWorkArea starts at 0, so the two work
		// areas have different defaults.
		float controlWorkArea = -1.0f;
		float destinationWorkArea;

		[CbnIndex(0)]
		public ushort Type { get { return type; } set { type = value; } }
		[CbnIndex(1)]
		public byte[] Controls { get { return controls; } set { controls = value; } }
		[CbnIndex(2)]
		public byte[] Destinations { get { return destinations; } set { destinations = value; } }
		[CbnIndex(3)]
		public byte[] Curve { get { return curve; } set { curve = value; } }
		[CbnIndex(4)]
		public float ControlWorkArea { get { return controlWorkArea; } set { controlWorkArea = value; } }
		[CbnIndex(5)]
		public float DestinationWorkArea { get { return destinationWorkArea; } set { destinationWorkArea = value; } }
	}
}
