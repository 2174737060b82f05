using System.Xml.Serialization;
using Tirescan.Ocr.Properties;

namespace Tirescan.Ocr
{
    /// <summary>
    /// The labels the OCR server read from one tire photo, with the photos; saved with the project
    /// as XML.
    /// </summary>
    public class TireOcrResult
    {
        public string InternalUuid { get; set; }

        public OcrLabel Manufacturer { get; set; } = new(EOcrLabelType.Manufacturer, OcrStrings.Manufacturer);

        public OcrLabel Model { get; set; } = new(EOcrLabelType.Model, OcrStrings.Model);

        /// <summary>Width, aspect ratio and radius joined, e.g. "205/55R16".</summary>
        public OcrLabel TireSize { get; set; } = new(EOcrLabelType.TireSize, OcrStrings.TireSize);

        public OcrLabel TireWidth { get; set; } = new();

        public OcrLabel AspectRatio { get; set; } = new();

        public OcrLabel Radius { get; set; } = new();

        public OcrLabel LoadIndex { get; set; } = new(EOcrLabelType.LoadIndex, OcrStrings.LoadIndex);

        public OcrLabel SpeedIndex { get; set; } = new(EOcrLabelType.SpeedIndex, OcrStrings.SpeedIndex);

        public OcrLabel Dot { get; set; } = new(EOcrLabelType.Dot, OcrStrings.Dot);

        public OcrLabel Season { get; set; } = new(EOcrLabelType.Season, OcrStrings.Season);

        public OcrLabel[] Features { get; set; } = Array.Empty<OcrLabel>();

        /// <summary>Set once the user's corrections were sent to the server.</summary>
        public bool HasSubmitted { get; set; }

        [XmlIgnore]
        public Image SourcePhoto { get; set; }

        /// <summary>The unrolled tire image of the server.</summary>
        [XmlIgnore]
        public Image ResultPhoto { get; set; }

        /// <summary>What the photo was taken of, e.g. the tire.</summary>
        [XmlIgnore]
        public object SourceObject { get; set; }

        public TireOcrResult()
        {
        }

        public TireOcrResult(OcrResultInfo ocrResultInfo)
        {
            InternalUuid = ocrResultInfo?.Uuid;
        }

        public IEnumerable<OcrLabel> GetAllLabels(bool onlyWithCorrection = false)
        {
            var labels = new[] { Manufacturer, Model, TireSize, TireWidth, AspectRatio, Radius, LoadIndex, SpeedIndex, Dot, Season }
                .Concat(Features ?? Array.Empty<OcrLabel>())
                .Where(label => label != null);
            return onlyWithCorrection ? labels.Where(label => label.IsCorrected) : labels;
        }

        private OcrLabel[] GetMainLabels() => new[] { Manufacturer, Model, TireSize, LoadIndex, SpeedIndex, Dot }.Where(label => label != null).ToArray();

        /// <summary>
        /// Main labels that the user has neither verified nor corrected and that were not read, or
        /// read with a plausibility below <paramref name="minPlausibility"/>.
        /// </summary>
        public IEnumerable<OcrLabel> GetLabelsWithLowPlausibilityOrNotFound(int minPlausibility)
            => GetMainLabels().Where(label => label.HasValidStatus && !label.IsVerfied && !label.IsCorrected
                && (!label.IsTextDetected || (label.Plausibility > -1 && label.Plausibility < minPlausibility)));

        public RecognitionRate GetTotalRecognitionRate(int minPlausibility)
        {
            var labels = GetMainLabels();
            if (!labels.Any(label => label.IsTextDetected))
                return RecognitionRate.NONE;
            if (labels.All(label => label.IsVerfied || label.IsCorrected))
                return RecognitionRate.EXCELLENT;

            float lowShare = GetLabelsWithLowPlausibilityOrNotFound(minPlausibility).Count() / (float)labels.Length;
            if (lowShare == 0)
                return RecognitionRate.GOOD;
            if (lowShare <= 1 / 3f)
                return RecognitionRate.OK;
            if (lowShare <= 2 / 3f)
                return RecognitionRate.POOR;
            return RecognitionRate.BAD;
        }

        /// <summary>Whether the recognition is at <paramref name="rate"/> or worse.</summary>
        public bool IsBadRecognitionRate(int minPlausibility, RecognitionRate rate) => GetTotalRecognitionRate(minPlausibility) <= rate;
    }
}
