/*
 * A drop-down custom property whose choices come from an external text file. Loading copies that
 * file into a cache under the application data path and then always parses the cached copy. When
 * the external file cannot be reached, the last cached list is still used unless a forced read was
 * requested. Reads, copies and parses run under LOCK_List. The DropDownList getter loads lazily on
 * first use, and DropDownListChanged fires only when the parsed content differs from the previous
 * list.
 */
using LANNELIO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Tirescan.Data
{
    public class CustomSynchronizedDropDownProperty : CustomDropDownProperty
    {
        private object LOCK_List = new object();

        private string? _externListPath;
        private string[]? _dropDownList;
        /// <summary>
        /// The cache file name combines the unsigned stable hash of the full source path with the
        /// source file name, so two sources with the same file name in different folders get
        /// separate cached copies.
        /// </summary>
        private string? TempLocalListPath => HasExternList ? $"{ApplicationPaths.GetAppDataPath()}CustomFields\\{(uint)ExternListPath.GetStableHashCode()}_{Path.GetFileName(ExternListPath)}" : string.Empty;

        public string? ExternListPath
        {
            get => _externListPath;
            set
            {
                if (value == ExternListPath)
                    return;

                // The cached copy for the old path is deleted before the path changes, because
                // TempLocalListPath is derived from the current path. Clearing the list makes the
                // next DropDownList read load from the new source.
                if (!string.IsNullOrEmpty(ExternListPath))
                    DeleteLocalList();

                _externListPath = value;
                _dropDownList = null;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public override string[]? DropDownList
        {
            get
            {
                if (HasExternList)
                {
                    lock (LOCK_List)
                    {
                        // Monitor is reentrant, so the nested lock taken in LoadExternList does
                        // not deadlock. A list that loaded but came out empty is reloaded on every
                        // read.
                        if (_dropDownList is null || _dropDownList.Length == 0)
                            TryLoadExternList(false);
                    }
                }

                return _dropDownList;
            }
            // Assignments are ignored; the list comes only from the external file, and the
            // property is excluded from XML.
            set { }
        }

        public event DropDownListChangedEventHandler? DropDownListChanged;

        public bool HasExternList => !string.IsNullOrEmpty(ExternListPath);
        public override bool HasListElements
        {
            get
            {
                lock (LOCK_List)
                {
                    // Reports only what is already loaded and never triggers a load.
                    return _dropDownList != null && _dropDownList.Length > 0;
                }
            }
        }

        public CustomSynchronizedDropDownProperty() : base() { }
        public CustomSynchronizedDropDownProperty(string? name) : this() { Name = name; }
        public CustomSynchronizedDropDownProperty(string? name, string value) : this(name) { StringValue = value.ToString(); }

        /// <summary>
        /// Updates the current drop down list based on the current <see cref="ExternListPath"/> value.
        /// </summary>
        public async Task<bool> TryLoadExternListAsync(bool forceReadRemoteFile)
        {
            return await Task.Run(() =>
            {
                Thread.CurrentThread.SetNameIfEmpty("CP_LoadExternList");

                return TryLoadExternList(forceReadRemoteFile);
            });
        }

        /// <summary>
        /// Updates the current drop down list based on the current <see cref="ExternListPath"/> value.
        /// </summary>
        public bool TryLoadExternList(bool forceReadRemoteFile)
        {
            bool success = false;

            try
            {
                success = LoadExternList(forceReadRemoteFile);
                if (!success)
                {
                    Logger.Log("Failed to load extern list of custom property.", ELogType.Error);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "Failed to load extern list of custom property. ERROR: ", ELogType.Error);
            }

            return success;
        }

        /// <summary>
        /// Updates the current drop down list based on the current <see cref="ExternListPath"/> value.
        /// </summary>
        public bool LoadExternList(bool forceReadRemoteFile)
        {
            lock (LOCK_List)
            {
                var externListPath = ExternListPath;
                
                if (!string.IsNullOrEmpty(externListPath))
                {
                    var tempLocalListPath = TempLocalListPath;

                    if (File.Exists(externListPath))
                    {
                        // The cache copy gets the source's UTC write time, so both files carry the
                        // same timestamp.
                        Directory.CreateDirectory(Path.GetDirectoryName(tempLocalListPath)!);
                        File.Copy(externListPath, tempLocalListPath!, true);
                        File.SetLastWriteTimeUtc(tempLocalListPath!, GetExternListLastWriteTime());
                    }
                    else if (forceReadRemoteFile)
                    {
                        // Only a forced read turns a missing source or missing path into an
                        // exception. Otherwise control falls through to the cached copy, and the
                        // result is false if none exists.
                        throw new FileNotFoundException(string.Format(LANNELIO.Properties.ErrorStrings.FILE_X_NOT_FOUND, externListPath));
                    }
                }
                else if (forceReadRemoteFile)
                {
                    throw new Exception("No filepath specified.");
                }

                return ReadLocalList();
            }
        }

        public async Task<bool> LoadExternListAsync(bool forceReadRemoteFile)
        {
            return await Task.Run(() =>
            {
                Thread.CurrentThread.SetNameIfEmpty("CP_LoadExternList");

                return LoadExternList(forceReadRemoteFile);
            });
        }

        private bool ReadLocalList()
        {
            var tempLocalListPath = TempLocalListPath;
            var newList = new List<string>();

            if (string.IsNullOrEmpty(tempLocalListPath)
                || !File.Exists(tempLocalListPath))
                return false;

            using (var stream = File.OpenRead(tempLocalListPath)) 
            {
                using var sr = new StreamReader(stream, Encoding.UTF8, true);

                string? line;
                while ((line = sr.ReadLine()) != null) // Jump out when EOS is reached;
                {
                    // Text from the first semicolon on is dropped and the rest trimmed, so "Summer
                    // ; winter soon" becomes "Summer". Lines that end up blank are skipped.
                    int index = line.IndexOf(';'); // Comment starts with a semicolon 
                    if (index > -1)
                        line = line.Substring(0, index);

                    line = line.Trim();

                    if (!string.IsNullOrWhiteSpace(line))
                        newList.Add(line);
                }
            }


            var oldList = _dropDownList ?? Array.Empty<string>();
            var newListArr = newList.ToArray();

            _dropDownList = newListArr;

            // Compared element by element in order, so reordering the same entries also raises the
            // event. Before the first load the old list is passed as an empty array.
            if (!oldList.SequenceEqual(newListArr))
                DropDownListChanged?.Invoke(this, new DropDownListChangedEventArgs(oldList, newListArr));

            return true;
        }

        private DateTime GetExternListLastWriteTime()
        {
            if (HasExternList && File.Exists(ExternListPath))
                return File.GetLastWriteTimeUtc(ExternListPath);

            return DateTime.MinValue;
        }

        private DateTime GetLocalListLastWriteTime()
        {
            if (!string.IsNullOrEmpty(TempLocalListPath) && File.Exists(TempLocalListPath))
                return File.GetLastWriteTimeUtc(TempLocalListPath);

            return DateTime.MinValue;
        }

        private void DeleteLocalList()
        {
            if (!string.IsNullOrEmpty(TempLocalListPath) && File.Exists(TempLocalListPath))
                File.Delete(TempLocalListPath);
        }

        public override object Clone()
        {
            // The shallow copy shares the lock object and the loaded array with the source.
            return MemberwiseClone();
        }
    }

    public class DropDownListChangedEventArgs : EventArgs
    {
        public string[] OldList { get; }
        public string[] NewList { get;}

        public DropDownListChangedEventArgs(string[] oldList, string[] newList)
        {
            OldList = oldList;
            NewList = newList;
        }
    }
}
