/*
 * Shows a false-colour image of a rastered map and lets the user reshape a list of cut rectangles,
 * kept in map coordinates, by dragging their left or right edges. Separations come in through the
 * constructor or SetSeparations and go out through GetSeparations, which pairs the current cuts
 * with Map. A mouse press on an edge grip records the cut index, the side and the grab offset.
 * Each mouse move then rewrites that cut, and with the synchronous checkbox set it also rewrites
 * the adjacent cut. Releasing the mouse ends the drag, and Paint converts every cut to control
 * coordinates to draw its outline and two grips.
 */
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Gui.Properties;

namespace Tirescan.Gui
{
    public partial class TireSeparationDlg : DefaultDialogButtonForm
    {
        /// <summary>
        /// Which vertical edge of a cut is being dragged.
        /// </summary>
        protected enum RectSide
        {
            Left,
            Right
        }

        /// <summary>
        /// Cut rectangles in map coordinates; during a drag the entries just before and after the
        /// dragged index are treated as its left and right neighbours.
        /// </summary>
        private List<Rectangle> cuts = new List<Rectangle>();
        /// <summary>
        /// In the code shown it only chooses which grip icon Paint draws.
        /// </summary>
        private bool deleteMode;
        /// <summary>
        /// Radius in control pixels of the drawn grip half-circles, and also the width of the band
        /// inside each edge where a press starts a drag.
        /// </summary>
        private int cutGribRadius = 30;
        /// <summary>
        /// Index into cuts of the cut being dragged, or -1 when no drag is active; MouseMove acts
        /// only while it is above -1.
        /// </summary>
        private int changingSeparationIndex = -1;
        private RectSide changingSeparationSide;
        /// <summary>
        /// Control-pixel distance from the grabbed edge to the cursor at press time, positive for a
        /// left grip and negative for a right one, so the edge keeps that distance from the cursor
        /// instead of jumping under it.
        /// </summary>
        private float mouseDownOffset;

        #region ctor
        public TireSeparationDlg()
        {
            InitializeComponent();
        }

        public TireSeparationDlg(MapSeparations separations)
            : this()
        {
            Map = separations.Data;
            SetSeparations(separations);
        }

        #endregion

        #region Events
        private void OnShown(object sender, EventArgs e)
        {
            // Fits again once the form is on screen, because the fit done in the Map setter ran
            // before the form was shown.
            ZoomToFit();
        }

        protected override void OnCancelPressed()
        {
            base.OnCancelPressed();
            DialogResult = DialogResult.Cancel;
        }
        #endregion            

        public RasteredMap Map
        {
            get => mapBox.Map;
            set
            {
                // A null map is replaced with RasteredMap.Empty so an image can still be built.
                if (value == null)
                {
                    value = RasteredMap.Empty;
                }

                // The image is rendered through the shared Controller; the getter reads mapBox.Map
                // rather than the value passed in.
                mapBox.MapImage = Controller.Instance.CreateFalseColorImage(value);
                mapBox.ZoomToFit();
            }
        }

        public bool ShowNote
        {
            get => lblNote.Visible;
            set => lblNote.Visible = value;
        }
        public override bool CanHandledByStartButton => true;
        public void SetSeparations(MapSeparations separations)
        {
            // With no separations the current cuts are kept rather than cleared.
            if (separations.SeparationsCount > 0)
            {
                // ToList builds a new list, so later drags do not write into the caller's
                // collection.
                cuts = separations.Separations.ToList();
            }
        }

        public MapSeparations GetSeparations()
        {
            // The cuts are copied to a new array, so the returned object does not change with
            // later edits in the dialog.
            return new MapSeparations(Map, cuts.ToArray());
        }

        public void ZoomToFit()
        {
            mapBox.ZoomToFit();
        }

