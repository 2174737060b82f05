/*
 * Mouse event data that also carries the Axle that was hit. The first constructor copies button,
 * clicks, position and wheel delta from existing MouseEventArgs into the second.
 */
using System.Windows.Forms;
using LANNELIO;

namespace Tirescan.Gui {

    public class AxleClickedEventArgs : MouseEventArgs

    {
	    public Axle Axle { get; }
	    
        public AxleClickedEventArgs(Axle axle, MouseEventArgs eventArgs)
            : this(axle, eventArgs.Button, eventArgs.Clicks, eventArgs.X, eventArgs.Y, eventArgs.Delta)
        {
        }

        public AxleClickedEventArgs(Axle axle, MouseButtons button, int clicks, int x, int y, int delta)
            : base(button, clicks, x, y, delta)
        {
	        Axle = axle;
        }
    }
}
