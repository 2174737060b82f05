/*
 * Sends tire photos to a remote OCR service over HTTP and turns its JSON answers into
 * TireOcrResult objects. A caller first runs ExecuteOcrOnTireAsync, which uploads a JPEG and gets
 * back an OcrResultInfo holding result URLs. GetOrDownloadResultAsync then downloads the result
 * JSON and the unrolled tire image into a per-UUID folder under TempDir, and ParseTireOcrResult,
 * FillOcrLabel and the two ClassifyOcrLabel overloads map the JSON fields to typed labels.
 * SubmitFeedbackAsync posts the user's corrections, built by CreateCorrectionJson, back to the
 * server. All requests share one HttpClientWithProxy that carries the token header and is rebuilt
 * by SetTokenKey, and failures pass through EnsureSuccessStatusCode and CreateServerError to
 * become user-facing exceptions.
 */
using LANNELIO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Tirescan.Ocr.Properties;

namespace Tirescan.Ocr
{
    public sealed class OcrRApi
    {
        /// <summary>
        /// Builds the shared Newtonsoft settings once per process. ParseTireOcrResult passes them
        /// to every deserialisation, so numbers in the result JSON are read with the invariant
        /// culture and as decimal rather than double.
        /// </summary>
        static OcrRApi()
        {
            // Ignore floating point format of JSON string since tire size converting not work with it.
            jsettings = new JsonSerializerSettings
            {
                Culture = CultureInfo.InvariantCulture,
                FloatParseHandling = FloatParseHandling.Decimal,
            };
        }

        #region Result Json Tags

        /// <summary>
        /// JSON property names and "name" values the OCR result uses. The ClassifyOcrLabel switch
        /// compares them against lowercased field names, so each one that is used as a case key
        /// must itself be lowercase to ever match.
        /// </summary>
        private const string OCR_LABEL_MANUFACTURER = "manufactour";
        private const string OCR_LABEL_MODEL = "model";
        private const string OCR_LABEL_TIRE_SIZE = "size"; // contains group of width, aspect_ratio and radius
        private const string OCR_LABEL_EXTRA_LOAD = "extra load";
        private const string OCR_LABEL_MANUFACTURING_DATE = "manufacturing date";
        private const string OCR_LABEL_LOAD_INDEX = "load index";
        private const string OCR_LABEL_SPEED_INDEX = "speed index";
        private const string OCR_LABEL_ECE = "ece test mark";
        private const string OCR_LABEL_COUNTRY_OF_ORIGIN = "country of origin";
        private const string OCR_LABEL_NOTLAUFEIGENSCHAFT = "notlaufeigenschaft"; // suspend properties, Ger, Fra
        private const string OCR_LABEL_RUN_FLAT = "run flat"; // suspend properties, Eng
        private const string OCR_LABEL_SEAL_INSIDE = "seal_inside";
        private const string OCR_LABEL_NOISE_CANCELLING = "noise cancelling system";
        private const string OCR_LABEL_INSIDE = "inside";
        private const string OCR_LABEL_OUTSIDE = "outside";
        private const string OCR_LABEL_OEM_TIRE = "oem tires";
        private const string OCR_LABEL_TIRE_WIDTH = "width";
        private const string OCR_LABEL_ASPECT_RATIO = "aspect_ratio";
        private const string OCR_LABEL_RADIUS = "radius";
        private const string OCR_LABEL_WINTER_SUITABLE = "winter tires"; // season, 3PMSF
        private const string OCR_LABEL_ALL_SEASON = "all_season";
        private const string OCR_LABEL_4_SEASONS = "4-seasons";
        private const string OCR_LABEL_ROTATION = "rotation";
        private const string OCR_LABEL_FEATURES = "features";

        /// <summary>
        /// Property names read inside each result node: FillOcrLabel searches for these names with
        /// recursive JSONPath ("$..name", "$..text" and so on), and ParseTireOcrResult reads the
        /// image name at the root.
        /// </summary>
        private const string OCR_IMAGE_NAME = "imagename";
        private const string OCR_PROP_NAME = "name";
        private const string OCR_PROP_ID = "id";
        private const string OCR_PROP_TEXT = "text";
        private const string OCR_PROP_PLAUSIBILITY = "plausibility";
        private const string OCR_PROP_IMAGE_POSITION = "image_position";

        // OEM mates

        private const string OCR_OE_VALUE_AO = "audi AO";
        private const string OCR_OE_VALUE_RO = "audi _ quattro RO";
        private const string OCR_OE_VALUE_J = "jaguar J";
        private const string OCR_OE_VALUE_N0 = "porsche NO";
        private const string OCR_OE_VALUE_N1 = "porsche N1";
        private const string OCR_OE_VALUE_N2 = "porsche N2";
        private const string OCR_OE_VALUE_N3 = "porsche N3";
        private const string OCR_OE_VALUE_N4 = "porsche N4";
        private const string OCR_OE_VALUE_NF = "porsche NF";
        private const string OCR_OE_VALUE_NA = "porsche NA";
        private const string OCR_OE_VALUE_NC0 = "porsche NCO";
        private const string OCR_OE_VALUE_ND0 = "porsche NDO";
        private const string OCR_OE_VALUE_NE0 = "porsche NEO";
        private const string OCR_OE_VALUE_LR = "landrover LR";
        private const string OCR_OE_VALUE_F = "ferrari F";
        private const string OCR_OE_VALUE_K1 = "ferrari K1";
        private const string OCR_OE_VALUE_K2 = "ferrari K2";
        private const string OCR_OE_VALUE_K3 = "ferrari K3";
        private const string OCR_OE_VALUE_MO = "mercedes MO";
        private const string OCR_OE_VALUE_MGT = "maserati quattroporte MGT";
        private const string OCR_OE_VALUE_S1 = "peugeot S1";
        private const string OCR_OE_VALUE_S2 = "peugeot S2";
        private const string OCR_OE_VALUE_VOL = "volvo VOL";
        private const string OCR_OE_VALUE_POL = "volvo polestar POL";
        private const string OCR_OE_VALUE_STERN = "bmw Stern";
        private const string OCR_OE_VALUE_T0 = "tesla TO";
        private const string OCR_OE_VALUE_T1 = "tesla T1";
        private const string OCR_OE_VALUE_AR = "alfa romeo AR";
        private const string OCR_OE_VALUE_ALP = "alpina ALP";
        private const string OCR_OE_VALUE_PLUS = "volkswagen Plus";

        // Run-Flat-Techn

        private const string OCR_RUN_FLAT_VALUE_SEAL_INSIDE = "seal_inside";

        // winter, 3PSMF, Schneeflocke

        private const string OCR_SEASON_VALUE_MS = "MS";
        private const string OCR_SEASON_VALUE_3PMSF = "Schnee";
        private const string OCR_SEASON_VALUE_ALL_SEASON = "All_Season";
        private const string OCR_SEASON_VALUE_4_SEASONS = "4-Seasons";

        #endregion Result Json Tags

        /// <summary>
        /// One client is shared by every request. UpdateHttpClient replaces it whenever the token
        /// changes, because the token travels as a default header and cannot be set per request
        /// here.
        /// </summary>
        internal HttpClientWithProxy httpClient;
        private static JsonSerializerSettings jsettings;
        /// <summary>
        /// Per-request limit set on each client created by CreateHttpClient. CreateTimeoutError
        /// also quotes this value in its log message, so a request that exceeds it is logged as
        /// aborted after 120s.
        /// </summary>
        private static readonly TimeSpan HTTP_TIMEOUT = TimeSpan.FromMinutes(2);
        /// <summary>
        /// Base address for the relative request paths "uploadWait", "correction/{uuid}", "uses"
        /// and "label". Uri resolution keeps the last path segment only when the base ends in a
        /// slash, so a base ending in "/api/" plus "uses" gives "/api/uses".
        /// </summary>
        private const string SERVER_URL = "https://api.ocr-provider.example/api/";
        /// <summary>
        /// Host names scrubbed from error texts. The API host contains the server host as a suffix,
        /// which is why ReplaceServerDataInMessage must replace API_DOMAIN first.
        /// </summary>
        private const string API_DOMAIN = "api.ocr-provider.example";
        private const string SERVER_DOMAIN = "ocr-provider.example";

        /// <summary>
        /// Token sent in the "token" header. It is null until SetTokenKey is called, and
        /// GetUseCounterAsync compares against it to decide whether the shared client can be
        /// reused.
        /// </summary>
        private string TokenKey { get; set; }

        /// <summary>
        /// Body of the uploadWait response. ReadFromJsonAsync uses the web defaults of
        /// System.Text.Json, which match property names case-insensitively, so JSON keys such as
        /// "id" or "resultUrl" fill these properties. The instance is handed to the OcrResultInfo
        /// constructor.
        /// </summary>
        internal class UploadWaitResponseObject
        {
            public string Id { get; set; }
            public string UnrolledImageUrl { get; set; }
            public string ResultUrl { get; set; }
            public string DescriptionUrl { get; set; }
            public string EanUrl { get; set; }
        }

        /// <summary>
        /// Body of the "uses" response. The lowercase property names match the JSON keys "uses" and
        /// "usesRemaining" directly.
        /// </summary>
        private class CounterResponseObject
        {
            public int uses { get; set; }
            public int usesRemaining { get; set; }
        }

        /// <summary>
        /// Backing field for TempDir. Null means "use the system temp path", so assigning null
        /// later restores that fallback.
        /// </summary>
        private static string _tempDir = null;

        /// <summary>
        /// Directory for temporary stored files
        /// </summary>
        public static string TempDir
        {
            // Only null falls back to Path.GetTempPath(); an empty string is returned as it is,
            // and Path.Combine then produces paths relative to the working directory.
            get
            {
                if (_tempDir == null)
                    return Path.GetTempPath();
                return _tempDir;
            }

            set
            {
                _tempDir = value;
            }
        }

        /// <summary>
        /// When true, SubmitFeedbackAsync also writes each correction JSON and its source and
        /// result photos into FeedbackSaveDir before posting.
        /// </summary>
        public static bool DebugEnabled { get; set; } = false;

        private static string _logDir = null;

