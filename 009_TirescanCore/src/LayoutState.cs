namespace Tirescan.Core
{
    /// <summary>
    /// A plain value pair; copies are independent, so changing a field on a copy leaves the
    /// original unchanged.
    /// </summary>
    public struct LayoutState
    {
        public ETireLayoutState RatingState { get; set; }
        public bool Skipped { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LayoutState"/> struct.
        /// </summary>
        /// <param name="ratingState">The rating state of the tire layout.</param>
        /// <param name="skipped">Whether the tire layout is skipped.</param>
        public LayoutState(ETireLayoutState ratingState, bool skipped)
        {
            RatingState = ratingState;
            Skipped = skipped;
        }
    }
}
