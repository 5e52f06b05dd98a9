using VellaNia.BrireRen.Utilities;
using static VellaNia.BrireRen.Utilities.Cbn;

namespace VellaNia.Adx2.CodeGenerator
{
	/// <summary>
	/// One row of the StreamAwbHeader table: the leading AFS2 header bytes of a stream AWB.
	/// </summary>
	[AcCdgnTable(new[] { "StreamAwbHeader" })]
	public class AcCdgnStreamAwbHeaderTable {
		byte[] header;

		[CbnIndex(0)]
		public byte[] Header { get { return header; } set { header = value; } }
	}

	/// <summary>
	/// One row of the StreamAwb table: the stream AWB's name and the MD5 of its file.
	/// </summary>
	[AcCdgnTable(new[] { "StreamAwb" })]
	public class AcCdgnStreamAwbTable {
		string name = string.Empty;
		byte[] hash;

		[CbnIndex(0)]
		public string Name { get { return name; } set { name = value; } }
		[CbnIndex(1)]
		public byte[] Hash { get { return hash; } set { hash = value; } }
	}

	/// <summary>
	/// One row of the AcfReference table.
	/// </summary>
	[AcCdgnTable(new[] { "AcfReference" })]
	public class AcCdgnAcfReferenceTable {
		byte type;
		string name = string.Empty;
		string name2 = string.Empty;
		uint id = uint.MaxValue;

		[CbnIndex(0)]
		public byte Type { get { return type; } set { type = value; } }
		[CbnIndex(1)]
		public string Name { get { return name; } set { name = value; } }
		[CbnIndex(2)]
		public string Name2 { get { return name2; } set { name2 = value; } }
		[CbnIndex(3)]
		public uint Id { get { return id; } set { id = value; } }
	}

	/// <summary>
	/// One row of the OutsideLink table: an id, or an index into the Strings table; the indexes
	/// stay 0xFFFF when unused.
	/// </summary>
	[AcCdgnTable(new[] { "OutsideLink" })]
	public class AcCdgnOutsideLinkTable {
		uint id = uint.MaxValue;
		ushort stringIndex = ushort.MaxValue;
		ushort acbNameStringIndex = ushort.MaxValue;

		[CbnIndex(0)]
		public uint Id { get { return id; } set { id = value; } }
		[CbnIndex(1)]
		public ushort StringIndex { get { return stringIndex; } set { stringIndex = value; } }
		[CbnIndex(2)]
		public ushort AcbNameStringIndex { get { return acbNameStringIndex; } set { acbNameStringIndex = value; } }
	}

	/// <summary>
	/// One row of the Strings table.
	/// </summary>
	[AcCdgnTable(new[] { "Strings" })]
	public class AcCdgnStringTable {
		string stringValue = string.Empty;

		[CbnIndex(0)]
		public string StringValue { get { return stringValue; } set { stringValue = value; } }
	}

	/// <summary>
	/// One row of the AisacControlName and AisacControlId tables.
	/// </summary>
	[AcCdgnTable(new[] { "AisacControlName", "AisacControlId" })]
	public class AcCdgnAisacControlTable {
		string aisacControlName = string.Empty;
		ushort aisacControlId;

		[CbnIndex(0)]
		public string AisacControlName { get { return aisacControlName; } set { aisacControlName = value; } }
		[CbnIndex(1)]
		public ushort AisacControlId { get { return aisacControlId; } set { aisacControlId = value; } }
	}

	/// <summary>
	/// One row holding a whole memory AWB file.
	/// </summary>
	[AcCdgnTable(new[] { "Awb" })]
	public class AcCdgnAwbTable {
		byte[] data;

		[CbnIndex(0)]
		public byte[] Data { get { return data; } set { data = value; } }
	}

	/// <summary>
	/// One row of the Update table: the record kind, the object it updates (by Guid, Id or
	/// name) and its new binary.
	/// </summary>
	[AcCdgnTable(new[] { "Update" })]
	public class AcCdgnUpdate {
		byte type;
		byte[] guid;
		uint id = uint.MaxValue;
		string strings = string.Empty;
		byte[] data;

		[CbnIndex(0)]
		public byte Type { get { return type; } set { type = value; } }
		[CbnIndex(1)]
		public byte[] Guid { get { return guid; } set { guid = value; } }
		[CbnIndex(2)]
		public uint Id { get { return id; } set { id = value; } }
		[CbnIndex(3)]
		public string Strings { get { return strings; } set { strings = value; } }
		[CbnIndex(4)]
		public byte[] Data { get { return data; } set { data = value; } }
	}
}
