namespace Tirescan.Ocr
{
    /// <summary>Use counter of an OCR token; -1 where unknown.</summary>
    public class OcrUses
    {
        public int UseCount { get; } = -1;

        public int RemainingUses { get; } = -1;

        public OcrUses()
        {
        }

        public OcrUses(int useCount, int remainingUses)
        {
            UseCount = useCount;
            RemainingUses = remainingUses;
        }
    }
}
