namespace LANNELIO.Database
{
    /// <summary>
    /// Access to the machine's Trusted Platform Module. Its endorsement key is only reachable
    /// through the Windows TPM services, which this build does not bind; it reports no key, and
    /// callers fall back to the next lower <see cref="UniquenessLevel"/>.
    /// </summary>
    internal static class TPM_Modul
    {
        public static string GetTpmEndorsementKey() => string.Empty;
    }
}
