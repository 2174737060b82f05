using System.Collections;
using Tirescan.Data;

namespace Tirescan.Core
{
    /// <summary>
    /// Base object for inspection properties to export.
    /// </summary>
    public abstract class BaseExportElement : ICloneable
    {
        public virtual string Name
        {
            get;
            set;
        }
        
        public virtual bool Enabled
        {
            get;
            set;
        } = true;
        
        /// <summary>
        /// Elements are created with their owning ExportInfo, and copies made by Clone keep the
        /// same owner.
        /// </summary>
        public virtual ExportInfo Parent { get; protected set; }

        public override string ToString()
        {
            return base.ToString() + " - Name: " + this.Name;
        }

        public abstract bool IsFinished { get; }

        /// <summary>
        /// Gets all inner <see cref="BaseExportElement"/> of this export objects hierarchy.  
        /// </summary>
        /// <returns></returns>
        public abstract IEnumerable<BaseExportElement> GetInnerExportElements();


        public abstract void ResetStates();

        public abstract object Clone();
    }

    /// <summary>
    /// An element of <see cref="ExportInfo"/> with one file as export result.
    /// </summary>
    public abstract class BaseFileExportElement : BaseExportElement
    {
        public abstract bool ExportRemoteEnabled
        {
            get;
            set;
        }

        public abstract bool ExportLocalEnabled
        {
            get;
            set;
        }

        public abstract bool IsSaved
        {
            get;
        }
    }

    /// <summary>
    /// Export element, with move to tire locations
    /// </summary>
    public class TireExportElement : BaseExportElement
    {
        public override bool Enabled { get; set; } = true;
        public Dictionary<BaseTireMap, TireExportInfo> TireExportInfos { get; } = new Dictionary<BaseTireMap, TireExportInfo>();

        /// <summary>
        /// True when the tire map is empty or every tire's export is finished.
        /// </summary>
        public override bool IsFinished =>
            TireExportInfos.Count == 0 || !TireExportInfos.Any(t => !t.Value.IsFinished);

        #region ctors

        public TireExportElement(string name, ExportInfo exportInfo)
        {
            this.Name = name;
            this.Parent = exportInfo;
        }

        #endregion

        #region override methods

        /// <summary>
        /// Gets all inner <see cref="BaseExportElement"/> of this export objects hierarchy.  
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<BaseExportElement> GetInnerExportElements()
        {
            List<BaseExportElement> result = new List<BaseExportElement>();

            // Each tire contributes itself followed by its own children, so flattening from
            // ExportInfo reaches tire files without further recursion.
            foreach (TireExportInfo info in this.TireExportInfos.Values)
            {
                result.Add(info);
                result.AddRange(info.GetInnerExportElements());
            }

            return result;
        }

        public override void ResetStates()
        {
            foreach (TireExportInfo export in this.TireExportInfos.Values)
            {
                export.ResetStates();
            }
        }

        public override object Clone()
        {
            TireExportElement element = new TireExportElement(this.Name, this.Parent) { Enabled = this.Enabled };
            foreach (KeyValuePair<BaseTireMap, TireExportInfo> info in this.TireExportInfos)
            {
                // Each tire export is copied under the same tire key.
                element.TireExportInfos[info.Key] = info.Value.Clone() as TireExportInfo;
            }
            return element;
        }

        #endregion
    }

    /// <summary>
    /// BasicExportInfo for export elements, only for one property with one file only.
    /// </summary>
    public class FileExportElement : BaseFileExportElement
    {
        #region public properties

        #region override properties
        /// <summary>
        /// If local or remote export is enabled.
        /// </summary>
        public override bool Enabled
        {
            // Derived from the two target flags; assigning Enabled has no effect.
            get
            {
                return this.ExportRemoteEnabled || this.ExportLocalEnabled;
            }
            set
            {
                /* Do not use!*/
            }
        }
        #endregion

        /// <summary>
        /// Enable / disable the remote export.
        /// </summary>
        public override bool ExportRemoteEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Enable / disable local export.
        /// </summary>
        public override bool ExportLocalEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Report if file is exported, remote, local or in both directories
        /// </summary>
        public override bool IsSaved
        {
            get
            {
                // A target only counts when it is enabled; with both targets disabled this is
                // true.
                return (
                    (!this.ExportRemoteEnabled || this.IsSavedRemote) &&
                    (!this.ExportLocalEnabled || this.IsSavedLocal)
                );
            }
        }

        /// <summary>
        /// Indicate if the element is saved on the local directory.
        /// </summary>
        public bool IsSavedLocal
        {
            get
            {
                // An empty string counts as saved; SkipLocalFilePath relies on this to mark a
                // target as done without a file.
                return this.ExportedLocalFilePath != null;
            }
        }

        /// <summary>
        /// Indicate if the element is saved on the remote directory.
        /// </summary>
        public bool IsSavedRemote
        {
            get
            {
                return this.ExportedRemoteFilePath != null;
            }
        }

