/*
 * A CheckBox used as a flat toggle button for one rating level of one visual inspection
 * definition. It carries the definition, the level and the owning row for the list control to
 * read. It swaps its image whenever the checked state or ButtonImage changes: only a button
 * without text shows the icon, at full brightness when checked and as a cached dimmed copy
 * otherwise. GetRatingNote supplies the info and recommendation texts for the button's level.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Tirescan.Data;
using LANNELIO;

namespace Tirescan.Gui
{
    class VisualInspectionRadioBtn : CheckBox
    {
        /// <summary>
        /// Dimmed copy of ButtonImage, built lazily in UpdateText and dropped whenever ButtonImage
        /// is replaced.
        /// </summary>
        private Bitmap grayscaleButtonImage = null;
        private Image _buttonImage;

        public Image ButtonImage
        {
            get => _buttonImage;
            set
            {
                _buttonImage = value;
                grayscaleButtonImage = null;
                UpdateText();
            }
        }
        public VisualInspectionDefinition VisualInspectionSetting { get; set; }
        public ERatingLevel RatingLevel { get; set; }
        public VisualInspectionRow Row { get; set; }
        /// <summary>
        /// Proxies FlatAppearance.CheckedBackColor, so reading it returns the colour set when the
        /// button was created.
        /// </summary>
        public Color CheckedColor 
        {
            get => this.FlatAppearance.CheckedBackColor;
            set => this.FlatAppearance.CheckedBackColor = value;
        }

        private void UpdateText()
        {
            Image img = null;
            // Any text suppresses the image entirely: img stays null, so Image is cleared.
            if (this.Checked && string.IsNullOrEmpty(this.Text))
            {
                img = ButtonImage;
            }
            if (img == null && string.IsNullOrEmpty(this.Text) && ButtonImage != null)
            {
                if (grayscaleButtonImage == null)
                {
                    // Each pixel of a copy is passed through ChangeColorBrightness(0.5). The copy
                    // is cached, so repeated toggles reuse it instead of walking the pixels again.
                    grayscaleButtonImage = new Bitmap(ButtonImage);
                    for (int i = 0; i < ButtonImage.Width; i++)
                    {
                        for (int j = 0; j < ButtonImage.Height; j++)
                        {
                            Color newColor = grayscaleButtonImage.GetPixel(i, j);
                            grayscaleButtonImage.SetPixel(i, j, newColor.ChangeColorBrightness(0.5f));
                        }
                    }
                }
                img = grayscaleButtonImage;
            }
            this.Image = img;
        }

        public RatingNote GetRatingNote()
        {
            RatingNote note = new RatingNote();
            VisualInspectionDefinition visualInspectionSetting = VisualInspectionSetting;
            if (visualInspectionSetting != null)
            {
                // A missing definition, or a level other than Info, Marginal or Critical, gives an
                // empty note.
                switch (RatingLevel)
                {
                    case ERatingLevel.Info:
                        note = new RatingNote() { InfoText = visualInspectionSetting.InfoText, RecommendationText = visualInspectionSetting.InfoRecommendation };
                        break;
                    case ERatingLevel.Marginal:
                        note = new RatingNote() { InfoText = visualInspectionSetting.MarginalText, RecommendationText = visualInspectionSetting.MarginalRecommendation };
                        break;
                    case ERatingLevel.Critical:
                        note = new RatingNote() { InfoText = visualInspectionSetting.CriticalText, RecommendationText = visualInspectionSetting.CriticalRecommendation };
                        break;
                    default:
                        break;
                }
            }
            return note;
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            // Re-evaluated on every check change, so the icon swaps between full and dimmed.
            UpdateText();
        }
    }
}
