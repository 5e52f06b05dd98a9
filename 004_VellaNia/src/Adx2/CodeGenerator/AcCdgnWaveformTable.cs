/*
 * Holds one Waveform row of ten columns, CbnIndex 0 to 9, mixing ushort identifiers, byte flags
 * and counts, and sample figures.
 */
using VellaNia.BrireRen.Utilities;
using static VellaNia.BrireRen.Utilities.Cbn;

namespace VellaNia.Adx2.CodeGenerator
{
	[AcCdgnTable(new[] { "Waveform" })]
	public class AcCdgnWaveformTable {
		// MemoryAwbId, ExtensionData, StreamAwbPortNo and StreamAwbId all start at 0xffff, so a
		// row where none of them is set carries that value in each.
		ushort memoryAwbId = 0xffff;
		byte encodeType;
		// Streaming and LoopFlag are bytes, not bools, so they can hold values other than 0 and 1.
		byte streaming;
		byte numChannels;
		byte loopFlag;
		// SamplingRate is a ushort and so holds at most 65535, while NumSamples is a uint.
		ushort samplingRate;
		uint numSamples;
		ushort extensionData = 0xffff;
		ushort streamAwbPortNo = 0xffff;
		ushort streamAwbId = 0xffff;

		[CbnIndex(0)]
		public ushort MemoryAwbId { get { return memoryAwbId; } set { memoryAwbId = value; } }
		[CbnIndex(1)]
		public byte EncodeType { get { return encodeType; } set { encodeType = value; } }
		[CbnIndex(2)]
		public byte Streaming { get { return streaming; } set { streaming = value; } }
		[CbnIndex(3)]
		public byte NumChannels { get { return numChannels; } set { numChannels = value; } }
		[CbnIndex(4)]
		public byte LoopFlag { get { return loopFlag; } set { loopFlag = value; } }
		[CbnIndex(5)]
		public ushort SamplingRate { get { return samplingRate; } set { samplingRate = value; } }
		[CbnIndex(6)]
		public uint NumSamples { get { return numSamples; } set { numSamples = value; } }
		[CbnIndex(7)]
		public ushort ExtensionData { get { return extensionData; } set { extensionData = value; } }
		[CbnIndex(8)]
		public ushort StreamAwbPortNo { get { return streamAwbPortNo; } set { streamAwbPortNo = value; } }
		[CbnIndex(9)]
		public ushort StreamAwbId { get { return streamAwbId; } set { streamAwbId = value; } }
	}
}
