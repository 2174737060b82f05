namespace LANNELIO.Print.V2
{
    /// <summary>
    /// One tire on the printout: position, rating, tread image, photo, rating notes and tire data.
    /// The kinds differ in size (tires per page) and in the tire data they list.
    /// </summary>
    public abstract class BaseTireContainer : PrintBase
    {
        private const string DefaultTemplate =
            "<div style=\"display:inline-block;vertical-align:top;box-sizing:border-box;width:{Width}%;border:1px solid #bbb;padding:6px\">" +
            "<div style=\"font-weight:bold\">{TirePosition} <span style=\"background:{RatingColor};padding:0 6px\">{RatingText}</span></div>" +
            "<div>{MeasureImage}{Photo}</div><div>{RatingNodes}</div><div style=\"font-size:9pt\">{TireInfo}</div></div>";

        /// <summary>Pixel size in which the tread image fits its place best.</summary>
        public abstract Size OptimalMeasureImageSize { get; }

        /// <summary>How many containers of this kind share one page.</summary>
        public abstract int ContainersPerPage { get; }

        public Image MeasureImage { get; set; }
        public bool ShowShadowAtMeasureImage { get; set; } = true;
        public Image[] Photoes { get; set; }
        public bool UsePhotosFullResolution { get; set; }
        public string TirePosition { get; set; }
        public string RatingText { get; set; }
        public Color RatingColor { get; set; } = Color.White;
        public IEnumerable<ImageListElement> TireRatingNodes { get; set; } = Array.Empty<ImageListElement>();

        protected BaseTireContainer(string templatePath) : base(templatePath)
        {
        }

        /// <summary>The tire data rows shown below the rating notes.</summary>
        public abstract IEnumerable<string> GetInfoLines();

        /// <summary>
        /// The photo as it goes into the printout: scaled down to the size of its place unless
        /// <see cref="UsePhotosFullResolution"/> is set.
        /// </summary>
        public Image GetPrintPhoto()
        {
            var photo = Photoes?.FirstOrDefault(p => p != null);
            return UsePhotosFullResolution ? photo : ShrinkImage(OptimalMeasureImageSize.Width, OptimalMeasureImageSize.Height, photo);
        }

        public string GetHtml()
        {
            var nodes = string.Concat((TireRatingNodes ?? Array.Empty<ImageListElement>()).Select(n =>
                $"<div>{ImageToHtml(n.Image, "height:14px;vertical-align:middle")} {Encode(n.Text)}</div>"));
            string shadow = ShowShadowAtMeasureImage ? "box-shadow:2px 2px 4px #888;" : "";
            return FillTemplate(DefaultTemplate, new Dictionary<string, string>
            {
                ["Width"] = (ContainersPerPage > 1 ? 49 : 100).ToString(),
                ["TirePosition"] = Encode(TirePosition),
                ["RatingText"] = Encode(RatingText),
                ["RatingColor"] = ColorToHtml(RatingColor),
                ["MeasureImage"] = ImageToHtml(MeasureImage, shadow + "max-width:64%"),
                ["Photo"] = ImageToHtml(GetPrintPhoto(), "max-width:34%;margin-left:2%"),
                ["RatingNodes"] = nodes,
                ["TireInfo"] = string.Join("<br/>", GetInfoLines().Select(Encode)),
            });
        }
    }

    /// <summary>Four tires per page with up to three lines of tire data.</summary>
    public class Tire_Small_Container : BaseTireContainer
    {
        public override Size OptimalMeasureImageSize => new Size(400, 260);
        public override int ContainersPerPage => 4;
        public IEnumerable<string> TireInfoTexts { get; set; } = Array.Empty<string>();

        public Tire_Small_Container(string templatePath) : base(templatePath)
        {
        }

        public override IEnumerable<string> GetInfoLines() => TireInfoTexts ?? Array.Empty<string>();
    }

    /// <summary>One tire on a page (single tire projects).</summary>
    public class Tire_Big_Container : Tire_Small_Container
    {
        public override Size OptimalMeasureImageSize => new Size(800, 520);
        public override int ContainersPerPage => 1;

        public Tire_Big_Container(string templatePath) : base(templatePath)
        {
        }
    }

    /// <summary>Two tires per page with a table of tire data.</summary>
    public class TireDetailContainer : BaseTireContainer
    {
        public override Size OptimalMeasureImageSize => new Size(560, 300);
        public override int ContainersPerPage => 2;
        public IEnumerable<KeyValuePair<string, string>> TireData { get; set; } = Array.Empty<KeyValuePair<string, string>>();

        public TireDetailContainer(string templatePath) : base(templatePath)
        {
        }

        public override IEnumerable<string> GetInfoLines() => (TireData ?? Array.Empty<KeyValuePair<string, string>>()).Select(d => $"{d.Key} {d.Value}");
    }
}
