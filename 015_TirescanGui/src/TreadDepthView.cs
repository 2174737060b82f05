/*
 * Shows a tire map's rendered tread-depth rating image in a zoomable image box. Setting Map
 * renders the image once through the core controller and hands it to the box, while MeasureImage
 * reads or replaces the box's image directly.
 */
using Tirescan.Data;
using Cyotek.Windows.Forms;
using System;
using System.Windows.Forms;

namespace Tirescan.Gui
{
	/// <summary>
	/// Displays the treaddepth view on the root page.
	/// This is for presentation purpose only.
	/// </summary>
	public partial class TreadDepthView : UserControl
	{
        private BaseTireMap _map;
        #region Public fields

        public virtual BaseTireMap Map
        {
            get { return _map; }
            set 
            {
                // Reassigning the same map does nothing, not even a re-zoom.
                if (_map != value)
                {
                    _map = value; // store new map
                    if (value is not null)
                    {
                        this.Cursor = Cursors.WaitCursor;
                        try
                        {
                            // Rendered with an empty size; if rendering throws, the error is
                            // reported and the old image stays while Map already holds the new
                            // value.
                            this.MeasureImage = Tirescan.Core.Controller.Instance.RenderTireRatingImage(value, System.Drawing.Size.Empty, true, false, false, Tirescan.Core.UnplausibleDisplaySyle.DrawWhiteOnwhite).Image;
                        }
                        catch (Exception ex)
                        {
                            GuiController.HandleErrors(ex.Message);
                        }
                        this.Cursor = Cursors.Default;
                    }
                    else
                    {
                        this.MeasureImage = null;
                    }
                    // Refits the zoom after every change, including a clear.
                    this.mapBox.ZoomToFit();
                }
            }
        }

        public System.Drawing.Image MeasureImage
        {
            get { return mapBox.Image; }
            set { mapBox.Image = value; }
        }
        #endregion

        public TreadDepthView()
		{
			InitializeComponent();
		}
    }
}
