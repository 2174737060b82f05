namespace Tirescan.Data;

/// <summary>
/// Encapsulates <see cref="RasteredMap"/> for Outliner Result Envelopes.
/// </summary>
public class EnvelopeMap : RasteredMap {

	#region Properties (3)

	/// <summary>
	/// Gets or sets the step width in axial direction.
	/// </summary>
	public float StepWidthAxial { get; set; }

	/// <summary>
	/// Gets or sets the step width in radial direction.
	/// </summary>
	public float StepWidthRadial { get; set; }

	/// <inheritdoc/>
	public static new EnvelopeMap Empty => new EnvelopeMap(0f, 0f);

	/// <summary>
	/// Gets or sets the tire map this envelope was computed for.
	/// </summary>
	public BaseTireMap? ParentMap { get; set; }

	#endregion Properties


	/// <summary>
	/// Initializes a new instance of the <see cref="EnvelopeMap"/> class.
	/// </summary>
	/// <param name="stepWidthAxial">The step width in axial direction.</param>
	/// <param name="stepWidthRadial">The step width in radial direction.</param>
	public EnvelopeMap(float stepWidthAxial, float stepWidthRadial)
		: base() {
		// Step widths are stored only; the grid starts empty and is filled later through Set.
		StepWidthAxial = stepWidthAxial;
		StepWidthRadial = stepWidthRadial;
	}
}
