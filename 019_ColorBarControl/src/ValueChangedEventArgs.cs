/*
 * Carries a single read-only double for MinimumChanged and MaximumChanged, with the matching
 * handler delegate declared after it.
 */
using System;

namespace ColorBarControl
{
    public class ValueChangedEventArgs : EventArgs
    {
        private double _value;

        public double Value { get { return _value; } }

        public ValueChangedEventArgs(double value)
        {
            _value = value;
        }
    }
}

namespace ColorBarControl
{
    public delegate void ValueChangedEventHandler(object sender, ValueChangedEventArgs e);
}
