/*
 * Tracks the state of one inspection's export: a fixed set of export elements (project, protocol,
 * XML and done files, vehicle images, per-tire exports and two actions), plus the local and remote
 * target directories. Each top-level element is found by reflection over properties marked with
 * ExportProperty and kept in a list, which enumeration and GetAllExports use. GetAllExports
 * flattens the element hierarchy, and the finish, reset and "has any file" queries are built on
 * that flat list. CleanUpLocalDirectory uses the recorded local file paths to delete local copies
 * that are no longer wanted, then removes directories left empty.
 */
using System.Collections;
using System.Linq;

namespace Tirescan.Core
{
    /// <summary>
    /// Class contain informations to export path for current export
    /// </summary>
    public class ExportInfo : IEnumerable<BaseExportElement>, ICloneable
    {
        #region private fields
        /// <summary>
        /// Top-level export elements in the order reflection returned them; filled by each
        /// constructor and read by enumeration and GetAllExports.
        /// </summary>
        private List<BaseExportElement> elements;
        #endregion

        #region public fields
        [ExportProperty] 
        public FileExportElement ProjectFile { get; }
        
        [ExportProperty] 
        public FileExportElement ProtocolFile { get; }
        
        [ExportProperty] 
        public ActionExportElement PrintProtocol { get; }

        [ExportProperty]
        public FileExportElement Xml { get; }

        [ExportProperty] 
        public FileExportElement DoneFile { get; }

        [ExportProperty] 
        public MultipleFileExportElement VehicleImages { get; }

        [ExportProperty] 
        public TireExportElement TireExports { get; }

        [ExportProperty] 
        public ActionExportElement MilanixExport { get; }

        /// <summary>
        /// The directory name, which will containing the inspection directory for this train.
        /// </summary>
        public string DirectoryName
        {
            get;
            set;
        }

        /// <summary>
        /// The inspection directory on the network.
        /// </summary>
        public string RemoteDirectory
        {
            get;
            set;
        }
        
        /// <summary>
        /// The local inspection directory.
        /// </summary>
        public string LocalDirectory
        {
            get;
            set;
        }

        public string ExportDeviceSerialnumber { get; set; }
        public string ExportDeviceModel { get; set; }

        public bool HasAnyLocalFile
        {
            get
            {
                // For the file element types here, Enabled is true whenever ExportLocalEnabled is,
                // so this is true when any non-done file export has local export switched on.
                return GetAllFileExportsOutOfDoneFile().Any(file => file.Enabled && file.ExportLocalEnabled);
            }
        }

        public bool HasAnyRemoteFile
        {
            get
            {
                return GetAllFileExportsOutOfDoneFile().Any(file => file.Enabled && file.ExportRemoteEnabled);
            }
        }
        #endregion

        #region ctors
        public ExportInfo(string deviceModel, string deviceSerialnumber)
            : this()
        {
            this.ExportDeviceModel = deviceModel;
            this.ExportDeviceSerialnumber = deviceSerialnumber;
        }

        public ExportInfo()
        {
            this.ProjectFile = new FileExportElement(nameof(ProjectFile), this);
            this.ProtocolFile = new FileExportElement(nameof(ProtocolFile), this);
            this.PrintProtocol = new ActionExportElement(nameof(PrintProtocol), this);
            this.Xml = new FileExportElement(nameof(Xml), this);
            this.DoneFile = new FileExportElement(nameof(DoneFile), this);
            this.VehicleImages = new MultipleFileExportElement(nameof(VehicleImages), this);
            this.TireExports = new TireExportElement(nameof(TireExports), this);
            this.MilanixExport = new ActionExportElement(nameof(MilanixExport), this);

            // Only public properties carrying ExportProperty are picked up, so a new export
            // element must have the attribute to be enumerated, flattened, reset or finished.
            IEnumerable<System.Reflection.PropertyInfo> properties = GetType()
                .GetProperties()
                .Where(prop => prop.IsDefined(typeof(ExportProperty), false));

            List<BaseExportElement> exportObjects = new List<BaseExportElement>();
            foreach (System.Reflection.PropertyInfo propertyInfo in properties)
            {
                if (propertyInfo.GetValue(this) is BaseExportElement export)
                {
                    exportObjects.Add(export);
                }
            }

            this.elements = exportObjects;
        }

