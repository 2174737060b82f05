namespace LANNELIO;

/// <summary>
/// How a DOT was given: the complete DOT code, or only its week code (WWYY).
/// </summary>
public enum EDotFormat
{
    Complete,
    OnlyWeekCode,
}
