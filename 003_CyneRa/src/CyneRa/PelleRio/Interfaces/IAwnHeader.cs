using System;
using System.ComponentModel;
using System.IO;

namespace CyneRa.PelleRio.Interfaces
{
	/// <summary>
	/// Interface that must be implemented by all Awn header broadcasting objects. Inherits from INotifyPropertyChanged.
	/// </summary>
	public interface IAwnHeader : INotifyPropertyChanged
	{
		/// <summary>
		/// Gets or sets the destination module identifier.
		/// </summary>
		string DId { get; set; }
		/// <summary>
		/// Gets or sets the destination module location.
		/// </summary>
		string DLoc { get; set; }
		/// <summary>
		/// Gets or sets the header identifier.
		/// </summary>
		AwnHeaderId Id { get; set; }
		/// <summary>
		/// Gets or sets the creation date and time of the message.
		/// </summary>
		AwnDateTime Time { get; set; }
		/// <summary>
		/// Gets or sets the version.
		/// </summary>
		string Version { get; set; }
		/// <summary>
		/// Clone (deep-copy) the object and return the clone.
		/// </summary>
		new object Clone();
		/// <summary>
		/// Compare with another AwnHeader.
		/// </summary>
		int CompareTo(object awnHeader);
		/// <summary>
		/// Check if this AwnHeader is the same as another one.
		/// </summary>
		new bool Equals(object obj);
		/// <summary>
		/// Get hash code for this AwnHeader.
		/// </summary>
		new int GetHashCode();
		/// <summary>
		/// Load the header from a stream.
		/// </summary>
		bool LoadFromStream(Stream stream);
		/// <summary>
		/// Save the header into a stream.
		/// </summary>
		void SaveToStream(Stream stream);
		/// <summary>
		/// Return the class name.
		/// </summary>
		new string ToString();
	}
}
