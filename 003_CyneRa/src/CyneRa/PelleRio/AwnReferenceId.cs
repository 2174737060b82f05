namespace CyneRa.PelleRio
{
	/// <summary>
	/// Available reference identifiers.
	/// </summary>
	public enum AwnReferenceId : int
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
		/// Indicates time synchronization.
		/// </summary>
		TimeSync = 0x0030,
		/// <summary>
		/// Indicates vehicle type.
		/// </summary>
		VehicleType = 0x0031,
		/// <summary>
		/// Indicates customer.
		/// </summary>
		Customer = 0x0032,
		/// <summary>
		/// Indicates license plate.
		/// </summary>
		LicensePlate = 0x0033,
		/// <summary>
		/// Indicates vehicle identification number (chassie).
		/// </summary>
		VehicleIdentificationNumber = 0x0034,
		/// <summary>
		/// Indicates order.
		/// </summary>
		Order = 0x0035,
		/// <summary>
		/// Indicates echo.
		/// </summary>
		Echo = 0x0039,
		/// <summary>
		/// Indicates remote access.
		/// </summary>
		Remote = 0x0052,
		/// <summary>
		/// Indicates installation.
		/// </summary>
		Install = 0x0058,
		/// <summary>
		/// Indicates configuration.
		/// </summary>
		Config = 0x0043,
		/// <summary>
		/// Indicates configuration.
		/// </summary>
		Config2 = 0x0056,
		/// <summary>
		/// Indicates video stream.
		/// </summary>
		LiveStream = 0x004C,
		// The names below are the callers' (016, 018, 007, 015). Those that a reference is set to
		// are kinds the Id setter and DoSimpleQuery accept.
		Id1 = VehicleType,
		Id5 = Order,
		NoRef = Invalid,
		Vehicle = LicensePlate,
		IdInt64_Time = TimeSync,
		IdStr_DLoc = Remote,
		StateReference = Order,
		ReferenceModify = LicensePlate,
		OrderSelect1 = VehicleType,
		OrderSelect3 = Order,
		EventIdTimeName = Order,
		Pharmacy = LicensePlate,
		PharmacyOrder = Order,
		Awn2Vehicle = LicensePlate,
		Awn3Vehicle = Order,
		OrderPdfFile = Order,
		OrderProtocol = Order,
		SELF_TIMESPAN = Config,
		SELF_TIMESPAN_REVERSE = Config2,
		SELF_ALL = Config,
	}
}
