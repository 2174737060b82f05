/*
 * Replaces a file's contents while keeping the previous version as a backup until the new data is
 * fully written. Write creates any missing directories and moves an existing target to the backup
 * path. It then copies the stream from its start with write-through and deletes the backup once
 * the copy finishes. If writing throws, the backup stays, and RestoreBackupFile copies it back
 * over the target.
 */
using System;
using System.IO;

namespace LANNELIO
{
    public class SafeFile
    {
        //
        // Properties
        //

        public string TargetFilepath { get; set; }

        public string BackupFilepath { get; set; }

        /// <summary>
        /// File.Exists returns false for a null path, so with no backup path this is false.
        /// </summary>
        public bool IsBackupFileAvailable => File.Exists(BackupFilepath);

        //
        // Constructor
        //

        public SafeFile(string targetFilepath, string backupFilepath = null)
        {
            TargetFilepath = targetFilepath;
            BackupFilepath = backupFilepath;
        }

        public void Write(Stream stream) => Write(stream, TargetFilepath, BackupFilepath);

        public static void Write(Stream stream, string filepath, string backupFilepath = null)
        {
            if (stream is null)
                throw new ArgumentNullException(nameof(stream));

            if (filepath is null)
                throw new ArgumentNullException(nameof(filepath));

            // A bare file name has no directory part, so nothing is created and the file goes to
            // the current directory.
            var directory = Path.GetDirectoryName(filepath);

            if (!string.IsNullOrEmpty(directory))
                Directory.CreateDirectory(directory);

            // The backup step runs only when a backup path is given and a target already exists to
            // preserve.
            if (!string.IsNullOrEmpty(backupFilepath) && File.Exists(filepath))
            {
                var backupDir = Path.GetDirectoryName(backupFilepath);

                if (!string.IsNullOrEmpty(backupDir))
                    Directory.CreateDirectory(backupDir);

                // The old backup is deleted first because File.Move fails when the destination
                // exists. File.Delete does nothing when the file is missing.
                File.Delete(backupFilepath);
                File.Move(filepath, backupFilepath);
            }

            // FileMode.Create truncates any file still at the target path, and WriteThrough sends
            // writes past the OS cache.
            using (Stream writeStream = new FileStream(filepath, FileMode.Create, FileAccess.Write, FileShare.None, 4096, FileOptions.WriteThrough))
            {
                // The position is reset so the whole stream is written even if it was read before.
                // This requires a seekable stream.
                stream.Seek(0, SeekOrigin.Begin);

                stream.CopyTo(writeStream);
            }

            // Reached only after the copy completes, so a failed write leaves the backup in place.
            if (!string.IsNullOrEmpty(backupFilepath) && File.Exists(backupFilepath))
                File.Delete(backupFilepath);
        }

        /// <summary>Opens the specified files and copies the contents of the source file to the destination file.
        /// If the destination file already exists, it is overwritten.</summary>
        /// <param name="sourceFile">The file to copy from.</param><param name="destinationFile">The file to copy to.</param><param name="overwrite">If true, overwrite the destination file if it exists.</param>
        public static void Copy(string sourceFile, string destinationFile, bool overwrite)
        {
            using (var sourceStream = new FileStream(sourceFile, FileMode.Open, FileAccess.Read))
            {
                // With overwrite false, CreateNew throws if the destination already exists.
                using (var destinationStream = new FileStream(destinationFile, overwrite ? FileMode.Create : FileMode.CreateNew, FileAccess.Write, FileShare.None, 4096, FileOptions.WriteThrough))
                {
                    sourceStream.CopyTo(destinationStream);
                }
            }
        }

        public void RestoreBackupFile()
        {
            if (File.Exists(BackupFilepath))
            {
                // The backup is copied rather than moved and is deleted only after the copy
                // succeeds, so a failed copy keeps it.
                Copy(BackupFilepath, TargetFilepath, true);
                File.Delete(BackupFilepath);
            }
        }
    }
}
