using System;
using System.Text.Json;
using System.Diagnostics;
using System.Drawing;

namespace LANNELIO.Devices
{
    /// <summary>
    /// Runs an external detection executable on a saved image and parses the JSON it prints into a
    /// center offset and radius.
    /// </summary>
    public class TireCenterFinder
    {

        /// <summary>
        /// Try to find tire center on given snap image
        /// </summary>
        /// <param name="img">Tire snap image to detect center from</param>
        /// <param name="edge_detection_threshold">Detection treshold, higher value results in faster detection</param>
        /// <param name="detection_image_size">Size of image scaled for detection</param>
        /// <param name="minimumTireSizePercent">Minimum tire size calculation percentage of the image height. </param>
        /// <returns></returns>
        public static TireCenterResult FindTireCenter(Image img, Byte edge_detection_threshold, Int32 detection_image_size, Byte minimumTireSizePercent)
        {
            
            // GetTempFileName creates an empty file; both it and the ".jpg" path written below
            // are removed in the finally block.
            var tempBasePath = System.IO.Path.GetTempFileName();
            var tempFilePath = tempBasePath + ".jpg";
            Image im = null;
            TireCenterResult detectionResult;
            try
            {
                // The clone is what gets saved and disposed, so the caller's image is left open
                // and is handed back in the result.
                im = (Image)img.Clone();
                im.Save(tempFilePath, System.Drawing.Imaging.ImageFormat.Jpeg);
                // The executable is looked up relative to the working directory under "Tire center
                // finder/", so the current directory must be the application folder.
                detectionResult = FindTireCenter(tempFilePath, "tire_center_finder.exe", edge_detection_threshold, detection_image_size, minimumTireSizePercent);
                if(detectionResult != null)
                {
                    // The result holds an Image loaded from the temp file; it is disposed and
                    // replaced with the caller's image before the temp file is deleted.
                    detectionResult.Image?.Dispose();
                    detectionResult.Image = img;
                };
                return detectionResult;
            }
            finally
            {
                im?.Dispose();
                // Runs even when detection throws, so no temp JPEG is left behind.
                System.IO.File.Delete(tempBasePath);
                System.IO.File.Delete(tempFilePath);
            }
        }
        /// <summary>
        /// Try to find tire center on given snap image
        /// </summary>
        /// <param name="imagePath">Tire snap path to detect center from</param>
        /// <param name="executableFileName">File name of the detection executable</param>
        /// <param name="edge_detection_threshold">Detection treshold, higher value results in faster detection</param>
        /// <param name="detection_img_size">Size of image scaled for detection</param>
        /// <param name="minimumTireSizePercent">Minimum tire size calculation percentage of the image height. </param>
        /// <returns></returns>
        public static TireCenterResult FindTireCenter(string imagePath, string executableFileName, Byte edge_detection_threshold = 0, Int32 detection_img_size = 0, Byte minimumTireSizePercent = 20)
        {
            // A relative path, so the exe is resolved against the process working directory, not
            // the assembly location.
            String exepath = "Tire center finder/" + executableFileName;
            Process process = new Process();
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = exepath;
            // Quotes the path so spaces in the temp directory do not split the argument.
            String arg = "-i \"" + imagePath + "\"";
            // A threshold of 0 leaves the flag out, so the executable uses its own default.
            if(edge_detection_threshold > 0)
                arg += $" -edt {edge_detection_threshold}";
            if (detection_img_size > 0)
                arg += $" -dis {detection_img_size} -mins {minimumTireSizePercent}";
            startInfo.Arguments = arg;
            startInfo.RedirectStandardOutput = true;
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            process.StartInfo = startInfo;
            process.Start();
            // Reading the whole output before WaitForExit keeps the child from blocking on a full
            // stdout pipe.
            var result = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            // Filtering "command prompt text" in output
            int jsonStartIndex = result.IndexOf("{");
            // With no "{" the full text is parsed, so JsonDocument.Parse throws instead of
            // returning null.
            if (jsonStartIndex != -1)
            {
                // Remove the prefix
                result = result.Substring(jsonStartIndex);
            }
            
            using (var jsonData = JsonDocument.Parse(result))
            {
                JsonElement root = jsonData.RootElement;
                // Any missing key or wrong value kind falls through to return null; a key present
                // with a non-integer number makes GetInt32 throw.
                if (root.ValueKind == JsonValueKind.Object &&
                root.TryGetProperty("filename", out JsonElement filenameElement) &&
                root.TryGetProperty("x", out JsonElement xElement) &&
                root.TryGetProperty("y", out JsonElement yElement) &&
                root.TryGetProperty("r", out JsonElement rElement) &&
                filenameElement.ValueKind == JsonValueKind.String &&
                xElement.ValueKind == JsonValueKind.Number &&
                yElement.ValueKind == JsonValueKind.Number &&
                rElement.ValueKind == JsonValueKind.Number)
                {
                    Point tireCenter = new Point(xElement.GetInt32(), yElement.GetInt32());
                    int radius = rElement.GetInt32();
                    // Image.FromFile keeps the file locked until the image is disposed, so callers
                    // must dispose it before deleting the file.
                    return new TireCenterResult(Image.FromFile(imagePath), tireCenter, radius);
                }
            }
            
            return null;
        }
        
        /// <summary>
        /// Draw results found by the <see cref="TireCenterFinder.FindTireCenter"/> to the Image
        /// </summary>
        /// <param name="image">Image to draw to</param>
        /// <param name="offset">Offset for cross point</param>
        /// <param name="radius">Tire axis circle radius</param>
        /// <param name="color">Cross and circle color</param>
        public static void DrawTireCenter(System.Drawing.Image image, Point offset, int radius, Color color)
        {
            // Draws on the image in place, so an indexed-pixel image makes Graphics.FromImage
            // throw.
            using (Graphics gfx = Graphics.FromImage(image))
            using (Pen pen = new Pen(color, 5))
            {
                
                // The offset is relative to the image center, e.g. a 1000x800 image with offset
                // (20,-10) puts the cross at (520,390).
                int centerX = image.Width / 2 + offset.X;
                int centerY = image.Height / 2 + offset.Y;
                // The cross arms are fixed at 100 pixels either side, independent of the radius.
                gfx.DrawLine(pen, centerX - 100, centerY, centerX + 100, centerY);
                gfx.DrawLine(pen, centerX, centerY - 100, centerX, centerY + 100);
                gfx.DrawEllipse(pen, new Rectangle(centerX - radius, centerY - radius, radius * 2, radius * 2));
            }
        }
        
    }
    /// <summary>
    /// Holds a detection: the image, the tire center as an offset from the image center, and the
    /// radius in pixels.
    /// </summary>
    public class TireCenterResult
    {
        public Image Image { get; set; }
        public Point TireCenterOffset { get; set; }
        public int Radius { get; set; }
        /// <summary>
        /// Bounding square of the detected circle in image pixels; empty when there is no image.
        /// </summary>
        public Rectangle Area
        {
            get
            {
                if (Image == null)
                    return Rectangle.Empty;
                else
                    return new Rectangle(Image.Width / 2 + TireCenterOffset.X - Radius, Image.Height / 2 + TireCenterOffset.Y - Radius, Radius * 2, Radius * 2);
            }
        }
        public TireCenterResult(Image img, Point centerOffset, int radius)
        {
            Image = img;
            TireCenterOffset = centerOffset;
            Radius = radius;
        }
    }
}
