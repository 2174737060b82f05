/*
 * Locates a tire in a photo by passing it through folders to an external tool process. The image
 * is saved as a JPEG into the input folder, and the running tool writes a JSON file with the same
 * base name into the output folder. That file is polled for, parsed and reduced to one tire.
 * FindTireInImage drives this, retries once if the tool dies while it waits, and measures size
 * ratio, ovality and center offset against the configured limits. The JSON tire nodes turn box or
 * center data into pixel rectangles. Starting and stopping the process is serialized by
 * processLock, and the Exited handler clears the process so the next call starts a fresh one.
 */
using LANNELIO;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text.Json;

namespace Tirescan.Core
{
	/// <summary>
	/// Finds the tire in the picture, and gives back its position and size.
	/// Note: It starts the tire finding tool process on demand
	/// while analyzing the images and so needs to be disposed when not in use anymore.
	/// </summary>
	internal class ImageTireFinder : IDisposable
	{
		/// <summary>
		/// InputFolder, OutputFolder and FailedFolder are get-only and computed once from this
		/// property's initial value. Assigning a new working directory later does not move them.
		/// </summary>
		public static string WorkingDirectory { get; set; } = ApplicationPaths.GetTempPath(true) + @"ImageTireFinder\";
		public static string InputFolder { get; } = Path.Combine(WorkingDirectory, "Input");
		public static string OutputFolder { get; } = Path.Combine(WorkingDirectory, "Output");
		public static string FailedFolder { get; } = Path.Combine(WorkingDirectory, "Failed");

		/// <summary>
		/// Static, so it is shared by all instances. It only ever goes from false to true, after
		/// which callers skip the folder existence checks.
		/// </summary>
		private static bool workingDirectoriesCreated = false;

		private const string TIRE_CENTER_FINDER_EXE = "tire-center-tool.exe";

		/// <summary>
		/// Set before a stop so the Exited handler can tell a requested stop from a crash. Each
		/// start resets it.
		/// </summary>
		private bool isStopRequested = false;

		public bool ShowTireFindingToolConsoleOutput { get; set; }
		public Process? TireFindingToolProcess { get; private set; }
		/// <summary>
		/// False before any start and after the process has exited. When true, the attribute lets
		/// callers use TireFindingToolProcess without a null check.
		/// </summary>
		[MemberNotNullWhen(true, nameof(TireFindingToolProcess))]
		public bool IsTireFindingToolRunning => TireFindingToolProcess != null && !TireFindingToolProcess.HasExited;
		/// <summary>
		/// Set to true only while StartTireFindingTool holds processLock. GetTireFindingResult
		/// reads it to avoid requesting a second start.
		/// </summary>
		public bool IsTireFindingToolStarting { get; private set; } = false;

		public bool IsDisposed { get; private set; } = false;

		object processLock = new object();

		#region Properties
		public float MaxTireOvality { get; set; } = 0.85f;
		/// <summary>
		/// The min tire is 50% of the photo width or height.
		/// </summary>
		public float MinTireSizeRatio { get; set; } = 0.50F;

		/// <summary>
		/// The max distance of the tire center from the image center.
		/// </summary>
		public float MaxTireDistanceFromCenter { get; set; } = 0.25F;
		#endregion

		public ImageTireFinder()
		{

		}

		~ImageTireFinder()
		{
			Dispose();
		}

