/*
 * Holds one Sequence row of fourteen columns, CbnIndex 0 to 13. Every property is virtual, so
 * AcCdgnSequenceTable4Preview can override each one with its own storage. PlaybackRatio starts at
 * 100, and several index fields start at 0xffff instead of zero.
 */
using System;

using VellaNia.BrireRen.Utilities;
using static VellaNia.BrireRen.Utilities.Cbn;

namespace VellaNia.Adx2.CodeGenerator
{
	[AcCdgnTable(new[] { "Sequence" })]
	public class AcCdgnSequenceTable {
		ushort playbackRatio = 100;
		// NumTracks is stored on its own and is not derived from the length of the TrackIndex
		// array.
		ushort numTracks;
		byte[] trackIndex;
		// CommandIndex, GlobalAisacStartIndex, ParameterPallet and ActionTrackStartIndex all start
		// at 0xffff, while GlobalAisacNumRefs and NumActionTracks start at zero.
		ushort commandIndex = 0xffff;
		byte[] localAisacs;
		ushort globalAisacStartIndex = 0xffff;
		ushort globalAisacNumRefs;
		ushort parameterPallet = 0xffff;
		ushort actionTrackStartIndex = 0xffff;
		ushort numActionTracks;
		byte[] trackValues;
		// Kept as enumCueType but exposed through the Type property as a byte.
		enumCueType type;
		ushort controlWorkArea1;
		ushort controlWorkArea2;

		[CbnIndex(0)]
		public virtual ushort PlaybackRatio { get { return playbackRatio; } set { playbackRatio = value; } }
		[CbnIndex(1)]
		public virtual ushort NumTracks { get { return numTracks; } set { numTracks = value; } }
		[CbnIndex(2)]
		public virtual byte[] TrackIndex { get { return trackIndex; } set { trackIndex = value; } }
		[CbnIndex(3)]
		public virtual ushort CommandIndex { get { return commandIndex; } set { commandIndex = value; } }
		[CbnIndex(4)]
		public virtual byte[] LocalAisacs { get { return localAisacs; } set { localAisacs = value; } }
		[CbnIndex(5)]
		public virtual ushort GlobalAisacStartIndex { get { return globalAisacStartIndex; } set { globalAisacStartIndex = value; } }
		[CbnIndex(6)]
		public virtual ushort GlobalAisacNumRefs { get { return globalAisacNumRefs; } set { globalAisacNumRefs = value; } }
		[CbnIndex(7)]
		public virtual ushort ParameterPallet { get { return parameterPallet; } set { parameterPallet = value; } }
		[CbnIndex(8)]
		public virtual ushort ActionTrackStartIndex { get { return actionTrackStartIndex; } set { actionTrackStartIndex = value; } }
		[CbnIndex(9)]
		public virtual ushort NumActionTracks { get { return numActionTracks; } set { numActionTracks = value; } }
		[CbnIndex(10)]
		public virtual byte[] TrackValues { get { return trackValues; } set { trackValues = value; } }
		// The setter casts the byte straight to enumCueType, and C# enum casts do no range check,
		// so any byte written here reads back unchanged.
		[CbnIndex(11)]
		public virtual byte Type { get { return (byte)type; } set { type = (enumCueType)value; } }
		[CbnIndex(12)]
		public virtual ushort ControlWorkArea1 { get { return controlWorkArea1; } set { controlWorkArea1 = value; } }
		[CbnIndex(13)]
		public virtual ushort ControlWorkArea2 { get { return controlWorkArea2; } set { controlWorkArea2 = value; } }
	}
}
