using System;

namespace LANNELIO.Devices
{
    /// <summary>
    /// Event with the informations of the input, wich has changed its value.
    /// </summary>
    /// <seealso cref="EventArgs" />
    public class UserIOEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the io information.
        /// </summary>
        /// <value>
        /// The io information.
        /// </value>
        public IOInfo IoInfo { get; }
        /// <summary>
        /// Gets a value indicating whether this <see cref="UserIOEventArgs"/> is value.
        /// </summary>
        /// <value>
        ///   <c>true</c> if value; otherwise, <c>false</c>.
        /// </value>
        public bool Value { get; }
        /// <summary>
        /// Initializes a new instance of the <see cref="UserIOEventArgs"/> class.
        /// </summary>
        /// <param name="ioInfo">The io information.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public UserIOEventArgs(IOInfo ioInfo, bool value)
        {
            // IoInfo is a struct, so the event holds its own copy of the pin details.
            IoInfo = ioInfo;
            Value = value;
        }
    }
}
