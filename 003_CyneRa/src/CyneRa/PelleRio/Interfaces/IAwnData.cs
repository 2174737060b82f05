using System;
using System.ComponentModel;
using System.IO;

namespace CyneRa.PelleRio.Interfaces
{
	/// <summary>
	/// Interface that must be implemented by all Awn data broadcasting objects. Inherits from ICloneable and INotifyPropertyChanged.
	/// </summary>
	public interface IAwnData : ICloneable, INotifyPropertyChanged
	{
		/// <summary>
		/// Gets or sets the data of this object.
		/// </summary>
		string Data { get; set; }
		/// <summary>
		/// Gets the length of the data.
		/// </summary>
		int DataLength { get; }
		/// <summary>
		/// Get the byte representation of the data.
		/// </summary>
		[Obsolete("This function should no longer be use with Unicode support in protocol version 02.00. AwnData.Data is of type string. If you need to transmit binary data, use AwnFile or AwnMemory instead.")]
		byte[] GetBytes(int position);
		/// <summary>
		/// Set the data by its byte representation.
		/// </summary>
		[Obsolete("This function should no longer be use with Unicode support in protocol version 02.00. AwnData.Data is of type string. If you need to transmit binary data, use AwnFile or AwnMemory instead.")]
		void SetBytes(byte[] data, int position);
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		void Dispose();
		/// <summary>
		/// Save to stream.
		/// </summary>
		void SaveToStream(Stream stream);
		/// <summary>
		/// Load from stream.
		/// </summary>
		void LoadFromStream(Stream stream, int length);
	}
}
