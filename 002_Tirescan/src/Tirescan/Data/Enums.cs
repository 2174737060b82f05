namespace Tirescan.Data
{
    /// <summary>
    /// Rating levels, ordered by severity: a higher value is a worse rating (TireRating takes the
    /// highest level of all its ratings). Other spellings used by callers are aliases.
    /// </summary>
    public enum ERatingLevel
    {
        /// <summary>Not rated at all, e.g. no braking distance could be computed.</summary>
        Missing = -1,
        Unknown = 0,
        Info,
        Perfect,
        Ok,
        SoftCritical,
        Marginal,
        Critical,
        BackgroundCalculation,

        Undefined = Unknown,
        Unset = Unknown,
        NotRated = Unknown,
        None = Unknown,
        Information = Info,
        Level0 = Perfect,
        Passed = Ok,
        Good = Ok,
        Satisfactory = Ok,
        BetweenLimit = Ok,
        Warning = Marginal,
        GeneralWarning = Marginal,
        OkMarginAbove = Marginal,
        Error = Critical,
        Bad = Critical,
        GeneralCheck = Critical,
        CriticalMarginAbove = Critical,
    }

    /// <summary>
    /// Tire season; stored as integer in project files and parameter sets (-1 = none).
    /// </summary>
    public enum ETireSeasons
    {
        None = -1,
        Summer = 0,
        Winter = 1,
        AllSeason = 2,

        Unknown = None,
        Undefined = None,
        UNDEFINED = None,
        NotDefined = None,
        NOT_RECOGNIZED = None,
        UnknownSeason = None,
        Invalid = None,
        INVALID = None,
        SUMMER = Summer,
        SummerTire = Summer,
        WINTER = Winter,
        WinterTire = Winter,
        ALLSEASON = AllSeason,
        ALL_SEASON = AllSeason,
        AllSeasonTire = AllSeason,
        All = AllSeason,
        AllWeather = AllSeason,
        SummerAndWinter = AllSeason,
    }

    /// <summary>
    /// Whether a measurement shows the inner or the outer side of a tire.
    /// </summary>
    public enum EInnerOuterPos
    {
        Unknown = 0,
        Inner = 1,
        Outer = 2,

        NotDefined = Unknown,
        Undefined = Unknown,
        Unspecified = Unknown,
        None = Unknown,
        InnerSide = Inner,
        OuterSide = Outer,
    }

    /// <summary>
    /// The five tread sectors across a tire, from the inner to the outer shoulder.
    /// </summary>
    public enum ETireSectors
    {
        InnerShoulder = 1,
        InnerTread = 2,
        CenterTread = 3,
        OuterTread = 4,
        OuterShoulder = 5,

        Sector1 = InnerShoulder,
        Sector2 = InnerTread,
        Sector3 = CenterTread,
        Sector4 = OuterTread,
        Sector5 = OuterShoulder,
        ShoulderInner = InnerShoulder,
        TreadInner = InnerTread,
        TreadCenter = CenterTread,
        TreadOuter = OuterTread,
        ShoulderOuter = OuterShoulder,
        InnerSholderSector = InnerShoulder,
        InnerTreadSector = InnerTread,
        CenterTreadSector = CenterTread,
        OuterTreadSector = OuterTread,
        OuterSholderSector = OuterShoulder,
        SectorA = InnerShoulder,
        SectorD = OuterShoulder,
        Center = CenterTread,
        SCHULTER_RECHTS = InnerShoulder,
        SCHULTER_LINKS = OuterShoulder,
    }

    /// <summary>
    /// How the Z value of a <see cref="DataPoint"/> is found: kept as given (None), read from the
    /// map surface, or read from the envelope.
    /// </summary>
    public enum EPinType
    {
        None = 0,
        Surface = 1,
        Envelope = 2,

        OriginalPoint = None,
        DataPoint = Surface,
        Red = Surface,
        OrthogonalPoint = Envelope,
    }

    /// <summary>
    /// Corner of a map where y = 0 lies.
    /// </summary>
    public enum OriginLocation
    {
        TopLeft,
        BottomLeft,
    }

    public enum EAxis
    {
        X,
        Y,
        Z,

        Base1 = X,
    }

    /// <summary>
    /// Wear pattern of a tire. Negative values mean that no pattern was determined.
    /// </summary>
    public enum EWearPattern
    {
        NotSet = -1,
        Normal = 0,
        OuterEdge = 1,
        InnerEdge = 2,
        Center = 3,
        Both = 4,

        Unset = NotSet,
        Undefined = NotSet,
        Unknown = NotSet,
        None = Normal,
        Regular = Normal,
        Outer = OuterEdge,
        WornOuterShoulder = OuterEdge,
        FeatheredO = OuterEdge,
        Inner = InnerEdge,
        WornInnerShoulder = InnerEdge,
        FeatheredI = InnerEdge,
        Middle = Center,
        WornCenter = Center,
        RibbedO = Center,
        Total = Both,
        Edge = Both,
        WornBothShoulder = Both,
        RibbedU = Both,
    }

    /// <summary>
    /// How a result was obtained; stored as integer.
    /// </summary>
    public enum ECalcType
    {
        Auto = 0,
        Manually = 1,

        Automatically = Auto,
        Automatic = Auto,
        Measured = Auto,
        Direct = Auto,
        Manual = Manually,
        ManualyResult = Manually,
    }

    public enum ERimType
    {
        NotSpecified = 0,
        RimLess,
        Steel,
        Aluminum,
        SteelWithHubcap,
        AluminumWithHubcap,
        AluminumWithCenterCap,
        TRUCK_FLANGE_DISC,
        TRUCK_FLANGE_SPOKE,
        TRUCK_DOUBLE_FLANGE_DISC,
        TRUCK_DOUBLE_FLANGE_SPOKE,

        Unknown = NotSpecified,
        Undefined = NotSpecified,
        NO_INFO = NotSpecified,
        WHEEL_STEEL = Steel,
        WHEEL_ALUMINUM = Aluminum,
    }

    /// <summary>
    /// Tire pressure monitoring (RDKS/TPMS) state of a tire.
    /// </summary>
    public enum ERdksStatus
    {
        Unset = 0,
        NoRdks,
        RdksOk,
        RdksNotOk,

        Unknown = Unset,
        Undefined = Unset,
        NotApplicable = Unset,
        NotInstalled = NoRdks,
        Okay = RdksOk,
        Replace = RdksNotOk,
    }

    /// <summary>
    /// Measurement state of a map; Pending maps wait in the scan sequence. Stored as integer.
    /// </summary>
    public enum EMeasurementStatus
    {
        Pending = 0,
        Measured,
        Skipped,
        Failed,
        RdksError,
        TireNotInTreshold,

        WaitForMeasure = Pending,
        NotMeasured = Pending,
        NoMeasurement = Pending,
        SimulatedOrUnmeasured = Pending,
        Empty = Pending,
        Unknown = Pending,
        Completed = Measured,
        MeasurementCompleted = Measured,
        Done = Measured,
        Full = Measured,
        Passed = Measured,
        OK = Measured,
        Okay2D = Measured,
        Skip = Skipped,
        IgnoreMeasurement = Skipped,
        MEASURING_ABORTED_BY_USER = Skipped,
    }

    public enum ERoundType
    {
        Normal,
        Half,
        Ceiling,

        round = Normal,
        HalfSteps = Half,
        halfSteps = Half,
    }

    [Flags]
    public enum EMixedTireSetupDetermination
    {
        None = 0,
        BySeason = 1,
        ByTireSizes = 2,
        ByTireModels = 4,
        ByTreadWidth = 8,
        All = BySeason | ByTireSizes | ByTireModels | ByTreadWidth,

        ByTireSize = ByTireSizes,
        ByTireModel = ByTireModels,
    }

    /// <summary>
    /// Tire order of <see cref="TireMapProject.GetByDirection"/>: axle by axle from the front,
    /// right before left.
    /// </summary>
    public enum EOrderDirection
    {
        RightToLeft,

        FrontToBack = RightToLeft,
    }

    public enum ESequenceDirection
    {
        Unsorted = 0,
        Clockwise,
        Counterclockwise,
        SideToSide,
        AxleWise,

        Left_Right = SideToSide,
    }

    public enum ESequenceStartLocation
    {
        None = 0,
        FrontLeft,
        FrontRight,
        RearLeft,
        RearRight,

        FrontLeftTire = FrontLeft,
        LeftFrontTire = FrontLeft,
        FrontRightTire = FrontRight,
        RearLeftTire = RearLeft,
        RearRightTire = RearRight,
    }

    /// <summary>
    /// Which tire of a twin is scanned first.
    /// </summary>
    public enum ETwinPriority
    {
        InnerFirst = 0,
        OuterFirst,

        Single = InnerFirst,
        Inner = InnerFirst,
        Outer = OuterFirst,
    }

    public enum ECustomVehicleType
    {
    }
}
