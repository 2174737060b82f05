using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ColorBarControl
{
    /// <summary>
    /// A <see cref="TickMark"/> scale with two sliders that mark the selected range ValueMin..ValueMax.
    /// The sliders sit at their value on the scale and can be dragged with the mouse; values are kept
    /// within Minimum..Maximum, and the sliders may cross each other.
    /// </summary>
    public class TrackTickMark : TickMark
    {
        private double _valueMin;
        private double _valueMax = 100;

        public Slider SliderMin { get; } = new Slider();
        public Slider SliderMax { get; } = new Slider();

        public event EventHandler ValueRangeChanged;
        public event ValueChangedEventHandler ValueMinChanged;
        public event ValueChangedEventHandler ValueMaxChanged;
        public event EventHandler<SliderPosChangedEventArgs> SliderMinPosChanged;
        public event EventHandler<SliderPosChangedEventArgs> SliderMaxPosChanged;

        [DefaultValue(0)]
        public double ValueMin
        {
            get => _valueMin;
            set => SetValue(ref _valueMin, value, ValueMinChanged, nameof(ValueMin));
        }

        [DefaultValue(100)]
        public double ValueMax
        {
            get => _valueMax;
            set => SetValue(ref _valueMax, value, ValueMaxChanged, nameof(ValueMax));
        }

        /// <summary>
        /// Text shown behind the value on both sliders (e.g. a unit).
        /// </summary>
        [DefaultValue("")]
        public string SliderTextSuffix
        {
            get => SliderMin.TextSuffix;
            set => SliderMin.TextSuffix = SliderMax.TextSuffix = value;
        }

        public TrackTickMark()
        {
            foreach (var slider in new[] { SliderMin, SliderMax })
            {
                slider.Size = new Size(60, Font.Height + 6);
                slider.MouseMove += Slider_MouseMove;
                Controls.Add(slider);
            }
            AlignmentChanged += (sender, e) => UpdateSliders();
            SizeChanged += (sender, e) => UpdateSliders();
            PaddingChanged += (sender, e) => UpdateSliders();
            RightToLeftChanged += (sender, e) => UpdateSliders();
            UpdateSliders();
        }

        public override void OnRangeChanged(EventArgs e)
        {
            base.OnRangeChanged(e);
            // The range limits the values, and the sliders move with the scale.
            ValueMin = _valueMin;
            ValueMax = _valueMax;
            UpdateSliders();
        }

        private void SetValue(ref double field, double value, ValueChangedEventHandler changed, string propertyName)
        {
            value = Math.Max(Minimum, Math.Min(Maximum, value));
            if (value == field || double.IsNaN(value))
                return;

            field = value;
            UpdateSliders();
            changed?.Invoke(this, new ValueChangedEventArgs(value));
            ValueRangeChanged?.Invoke(this, EventArgs.Empty);
            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Puts each slider's arrow on its value, on the side of the scale given by Alignment.
        /// </summary>
        private void UpdateSliders()
        {
            PlaceSlider(SliderMin, _valueMin);
            PlaceSlider(SliderMax, _valueMax);
            SliderMinPosChanged?.Invoke(this, new SliderPosChangedEventArgs());
            SliderMaxPosChanged?.Invoke(this, new SliderPosChangedEventArgs());
        }

        private void PlaceSlider(Slider slider, double value)
        {
            slider.Alignment = Alignment;
            slider.Value = value;
            float position = (float)TranslateToCoordinate(value);
            if (float.IsNaN(position) || float.IsInfinity(position))
                position = 0;

            switch (Alignment)
            {
                case EAlignment.Left:
                    slider.ArrowLocation = new PointF(DrawingRectangle.Left, position);
                    break;
                case EAlignment.Right:
                    slider.ArrowLocation = new PointF(DrawingRectangle.Right - 1, position);
                    break;
                case EAlignment.Top:
                    slider.Location = new Point((int)Math.Round(position - (slider.Width - 1) / 2f), DrawingRectangle.Top);
                    break;
                case EAlignment.Bottom:
                    slider.Location = new Point((int)Math.Round(position - (slider.Width - 1) / 2f), DrawingRectangle.Bottom - slider.Height);
                    break;
            }
        }

        private void Slider_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            var slider = (Slider)sender;
            // The mouse position on the scale, in this control's coordinates.
            double coordinate = Alignment == EAlignment.Left || Alignment == EAlignment.Right ? slider.Top + e.Y : slider.Left + e.X;
            double value = TranslateToValue(coordinate);
            if (slider == SliderMin)
                ValueMin = value;
            else
                ValueMax = value;
        }
    }

    /// <summary>
    /// Raised when a slider of <see cref="TrackTickMark"/> was moved.
    /// </summary>
    public class SliderPosChangedEventArgs : EventArgs
    {
    }
}