		public async Task<ImageTireFinderResult> FindTireInImageAsync(Image image, CancellationToken cancellation)
		{
			// Runs the blocking search on a thread-pool thread. The token reaches only the search
			// itself, not Task.Run.
			return await Task.Run(() =>
			{
				return FindTireInImage(image, cancellation);
			});
		}
		public ImageTireFinderResult FindTireInImage(Image image, CancellationToken cancellation)
		{
			ArgumentNullException.ThrowIfNull(image);

			var analysisInputFolder = InputFolder;

			// The name is a random GUID with a .jpg extension. GetUniqueName changes it only if an
			// output JSON or image with that base name already exists.
			string inputFile = GetUniqueName(Path.Combine(analysisInputFolder, (Path.GetFileName(Guid.NewGuid().ToString("N")) + ".jpg")));
			try
			{
				// Two attempts are made. A TimeoutException means the tool crashed or gave no
				// answer within 10 seconds, and it triggers one retry, which starts the tool again
				// if it is no longer running. On the second attempt the exception is rethrown.
				for (int tries = 1; tries <= 2; tries++)
				{
					try
					{
						Task? toolStartTask = null;
						// The tool starts in the background while the image is cloned and saved.
						// It is awaited only just before results are read.
						if (!IsTireFindingToolRunning)
						{
							toolStartTask = StartTireFindingToolAsync(cancellation);
						}

						if (!workingDirectoriesCreated)
						{
							CreateWorkingDirectoriesIfNotExists();
						}

						// Working on a clone keeps the caller's image untouched by Save. The
						// clone's width and height are the reference for all pixel calculations
						// below.
						using (var imageForDetection = (Image)image.Clone())
						{
							Directory.CreateDirectory(Path.GetDirectoryName(inputFile) ?? string.Empty);
							imageForDetection.Save(inputFile, ImageFormat.Jpeg);

							if (toolStartTask != null)
							{
								// Wait throws OperationCanceledException on cancellation and
								// AggregateException if the start failed. Neither is a
								// TimeoutException, so both escape the retry loop.
								toolStartTask.Wait(cancellation);
							}

							var (tireImageArea, mayBeInaccurate) = GetTireFindingResult(inputFile, imageForDetection.Width, imageForDetection.Height, cancellation);

							ImageTireFinderResult result = new ImageTireFinderResult()
							{
								TireImageArea = tireImageArea,

								MaxOvality = MaxTireOvality,
								MinSizeRatio = MinTireSizeRatio,
								MaxCenterDistance = new PointF(MaxTireDistanceFromCenter, MaxTireDistanceFromCenter),
								IsDetectionMayInaccurate = mayBeInaccurate
							};

							// Without a positive area, the three measurements stay at zero and
							// only the limits and the area (possibly null) are filled in.
							if (tireImageArea != null && tireImageArea.Width * tireImageArea.Height > 0)
							{
								// Compares the sum of the area's sides with the sum of the image's
								// sides. For example, a 600x600 area in a 1600x1200 image gives
								// 1200/2800 ≈ 0.43, which is under the 0.50 default.
								float sizeRatio = (float)(tireImageArea.Width + tireImageArea.Height) / (imageForDetection.Width + imageForDetection.Height);
								// Width over height. For example, a 400x500 area gives 0.80, which
								// IsOverMaxOvality flags against the 0.85 default.
								float ovality = (float)tireImageArea.Width / tireImageArea.Height;

								// Offset in units of half the image size, so -1..1 spans edge to
								// edge. For example, center X 1000 in a 1600-wide image gives
								// (1000-800)/800 = 0.25, which equals the default limit and is
								// therefore not over it.
								float xmid = (tireImageArea.TireCenter.X - imageForDetection.Width / 2.0f) / (imageForDetection.Width / 2.0f);
								float ymid = (tireImageArea.TireCenter.Y - imageForDetection.Height / 2.0f) / (imageForDetection.Height / 2.0f);

								result.SizeRatio = sizeRatio;
								result.Ovality = ovality;
								result.CenterDistance = new PointF(xmid, ymid);

								if (result.IsOverMaxOvality)
								{
									Logger.Log($"The tire was captured at an angle. Ovality: {ovality * 100:F1}%", ELogType.Warning);
								}

								if (result.IsUnderMinSizeRatio)
								{
									Logger.Log($"The tire area is too small in the image. Size ratio: {sizeRatio * 100:F1}%", ELogType.Warning);
								}

								if (result.IsOverMaxCenterDistance)
								{
									Logger.Log($"The tire is not centered enough (Max +-{MaxTireDistanceFromCenter * 100:F1}%). Distance: X={xmid * 100:F1}% Y={ymid * 100:F1}%", ELogType.Warning);
								}
							}

							return result;
						}
					}
					catch (TimeoutException)
					{
						// This is logged on every timeout, including the final one that is
						// rethrown.
						Logger.Log("Retrying tire image detection after Tire Finding Tool crashed.", ELogType.Warning);
						if (tries >= 2)
						{
							throw;
						}
					}
				}
			}
			finally
			{
				try
				{
					// Runs after success and failure alike. It deletes the saved JPEG, then every
					// output-folder and failed-folder file that shares its base name.
					if (File.Exists(inputFile))
					{
						File.Delete(inputFile);
					}
				}
				catch (Exception ex)
				{
					Logger.Log(ex, "Failed to delete temporary tire finding image file: " + inputFile, ELogType.Warning);
				}
				TryCleanupOutputDirectories(Path.GetFileNameWithoutExtension(inputFile));
			}

			return ImageTireFinderResult.Empty;
		}

