/*
 * Saves a tire-scan project to a keyed file through one GufWrapper, and loads it back. SaveProject
 * writes header keys, the project fields and the vehicle pictures, then calls WriteMap once per
 * tire; WriteMap recurses into tread segments by adding to the key suffix ("Width#0",
 * "Width#0SEG#1"). OpenProject opens the file (a ".tiscz" zip is first extracted to a temp file),
 * checks the format version and rebuilds the project type. It then reads each tire through
 * ReadBaseTireMap, which uses the same suffixes to recurse into segments. The wrapper, the open
 * flag, the temp path and the file version read by OpenProject are shared by all methods, so reads
 * only work after OpenFile has run. User choices on problems come back through the MessageOccurred
 * event.
 */
using LANNELIO;
using LANNELIO.Algorithms.Wrapper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Xml;
using System.Xml.Linq;
using Tirescan.Data;
using Tirescan.Ocr;
using static LANNELIO.EnumExtensions;

namespace Tirescan.Core
{
	/// <summary>
	/// Each instance works on the path given to its constructor and one GufWrapper: while saving,
	/// AddToFile collects keys until SaveFile writes them; while loading, reads go to the file
	/// opened by OpenFile. Dispose deletes any extracted temp file and disposes the wrapper.
	/// </summary>
	internal class SaveAndLoad : IDisposable
	{
		#region VARIABLES

		/// <summary>
		/// Put between a parent map's suffix and a segment index to build the suffix of a tread
		/// segment. For example, segment 1 of tire 2 gets the suffix "2SEG#1", so its width is
		/// stored under "Width#2SEG#1".
		/// </summary>
		public const string SEGMENT_SUFFIX = "SEG#";

		/// <summary>
		/// Written as "FormatVersion" on every save. On load, OpenProject compares it with the
		/// file's version: a newer major, or the same major with a newer minor, asks the user
		/// before going on.
		/// </summary>
		public static readonly Version FILE_VERSION = new(3, 13, 1, 0);

        /// <summary>
        /// Set by OpenProject from ReadFileVersion. ReadMeasurePoints reads it to decide on the
        /// pre-1.2 point conversion, so measure points must only be read after OpenProject has set
        /// it.
        /// </summary>
        private Version currentFileVersion;

		public const string FileExtension = ".tisc";
		/// <summary>
		/// Only this extension is checked by the code: a path ending in it is treated as a zip
		/// archive holding exactly one uncompressed project file, both on save and on open.
		/// </summary>
		public const string CompressedFileExtension = ".tiscz";

		/// <summary>
		/// Once true, OpenFile returns at once without reopening or re-extracting. Nothing in this
		/// class sets it back to false.
		/// </summary>
		private bool isFileOpen;
		/// <summary>
		/// Path of the temp copy extracted from a compressed file. CleanUp deletes it before the
		/// next extraction and on Dispose.
		/// </summary>
		private string internalTempFilePath;

		public string Filepath { get; private set; }

		private bool isDisposed;

		/// <summary>
		/// The same instance collects keys for saving and answers reads after opening, and it is
		/// disposed with this object.
		/// </summary>
		private GufWrapper gufWrapper = new();

		/// <summary>
		/// Numbers and dates are formatted and parsed with the invariant culture, so a value such
		/// as 0.5 is always stored as "0.5" whatever the user's locale.
		/// </summary>
		private System.Globalization.CultureInfo invariantCulture = System.Globalization.CultureInfo.InvariantCulture;

		/// <summary>
		/// Written as "TireScanVersion" only when it differs from 0.0.0.0. SaveProject calls Equals
		/// on it, so it must be set before saving.
		/// </summary>
		public Version TireScanVersion { get; set; }

		#endregion VARIABLES

		#region EVENTS

		/// <summary>
		/// Raised for version warnings, image load failures, unsupported map types and unreadable
		/// measure points. The handler answers by setting a decision on the args. In most callers
		/// an undecided answer is treated like cancel or no.
		/// </summary>
		public event UserDecisionEventHandler MessageOccurred;

		/// <summary>
		/// Shared static converter that turns stored byte arrays back into bitmaps in
		/// GetImageFromByteArray.
		/// </summary>
		private static readonly ImageConverter imageConverter = new();

		#endregion EVENTS

		#region CONSTRUCTORS

		/// <summary>
		/// Only stores the path. The file is opened lazily by the first read.
		/// </summary>
		public SaveAndLoad(string filepath)
		{
			Filepath = filepath;
		}

		/// <summary>
		/// Lets the temp-file deletion and wrapper disposal run even when Dispose was not called.
		/// Dispose suppresses this finalizer once it has run.
		/// </summary>
		~SaveAndLoad()
		{
			Dispose();
		}

		#endregion CONSTRUCTORS

		#region METHODS

		public Version ReadFileVersion()
		{
			if (OpenFile())
			{
				if (gufWrapper.ReadString("FormatVersion", out string version))
				{
					return new Version(version);
				}
				else if (gufWrapper.ReadString("Version", out string legacyVersion))
				{
					return new Version(legacyVersion); // Legacy "Version". Fall back for non normed versions
				}
			}
			return new Version(0, 0, 0, 0);
		}

		/// <summary>
		/// Opens the file once and caches the result in isFileOpen. For a compressed path it first
		/// extracts the single archive entry to a temp file and opens that instead, remembering the
		/// temp path so it can be deleted later.
		/// </summary>
		private bool OpenFile()
		{
			if (isFileOpen)
			{
				return true;
			}
			string usedPath = Filepath;

			// Removes a temp copy left by an earlier open before a new one is extracted.
			CleanUp();

			// Uncompress file
			if (Path.GetExtension(usedPath) == CompressedFileExtension)
			{
				// The temp name is a fresh temp path plus "_" plus the file name with its trailing
				// 'z' characters trimmed, so "scan.tiscz" becomes "<temp>_scan.tisc".
				var uncomporessedFileFileName = ApplicationPaths.CreateTempfilepath(null, null, null) + "_" + Path.GetFileName(usedPath).TrimEnd('z');
				UncompressFile(usedPath, uncomporessedFileFileName);
				usedPath = uncomporessedFileFileName;
				internalTempFilePath = usedPath;
			}

			// Checked after the extension test: with a null or empty path no extraction happens,
			// and the method reports failure here.
			if (string.IsNullOrEmpty(usedPath))
			{
				return false;
			}

			if (!isFileOpen)
			{
				isFileOpen = gufWrapper.OpenFile(usedPath);
			}
			return isFileOpen;
		}

		private void CleanUp()
		{
			if (!string.IsNullOrEmpty(internalTempFilePath))
			{
				try
				{
					File.Delete(internalTempFilePath);
					internalTempFilePath = null;
				}
				catch { }
			}
		}

		/// <summary>
		/// Extracts a single-entry zip archive to destFile and does nothing when either path is
		/// empty. An archive with more than one entry is rejected. The overload of ExtractToFile
		/// used here does not overwrite, so destFile must not exist yet.
		/// </summary>
		public static void UncompressFile(string sourceFile, string destFile)
		{
			if (string.IsNullOrEmpty(sourceFile) || string.IsNullOrEmpty(destFile))
			{
				return;
			}
			using var archiv = ZipFile.OpenRead(sourceFile);
			if (archiv.Entries.Count > 1)
			{
				throw new Exception("Archiv is not compatible");
			}

			foreach (var entry in archiv.Entries)
			{
				entry.ExtractToFile(destFile);
			}
		}

		/// <summary>
		/// Always writes this build's FILE_VERSION, not the version of the file that was loaded.
		/// </summary>
		private void WriteFileVersion()
		{
			gufWrapper.AddToFile("FormatVersion", FILE_VERSION.ToString());
		}

		/// <summary>
		/// Writes the whole project in a fixed order: header keys (format version, software name
		/// and version, language), project type and base fields, vehicle fields, pictures and
		/// tires, then the optional translation table. It then writes the file and, for a ".tiscz"
		/// path, wraps it in a zip. Any unsupported project or map type throws before anything is
		/// written to disk.
		/// </summary>
		public void SaveProject(IMapProject project, AdditionalSaveLoadInformation additionalInformation, System.Globalization.CultureInfo language)
		{
			if (project == null)
			{
				throw new NullReferenceException("No project to safe");
			}
			// The constructor path wins. The project's own FilePath is used only when no path was
			// given.
			string usedPath = Filepath;
			if (string.IsNullOrEmpty(usedPath) && !string.IsNullOrEmpty(project.FilePath))
			{
				usedPath = project.FilePath;
			}

			var directory = Path.GetDirectoryName(usedPath);
			if (!Directory.Exists(directory))
			{
				Directory.CreateDirectory(directory);
			}

			if (string.IsNullOrEmpty(usedPath))
			{
				throw new Exception("Safepath is not valid");
			}

			//test if the file is writeable (not locked etc.)
			using (File.Open(usedPath, FileMode.OpenOrCreate))
			{ }
			// The File.Open above throws here if the target is locked or not writable, before any
			// content is built. The existing file is then removed, so the new file is created from
			// scratch.
			File.Delete(usedPath);

			// Compression is chosen by the extension of the final target path, which is kept in
			// zipFile further down.
			bool compressFile = Path.GetExtension(usedPath) == CompressedFileExtension;

			WriteFileVersion();

			gufWrapper.AddToFile("SWName", ApplicationPaths.ApplicationName);
			// The stored software version is the ProductVersion of the running executable, not
			// FILE_VERSION.
			string swVersion = FileVersionInfo.GetVersionInfo(ApplicationPaths.GetApplicationExe()).ProductVersion;
			gufWrapper.AddToFile("SWVersion", swVersion);
			if (!TireScanVersion.Equals(new Version(0, 0, 0, 0)))
			{
				gufWrapper.AddToFile("TireScanVersion", TireScanVersion.ToString());
			}
			// Texts such as rating notes and inspection names are written in this culture, and its
			// name is stored with them.
			gufWrapper.AddToFile("LanguageSaved", language.Name);

			string classType;
			// The match is on the exact runtime type, so a subclass of one of these types is not
			// accepted and reaches the exception. The strings written here must match the ones
			// OpenProject checks.
			if (project.GetType() == typeof(PkwProject4W))
			{
				classType = "Vehicle4W";
			}
			else if (project.GetType() == typeof(SingleTireProject))
			{
				classType = "SingleTire";
			}
			else if (project.GetType() == typeof(LkwProject))
			{
				classType = "LkwProject";
			}
			else if (project.GetType() == typeof(CustomTireProject))
			{
				classType = "CustomProject";
			}
			else
			{
				throw new NotImplementedException($@"The project can not be saved. Vehicle type ""{project.GetType().Name}"" has not yet been implemented");
			}
			gufWrapper.AddToFile("ClassType", classType);
			gufWrapper.AddToFile("Uid", project.Uid);
			gufWrapper.AddToFile("Id", project.Id);

			// The format has a double colon before the seconds, so a time of 14:07:09 is stored as
			// "14:07::09". OpenProject parses this exact pattern. A project without a date stores
			// an empty string.
			gufWrapper.AddToFile("Date", project.Date.HasValue ? project.Date.Value.ToString("dd.MM.yyyy HH:mm::ss", invariantCulture) : "");
			gufWrapper.AddToFile("Comment", project.Comment);

			// Written under "CustomProperties2" only when there are properties and the serialized
			// text is not blank. The loader prefers this key over the legacy XML
			// "CustomProperties".
			if (project.CustomProperties.Count > 0)
			{
				var serializedProps = project.CustomProperties.Serialize();
				if (!string.IsNullOrWhiteSpace(serializedProps))
				{
					gufWrapper.AddToFile("CustomProperties2", serializedProps);
				}
			}

			if (project.MeasurementDevice != null && !project.MeasurementDevice.IsEmpty)
			{
				gufWrapper.AddToFile("MeasurementDevice", project.MeasurementDevice.SerializeObject());
			}

			// Vehicle fields, pictures and tires are written only for TireMapProject instances.
			// OpenProject rejects any other project type on load.
			if (project is TireMapProject vehicle)
			{
				gufWrapper.AddToFile("VIN", vehicle.VIN);
				gufWrapper.AddToFile("LicensePlate", vehicle.LicensePlate);
				gufWrapper.AddToFile("VehicleManufacturer", vehicle.VehicleManufacturer);
				gufWrapper.AddToFile("VehicleModel", vehicle.VehicleModel);
				gufWrapper.AddToFile("Mileage", vehicle.Mileage);

				if (vehicle.Rating != null)
				{
					WriteVehicleRating(vehicle.Rating, language);
				}
				// Rating parameters are always written. On load, a missing key becomes -1.
				gufWrapper.AddToFile("RatingParamMarginalDepth", vehicle.RatingParams.MarginalDepth);
				gufWrapper.AddToFile("RatingParamCriticalDepth", vehicle.RatingParams.CriticalDepth);
				gufWrapper.AddToFile("RatingParamMarginalShoulderDepth", vehicle.RatingParams.MarginalShoulderDepth);
				gufWrapper.AddToFile("RatingParamCriticalShoulderDepth", vehicle.RatingParams.CriticalShoulderDepth);

				// Pictures are numbered from 0 without gaps. The loader reads
				// "VehiclePicturesData#n" for increasing n and stops at the first missing index.
				TireScanPhoto[] pics = [.. vehicle.Pictures];
				for (int i = 0; i < pics.Length; i++)
				{
					// Each picture is re-encoded as JPEG through GetBytesFromImage, whatever its
					// original format.
					gufWrapper.AddToFile("VehiclePicturesData#" + i.ToString(), GetBytesFromImage(pics[i].Image, ImageFormat.Jpeg));
					gufWrapper.AddToFile("VehiclePicturesID#" + i.ToString(), pics[i].ImageID);
				}

				// TireCount is written before the tire maps below.
				gufWrapper.AddToFile("TireCount", vehicle.Count);

				// Save all Tires
				for (int i = 0; i < vehicle.Tires.Length; i++)
				{
					// The tire index is the key suffix of the whole tire, so keys read
					// "ClassType#0", "Data#0" and so on. The OCR result for this tire is the first
					// one whose SourceTire is this same tire object; with no additional
					// information it is null.
					var tire = vehicle.Tires[i];
					WriteMap(tire, i.ToString(), language, (TireOcrResult)additionalInformation?.OcrResults?.FirstOrDefault(ocr => ocr.SourceTire == tire));
				}
			}

			if (additionalInformation?.TranslationTableHandler != null &&
				additionalInformation.TranslationTableHandler.TranslationTable?.Rows.Count > 0)
			{
				// The table is written as ';'-separated CSV with CRLF line ends turned into LF.
				// OpenProject parses it back with ';' and uses it to translate stored texts.
				string csv = string.Empty;
				using (Utf8StringWriter sw = new())
				{
					additionalInformation.TranslationTableHandler.TranslationTable?.ToCSV(sw, ';');
					csv = sw.ToString().Replace("\r\n", "\n");
				}

				if (!string.IsNullOrWhiteSpace(csv))
				{
					gufWrapper.AddToFile("TranslationTable", csv);
				}
			}

			// For compression, the key file is first written to a temp path and then zipped to the
			// real target, whose path is kept here.
			string zipFile = usedPath;
			// Create temp „normal“ file
			if (compressFile)
			{
				usedPath = ApplicationPaths.CreateTempfilepath(null, null, null);
			}

			// SaveFile reports failure by returning false, which is turned into an exception so
			// callers cannot miss it.
			if (!gufWrapper.SaveFile(usedPath))
			{
				throw new Exception("Cannot write to file.");
			}

			if (compressFile)
			{
				// FileMode.Create replaces any existing archive at the target path.
				using (FileStream fileStream = new(zipFile, FileMode.Create))
				{
					using var archiv = new ZipArchive(fileStream, ZipArchiveMode.Create);
					// The entry is named after the temp file, not the project. The loader extracts
					// the single entry under its own name, so this name is never read back.
					archiv.CreateEntryFromFile(usedPath, Path.GetFileName(usedPath), CompressionLevel.Optimal);
				}

				File.Delete(usedPath);
			}
		}

