/*
 * Hosts a TrackBar as an item in menu strips and context menus. The Minimum, Maximum, Value and
 * TickFrequency properties and the ValueChanged event pass straight through to the hosted
 * TrackBar, and the Size override keeps the TrackBar the same size as the item. The constructor
 * switches off the TrackBar's AutoSize and gives the item a starting size of 120 by 25.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace Tirescan.Forms
{
    /// <summary>
    /// Offers the item in the designer's item lists for MenuStrip and ContextMenuStrip only.
    /// </summary>
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.MenuStrip | ToolStripItemDesignerAvailability.ContextMenuStrip)]
    public class TrackBarMenuItem : CustomToolStripControlHost
    {
        // Call the base constructor passing in a TrackBar instance.
        public TrackBarMenuItem() : base(new TrackBar()
        {
            AutoSize = false
        })
        {
            // Reads the hosted control back from the base class's Control property so the typed
            // wrapper properties below can reach it.
            TrackBar = Control as TrackBar;
            InitializeComponent();
        }

        private TrackBar trackBar;
        private IContainer components;

        public TrackBar TrackBar
        {
            get { return trackBar; }
            protected set { trackBar = value; }
        }

        /// <summary>
        /// The DefaultValue attributes tell the designer which values need not be serialized.
        /// </summary>
        [DefaultValue(0)]
        public int Minimum
        { get { return TrackBar.Minimum; } set { TrackBar.Minimum = value; } }


        [DefaultValue(10)]
        public int Maximum
        { get { return TrackBar.Maximum; } set { TrackBar.Maximum = value; } }


        [DefaultValue(0)]
        public int Value
        { get { return TrackBar.Value; } set { TrackBar.Value = value; } }


        [DefaultValue(1)]
        public int TickFrequency
        { get { return TrackBar.TickFrequency; } set { TrackBar.TickFrequency = value; } }


        /// <summary>
        /// The null check covers any Size set before the constructor assigns TrackBar; in that case
        /// only the item itself is resized.
        /// </summary>
        public override Size Size
        {
            get { return base.Size; }
            set
            {
                base.Size = value;
                if (TrackBar != null)
                {
                    TrackBar.Size = value;
                }
            }
        }

        #region Events
        /// <summary>
        /// Subscriptions go directly onto the TrackBar's ValueChanged event, so the sender that
        /// handlers receive is the TrackBar, not this item.
        /// </summary>
        public event EventHandler ValueChanged
        {
            add { TrackBar.ValueChanged += value; }
            remove { TrackBar.ValueChanged -= value; }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Size is virtual, so despite the cast the override above runs and the TrackBar is sized
        /// to 120 by 25 as well; with AutoSize off it keeps that size.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.Windows.Forms.ToolStripItem)this).Size = new System.Drawing.Size(120, 25);
        }
    }
}