		/// <summary>
		/// Blocks until the tool's JSON for this image appears, parses it and turns the best tire
		/// into an area. It returns (null, false) when the JSON lists no usable tire.
		/// </summary>
		private (ImageTireArea? tireImageArea, bool mayBeInaccurate) GetTireFindingResult(string imagePath, int imageWidth, int imageHeight, CancellationToken cancellation)
		{
			if (string.IsNullOrWhiteSpace(imagePath))
			{
				throw new ArgumentException("Image path must contain a valid path.", nameof(imagePath));
			}
			if (imageWidth * imageHeight == 0)
			{
				throw new ArgumentException($"Image width and height must be greater than 0.");
			}

			if (!workingDirectoriesCreated)
			{
				CreateWorkingDirectoriesIfNotExists();
			}

			lock (processLock)
			{
				// Starts the tool synchronously if it is neither running nor starting. Monitor
				// locks are reentrant, so StartTireFindingTool can take processLock again on this
				// thread.
				if (!IsTireFindingToolRunning && !IsTireFindingToolStarting)
				{
					StartTireFindingTool(cancellation);
				}
			}

			var filename = Path.GetFileName(imagePath);
			var inputImageFilePath = Path.Combine(InputFolder, filename);
			var outputJsonFilePath = GetOutputJsonFileName(filename);
			var outputImageFilePath = GetOutputImageFileName(filename);

			// The tool is given only InputFolder, so an image stored elsewhere is first copied
			// there under the same file name.
			if (!imagePath.Equals(inputImageFilePath, StringComparison.OrdinalIgnoreCase))
			{
				File.Copy(imagePath, inputImageFilePath);
			}

			// Wait for the output file(s) to appear, it means the image was anayzed and the result is available.
			if (!SpinWait.SpinUntil(() =>
			{
				// Cancellation also ends the wait; it is turned into an OperationCanceledException
				// right after.
				if (File.Exists(outputJsonFilePath) || cancellation.IsCancellationRequested)
				{
					return true;
				}
				// A dead process will write no JSON. A TimeoutException makes FindTireInImage
				// retry with a newly started tool.
				if (!IsTireFindingToolRunning)
				{
					// It crashed, throw the relevant exception to let the caller know.
					throw new TimeoutException(Properties.ErrorStrings.TIRE_FINDING_TOOL_CRASHED);
				}
				return false;
			}, TimeSpan.FromSeconds(10)))
			{
				// Ten seconds passed with neither output nor cancellation. This exception type
				// also leads to a single retry.
				throw new TimeoutException(Properties.ErrorStrings.TIMEOUT_TIRE_FINDING_TOOL);
			}
			cancellation.ThrowIfCancellationRequested();

			// Give the Tire Finding Tool a bit of time to finish writing the JSON file.
			Thread.Sleep(50);

			ImageTireFinderJsonFileInfo? imageTireFinderJsonFileInfo = null;
			// The JSON may still be locked or incompletely written. Each IOException waits 50 ms,
			// then 100 ms, and the third failure gives up with a general exception. A malformed
			// file is not caught here, so its JsonException propagates.
			int retryCount = 0;
			do
			{
				// Read the result from the output json file.
				try
				{
					// It might take some time for the output file to get written.
					imageTireFinderJsonFileInfo = JsonSerializer.Deserialize<ImageTireFinderJsonFileInfo>(File.ReadAllText(outputJsonFilePath), new JsonSerializerOptions
					{
						PropertyNameCaseInsensitive = true
					});
					if (imageTireFinderJsonFileInfo != null)
					{
						ImageTireArea? imageArea = null;
						bool mayBeInaccurate = false;
						// When the tool returns several tires, one is chosen. An outer box wins
						// over the X/Y/RO square, and only the box path can flag the result as
						// possibly inaccurate.
						var tire = imageTireFinderJsonFileInfo.FindBestTire(imageWidth, imageHeight);
						if (tire != null)
						{
							if (tire.HasTireOuterBox)
							{
								(var bounds, mayBeInaccurate) = tire.CreateRealisticTireOuterBox(imageWidth, imageHeight);
								imageArea = new ImageTireArea(bounds);
							}
							else if (tire.HasXYRadius)
							{
								imageArea = new ImageTireArea(tire.GetRectangleFromXY(imageWidth, imageHeight));
							}
						}
						return (imageArea, mayBeInaccurate);
					}
				}
				catch (IOException)
				{
					retryCount++;
					if (retryCount <= 2)
					{
						Thread.Sleep(retryCount * 50);
					}
					else
					{
						Logger.Log("Error finding tires in the image, the file \"" + Path.GetFileName(outputJsonFilePath) + "\" could not be accessed.", ELogType.Error);
						throw new Exception(Properties.ErrorStrings.FAILED_EXECUTE_TIRE_FINDING_TOOL);
					}
				}
			} while (imageTireFinderJsonFileInfo == null);

			return (null, false);
		}

