/*
 * A serializable AwnException subtype whose three constructors each hand their arguments to the
 * base constructor and then call RuntimeGuard.Instance.Run(), so that call runs on every
 * construction.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using CyneRa.PelleRio.Exceptions;

namespace CyneRa.AwnClient
{
    [Serializable]
    public class AwnInvalidIndexException : AwnException
    {
        /// <summary>
        /// NoInlining keeps each constructor a separate frame, rather than merged into the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnInvalidIndexException(string message) : base(message)
        {
            RuntimeGuard.Instance.Run();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnInvalidIndexException(string message, Exception innerException) : base(message, innerException)
        {
            RuntimeGuard.Instance.Run();
        }

        /// <summary>
        /// Runs when the exception is rebuilt from SerializationInfo, so deserialized instances
        /// also reach the guard call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected AwnInvalidIndexException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            RuntimeGuard.Instance.Run();
        }

        internal static bool AlwaysTrue()
        {
            return true;
        }

        internal static bool AlwaysFalse()
        {
            return false;
        }
    }
}