        /// <summary>
        /// The relative export file path on local or remote export directory.
        /// </summary>
        public string TargetRelativePath
        {
            get;
            set;
        }

        /// <summary>
        /// The remote network file
        /// </summary>
        public string ExportedRemoteFilePath
        {
            get;
            set;
        }

        /// <summary>
        /// The local network file
        /// </summary>
        public string ExportedLocalFilePath
        {
            get;
            set;
        }

        /// <summary>
        /// Disabled files are always finished, so turning both targets off removes them from the
        /// unfinished list.
        /// </summary>
        public override bool IsFinished => !this.Enabled || (this.Enabled && this.IsSaved);

        #endregion

        #region ctors

        public FileExportElement(string name, ExportInfo exportInfo)
        {
            this.Name = name;
            this.Parent = exportInfo;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Returns an empty enumerable collection</summary>
        /// <returns></returns>
        public override IEnumerable<BaseExportElement> GetInnerExportElements()
        {
            return Enumerable.Empty<BaseExportElement>();
        }

        /// <summary>
        /// Reset local file path. This will make local export agein necessary.
        /// </summary>
        public void ResetLocalFilePath()
        {
            this.ExportedLocalFilePath = null;
        }

        /// <summary>
        /// Reset remote file path. This will make remote export agein necessary.
        /// </summary>
        public void ResetRemoteFilePath()
        {
            this.ExportedRemoteFilePath = null;
        }

        /// <summary>
        /// Mark this export path as saved.
        /// </summary>
        public void SkipLocalFilePath()
        {
            // Empty string marks the local target as saved while leaving no path for cleanup or
            // deletion.
            this.ExportedLocalFilePath = string.Empty;
        }

        /// <summary>
        /// Mark this export path as saved.
        /// </summary>
        public void SkipRemoteFilePath()
        {
            this.ExportedRemoteFilePath = string.Empty;
        }

        /// <summary>
        /// Sets both paths back to null, so each enabled target must be exported again.
        /// </summary>
        public override void ResetStates()
        {
            this.ResetLocalFilePath();
            this.ResetRemoteFilePath();
        }

        /// <summary>
        /// If local file export is a file, it deletes the local exported file
        /// </summary>
        public void DeleteLocalFile()
        {
            // File.Exists returns false for null or empty paths, so a skipped or unsaved file just
            // has its state reset.
            string path = this.ExportedLocalFilePath;
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            // The state is reset even when the file was already gone.
            this.ResetLocalFilePath();
        }

        /// <summary>
        /// If remote file export is a file, it deletes the remote exported file
        /// </summary>
        public void DeleteRemoteFile()
        {
            string path = this.ExportedRemoteFilePath;
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            this.ResetRemoteFilePath();
        }

        public override object Clone()
        {
            return this.MemberwiseClone();
        }
        #endregion
    }

    /// <summary>
    /// Export of some or more files in this property.
    /// </summary>
    public class MultipleFileExportElement : BaseFileExportElement, IEnumerable
    {
        #region public properties
        #region override properties
        /// <summary>
        /// If local or remote export is enabled.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                // Derived from the two target flags; assigning Enabled has no effect.
                return this.ExportRemoteEnabled || this.ExportLocalEnabled;
            }
            set
            {
                /* Do not use!*/
            }
        }

        /// <summary>
        /// Enable / disable the remote export.
        /// </summary>
        public override bool ExportRemoteEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Report if all files are finished with export.
        /// </summary>
        public override bool IsSaved
        {
            get
            {
                // A null list means no files were added yet, which is unsaved; an empty list
                // counts as saved.
                if (this.Files != null)
                {
                    if (this.Files.Length == 0)
                    {
                        return true;
                    }
                    // Disabled files are ignored; each file uses its own target flags, copied when
                    // it was added.
                    return !this.Files.Any(file => file.Enabled && !file.IsSaved);
                }
                return false;
            }
        }

        /// <summary>
        /// Enable / disable local export.
        /// </summary>
        public override bool ExportLocalEnabled
        {
            get;
            set;
        }
        #endregion

        public FileExportElement[] Files { get; set; }

        public int FileCount
        {
            get
            {
                if (this.Files == null)
                {
                    return 0;
                }
                return this.Files.Length;
            }
        }

        public override bool IsFinished => !this.Enabled || (this.Enabled && this.IsSaved);

        #endregion

        #region ctors

        public MultipleFileExportElement(string name, ExportInfo exportInfo)
        {
            this.Name = name;
            this.Parent = exportInfo;
        }

        #endregion

        #region public methods
        public override IEnumerable<BaseExportElement> GetInnerExportElements()
        {
            // Returns the live array, so callers of GetAllExports see the same file objects this
            // element holds.
            return this.Files ?? new FileExportElement[0];
        }

        public override void ResetStates()
        {
            // Clearing the list makes IsSaved false again until files are added.
            this.Files = null;
        }

