// Stand-in for the tire label OCR server that Tirescan.Ocr.OcrRApi calls (its hard-coded https
// host). A small HTTP server on 127.0.0.1 serving the client's routes under api/: uploadWait
// (multipart upload of a photo), result/{id} (result JSON), unrolled/{id} (the image; 404 when no
// tire text was found), correction/{id}, uses and label. It hands each photo to Debian's
// tesseract-ocr and reports what it reads: tire size (width/aspect ratio/radius), load and speed
// index, DOT date, XL, and the first two words as manufacturer and model, with tesseract's
// confidence as plausibility and its word boxes as image positions. It knows the tokens it was
// started with and their number of uses; an unknown or used-up token is answered with 401.
// Start: mono OcrServerStandIn.exe [port] [token=uses ...]; point the client at it with the
// OcrServerAddress setting (Tirescan.Ocr.Properties.Settings), e.g. http://127.0.0.1:port/api/.
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;

namespace OcrServerStandIn;

public sealed class OcrServerStandIn : IDisposable
{
    private sealed class Word
    {
        public string Text = "";
        public float Confidence;
        public int X1, Y1, X2, Y2;
        public int Start; // offset in the joined text
    }

    private readonly HttpListener listener = new();
    private readonly string folder = Path.Combine(Path.GetTempPath(), "OcrServerStandIn_" + Guid.NewGuid().ToString("N"));
    private readonly Dictionary<string, (int uses, int allowed)> tokens = new();
    private readonly Dictionary<string, JsonObject?> results = new();
    private readonly HashSet<string> manufacturers = new(), models = new();

    public Uri BaseAddress { get; }

    /// <summary>Base address of the API, for the client's OcrServerAddress setting.</summary>
    public Uri ApiAddress => new(BaseAddress, "api/");

    /// <summary>Corrections received, by image id.</summary>
    public Dictionary<string, JsonNode?> Corrections { get; } = new();

    /// <summary>Time the server takes before each answer, as a busy server does.</summary>
    public TimeSpan Delay { get; set; }

