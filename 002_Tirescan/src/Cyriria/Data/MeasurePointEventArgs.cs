/*
 * Carries the measure that a MeasurePointCollection added or removed.
 */
namespace Tirescan.Data
{
	public class MeasurePointEventArgs : EventArgs
	{
		public IMeasure MeasurePoint { get; private set; }

		public MeasurePointEventArgs(IMeasure point)
		{
			MeasurePoint = point;
		}
	}
}
