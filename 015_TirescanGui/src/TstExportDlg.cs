using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Gui.Properties;

namespace Tirescan.Gui
{
    /// <summary>
    /// Exports a tire to a TST file: the area of the scan to keep (percent of width and height)
    /// and the file to write.
    /// </summary>
    public class TstExportDlg : DefaultDialogButtonForm
    {
        private readonly BaseTireMap tire;
        private readonly TireMapProject project;
        private readonly NumericUpDown numLeft = CreateNumeric(0);
        private readonly NumericUpDown numTop = CreateNumeric(0);
        private readonly NumericUpDown numRight = CreateNumeric(100);
        private readonly NumericUpDown numBottom = CreateNumeric(100);

        public TstExportDlg(BaseTireMap tire, TireMapProject project)
        {
            this.tire = tire;
            this.project = project;
            Text = string.Format(Strings.ExportAsXFile, "TST");
            ClientSize = new Size(360, 200);
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(10) };
            foreach (var (text, num) in new[] { ("Left %", numLeft), ("Top %", numTop), ("Right %", numRight), ("Bottom %", numBottom) })
            {
                table.Controls.Add(new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left });
                table.Controls.Add(num);
            }
            Controls.Add(table);
            table.BringToFront();
        }

        /// <summary>The files written; set when the dialog closes with OK.</summary>
        public string[] OutFilePaths { get; private set; } = [];

        /// <summary>The kept area in percent; empty when the whole scan is kept.</summary>
        public Rectangle CutAreaPercentage
        {
            get
            {
                var area = Rectangle.FromLTRB((int)numLeft.Value, (int)numTop.Value, (int)numRight.Value, (int)numBottom.Value);
                return area == new Rectangle(0, 0, 100, 100) ? Rectangle.Empty : area;
            }
        }

        private static NumericUpDown CreateNumeric(int value) => new NumericUpDown { Minimum = 0, Maximum = 100, Value = value };

        protected override void OnOkPressed()
        {
            using var fileDialog = new TsSaveFileDialog();
            fileDialog.Title = Text;
            fileDialog.FileName = Controller.Instance.CreateDefaultName(tire, true);
            fileDialog.Filter = "TST|*.tst";
            if (fileDialog.ShowDialog(this) != DialogResult.OK)
                return;
            try
            {
                Controller.Instance.ExportToTstMappingFile(tire, project, fileDialog.FileName, CutAreaPercentage);
                OutFilePaths = [fileDialog.FileName];
                base.OnOkPressed();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }
    }
}
