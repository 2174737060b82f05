using System.ComponentModel;
using System.Collections.Generic;
using Tirescan.Ocr;
using Tirescan.Ocr.Properties;

namespace Cyriria.Tests;

/// <summary>The OCR jobs against the OCR server stand-in (stubs/OcrServerStandIn), which reads photos with tesseract-ocr.</summary>
public class OcrRApiTests : IDisposable
{
    private readonly OcrServerStandIn.OcrServerStandIn server = new(new Dictionary<string, int> { ["token-1"] = 10, ["token-used-up"] = 0 });
    private readonly OcrRApi api;

    public OcrRApiTests()
    {
        Settings.Default["OcrServerAddress"] = server.ApiAddress.ToString();
        OcrRApi.TempDir = Path.Combine(Path.GetTempPath(), "ocrTests" + Guid.NewGuid().ToString("N"));
        api = new OcrRApi();
        api.SetTokenKey("token-1");
    }

    public void Dispose()
    {
        server.Dispose();
        api.TryCleanupOcrTempDir();
    }

    /// <summary>A photo of a tire label, with the given lines written on it.</summary>
    private static Bitmap Photo(params string[] lines)
    {
        var photo = new Bitmap(1000, 400);
        using var graphics = Graphics.FromImage(photo);
        using var font = new Font(FontFamily.GenericSansSerif, 40, FontStyle.Bold);
        graphics.Clear(Color.White);
        for (int i = 0; i < lines.Length; i++)
            graphics.DrawString(lines[i], font, Brushes.Black, 40, 20 + 80 * i);
        return photo;
    }

    private async Task<TireOcrResult> RecognizeTireAsync()
    {
        using var photo = Photo("MAXRUN", "Sport", "205/55 R16 91V XL", "DOT 4B7X 1223");
        var info = await api.ExecuteOcrOnTireAsync(photo, "tire.jpg");
        return await api.GetOrDownloadResultAsync(info, photo, "front left");
    }

    [Fact]
    public async Task Uploaded_photo_gives_the_labels_back()
    {
        var result = await RecognizeTireAsync();

        Assert.Equal("205/55R16", result.TireSize.Text);
        Assert.Equal("MAXRUN", result.Manufacturer.Text);
        Assert.Equal("Sport", result.Model.Text);
        Assert.Equal("91", result.LoadIndex.Text);
        Assert.Equal("V", result.SpeedIndex.Text);
        Assert.Equal("1223", result.Dot.Text);
        Assert.Equal("XL", Assert.Single(result.Features, f => f.Type == EOcrLabelType.ExtraLoad).Text);
        Assert.Equal("Summer", result.Season.Text);
        Assert.False(result.TireSize.AreaOnImage.IsEmpty);
        Assert.NotNull(result.ResultPhoto);
        Assert.Equal("front left", result.SourceObject);
        Assert.Equal(RecognitionRate.GOOD, result.GetTotalRecognitionRate(50));
    }

    [Fact]
    public async Task Corrected_size_is_submitted_part_by_part()
    {
        var result = await RecognizeTireAsync();
        result.TireSize.CorrectedText = "215/55R16";

        await api.SubmitFeedbackAsync(result);

        Assert.True(result.HasSubmitted);
        var correction = server.Corrections[result.InternalUuid];
        Assert.Equal(result.InternalUuid + ".jpg", (string?)correction!["image_id"]);
        var width = Assert.Single(correction["corrections"]!.AsArray());
        Assert.Equal("width", (string?)width!["fieldname"]);
        Assert.Equal("205", (string?)width["detected_text"]);
        Assert.Equal("215", (string?)width["corrected_text"]);
    }

    [Fact]
    public async Task Use_counter_counts_uploads()
    {
        Assert.Equal(0, (await api.GetUseCounterAsync()).UseCount);
        await RecognizeTireAsync();

        var uses = await api.GetUseCounterAsync();

        Assert.Equal(1, uses.UseCount);
        Assert.Equal(9, uses.RemainingUses);
    }

    [Fact]
    public async Task Label_list_keeps_manufacturers_models_and_features()
    {
        await RecognizeTireAsync();
        var file = Path.Combine(OcrRApi.TempDir, "labels.json");

        await api.SaveLabelListAsync(file);

        var labels = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(file));
        Assert.Equal(new[] { "manufacturer", "models", "features" }, labels.Properties().Select(p => p.Name));
        Assert.Equal("MAXRUN", (string?)labels["manufacturer"]![0]);
    }

    [Fact]
    public async Task Photo_without_tire_text_is_no_tire_found()
    {
        using var photo = Photo();
        var info = await api.ExecuteOcrOnTireAsync(photo, "empty.jpg");

        var ex = await Assert.ThrowsAsync<WarningException>(() => api.GetOrDownloadResultAsync(info, photo, null));
        Assert.Equal(ErrorStrings.NO_TIRE_FOUND, ex.Message);
    }

    [Fact]
    public async Task Disabled_token_is_refused()
    {
        api.SetTokenKey("token-used-up");
        using var photo = Photo("205/55 R16");

        await Assert.ThrowsAsync<OcrTokenDisabledException>(() => api.ExecuteOcrOnTireAsync(photo, "tire.jpg"));
        await Assert.ThrowsAsync<OcrTokenDisabledException>(() => api.GetUseCounterAsync("unknown-token"));
    }

    [Fact]
    public async Task Server_message_is_shown()
    {
        var result = new TireOcrResult { InternalUuid = "not-on-the-server" };
        result.Dot.CorrectedText = "1223";

        var ex = await Assert.ThrowsAsync<OcrServerException>(() => api.SubmitFeedbackAsync(result));

        Assert.Contains("Unknown image id not-on-the-server", ex.Message);
        Assert.False(result.HasSubmitted);
    }

    [Fact]
    public async Task Slow_server_times_out()
    {
        using var photo = Photo("205/55 R16");
        var info = await api.ExecuteOcrOnTireAsync(photo, "tire.jpg");
        var impatient = new OcrRApi();
        impatient.SetTokenKey("token-1");
        // The client's own timeout is two minutes; its HTTP client is internal.
        var httpClient = (System.Net.Http.HttpClient)typeof(OcrRApi).GetField("httpClient", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!.GetValue(impatient)!;
        httpClient.Timeout = TimeSpan.FromSeconds(1);
        server.Delay = TimeSpan.FromSeconds(3);

        var ex = await Assert.ThrowsAsync<OcrServerException>(() => impatient.DownloadResultJsonAsync(info));

        Assert.Equal(408, ex.ErrorCode);
    }

    [Fact]
    public async Task Unreachable_server()
    {
        server.Dispose();

        var ex = await Assert.ThrowsAsync<OcrServerException>(() => api.GetUseCounterAsync());

        Assert.StartsWith(ErrorStrings.SERVER_NOT_REACHABLE, ex.Message);
    }
}
