/*
 * An exception type derived from WarningException instead of Exception. Each of its four
 * constructors passes its arguments unchanged to the matching base constructor, including the
 * serialization constructor.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace LANNELIO.Database
{
    public class ClientNotUpdateAuthorizedException : WarningException
    {
        public ClientNotUpdateAuthorizedException() : base()
        { 
        }

        public ClientNotUpdateAuthorizedException(string message) : base(message)
        {
        }

        public ClientNotUpdateAuthorizedException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ClientNotUpdateAuthorizedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
