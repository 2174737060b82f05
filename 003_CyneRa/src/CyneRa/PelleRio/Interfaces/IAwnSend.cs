namespace CyneRa.PelleRio.Interfaces
{
    using System.ComponentModel;

    /// <summary>
    /// Contract for one transfer unit on the network: an operation, an optional reference and an
    /// optional data payload.
    /// </summary>
    public interface IAwnSend : CyneRa.PelleRio.Interfaces.IAwnObject, System.ComponentModel.INotifyPropertyChanged
    {
        #region Public methods.
        /// <summary>
        /// Declared here instead of inheriting IDisposable, so using blocks need a cast to
        /// IDisposable.
        /// </summary>
        void Dispose();
        #endregion

        #region Public properties.
        CyneRa.PelleRio.Interfaces.IAwnReference Reference
        {
            get;
            set;
        }

        CyneRa.PelleRio.Interfaces.IAwnData Data
        {
            get;
            set;
        }

        CyneRa.PelleRio.AwnOperation Operation
        {
            get;
            set;
        }

        /// <summary>
        /// Pos and Result are settable so that the transport can record progress and outcome on the
        /// object itself.
        /// </summary>
        int Pos
        {
            get;
            set;
        }

        string Result
        {
            get;
            set;
        }

        /// <summary>
        /// Read-only, because the length is derived from the payload rather than assigned.
        /// </summary>
        int DataLength
        {
            get;
        }
        #endregion

        #region Methods
        /// <summary>
		/// Compares this instance to a specified object and returns an indication of their relative values.
		/// </summary>
		/// <param name="pObject">
		/// A <see cref="System.Object"/> (a <see cref="CyneRa.PelleRio.Interfaces.IAwnSend"/> instance or null)
		/// to compare with this instance.
		/// </param>
		/// <returns>
		/// Returns a <see cref="System.Int32"/> value that indicates whether this
		/// instance is less than, equal to, or greater than pObject.
		/// </returns>
		int CompareTo(object pObject);

        /// <summary>
		/// Returns a hash code for this object.
		/// </summary>
		/// <returns>A <see cref="System.Int32"/> that is the hash code 
		/// for this <see cref="CyneRa.PelleRio.Interfaces.IAwnSend"/>.</returns>
		int GetHashCode();

        /// <summary>
		/// Determines whether the specified <see cref="System.Object"/> is equal
		/// to the current <see cref="CyneRa.PelleRio.Interfaces.IAwnSend"/> and returns the
		/// result.
		/// </summary>
		/// <param name="pObject">The <see cref="System.Object"/> to compare with the 
		/// current <see cref="CyneRa.PelleRio.Interfaces.IAwnSend"/>.</param>
		/// <returns>
		/// A <see cref="System.Boolean"/> that is <c>True</c> if the specified 
		/// object is equal to the current <see cref="CyneRa.PelleRio.Interfaces.IAwnSend"/>; 
		/// otherwise <c>False</c>.
		/// </returns>
		bool Equals(object pObject);
        #endregion
    }
}
