namespace LANNELIO.Devices
{
    /// <summary>
    /// Holds scan height axis data.
    /// </summary>
    public class AbsoluteAxisData : AxisData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AbsoluteAxisData"/> class.
        /// </summary>
        public AbsoluteAxisData()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="AbsoluteAxisData"/> class.
        /// </summary>
        /// <param name="width">The grid width.</param>
        /// <param name="height">The grid height.</param>
        /// <param name="dataOrientation">The data orientation, defines the the iteration order when enumerating the values.</param>
        public AbsoluteAxisData(int width, int height, EIndexOrientation dataOrientation = EIndexOrientation.RowFirst) : base(width, height, dataOrientation)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="AbsoluteAxisData" /> class.
        /// </summary>
        /// <param name="values">The array of values to be hold.</param>
        /// <param name="width">The grid width.</param>
        /// <param name="height">The grid height.</param>
        /// <param name="dataOrientation">The data orientation, defines the the iteration order when enumerating the values.</param>
        public AbsoluteAxisData(float[] values, int width, int height, EIndexOrientation dataOrientation = EIndexOrientation.RowFirst) : base(values, width, height, dataOrientation)
        {
        }
    }
}
