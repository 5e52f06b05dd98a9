/*
 * Holds one Cue row of nine columns, CbnIndex 0 to 8, running from CueId through HeaderVisibility.
 */
using VellaNia.BrireRen.Utilities;
using static VellaNia.BrireRen.Utilities.Cbn;

namespace VellaNia.Adx2.CodeGenerator
{
	[AcCdgnTable(new[] { "Cue" })]
	public class AcCdgnCueTable {
		uint cueId;
		byte referenceType;
		ushort referenceIndex;
		// Starts empty, but the setter stores whatever it is given, null included.
		string userData = string.Empty;
		ushort worksize;
		// AisacControlMap and NumAisacControlMaps are stored independently, and setting one does
		// not update the other, so the caller must keep the count and the array consistent.
		byte[] aisacControlMap;
		uint length;
		byte numAisacControlMaps;
		// This is the only field here with a nonzero default: HeaderVisibility starts at 1, while
		// every other numeric field starts at zero.
		byte headerVisibility = 1;

		[CbnIndex(0)]
		public uint CueId { get { return cueId; } set { cueId = value; } }
		[CbnIndex(1)]
		public byte ReferenceType { get { return referenceType; } set { referenceType = value; } }
		[CbnIndex(2)]
		public ushort ReferenceIndex { get { return referenceIndex; } set { referenceIndex = value; } }
		[CbnIndex(3)]
		public string UserData { get { return userData; } set { userData = value; } }
		[CbnIndex(4)]
		public ushort Worksize { get { return worksize; } set { worksize = value; } }
		[CbnIndex(5)]
		public byte[] AisacControlMap { get { return aisacControlMap; } set { aisacControlMap = value; } }
		[CbnIndex(6)]
		public uint Length { get { return length; } set { length = value; } }
		[CbnIndex(7)]
		public byte NumAisacControlMaps {
			get { return numAisacControlMaps; } 
			set { numAisacControlMaps = value; } 
		}
		[CbnIndex(8)]
		public byte HeaderVisibility {
			get { return headerVisibility; }
			set { headerVisibility = value; }
		}

	}
}
