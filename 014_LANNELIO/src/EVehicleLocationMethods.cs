namespace LANNELIO
{
    /// <summary>
    /// Extension methods used with <see cref="LANNELIO.EVehicleSegment"/>
    /// </summary>
    public static class EVehicleLocationMethods
    {
        /// <summary>
        /// Returns true if the <see cref="LANNELIO.EVehicleSegment"/> is not on a trailer.
        /// </summary>
        /// <param name="loc"><see cref="LANNELIO.EVehicleSegment"/></param>
        public static bool IsTractor(this LANNELIO.EVehicleSegment loc) => !IsTrailer(loc);

        /// <summary>
        /// Returns true if the <see cref="LANNELIO.EVehicleSegment"/> is TrailerFront or TrailerRear.
        /// </summary>
        /// <param name="loc"></param>
        public static bool IsTrailer(this LANNELIO.EVehicleSegment loc) => (loc == EVehicleSegment.TrailerFront || loc == EVehicleSegment.TrailerRear);
    }
}
