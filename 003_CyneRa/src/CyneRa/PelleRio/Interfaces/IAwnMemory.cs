using System.IO;

namespace CyneRa.PelleRio.Interfaces
{
	/// <summary>
	/// Interface that must be implemented by all Awn memory broadcasting objects. Inherits from IAwnData.
	/// </summary>
	public interface IAwnMemory : IAwnData
	{
		/// <summary>
		/// Gets or sets the content of the memory stream.
		/// </summary>
		MemoryStream MemoryData { get; set; }
	}
}
