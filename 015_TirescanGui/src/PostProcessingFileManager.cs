/*
 * Keeps a list of the .tisc and .tiscz project files in a post-processing directory, sorted by
 * last write time, and lets the GUI step through them using a current file. A FileSystemWatcher on
 * that directory calls UpdatePostPrecessingListAsync on each create, change, delete or rename.
 * That method rescans the directory on a worker thread, syncs the list and raises FilesChanged.
 * lock_list guards the list and lock_watching guards starting and stopping the watcher. Navigation
 * starts from lastFile, the most recent non-null current file, so clearing CurrentFile keeps the
 * position.
 */
using LANNELIO;
using System.Diagnostics.CodeAnalysis;
using Tirescan.Data;

namespace Tirescan.Gui
{
	internal class PostProcessingFileManager : IDisposable
	{
		public event EventHandler? CurrentFileChanged;
		public event EventHandler? FilesChanged;

		private List<FileInfo> postProcessingList = [];
		private FileInfo? lastFile;

		/// <summary>
		/// One watcher is reused for every start and stop; its handlers are attached on start and
		/// detached on stop, so they are never registered twice.
		/// </summary>
		private FileSystemWatcher watcher = new();
		private object lock_watching = new();
		private object lock_list = new();

		private string _postProcessingPath = string.Empty;
		public string PostProcessingPath
		{
			set
			{
				// The watcher is stopped synchronously so it is not left on the old directory,
				// then restarted in the background if enabled; the list itself is not rescanned
				// here.
				if (value != this.PostProcessingPath)
				{
					this.StopFileWatching();

					this._postProcessingPath = value;

					if (this.FileWatcherEnabled)
					{
						this.StartFileWatchingAsync();
					}
				}
			}
			get => this._postProcessingPath;
		}

		private bool _fileWatcherEnabled = false;
		public bool FileWatcherEnabled
		{
			set
			{
				// The start and stop tasks are not awaited, and the flag is set only after they
				// are launched; enabling also rescans so files already present appear without
				// waiting for watcher events.
				if (value != this.FileWatcherEnabled)
				{
					if (value)
					{
						this.StartFileWatchingAsync();
					}
					else
					{
						this.StopFileWatchingAsync();
					}
					this._fileWatcherEnabled = value;

					if (value)
						this.UpdatePostPrecessingListAsync();
				}
			}
			get => this._fileWatcherEnabled;
		}

		public bool IsFileWatcherStarted { get; set; } = false;

		private FileInfo? _currentFile = null;
		public FileInfo? CurrentFile
		{
			set
			{
				// FileInfo is compared by reference, so setting the same instance raises no event;
				// setting null keeps lastFile as the navigation anchor.
				if (value != this.CurrentFile)
				{
					this._currentFile = value;

					if (value != null)
					{
						this.lastFile = value;
					}

					this.CurrentFileChanged?.Invoke(this, EventArgs.Empty);
				}
			}
			get => this._currentFile;
		}

		public PostProcessingFileManager()
		{
			this.watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite;
		}

		public bool SaveToPostProcessDir(IMapProject project)
		{
			ArgumentNullException.ThrowIfNull(project, nameof(project));

			if (string.IsNullOrEmpty(this.PostProcessingPath)) 
			{ 
				throw new Exception(Properties.ErrorStrings.POST_PROCESSING_PATH_NOT_DEFINED);
			}
			// A non-Ok result returns false before anything is written.
			EExportResult error = TsProjectExporter.CreateExportDirectoryName(project, out var filename);
			if (error != EExportResult.Ok) { return false; }

			filename += TsProjectExporter.TiscExtension;
			
			if (!TsProjectExporter.SaveProjectTo(project, Path.Combine(this.PostProcessingPath, filename), true))
			{
				return false;
			}

			// The watcher only starts if the directory exists, so it may not be running yet; the
			// rescan picks up the file just saved, which no watcher saw.
			if (this.FileWatcherEnabled && !this.IsFileWatcherStarted)
			{
				UpdatePostPrecessingListAsync();
				StartFileWatching();
			}

			return true;
		}

		public void DeleteFileFromPostProcessDir(string filename)
		{
			lock (this.lock_list)
			{
				// Only files already in the list can be deleted, matched by name without case; the
				// watcher's rescan then drops the entry from the list.
				FileInfo? file = this.postProcessingList.FirstOrDefault(f => f.Name.Equals(filename, StringComparison.CurrentCultureIgnoreCase));
				if (file != null)
					DeleteFile(file);
			}
		}
		public void DeleteCurrentFromPostProcessDir()
		{
			var file = this.CurrentFile;
			if (file != null)
			{
				// CurrentFile is cleared first so listeners drop the file before it disappears;
				// lastFile still points at it for navigation.
				this.CurrentFile = null;
				DeleteFile(file);
			}
		}
		protected static void DeleteFile(FileInfo? file)
		{
			if (file != null)
			{
				System.IO.File.Delete(file.FullName);
			}
		}

