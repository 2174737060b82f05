namespace CyneRa.PelleRio.Interfaces
{
    using System.ComponentModel;
    using System.IO;

    /// <summary>
    /// Contract for a case reference that links a case number to an id and to the identifying data
    /// of a customer and vehicle.
    /// </summary>
    public interface IAwnReference : System.ComponentModel.INotifyPropertyChanged
    {
        #region Public properties

		/// <summary>
		/// The identifying fields are separate settable properties. Equality and ordering are
		/// defined by the implementation, not by this contract.
		/// </summary>
		string CustomerNumber
        {
            get;
            set;
        }

        AwnReferenceId Id
        {
            get;
            set;
        }

        string KbaNumber
        {
            get;
            set;
        }

        string LicensePlate
        {
            get;
            set;
        }

        string Order
        {
            get;
            set;
        }

        /// <summary>
        /// Read-only. It can be changed only through SetIdAndReference, so the id and the case
        /// number are always set together.
        /// </summary>
        string Reference
        {
            get;
        }

        string VehicleIdentificationNumber
        {
            get;
            set;
        }
        #endregion

        #region Public methods
        /// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>A copy of this instance.</returns>
        new object Clone();

        /// <summary>
		/// Compares this instance to a specified object and returns an indication of
		/// their relative values.
		/// </summary>
		/// <param name="pObject">An object to compare, or a null reference.</param>
        new int CompareTo(object pObject);

        /// <summary>
		/// Returns a value indicating whether the specified object is equal
		/// to this object.
		/// </summary>
		/// <param name="pObject">An object to compare, or a null reference</param>
		/// <returns>
		///  <B>true</B> if pObject is an object whose value is equal to the value
		///  of this object; otherwise, <B>false</B>.
		/// </returns>
		new bool Equals(object pObject);

        /// <summary>
		/// Returns a hash code for this object.
		/// </summary>
		/// <remarks>Extends Object</remarks>
        new int GetHashCode();

        /// <summary>
		/// Loads a reference from given stream.
		/// </summary>
		/// <param name="pStream">Input stream to read reference.</param>
		/// <exception cref="System.IO.IOException">
		/// Error while reading from the specified stream
		/// </exception>
        bool LoadFromStream(Stream pStream);

        /// <summary>
		/// Saves this reference to the given stream.
		/// </summary>
		/// <param name="pStream">Output stream to store reference.</param>
		/// <exception cref="System.IO.IOException">
		/// Error while writing to the specified stream
		/// </exception>
        void SaveToStream(Stream pStream);

        /// <summary>
		/// Sets both fields id and reference.
		/// </summary>
		/// <param name="pId">Identifier.</param>
		/// <param name="pReference">Reference case number.</param>
        void SetIdAndReference( AwnReferenceId pId , string pReference );

        /// <summary>
		/// Converts a reference to its string representation.
		/// </summary>
		/// <returns>
		/// Returns the string representation of the value of this instance (reference).
		/// </returns>
		/// <remarks>Extends Object</remarks>
        new string ToString();
        #endregion
    }
}
