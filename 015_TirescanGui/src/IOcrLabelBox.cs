using Tirescan.Ocr;

namespace Tirescan.Gui
{
    /// <summary>
    /// A box of the OCR check dialog that shows one recognised label of the tire and lets the
    /// user correct it (<see cref="OcrLabelBox"/>, <see cref="OcrSeasonLabelBox"/>).
    /// </summary>
    public interface IOcrLabelBox
    {
        OcrLabel OcrLabel { get; set; }

        string HeadText { get; set; }

        string Text { get; set; }

        Image Photo { get; set; }

        EOcrStatus Status { get; }

        event EventHandler OcrStatusChanged;

        void UpdateGui();
    }
}
