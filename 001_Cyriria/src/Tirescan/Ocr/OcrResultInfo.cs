namespace Tirescan.Ocr
{
    /// <summary>
    /// What the OCR server answers to an upload: the id of the recognition and where its result
    /// and unrolled tire image are fetched, and where they were saved.
    /// </summary>
    public class OcrResultInfo
    {
        public OcrRApi Api { get; }

        public string Uuid { get; }

        public string ResultJsonUrl { get; }

        public string UnrolledImageUrl { get; }

        public string ResultJsonDownloadPath { get; set; }

        public string UnrolledImageDownloadPath { get; set; }

        internal OcrResultInfo(OcrRApi api, OcrRApi.UploadWaitResponseObject response)
        {
            Api = api;
            Uuid = response.Id;
            ResultJsonUrl = response.ResultUrl;
            UnrolledImageUrl = response.UnrolledImageUrl;
        }
    }
}