    /// <param name="tokens">Known tokens and how many uses each may make.</param>
    /// <param name="port">0 picks a free port.</param>
    public OcrServerStandIn(IDictionary<string, int> tokens, int port = 0)
    {
        foreach (var token in tokens)
            this.tokens[token.Key] = (0, token.Value);
        Directory.CreateDirectory(folder);
        if (port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        BaseAddress = new Uri($"http://127.0.0.1:{port}/");
        listener.Prefixes.Add(BaseAddress.ToString());
        listener.Start();
        listener.BeginGetContext(OnContext, null);
    }

    private void OnContext(IAsyncResult asyncResult)
    {
        HttpListenerContext context;
        try
        {
            context = listener.EndGetContext(asyncResult);
            listener.BeginGetContext(OnContext, null);
        }
        catch (Exception) { return; } // stopped
        try
        {
            Thread.Sleep(Delay);
            Handle(context);
        }
        catch (Exception ex)
        {
            try { Answer(context.Response, 500, new JsonObject { ["message"] = ex.Message }); } catch { }
        }
    }

    private void Handle(HttpListenerContext context)
    {
        var request = context.Request;
        var path = request.Url!.AbsolutePath.Trim('/');
        Console.WriteLine($"{request.HttpMethod} /{path}");
        var match = Regex.Match(path, @"^api/(?<route>[a-zA-Z]+)(/(?<id>[^/]+))?$");
        var route = match.Success ? request.HttpMethod + " " + match.Groups["route"].Value : "";
        var id = match.Groups["id"].Value;

        // Result and image links are handed out to the token's owner only, so they need no token.
        if (route == "GET result" || route == "GET unrolled")
        {
            JsonObject? result;
            lock (results)
                results.TryGetValue(id, out result);
            if (result == null)
                Answer(context.Response, 404, new JsonObject { ["message"] = "No tire found." });
            else if (route == "GET result")
                Answer(context.Response, 200, result);
            else
                Answer(context.Response, 200, "image/jpeg", File.ReadAllBytes(Path.Combine(folder, id + ".jpg")));
            return;
        }

        var token = request.Headers["token"] ?? "";
        lock (tokens)
        {
            if (!tokens.TryGetValue(token, out var count) || count.uses >= count.allowed)
            {
                Answer(context.Response, 401, new JsonObject { ["message"] = "Token disabled or end of uses." });
                return;
            }
            if (route == "POST uploadWait")
                tokens[token] = (count.uses + 1, count.allowed);
            else if (route == "GET uses")
            {
                Answer(context.Response, 200, new JsonObject { ["uses"] = count.uses, ["usesRemaining"] = count.allowed - count.uses });
                return;
            }
        }

        switch (route)
        {
            case "POST uploadWait":
                var image = ReadUploadedFile(request);
                if (image == null)
                {
                    Answer(context.Response, 400, new JsonObject { ["message"] = "No image file uploaded." });
                    return;
                }
                id = Guid.NewGuid().ToString("N");
                File.WriteAllBytes(Path.Combine(folder, id + ".jpg"), image);
                var recognized = Recognize(id);
                lock (results)
                    results[id] = recognized;
                Answer(context.Response, 200, new JsonObject
                {
                    ["id"] = id,
                    ["resultUrl"] = new Uri(ApiAddress, "result/" + id).ToString(),
                    ["unrolledImageUrl"] = new Uri(ApiAddress, "unrolled/" + id).ToString(),
                });
                return;
            case "POST correction":
                bool known;
                lock (results)
                    known = results.ContainsKey(id);
                if (!known)
                {
                    Answer(context.Response, 400, new JsonObject { ["message"] = $"Unknown image id {id}." });
                    return;
                }
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    lock (Corrections)
                        Corrections[id] = JsonNode.Parse(reader.ReadToEnd());
                Answer(context.Response, 200, new JsonObject { ["message"] = "Correction saved." });
                return;
            case "GET label":
                lock (results)
                    Answer(context.Response, 200, new JsonObject
                    {
                        ["manufacturer"] = new JsonArray(manufacturers.Select(m => (JsonNode?)m).ToArray()),
                        ["models"] = new JsonArray(models.Select(m => (JsonNode?)m).ToArray()),
                        ["features"] = new JsonArray("manufacturing date", "extra load"),
                    });
                return;
            default:
                Answer(context.Response, 404, new JsonObject { ["message"] = "Not found." });
                return;
        }
    }

    /// <summary>The content of the first file part of a multipart/form-data body.</summary>
    private static byte[]? ReadUploadedFile(HttpListenerRequest request)
    {
        var boundary = Regex.Match(request.ContentType ?? "", "boundary=\"?(?<b>[^\";]+)").Groups["b"].Value;
        if (boundary.Length == 0)
            return null;
        using var memory = new MemoryStream();
        request.InputStream.CopyTo(memory);
        var body = memory.ToArray();
        var latin = Encoding.GetEncoding("iso-8859-1").GetString(body); // one char per byte
        var headerStart = latin.IndexOf("filename=", StringComparison.OrdinalIgnoreCase);
        var dataStart = headerStart < 0 ? -1 : latin.IndexOf("\r\n\r\n", headerStart, StringComparison.Ordinal);
        var dataEnd = dataStart < 0 ? -1 : latin.IndexOf("\r\n--" + boundary, dataStart, StringComparison.Ordinal);
        if (dataEnd < 0)
            return null;
        return body.Skip(dataStart + 4).Take(dataEnd - dataStart - 4).ToArray();
    }

    /// <summary>The result JSON of the photo, or null when tesseract reads no text on it.</summary>
    private JsonObject? Recognize(string id)
    {
        var words = ReadWords(Path.Combine(folder, id + ".jpg"));
        if (words.Count == 0)
            return null;
        var text = new StringBuilder();
        foreach (var word in words)
        {
            word.Start = text.Length;
            text.Append(word.Text).Append(' ');
        }
        var all = text.ToString();

        var result = new JsonObject { ["imagename"] = id };
        var size = Regex.Match(all, @"(?<width>\d{3})\s?/\s?(?<aspect_ratio>\d{2})\s?(?<radius>Z?R\s?\d{2})(\s(?<load>\d{2,3})(?<speed>[A-Z])\b)?");
        if (size.Success)
            result["size"] = new JsonArray(
                new[] { ("width", "width"), ("aspect_ratio", "aspect_ratio"), ("radius", "radius"), ("load", "load index"), ("speed", "speed index") }
                    .Where(part => size.Groups[part.Item1].Success)
                    .Select(part => (JsonNode)Label(part.Item2, size.Groups[part.Item1], words))
                    .ToArray());

        var features = new JsonArray();
        var dot = Regex.Match(all, @"\bDOT\b.*?(?<date>\b\d{4})\b");
        if (dot.Success)
            features.Add(Label("manufacturing date", dot.Groups["date"], words));
        var extraLoad = Regex.Match(all, @"\bXL\b|\bEXTRA LOAD\b");
        if (extraLoad.Success)
            features.Add(Label("extra load", extraLoad, words));
        result["features"] = features;

        var names = words.Where(word => Regex.IsMatch(word.Text, "^[A-Za-z]{3,}$") && word.Text != "DOT" && !extraLoad.Value.Contains(word.Text)).ToList();
        if (names.Count > 0)
        {
            result["manufactour"] = Label("manufactour", names[0]);
            lock (results)
                manufacturers.Add(names[0].Text);
        }
        if (names.Count > 1)
        {
            result["model"] = Label("model", names[1]);
            lock (results)
                models.Add(names[1].Text);
        }
        return result;
    }

    private static JsonObject Label(string name, Capture capture, List<Word> words)
    {
        var covered = words.Where(w => w.Start < capture.Index + capture.Length && capture.Index < w.Start + w.Text.Length).ToList();
        return new JsonObject
        {
            ["name"] = name,
            ["text"] = capture.Value.Replace(" ", ""),
            ["plausibility"] = covered.Min(w => w.Confidence).ToString("0.#", CultureInfo.InvariantCulture),
            ["image_position"] = new JsonArray(covered.Min(w => w.X1), covered.Min(w => w.Y1), covered.Max(w => w.X2), covered.Max(w => w.Y2)),
        };
    }

    private static JsonObject Label(string name, Word word) => new()
    {
        ["name"] = name,
        ["text"] = word.Text,
        ["plausibility"] = word.Confidence.ToString("0.#", CultureInfo.InvariantCulture),
        ["image_position"] = new JsonArray(word.X1, word.Y1, word.X2, word.Y2),
    };

    /// <summary>The words tesseract reads on the image, in reading order.</summary>
    private static List<Word> ReadWords(string imagePath)
    {
        var info = new ProcessStartInfo("tesseract", $"\"{imagePath}\" stdout --psm 11 tsv")
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        using var process = Process.Start(info)!;
        process.ErrorDataReceived += (s, e) => { };
        process.BeginErrorReadLine();
        var tsv = process.StandardOutput.ReadToEnd();
        process.WaitForExit();

        // level page_num block_num par_num line_num word_num left top width height conf text
        return tsv.Split('\n').Skip(1)
            .Select(line => line.TrimEnd('\r').Split('\t'))
            .Where(f => f.Length >= 12 && f[0] == "5" && f[11].Trim().Length > 0)
            .Select(f => new Word
            {
                Text = f[11].Trim(),
                Confidence = float.Parse(f[10], CultureInfo.InvariantCulture),
                X1 = int.Parse(f[6]),
                Y1 = int.Parse(f[7]),
                X2 = int.Parse(f[6]) + int.Parse(f[8]),
                Y2 = int.Parse(f[7]) + int.Parse(f[9]),
            })
            .ToList();
    }

    private static void Answer(HttpListenerResponse response, int status, JsonNode json)
        => Answer(response, status, "application/json", Encoding.UTF8.GetBytes(json.ToJsonString()));

    private static void Answer(HttpListenerResponse response, int status, string contentType, byte[] content)
    {
        response.StatusCode = status;
        response.ContentType = contentType;
        response.ContentLength64 = content.Length;
        response.OutputStream.Write(content, 0, content.Length);
        response.Close();
    }

    public void Dispose()
    {
        listener.Close();
        try { Directory.Delete(folder, true); } catch { }
    }

    public static void Main(string[] args)
    {
        var tokens = args.Skip(1).Select(a => a.Split('=')).ToDictionary(a => a[0], a => a.Length > 1 ? int.Parse(a[1]) : 100);
        using var server = new OcrServerStandIn(tokens, args.Length > 0 ? int.Parse(args[0]) : 0);
        Console.WriteLine($"OCR server stand-in listening on {server.ApiAddress} (Ctrl+C ends)");
        Thread.Sleep(Timeout.Infinite);
    }
}
