/*
 * Writes one tire-scan project to an XML file whose only root element is Vehicle. Save checks the
 * requested export version and then writes, in a fixed order, the vehicle data, the rating
 * parameter set, the vehicle-level file paths, one Tire element per tire (with nested TreadSegment
 * elements), an optional vehicle rating, the mixed-tire flag, the measuring device and the custom
 * properties. WriteTireContent fills each Tire or TreadSegment element that its caller has opened.
 * It writes attributes first, then tire properties, measurement points, the tire rating and
 * per-tire file paths, which it looks up in the ExportInfo shared through a field. Every float
 * goes through FtoStr for invariant formatting with the configured decimal places, while Language
 * only sets the culture for translated texts and display names.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using LANNELIO;
using Tirescan.Data;

namespace Tirescan.Core
{
    /// <summary>
    /// Builds the XML from the project and export paths given to the constructor. Save only reads
    /// these fields, so each call writes the current state of the project to the given file.
    /// </summary>
    internal class ExportXml
    {
        #region Properties and private fields

        /// <summary>
        /// Source of all vehicle, tire and rating data. Its runtime type decides the vehicle_type
        /// attribute, and Save throws for any type it does not list.
        /// </summary>
        private TireMapProject project;
        /// <summary>
        /// Relative target paths of the files exported with the XML. It is read by the vehicle
        /// FilePaths block, by each tire's FilePaths block and by the measuring-device fallback.
        /// </summary>
        private ExportInfo exportPaths;
        /// <summary>
        /// Culture for translations, rating note texts and custom property display names. Numbers
        /// never use it: FtoStr always formats with the invariant culture.
        /// </summary>
        public CultureInfo Language { get; set; }

        #endregion

        /// <summary>
        /// Stores the references without checking them; a null project or exportInfo only fails
        /// later, when Save reads it.
        /// </summary>
        public ExportXml(TireMapProject project, ExportInfo exportInfo, CultureInfo language)
        {
            this.project = project;
            this.exportPaths = exportInfo;
            Language = language;
        }

        /// <summary>
        /// Creates or overwrites filename with the whole document. Elements are written strictly in
        /// order, because XmlWriter streams its output and cannot go back to insert anything.
        /// </summary>
        public void Save(string filename, AdditionalXmlInfos additionalInfos, ExportXmlSettings exportSettings)
        {
            #region Get Variables

            CultureInfo culture = Language;
            // Starts from the newest version. A non-positive ExportMajorVersion keeps it, and so
            // does a major equal to the newest one. Any other major picks the first supported
            // version with that major, or throws NotSupportedException. For example, with a newest
            // 3.x and a requested 2, the first supported 2.x is used; a request for 7 with no 7.x
            // supported throws.
            Version exportVersion = Exporter.NewestVersion;
            if (exportSettings.ExportMajorVersion > 0 && exportSettings.ExportMajorVersion != exportVersion.Major)
                exportVersion = Exporter.SupportedVersions.FirstOrDefault(v => v.Major == exportSettings.ExportMajorVersion) ?? throw new NotSupportedException($"Unknown export version \"{exportSettings.ExportMajorVersion}\".");

            #endregion

            // FileMode.Create truncates an existing file. Because the version check runs before
            // this line, an unknown version leaves any existing file as it was.
            using (FileStream fileStream = new FileStream(filename, FileMode.Create))
            {
                // Document conformance allows only one root element, which is Vehicle here. Indent
                // and UTF-8 only affect the layout and encoding of the output.
                XmlWriterSettings writerSettings = new XmlWriterSettings();
                writerSettings.ConformanceLevel = ConformanceLevel.Document;
                writerSettings.Indent = true;
                writerSettings.Encoding = Encoding.UTF8;

                using (XmlWriter writer = XmlWriter.Create(fileStream, writerSettings))
                {
                    // Root element, closed at the end of Save. Its attributes below must be
                    // written before any child element, or XmlWriter throws.
                    writer.WriteStartElement("Vehicle");

                    #region Vehicle

                    string vehicleType;
                    // An unknown project type throws after the file has already been created and
                    // the root element started.
                    if (project is SingleTireProject)
                        vehicleType = "SingleTire";
                    else if (project is PkwProject4W)
                        vehicleType = "Car";
                    else if (project is LkwProject)
                        vehicleType = "Truck";
                    else if (project is CustomTireProject)
                        vehicleType = "CustomVehicle";
                    else
                        throw new Exception("No XML export is implemented for this project.");
                    writer.WriteAttributeString("vehicle_type", vehicleType);

                    // The id and name attributes both take project.Id.
                    writer.WriteAttributeString("id", project.Id);
                    writer.WriteAttributeString("name", project.Id);
                    writer.WriteAttributeString("export_version", exportVersion.ToString());
                    // The uid attribute carries the project's Uid as text.
                    writer.WriteAttributeString("uid", project.Uid.ToString());

                    // Each optional text field below is skipped when it is null or empty, so its
                    // element is left out rather than written empty.
                    if (!string.IsNullOrEmpty(project.VIN))
                    {
                        writer.WriteElementString("Vin", project.VIN);
                    }

                    if (!string.IsNullOrEmpty(project.VehicleManufacturer))
                    {
                        writer.WriteElementString("Manufacturer", project.VehicleManufacturer);
                    }

                    if (!string.IsNullOrEmpty(project.VehicleModel))
                    {
                        writer.WriteElementString("Model", project.VehicleModel);
                    }

                    // The "s" format with the invariant culture gives yyyy-MM-ddTHH:mm:ss, with no
                    // fractional seconds and no offset. The format attribute tells readers how to
                    // parse it.
                    if (project.Date != null)
                    {
                        writer.WriteStartElement("CreateDate");
                        writer.WriteAttributeString("format", "ISO8601");
                        writer.WriteString(project.Date.Value.ToString("s", System.Globalization.CultureInfo.InvariantCulture));
                        writer.WriteEndElement();
                    }

                    if (!string.IsNullOrEmpty(project.LicensePlate))
                    {
                        writer.WriteElementString("LicensePlate", project.LicensePlate);
                    }

                    // A Mileage of -1 or below means it is not set; 0 is a real value and is
                    // written.
                    if (project.Mileage > -1)
                    {
                        writer.WriteStartElement("Mileage");
                        writer.WriteAttributeString("unit", "km");
                        writer.WriteString(project.Mileage.ToString());
                        writer.WriteEndElement();
                    }

                    if (!string.IsNullOrEmpty(project.Comment))
                    {
                        writer.WriteElementString("Comment", project.Comment);
                    }
                    #endregion

                    #region Parameter Set

                    writer.WriteStartElement("Parameter");
                    // A null or empty selected set name is written as "[CUSTOM]", so the attribute
                    // always has a value.
                    string parameterSetName = !string.IsNullOrEmpty(additionalInfos.SelectedParameterSetName) ? additionalInfos.SelectedParameterSetName : "[CUSTOM]";
                    writer.WriteAttributeString("parameter_set_name", parameterSetName);

                    // The four thresholds come from project.RatingParams and are written in mm
                    // with the export's decimal places.
                    writer.WriteStartElement("MarginalTreadDepth");
                    writer.WriteAttributeString("unit", "mm");
                    writer.WriteString(FtoStr(project.RatingParams.MarginalDepth, exportSettings));
                    writer.WriteEndElement();

                    writer.WriteStartElement("CriticalTreadDepth");
                    writer.WriteAttributeString("unit", "mm");
                    writer.WriteString(FtoStr(project.RatingParams.CriticalDepth, exportSettings));
                    writer.WriteEndElement();

                    writer.WriteStartElement("MarginalShoulderDepth");
                    writer.WriteAttributeString("unit", "mm");
                    writer.WriteString(FtoStr(project.RatingParams.MarginalShoulderDepth, exportSettings));
                    writer.WriteEndElement();

                    writer.WriteStartElement("CriticalShoulderDepth");
                    writer.WriteAttributeString("unit", "mm");
                    writer.WriteString(FtoStr(project.RatingParams.CriticalShoulderDepth, exportSettings));
                    writer.WriteEndElement();

                    writer.WriteEndElement();

                    #endregion

                    #region Paths

                    // FilePaths is always written, even when none of the checks below add a child
                    // element.
                    writer.WriteStartElement("FilePaths");
                    if (exportPaths.VehicleImages.FileCount > 0)
                    {
                        // Iterates over an array copy of Files. A file is listed only when remote
                        // export is enabled and it has a non-empty target relative path.
                        foreach (var fileExportElement in exportPaths.VehicleImages.Files.ToArray())
                        {
                            if (fileExportElement.ExportRemoteEnabled && !string.IsNullOrEmpty(fileExportElement.TargetRelativePath))
                            {
                                writer.WriteStartElement("VehicleImage");
                                writer.WriteString(fileExportElement.TargetRelativePath);
                                writer.WriteEndElement();
                            }
                        }
                    }

                    // The project file and the protocol PDF follow the same rule: remote export
                    // must be enabled and the relative path must be non-empty.
                    if (exportPaths.ProjectFile.ExportRemoteEnabled && !string.IsNullOrEmpty(exportPaths.ProjectFile.TargetRelativePath))
                    {
                        writer.WriteStartElement("ProjectFile");
                        writer.WriteString(exportPaths.ProjectFile.TargetRelativePath);
                        writer.WriteEndElement();
                    }

                    if (exportPaths.ProtocolFile.ExportRemoteEnabled && !string.IsNullOrEmpty(exportPaths.ProtocolFile.TargetRelativePath))
                    {
                        writer.WriteStartElement("PdfDocument");
                        writer.WriteString(exportPaths.ProtocolFile.TargetRelativePath);
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();

                    #endregion

                    #region Tire Content

                    // One Tire element per tire. GetLocation supplies the axle, side and twin
                    // attributes that WriteTireContent writes first.
                    foreach (TireMap tire in project.Tires)
                    {
                        TirePosition loc = tire.GetLocation();
                        writer.WriteStartElement("Tire");
                        WriteTireContent(tire, loc, writer, exportSettings);

                        // Segments are written inside their tire's element, after the tire's own
                        // content. TirePosition.Empty suppresses the position attributes. Each
                        // segment object gets its own FilePaths lookup in TireExportInfos.
                        if (tire.TreadSegments is not null && tire.TreadSegments.Length > 0)
                        {
                            writer.WriteStartElement("TreadSegments");
                            foreach (TireMapSegment seg in tire.TreadSegments)
                            {
                                writer.WriteStartElement("TreadSegment");
                                WriteTireContent(seg, TirePosition.Empty, writer, exportSettings);
                                writer.WriteEndElement();
                            }
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                    }

                    // The vehicle rating is written only when the settings ask for it, a rating
                    // exists, and it has at least one note or a braking level other than Missing.
                    if (exportSettings.OutputVehicleServiceRecommendations)
                    {
                        VehicleRating vehicleRating = project.Rating;
                        if (vehicleRating != null
                            && !(vehicleRating.Notes.Length == 0 && vehicleRating.BrakingDistanceRatingLevel == ERatingLevel.Missing))
                        {
                            writer.WriteStartElement("VehicleRating");
                            foreach (var note in vehicleRating.Notes)
                            {
                                writer.WriteStartElement("Defect");
                                // A null note passes null to Translate, so what that Info element
                                // holds depends on the translation handler.
                                writer.WriteElementString("Info", TranslationTableHandler.Default.Translate(note?.GetText(culture) ?? null, culture));
                                writer.WriteEndElement();
                            }

                            if (vehicleRating.BrakingDistanceRatingLevel != ERatingLevel.Missing)
                            {
                                writer.WriteStartElement("BrakingDistance");

                                writer.WriteStartElement("Rating");
                                // Same pattern as the other ratings in this file: the enum name
                                // goes in description and the numeric enum value is the element
                                // text.
                                writer.WriteAttributeString("description", vehicleRating.BrakingDistanceRatingLevel.ToString());
                                writer.WriteString(((int)vehicleRating.BrakingDistanceRatingLevel).ToString());
                                writer.WriteEndElement();

                                writer.WriteStartElement("Value");
                                writer.WriteAttributeString("unit", "%");
                                // BrakingDistanceFactor is a fraction and is written as a whole
                                // percentage. For example, 0.857 gives 85.7, which rounds to 86.
                                writer.WriteString(Math.Round(vehicleRating.BrakingDistanceFactor * 100f, 0).ToString());
                                writer.WriteEndElement();

                                writer.WriteEndElement();
                            }
                            writer.WriteEndElement();
                        }
                    }


                    // The mixed-tire check uses the determination mode and tread-width deviation
                    // from the settings. The element appears only when the result is true, with
                    // the text "True".
                    bool isMixedTireSetup = project.HasMixedTireSetup(exportSettings.MixedTireSetupDetermination, exportSettings.MixedTireSetupTreadWidthDeviation).IsMixedTireSetup;
                    if (isMixedTireSetup)
                    {
                        writer.WriteElementString("MixedTiresDetected", true.ToString());
                    }

                    // Falls back to the device model and serial number from the export info when
                    // the project has no device, or has an empty one and export info exists.
                    MeasurementDevice device = project.MeasurementDevice;
                    if (device == null || (device.IsEmpty && exportPaths != null))
                    {
                        device = new MeasurementDevice(exportPaths?.ExportDeviceModel, exportPaths?.ExportDeviceSerialnumber);
                    }

                    // The device is written only if it is still non-empty after the fallback.
                    // DeviceType goes to Model and DeviceName goes to SerialNumber.
                    if (device != null && !device.IsEmpty)
                    {
                        writer.WriteStartElement("MeasuringDevice");
                        writer.WriteElementString("Model", device.DeviceType);
                        writer.WriteElementString("SerialNumber", device.DeviceName);
                        writer.WriteEndElement();
                    }

                    // Project-level custom properties; tires get their own CustomerSpecific block
                    // inside WriteTireContent.
                    if (project.CustomProperties.Count > 0)
                    {
                        writer.WriteStartElement("CustomerSpecific");

                        WriteCustomPropertiesContent(writer, project.CustomProperties);

                        writer.WriteEndElement();
                    }

                    // Closes the Vehicle root; leaving the using blocks then flushes the writer
                    // and closes the file.
                    writer.WriteEndElement();

                    #endregion
                }
            }
        }

        /// <summary>
        /// Fills an element that the caller has already started and will also end. All attributes
        /// come first, because XmlWriter rejects an attribute once child content has been written.
        /// The order of the child elements is fixed: properties, measurement points, rating, file
        /// paths.
        /// </summary>
        private void WriteTireContent(BaseTireMap baseTire, TirePosition tireLoc, XmlWriter writer, in ExportXmlSettings exportSettings)
        {
            #region Argument checks

            // A null tire or writer returns at once and leaves the caller's element empty.
            if (baseTire == null || writer == null)
            {
                return;
            }

            #endregion

            // Declared outside the label loop, so each label's lookups overwrite the values left
            // by the previous label.
            string oemKey = null;
            string manufacturer = null;

            #region Attributes

            if (!tireLoc.IsEmpty)
            {
                // The axle and axis attributes carry the same Axle value. AxlePos gives the side
                // attribute.
                writer.WriteAttributeString("axle", tireLoc.Axle.ToString());
                writer.WriteAttributeString("axis", tireLoc.Axle.ToString());
                writer.WriteAttributeString("side", tireLoc.AxlePos.ToString());

                // Only Inside and Outside produce a twin_tire_pos attribute; any other twin value
                // writes nothing.
                if (tireLoc.TwinTirePos == ETwinType.Inside)
                {
                    writer.WriteAttributeString("twin_tire_pos", "Inside");
                }
                else if (tireLoc.TwinTirePos == ETwinType.Outside)
                {
                    writer.WriteAttributeString("twin_tire_pos", "Outside");
                }
            }
            if (!string.IsNullOrEmpty(baseTire.Name))
            {
                writer.WriteAttributeString("labeling", baseTire.Name);
            }

            // Skipped tires are marked with skipped="True". Their other content is still written
            // as far as the data exists.
            if (baseTire.MeasureStatus == EMeasurementStatus.Skipped)
            {
                writer.WriteAttributeString("skipped", true.ToString());
            }

            #endregion

            #region Child nodes

            #region Tire properties

            // Product data is written only for TireMap instances. Other BaseTireMap types go
            // straight to measurement points, rating and file paths.
            if (baseTire is TireMap map)
            {
                if (!string.IsNullOrEmpty(map.ArticleId))
                {
                    writer.WriteElementString("ArticleId", map.ArticleId);
                }
                if (!string.IsNullOrEmpty(map.Manufacturer))
                {
                    writer.WriteElementString("Manufacturer", map.Manufacturer);
                }
                // The model is written twice: once as Model and once as DesignCode, which is
                // marked obsolete.
                if (!string.IsNullOrEmpty(map.Model))
                {
                    writer.WriteElementString("Model", map.Model);

                    writer.WriteStartElement("DesignCode");
                    WriteObsoleteAttribute(writer, "Use Model instead");
                    writer.WriteString(map.Model);
                    writer.WriteEndElement();
                }
                // A season of None is left out. Otherwise the season is written as its enum name
                // plus its numeric value.
                if (map.Season != ETireSeasons.None)
                {
                    writer.WriteStartElement("Season");
                    writer.WriteAttributeString("description", map.Season.ToString());
                    writer.WriteString(((int)map.Season).ToString());
                    writer.WriteEndElement();
                }
                // These fields use IsNullOrWhiteSpace, so values made only of whitespace are
                // dropped, unlike the IsNullOrEmpty checks above.
                if (!string.IsNullOrWhiteSpace(map.Dot))
                {
                    writer.WriteElementString("Dot", map.Dot);
                }
                if (!string.IsNullOrWhiteSpace(map.SpeedIndex))
                {
                    writer.WriteElementString("SpeedIndex", map.SpeedIndex);
                }
                if (!string.IsNullOrWhiteSpace(map.LoadIndex))
                {
                    writer.WriteElementString("LoadIndex", map.LoadIndex);
                }
                if (!string.IsNullOrWhiteSpace(map.TireSize))
                {
                    writer.WriteElementString("Size", map.TireSize);
                }
                if (!string.IsNullOrWhiteSpace(map.AdditionalLabels))
                {
                    writer.WriteElementString("AdditionalLabels", map.AdditionalLabels);
                }
                // Unlike the other enums here, the description comes from the rim-type translator
                // and not from the enum name.
                if (map.RimType != ERimType.Undefined)
                {
                    writer.WriteStartElement("RimType");
                    writer.WriteAttributeString("description", Data.Translator.TranlateRimType(map.RimType));
                    writer.WriteString(((int)map.RimType).ToString());
                    writer.WriteEndElement();
                }
                if (!string.IsNullOrWhiteSpace(map.RimDesignation))
                {
                    writer.WriteElementString("RimSize", map.RimDesignation);
                }

                // NaN marks a pressure that was not recorded; any other float, including 0, is
                // written in bar.
                if (!float.IsNaN(map.Pressure))
                {
                    writer.WriteStartElement("Pressure");
                    writer.WriteAttributeString("unit", "bar");
                    writer.WriteString(FtoStr(map.Pressure, exportSettings));
                    writer.WriteEndElement();
                }

                // TPMS is written when a sensor status other than NotInstalled or Undefined
                // exists, or when an ID is present. SensorOk is 1 only for Okay and 0 for any
                // other installed status; it is left out when only an ID exists.
                bool hasRdks = map.RdksStatus != ERdksStatus.NotInstalled && map.RdksStatus != ERdksStatus.Undefined;
                bool writeRdks = hasRdks || !string.IsNullOrWhiteSpace(map.RdksId);
                if (writeRdks)
                {
                    writer.WriteStartElement("TPMS");
                    if (!string.IsNullOrWhiteSpace(map.RdksId))
                    {
                        writer.WriteElementString("ID", map.RdksId);
                    }
                    if (hasRdks)
                    {
                        writer.WriteElementString("SensorOk", Convert.ToInt32(map.RdksStatus == ERdksStatus.Okay).ToString());
                    }
                    writer.WriteEndElement();
                }

                if (!string.IsNullOrEmpty(map.Comment))
                {
                    writer.WriteElementString("Comment", map.Comment);
                }

                // Each of these flags is written as "1" only when true; a false flag writes no
                // element.
                if (map.HasRunFlat)
                {
                    writer.WriteElementString("HasRunFlat", "1");
                }
                if (map.HasSealInside)
                {
                    writer.WriteElementString("HasSealInside", "1");
                }
                if (map.HasStuds)
                {
                    writer.WriteElementString("HasStuds", "1");
                }
                if (map.HasNoiseCancelling)
                {
                    writer.WriteElementString("HasNoiseCancelling", "1");
                }

                // OriginalEquipmentLabels2 holds each label as Text, plus a Key when a short key
                // is found, plus a Manufacturer looked up from that key. After it comes the
                // obsolete flat string built by CreateOriginalEquipmentLabelString.
                string[] originalEquipmentLabels = map.OriginalEquipmentLabels;
                if (originalEquipmentLabels.Length > 0)
                {
                    writer.WriteStartElement("OriginalEquipmentLabels2");
                    foreach (string originalEquipmentLabel in originalEquipmentLabels)
                    {
                        writer.WriteStartElement("OriginalEquipmentLabel");
                        writer.WriteElementString("Text", originalEquipmentLabel);
                        if (OemTireShortLabels.TryGetShortKey(originalEquipmentLabel, out oemKey))
                        {
                            writer.WriteElementString("Key", oemKey);
                        }
                        // Runs even when the short-key lookup failed, using whatever value that
                        // lookup left in oemKey.
                        if (OemTireShortLabels.TryGetManufacturerName(oemKey, out manufacturer) && !string.IsNullOrEmpty(manufacturer))
                        {
                            writer.WriteElementString("Manufacturer", manufacturer);
                        }
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();

                    writer.WriteStartElement("OriginalEquipmentLabels");
                    WriteObsoleteAttribute(writer, "Use OriginalEquipmentLabels2 instead");
                    writer.WriteString(map.CreateOriginalEquipmentLabelString(true));
                    writer.WriteEndElement();
                }

                // Tire-level custom properties use the same layout as the project-level ones in
                // Save.
                if (map.CustomProperties.Count > 0)
                {
                    writer.WriteStartElement("CustomerSpecific");

                    WriteCustomPropertiesContent(writer, map.CustomProperties);

                    writer.WriteEndElement();
                }
            }

            #endregion

            #region Measurement Points

            // Only the first SectorsMeasurePoint is used, or null if there is none. userMeasures
            // is a lazy query that is run again on each Any and foreach.
            SectorsMeasurePoint sectorsMp = (SectorsMeasurePoint)baseTire.MeasurePoints.FirstOrDefault(mp => mp is SectorsMeasurePoint);
            IEnumerable<IUserMeasure> userMeasures = baseTire.MeasurePoints.OfType<IUserMeasure>();

            // MeasurementPoints is written only if there are sectors or user measures.
            if (sectorsMp != null || userMeasures.Any())
            {
                writer.WriteStartElement("MeasurementPoints");

                if (sectorsMp != null)
                {
                    foreach (var sector in sectorsMp.Sectors)
                    {
                        writer.WriteStartElement("DepthArea");

                        string sectorPostion;
                        // Maps the five sector types to their names. Any other value throws and
                        // aborts the whole export partway through the file.
                        switch (sector.SectorType)
                        {
                            case ETireSectors.InnerShoulder: sectorPostion = "InnerShoulder"; break;
                            case ETireSectors.InnerTread: sectorPostion = "InnerTread"; break;
                            case ETireSectors.CenterTread: sectorPostion = "CenterTread"; break;
                            case ETireSectors.OuterTread: sectorPostion = "OuterTread"; break;
                            case ETireSectors.OuterShoulder: sectorPostion = "OuterShoulder"; break;
                            default: throw new Exception("Unknown sector type passed");
                        }
                        writer.WriteAttributeString("position", sectorPostion);
                        // disabled is the inverse of Enabled, written as "True" or "False".
                        writer.WriteAttributeString("disabled", (!sector.Enabled).ToString(CultureInfo.InvariantCulture));

                        // Without a result, the DepthArea keeps only its position and disabled
                        // attributes.
                        if (sector.Result != null)
                        {
                            IMeasureResult res = sector.Result;
                            float resultValue;

                            // write to xml
                            writer.WriteStartElement("Value");
                            writer.WriteAttributeString("unit", "mm");
                            writer.WriteAttributeString("manual", (res.CalcType == ECalcType.Manual).ToString());
                            // -1 marks a missing value. Disabled sectors always get it, and so do
                            // implausible ones unless ExportUnplausibleValues is set. For example,
                            // with 2 decimal places a disabled sector writes "-1.00".
                            if (!sector.Enabled)
                            {
                                resultValue = -1f;
                            }
                            else
                            {
                                resultValue = res.GetRoundedValue((uint)exportSettings.DecimalPlaces);
                                // isPlausible="False" is written whether or not the value itself
                                // is kept.
                                if (sector.Result.IsNotPlausible)
                                {
                                    writer.WriteAttributeString("isPlausible", false.ToString(CultureInfo.InvariantCulture));
                                    if (!exportSettings.ExportUnplausibleValues)
                                    {
                                        resultValue = -1f;
                                    }
                                }
                                // The offset attribute is added only when the value is kept and
                                // the result has an offset set. It must come before WriteString,
                                // while attributes are still allowed.
                                if (resultValue > -1f && res is SectorBaseResult sectorResult && sectorResult.IsOffsetSet)
                                {
                                    writer.WriteAttributeString("offset", FtoStr(sectorResult.Offset, exportSettings));
                                }
                            }
                            writer.WriteString(FtoStr(resultValue, exportSettings));
                            writer.WriteEndElement();

                            // ratings
                            if (baseTire.Rating != null && baseTire.Rating.SectorRatings.TryGetValue(sector.SectorType, out ERatingLevel level) && level != ERatingLevel.Missing)
                            {
                                writer.WriteStartElement("Rating");
                                writer.WriteAttributeString("description", level.ToString());
                                writer.WriteString(((int)level).ToString());
                                writer.WriteEndElement();
                            }
                        }
                        writer.WriteEndElement();
                    }
                }

                if (userMeasures.Any())
                {
                    foreach (var userMeasure in userMeasures)
                    {
                        // depth stamps
                        if (userMeasure is MeasureStampDepth stampDepth)
                        {
                            writer.WriteStartElement("DepthStamp");
                            writer.WriteAttributeString("name", stampDepth.Name);
                            writer.WriteStartElement("Value");
                            writer.WriteAttributeString("unit", "mm");
                            writer.WriteAttributeString("manual", true.ToString());
                            writer.WriteString(stampDepth.Result != null ? FtoStr(stampDepth.Result.Value, exportSettings) : string.Empty);
                            writer.WriteEndElement();
                            writer.WriteElementString("PosX", FtoStr(stampDepth.Point.X, exportSettings));
                            writer.WriteElementString("PosY", FtoStr(stampDepth.Point.Y, exportSettings));
                            writer.WriteEndElement();
                        }
                        // point to point
                        else if (userMeasure is MeasurePointPt2Pt p2p)
                        {
                            // Point-to-point measures add three-dimensional coordinates for both
                            // end points, each formatted by FtoStr.
                            writer.WriteStartElement("PointToPoint");
                            writer.WriteAttributeString("name", p2p.Name);
                            writer.WriteStartElement("Value");
                            writer.WriteAttributeString("unit", "mm");
                            writer.WriteAttributeString("manual", true.ToString());
                            writer.WriteString(p2p.Result != null ? FtoStr(p2p.Result.Value, exportSettings) : string.Empty);
                            writer.WriteEndElement();
                            writer.WriteElementString("Pos1X", FtoStr(p2p.Point1.X, exportSettings));
                            writer.WriteElementString("Pos1Y", FtoStr(p2p.Point1.Y, exportSettings));
                            writer.WriteElementString("Pos1Z", FtoStr(p2p.Point1.Z, exportSettings));
                            writer.WriteElementString("Pos2X", FtoStr(p2p.Point2.X, exportSettings));
                            writer.WriteElementString("Pos2Y", FtoStr(p2p.Point2.Y, exportSettings));
                            writer.WriteElementString("Pos2Z", FtoStr(p2p.Point2.Z, exportSettings));
                            writer.WriteEndElement();
                        }
                    }
                }

                writer.WriteEndElement();
            }

            #endregion

            #region Medium tire rating

            // The tire rating block is left out when there is no rating or the rating is empty.
            if (baseTire.Rating != null && !baseTire.Rating.IsEmpty)
            {
                TireRating rating = baseTire.Rating;
                CultureInfo culture = Language;
                // Uses the same rule as Save: a non-positive requested major means the newest
                // major. Save has already rejected unsupported majors.
                int exportMajor = exportSettings.ExportMajorVersion > 0 ? exportSettings.ExportMajorVersion : Exporter.NewestVersion.Major;

                // The element names depend on the requested major version from the settings, or
                // the newest major when none is requested.
                // Consumers of major 2 or lower expect VehicleEvaluation, EvaluationID and
                // WearPatternID. Newer ones expect TireRating, Rating and WearPattern.
                if (exportMajor <= 2)
                    writer.WriteStartElement("VehicleEvaluation");
                else
                    writer.WriteStartElement("TireRating");

                #region general rating

                // For integers, < 3 selects the same majors as the <= 2 check above, so the
                // element names stay consistent within one export.
                if (exportMajor < 3)
                    writer.WriteStartElement("EvaluationID");
                else
                    writer.WriteStartElement("Rating");

                writer.WriteAttributeString("description", rating.GeneralRatingLevel.ToString());
                writer.WriteString(((int)rating.GeneralRatingLevel).ToString());
                writer.WriteEndElement();
                #endregion

                // Depths are rounded by TireRating.RoundValue and then formatted with the same
                // number of places; these elements have no unit attribute.
                writer.WriteElementString("TreadDepth", FtoStr(TireRating.RoundValue(rating.TreadDepthValue, (uint)exportSettings.DecimalPlaces), exportSettings));
                writer.WriteElementString("ShoulderDepth", FtoStr(TireRating.RoundValue(rating.ShoulderDepthValue, (uint)exportSettings.DecimalPlaces), exportSettings));

                #region wear pattern

                if (exportMajor < 3)
                    writer.WriteStartElement("WearPatternID");
                else
                    writer.WriteStartElement("WearPattern");

                EWearPattern wearPattern = rating.WearRating.WearPattern;
                // Negative wear-pattern values are written as Regular.
                if ((int)wearPattern < 0)
                    wearPattern = EWearPattern.Regular;

                writer.WriteAttributeString("description", wearPattern.ToString());
                writer.WriteString(((int)wearPattern).ToString());
                writer.WriteEndElement();
                #endregion

                //defects
                IEnumerable<IRating> ratingWithAdditionalInfos = rating.GetAllRatings().Where(r => r.RatingLevel != ERatingLevel.Missing); //get all ratings which are not missing
                // AdditionalDefects is written when any rating is not Missing. It can still end up
                // empty if none of them is a visual inspection or has info text.
                if (ratingWithAdditionalInfos.Any())
                {
                    writer.WriteStartElement("AdditionalDefects");
                    foreach (IRating r in ratingWithAdditionalInfos)
                    {
                        // Visual inspections always write Caption, InternID, Rating and Note. A
                        // null InfoText passes null to Translate for the Note.
                        VisualInspection ins = r as VisualInspection;
                        if (ins is not null)
                        { 
                            //visual inspection
                            writer.WriteStartElement("VisualInspection");
                            writer.WriteElementString("Caption", TranslationTableHandler.Default.Translate(ins.CreateDisplayName(culture), culture));
                            writer.WriteElementString("InternID", TranslationTableHandler.Default.Translate(ins.InternID, culture));
                            writer.WriteStartElement("Rating");
                            writer.WriteAttributeString("description", ins.RatingLevel.ToString());
                            writer.WriteString(((int)ins.RatingLevel).ToString());
                            writer.WriteEndElement();
                            writer.WriteElementString("Note", TranslationTableHandler.Default.Translate(ins.Note.InfoText?.GetText(culture), culture));
                            writer.WriteEndElement();
                        }
                        else
                        {
                            // Other ratings are written as Defect only when their note has an info
                            // text.
                            if (r.RatingLevel != ERatingLevel.Missing && r.Note.HasInfoText)
                            {
                                writer.WriteStartElement("Defect");
                                writer.WriteStartElement("Rating");
                                writer.WriteAttributeString("description", r.RatingLevel.ToString());
                                writer.WriteString(((int)r.RatingLevel).ToString());
                                writer.WriteEndElement();
                                writer.WriteElementString("Info", TranslationTableHandler.Default.Translate(r.Note.InfoText?.GetText(culture), culture));
                                writer.WriteEndElement();
                            }
                        }
                    }
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }

            #endregion

            #region file paths

            // FilePaths is always written. It has content only when TireExportInfos holds an entry
            // for this exact tire or segment object.
            writer.WriteStartElement("FilePaths");
            if (exportPaths.TireExports.TireExportInfos.ContainsKey(baseTire))
            {
                TireExportInfo export = exportPaths.TireExports.TireExportInfos[baseTire];

                // Tire photos follow the same rule as the vehicle images: remote export must be
                // enabled and the relative path must be non-empty.
                if (export.TirePhotosExport != null && export.TirePhotosExport.FileCount > 0)
                {
                    foreach (var fileExportElement in export.TirePhotosExport.Files)
                    {
                        if (fileExportElement.ExportRemoteEnabled && !string.IsNullOrEmpty(fileExportElement.TargetRelativePath))
                        {
                            writer.WriteStartElement("TireImage");
                            writer.WriteString(fileExportElement.TargetRelativePath);
                            writer.WriteEndElement();
                        }
                    }
                }

                FileExportElement ratingImg = export.RatingImageExport;
                // Rating and false-color images also need IsSavedLocal, so an image that was not
                // saved locally is not listed.
                if (ratingImg.ExportRemoteEnabled && ratingImg.IsSavedLocal && !string.IsNullOrEmpty(ratingImg.TargetRelativePath))
                {
                    writer.WriteStartElement("RatingImage");
                    writer.WriteString(ratingImg.TargetRelativePath);
                    writer.WriteEndElement();
                }

                FileExportElement coldImg = export.FalseColorImageExport;
                if (coldImg.ExportRemoteEnabled && coldImg.IsSavedLocal && !string.IsNullOrEmpty(coldImg.TargetRelativePath))
                {
                    writer.WriteStartElement("FalseColorImage");
                    writer.WriteString(coldImg.TargetRelativePath);
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();

            #endregion

            #endregion
        }

        /// <summary>
        /// Writes one element per property, named by XmlConvert.EncodeName, so "Order No" becomes
        /// Order_x0020_No. The name attribute holds the translated plain name and the type
        /// attribute holds the property kind. A null or empty collection writes nothing.
        /// </summary>
        private void WriteCustomPropertiesContent(XmlWriter writer, CustomPropertyCollection customProperties)
        {
            if (customProperties != null && customProperties.Count > 0)
            {
                foreach (CustomPropertyBase p in customProperties)
                {
                    // A property matching none of the types below keeps an empty type attribute.
                    string type = string.Empty;
                    if (p is CustomTextProperty)
                    {
                        type = "Text";
                    }
                    else if (p is CustomNumberProperty)
                    {
                        type = "Number";
                    }
                    else if (p is CustomCheckProperty)
                    {
                        type = "Checkbox";
                    }
                    else if (p is CustomSynchronizedDropDownProperty)
                    {
                        // Checked before DropDown, so an object that matches both is labelled
                        // SynchronizedDropDown.
                        type = "SynchronizedDropDown";
                    }
                    else if (p is CustomDropDownProperty)
                    {
                        type = "DropDown";
                    }

                    CultureInfo culture = Language;

                    //"encodename" to avoid characters which are not allowed in xml node names such as spaces
                    writer.WriteStartElement(XmlConvert.EncodeName(p.Name));
                    //save the "not encoded name" anyway as attribute .. it be valuable whenever someone wants to create a document form the xml
                    writer.WriteAttributeString("name", TranslationTableHandler.Default.Translate(p.Name, culture));
                    // display_name is written only when the property has a display name,
                    // translated to Language.
                    if (p.HasDisplayName)
                    {
                        writer.WriteAttributeString("display_name", p.GetTranslatedDisplayName(culture));
                    }
                    writer.WriteAttributeString("type", type);
                    // The value is written as StringValue text in every case; the type attribute
                    // tells readers how to interpret it.
                    writer.WriteString(p.StringValue);
                    writer.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// Marks an element as kept only for older readers. It must be called right after
        /// WriteStartElement, before any text. A null writer does nothing.
        /// </summary>
        private void WriteObsoleteAttribute(XmlWriter writer, string helpText)
        {
            writer?.WriteAttributeString("obsolete", helpText);
        }

        /// <summary>
        /// Also formats the -1 markers for missing values, which get the configured number of
        /// places as well.
        /// </summary>
        private string FtoStr(float value, in ExportXmlSettings exportSettings)
        {
            // The "F" format rounds to DecimalPlaces and writes no group separator. With 2
            // places, 1234.567 becomes "1234.57", and the decimal point is
            // always '.', whatever Language is set to.
            return value.ToString($"F{exportSettings.DecimalPlaces}", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Extra data from the caller. A default instance has a null set name, which Save writes as
    /// "[CUSTOM]".
    /// </summary>
    public struct AdditionalXmlInfos
    {
        public string SelectedParameterSetName { get; set; }
    }
}
