/*
 * Defines the sort keys as an enum in which alias names reuse the values of primary keys, with
 * missing-XML-comment warnings switched off for the file.
 */
#pragma warning disable 1591

namespace CyneRa.AwnCollection
{
    public enum AwnCollectionSortKey
    {
        ByDId = 0,
        /// <summary>
        /// Later keys count up from ByDId = 0, so DateDescending is 12.
        /// </summary>
        ByReference,
        ByReferenceAndDate,
        ByDate,
        ByPosition,
        ByState,
        ByLicensePlate,
        ByOrder,
        ByOrderDescription,
        ByPlannedStartDate,
        ByResult,
        ByResultText,
        DateDescending,

        // Other spellings the callers use for the keys above.
        Entry = ByDId,
        ServiceId = ByDId,
        DateTime = ByDate,
        DateTimeDescending = DateDescending,
        Pos = ByPosition,
        State = ByState,
        LicensePlate = ByLicensePlate,
        VehicleLicensePlate = ByLicensePlate,
        Order = ByOrder,
        OrderTxt = ByOrderDescription,
        /// <summary>
        /// Result equals ByResultText (11), not ByResult (10).
        /// </summary>
        Result = ByResultText
    }
}
