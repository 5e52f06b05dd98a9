/*
 * Names a voice limit group and the number of voices it allows. The name starts empty and the
 * count starts at 1.
 */
namespace VellaNia.SolraTro.AcCore.AcCoreTomObject {
/// <summary>
/// VoiceLimit
/// </summary>
public class AcTomVoiceLimitGroup {
private string voiceLimitGroupName="";
private int voiceLimitNum = 1;
public string VoiceLimitGroupName {get { return voiceLimitGroupName; } set { voiceLimitGroupName = value; }}
public int VoiceLimitNum {get { return voiceLimitNum; } set { voiceLimitNum = value; }}
}
}