        private void mapBox_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            // Drawn in reverse list order, so earlier cuts paint over later ones where their grips
            // overlap.
            foreach (Rectangle cut in cuts.ToArray().Reverse())
            {
                // Converted from map space to image space and then to control space, so the
                // outline follows zoom and scroll.
                RectangleF cutRect = mapBox.GetImageFromMapRectangle(cut.X, cut.Y, cut.Width, cut.Height);
                RectangleF ctrlRect = mapBox.GetControlFromImageRectangle(cutRect);
                e.Graphics.DrawRectangle(
                    new Pen(Color.FromArgb(230, Color.White), 3)
                    {
                        Alignment = System.Drawing.Drawing2D.PenAlignment.Inset,
                        DashStyle = System.Drawing.Drawing2D.DashStyle.Dash
                    }, ctrlRect.X, ctrlRect.Y, ctrlRect.Width, ctrlRect.Height);



                // Each grip is a half-circle of radius r centred on an edge at the control's
                // vertical middle, facing into the cut.
                int r = cutGribRadius;
                System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
                Point br = new Point((int)ctrlRect.Right, (int)(mapBox.Height / 2f));

                // An arc from 90° sweeping 180° gives the left half of the circle, inside the cut,
                // and the icon sits just left of the right edge.
                path.AddArc(br.X - r, br.Y - r, r * 2, r * 2, 90, 180);
                e.Graphics.FillPath(new SolidBrush(Color.FromArgb(230, Color.White)), path);
                Bitmap bm = deleteMode ? Resources.Close_24x24 : Resources.Cut_24x24;

                e.Graphics.DrawImage(bm, br.X - bm.Width, br.Y - (bm.Height / 2f));
                path = new System.Drawing.Drawing2D.GraphicsPath();
                Point bl = new Point((int)ctrlRect.Left, (int)(mapBox.Height / 2f));
                // An arc from 270° sweeping 180° gives the right half of the circle, and the icon
                // starts at the left edge.
                path.AddArc(bl.X - r, bl.Y - r, r * 2, r * 2, 270, 180);
                e.Graphics.FillPath(new SolidBrush(Color.FromArgb(230, Color.White)), path);
                e.Graphics.DrawImage(bm, bl.X, bl.Y - (bm.Height / 2f));


            }
        }

        private void chkbtnDelete_CheckedChanged(object sender, EventArgs e)
        {
            // Repaint so the grips switch icon.
            deleteMode = chkbtnDelete.Checked;
            mapBox.Invalidate();
        }

        private void mapBox_MouseDown(object sender, MouseEventArgs e)
        {
            // Only a left-button press inside the image can start a drag.
            if (e.Button == MouseButtons.Left && mapBox.IsPointInImage(e.Location))
            {
                // Cuts are tested in list order, left edge before right, so the first matching
                // band wins; only X is compared, so a press at any height counts.
                for (int i = 0; i < cuts.Count; i++)
                {
                    float l = mapBox.GetControlFromMapPoint(cuts[i].Left, 0).X;
                    // The left band lies between the edge and r pixels inside it; with the edge at
                    // control x 200 and r 30, x 201 to 229 match, and x 210 stores an offset of
                    // 10.
                    if (e.X > l && e.X < l + cutGribRadius)
                    {
                        mouseDownOffset = e.X - l;
                        // Zoom and scroll are switched off so the image stays still during the
                        // drag; MouseUp switches them back on.
                        mapBox.AllowZoom = false;
                        mapBox.DisableScroll = true;
                        changingSeparationIndex = i;
                        changingSeparationSide = RectSide.Left;
                        return;
                    }

                    float r = mapBox.GetControlFromMapPoint(cuts[i].Right, 0).X;
                    // The right band lies r pixels inside the right edge, so the stored offset is
                    // negative.
                    if (e.X > r - cutGribRadius && e.X < r)
                    {
                        mouseDownOffset = e.X - r;
                        mapBox.AllowZoom = false;
                        mapBox.DisableScroll = true;
                        changingSeparationIndex = i;
                        changingSeparationSide = RectSide.Right;
                        return;
                    }
                }
            }
        }

