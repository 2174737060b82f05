// Stand-in for the outside program "tire-center-tool.exe" (the maker's tire finder that
// Tirescan.Core.ImageTireFinder starts). Same command line and files: it watches
// --input-folder for images and writes "<image name>.json" into --output-folder with the tires
// it finds: {"filename":..., "tires":[{"x","y","ro","ri","outer_box":[l,t,r,b],"aspect_ratio"}]},
// x/y being the tire center as offset from the image center. Images it cannot read go to
// --failed-folder. The tire is found as the largest dark (rubber) region after an Otsu threshold.
// It also stands in for "tire_center_finder.exe" (LANNELIO.Devices.TireCenterFinder, TSC station):
// "-i IMAGE [-edt N] [-dis SIZE -mins PERCENT]" prints {"filename","x","y","r"} of the tire in IMAGE
// (x/y its centre as offset from the image centre, r its outer radius), found on a copy of at most
// SIZE px per side (default 200) and at least PERCENT % of the image height wide; without a tire
// only "filename" is printed. -edt (edge threshold) is accepted; the Otsu threshold replaces it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace TireCenterTool
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string image = Arg(args, "-i");
            if (image != null)
                return PrintCenter(image, int.Parse(Arg(args, "-dis") ?? "200"), int.Parse(Arg(args, "-mins") ?? "0"));
            string input = Arg(args, "--input-folder"), output = Arg(args, "--output-folder"), failed = Arg(args, "--failed-folder");
            bool copyImage = Array.IndexOf(args, "--copy-image") >= 0;
            if (input == null || output == null)
            {
                Console.Error.WriteLine("usage: tire-center-tool --input-folder DIR --output-folder DIR [--failed-folder DIR] [--copy-image]");
                return 2;
            }
            Directory.CreateDirectory(output);
            if (failed != null)
                Directory.CreateDirectory(failed);
            Console.WriteLine("Watching " + input);
            int parent = ParentId();
            while (parent == 0 || ParentId() == parent)
            {
                if (Directory.Exists(input))
                {
                    foreach (var file in Directory.GetFiles(input).Where(f => new[] { ".jpg", ".jpeg", ".png", ".bmp" }.Contains(Path.GetExtension(f).ToLowerInvariant())))
                    {
                        Process(file, output, failed, copyImage);
                    }
                }
                Thread.Sleep(50);
            }
            return 0;
        }

        private static string Arg(string[] args, string name)
        {
            int i = Array.IndexOf(args, name);
            return i >= 0 && i + 1 < args.Length ? args[i + 1] : null;
        }

        /// <summary>Parent process id on Linux (0 elsewhere); the tool ends when its starter is gone.</summary>
        private static int ParentId()
        {
            try
            {
                var stat = File.ReadAllText("/proc/self/stat");
                return int.Parse(stat.Substring(stat.LastIndexOf(')') + 2).Split(' ')[1], CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        private static void Process(string file, string output, string failed, bool copyImage)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            string tires;
            // A file written to within the last 100 ms may still be being saved: next round. (On Windows the
            // writer's lock gives the IOException below; Linux lets a half written image be read.)
            if (File.GetLastWriteTimeUtc(file) > DateTime.UtcNow.AddMilliseconds(-100))
                return;
            try
            {
                Bitmap bitmap;
                using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                    bitmap = new Bitmap(stream);
                using (bitmap)
                    tires = FindTire(bitmap);
                if (copyImage)
                    File.Copy(file, Path.Combine(output, Path.GetFileName(file)), true);
                File.Delete(file);
            }
            catch (IOException)
            {
                return; // still being written: next round
            }
            catch (ArgumentException)
            {
                tires = "";
                if (failed != null)
                    File.Copy(file, Path.Combine(failed, Path.GetFileName(file)), true);
                File.Delete(file);
            }
            string json = "{\"filename\":\"" + Path.GetFileName(file).Replace("\\", "\\\\").Replace("\"", "\\\"") + "\",\"tires\":[" + tires + "]}";
            string temp = Path.Combine(output, name + ".tmp");
            File.WriteAllText(temp, json);
            File.Move(temp, Path.Combine(output, name + ".json"));
        }

        /// <summary>Prints the tire_center_finder.exe answer for one image.</summary>
        private static int PrintCenter(string file, int size, int minPercent)
        {
            string json = "{\"filename\":\"" + Path.GetFileName(file).Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
            using (var bitmap = new Bitmap(file))
            {
                var box = Locate(bitmap, size);
                if (box != null && box[3] - box[1] >= bitmap.Height * minPercent / 100)
                    json += string.Format(CultureInfo.InvariantCulture, ",\"x\":{0},\"y\":{1},\"r\":{2}",
                        (box[0] + box[2]) / 2 - bitmap.Width / 2, (box[1] + box[3]) / 2 - bitmap.Height / 2, Math.Max(box[2] - box[0], box[3] - box[1]) / 2);
            }
            Console.WriteLine(json + "}");
            return 0;
        }

        /// <summary>JSON of the tire found in the image, or an empty string.</summary>
        private static string FindTire(Bitmap image)
        {
            var box = Locate(image, 200);
            if (box == null)
                return "";
            int left = box[0], top = box[1], right = box[2], bottom = box[3];
            int cx = (left + right) / 2 - image.Width / 2, cy = (top + bottom) / 2 - image.Height / 2;
            int ro = Math.Max(right - left, bottom - top) / 2;
            double aspect = (double)(right - left) / Math.Max(1, bottom - top);
            return string.Format(CultureInfo.InvariantCulture, "{{\"x\":{0},\"y\":{1},\"ro\":{2},\"outer_box\":[{3},{4},{5},{6}],\"aspect_ratio\":{7:0.###}}}",
                cx, cy, ro, left, top, right, bottom, aspect);
        }

        /// <summary>Bounding box [left, top, right, bottom] of the tire in the image, or null.</summary>
        private static int[] Locate(Bitmap image, int size)
        {
            // Work on a copy of at most size px per side.
            double scale = Math.Min(1.0, (double)size / Math.Max(image.Width, image.Height));
            int w = Math.Max(1, (int)(image.Width * scale)), h = Math.Max(1, (int)(image.Height * scale));
            var gray = new byte[w * h];
            using (var small = new Bitmap(w, h))
            {
                using (var g = Graphics.FromImage(small))
                    g.DrawImage(image, 0, 0, w, h);
                for (int y = 0; y < h; y++)
                    for (int x = 0; x < w; x++)
                    {
                        var c = small.GetPixel(x, y);
                        gray[y * w + x] = (byte)((c.R * 299 + c.G * 587 + c.B * 114) / 1000);
                    }
            }
            int threshold = Otsu(gray);
            // Largest 4-connected region of dark pixels.
            var label = new int[w * h];
            int best = 0, bestCount = 0, next = 0;
            int[] box = null;
            for (int start = 0; start < gray.Length; start++)
            {
                if (gray[start] > threshold || label[start] != 0)
                    continue;
                next++;
                int count = 0, l = w, t = h, r = -1, b = -1;
                var stack = new Stack<int>();
                stack.Push(start);
                label[start] = next;
                while (stack.Count > 0)
                {
                    int i = stack.Pop(), x = i % w, y = i / w;
                    count++;
                    l = Math.Min(l, x); r = Math.Max(r, x); t = Math.Min(t, y); b = Math.Max(b, y);
                    foreach (int n in new[] { x > 0 ? i - 1 : -1, x < w - 1 ? i + 1 : -1, y > 0 ? i - w : -1, y < h - 1 ? i + w : -1 })
                    {
                        if (n >= 0 && label[n] == 0 && gray[n] <= threshold)
                        {
                            label[n] = next;
                            stack.Push(n);
                        }
                    }
                }
                if (count > bestCount)
                {
                    bestCount = count;
                    best = next;
                    box = new[] { l, t, r + 1, b + 1 };
                }
            }
            // A region below 1 % of the image is no tire.
            if (best == 0 || bestCount < gray.Length / 100)
                return null;
            return new[] { (int)Math.Round(box[0] / scale), (int)Math.Round(box[1] / scale),
                Math.Min(image.Width, (int)Math.Round(box[2] / scale)), Math.Min(image.Height, (int)Math.Round(box[3] / scale)) };
        }

        private static int Otsu(byte[] gray)
        {
            var hist = new int[256];
            foreach (var v in gray)
                hist[v]++;
            double total = gray.Length, sum = 0;
            for (int i = 0; i < 256; i++)
                sum += i * hist[i];
            double sumB = 0, wB = 0, bestVar = -1;
            int threshold = 0;
            for (int i = 0; i < 256; i++)
            {
                wB += hist[i];
                if (wB == 0)
                    continue;
                double wF = total - wB;
                if (wF == 0)
                    break;
                sumB += i * hist[i];
                double mB = sumB / wB, mF = (sum - sumB) / wF;
                double between = wB * wF * (mB - mF) * (mB - mF);
                if (between > bestVar)
                {
                    bestVar = between;
                    threshold = i;
                }
            }
            return threshold;
        }
    }
}