		/// <summary>
		/// Writes one map under keys ending in "#" plus saveSuffix, in layers: class and size for
		/// every map, then raster data and pictures, tire position and geometry, tire details and
		/// OCR, and finally measure points and envelope step widths. A TireMap's tread segments are
		/// written by calling this method again with the segment suffix. A null map writes nothing.
		/// </summary>
		protected void WriteMap(IBaseMap map, string saveSuffix, System.Globalization.CultureInfo language, TireOcrResult ocrResult = null)
		{
			if (map == null)
			{
				return;
			}

			// The type string is matched on the exact runtime type. ReadBaseTireMap turns these
			// strings back into new map instances.
			string classType;
			if (map.GetType() == typeof(TireMap))
			{
				classType = "TireMap";
			}
			else if (map.GetType() == typeof(LkwTireMap))
			{
				classType = "LkwTireMap";
			}
			else if (map.GetType() == typeof(TireMapSegment))
			{
				classType = "TireMapSegment";
			}
			else
			{
				throw new NotImplementedException($@"One or more maps can not be saved. Map type ""{map.GetType().Name}"" has not yet been implemented");
			}
			gufWrapper.AddToFile("ClassType#" + saveSuffix, classType);
			gufWrapper.AddToFile("Width#" + saveSuffix, map.Width);
			gufWrapper.AddToFile("Height#" + saveSuffix, map.Height);
			if (!string.IsNullOrEmpty(map.Name))
			{
				gufWrapper.AddToFile("Name#" + saveSuffix, map.Name);
			}

			if (map.CustomProperties != null && map.CustomProperties.Count > 0)
			{
				var serializedProps = map.CustomProperties.Serialize();
				if (!string.IsNullOrWhiteSpace(serializedProps))
				{
					gufWrapper.AddToFile("MapCustomProperties#" + saveSuffix, serializedProps);
				}
			}

			// Any RasteredMap or subclass stores its status, scale factors, pictures and the value
			// array. ReadBaseTireMap reads "Data#" as a float array only when both factors are
			// above zero.
			if (typeof(RasteredMap).IsAssignableFrom(map.GetType()))
			{
				RasteredMap rmap = (RasteredMap)map;
				gufWrapper.AddToFile("MeasureStatus#" + saveSuffix, (int)rmap.MeasureStatus);
				gufWrapper.AddToFile("FactorX#" + saveSuffix, rmap.FactorX);
				gufWrapper.AddToFile("FactorY#" + saveSuffix, rmap.FactorY);

				TireScanPhoto[] pics = [.. rmap.Pictures];
				for (int i = 0; i < pics.Length; i++)
				{
					// Each picture writes ID, UID and JPEG data under "#suffix#index". The loader
					// stops at the first index without PictureData.
					if (pics[i] is TireScanPhoto photo)
					{
						gufWrapper.AddToFile("PictureID#" + saveSuffix + "#" + i.ToString(), photo.ImageID);
						gufWrapper.AddToFile("PictureUID#" + saveSuffix + "#" + i.ToString(), photo.ImageUID);
						gufWrapper.AddToFile("PictureData#" + saveSuffix + "#" + i.ToString(), GetBytesFromImage(photo.Image, ImageFormat.Jpeg));

						var additionalOptions = photo.AddtionalOptions;
						if (additionalOptions.Count > 0)
						{
							// Extra picture options are stored as JSON only when there are any.
							// The loader deserializes them as a string-to-string dictionary.
							gufWrapper.AddToFile("PictureOptions#" + saveSuffix + "#" + i.ToString(), System.Text.Json.JsonSerializer.Serialize(additionalOptions));
						}
					}
				}

				gufWrapper.AddToFile("Data#" + saveSuffix, rmap.Values);
			}

			if (map is BaseTireMap bmap)
			{
				TirePosition tirePos = bmap.GetLocation();
				// Writes either the axle keys or the spare flag; see WriteTirePosition.
				WriteTirePosition(tirePos, saveSuffix);
				// Unknown is not written. On load, a missing or zero value is replaced by a
				// default derived from the side.
				if (bmap.InnerOuterPosition != EInnerOuterPos.Unknown)
				{
					gufWrapper.AddToFile("InnerOuterPosition#" + saveSuffix, (int)bmap.InnerOuterPosition);
				}
				if (!bmap.Radius.IsEmpty)
				{
					// The center is stored as "x,y" in invariant culture, for example "120.5,98".
					// The loader applies the radius only when this key is present too.
					gufWrapper.AddToFile("Radius#" + saveSuffix, bmap.Radius.Value);
					gufWrapper.AddToFile("CenterPoint#" + saveSuffix, bmap.Radius.CenterPoint.X.ToString(invariantCulture) + "," + bmap.Radius.CenterPoint.Y.ToString(invariantCulture));
				}

				if (bmap.RunningTreadArea.IsValid)
				{
					// The four corners are stored in the order top-left, top-right, bottom-right,
					// bottom-left as "x,y" pairs separated by ';', for example
					// "0,0;100,0;100,50;0,50". The loader needs at least four pairs of integers.
					string runningTreadAreaStr = bmap.RunningTreadArea.TopLeft.X.ToString(invariantCulture) + "," + bmap.RunningTreadArea.TopLeft.Y.ToString(invariantCulture) + ";";
					runningTreadAreaStr += bmap.RunningTreadArea.TopRight.X.ToString(invariantCulture) + "," + bmap.RunningTreadArea.TopRight.Y.ToString(invariantCulture) + ";";
					runningTreadAreaStr += bmap.RunningTreadArea.BottomRight.X.ToString(invariantCulture) + "," + bmap.RunningTreadArea.BottomRight.Y.ToString(invariantCulture) + ";";
					runningTreadAreaStr += bmap.RunningTreadArea.BottomLeft.X.ToString(invariantCulture) + "," + bmap.RunningTreadArea.BottomLeft.Y.ToString(invariantCulture);

					gufWrapper.AddToFile("RunningTreadAreaIdx#" + saveSuffix, runningTreadAreaStr);
				}

				WriteTireRating(bmap, saveSuffix, language);
			}

			// Most tire details are written only when set (non-empty, not Unknown, not NaN), so a
			// missing key on load leaves the map's default. Several key names differ from the
			// property names: TireBrand holds Manufacturer, DesignCode holds Model and RimSize
			// holds RimDesignation.
			if (map is TireMap tmap)
			{
				if (!string.IsNullOrEmpty(tmap.ArticleId))
				{
					gufWrapper.AddToFile("ArticleID#" + saveSuffix, tmap.ArticleId);
				}
				if (!string.IsNullOrEmpty(tmap.TireSize))
				{
					gufWrapper.AddToFile("TireSize#" + saveSuffix, tmap.TireSize);
				}
				if (!string.IsNullOrEmpty(tmap.Manufacturer))
				{
					gufWrapper.AddToFile("TireBrand#" + saveSuffix, tmap.Manufacturer);
				}
				if (!string.IsNullOrEmpty(tmap.Model))
				{
					gufWrapper.AddToFile("DesignCode#" + saveSuffix, tmap.Model);
				}
				if (tmap.Season != ETireSeasons.Unknown)
				{
					gufWrapper.AddToFile("Season#" + saveSuffix, (int)tmap.Season);
				}
				if (!string.IsNullOrEmpty(tmap.Dot))
				{
					gufWrapper.AddToFile("Dot#" + saveSuffix, tmap.Dot);
				}
				if (!string.IsNullOrEmpty(tmap.SpeedIndex))
				{
					gufWrapper.AddToFile("SpeedIndex#" + saveSuffix, tmap.SpeedIndex);
				}
				if (!string.IsNullOrEmpty(tmap.LoadIndex))
				{
					gufWrapper.AddToFile("LoadIndex#" + saveSuffix, tmap.LoadIndex);
				}
				if (!string.IsNullOrEmpty(tmap.RdksId))
				{
					gufWrapper.AddToFile("RdksId#" + saveSuffix, tmap.RdksId);
				}
				if (tmap.RdksStatus != ERdksStatus.Unknown)
				{
					gufWrapper.AddToFile("RdksStatus#" + saveSuffix, (int)tmap.RdksStatus);
				}
				if (!float.IsNaN(tmap.Pressure))
				{
					gufWrapper.AddToFile("Pressure#" + saveSuffix, tmap.Pressure);
				}
				if (!string.IsNullOrEmpty(tmap.RimDesignation))
				{
					gufWrapper.AddToFile("RimSize#" + saveSuffix, tmap.RimDesignation);
				}
				if (!string.IsNullOrEmpty(tmap.Comment))
				{
					gufWrapper.AddToFile("Comment#" + saveSuffix, tmap.Comment);
				}
				// Always written, even when zero. The loader reads exactly this many segment maps.
				gufWrapper.AddToFile("TreadSegmentsCount#" + saveSuffix, tmap.TreadSegments.Length);
				if (tmap.HasRunFlat)
				{
					// Boolean flags are written as 1 only when true. The loader treats any value
					// above zero as true and a missing key as unchanged.
					gufWrapper.AddToFile("HasRunFlat#" + saveSuffix, 1);
				}
				if (tmap.HasSealInside)
				{
					gufWrapper.AddToFile("HasSealInside#" + saveSuffix, 1);
				}
				if (tmap.HasStuds)
				{
					gufWrapper.AddToFile("HasStuds#" + saveSuffix, 1);
				}
				if (tmap.HasNoiseCancelling)
				{
					gufWrapper.AddToFile("HasNoiseCancelling#" + saveSuffix, 1);
				}
				if (!string.IsNullOrEmpty(tmap.AdditionalLabels))
				{
					gufWrapper.AddToFile("AdditionalLabels#" + saveSuffix, tmap.AdditionalLabels);
				}
				if (tmap.RimType != ERimType.Unknown)
				{
					gufWrapper.AddToFile("RimType#" + saveSuffix, (int)tmap.RimType);
				}

				if (tmap.OriginalEquipmentLabels.Length > 0)
				{
					// Labels are joined with ','. The loader splits on ',', trims each label and
					// drops empty ones.
					gufWrapper.AddToFile("OriginalEquipmentLabel#" + saveSuffix, string.Join(',', tmap.OriginalEquipmentLabels));
				}

				if (ocrResult is not null)
				{
					try
					{
						ocrResult.ResultPhoto?.CreateQualityCodec(ImageFormat.Jpeg, 80);
						// The source photo is stored as its index in this map's picture list,
						// found by reference equality of the image, or -1 when there is no match.
						// The loader restores the photo by that index.
						string ocrResultXml = new OcrResultSaveObj
						{
							Result = ocrResult,
							SourcePhotoIndex = tmap.Pictures?.ToList()?.FindIndex(pic => pic.Image == ocrResult.SourcePhoto) ?? -1
						}.SerializeObject();
						gufWrapper.AddToFile($"OcrResult#{saveSuffix}", ocrResultXml);
						gufWrapper.AddToFile($"OcrResultPhoto#{saveSuffix}", GetBytesFromImage(ocrResult.ResultPhoto, ImageFormat.Jpeg));
					}
					catch (Exception ex)
					{
						Logger.Log(ex, $"Failed to save OCR result.", ELogType.Error);
					}
				}

				// Save TreadSegments
				for (int i = 0; i < tmap.TreadSegments.Length; i++)
				{
					// Segments get the parent suffix plus SEGMENT_SUFFIX plus their index, and are
					// saved without an OCR result.
					TireMapSegment itm = tmap.TreadSegments[i];
					WriteMap(itm, saveSuffix + SEGMENT_SUFFIX + i.ToString(), language);
				}
			}

			// An empty string is returned when the map has no measure points, so the key is left
			// out.
			string measurePoints = GetMeasurePointsContent(map);
			if (!string.IsNullOrEmpty(measurePoints))
			{
				gufWrapper.AddToFile("MeasurePoints#" + saveSuffix, measurePoints);
			}

			// Save envelops
			if (typeof(IEnvelope).IsAssignableFrom(map.GetType()))
			{
				// Any map that implements IEnvelope stores its axial and radial step widths.
				gufWrapper.AddToFile("EnvStepWidthAxial#" + saveSuffix, ((IEnvelope)map).EnvStepWidthAxial);
				gufWrapper.AddToFile("EnvStepWidthRadial#" + saveSuffix, ((IEnvelope)map).EnvStepWidthRadial);
			}
		}

