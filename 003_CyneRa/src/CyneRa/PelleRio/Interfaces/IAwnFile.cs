namespace CyneRa.PelleRio.Interfaces
{
	/// <summary>
	/// Interface that must be implemented by all Awn file broadcasting objects. Inherits from IAwnData.
	/// </summary>
	public interface IAwnFile : IAwnData
	{
		/// <summary>
		/// Gets or sets the name of the file.
		/// </summary>
		string FileName { get; set; }
		/// <summary>
		/// Gets or sets if the file should be deleted when the object is disposed.
		/// </summary>
		bool DeleteFileOnDispose { get; set; }
	}
}
