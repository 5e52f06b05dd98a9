using System;using System.Collections.Generic;
namespace VellaNia.SolraTro.AcCore.AcCoreTomObject {
using System.Xml.Serialization;
/// <summary>
/// 波形を再生するオブジェクト
/// 波形情報
/// </summary>
public class AcTomWaveform:AcTomObjectBase { 
/// <summary>
/// Members take implicit values from 0 in this order, so adding a member in the middle shifts every
/// later value.
/// </summary>
public enum enumEncodeType {
/// <summary>ADX</summary>
adx,
/// <summary>AHX</summary>
ahx,
/// <summary>HCA</summary>
hca,
/// <summary>無圧縮 for Windows</summary>
swlpcm,
/// <summary>IMA圧縮 for Wii</summary>
wiiadpcm,
/// <summary>DSP-ADPCM for Nintendo 3DS</summary>
dsadpcm,
/// <summary>HCA-MX</summary>
hca_mx,
/// <summary>VAG for PSP</summary>
psp_vag,
/// <summary>ATRAC3-PLUS for PSP</summary>
psp_atrac,
/// <summary>ADPCM for Nintendo 3DS</summary>
_3dsadpcm,
/// <summary>HEVAG for PS Vita</summary>
psp2_hevag,
/// <summary>ATRAC9 for PS Vita</summary>
psp2_atrac9,
/// <summary>XMA for Xbox360</summary>
xbox360_xma,
/// <summary>ADPCM for Wii U</summary>
wiiuadpcm,
/// <summary>ASR + ADX Codec</summary>
adx_asr,
/// <summary>Native ADX Codec</summary>
adx_native,
/// <summary>ASR + HCA Codec</summary>
hca_asr,
/// <summary>Native HCA Codec</summary>
hca_native,
/// <summary>ATRAC9 for PS4</summary>
ps4_atrac9,
/// <summary>AAC for iOS / Android.</summary>
aac_m4a
}
public enum enumStreamFlag {
/// <summary>
/// memory is 0, so a new waveform starts as memory.
/// </summary>
memory=0,
stream,
/// <summary>
/// A stream file where data is played back with zero latency.
/// </summary>
zeroLatencyStream
}
/// <summary>
/// Null until assigned.
/// </summary>
private AcTomWaveformExtensionData extensionData;
public AcTomWaveformExtensionData ExtensionData {
get { return extensionData; }
set { extensionData = value; }
}
private byte loopFlag;
public byte LoopFlag {
get { return loopFlag; }
set { loopFlag = value; }
}
private AcTomStreamAwb streamAwbPort;
public AcTomStreamAwb StreamAwbPort {
get { return streamAwbPort; }
set { streamAwbPort = value; }
}

private Guid uniqId;
public Guid UniqId{
get { return uniqId; }
set { uniqId = value; }
}
private Guid originalUniqId;
public Guid OriginalUniqId{
get { return originalUniqId; }
set { originalUniqId = value; }
}
/// <summary>
/// Unsigned and 64-bit, matching AcTomDefines.lengthMax. NumSamples, by contrast, is a signed long.
/// </summary>
private ulong sourceLength;
public ulong SourceLength {
get { return sourceLength; }
set { sourceLength = value; }
}
private enumEncodeType encodeType;
public  enumEncodeType EncodeType { get { return encodeType; } set { encodeType = value; } }

private enumStreamFlag streamFlag;
public enumStreamFlag StreamFlag {
get { return streamFlag; } set { streamFlag = value; }
}
/// <summary>
/// 0xffff is the largest ushort value; both AWB ids start there, not at 0.
/// </summary>
private ushort awbId_Memory = 0xffff;
public ushort AwbId_Memory {
get { return awbId_Memory; } set { awbId_Memory = value; }
}
private ushort awbId_Stream = 0xffff;
public ushort AwbId_Stream {
get { return awbId_Stream; }set { awbId_Stream = value; }
}
/// <summary>
/// A new waveform starts mono at 44100.
/// </summary>
private uint numChannels = 1;
public uint NumChannels { get { return numChannels; } set { numChannels = value; } }
private uint samplingRate = 44100;
public uint SamplingRate { get { return samplingRate; } set { samplingRate = value; } }
private long numSamples;
public long NumSamples { get { return numSamples; } set { numSamples = value; } }
}
}
