/*
 * Keeps a vehicle's axles as an array that stays sorted by AxleComparer, and derives from it
 * whether a vehicle or trailer is present plus axle and tire counts per segment. AddAxles is the
 * only path that changes the array: it merges new axles into a copy, sorts it and swaps it in.
 * TryParse and ToParseString turn a layout into an XML text and back, writing enum fields as
 * integers. Equality compares the sorted axle sequences, so two layouts built from the same axles
 * in a different order compare equal when the sort places them the same way.
 */
using LANNELIO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace Tirescan.Data
{
    /// <summary>
    /// Contains <see cref="Axle"/>s of a vehicle
    /// </summary>
    public class TireLayout
    {
        /// <summary>
        /// Shared by every AddAxles call, so the array is always ordered by axle number, then
        /// sides, then tire type.
        /// </summary>
        AxleComparer axleComparer = new AxleComparer();
        Axle[] _axles = new Axle[0];
        /// <summary>
        /// A null assignment becomes an empty array, so the counting properties below can enumerate
        /// Axles without null checks.
        /// </summary>
        public Axle[] Axles { get{ return _axles; } private set { _axles = value ?? new Axle[0]; } }

        /// <summary>
        /// True if at least one axle sits on the vehicle (Front, Rear, SingleVehicle, or Default as a
        /// car's numbered axles carry it); trailer axles and the spare tire's axle 0 do not count.
        /// </summary>
        public bool HasVehicle => Axles.Any(a => (a.VehicleLocation == EVehicleSegment.Default && a.Number > 0) || a.VehicleLocation == EVehicleSegment.SingleVehicle || a.VehicleLocation == EVehicleSegment.Front || a.VehicleLocation == EVehicleSegment.Rear);

        /// <summary>
        /// Counts only trailer segments; Default, Front, Rear and SingleVehicle axles never make
        /// this true.
        /// </summary>
        public bool HasTrailer => Axles.Any(a => a.VehicleLocation == EVehicleSegment.SingleTrailer || a.VehicleLocation == EVehicleSegment.Trailer);

        public int AxleCount => Axles.Length;

        /// <summary>
        /// Unlike HasVehicle, this count leaves out Default axles, so a car whose numbered axles
        /// are Default can have HasVehicle true while this returns 0.
        /// </summary>
        public int VehicleAxleCount => Axles.Count(a => a.VehicleLocation == EVehicleSegment.Front || a.VehicleLocation == EVehicleSegment.Rear || a.VehicleLocation == EVehicleSegment.SingleVehicle);

        public int TrailerAxleCount => Axles.Count(a => a.VehicleLocation == EVehicleSegment.Trailer || a.VehicleLocation == EVehicleSegment.SingleTrailer);

        /// <summary>
        /// A Single axle adds 1 and a Twin axle adds 2; any other tire type adds nothing. For
        /// example, a Front Single axle plus a Rear Twin axle gives 3.
        /// </summary>
        public int TruckTiresCount 
        {
            get
            {
                int count = 0;
                foreach (var a in Axles.ToArray())
                {
                    if (a.VehicleLocation == EVehicleSegment.SingleVehicle || a.VehicleLocation == EVehicleSegment.Front || a.VehicleLocation == EVehicleSegment.Rear)
                    {
                        if (a.TiresType == EAxleTireType.Single) count += 1;
                        else if (a.TiresType == EAxleTireType.Twin) count += 2;
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// Same per-axle rule as TruckTiresCount, applied to Trailer and SingleTrailer axles only.
        /// </summary>
        public int TrailerTiresCount
        {
            get
            {
                int count = 0;
                foreach (var a in Axles.ToArray())
                {
                    if (a.VehicleLocation == EVehicleSegment.Trailer || a.VehicleLocation == EVehicleSegment.SingleTrailer)
                    {
                        if (a.TiresType == EAxleTireType.Single) count += 1;
                        else if (a.TiresType == EAxleTireType.Twin) count += 2;
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// Counts every axle whatever its segment, so Default axles and the spare axle are included
        /// here even though neither segment count includes them.
        /// </summary>
        public int TiresCount
        {
            get
            {
                int count = 0;
                foreach (var a in Axles.ToArray())
                {
                    if (a.TiresType == EAxleTireType.Single) count += 1;
                    else if (a.TiresType == EAxleTireType.Twin) count += 2;
                }
                return count;
            }
        }

        public TireLayout() { }

        public TireLayout(IEnumerable<Axle> axles)
            : this()
        {
            AddAxles(axles);
        }

        /// <summary>
        /// A null or empty argument leaves the layout unchanged. Otherwise existing and new axles
        /// are combined and re-sorted, and duplicates are kept rather than merged.
        /// </summary>
        public void AddAxles(IEnumerable<Axle> axle)
        {
            if (axle == null || !axle.Any()) return;
            List<Axle> x = new List<Axle>(Axles ?? new Axle[0]);
            x.AddRange(axle);
            x.Sort(axleComparer);
            Axles = x.ToArray();
        }

        public void AddAxle(Axle axle)
        {
            AddAxles(new Axle[] { axle });
        }

        /// <summary>
        /// Returns false on null or empty text and on any parse failure. The out layout is always
        /// non-null, but after a failure it holds only the axles read before the bad node.
        /// </summary>
        public static bool TryParse(string str, out TireLayout layout)
        {
            layout = new TireLayout();

            if (string.IsNullOrEmpty(str)) return false;

            try
            {
                XmlDocument doc = new XmlDocument();
                // Malformed XML throws here and ends up in the catch below, which turns it into a
                // false result.
                doc.LoadXml(str);

                XmlNodeList axleNodes = doc.SelectNodes("/TireLayout/Axles/Axle");
                if (axleNodes != null)
                {
                    foreach (XmlNode axle in axleNodes)
                    {
                        int number;
                        EAxleTireType tireType = EAxleTireType.Single;
                        EAxleSides layoutType;
                        EVehicleSegment vehicleSegment;

                        XmlNode node = axle.SelectSingleNode("Number");
                        // Each missing or unreadable child element throws, so the whole parse
                        // stops at the first bad axle rather than skipping it.
                        if (node == null || !int.TryParse(node.InnerText, out number))
                        {
                            throw new Exception("Failed to parse node axle number");
                        }

                        node = axle.SelectSingleNode("Type");
                        // Enum.TryParse accepts either a member name or a numeric string, so the
                        // integer values written by ToParseString parse back.
                        if (node == null || !Enum.TryParse(node.InnerText, out tireType))
                        {
                            throw new Exception("Failed to parse node type");
                        }

                        node = axle.SelectSingleNode("Layout");
                        if (node == null || !Enum.TryParse(node.InnerText, out layoutType))
                        {
                            throw new Exception("Failed to parse node axle layout");
                        }

                        node = axle.SelectSingleNode("Location");
                        if (node == null || !Enum.TryParse(node.InnerText, out vehicleSegment))
                        {
                            throw new Exception("Failed to parse node location");
                        }

                        layout.AddAxle(new Axle(number, tireType, layoutType, vehicleSegment));
                    }
                }
                // Text that is valid XML but has no matching Axle nodes still succeeds, giving an
                // empty layout.
                return true;
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Produces the format TryParse reads: one Axle element per axle, in sorted order, with
        /// Number, Type, Layout and Location children.
        /// </summary>
        public string ToParseString()
        {
            using (StringWriter stringWriter = new StringWriter())
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                // Fragment conformance writes no XML declaration, so the result starts directly
                // with the TireLayout element.
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                using (XmlWriter writer = XmlWriter.Create(stringWriter, settings))
                {
                    writer.WriteStartElement("TireLayout");
                    writer.WriteStartElement("Axles");
                    foreach (var axle in Axles)
                    {
                        writer.WriteStartElement("Axle");

                        writer.WriteElementString("Number", axle.Number.ToString());
                        writer.WriteElementString("Type", ((int)axle.TiresType).ToString());
                        writer.WriteElementString("Layout", ((int)axle.Sides).ToString());
                        writer.WriteElementString("Location", ((int)axle.VehicleLocation).ToString());

                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }

                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// Concatenates each axle's positions in sorted axle order, so lower axle numbers come
        /// first in the result.
        /// </summary>
        public TirePosition[] CreateTirePositions()
        {
            List<TirePosition> positions = new List<TirePosition>();
            foreach (Axle axle in Axles)
            {
                positions.AddRange(axle.CreateTirePositions());
            }
            return positions.ToArray();
        }

        public override bool Equals(object obj)
        {
            if (obj == null || this.GetType() != obj.GetType())
                return false;
            // Delegates to the == operator after checking the exact runtime type, so a derived
            // layout never equals a base one through Equals.
            return this == (TireLayout)obj;
        }

        public override int GetHashCode()
        {
            // Summing the axle hashes does not depend on their order, so layouts that compare
            // equal through SequenceEqual also get the same code.
            int code = 0;
            foreach (Axle axle in Axles)
            {
                code += axle.GetHashCode();
            }
            return code;
        }

        public static bool operator ==(TireLayout obj1, TireLayout obj2)
        {
            if (ReferenceEquals(obj1, obj2))
            {
                return true;
            }

            // Ensure that "obj" isn't null
            if ((object)obj1 == null || (object)obj2 == null)
            {
                return false;
            }

            // The comparison works only because both arrays are kept sorted; the axles themselves
            // are compared through Axle's own equality.
            return obj1.Axles.SequenceEqual(obj2.Axles);
        }

        public static bool operator !=(TireLayout obj1, TireLayout obj2)
        {
            return !(obj1 == obj2);
        }
    }

    /// <summary>
    /// VehicleLocation plays no part in the ordering, so two axles that differ only in segment
    /// compare as 0 and their relative order after sorting is not fixed.
    /// </summary>
    public class AxleComparer : Comparer<Axle>
    {
        public override int Compare(Axle x, Axle y)
        {
            int result;

            result = x.Number.CompareTo(y.Number);
            if (result != 0) return result;

            result = x.Sides.CompareTo(y.Sides);
            if (result != 0) return result;

            result = x.TiresType.CompareTo(y.TiresType);
            if (result != 0) return result;

            return 0;
        }
    }
}
