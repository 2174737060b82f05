/*
 * Holds one in-memory photo together with a string option dictionary and a file-backed undo/redo
 * history. Each history entry is a JPEG of the current image plus a JSON file of the options,
 * stored in a temp folder owned by the instance. Restoring reads both files back and assigns the
 * image through the Image setter, which raises ImageDataChanged. Crop, saving, pushing, undoing,
 * redoing and copying all lock one shared object. Crop records no history itself, so
 * SaveToUndoStack must be called before a change for Undo to return to the earlier state. Dispose,
 * or else the finalizer, removes the temp folder.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Text.Json;

namespace Tirescan.Data
{
    public class TireScanPhoto : ICloneable, IDisposable
    {
        /// <summary>
        /// The constructor assigns this field directly, so the first image raises no
        /// ImageDataChanged; later changes go through the Image setter.
        /// </summary>
        private Image _image = default!;
        public Image Image
        {
            get => _image;
            // Every assignment raises ImageDataChanged, including those from Crop, Clone and
            // snapshot restores; the setter itself takes no lock.
            set
            {
                _image = value;

                // trigger Event handler
                RaiseImageDataChanged();
            }
        }

        public string ImageID { get; set; } = default!;
        /// <summary>
        /// Fixed at construction and part of the temp folder name. A clone keeps this value but
        /// gets a folder with an extra GUID suffix, so the two histories use separate files.
        /// </summary>
        public string ImageUID { get; }

        public int Width => Image.Width;
        public int Height => Image.Height;

        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Undo and Redo hold this lock across their file I/O, so a concurrent SaveImage or Crop
        /// waits until the restore has finished.
        /// </summary>
        private readonly object copyLock = new object();
        /// <summary>
        /// The top is the most recent state. File names use the stack count at push time, so the
        /// third push writes undo_2.jpg and undo_2.json.
        /// </summary>
        private Stack<UndoRedoSnapshot> undoStack = new Stack<UndoRedoSnapshot>();
        private Stack<UndoRedoSnapshot> redoStack = new Stack<UndoRedoSnapshot>();

        private string reUndoDirectory = null!;
        /// <summary>
        /// True only while Undo or Redo runs. Restoring assigns Image, which raises
        /// ImageDataChanged; a handler on the same thread that calls SaveToUndoStack re-enters the
        /// lock and returns early instead of pushing the restored state.
        /// </summary>
        private bool isUndoRedoOperation = false;

        /// <summary>
        /// When set, Clone performs the copy through Send, which runs it on the context's thread
        /// and blocks the caller until it is done.
        /// </summary>
        public SynchronizationContext? SynchronizationContext { get; set; }

        public bool CanUndo => undoStack.Count > 0;
        public bool CanRedo => redoStack.Count > 0;

        /// <summary>
        /// Written to JSON with each history entry and replaced by the deserialized dictionary on
        /// Undo or Redo, so a reference taken before a restore no longer points at the live
        /// options.
        /// </summary>
        public Dictionary<string, string> AddtionalOptions { get; protected set; } = new Dictionary<string, string>();

        /// <summary>
        /// Returns the live image, so disposing or drawing on the result affects this instance.
        /// </summary>
        public static explicit operator Image(TireScanPhoto tireScanPhoto)
        {
            return tireScanPhoto.Image;
        }

        public event EventHandler? ImageDataChanged;
        public event EventHandler? ReUndoChanged;

        /// <summary>
        /// A blank UID becomes a new GUID in the 32-digit "N" format, and a blank ID is built from
        /// the creation time. The temp folder path is only computed here; SaveToUndoStack creates
        /// the folder on first use.
        /// </summary>
        public TireScanPhoto(string imageId, string imageUid, Image image)
        {
            ArgumentNullException.ThrowIfNull(image, nameof(image));

            if (!String.IsNullOrWhiteSpace(imageUid))
            {
                this.ImageUID = imageUid;
            }
            else
            {
                this.ImageUID = Guid.NewGuid().ToString("N");
            }

            this.Timestamp = DateTime.Now;

            if (String.IsNullOrWhiteSpace(imageId))
            {
                imageId = Timestamp.ToString("TS_yyyyMMdd_HH-ss-FF");
            }

            this.ImageID = imageId;
            this._image = image;

            this.reUndoDirectory = Path.Combine(LANNELIO.ApplicationPaths.GetTempPath(false), "TireScanPhoto_" + this.ImageUID);

            LANNELIO.Logger.Log($"Created TireScanPhoto UID \"{ImageUID}\": ImageID {ImageID} ({Width} x {Height})");
        }

        /// <summary>
        /// Passing null for both ID and UID makes the constructor generate both.
        /// </summary>
        public TireScanPhoto(Image image) : this(null!, null!, image) { }
        public TireScanPhoto(string imageId, Image image) : this(imageId, null!, image) { }

        /// <summary>
        /// The finalizer only removes the temp folder, so snapshot files are deleted even when
        /// Dispose was never called.
        /// </summary>
        ~TireScanPhoto()
        {
            try
            {
                // Exceptions are swallowed because an exception escaping a finalizer ends the
                // process.
                if (Path.Exists(this.reUndoDirectory))
                {
                    Directory.Delete(this.reUndoDirectory, true);
                }
            }
            catch { }
        }

        public virtual void Crop(int width, int height)
        {
            Crop(0, 0, width, height);
        }

        public virtual void Crop(Rectangle rectangle)
        {
            Crop(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }

        /// <summary>
        /// The area must lie fully inside the image. On a 100 x 80 image, Crop(10, 10, 90, 70) is
        /// accepted because 10 + 90 = 100, while Crop(10, 10, 91, 70) throws.
        /// </summary>
        public virtual void Crop(int x, int y, int width, int height)
        {
            // Checking image boundary
            if (x < 0 || y < 0 || width <= 0 || height <= 0 ||
                x + width > Image.Width || y + height > Image.Height)
            {
                throw new ArgumentOutOfRangeException("Crop area is out of bounds of the original image.");
            }

            // Nothing to crop -> same size
            if (x == 0 && y == 0 && width == Image.Width && height == Image.Height)
            {
                // A full-size area changes nothing, so no new bitmap is made and no event is
                // raised.
                return;
            }

            // Holding the lock while drawing and replacing keeps a concurrent save or snapshot
            // from reading the image mid-replacement.
            lock (copyLock)
            {
                // Make new image
                Bitmap croppedImage = new Bitmap(width, height);
                using (Graphics graphics = Graphics.FromImage(croppedImage))
                {
                    // Define target- and source-area
                    Rectangle destRect = new Rectangle(0, 0, croppedImage.Width, croppedImage.Height);
                    Rectangle srcRect = new Rectangle(x, y, width, height);

                    // Content to new image
                    graphics.DrawImage(Image, destRect, srcRect, GraphicsUnit.Pixel);
                }

                // Replace old image with new one
                Image = croppedImage;
            }
        }

        /// <summary>
        /// Shallow member copy plus a fresh Bitmap and an empty undo/redo history in its own temp
        /// folder; the clone shares the lock and event handlers with this instance.
        /// </summary>
        public virtual T Clone<T>() where T : TireScanPhoto
        {
            T result = default!;
            // The copy is wrapped in a delegate so the same code can run either directly or
            // through the synchronization context.
            Action copyAction = () =>
            {
                lock (copyLock)
                {
                    // MemberwiseClone keeps the runtime type, so the cast succeeds whenever this
                    // instance is a T. It also shares the AddtionalOptions dictionary by reference
                    // until either instance restores a snapshot.
                    result = (T)this.MemberwiseClone();
                    TireScanPhoto copy = result;
                    copy.undoStack = new Stack<UndoRedoSnapshot>();
                    copy.redoStack = new Stack<UndoRedoSnapshot>();
                    copy.isUndoRedoOperation = false;
                    // The GUID suffix keeps the clone's snapshot files apart from the original's,
                    // even though both use the same ImageUID.
                    copy.reUndoDirectory = Path.Combine(LANNELIO.ApplicationPaths.GetTempPath(false), "TireScanPhoto_" + this.ImageUID + "_" + Guid.NewGuid().ToString("N"));
                    if (Image is Image image)
                    {
                        // Assigning through the setter raises ImageDataChanged with the clone as
                        // sender, and the handlers copied from this instance receive it.
                        result.Image = new Bitmap(image);
                    }
                }
            };

            if (SynchronizationContext != null)
            {
                // Send returns only after the delegate has run, so result is set before the null
                // check below.
                SynchronizationContext?.Send(_ => copyAction.Invoke(), null);
            }
            else
            {
                copyAction.Invoke();
            }

            // Wurde die Kopie korrekt erstellt?
            if (result is null)
            {
                throw new Exception("Cloning not possible");
            }

            return result;
        }

        public virtual object Clone()
        {
            // The result is typed as object, but its runtime type is that of this instance.
            return this.Clone<TireScanPhoto>();
        }

        public void SaveImage(Stream stream, ImageCodecInfo encoder, EncoderParameters encoderParams)
        {
            // Each SaveImage overload writes under the lock so Crop or a restore cannot swap the
            // image mid-write. When Image is null, nothing is written and no exception is raised.
            if (Image is Image image)
            {
                lock (copyLock)
                {
                    image.Save(stream, encoder, encoderParams);
                }
            }
        }

        public void SaveImage(Stream stream, ImageFormat format)
        {
            if (Image is Image image)
            {
                lock (copyLock)
                {
                    image.Save(stream, format);
                }
            }
        }

        public void SaveImage(string filename)
        {
            if (Image is Image image)
            {
                lock (copyLock)
                {
                    image.Save(filename);
                }
            }
        }

        public void SaveImage(string filename, ImageCodecInfo encoder, EncoderParameters encoderParams)
        {
            if (Image is Image image)
            {
                lock (copyLock)
                {
                    image.Save(filename, encoder, encoderParams);
                }
            }
        }

        public void SaveImage(string filename, ImageFormat format)
        {
            if (Image is Image image)
            {
                lock (copyLock)
                {
                    image.Save(filename, format);
                }
            }
        }

        /// <inheritdoc />
        public void SaveToUndoStack(string progressDescription)
        {
            // Records the current state, so call this before changing the image. A new entry makes
            // every redo entry unreachable, so those entries are popped and their files deleted.
            lock (copyLock)
            {
                if (isUndoRedoOperation)
                {
                    return; // No input when doing undo or redo
                }

                // Ensure tempdir exists:
                Directory.CreateDirectory(reUndoDirectory);

                // Saving image to undo tempdir and push it to undo stack
                string undoTempFile = Path.Combine(reUndoDirectory, "undo_" + undoStack.Count.ToString() + ".jpg");
                // Counting keeps names unique among live entries: after Undo pops undo_2 and
                // deletes its files, the next push writes undo_2 again.
                UndoRedoSnapshot undoState = MakeSnapshot(undoTempFile, progressDescription);
                undoStack.Push(undoState);
                LANNELIO.Logger.Log($"Saved photo to undo stack \"{Path.GetFileName(undoTempFile)}\" at file:///{reUndoDirectory}.");

                // After new saving state all states from redo stack becomes obsolete and will be cleared:
                while (redoStack.Count > 0)
                {
                    UndoRedoSnapshot redoState = redoStack.Pop();
                    DeleteSnapshotFiles(redoState);
                }
            }
        }

        /// <inheritdoc />
        public void Undo()
        {
            if (!CanUndo)
            {
                return;
            }

            lock (copyLock)
            {
                isUndoRedoOperation = true;

                try
                {
                    UndoRedoSnapshot state = undoStack.Pop();

                    string redoTempFile = Path.Combine(reUndoDirectory, "redo_" + redoStack.Count.ToString() + ".jpg");
                    // Before restoring, the present state is saved as a redo entry with the popped
                    // entry's description, so Redo can come back to it.
                    UndoRedoSnapshot currentState = MakeSnapshot(redoTempFile, state.ProgressDescription);
                    redoStack.Push(currentState);

                    // Restoring assigns Image and raises ImageDataChanged while both the lock and
                    // the guard flag are held.
                    LoadFromSnapshot(state);

                    // Once loaded, the popped entry is referenced by neither stack, so its files
                    // can be removed.
                    DeleteSnapshotFiles(state);
                    // Lets subscribers re-read CanUndo and CanRedo; SaveToUndoStack does not raise
                    // this event.
                    RaiseReUndoChanged();
                }
                finally
                {
                    // Cleared in finally so a failed file read or write does not leave later
                    // SaveToUndoStack calls ignored.
                    isUndoRedoOperation = false;
                }
            }
        }

        /// <inheritdoc />
        public async Task UndoAsync()
        {
            // Runs on a thread-pool thread, so ImageDataChanged and ReUndoChanged fire there, and
            // handlers that touch UI must marshal themselves.
            await Task.Run(Undo);
        }

        /// <inheritdoc />
        public void Redo()
        {
            if (!CanRedo)
            {
                return;
            }

            lock (copyLock)
            {
                isUndoRedoOperation = true;

                try
                {
                    UndoRedoSnapshot state = redoStack.Pop();

                    // No extension is given here; MakeSnapshot adds .jpg and .json, so these files
                    // match the Undo naming.
                    string undoTempFile = Path.Combine(reUndoDirectory, "undo_" + undoStack.Count.ToString());
                    UndoRedoSnapshot currentState = MakeSnapshot(undoTempFile, state.ProgressDescription);
                    undoStack.Push(currentState);

                    LoadFromSnapshot(state);

                    DeleteSnapshotFiles(state);
                    RaiseReUndoChanged();
                }
                finally
                {
                    isUndoRedoOperation = false;
                }
            }
        }

        public async Task RedoAsync()
        {
            await Task.Run(Redo);
        }

        /// <summary>
        /// Writes two sibling files from one base path: undo_3 and undo_3.jpg both yield undo_3.jpg
        /// for the image and undo_3.json for the options.
        /// </summary>
        private UndoRedoSnapshot MakeSnapshot(string filePath, string progressDescription)
        {
            string fullFilePath = Path.ChangeExtension(filePath, ".jpg");

            using (FileStream fs = new FileStream(fullFilePath, FileMode.Create, FileAccess.Write))
            {
                // JPEG is lossy, so a restored image can differ slightly in pixel values from the
                // one that was saved.
                Tuple<ImageCodecInfo, EncoderParameters> qualityEncoder = LANNELIO.ImageExtensions.CreateQualityCodec(Image, ImageFormat.Jpeg, 100);
                Image.Save(fs, qualityEncoder.Item1, qualityEncoder.Item2);
            }

            string additionalOptionsFilePath = Path.ChangeExtension(filePath, ".json");
            string json = JsonSerializer.Serialize(new TireScanPhotoJsonContent()
            {
                AdditionalOptions = this.AddtionalOptions,
            });
            File.WriteAllText(additionalOptionsFilePath, json);

            UndoRedoSnapshot snap = new UndoRedoSnapshot()
            {
                ProgressDescription = progressDescription,
                ImageFilePath = fullFilePath,
                AdditionalOptionsFilePath = additionalOptionsFilePath
            };

            return snap;
        }

        private void LoadFromSnapshot(UndoRedoSnapshot? snapshot)
        {
            // Image
            if (!String.IsNullOrEmpty(snapshot?.ImageFilePath) && File.Exists(snapshot.ImageFilePath))
            {
                using (FileStream fs = new FileStream(snapshot.ImageFilePath, FileMode.Open, FileAccess.Read))
                {
                    Image img = Image.FromStream(fs);
                    // The decoded image is copied into a new Bitmap because an image loaded from a
                    // stream needs that stream open for its lifetime, and this stream closes at
                    // the end of the using block.
                    Image = new Bitmap(img);
                }
            }

            // Additional Options
            if (!String.IsNullOrEmpty(snapshot?.AdditionalOptionsFilePath) && File.Exists(snapshot.AdditionalOptionsFilePath))
            {
                string json = File.ReadAllText(snapshot.AdditionalOptionsFilePath);
                TireScanPhotoJsonContent? info = JsonSerializer.Deserialize<TireScanPhotoJsonContent>(json);
                // A JSON file with a null dictionary leaves the current options in place.
                if (info?.AdditionalOptions != null)
                {
                    this.AddtionalOptions = info.AdditionalOptions ?? new Dictionary<string, string>();
                }
            }
        }

        /// <inheritdoc />
        public UndoRedoSnapshot[] GetUndos()
        {
            lock (copyLock)
            {
                // Stack.ToArray lists the top first, so index 0 is the most recent entry.
                return this.undoStack.ToArray();
            }
        }

        public UndoRedoSnapshot[] GetRedos()
        {
            lock (copyLock)
            {
                return this.redoStack.ToArray();
            }
        }

        /// <summary>
        /// Errors are ignored per file, so one locked file does not stop deletion of the other.
        /// </summary>
        private void DeleteSnapshotFiles(UndoRedoSnapshot snapshot)
        {
            foreach (var filePath in snapshot.GetAllFiles())
            {
                try
                {
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                }
                catch
                {
                    // ignore
                }
            }
        }

        /// <summary>
        /// Empties both stacks and deletes their files but keeps the temp folder, then raises
        /// ReUndoChanged once at the end.
        /// </summary>
        public void ClearSnapshots()
        {
            while (redoStack.Count > 0)
            {
                var state = redoStack.Pop();
                DeleteSnapshotFiles(state);
            }

            while (undoStack.Count > 0)
            {
                var state = undoStack.Pop();
                DeleteSnapshotFiles(state);
            }

            RaiseReUndoChanged();
        }

        /// <summary>
        /// Triggers the ImageDataChanged event
        /// </summary>
        public virtual void RaiseImageDataChanged()
        {
            RaiseImageDataChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Triggers the ImageDataChanged event
        /// </summary>
        /// <param name="e">EventArgs</param>
        public virtual void RaiseImageDataChanged(EventArgs e)
        {
            ImageDataChanged?.Invoke(this, EventArgs.Empty);
        }

        public virtual void RaiseReUndoChanged()
        {
            RaiseReUndoChanged(EventArgs.Empty);
        }

        public virtual void RaiseReUndoChanged(EventArgs e)
        {
            ReUndoChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // The image is disposed first; each clone keeps its own snapshot files, so disposing
            // one leaves the other's history in place.
            this.Image?.Dispose();

            // The stacks are cleared first so their files are deleted by path before the whole
            // folder is removed.
            this.ClearSnapshots();

            try
            {
                if (Path.Exists(this.reUndoDirectory))
                {
                    Directory.Delete(this.reUndoDirectory, true);
                }
            }
            catch { }
            
            // The folder is already gone, so the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// One history entry, identified only by its two file paths; it holds no image data.
    /// </summary>
    public class UndoRedoSnapshot
    {
        public string ProgressDescription { get; set; } = null!;
        public string ImageFilePath { get; set; } = null!;
        public string AdditionalOptionsFilePath { get; set; } = null!;

        public string[] GetAllFiles()
        {
            // Null or empty paths are dropped, so deletion only tries paths that were set.
            return new[] { ImageFilePath, AdditionalOptionsFilePath }.Where(f => !string.IsNullOrEmpty(f)).ToArray();
        }
    }

    /// <summary>
    /// JSON envelope for the options written beside each snapshot image.
    /// </summary>
    internal class TireScanPhotoJsonContent
    {
        public Dictionary<string, string> AdditionalOptions { get; set; } = null!;
    }
}
