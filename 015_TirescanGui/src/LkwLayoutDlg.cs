/*
 * Offers a fixed set of eleven truck tire layouts as clickable previews and returns the one the
 * user picks. The constructor builds each layout from numbered axles and adds one box per layout
 * to a flow panel, in ascending order of tire count. Each box draws its layout off-screen into a
 * bitmap, labels it with its axle counts and keeps the layout in its Tag. Clicking the preview or
 * the Select button reads that Tag back, stores it in SelectedLayout and closes the dialog with
 * OK.
 */
using System.Drawing.Imaging;
using LANNELIO;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Forms;

namespace Tirescan.Gui
{
	public class LkwLayoutDlg : DefaultDialogForm
	{
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Holds one box per layout; it is created in InitializeComponent and filled by the
		/// constructor afterwards.
		/// </summary>
		private FlowLayoutPanel flowLayoutPanel1;

		public LkwLayoutDlg()
		{
			InitializeComponent();

			// Each layout lists its axles in order from 1, each with its tire type (single or
			// dual), side setting and vehicle segment; every axle here uses both sides.
			var layouts = new List<TireLayout>();
			var layout0 = new TireLayout();
			layout0.AddAxles(new Axle[] {
				new Axle(1, EAxleTireType.Single,    EAxleSides.Both, EVehicleSegment.Vehicle),
				new Axle(2, EAxleTireType.Dual,      EAxleSides.Both, EVehicleSegment.Trailer) });
			layouts.Add(layout0);

			var layout1 = new TireLayout();
			layout1.AddAxles(new Axle[] {
				new Axle(1, EAxleTireType.Single,    EAxleSides.Both, EVehicleSegment.Vehicle),
				new Axle(2, EAxleTireType.Dual,      EAxleSides.Both, EVehicleSegment.Trailer),
				new Axle(3, EAxleTireType.Dual,      EAxleSides.Both, EVehicleSegment.Trailer) });
			layouts.Add(layout1);

			var layout2 = new TireLayout();
			layout2.AddAxles(new Axle[] {
				new Axle(1, EAxleTireType.Single,    EAxleSides.Both, EVehicleSegment.Vehicle),
				new Axle(2, EAxleTireType.Single,    EAxleSides.Both, EVehicleSegment.Vehicle),
				new Axle(3, EAxleTireType.Dual,      EAxleSides.Both, EVehicleSegment.Trailer),
				new Axle(4, EAxleTireType.Dual,      EAxleSides.Both, EVehicleSegment.Trailer) });
			layouts.Add(layout2);

			var layout3 = new TireLayout();
			layout3.AddAxles(new Axle[] {
				new Axle(1, EAxleTireType.Single,    EAxleSides.Both, EVehicleSegment.Vehicle),
				new Axle(2, EAxleTireType.Single,    EAxleSides.Both, EVehicleSegment.Trailer),
				new Axle(3, EAxleTireType.Dual,      EAxleSides.Both, EVehicleSegment.Trailer),
				new Axle(4, EAxleTireType.Dual,      EAxleSides.Both, EVehicleSegment.Trailer) });
			layouts.Add(layout3);

			var layout4 = new TireLayout();
			layout4.AddAxles(new Axle[] {
				new Axle(1, EAxleTireType.Single,    EAxleSides.Both, EVehicleSegment.Vehicle),
				new Axle(2, EAxleTireType.Dual,      EAxleSides.Both, EVehicleSegment.Trailer),
				new Axle(3, EAxleTireType.Dual,      EAxleSides.Both, EVehicleSegment.Trailer),
				new Axle(4, EAxleTireType.Single,    EAxleSides.Both, EVehicleSegment.Trailer) });
			layouts.Add(layout4);

			var layout5 = new TireLayout();
			layout5.AddAxles(new Axle[] {
				new Axle(1, EAxleTireType.Single,    EAxleSides.Both, EVehicleSegment.Vehicle),
				new Axle(2, EAxleTireType.Single,    EAxleSides.Both, EVehicleSegment.Vehicle),
				new Axle(3, EAxleTireType.Dual,      EAxleSides.Both, EVehicleSegment.Trailer),
				new Axle(4, EAxleTireType.Dual,      EAxleSides.Both, EVehicleSegment.Trailer),
				new Axle(5, EAxleTireType.Single,    EAxleSides.Both, EVehicleSegment.Trailer) });
			layouts.Add(layout5);

			var layout6 = new TireLayout();
			layout6.AddAxles(new Axle[] {
				new Axle(1, EAxleTireType.Single,    EAxleSides.Both, EVehicleSegment.Vehicle),
				new Axle(2, EAxleTireType.Single,    EAxleSides.Both, EVehicleSegment.Trailer) });
			layouts.Add(layout6);

			var layout7 = new TireLayout();
			layout7.AddAxles(new Axle[] {
				new Axle(1, EAxleTireType.Single,    EAxleSides.Both, EVehicleSegment.Vehicle),
				new Axle(2, EAxleTireType.Single,    EAxleSides.Both, EVehicleSegment.Vehicle),
				new Axle(3, EAxleTireType.Dual,      EAxleSides.Both, EVehicleSegment.Trailer),
				new Axle(4, EAxleTireType.Dual,      EAxleSides.Both, EVehicleSegment.Trailer),
				new Axle(5, EAxleTireType.Dual,      EAxleSides.Both, EVehicleSegment.Tag) });
			layouts.Add(layout7);

			// The only layout without a Vehicle-segment axle: two Dolly axles followed by two Tag
			// axles.
			var layout8 = new TireLayout();
			layout8.AddAxles(new Axle[] {
				new Axle(1, EAxleTireType.Single,    EAxleSides.Both, EVehicleSegment.Dolly),
				new Axle(2, EAxleTireType.Single,    EAxleSides.Both, EVehicleSegment.Dolly),
				new Axle(3, EAxleTireType.Single,    EAxleSides.Both, EVehicleSegment.Tag),
				new Axle(4, EAxleTireType.Single,    EAxleSides.Both, EVehicleSegment.Tag) });
			layouts.Add(layout8);

			var layout9 = new TireLayout();
			layout9.AddAxles(new Axle[] {
				new Axle(1, EAxleTireType.Single,    EAxleSides.Both, EVehicleSegment.Vehicle),
				new Axle(2, EAxleTireType.Dual,      EAxleSides.Both, EVehicleSegment.Trailer),
				new Axle(3, EAxleTireType.Dual,      EAxleSides.Both, EVehicleSegment.Trailer),
				new Axle(4, EAxleTireType.Single,    EAxleSides.Both, EVehicleSegment.Tag),
				new Axle(5, EAxleTireType.Single,    EAxleSides.Both, EVehicleSegment.Tag) });
			layouts.Add(layout9);

			var layout10 = new TireLayout();
			layout10.AddAxles(new Axle[] {
				new Axle(1, EAxleTireType.Single,    EAxleSides.Both, EVehicleSegment.Vehicle),
				new Axle(2, EAxleTireType.Dual,      EAxleSides.Both, EVehicleSegment.Trailer),
				new Axle(3, EAxleTireType.Dual,      EAxleSides.Both, EVehicleSegment.Trailer),
				new Axle(4, EAxleTireType.Single,    EAxleSides.Both, EVehicleSegment.Dolly),
				new Axle(5, EAxleTireType.Single,    EAxleSides.Both, EVehicleSegment.Tag) });
			layouts.Add(layout10);

			// OrderBy is a stable sort, so layouts with the same TiresCount keep the order in
			// which they are declared above.
			foreach (var layout in layouts.OrderBy(l => l.TiresCount))
			{
				CreateLayoutBox(layout);
			}
		}

