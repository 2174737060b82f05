/*
 * Writes rectangles and float ranges as bare XML fragments, reads them from an element that
 * contains the matching children, and wraps XmlSerializer for whole objects. Numbers are written
 * and parsed with the caller's culture, so both sides must use the same one; a comma-decimal
 * culture writes 1,5 where the invariant culture writes 1.5. Each Try method catches any exception
 * and reports false with an empty or default value, and only TryDeserializeObject also logs the
 * failure.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using LANNELIO;

namespace Tirescan.Core
{
    /// <summary>
    /// Short extension to convert a rectangle into a xml string and the other way around
    /// </summary>
    public static class XmlExtensions
    {
        public static string GetXml(this RectangleF rectangle, CultureInfo culture)
        {
            // The root element is scaffolding only; just its children are returned.
            XElement root = new XElement("root",
                new XElement("X", rectangle.X.ToString(culture)),
                new XElement("Y", rectangle.Y.ToString(culture)),
                new XElement("Width", rectangle.Width.ToString(culture)),
                new XElement("Height", rectangle.Height.ToString(culture))
            );

            // Concatenating the child nodes gives their markup with no separator; e.g.
            // RectangleF(1.5, 2, 10, 4) with the invariant culture gives X, Y, Width and Height
            // elements holding 1.5, 2, 10 and 4, back to back.
            return string.Concat(root.Nodes());
        }

        public static string GetXml(this Rectangle rectangle, CultureInfo culture)
        {
            XElement root = new XElement("root",
                new XElement("X", rectangle.X.ToString(culture)),
                new XElement("Y", rectangle.Y.ToString(culture)),
                new XElement("Width", rectangle.Width.ToString(culture)),
                new XElement("Height", rectangle.Height.ToString(culture))
            );

            return string.Concat(root.Nodes());
        }

        public static string GetXml(this RangeF rangeF, CultureInfo culture)
        {
            XElement root = new XElement("root",
                new XElement("Begin", rangeF.Begin.ToString(culture)),
                new XElement("End", rangeF.End.ToString(culture))
            );

            return string.Concat(root.Nodes());
        }

        public static RectangleF GetRectangleFFromXml(this string xml, CultureInfo culture)
        {
            RectangleF rectangle = new RectangleF();

            // XElement.Parse throws on malformed text or on more than one top-level element, so
            // the input must be a single element wrapping the X, Y, Width and Height children.
            XElement? node = XElement.Parse(xml);

            if (node != null)
            {
                // A missing child makes Element return null and Value throw, and unparsable text
                // throws FormatException; none of this is caught here.
                rectangle.X = float.Parse(node.Element("X").Value, culture);
                rectangle.Y = float.Parse(node.Element("Y").Value, culture);
                rectangle.Width = float.Parse(node.Element("Width").Value, culture);
                rectangle.Height = float.Parse(node.Element("Height").Value, culture);
            }

            return rectangle;
        }

        /// <summary>
        /// Any exception from parsing becomes false with RectangleF.Empty.
        /// </summary>
        public static bool TryGetRectangleFFromXml(this string xml, out RectangleF rectangle, CultureInfo culture)
        {
            try
            {
                rectangle = GetRectangleFFromXml(xml, culture);
                return true;
            }
            catch (Exception)
            {
                rectangle = RectangleF.Empty;
                return false;
            }
        }

        public static Rectangle GetRectangleFromXml(this string xml, CultureInfo culture)
        {
            Rectangle rectangle = new Rectangle();

            XElement? node = XElement.Parse(xml);

            if (node != null)
            {
                // int.Parse rejects fractional text, so a value written from a RectangleF, such as
                // 1.5, fails here.
                rectangle.X = int.Parse(node.Element("X").Value, culture);
                rectangle.Y = int.Parse(node.Element("Y").Value, culture);
                rectangle.Width = int.Parse(node.Element("Width").Value, culture);
                rectangle.Height = int.Parse(node.Element("Height").Value, culture);
            }

            return rectangle;
        }

        public static bool TryGetRectangleFromXml(this string xml, out Rectangle rectangle, CultureInfo culture)
        {
            try
            {
                rectangle = GetRectangleFromXml(xml, culture);
                return true;
            }
            catch (Exception)
            {
                rectangle = Rectangle.Empty;
                return false;
            }
        }

        /// <summary>
        /// Same shape as the rectangle readers, but with Begin and End children; parse errors
        /// propagate to the caller.
        /// </summary>
        public static RangeF GetRangeFFromXml(this string xml, CultureInfo culture)
        {
            RangeF rangeF = new RangeF();

            XElement? node = XElement.Parse(xml);

            if (node != null)
            {
                rangeF.Begin = float.Parse(node.Element("Begin").Value, culture);
                rangeF.End = float.Parse(node.Element("End").Value, culture);
            }

            return rangeF;
        }

        /// <summary>
        /// Returns null for a null object; otherwise serializes it without indentation, using
        /// XmlSerializer for its runtime type.
        /// </summary>
        public static string? SerializeObject(this object obj)
        {
            string? result = null;

            if (obj != null)
            {
                using (Utf8StringWriter? writer = new Utf8StringWriter())
                {
                    using (XmlWriter? xmlWriter = XmlWriter.Create(writer, new XmlWriterSettings() { Indent = false, Encoding = Encoding.UTF8 }))
                    {
                        XmlSerializer? serializer = new XmlSerializer(obj.GetType());

                        // An empty namespace list keeps the serializer from adding its default xsi
                        // and xsd namespace declarations to the root.
                        serializer.Serialize(xmlWriter, obj, new XmlSerializerNamespaces(new XmlQualifiedName[] { XmlQualifiedName.Empty }));
                    }

                    // Read only after the inner using has disposed the XmlWriter, which flushes
                    // its buffered output into the string writer.
                    result = writer.ToString();
                }
            }

            return result;
        }

        /// <summary>
        /// The root element must match what XmlSerializer expects for T, or Deserialize throws
        /// InvalidOperationException; a null string throws ArgumentNullException from StringReader.
        /// </summary>
        public static T DeserializeObject<T>(this string xml)
        {
            using (TextReader? reader = new StringReader(xml))
            {
                XmlSerializer? serializer = new XmlSerializer(typeof(T));

                return (T)serializer.Deserialize(reader);
            }
        }

        public static bool TryDeserializeObject<T>(this string xml, out T obj)
        {
            try
            {
                obj = DeserializeObject<T>(xml);
                return true;
            }
            catch (Exception e)
            {
                // The failure is logged at error level before obj is set to default and false is
                // returned.
                Logger.Log(e, "Failed to deserialize", ELogType.ERR);

                obj = default(T);

                return false;
            }
        }
    }
}
