using System;
using System.ComponentModel;
using System.IO;

namespace CyneRa.PelleRio.Interfaces
{
	/// <summary>
	/// Interface that must be implemented by all Awn broadcasting objects. Inherits from INotifyPropertyChanged.
	/// </summary>
	public interface IAwnObject : INotifyPropertyChanged
	{
		/// <summary>
		/// Gets or sets the header of the object.
		/// </summary>
		IAwnHeader Header { get; set; }
		/// <summary>
		/// Returns a String that represents the current Object.
		/// </summary>
		string ToString();
		/// <summary>
		/// Save to a stream.
		/// </summary>
		void SaveToStream(Stream stream, bool binaryXml);
		/// <summary>
		/// Load from a stream.
		/// </summary>
		bool LoadFromStream(Stream stream, bool binaryXml);
		/// <summary>
		/// Clone (deep-copy) the object and return the clone.
		/// </summary>
		object Clone();
	}
}
