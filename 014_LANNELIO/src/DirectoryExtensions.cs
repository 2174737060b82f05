/*
 * Copies a directory tree, creating all subdirectories before copying files, and returns every
 * target directory and file path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LANNELIO
{
    public static class DirectoryExtensions
    {
        public static string[] CopyFilesRecursive(string sourcedir, string destdir, bool replace)
        {
            List<string> copiedFiles = new List<string>();

            // Now Create all of the directories
            foreach (string dirPath in Directory.GetDirectories(sourcedir, "*", SearchOption.AllDirectories))
            {
                // Path mapping is a plain substring replace, so any other occurrence of the source
                // text inside a path is also replaced.
                var newDir = dirPath.Replace(sourcedir, destdir);
                Directory.CreateDirectory(newDir);
                copiedFiles.Add(newDir);
            }

            // Copy all the files & Replace any files with the same name
            foreach (var file in Directory.GetFiles(sourcedir, "*.*", SearchOption.AllDirectories))
            {
                var newFile = file.Replace(sourcedir, destdir);
                if (replace || !File.Exists(newFile))
                    File.Copy(file, newFile, replace);

                // The target path is listed even when an existing file was kept because replace
                // was false.
                copiedFiles.Add(newFile);
            }

            return copiedFiles.ToArray();
        }
    }
}
