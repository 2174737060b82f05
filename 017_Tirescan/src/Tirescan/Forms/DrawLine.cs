using System.Drawing;

namespace Tirescan.Forms;

/// <summary>
/// Holds one line's points, the value that marks invalid coordinates, the pen, and whether gaps are
/// interpolated.
/// </summary>
public class DrawLine
{
	public PointF[] Points { get; set; }
	public float InvalidValue { get; set; }
	public Pen Pen { get; private set; }
	public bool InterpolateInvalids { get; set; }

	public DrawLine(PointF[] points, float invalid, Pen pen, bool interpolateInvalids = false)
	{
		Points = points;
		InvalidValue = invalid;
		Pen = pen;
		InterpolateInvalids = interpolateInvalids;
	}
}
