namespace CyneRa.PelleRio
{
	/// <summary>
	/// Available axle identifiers.
	/// </summary>
	public enum AwnAxle : int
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
		/// Indicates front axle.
		/// </summary>
		Front = 0x0046,
		/// <summary>
		/// Indicates rear axle.
		/// </summary>
		Rear = 0x0052,
	}
}
