namespace CyneRa.PelleRio
{
	/// <summary>
	/// Available position identifiers.
	/// </summary>
	public enum AwnPosition : int
	{
		/// <summary>
		/// Default value. Indicates unknown.
		/// </summary>
		Invalid = 0,
		/// <summary>
		/// Indicates query last sequence sample..
		/// </summary>
		QueryLast = -4,
		/// <summary>
		/// Indicates query all sequence samples.
		/// </summary>
		QueryAll = -5,
	}
}