		/// <summary>
		/// Starts the monitoring for file changes
		/// </summary>
		public Task StartFileWatchingAsync()
		{
			return Task.Run(this.StartFileWatching);
		}
		private void StartFileWatching()
		{
			lock (this.lock_watching)
			{
				// Repeated calls do nothing; if the directory is missing, the watcher stays
				// unstarted and nothing is thrown.
				if (this.IsFileWatcherStarted) { return; }

				if (Directory.Exists(this.PostProcessingPath))
				{
					this.watcher.Path = this.PostProcessingPath;
					this.watcher.Filter = "*.*";

					this.watcher.Created += this.FileWatcher_Created;
					this.watcher.Changed += this.FileWatcher_Changed;
					this.watcher.Deleted += this.FileWatcher_Deleted;
					this.watcher.Renamed += this.FileWatcher_Renamed;
					this.watcher.Error += this.FileWatcher_Error;
					this.watcher.EnableRaisingEvents = true;

					this.IsFileWatcherStarted = true;
				}
			}
		}

		/// <summary>
		/// Stops the monitoring for file changes
		/// </summary>
		public Task StopFileWatchingAsync()
		{
			return Task.Run(this.StopFileWatching);
		}
		private void StopFileWatching()
		{
			lock (this.lock_watching)
			{
				if (!this.IsFileWatcherStarted) { return; }

				this.watcher.EnableRaisingEvents = false;
				this.watcher.Created -= this.FileWatcher_Created;
				this.watcher.Changed -= this.FileWatcher_Changed;
				this.watcher.Deleted -= this.FileWatcher_Deleted;
				this.watcher.Renamed -= this.FileWatcher_Renamed;
				this.watcher.Error -= this.FileWatcher_Error;

				this.IsFileWatcherStarted = false;
			}
		}

		public bool MoveToNextPostProcessingFile()
		{
			lock (this.lock_list)
			{
				FileInfo? fileInfo = null;
				if (lastFile == null)
				{
					fileInfo = this.postProcessingList.FirstOrDefault();
				}
				else
				{
					foreach (var f in this.postProcessingList)
					{
						// The list is sorted ascending by write time, so the first later entry is
						// the next file. With times 10, 20, 30 and lastFile at 20 this picks 30;
						// at 30 nothing is later, so it wraps to 10.
						if (f.LastWriteTimeUtc > lastFile.LastWriteTimeUtc)
						{
							fileInfo = f;
							break;
						}
					}

					if (fileInfo == null)
						fileInfo = this.postProcessingList.FirstOrDefault();
				}

				// Returns false when the choice equals the current file, including an empty list
				// while CurrentFile is null.
				if (fileInfo == this.CurrentFile)
				{
					return false;
				}

				this.CurrentFile = fileInfo;

				return true;
			}
		}

		public bool MoveToPreviousPostProcessingFile()
		{
			lock (this.lock_list)
			{
				FileInfo? fileInfo = null;
				if (lastFile == null)
				{
					fileInfo = this.postProcessingList.FirstOrDefault();
				}
				else
				{
					// The backward scan finds the latest earlier file; from the oldest file
					// nothing is earlier, so the fallback picks the first entry again, which may
					// be the current one and return false.
					for (int i = this.postProcessingList.Count - 1; i > -1; i--)
					{
						var f = this.postProcessingList[i];
					
						if (f.LastWriteTimeUtc < lastFile.LastWriteTimeUtc)
						{
							fileInfo = f;
							break;
						}
					}

					if (fileInfo == null)
						fileInfo = this.postProcessingList.FirstOrDefault();
				}

				if (fileInfo == this.CurrentFile)
				{
					return false;
				}

				this.CurrentFile = fileInfo;

				return true;
			}
		}

