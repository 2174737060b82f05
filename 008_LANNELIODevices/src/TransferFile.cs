using System;
using System.IO;
using System.Text;

namespace LANNELIO.Devices
{
    /// <summary>
    /// A file as the device receives it: Int32 length of the target name, the UTF-8 target name,
    /// then the file content.
    /// </summary>
    public class TransferFile
    {
        public string FileName { get; }

        /// <summary>
        /// Path on the device; the file's own name if none is given.
        /// </summary>
        public string TargetPath { get; }

        public TransferFile(string fileName, string targetPath = null)
        {
            FileName = fileName ?? throw new ArgumentNullException(nameof(fileName));
            TargetPath = targetPath ?? Path.GetFileName(fileName);
        }

        public byte[] getTransferFileBytes()
        {
            var name = Encoding.UTF8.GetBytes(TargetPath);
            var content = File.ReadAllBytes(FileName);
            var bytes = new byte[4 + name.Length + content.Length];
            Buffer.BlockCopy(BitConverter.GetBytes(name.Length), 0, bytes, 0, 4);
            Buffer.BlockCopy(name, 0, bytes, 4, name.Length);
            Buffer.BlockCopy(content, 0, bytes, 4 + name.Length, content.Length);
            return bytes;
        }
    }
}