		public ProjectInfo OpenProject()
		{
			return OpenProject(Filepath);
		}

		/// <returns> returns null if the user aborted the action</returns>
		private ProjectInfo OpenProject(string filepath)
		{
			IMapProject project = null;
			AdditionalSaveLoadInformation info = new();
			if (string.IsNullOrEmpty(filepath))
			{
				throw new Exception("Filepath not defined");
			}

			if (!OpenFile())
			{
				throw new Exception("File could not be opened.");
			}

			// Must be set before ReadAllTireMaps runs, because ReadMeasurePoints reads it for each
			// map.
			currentFileVersion = ReadFileVersion();

			var fileVersion = currentFileVersion;
			var swVersion = FILE_VERSION;
			if (fileVersion.Major == 0 && fileVersion.Minor == 0 && fileVersion.Revision == 0 && fileVersion.Build == 0)
			{
				throw new Exception($"{Properties.ErrorStrings.INVALID_GUF_FORMAT}");
			}
			else if (fileVersion.Major > swVersion.Major)
			{
				var e = new UserDecisionEventArgs($"{string.Format(Properties.ErrorStrings.NEWER_MAJOR_FILE_VERSION, fileVersion.ToString(2), swVersion.ToString(2))} {Properties.Strings.OpenAnywayQuestion}", EQLevel.Warning, EAllDecisions.OkCancel);
				MessageOccurred?.Invoke(this, e);
				if (e.Decision == EDecisions.Cancel)
				{
					return null;
				}
			}
			else if (fileVersion.Major == swVersion.Major && fileVersion.Minor > swVersion.Minor)
			{
				UserDecisionEventArgs args = new($"{string.Format(Properties.ErrorStrings.NEWER_MINOR_FILE_VERSION, fileVersion.ToString(2), swVersion.ToString(2))} {Properties.Strings.OpenAnywayQuestion}", EQLevel.Warning, EAllDecisions.OkCancel);
				MessageOccurred?.Invoke(this, args);
				if (args.Decision == EDecisions.Cancel)
				{
					return null;
				}
			}

			// When the file has no table, an empty handler is kept, so a non-null translator is
			// still passed to every TranslateIfNecessary call.
			TranslationTableHandler fileTranslator = new("Empty TISC Translation");
			if (gufWrapper.ReadString("TranslationTable", out string csv) && !string.IsNullOrWhiteSpace(csv))
			{
				using var stringReader = new StringReader(System.Text.Encoding.UTF8.GetString(System.Text.Encoding.UTF8.GetBytes(csv)));
				fileTranslator = new("TISC Translation", DataTableExtensions.FromCSV(stringReader, ';'));
				info.TranslationTableHandler = fileTranslator;
			}


			// Without "ClassType" the file is not treated as a project at all.
			if (!gufWrapper.ReadString("ClassType", out string classType))
			{
				throw new InvalidDataException($"Can not open {filepath}. The file has no project format.");
			}

			if (classType == "Vehicle4W")
			{
				project = new PkwProject4W();
			}
			else if (classType == "SingleTire")
			{
				project = new SingleTireProject();
			}
			else if (classType == "LkwProject")
			{
				project = new LkwProject();
			}
			else if (classType == "CustomProject")
			{
				project = new CustomTireProject();
			}
			// Former saved TirescanProject4W
			else if (classType == "HDP.Data.TireMapProject" || classType == "Tirescan.Data.TireMapProject")
			{
				if (gufWrapper.ReadInt32("TireCount", out int tireCount))
				{
					if (tireCount == 4)
					{
						project = new PkwProject4W();
					}
					else if (tireCount == 1)
					{
						project = new SingleTireProject();
					}
				}
			}
			if (project == null)
			{
				throw new InvalidDataException($"{string.Format(Properties.ErrorStrings.FAILED_TO_OPEN_FILE_X, Path.GetFileName(filepath))}" +
						$"\n{Properties.ErrorStrings.INCOMPATIBLE_PROJECT_FORMAT}");
			}

			project.FilePath = filepath;

			if (gufWrapper.ReadString("Uid", out string uid))
			{
				project.Uid = uid;
			}
			if (gufWrapper.ReadString("Id", out string id))
			{
				project.Id = id;
			}

			// The date is parsed with the save pattern first, then with the dotted variant. If
			// both fail, the error is logged and the project keeps no date.
			if (gufWrapper.ReadString("Date", out string dateStr))
			{
				if (DateTime.TryParseExact(dateStr, "dd.MM.yyyy HH:mm::ss", invariantCulture, System.Globalization.DateTimeStyles.None, out var date))
				{
					project.Date = date;
				}
				else if (DateTime.TryParseExact(dateStr, "dd.MM.yyyy HH.mm..ss", invariantCulture, System.Globalization.DateTimeStyles.None, out date)) // Wrong dot format written by an external plug-in
				{
					project.Date = date;
				}
				else
				{
					Logger.Log($"Failed to parse \"Date\". Wrong TISC format: {dateStr}", ELogType.Error);
				}
			}

			if (gufWrapper.ReadString("Comment", out string comment))
			{
				project.Comment = comment;
			}

			// The newer key is translated through the file's table before it is deserialized. Only
			// when it is absent is the legacy XML read: each element name is decoded with
			// XmlConvert.DecodeName and its text becomes a text property.
			if (gufWrapper.ReadString("CustomProperties2", out string str2))
			{
				str2 = TranslateIfNecessary(str2, fileTranslator);

				if (!string.IsNullOrEmpty(str2) && CustomPropertyCollection.TryDeserialize(str2, out CustomPropertyCollection props))
				{
					project.CustomProperties.AddRange(props);
				}
			}
			else if (gufWrapper.ReadString("CustomProperties", out string str))
			{
				var xml = XElement.Parse(str);
				foreach (var propXml in xml.Elements())
				{
					project.CustomProperties.Add(new CustomTextProperty(XmlConvert.DecodeName(propXml.Name.LocalName), propXml.Value));
				}
			}


			if (gufWrapper.ReadString("MeasurementDevice", out string deviceStr)
				&& !string.IsNullOrEmpty(deviceStr)
				&& deviceStr.TryDeserializeObject(out MeasurementDevice device))
			{
				project.MeasurementDevice = device;
			}

			if (project is TireMapProject vehicle)
			{
				if (gufWrapper.ReadString("VIN", out string vin))
				{
					vehicle.VIN = vin;
				}
				if (gufWrapper.ReadString("LicensePlate", out string license))
				{
					vehicle.LicensePlate = license;
				}
				// Mileage is read as text. A value that is not an integer is ignored.
				if (gufWrapper.ReadString("Mileage", out string mileage) && int.TryParse(mileage, out int mivalue))
				{
					vehicle.Mileage = mivalue;
				}

				// Located "Pictures" in project
				int photosReadIdx = 0;
				// Reads vehicle pictures at increasing indices until "VehiclePicturesData#n" is
				// missing. The ID key is optional. A null image is skipped, but the index still
				// advances. On an exception, Cancel or no decision aborts the whole load with
				// null, Ignore moves on to the next index, and any other answer retries the same
				// index.
				byte[] picByte = null;
				while (true)
				{
					try
					{
						gufWrapper.ReadString("VehiclePicturesID#" + photosReadIdx.ToString(), out string pictureId);
						if (!gufWrapper.ReadByteArray("VehiclePicturesData#" + photosReadIdx.ToString(), ref picByte))
						{
							break;
						}
						Bitmap image = GetImageFromByteArray(picByte);
						if (image != null)
						{
							var _ = Controller.Instance.CreateTireScanPhoto(image, pictureId);
							vehicle.Pictures.Add(_);
						}
						photosReadIdx++;
					}
					catch (Exception ex)
					{
						UserDecisionEventArgs args = new($"Failed to load vehicle image: {ex.Message}", EQLevel.Warning, EAllDecisions.CancelRetryIgnore);
						MessageOccurred?.Invoke(this, args);

						if (!args.Decided || args.Decision == EDecisions.Cancel)
						{
							return null;
						}
						else if (args.Decision == EDecisions.Ignore)
						{
							photosReadIdx++;
						}
						// Else: retry
					}
				}

				string oldVehicleDesignationStr = "";
				string rub = "";
				// Files older than 1.5 keep manufacturer and model in one "VehicleDesignation"
				// string: the first space-separated token becomes the manufacturer and the rest
				// the model. For example, "Brand Model X" gives "Brand" and "Model X".
				if (fileVersion.CompareTo(new Version(1, 5, 0, 0)) < 0)
				{
					if (gufWrapper.ReadString("VehicleDesignation", out string designation) && !string.IsNullOrEmpty(designation))
					{
						var tokens = designation.Split(" ");
						oldVehicleDesignationStr = tokens[0];
						if (tokens.Length > 1)
						{
							rub = string.Join(" ", tokens, 1, tokens.Length - 1);
						}
					}
				}
				else
				{
					gufWrapper.ReadString("VehicleManufacturer", out oldVehicleDesignationStr);
					gufWrapper.ReadString("VehicleModel", out rub);
				}
				vehicle.VehicleManufacturer = oldVehicleDesignationStr;
				vehicle.VehicleModel = rub;

				// ReadVehicleRating returns a default rating when the key is absent or empty.
				var rating = ReadVehicleRating();
				if (rating != null)
				{
					vehicle.Rating = rating;
				}

				// Each missing parameter becomes -1.0.
				TireRatingParams ratingParams = new()
				{
					MarginalDepth = gufWrapper.ReadFloat("RatingParamMarginalDepth", out float value) ? value : -1.0f,
					CriticalDepth = gufWrapper.ReadFloat("RatingParamCriticalDepth", out value) ? value : -1.0f,
					MarginalShoulderDepth = gufWrapper.ReadFloat("RatingParamMarginalShoulderDepth", out value) ? value : -1.0f,
					CriticalShoulderDepth = gufWrapper.ReadFloat("RatingParamCriticalShoulderDepth", out value) ? value : -1.0f,
				};
				vehicle.RatingParams = ratingParams;

				var tires = ReadAllTireMaps(fileTranslator);
				if (tires != null)
				{
					// A vehicle without a fixed tire layout is cleared first, so only the tires
					// from the file remain. A fixed layout keeps its slots and fills them through
					// AddTire.
					if (!vehicle.FixedTireLayout)
					{
						vehicle.Clear();
					}

					List<TireMapOcrResult> ocrResults = [];
					foreach (var item in tires)
					{
						// Tire maps go to their read position. Any other map is added through
						// AddMap. OCR results are collected for the caller in
						// AdditionalSaveLoadInformation.
						if (item.Value?.Map is BaseTireMap tm)
						{
							vehicle.AddTire(tm, item.Key);
						}
						else
						{
							vehicle.AddMap(item.Key, item.Value?.Map);
						}

						if (item.Value?.OcrResult is not null)
						{
							ocrResults.Add(item.Value.OcrResult);
						}
					}

					info.OcrResults = ocrResults.ToArray();
				}
			}
			else
			{
				throw new InvalidDataException($"Can not open {filepath}.\nThe file has an unknown project type.");
			}
			return new ProjectInfo(project, info);
		}

