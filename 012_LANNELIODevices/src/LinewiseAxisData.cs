using System;
using System.ComponentModel;

namespace LANNELIO.Devices
{
    /// <summary>
    /// Holds a one dimensional value array, wich will be iterated rowise or columnwise.
    /// </summary>
    public class LinewiseAxisData : AxisData
    {
        /// <summary>
        /// Gets the grid height.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        public int Height { get; set; }
        /// <summary>
        /// Gets the length.
        /// </summary>
        /// <value>
        /// The length.
        /// </value>
        public override int Length
        {
            // Length here is the stored line size: Width values for RowFirst and Height values for
            // ColumnFirst, not the full grid.
            get
            {
                if (IndexOrientation == EIndexOrientation.RowFirst)
                    return Width;
                return Height;
            }
        }
        /// <summary>
        /// Gets or sets the data order.
        /// </summary>
        /// <value>
        /// The data order.
        /// </value>
        [DefaultValue(EIndexOrientation.RowFirst)]
        public override EIndexOrientation IndexOrientation
        {
            get => _dataOrientation;
            set
            {
                // A row-wise line depends only on x and a column-wise line only on y, so every row
                // or column repeats the same values.
                if (value == EIndexOrientation.RowFirst)
                    indexingProcedure = rowIndexing;
                else if (value == EIndexOrientation.ColumnFirst)
                    indexingProcedure = columnIndexing;
                else
                    throw new Exception($"{value} is not implemented yet.");
                _dataOrientation = value;
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="float"/> with the specified i.
        /// </summary>
        /// <param name="i">The i.</param>
        /// <returns></returns>
        public override float this[int i]
        {
            // The modulo makes a flat grid index wrap onto the single line. For example, with
            // Length 4, index 9 reads value 1.
            get => values[i % Length];
            set => values[i % Length] = value;
        }
        /// <summary>
        /// The row indexing
        /// </summary>
        protected GridData.GetIndexingDel rowIndexing = (x, y, width, height) => x;
        /// <summary>
        /// The column indexing
        /// </summary>
        protected GridData.GetIndexingDel columnIndexing = (x, y, width, height) => y;

        /// <summary>
        /// Initializes a new instance of the <see cref="LinewiseAxisData"/> class.
        /// </summary>
        public LinewiseAxisData()
        {
            // base.Height is set to 1 because this class hides Height with its own property; the
            // base Length is therefore Width.
            base.Height = 1;
            indexingProcedure = rowIndexing;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LinewiseAxisData"/> class.
        /// </summary>
        /// <param name="lineValues">The line values.</param>
        /// <param name="gridWidth">Width of the grid.</param>
        /// <param name="gridHeight">Height of the grid.</param>
        /// <param name="indexOrientation">The index orientation.</param>
        public LinewiseAxisData(float[] lineValues, int gridWidth, int gridHeight, EIndexOrientation indexOrientation = EIndexOrientation.RowFirst) : this()
        {
            // Width and Height must be set before IndexOrientation, because Length depends on all
            // three for the check below.
            Width = gridWidth;
            Height = gridHeight;
            IndexOrientation = indexOrientation;
            if ((lineValues?.Length ?? 0) != Length)
                throw new Exception("Length is different from the length of the passed data");
            values = lineValues;
        }

        /// <summary>
        /// Gets the values.
        /// </summary>
        /// <returns></returns>
        public override float[] GetValues()
        {
            return values;
        }

        /// <summary>
        /// Setting length invariant values.
        /// </summary>
        /// <param name="values">The values.</param>
        public override void SetValues(float[] values)
        {
            // SetValues compares against the overridden Length, so it expects Width values for
            // RowFirst and Height values for ColumnFirst.
            if ((values?.Length ?? 0) != Length)
                throw new ArgumentOutOfRangeException(nameof(values), "Committed array has an invalid size. Possibly a 3 instead of a 2 dimensional array was passed.");
            this.values = values;
        }

        /// <summary>
        /// Gets the 3 d grid.
        /// </summary>
        /// <returns></returns>
        public override float[] Get3DGrid()
        {
            // The line is expanded into a full Width * Height array in this axis's own index
            // order, for use as an absolute grid.
            float[] length_grid = new float[Width * Height];
            int width = Width;
            int height = Height;
            float value;
            // The loops use the Width and Height of this class; Height here is the hiding
            // property, not base Height.
            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    value = this[IndexOrientation == EIndexOrientation.RowFirst ? col : row];
                    // GetIndex of this axis gives the line index only, so the cell takes the full grid index.
                    length_grid[(IndexOrientation == EIndexOrientation.RowFirst ? GridData.WIDTH_INDEXING : GridData.HEIGHT_INDEXING)(col, row, width, height)] = value;
                }
            }
            return length_grid;
        }
    }
}
