/*
 * Holds one Synth row of thirteen columns, CbnIndex 0 to 12, with Type first and NumActionTracks
 * last. The column order differs from the Sequence row, where Type sits at index 11 and the work
 * areas at 12 and 13. Every property is virtual, so AcCdgnSynthTable4Preview can override each one
 * with its own fields.
 */
using System;

using VellaNia.BrireRen.Utilities;
using static VellaNia.BrireRen.Utilities.Cbn;

namespace VellaNia.Adx2.CodeGenerator
{
	[AcCdgnTable(new[] { "Synth" })]
	public class AcCdgnSynthTable {
		// Stored as enumCueType but exposed as a byte. The cast in the setter does no range check,
		// so any byte reads back as written.
		enumCueType type;
		string voiceLimitGroupName = string.Empty;
		// CommandIndex, GlobalAisacStartIndex, ParameterPallet and ActionTrackStartIndex start at
		// 0xffff, while the counts and work areas start at zero.
		ushort commandIndex = 0xffff;
		// Null until assigned, like the other byte arrays here. The setters keep the caller's
		// array reference.
		byte[] referenceItems;
		byte[] localAisacs;
		ushort globalAisacStartIndex = 0xffff;
		ushort globalAisacNumRefs;
		ushort controlWorkArea1;
		ushort controlWorkArea2;
		byte[] trackValues;
		ushort parameterPallet = 0xffff;
		ushort actionTrackStartIndex = 0xffff;
		ushort numActionTracks;

		[CbnIndex(0)]
		public virtual byte Type { get { return (byte)type; } set { type = (enumCueType)value; } }
		[CbnIndex(1)]
		public virtual string VoiceLimitGroupName { get { return voiceLimitGroupName; } set { voiceLimitGroupName = value; } }
		[CbnIndex(2)]
		public virtual ushort CommandIndex { get { return commandIndex; } set { commandIndex = value; } }
		[CbnIndex(3)]
		public virtual byte[] ReferenceItems { get { return referenceItems; } set { referenceItems = value; } }
		[CbnIndex(4)]
		public virtual byte[] LocalAisacs { get { return localAisacs; } set { localAisacs = value; } }
		[CbnIndex(5)]
		public virtual ushort GlobalAisacStartIndex { get { return globalAisacStartIndex; } set { globalAisacStartIndex = value; } }
		[CbnIndex(6)]
		public virtual ushort GlobalAisacNumRefs { get { return globalAisacNumRefs; } set { globalAisacNumRefs = value; } }
		[CbnIndex(7)]
		public virtual ushort ControlWorkArea1 { get { return controlWorkArea1; } set { controlWorkArea1 = value; } }
		[CbnIndex(8)]
		public virtual ushort ControlWorkArea2 { get { return controlWorkArea2; } set { controlWorkArea2 = value; } }
		[CbnIndex(9)]
		public virtual byte[] TrackValues { get { return trackValues; } set { trackValues = value; } }
		[CbnIndex(10)]
		public virtual ushort ParameterPallet { get { return parameterPallet; } set { parameterPallet = value; } }
		[CbnIndex(11)]
		public virtual ushort ActionTrackStartIndex { get { return actionTrackStartIndex; } set { actionTrackStartIndex = value; } }
		[CbnIndex(12)]
		public virtual ushort NumActionTracks { get { return numActionTracks; } set { numActionTracks = value; } }
	}
}