		/// <summary>
		/// Reads "TireCount" tires using the indices "0", "1", ... as suffixes. Entries whose map
		/// was skipped (unsupported type, cancelled pictures, rejected measure points) are dropped,
		/// so the result can be shorter than the count.
		/// </summary>
		private KeyValuePair<TirePosition, MapInfo>[] ReadAllTireMaps(TranslationTableHandler fileTranslator)
		{
			List<KeyValuePair<TirePosition, MapInfo>> tireMaps = [];

			gufWrapper.ReadInt32("TireCount", out int tireCount);
			for (int i = 0; i < tireCount; i++)
			{
				var itm = ReadBaseTireMap(i.ToString(), fileTranslator);
				if (itm.Value?.Map is BaseTireMap)
				{
					tireMaps.Add(itm);
				}
			}

			return [.. tireMaps];
		}

		/// <summary>
		/// Builds one map from the keys ending in "#" plus mapSuffix and returns it with its tire
		/// position and OCR result. When the map is skipped, it returns the default pair, whose
		/// MapInfo is null, so callers must use null-conditional access. The position is read
		/// first, and missing Axis or Side keys throw before the map type is even checked. For a
		/// TireMap, segments are read by calling this method again with the suffix mapSuffix + SEG#
		/// + index.
		/// </summary>
		private KeyValuePair<TirePosition, MapInfo> ReadBaseTireMap(string mapSuffix, TranslationTableHandler fileTranslator)
		{
			KeyValuePair<TirePosition, MapInfo> mapInfo = default;

			var tirePos = ReadTirePosition(mapSuffix);

			if (!gufWrapper.ReadString("ClassType#" + mapSuffix, out string classType))
			{
				throw new InvalidDataException("Can not open map file. No ClassType found.");
			}

			int width, height;
			if (!gufWrapper.ReadInt32("Width#" + mapSuffix, out width))
			{
				throw new Exception(@"Can not open map because property ""Width"" for tire " + mapSuffix + 1 + " is missing.");
			}
			if (!gufWrapper.ReadInt32("Height#" + mapSuffix, out height))
			{
				throw new Exception(@"Can not open map because property ""Height"" for tire " + mapSuffix + 1 + " is missing.");
			}

			// Missing scale factors become 0, which selects the legacy data path below.
			float factorX;
			if (!gufWrapper.ReadFloat("FactorX#" + mapSuffix, out factorX))
			{
				factorX = 0;
			}
			float factorY;
			if (!gufWrapper.ReadFloat("FactorY#" + mapSuffix, out factorY))
			{
				factorY = 0;
			}

			// Load measurement data
			float[] data = null;
			// The data array is read only when both dimensions are positive; otherwise it stays
			// null. Positive factors mean the current float-array layout.
			if (width > 0 && height > 0)
			{
				if (factorX > 0 && factorY > 0)
				{
					gufWrapper.ReadFloatArray("Data#" + mapSuffix, ref data);
				}
				else
				{
					// Legacy path: both factors are set to the fixed value 0.0875, the data key is
					// read as an array of 3D coordinates, and only each Z value is kept.
					factorX = factorY = 0.0875f;

					// Reading old Format
					if (gufWrapper.ReadCoordinateArray("Data#" + mapSuffix, out Coordinate3d[] cooList))
					{
						data = new float[cooList.Length];
						for (int i = 0; i < data.Length; i++)
						{
							data[i] = cooList[i].Z;
						}
					}
				}
			}

			RasteredMap map = null;
			// Type names are normalized: the legacy "HDP.Data.TireMap" becomes "TireMap", and any
			// dotted name is cut to its last segment, so "Tirescan.Data.LkwTireMap" becomes
			// "LkwTireMap".
			if (classType == "HDP.Data.TireMap")
			{
				classType = "TireMap";
			}
			if (classType.IndexOf('.') > -1)
			{
				classType = classType[(classType.LastIndexOf('.') + 1)..];
			}
			if (classType == "TireMap")
			{
				map = new TireMap();
				map.Set(width, height, factorX, factorY, data);
			}
			else if (classType == "LkwTireMap")
			{
				map = new LkwTireMap();
				map.Set(width, height, factorX, factorY, data);
			}
			else if (classType == "TireMapPart") // "TireMapPart" is implemented for Backward compatibility with "8.0.2 hf5" and older
			{
				// For this legacy type, No or no decision throws OperationCanceledException, which
				// is not caught in this class. Yes skips just this map.
				UserDecisionEventArgs args = new($"{Properties.ErrorStrings.FILE_HAS_UNSUPPORTED_SEGMENTS} {Properties.Strings.ContinueAnywayQ}", EQLevel.Warning, EAllDecisions.YesNo);
				MessageOccurred?.Invoke(this, args);
				if (!args.Decided || args.Decision == EDecisions.No)
				{
					throw new OperationCanceledException();
				}
				return mapInfo;
			}
			else if (classType == "TireMapSegment")
			{
				map = new TireMapSegment();
				map.Set(width, height, factorX, factorY, data);
			}
			else
			{
				// For an unknown type, either answer skips the map: No returns here, and any other
				// answer leaves the map null for the check below.
				UserDecisionEventArgs args = new($"{Properties.ErrorStrings.FILE_HAS_INCOMPATIBLE_MAP_TYPES} {Properties.Strings.ContinueAnywayQ}", EQLevel.Warning, EAllDecisions.YesNo);
				MessageOccurred?.Invoke(this, args);
				if (!args.Decided || args.Decision == EDecisions.No)
				{
					return mapInfo;
				}
			}

			if (map == null)
			{
				return mapInfo; // Not translatable or user decide to continue anyway
			}

			if (gufWrapper.ReadString("Name#" + mapSuffix, out string name))
			{
				map.Name = name;
			}

			// Backward compatibility. Without this flag all old project files will look wrong
			if (gufWrapper.ReadInt32("MeasureStatus#" + mapSuffix, out int measureStatus))
			{
				map.MeasureStatus = (EMeasurementStatus)measureStatus;
			}
			else
			{
				// Without a stored status, a map that holds data counts as measured, and an empty
				// map as simulated or unmeasured.
				map.MeasureStatus = map.Length > 0 ? EMeasurementStatus.Measured : EMeasurementStatus.SimulatedOrUnmeasured;
			}

			if (gufWrapper.ReadString("MapCustomProperties#" + mapSuffix, out string str))
			{
				str = TranslateIfNecessary(str, fileTranslator);
				// The stored text is translated through the file's table first, and the result
				// replaces the map's property collection.
				map.CustomProperties.Swap(CustomPropertyCollection.Deserialize(str));
			}

			// Reads pictures at increasing indices until "PictureData#suffix#n" is missing. ID,
			// UID and JSON options are optional, and options are copied onto the created photo. On
			// an exception, Cancel or no decision drops only this map, not the whole project,
			// Ignore moves to the next index, and any other answer retries the same index.
			int photoIdx = 0;
			byte[] picByte = null;
			while (true)
			{
				try
				{
					if (!gufWrapper.ReadByteArray($"PictureData#{mapSuffix}#{photoIdx}", ref picByte))
					{
						break;
					}
					_ = gufWrapper.ReadString("PictureID#" + mapSuffix + "#" + photoIdx, out string pictureId);
					_ = gufWrapper.ReadString("PictureUID#" + mapSuffix + "#" + photoIdx, out string pictureUid);
					_ = gufWrapper.ReadString("PictureOptions#" + mapSuffix + "#" + photoIdx, out string additionalOptionsStr);
					Bitmap image = GetImageFromByteArray(picByte);
					if (image != null)
					{
						Dictionary<string, string> additionalOptions = null;
						if (!string.IsNullOrEmpty(additionalOptionsStr))
						{
							additionalOptions = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(additionalOptionsStr);
						}
						var tsp = Controller.Instance.CreateTireScanPhoto(image, pictureId, pictureUid);

						if (additionalOptions is not null && additionalOptions.Count > 0)
						{
							foreach (var option in additionalOptions)
							{
								tsp.AddtionalOptions[option.Key] = option.Value;
							}
						}

						map.Pictures.Add(tsp);
						photoIdx++;
					}
				}
				catch (Exception ex)
				{
					UserDecisionEventArgs args = new($"Failed to load wheel image: {ex.Message}", EQLevel.Warning, EAllDecisions.CancelRetryIgnore);
					MessageOccurred?.Invoke(this, args);

					if (!args.Decided || args.Decision == EDecisions.Cancel)
					{
						return mapInfo;
					}
					else if (args.Decision == EDecisions.Ignore)
					{
						photoIdx++;
					}
					// Else: retry
				}
			}

			// A false result means the user chose not to continue after a measure point error, so
			// the map is dropped.
			if (!ReadMeasurePoints(map, mapSuffix))
			{
				return mapInfo;
			}

			float envStepWidthAxial;
			float envStepWidthRadial;
			if (typeof(IEnvelope).IsAssignableFrom(map.GetType()))
			{
				if (gufWrapper.ReadFloat("EnvStepWidthAxial#" + mapSuffix, out envStepWidthAxial))
				{
					((IEnvelope)map).EnvStepWidthAxial = envStepWidthAxial;
				}
				if (gufWrapper.ReadFloat("EnvStepWidthRadial#" + mapSuffix, out envStepWidthRadial))
				{
					((IEnvelope)map).EnvStepWidthRadial = envStepWidthRadial;
				}
			}

			var tireMap = map as BaseTireMap;
			if (tireMap != null)
			{
				// A stored value of zero counts as missing. Then a left-side tire becomes Outer,
				// and a right-side tire or any other side becomes Inner.
				if (gufWrapper.ReadInt32("InnerOuterPosition#" + mapSuffix, out int innerOuterPos) && innerOuterPos != 0)
				{
					tireMap.InnerOuterPosition = (EInnerOuterPos)innerOuterPos;
				}
				else
				{
					// Piecewise correction of the InnerOuterPostion, which should have been set as default on import
					if (tirePos.AxlePos == ESide.Left)
					{
						tireMap.InnerOuterPosition = EInnerOuterPos.Outer;
					}
					else if (tirePos.AxlePos == ESide.Right)
					{
						tireMap.InnerOuterPosition = EInnerOuterPos.Inner;
					}
					else
					{
						tireMap.InnerOuterPosition = EInnerOuterPos.Inner;
					}
				}
				// The radius is applied only when "CenterPoint" is present. A center that is not
				// exactly two invariant floats falls back to PointF.Empty, which is (0,0).
				if (gufWrapper.ReadFloat("Radius#" + mapSuffix, out float radius))
				{
					var centerPoint = PointF.Empty;
					if (gufWrapper.ReadString("CenterPoint#" + mapSuffix, out string centerPointStr))
					{
						var tokens = centerPointStr.Split(',');
						if (tokens.Length == 2 && float.TryParse(tokens[0], System.Globalization.NumberStyles.Float, invariantCulture, out float posX) &&
							float.TryParse(tokens[1], System.Globalization.NumberStyles.Float, invariantCulture, out float posY))
						{
							centerPoint = new PointF(posX, posY);
						}
						tireMap.Radius = new Radius(centerPoint, radius);
					}
				}
				// Pairs that are not two integers are skipped. The first four valid pairs become
				// the corners, in the stored order.
				if (gufWrapper.ReadString("RunningTreadAreaIdx#" + mapSuffix, out string areaStr) && !string.IsNullOrWhiteSpace(areaStr))
				{
					var pointStr = areaStr.Split(';');
					List<Point> planeFrameCorners = [];
					foreach (var ps in pointStr)
					{
						var tokens = ps.Split(',');
						if (tokens.Length >= 2 && int.TryParse(tokens[0], invariantCulture, out int topLeftX) && int.TryParse(tokens[1], invariantCulture, out int topLeftY))
						{
							planeFrameCorners.Add(new Point(topLeftX, topLeftY));
						}
					}

					if (planeFrameCorners.Count >= 4)
					{
						var area = new Tetragon(planeFrameCorners[0], planeFrameCorners[1], planeFrameCorners[2], planeFrameCorners[3]);
						tireMap.RunningTreadArea = area;
					}
				}

				// Fills the tire's existing Rating object from "Rating#suffix".
				ReadTireRating(tireMap, mapSuffix, fileTranslator);
			}

			MapInfo info = new();
			var xTireMap = map as TireMap;
			if (xTireMap != null)
			{
				if (gufWrapper.ReadString("ArticleID#" + mapSuffix, out string articleId))
				{
					xTireMap.ArticleId = articleId;
				}
				if (gufWrapper.ReadString("DesignCode#" + mapSuffix, out string model))
				{
					xTireMap.Model = model;
				}
				if (gufWrapper.ReadString("Comment#" + mapSuffix, out string comment))
				{
					xTireMap.Comment = comment;
				}
				if (gufWrapper.ReadString("TireSize#" + mapSuffix, out string tireSize))
				{
					xTireMap.TireSize = tireSize;
				}
				if (gufWrapper.ReadString("TireBrand#" + mapSuffix, out string manufacturer))
				{
					xTireMap.Manufacturer = manufacturer;
				}
				if (gufWrapper.ReadInt32("Season#" + mapSuffix, out int season))
				{
					xTireMap.Season = (ETireSeasons)season;
				}
				if (gufWrapper.ReadString("Dot#" + mapSuffix, out string dot))
				{
					xTireMap.Dot = dot;
				}
				if (gufWrapper.ReadString("SpeedIndex#" + mapSuffix, out string speedIndex))
				{
					xTireMap.SpeedIndex = speedIndex;
				}
				if (gufWrapper.ReadString("LoadIndex#" + mapSuffix, out string loadIndex))
				{
					xTireMap.LoadIndex = loadIndex;
				}
				if (gufWrapper.ReadString("RdksId#" + mapSuffix, out string rdksId))
				{
					xTireMap.RdksId = rdksId;
				}
				if (gufWrapper.ReadInt32("RdksStatus#" + mapSuffix, out int rdksStatus))
				{
					xTireMap.RdksStatus = (ERdksStatus)rdksStatus;
				}
				if (gufWrapper.ReadFloat("Pressure#" + mapSuffix, out float pressure))
				{
					xTireMap.Pressure = pressure;
				}
				if (gufWrapper.ReadString("RimSize#" + mapSuffix, out string rimSize))
				{
					xTireMap.RimDesignation = rimSize;
				}
				// Legacy twin values are appended with '/': LoadIndex "121" and twin "118" give
				// "121/118".
				if (gufWrapper.ReadString("LoadIndexTwin#" + mapSuffix, out string loadIndexTwin) && !string.IsNullOrEmpty(loadIndexTwin))
				{
					xTireMap.LoadIndex += '/' + loadIndexTwin;
				}
				if (gufWrapper.ReadString("SpeedIndexTwin#" + mapSuffix, out string speedIndexTwin) && !string.IsNullOrEmpty(speedIndexTwin))
				{
					xTireMap.SpeedIndex += '/' + speedIndexTwin;
				}
				// Segments are read in order and each result is handed to AddTireSegment. A
				// skipped segment passes null.
				if (gufWrapper.ReadInt32("TreadSegmentsCount#" + mapSuffix, out int treadSegmentsCount))
				{
					if (treadSegmentsCount > 0)
					{
						for (int i = 0; i < treadSegmentsCount; i++)
						{
							var itm = ReadBaseTireMap($"{mapSuffix}{SEGMENT_SUFFIX}{i}", fileTranslator);
							xTireMap.AddTireSegment(itm.Value?.Map as TireMapSegment);
						}
					}
				}
				if (gufWrapper.ReadInt32("HasRunFlat#" + mapSuffix, out int hasRunFlat))
				{
					xTireMap.HasRunFlat = hasRunFlat > 0;
				}
				if (gufWrapper.ReadInt32("HasSealInside#" + mapSuffix, out int hasSealInside))
				{
					xTireMap.HasSealInside = hasSealInside > 0;
				}
				if (gufWrapper.ReadInt32("HasStuds#" + mapSuffix, out int hasStuds))
				{
					xTireMap.HasStuds = hasStuds > 0;
				}
				if (gufWrapper.ReadInt32("HasNoiseCancelling#" + mapSuffix, out int hasNoiseCancelling))
				{
					xTireMap.HasNoiseCancelling = hasNoiseCancelling > 0;
				}
				if (gufWrapper.ReadString("OriginalEquipmentLabel#" + mapSuffix, out string orgEquipment) && !string.IsNullOrWhiteSpace(orgEquipment))
				{
					// For example, " A, ,B " gives ["A", "B"].
					xTireMap.OriginalEquipmentLabels = orgEquipment.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(label => label.Trim()).Where(label => label.Length > 0).ToArray();
				}
				if (gufWrapper.ReadString("AdditionalLabels#" + mapSuffix, out string additionalLabels))
				{
					xTireMap.AdditionalLabels = additionalLabels;
				}
				if (gufWrapper.ReadInt32("RimType#" + mapSuffix, out int rimType))
				{
					xTireMap.RimType = (ERimType)rimType;
				}

				// Ocr Result
				if (gufWrapper.ReadString($"OcrResult#{mapSuffix}", out string ocrResultXml))
				{
					// Any failure while restoring the OCR result is logged and the map is kept
					// without it.
					try
					{
						// Only a stored result of type TireOcrResult is restored. The result photo
						// is optional and stays null when its key is absent.
						if (ocrResultXml.DeserializeObject<OcrResultSaveObj>() is { Result: TireOcrResult result } saveObj)
						{
							Image resultPhoto = null;
							byte[] resultPhotoBytes = null;
							if (gufWrapper.ReadByteArray($"OcrResultPhoto#{mapSuffix}", ref resultPhotoBytes))
							{
								resultPhoto = GetImageFromByteArray(resultPhotoBytes);
							}
							result.ResultPhoto = resultPhoto;
							// The pictures of this map were loaded above, so the stored index
							// points into the same list it was taken from at save time. An index
							// of -1 or out of range leaves the source photo unset.
							if (saveObj.SourcePhotoIndex > -1 && saveObj.SourcePhotoIndex < xTireMap.Pictures.Count)
							{
								result.SourcePhoto = xTireMap.Pictures[saveObj.SourcePhotoIndex].Image;
							}

							// A feature label of type Season is moved out of Features into
							// result.Season and retyped as TireScanSeason. Its text comes from the
							// map's season: AllSeason gives "AllSeason", any other season gives
							// "Winter". A season label that is still empty is then set to
							// "Summer".
							if (result.Features != null) // Has Features?
							{
								// Fix special case tirescan season label was saved as feature label
								if (result.Features.FirstOrDefault(feature => feature.Type == EOcrLabelType.Season) is OcrLabel seasonLbl)
								{
									List<OcrLabel> lbls = [.. result.Features];
									lbls.Remove(seasonLbl);
									result.Features = [.. lbls];
									seasonLbl.Type = EOcrLabelType.TireScanSeason;
									if (xTireMap.Season == ETireSeasons.AllSeason)
									{
										seasonLbl.OcrText = "AllSeason";
									}
									else
									{
										seasonLbl.OcrText = "Winter";
									}
									result.Season = seasonLbl;
								}
								if (string.IsNullOrEmpty(result.Season.OcrText))
								{
									result.Season.OcrText = "Summer";
								}
							}

							// Marked as already applied, so the loaded OCR values are the ones
							// already stored on the map.
							TireMapOcrResult tireResult = new(result)
							{
								AlreadyApplied = true,
								SourceTire = xTireMap
							};

							info.OcrResult = tireResult;
						}
					}
					catch (Exception ex)
					{
						Logger.Log(ex, $"Failed to read OCR result #{mapSuffix}.", ELogType.Error);
					}
				}
			}

			info.Map = map;
			return new KeyValuePair<TirePosition, MapInfo>(tirePos, info);
		}

