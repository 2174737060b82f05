/*
 * Holds the fixed details of one outgoing vehicle file, set once in the constructor, and maps its
 * file type to a filename extension.
 */
namespace Tirescan.Milanix
{
    /// <summary>
    /// Sendet Dateien, die zum Fahrzeug (AsaVeh) gehören (Outgoing).
    /// </summary>
    public class AsaVehSendFile : IAsaVehFile
    {
        public AsaVehSendFile(string filename, string description, EAsaFileType filetype, string reference, int referenceId)
        {
            Filepath = filename;
            Description = description;
            FileType = filetype;
            Reference = reference;
            ReferenceId = referenceId;
        }

        public string Filepath { get; }
        public string Description { get; }
        public EAsaFileType FileType { get; }
        public string Reference { get; }
        public int ReferenceId { get; }

        /// <summary>
        /// Delegates to the static overload, so instances and callers holding only a type share one
        /// mapping.
        /// </summary>
        public string GetFileExtension()
        {
            return GetFileExtension(FileType);
        }

        /// <summary>
        /// Returns the extension with a leading dot, e.g. PrintoutPdf gives ".pdf"; Undefined and
        /// any unlisted value return an empty string.
        /// </summary>
        public static string GetFileExtension(EAsaFileType type)
        {
            switch (type)
            {
                case EAsaFileType.ResultXml:
                    return ".awn";
                case EAsaFileType.Text:
                    return ".txt";
                case EAsaFileType.PrintoutPdf:
                    return ".pdf";
                case EAsaFileType.Undefined:
                    break;
                default:
                    break;
            }
            return "";
        }
    }
}
