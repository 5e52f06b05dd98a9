/*
 * Repeats the Sequence row's fourteen columns at the same CbnIndex positions 0 to 13 and appends a
 * 16-byte Guid at index 14. It carries the same AcCdgnTable name, Sequence, as its base. Each
 * override reads and writes this class's own private fields, which share names with the base
 * class's private fields. Values set through an instance of this class therefore never reach the
 * base storage.
 */
using System;

using VellaNia.BrireRen.Utilities;
using static VellaNia.BrireRen.Utilities.Cbn;

namespace VellaNia.Adx2.CodeGenerator
{
	[AcCdgnTable(new[] { "Sequence" })]
	public class AcCdgnSequenceTable4Preview : AcCdgnSequenceTable
	{
		// These defaults repeat the base class: PlaybackRatio is 100 and the four index fields are
		// 0xffff. Changing a default in one class does not change it in the other.
		ushort playbackRatio = 100;
		ushort numTracks;
		byte[] trackIndex;
		ushort commandIndex = 0xffff;
		byte[] localAisacs;
		ushort globalAisacStartIndex = 0xffff;
		ushort globalAisacNumRefs;
		ushort parameterPallet = 0xffff;
		ushort actionTrackStartIndex = 0xffff;
		ushort numActionTracks;
		byte[] trackValues;
		enumCueType type;
		ushort controlWorkArea1;
		ushort controlWorkArea2;
		// Starts as sixteen zero bytes. The setter takes any array, of any length, or null.
		byte[] guid = new byte[16];

		[CbnIndex(0)]
		public override ushort PlaybackRatio { get { return playbackRatio; } set { playbackRatio = value; } }
		[CbnIndex(1)]
		public override ushort NumTracks { get { return numTracks; } set { numTracks = value; } }
		[CbnIndex(2)]
		public override byte[] TrackIndex { get { return trackIndex; } set { trackIndex = value; } }
		[CbnIndex(3)]
		public override ushort CommandIndex { get { return commandIndex; } set { commandIndex = value; } }
		[CbnIndex(4)]
		public override byte[] LocalAisacs { get { return localAisacs; } set { localAisacs = value; } }
		[CbnIndex(5)]
		public override ushort GlobalAisacStartIndex { get { return globalAisacStartIndex; } set { globalAisacStartIndex = value; } }
		[CbnIndex(6)]
		public override ushort GlobalAisacNumRefs { get { return globalAisacNumRefs; } set { globalAisacNumRefs = value; } }
		[CbnIndex(7)]
		public override ushort ParameterPallet { get { return parameterPallet; } set { parameterPallet = value; } }
		[CbnIndex(8)]
		public override ushort ActionTrackStartIndex { get { return actionTrackStartIndex; } set { actionTrackStartIndex = value; } }
		[CbnIndex(9)]
		public override ushort NumActionTracks { get { return numActionTracks; } set { numActionTracks = value; } }
		[CbnIndex(10)]
		public override byte[] TrackValues { get { return trackValues; } set { trackValues = value; } }
		// Uses the same unchecked byte-to-enum round trip as the base Type property, so any byte
		// value reads back as written.
		[CbnIndex(11)]
		public override byte Type { get { return (byte)type; } set { type = (enumCueType)value; } }
		[CbnIndex(12)]
		public override ushort ControlWorkArea1 { get { return controlWorkArea1; } set { controlWorkArea1 = value; } }
		[CbnIndex(13)]
		public override ushort ControlWorkArea2 { get { return controlWorkArea2; } set { controlWorkArea2 = value; } }
		[CbnIndex(14)]
		public byte[] Guid { get { return guid; } set { guid = value; } }
	}
}
