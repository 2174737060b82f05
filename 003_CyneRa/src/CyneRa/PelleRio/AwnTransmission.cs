namespace CyneRa.PelleRio
{
	/// <summary>
	/// Available transmission kind identifiers.
	/// </summary>
	public enum AwnTransmission : int
	{
		/// <summary>
		/// Default value. Indicates unknown.
		/// </summary>
		Invalid = 0x0000,
		/// <summary>
		/// Indicates unspecified.
		/// </summary>
		Undefined = 0x0020,
		/// <summary>
		/// Indicates automatic.
		/// </summary>
		Automatic = 0x0041,
		/// <summary>
		/// Indicates manual.
		/// </summary>
		Manual = 0x004D,
	}
}
