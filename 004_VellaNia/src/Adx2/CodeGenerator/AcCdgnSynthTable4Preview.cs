/*
 * Repeats the Synth row's thirteen columns at CbnIndex 0 to 12 and adds a 16-byte Guid at index
 * 13. Each override uses this class's own private fields, which share names with the base's
 * fields. Values set on an instance therefore live only here, and the base fields keep their
 * defaults. Unlike the Sequence preview class, this class declares no AcCdgnTable attribute of its
 * own.
 */
using System;

using VellaNia.BrireRen.Utilities;
using static VellaNia.BrireRen.Utilities.Cbn;

namespace VellaNia.Adx2.CodeGenerator
{
	public class AcCdgnSynthTable4Preview : AcCdgnSynthTable {
		/// <summary>
		/// These defaults repeat the base class: the voice limit group name is empty, the four
		/// index fields are 0xffff, and every other field is zero or null.
		/// </summary>
		enumCueType type;
		string voiceLimitGroupName = string.Empty;
		ushort commandIndex = 0xffff;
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
		/// <summary>
		/// Holds sixteen zero bytes until replaced. The setter does not check the new array's
		/// length.
		/// </summary>
		byte[] guid = new byte[16];

		[CbnIndex(0)]
		public override byte Type { get { return (byte)type; } set { type = (enumCueType)value; } }
		[CbnIndex(1)]
		public override string VoiceLimitGroupName { get { return voiceLimitGroupName; } set { voiceLimitGroupName = value; } }
		[CbnIndex(2)]
		public override ushort CommandIndex { get { return commandIndex; } set { commandIndex = value; } }
		[CbnIndex(3)]
		public override byte[] ReferenceItems { get { return referenceItems; } set { referenceItems = value; } }
		[CbnIndex(4)]
		public override byte[] LocalAisacs { get { return localAisacs; } set { localAisacs = value; } }
		[CbnIndex(5)]
		public override ushort GlobalAisacStartIndex { get { return globalAisacStartIndex; } set { globalAisacStartIndex = value; } }
		[CbnIndex(6)]
		public override ushort GlobalAisacNumRefs { get { return globalAisacNumRefs; } set { globalAisacNumRefs = value; } }
		[CbnIndex(7)]
		public override ushort ControlWorkArea1 { get { return controlWorkArea1; } set { controlWorkArea1 = value; } }
		[CbnIndex(8)]
		public override ushort ControlWorkArea2 { get { return controlWorkArea2; } set { controlWorkArea2 = value; } }
		[CbnIndex(9)]
		public override byte[] TrackValues { get { return trackValues; } set { trackValues = value; } }
		[CbnIndex(10)]
		public override ushort ParameterPallet { get { return parameterPallet; } set { parameterPallet = value; } }
		[CbnIndex(11)]
		public override ushort ActionTrackStartIndex { get { return actionTrackStartIndex; } set { actionTrackStartIndex = value; } }
		[CbnIndex(12)]
		public override ushort NumActionTracks { get { return numActionTracks; } set { numActionTracks = value; } }
		[CbnIndex(13)]
		public byte[] Guid { get { return guid; } set { guid = value; } }
	}
}
