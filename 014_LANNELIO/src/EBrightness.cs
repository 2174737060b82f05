namespace LANNELIO;

/// <summary>
/// Brightness of a colour or image variant: light or dark.
/// </summary>
public enum EBrightness
{
    Light,
    Dark,
}
