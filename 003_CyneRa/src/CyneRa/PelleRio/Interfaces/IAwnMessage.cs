using System.ComponentModel;

namespace CyneRa.PelleRio.Interfaces
{
	/// <summary>
	/// Interface that must be implemented by all Awn message broadcasting objects. Inherits from IAwnObject.
	/// </summary>
	public interface IAwnMessage : IAwnObject, INotifyPropertyChanged
	{
		/// <summary>
		/// Gets or sets the number identifying the message exactly.
		/// </summary>
		int Number { get; set; }
		/// <summary>
		/// Gets or sets the user text.
		/// </summary>
		string Text { get; set; }
		/// <summary>
		/// Gets or sets the severity for the message.
		/// </summary>
		AwnMessageSeverity Severity { get; set; }
	}
}
