/*
 * Holds one DetailedTireBox inside a drop-shadow panel. It docks the box to fill the panel and
 * passes on the box's tire map.
 */
using System.Windows.Forms;
using Tirescan.Data;
using Tirescan.Forms;

namespace Tirescan.Gui
{
    public class DetailedTireBoxContainer : DropShadowPanel
    {
        private DetailedTireBox _tireBox;
        public DetailedTireBox TireBox 
        { 
            get => _tireBox;
            set
            {
                SuspendLayout();

                // When a different box is set, the old one is only taken out of Controls here and
                // is not disposed.
                if (TireBox != null && value != TireBox)
                {
                    Controls.Remove(TireBox);
                }
                _tireBox = value;

                if (value != null)
                {
                    value.Dock = DockStyle.Fill;
                    Controls.Add(value);
                }
                
                ResumeLayout(true);
            }
        }

        /// <summary>
        /// Null while no box is set.
        /// </summary>
        public TireMap Tire => TireBox?.Tire;
        public DetailedTireBoxContainer()
        {
        }
    }
}
