using System.Drawing.Imaging;
using LANNELIO.Print.V2;
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace LANNELIO.Print.Pdf
{
    /// <summary>Draws a <see cref="TireReportV2"/> onto A4 pages of a PDF file.</summary>
    public static class PdfReportWriter
    {
        private const double Margin = 36;
        private const string FontFamily = "Arial";

        static PdfReportWriter()
        {
            if (GlobalFontSettings.FontResolver == null)
            {
                GlobalFontSettings.FontResolver = new SystemFontResolver();
            }
        }

        public static void Save(TireReportV2 report, string path)
        {
            if (report.ContainerPages.Count == 0 && report.ContentContainer?.Length > 0)
            {
                report.UpdateDocument();
            }
            using var document = new PdfDocument();
            document.Info.Title = report.GetPlainCaption();
            DrawFirstPage(report, document.AddPage());
            foreach (var containers in report.ContainerPages)
            {
                DrawContainerPage(containers, document.AddPage());
            }
            document.Save(path);
        }

        private static void DrawFirstPage(TireReportV2 report, PdfPage page)
        {
            using var gfx = XGraphics.FromPdfPage(page);
            var text = new XTextFormatter(gfx);
            var regular = new XFont(FontFamily, 10);
            var bold = new XFont(FontFamily, 12, XFontStyleEx.Bold);
            double width = page.Width.Point - 2 * Margin;
            double y = Margin;

            // Header: logo, company, date.
            DrawImage(gfx, report.CustomerLogo, new XRect(Margin, y, 150, 60));
            text.DrawString(report.CompanyInfoText ?? string.Empty, regular, XBrushes.Black, new XRect(Margin + 170, y, width - 290, 60), XStringFormats.TopLeft);
            gfx.DrawString(report.Date.ToString("d"), regular, XBrushes.Black, new XRect(Margin, y, width, 14), XStringFormats.TopRight);
            y += 75;

            foreach (var row in report.GetTableRows())
            {
                gfx.DrawString(row.Key ?? string.Empty, regular, XBrushes.Black, new XRect(Margin, y, 150, 14), XStringFormats.TopLeft);
                gfx.DrawString(row.Value ?? string.Empty, regular, XBrushes.Black, new XRect(Margin + 150, y, width - 150, 14), XStringFormats.TopLeft);
                y += 16;
            }
            y += 10;

            gfx.DrawString(report.GetPlainCaption(), bold, XBrushes.Black, new XRect(Margin, y, width, 16), XStringFormats.TopLeft);
            y += 22;
            if (report.VehicleSummaryImg != null)
            {
                y += DrawImage(gfx, report.VehicleSummaryImg, new XRect(Margin, y, width / 2, 280)) + 10;
            }
            foreach (var note in report.GeneralRatingNodes ?? Array.Empty<string>())
            {
                text.DrawString("• " + note, regular, XBrushes.Black, new XRect(Margin, y, width, 28), XStringFormats.TopLeft);
                y += 16;
            }
            if (report.ShowBrakingDistance)
            {
                y += 6;
                gfx.DrawRectangle(new XSolidBrush(ToXColor(report.BrakeDistanceColor)), Margin + 110, y, 50, 14);
                gfx.DrawString(Tirescan.Core.Properties.Strings.BrakingDistance, regular, XBrushes.Black, new XRect(Margin, y, 110, 14), XStringFormats.TopLeft);
                gfx.DrawString(report.BrakeDistancePercentage + " %", regular, XBrushes.Black, new XRect(Margin + 110, y, 50, 14), XStringFormats.Center);
                y += 20;
            }
            if (!string.IsNullOrEmpty(report.Comment))
            {
                text.DrawString(report.Comment, regular, XBrushes.Black, new XRect(Margin, y + 6, width, page.Height.Point - Margin - y - 6), XStringFormats.TopLeft);
            }
        }

        private static void DrawContainerPage(BaseTireContainer[] containers, PdfPage page)
        {
            using var gfx = XGraphics.FromPdfPage(page);
            double width = page.Width.Point - 2 * Margin, height = page.Height.Point - 2 * Margin;
            int columns = containers.Length > 2 || containers.Any(c => c.ContainersPerPage > 2) ? 2 : 1;
            int rows = (int)Math.Ceiling(containers.Length / (double)columns);
            double cellWidth = width / columns, cellHeight = height / Math.Max(rows, containers.Max(c => c.ContainersPerPage) / columns);
            for (int i = 0; i < containers.Length; i++)
            {
                var cell = new XRect(Margin + i % columns * cellWidth, Margin + i / columns * cellHeight, cellWidth, cellHeight);
                cell.Inflate(-4, -4);
                DrawContainer(gfx, containers[i], cell);
            }
        }

        private static void DrawContainer(XGraphics gfx, BaseTireContainer container, XRect area)
        {
            var text = new XTextFormatter(gfx);
            var bold = new XFont(FontFamily, 11, XFontStyleEx.Bold);
            var small = new XFont(FontFamily, 8);
            gfx.DrawRectangle(XPens.LightGray, area);
            double x = area.X + 6, y = area.Y + 6, width = area.Width - 12;

            gfx.DrawString(container.TirePosition ?? string.Empty, bold, XBrushes.Black, new XRect(x, y, width * 0.6, 14), XStringFormats.TopLeft);
            if (!string.IsNullOrEmpty(container.RatingText))
            {
                var badge = new XRect(x + width * 0.6, y, width * 0.4, 14);
                gfx.DrawRectangle(new XSolidBrush(ToXColor(container.RatingColor)), badge);
                gfx.DrawString(container.RatingText, bold, XBrushes.Black, badge, XStringFormats.Center);
            }
            y += 20;

            double imageHeight = area.Height * 0.45;
            double used = DrawImage(gfx, container.MeasureImage, new XRect(x, y, width * 0.64, imageHeight));
            used = Math.Max(used, DrawImage(gfx, container.GetPrintPhoto(), new XRect(x + width * 0.66, y, width * 0.34, imageHeight)));
            y += used + 6;

            foreach (var node in container.TireRatingNodes ?? Array.Empty<ImageListElement>())
            {
                DrawImage(gfx, node.Image, new XRect(x, y, 10, 10));
                text.DrawString(node.Text ?? string.Empty, small, XBrushes.Black, new XRect(x + 14, y, width - 14, 20), XStringFormats.TopLeft);
                y += 12;
            }
            y += 4;
            foreach (var line in container.GetInfoLines())
            {
                if (y > area.Bottom - 10)
                    break;
                text.DrawString(line ?? string.Empty, small, XBrushes.Black, new XRect(x, y, width, 20), XStringFormats.TopLeft);
                y += 11;
            }
        }

        /// <summary>Draws the image into the area, keeping its aspect ratio; returns the height used.</summary>
        private static double DrawImage(XGraphics gfx, Image image, XRect area)
        {
            if (image == null || image.Width == 0 || image.Height == 0)
            {
                return 0;
            }
            var stream = new MemoryStream();
            image.Save(stream, ImageFormat.Png);
            stream.Position = 0;
            using var ximage = XImage.FromStream(stream);
            double scale = Math.Min(area.Width / image.Width, area.Height / image.Height);
            double w = image.Width * scale, h = image.Height * scale;
            gfx.DrawImage(ximage, area.X, area.Y, w, h);
            return h;
        }

        private static XColor ToXColor(Color color) => color.IsEmpty ? XColors.White : XColor.FromArgb(color.A, color.R, color.G, color.B);

        /// <summary>
        /// Gives PDFsharp the font files of the system (Windows font folder, or DejaVu/Liberation on
        /// Linux); every family name maps to the first sans-serif font found.
        /// </summary>
        private sealed class SystemFontResolver : IFontResolver
        {
            private static readonly string[] Folders =
            {
                Environment.GetFolderPath(Environment.SpecialFolder.Fonts),
                "/usr/share/fonts/truetype/dejavu",
                "/usr/share/fonts/truetype/liberation",
                "/usr/share/fonts/truetype/liberation2",
            };
            private static readonly string[] Regular = { "arial.ttf", "DejaVuSans.ttf", "LiberationSans-Regular.ttf" };
            private static readonly string[] Bold = { "arialbd.ttf", "DejaVuSans-Bold.ttf", "LiberationSans-Bold.ttf" };

            public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
            {
                return new FontResolverInfo(isBold ? "bold" : "regular");
            }

            public byte[] GetFont(string faceName)
            {
                var names = faceName == "bold" ? Bold.Concat(Regular) : Regular;
                foreach (var name in names)
                {
                    foreach (var folder in Folders.Where(f => !string.IsNullOrEmpty(f)))
                    {
                        var file = Path.Combine(folder, name);
                        if (File.Exists(file))
                            return File.ReadAllBytes(file);
                    }
                }
                throw new FileNotFoundException("No TrueType font found for the printout (install fonts-dejavu-core).");
            }
        }
    }
}