		[return: NotNullIfNotNull(nameof(imageFilename))]
		private string? GetOutputJsonFileName(string imageFilename)
		{
			// Uses the image's base name with a .json extension inside OutputFolder. For example,
			// abc.jpg becomes Output\abc.json.
			return Path.Combine(OutputFolder, Path.GetFileNameWithoutExtension(imageFilename) + ".json");
		}
		[return: NotNullIfNotNull(nameof(imageFilename))]
		private string? GetOutputImageFileName(string? imageFilename)
		{
			if (string.IsNullOrEmpty(imageFilename))
			{
				return imageFilename;
			}
			// Keeps the input's full file name, extension included, inside OutputFolder.
			return Path.Combine(OutputFolder, Path.GetFileName(imageFilename));
		}
		[return: NotNullIfNotNull(nameof(imageFilename))]
		public string? GetUniqueName(string? imageFilename)
		{
			string? uniqueName = imageFilename;
			if (!string.IsNullOrEmpty(uniqueName))
			{
				string imageFileExtension = Path.GetExtension(uniqueName);

				// Repeats until neither output file exists. Each candidate appends an underscore,
				// a GUID and the extension to the original full name, so a.jpg becomes
				// a.jpg_<guid>.jpg. The input folder itself is not checked.
				while (File.Exists(GetOutputJsonFileName(uniqueName)) || File.Exists(GetOutputImageFileName(uniqueName)))
				{
					uniqueName = imageFilename + "_" + Guid.NewGuid().ToString("N") + imageFileExtension;
				}
			}
			return uniqueName;
		}

		public static void CreateWorkingDirectoriesIfNotExists()
		{
			if (!Directory.Exists(ImageTireFinder.WorkingDirectory))
			{
				Directory.CreateDirectory(ImageTireFinder.WorkingDirectory);
			}
			if (!Directory.Exists(ImageTireFinder.InputFolder))
			{
				Directory.CreateDirectory(ImageTireFinder.InputFolder);
			}
			if (!Directory.Exists(ImageTireFinder.OutputFolder))
			{
				Directory.CreateDirectory(ImageTireFinder.OutputFolder);
			}
			if (!Directory.Exists(ImageTireFinder.FailedFolder))
			{
				Directory.CreateDirectory(ImageTireFinder.FailedFolder);
			}
			// The flag is set even if another caller created some of the folders.
			workingDirectoriesCreated = true;
		}
		public void CleanupOutputDirectories()
		{
			// "*" becomes the pattern "*.*", which deletes every file in the output and failed
			// folders.
			CleanupOutputDirectories("*");
		}
		public void CleanupOutputDirectories(string specificFileName)
		{
			var filenameWithoutExtension = Path.GetFileNameWithoutExtension(specificFileName);
			foreach (var folder in new string[] { ImageTireFinder.OutputFolder, ImageTireFinder.FailedFolder })
			{
				if (Directory.Exists(folder))
				{
					// Matches the base name with any extension, such as abc.json and abc.jpg. Only
					// the top level of each folder is searched.
					foreach (var file in Directory.GetFiles(folder, filenameWithoutExtension + ".*", SearchOption.TopDirectoryOnly))
					{
						File.Delete(file);
					}
				}
			}
		}

		/// <summary>
		/// Logs instead of throwing, so when it runs in a finally block a cleanup error cannot
		/// replace the outcome of the call that used it.
		/// </summary>
		public bool TryCleanupOutputDirectories(string specificFileName)
		{
			try
			{
				CleanupOutputDirectories(specificFileName);
				return true;
			}
			catch (Exception ex)
			{
				Logger.Log(ex, "Failed to clean up files at: " + specificFileName, ELogType.Error);
				return false;
			}
		}

		private async Task StartTireFindingToolAsync(CancellationToken cancellation)
		{
			await Task.Run(() =>
			{
				StartTireFindingTool(cancellation);
			}, cancellation);
		}


