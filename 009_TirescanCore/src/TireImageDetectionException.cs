using System;

namespace Tirescan.Core
{
    /// <summary>
    /// Represents an exception which is thrown during tire detection
    /// </summary>
    public abstract class TireImageDetectionException : Exception
    {
        protected TireImageDetectionException()
        {
        }

        protected TireImageDetectionException(string message) : base(message)
        {
        }

        protected TireImageDetectionException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor for the base exception.
        /// </summary>
        protected TireImageDetectionException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// Represents an exception which is thrown if no tire area in the image was found
    /// </summary>
    public class NoTireFoundInImageException : TireImageDetectionException
    {
        public NoTireFoundInImageException()
        {
        }

        public NoTireFoundInImageException(string message) : base(message)
        {
        }

        public NoTireFoundInImageException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected NoTireFoundInImageException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// Represents an exception which is thrown if a tire area in an image was found but it seems not valid because 
    /// it is too small etc.
    /// </summary>
    public class NoValidTireFoundInImageException : TireImageDetectionException
    {
        /// <summary>
        /// Returns true if the tire detection may inaccurate and no valid tire area could be detected.
        /// </summary>
        public bool IsDetectionMayInaccurate { get; set; }

        public NoValidTireFoundInImageException()
        {
        }

        public NoValidTireFoundInImageException(string message, bool isDetectionMayInaccurate) : base(message)
        {
            IsDetectionMayInaccurate = isDetectionMayInaccurate;
        }

        public NoValidTireFoundInImageException(string message, bool isDetectionMayInaccurate, Exception innerException) : base(message, innerException)
        {
            IsDetectionMayInaccurate = isDetectionMayInaccurate;
        }

        /// <summary>
        /// Unlike the standard serialization constructor, the flag is passed in directly rather
        /// than read from the serialization info.
        /// </summary>
        protected NoValidTireFoundInImageException(System.Runtime.Serialization.SerializationInfo info, bool isDetectionMayInaccurate, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            IsDetectionMayInaccurate = isDetectionMayInaccurate;
        }
    }
}
