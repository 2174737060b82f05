/*
 * A subtype of the license server exception. Its constructors forward message, error code and
 * inner exception to the base; the parameterless one leaves ErrorCode at the base default of -1.
 */
using System.Runtime.Serialization;

namespace LANNELIO.Database
{
    public class LicenseServerConnectionException : LicenseServerException
    {
        public LicenseServerConnectionException() : base()
        {
        }

        public LicenseServerConnectionException(string message, int errorCode)
            : base(message, errorCode)
        {
        }

        public LicenseServerConnectionException(string message, int errorCode, Exception innerException) : base(message,errorCode, innerException)
        {
        }

        protected LicenseServerConnectionException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
