using System;

namespace Tirescan.Forms
{
    /// <summary>
    /// An edge or corner of a rectangle, as flags so a set of them can be allowed at once.
    /// </summary>
    [Flags]
    public enum RectangleLocation
    {
        None = 0,
        Top = 1,
        Right = 2,
        Bottom = 4,
        Left = 8,
        TopLeft = 16,
        TopRight = 32,
        BottomRight = 64,
        BottomLeft = 128,
        All = Top | Right | Bottom | Left | TopLeft | TopRight | BottomRight | BottomLeft
    }

    /// <summary>
    /// The TWF_* flags passed to RegisterTouchWindow.
    /// </summary>
    [Flags]
    public enum WinApiTouchMode
    {
        DefaultTouch = 0,
        FineTouch = CustomImageBox.TWF_FINETOUCH,
        WantPalm = CustomImageBox.TWF_WANTPALM
    }
}
