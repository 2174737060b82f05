namespace LANNELIO;

/// <summary>
/// Where the tire is positioned on the vehicle.
/// </summary>
public enum EVehicleSegment
{
    /// <summary>
    /// Unknown position on vehicle.
    /// </summary>
    Default,

    /// <summary>
    /// The spare tire.
    /// </summary>
    SPARE_TIRE,

    /// <summary>
    /// On the tractor - Front(steer) axle.
    /// </summary>
    TractorFront,

    /// <summary>
    /// On the tractor - the Drive axle
    /// </summary>
    TractorDrive,

    /// <summary>
    /// On the tractor - Trusting axle
    /// </summary>
    Trusting,

    /// <summary>
    /// On the tractor - Dual Drive axle.
    /// ALSO  - For 2 tractors (this option is not available) with 1 tractor with 2 drive axles
    /// </summary>
    TractorDualDrive,

    /// <summary>
    /// *Semitrailer (SINGLE TRAILER) -- Non Tractor axles -- NOT USED BY GENERIC LOADER UP TO THIS POINT. 
    /// </summary>
    Semitrailer,

    /// <summary>
    /// *1st trailer (type A dolly) *MULTI TRAILER, 2 TRAILERS
    /// </summary>
    Trailer_1,

    /// <summary>
    /// *2nd trailer (type A dolly) *MULTI TRAILER, 2 TRAILERS
    /// </summary>
    Trailer_2,

    /// <summary>
    /// *1st (type B dolly) * MULTI TRAILERS, 3 TRAILERS
    /// </summary>
    TrailerFront_1,

    /// <summary>
    /// *1st trailer rear (type B) *MULTI TRAILER, 3 TRAILERS
    /// </summary>
    TrailerRear_1,

    /// <summary>
    /// *2nd trailer (type B) * MULTI TRAILER, 3 TRAILERS
    /// </summary>
    TrailerFront_2,

    /// <summary>
    /// *2nd trailer rear (type B) *MULTI TRAILER, 3 TRAILERS
    /// </summary>
    TrailerRear_2,

    /// <summary>
    /// *3rd trailer (type B) *MULTI TRAILER, 3 TRAILERS
    /// </summary>
    TrailerFront_3,

    /// <summary>
    /// *3rd trailer rear (type B) *MULTI TRAILER
    /// </summary>
    TrailerRear_3,

    /// <summary>
    /// Use the value of EVehicleSegment.Semitrailer instead.
    /// This is only for "TrailerFront" since the enum needs to be unique values.
    /// </summary>
    TrailerFront = Semitrailer,

    /// <summary>
    /// Use the value of EVehicleSegment.TrailerRear_1 instead.
    /// This is only for "TrailerRear" since the enum needs to be unique values.
    /// </summary>
    TrailerRear = TrailerRear_1,

    /// <summary>
    /// When on a towbar that has 2 tires
    /// </summary>
    TrailerTowbar_1 = TrailerRear_3 + 1,

    /// <summary>
    /// When on a towbar that has 2 tires
    /// </summary>
    TrailerTowbar_2,

    // Other spellings that callers use for the segments above.
    None = Default, Unknown = Default,
    Vehicle = TractorFront, Front = TractorFront, RealVehicleFront = TractorFront, SingleVehicle = TractorFront,
    Rear = TractorDrive, RealVehicleRear = TractorDrive,
    Tag = Trusting,
    Trailer = Semitrailer, SingleTrailer = Semitrailer,
    Dolly = Trailer_1,
}
