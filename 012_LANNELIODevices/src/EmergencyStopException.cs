using System;
using System.Runtime.Serialization;

namespace LANNELIO.Devices
{
    /// <summary>
    /// The exception that is thrown when the user hit the emergency stop button during any execution.
    /// </summary>
    public class EmergencyStopException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EmergencyStopException"/> class with a default error message.
        /// </summary>
        public EmergencyStopException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EmergencyStopException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public EmergencyStopException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EmergencyStopException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public EmergencyStopException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EmergencyStopException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
        protected EmergencyStopException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
