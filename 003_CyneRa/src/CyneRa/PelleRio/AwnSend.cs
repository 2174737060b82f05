#region Using Directives

using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;

using CyneRa.PelleRio.Exceptions;
using CyneRa.PelleRio.Interfaces;

#endregion

namespace CyneRa.PelleRio
{
	public sealed partial class AwnSend : AwnObject,
		IDisposable,
		IAwnSend,
		IComparable
	{
		#region private fields

		private readonly byte[] _dataType;
		private readonly byte[] _operation;
		private readonly byte[] _pos;
		private readonly byte[] _result;
		private readonly byte[] _dataLength;
		private IAwnData _data;
		private bool _disposed;
		private AwnReference _reference;

		#endregion

		#region public properties

		public IAwnReference Reference
		{
			[MethodImpl(MethodImplOptions.NoInlining)] //Can be called by explicit reference (.dll used by other apps).
			get
			{
				return _reference;
			}
			[MethodImpl(MethodImplOptions.NoInlining)] //Can be called by explicit reference (.dll used by other apps).
			set
			{
				// A null reference is replaced by an empty AwnReference so that later calls on
				// _reference need no null checks.
				if (value != null)
					_reference = value as AwnReference;

				else
				{
					_reference = new AwnReference();
				}

				OnPropertyChanged("Reference");
			}
		}

		public IAwnData Data
		{
			[MethodImpl(MethodImplOptions.NoInlining)] //Can be called by explicit reference (.dll used by other apps).
			get
			{
				return _data;
			}
			[MethodImpl(MethodImplOptions.NoInlining)] //Can be called by explicit reference (.dll used by other apps).
			set
			{
				// A null payload becomes an empty AwnData so DataLength and Dispose always have an
				// object to use.
				if (value != null)
					_data = value as AwnData;

				else
					_data = new AwnData();

				// An AwnMemory payload is also marked as File, so only plain AwnData is sent as
				// Direct.
				if (_data is AwnFile)
					DataType = AwnDataType.File;

				else if (_data is AwnMemory)
					DataType = AwnDataType.File;

				else
					DataType = AwnDataType.Direct;

				OnPropertyChanged("Data");
			}
		}

		public AwnOperation Operation
		{
			[MethodImpl(MethodImplOptions.NoInlining)] //Can be called by explicit reference (.dll used by other apps).
			get
			{
				return (AwnOperation)Memory.ToChar(_operation);
			}
			[MethodImpl(MethodImplOptions.NoInlining)] //Can be called by explicit reference (.dll used by other apps).
			set
			{
				// Only the five known operations are stored; any other char throws before the
				// buffer is changed.
				switch (value)
				{
					case AwnOperation.Insert:
					case AwnOperation.Delete:
					case AwnOperation.Query:
					case AwnOperation.Update:
					case AwnOperation.UpdateEnd:
						Memory.Copy((char)value, _operation);
						break;

					default:
						throw new AwnIllegalOperationException((char)value);
				}

				OnPropertyChanged("Operation");
			}
		}

		public int Pos
		{
			[MethodImpl(MethodImplOptions.NoInlining)] //Can be called by explicit reference (.dll used by other apps).
			get
			{
				// An unreadable position number is traced and read as 0 instead of throwing from a
				// getter.
				try
				{
					return Memory.ToInt32(_pos, true);
				}
				catch (AwnIllegalNumberException ex)
				{
					Trace.WriteLine("Error reading Number from buffer: " + ex.Message);
					Trace.Write(ex.StackTrace);

					return 0;
				}
			}
			[MethodImpl(MethodImplOptions.NoInlining)] //Can be called by explicit reference (.dll used by other apps).
			set
			{
				Memory.Copy(value, _pos);
				OnPropertyChanged("Pos");
			}
		}

		public string Result
		{
			[MethodImpl(MethodImplOptions.NoInlining)] //Can be called by explicit reference (.dll used by other apps).
			get
			{
				return Memory.ToString(_result);
			}
			[MethodImpl(MethodImplOptions.NoInlining)] //Can be called by explicit reference (.dll used by other apps).
			set
			{
				Memory.Copy(value, _result);
				OnPropertyChanged("Result");
			}
		}

		public int DataLength
		{
			[MethodImpl(MethodImplOptions.NoInlining)] //Can be called by explicit reference (.dll used by other apps).
			get
			{
				if (_data != null)
					return _data.DataLength;

				return 0;
			}
		}

		#endregion

		#region public methods

		[MethodImpl(MethodImplOptions.NoInlining)] //Can be called by explicit reference (.dll used by other apps).
		public override string ToString()
		{
			string ret =
				Header + Const.CommandLine.Marks.OPERATION + Reference + " ";

			if (Operation == AwnOperation.Delete)
				ret += Const.CommandLine.Switches.DELETE;

			if (Operation == AwnOperation.Insert)
				ret += Const.CommandLine.Switches.INSERT;

			if (Operation == AwnOperation.Query)
				ret += Const.CommandLine.Switches.QUERY;

			if (Operation == AwnOperation.Update)
				ret += Const.CommandLine.Switches.UPDATE;

			if (Operation == AwnOperation.UpdateEnd)
				ret += Const.CommandLine.Switches.UPDATE_END;

			if (DataType != AwnDataType.Direct)
				ret += Const.CommandLine.Parameters.DATA_FILE;

			return ret;
		}

		[MethodImpl(MethodImplOptions.NoInlining)] //Can be called by explicit reference (.dll used by other apps).
		public override int GetHashCode()
		{
			// Only header and reference are hashed; records equal by CompareTo share both, so
			// equal records get equal hashes.
			return
				Header.GetHashCode() ^
				Reference.GetHashCode();
		}

		[MethodImpl(MethodImplOptions.NoInlining)] //Can be called by explicit reference (.dll used by other apps).
		public override bool Equals(object obj)
		{
			// Equality goes through CompareTo, so two records with the same header and reference
			// but different operation or result are equal when their time or position matches.
			return
				(obj is AwnSend) &&
				(CompareTo(obj) == 0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)] //Can be called by explicit reference (.dll used by other apps).
		public override void SaveToStream(Stream stream, bool bData)
		{
			SaveToStream(stream, bData, true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)] //Can be called by explicit reference (.dll used by other apps).
		public override bool LoadFromStream(Stream stream, bool bData)
		{
			try
			{
				// Only AwnIllegalDataSizeException is turned into false; other stream errors still
				// reach the caller.
				if (!LoadFromStream(stream, bData, true))
				{
						return false;
				}
			}
			catch (AwnIllegalDataSizeException ex)
			{
				Trace.WriteLine("Error reading AwnData: " + ex.Message);
				Trace.Write(ex.StackTrace);

				return false;
			}

			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)] //Can be called by explicit reference (.dll used by other apps).
		public override Object Clone()
		{
			return new AwnSend(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)] //Can be called by explicit reference (.dll used by other apps).
		public int CompareTo(Object obj)
		{
			IAwnSend send;

			send = obj as IAwnSend;

			if (send == null)
				throw new ArgumentException(obj + " is not an IAwnSend.");

			// Order is header first, then reference; for Order references the position decides,
			// otherwise the header time.
			int ret = Header.CompareTo(send.Header);

			if (ret != 0)
				return ret;

			if ((ret = Reference.CompareTo(send.Reference)) != 0)
				return ret;

			if (Reference.Id == AwnReferenceId.Order)
				return Pos - send.Pos;

			// The difference is taken as send minus this, so a later time on this object sorts
			// before an earlier one.
			long diffTicks = send.Header.Time.Ticks - Header.Time.Ticks;

			if (diffTicks == 0)
				return 0;

			return (diffTicks < 0) ? -1 : 1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)] //Can be called by explicit reference (.dll used by other apps).
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)] //Can be called by explicit reference (.dll used by other apps).
		public bool LoadFromStream(Stream stream, bool bHeader, bool bData)
		{
			// The header is read only when bHeader is set; otherwise the Header already held by
			// this object is used for the payload type choice below.
			if (bHeader && !Header.LoadFromStream(stream))
				return false;

			// Fields are read in the same order SaveToStream writes them: operation, reference,
			// pos, result, data type, stored length. Changing either order breaks round trips.
			if (!AwnHeader.ReadFully(stream, _operation))
				return false;

			if (!_reference.LoadFromStream(stream))
				return false;

			if (!AwnHeader.ReadFully(stream, _pos))
				return false;

			if (!AwnHeader.ReadFully(stream, _result))
				return false;

			if (!AwnHeader.ReadFully(stream, _dataType))
				return false;

			if (!AwnHeader.ReadFully(stream, _dataLength))
				return false;

			// With bData false the stored length is still read, so the stream sits just before the
			// payload and the caller can skip or read it later.
			if (!bData) //Data is not read unless it is necessary.
				return true;

			int dataLength = StoredDataLength;

			// A negative stored length cannot describe a payload, so the record is rejected
			// instead of allocating.
			if (dataLength < 0)
				return false;

			// On seekable streams a length larger than the remaining bytes (two a char) is rejected
			// up front; on non-seekable streams this check is skipped.
			if (stream.CanSeek && dataLength * 2L > stream.Length - stream.Position)
				return false;

			// Without a header read and with an empty DId there is nothing to choose a payload
			// type by, so a plain AwnData of the stored length is used.
			if (!bHeader && Header.DId.Length == 0)
			{
				_data = new AwnData(dataLength);
			}
			else
			{
				bool hasFileExtension = Header.DId.EndsWith(Const.FILE_EXTENSION);

				// The stored data type wins over the reference id; order and vehicle payloads are
				// only picked when the DId ends with the file extension.
				if (DataType == AwnDataType.File)
				{
					_data = new AwnFile();
				}
				else if (Reference.Id == AwnReferenceId.Order && hasFileExtension)
				{
					_data = new AwnOrder();
				}
				else if (Reference.Id == AwnReferenceId.LicensePlate && hasFileExtension)
				{
					_data = new AwnVehicle();
				}
				else
				{
					_data = new AwnData(dataLength);
				}
			}

			_data.LoadFromStream(stream, dataLength);

			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)] //Can be called by explicit reference (.dll used by other apps).
		public void SaveToStream(Stream stream, bool bHeader, bool bData)
		{
			if (bHeader)
			{
				Header.SaveToStream(stream);
			}

			stream.Write(_operation, 0, _operation.Length);

			_reference.SaveToStream(stream);

			// The current payload length is written into the length buffer before the fixed fields
			// go out, so the stored length always matches the payload written after it.
			StoredDataLength = DataLength;

			stream.Write(_pos, 0, _pos.Length);
			stream.Write(_result, 0, _result.Length);
			stream.Write(_dataType, 0, _dataType.Length);
			stream.Write(_dataLength, 0, _dataLength.Length);

			if (bData)
			{
				_data.SaveToStream(stream);
			}
		}

		#endregion
		#region public static operators

		[MethodImpl(MethodImplOptions.NoInlining)] //Can be called by explicit reference (.dll used by other apps).
		public static bool operator==(AwnSend a, AwnSend b)
		{
			if (!ReferenceEquals(a, null) && !ReferenceEquals(b, null))
				return a.Equals(b);
			
			return ReferenceEquals(a, b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)] //Can be called by explicit reference (.dll used by other apps).
		public static bool operator>(AwnSend a, AwnSend b)
		{
			// Unlike ==, these operators call CompareTo on a directly, so a null left side throws.
			return (a.CompareTo(b) > 0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)] //Can be called by explicit reference (.dll used by other apps).
		public static bool operator!=(AwnSend a, AwnSend b)
		{
			if (!ReferenceEquals(a, null) && !ReferenceEquals(b, null))
				return (!a.Equals(b));

			return !ReferenceEquals(a, b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)] //Can be called by explicit reference (.dll used by other apps).
		public static bool operator<(AwnSend a, AwnSend b)
		{
			return a.CompareTo(b) < 0;
		}
		#endregion
		#region computed properties

		internal AwnDataType DataType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (AwnDataType)Memory.ToChar(_dataType);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				if(value != AwnDataType.File && value != AwnDataType.Direct)
					throw new AwnIllegalDataTypeException((char)value);

				Memory.Copy((char)value, _dataType);
			}
		}

		private int StoredDataLength
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return Memory.ToInt32(_dataLength);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				Memory.Copy(value, _dataLength);
			}
		}
		#endregion
		#region private methods

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Dispose(bool isUserCall)
		{
			//Make an atomic Monitor.Enter for avoid two Dispose calls at the same time.
			AwnSend send = this;
			bool isLocked = false;
			try
			{
				// Taking the lock with the ref flag lets finally release it only if it was really
				// acquired.
				Monitor.Enter(send, ref isLocked);

				if (!_disposed)
				{
					// The flag is set before disposing the payload, so a second call does nothing
					// even if the payload's Dispose throws.
					_disposed = true;

					// From the finalizer the payload is left alone, since it may already have been
					// finalized itself.
					if (isUserCall)
						_data.Dispose();
				}
			}
			finally
			{
				if (isLocked)
				{
					Monitor.Exit(send);
				}
			}
		}
		#endregion

		[MethodImpl(MethodImplOptions.NoInlining)]
		~AwnSend()
		{
			Dispose(false);
		}
	}
}
