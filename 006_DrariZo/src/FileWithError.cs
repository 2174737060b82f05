/*
 * Holds two path strings side by side, set together by the constructor and changeable afterward
 * through public setters.
 */
using Tirescan.Data;

namespace DrariZo
{
    public class FileWithError
    {
        public string FilePath { get; set; }

        public string ErrorFilePath { get; set; }

        /// <summary>
        /// Stores both arguments exactly as given, with no null or empty check.
        /// </summary>
        public FileWithError(string filePath, string errorFilePath)
        {
            FilePath = filePath;
            ErrorFilePath = errorFilePath;
        }
    }
}
