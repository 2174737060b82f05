/*
 * Carries OCR results and a translation table handler alongside a saved or loaded project.
 */
using LANNELIO;

namespace Tirescan.Core
{
    public class AdditionalSaveLoadInformation
    {
        public TireMapOcrResult[] OcrResults { get; set; }
        public TranslationTableHandler TranslationTableHandler { get; set; }
    }
}