		/// <summary>
		/// Builds a box for one layout with a preview, an axle-count label and a Select button, and
		/// appends it to the flow panel.
		/// </summary>
		private void CreateLayoutBox(TireLayout layout)
		{
			// This control is never added to the form; it is used only to measure and draw the
			// preview, with the dialog's back color so the bitmap background matches the dialog.
			var layoutCtl = new VehicleLayoutCtl()
			{
				VehicleLayoutRenderer = new LkwLayoutRenderer(),
				TireLayout = layout,
				BackColor = this.BackColor
			};
			// The control is resized to its FitSize before drawing, so DrawToBitmap captures the
			// whole layout.
			var size = layoutCtl.FitSize;
			layoutCtl.Size = size;

			Bitmap image = null;
			// A zero or negative size would make the Bitmap constructor throw, so such a layout
			// gets a box with no image.
			if (size.Width > 0 && size.Height > 0)
			{
				image = new Bitmap(size.Width, size.Height);
				layoutCtl.DrawToBitmap(image, new Rectangle(Point.Empty, size));
			}

			var pictureBox = new PictureBox();
			pictureBox.Dock = DockStyle.Fill;
			pictureBox.Image = image;
			pictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
			pictureBox.Cursor = Cursors.Hand;
			// The preview shares the button's click handler; both sit directly in the table
			// container, which the handler reaches through Parent.
			pictureBox.Click += btnSelect_Click;

			var lblText = new Label();
			lblText.TextAlign = ContentAlignment.MiddleCenter;
			lblText.Anchor = AnchorStyles.None;
			// Shows the vehicle and trailer axle counts as "vehicle + trailer", followed by the
			// localized word for axles.
			lblText.Text = $"{layout.VehicleAxleCount} + {layout.TrailerAxleCount} {LANNELIO.Properties.Strings.Axles}";

			var btnSelect = new Button();
			btnSelect.Dock = DockStyle.Fill;
			btnSelect.Text = Tirescan.Gui.Properties.Strings.Select;
			btnSelect.Click += btnSelect_Click;

			var container = new TableLayoutPanel();
			container.Size = new Size(150, 400);
			// The layout travels with the box in its Tag, so the click handler needs no index or
			// lookup.
			container.Tag = layout;
			container.RowCount = 2;
			container.ColumnCount = 1;
			// The picture row takes the remaining height, the label row sizes to its text and the
			// Select button row is fixed at 32 pixels, all within a 150 by 400 box.
			container.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
			container.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			container.RowStyles.Add(new RowStyle(SizeType.Absolute, 32));

			container.Controls.Add(pictureBox, 0, 0);
			container.Controls.Add(lblText, 0, 1);
			container.Controls.Add(btnSelect, 0, 2);

			flowLayoutPanel1.Controls.Add(container);

			// This check runs after the box is added so the docked picture box has its laid-out
			// size. Previews larger than it are zoomed down, and smaller ones stay centred at
			// their natural size. A layout without a preview (empty size) has no image.
			if (image != null && (image.Width > pictureBox.Width || image.Height > pictureBox.Height))
			{
				pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
			}
		}

		/// <summary>
		/// Does nothing when the sender's parent is not a TableLayoutPanel or its Tag holds no
		/// TireLayout, and the dialog then stays open.
		/// </summary>
		private void btnSelect_Click(object sender, EventArgs e)
		{
			if ((sender as Control).Parent is TableLayoutPanel parent)
			{
				if (parent.Tag is TireLayout layout)
				{
					SelectedLayout = layout;
					// Setting DialogResult closes the modally shown dialog, and the caller reads
					// SelectedLayout afterwards.
					DialogResult = DialogResult.OK;
				}
			}
		}

		/// <summary>
		/// Stays null until a layout has been chosen.
		/// </summary>
		public TireLayout SelectedLayout { get; set; }

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Only the flow panel is created here; the constructor adds the layout boxes after this
		/// returns.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LkwLayoutDlg));
			flowLayoutPanel1 = new FlowLayoutPanel();
			SuspendLayout();
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
			flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// LkwLayoutDlg
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(flowLayoutPanel1);
			Name = "LkwLayoutDlg";
			ResumeLayout(false);
		}
	}
}
