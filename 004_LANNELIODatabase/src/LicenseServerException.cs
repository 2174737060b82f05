/*
 * An exception that carries a numeric ErrorCode alongside the message. Constructors that take no
 * code leave it at its default.
 */
using System.Runtime.Serialization;

namespace LANNELIO.Database
{
    public class LicenseServerException : Exception
    {
        /// <summary>
        /// -1 means no code was given; only the two constructors that take errorCode set it.
        /// </summary>
        public int ErrorCode { get; set; } = -1;

        public LicenseServerException() : base()
        {
        }

        public LicenseServerException(string message) : base(message)
        {
        }

        public LicenseServerException(string message, int errorCode)
            : base(message)
        {
            this.ErrorCode = errorCode;
        }

        public LicenseServerException(string message, int errorCode, Exception innerException) : base(message,innerException)
        {
            this.ErrorCode = errorCode;
        }

        protected LicenseServerException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
