/*
 * A rectangular region measure that holds one DataPoint of pin type None; it is declared as
 * IMeasure rather than IUserMeasure. A None point is empty only when its location is at the origin
 * and its Z is zero, and nothing here sets Z. A region anchored at 0,0 therefore counts as invalid
 * whatever its size, even 10 by 10. Its XML wraps the region's DataPoint under a Region element
 * and adds Name. The result, built from a parameterless ResultInfo, is not stored.
 */
using System.Xml;
using static LANNELIO.IXmlLoadSave;

namespace Tirescan.Data
{
	public class MeasurePointRegion : IMeasure
	{
		private DataPoint _region = new DataPoint(System.Drawing.PointF.Empty, EPinType.None);
		public DataPoint Region { get => _region; set => _region = value; }

		public string Name { get; set; }

		public int PointsCount => 1;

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
		public SingleResult Result { get; protected set; } = new SingleResult(new ResultInfo());

		public MeasurePointRegion()
		{
		}
		public MeasurePointRegion(DataPoint region) : this()
		{
			Region = region;
		}
		/// <summary>
		/// The location and size go straight into a DataPoint with pin type None.
		/// </summary>
		public MeasurePointRegion(System.Drawing.PointF location, System.Drawing.SizeF size) : this(new DataPoint(location, size, EPinType.None))
		{ }
		/// <summary>
		/// The RectangleF is split into location and size and then rebuilt, so the region matches
		/// the given rectangle.
		/// </summary>
		public MeasurePointRegion(System.Drawing.RectangleF region) : this(region.Location, region.Size)
		{ }

		public DataPoint[] GetPoints()
		{
			return new DataPoint[] { Region };
		}
		public void SetPoints(IEnumerable<DataPoint> pts)
		{
			// Exactly one point is accepted; any other count throws.
			if (pts.Count() != PointsCount)
				throw new ArgumentOutOfRangeException(nameof(pts));

			Region = pts.ElementAt(0);
		}

		public string GetXml()
		{
			using StringWriter stringWriter = new StringWriter();
			using (var writer = XmlWriter.Create(stringWriter, new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Fragment }))
			{
				writer.WriteStartElement("Region");
				writer.WriteRaw(Region.GetXml());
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
						case "Region":
							// Loads into the field so the struct changes in place. PinType also
							// comes from the XML, so a stored type other than None changes how
							// IsEmpty treats the region.
							_region.LoadFromXml(reader.ReadInnerXml());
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
