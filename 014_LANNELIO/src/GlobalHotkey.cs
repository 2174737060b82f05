/*
 * Exposes the user32 hotkey functions and their modifier and message constants for system-wide
 * hotkeys.
 */
using System.Runtime.InteropServices;
using System;

namespace LANNELIO;

public class GlobalHotkey
{
    /// <summary>
    /// Modifiers are bit flags; combine with OR, e.g. MOD_CONTROL | MOD_SHIFT = 0x6.
    /// </summary>
    public const uint MOD_ALT = 0x1;
    public const uint MOD_CONTROL = 0x2;
    public const uint MOD_SHIFT = 0x4;
    public const uint MOD_WIN = 0x8;

    [DllImport("user32.dll")]
    public static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

    [DllImport("user32.dll")]
    public static extern bool UnregisterHotKey(IntPtr hWnd, int id);

    //message
    public const int WM_HOTKEY = 0x0312;
}
