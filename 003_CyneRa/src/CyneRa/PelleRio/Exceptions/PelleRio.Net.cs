using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Runtime.Versioning;
using CyneRa.PelleRio.Exceptions;
namespace CyneRa.PelleRio.Exceptions
{
	/// <summary>
	/// Root of the library's error types, so one catch of AwnException covers every type below.
	/// Every type here carries [Serializable], so an instance can cross a remoting or AppDomain
	/// boundary with its message and inner exception.
	/// </summary>
	[Serializable]
	public class AwnException : Exception
	{
		/// <summary>
		/// NoInlining keeps each constructor as its own stack frame, so it shows up in stack traces
		/// under its own name.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnException()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnException(string e) : base(e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnException(string e, Exception r) : base(e, r)
		{
		}

		/// <summary>
		/// The runtime calls this constructor when it deserializes an instance. Without it, a
		/// serialized instance cannot be read back. Subclasses chain to it, so it must stay
		/// protected or wider.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected AwnException(SerializationInfo e, StreamingContext r) : base(e, r)
		{
		}
	}
	/// <summary>
	/// The subclasses declare no parameterless constructor, so a message is always required.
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
		/// This type has no public constructor. Only a derived class or deserialization can create
		/// an instance.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected AwnIllegalDateTimeException(SerializationInfo e, StreamingContext r) : base(e, r)
		{
		}
	}
	[Serializable]
	public class AwnIllegalHeaderException : AwnException
	{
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
	[Serializable]
	public class AwnIllegalOrderStateException : AwnException
	{
		/// <summary>
		/// This is the only public constructor here, so a caller must pass both a message and an
		/// inner exception. Passing null for the inner exception gives the same result as having no
		/// cause.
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
		/// As with the order-state error, callers must use the form that takes a message and an
		/// inner exception.
		/// </summary>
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
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnNotActiveException(string e) : base(e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnNotActiveException(string e, Exception r) : base(e, r)
		{
		}

		/// <summary>
		/// Any new subclass needs its own constructor of this shape. Otherwise it deserializes
		/// through a base type, or fails to deserialize at all.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected AwnNotActiveException(SerializationInfo e, StreamingContext r) : base(e, r)
		{
		}
	}
}
internal class ILLicenseModule
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public ILLicenseModule()
	{
	}
}
