using System;
using System.ComponentModel;

namespace LANNELIO.Devices
{
    /// <summary>
    /// Describes an axis data field.
    /// </summary>
    public abstract class AxisData : IAxisData
    {
        /// <summary>
        /// The data orientation
        /// </summary>
        protected EIndexOrientation _dataOrientation;
        /// <summary>
        /// Defines the index orientation of the axis data.
        /// </summary>
        [DefaultValue(EIndexOrientation.RowFirst)]
        public virtual EIndexOrientation IndexOrientation
        {
            // IndexOrientation decides how (x, y) maps to a flat index through indexingProcedure.
            get => _dataOrientation;
            set
            {
                // The setter swaps indexingProcedure along with the stored value, so the two
                // always change together; any other value throws and leaves both as they were.
                if (value == EIndexOrientation.ColumnFirst)
                    indexingProcedure = GridData.HEIGHT_INDEXING;
                else if (value == EIndexOrientation.RowFirst)
                    indexingProcedure = GridData.WIDTH_INDEXING;
                else
                    throw new Exception($"{value} is not implemented yet.");
                _dataOrientation = value;
            }
        }
        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        public virtual int Width { get; set; }
        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        public virtual int Height { get; set; }
        /// <summary>
        /// Gets the length.
        /// </summary>
        /// <value>
        /// The length.
        /// </value>
        public virtual int Length => Width * Height;
        /// <summary>
        /// Gets or sets the <see cref="float"/> with the specified i.
        /// </summary>
        /// <param name="i">The i.</param>
        /// <returns></returns>
        public virtual float this[int i] { get => values[i]; set => values[i] = value; }
        /// <summary>
        /// Gets or sets the <see cref="float"/> with the specified x.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns></returns>
        public virtual float this[int x, int y]
        {
            // For example, with width 4, height 3 and RowFirst, (1, 2) maps to 2*4+1 = 9; with
            // ColumnFirst it maps to 1*3+2 = 5.
            get => this[GetIndex(x, y)];
            set => this[GetIndex(x, y)] = value;
        }
        /// <summary>
        /// Gets or sets the values.
        /// </summary>
        /// <value>
        /// The values.
        /// </value>
        protected float[] values { get; set; } = new float[0];

        /// <summary>
        /// Gets or sets the method, witch determinates how does the current data will be indexed/enumerate by (x, y)
        /// </summary>
        /// <value>
        /// The indexing procedure.
        /// </value>
        protected GridData.GetIndexingDel indexingProcedure { get; set; } = GridData.WIDTH_INDEXING;
        /// <summary>
        /// Gets or sets the value, wich will be assumed to be used when the current data by index is invalid.
        /// </summary>
        /// <value>
        /// The invalid value.
        /// </value>

        public virtual float InvalidValue { get; set; } = float.MinValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisData"/> class.
        /// </summary>
        public AxisData()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisData"/> class.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="dataOrientation">The data orientation.</param>
        public AxisData(int width, int height, EIndexOrientation dataOrientation = EIndexOrientation.RowFirst) : this(new float[width * height], width, height, dataOrientation)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisData"/> class.
        /// </summary>
        /// <param name="values">The values.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="dataOrientation">The data orientation.</param>
        public AxisData(float[] values, int width, int height, EIndexOrientation dataOrientation = EIndexOrientation.RowFirst) : this()
        {
            // The caller's array is stored without copying, so later changes on either side affect
            // both.
            this.values = values;
            Width = width;
            Height = height;
            // The orientation is set last, and its setter also chooses the indexing function.
            IndexOrientation = dataOrientation;
        }

        /// <summary>
        /// Gets the values.
        /// </summary>
        /// <returns></returns>
        public virtual float[] GetValues()
        {
            return values;
        }

        /// <summary>
        /// Sets the values.
        /// </summary>
        /// <param name="values">The values.</param>
        public virtual void SetValues(float[] values)
        {
            // No length check is made here, so an array shorter than Width * Height fails only
            // when it is indexed.
            this.values = values;
        }

        /// <summary>
        /// Gets the index by the specified x and y coordiante.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns></returns>
        public virtual int GetIndex(int x, int y)
        {
            return indexingProcedure(x, y, Width, Height);
        }

