namespace ColorBarControl
{
    /// <summary>
    /// Edge of the control along which a scale or slider is drawn.
    /// </summary>
    public enum EAlignment
    {
        Left,
        Top,
        Right,
        Bottom,

        Vertical = Left,
        Horizontal = Bottom
    }
}
