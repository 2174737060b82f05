namespace LANNELIO.Database
{
    /// <summary>
    /// How strongly a client id is bound to the machine. The id prefix tells the level: none for
    /// <see cref="Low"/> (CPU id), "#" for <see cref="Medium"/> (CPU and BIOS), "2#" for
    /// <see cref="High"/> (CPU, BIOS and system drive), "3#" for <see cref="Highest"/> (TPM).
    /// Callers name the levels in other ways; those names are aliases.
    /// </summary>
    public enum UniquenessLevel
    {
        Low = 0,
        HDD = Low,
        Unknown = Low,

        Medium = 1,
        Moderate = Medium,
        MAC = Medium,
        v2_0_Hex_128 = Medium,
        ExterneHardwareID = Medium,

        High = 2,
        BOARD = High,
        v2_1_Hex_128 = High,
        TirescanDatabaseInstanceId = High,

        Highest = 3,
        Unique = Highest,
        BIOS = Highest,
        v2_2_Hex_512 = Highest,
        ThisMachine = Highest,
    }
}
