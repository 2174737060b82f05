/*
 * A depth measure taken at an envelope point, with a stamp diameter and a target point. GetPoints
 * and SetPoints handle both points, in the order Point then TargetPoint. GetXml writes only Point,
 * Name and StampDiameter, the diameter in en-US format. LoadFromXml reads those three, so
 * TargetPoint keeps whatever it held before loading, which on a new object is a default, empty
 * point.
 */
using LANNELIO;
using System.Globalization;
using System.Xml;
using static LANNELIO.IXmlLoadSave;

namespace Tirescan.Data
{
	public class MeasureStampDepth : IUserMeasure
	{
		public string Name { get; set; }

		private DataPoint _point = new DataPoint(System.Drawing.PointF.Empty, EPinType.Envelope);
		public DataPoint Point { get => _point; set => _point = value; }

		/// <summary>
		/// Unlike Point, this starts as the default struct and is set only through its property or
		/// SetPoints.
		/// </summary>
		private DataPoint _targetPoint;
		public DataPoint TargetPoint { get => _targetPoint; set => _targetPoint = value; }
		public int PointsCount => 2;

		public float StampDiameter { get; set; }

		public bool IsValid
		{
			get
			{
				// The target is checked by location only, so its pin type and Z never matter: a
				// target at 3,4 counts, and one at 0,0 does not.
				if (!Point.IsEmpty && !TargetPoint.Location.IsEmpty)
					return true;

				return false;
			}
		}

		public SingleResult Result { get; protected set; } = new SingleResult(new ResultInfo("Depth"));

		public MeasureStampDepth()
		{ }
		public MeasureStampDepth(float x, float y, float stampDiameter) : this(new System.Drawing.PointF(x, y), stampDiameter)
		{ }
		/// <summary>
		/// Sets no target point, so the measure stays invalid until one is set.
		/// </summary>
		public MeasureStampDepth(System.Drawing.PointF location, float stampDiameter) : this()
		{
			Point = new DataPoint(location, EPinType.Envelope);
			StampDiameter = stampDiameter;
		}

		public DataPoint[] GetPoints()
		{
			return new DataPoint[] { Point, TargetPoint };
		}
		public void SetPoints(IEnumerable<DataPoint> pts)
		{
			// Exactly two points are accepted: the first is the measure point and the second is
			// the target; any other count throws.
			if (pts.Count() != PointsCount)
				throw new ArgumentOutOfRangeException(nameof(pts));

			Point = pts.ElementAt(0);
			TargetPoint = pts.ElementAt(1);
		}

		public string GetXml()
		{
			var cultureInfo = new CultureInfo("en-US");
			using StringWriter stringWriter = new StringWriter();
			using (var writer = XmlWriter.Create(stringWriter, new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Fragment}))
			{
				writer.WriteStartElement("Point");
				writer.WriteRaw(Point.GetXml());
				writer.WriteEndElement();
				writer.WriteElementString("Name", Name);
				// A fixed culture keeps the decimal separator a period, the form the float read in
				// LoadFromXml expects.
				writer.WriteElementString("StampDiameter", StampDiameter.ToString(cultureInfo));
			}
			return stringWriter.ToString();
		}
		public void LoadFromXml(string xml)
		{
			using StringReader stringReader = new StringReader(xml);
			using var reader = XmlReader.Create(stringReader, new XmlReaderSettings() { ConformanceLevel = ConformanceLevel.Fragment });
			while (!reader.EOF)
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					switch (reader.Name)
					{
						case "Name":
							Name = reader.ReadElementContentAsString();
							continue;
						case "Point":
							_point.LoadFromXml(reader.ReadInnerXml());
							continue;
						case "StampDiameter":
							StampDiameter = reader.ReadElementContentAsFloat();
							continue;
					}
				}
				reader.Read();
			}
		}

		public IMeasureResult GetResult() => Result;
		public void SetResult(IMeasureResult result) => Result = result as SingleResult;
	}
}
