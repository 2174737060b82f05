namespace LANNELIO;

/// <summary>
/// A value that writes itself as an XML fragment and reads itself back from one.
/// </summary>
public interface IXmlLoadSave
{
    string GetXml();

    void LoadFromXml(string xml);
}