        protected ExportInfo(ExportInfo toCopy)
            : this()
        {
            // this() has already built fresh elements; these lines replace them with deep clones
            // of the source's elements, so the copy's states can change without touching the
            // source.
            if (toCopy != null)
            {
                ProjectFile = (FileExportElement)toCopy.ProjectFile.Clone();
                ProtocolFile = (FileExportElement)toCopy.ProtocolFile.Clone();
                PrintProtocol = (ActionExportElement)toCopy.PrintProtocol.Clone();
                Xml = (FileExportElement)toCopy.Xml.Clone();
                DoneFile = (FileExportElement)toCopy.DoneFile.Clone();
                MilanixExport = (ActionExportElement)toCopy.MilanixExport.Clone();
                VehicleImages = (MultipleFileExportElement)toCopy.VehicleImages.Clone();
                TireExports = (TireExportElement)toCopy.TireExports.Clone();

                this.ExportDeviceSerialnumber = toCopy.ExportDeviceSerialnumber;
                this.ExportDeviceModel = toCopy.ExportDeviceModel;
                this.DirectoryName = toCopy.DirectoryName;
                this.RemoteDirectory = toCopy.RemoteDirectory;
                this.LocalDirectory = toCopy.LocalDirectory;

                // The list built by this() still points at the fresh elements, so it is rebuilt
                // here from the replaced property values.
                this.elements = GetType()
                    .GetProperties()
                    .Where(prop => prop.IsDefined(typeof(ExportProperty), false))
                    .Select(prop => prop.GetValue(this))
                    .OfType<BaseExportElement>()
                    .ToList();
            }
        }

        #endregion

        #region public methods
        public bool IsFinished()
        {
            // Only file exports are checked, so action elements such as PrintProtocol never block
            // finishing; tire files count because they are reached through the flattening.
            return !GetAllUnfinishedFiles().Any();
        }

        public BaseFileExportElement[] GetAllUnfinishedFiles()
        {
            return GetAllFileExports().Where(el => !el.IsFinished).ToArray();
        }
        #endregion

        #region IEnumerable implementation
        public IEnumerator<BaseExportElement> GetEnumerator()
        {
            return this.elements.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.elements.GetEnumerator();
        }
        #endregion

        #region internal access
        /// <summary>
        /// Get a fat list with all <see cref="BaseExportElement"/> of this this instance.
        /// </summary>
        /// <returns>All exports</returns>
        public BaseExportElement[] GetAllExports()
        {
            List<BaseExportElement> allExports = new List<BaseExportElement>();

            allExports.AddRange(elements);

            // A snapshot array is iterated because the list grows inside the loop, and changing a
            // List while enumerating it throws. Only one level is added here, but
            // TireExportElement and TireExportInfo already return their nested elements, so tire
            // photo files are included.
            foreach (BaseExportElement export in allExports.ToArray())
            {
                allExports.AddRange(export.GetInnerExportElements());
            }

            return allExports.ToArray();
        }

        /// <summary>
        /// Get a fat list with all <see cref="BaseFileExportElement"/> of this this instance.
        /// </summary>
        /// <returns>All exports</returns>
        public BaseFileExportElement[] GetAllFileExports()
        {
            return GetAllExports().OfType<BaseFileExportElement>().ToArray();
        }
        
        public BaseFileExportElement[] GetAllFileExportsOutOfDoneFile()
        {
            // Comparison is by reference, so only this instance's DoneFile is excluded.
            return GetAllFileExports().Where(el => el != DoneFile).ToArray();
        }
        #endregion

        #region store methods

        public void ResetFileExportStates()
        {
            foreach (BaseFileExportElement export in GetAllFileExports())
            {
                // The array is built before any reset, so a MultipleFileExportElement clearing its
                // Files to null does not stop its listed files from being reset too.
                export.ResetStates();
            }
        }

        public void ResetExportStates()
        {
            foreach (BaseExportElement exportElement in this.GetAllExports())
            {
                exportElement.ResetStates();
            }
        }