		/// <summary>
		/// When "IsSpareTire" can be read, the tire is returned as a spare, whatever the stored
		/// value. Otherwise "Axis" and "Side" are required and throw when missing, "VehicleLoc"
		/// defaults to Unknown and "TwinType" to None.
		/// </summary>
		private TirePosition ReadTirePosition(string suffixId)
		{
			if (!gufWrapper.ReadInt32("IsSpareTire#" + suffixId, out int isIndexTire) && isIndexTire < 1)
			{
				if (!gufWrapper.ReadInt32("Axis#" + suffixId, out int axis))
				{
					throw new Exception("Failed to read axle of TireMap");
				}
				if (!gufWrapper.ReadInt32("VehicleLoc#" + suffixId, out int vehicleLoc))
				{
					vehicleLoc = (int)EVehicleSegment.Unknown;
				}
				EVehicleSegment vehicleSegment = (EVehicleSegment)vehicleLoc;
				if (!gufWrapper.ReadInt32("Side#" + suffixId, out int side))
				{
					throw new Exception("Failed to read axle position of TireMap");
				}
				// Backward Compatibility--- v1.5 changes enum values...
				if (ReadFileVersion() < new Version(1, 5))
				{
					// Files older than 1.5 used 3 for the right side. It is moved to the current
					// value 4 before the cast.
					if (side == 3)
					{
						side = 4; // (int)ESide.Right;
					}
				}

				// Backward Compatibility---
				ESide axlePos = (ESide)side;
				ETwinType twinType = ETwinType.None;
				if (gufWrapper.ReadInt32("TwinType#" + suffixId, out int twinTypeResult))
				{
					twinType = (ETwinType)twinTypeResult;
				}

				return new TirePosition(axis, axlePos, twinType, vehicleSegment);
			}

			return new TirePosition(true);
		}
		/// <summary>
		/// A regular tire always writes axle and side, and writes vehicle location and twin type
		/// only when they are known. A spare writes only "IsSpareTire", holding its axle number,
		/// which ReadTirePosition uses as a presence flag.
		/// </summary>
		private void WriteTirePosition(TirePosition tirePos, string saveSuffix)
		{
			if (!tirePos.IsSpareTire)
			{
				gufWrapper.AddToFile("Axis#" + saveSuffix, tirePos.Axle);
				gufWrapper.AddToFile("Side#" + saveSuffix, (int)tirePos.AxlePos);
				if (tirePos.VehicleLocation != EVehicleSegment.Unknown)
				{
					gufWrapper.AddToFile("VehicleLoc#" + saveSuffix, (int)tirePos.VehicleLocation);
				}
				if (tirePos.TwinTirePos != ETwinType.None)
				{
					gufWrapper.AddToFile("TwinType#" + saveSuffix, (int)tirePos.TwinTirePos);
				}
			}
			else
			{
				gufWrapper.AddToFile("IsSpareTire#" + saveSuffix, tirePos.Axle);
			}
		}

