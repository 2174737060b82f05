using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Gui.Properties;
using Tirescan.Ocr;

namespace Tirescan.Gui
{
    /// <summary>
    /// Shows the result of the OCR of a tire photo: one box per label (manufacturer, model, size,
    /// load and speed index, DOT, season) where the user checks and corrects the text, and the
    /// tires the result is applied to.
    /// </summary>
    public class OcrCheckDlg : DefaultDialogButtonForm
    {
        private readonly PictureBox picture = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
        private readonly FlowLayoutPanel panelLabels = new FlowLayoutPanel { Dock = DockStyle.Right, Width = 380, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
        private readonly RadioButton radioSourceTire = new RadioButton { AutoSize = true, Text = Strings.OnlyThisTire, Checked = true };
        private readonly RadioButton radioAxle = new RadioButton { AutoSize = true, Text = Strings.OnlyAxle };
        private readonly RadioButton radioAll = new RadioButton { AutoSize = true, Text = Strings.AllTires };

        public OcrCheckDlg()
        {
            Text = Strings.OcrCorrection;
            ClientSize = new Size(1000, 700);
            var applyPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32 };
            applyPanel.Controls.AddRange(new Control[] { radioSourceTire, radioAxle, radioAll });
            radioAxle.Visible = Settings.Default.OcrAllowApplyAxlewise;
            radioAll.Visible = Settings.Default.OcrAllowApplyAll;
            Controls.Add(picture);
            Controls.Add(panelLabels);
            Controls.Add(applyPanel);
            picture.BringToFront();
        }

        public TireMapOcrResult TireOcrResult { get; set; }

        public TireMap Tire { get; set; }

        /// <summary>Whether the boxes start with the values already entered at the tire instead of the OCR texts.</summary>
        public bool OverrideOcrWithTireInfosEnabled { get; set; }

        public OcrApplySelection ApplySelection => radioAll.Checked ? OcrApplySelection.ApplyToAll
            : radioAxle.Checked ? OcrApplySelection.ApplyAxlewise : OcrApplySelection.ApplySourceTire;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            var result = TireOcrResult?.Result;
            if (result == null)
                return;
            var photo = result.ResultPhoto ?? result.SourcePhoto;
            picture.Image = photo;
            var tire = OverrideOcrWithTireInfosEnabled ? Tire : null;
            AddBox(result.Manufacturer, tire?.Manufacturer, photo);
            AddBox(result.Model, tire?.Model, photo);
            AddBox(result.TireSize, tire?.TireSize, photo);
            AddBox(result.LoadIndex, tire?.LoadIndex, photo);
            AddBox(result.SpeedIndex, tire?.SpeedIndex, photo);
            AddBox(result.Dot, tire?.Dot, photo);
            var seasonBox = new OcrSeasonLabelBox { OcrLabel = result.Season, HeadText = result.Season.Name, Photo = photo, Width = 350 };
            if (tire != null && tire.Season != ETireSeasons.None)
                seasonBox.SetTextWithTireSeason(tire.Season);
            panelLabels.Controls.Add(seasonBox);
        }

        private void AddBox(OcrLabel label, string tireValue, Image photo)
        {
            if (label == null)
                return;
            if (!string.IsNullOrEmpty(tireValue) && tireValue != label.OcrText)
                label.CorrectedText = tireValue;
            panelLabels.Controls.Add(new OcrLabelBox { OcrLabel = label, HeadText = label.Name, Photo = photo, Width = 350 });
        }
    }
}
