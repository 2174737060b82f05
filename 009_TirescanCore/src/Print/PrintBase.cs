using System.Drawing.Imaging;
using System.Net;
using System.Text;

namespace LANNELIO.Print
{
    /// <summary>
    /// Base of the printout elements: an element is written as HTML from a template and drawn into
    /// the PDF. The template of an element is the file "&lt;class name&gt;.html" in the template
    /// folder, or the built-in one when that file is missing; "{Name}" marks a value.
    /// </summary>
    public abstract class PrintBase
    {
        public string TemplatePath { get; }

        protected PrintBase(string templatePath)
        {
            TemplatePath = templatePath;
        }

        /// <summary>Fills the element's template with the given HTML values.</summary>
        protected string FillTemplate(string defaultTemplate, IDictionary<string, string> values)
        {
            string file = string.IsNullOrEmpty(TemplatePath) ? null : Path.Combine(TemplatePath, GetType().Name + ".html");
            var html = new StringBuilder(file != null && File.Exists(file) ? File.ReadAllText(file) : defaultTemplate);
            foreach (var value in values)
            {
                html.Replace("{" + value.Key + "}", value.Value ?? string.Empty);
            }
            return html.ToString();
        }

        protected static string Encode(string text) => WebUtility.HtmlEncode(text ?? string.Empty);

        protected static string ColorToHtml(Color color) => color.IsEmpty ? "transparent" : $"#{color.R:X2}{color.G:X2}{color.B:X2}";

        /// <summary>An img tag holding the image as PNG data, or an empty string without image.</summary>
        protected static string ImageToHtml(Image image, string style = "")
        {
            if (image == null)
            {
                return string.Empty;
            }
            using var stream = new MemoryStream();
            image.Save(stream, ImageFormat.Png);
            return $"<img style=\"{style}\" src=\"data:image/png;base64,{Convert.ToBase64String(stream.ToArray())}\"/>";
        }

        /// <summary>
        /// Returns the image scaled down to fit into the maximum size, keeping its aspect ratio. An
        /// image that already fits is returned as it is.
        /// </summary>
        public static Image ShrinkImage(int maxWidth, int maxHeight, Image image)
        {
            if (image == null || maxWidth <= 0 || maxHeight <= 0 || (image.Width <= maxWidth && image.Height <= maxHeight))
            {
                return image;
            }
            double scale = Math.Min((double)maxWidth / image.Width, (double)maxHeight / image.Height);
            var size = new Size(Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale)));
            var result = new Bitmap(size.Width, size.Height);
            using (var graphics = Graphics.FromImage(result))
            {
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(image, 0, 0, size.Width, size.Height);
            }
            return result;
        }

        /// <summary>Decodes a Base64 image; null when the data is no image.</summary>
        public static Image Base64ToImage(string data)
        {
            try
            {
                var stream = new MemoryStream(Convert.FromBase64String(data));
                return Image.FromStream(stream);
            }
            catch (Exception ex) when (ex is FormatException || ex is ArgumentException)
            {
                return null;
            }
        }

        /// <summary>Encodes the image with the given codec as Base64 (PNG without codec).</summary>
        public static string ImageToBase64(Image image, ImageCodecInfo codec, EncoderParameters parameters)
        {
            using var stream = new MemoryStream();
            if (codec != null)
                image.Save(stream, codec, parameters);
            else
                image.Save(stream, ImageFormat.Png);
            return Convert.ToBase64String(stream.ToArray());
        }
    }
}
