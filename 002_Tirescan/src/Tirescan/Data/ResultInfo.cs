namespace Tirescan.Data;

using LANNELIO;
using System;
using System.Globalization;
using System.IO;
using System.Xml;

/// <summary>
/// generic class with Name and Value for Depth, Width etc.
/// </summary>
public class ResultInfo
{
    /// <summary>
    /// Name of result e.g. Depth, Abrasion,...
    /// </summary>
    public string Name { get; set; } = "";
    /// <summary>
    /// Tread depth value
    /// </summary>
    public float Value { get; set; } = float.NaN;

    /// <summary>
    /// True when the value is a valid number
    /// </summary>
    public bool IsValid => !float.IsNaN(Value);

    /// <summary>
    /// The comparison operators compare Value only and throw if the left operand is null. A NaN
    /// Value makes every comparison false except !=.
    /// </summary>
    public static bool operator ==(ResultInfo obj1, float obj2) => obj1.Value == obj2;
    public static bool operator !=(ResultInfo obj1, float obj2) => obj1.Value != obj2;
    public static bool operator <(ResultInfo obj1, float obj2) => obj1.Value < obj2;
    public static bool operator <=(ResultInfo obj1, float obj2) => obj1.Value <= obj2;
    public static bool operator >(ResultInfo obj1, float obj2) => obj1.Value > obj2;
    public static bool operator >=(ResultInfo obj1, float obj2) => obj1.Value >= obj2;

    public ResultInfo() { }

    public ResultInfo(string name, float value = float.NaN) : this() 
    {
        Name = name;
        Value = value;
    }

    /// <summary>
    /// Equality and hashing stay reference based, so two instances with the same Name and Value are
    /// not Equal.
    /// </summary>
    public override int GetHashCode() => base.GetHashCode();
    public override bool Equals(object? obj) => base.Equals(obj);

    /// <summary>
    /// returns a instance of ResultInfo loaded from xml
    /// </summary>
    /// <param name="xml">xml string representation of a instance</param>
    /// <returns>instance of ResultInfo</returns>
    public static ResultInfo FromXml(string xml)
    {
        ResultInfo result = new ResultInfo();
        result.LoadFromXml(xml);
        return result;
    }

    /// <summary>
    /// loads data of a ResultInfo instance from xml
    /// </summary>
    /// <param name="xml">xml string representation of a instance</param>
    public virtual void LoadFromXml(string xml)
    {
        using StringReader read = new(xml);
        XmlReaderSettings settings = new XmlReaderSettings
        {
            ConformanceLevel = ConformanceLevel.Fragment
        };
        using XmlReader reader = XmlReader.Create(read, settings);
        // Each branch either consumes an element or calls Read, so the loop always advances until
        // EOF. Unknown elements are stepped into, not skipped whole.
        while (!reader.EOF)
        {
            switch (reader.NodeType)
            {
                case XmlNodeType.Element:
                    switch (reader.Name)
                    {
                        case nameof(this.Name):
                            this.Name = reader.ReadElementContentAsString();
                            break;
                        case nameof(this.Value):
                            // Parsing uses XML number rules and does not depend on the current
                            // culture. Content that is not a number throws.
                            this.Value = reader.ReadElementContentAsFloat();
                            break;
                        default:
                            reader.Read();
                            break;
                    }
                    break;
                default:
                    reader.Read();
                    break;
            }
        }
    }

    /// <summary>
    /// returns a xml representation of a instance
    /// </summary>
    /// <returns>xml string representation of a instance</returns>
    public virtual string GetXml()
    {
        using StringWriter writer = new();
        XmlWriterSettings settings = new()
        {
            ConformanceLevel = ConformanceLevel.Fragment
        };
        using XmlWriter xml = XmlWriter.Create(writer, settings);
        // en-US keeps the decimal point as '.', so 2.5 is written "2.5" and not "2,5" on German
        // systems. NaN is written as "NaN".
        var culture = new CultureInfo("en-US");
        xml.WriteElementString(nameof(this.Name), Name);
        xml.WriteElementString(nameof(this.Value), Value.ToString(culture));
        xml.Flush();
        return writer.ToString();
    }
}
