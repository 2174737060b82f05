/*
 * Holds a rectangle (location and size), a Z value and a pin type, and converts them to and from
 * an XML fragment. Location, Size, X and Y all read from and rebuild the one Rect property, so
 * they always agree with it. GetXml writes a Location element and a Size element, with PinType
 * nested inside Size. LoadFromXml walks the same fragment and sets each part it finds, leaving the
 * other parts as they were. Z is never written, so loading leaves it at whatever value the struct
 * already held. Equality compares pin type, location and size, but not Z.
 */
using System.Drawing;
using System.Globalization;
using System.Xml;
using LANNELIO;
using static LANNELIO.IXmlLoadSave;

namespace Tirescan.Data {
	/// <summary>
	/// Represents a position and size in a coordinate system.
	/// </summary>
	public struct DataPoint : IXmlLoadSave {
		public EPinType PinType { get; set; }

		/// <summary>
		/// Never assigned, so Empty is always the default struct: a zero rectangle, a Z of zero and
		/// the enum's default pin type.
		/// </summary>
		private static DataPoint _empty;

		/// <summary>
		/// X Y location of the rectangle.
		/// </summary>
		public PointF Location { get => Rect.Location; set => Rect = new RectangleF(value,Rect.Size); }
		/// <summary>
		/// Width and height
		/// </summary>
		public SizeF Size { get => Rect.Size; set => Rect = new RectangleF(Rect.Location, value); }
		/// <summary>
		/// X Y and with and height rectangle.
		/// </summary>
		public RectangleF Rect { get; set; }
		/// <summary>
		/// RectangleF is a value type returned by copy, so X and Y cannot be changed on Rect in
		/// place; each set builds a new rectangle that keeps the other three values.
		/// </summary>
		public float X { get => Rect.X; set => Rect = new RectangleF(value, Rect.Y, Rect.Width, Rect.Height); }
		public float Y { get => Rect.Y; set => Rect = new RectangleF(Rect.X, value, Rect.Width, Rect.Height); }
		public float Z { get; set; }

		public static DataPoint Empty { get => _empty;}
		/// <summary>
		/// A point of pin type None also needs Z at zero to count as empty, so new DataPoint(0, 0,
		/// 5) is not empty. New DataPoint(0, 0) has pin type Surface, so only its location is
		/// checked and it is empty. Size never matters.
		/// </summary>
		public bool IsEmpty => PinType == EPinType.None ? (Location.IsEmpty && Z == 0) : Location.IsEmpty;

		public DataPoint(float x, float y, EPinType pinType = EPinType.Surface) : this(new PointF(x, y), pinType) { }
		public DataPoint(RectangleF area, EPinType pinType = EPinType.Surface)
		{
			Rect = area;
			PinType = pinType;
		}
		public DataPoint(float x, float y, float width, float height, EPinType pinType = EPinType.Surface) : this(new RectangleF(x, y, width, height), pinType)
		{}
		public DataPoint(PointF location, SizeF size, EPinType pinType = EPinType.Surface) : this(new RectangleF(location, size), pinType)
		{ }
		/// <summary>
		/// A bare location gets a 1 by 1 size.
		/// </summary>
		public DataPoint(PointF location, EPinType pinType = EPinType.Surface) : this(new RectangleF(location, new Size(1, 1)), pinType)
		{}
		/// <summary>
		/// The only constructor that sets Z. It forces pin type None, so IsEmpty then also looks at
		/// Z.
		/// </summary>
		public DataPoint(float x, float y, float z) : this(new PointF(x, y), EPinType.None)
		{
			Z = z;
		}

		/// <summary>
		/// The right side is an object, so comparing to anything that is not a DataPoint gives
		/// false through Equals.
		/// </summary>
		public static bool operator ==(DataPoint point1, object point2) => point1.Equals(point2);
		public static bool operator !=(DataPoint point1, object point2) => !(point1 == point2);

		public string GetXml()
		{
			// Numbers are written with en-US formatting so that the decimal separator is a period,
			// which the XML float reads in LoadFromXml expect whatever the current culture is.
			var CurCulture = new CultureInfo("en-US");
			using StringWriter stringWriter = new StringWriter();
			using (var writer = XmlWriter.Create(stringWriter, new XmlWriterSettings() { 
				ConformanceLevel = ConformanceLevel.Fragment 
			}))
			{
				writer.WriteStartElement("Location");
				writer.WriteElementString("X", Location.X.ToString(CurCulture));
				writer.WriteElementString("Y", Location.Y.ToString(CurCulture));
				writer.WriteEndElement();
				
				// Size is left open here, so PinType becomes its third child. The writer closes
				// the element when it is disposed.
				writer.WriteStartElement("Size");
				writer.WriteElementString("Width", Size.Width.ToString(CurCulture));
				writer.WriteElementString("Height", Size.Height.ToString(CurCulture));
				writer.WriteElementString("PinType", PinType.ToString() );

			}
			return stringWriter.ToString();
		}
		/// <summary>
		/// Starts from the default struct, so any part missing from the xml keeps its default; for
		/// example, a fragment without PinType leaves the enum's default value.
		/// </summary>
		public static DataPoint FromXml(string xml)
		{
			DataPoint point = new DataPoint();
			point.LoadFromXml(xml);
			return point;
		}
		/// <summary>
		/// Changes this struct in place. Callers must call it on a field or a local variable, not
		/// on a property, or the loaded values go into a copy that is thrown away.
		/// </summary>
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
						case "Location":
							// After X, the next element is read as Y whatever its name. The -1
							// defaults are always overwritten before Location is set.
							if (!reader.ReadToDescendant("X"))
								break;
							float x = -1,
								y = -1;
							x = reader.ReadElementContentAsFloat();
							y = reader.ReadElementContentAsFloat();
							Location = new PointF(x, y);
							continue;
						case "Size":
							// As with Location, the element after Width is read as Height. The
							// reader then rests on the nested PinType element, which the next pass
							// of the loop handles.
							if (!reader.ReadToDescendant("Width"))
								break;
							float width = 1,
								height = 1;
							width = reader.ReadElementContentAsFloat();
							height = reader.ReadElementContentAsFloat();
							Size = new SizeF(width, height);
							continue;
						case "PinType":
							// ReadElementContentAsString has already moved past the element, so a
							// value that does not parse just leaves PinType unchanged.
							if (!Enum.TryParse<EPinType>(reader.ReadElementContentAsString(), out var pinType))
								continue;
							PinType = pinType;
							continue;
					}
				}
				// Reached for nodes not handled above and for Location or Size without the expected
				// children; every handled case moves the reader
				// forward itself, so continue does not loop forever.
				reader.Read();
			}
		}

		public override string ToString() 
			=> "{x=" + X + " y=" + Y + " z=" + Z + " width=" + Size.Width+ " height= " + Size.Height + " }";
		/// <summary>
		/// Z is ignored, so two points that differ only in Z are equal.
		/// </summary>
		public override bool Equals(object? obj)
		{
			if (obj is not DataPoint point)
				return false;

			return PinType == point.PinType
				&& EqualityComparer<PointF>.Default.Equals(Location, point.Location)
				&& EqualityComparer<SizeF>.Default.Equals(Size, point.Size);
		}
		public override int GetHashCode() => base.GetHashCode();
	}
}
