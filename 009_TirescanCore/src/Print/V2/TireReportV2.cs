using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using LANNELIO.Print.Pdf;

namespace LANNELIO.Print.V2
{
    /// <summary>
    /// The tire report: a first page with company, date, vehicle table, vehicle summary, general
    /// notes, braking distance and comment, then pages with the tire containers. Call
    /// <see cref="UpdateDocument"/> after setting the content, then save it as PDF or each page as
    /// HTML.
    /// </summary>
    public class TireReportV2 : PrintBase
    {
        /// <summary>The most rows the vehicle table of the report holds.</summary>
        public static int TableMaxLength => 8;

        private const string DefaultTemplate =
            "<!DOCTYPE html><html><head><meta charset=\"utf-8\"/><title>{Title}</title></head>" +
            "<body style=\"font-family:sans-serif;width:190mm\">{Content}</body></html>";

        public DateTime Date { get; set; } = DateTime.Now;
        public string CompanyInfoText { get; set; }
        public Image CustomerLogo { get; set; }
        public Dictionary<string, string> TableInfos { get; set; } = new Dictionary<string, string>();
        public Image VehicleSummaryImg { get; set; }
        /// <summary>Heading of the vehicle summary; may hold inline HTML such as a span.</summary>
        public string CaptionWheelCondition { get; set; } = Tirescan.Core.Properties.Strings.WheelCondition;
        public IEnumerable<string> GeneralRatingNodes { get; set; } = Array.Empty<string>();
        public bool ShowBrakingDistance { get; set; }
        public Color BrakeDistanceColor { get; set; } = Color.White;
        public int BrakeDistancePercentage { get; set; }
        public string Comment { get; set; }
        public BaseTireContainer[] ContentContainer { get; set; } = Array.Empty<BaseTireContainer>();

        /// <summary>Containers of each page after the first one, set by <see cref="UpdateDocument"/>.</summary>
        internal List<BaseTireContainer[]> ContainerPages { get; } = new List<BaseTireContainer[]>();

        public int PageCount => 1 + ContainerPages.Count;

        /// <summary>The date and the braking distance label of the HTML page, in the output language, set by <see cref="UpdateDocument"/>.</summary>
        private string dateText, brakingDistanceText;

        public TireReportV2(string templatePath) : base(templatePath)
        {
        }

        /// <summary>Distributes the tire containers onto the pages and forms the texts that depend on the output language.</summary>
        public void UpdateDocument()
        {
            dateText = Date.ToString("d");
            brakingDistanceText = Tirescan.Core.Properties.Strings.BrakingDistance;
            ContainerPages.Clear();
            var containers = (ContentContainer ?? Array.Empty<BaseTireContainer>()).Where(c => c != null).ToArray();
            int perPage = containers.Length == 0 ? 1 : containers.Min(c => c.ContainersPerPage);
            for (int i = 0; i < containers.Length; i += perPage)
            {
                ContainerPages.Add(containers.Skip(i).Take(perPage).ToArray());
            }
        }

        /// <summary>The table rows that are printed, at most <see cref="TableMaxLength"/>.</summary>
        internal KeyValuePair<string, string>[] GetTableRows() => (TableInfos ?? new Dictionary<string, string>()).Take(TableMaxLength).ToArray();

        /// <summary>The caption without its markup, for the PDF.</summary>
        internal string GetPlainCaption() => WebUtility.HtmlDecode(Regex.Replace(CaptionWheelCondition ?? string.Empty, "<[^>]*>", string.Empty));

        public void SaveToPdf(string path)
        {
            PdfReportWriter.Save(this, path);
        }

        /// <summary>Writes one page (0 is the first) as a standalone HTML file with embedded images.</summary>
        public void SaveHTML(int pageIndex, string path)
        {
            if (pageIndex < 0 || pageIndex >= PageCount)
            {
                throw new ArgumentOutOfRangeException(nameof(pageIndex));
            }
            var content = new StringBuilder();
            if (pageIndex == 0)
            {
                content.Append("<table style=\"width:100%\"><tr><td>").Append(ImageToHtml(CustomerLogo, "max-height:60px"))
                    .Append("</td><td style=\"white-space:pre-line\">").Append(Encode(CompanyInfoText))
                    .Append("</td><td style=\"text-align:right\">").Append(Encode(dateText)).Append("</td></tr></table>");
                content.Append("<table>");
                foreach (var row in GetTableRows())
                {
                    content.Append("<tr><td>").Append(Encode(row.Key)).Append("</td><td>").Append(Encode(row.Value)).Append("</td></tr>");
                }
                content.Append("</table>");
                content.Append("<h3>").Append(CaptionWheelCondition).Append("</h3>").Append(ImageToHtml(VehicleSummaryImg, "max-width:50%"));
                content.Append("<ul>").Append(string.Concat((GeneralRatingNodes ?? Array.Empty<string>()).Select(n => "<li>" + Encode(n) + "</li>"))).Append("</ul>");
                if (ShowBrakingDistance)
                {
                    content.Append($"<p>{Encode(brakingDistanceText)} <span style=\"background:{ColorToHtml(BrakeDistanceColor)};padding:0 6px\">{BrakeDistancePercentage} %</span></p>");
                }
                if (!string.IsNullOrEmpty(Comment))
                {
                    content.Append("<p style=\"white-space:pre-line\">").Append(Encode(Comment)).Append("</p>");
                }
            }
            else
            {
                foreach (var container in ContainerPages[pageIndex - 1])
                {
                    content.Append(container.GetHtml());
                }
            }
            File.WriteAllText(path, FillTemplate(DefaultTemplate, new Dictionary<string, string>
            {
                ["Title"] = Encode(GetPlainCaption()),
                ["Content"] = content.ToString(),
            }), Encoding.UTF8);
        }
    }
}
