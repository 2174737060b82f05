/*
 * A plain exception type with four constructors: no arguments, a message, a message with an inner
 * exception, and the serialization constructor, each passing straight to Exception.
 */
using System.Runtime.Serialization;

namespace LANNELIO.Database
{
    public class UpdateCheckFailedException : Exception
    {
        public UpdateCheckFailedException() : base()
        { 
        }

        public UpdateCheckFailedException(string message) : base(message)
        {
        }

        public UpdateCheckFailedException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected UpdateCheckFailedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
