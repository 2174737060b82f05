using System;

namespace LANNELIO.Devices
{
    /// <summary>
    /// Emergency events callbacks
    /// </summary>
    public class EmergencyEventArgs : EventArgs
    {
        /// <summary>
        /// Gets a value indicating whether [emergency pushed].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [emergency pushed]; otherwise, <c>false</c>.
        /// </value>
        public bool EmergencyPushed { get; }
        /// <summary>
        /// Initializes a new instance of the <see cref="EmergencyEventArgs"/> class.
        /// </summary>
        /// <param name="pushed">if set to <c>true</c> the emergency is pushed.</param>
        public EmergencyEventArgs(bool pushed)
        {
            // True means the emergency was pushed; false means it was released.
            EmergencyPushed = pushed;
        }
    }
}
