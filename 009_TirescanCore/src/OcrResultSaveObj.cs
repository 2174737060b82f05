/*
 * XML form of one saved OCR result: an OcrResult root with Result and SourcePhotoIndex elements.
 */
using System.Xml.Serialization;
using Tirescan.Ocr;

namespace Tirescan.Core
{
    [XmlRoot("OcrResult")]
    public class OcrResultSaveObj
    {
        [XmlElement("Result")]
        public TireOcrResult Result { get; set; }
        [XmlElement("SourcePhotoIndex")]
        public int SourcePhotoIndex { get; set; }
    }
}
