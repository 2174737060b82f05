namespace LANNELIO.Algorithms.Wrapper
{
    /// <summary>Map calculations; the callers only import it (using static) and call no member.</summary>
    public static class MapCalc
    {
    }
}
