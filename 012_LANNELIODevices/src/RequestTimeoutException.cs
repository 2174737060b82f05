using System;
using System.Runtime.Serialization;

namespace LANNELIO.Devices
{
    /// <summary>
    /// The exception that is thrown when the response time of a request exceeds.
    /// </summary>
    public class RequestTimeoutException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestTimeoutException"/> class with a default error message.
        /// </summary>
        public RequestTimeoutException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RequestTimeoutException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public RequestTimeoutException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RequestTimeoutException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public RequestTimeoutException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RequestTimeoutException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
        protected RequestTimeoutException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
