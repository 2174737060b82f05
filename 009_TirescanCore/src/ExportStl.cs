/*
 * Writes a RasteredMap as an STL triangle mesh, as binary or as ASCII text depending on the Binary
 * flag checked in Save. Both writers walk the raster in steps of 1/Quality cells, never less than
 * one cell. Each grid square becomes up to two triangles built from its four corner coordinates,
 * and a triangle is written only when all three of its corners are valid. Facet normals are always
 * written as zero. Quality is the one setting both writers read, so it must be set before Save is
 * called.
 */
using System.Text;
using Tirescan.Data;

namespace Tirescan.Core;

internal class ExportStl
{
    public bool Binary { get; set; }
    /// <summary>
    /// Values above 1 are clamped to 1, so the sampling step never drops below one cell. Exactly 0
    /// throws, because the step 1/Quality would be infinite. Example: Quality 0.25 gives a step of
    /// 4 cells.
    /// </summary>
    public float Quality
    {
        get => _quality;
        set
        {
            if (value > 1f)
                value = 1f;
            if (value == 0)
                throw new Exception("Quality cannot be less or equal than 0.");
            _quality = value;
        }
    }
    private float _quality = 1f;

    public ExportStl()
    {
        Binary = false;
        Quality = 1f;
    }

    /// <summary>
    /// Picks the binary or ASCII writer. Both overwrite an existing file at filename.
    /// </summary>
    public void Save(string filename, RasteredMap map)
    {
        if (Binary)
        {
            SaveBinary(filename, map);
            return;
        }
        SaveASCII(filename, map);
    }
    private void SaveBinary(string filename, RasteredMap map)
    {
        // Step in raster cells. For example, Quality 0.5 gives 2, so every second row and column
        // is sampled.
        float vStep = 1f / Quality;
        // A negative Quality gives a negative step, which this resets to one cell.
        if (vStep < 1f)
            vStep = 1f;
        using (FileStream fs = new FileStream(filename, FileMode.Create))
        {
            using (BinaryWriter bw = new BinaryWriter(fs))
            {
                // Binary STL starts with a fixed 80-byte header followed by a 32-bit triangle
                // count. The header is left empty here.
                int infoLength = 80; // Fixed size!
                foreach (byte b in new byte[infoLength]) // Empty 80 byte header
                    bw.Write(b);
                // The count is not known until every facet is written, so this slot is overwritten
                // at the end by seeking back to offset 80.
                bw.Write((int)4); // Placeholder for the triangle count
                int count = 0;

                // Truncating Height - vStep keeps y + vStep inside the raster. Example: Height 10
                // and step 2 give a bound of 8, so y takes 0, 2, 4 and 6, and the last row read is
                // 8.
                for (float y = 0; y < (int)(map.Height - vStep); y += vStep)
                {
                    for (float x = 0; x < (int)(map.Width - vStep); x += vStep)
                    {
                        Coordinate p1 = map.GetCooAt(x, y);
                        Coordinate p2 = map.GetCooAt(x + vStep, y);
                        Coordinate p3 = map.GetCooAt(x, y + vStep);
                        Coordinate p4 = map.GetCooAt(x + vStep, y + vStep);

                        // p2 and p3 form the square's diagonal and are shared by both triangles,
                        // so if either is invalid neither triangle is written.
                        if (p2.IsValid && p3.IsValid)
                        {
                            if (p1.IsValid)
                            {
                                // Each binary facet is 12 floats (a normal and three vertices)
                                // plus a 2-byte attribute word, 50 bytes in all.
                                bw.Write((float)0); // nX...
                                bw.Write((float)0);
                                bw.Write((float)0);

                                bw.Write(p1.X);
                                bw.Write(p1.Y);
                                bw.Write(p1.Z);
                                bw.Write(p3.X);
                                bw.Write(p3.Y);
                                bw.Write(p3.Z);
                                bw.Write(p2.X);
                                bw.Write(p2.Y);
                                bw.Write(p2.Z);

                                bw.Write((UInt16)0);
                                count++;
                            }
                            // The second triangle p2, p3, p4 covers the other half of the square
                            // and is written independently of p1.
                            if (p4.IsValid)
                            {
                                bw.Write((float)0); // nX...
                                bw.Write((float)0);
                                bw.Write((float)0);

                                bw.Write(p2.X);
                                bw.Write(p2.Y);
                                bw.Write(p2.Z);
                                bw.Write(p3.X);
                                bw.Write(p3.Y);
                                bw.Write(p3.Z);
                                bw.Write(p4.X);
                                bw.Write(p4.Y);
                                bw.Write(p4.Z);

                                bw.Write((UInt16)0);
                                count++;
                            }
                        }
                    }
                }
                // Seeks back past the header and replaces the placeholder with the real number of
                // facets written.
                fs.Seek(infoLength, SeekOrigin.Begin);
                bw.Write((int)count);
            }
        }
    }
    private void SaveASCII(string filename, RasteredMap map)
    {
        // A null map returns without creating a file.
        if (map is null)
            return;
        float vStep = 1f / Quality;
        if (vStep < 1f)
            vStep = 1f;
        // The file name without its extension names the solid, and the same name is repeated in
        // the closing endsolid line.
        string solidname = Path.GetFileNameWithoutExtension(filename);
        using (StreamWriter sw = new StreamWriter(filename, false, Encoding.ASCII))
        {
            sw.WriteLine("solid " + solidname);
            // With a step of one cell, both writers visit the same grid squares.
            for (float y = 0; y < map.Height - 1; y += vStep)
            {
                for (float x = 0; x < map.Width - 1; x += vStep)
                {
                    Coordinate p1 = map.GetCooAt(x, y);
                    Coordinate p2 = map.GetCooAt(x + vStep, y);
                    Coordinate p3 = map.GetCooAt(x, y + vStep);
                    Coordinate p4 = map.GetCooAt(x + vStep, y + vStep);

                    if (p2.IsValid && p3.IsValid)
                    {
                        if (p1.IsValid)
                        {
                            sw.WriteLine("\tfacet normal 0 0 0");
                            sw.WriteLine("\t\touter loop");
                            // InvariantCulture keeps the decimal separator a period whatever the
                            // system locale, so the vertex text parses the same everywhere.
                            sw.WriteLine("\t\t\tvertex " + p1.X.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + p1.Y.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + p1.Z.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            sw.WriteLine("\t\t\tvertex " + p3.X.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + p3.Y.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + p3.Z.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            sw.WriteLine("\t\t\tvertex " + p2.X.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + p2.Y.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + p2.Z.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            sw.WriteLine("\t\tendloop");
                            sw.WriteLine("\tendfacet");
                        }
                        if (p4.IsValid)
                        {
                            sw.WriteLine("\tfacet normal 0 0 0");
                            sw.WriteLine("\t\touter loop");
                            sw.WriteLine("\t\t\tvertex " + p2.X.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + p2.Y.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + p2.Z.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            sw.WriteLine("\t\t\tvertex " + p3.X.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + p3.Y.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + p3.Z.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            sw.WriteLine("\t\t\tvertex " + p4.X.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + p4.Y.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + p4.Z.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            sw.WriteLine("\t\tendloop");
                            sw.WriteLine("\tendfacet");
                        }
                    }
                }
            }
            sw.WriteLine("endsolid " + solidname);
        }
    }
}