        /// <summary>
        /// Add new file and its remote and local option.
        /// If the file is export target already, no new file is created. In this case the existing export element is returned.
        /// </summary>
        /// <param name="relativePath"></param>
        /// <returns>The export element for this file, or null if no path is given.</returns>
        public FileExportElement AddFile(string relativePath)
        {
            if (string.IsNullOrEmpty(relativePath))
            {
                return null;
            }

            // Search if file already is in list
            if (this.Files != null)
            {
                // The match is case-insensitive under the current culture, so "A.jpg" and "a.jpg"
                // share one element.
                FileExportElement export = this.Files.FirstOrDefault(f => relativePath.Equals(f.TargetRelativePath, StringComparison.CurrentCultureIgnoreCase));
                if (export != null)
                {
                    return export;
                }
            }

            // New files take the element's name and owner and copy the current target flags; later
            // flag changes here do not reach files already added.
            FileExportElement element = new FileExportElement(this.Name, this.Parent)
            {
                TargetRelativePath = relativePath,
                ExportRemoteEnabled = this.ExportRemoteEnabled,
                ExportLocalEnabled = this.ExportLocalEnabled
            };
            // A new array replaces the old one on every add.
            var list = new List<FileExportElement>(this.Files ?? new FileExportElement[0]) { element };
            this.Files = list.ToArray();

            return element;
        }

        public override object Clone()
        {
            MultipleFileExportElement element = (MultipleFileExportElement)this.MemberwiseClone();
            element.Files = this.Files?.Select(f => f.Clone() as FileExportElement).ToArray();
            return element;
        }

        #endregion
        #region IEnumerable
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetInnerExportElements().GetEnumerator();
        }
        #endregion
    }

    /// <summary>
    /// <see cref="BaseExportElement"/> element for actions. Contains just if the action is completed.
    /// </summary>
    public class ActionExportElement : BaseExportElement
    {
        public bool IsCompleted
        {
            get;
            set;
        }

        /// <summary>
        /// A disabled action is always finished.
        /// </summary>
        public override bool IsFinished => !this.Enabled || (this.Enabled && this.IsCompleted);

        public ActionExportElement(string name, ExportInfo exportInfo)
        {
            this.Name = name;
            this.Parent = exportInfo;
        }

        /// <summary>
        /// Returns an empty enumerable collection
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<BaseExportElement> GetInnerExportElements()
        {
            return Enumerable.Empty<BaseExportElement>();
        }

        public override void ResetStates()
        {
            this.IsCompleted = false;
        }

        public override object Clone()
        {
            return this.MemberwiseClone();
        }
    }

    /// <summary>
    /// Export information containing informations about exports for a tire.
    /// </summary>
    public class TireExportInfo : BaseExportElement, ICloneable
    {
        #region ctors
        public TireExportInfo(string name, ExportInfo exportInfo, BaseTireMap tire)
        {
            this.Name = name;
            this.Parent = exportInfo;
            this.Tire = tire;
            // The per-tire file elements get fixed names rather than the tire export's own name.
            this.RatingImageExport = new FileExportElement(nameof(RatingImageExport), exportInfo);
            this.FalseColorImageExport = new FileExportElement(nameof(FalseColorImageExport), exportInfo);
            this.TirePhotosExport = new MultipleFileExportElement(nameof(TirePhotosExport), exportInfo);
        }
        #endregion

        #region public overrides
        /// <summary>
        /// Finished here depends only on the IsSaved flag set from outside, not on the state of the
        /// tire's files.
        /// </summary>
        public override bool IsFinished => !this.Enabled || (this.Enabled && this.IsSaved);

        public override IEnumerable<BaseExportElement> GetInnerExportElements()
        {
            List<BaseExportElement> elements = new List<BaseExportElement>
            {
                this.RatingImageExport,
                this.FalseColorImageExport,
                this.TirePhotosExport
            };
            // The photo files are listed after their container, giving a flat list of the tire's
            // exports.
            elements.AddRange(this.TirePhotosExport.GetInnerExportElements());
            return elements.ToArray();
        }

        public override void ResetStates()
        {
            // Resets the two image files and the photo container (which drops its file list), then
            // clears this tire's saved flag.
            foreach (BaseExportElement element in GetInnerExportElements())
            {
                element.ResetStates();
            }
            this.IsSaved = false;
        }
        public override object Clone()
        {
            TireExportInfo info = (TireExportInfo)this.MemberwiseClone();
            info.RatingImageExport = this.RatingImageExport?.Clone() as FileExportElement;
            info.FalseColorImageExport = this.FalseColorImageExport?.Clone() as FileExportElement;
            info.TirePhotosExport = this.TirePhotosExport?.Clone() as MultipleFileExportElement;
            return info;
        }
        #endregion

        public bool IsSaved { get; set; }
        public BaseTireMap Tire { get; }
        public FileExportElement RatingImageExport { get; set; }
        public FileExportElement FalseColorImageExport { get; set; }
        public MultipleFileExportElement TirePhotosExport { get; set; }
    }

    /// <summary>
    /// A property with this attribut will used as exportproperty.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class ExportProperty : Attribute
    {
        public ExportProperty()
        {
        }
    }
}