        /// <summary>
        /// Gets the path to the local export target directory.
        /// </summary>
        /// <returns>the local path or empty string if not available</returns>
        public string GetLocalPath()
        {
            // The target directory is localDirectory\directoryName
            if (string.IsNullOrWhiteSpace(this.LocalDirectory) || string.IsNullOrWhiteSpace(this.DirectoryName))
            {
                // An empty string, not null, so callers can pass it on; Directory.Exists returns
                // false for it.
                return "";
            }
            // The added separator makes the result end with one, and GetFullPath resolves a
            // relative LocalDirectory against the current directory; "C:\out" with "T1" gives
            // "C:\out\T1\".
            return Path.GetFullPath(Path.Combine(this.LocalDirectory, this.DirectoryName) + Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Gets the path to the export target directory on the network drive.
        /// </summary>
        /// <returns>the remote path or empty string if not available</returns>
        public string GetRemotePath()
        {
            // Unlike GetLocalPath, whitespace-only values pass this check and go on to
            // GetFullPath.
            if (string.IsNullOrEmpty(this.RemoteDirectory) || string.IsNullOrEmpty(this.DirectoryName))
            {
                return "";
            }
            // Built with a backslash separator.
            return Path.GetFullPath(this.RemoteDirectory + "\\" + this.DirectoryName + "\\");
        }

        /// <summary>
        /// Clean up methode for removing files on oficial export locations, if they are only exported to one place and that place is available.
        /// </summary>
        /// <returns></returns>
        public bool CleanUpLocalDirectory()
        {
            return CleanUpLocalDirectory(this);
        }


        /// <summary>
        /// Clean up methode for removing files on oficial export locations, if they are only exported to one place and that place is available.
        /// </summary>
        /// <param name="exportInfo"></param>
        /// <returns></returns>
        public static bool CleanUpLocalDirectory(ExportInfo exportInfo)
        {
            if (exportInfo == null)
            {
                return false;
            }

            bool isSomethingRemoved = false;
            // OfType excludes MultipleFileExportElement itself but includes the FileExportElements
            // inside it and inside the tire exports.
            var elements = exportInfo.GetAllExports().OfType<FileExportElement>();
            if (elements.Any())
            {
                foreach (FileExportElement element in elements)
                {
                    // Applies to elements with local export switched off that still have a
                    // recorded local path; paths set to empty by SkipLocalFilePath are left alone.
                    if (!element.ExportLocalEnabled && !string.IsNullOrEmpty(element.ExportedLocalFilePath))
                    {
                        // The local copy is kept while it may still be the only copy, that is,
                        // until a wanted remote export has been recorded.
                        if (element.ExportRemoteEnabled && !element.IsSavedRemote)
                        {
                            // Element should be removed from local directory, but can not be removed because the remote export can not be done.
                        }
                        else
                        {
                            // Read before DeleteLocalFile, because that call sets
                            // ExportedLocalFilePath to null.
                            string localDirectory = Path.GetDirectoryName(element.ExportedLocalFilePath)!;
                            element.DeleteLocalFile();
                            // Only the file's own directory is removed, and only when nothing at
                            // all is left in it.
                            if (Directory.Exists(localDirectory) && !Directory.EnumerateFileSystemEntries(localDirectory).Any())
                            {
                                Directory.Delete(localDirectory);
                            }
                            // Set even when no file existed on disk, because the element's local
                            // path is still cleared.
                            isSomethingRemoved = true;
                        }
                    }
                }
            }

            string localPath = exportInfo.GetLocalPath();
            if (Directory.Exists(localPath))
            {
                // Only empty immediate subdirectories are removed; deeper empty trees are not
                // searched.
                foreach (var subdir in Directory.GetDirectories(localPath))
                {
                    if (!Directory.EnumerateFileSystemEntries(subdir).Any())
                    {
                        Directory.Delete(subdir);
                    }
                }
                // Checked after the subdirectory pass, so a target left holding only empty
                // subfolders is removed too.
                if (!Directory.EnumerateFileSystemEntries(localPath).Any())
                {
                    Directory.Delete(localPath);
                }
            }
            return isSomethingRemoved;
        }
        #endregion

        #region ICloneable Members
        public object Clone()
        {
            // Uses the copy constructor, so element states are deep-cloned and the directory and
            // device fields are copied.
            return new ExportInfo(this);
        }

        #endregion
    }
}
