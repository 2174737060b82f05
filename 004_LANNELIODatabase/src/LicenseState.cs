namespace LANNELIO.Database
{
    /// <summary>
    /// State of a <see cref="ModuleLicense"/>. The numbers are stored in the licence file. Callers
    /// spell some states in other ways; those spellings are aliases of the same member.
    /// </summary>
    public enum LicenseState
    {
        /// <summary>No licence is there.</summary>
        NotAvailable = 0,
        Unknown = NotAvailable,

        /// <summary>Not (yet) confirmed by the server, e.g. because the server was not reachable.</summary>
        Unchecked = 1,
        NotChecked = Unchecked,
        ValidityFailed = Unchecked,

        /// <summary>The key is not activated for this client.</summary>
        NotActivated = 2,
        InsufficientAuthorization = NotActivated,

        /// <summary>The licence was deactivated.</summary>
        Disabled = 3,
        Deactivated = Disabled,

        Invalid = 4,

        Expired = 5,

        /// <summary>Confirmed by the server.</summary>
        Valid = 6,
        VALID = Valid,
        Unlocked = Valid,
        LicenseOk = Valid,

        Error = 7,
    }
}
