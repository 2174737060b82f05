namespace LANNELIO;

/// <summary>
/// These are static readonly fields rather than const, so a change to a value is seen by callers
/// without recompiling them.
/// </summary>
public static class RunFlatTypes
{
    /// <summary>
    /// RUN FLAT SYSTEM
    /// </summary>
    public static readonly string RunFlat = "RunFlat";

    /// <summary>
    /// RUN FLAT...,Run flat tire
    /// </summary>
    public static readonly string RFT = "RFT";

    /// <summary>
    /// RSC
    /// </summary>
    public static readonly string RSC = "RSC";

    /// <summary>
    /// SELF SUPPORTED RUNFLAT
    /// </summary>
    public static readonly string SSR = "SSR";
}
