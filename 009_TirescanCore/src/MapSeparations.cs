/*
 * Pairs a source map with the rectangles cut out of it, so separation results and the data they
 * index travel together. The indexer reads and writes the Separations array directly, so it throws
 * while Separations is null.
 */
using Tirescan.Data;
using System.Drawing;

namespace Tirescan.Core
{
    public struct MapSeparations
    {
        public MapSeparations(RasteredMap data, Rectangle[] separations) :this()
        {
            Data = data;
            Separations = separations;
        }

        public RasteredMap Data { get; private set; }
        public Rectangle[] Separations { get; private set; }
        public int SeparationsCount { get { if (Separations == null) return 0; else return Separations.Length; } }
        public bool IsValid { get { return Data != null; } }

        public Rectangle this[int i]
        {
            get { return Separations[i]; }
            set { Separations[i] = value; }
        }
    }
}
