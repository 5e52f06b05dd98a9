/*
 * Wraps one string value that starts empty. AcTomSelector keeps its labels and default label as
 * these objects.
 */
namespace VellaNia.SolraTro.AcCore.AcCoreTomObject {
public class AcTomStringValue{
private string stringValue = string.Empty;
public string StringValue {get { return stringValue; } set { stringValue = value; } }
}
}
