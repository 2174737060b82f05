/*
 * A single-point depth measure on the envelope, built like MeasurePoint but with a Depth result
 * that is never written to or read from XML. GetXml writes only Point and Name. LoadFromXml reads
 * them back into the backing field so the struct is changed in place. After loading, Result is
 * whatever the object already held.
 */
using LANNELIO;
using System.Xml;
using static LANNELIO.IXmlLoadSave;

namespace Tirescan.Data
{
	public class MeasurePointDepth : IUserMeasure
	{
		public string Name { get; set; }

		private DataPoint _point;
		public DataPoint Point { get => _point; set => _point = value; }
		/// <summary>
		/// Goes through the field because Point returns a copy of the struct.
		/// </summary>
		public float X { get => Point.X; set => _point.X = value; }
		public float Y { get => Point.Y; set => _point.Y = value; }

		public int PointsCount => 1;

		/// <summary>
		/// Valid once its single point has a non-zero location.
		/// </summary>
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

		public SingleResult Result { get; protected set; } = new SingleResult(new ResultInfo("Depth"));

		public MeasurePointDepth()
		{ }
		public MeasurePointDepth(float x, float y) : this(new System.Drawing.PointF(x, y))
		{}
		public MeasurePointDepth(System.Drawing.PointF location) : this()
		{
			Point = new DataPoint(location, EPinType.Envelope);
		}

		public DataPoint[] GetPoints()
		{
			return new DataPoint[] { Point };
		}
		public void SetPoints(IEnumerable<DataPoint> pts)
		{
			// Exactly one point is accepted; any other count throws.
			if (pts.Count() != PointsCount)
				throw new ArgumentOutOfRangeException(nameof(pts));

			Point = pts.ElementAt(0);
		}

		public virtual string GetXml()
		{
			using StringWriter stringWriter = new StringWriter();
			using (var writer = XmlWriter.Create(stringWriter, new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Fragment }))
			{
				writer.WriteStartElement("Point");
				writer.WriteRaw(Point.GetXml());
				writer.WriteEndElement();
				writer.WriteElementString("Name", Name);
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
							// Loading goes into _point, not Point, so the loaded values are not
							// lost in a copy.
							_point.LoadFromXml(reader.ReadInnerXml());
							continue;
					}
				}
				reader.Read();
			}
		}

		public IMeasureResult GetResult() => Result;
		/// <summary>
		/// Any result that is not a SingleResult is stored as null.
		/// </summary>
		public void SetResult(IMeasureResult result) => Result = result as SingleResult;
	}
}
