namespace CyneRa.PelleRio
{
	/// <summary>
	/// Available result identifiers.
	/// </summary>
	public enum AwnResult : int
	{
		/// <summary>
		/// Default value. Indicates unknown.
		/// </summary>
		Invalid = 0x0000,
		/// <summary>
		/// Indicates default value.
		/// </summary>
		Default = 0x0030,
		/// <summary>
		/// Indicates ok [1].
		/// </summary>
		OK = 0x0031,
		/// <summary>
		/// Indicates warning [2].
		/// </summary>
		Warning = 0x0032,
		/// <summary>
		/// Indicates bad [3].
		/// </summary>
		Bad = 0x0033,
		/// <summary>
		/// Indicates danger [4].
		/// </summary>
		Danger = 0x0034,
		/// <summary>
		/// Indicates aborted.
		/// </summary>
		Aborted = 0x0035,
		/// <summary>
		/// Indicates overflow.
		/// </summary>
		Overflow = 0x0036,
		/// <summary>
		/// Indicates timeout.
		/// </summary>
		Timeout = 0x0037,
		// The names below are the callers' (016, 018, 007, 015).
		None = Default,
		Ok = OK,
		Okay = OK,
		Marginal = Warning,
		Critical = Danger,
		NotOk = Bad,
		Error = Bad,
		Intended = Aborted,
		Action = 0x0038,
		NoIntended = 0x0039,
		RemoteSuccess = 0x0041,
		Discontinued = 0x0042,
		OkayPlate = 0x0043,
		DiscontinuedPlate = 0x0044,
	}
}