        private void mapBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && changingSeparationIndex != -1)
            {
                changingSeparationIndex = -1;
                mapBox.Invalidate();
            }

            // Runs for any button and restores the zoom and scroll turned off in MouseDown.
            if (!mapBox.AllowZoom)
            {
                mapBox.AllowZoom = true;
                mapBox.DisableScroll = false;
            }
        }

        private void mapBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (changingSeparationIndex > -1)
            {
                Rectangle cut = cuts[changingSeparationIndex];

                // The cursor X minus the grab offset is mapped back to map X and rounded, which
                // gives the new edge position.
                int receivedXcoord = (int)Math.Round(mapBox.GetMapFromControlPoint(e.X - mouseDownOffset, e.Y).X);
                if (changingSeparationSide == RectSide.Left)
                {
                    // Compared with the edge before this move; it lets the neighbour follow a
                    // rightward move even when the two cuts do not overlap.
                    bool isMovingRight = receivedXcoord > cut.Left;

                    // An all-zero Rectangle stands for no left neighbour when the first cut is
                    // dragged.
                    Rectangle leftNeiborCut = new Rectangle();
                    if (changingSeparationIndex > 0)
                    {
                        leftNeiborCut = cuts[changingSeparationIndex - 1];
                    }

                    // The left edge cannot pass the right edge, so the width stays at zero or
                    // above.
                    if (receivedXcoord > cut.Right)
                    {
                        receivedXcoord = cut.Right;
                    }

                    if (!leftNeiborCut.IsEmpty)
                    {
                        // Without synchronous move the edge stops at the neighbour's right edge,
                        // so the cuts do not overlap; with it, the edge may reach the neighbour's
                        // left edge.
                        if (receivedXcoord < leftNeiborCut.Right && !checkMoveSynchron.Checked)
                        {
                            receivedXcoord = leftNeiborCut.Right;
                        }

                        if (receivedXcoord < leftNeiborCut.Left)
                        {
                            receivedXcoord = leftNeiborCut.Left;
                        }
                    }

                    // Clamps to the left border of the map.
                    if (receivedXcoord < 0)
                    {
                        receivedXcoord = 0;
                    }

                    // The neighbour's right edge moves by the same amount as the dragged edge;
                    // with the neighbour at X 40 and width 60 and the cut's left at 100, dragging
                    // to 90 gives widthAdd -10 and a neighbour width of 50, and dragging to 110
                    // gives widthAdd 10 and width 70.
                    if (checkMoveSynchron.Checked && !leftNeiborCut.IsEmpty)
                    {
                        Rectangle leftCut = cuts[changingSeparationIndex - 1];
                        if (receivedXcoord < leftCut.Right | isMovingRight)
                        {
                            int widthAdd = receivedXcoord - cut.Left;
                            // A shift that would give the neighbour a negative width is dropped,
                            // so the neighbour stays as it was.
                            if (leftCut.Right + widthAdd < leftCut.Left)
                            {
                                widthAdd = 0;
                            }

                            cuts[changingSeparationIndex - 1] = new Rectangle(leftCut.X,
                                leftCut.Y,
                                leftCut.Width + widthAdd,
                                leftCut.Height);
                        }
                    }

                    // The right edge stays fixed; only X and the width change.
                    cuts[changingSeparationIndex] = new Rectangle(receivedXcoord,
                        cut.Y,
                        cut.Right - receivedXcoord,
                        cut.Height);
                }
                else
                {
                    bool isMovingLeft = receivedXcoord < cut.Right;

                    Rectangle rightNeighborCut = new Rectangle();
                    // The last cut has no right neighbour and keeps the all-zero Rectangle.
                    if (changingSeparationIndex < cuts.Count - 1)
                    {
                        rightNeighborCut = cuts[changingSeparationIndex + 1];
                    }

                    // The right edge cannot pass the left edge, so the width stays at zero or
                    // above.
                    if (receivedXcoord < cut.Left)
                    {
                        receivedXcoord = cut.Left;
                    }

                    if (!rightNeighborCut.IsEmpty)
                    {
                        // Without synchronous move the edge stops at the neighbour's left edge;
                        // with it, the edge may reach the neighbour's right edge.
                        if (receivedXcoord > rightNeighborCut.Left && !checkMoveSynchron.Checked)
                        {
                            receivedXcoord = rightNeighborCut.Left;
                        }

                        if (receivedXcoord > rightNeighborCut.Right)
                        {
                            receivedXcoord = rightNeighborCut.Right;
                        }
                    }

                    // Clamps to the map width, which is the largest value the right edge can take.
                    if (receivedXcoord > Map.Width)
                    {
                        receivedXcoord = Map.Width;
                    }

                    if (checkMoveSynchron.Checked && !rightNeighborCut.IsEmpty)
                    {
                        Rectangle rightCut = cuts[changingSeparationIndex + 1];
                        // The neighbour's left edge follows the dragged edge; X and the width
                        // change together, so the neighbour's right edge stays where it is.
                        if (receivedXcoord > rightCut.Left | isMovingLeft)
                        {
                            int widthAdd = receivedXcoord - cut.Right; //control move shift
                            // A shift that would push the neighbour's left edge past its right
                            // edge is dropped.
                            if (rightCut.Left + widthAdd > rightCut.Right)
                            {
                                widthAdd = 0;
                            }

                            cuts[changingSeparationIndex + 1] = new Rectangle(rightCut.X + widthAdd,
                                rightCut.Y,
                                rightCut.Width - widthAdd,
                                rightCut.Height);
                        }
                    }

                    // The left edge stays fixed, and the width becomes the new edge minus the left
                    // edge.
                    cuts[changingSeparationIndex] = new Rectangle(cut.X,
                        cut.Y,
                        receivedXcoord - cut.Left,
                        cut.Height);
                }

                mapBox.Invalidate();
            }
        }
    }
}
