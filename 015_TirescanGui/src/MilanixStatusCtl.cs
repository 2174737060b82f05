/*
 * A status control showing the current order, the connection state and the worker name, all taken
 * from the GuiController singleton. OnLoad subscribes to the controller's connection, order and
 * worker events (skipped in the designer) and then pulls each value once. Handlers may be raised
 * off the UI thread, so each re-posts itself to the UI thread before calling its Update method.
 * While disconnected, an overlay panel covers the control and a 500 ms timer animates dots on its
 * label. Buttons and the worker text box forward user actions to the controller.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Tirescan.Milanix;
using Tirescan.Forms;

namespace Tirescan.Gui
{
    public class MilanixStatusCtl : UserControl
    {
        /// <summary>
        /// Set in the constructor; OnLoad returns early when it is true, so the designer never
        /// touches the controller.
        /// </summary>
        private bool designTime;
        /// <summary>
        /// Set only after the three subscriptions exist; Dispose unsubscribes only when it is true,
        /// so a control that never loaded leaves the controller alone.
        /// </summary>
        private bool isInitialized;

        private IContainer components;
        private Button btnShowAsaOrders;
        private Label lblCurrentOrder;
        private System.Windows.Forms.Timer timerConnecting;
        private Button btnInterruptOrder;
        private Panel panel1;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button btnShowHistory;
        private Panel panel2;
        private Label progressConnecting;
        private PictureBox pictureBox1;
        private Panel panelConnecting;
        private Label lblCurrentOrderLabel;
        private TableLayoutPanel tableLayoutPanel1;
        private ToolTip toolTip1;
        private Button btnAbortOrder;
        private FlowLayoutPanel flowLayoutPanel2;
        private Label label1;
        private TextBox txtAsaWorker;
        
        public bool ShowHistoryButton
        {
            get => btnShowHistory.Visible;
            set
            {
                btnShowHistory.Visible = value;
            }
        }

        public MilanixStatusCtl()
        {
            InitializeComponent();

            // Index 0 is the top of the z-order, so once UpdateConnection docks this panel to Fill
            // it hides panel1.
            Controls.SetChildIndex(this.panelConnecting, 0);    // place on top
            this.designTime = this.IsDesignMode();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (designTime)
            {
                return;
            }

            var controller = GuiController.Instance;
            controller.MilanixConnectionChanged += OnMilanixConnectedChanged;
            controller.MilanixOrderChanged += OnMilanixOrderChanged;
            controller.MilanixWorkerChanged += OnMilanixWorkerChanged;
            this.isInitialized = true;

            // Events report only later changes, so the current state is read once here.
            this.UpdateOrder();
            this.UpdateConnection();
            this.UpdateWorker();
        }

        private void UpdateConnection()
        {
            if (GuiController.Instance.IsMilanixApiConnected)
            {
                panelConnecting.Visible = false;

                if (timerConnecting.Enabled)
                {
                    timerConnecting.Stop();
                }
            }
            else
            {
                // Docking to Fill makes the overlay cover the whole control. The timer is started
                // only if stopped, so repeated disconnect events don't restart it.
                panelConnecting.Dock = DockStyle.Fill;
                panelConnecting.Visible = true;

                if (!timerConnecting.Enabled)
                {
                    timerConnecting.Start();
                }
            }
        }

        private void UpdateOrder()
        {
            try
            {
                var order = GuiController.Instance.MilanixCurrentOrder;

                var isOrder = (order != null);
                // Shows the reference text, "?" when the order has no Reference, or empty when
                // there is no order.
                lblCurrentOrder.Text = isOrder ? (order.Reference != null ? order.Reference.Reference : "?") : "";
                lblCurrentOrder.Visible = lblCurrentOrderLabel.Visible = isOrder;

                // Interrupt and abort appear only with a current order, and the order-list button
                // only without one, so the two sets never show together.
                btnInterruptOrder.Visible      = isOrder;
                btnAbortOrder.Visible          = isOrder;

                btnShowAsaOrders.Visible       = !isOrder;

                // Moving focus out of the worker box raises Validated, which passes the typed name
                // to SetMilanixWorker.
                if (txtAsaWorker.Focused)
                {
                    // Moves forward through all child controls, not just tab stops, and wraps
                    // around at the end.
                    this.SelectNextControl(txtAsaWorker, true, false, true, true);
                }

            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void UpdateWorker()
        {
            // Unlike the event handlers, this uses the blocking Invoke, so a caller on another
            // thread waits until the text box is updated.
            if (this.InvokeRequired)
            {
                base.Invoke(new MethodInvoker(this.UpdateWorker));
                return;
            }

            var controller = GuiController.Instance;
            txtAsaWorker.Text = controller.GetMilanixWorker();
        }

        private void OnMilanixConnectedChanged(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                // BeginInvoke queues the same handler, with its captured arguments, on the UI
                // thread and returns at once; the queued call passes this check and updates.
                this.BeginInvoke(new MethodInvoker(()=>OnMilanixConnectedChanged(sender, e)));
                return;
            }

            this.UpdateConnection();
        }

        private void OnMilanixOrderChanged(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() => OnMilanixOrderChanged(sender, e)));
                return;
            }

            this.UpdateOrder();
        }

        private void OnMilanixWorkerChanged(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() => OnMilanixWorkerChanged(sender, e)));
                return;
            }

            this.UpdateWorker();
        }

        private void btnShowAsaOrders_Click(object sender, EventArgs e)
        {
            try
            {
                // Disposing the dialog after it closes makes it register null in place of its grid
                // adapter.
                using (var asano = new MilanixOrderDlg())
                {
                    asano.ShowDialog(GuiController.Instance.MainForm);
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void btnInterruptOrder_Click(object sender, EventArgs e)
        {
            try
            {
                GuiController.Instance.MilanixInterruptOrder();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void btnAbortOrder_Click(object sender, EventArgs e)
        {
            try
            {
                // Aborts the current order with ByUser as the reason.
                GuiController.Instance.MilanixAbortOrder(EAsaAbortReason.ByUser);
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void timerConnecting_Tick(object sender, EventArgs e)
        {
            //animating progress
            var txt = progressConnecting.Text;
            // Counts the dots at the end of the label text.
            int cntDots = 0;
            for (int i = txt.Length - 1; i >= 0; i--)
            {
                if (txt[i] != '.')
                {
                    break;
                }

                cntDots++;
            }
            // The count cycles 0→1→2→3 and then strips them all. For example, "X", "X.", "X..",
            // "X..." and back to "X", one step every 500 ms.
            if (cntDots > 2)
            {
                progressConnecting.Text = progressConnecting.Text.Substring(0, txt.Length - cntDots);
            }
            else
            {
                progressConnecting.Text += ".";
            }
        }

        private void btnShowHistory_Click(object sender, EventArgs e)
        {
            GuiController.Instance.ShowMilanixHistoryDlg();
        }

        private void txtAsaWorker_Validated(object sender, EventArgs e)
        {
            // Runs after focus leaves the box and validation passes; the raw text, including an
            // empty string, is sent to the controller.
            GuiController.Instance.SetMilanixWorker(txtAsaWorker.Text);
        }

        protected override void Dispose(bool disposing)
        {
            // Removes the three handlers so the singleton's events no longer refer to this
            // disposed control.
            if (isInitialized)
            {
                var controller = GuiController.Instance;
                controller.MilanixConnectionChanged -= OnMilanixConnectedChanged;
                controller.MilanixOrderChanged -= OnMilanixOrderChanged;
                controller.MilanixWorkerChanged -= OnMilanixWorkerChanged;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MilanixStatusCtl));
            this.lblCurrentOrder = new Label();
            this.timerConnecting = new System.Windows.Forms.Timer(this.components);
            this.panel1 = new Panel();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.btnShowAsaOrders = new Button();
            this.lblCurrentOrderLabel = new Label();
            this.btnInterruptOrder = new Button();
            this.btnAbortOrder = new Button();
            this.flowLayoutPanel2 = new FlowLayoutPanel();
            this.btnShowHistory = new Button();
            this.label1 = new Label();
            this.txtAsaWorker = new TextBox();
            this.panel2 = new Panel();
            this.progressConnecting = new Label();
            this.pictureBox1 = new PictureBox();
            this.panelConnecting = new Panel();
            this.toolTip1 = new ToolTip(this.components);
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.panel2.SuspendLayout();
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            this.panelConnecting.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblCurrentOrder
            // 
            resources.ApplyResources(this.lblCurrentOrder, "lblCurrentOrder");
            this.lblCurrentOrder.Name = "lblCurrentOrder";
            // 
            // timerConnecting
            // 
            this.timerConnecting.Interval = 500;
            this.timerConnecting.Tick += new EventHandler(this.timerConnecting_Tick);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel2, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.btnShowAsaOrders);
            this.flowLayoutPanel1.Controls.Add(this.lblCurrentOrderLabel);
            this.flowLayoutPanel1.Controls.Add(this.lblCurrentOrder);
            this.flowLayoutPanel1.Controls.Add(this.btnInterruptOrder);
            this.flowLayoutPanel1.Controls.Add(this.btnAbortOrder);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // btnShowAsaOrders
            // 
            resources.ApplyResources(this.btnShowAsaOrders, "btnShowAsaOrders");
            this.btnShowAsaOrders.FlatAppearance.BorderSize = 0;
            this.btnShowAsaOrders.Image = Properties.Resources.Select_24x24_dark;
            this.btnShowAsaOrders.Name = "btnShowAsaOrders";
            this.btnShowAsaOrders.UseVisualStyleBackColor = true;
            this.btnShowAsaOrders.Click += new EventHandler(this.btnShowAsaOrders_Click);
            // 
            // lblCurrentOrderLabel
            // 
            resources.ApplyResources(this.lblCurrentOrderLabel, "lblCurrentOrderLabel");
            this.lblCurrentOrderLabel.Name = "lblCurrentOrderLabel";
            // 
            // btnInterruptOrder
            // 
            this.btnInterruptOrder.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnInterruptOrder, "btnInterruptOrder");
            this.btnInterruptOrder.Image = Properties.Resources.Pause_24x24_dark;
            this.btnInterruptOrder.Name = "btnInterruptOrder";
            this.toolTip1.SetToolTip(this.btnInterruptOrder, resources.GetString("btnInterruptOrder.ToolTip"));
            this.btnInterruptOrder.UseVisualStyleBackColor = true;
            this.btnInterruptOrder.Click += new EventHandler(this.btnInterruptOrder_Click);
            // 
            // btnAbortOrder
            // 
            this.btnAbortOrder.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnAbortOrder, "btnAbortOrder");
            this.btnAbortOrder.Image = Properties.Resources.Close_24x24;
            this.btnAbortOrder.Name = "btnAbortOrder";
            this.toolTip1.SetToolTip(this.btnAbortOrder, resources.GetString("btnAbortOrder.ToolTip"));
            this.btnAbortOrder.UseVisualStyleBackColor = true;
            this.btnAbortOrder.Click += new EventHandler(this.btnAbortOrder_Click);
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.btnShowHistory);
            this.flowLayoutPanel2.Controls.Add(this.label1);
            this.flowLayoutPanel2.Controls.Add(this.txtAsaWorker);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // btnShowHistory
            // 
            resources.ApplyResources(this.btnShowHistory, "btnShowHistory");
            this.btnShowHistory.FlatAppearance.BorderSize = 0;
            this.btnShowHistory.Image = Properties.Resources.Text_24x24_dark;
            this.btnShowHistory.Name = "btnShowHistory";
            this.btnShowHistory.UseVisualStyleBackColor = true;
            this.btnShowHistory.Click += new EventHandler(this.btnShowHistory_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txtAsaWorker
            // 
            resources.ApplyResources(this.txtAsaWorker, "txtAsaWorker");
            this.txtAsaWorker.BorderStyle = BorderStyle.FixedSingle;
            this.txtAsaWorker.Name = "txtAsaWorker";
            this.txtAsaWorker.Validated += new EventHandler(this.txtAsaWorker_Validated);
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.progressConnecting);
            this.panel2.Controls.Add(this.pictureBox1);
            this.panel2.Name = "panel2";
            // 
            // progressConnecting
            // 
            resources.ApplyResources(this.progressConnecting, "progressConnecting");
            this.progressConnecting.Name = "progressConnecting";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = Properties.Resources.MilaNix_blau;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // panelConnecting
            // 
            this.panelConnecting.Controls.Add(this.panel2);
            resources.ApplyResources(this.panelConnecting, "panelConnecting");
            this.panelConnecting.Name = "panelConnecting";
            // 
            // MilanixStatusCtl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelConnecting);
            this.ForeColor = Color.FromArgb(64, 64, 64);
            this.Name = "MilanixStatusCtl";
            resources.ApplyResources(this, "$this");
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((ISupportInitialize)this.pictureBox1).EndInit();
            this.panelConnecting.ResumeLayout(false);
            this.panelConnecting.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
