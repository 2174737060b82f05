namespace CyneRa.PelleRio
{
	/// <summary>
	/// Available order state identifiers.
	/// </summary>
	public enum AwnOrderState : int
	{
		/// <summary>
		/// Default value. Indicates unknown.
		/// </summary>
		Invalid = 0x0000,
		/// <summary>
		/// Indicates new, i.e. not yet active as the current order.
		/// </summary>
		New = 0x0020,
		/// <summary>
		/// Indicates current order, and currently on a trip.
		/// </summary>
		Active = 0x0041,
		/// <summary>
		/// Indicates finished, i.e. successfully completed as the current order.
		/// </summary>
		Finished = 0x0046,
		/// <summary>
		/// Indicates terminated, i.e. when the driver has indicated emergancy.
		/// </summary>
		Terminated = 0x0054,
		/// <summary>
		/// Indicates interrupted, i.e. the current order is replaced with something else.
		/// </summary>
		Interrupted = 0x0049,
		/// <summary>
		/// Indicates undefined.
		/// </summary>
		Undefined = 0x0055,
		/// <summary>
		/// Indicates unfinished. Used for querying only, which may be one of the following states: [New, Active, Finished, Terminated, Interrupted].
		/// </summary>
		Unfinished = 0x0021,
		// The names below are the callers' (016, 018, 007, 015). Those that are set on an order
		// are states the OrderState setter accepts.
		Started = Active,
		InExecution = Active,
		Success = Finished,
		Abort = Terminated,
		Canceled = Terminated,
		Planned = New,
		Asigned = New,
		Discard = Invalid,
		NoActive = 0x004E,
		Failed = Unfinished,
		TimedOut = 0x004F,
		Slot = 0x0053,
		FinalStatePreload = 0x0050,
		Rejected = 0x0052,
		ExternalReject = 0x0058,
		Concluded = 0x0043,
		ConcludedExternal = 0x0044,
	}
}