		private void StartTireFindingTool(CancellationToken cancellation)
		{
			// processLock is held for the whole start, so concurrent starters wait and then return
			// early once the first has a running process.
			lock (processLock)
			{ 
				if (IsTireFindingToolRunning)
				{
					return; 
				}

				isStopRequested = false;
				
				IsTireFindingToolStarting = true;
				Process? process = null;

				try
				{
					// Console output is either shown in a window or redirected and read
					// asynchronously by BeginOutputReadLine. No line handler is attached here.
					var tireCenterStartInfo = new ProcessStartInfo()
					{
						FileName = TIRE_CENTER_FINDER_EXE,
						RedirectStandardOutput = !ShowTireFindingToolConsoleOutput,
						UseShellExecute = false,
						CreateNoWindow = !ShowTireFindingToolConsoleOutput,
					};

					tireCenterStartInfo.Arguments = $"--input-folder \"{ImageTireFinder.InputFolder}\" --output-folder \"{ImageTireFinder.OutputFolder}\" --failed-folder \"{ImageTireFinder.FailedFolder}\"";
					// Debug-level logging adds --copy-image to the arguments.
					if (Logger.LogTypeFilter <= ELogType.Debug)
					{
						tireCenterStartInfo.Arguments += $" --copy-image";  // Use input images in output folder to debug inaccuracies
					}
					process = new Process();
					process.StartInfo = tireCenterStartInfo;
					process.EnableRaisingEvents = true;
					// Exited is raised only because EnableRaisingEvents is set. Hooking it before
					// Start means an early exit still reaches the handler.
					process.Exited += OnTireFindingTool_Exited;
					// Stored before Start so the Exited handler's sender check matches this
					// process.
					TireFindingToolProcess = process;

					process.Start();
					if (tireCenterStartInfo.RedirectStandardOutput)
					{
						process.BeginOutputReadLine();
					}

					Logger.Log("Tire Finding Tool process started.", ELogType.Debug);

					// Right after Start, HasExited is normally false, so the wait returns at once.
					// A process that has already exited keeps it spinning until the 30-second
					// timeout or cancellation. Either failure is rethrown below as a plain
					// Exception, which FindTireInImage does not retry.
					if (!SpinWait.SpinUntil(() => IsTireFindingToolRunning || cancellation.IsCancellationRequested, TimeSpan.FromSeconds(30)))
					{
						throw new TimeoutException();
					}

					cancellation.ThrowIfCancellationRequested();
				}
				catch (Exception ex)
				{
					Logger.Log(ex, "Error while starting Tire Finding Tool process.", ELogType.Error);
					throw new Exception(Properties.ErrorStrings.FAILED_EXECUTE_TIRE_FINDING_TOOL);
				}
				finally
				{
					IsTireFindingToolStarting = false;
				}
			}
		}

		private void StopTireFindingTool()
		{
			// Reads the field once, outside the lock. Both the Exited handler and Dispose call
			// this method.
			var currentProcess = TireFindingToolProcess;

			if (currentProcess != null)
			{
				try
				{
					lock (processLock)
					{
						isStopRequested = true;
						if (IsTireFindingToolRunning)
						{
							Logger.Log("Tire Finding Tool process stopping.", ELogType.Debug);

							// Unhooking before Kill(true), which ends the whole process tree,
							// keeps the kill from re-entering this method through the handler.
							currentProcess.Exited -= OnTireFindingTool_Exited;
							currentProcess.Kill(true);

							Logger.Log("Tire Finding Tool process stopped.", ELogType.Debug);
						}

						// Disposed whether or not it was still running. Clearing the field makes
						// the next search start a new process.
						currentProcess.Dispose();
						TireFindingToolProcess = null;
						// Also kills every process with the tool's name, including ones this
						// instance did not start.
						foreach (Process process in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(TIRE_CENTER_FINDER_EXE)))
						{
							process.Kill();
							process.Dispose();
						}
					}

					// Runs after the lock is released.
					CleanUpTireFindingToolTempFiles();
				}
				catch (Exception ex)
				{
					Logger.Log(ex, "Error while stopping Tire Finding Tool process.", ELogType.Error);
				}
			}
		}

		private void OnTireFindingTool_Exited(object? sender, EventArgs e)
		{
			// Ignores Exited from a process that is no longer the current one, for example one
			// that a restart has already replaced.
			if (sender != null && !ReferenceEquals(sender, TireFindingToolProcess))
			{
				return;
			}
			if (!isStopRequested)
			{
				Logger.Log("Tire Finding Tool crashed, try to restart.", ELogType.Error);
			}
			Logger.Log("Tire Finding Tool process exited.", ELogType.Debug);

			// Tears the process down after any exit, so the next FindTireInImage starts the tool
			// again.
			StopTireFindingTool();
		}

