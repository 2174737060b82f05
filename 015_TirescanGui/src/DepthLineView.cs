/*
 * A Windows Forms control that draws one tire's depth line horizontally and lets the user pick a
 * point on it with the mouse, while a DepthLineRenderer does the drawing and all mapping between
 * control and depth line coordinates. Assigning Tire builds a fresh renderer and calls
 * UpdateDepthLine, which gets the tire's sectors measure point from the Controller, has the
 * Controller build the depth line when it is missing, sets the renderer's X range and repaints.
 * Rating changes raised by the Controller singleton are moved onto the UI thread, and for this
 * tire they refresh the ranges and reload the line. A left press selects or deselects a point
 * close to the cursor, and a drag of more than 5 pixels makes the selection follow the cursor's X
 * alone.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Drawing2D;

using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Extension;

namespace Tirescan.Gui
{
    /// <summary>
    /// Derived from Control. Draws a Tire depth line in horizontal direction.
    /// </summary>
    public class DepthLineView : Control
    {
        /// <summary>
        /// Raised from the SelectedPointIndex setter only when the index really changes, after the
        /// renderer already holds the new value.
        /// </summary>
        public event EventHandler? SelectedPointChanged;

        // state when mouse is pressed down or up; to handle the difference between a click and an dragging.
        private Point mouseDownLocation = Point.Empty;

        /// <summary>
        /// Cached by UpdateDepthLine and null whenever there is no tire, the tire is empty or the
        /// Controller returns no measure point; DepthLine reads through it.
        /// </summary>
        SectorsMeasurePoint? sectorsMeasurePoint = null;

        // state when mouse is moved, to handle the difference between a click and a dragging.
        private bool isMouseMoved = false;

        private BaseTireMap? _map = null;

        /// <summary>
        /// -1 means no point is selected.
        /// </summary>
        private int _selectedPointIndex = -1;

        private bool _showDepthFrequency = false;

        public BaseTireMap? Tire
        {
            get => _map;
            set
            {
                // Assigning the same tire again is a no-op, so the current renderer and its state
                // are kept.
                if (value != Tire)
                {
                    _map = value;

                    // The renderer is replaced, not updated, so font, frequency display and
                    // selection are copied over to survive the swap; its measure point is filled
                    // in by UpdateDepthLine below.
                    this.Renderer = new DepthLineRenderer(this, Tire, null)
                    {
                        Font = this.Font,
                        MinX = 0, MinY = 0,MaxY=10,
                        ShowDepthFrequency = this.ShowDepthFrequency,
                        SelectedPointIndex = this.SelectedPointIndex,
                    };

                    // The Y range is 25 for LkwTireMap and 10 for every other map, overriding the
                    // MaxY given in the initializer.
                    if (value is LkwTireMap)
                        this.Renderer.MaxY = 25;
                    else this.Renderer.MaxY = 10;


                    UpdateDepthLine();
                }
            }
        }

        public DepthLine? DepthLine => sectorsMeasurePoint?.DepthLine;

        public DepthLineRenderer Renderer { get; protected set; }

        [DefaultValue(false)]
        public bool ShowDepthFrequency
        {
            get => _showDepthFrequency;
            set
            {
                this._showDepthFrequency = value;

                if (this.Renderer != null)
                    this.Renderer.ShowDepthFrequency = value;
            }
        }

        /// <summary>
        /// Defines which point is drawn with a line to the center.
        /// <br/>
        /// Negative value means that none poit is selected.
        /// </summary>
        [DefaultValue(-1)]
        public int SelectedPointIndex
        {
            get => this._selectedPointIndex;
            set
            {
                if (this._selectedPointIndex != value)
                {
                    this._selectedPointIndex = value;

                    if (this.Renderer != null)
                        this.Renderer.SelectedPointIndex = value;

                    this.SelectedPointChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Controls wheter it is possible to select a point by click with the mouse.
        /// </summary>
        [DefaultValue(false)]
        public bool EnableSelectPoints
        {
            get;
            set;
        }

        [System.ComponentModel.Browsable(false)]
        public override string Text
        {
            get => base.Text;
            // Whatever is assigned, Text always stores an empty string, and the property is hidden
            // from the designer's property grid.
            [param: AllowNull]
            set => base.Text = string.Empty;
        }

        public DepthLineView()
        {
            InitializeComponent();

            // Double buffering avoids flicker while repainting, and ResizeRedraw repaints the
            // whole control on every resize.
            this.DoubleBuffered = true;
            this.ResizeRedraw = true;

            // A renderer without a tire makes Renderer non-null from construction, before any Tire
            // is set.
            this.Renderer = new DepthLineRenderer(this, null, null);

            // The Controller singleton holds this handler until Dispose removes it.
            Controller.Instance.TireRatingChanged += OnTireRatingChanged;
        }

        public DepthLineView(BaseTireMap map) : this()
        {
            this.Tire = map;
        }

        public void UpdateDepthLine()
        {
            // Called from another thread, the work is queued to the UI thread and this call
            // returns at once.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(UpdateDepthLine));
                return;
            }
            if (this.Tire != null && this.Tire.IsEmpty == false)
            {
                SectorsMeasurePoint? current = Controller.GetSectorsMeasurePoint(this.Tire);
                if (current != null)
                {
                    this.Renderer.SectorMpoint = current;

                    // The depth line is built lazily; it is checked again afterwards because
                    // creation may still leave it null.
                    if (current.DepthLine == null)
                    {
                        Controller.Instance.CreateDepthLine(this.Tire, current);
                    }

                    if (current.DepthLine != null)
                    {
                        // The X range is the point count scaled by FactorMmPerPtX, e.g. Length 200
                        // with a factor of 0.5 gives MaxX 100.
                        this.Renderer.MaxX = current.DepthLine.Length * current.DepthLine.FactorMmPerPtX;
                    }
                }
                this.sectorsMeasurePoint = current;
            }
            else
            {
                this.Renderer.SectorMpoint = null;
                this.sectorsMeasurePoint = null;
            }

            this.Invalidate();
        }

        private void OnTireRatingChanged(object? sender, Data.MapEventArgs e)
        {
            // Events for other tires are dropped before any thread switch; the lambda re-enters
            // this method on the UI thread with the same arguments.
            if (e.Map == this.Tire)
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new MethodInvoker(() => OnTireRatingChanged(sender, e)));
                    return;
                }

                // Ranges are refreshed before reloading so the repaint triggered by
                // UpdateDepthLine uses them.
                this.Renderer.UpdateRanges();

                UpdateDepthLine();
            }
        }
        #region Events Handler

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (e.Button == MouseButtons.Left)
            {
                this.mouseDownLocation = e.Location;
                this.isMouseMoved = false;

                // A press runs a toggling selection that needs the cursor close to the line in Y;
                // pressing the already selected point clears the selection.
                if (this.EnableSelectPoints)
                    SelectNearesPoint(e.Location, true, false);
            }

        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Point.Empty marks that no left press is in progress, which OnMouseMove checks
                // before measuring drag distance.
                this.mouseDownLocation = Point.Empty;
                this.isMouseMoved = false;
            }

            base.OnMouseUp(e);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (e.Button == MouseButtons.Left)
            {
                if (this.mouseDownLocation.IsEmpty == false)
                {
                    // More than 5 pixels in either axis from the press point counts as a drag; the
                    // flag then stays set until the button is released.
                    if (Math.Abs(e.X - mouseDownLocation.X) > 5 || Math.Abs(e.Y - mouseDownLocation.Y) > 5)
                    {
                        this.isMouseMoved = true;
                    }
                }

                // During a drag only X is used and nothing toggles, so the selection tracks the
                // cursor along the line.
                if (this.isMouseMoved && this.EnableSelectPoints)
                    SelectNearesPoint(e.Location, false, true);
            }
        }

        /// <summary>
        /// The renderer turns X into a depth line index; unless ignoreY is set, that index counts
        /// only if the cursor is strictly within 15 pixels of the line's Y there, e.g. line Y 100
        /// accepts 114 and rejects 115. Returns -1 on a miss.
        /// </summary>
        public int GetNearesPointIdx(Point pointOnControl, bool ignoreY = false)
        {
            DepthLineRenderer? mr = Renderer;
            if (mr == null) return -1;

            int sector_idx;
            // X is made relative to the client rectangle's left edge before the renderer maps it.
            sector_idx = mr.GetDepthLineIndexFromControlX(pointOnControl.X - this.ClientRectangle.Left);
            if (ignoreY)
                return sector_idx;
            if (sector_idx > -1)
            {
                float y_lower, y_upper;

                float y = GetControlYFromDepthLineIndex(sector_idx);
                y_lower = y - 15;
                y_upper = y + 15;

                if (pointOnControl.Y > y_lower && pointOnControl.Y < y_upper)
                {
                    return sector_idx;
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns true only when the selection changed; a miss leaves the current selection in
        /// place and returns false.
        /// </summary>
        public bool SelectNearesPoint(Point point, bool toggle, bool ignoreY = false)
        {
            if (Renderer != null)
            {
                int idx = GetNearesPointIdx(point, ignoreY);
                if (idx == -1) return false;

                if (toggle && idx == this.SelectedPointIndex)
                    idx = -1;

                // Without a depth line, or with an index past its end, the selection is cleared
                // instead.
                if (DepthLine == null || idx >= DepthLine.Length)
                    idx = -1;

                if (idx != SelectedPointIndex)
                {
                    SelectedPointIndex = idx;
                    this.Invalidate();

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Transform the given depthline index to the control coordinates, where the x coodinate is on the center of the control.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public PointF GetControlPosFromDepthLineIndex(int index)
        {
            // These coordinate methods only forward to the renderer, which holds the ranges and
            // draw area.
            return Renderer.GetControlPosFromDepthLineIndex(index);
        }

        public float GetControlXFromDepthLineIndex(int index)
        {
            return Renderer.GetControlXFromDepthLineIndex(index);
        }

        public float GetControlYFromDepthLineIndex(int index)
        {
            return Renderer.GetControlYFromDepthLineIndex(index);
        }

        public TreadSector? FindSectorByControlPos(Point controlPos)
        {
            return Renderer.FindSectorByControlPos(controlPos);
        }

        public RectangleF GetControlAreaFromSector(TreadSector sector)
        {
            return Renderer.GetControlAreaFromSector(sector);
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);

            if (Renderer != null)
                Renderer.Render(pe.Graphics);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // Keeps the renderer's draw area equal to the client rectangle whenever the size
            // changes.
            if (this.Renderer != null)
                this.Renderer.DrawArea = this.ClientRectangle;
        }

        #endregion

        private void CbtnOpenSectorHistogram_Click(object? sender, EventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            // Removing the handler from the singleton stops rating events from reaching a disposed
            // control.
            Controller.Instance.TireRatingChanged -= OnTireRatingChanged;

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer? components = null;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip = null!;
        private System.Windows.Forms.ToolStripMenuItem cbtnOpenSectorHistogram = null!;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cbtnOpenSectorHistogram = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cbtnOpenSectorHistogram});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(210, 26);
            // 
            // cbtnOpenSectorHistogram
            // 
            this.cbtnOpenSectorHistogram.Name = "cbtnOpenSectorHistogram";
            this.cbtnOpenSectorHistogram.Size = new System.Drawing.Size(209, 22);
            this.cbtnOpenSectorHistogram.Text = "Show histogram of sector";
            this.cbtnOpenSectorHistogram.Click += new System.EventHandler(this.CbtnOpenSectorHistogram_Click);
            // 
            // DepthLineView
            // 
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
