namespace Tirescan.Extension
{
    /// <summary>
    /// The tread depths of the five sectors of a tire, from the inner to the outer shoulder.
    /// </summary>
    public class ExtTreadDepths
    {
        public ExtTreadDepth InnerShoulder { get; set; }
        public ExtTreadDepth InnerTread { get; set; }
        public ExtTreadDepth CenterTread { get; set; }
        public ExtTreadDepth OuterTread { get; set; }
        public ExtTreadDepth OuterShoulder { get; set; }
    }
}
