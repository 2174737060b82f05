/*
 * Defines the contract for an order record that travels as IAwnData, combining customer contact
 * details, vehicle identification, planned and actual scheduling, and amounts in one flat set of
 * properties. Nearly every member is a read-write property; only IsOrderFinished and
 * IsOrderStarted are get-only, so their values come from the implementing class rather than from
 * callers. Dates use AwnDateTime rather than System.DateTime, and most identifiers, mileage
 * included, are plain strings. Because it also extends ICloneable and INotifyPropertyChanged, an
 * implementation must provide copying and a PropertyChanged event alongside the data.
 */
namespace CyneRa.PelleRio.Interfaces
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Implementing IAwnData lets an order be used wherever IAwnData is expected, such as the Data
    /// property of IAwnSend.
    /// </summary>
    public interface IAwnOrder : CyneRa.PelleRio.Interfaces.IAwnData, System.ICloneable, INotifyPropertyChanged
    {
        #region Public properties

        double ActualAmount
        {
            get;
            set;
        }

        /// <summary>
        /// There is a single AmountUnit for both ActualAmount and NominalAmount, so the two doubles
        /// share whatever unit this property holds; changing it affects how both numbers are read.
        /// </summary>
        CyneRa.PelleRio.AwnAmountUnit AmountUnit
        {
            get;
            set;
        }

        string CustomerAddress
        {
            get;
            set;
        }

        string CustomerCity
        {
            get;
            set;
        }

        string CustomerComment
        {
            get;
            set;
        }

        string CustomerCompany
        {
            get;
            set;
        }

        string CustomerEmail
        {
            get;
            set;
        }

        string CustomerFax
        {
            get;
            set;
        }

        string CustomerFirstName
        {
            get;
            set;
        }

        string CustomerLastName
        {
            get;
            set;
        }

        string CustomerMobilePhone
        {
            get;
            set;
        }

        string CustomerNumber
        {
            get;
            set;
        }

        string CustomerSocialAccount
        {
            get;
            set;
        }

        string CustomerSocialProvider
        {
            get;
            set;
        }

        string CustomerState
        {
            get;
            set;
        }

        string CustomerTel
        {
            get;
            set;
        }

        string CustomerTelOffice
        {
            get;
            set;
        }

        string CustomerTitle
        {
            get;
            set;
        }

        string CustomerVoIPAccount
        {
            get;
            set;
        }

        string CustomerVoIPProvider
        {
            get;
            set;
        }

        string CustomerZip
        {
            get;
            set;
        }

        string ExpertiseNumber
        {
            get;
            set;
        }

        string GeneralUserId
        {
            get;
            set;
        }

        /// <summary>
        /// Get-only, so nothing can mark an order started or finished through this interface; the
        /// implementing class decides the value.
        /// </summary>
        bool IsOrderFinished
        {
            get;
        }

        bool IsOrderStarted
        {
            get;
        }

        string ItemNumber
        {
            get;
            set;
        }

        string MotorVehicleExpert
        {
            get;
            set;
        }

        CyneRa.PelleRio.AwnDateTime NextInspection
        {
            get;
            set;
        }

        double NominalAmount
        {
            get;
            set;
        }

        string OrderComment
        {
            get;
            set;
        }

        string OrderDId
        {
            get;
            set;
        }

        /// <summary>
        /// The Planned properties (DLoc, End, Group, Start, Worker, WorkerCode) are mirrored
        /// one-for-one by the Real properties below; when adding a field to one set, keep the other
        /// in step.
        /// </summary>
        string OrderPlannedDLoc
        {
            get;
            set;
        }

        /// <summary>
        /// OrderPlannedStart and OrderPlannedEnd are independent properties, and nothing in this
        /// contract requires the end to fall after the start; the same holds for the Real pair.
        /// </summary>
        CyneRa.PelleRio.AwnDateTime OrderPlannedEnd
        {
            get;
            set;
        }

        string OrderPlannedGroup
        {
            get;
            set;
        }

        CyneRa.PelleRio.AwnDateTime OrderPlannedStart
        {
            get;
            set;
        }

        string OrderPlannedWorker
        {
            get;
            set;
        }

        string OrderPlannedWorkerCode
        {
            get;
            set;
        }

        string OrderRealDLoc
        {
            get;
            set;
        }

        CyneRa.PelleRio.AwnDateTime OrderRealEnd
        {
            get;
            set;
        }

        string OrderRealGroup
        {
            get;
            set;
        }

        CyneRa.PelleRio.AwnDateTime OrderRealStart
        {
            get;
            set;
        }

        string OrderRealWorker
        {
            get;
            set;
        }

        string OrderRealWorkerCode
        {
            get;
            set;
        }

        string OrderSecurityToken
        {
            get;
            set;
        }

        /// <summary>
        /// OrderState is settable on its own, and this interface does not tie it to IsOrderStarted
        /// or IsOrderFinished.
        /// </summary>
        CyneRa.PelleRio.AwnOrderState OrderState
        {
            get;
            set;
        }

        string OrderText
        {
            get;
            set;
        }

        bool Permission
        {
            get;
            set;
        }

        CyneRa.PelleRio.AwnResult ResultCode
        {
            get;
            set;
        }

        /// <summary>
        /// From here on the properties carry a Vehicle prefix and repeat names found on IAwnVehicle
        /// (Category, CountryId, KbaNumber, LicensePlate, Mileage, TypeKey and others); the order
        /// holds these values as its own properties, and no IAwnVehicle member appears on this
        /// interface.
        /// </summary>
        string VehicleCategory
        {
            get;
            set;
        }

        string VehicleCountryId
        {
            get;
            set;
        }

        string VehicleCustomerNumber
        {
            get;
            set;
        }

        string VehicleDBNumber
        {
            get;
            set;
        }

        string VehicleIdentificationNumber
        {
            get;
            set;
        }

        string VehicleKbaNumber
        {
            get;
            set;
        }

        string VehicleKbaNumber1
        {
            get;
            set;
        }

        CyneRa.PelleRio.AwnDateTime VehicleLastVisit
        {
            get;
            set;
        }

        string VehicleLicensePlate
        {
            get;
            set;
        }

        string VehicleLocation
        {
            get;
            set;
        }

        string VehicleManufacturer
        {
            get;
            set;
        }

        /// <summary>
        /// Mileage is a string here and in IAwnVehicle, so any numeric comparison needs parsing by
        /// the caller.
        /// </summary>
        string VehicleMileage
        {
            get;
            set;
        }

        string VehicleModel
        {
            get;
            set;
        }

        string VehicleGovernmentId
        {
            get;
            set;
        }

        string VehicleTecDocKey
        {
            get;
            set;
        }

        string VehicleTypeKey
        {
            get;
            set;
        }
        #endregion

        #region Public methods.

        /// <summary>
        /// Clone returns object, matching ICloneable.Clone; one public Clone method in the
        /// implementing class satisfies both declarations, and callers cast the result back to
        /// IAwnOrder to use it as an order.
        /// </summary>
        object Clone();
        #endregion
    }
}