        /// <summary>
        /// Directory to save user's manual corrections of OCR result.
        /// </summary>
        public static string FeedbackSaveDir
        {
            // Same null fallback as TempDir: until a directory is assigned, debug feedback files
            // land in the system temp path.
            get
            {
                if (_logDir == null)
                    return Path.GetTempPath();
                return _logDir;
            }

            set
            {
                _logDir = value;
            }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public OcrRApi()
        {
            // #LANNELIO-148
            UpdateHttpClient();
            // Keeps httpClient non-null for every later call, which GetUseCounterAsync relies on
            // when it decides whether to reuse the shared client.
            if (httpClient == null) // #LANNELIO-226
                this.httpClient = new HttpClientWithProxy();
        }

        /// <summary>
        /// The replacement client is built before the old one is disposed, so httpClient never
        /// refers to a disposed client if CreateHttpClient throws. A request still running on the
        /// old client is cut off by the Dispose.
        /// </summary>
        private void UpdateHttpClient()
        {
            HttpClientWithProxy newClient = CreateHttpClient(TokenKey);
            httpClient?.Dispose();
            httpClient = newClient;
        }

        /// <summary>
        /// Builds a client with the two-minute timeout, the configured or default base address and
        /// the given token as a default "token" header. GetUseCounterAsync also uses it for tokens
        /// other than the stored one.
        /// </summary>
        private static HttpClientWithProxy CreateHttpClient(string tokenKey)
        {
            HttpClientHandler handler = new HttpClientHandler
            {
                ClientCertificateOptions = ClientCertificateOption.Manual
            };

            HttpClientWithProxy newClient = new HttpClientWithProxy(handler);
            newClient.Timeout = HTTP_TIMEOUT;
            // The OcrServerAddress setting points the client at another server, e.g. one on this machine.
            newClient.BaseAddress = new Uri(string.IsNullOrEmpty(Settings.Default.OcrServerAddress) ? SERVER_URL : Settings.Default.OcrServerAddress);
            // Every request from this client carries the token, including downloads of the result
            // and image URLs, which go through the same client.
            newClient.DefaultRequestHeaders.Add("token", tokenKey);
            return newClient;
        }

        /// <summary>
        /// Returns true only when the token differs from the stored one. The client is rebuilt even
        /// when the token is unchanged, so calling this also resets the timeout and base address
        /// from the current settings.
        /// </summary>
        public bool SetTokenKey(string tokenKey)
        {
            bool changed = tokenKey != TokenKey;
            TokenKey = tokenKey;
            UpdateHttpClient();
            return changed;
        }

        /// <summary>
        /// Sends a Tire image to the server and wait for the recognised result.
        /// </summary>
        /// <param name="tirePhoto">The image to analyse.</param>
        /// <param name="filename">A valid filename, e.g. "ocr_source_image.jpg".</param>
        public async Task<OcrResultInfo> ExecuteOcrOnTireAsync(Image tirePhoto, string filename)
        {
            // A null photo yields a null result without contacting the server, the same result as
            // an upload that returns no body.
            if (tirePhoto == null)
                return null;

            OcrResultInfo resultInfo = null;
            // Runs the JPEG encoding and the upload on a thread-pool thread, so a caller on a UI
            // thread is not blocked by Image.Save.
            await Task.Run(async () =>
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    // Rewinding after Save is required: StreamContent reads from the current
                    // position, and without it the upload would send an empty file.
                    tirePhoto.Save(ms, ImageFormat.Jpeg);
                    ms.Position = 0;
                    resultInfo = await OcrUploadAndWaitAsync(ms, filename);
                }
            });

            return resultInfo;
        }

