/*
 * Holds two integer year-age thresholds, named marginal and critical, with no check between them.
 */
namespace Tirescan.Data;

public struct GeneralTireRatingParams
{
    public int MarginalDotYearAge { get; set; }

    public int CriticalDotYearAge { get; set; }
}
