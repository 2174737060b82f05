/*
 * Defines the vehicle record as IAwnData: identification, registration dates, engine, brake,
 * weight and production details, all as read-write properties. Free-form or code-like values are
 * strings, counts and some measures are ints, and choice fields use enums such as AwnFuel,
 * AwnBrakeType and AwnTransmission. Like IAwnOrder it extends ICloneable and
 * INotifyPropertyChanged, but it declares no Clone of its own, so ICloneable.Clone returning
 * object is its copying contract.
 */
namespace CyneRa.PelleRio.Interfaces
{
    using System.ComponentModel;

    public interface IAwnVehicle :
        CyneRa.PelleRio.Interfaces.IAwnData, 
        System.ICloneable, 
        System.ComponentModel.INotifyPropertyChanged
    {
        #region Public properties.

        string BrakingSystem
        {
            get;
            set;
        }

        string Category
        {
            get;
            set;
        }

        string Color
        {
            get;
            set;
        }

        string CountryId
        {
            get;
            set;
        }

        /// <summary>
        /// DeRegistration, LastRegistration, Registration and LastVisit all use AwnDateTime, and
        /// nothing in the contract orders them against each other.
        /// </summary>
        CyneRa.PelleRio.AwnDateTime DeRegistration
        {
            get;
            set;
        }

        /// <summary>
        /// EnginePower is an int while EngineVolume is a string, so the two need different handling
        /// when read or compared.
        /// </summary>
        int EnginePower
        {
            get;
            set;
        }

        string EngineVolume
        {
            get;
            set;
        }

        int ExhaustTracts
        {
            get;
            set;
        }

        string FleetNumber
        {
            get;
            set;
        }

        CyneRa.PelleRio.AwnFuel Fuel
        {
            get;
            set;
        }

        string GearCode
        {
            get;
            set;
        }

        string GovernmentId
        {
            get;
            set;
        }

        bool HasEmissionCode
        {
            get;
            set;
        }

        string IdentificationNumber
        {
            get;
            set;
        }

        string IgnitionSystem
        {
            get;
            set;
        }

        bool Is4x4
        {
            get;
            set;
        }

        bool IsCatalytic
        {
            get;
            set;
        }

        bool IsDieselEDC
        {
            get;
            set;
        }

        /// <summary>
        /// IsRegistered is a separate flag; the interface does not derive it from Registration or
        /// DeRegistration.
        /// </summary>
        bool IsRegistered
        {
            get;
            set;
        }

        bool IsTurbo
        {
            get;
            set;
        }

        string KbaNumber
        {
            get;
            set;
        }

        string KbaNumber1
        {
            get;
            set;
        }

        CyneRa.PelleRio.AwnDateTime LastRegistration
        {
            get;
            set;
        }

        CyneRa.PelleRio.AwnDateTime LastVisit
        {
            get;
            set;
        }

        string LicensePlate
        {
            get;
            set;
        }

        string Location
        {
            get;
            set;
        }

        string Manufacturer
        {
            get;
            set;
        }

        /// <summary>
        /// MaximumTrailingLoad, PermissibleMaximumWeight, TechnicalMaximumWeight and Weight are all
        /// strings; WeightUnit further down is the only unit field, and the contract does not say
        /// which of them it covers.
        /// </summary>
        string MaximumTrailingLoad
        {
            get;
            set;
        }

        string MaxRpm
        {
            get;
            set;
        }

        string Mileage
        {
            get;
            set;
        }

        string Model
        {
            get;
            set;
        }

        string MotorCode
        {
            get;
            set;
        }

        string MotorIdentificationNumber
        {
            get;
            set;
        }

        int Noise
        {
            get;
            set;
        }

        int NoiseTestRpm
        {
            get;
            set;
        }

        int NumberOfAxles
        {
            get;
            set;
        }

        /// <summary>
        /// There are three numbered OemKey slots and three numbered OemProvider slots; nothing
        /// beyond the matching digits links a key to a provider.
        /// </summary>
        string OemKey1
        {
            get;
            set;
        }

        string OemKey2
        {
            get;
            set;
        }

        string OemKey3
        {
            get;
            set;
        }

        string OemProvider1
        {
            get;
            set;
        }

        string OemProvider2
        {
            get;
            set;
        }

        string OemProvider3
        {
            get;
            set;
        }

        /// <summary>
        /// ParkingBrake, SecondaryBrake and ServiceBrake share AwnBrakeType, but only the parking
        /// brake also has an axle (AwnAxle) and a control type (AwnBrakeControl).
        /// </summary>
        AwnBrakeType ParkingBrake
        {
            get;
            set;
        }

        AwnAxle ParkingBrakeAxle
        {
            get;
            set;
        }

        AwnBrakeControl ParkingBrakeControl
        {
            get;
            set;
        }

        string PermissibleMaximumWeight
        {
            get;
            set;
        }

        /// <summary>
        /// Production, ProductionSince and ProductionUntil are plain ints with no range or ordering
        /// set here, so a ProductionSince greater than ProductionUntil is not rejected by the
        /// contract.
        /// </summary>
        int Production
        {
            get;
            set;
        }

        int ProductionSince
        {
            get;
            set;
        }

        int ProductionUntil
        {
            get;
            set;
        }

        CyneRa.PelleRio.AwnDateTime Registration
        {
            get;
            set;
        }

        AwnBrakeType SecondaryBrake
        {
            get;
            set;
        }

        AwnBrakeType ServiceBrake
        {
            get;
            set;
        }

        string Symptom
        {
            get;
            set;
        }

        string TecDocKey
        {
            get;
            set;
        }

        string TechnicalMaximumWeight
        {
            get;
            set;
        }

        AwnTransmission Transmission
        {
            get;
            set;
        }

        string TypeKey
        {
            get;
            set;
        }

        string Tyres
        {
            get;
            set;
        }

        AwnVehicleUse Use
        {
            get;
            set;
        }

        string VerballyTypeDescription
        {
            get;
            set;
        }

        string Weight
        {
            get;
            set;
        }

        /// <summary>
        /// WeightUnit is the only unit field on the vehicle; Weight itself stays a string.
        /// </summary>
        AwnWeightUnit WeightUnit
        {
            get;
            set;
        }
        #endregion
    }
}
