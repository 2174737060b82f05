namespace ColorBarControl
{
    /// <summary>
    /// Predefined colour ramps of <see cref="ColorBar.SetColors(EGradients)"/>, named after their colours from start to end
    /// (SW = black, WS = white).
    /// </summary>
    public enum EGradients
    {
        SW_WS,
        WS_SW,
        RGB,
        BGR,
        RYGCB,
        BCGYR,

        /// <summary>
        /// The false colour ramp of the height maps (blue to red; values outside the range are drawn black).
        /// </summary>
        BlueRedWithBlack = BCGYR
    }
}
