using System.Xml;

namespace LANNELIO
{
    /// <summary>
    /// Extension methods for XMLReader.
    /// </summary>
    public static class XmlReaderExtensions
    {
        /// <summary>
        /// Determines whether the reader is positioned at the end of the stream.
        /// </summary>
        /// <param name="xmlReader">xmlReader</param>
        public static bool EndOfFile(this XmlReader xmlReader)
        {
            // True only after reading has moved past the last node.
            return xmlReader.EOF;
        }
    }
}
