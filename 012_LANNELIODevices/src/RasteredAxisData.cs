using System;
using System.ComponentModel;

namespace LANNELIO.Devices
{
    /// <summary>
    /// Holds a x or y axis raster(e.g. stepsize)
    /// </summary>
    public class RasteredAxisData : AxisData
    {
        /// <summary>
        /// Gets the raster to be used.
        /// </summary>
        /// <value>
        /// The raster.
        /// </value>
        public float Raster { get; protected set; }
        /// <summary>
        /// Gets the grid width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        public int Width { get; set; }
        /// <summary>
        /// Gets the grid height.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        public int Height { get; set; }
        /// <summary>
        /// Gets or sets the data order.
        /// </summary>
        /// <value>
        /// The data order.
        /// </value>
        [DefaultValue(EIndexOrientation.RowFirst)]
        public override EIndexOrientation IndexOrientation
        {
            // Only one step is stored, so the indexing functions return x or y alone instead of a
            // grid offset.
            get => _dataOrientation;
            set
            {
                if (value == EIndexOrientation.RowFirst)
                    indexingProcedure = (x, y, width, height) => x;
                else if (value == EIndexOrientation.ColumnFirst)
                    indexingProcedure = (x, y, width, height) => y;
                else
                    throw new Exception($"{value} is not implemented yet.");
                _dataOrientation = value;
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="float"/> with the specified i. Only the value 0 makes sense.
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public override float this[int i]
        {
            // For example, with raster 0.5 and RowFirst width 4, index 6 gives 0.5 * (6 % 4) =
            // 1.0.
            get => Raster * (i % (IndexOrientation == EIndexOrientation.RowFirst ? Width : Height));
            set
            {
                // Writes at an index below Length replace the step itself and do not set a single
                // cell.
                if (i >= Length)
                    throw new InvalidOperationException("Cannot change raster value by index.");
                Raster = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RasteredAxisData"/> class.
        /// </summary>
        public RasteredAxisData() : base()
        {
            // base Width and Height are set to 1, so base.Length is 1; Width and Height on this
            // class hide them and hold the grid size.
            base.Width = 1;
            base.Height = 1;
            IndexOrientation = EIndexOrientation.RowFirst;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RasteredAxisData" /> class.
        /// </summary>
        /// <param name="raster">The raster value in mm.</param>
        /// <param name="gridWidth">Width of the grid.</param>
        /// <param name="gridHeight">The grid height.</param>
        public RasteredAxisData(float raster, int gridWidth, int gridHeight) : this()
        {
            Raster = raster;
            // The values array mirrors Raster as one element; GetValues rebuilds it from Raster
            // anyway.
            values = new float[] { raster };
            Width = gridWidth;
            Height = gridHeight;
        }

        /// <summary>
        /// Gets the values.
        /// </summary>
        /// <returns></returns>
        public override float[] GetValues()
        {
            return new float[] { Raster };
        }

        /// <summary>
        /// Setting length invariant values.
        /// </summary>
        /// <param name="values">The values.</param>
        public override void SetValues(float[] values)
        {
            // Only a one-element array is accepted; its value is the new step.
            if ((values?.Length ?? 0) != 1)
                throw new ArgumentOutOfRangeException(nameof(values), "Committed array has an invalid size. Possibly a 3 instead of a 2 dimensional array was passed.");
            this.values = values;
            Raster = values[0];
        }

        /// <summary>
        /// Gets the 3 d grid.
        /// </summary>
        /// <returns></returns>
        public override float[] Get3DGrid()
        {
            float[] length_grid = new float[Width * Height];
            int width = Width;
            int height = Height;
            float value;
            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    // this[col] gives col * Raster. The same value goes into every row, so the
                    // grid is a ramp along x.
                    value = this[col];
                    // GetIndex of this axis gives the line index only, so the cell takes the full grid index.
                    length_grid[(IndexOrientation == EIndexOrientation.RowFirst ? GridData.WIDTH_INDEXING : GridData.HEIGHT_INDEXING)(col, row, width, height)] = value;
                }
            }
            return length_grid;
        }
    }
}
