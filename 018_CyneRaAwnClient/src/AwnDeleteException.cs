/*
 * Exception type for delete operations, deriving from AwnException so callers can catch either the
 * specific or the general type; each constructor does nothing beyond calling the matching base
 * constructor.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using CyneRa.PelleRio.Exceptions;

namespace CyneRa.AwnClient
{
    [Serializable]
    public class AwnDeleteException : AwnException
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnDeleteException()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnDeleteException(string message)
            : base(message)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnDeleteException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor for a [Serializable] exception, letting the type be rebuilt
        /// from SerializationInfo.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected AwnDeleteException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
