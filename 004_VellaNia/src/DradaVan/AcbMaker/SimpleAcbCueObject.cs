/*
 * Holds one cue's settings for building a cue sheet: IDs, name, source file path, stream type,
 * codec, channel count, sampling rate, sample frames, loop flag and user data. Setting CueId also
 * overwrites AwbId, so a distinct AwbId has to be assigned after CueId. The codec can be set
 * directly as an enum value or as text through CodecName. That text is resolved by ConvertToCodec,
 * which checks each enum member's name, its Category attribute and its DefaultValue attribute. The
 * CodecName getter reads back the DefaultValue text of the current codec.
 */
using System;
using ZalroLia = VellaNia.BrireRen.Converters.ZalroLia;
namespace VellaNia.DradaVan.AcbMaker {
public class SimpleAcbCueObject {
public enum EnumStreamType {
Memory,
Stream,
ZeroLatencyStream
}
public const string ConstStringStreamType = "StreamType";
private int cueId = -1;
public int CueId {
get { return cueId; }
// Setting the cue ID also copies it into awbId. If AwbId is set first and CueId afterwards, the
// AwbId value is lost.
set { cueId = value; awbId = value; }
}
private string name = string.Empty;
public string Name {
get { return name; }
set { name = value; }
}
private int awbId = -1;
public int AwbId {
get { return awbId; }
set { awbId = value; }
}
private string filePath;
public string FilePath {
get { return filePath; }
set { filePath = value; }
}

public string CodecName {
get {
// Looks up the enum field whose name matches the current codec and reads its DefaultValue
// attribute. A codec member without that attribute yields an empty string.
System.ComponentModel.DefaultValueAttribute defaultValue =
System.Attribute.GetCustomAttribute( 
 this.codec.GetType().GetField( this.codec.ToString() ), 
 typeof( System.ComponentModel.DefaultValueAttribute ) )
as System.ComponentModel.DefaultValueAttribute;
if (defaultValue == null) {
return string.Empty; ;
}
return (string)defaultValue.Value;
}
set {
Codec = ConvertToCodec(value);
}
}
/// <summary>
/// Walks the members in Enum.GetValues order and returns the first whose member name, Category text
/// or DefaultValue equals name exactly, with case counting. A name that matches nothing, including
/// null, gives Non.
/// </summary>
public static ZalroLia.EnumEncodeCodecs ConvertToCodec(string name) {
ZalroLia.EnumEncodeCodecs noneCodecs = ZalroLia.EnumEncodeCodecs.Non;
//DefaultValue
Type type=typeof(ZalroLia.EnumEncodeCodecs);
Array values=Enum.GetValues(type);
foreach (ZalroLia.EnumEncodeCodecs value in values) {
if (string.Equals(value.ToString(), name)) return value;
System.ComponentModel.CategoryAttribute cate =
System.Attribute.GetCustomAttribute(
 type.GetField(value.ToString()),
 typeof(System.ComponentModel.CategoryAttribute))
as System.ComponentModel.CategoryAttribute;
if( cate != null && string.Equals(cate.Category , name)){
return value;
}
System.ComponentModel.DefaultValueAttribute defaultValue =
System.Attribute.GetCustomAttribute(
 type.GetField(value.ToString()),
 typeof(System.ComponentModel.DefaultValueAttribute))
as System.ComponentModel.DefaultValueAttribute;
// Object.Equals compares the attribute's stored object with the string, so only a string-valued
// DefaultValue can match here.
if (defaultValue != null && Object.Equals(defaultValue.Value, name)) {
return value;
}
}
return noneCodecs;
}
public virtual EnumStreamType StreamType {
get { return streamType; }
set { streamType = value; }
}
/// <summary>
/// Until they are set, a cue streams and uses the ADX codec.
/// </summary>
private EnumStreamType streamType = EnumStreamType.Stream;
private ZalroLia.EnumEncodeCodecs codec = ZalroLia.EnumEncodeCodecs.ADX;
public ZalroLia.EnumEncodeCodecs Codec {
get { return codec; }
set { codec = value; }
}
private Int16 channels;
public Int16 Channels {
get { return channels; }
set { channels = value; }
}
private UInt32 samplingRate;
public UInt32 SamplingRate {
get { return samplingRate; }
set { samplingRate = value; }
}
private UInt32 sampleFrames;
public UInt32 SampleFrames {
get { return sampleFrames; }
set { sampleFrames = value; }
}
private int loopFlag;
public int LoopFlag {get { return loopFlag; }set { loopFlag = value; }}
private string userData = string.Empty;
public string UserData {get { return userData; }set { userData = value; }}
public override string ToString() {
return string.Format("Name={0}, FileName={1}, Codec={2}", Name, FilePath , Codec);
}
}
}
