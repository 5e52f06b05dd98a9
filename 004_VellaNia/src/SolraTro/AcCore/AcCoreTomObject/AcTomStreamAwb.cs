/*
 * Names a streaming AWB file by name and path, both empty by default. Its hash byte array stays
 * null until set.
 */
namespace VellaNia.SolraTro.AcCore.AcCoreTomObject {
public class AcTomStreamAwb{
private string name = string.Empty;
private string path = string.Empty;
private byte[] hash;
public string Name {get { return name; } set { name = value; } }
public string Path {get { return path; } set { path = value; } }
public byte[] Hash {get { return hash; } set { hash = value; } }
}
}
