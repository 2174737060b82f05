/*
 * A distance measure between two surface points. Both points start at the origin, which DataPoint
 * treats as empty for Surface pins, so IsValid stays false until both have a non-zero location.
 * GetXml writes Point1, Point2 and Name, each point wrapping its own DataPoint fragment.
 * LoadFromXml matches elements by name and reads them into the backing fields, so their order does
 * not matter. The Distance result is not serialized.
 */
using System.Xml;
using static LANNELIO.IXmlLoadSave;

namespace Tirescan.Data
{
	public class MeasurePointPt2Pt : IUserMeasure
	{
		public string Name { get; set; }

		private DataPoint _point1 = new DataPoint(System.Drawing.PointF.Empty, EPinType.Surface);
		public DataPoint Point1 { get => _point1; set => _point1 = value; }

		private DataPoint _point2 = new DataPoint(System.Drawing.PointF.Empty, EPinType.Surface);
		public DataPoint Point2 { get => _point2; set => _point2 = value; }

		public int PointsCount => 2;

		public bool IsValid
		{
			get
			{
				foreach (var item in GetPoints())
					if (item.IsEmpty)
						return false;

				return true;
			}
		}

		public SingleResult Result { get; protected set; } = new SingleResult(new ResultInfo("Distance"));

		public MeasurePointPt2Pt()
		{
		}
		/// <summary>
		/// Each coordinate pair becomes a 1 by 1 DataPoint with its own pin type.
		/// </summary>
		public MeasurePointPt2Pt(float pt1_x, float pt1_y, float pt2_x, float pt2_y, 
			EPinType pt1_pinType = EPinType.Surface, EPinType pt2_pinType = EPinType.Surface) 
			: this(new DataPoint(pt1_x, pt1_y, pt1_pinType), new DataPoint(pt2_x, pt2_y, pt2_pinType))
		{}
		public MeasurePointPt2Pt(DataPoint pt1, DataPoint pt2) : this()
		{
			Point1 = pt1;
			Point2 = pt2;
		}

		public DataPoint[] GetPoints()
		{
			return new DataPoint[] { Point1, Point2 };
		}
		/// <summary>
		/// Needs exactly two points; the first goes to Point1 and the second to Point2, and any
		/// other count throws.
		/// </summary>
		public void SetPoints(IEnumerable<DataPoint> pts)
		{
			if (pts.Count() != PointsCount)
				throw new ArgumentOutOfRangeException(nameof(pts));

			Point1 = pts.ElementAt(0);
			Point2 = pts.ElementAt(1);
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
						case "Point1":
							// Loads into the fields rather than the properties, so the structs are
							// updated in place.
							_point1.LoadFromXml(reader.ReadInnerXml());
							continue;
						case "Point2":
							_point2.LoadFromXml(reader.ReadInnerXml());
							continue;
					}
				}
				reader.Read();
			}
		}

		public string GetXml()
		{
			using StringWriter stringWriter = new StringWriter();
			using (var writer = XmlWriter.Create(stringWriter, new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Fragment }))
			{
				writer.WriteStartElement("Point1");
				writer.WriteRaw(Point1.GetXml());
				writer.WriteEndElement();
				writer.WriteStartElement("Point2");
				writer.WriteRaw(Point2.GetXml());
				writer.WriteEndElement();
				writer.WriteElementString("Name", Name);
			}
			return stringWriter.ToString();
		}

		public IMeasureResult GetResult() => Result;
		public void SetResult(IMeasureResult result) => Result = result as SingleResult;
	}
}
