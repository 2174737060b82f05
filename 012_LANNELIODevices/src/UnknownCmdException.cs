using System;

namespace LANNELIO.Devices
{
    /// <summary>
    /// Thrown when a command is sent, which is not defined by a protocol.
    /// </summary>
    public class UnknownCmdException : Exception
    {
        /// <summary>
        /// Command which lead to the error.
        /// </summary>
        public string Command { get; private set; }

        #region constructor
        /// <summary>
        /// Command stays null with this overload.
        /// </summary>
        public UnknownCmdException(string message) : base(message)
        { }

        /// <summary>
        /// Keeps the offending command text so callers can report or log it.
        /// </summary>
        public UnknownCmdException(string message, string command) : this(message)
        {
            this.Command = command;
        }
        #endregion
    }
}
