/*
 * Wraps a sector's raw measured value in a result that applies a non-negative offset and derives
 * validity from a single result info built from that raw value. Derived types supply ValueRaw, and
 * both XML methods throw NotSupportedException.
 */
using Tirescan.Data;

namespace Tirescan.Core;

/// <summary>
/// Result for Sectors.
/// </summary>
public abstract class SectorBaseResult : IMeasureResult
{
    #region Properties

    public abstract float ValueRaw { get; set; }
    public float Value
    {
        get
        {
            // NaN and negative raw values pass through unchanged; otherwise the offset is added
            // and clamped at zero, e.g. raw 1.2 with offset -2 gives 0, with offset 0.5 gives 1.7.
            if (!float.IsNaN(ValueRaw) && (ValueRaw >= 0))
            {
                return Math.Max(ValueRaw + Offset, 0);
            }
            else
            {
                return ValueRaw;
            }
        }
    }

    public ECalcType CalcType { get; set; }

    public float Offset { get; set; } = 0;
    /// <summary>
    /// float.IsNormal already rejects zero, NaN, infinity and subnormal offsets, and only the
    /// Direct calculation type counts.
    /// </summary>
    public bool IsOffsetSet => float.IsNormal(Offset) && (Offset != 0) && (CalcType == ECalcType.Direct);

    public bool IsValid
    {
        get
        {
            var resInfos = GetResultInfos();
            // This starts true only when at least one info exists, and any invalid info makes it
            // false; here there is always exactly one entry.
            var isValid = resInfos.Length > 0;
            foreach (var item in resInfos)
            {
                if (!item.IsValid)
                {
                    isValid = false;
                }
            }
            return isValid;
        }
    }

    public bool IsNotPlausible { get; set; } = false;

    #endregion Properties

    #region Methods

    public float GetRoundedValue(uint decimals)
    {
        return MeasureResultHelper.GetRoundedValue(Value, decimals);
    }

    public ResultInfo[] GetResultInfos()
    {
        return [new ResultInfo(string.Empty, ValueRaw)];
    }

    public string GetXml()
    {
        throw new NotSupportedException();
    }

    public void LoadFromXml(string xml)
    {
        throw new NotSupportedException();
    }

    #endregion Methods
}
