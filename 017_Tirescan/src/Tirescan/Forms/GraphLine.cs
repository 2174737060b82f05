/*
 * Holds a point array and computes its X and Y extents, skipping each coordinate equal to
 * InvalidValue. Every setter recomputes the extents; the two-argument constructor suspends this
 * until both values are set.
 */
using System.Drawing;

namespace Tirescan.Forms;

public class GraphLine
{
	private bool suspendUpdate;
	private PointF[] _points;
	private float _invalidValue;

	public PointF[] Points
	{
		get => _points;
		set
		{
			_points = value;
			UpdateValues();
		}
	}

	public float InvalidValue
	{
		get => _invalidValue;
		set
		{
			_invalidValue = value;
			UpdateValues();
		}
	}

	public float MinX { get; private set; }
	public float MaxX { get; private set; }
	public float MinY { get; private set; }
	public float MaxY { get; private set; }

	public GraphLine()
	{
	}

	public GraphLine(PointF[] points, float invalidValue)
	{
		suspendUpdate = true;
		Points = points;
		InvalidValue = invalidValue;
		suspendUpdate = false;
		UpdateValues();
	}

	private void UpdateValues()
	{
		if(suspendUpdate)
		{
			return;
		}
		// Extents start at 0, so the range always includes zero. Example: X values 5 and 9 give
		// MinX 0 and MaxX 9.
		MinX = MaxX = MinY = MaxY = 0;
		if(Points == null || Points.Length == 0)
		{
			return;
		}
		foreach(PointF point in Points)
		{
			float x = point.X;
			float y = point.Y;
			if (x != InvalidValue)
			{
				if (x < MinX)
				{
					MinX = x;
				}
				if (x > MaxX)
				{
					MaxX = x;
				}
			}
			if (y != InvalidValue)
			{
				if (y < MinY)
				{
					MinY = y;
				}
				if (y > MaxY)
				{
					MaxY = y;
				}
			}
		}
	}
}
