using System.Runtime.CompilerServices;

namespace CyneRa.PelleRio
{
	/// <summary>
	/// Specifies which member of AwnDateTime has been set.
	/// </summary>
	public enum AwnDateTimeType : int
	{
		/// <summary>
		/// None of the members has been set.
		/// </summary>
		NotUsed = 0,
		/// <summary>
		/// The TimeQueryAll member has been set.
		/// </summary>
		TimeQueryAll = 1,
		/// <summary>
		/// The TimeQueryLast member has been set.
		/// </summary>
		TimeQueryLast = 2,
		/// <summary>
		/// The DateTimeValue member has been set.
		/// </summary>
		Normal = 3,
		// The names below are the callers' (018, 015).
		Now = Normal,
		Empty = TimeQueryAll,
		MinValue = TimeQueryAll,
	}
}
