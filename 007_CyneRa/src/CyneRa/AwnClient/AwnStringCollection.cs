namespace CyneRa.AwnClient
{
    /// <summary>
    /// Ids of the texts that the history adapter uses as default column headers.
    /// </summary>
    public enum AwnStringId
    {
        Html_T_Date,
        Html_T_Time,
        Html_T_Result,
        Html_T_Service,
        Html_T_Vehicle
    }

    /// <summary>
    /// Text of an AwnStringId: the word its name ends with ("Date", "Time", ...).
    /// </summary>
    public static class AwnStringCollection
    {
        public static string GetString(AwnStringId id)
        {
            return id.ToString().Substring("Html_T_".Length);
        }
    }
}
