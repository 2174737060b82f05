using System;

namespace LANNELIO.Devices
{
    /// <summary>
    /// Measure modes a device supports. The control bars of two program versions spell the same
    /// modes differently; those spellings are aliases.
    /// </summary>
    public enum EMeasureType
    {
        Unknown = 0,
        MeasureNothing = Unknown,
        Default = Unknown,
        Tread,
        TREAD_DEPTH = Tread,
        TreadAll,
        MapWithLastObjectPosition,
        Profile,
        Pair,
        SingleTire,
        S1 = SingleTire,
        Stacked,
        Stack = Stacked,
        S2 = Stacked,
        SequentialStack,
        S1S2 = SequentialStack,
        Adhoc,
        M1 = Adhoc,
        TireMeasurement,
        SENSOR1,
        PressureDistributionDrive,
        PressureDistributionIndividual,
        VehicleFootprint,
        RollingDiameter,
    }

    /// <summary>
    /// Where the scan data of a tire begins and how the tire lies in the device.
    /// </summary>
    public enum ETireDataOrientation
    {
        None = 0,
        BeginsInnerStanding,
        BeginsOuterStanding,
        BeginsInnerLying,
        BeginsOuterLying,
        BeginsInnerStandingFlipped,
        BeginsOuterStandingFlipped,
        BeginsInnerLyingFlipped,
        BeginsOuterLyingFlipped,
        Reversed,
        ALWAYS_OUTSIDE,
    }

    public enum ETriggerSource
    {
        Software = 0,
        Hardware = 1,
        Freerun = 2,
        Free = Freerun,
        Unknown = 3,
    }

    /// <summary>
    /// The value is the sign the encoder delta is multiplied with.
    /// </summary>
    public enum EEncoderDir
    {
        Positive = 1,
        Forward = Positive,
        Negative = -1,
    }

    [Flags]
    public enum MeasureDataFlipRotation
    {
        None = 0,
        NoFlipping = None,
        FlipHorizontal = 1,
        ReverseX = FlipHorizontal,
        FlipVertical = 2,
        ReverseY = FlipVertical,
    }

    public enum EIndexOrientation
    {
        RowFirst = 0,
        ColumnFirst = 1,
        Vertical = ColumnFirst,
    }

    public enum EIoDirection
    {
        Input,
        Output,
    }

    public enum EImageRotation
    {
        None = 0,
        Deg_90 = 90,
        _90 = Deg_90,
        Deg_180 = 180,
        _180 = Deg_180,
        Deg_270 = 270,
        _270 = Deg_270,
    }

    public enum ECameraCaptureTiming
    {
        WhileMeasuring,
        AfterMeasurement,
        Required,
    }

    public enum EDeviceNotificationType
    {
        Info,
        Warning,
        Error,
        NotificationAboutTyre,
    }

    /// <summary>
    /// The choices a device offers the user with a notification.
    /// </summary>
    public enum EDeviceDecisions
    {
        None,
        YesNo,
        RepeatOrCancel,
        StatusMessage,
        MeasurementDecision,
        RetryCancel = MeasurementDecision,
        RetryAbortIgnore,
    }

    public enum EUserDecision
    {
        None,
        Ok,
        Yes,
        No,
        Retry,
        Abort,
        Ignore,
    }

    public enum EncryptAlgorithm
    {
        Other,
        CCMP,
    }
}
