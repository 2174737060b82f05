namespace CyneRa.PelleRio
{
	/// <summary>
	/// Available header identifiers.
	/// </summary>
	public enum AwnHeaderId : int
	{
		/// <summary>
		/// Default value. Indicates unknown.
		/// </summary>
		Invalid = 0x0000,
		/// <summary>
		/// Indicates link module.
		/// </summary>
		LinkId = 0x004C,
		/// <summary>
		/// Indicates bus module.
		/// </summary>
		SendId = 0x0053,
		/// <summary>
		/// Indicates driver interface.
		/// </summary>
		ReadyId = 0x0052,
		/// <summary>
		/// Indicates alarm center.
		/// </summary>
		MessageId = 0x0045,
		/// <summary>
		/// Indicates logic center.
		/// </summary>
		SeqId = 0x0042,
	}
}
