namespace CyneRa.PelleRio
{
	/// <summary>
	/// Available brake control identifiers. Used for control of parking brakes only.
	/// </summary>
	public enum AwnBrakeControl : int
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
		/// Indicates park brake controlled by hand.
		/// </summary>
		Hand = 0x0048,
		/// <summary>
		/// Indicates park brake controlled by foot pedal.
		/// </summary>
		Foot = 0x0046,
		/// <summary>
		/// Indicates digital or electrical.
		/// </summary>
		Electrical = 0x0045,
	}
}
