namespace Tirescan.Data;

using System;
using System.IO;
using System.Xml;

using LANNELIO;

/// <summary>
/// Represents a Single Tire Depth Measure Result
/// </summary>
public class SingleResult: IMeasureResult
{
    /// <summary>
    /// Depth result
    /// </summary>
    public ResultInfo? Result { get; set; }

    /// <summary>
    /// With no Result the value is NaN, so callers see the same state as an unset ResultInfo.
    /// </summary>
    public float Value => Result?.Value ?? float.NaN;

    public float ValueRaw
    {
        get => Value;
        // A single result has no separate raw value, so setting it always throws.
        set => throw new InvalidOperationException();
    }

    public float Offset
    {
        get => 0f;
        // Offsets do not apply to a single result. The setter ignores the value and the getter
        // always returns 0.
        set { }
    }

    public bool IsOffsetSet => false;

    /// <summary>
    /// Gets or sets what calculation was used for this result
    /// </summary>
    public ECalcType CalcType { get; set; }

    /// <summary>
    /// returns true if the result is called from a valid measurement
    /// </summary>
    public bool IsValid
    {
        get
        {
            var ris = GetResultInfos();
            // With no ResultInfo the result is invalid. One NaN value also makes it invalid.
            var result = ris.Length > 0;
            foreach (var ri in ris)
            {
                if (!ri.IsValid)
                {
                    result = false;
                }
            }
            return result;
        }
    }

    /// <summary>
    /// True when the result was calculated on an invalid reference
    /// This is e.g. the case if the tread was in the wrong offset relativ to the center.
    /// </summary>
    public bool IsNotPlausible { get; set; }

    public SingleResult() {}

    /// <summary>
    /// Initializes a new instance of the SingleResult
    /// </summary>
    /// <param name="result">Depth result</param>
    public SingleResult(ResultInfo? result): this()
    {
        // A null argument leaves Result null, the same as the parameterless constructor.
        if (result is not null)
        {
            Result = result;
        }
    }

    /// <summary>
    /// The instance is shared. Setting Result or CalcType on it changes it for every user of Empty.
    /// </summary>
    public static SingleResult Empty { get; } = new SingleResult();

    public ResultInfo[] GetResultInfos() => Result is not null ? new ResultInfo[] { Result } : Array.Empty<ResultInfo>();

    public float GetRoundedValue(uint decimals) => MeasureResultHelper.GetRoundedValue(Value, decimals);

    /// <summary>
    /// loads data of a SingleResult instance from xml
    /// </summary>
    /// <param name="xml">xml string representation of a instance</param>
    public void LoadFromXml(string xml)
    {
        using StringReader read = new(xml);
        XmlReaderSettings settings = new()
        {
            ConformanceLevel = ConformanceLevel.Fragment
        };
        using XmlReader reader = XmlReader.Create(read, settings);
        while (!reader.EOF)
        {
            switch (reader.NodeType)
            {
                case XmlNodeType.Element:
                    switch (reader.Name)
                    {
                        case nameof(this.Result):
                            // ReadInnerXml returns the child elements as a fragment and moves past
                            // the end tag. This matches the raw fragment that GetXml writes inside
                            // Result.
                            this.Result = ResultInfo.FromXml(reader.ReadInnerXml());
                            break;
                        case nameof(this.CalcType):
                            // CalcType is stored as its integer value. Renumbering ECalcType
                            // changes how saved XML is read back.
                            this.CalcType = (ECalcType)reader.ReadElementContentAsInt();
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
    /// returns a instance of SingleResult loaded from xml
    /// </summary>
    /// <param name="xml">xml string representation of a instance</param>
    /// <returns>instance of SingleResult</returns>
    public static SingleResult FromXml(string xml)
    {
        SingleResult result = new SingleResult();
        result.LoadFromXml(xml);
        return result;
    }

    /// <summary>
    /// returns a xml representation of a instance
    /// </summary>
    /// <returns>xml string representation of a instance</returns>
    public string GetXml()
    {
        using StringWriter writer = new();
        XmlWriterSettings settings = new XmlWriterSettings
        {
            ConformanceLevel = ConformanceLevel.Fragment
        };
        using XmlWriter xml = XmlWriter.Create(writer, settings);
        // A null Result writes no Result element. On load Result then stays null.
        if (Result != null)
        {
            xml.WriteStartElement(nameof(this.Result));
            // WriteRaw inserts the ResultInfo fragment without escaping it, so the elements nest
            // inside Result.
            xml.WriteRaw(Result.GetXml());
            xml.WriteEndElement();
        }
        // The enum is written as its integer, which is what LoadFromXml reads back.
        xml.WriteElementString(nameof(this.CalcType), ((int)CalcType).ToString());
        xml.Flush();
        return writer.ToString();
    }
}
