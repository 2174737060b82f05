// Stand-in for the Cyotek.Windows.Forms ImageBox library (not served by a registry): the enums,
// event arguments and zoom level list that the project's image boxes use.
using System.Collections;
using System.ComponentModel;

namespace Cyotek.Windows.Forms
{
    public enum ImageBoxSelectionMode { None, Rectangle }

    /// <summary>Where the transparency grid is drawn.</summary>
    public enum ImageBoxGridDisplayMode { None, Client, Image }

    /// <summary>Cell size of the transparency grid (None: no grid).</summary>
    public enum ImageBoxGridScale { None, Small, Medium, Large }

    public enum ImageBoxBorderStyle { None, FixedSingle, FixedSingleDropShadow, FixedSingleGlowShadow }

    /// <summary>Normal: zoomed and scrolled; Fit: the whole image zoomed into the client area.</summary>
    public enum ImageBoxSizeMode { Normal, Fit }

    public class ImageBoxCancelEventArgs : CancelEventArgs
    {
        public Point Location { get; }

        public ImageBoxCancelEventArgs(Point location)
        {
            Location = location;
        }
    }

    public class ImageBoxZoomEventArgs : EventArgs
    {
        public int OldZoom { get; }
        public int NewZoom { get; }

        public ImageBoxZoomEventArgs(int oldZoom, int newZoom)
        {
            OldZoom = oldZoom;
            NewZoom = newZoom;
        }
    }

    /// <summary>Zoom percentages in ascending order, each once.</summary>
    public class ZoomLevelCollection : IEnumerable<int>
    {
        private readonly SortedSet<int> levels = new SortedSet<int>();

        public ZoomLevelCollection() { }

        public ZoomLevelCollection(IEnumerable<int> levels)
        {
            foreach (var level in levels) Add(level);
        }

        public int Count => levels.Count;

        public void Add(int zoom)
        {
            if (zoom > 0) levels.Add(zoom);
        }

        public bool Remove(int zoom) => levels.Remove(zoom);

        public bool Contains(int zoom) => levels.Contains(zoom);

        /// <summary>The first level above <paramref name="zoom"/>, or the highest level.</summary>
        public int NextZoom(int zoom) => levels.Where(l => l > zoom).DefaultIfEmpty(levels.Count > 0 ? levels.Max : zoom).First();

        /// <summary>The last level below <paramref name="zoom"/>, or the lowest level.</summary>
        public int PreviousZoom(int zoom) => levels.Where(l => l < zoom).DefaultIfEmpty(levels.Count > 0 ? levels.Min : zoom).Last();

        public IEnumerator<int> GetEnumerator() => levels.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
