namespace CyneRa.PelleRio
{
	/// <summary>
	/// Available severity identifiers.
	/// </summary>
	public enum AwnMessageSeverity : int
	{
		/// <summary>
		/// Default value. Indicates unknown.
		/// </summary>
		Invalid = 0x0000,
		/// <summary>
		/// Indicates undefined.
		/// </summary>
		Undefined = 0x0020,
		/// <summary>
		/// Indicates message.
		/// </summary>
		Message = 0x004D,
		/// <summary>
		/// Indicates warning.
		/// </summary>
		Warning = 0x0057,
		/// <summary>
		/// Indicates error.
		/// </summary>
		Error = 0x0045,
		/// <summary>
		/// Indicates fatal.
		/// </summary>
		Fatal = 0x0046,
		/// <summary>
		/// Indicates user-defined severity.
		/// </summary>
		User1 = 0x0031,
		/// <summary>
		/// Indicates user-defined severity.
		/// </summary>
		User2 = 0x0032,
		/// <summary>
		/// Indicates user-defined severity.
		/// </summary>
		User3 = 0x0033,
		/// <summary>
		/// Indicates user-defined severity.
		/// </summary>
		User4 = 0x0034,
		/// <summary>
		/// Indicates user-defined severity.
		/// </summary>
		User5 = 0x0035,
		/// <summary>
		/// Indicates user-defined severity.
		/// </summary>
		User6 = 0x0036,
		/// <summary>
		/// Indicates user-defined severity.
		/// </summary>
		User7 = 0x0037,
		/// <summary>
		/// Indicates user-defined severity.
		/// </summary>
		User8 = 0x0038,
		/// <summary>
		/// Indicates user-defined severity.
		/// </summary>
		User9 = 0x0039,
		// The names below are the callers' (015).
		None = Undefined,
		Critical = Fatal,
		Blocking = Fatal,
	}
}