		/// <summary>
		/// Serializes the map's measure points as XML: a "MeasurePoints" root with one
		/// "MeasurePoint" element per supported point, whose "type" attribute names the class
		/// ReadMeasurePoints rebuilds. The first matching type test wins, so a class deriving from
		/// an earlier tested type is written as that earlier type. Unsupported types are left out.
		/// A map without points gives an empty string.
		/// </summary>
		private string GetMeasurePointsContent(IBaseMap map)
		{
			if (map == null)
			{
				return "";
			}

			XmlDocument doc = new();
			if (map.MeasurePoints.Count > 0)
			{
				XmlElement measureElement = doc.CreateElement("MeasurePoints");
				foreach (var imp in map.MeasurePoints)
				{
					XmlElement element = doc.CreateElement("MeasurePoint");

					if (imp is SectorsMeasurePoint)
					{
						element.SetAttribute("type", "SectorsMeasurePoint");
						SectorsMeasurePoint smp = (SectorsMeasurePoint)imp;

						XmlElement nameHolder = doc.CreateElement("Name");
						nameHolder.InnerText = smp.Name;
						element.AppendChild(nameHolder);
						// Parts are built as XElement and spliced into the XmlDocument through
						// fragments. DisableFormatting keeps whitespace nodes out of the stored
						// XML.
						var tosp = new XElement("SectorParams", new XElement("TreadOffset", smp.SectorParams.TreadOffset.ToString(invariantCulture)),
																new XElement("ShoulderOffset", smp.SectorParams.ShoulderOffset.ToString(invariantCulture)));
						XmlDocumentFragment tospFragment = doc.CreateDocumentFragment();
						tospFragment.InnerXml = tosp.ToString(SaveOptions.DisableFormatting);
						element.AppendChild(tospFragment);

						var dl = new XElement("DepthLineParams", new XElement(XElement.Parse("<Area>" + smp.DepthLineParams.Area.GetXml(invariantCulture) + "</Area>")),
																new XElement(XElement.Parse("<DepthsThreshold>" + smp.DepthLineParams.DepthsThreshold.GetXml(invariantCulture) + "</DepthsThreshold>")),
																new XElement("LaneWidth", smp.DepthLineParams.LaneWidth.ToString(invariantCulture)),
																new XElement("MinDepth", smp.DepthLineParams.MinDepth.ToString(invariantCulture)));

						XmlDocumentFragment dlFragment = doc.CreateDocumentFragment();
						dlFragment.InnerXml = dl.ToString(SaveOptions.DisableFormatting);
						element.AppendChild(dlFragment);

						var groove = new XElement("GrooveParams", new XElement("MinWidth", smp.GrooveParams.MinWidth.ToString(invariantCulture)),
																new XElement("MaxWidth", smp.GrooveParams.MaxWidth.ToString(invariantCulture)),
																new XElement("MinDepth", smp.GrooveParams.MinDepth.ToString(invariantCulture)),
																new XElement("MinDist", smp.GrooveParams.MinDist.ToString(invariantCulture)),
																new XElement("MinLength", smp.GrooveParams.MinLength.ToString(invariantCulture)));

						XmlDocumentFragment grooveFragment = doc.CreateDocumentFragment();
						grooveFragment.InnerXml = groove.ToString(SaveOptions.DisableFormatting);
						element.AppendChild(grooveFragment);

						XmlElement sectorsHolder = doc.CreateElement("Sectors");
						foreach (var sect in smp.Sectors)
						{
							// Each sector stores its type, Enabled flag, area, calc mode and
							// orientation, with enum values as integers. The loader needs
							// SectorType, Enabled, Area, Orientation and Result in every sector.
							var sector = new XElement("Sector", new XElement("SectorType", (int)sect.SectorType),
																new XElement("Enabled", sect.Enabled), //set in project in the customer overview and the ratings as active / inactive
																XElement.Parse("<Area>" + sect.AreaIdx.GetXml(invariantCulture) + "</Area>"),
																new XElement("CalcMode", (int)sect.CalcMode),
																new XElement("Orientation", (int)sect.Orientation));
							if (sect.Result != null)
							{
								var result = new XElement("Result", new XElement("CalcType", (int)sect.Result.CalcType),
																	new XElement("Value", sect.Result.ValueRaw.ToString(invariantCulture)),
																	new XElement("Offset", sect.Result.Offset.ToString(invariantCulture)),
																	new XElement("IsNotPlausible", sect.Result.IsNotPlausible));
								if (sect.Result is SectorGrooveResult gr)
								{
									result.Add(new XAttribute("type", "SectorGrooveResult"));
									if (gr.Groove != null)
									{
										result.Add(new XElement("Groove", new XElement("Depth", gr.Groove.Depth.ToString(invariantCulture)),
																		new XElement("Position", gr.Groove.Position.ToString(invariantCulture)),
																		new XElement("Width", gr.Groove.Width.ToString(invariantCulture))));
									}
								}
								else if (sect.Result is SectorAreaResult)
								{
									result.Add(new XAttribute("type", "SectorAreaResult"));
								}
								else if (sect.Result is SectorStriveResult ssr)
								{
									result.Add(new XAttribute("type", "SectorStriveResult"));
									result.Add(XElement.Parse("<AreaOfInterest>" + ssr.AreaOfInterest.GetXml(invariantCulture) + "</AreaOfInterest>"));
								}
								else
								{
									// A result of an unknown type skips the whole sector, not just
									// its Result element.
									Logger.Log("Cannot save unknown sector result type \"" + sect.Result.GetType().ToString() + "\"", ELogType.Warning);
									continue;
								}
								sector.Add(result);
							}
							// Each sector is appended by re-assigning the holder's InnerXml with
							// the new sector's text added to the end.
							sectorsHolder.InnerXml += sector.ToString(SaveOptions.DisableFormatting);
						}
						element.AppendChild(sectorsHolder);
					}
					else if (imp is MeasurePointPt2Pt)
					{
						element.SetAttribute("type", "MeasurePointPt2Pt");
						MeasurePointPt2Pt pp = (MeasurePointPt2Pt)imp;

						XmlElement nameHolder = doc.CreateElement("Name");
						nameHolder.InnerText = pp.Name;
						element.AppendChild(nameHolder);

						XmlElement point1 = doc.CreateElement("Point1");
						point1.InnerXml = pp.Point1.GetXml();
						element.AppendChild(point1);

						XmlElement point2 = doc.CreateElement("Point2");
						point2.InnerXml = pp.Point2.GetXml();
						element.AppendChild(point2);
					}
					else if (imp is MeasurePoint)
					{
						element.SetAttribute("type", "MeasurePoint");
						MeasurePoint mp = (MeasurePoint)imp;

						XmlElement nameHolder = doc.CreateElement("Name");
						nameHolder.InnerText = mp.Name;
						element.AppendChild(nameHolder);

						XmlElement pointHolder = doc.CreateElement("Point");
						pointHolder.InnerXml = mp.Point.GetXml();
						element.AppendChild(pointHolder);

						XmlElement resHolder = doc.CreateElement("Result");
						resHolder.InnerXml = mp.Result.GetXml();
						element.AppendChild(resHolder);
					}
					else if (imp is MeasurePointDepth)
					{
						element.SetAttribute("type", "MeasurePointDepth");
						MeasurePointDepth mp = (MeasurePointDepth)imp;

						XmlElement nameHolder = doc.CreateElement("Name");
						nameHolder.InnerText = mp.Name;
						element.AppendChild(nameHolder);

						XmlElement pointHolder = doc.CreateElement("Point");
						pointHolder.InnerXml = mp.Point.GetXml();
						element.AppendChild(pointHolder);
					}
					else if (imp is MeasureStampDepth)
					{
						element.SetAttribute("type", "MeasureStampDepth");
						MeasureStampDepth mp = (MeasureStampDepth)imp;

						XmlElement nameHolder = doc.CreateElement("Name");
						nameHolder.InnerText = mp.Name;
						element.AppendChild(nameHolder);

						XmlElement pointHolder = doc.CreateElement("Point");
						pointHolder.InnerXml = mp.Point.GetXml();
						element.AppendChild(pointHolder);

						XmlElement diameterHolder = doc.CreateElement("StampDiameter");
						diameterHolder.InnerText = mp.StampDiameter.ToString(invariantCulture);
						element.AppendChild(diameterHolder);
					}
					else
					{
						continue;
					}
					measureElement.AppendChild(element);
				}
				doc.AppendChild(measureElement);
			}
			return doc.OuterXml;
		}

