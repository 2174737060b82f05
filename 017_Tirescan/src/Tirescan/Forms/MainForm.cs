/*
 * Sets up the main window's appearance when it is constructed. After the designer controls exist,
 * it hides and styles the status-strip progress bar and configures the image viewer for click
 * zooming with no selection or grid. It limits zooming to a fixed list of percentages and gives
 * the zoom buttons their icons from the resource bitmaps.
 */
using Cyotek.Windows.Forms;
using System.Runtime.InteropServices.JavaScript;
using System.Windows.Forms;
using Tirescan.Data;
using Tirescan.Forms.Actions;
using Tirescan.Forms.Forms;
using Tirescan.Forms.Properties;
using Tirescan.Forms.UserSettings;
using Utils;
using Vision;
using static System.Transactions.TransactionScopeAsyncFlowOption;
using AWinLib.Bitmap;

namespace Tirescan.Forms;

public partial class MainForm : ExtendedForm
{
    CancellationTokenSource cancelTokenSource = null;
    Session activeSession = null;

    public MainForm()
    {
        // Must run first, because every later line uses controls the designer creates.
        InitializeComponent();

        this.Cursor = Cursors.WaitCursor;
        this.progressBar.Visible = false;
        this.progressBar.Minimum = 0;
        // Progress values run from 0 to 10, so a value of 5 fills half the bar.
        this.progressBar.Maximum = 10;
        this.progressBar.BarInnerColor = this.statusStrip1.BackColor;
        this.progressBar.ForeColor = Color.White;
        this.progressBar.SecondaryBarInnerColor = Color.LightBlue;
        this.progressBar.MinimumSize = new Size(116, 0);
        this.progressBar.BarPadding = 0;
        this.progressBar.GrooveColor = Color.FromArgb(244, 244, 250);
        this.progressBar.Title = "?";
        this.imageBox.BorderStyle = BorderStyle.None;
        this.imageBox.AllowClickZoom = true;
        this.imageBox.SelectionMode = ImageBoxSelectionMode.None;
        this.imageBox.SelectionRegion = new RectangleF(0, 0, 0, 0);
        this.imageBox.GridDisplayMode = ImageBoxGridDisplayMode.None;
        this.imageBox.SetRenderingHighSpeed();
        // Zooming in and out steps through these percentages, where 100 is actual size.
        this.imageBox.ZoomLevels = new ZoomLevelCollection(new int[10] {
            10, 20, 30, 50, 70, 100, 150, 200, 300, 400
        });
        this.btZoomIn.Image = Tirescan.Forms.Properties.Resources.ZoomIn_24x24;
        this.btZoomOut.Image = Tirescan.Forms.Properties.Resources.ZoomOut_24x24;
        this.btZoomExtents.Image = Tirescan.Forms.Properties.Resources.SizeToFit_24x24;
    }
}
