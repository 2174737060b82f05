using System.Collections.Generic;
using System.IO;
using System;

namespace LANNELIO
{
    /// <summary>
    /// Manages deleting of old files.
    /// </summary>
    public class StorageManager
    {
        /// <summary>
        /// Deletes directories older than the given specified time.
        /// Example: directory = "somepath", time = "DateTime.Now", searchPattern = "Merge_*"
        /// </summary>
        /// <param name="directory"></param>
        /// <param name="time"></param>
        /// <param name="searchPattern"></param>
        /// <param name="searchOption"></param>
        public static void DeleteDirectoriesOlderThan(string directory, DateTime time, string searchPattern = null, SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            if (Directory.Exists(directory))
            {
                // A null pattern becomes an empty string, which Directory.GetDirectories matches
                // against nothing, so without a pattern no directory is deleted.
                string[] directories = GetDirsOlderThan(directory, time, searchPattern ?? "*", searchOption);
                foreach (string dir in directories)
                {
                    // Recursive delete removes the whole tree even if files inside are newer than
                    // the cutoff, since only the directory's own write time was checked.
                    Directory.Delete(dir, true);
                }
            }
        }

        /// <summary>
        /// Deletes all files of a path that are older than the given specifed time.
        /// Example: directory = "somepath", time = "DateTime.Now", searchPattern = "Merge_*"
        /// </summary>
        /// <param name="directory"></param>
        /// <param name="time"></param>
        /// <param name="searchPattern"></param>
        /// <param name="searchOption"></param>
        public static void DeleteAllFilesOlderThan(string directory, DateTime time, string searchPattern = null, SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            if (Directory.Exists(directory))
            {
                // Same null handling as for directories: with no pattern the empty string matches
                // no file, so nothing is deleted.
                string[] files = GetFilesOlderThan(directory, time, searchPattern ?? "*", searchOption);
                foreach (string file in files)
                {
                    File.Delete(file);
                }
            }
        }

        /// <summary>
        /// Gets all directories from which the date propertie is older than the given date.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="time"></param>
        /// <param name="searchPattern"></param>
        /// <param name="searchOption"></param>
        /// <returns></returns>
        public static string[] GetDirsOlderThan(string path, DateTime time, string searchPattern = null, SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            List<string> foundDirs = new List<string>();

            if (Directory.Exists(path))
            {
                // Throws if the path vanishes between the existence check and the listing, or on
                // access errors; nothing here catches that.
                string[] directories = Directory.GetDirectories(path, searchPattern ?? "*", searchOption);
                foreach (string dir in directories)
                {
                    // File.GetLastWriteTime also works on directories; a directory's write time
                    // changes when entries directly inside it are added or removed, not when
                    // nested files change.
                    DateTime lastTime = File.GetLastWriteTime(dir);
                    // Strictly older: an entry written exactly at the cutoff is kept.
                    if (lastTime < time)
                    {
                        foundDirs.Add(dir);
                    }
                }
            }

            return foundDirs.ToArray();
        }

        /// <summary>
        /// Gets all files from which the date propertie is older than the given date.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="time"></param>
        /// <param name="searchPattern"></param>
        /// <param name="searchOption"></param>
        /// <returns></returns>
        public static string[] GetFilesOlderThan(string path, DateTime time, string searchPattern = null, SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            List<string> foundFiles = new List<string>();

            if (Directory.Exists(path))
            {
                string[] files = Directory.GetFiles(path, searchPattern ?? "*", searchOption);
                foreach (string file in files)
                {
                    DateTime lastTime = File.GetLastWriteTime(file);
                    if (lastTime < time)
                    {
                        foundFiles.Add(file);
                    }
                }
            }

            return foundFiles.ToArray();
        }

        /// <summary>
        /// Gets the drives availabe space in byte.
        /// </summary>
        /// <param name="path">Path must be rooted! Unrooted or unc etc. returns -1</param>
        /// <returns>Returns -1 on error. Else free space in byte.</returns>
        public static long GetDriveFreeSpace(string path)
        {
            // Check all characters.
            if (string.IsNullOrWhiteSpace(path))
            {
                return -1;
            }

            // Path must be rooted.
            if (!Path.IsPathRooted(path))
            {
                return -1;
            }

            // Check if it is UNC.
            if (Path.GetPathRoot(path).StartsWith(@"\\"))
            {
                return -1;
            }

            try
            {
                DriveInfo info = new DriveInfo(path);
                // Free space for the whole drive, ignoring per-user quotas, unlike
                // AvailableFreeSpace.
                return info.TotalFreeSpace;
            }
            catch (ArgumentException)
            {
                // For example for UNC paths,
                return -1;
            }
            catch (Exception ex)
            {
                // Other failures, such as a drive that is not ready, are logged and mapped to -1
                // so callers need only one error check.
                Logger.Log(ex, "Cannot check drive free space of path \"" + path + "\".", ELogType.Error);
                return -1;
            }
        }

        /// <summary>
        /// Gets the drives total size in byte.
        /// </summary>
        /// <param name="path">Path must be rooted! Unrooted or unc etc. returns -1</param>
        /// <returns>Returns -1 on error. Else total size in byte.</returns>
        public static long GetDriveTotalSize(string path)
        {
            // Check all characters.
            if (string.IsNullOrWhiteSpace(path))
            {
                return -1;
            }

            // Check if it is UNC.
            if (path.StartsWith(@"\\"))
            {
                return -1;
            }

            try
            {
                DriveInfo info = new DriveInfo(path);
                return info.TotalSize;
            }
            catch (ArgumentException)
            {
                // For example for UNC paths,
                return -1;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "Cannot check drive total space of path \"" + path + "\".", ELogType.Error);
                return -1;
            }
        }

        /// <summary>
        /// Creates a string in format e<nobr>.</nobr>g<nobr>.</nobr> "23.53 MB"
        /// Based on https://stackoverflow.com/a/29505902
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static string CreateSpaceString(long bytes)
        {
            // Negative values, including the -1 error result, fall in here and print as "-1 B".
            if (bytes < 1024)
            {
                return $"{bytes} B";
            }

            if (bytes < 1024 * 1024)
            {
                // Integer division truncates: 1536 bytes gives "1 KB", not "1.5 KB".
                return $"{bytes / 1024} KB";
            }

            if (bytes < 1024 * 1024 * 1024)
            {
                return $"{bytes / (1024 * 1024)} MB";
            }

            // The long cast is needed before multiplying; 1024^4 overflows int.
            if (bytes < (long)1024 * 1024 * 1024 * 1024)
            {
                // 1024*1024*1024 still fits in int, so this divisor needs no cast; 5368709120
                // bytes gives "5 GB".
                return $"{bytes / (1024 * 1024 * 1024)} GB";
            }

            if (bytes < (long)1024 * 1024 * 1024 * 1024 * 1024)
            {
                return $"{bytes / ((long)1024 * 1024 * 1024 * 1024)} TB";
            }

            // Anything from 1024^5 upward is shown in PB, so very large values give counts above
            // 1024.
            return $"{bytes / ((long)1024 * 1024 * 1024 * 1024 * 1024)} PB";
        }
    }
}
