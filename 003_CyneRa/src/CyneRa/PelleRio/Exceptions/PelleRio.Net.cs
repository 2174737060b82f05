/*
 * Defines a family of serializable exception types that share AwnException as their common base,
 * so a handler catching AwnException receives any of the more specific errors declared here. Each
 * type passes its arguments straight to the base constructors; the only added logic is that some
 * constructors build the message from a numeric value or a prefix. Every constructor is marked
 * NoInlining, which keeps each one as a separate frame in stack traces. A small standalone class
 * with an empty constructor follows the namespace and does not take part in the hierarchy.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Runtime.Versioning;
using CyneRa.PelleRio.Exceptions;
namespace CyneRa.PelleRio.Exceptions
{
	/// <summary>
	/// Common base for every exception type in this namespace; it adds no fields, so Message and
	/// InnerException come from System.Exception.
	/// </summary>
	[Serializable]
	public class AwnException : Exception
	{
		/// <summary>
		/// With no argument, Message falls back to the default text that System.Exception supplies.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnException()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnException(string e) : base(e)
		{
		}

		/// <summary>
		/// The second argument becomes InnerException, keeping the underlying failure reachable for
		/// logging or unwrapping.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnException(string e, Exception r) : base(e, r)
		{
		}

		/// <summary>
		/// Protected serialization constructor that lets a formatter rebuild the exception from
		/// SerializationInfo; each derived type repeats this pattern so deserialization works for
		/// the exact subtype.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected AwnException(SerializationInfo e, StreamingContext r) : base(e, r)
		{
		}
	}
	/// <summary>
	/// Has no parameterless or numeric constructor, so a caller must always supply the message text
	/// itself.
	/// </summary>
	[Serializable]
	public class AwnIllegalBlobSizeException : AwnException
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnIllegalBlobSizeException(string e) : base(e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnIllegalBlobSizeException(string e, Exception r) : base(e, r)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected AwnIllegalBlobSizeException(SerializationInfo e, StreamingContext r) : base(e, r)
		{
		}
	}
	[Serializable]
	public class AwnIllegalDataSizeException : AwnException
	{
		/// <summary>
		/// The size is appended with string concatenation; for example, a size of -1 gives the
		/// message "Illegal data size: -1".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnIllegalDataSizeException(int size) : base("Illegal data size: " + size)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnIllegalDataSizeException(string e) : base(e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnIllegalDataSizeException(string e, Exception r) : base(e, r)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected AwnIllegalDataSizeException(SerializationInfo e, StreamingContext r) : base(e, r)
		{
		}
	}
	[Serializable]
	public class AwnIllegalDataTypeException : AwnException
	{
		/// <summary>
		/// The char is cast to int before concatenation, so the message shows its numeric code
		/// rather than the character; for example, 'A' gives "Illegal data type: 65", which stays
		/// readable even for control characters.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnIllegalDataTypeException(char type) : base("Illegal data type: " + (int)type)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnIllegalDataTypeException(string e) : base(e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnIllegalDataTypeException(string e, Exception r) : base(e, r)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected AwnIllegalDataTypeException(SerializationInfo e, StreamingContext r) : base(e, r)
		{
		}
	}
	[Serializable]
	public class AwnIllegalDateTimeException : AwnException
	{
		/// <summary>
		/// Both constructors require the text and a cause, and the text is always prefixed; for
		/// example, "2024-13-01" becomes "Illegal date and time: 2024-13-01", with the second
		/// argument kept as InnerException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnIllegalDateTimeException(string e, Exception r) : base("Illegal date and time: " + e, r)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected AwnIllegalDateTimeException(SerializationInfo e, StreamingContext r) : base(e, r)
		{
		}
	}
	[Serializable]
	public class AwnIllegalHeaderException : AwnException
	{
		/// <summary>
		/// Same numeric rendering as the data-type case: the id character appears as its integer
		/// code after "Illegal header id: ".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnIllegalHeaderException(char id) : base("Illegal header id: " + (int)id)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnIllegalHeaderException(string e) : base(e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnIllegalHeaderException(string e, Exception r) : base(e, r)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected AwnIllegalHeaderException(SerializationInfo e, StreamingContext r) : base(e, r)
		{
		}
	}
	[Serializable]
	public class AwnIllegalNumberException : AwnException
	{
		/// <summary>
		/// The integer is concatenated as-is, so 0 gives "Illegal number: 0".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnIllegalNumberException(int number) : base("Illegal number: " + number)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnIllegalNumberException(string e) : base(e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnIllegalNumberException(string e, Exception r) : base(e, r)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected AwnIllegalNumberException(SerializationInfo e, StreamingContext r) : base(e, r)
		{
		}
	}
	[Serializable]
	public class AwnIllegalOperationException : AwnException
	{
		/// <summary>
		/// The operation character is shown as its integer code, matching the other char-based
		/// constructors here.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnIllegalOperationException(char operation) : base("Illegal operation: " + (int)operation)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnIllegalOperationException(string e) : base(e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnIllegalOperationException(string e, Exception r) : base(e, r)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected AwnIllegalOperationException(SerializationInfo e, StreamingContext r) : base(e, r)
		{
		}
	}
	/// <summary>
	/// Offers only message-based constructors, so every instance carries caller-written text.
	/// </summary>
	[Serializable]
	public class AwnIllegalOrderStateException : AwnException
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnIllegalOrderStateException(string e) : base(e)
		{
		}

		/// <summary>
		/// Passing null for the inner exception gives the same result as having no cause.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnIllegalOrderStateException(string e, Exception r) : base(e, r)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected AwnIllegalOrderStateException(SerializationInfo e, StreamingContext r) : base(e, r)
		{
		}
	}
	[Serializable]
	public class AwnIllegalQueryException : AwnException
	{
		/// <summary>
		/// One of only three types here with a parameterless constructor, so it can be thrown
		/// without any message.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnIllegalQueryException()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnIllegalQueryException(string e) : base(e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnIllegalQueryException(string e, Exception r) : base(e, r)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected AwnIllegalQueryException(SerializationInfo e, StreamingContext r) : base(e, r)
		{
		}
	}
	[Serializable]
	public class AwnIllegalRefException : AwnException
	{
		/// <summary>
		/// The reference id character is rendered as its integer code after "Illegal reference id:
		/// ".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnIllegalRefException(char id) : base("Illegal reference id: " + (int)id)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnIllegalRefException(string e) : base(e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnIllegalRefException(string e, Exception r) : base(e, r)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected AwnIllegalRefException(SerializationInfo e, StreamingContext r) : base(e, r)
		{
		}
	}
	[Serializable]
	public class AwnIllegalServiceException : AwnException
	{
		/// <summary>
		/// Message-only type; it adds no formatting of its own.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnIllegalServiceException(string e) : base(e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnIllegalServiceException(string e, Exception r) : base(e, r)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected AwnIllegalServiceException(SerializationInfo e, StreamingContext r) : base(e, r)
		{
		}
	}
	[Serializable]
	public class AwnNotActiveException : AwnException
	{
		/// <summary>
		/// Can be thrown with no message, like the base and the query exception.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnNotActiveException()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnNotActiveException(string e) : base(e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnNotActiveException(string e, Exception r) : base(e, r)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected AwnNotActiveException(SerializationInfo e, StreamingContext r) : base(e, r)
		{
		}
	}
}
/// <summary>
/// Not an exception and not serializable; it holds no state, and its only member is an empty
/// constructor.
/// </summary>
internal class ILLicenseModule
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public ILLicenseModule()
	{
	}
}
