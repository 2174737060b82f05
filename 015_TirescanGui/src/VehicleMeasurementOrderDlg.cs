using LANNELIO;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Gui.Properties;

namespace Tirescan.Gui
{
    /// <summary>
    /// Chooses the order in which the tires of a vehicle are measured (direction and first tire)
    /// and shows the resulting order on the vehicle layout.
    /// </summary>
    public class VehicleMeasurementOrderDlg : DefaultDialogButtonForm
    {
        private readonly ComboBox cboDirection = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox cboStart = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly CheckBox checkSaveAsDefault = new CheckBox { Dock = DockStyle.Top, AutoSize = true, Text = Strings.SaveAsDefault };
        private readonly ListBox listOrder = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private readonly PictureBox pictureLayout = new PictureBox { Dock = DockStyle.Left, Width = 260, SizeMode = PictureBoxSizeMode.Zoom };
        private bool updating;

        public VehicleMeasurementOrderDlg()
        {
            ClientSize = new Size(640, 420);
            cboDirection.Items.AddRange(new object[] { ESequenceDirection.Clockwise, ESequenceDirection.Counterclockwise, ESequenceDirection.SideToSide, ESequenceDirection.AxleWise });
            cboStart.Items.AddRange(new object[] { ESequenceStartLocation.FrontLeft, ESequenceStartLocation.FrontRight, ESequenceStartLocation.RearLeft, ESequenceStartLocation.RearRight });
            cboDirection.SelectedIndexChanged += OnWayChanged;
            cboStart.SelectedIndexChanged += OnWayChanged;
            var options = new Panel { Dock = DockStyle.Top, Height = 80, Padding = new Padding(6) };
            options.Controls.Add(checkSaveAsDefault);
            options.Controls.Add(cboStart);
            options.Controls.Add(cboDirection);
            var content = new Panel { Dock = DockStyle.Fill };
            content.Controls.Add(listOrder);
            content.Controls.Add(pictureLayout);
            content.Controls.Add(options);
            Controls.Add(content);
            content.BringToFront();
        }

        public TireMapProject VehicleProject { get; set; }

        public bool IgnoreMeasurementStatus { get; set; }

        public TireLayout TireLayout { get; set; }

        public VehicleScanSequence Order { get; set; }

        public BaseVehicleLayoutRenderer VehicleRenderer { get; set; }

        public TirePosition SelectedTire { get; set; }

        /// <summary>Whether the order is kept as default for vehicles with this tire layout.</summary>
        public bool SaveAsDefault => checkSaveAsDefault.Checked;

        public ScanSequenceWay OrderWay
        {
            get => new ScanSequenceWay(
                cboDirection.SelectedItem is ESequenceDirection direction ? direction : ESequenceDirection.Unsorted,
                cboStart.SelectedItem is ESequenceStartLocation start ? start : ESequenceStartLocation.None);
            set
            {
                updating = true;
                cboDirection.SelectedItem = value.Direction;
                cboStart.SelectedItem = value.DefaultStartLocation;
                updating = false;
            }
        }

        /// <summary>Builds the order from the chosen way and shows it.</summary>
        public void UpdateOrder()
        {
            if (VehicleProject == null)
                return;
            Order = new VehicleScanSequence(OrderWay, VehicleProject);
            listOrder.Items.Clear();
            int index = 1;
            foreach (var tire in Order.SequenceList)
                listOrder.Items.Add($"{index++}. {tire.GetLocationString()}");
            if (VehicleRenderer != null)
            {
                VehicleRenderer.SelectedTire = SelectedTire;
                pictureLayout.Image = VehicleRenderer.CreateBitmap();
            }
        }

        private void OnWayChanged(object sender, EventArgs e)
        {
            if (!updating)
                UpdateOrder();
        }
    }
}