		/// <summary>
		/// Rebuilds the measure points stored for a rastered map and returns true when there is
		/// nothing to read or reading succeeds. Any exception, such as a float.Parse on bad text,
		/// asks the user, and No or no decision returns false, so the caller drops the map. Within
		/// one SectorsMeasurePoint, one bad sector skips that whole point, but other points are
		/// still read.
		/// </summary>
		private bool ReadMeasurePoints(IBaseMap map, string suffixId)
		{
			// Reused as ref targets by TryParseIfDefined across all sectors, which is why they are
			// declared outside the loops.
			ETireSectors secType = default;
			EInnerOuterPos orientation = default;
			ECalcType calcResult = default;
			try
			{
				RasteredMap rasteredMap = map as RasteredMap;
				if (rasteredMap == null)
				{
					return true;
				}
				if (!gufWrapper.ReadString("MeasurePoints#" + suffixId, out string str))
				{
					return true;
				}

				var fileVersion = currentFileVersion;

				XmlDocument xdoc = new();
				xdoc.LoadXml(str);
				var measureList = xdoc.SelectNodes("MeasurePoints/MeasurePoint");
				if (measureList != null)
				{
					foreach (XmlNode mp in measureList)
					{
						// Measurement point itsself is broken
						if (mp.Attributes == null)
						{
							// Nodes without a "type" attribute are skipped without asking the
							// user.
							continue;
						}

						var typeAttr = mp.Attributes["type"];
						if (typeAttr == null)
						{
							continue;
						}

						IMeasure element = null;

						var typeText = typeAttr.InnerText;
						if (typeText == (nameof(SectorsMeasurePoint)))
						{
							if (map is not BaseTireMap bmap)
							{
								continue;
							}

							// Sectors measure points only exist on tire maps. Other maps skip
							// them.
							SectorsMeasurePoint ip = new(new TireTreadSectors(), bmap.InnerOuterPosition);
							element = ip;

							XmlNode nameNode = mp.SelectSingleNode("Name");
							if (nameNode != null)
							{
								ip.Name = nameNode.InnerText;
							}

							XmlNode sectorParamNode = mp.SelectSingleNode("SectorParams");
							if (sectorParamNode != null)
							{
								// Starts from default values, so a missing or unparseable offset
								// stays at zero.
								SectorParams sp = default;
								XElement sectorParamElement = XElement.Parse(sectorParamNode.OuterXml);
								XElement treadOffset = sectorParamElement.Element("TreadOffset");
								XElement shoulderOffset = sectorParamElement.Element("ShoulderOffset");
								if (treadOffset != null && float.TryParse(treadOffset.Value, System.Globalization.NumberStyles.Float, invariantCulture, out float to))
								{
									sp.TreadOffset = to;
								}
								if (shoulderOffset != null && float.TryParse(shoulderOffset.Value, System.Globalization.NumberStyles.Float, invariantCulture, out float so))
								{
									sp.ShoulderOffset = so;
								}

								ip.SectorParams = sp;
							}

							var dlpNode = mp.SelectSingleNode("DepthLineParams");
							if (dlpNode != null)
							{
								DepthLineParam dl = default;

								var areaNode = dlpNode.SelectSingleNode("Area");
								if (areaNode != null)
								{
									dl.Area = areaNode.OuterXml.GetRectangleFFromXml(invariantCulture);
								}
								var dthNode = dlpNode.SelectSingleNode("DepthsThreshold");
								if (dthNode != null)
								{
									dl.DepthsThreshold = dthNode.OuterXml.GetRangeFFromXml(invariantCulture);
								}
								var laneWidthNode = dlpNode.SelectSingleNode("LaneWidth");
								if (laneWidthNode != null)
								{
									dl.LaneWidth = float.Parse(laneWidthNode.InnerText, invariantCulture);
								}
								var minDepth = dlpNode.SelectSingleNode("MinDepth");
								if (minDepth != null)
								{
									dl.MinDepth = float.Parse(minDepth.InnerText, invariantCulture);
								}
								ip.DepthLineParams = dl;
							}

							var grooveParamNode = mp.SelectSingleNode("GrooveParams");
							if (grooveParamNode != null)
							{
								GrooveParams gp = default;
								var minWidth = grooveParamNode.SelectSingleNode("MinWidth");
								if (minWidth != null)
								{
									gp.MinWidth = float.Parse(minWidth.InnerText, invariantCulture);
								}
								var maxWidth = grooveParamNode.SelectSingleNode("MaxWidth");
								if (maxWidth != null)
								{
									gp.MaxWidth = float.Parse(maxWidth.InnerText, invariantCulture);
								}
								var minDepth = grooveParamNode.SelectSingleNode("MinDepth");
								if (minDepth != null)
								{
									gp.MinDepth = float.Parse(minDepth.InnerText, invariantCulture);
								}
								var minDist = grooveParamNode.SelectSingleNode("MinDist");
								if (minDist != null)
								{
									gp.MinDist = float.Parse(minDist.InnerText, invariantCulture);
								}
								var minLength = grooveParamNode.SelectSingleNode("MinLength");
								if (minLength != null)
								{
									gp.MinLength = float.Parse(minLength.InnerText, invariantCulture);
								}
								ip.GrooveParams = gp;
							}

							var sectors = mp.SelectNodes("Sectors/Sector");
							bool brokenMeasurePoint = false;
							if (sectors != null)
							{
								foreach (XmlNode sector in sectors)
								{
									var typeNode = sector.SelectSingleNode("SectorType");
									var enabledNode = sector.SelectSingleNode("Enabled");
									var areaNode = sector.SelectSingleNode("Area");
									var orientationNode = sector.SelectSingleNode("Orientation");
									var resNode = sector.SelectSingleNode("Result");
									// Any missing child, or an enum or value that does not parse,
									// marks the whole measure point as broken.
									if (typeNode == null || !typeNode.InnerXml.TryParseIfDefined(ref secType) ||
										enabledNode == null || !Boolean.TryParse(enabledNode.InnerText, out var enabled) ||
										areaNode == null || !areaNode.OuterXml.TryGetRectangleFromXml(out var area, invariantCulture) ||
										orientationNode == null || !orientationNode.InnerXml.TryParseIfDefined(ref orientation) ||
										resNode == null)
									{
										brokenMeasurePoint = true;
										break;
									}

									IMeasureResult res = null;
									if (resNode.Attributes != null)
									{
										var resTypeAttr = resNode.Attributes["type"];
										// Value and calc type are optional here, but each result
										// type below states which ones it needs. Offset and
										// IsNotPlausible fall back to 0 and false.
										float? value = null;
										var valueNode = resNode.SelectSingleNode("Value");
										if (Single.TryParse(valueNode?.InnerText, System.Globalization.NumberStyles.Float, invariantCulture, out float parsedValue))
										{
											value = parsedValue;
										}
										ECalcType? calcType = null;
										if (EnumExtensions.TryParseIfDefined(resNode.SelectSingleNode("CalcType")?.InnerXml, ref calcResult))
										{
											calcType = calcResult;
										}
										float offset = 0;
										Single.TryParse(resNode.SelectSingleNode("Offset")?.InnerText, System.Globalization.NumberStyles.Float, invariantCulture, out offset);
										bool isNotPlausible = false;
										Boolean.TryParse(resNode.SelectSingleNode("IsNotPlausible")?.InnerText, out isNotPlausible);

										switch (resTypeAttr?.InnerText)
										{
											case "SectorGrooveResult":
												var depthNode = resNode.SelectSingleNode("Groove/Depth");
												var posNode = resNode.SelectSingleNode("Groove/Position");
												var widthNode = resNode.SelectSingleNode("Groove/Width");
												if (!calcType.HasValue || depthNode == null || !float.TryParse(depthNode.InnerText, System.Globalization.NumberStyles.Float, invariantCulture, out float depth) ||
													posNode == null || !float.TryParse(posNode.InnerText, System.Globalization.NumberStyles.Float, invariantCulture, out float pos) ||
													widthNode == null || !float.TryParse(widthNode.InnerText, System.Globalization.NumberStyles.Float, invariantCulture, out float width))
												{
													brokenMeasurePoint = true;
													// This break only leaves the switch. The broken flag
													// is checked right after it.
													break;
												}
												Groove groove = new()
												{
													Depth = depth,
													Position = pos,
													Width = width
												};
												res = new SectorGrooveResult
												{
													Groove = groove
												};
												break;
											case "SectorAreaResult":
												if (!calcType.HasValue || !value.HasValue)
												{
													brokenMeasurePoint = true;
													break;
												}
												res = new SectorAreaResult();
												break;
											case "SectorStriveResult":
												var roiNode = resNode.SelectSingleNode("AreaOfInterest");
												if (!calcType.HasValue || !value.HasValue ||
													roiNode == null || !roiNode.OuterXml.TryGetRectangleFromXml(out var roi, invariantCulture))
												{
													brokenMeasurePoint = true;
													break;
												}
												res = new SectorStriveResult
												{
													AreaOfInterest = roi
												};
												break;
											default:
												brokenMeasurePoint = true;
												break;
										}
										// The shared value, calc type, offset and plausibility are
										// copied onto whichever result was created.
										if (res != null)
										{
											if (value.HasValue)
											{
												res.ValueRaw = value.Value;
											}
											if (calcType.HasValue)
											{
												res.CalcType = calcType.Value;
											}
											res.Offset = offset;
											res.IsNotPlausible = isNotPlausible;
										}
									}
									if (brokenMeasurePoint)
									{
										break;
									}

									TreadSector sect;
									// Each sector type maps to one fixed sector of the point. Any
									// other value marks the point broken.
									if (secType == ETireSectors.ShoulderInner)
									{
										sect = ip.Sectors.InnerShoulderSector;
									}
									else if (secType == ETireSectors.TreadInner)
									{
										sect = ip.Sectors.InnerTreadSector;
									}
									else if (secType == ETireSectors.TreadCenter)
									{
										sect = ip.Sectors.CenterTreadSector;
									}
									else if (secType == ETireSectors.TreadOuter)
									{
										sect = ip.Sectors.OuterTreadSector;
									}
									else if (secType == ETireSectors.ShoulderOuter)
									{
										sect = ip.Sectors.OuterShoulderSector;
									}
									else
									{
										brokenMeasurePoint = true;
										break;
									}

									sect.Enabled = enabled;
									sect.AreaIdx = area;
									sect.Orientation = orientation;
									sect.Result = res;
								}
							}

							if (brokenMeasurePoint)
							{
								continue;
							}
						}
						else if (typeText == "DepthZone" || typeText == "ShoulderDepthZone" || typeText == "BorderDepthZone")
						{
							//not supported anymore
						}
						else if (typeText == "MeasurePointPt2Pt")
						{
							MeasurePointPt2Pt pp = new();

							XmlNode nameNode = mp.SelectSingleNode("Name");
							var point1Node = mp.SelectSingleNode("Point1");
							var point2Node = mp.SelectSingleNode("Point2");

							if (nameNode != null)
							{
								pp.Name = nameNode.InnerText;
							}

							if (point1Node != null)
							{
								pp.Point1 = DataPoint.FromXml(point1Node.InnerXml);
							}

							if (point2Node != null)
							{
								pp.Point2 = DataPoint.FromXml(point2Node.InnerXml);
							}

							element = pp;
						}
						else if (typeText == "MeasurePoint")
						{
							MeasurePoint pp = new();

							XmlNode nameNode = mp.SelectSingleNode("Name");
							XmlNode pointNode = mp.SelectSingleNode("Point");
							XmlNode resultNode = mp.SelectSingleNode("Result");

							if (nameNode != null)
							{
								pp.Name = nameNode.InnerText;
							}

							if (pointNode != null)
							{
								pp.Point = DataPoint.FromXml(pointNode.InnerXml);
							}

							if (resultNode != null)
							{
								var res = SingleResult.FromXml(resultNode.InnerXml);
								pp.Result.CalcType = res.CalcType;
								pp.Result.Result = res.Result;
							}

							element = pp;
						}
						else if (typeText == "MeasurePointDepth")
						{
							MeasurePointDepth pp = new();

							XmlNode nameNode = mp.SelectSingleNode("Name");
							XmlNode pointNode = mp.SelectSingleNode("Point");

							if (nameNode != null)
							{
								pp.Name = nameNode.InnerText;
							}

							if (pointNode != null)
							{
								pp.Point = DataPoint.FromXml(pointNode.InnerXml);
							}

							element = pp;
						}
						else if (typeText == "MeasureStampDepth")
						{
							MeasureStampDepth pp = new();

							XmlNode nameNode = mp.SelectSingleNode("Name");
							XmlNode pointNode = mp.SelectSingleNode("Point");
							XmlNode stampNode = mp.SelectSingleNode("StampDiameter");

							if (nameNode != null)
							{
								pp.Name = nameNode.InnerText;
							}

							if (pointNode != null)
							{
								pp.Point = DataPoint.FromXml(pointNode.InnerXml);
							}

							if (stampNode != null)
							{
								pp.StampDiameter = float.Parse(stampNode.InnerText, invariantCulture);
							}

							element = pp;
						}

						// Legacy zone types and unknown type texts leave element null and add
						// nothing.
						if (element != null)
						{
							map.MeasurePoints.Add(element);
						}
					}
				}

				// Files older than 1.2 stored user measure points as raster positions. Each
				// point's X and Y are passed to GetCooAt and replaced by the returned X and Y,
				// keeping the pin type.
				if (fileVersion < new Version(1, 2))
				{
					// Switch points of measuring points
					foreach (var point in map.MeasurePoints)
					{
						if (typeof(IUserMeasure).IsAssignableFrom(point.GetType()))
						{
							List<DataPoint> newPoints = [];
							foreach (var p in point.GetPoints())
							{
								var c = rasteredMap.GetCooAt(p.X, p.Y); // Use old format
								newPoints.Add(new DataPoint(new PointF(c.X, c.Y), p.PinType));
							}

							point.SetPoints([.. newPoints]);
						}
					}
				}
			}
			catch (Exception e)
			{
				UserDecisionEventArgs args = new($"File has incompatible measurement points.\nError:\n" + e.Message + "\nContinue?", EQLevel.Warning, EAllDecisions.YesNo);
				MessageOccurred?.Invoke(this, args);
				if (!args.Decided || args.Decision == EDecisions.No)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Only a rating of type TireRating is written, as a "TireRating2" XML fragment under
		/// "Rating#suffix": enum levels as integers, depth values in invariant culture, sector
		/// ratings and visual inspections only when present. The method always returns true.
		/// </summary>
		private bool WriteTireRating(BaseTireMap tire, string saveSuffix, System.Globalization.CultureInfo language)
		{
			if (tire.Rating is not null && tire.Rating is TireRating rating)
			{
				using StringWriter stringWriter = new();
				XmlWriterSettings settings = new()
				{
					ConformanceLevel = ConformanceLevel.Fragment,
					OmitXmlDeclaration = true,
				};
				using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter, settings))
				{
					xmlWriter.WriteStartElement("TireRating2");
					xmlWriter.WriteElementString("GeneralRatingLevel", ((int)rating.GeneralRatingLevel).ToString());
					WriteTireRatingElement(xmlWriter, rating.DepthRating, "DepthRating", language);
					xmlWriter.WriteElementString("TreadDepthRatingLevel", ((int)rating.TreadDepthRatingLevel).ToString());
					xmlWriter.WriteElementString("TreadDepthValue", rating.TreadDepthValue.ToString(invariantCulture));
					xmlWriter.WriteElementString("ShoulderDepthRatingLevel", ((int)rating.ShoulderDepthRatingLevel).ToString());
					xmlWriter.WriteElementString("ShoulderDepthValue", rating.ShoulderDepthValue.ToString(invariantCulture));
					WriteTireRatingElement(xmlWriter, rating.WearRating, "WearPatternRating", language);
					xmlWriter.WriteElementString("IsRatingPlausible", (rating.IsRatingPlausible ? 1 : 0).ToString());
					if (rating.SectorRatings.Count > 0)
					{
						xmlWriter.WriteStartElement("SectorRatings");
						foreach (var sectRes in rating.SectorRatings)
						{
							xmlWriter.WriteStartElement("SectorRating");
							xmlWriter.WriteElementString("SectorType", ((int)sectRes.Key).ToString());
							xmlWriter.WriteElementString("Rating", ((int)sectRes.Value).ToString());
							xmlWriter.WriteEndElement();
						}
						xmlWriter.WriteEndElement();
					}
					var ordered = rating.GetOrderedVisualInspections();
					if (ordered.Any())
					{
						xmlWriter.WriteStartElement("VisualInspections");
						foreach (var insp in ordered)
						{
							WriteTireRatingElement(xmlWriter, insp, "Inspection", language);
						}
						xmlWriter.WriteEndElement();
					}
					xmlWriter.WriteEndElement();
				}
				gufWrapper.AddToFile("Rating#" + saveSuffix, stringWriter.ToString());
			}
			return true;
		}