		private void CleanUpTireFindingToolTempFiles()
		{
			//Clean up leftover files in temp folder from Tire Finding Tool
			var tempFolder = Path.GetTempPath();
			// Each match is renamed before being deleted. A folder that cannot be moved is left in
			// place rather than partly deleted, and any error is swallowed.
			var mergedFolders = Directory.GetDirectories(tempFolder, "_MEI*");
			foreach (var folder in mergedFolders)
			{
				try
				{
					var newPath = folder + "_to_delete";
					Directory.Move(folder, newPath);
					Directory.Delete(newPath, true);
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// The finalizer also calls this method. It stops the tool and every process with the
		/// tool's name.
		/// </summary>
		public void Dispose()
		{
			GC.SuppressFinalize(this);

			//  Kill processes
			StopTireFindingTool();

			IsDisposed = true;
		}
	}

	/// <summary>
	/// Holds one tire entry from the tool's JSON. Keys are matched case-insensitively during
	/// deserialization.
	/// </summary>
	public class ImageTireFinderJsonTireNode
	{
		/// <summary>
		/// X and Y are offsets from the image center, since GetCenterFromXY adds half the image
		/// size to them.
		/// </summary>
		public int? X { get; set; }
		public int? Y { get; set; }
		public int? RI { get; set; }
		public int? RO { get; set; }
		/// <summary>
		/// Both box arrays are read as left, top, right, bottom. Null or fewer than four values
		/// yields an empty box.
		/// </summary>
		public int[]? Inner_Box { get; set; }
		public int[]? Outer_Box { get; set; }
		public double? Aspect_Ratio { get; set; }

		/// <summary>
		/// Used to determined is there is a tire ellyps detected.
		/// </summary>
		[MemberNotNullWhen(true, nameof(X), nameof(Y), nameof(RO))]
		public bool HasXYRadius => X != null && Y != null && RO != null;
		public bool HasTireOuterBox => !TireOuterBox.IsEmpty;
		public bool HasTireInnerBox => !TireInnerBox.IsEmpty;

		public Rectangle TireOuterBox
		{
			get
			{
				if (Outer_Box == null || Outer_Box.Length < 4)
				{
					return Rectangle.Empty;
				}
				else
				{
					return Rectangle.FromLTRB(Outer_Box[0], Outer_Box[1], Outer_Box[2], Outer_Box[3]);
				}
			}
		}

		public Rectangle TireInnerBox
		{
			get
			{
				if (Inner_Box == null || Inner_Box.Length < 4)
				{
					return Rectangle.Empty;
				}
				else
				{
					return Rectangle.FromLTRB(Inner_Box[0], Inner_Box[1], Inner_Box[2], Inner_Box[3]);
				}
			}
		}

		public Point GetCenterFromXY(int imageWith, int imageHeight)
		{
			if (!HasXYRadius)
			{
				return Point.Empty;
			}
			// Integer division drops half a pixel for odd sizes. For example, X=-50, Y=20 in a
			// 1600x1200 image gives (750, 620).
			return new Point(X.Value + imageWith / 2, Y.Value + imageHeight / 2);
		}

		public Rectangle GetRectangleFromXY(int imageWith, int imageHeight)
		{
			if (!HasXYRadius)
			{
				return Rectangle.Empty;
			}
			var center = GetCenterFromXY(imageWith, imageHeight);
			// A square of side 2·RO around that center. For example, RO=300 with center (750, 620)
			// gives (450, 320, 600, 600).
			return new Rectangle(center.X - RO.Value, center.Y - RO.Value, RO.Value * 2, RO.Value * 2);
		}

		/// <summary>
		/// Ensures the detected tire bounds are centered and fit inside the tire.
		/// </summary>
		public (Rectangle bounds, bool isDetectionInaccurate) CreateRealisticTireOuterBox(int imageWidth, int imageHeight)
		{
			if (!HasTireOuterBox)
			{
				return (Rectangle.Empty, false);
			}
			var bounds = TireOuterBox;
			var isDetectionInaccurate = false;

			// Check if the outer box is off the center of the tire
			if (HasXYRadius)
			{
				var tireOuterBoxCenter = bounds.GetMid();
				var tireCenter = GetCenterFromXY(imageWidth, imageHeight);

				float xDist = tireOuterBoxCenter.X - tireCenter.X;
				float yDist = tireOuterBoxCenter.Y - tireCenter.Y;

				// The tolerance is 2.5% of the box side, so a 600-wide box may sit 15 px off.
				// Beyond that, only X and width are taken from the square, and the box's vertical
				// extent is kept.
				if (Math.Abs(xDist) > bounds.Width * 0.025f)
				{
					// Tire outer bounds are too off center horizontally, use tire ellyps as the bounds of the tire.
					var tireEllypsBounds = GetRectangleFromXY(imageWidth, imageHeight);
					bounds = new Rectangle(tireEllypsBounds.X, bounds.Y, tireEllypsBounds.Width, bounds.Height);
					isDetectionInaccurate = true;
				}
				// Uses the height that may already have been replaced, and swaps in only Y and
				// height.
				if (Math.Abs(yDist) > bounds.Height * 0.025f)
				{
					// Tire outer bounds are too off center vertically, use tire ellyps as the bounds of the tire.
					var tireEllypsBounds = GetRectangleFromXY(imageWidth, imageHeight);
					bounds = new Rectangle(bounds.X, tireEllypsBounds.Y, bounds.Width, tireEllypsBounds.Height);
					isDetectionInaccurate = true;
				}
			}
			return (bounds, isDetectionInaccurate);
		}

		public override string ToString()
		{
			if (!HasTireOuterBox)
			{
				return $"X:{X} Y:{Y} RO:{RO} RI:{RI} Aspect ratio:{Aspect_Ratio?.ToString("n2")}";
			}
			else
			{
				return $"Bounds: {TireOuterBox} Aspect ratio:{Aspect_Ratio?.ToString("n2")}";
			}
		}
	}

	class ImageTireFinderJsonFileInfo
	{
		public string? Filename { get; set; }
		public ImageTireFinderJsonTireNode[]? Tires { get; set; }


		/// <summary>
		/// Find the tire that would be in the center of the image if there are more than one,
		/// currently solection is made by the which tire is the biggest.
		/// </summary>
		public ImageTireFinderJsonTireNode? FindBestTire(int imageWidth, int imageHeight)
		{
			if (Tires == null || Tires.Length == 0)
			{
				return null;
			}
			if (Tires.Length == 1)
			{
				// A single entry is returned as is, even when it is null or has neither a box nor
				// X/Y/RO.
				return Tires.First();
			}

			// Select the biggest tire if there are multiple, then the most circular, then the one closest to the center of the image.
			ImageTireFinderJsonTireNode? bestTire = null;
			double bestArea = -1;
			double bestOvalityError = double.MaxValue;
			double bestCenterDist = double.MaxValue;

			const double AreaTolerance = 1.0;      // pixels (to treat near-equal areas as equal)
			const double RatioTolerance = 1e-6;     // For ovality comparison
			const double EPS = 1e-6;  // For float error protection

			var imageCenter = (x: (double)imageWidth / 2.0, y: (double)imageHeight / 2.0);

			Logger.Log("Multiple tires ellipses detected:" + Environment.NewLine+ string.Join(Environment.NewLine, Tires.Select(t => t.ToString())), ELogType.Debug);

			foreach (var tire in Tires)
			{
				if (tire == null) continue;

				// Prefer realistic outer box if available, otherwise compute from X/Y/RO
				Rectangle outerBox = tire.CreateRealisticTireOuterBox(imageWidth, imageHeight).bounds;
				// The corrected box is used. The X/Y/RO square applies only when the node has no
				// outer box.
				if (outerBox.IsEmpty && tire.HasXYRadius)
				{
					outerBox = tire.GetRectangleFromXY(imageWidth, imageHeight);
				}

				if (outerBox.IsEmpty) continue; // nothing meaningful to evaluate

				double area = (double)outerBox.Width * outerBox.Height;
				if (area <= 0) continue;

				// circleness score (smaller = more circular)
				double aspectRatio = tire.Aspect_Ratio ?? ((double)outerBox.Width / (double)outerBox.Height);
				double ovalityError = Math.Abs(aspectRatio - 1.0);

				// distance from image center for tie-breaking (after value computation)
				double cx = outerBox.X + outerBox.Width / 2.0;
				double cy = outerBox.Y + outerBox.Height / 2.0;
				double dx = cx - imageCenter.x;
				double dy = cy - imageCenter.y;
				double centerDist = Math.Sqrt(dx * dx + dy * dy);

				// Decide whether this tire is better
				bool isBetter = false;
				// A tire more than 1 px² larger wins outright. Within 1 px², the smaller ovality
				// error wins, then the nearer center. A tire smaller by more than 1 px² never
				// replaces the best, and on a full tie the earlier tire stays.
				if (bestTire == null)
				{
					isBetter = true;
				}
				else if (area > bestArea + AreaTolerance)
				{
					// clearly larger
					isBetter = true;
				}
				else if (Math.Abs(area - bestArea) <= AreaTolerance)
				{
					// Areas are very close (within tolerance) - compare ovality error
					if (ovalityError < bestOvalityError - RatioTolerance)
					{
						isBetter = true;
					}
					else if (Math.Abs(ovalityError - bestOvalityError) <= RatioTolerance)
					{
						// If ovality is the same - select the one closer to center
						if (centerDist < bestCenterDist - EPS)
						{
							isBetter = true;
						}
					}
				}

				if (isBetter)
				{
					bestTire = tire;
					bestArea = area;
					bestOvalityError = ovalityError;
					bestCenterDist = centerDist;
				}
			}

			Logger.Log("Best tire ellipse: {" + bestTire?.ToString() + "}", ELogType.Debug);

			// Null when every node was null or had no box with a positive area.
			return bestTire;
		}
	}

	public struct ImageTireFinderResult
	{
		/// <summary>
		/// A default value: the area is null and all limits are zero, so TireFound and IsValid are
		/// false.
		/// </summary>
		static public ImageTireFinderResult Empty => new();

		[MemberNotNullWhen(true, nameof(TireImageArea))]
		public bool IsValid => TireImageArea != null && TireImageArea.IsValid && IsOverMaxOvality == false && IsUnderMinSizeRatio == false && IsOverMaxCenterDistance == false;

		[MemberNotNullWhen(true, nameof(TireImageArea))]
		public bool TireFound => TireImageArea != null && TireImageArea.IsValid;

		public ImageTireArea? TireImageArea { get; set; }
		public float Ovality { get; set; }
		/// <summary>
		/// The actual tire area to capture image radio.
		/// </summary>
		public float SizeRatio { get; set; }
		/// <summary>
		/// Represents the distance of the tire center to the center of the image.
		/// Each Width/Height represents a percentatge of the width/Height, n.
		/// 0 = exactly in the center.
		/// </summary>
		public PointF CenterDistance { get; set; }

		public float MaxOvality { get; set; }
		public float MinSizeRatio { get; set; }
		/// <summary>
		/// The max center distance, relative to half of the image width or height.
		/// </summary>
		public PointF MaxCenterDistance { get; set; }

		/// <summary>
		/// Off when MaxOvality is 0 or less. Otherwise true when width/height is under the limit;
		/// for example, 0.80 is under 0.85.
		/// </summary>
		public bool IsOverMaxOvality => MaxOvality > 0 && Ovality < MaxOvality;
		public bool IsUnderMinSizeRatio => SizeRatio < MinSizeRatio;
		/// <summary>
		/// Offsets in either direction count. An offset exactly equal to the limit passes.
		/// </summary>
		public bool IsOverMaxCenterDistance => Math.Abs(CenterDistance.X) > Math.Abs(MaxCenterDistance.X) || Math.Abs(CenterDistance.Y) > Math.Abs(MaxCenterDistance.Y);


		/// <summary>
		/// True if the detected tire bounds had to be corrected, so the detection may be inaccurate.
		/// </summary>
		public bool IsDetectionMayInaccurate { get; set; }

		[MemberNotNull(nameof(TireImageArea))]
        public void ThrowErrorIfNoTireFound()
        {
            if (TireImageArea == null || TireImageArea.IsValid == false)
            {
                throw new NoTireFoundInImageException(Properties.Strings.NoTireFoundInImage);
            }
        }

        [MemberNotNull(nameof(TireImageArea))]
        public void ThrowErrorIfInvalid()
		{
			ThrowErrorIfNoTireFound();

            // The checks run in the order ovality, size, then centering, and only the first
            // failure is thrown.
            if (IsOverMaxOvality)
            {
                throw new NoValidTireFoundInImageException(Properties.ErrorStrings.TIRE_DETECTED_TOO_ANGLED, IsDetectionMayInaccurate);
            }
            else if (IsUnderMinSizeRatio)
            {
                throw new NoValidTireFoundInImageException(Properties.ErrorStrings.TIRE_TOO_SMALL_IN_IMAGE, IsDetectionMayInaccurate);
            }
            else if (IsOverMaxCenterDistance)
            {
                throw new NoValidTireFoundInImageException(Properties.ErrorStrings.TIRE_OFF_CENTER_IN_IMAGE, IsDetectionMayInaccurate);
            }
        }
    }

}
