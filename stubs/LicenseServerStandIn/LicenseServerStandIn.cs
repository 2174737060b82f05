// Stand-in for the licence server that LANNELIO.Database.LicenseServer calls (its hard-coded https
// host). A small HTTP server on 127.0.0.1. It knows no licence key: activate, info and deactivate
// answer as for an unknown key (state "invalid", deactivation "false"), so every licence check is
// refused. The update route answers with the newest update file found in the updates folder
// (named <name>_<version>.<ext>, e.g. TireScan_9.1.0.0.zip) when it is newer than the client's
// version, and the file is served under downloads/.
// Start: mono LicenseServerStandIn.exe [port] [updates folder]; point the client at it with the
// LicenseServerAddress setting (LANNELIO.Database.Properties.Settings), e.g. http://127.0.0.1:port/.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace LicenseServerStandIn;

public sealed class LicenseServerStandIn : IDisposable
{
    private readonly HttpListener listener = new();
    private readonly string? updateDirectory;

    public Uri BaseAddress { get; }

    /// <param name="port">0 picks a free port.</param>
    public LicenseServerStandIn(string? updateDirectory = null, int port = 0)
    {
        this.updateDirectory = updateDirectory;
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

    private void OnContext(IAsyncResult result)
    {
        HttpListenerContext context;
        try
        {
            context = listener.EndGetContext(result);
            listener.BeginGetContext(OnContext, null);
        }
        catch (Exception) { return; } // stopped
        try
        {
            Handle(context);
        }
        catch (Exception ex)
        {
            Answer(context.Response, 500, "application/problem+json", JsonSerializer.Serialize(new { title = ex.Message, status = 500 }));
        }
    }

    private void Handle(HttpListenerContext context)
    {
        var request = context.Request;
        var path = request.Url!.AbsolutePath.Trim('/');
        string body;
        using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            body = reader.ReadToEnd();
        Console.WriteLine($"{request.HttpMethod} /{path}");

        if (request.HttpMethod == "GET" && path.StartsWith("downloads/"))
        {
            var file = updateDirectory == null ? null : Path.Combine(updateDirectory, Path.GetFileName(path));
            if (file == null || !File.Exists(file))
            {
                Answer(context.Response, 404, "text/plain", "Not found");
                return;
            }
            Answer(context.Response, 200, "application/octet-stream", File.ReadAllBytes(file));
            return;
        }

        if (request.HttpMethod != "POST")
        {
            Answer(context.Response, 404, "text/plain", "Not found");
            return;
        }

        JsonNode? client;
        try
        {
            client = JsonNode.Parse(body);
        }
        catch (JsonException)
        {
            Problem(context.Response, 400, "The request body is no JSON.");
            return;
        }

        switch (path)
        {
            case "licensing/activate-key2":
            case "licensing/get-license-info2":
                // Unknown key: the licence is reported invalid, without modules.
                Answer(context.Response, 200, "application/json", JsonSerializer.Serialize(new
                {
                    licenseKey = (string?)client?["licenseKey"],
                    clientId = (string?)client?["hardwareId"],
                    licenseState = "invalid",
                    modules = Array.Empty<int>(),
                }));
                return;
            case "licensing/deactivate-key2":
                Answer(context.Response, 200, "application/json", "false");
                return;
            case "updates/get-latest-software-version":
                AnswerUpdate(context.Response, client);
                return;
            default:
                Answer(context.Response, 404, "text/plain", "Not found");
                return;
        }
    }

    private void AnswerUpdate(HttpListenerResponse response, JsonNode? client)
    {
        if (!Version.TryParse((string?)client?["CurrentSwVersion"], out var current))
        {
            Problem(response, 400, "CurrentSwVersion is missing.");
            return;
        }

        var newest = (updateDirectory != null && Directory.Exists(updateDirectory) ? Directory.GetFiles(updateDirectory) : Array.Empty<string>())
            .Select(f => (file: Path.GetFileName(f), name: Path.GetFileNameWithoutExtension(f)))
            .Select(f => (f.file, softwareName: f.name.Split('_')[0], version: Version.TryParse(f.name.Substring(f.name.LastIndexOf('_') + 1), out var v) ? v : null))
            .Where(f => f.version != null)
            .OrderByDescending(f => f.version)
            .FirstOrDefault();

        if (newest.version == null || newest.version <= current)
        {
            Answer(response, 204, "text/plain", "");
            return;
        }

        Answer(response, 200, "application/json", JsonSerializer.Serialize(new
        {
            softwareName = newest.softwareName,
            softwareVersion = newest.version.ToString(),
            downloadUrl = new Uri(BaseAddress, "downloads/" + Uri.EscapeDataString(newest.file)).ToString(),
        }));
    }

    private static void Problem(HttpListenerResponse response, int status, string title)
        => Answer(response, status, "application/problem+json", JsonSerializer.Serialize(new { title, status }));

    private static void Answer(HttpListenerResponse response, int status, string contentType, string text)
        => Answer(response, status, contentType, Encoding.UTF8.GetBytes(text));

    private static void Answer(HttpListenerResponse response, int status, string contentType, byte[] content)
    {
        response.StatusCode = status;
        response.ContentType = contentType;
        if (status != 204)
        {
            response.ContentLength64 = content.Length;
            response.OutputStream.Write(content, 0, content.Length);
        }
        response.Close();
    }

    public void Dispose() => listener.Close();

    public static void Main(string[] args)
    {
        using var server = new LicenseServerStandIn(args.Length > 1 ? args[1] : null, args.Length > 0 ? int.Parse(args[0]) : 0);
        Console.WriteLine($"Licence server stand-in listening on {server.BaseAddress} (Ctrl+C ends)");
        Thread.Sleep(Timeout.Infinite);
    }
}