		/// <summary>
		/// Writes one rating as an element named by the caller, with a "type" attribute that
		/// ReadTireRatingElement switches on. Texts are resolved in the save language. A null
		/// writer or rating, or an empty name, writes nothing. A rating of any other type throws,
		/// which stops the whole save.
		/// </summary>
		private void WriteTireRatingElement(XmlWriter writer, IRating rating, string name, System.Globalization.CultureInfo language)
		{
			if (writer == null || rating is null || string.IsNullOrEmpty(name))
			{
				return;
			}

			writer.WriteStartElement(name);
			string type;
			if (rating is ValueRating)
			{
				type = "ValueRating";
			}
			else if (rating is WearRating)
			{
				type = "WearRating";
			}
			else if (rating is VisualInspection)
			{
				type = "VisualRating";
			}
			else
			{
				throw new Exception("Rating type is not implemented");
			}
			writer.WriteAttributeString("type", type);
			switch (rating)
			{
				case ValueRating valueRating:
					writer.WriteElementString("Value", valueRating.Value.ToString(invariantCulture));
					break;
				case WearRating wearRating:
					writer.WriteElementString("Wear", ((int)wearRating.WearPattern).ToString());
					break;
				case VisualInspection visualInspection:
					writer.WriteElementString("Name", visualInspection.DisplayName?.GetText(language));
					writer.WriteElementString("InternID", visualInspection.InternID);
					break;
			}
			writer.WriteElementString("RatingLevel", ((int)rating.RatingLevel).ToString());
			// Written in lower case. bool.TryParse on load ignores case.
			writer.WriteElementString("Manually", rating.Manually.ToString().ToLower());

			if (rating.Note.HasInfoText)
			{
				writer.WriteElementString("InfoText", rating.Note.InfoText.GetText(language));
			}

			if (rating.Note.HasRecommendationText)
			{
				writer.WriteElementString("ReasonText", rating.Note.RecommendationText.GetText(language));
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Rebuilds one rating from its "type" attribute and returns null when the attribute is
		/// missing or unknown. Level, manual flag and note texts are common to all types, and every
		/// stored text is run through TranslateIfNecessary first.
		/// </summary>
		private IRating ReadTireRatingElement(XElement xml, TranslationTableHandler fileTranslator)
		{
			if (xml == null)
			{
				return null;
			}

			IRating rating;
			var typeAttr = xml.Attribute("type");
			if (typeAttr == null)
			{
				return null;
			}

			switch (typeAttr.Value)
			{
				case "ValueRating":
					var valueRating = new ValueRating();
					var valueEl = xml.Element("Value");
					if (valueEl != null && float.TryParse(valueEl.Value, System.Globalization.NumberStyles.Float, invariantCulture, out float value))
					{
						valueRating.Value = value;
					}
					rating = valueRating;
					break;
				case "WearRating":
					var wearRating = new WearRating();
					var wearEl = xml.Element("Wear");
					// Levels and wear patterns are stored as integers. Enum.TryParse also accepts
					// numeric strings, so "2" gives the member with value 2.
					if (wearEl != null && Enum.TryParse(wearEl.Value, out EWearPattern wear))
					{
						wearRating.WearPattern = wear;
					}
					rating = wearRating;
					break;
				case "VisualRating":
					var visual = new VisualInspection();
					string internId = null;
					var irniEl = xml.Element("InternID");
					if (irniEl != null && !string.IsNullOrEmpty(irniEl.Value))
					{
						internId = TranslateIfNecessary(irniEl.Value, fileTranslator);
					}
					var dnameEl = xml.Element("Name");
					if (dnameEl != null && !string.IsNullOrEmpty(dnameEl.Value))
					{
						visual.DisplayName = new FixText(TranslateIfNecessary(dnameEl.Value, fileTranslator));
					}
					// A blank InternID falls back to the display name. ReadTireRating drops
					// inspections that still end up without an InternID.
					visual.InternID = !string.IsNullOrWhiteSpace(internId) ? internId : (string)visual.DisplayName;
					rating = visual;
					break;
				default:
					return null;
			}

			var valueLvlEl = xml.Element("RatingLevel");
			if (valueLvlEl != null && Enum.TryParse(valueLvlEl.Value, out ERatingLevel valueLvl))
			{
				rating.RatingLevel = valueLvl;
			}
			var manuallyEl = xml.Element("Manually");
			if (manuallyEl != null && bool.TryParse(manuallyEl.Value, out bool manually))
			{
				rating.Manually = manually;
			}
			RatingNote note = new();
			var infoEl = xml.Element("InfoText");
			if (infoEl != null)
			{
				var infoText = TranslateIfNecessary(infoEl.Value, fileTranslator);
				if (!string.IsNullOrEmpty(infoText))
				{
					note.InfoText = new FixText(infoText);
				}
			}
			var reasonEl = xml.Element("ReasonText");
			if (reasonEl != null)
			{
				var reasonText = TranslateIfNecessary(reasonEl.Value, fileTranslator);
				if (!string.IsNullOrEmpty(reasonText))
				{
					note.RecommendationText = new FixText(reasonText);
				}
			}
			rating.Note = note;

			return rating;
		}

		/// <summary>
		/// Streams through the children of "TireRating2" and writes each known element into the
		/// tire's existing Rating object. The ReadOuterXml and ReadElementContentAs calls already
		/// move the reader past their element, so the loop only calls Read itself for unhandled or
		/// non-element nodes. A missing or empty key leaves the rating unchanged. The method always
		/// returns true.
		/// </summary>
		private bool ReadTireRating(BaseTireMap tire, string suffixId, TranslationTableHandler fileTranslator)
		{
			if (gufWrapper.ReadString("Rating#" + suffixId, out string content))
			{
				if (content.Length == 0)
				{
					return true;
				}

				using StringReader stringReader = new(content);
				XmlReaderSettings settings = new()
				{
					ConformanceLevel = ConformanceLevel.Document,
				};
				using XmlReader xmlReader = XmlReader.Create(stringReader, settings);
				// Positions the reader on "TireRating2" and steps to its first child.
				if (xmlReader.ReadToDescendant("TireRating2"))
				{
					xmlReader.Read();
					while (!xmlReader.EndOfFile())
					{
						if (xmlReader.NodeType == XmlNodeType.Element)
						{
							if (xmlReader.Name == "DepthRating")
							{
								var depthRating = ReadTireRatingElement(XElement.Parse(xmlReader.ReadOuterXml()), fileTranslator);
								if (depthRating is ValueRating)
								{
									tire.Rating.DepthRating = (ValueRating)depthRating;
								}
							}
							else if (xmlReader.Name == "TreadDepthRatingLevel")
							{
								tire.Rating.TreadDepthRatingLevel = (ERatingLevel)xmlReader.ReadElementContentAsInt();
							}
							else if (xmlReader.Name == "TreadDepthValue")
							{
								tire.Rating.TreadDepthValue = xmlReader.ReadElementContentAsFloat();
							}
							else if (xmlReader.Name == "ShoulderDepthRatingLevel")
							{
								tire.Rating.ShoulderDepthRatingLevel = (ERatingLevel)xmlReader.ReadElementContentAsInt();
							}
							else if (xmlReader.Name == "ShoulderDepthValue")
							{
								tire.Rating.ShoulderDepthValue = xmlReader.ReadElementContentAsFloat();
							}
							else if (xmlReader.Name == "WearPatternRating")
							{
								var wearRating = ReadTireRatingElement(XElement.Parse(xmlReader.ReadOuterXml()), fileTranslator);
								if (wearRating is WearRating)
								{
									tire.Rating.WearRating = (WearRating)wearRating;
								}
							}
							else if (xmlReader.Name == "IsRatingPlausible")
							{
								// Any nonzero integer reads as true, matching the 1 or 0 written
								// by WriteTireRating.
								tire.Rating.IsRatingPlausible = System.Convert.ToBoolean(xmlReader.ReadElementContentAsInt());
							}
							else if (xmlReader.Name == "VisualInspections")
							{
								var insps = XElement.Parse(xmlReader.ReadOuterXml()).Elements("Inspection");
								foreach (var insp in insps)
								{
									var internRating = ReadTireRatingElement(XElement.Parse(insp.ToString()), fileTranslator) as VisualInspection;
									if (internRating is not null && !string.IsNullOrEmpty(internRating.InternID))
									{
										tire.Rating.VisualInspections.Add(internRating);
									}
								}
							}
							else if (xmlReader.Name == "SectorRatings")
							{
								var sects = XElement.Parse(xmlReader.ReadOuterXml()).Elements("SectorRating");
								ETireSectors sect = default;
								ERatingLevel lvl = default;
								foreach (var sect_lvl in sects)
								{
									var xsect = sect_lvl.Element("SectorType");
									var xlvl = sect_lvl.Element("Rating");
									// A sector rating is added only when both the sector type and
									// the level are defined enum values.
									if (xsect != null && xsect.Value.TryParseIfDefined(ref sect) &&
										xlvl != null && xlvl.Value.TryParseIfDefined(ref lvl))
									{
										tire.Rating.SectorRatings.Add(sect, lvl);
									}
								}
							}
							else
							{
								xmlReader.Read(); // Skip unhandled xml element
							}
						}
						else
						{
							xmlReader.Read();
						}
					}
				}
				return true;
			}
			return true;
		}

		/// <summary>
		/// Always returns a VehicleRating. It keeps its defaults when the "VehicleRating" key is
		/// absent or empty. A level that is not a defined enum value becomes Unknown, empty notes
		/// are skipped, and the braking distance block is optional.
		/// </summary>
		private VehicleRating ReadVehicleRating()
		{
			var vr = new VehicleRating();
			if (gufWrapper.ReadString("VehicleRating", out string content))
			{
				if (string.IsNullOrEmpty(content))
				{
					return vr;
				}

				XmlDocument doc = new();
				doc.LoadXml(content);

				var levelNode = doc.SelectSingleNode("Rating/RatingLevel");
				ERatingLevel level = ERatingLevel.Unknown;
				if (levelNode != null)
				{
					levelNode.InnerText.TryParseIfDefined(ref level);
				}
				vr.RatingLevel = level;

				var notesNode = doc.SelectNodes("Rating/Notes/Note");
				if (notesNode != null)
				{
					foreach (XmlNode noteNode in notesNode)
					{
						if (!string.IsNullOrEmpty(noteNode.InnerText))
						{
							vr.AddNote(new FixText(noteNode.InnerText));
						}
					}
				}

				var brakingDistanceNode = doc.SelectSingleNode("Rating/BrakingDistance");
				if (brakingDistanceNode != null)
				{
					ERatingLevel bdLevel = default;
					var bdLevelNode = brakingDistanceNode.SelectSingleNode("RatingLevel");
					if (bdLevelNode != null && bdLevelNode.InnerText.TryParseIfDefined(ref bdLevel))
					{
						vr.BrakingDistanceRatingLevel = bdLevel;
					}
					var bdFactorNode = brakingDistanceNode.SelectSingleNode("Factor");
					if (bdFactorNode != null && float.TryParse(bdFactorNode.InnerText, System.Globalization.NumberStyles.Float, invariantCulture, out float bdFactor))
					{
						vr.BrakingDistanceFactor = bdFactor;
					}
				}
			}
			return vr;
		}

		/// <summary>
		/// Mirrors ReadVehicleRating: a "Rating" fragment with level, notes in the save language,
		/// and a "BrakingDistance" block only when its level is known.
		/// </summary>
		private void WriteVehicleRating(VehicleRating rating, System.Globalization.CultureInfo language)
		{
			if (rating == null)
			{
				return;
			}

			using StringWriter stringWriter = new();
			XmlWriterSettings settings = new()
			{
				ConformanceLevel = ConformanceLevel.Fragment,
				OmitXmlDeclaration = true
			};
			using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter, settings))
			{
				xmlWriter.WriteStartElement("Rating");
				xmlWriter.WriteElementString("RatingLevel", ((int)rating.RatingLevel).ToString());
				xmlWriter.WriteStartElement("Notes");
				foreach (var note in rating.Notes)
				{
					if (note is not null)
					{
						xmlWriter.WriteElementString("Note", note.GetText(language));
					}
				}
				xmlWriter.WriteEndElement();
				if ((int)rating.BrakingDistanceRatingLevel != (int)ERatingLevel.Unknown)
				{
					xmlWriter.WriteStartElement("BrakingDistance");
					xmlWriter.WriteElementString("RatingLevel", ((int)rating.BrakingDistanceRatingLevel).ToString());
					xmlWriter.WriteElementString("Factor", rating.BrakingDistanceFactor.ToString(invariantCulture));
					xmlWriter.WriteEndElement();
				}
				xmlWriter.WriteEndElement();
			}

			gufWrapper.AddToFile("VehicleRating", stringWriter.ToString());
		}

		/// <summary>
		/// Decodes stored bytes into a Bitmap and rounds a fractional resolution to the nearest
		/// whole DPI.
		/// </summary>
		public static Bitmap GetImageFromByteArray(byte[] byteArray)
		{
			var result = (Bitmap)imageConverter.ConvertFrom(byteArray);

			// Fixing non-integer resolution problem
			if (result is not null)
			{
				// For example, 95.9 DPI becomes (int)(96.4) = 96, and 72.3 becomes 72. Whole
				// values are left as they are.
				if (result.HorizontalResolution != (int)result.HorizontalResolution || result.VerticalResolution != (int)result.VerticalResolution)
				{
					result.SetResolution((int)(result.HorizontalResolution + 0.5f), (int)(result.VerticalResolution + 0.5f));
				}
			}

			return result;
		}

		public static byte[] GetBytesFromImage(Image image, ImageFormat format)
		{
			using MemoryStream stream = new();
			// The image is first copied into a new Bitmap, and that copy is encoded, so the source
			// image itself is never saved directly.
			using (Bitmap b = new(image))
			{
				b.Save(stream, format);
				stream.Position = 0;
			}

			return stream.ToArray();
		}

		/// <summary>
		/// Guarded by isDisposed so repeated calls do nothing. It deletes the temp copy, disposes
		/// the wrapper and stops the finalizer. The object cannot read or save afterwards.
		/// </summary>
		public void Dispose()
		{
			if (isDisposed)
			{
				return;
			}
			isDisposed = true;

			CleanUp();

			gufWrapper.Dispose();
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The default table's translation is computed only for its tokens; its translated text is
		/// discarded. The file's table then translates the original text using those tokens. Null
		/// or empty text is returned unchanged, and without a file translator the text passes
		/// through as is.
		/// </summary>
		private static string TranslateIfNecessary(string text, TranslationTableHandler fileTranslator)
		{
			if (string.IsNullOrEmpty(text))
			{
				return text;
			}
			TranslationTableHandler.Default.Translate(text, out var tokens);
			if (fileTranslator is not null)
			{
				text = fileTranslator.Translate(text, out string[] _, tokens);
			}
			return text;
		}
		#endregion METHODS

		#region NESTED CLASSES

		/// <summary>
		/// Pairs a loaded map with its OCR result. ReadBaseTireMap returns a null MapInfo for
		/// skipped maps, which is why callers reach these properties through null-conditional
		/// access.
		/// </summary>
		private class MapInfo
		{
			public IBaseMap Map { get; set; }
			public TireMapOcrResult OcrResult { get; set; }

			public MapInfo()
			{
			}
			public MapInfo(IBaseMap map) : this()
			{
				Map = map;
			}
			public MapInfo(IBaseMap map, TireMapOcrResult ocrResult) : this(map)
			{
				OcrResult = ocrResult;
			}
		}

		#endregion NESTED CLASSES
	}
}
