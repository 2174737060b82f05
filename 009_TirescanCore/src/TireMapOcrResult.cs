/*
 * Wraps an OCR result together with the tire article matched to it and an applied flag. SourceTire
 * views the result's SourceObject as a TireMap, and the implicit conversion unwraps to the inner
 * result, passing null through. Two static helpers map season names to ETireSeasons and back.
 */
using System.Diagnostics.CodeAnalysis;
using Tirescan.Data;
using Tirescan.Ocr;

namespace Tirescan.Core
{
    public class TireMapOcrResult
    {
        public TireOcrResult? Result { get; set; }
        public TireArticle? TireArticle { get; set; }
        public bool AlreadyApplied { get; set; }

        public TireMap? SourceTire
        {
            get
            {
                // Null when there is no result or its source object is not a TireMap.
                return Result?.SourceObject as TireMap;
            }

            set
            {
                // Without a result, the assigned value is discarded silently.
                if (Result != null)
                {
                    Result.SourceObject = value;
                }
            }
        }

        public TireMapOcrResult()
        {
        }

        public TireMapOcrResult(TireOcrResult result) : this()
        {
            Result = result;
        }

        [return: NotNullIfNotNull("res")]
        public static implicit operator TireOcrResult?(TireMapOcrResult? res)
        {
            return res?.Result;
        }

        public static ETireSeasons ConvertOcrSeasonToTireSeason(string? ocrSeasonName)
        {
            switch (ocrSeasonName)
            {
                case "Summer": return ETireSeasons.Summer;
                // Winter and WinterSuitable both map to Winter, so converting back yields Winter.
                // Matching is case-sensitive, and null or unknown names give NotDefined.
                case "Winter":
                case "WinterSuitable": return ETireSeasons.Winter;
                case "AllSeason": return ETireSeasons.AllSeason;
                default: return ETireSeasons.NotDefined;
            }
        }

        public static string ConvertTireSeasonToOcrSeason(ETireSeasons tireSeason)
        {
            switch (tireSeason)
            {
                case ETireSeasons.Summer: return "Summer";
                case ETireSeasons.Winter: return "Winter";
                case ETireSeasons.AllSeason: return "AllSeason";
                // NotDefined and any other value give an empty string.
                default: return string.Empty;
            }
        }
    }
}
