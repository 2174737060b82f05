/*
 * Defines an AwnException subtype that can be built from a message alone, from a message plus an
 * inner exception, or through serialization.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;
using CyneRa.PelleRio.Exceptions;
namespace CyneRa.AwnClient
{
    [Serializable]
    public class AwnWrongStateException : AwnException
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnWrongStateException(string strMessage)
            : base(strMessage)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnWrongStateException(string strMessage, Exception inenrEx)
            : base(strMessage, inenrEx)
        {

        }
        /// <summary>
        /// This protected constructor lets the Serializable type be rebuilt from SerializationInfo
        /// during deserialization.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]protected AwnWrongStateException(
                     SerializationInfo info,
                    StreamingContext context) : base(info, context)
        {
        }
    }
}
