namespace Tirescan.Core
{
    /// <summary>Severity of a question sent with <see cref="UserDecisionEventArgs"/>.</summary>
    public enum EQLevel
    {
        Info,
        Question,
        Warning,
        Error
    }

    /// <summary>The answers a <see cref="UserDecisionEventArgs"/> offers.</summary>
    public enum EAllDecisions
    {
        Ok,
        OkCancel,
        OkNo,
        YesNo,
        OkNoYesAll,
        NoAndYesAll,
        NoAll,
        YesAll,
        CancelRetryIgnore
    }

    /// <summary>The answer given to a <see cref="UserDecisionEventArgs"/>; None until decided.</summary>
    public enum EDecisions
    {
        None,
        Ok,
        Cancel,
        Yes,
        No,
        YesAll,
        All,
        Retry,
        Ignore
    }

    /// <summary>
    /// Steps of a <see cref="MeasurementProcess"/> in the order they are passed; the finished states
    /// come last.
    /// </summary>
    public enum EMeasureStatus
    {
        None,
        Wait,
        Preparing,
        Measuring,
        PostProcessing,
        MeasurementDone,
        Successful,
        Canceled,
        Aborted,
        Failed,
        FailedIncomplete
    }

    /// <summary>Rows of the printout table.</summary>
    public enum EPrintKeys
    {
        Id,
        LicensePlate,
        Vehicle,
        Vin,
        Mileage
    }

    /// <summary>Units of the tire pressure; values are stored in bar.</summary>
    public enum EPressureUnits
    {
        BAR,
        PSI,
        Atmosphere,
        Psi = PSI
    }

    public enum ERotation
    {
        NoRotation,
        Rotate90,
        Rotate180,
        Rotate270,
        Flip,
        Deg90 = Rotate90,
        Deg180 = Rotate180,
        Deg270 = Rotate270
    }

    public enum IterationOrientation
    {
        Horizontal,
        Vertical
    }

    /// <summary>Which filtered values may replace a value: all, only lower ones or only higher ones.</summary>
    public enum FilterRestriction
    {
        NoRestriction,
        NotHigher,
        NotLower
    }

    /// <summary>State of a tire in the vehicle layout; Unknown (the default) draws the unknown sign, Normal none.</summary>
    public enum ETireLayoutState
    {
        Unknown,
        Normal,
        Ok,
        Marginal,
        Critical
    }

    public enum ETreadValueCount
    {
        ThreeTreadsPlusShoulder,
        ThreeTreads
    }

    public enum ETireCameraCaptureTiming
    {
        Default,
        WhileMeasuring,
        AfterMeasurement
    }

    public enum ESensorStartPosition
    {
        Start,
        Homeposition,
        LastPosition,
        Absolute
    }

    public enum ESensorEndPosition
    {
        ToStart,
        LastObject,
        CheckObject,
        Absolute
    }

    public enum ECleanIntervalTypes
    {
        Minutes,
        Days
    }

    public enum EDeleteWay
    {
        RecycleBin,
        FinalDelete
    }

    /// <summary>How depth values that are not plausible are drawn on the tread image.</summary>
    public enum UnplausibleDisplaySyle
    {
        BasedOnModuleAndSettings,
        ShowValue,
        ShowValueAndNotify,
        OnlyNotify,
        DepthValueAndRectangle,
        DrawWhiteOnwhite
    }
}
