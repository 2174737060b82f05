namespace CyneRa.PelleRio
{
	/// <summary>
	/// Available operation identifiers.
	/// </summary>
	public enum AwnOperation : int
	{
		/// <summary>
		/// Default value. Indicates unknown.
		/// </summary>
		Invalid = 0x0000,
		/// <summary>
		/// Indicates insert database operation.
		/// </summary>
		Insert = 0x0049,
		/// <summary>
		/// Indicates update database operation.
		/// </summary>
		Update = 0x0055,
		/// <summary>
		/// Indicates end update database operation.
		/// </summary>
		UpdateEnd = 0x0045,
		/// <summary>
		/// Indicates delete database operation.
		/// </summary>
		Delete = 0x0044,
		/// <summary>
		/// Indicates query database operation.
		/// </summary>
		Query = 0x0051,
		// The names below are the callers' (016, 018, 015). Those that are set on a send are
		// operations the Operation setter accepts.
		Add = Insert,
		Modify = Update,
		Discard = Delete,
		End = UpdateEnd,
		Info = Update,
		UpdateOrder = Update,
		OrderCancel = Delete,
		Result = Insert,
		Data = Insert,
		Notify = 0x004E,
		Edit = 0x0043,
	}
}