		public async Task UpdatePostPrecessingListAsync()
		{
			try 
			{
				// The path is read once, before the worker thread runs, so a concurrent path
				// change cannot split one scan across two directories.
				string postProcessingPath = this.PostProcessingPath;

				await Task.Run(() =>
				{
					if (Directory.Exists(postProcessingPath))
					{
						bool changed = false;

						lock (this.lock_list)
						{
							// Enumerate all the project files
							var files = Directory.GetFiles(postProcessingPath, "*.*")
								.Where(f => f.EndsWith(".tiscz") || f.EndsWith(".tisc"));

							// Add the files to the list
							if (files != null && files.Any())
								foreach (var filePath in files)
								{
									FileInfo fileInfo = new(filePath);
									// An existing entry is replaced when its write time differs,
									// so the new FileInfo carries the updated timestamp and
									// sorting stays correct.
									FileInfo? existingFile = this.postProcessingList.FirstOrDefault(f => f.FullName.Equals(filePath));
									if (existingFile == null)
									{
										this.postProcessingList.Add(fileInfo);
										changed = true;
									}
									else if (existingFile.LastWriteTimeUtc != fileInfo.LastWriteTimeUtc)
									{
										this.postProcessingList.Remove(existingFile);

										this.postProcessingList.Add(fileInfo);
										changed = true;
									}
								}

							// A copy is iterated so entries can be removed; entries whose path no
							// longer appears on disk, compared without case, are dropped.
							var oldFiles = this.postProcessingList.ToArray();
							foreach (var oldPostProcessingFile in oldFiles)
							{

								if (files != null && !files.Contains(oldPostProcessingFile.FullName, StringComparer.CurrentCultureIgnoreCase))
								{
									this.postProcessingList.Remove(oldPostProcessingFile);
									changed = true;
								}
							}

							if (changed)
								this.postProcessingList = this.postProcessingList.OrderBy(f => f.LastWriteTimeUtc).ToList();
						}

						if (changed)
						{
							// Raised outside the lock on a thread-pool thread, so UI handlers must
							// marshal back themselves.
							this.FilesChanged?.Invoke(this, EventArgs.Empty);
						}
					}
					else
					{
						// A missing directory empties the list without raising FilesChanged.
						lock (this.lock_list)
							this.postProcessingList.Clear();
					}
				});
			}
			catch (Exception ex)
			{
				// Errors are only logged, since watcher handlers start this method without
				// awaiting it.
				Logger.Log(ex, ELogType.Error);
			}
		}

		public static string? GetFilenameWithoutExtensions(FileInfo? fileInfo)
		{	
			// Only the last extension is removed, so "a.tiscz" gives "a"; a null file gives null.
			return Path.GetFileNameWithoutExtension(fileInfo?.FullName);
		}

		public FileInfo[] GetAllFiles()
		{
			lock (this.lock_list)
				return this.postProcessingList.ToArray();
		}

		/// <summary>
		/// Reads the count without taking lock_list.
		/// </summary>
		public int CountFiles() => this.postProcessingList.Count;

		public void Dispose()
		{
			this.StopFileWatching();
		}

		/// <summary>
		/// Takes no lock itself; RemoveFromList calls it while holding lock_list.
		/// </summary>
		protected FileInfo? GetFileByName(string filename) => this.postProcessingList.FirstOrDefault(f => f.Name.Equals(filename, StringComparison.CurrentCultureIgnoreCase));
		private void AddToList(string filepath)
		{
			lock (this.lock_list)
			{
				FileInfo file = new(filepath);

				if (file.Exists)
				{
					this.postProcessingList.Add(file);
					// The list is sorted again after the append so navigation order stays by write
					// time.
					this.postProcessingList = OrderList(this.postProcessingList);
				}
			}
		}
		private void RemoveFromList(string filename)
		{
			lock (this.lock_list)
			{
				FileInfo? info = GetFileByName(filename);

				if (info != null)
					this.postProcessingList.Remove(info);
			}
		}
		[return: NotNullIfNotNull(nameof(list))]
		private static List<FileInfo>? OrderList(List<FileInfo>? list)
		{
			if (list == null) return null;
			return [.. list.OrderBy(f => f.LastWriteTimeUtc)];
		}
		private void FileWatcher_Changed(object sender, FileSystemEventArgs e)
		{
			// Every watcher event triggers a full rescan instead of handling the single reported
			// path.
			UpdatePostPrecessingListAsync();
		}
		private void FileWatcher_Created(object sender, FileSystemEventArgs e)
		{
			UpdatePostPrecessingListAsync();
		}

		private void FileWatcher_Renamed(object sender, RenamedEventArgs e)
		{
			UpdatePostPrecessingListAsync();
		}

		private void FileWatcher_Deleted(object sender, FileSystemEventArgs e)
		{
			UpdatePostPrecessingListAsync();
		}

		private void FileWatcher_Error(object sender, ErrorEventArgs e)
		{
			// After an error the watcher stays stopped while FileWatcherEnabled remains true, so a
			// later path change or save starts it again.
			global::LANNELIO.Logger.Log("Error post-processing file watcher: " + e.GetException()?.Message, ELogType.Warning);
			this.StopFileWatching();
		}
	}
}