        /// <summary>
        /// Posts the image once and waits for the server to answer with the result URLs. A first
        /// cancellation (for example the two-minute timeout) triggers exactly one retry, a second
        /// one throws, and any other failure is translated by CreateServerError unless it is
        /// already an IOcrServerException.
        /// </summary>
        private async Task<OcrResultInfo> OcrUploadAndWaitAsync(Stream photoJpegStream, string filename)
        {
            Stopwatch watch = Stopwatch.StartNew();
            Logger.Log("OCR recognition in progress.", ELogType.Debug);
            // The multipart content wraps the caller's stream and is disposed together with it
            // when the loop ends, whichever way it ends.
            using (var content = CreateMultipartFormData(photoJpegStream, "file", filename, "image/jpg"))
            {
                // Counts attempts: the retry is taken while trys is 1 and refused at 2, so at most
                // two uploads are made.
                int trys = 0;
                while (true)
                {
                    trys++;
                    try
                    {
                        // EnsureSuccessStatusCode throws its status-specific exceptions here (401
                        // as OcrTokenDisabledException, 500, 403 and so on), and those pass the
                        // catch filter below unchanged.
                        HttpResponseMessage httpResponse = await httpClient.PostAsync("uploadWait", content);
                        if (httpResponse != null)
                        {
                            if (!EnsureSuccessStatusCode(httpResponse))
                                throw new Exception(ErrorStrings.FAILED_TEXT_RECOGNITION);

                            UploadWaitResponseObject uploadResponse = await httpResponse.Content.ReadFromJsonAsync<UploadWaitResponseObject>();
                            watch.Stop();
                            Logger.Log($"OCR recognition tooks {watch.ElapsedMilliseconds}ms. (UID: {uploadResponse?.Id})", ELogType.Debug);

                            // A 2xx response whose body deserialises to null is logged as a
                            // warning and yields null instead of an exception.
                            if (uploadResponse != null)
                            {
                                return new OcrResultInfo(this, uploadResponse);
                            }
                            else
                            {
                                Logger.Log("OCR recognition has no result.", ELogType.Warning);
                            }
                        }
                        return null;
                    }
                    catch (Exception ex) when (ex is not IOcrServerException)
                    {
                        // Only cancellations are retried. With trys == 1 the loop starts over, and
                        // with trys == 2 a plain exception with a fixed message is thrown, which
                        // leaves this method without passing through CreateServerError.
                        if (ex.IsOperationCanceledException())
                        {
                            if (trys < 2)
                            {
                                Logger.Log("The connection was terminated on the server side. Recognition will restart automatically.", ELogType.Warning);
                                continue; // #TIR-2
                            }
                            throw new Exception("The connection was terminated on the server side. Please try again.");
                        }
                        // Anything else, such as socket failures or JSON errors, becomes a
                        // user-facing exception with a scrubbed message.
                        throw CreateServerError(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Send a GET request to server to receive recognised Result json and unrolled tire image, then create a <see cref="TireOcrResult"/>.
        /// </summary>
        /// <param name="ocrResultInfo">Information about the specific tire which is received from the server.</param>
        /// <param name="sourcePhoto">The image with vehicle wheel to recognize tire.</param>
        /// <param name="sourceObject">The object of vehicle wheel place that was used to recognize the tire. This will be assigned to the result.</param>
        public async Task<TireOcrResult> GetOrDownloadResultAsync(OcrResultInfo ocrResultInfo, Image sourcePhoto, object sourceObject, CancellationToken cancellation = default)
        {
            // Both checks run before any download starts, so a result info without a UUID fails
            // fast instead of creating a temp folder named after nothing.
            if (ocrResultInfo == null)
                throw new ArgumentNullException(nameof(ocrResultInfo));

            if (string.IsNullOrWhiteSpace(ocrResultInfo.Uuid))
                throw new InvalidOperationException("Cannot request result, UUID not specified");

            cancellation.ThrowIfCancellationRequested();

            // Both downloads are started before either is awaited, so they run at the same time.
            // Both write into the same per-UUID folder, under different file names.
            Task<string> downloadUnrolledImageTask = DownloadUnrolledImageAsync(ocrResultInfo, cancellation);
            Task<string> downloadResultTask = DownloadResultJsonAsync(ocrResultInfo, cancellation);

            // Awaiting in this order means an exception from the image download surfaces first. A
            // 404 on the image throws the NO_TIRE_FOUND warning before the JSON result is looked
            // at.
            string unrolledTireImagePath = await downloadUnrolledImageTask;
            string resultFile = await downloadResultTask;
            // A missing or empty result file makes the method return null instead of throwing.
            if (File.Exists(resultFile))
            {
                string ocrContent = System.IO.File.ReadAllText(resultFile);
                if (!string.IsNullOrEmpty(ocrContent))
                {
                    Image unrolledTireImage = null;
                    if (File.Exists(unrolledTireImagePath))
                    {
                        // The file-backed bitmap is copied into an in-memory one and disposed,
                        // because a Bitmap opened from a file keeps that file locked for its
                        // lifetime. The copy lets TryCleanupOcrTempDir delete it later.
                        using (Bitmap bmp = new Bitmap(unrolledTireImagePath))
                        {
                            unrolledTireImage = new Bitmap(bmp);
                        }
                    }

                    // ParseTireOcrResult sets the result's size label area from the label
                    // rectangles and clamps it to this image's width, so the image must be passed
                    // in before it is attached to the result.
                    TireOcrResult ocrResult = ParseTireOcrResult(ocrContent, unrolledTireImage, ocrResultInfo);

                    if (ocrResult == null) // server not return result to recognize tire
                        return null;

                    // The photos and the caller's object are attached only after parsing, because
                    // ParseTireOcrResult creates a fresh TireOcrResult that knows nothing about
                    // them.
                    ocrResult.SourcePhoto = sourcePhoto;
                    ocrResult.ResultPhoto = unrolledTireImage;
                    ocrResult.SourceObject = sourceObject;

                    // don't return result when no text detected
                    if (ocrResult.GetAllLabels().Any(r => r.IsTextDetected) ||
                         ocrResult.ResultPhoto != null)
                    {
                        // A result is returned when at least one label has detected text, or when
                        // an unrolled image exists even if no text was found. A JSON file with no
                        // usable labels and no image gives null.
                        return ocrResult;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Submit manual corrections of the OCR result.
        /// This corrections are send AFTER we hope, that the OCR outcome is corrected by the user.
        /// </summary>
        /// <param name="ocrResult">An instance of <see cref="TireOcrResult"/> with the user changes.</param>
        public async Task SubmitFeedbackAsync(TireOcrResult ocrResult)
        {
            // The UUID checked below comes from the "imagename" field set during parsing, not from
            // the OcrResultInfo, so a result parsed from JSON without that field cannot be
            // submitted.
            if (ocrResult == null)
                throw new ArgumentNullException(nameof(ocrResult));

            string ocrResultUUID = ocrResult.InternalUuid;
            if (string.IsNullOrEmpty(ocrResultUUID))
                throw new InvalidOperationException("Cannot submit a correction without a UUID");

            // CreateCorrectionJson returns null only for a null result, which was already rejected
            // above, so in practice a JObject, possibly with an empty corrections array, is always
            // posted.
            JObject jsonParsed = CreateCorrectionJson(ocrResult);
            if (jsonParsed == null)
                return;

            // The debug copies are written before the POST, so they exist even when the submission
            // fails. Paths are joined with a backslash, which assumes Windows-style paths.
            if (DebugEnabled && !string.IsNullOrEmpty(FeedbackSaveDir))
            {
                Directory.CreateDirectory(FeedbackSaveDir);
                // File.CreateText overwrites an earlier correction for the same UUID, so only the
                // latest submission per result is kept on disk.
                using (StreamWriter sw = File.CreateText(FeedbackSaveDir + @"\correction_" + ocrResultUUID + ".json"))
                using (JsonTextWriter writer = new JsonTextWriter(sw))
                {
                    jsonParsed.WriteTo(writer);
                }
                if (ocrResult.SourcePhoto != null)
                    using (Bitmap bmp = new Bitmap(ocrResult.SourcePhoto))
                        bmp.Save(FeedbackSaveDir + @"\correction_source_photo_" + ocrResultUUID + ".jpg", ImageFormat.Jpeg);

                if (ocrResult.ResultPhoto != null)
                    using (Bitmap bmp = new Bitmap(ocrResult.ResultPhoto))
                        bmp.Save(FeedbackSaveDir + @"\correction_result_photo_" + ocrResultUUID + ".jpg", ImageFormat.Jpeg);
            }

            try
            {
                // #LANNELIO-23-5
                string jsonString = jsonParsed.ToString();
                // The corrections are posted as UTF-8 JSON to a path that includes the result
                // UUID.
                HttpResponseMessage httpResponse = await httpClient.PostAsync($"correction/{ocrResultUUID}", new StringContent(jsonString, Encoding.UTF8, "application/json"));
                EnsureSuccessStatusCode(httpResponse);
                // EnsureSuccessStatusCode throws for any non-2xx status, so HasSubmitted becomes
                // true only after the server accepted the correction.
                ocrResult.HasSubmitted = true;
            }
            catch (Exception ex) when (ex is not IOcrServerException)
            {
                throw CreateServerError(ex);
            }
        }

        /// <summary>
        /// Collects the labels the user changed and serialises them as {"image_id":
        /// "&lt;uuid&gt;.jpg", "corrections": [...]}. A corrected tire size is not sent as one
        /// field; it is split into width, aspect ratio and radius corrections so each sub-field is
        /// reported on its own.
        /// </summary>
        private static JObject CreateCorrectionJson(TireOcrResult ocrResult)
        {
            if (ocrResult == null)
                return null;

            // Keeps only labels that carry a correction and are marked wrong, falsely detected or
            // not detected. Labels matching none of the three are never reported.
            List<OcrLabel> labelsToCorrect = ocrResult.GetAllLabels(onlyWithCorrection: true).Where(e => e.IsWrongText || e.IsMistakenlyDetected || !e.IsTextDetected).ToList();

            // Tire size correction
            if (ocrResult.TireSize != null)
            {
                // Reference comparison: the size label is found only if the very same object was
                // returned by GetAllLabels.
                OcrLabel tireSizeLabel = labelsToCorrect.FirstOrDefault(e => e == ocrResult.TireSize);
                if (tireSizeLabel != null)
                {
                    // A size label that was only "not detected" keeps its own entry and is not
                    // split; splitting happens only when the detected size text was wrong or
                    // should not have been there.
                    if (tireSizeLabel.IsWrongText || tireSizeLabel.IsMistakenlyDetected)
                    {
                        // remove corrected size, we want to correct width and co separately
                        labelsToCorrect.Remove(tireSizeLabel);

                        // update all values
                        if (TireSize.TryParse(tireSizeLabel.Text, out TireSize size))
                        {
                            // Each of the three parts is corrected only when its detected text
                            // differs from the parsed value. For example, with a corrected size
                            // parsed as width 225, ratio 45 and rim 17, and detected width "205",
                            // ratio "45" and radius "R17", only the width gets CorrectedText "225"
                            // and is added.
                            if (ocrResult.TireWidth != null)
                            {
                                // Removing and re-adding the label keeps a part from appearing
                                // twice when the user had already corrected it separately, while
                                // the value derived from the corrected size takes over.
                                if (ocrResult.TireWidth.OcrText != size.Width.ToString())
                                {
                                    OcrLabel widthLabel = labelsToCorrect.FirstOrDefault(e => e == ocrResult.TireWidth);
                                    if (widthLabel != null)
                                    {
                                        labelsToCorrect.Remove(widthLabel); // remove if already contained
                                    }
                                    ocrResult.TireWidth.CorrectedText = size.Width.ToString();
                                    labelsToCorrect.Add(ocrResult.TireWidth);
                                }
                            }
                            if (ocrResult.AspectRatio != null)
                            {
                                if (ocrResult.AspectRatio.OcrText != size.Ratio.ToString())
                                {
                                    OcrLabel ratioLabel = labelsToCorrect.FirstOrDefault(e => e == ocrResult.AspectRatio);
                                    if (ratioLabel != null)
                                    {
                                        labelsToCorrect.Remove(ratioLabel); // remove if already contained
                                    }
                                    ocrResult.AspectRatio.CorrectedText = size.Ratio.ToString();
                                    labelsToCorrect.Add(ocrResult.AspectRatio);
                                }
                            }
                            // Regex.IsMatch searches for the rim number anywhere in the text, so a
                            // detected "R17" matches 17 and is left alone, while "R16" does not
                            // match and becomes "R17".
                            if (ocrResult.Radius != null)
                            {
                                // Radius' OCR Text could have the format "Rn" or "Dot". We need to compare only numbers.
                                if (!Regex.IsMatch(ocrResult.Radius.OcrText ?? string.Empty, size.RimDiameter.ToString()))
                                {
                                    OcrLabel radiusLabel = labelsToCorrect.FirstOrDefault(e => e == ocrResult.Radius);
                                    if (radiusLabel != null)
                                    {
                                        labelsToCorrect.Remove(radiusLabel); // remove if already contained
                                    }
                                    // The radius is written back with an "R" prefix, the form in
                                    // which it is appended after the ratio when ParseTireOcrResult
                                    // builds the combined size text.
                                    ocrResult.Radius.CorrectedText = "R" + size.RimDiameter.ToString();
                                    labelsToCorrect.Add(ocrResult.Radius);
                                }
                            }
                        }
                    }
                }
            }

            // The image id is the result UUID with ".jpg" appended, matching the name the server
            // gave the result in its "imagename" field.
            JObject jsonParsed = new JObject();
            jsonParsed.Add(new JProperty("image_id", ocrResult.InternalUuid + ".jpg"));
            // #LANNELIO-23-5
            List<JObject> jarray = new List<JObject>();
            foreach (var label in labelsToCorrect)
            {
                // Every entry carries the field name the server sent, so the server can match the
                // correction to its own field, including unclassified feature labels.
                JObject jobject = new JObject(new JProperty("fieldname", label.Original_Fieldname));

                // key(fieldname) and value(corrected_text) must be added to JObject
                if (label.IsWrongText && label.CorrectedText != null)
                {
                    // A wrong-text label with no detected text is reported as "Not detected"; for
                    // example detected "" and corrected "XL" yields reason "Not detected",
                    // detected_text "", corrected_text "XL".
                    string reason = null;
                    if (string.IsNullOrEmpty(label.OcrText))
                        reason = "Not detected";
                    else
                        reason = "Wrong text";
                    jobject.Add(new JProperty("reason", reason));
                    jobject.Add(new JProperty("detected_text", label.OcrText));
                    jobject.Add(new JProperty("corrected_text", label.CorrectedText ?? ""));
                    jarray.Add(jobject);
                }
                else if (label.IsMistakenlyDetected)
                {
                    // A false detection sends an empty corrected_text, telling the server that
                    // nothing should have been read there.
                    jobject.Add(new JProperty("reason", "Mistakenly detected"));
                    jobject.Add(new JProperty("detected_text", label.OcrText));
                    jobject.Add(new JProperty("corrected_text", ""));
                    jarray.Add(jobject);
                }
                else if (!label.IsTextDetected && !string.IsNullOrEmpty(label.CorrectedText))
                {
                    // A missed label is sent only when the user typed a value; a missed label with
                    // an empty correction produces no entry.
                    jobject.Add(new JProperty("reason", "Not detected"));
                    jobject.Add(new JProperty("detected_text", ""));
                    jobject.Add(new JProperty("corrected_text", label.CorrectedText));
                    jarray.Add(jobject);
                }
            }
            // The corrections array may be empty when no label matched any branch; the object is
            // still returned and posted.
            jsonParsed.Add(new JProperty("corrections", new JArray(jarray)));
            return jsonParsed;
        }

        /// <summary>
        /// Reports the usage counter for the currently stored token.
        /// </summary>
        public async Task<OcrUses> GetUseCounterAsync()
        {
            return await GetUseCounterAsync(TokenKey);
        }

        /// <summary>
        /// Lets a caller check another token's usage without changing this instance's token. The
        /// shared client is reused only when the token matches and a client exists; otherwise a
        /// separate client is built for this one call.
        /// </summary>
        public async Task<OcrUses> GetUseCounterAsync(string tokenKey)
        {
            HttpClient client;
            if (tokenKey == TokenKey && httpClient != null)
                client = httpClient;
            else
                client = CreateHttpClient(tokenKey);
            return await GetUseCounterAsync(client);
        }

        /// <summary>
        /// Returns the used and remaining counts from the "uses" endpoint, or (-1, -1) when the
        /// server answers with no body. Non-success statuses throw from EnsureSuccessStatusCode,
        /// and other errors are translated by CreateServerError.
        /// </summary>
        private static async Task<OcrUses> GetUseCounterAsync(HttpClient client)
        {
            if (client == null)
                throw new ArgumentNullException(nameof(client));

            try
            {
                var httpResponse = await client.GetAsync("uses");
                if (httpResponse != null)
                {
                    EnsureSuccessStatusCode(httpResponse);
                    CounterResponseObject result = await httpResponse.Content.ReadFromJsonAsync<CounterResponseObject>();
                    if (result != null)
                    {
                        return new OcrUses(result.uses, result.usesRemaining);
                    }
                }
                // -1 in both counts marks "no counter available" without throwing, so callers must
                // check for negative values.
                return new OcrUses(-1, -1);
            }
            catch (Exception ex) when (ex is not IOcrServerException)
            {
                throw CreateServerError(ex);
            }
        }

        /// <summary>
        /// Receives all possible labels from server.
        /// </summary>
        /// <param name="filepath">The filename to save the label list.</param>
        /// <exception cref="JsonReaderException">Wrong Json format</exception>
        public async Task SaveLabelListAsync(string filepath)
        {
            // Downloads the server's label catalogue, keeps only the manufacturer, model and
            // feature lists, and writes that reduced JSON, indented, to the given file, replacing
            // any existing file.
            ArgumentException.ThrowIfNullOrEmpty(filepath);

            try
            {
                // The file is written only for a 2xx response with a non-empty body; an empty body
                // leaves no file and raises no error.
                var httpResponse = await httpClient.GetAsync("label");

                if (EnsureSuccessStatusCode(httpResponse))
                {
                    string responseData = await httpResponse.Content.ReadAsStringAsync();
                    if (!string.IsNullOrEmpty(responseData))
                    {
                        JToken parsedJson = JToken.Parse(responseData);
                        if (parsedJson != null)
                        {
                            // remove some items
                            foreach (JToken jsonChild in parsedJson.Children().ToArray())
                            {
                                // Children are copied with ToArray before the loop because
                                // removing a token while enumerating the live Children collection
                                // would break the enumeration.
                                JProperty jp = jsonChild as JProperty;
                                string name = jp?.Name;
                                // Keeps a top-level property when its name contains
                                // "manufacturer", "models" or "features", ignoring case. For
                                // example, of {"manufacturer":…, "size":…, "features":…} only
                                // "size" is removed. Children that are not properties, as in a
                                // root array, have no name and are all removed.
                                if (name == null ||
                                    (!name.Contains("manufacturer", StringComparison.InvariantCultureIgnoreCase) &&
                                    !name.Contains("models", StringComparison.CurrentCultureIgnoreCase) &&
                                    !name.Contains(OCR_LABEL_FEATURES, StringComparison.CurrentCultureIgnoreCase)))
                                {
                                    jsonChild.Remove();
                                }
                            }

                            using (Stream labelListStream = File.Create(filepath))
                            using (StreamWriter sw = new StreamWriter(labelListStream))
                            using (JsonTextWriter writer = new JsonTextWriter(sw))
                            {
                                writer.Formatting = Formatting.Indented;
                                parsedJson.WriteTo(writer);
                            }
                        }
                    }
                }
            }
            catch (Exception ex) when (ex is not IOcrServerException)
            {
                throw CreateServerError(ex);
            }
        }

        /// <summary>
        /// Builds a TireOcrResult from the server's result JSON: top-level manufacturer and model
        /// nodes, the size group split into width, ratio, radius, load index and speed index, then
        /// the features array, which is sorted into DOT, season and other features. Returns null
        /// only for empty input; JSON that is not an object gives a result with no labels filled.
        /// </summary>
        public TireOcrResult ParseTireOcrResult(string jsonText, Image unrolledTireImage, OcrResultInfo ocrResultInfo)
        {
            if (string.IsNullOrEmpty(jsonText))
                return null;

            var result = new TireOcrResult(ocrResultInfo);
            // The "as JObject" cast turns a JSON array or scalar root into null, so such input
            // skips all parsing but still returns the empty result.
            var json = JsonConvert.DeserializeObject(jsonText, jsettings) as JObject;
            if (json != null)
            {
                // FirstOrDefault makes a missing node a null token, and each block below then
                // leaves the matching label at whatever TireOcrResult initialised it with.
                JToken nameToken = json.SelectTokens("$." + OCR_IMAGE_NAME).FirstOrDefault();
                JToken manufactourToken = json.SelectTokens("$." + OCR_LABEL_MANUFACTURER).FirstOrDefault();
                JToken modelToken = json.SelectTokens("$." + OCR_LABEL_MODEL).FirstOrDefault();
                JToken sizeToken = json.SelectTokens("$." + OCR_LABEL_TIRE_SIZE).FirstOrDefault();
                JToken featuresToken = json.SelectTokens("$." + OCR_LABEL_FEATURES).FirstOrDefault();

                if (nameToken != null)
                {
                    result.InternalUuid = nameToken.Value<string>();
                }
                if (manufactourToken != null)
                {
                    FillOcrLabel(result.Manufacturer, manufactourToken);
                    // The original server text gets the same underscore-to-space replacement that
                    // CustomizeLabelOcrText applies to the displayed text of manufacturer and
                    // model labels.
                    result.Manufacturer.Original_OcrText = result.Manufacturer.Original_OcrText?.Replace('_', ' ');
                }
                if (modelToken != null)
                {
                    FillOcrLabel(result.Model, modelToken);
                    result.Model.Original_OcrText = result.Model.Original_OcrText?.Replace('_', ' ');
                }
                if (sizeToken != null)
                {
                    // The size node is filtered by the "name" value of its elements, and the first
                    // match wins. For example, an element {"name":"width","text":"205"} becomes
                    // the width token.
                    var widthToken = sizeToken.SelectTokens("$.[?(@.name == '" + OCR_LABEL_TIRE_WIDTH + "')]").FirstOrDefault();
                    var ratioToken = sizeToken.SelectTokens("$.[?(@.name == '" + OCR_LABEL_ASPECT_RATIO + "')]").FirstOrDefault();
                    var radiusToken = sizeToken.SelectTokens("$.[?(@.name == '" + OCR_LABEL_RADIUS + "')]").FirstOrDefault();
                    var loadIndexToken = sizeToken.SelectTokens("$.[?(@.name == '" + OCR_LABEL_LOAD_INDEX + "')]").FirstOrDefault();
                    var speedIndexToken = sizeToken.SelectTokens("$.[?(@.name == '" + OCR_LABEL_SPEED_INDEX + "')]").FirstOrDefault();

                    if (loadIndexToken != null)
                    {
                        FillOcrLabel(result.LoadIndex, loadIndexToken);
                    }
                    if (speedIndexToken != null)
                    {
                        FillOcrLabel(result.SpeedIndex, speedIndexToken);
                    }
                    if (widthToken != null)
                    {
                        FillOcrLabel(result.TireWidth, widthToken);
                    }
                    if (ratioToken != null)
                    {
                        FillOcrLabel(result.AspectRatio, ratioToken);
                    }
                    if (radiusToken != null)
                    {
                        FillOcrLabel(result.Radius, radiusToken);
                    }

                    OcrLabel width = result.TireWidth;
                    OcrLabel ratio = result.AspectRatio;
                    OcrLabel dimension = result.Radius;

                    // The combined size label is built only when at least one of width, ratio or
                    // radius was detected; otherwise TireSize keeps its initial state.
                    if ((width != null && width.IsTextDetected) ||
                        (ratio != null && ratio.IsTextDetected) ||
                         (dimension != null && dimension.IsTextDetected))
                    {
                        Rectangle union;

                        // combine all areas to one and build corrected image from this area
                        Rectangle widthArea = width?.AreaOnImage ?? Rectangle.Empty;
                        Rectangle ratioArea = ratio?.AreaOnImage ?? Rectangle.Empty;
                        Rectangle radiusArea = dimension?.AreaOnImage ?? Rectangle.Empty;

                        // IMPORTANT: OCR tire size widht includes the ratio too, therefore we need to reduce the width size size for the combined image
                        IEnumerable<Rectangle> nonEmptyAreas = new[] { widthArea, ratioArea, radiusArea }.Where(area => !area.IsEmpty);
                        // The areas are taken in the fixed order width, ratio, radius with empty
                        // ones dropped, so "first" is the first non-empty of these and "last" the
                        // last. With only one non-empty area both are the same rectangle.
                        var first = nonEmptyAreas.FirstOrDefault();
                        var last = nonEmptyAreas.LastOrDefault();
                        // is the width label before ratio label on the image?
                        if (first.Left > last.Left)
                        {
                            // first is the tire width label
                            union = first;
                            // When the first area starts to the right of the last, the union is
                            // the first rectangle widened to 80% of the summed widths. For
                            // example, widths 60, 40 and 30 sum to 130, giving a width of 104.
                            union.Width = (int)(nonEmptyAreas.Sum(area => area.Width) * 0.8f);
                            if (unrolledTireImage != null)
                            {
                                // We need to correct the width area, because 80% of the first area could be not inside of the image
                                if (union.Right > unrolledTireImage.Width)
                                {
                                    // Clamps the widened box to the image. For example, X 950 with
                                    // a width of 104 on a 1000-pixel image gives Right 1054, so
                                    // the width is cut to 50.
                                    union.Width = unrolledTireImage.Width - union.X;
                                }
                            }
                        }
                        else
                        {
                            // In the normal reading order the size area is the smallest rectangle
                            // covering the first and last part areas.
                            union = Rectangle.Union(first, last);
                        }

                        string widthStr = width?.OcrText;
                        string aspectratioStr = ratio?.OcrText;
                        string radiusValStr = dimension?.OcrText;
                        // The size text is composed only when all three parts have text; for
                        // example "205", "55" and "R16" give "205/55R16". If any part is missing,
                        // the text is null and the plausibility is 0.
                        bool isSizeFormatFilled = !string.IsNullOrEmpty(widthStr) && !string.IsNullOrEmpty(aspectratioStr) && !string.IsNullOrEmpty(radiusValStr);
                        OcrLabel label = result.TireSize;
                        label.Original_Fieldname = OCR_LABEL_TIRE_SIZE;
                        label.Original_OcrText = isSizeFormatFilled ? widthStr + "/" + aspectratioStr + radiusValStr : null;
                        // The size plausibility is the lowest of the three parts, so one weak part
                        // lowers the whole size; for example 90, 75 and 88 give 75.
                        label.Plausibility = isSizeFormatFilled ? Math.Min(Math.Min(width?.Plausibility ?? 0, ratio?.Plausibility ?? 0), dimension?.Plausibility ?? 0) : 0;
                        label.AreaOnImage = union;
                        // Classifying by the field name "size" gives the label its localised name
                        // and TireSize type, the same way FillOcrLabel does for other labels.
                        ClassifyOcrLabel(label);
                    }
                }

                // Created outside the features block so Features is set to an empty array even
                // when the JSON has no "features" node.
                List<OcrLabel> features = new List<OcrLabel>();
                List<OcrLabel> seasons = new List<OcrLabel>();
                if (featuresToken != null)
                {
                    foreach (var featureToken in featuresToken)
                    {
                        // Each feature starts from a fresh label and is classified by its field
                        // name before being sorted into DOT, season or general feature.
                        var element = new OcrLabel();
                        FillOcrLabel(element, featureToken);
                        // A DOT label is recognised either by its classified type or by its field
                        // name; if several are present, the last one overwrites result.Dot.
                        if (element.Type == EOcrLabelType.Dot ||
                            OCR_LABEL_MANUFACTURING_DATE.Equals(element.Original_Fieldname, StringComparison.CurrentCultureIgnoreCase))
                        {
                            // Spaces are stripped from the DOT text so that, for example, "12 34"
                            // becomes "1234".
                            if (!string.IsNullOrEmpty(element.OcrText))
                                element.OcrText = element.OcrText.Replace(" ", "");

                            result.Dot = element;
                        }
                        else if (element.Type == EOcrLabelType.Season)
                        {
                            seasons.Add(element);
                        }
                        else if (IsValidFeatureLabel(element.Original_Fieldname))
                        {
                            features.Add(element);
                        }
                    }

                    // select one of this tree season labels as primary season
                    OcrLabel seasonElement = seasons.FirstOrDefault(season => season.Text == "AllSeason");
                    // Picks the primary season by a fixed priority: AllSeason first, then Winter,
                    // then WinterSuitable, then Summer. The priority is compared against label
                    // Text, and ClassifyOcrLabel rewrites the season field names to the texts
                    // "WinterSuitable" and "AllSeason".
                    if (seasonElement != null)
                    {
                        result.Season = seasonElement;
                    }
                    else
                    {
                        seasonElement = seasons.FirstOrDefault(season => season.Text == "Winter");
                        if (seasonElement != null)
                        {
                            result.Season = seasonElement;
                        }
                        else
                        {
                            seasonElement = seasons.FirstOrDefault(season => season.Text == "WinterSuitable");
                            if (seasonElement != null)
                            {
                                result.Season = seasonElement;
                            }
                            else
                            {
                                seasonElement = seasons.FirstOrDefault(season => season.Text == "Summer");
                                if (seasonElement != null)
                                {
                                    result.Season = seasonElement;
                                }
                                else
                                {
                                    // Without any season label a synthetic Summer label is used,
                                    // with plausibility -1 to mark it as assumed rather than read.
                                    // This happens only when a features node exists; otherwise
                                    // Season is left as initialised.
                                    result.Season = new OcrLabel(EOcrLabelType.Season, OcrStrings.Season) { OcrText = "Summer", Plausibility = -1 };
                                }
                            }
                        }
                    }
                }
                result.Features = features.ToArray();
            }
            return result;
        }

        /// <summary>
        /// Rewrites the display text of already classified labels, so it depends on FillOcrLabel
        /// calling ClassifyOcrLabel first; an unclassified label has type NotSpecified and is left
        /// unchanged.
        /// </summary>
        private static void CustomizeLabelOcrText(OcrLabel label)
        {
            if (label == null)
                return;

            // OEM markings are matched by the label's Text against the server's fixed value
            // strings. Each match is replaced by the user-friendly name looked up for a short
            // code; texts not listed keep their detected value.
            if (label.Type == EOcrLabelType.OemTire)
            {
                // Normalize OEM Label
                switch (label.Text)
                {
                    case OCR_OE_VALUE_AO:
                        label.OcrText = OemTireShortLabels.GetUserFriendlyName("AO");
                        break;

                    case OCR_OE_VALUE_RO:
                        label.OcrText = OemTireShortLabels.GetUserFriendlyName("RO1");
                        break;

                    case OCR_OE_VALUE_J:
                        label.OcrText = OemTireShortLabels.GetUserFriendlyName("J");
                        break;

                    case OCR_OE_VALUE_N0:
                        label.OcrText = OemTireShortLabels.GetUserFriendlyName("N0");
                        break;

                    case OCR_OE_VALUE_N1:
                        label.OcrText = OemTireShortLabels.GetUserFriendlyName("N1");
                        break;

                    case OCR_OE_VALUE_N2:
                        label.OcrText = OemTireShortLabels.GetUserFriendlyName("N2");
                        break;

                    case OCR_OE_VALUE_N3:
                        label.OcrText = OemTireShortLabels.GetUserFriendlyName("N3");
                        break;

                    case OCR_OE_VALUE_N4:
                        label.OcrText = OemTireShortLabels.GetUserFriendlyName("N4");
                        break;

                    case OCR_OE_VALUE_NF:
                        label.OcrText = OemTireShortLabels.GetUserFriendlyName("NF");
                        break;

                    case OCR_OE_VALUE_NA:
                        label.OcrText = OemTireShortLabels.GetUserFriendlyName("NA");
                        break;

                    case OCR_OE_VALUE_NC0:
                        label.OcrText = OemTireShortLabels.GetUserFriendlyName("NC0");
                        break;

                    case OCR_OE_VALUE_ND0:
                        label.OcrText = OemTireShortLabels.GetUserFriendlyName("ND0");
                        break;

                    case OCR_OE_VALUE_NE0:
                        label.OcrText = OemTireShortLabels.GetUserFriendlyName("NE0");
                        break;

                    case OCR_OE_VALUE_LR:
                        label.OcrText = OemTireShortLabels.GetUserFriendlyName("LR");
                        break;

                    case OCR_OE_VALUE_F:
                        label.OcrText = OemTireShortLabels.GetUserFriendlyName("F");
                        break;

                    case OCR_OE_VALUE_K1:
                        label.OcrText = OemTireShortLabels.GetUserFriendlyName("K1");
                        break;

                    case OCR_OE_VALUE_K2:
                        label.OcrText = OemTireShortLabels.GetUserFriendlyName("K2");
                        break;

                    case OCR_OE_VALUE_K3:
                        label.OcrText = OemTireShortLabels.GetUserFriendlyName("K3");
                        break;

                    case OCR_OE_VALUE_MO:
                        label.OcrText = OemTireShortLabels.GetUserFriendlyName("MO");
                        break;

                    case OCR_OE_VALUE_MGT:
                        label.OcrText = OemTireShortLabels.GetUserFriendlyName("MGT");
                        break;

                    case OCR_OE_VALUE_S1:
                        label.OcrText = OemTireShortLabels.GetUserFriendlyName("S1");
                        break;

                    case OCR_OE_VALUE_S2:
                        label.OcrText = OemTireShortLabels.GetUserFriendlyName("S2");
                        break;

                    case OCR_OE_VALUE_VOL:
                        label.OcrText = OemTireShortLabels.GetUserFriendlyName("VOL");
                        break;

                    case OCR_OE_VALUE_POL:
                        label.OcrText = OemTireShortLabels.GetUserFriendlyName("POL");
                        break;

                    case OCR_OE_VALUE_STERN:
                        label.OcrText = OemTireShortLabels.GetUserFriendlyName("STAR");
                        break;

                    case OCR_OE_VALUE_T0:
                        label.OcrText = OemTireShortLabels.GetUserFriendlyName("T0");
                        break;

                    case OCR_OE_VALUE_T1:
                        label.OcrText = OemTireShortLabels.GetUserFriendlyName("T1");
                        break;

                    case OCR_OE_VALUE_AR:
                        label.OcrText = OemTireShortLabels.GetUserFriendlyName("AR");
                        break;

                    case OCR_OE_VALUE_ALP:
                        label.OcrText = OemTireShortLabels.GetUserFriendlyName("ALP");
                        break;

                    case OCR_OE_VALUE_PLUS:
                        label.OcrText = OemTireShortLabels.GetUserFriendlyName("PLUS");
                        break;

                    default:
                        break;
                }
            }
            else if (label.Type == EOcrLabelType.SealInside)
            {
                // Normalize SealInside Label
                if (OCR_LABEL_SEAL_INSIDE.Equals(label.OcrText, StringComparison.CurrentCultureIgnoreCase))
                    label.OcrText = "Seal Inside";
            }
            else
            if (label.Type == EOcrLabelType.NoiseCancelling)
            {
                // Exact, case-sensitive comparison: only the exact text "Conti_silent" is
                // rewritten, and any other noise-cancelling text stays as detected.
                if (label.OcrText == "Conti_silent")
                    label.OcrText = "ContiSilent";
            }
            else
            if (label.Type == EOcrLabelType.ExtraLoad)
            {
                // Any detected extra-load marking is shown as "XL", whatever text the server
                // returned.
                label.OcrText = "XL";
            }
            else
            if (label.Type == EOcrLabelType.Model || label.Type == EOcrLabelType.Manufacturer)
            {
                // Underscores in manufacturer and model names become spaces and the ends are
                // trimmed; for example "Pilot_Sport " becomes "Pilot Sport".
                if (label.OcrText != null)
                    label.OcrText = label.OcrText.Replace('_', ' ').Trim();
            }
        }

        /// <summary>
        /// Decides which feature entries enter result.Features: ECE mark, outside, inside, country
        /// of origin and rotation are dropped, and everything else, including unknown and null
        /// names, is kept.
        /// </summary>
        private bool IsValidFeatureLabel(string featureName)
        {
            // Lowercasing makes the comparison against the lowercase constants case-insensitive; a
            // null name becomes "" and is therefore accepted.
            string text = (featureName ?? "").ToLower();
            if (text == OCR_LABEL_ECE || text == OCR_LABEL_OUTSIDE || text == OCR_LABEL_INSIDE || text == OCR_LABEL_COUNTRY_OF_ORIGIN || text == OCR_LABEL_ROTATION)
                return false;

            return true;
        }

        /// <summary>
        /// Copies one JSON node into a label: field name, text, type, display name, plausibility
        /// and image area. Because the lookups use recursive descent ("$.."), the first matching
        /// property anywhere under the node is used, including in nested objects.
        /// </summary>
        private static void FillOcrLabel(OcrLabel element, JToken jsonToken, string overrideLabelName = null)
        {
            if (jsonToken == null || element == null)
                return;

            if (overrideLabelName != null)
            {
                element.Name = overrideLabelName; // need for ClassifyOcrLabel(element);
                element.Original_Fieldname = overrideLabelName;
            }
            else
            {
                // Without a "name" property the node's JSON path (for example "manufactour")
                // stands in as the field name, so top-level nodes still classify.
                element.Original_Fieldname = jsonToken.SelectToken("$.." + OCR_PROP_NAME)?.Value<string>();
                if (string.IsNullOrEmpty(element.Original_Fieldname))
                    element.Original_Fieldname = jsonToken.Path; // cusom element
            }

            // A missing text becomes an empty string rather than null, which later counts as "not
            // detected" in places such as the size composition.
            element.OcrText = jsonToken.SelectTokens("$.." + OCR_PROP_TEXT).FirstOrDefault()?.Value<string>() ?? "";
            // Classification must run before CustomizeLabelOcrText, because the customisation
            // switches on the type set here.
            ClassifyOcrLabel(element); // get label.Name
            CustomizeLabelOcrText(element);
            // Plausibility is read as a string and may carry a percent sign; for example "87.5%"
            // becomes 87.5 and is truncated to 87. Unparsable values leave the previous
            // plausibility untouched.
            string plausibilityStr = jsonToken.SelectToken("$.." + OCR_PROP_PLAUSIBILITY)?.Value<string>();
            if (!string.IsNullOrEmpty(plausibilityStr))
            {
                if (float.TryParse(plausibilityStr.TrimEnd('%'), NumberStyles.Float, CultureInfo.InvariantCulture, out float percent))
                    element.Plausibility = (int)percent;
            }
            JToken bitmapPositionToken = jsonToken.SelectToken("$.." + OCR_PROP_IMAGE_POSITION);
            // The image position must hold at least four entries, read as left, top, right,
            // bottom; extra entries are ignored.
            if (bitmapPositionToken != null && bitmapPositionToken.Count() >= 4)
            {
                string positionX1 = bitmapPositionToken.ElementAt(0).Value<string>();
                string positionY1 = bitmapPositionToken.ElementAt(1).Value<string>();
                string positionX2 = bitmapPositionToken.ElementAt(2).Value<string>();
                string positionY2 = bitmapPositionToken.ElementAt(3).Value<string>();

                bool success = true;
                // Each coordinate must parse as an invariant-culture integer. One failure keeps
                // the label's previous area, so fractional values such as "10.5" leave the area
                // unset.
                if (!int.TryParse(positionX1, NumberStyles.Integer, CultureInfo.InvariantCulture, out int px1)) success = false;
                if (!int.TryParse(positionY1, NumberStyles.Integer, CultureInfo.InvariantCulture, out int py1)) success = false;
                if (!int.TryParse(positionX2, NumberStyles.Integer, CultureInfo.InvariantCulture, out int px2)) success = false;
                if (!int.TryParse(positionY2, NumberStyles.Integer, CultureInfo.InvariantCulture, out int py2)) success = false;

                // FromLTRB converts the corner pair into position and size; for example [10, 20,
                // 110, 60] gives X 10, Y 20, width 100, height 40.
                if (success)
                    element.AreaOnImage = Rectangle.FromLTRB(px1, py1, px2, py2);
            }
        }

        /// <summary>
        /// Classifies the specified node name.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <returns></returns>
        private static bool ClassifyOcrLabel(OcrLabel label)
        {
            // Name and text are passed through by reference and written back only on a match, so a
            // label whose field name is unknown keeps its name, text and type.
            string translatedName = label.Name;
            string translatedText = label.OcrText;
            if (ClassifyOcrLabel(label.Original_Fieldname, out EOcrLabelType labelType, ref translatedName, ref translatedText))
            {
                label.Name = translatedName;
                label.OcrText = translatedText;
                label.Type = labelType;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Classifies the specified node name.
        /// </summary>
        /// <param name="nodeName">Name of the node.</param>
        /// <param name="labelType">Type of the label.</param>
        /// <param name="translatedName">Name of the translated.</param>
        /// <param name="translatedText">The translated text.</param>
        /// <returns></returns>
        private static bool ClassifyOcrLabel(string nodeName, out EOcrLabelType labelType, ref string translatedName, ref string translatedText)
        {
            // The field name is lowercased before matching, so "Load Index" and "load index" both
            // classify as LoadIndex. A null name falls to the default branch.
            switch (nodeName?.ToLower())
            {
                case OCR_LABEL_MANUFACTURER:
                    translatedName = OcrStrings.Manufacturer;
                    labelType = EOcrLabelType.Manufacturer;
                    return true;

                case OCR_LABEL_MODEL:
                    translatedName = OcrStrings.Model;
                    labelType = EOcrLabelType.Model;
                    return true;

                case OCR_LABEL_TIRE_SIZE:
                    translatedName = OcrStrings.TireSize;
                    labelType = EOcrLabelType.TireSize;
                    return true;

                case OCR_LABEL_LOAD_INDEX:
                    translatedName = OcrStrings.LoadIndex;
                    labelType = EOcrLabelType.LoadIndex;
                    return true;

                case OCR_LABEL_SPEED_INDEX:
                    translatedName = OcrStrings.SpeedIndex;
                    labelType = EOcrLabelType.SpeedIndex;
                    return true;

                case OCR_LABEL_MANUFACTURING_DATE:
                    translatedName = OcrStrings.Dot;
                    labelType = EOcrLabelType.Dot; // #TIR-51
                    return true;

                case OCR_LABEL_ECE:
                    translatedName = OcrStrings.EceTestMark;
                    labelType = EOcrLabelType.EceTestMark;
                    return true;

                case OCR_LABEL_NOTLAUFEIGENSCHAFT:
                case OCR_LABEL_RUN_FLAT:
                    translatedName = OcrStrings.RunFlat;
                    labelType = EOcrLabelType.RunFlat;
                    return true;

                case OCR_LABEL_SEAL_INSIDE:
                    translatedName = OcrStrings.SealInside;
                    labelType = EOcrLabelType.SealInside;
                    return true;

                case OCR_LABEL_NOISE_CANCELLING:
                    translatedName = OcrStrings.NoiseCancelling;
                    labelType = EOcrLabelType.NoiseCancelling;
                    return true;

                case OCR_LABEL_INSIDE:
                    translatedName = OcrStrings.Inside;
                    labelType = EOcrLabelType.Inside;
                    return true;

                case OCR_LABEL_OUTSIDE:
                    translatedName = OcrStrings.Outside;
                    labelType = EOcrLabelType.Outside;
                    return true;

                case OCR_LABEL_ROTATION:
                    translatedName = OcrStrings.Rotation;
                    labelType = EOcrLabelType.Rotation;
                    return true;

                case OCR_LABEL_OEM_TIRE:
                    translatedName = OcrStrings.OemTire;
                    labelType = EOcrLabelType.OemTire;
                    return true;

                case OCR_LABEL_WINTER_SUITABLE:
                    translatedName = OcrStrings.Season;
                    // Besides the type, season fields rewrite the text to a fixed value, which the
                    // season priority in ParseTireOcrResult relies on.
                    translatedText = "WinterSuitable";
                    labelType = EOcrLabelType.Season;
                    return true;

                // Both the "all_season" and "4-seasons" field names collapse to the single
                // AllSeason text, so they are treated as the same season.
                case OCR_LABEL_ALL_SEASON:
                case OCR_LABEL_4_SEASONS:
                    translatedName = OcrStrings.Season;
                    translatedText = "AllSeason";
                    labelType = EOcrLabelType.Season;
                    return true;

                case OCR_LABEL_EXTRA_LOAD:
                    translatedName = OcrStrings.ExtraLoad;
                    labelType = EOcrLabelType.ExtraLoad;
                    return true;

                default:
                    // For unknown names the display name falls back to the raw field name, but the
                    // single-label overload discards it because this branch returns false.
                    translatedName = nodeName ?? string.Empty;
                    labelType = EOcrLabelType.NotSpecified;
                    return false;
            }
        }

        /// <summary>
        /// Downloads the result JSON to "Result.json" in the per-UUID temp folder and returns that
        /// path, or null when no response object is produced. Timeouts become a 408 server
        /// exception, and other errors pass through CreateServerError unless they are already
        /// server exceptions.
        /// </summary>
        public async Task<string> DownloadResultJsonAsync(OcrResultInfo ocrResultInfo, CancellationToken cancellation = default)
        {
            if (ocrResultInfo == null)
                throw new ArgumentNullException(nameof(ocrResultInfo));

            try
            {
                // Cleared first so that a failed download leaves no stale path on the result info;
                // it is set again only after the copy completes.
                ocrResultInfo.ResultJsonDownloadPath = null;

                string url = ocrResultInfo.ResultJsonUrl;
                if (string.IsNullOrEmpty(url))
                {
                    throw new WarningException(ErrorStrings.NO_TIRE_FOUND);
                }
                Stopwatch watch = Stopwatch.StartNew();
                Logger.Log("OCR start receiving result (UID: " + ocrResultInfo.Uuid + ").", ELogType.Debug);
                // Goes through the shared client, so the token header is sent with the download
                // and the client's two-minute timeout applies.
                var httpResponse = await httpClient.GetAsync(url, cancellation);
                if (httpResponse != null)
                {
                    // Passing false keeps EnsureSuccessStatusCode from throwing its
                    // status-specific exception, and this method throws its own generic message
                    // instead.
                    if (!EnsureSuccessStatusCode(httpResponse, false))
                        throw new Exception(ErrorStrings.FAILED_RECEIVE_TIRE_RESULT);

                    // The folder is named after the UUID, so results of different uploads never
                    // share a file, and a second download for the same UUID writes into the same
                    // file.
                    string filepath = GetTempDirectory(ocrResultInfo.Uuid, true) + "\\Result.json";
                    using (FileStream fileStream = File.OpenWrite(filepath))
                    {
                        await httpResponse.Content.CopyToAsync(fileStream, cancellation);
                        ocrResultInfo.ResultJsonDownloadPath = filepath;
                    }

                    watch.Stop();
                    Logger.Log($"OCR received result in {watch.ElapsedMilliseconds}ms (UID: {ocrResultInfo.Uuid}).", ELogType.Debug);

                    return filepath;
                }
                return null;
            }
            catch (OperationCanceledException ex) when (!cancellation.IsCancellationRequested) // Abort caused by timeout
            {
                // Only a cancellation the caller did not request is treated as a timeout; a
                // cancellation through the caller's token falls to the next handler, where
                // CreateServerError returns the OperationCanceledException unchanged.
                throw CreateTimeoutError(ex, ocrResultInfo.Uuid, "result json");
            }
            catch (Exception ex) when (ex is not IOcrServerException)
            {
                throw CreateServerError(ex);
            }
        }

        /// <summary>
        /// Downloads the unrolled tire image to "UnrolledImage.jpg" in the per-UUID temp folder.
        /// Only timeouts are caught here, so the NO_TIRE_FOUND warnings and the generic failure
        /// exception reach the caller unchanged.
        /// </summary>
        public async Task<string> DownloadUnrolledImageAsync(OcrResultInfo ocrResultInfo, CancellationToken cancellation = default)
        {
            if (ocrResultInfo == null)
                throw new ArgumentNullException(nameof(ocrResultInfo));

            try
            {
                // Cleared before the request so that a failure leaves the result info without an
                // image path.
                ocrResultInfo.UnrolledImageDownloadPath = null;

                string url = ocrResultInfo.UnrolledImageUrl;
                if (string.IsNullOrEmpty(url))
                {
                    throw new WarningException(ErrorStrings.NO_TIRE_FOUND);
                }

                Stopwatch watch = Stopwatch.StartNew();
                Logger.Log("OCR start receiving unrolled image (UID: " + ocrResultInfo.Uuid + ").", ELogType.Debug);
                HttpResponseMessage httpResponse = await httpClient.GetAsync(url, cancellation);
                if (httpResponse != null)
                {
                    // A 404 is handled before EnsureSuccessStatusCode, which would otherwise
                    // report it as "server not reachable"; here it means the server found no tire
                    // to unroll.
                    if (httpResponse.StatusCode == HttpStatusCode.NotFound) // #TIR-1
                    {
                        throw new WarningException(ErrorStrings.NO_TIRE_FOUND);
                    }

                    // With the flag false, other error statuses produce a fixed "failed to receive
                    // unrolled image" exception rather than the status-specific one.
                    if (!EnsureSuccessStatusCode(httpResponse, false))
                        throw new Exception(ErrorStrings.FAILED_RECEIVE_UNROLLED_IMAGE);

                    // Both downloads use the same UUID folder, created here if missing.
                    string filepath = GetTempDirectory(ocrResultInfo.Uuid, true) + "\\UnrolledImage.jpg";
                    using (FileStream fileStream = File.OpenWrite(filepath))
                    {
                        await httpResponse.Content.CopyToAsync(fileStream, cancellation);

                        watch.Stop();
                        Logger.Log($"OCR received unrolled image in {watch.ElapsedMilliseconds}ms (UID: {ocrResultInfo.Uuid}).", ELogType.Debug);

                        ocrResultInfo.UnrolledImageDownloadPath = filepath;
                        return filepath;
                    }
                }
                return null;
            }
            catch (OperationCanceledException ex) when (!cancellation.IsCancellationRequested) // Abort caused by timeout
            {
                throw CreateTimeoutError(ex, ocrResultInfo.Uuid, "unrolled image");
            }
        }

        private MultipartFormDataContent CreateMultipartFormData(string contentStr, string name, string filename, string contentType)
        {
            if (name == null)
                throw new ArgumentNullException(OCR_PROP_NAME);
            if (string.IsNullOrEmpty(contentType))
                throw new ArgumentNullException(nameof(contentType));

            var stringContent = new StringContent(contentStr, Encoding.UTF8);
            stringContent.Headers.ContentType = new MediaTypeHeaderValue(contentType);
            var multipartContent = new MultipartFormDataContent();
            if (string.IsNullOrEmpty(filename))
            {
                multipartContent.Add(stringContent, name);
            }
            else
            {
                multipartContent.Add(stringContent, name, filename);
            }
            return multipartContent;
        }

        /// <summary>
        /// Wraps the photo stream as one multipart file part with the given field name, file name
        /// and content type. Every argument is required, and disposing the returned content also
        /// disposes the stream content built from it.
        /// </summary>
        private MultipartFormDataContent CreateMultipartFormData(Stream stream, string name, string filename, string contentType)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            if (name == null)
                throw new ArgumentNullException(OCR_PROP_NAME);
            if (filename == null)
                throw new ArgumentNullException(nameof(filename));
            if (string.IsNullOrEmpty(contentType))
                throw new ArgumentNullException(nameof(contentType));

            var streamContent = new StreamContent(stream);
            streamContent.Headers.ContentType = new MediaTypeHeaderValue(contentType);
            // The collection initializer calls Add(content, name, fileName), which writes a
            // Content-Disposition header with the file name the server sees.
            var multipartContent = new MultipartFormDataContent
                    {
                        { streamContent, name, filename }
                    };
            return multipartContent;
        }

        /// <summary>
        /// Returns true for 2xx responses. Otherwise it maps the status code to an exception and
        /// throws it, or, when throwExceptionIfFailed is false, returns false without throwing. A
        /// null response gives false in both modes.
        /// </summary>
        private static bool EnsureSuccessStatusCode(HttpResponseMessage httpResponse, bool throwExceptionIfFailed = true)
        {
            // A null response returns false without throwing, even in throwing mode.
            if (httpResponse == null)
                return false;

            if (httpResponse.IsSuccessStatusCode)
                return true;

            Exception exception = null;

            // The body is read synchronously so a 500 can be logged and other statuses can quote
            // the server's message.
            var task = httpResponse.Content?.ReadAsStringAsync();
            task?.Wait();
            string responseData = task?.Result;

            switch (httpResponse.StatusCode)
            {
                // 401 gets its own exception type so callers can tell a disabled or used-up token
                // apart from other server failures.
                case HttpStatusCode.Unauthorized:
                    exception = new OcrTokenDisabledException(ErrorStrings.TOKEN_DISABLED_OR_END_OF_USES);
                    break;

                // The server's body is logged but not shown; the user sees a fixed message with
                // error code 500.
                case HttpStatusCode.InternalServerError:
                    if (!string.IsNullOrEmpty(responseData))
                        Logger.Log("OCR internal server error message: " + responseData, ELogType.Error);
                    exception = new OcrServerException(ErrorStrings.INTERN_SERVER_ERROR + Environment.NewLine + Strings.TryAgain + " " + Strings.ContactSupport) { ErrorCode = 500 };
                    break;

                case HttpStatusCode.Forbidden:
                    exception = new OcrServerException("Access Denied") { ErrorCode = (int)httpResponse.StatusCode };
                    break;

                // Not found, request timeout, bad gateway and gateway timeout all count as the
                // server being unreachable, and the exception carries the actual status code.
                case HttpStatusCode.NotFound:
                case HttpStatusCode.RequestTimeout:
                case HttpStatusCode.BadGateway:
                case HttpStatusCode.GatewayTimeout:
                    exception = new OcrServerException(ErrorStrings.SERVER_NOT_REACHABLE + Environment.NewLine + Strings.CheckYourInternetAndTryAgain + " " + Strings.ContactSupport) { ErrorCode = (int)httpResponse.StatusCode };
                    break;

                // For any other status the message comes from a JSON body like {"message": "…"},
                // with the service's host names replaced by "Server". If the body is not JSON, the
                // empty catch keeps the raw body. For example, 429 with {"message":"limit
                // reached"} formats "limit reached" with code 429.
                default:
                    try
                    {
                        // { "message": "your server error reason" }
                        if (!string.IsNullOrEmpty(responseData) && JObject.Parse(responseData).TryGetValue("message", out var token))
                        {
                            responseData = token.Value<string>();
                            // Remove all API-URL's, since the customer should not know, that we have an internal API URL.
                            responseData = responseData?.Replace(API_DOMAIN, "Server", StringComparison.InvariantCultureIgnoreCase);
                            responseData = responseData?.Replace(SERVER_DOMAIN, "Server", StringComparison.InvariantCultureIgnoreCase);
                        }
                    }
                    catch { }
                    exception = new OcrServerException(string.Format(ErrorStrings.SERVER_ERROR_WITH_CODE, responseData, (int)httpResponse.StatusCode));
                    break;
            }

            if (exception != null)
            {
                if (throwExceptionIfFailed)
                {
                    throw exception;
                }
            }
            else
            {
                Exception filteredException = CreateServerError(exception);
                if (throwExceptionIfFailed)
                {
                    throw filteredException;
                }
                Logger.Log(filteredException, ELogType.Error);
            }
            return false;
        }

        private static Exception CreateTimeoutError(Exception ex, string uuid, string requestName)
        {
            // Logs the configured timeout in seconds with the request name and UUID, then returns
            // a server exception with error code 408 for the caller to throw.
            Logger.Log(ex, $"OCR request '{requestName}' was aborted by timeout after {HTTP_TIMEOUT.TotalSeconds}s (UID: {uuid}).", ELogType.Error);
            return new OcrServerException(ErrorStrings.SERVER_TIMEOUT + Environment.NewLine + Strings.TryAgain, ex) { ErrorCode = 408 };
        }

        /// <summary>
        /// Make the server side error message more user-friendly.
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        private static Exception CreateServerError(Exception ex)
        {
            // -1 means "no error code found"; only values above -1 produce the formatted message
            // with a code at the end.
            int error = -1;
            string errorMessage = "";
            if (ex != null)
            {
                Logger.Log(ex, ELogType.Error);
                // Exceptions that are already translated are returned as they are, which is why
                // callers filter them out but still route other exceptions here.
                if (ex is IOcrServerException)
                    return ex;

                // Cancellations are returned unchanged so callers can still recognise them as
                // cancellations rather than server errors.
                if (ex is OperationCanceledException)
                {
                    return ex;
                }

                // WebException handling reads the server's {"message": …} body, if any, and then
                // picks a message from the web status or the HTTP status code.
                WebException wex = ex as WebException;
                if (wex != null)
                {
                    // OCR server message
                    try
                    {
                        // Any failure while reading or parsing the error body is swallowed, and
                        // the message then falls back to the status text below.
                        if (wex.Response != null)
                        {
                            using (var stream = wex.Response.GetResponseStream())
                            using (var reader = new StreamReader(stream))
                            {
                                string responseData = reader.ReadToEnd();
                                // { "message": "your server error reason" }
                                if (!string.IsNullOrEmpty(responseData) && JObject.Parse(responseData).TryGetValue("message", out var token))
                                {
                                    errorMessage = token.Value<string>();
                                }
                            }
                        }
                    }
                    catch { }

                    // Connection and name-resolution failures become "server not reachable",
                    // before the response body matters.
                    if ((wex.Status == WebExceptionStatus.ConnectFailure || wex.Status == WebExceptionStatus.NameResolutionFailure))
                    {
                        return new OcrServerException(ErrorStrings.SERVER_NOT_REACHABLE + Environment.NewLine + Strings.CheckYourInternetAndTryAgain);
                    }
                    else if (wex.Status == WebExceptionStatus.ReceiveFailure)
                    {
                        return new OcrServerException(ErrorStrings.SERVER_CONNECTION_LOST);
                    }
                    else if (wex.Status == WebExceptionStatus.Timeout)
                    {
                        return new OcrServerException(ErrorStrings.SERVER_TIMEOUT + Environment.NewLine + Strings.TryAgain);
                    }
                    else if (wex.Response is HttpWebResponse wresp)
                    {
                        // The HTTP code is kept so the final message includes it; 401 becomes a
                        // WarningException rather than a server exception.
                        error = (int)wresp.StatusCode;
                        if (wresp.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            return new WarningException(ErrorStrings.TOKEN_DISABLED_OR_END_OF_USES);
                        }
                        if (wresp.StatusCode == HttpStatusCode.InternalServerError)
                        {
                            return new Exception(ErrorStrings.INTERN_SERVER_ERROR + Environment.NewLine + Strings.TryAgain + " " + Strings.ContactSupport);
                        }
                        if (wresp.StatusCode == HttpStatusCode.BadGateway ||
                            wresp.StatusCode == HttpStatusCode.GatewayTimeout ||
                            wresp.StatusCode == HttpStatusCode.NotFound)
                        {
                            return new OcrServerException(ErrorStrings.SERVER_NOT_REACHABLE + Environment.NewLine + Strings.CheckYourInternetAndTryAgain + " " + Strings.ContactSupport) { ErrorCode = error };
                        }
                        if (string.IsNullOrEmpty(errorMessage))
                        {
                            // take the response code text as message
                            errorMessage = wresp.StatusCode.ToString();
                        }
                    }
                    else
                    {
                        // The method call 'HttpWebRequest.GetResponse()' thrown the following exception: 'System.Net.WebException: The remote server returned an error: (429).'
                        string httpStatus = System.Text.RegularExpressions.Regex.Match(ex.Message ?? string.Empty, @"\(\d{3}\)").Value;
                        // Without a response object the code is taken from the exception text; for
                        // example "…returned an error: (429)." yields "(429)", trimmed to "429"
                        // and parsed to 429.
                        httpStatus = httpStatus.Trim(new char[] { '(', ')' });
                        if (!string.IsNullOrEmpty(httpStatus))
                        {
                            // If parsing fails, TryParse sets error to 0, which is above -1, so
                            // the message is still formatted with a code.
                            int.TryParse(httpStatus, out error);
                        }
                        else if (string.IsNullOrEmpty(errorMessage))
                        {
                            // take the response code text as message
                            errorMessage = wex.Status.ToString();
                        }
                    }
                }
                else
                {
                    // JSON errors are thrown as a FormatException straight from here instead of
                    // being returned, so the caller's throw is never reached for them.
                    if (ex is Newtonsoft.Json.JsonException)
                    {
                        throw new FormatException(ErrorStrings.RETURN_VALUE_WRONG_FORMAT);
                    }
                    else if (ex.GetInnerstException() is SocketException se)
                    {
                        // The socket error code becomes the error number, and the timeout, refused
                        // and host-not-found cases get their own messages.
                        error = (int)se.SocketErrorCode;
                        if (se.SocketErrorCode == SocketError.TimedOut)
                        {
                            return new OcrServerException(ErrorStrings.SERVER_TIMEOUT + Environment.NewLine + Strings.TryAgain) { ErrorCode = error };
                        }
                        else if (se.SocketErrorCode == SocketError.ConnectionRefused)
                        {
                            return new OcrServerException(ErrorStrings.SERVER_NOT_REACHABLE + Environment.NewLine + Strings.CheckYourInternetAndTryAgain + " " + Strings.ContactSupport) { ErrorCode = error };
                        }
                        else if (se.SocketErrorCode == SocketError.HostNotFound)
                        {
                            return new OcrServerException(ErrorStrings.SERVER_NOT_REACHABLE + Environment.NewLine + Strings.CheckYourInternetAndTryAgain + " " + Strings.ContactSupport) { ErrorCode = error };
                        }
                        else
                        {
                            return new OcrServerException(ErrorStrings.SERVER_NOT_REACHABLE + Environment.NewLine + Strings.CheckYourInternetAndTryAgain) { ErrorCode = error };
                        }
                    }
                    else if (ex.GetInnerstException() is HttpRequestException hrex)
                    {
                        // For HTTP request failures the message comes from the exception and the
                        // code from its status; a missing status gives -1, so the message is shown
                        // without a code.
                        if (hrex.StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                        {
                            errorMessage = hrex.Message;
                            error = (int)HttpStatusCode.ProxyAuthenticationRequired;
                        }
                        else
                        {
                            errorMessage = hrex.Message;
                            error = (int?)hrex.StatusCode ?? -1;
                        }
                    }
                }
            }
            // Host names of the service are replaced by "..." before the message is shown, so no
            // server address reaches the user.
            ReplaceServerDataInMessage(errorMessage, "...", out errorMessage);
            // Message choice: a code gives the "error with code" text, a message alone gives the
            // generic error text, and neither gives the unknown-server-error text.
            if (error > -1)
            {
                return new OcrServerException(string.Format(ErrorStrings.SERVER_ERROR_WITH_CODE, errorMessage, error)) { ErrorCode = error };
            }
            if (!string.IsNullOrEmpty(errorMessage))
            {
                return new OcrServerException(string.Format(ErrorStrings.ERROR_X, errorMessage));
            }
            return new OcrServerException(ErrorStrings.UNKNOWN_SERVER_ERROR);
        }

        /// <summary>
        /// Replaces every case-insensitive occurrence of the service host names and reports whether
        /// any was found. With replacement "...", "api.ocr-provider.example failed" becomes "...
        /// failed".
        /// </summary>
        private static bool ReplaceServerDataInMessage(string text, string replaceText, out string textWithoutServerInfo)
        {
            textWithoutServerInfo = text;
            bool foundServerInfo = false;
            if (!string.IsNullOrEmpty(textWithoutServerInfo))
            {
                // The longer API host is replaced first; replacing the shorter server host first
                // would leave its "api." prefix behind. Each loop repeats only while the replaced
                // text still contains the name.
                while (textWithoutServerInfo.Contains(API_DOMAIN, StringComparison.InvariantCultureIgnoreCase))
                {
                    textWithoutServerInfo = textWithoutServerInfo.Replace(API_DOMAIN, replaceText, StringComparison.InvariantCultureIgnoreCase);
                    foundServerInfo = true;
                }
                while (textWithoutServerInfo.Contains(SERVER_DOMAIN, StringComparison.InvariantCultureIgnoreCase))
                {
                    textWithoutServerInfo = textWithoutServerInfo.Replace(SERVER_DOMAIN, replaceText, StringComparison.InvariantCultureIgnoreCase);
                    foundServerInfo = true;
                }
            }
            return foundServerInfo;
        }

        private static bool HasServerDataInMessage(Exception exception)
        {
            if (exception == null)
                return false;
            Exception ex = exception;
            do
            {
                if (ReplaceServerDataInMessage(ex.Message, string.Empty, out string _))
                    return true;
                ex = ex.InnerException;
            } while (ex != null);

            return false;
        }

        /// <summary>
        /// Resolves to TempDir itself, because Path.Combine with an empty subdirectory returns the
        /// first path unchanged.
        /// </summary>
        private static string GetTempDirectory(bool createIfNotExists = false)
        {
            return GetTempDirectory((string)null, createIfNotExists);
        }

        /// <summary>
        /// Get the wished subfolder of the TempDir.
        /// </summary>
        /// <param name="subdir">The desired subdirectory. If <see cref="null"/>, TempDir will be used.</param>
        /// <param name="createIfNotExists">Set to true, if you wish to create the folder if not exists.</param>
        /// <returns></returns>
        private static string GetTempDirectory(string subdir, bool createIfNotExists = false)
        {
            // A null subdirectory means TempDir itself; a UUID gives the per-result folder used by
            // both downloads.
            string ocrTempDir = Path.Combine(TempDir, subdir ?? string.Empty);
            // CreateDirectory is a no-op when the folder already exists, so repeated downloads for
            // the same UUID reuse it.
            if (createIfNotExists && !string.IsNullOrEmpty(ocrTempDir))
            {
                Directory.CreateDirectory(ocrTempDir);
            }
            return ocrTempDir;
        }

        /// <summary>
        /// Empties whatever directory TempDir resolves to, deleting its files and whole
        /// subdirectories but keeping the directory itself. It returns false at the first failure,
        /// for example a locked file, and leaves the remaining entries in place.
        /// </summary>
        public bool TryCleanupOcrTempDir()
        {
            try
            {
                string tempDir = GetTempDirectory(false);
                if (Directory.Exists(tempDir))
                {
                    DirectoryInfo directoryInfo = new DirectoryInfo(tempDir);
                    // Loose files are deleted before the per-UUID subfolders, which are removed
                    // recursively with their downloaded JSON and images.
                    foreach (var file in directoryInfo.GetFiles())
                        file.Delete();

                    foreach (var di in directoryInfo.GetDirectories())
                        di.Delete(true);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        private static async Task WriteDebugContentAsync(string content, string relativeFilePath)
        {
            if (string.IsNullOrWhiteSpace(relativeFilePath))
                return;

            await Task.Run(() =>
            {
                try
                {
                    string debugFilePath = GetTempDirectory(true) + "\\" + relativeFilePath;
                    Directory.CreateDirectory(Path.GetDirectoryName(debugFilePath) ?? string.Empty);
                    System.IO.File.WriteAllText(debugFilePath, content);
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, "Error while writing uploadWait response.", ELogType.Error);
                }
            });
        }
    }
}