        /// <summary>
        /// Iterates the grid.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns></returns>
        public bool IterateGrid(ref int x, ref int y)
        {
            // Moves (x, y) to the next cell in this axis's orientation and returns false once it
            // steps past the grid.
            return IterateGrid(ref x, ref y, Width, Height, IndexOrientation);
        }

        /// <summary>
        /// Iterates the grid.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="indexing">The data orientation.</param>
        /// <returns></returns>
        public static bool IterateGrid(ref int x, ref int y, int width, int height, EIndexOrientation indexing)
        {
            if (indexing == EIndexOrientation.RowFirst)
            {
                // RowFirst: x advances and wraps to the next row. For example, with width 3, (2,
                // 0) becomes (0, 1).
                if (++x >= width)
                {
                    x = 0;
                    ++y;
                }
                // Both bounds are checked, so a start from an out-of-range x or y also ends the
                // iteration.
                return y < height && x < width;
            }
            // ColumnFirst: y advances and wraps to the next column.
            if (++y >= height)
            {
                y = 0;
                ++x;
            }
            return x < width && y < height;
        }
        /// <summary>
        /// Gets the 3 d grid.
        /// </summary>
        /// <returns></returns>
        public virtual float[] Get3DGrid()
        {
            return GetValues();
        }

        /// <summary>
        /// Gets the minimum.
        /// </summary>
        /// <returns></returns>
        public float GetMin()
        {
            // The search starts at MaxValue, so a result still equal to MaxValue means no valid
            // value was found and InvalidValue is returned.
            float min = float.MaxValue;
            // This loops over Length and not over the array length, so an array shorter than
            // Length throws.
            int length = Length;
            float[] data = values;
            float value;
            for (int i = 0; i < length; i++)
            {
                value = data[i];
                if (value != InvalidValue && value < min)
                    min = value;
            }
            // A real value equal to float.MaxValue is also reported as InvalidValue.
            if (min == float.MaxValue)
                return InvalidValue;
            return min;
        }

        /// <summary>
        /// Gets the maximum.
        /// </summary>
        /// <returns></returns>
        public float GetMax()
        {
            // This mirrors GetMin: a result still equal to MinValue means no valid value, and a
            // real float.MinValue is reported as InvalidValue too.
            float max = float.MinValue;
            int length = Length;
            float[] data = values;
            float value;
            for (int i = 0; i < length; i++)
            {
                value = data[i];
                if (value != InvalidValue && value > max)
                    max = value;
            }
            if (max == float.MinValue)
                return InvalidValue;
            return max;
        }

        /// <summary>
        /// Flips the current data structure.
        /// </summary>
        /// <param name="flipRotate">The flip rotate.</param>
        public void FlipDataStructure(MeasureDataFlipRotation flipRotate)
        {
            // NoFlipping, or a null array, leaves the data unchanged.
            if (this.values == null || flipRotate == MeasureDataFlipRotation.NoFlipping)
                return;
            float[] values = GetValues();
            int length = values?.Length ?? 0;
            int width = Width;
            int height = Height;
            if (values != null && length > 0)
            {
                // Cells are swapped in place through GetIndex, so this works in either
                // orientation. For an odd width the middle column stays where it is.
                if (flipRotate.HasFlag(MeasureDataFlipRotation.FlipHorizontal))
                {
                    int halfWidth = width / 2;
                    for (int row = 0; row < height; row++)
                    {
                        for (int i = 0; i < halfWidth; i++)
                        {
                            int leftIndex = GetIndex(i, row);
                            int rightIndex = GetIndex(width - i - 1, row);
                            float temp = values[leftIndex];
                            values[leftIndex] = values[rightIndex];
                            values[rightIndex] = temp;
                        }
                    }
                }
                // When both flags are set, the vertical flip runs after the horizontal one, which
                // gives a 180° turn.
                if (flipRotate.HasFlag(MeasureDataFlipRotation.FlipVertical))
                {
                    int halfHeight = height / 2;
                    for (int col = 0; col < width; col++)
                    {
                        for (int i = 0; i < halfHeight; i++)
                        {
                            int topIndex = GetIndex(col, i);
                            int bottomIndex = GetIndex(col, height - i - 1);
                            float temp = values[topIndex];
                            values[topIndex] = values[bottomIndex];
                            values[bottomIndex] = temp;
                        }
                    }
                }
            }
        }
    }
}
