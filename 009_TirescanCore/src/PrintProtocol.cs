/*
 * Builds a printable tire inspection report (a TireReportV2) from a tire project and stores it in
 * Protocol. The caller first sets the color, unit and visibility properties, then calls
 * CreateProtocol. That method fills the report header, a key/value info table, a vehicle layout
 * image, an optional season caption, the overall rating notes and the braking distance. It then
 * builds one content container per tire in parallel, and each container's layout and text rows
 * depend on the Show… flags. The static helpers read and write the list of header table keys in
 * the application settings as rows of quoted, semicolon-terminated fields.
 */
using LANNELIO;
using LANNELIO.Print;
using LANNELIO.Print.V2;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Tirescan.Data;

namespace Tirescan.Core {
    /// <summary>
    /// Keeps the display settings used by CreateProtocol and the last report it built. Change the
    /// settings before calling CreateProtocol, not while it runs, because the parallel per-tire
    /// work reads them from several threads.
    /// </summary>
    public class PrintProtocol {

        #region Properties
        // Colors
        public Color OkColor { get; set; }

        /// <summary>
        /// The Marginal and Critical colors are used for both the braking distance color and each
        /// tire's rating color. OkColor is used for Ok and for Information tire ratings, and for
        /// braking distances whose level passes IsOk().
        /// </summary>
        public Color MarginalColor { get; set; }

        public Color CriticalColor { get; set; }

        // Settings
        public EPressureUnits PressureUnit { get; set; }

        /// <summary>
        /// Passed to RenderTireRatingImage as shownDecimalPlaces when the per-tire measure graphic
        /// is drawn.
        /// </summary>
        public uint ShownDecimalPlaces { get; set; }

        /// <summary>
        /// Only the small and big tire containers receive this flag; the detail container is
        /// created without it.
        /// </summary>
        public bool UsePhotosFullResolution { get; set; }

        /// <summary>
        /// When true, every project type gets detail containers, regardless of the project-type
        /// choice made in CreateProtocol.
        /// </summary>
        public bool ForceUseTireDetailContainer { get; set; }

        /// <summary>
        /// Copied unchanged into the report's CompanyInfoText; CustomerLogo below is copied into
        /// the report's CustomerLogo.
        /// </summary>
        public string CustomerAddress { get; set; }

        public Image CustomerLogo { get; set; }

        /// <summary>
        /// Appends the project's custom properties to the header table after the configured list
        /// entries. Names that collide with existing keys are skipped.
        /// </summary>
        public bool AddCustomInfosToTable { get; set; }

        /// <summary>
        /// Controls both the season suffix on the wheel condition caption and a per-tire season
        /// line. The per-tire line appears only when the tires have more than one distinct known
        /// season.
        /// </summary>
        public bool ShowTireSeasons { get; set; }

        /// <summary>
        /// These Show… flags gate both the text lines of small containers and the key/value rows of
        /// detail containers; big containers ignore them.
        /// </summary>
        public bool ShowTireManufacturer { get; set; }

        public bool ShowTireModel { get; set; }

        public bool ShowTireSize { get; set; }

        public bool ShowTireDOT { get; set; }

        /// <summary>
        /// Only the detail container shows a rim row.
        /// </summary>
        public bool ShowRimDesignation { get; set; }

        /// <summary>
        /// In detail containers this flag also gates the pressure row and the per-tire custom
        /// property rows, not only the marks.
        /// </summary>
        public bool ShowTireOtherMarks { get; set; }

        public bool ShowTireComment { get; set; }

        /// <summary>
        /// Applied after the custom infos are added, so empty custom values are removed too.
        /// </summary>
        public bool RemoveEmptyListEntries { get; set; }

        /// <summary>
        /// Set at the end of CreateProtocol, possibly to null, and reset to null by ClearPrintout.
        /// </summary>
        public TireReportV2 Protocol { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// Throws WarningException for project types rejected by IsPrintoutSupported. A supported
        /// project that is not a TireMapProject leaves the report null, so Protocol becomes null.
        /// In every case that returns, the result is true.
        /// </summary>
        public bool CreateProtocol(IMapProject project) {
            TireReportV2 report = null;

            if (!IsPrintoutSupported(project)) { //Unsupported projects
                throw new WarningException(Tirescan.Core.Properties.ErrorStrings.PRINTOUT_INCOMPATIBLE_PROJECT);
            } else { //Supported project
                if (project is TireMapProject tireProject) {
                    // A relative template path is joined to the program path with a backslash,
                    // e.g. "Templates\\x" becomes "<program path>\\Templates\\x"; a rooted path is
                    // used as it is. The same path is later given to every tire container.
                    string templatePath = !System.IO.Path.IsPathRooted(Tirescan.Core.Properties.Print.Default.TemplatePath) ? 
                        $"{LANNELIO.ApplicationPaths.GetProgramPath()}\\{Tirescan.Core.Properties.Print.Default.TemplatePath}" : Tirescan.Core.Properties.Print.Default.TemplatePath;

                    report = new TireReportV2(templatePath);

                    // The report date is only overwritten when the project has a date; otherwise
                    // the report keeps its own initial value.
                    if (tireProject.Date != null)
                        report.Date = (DateTime)tireProject.Date;

                    report.CompanyInfoText = CustomerAddress;
                    report.CustomerLogo = CustomerLogo;

                    // Prepare TableInfos
                    Dictionary<string, string> tableInfosDictionary = new Dictionary<string, string>();

                    // Always insert Id, Vehicle, Vin, Mileage and LicensePlate but make sure the print keys are in correct format first
                    ProtocolListEntry[] printoutlistKeys = GetPrintoutListKeys();
                    if (printoutlistKeys != null) {
                        foreach (ProtocolListEntry protocolListEntry in printoutlistKeys) {
                            // The entry name is the table key, and Dictionary.Add throws
                            // ArgumentException if two configured entries produce the same name.
                            string entryName = protocolListEntry.GetName();
                            switch (protocolListEntry.PrintKey) {
                                case EPrintKeys.Id:
                                    tableInfosDictionary.Add(entryName, tireProject.Id);
                                    break;
                                case EPrintKeys.Vin:
                                    tableInfosDictionary.Add(entryName, tireProject.VIN);
                                    break;
                                case EPrintKeys.Vehicle:
                                    // Trim removes the joining space when one part is missing,
                                    // e.g. "" and "X" give "X"; both missing give an empty value.
                                    string vehicle = $"{tireProject.VehicleManufacturer} {tireProject.VehicleModel}".Trim();
                                    tableInfosDictionary.Add(entryName, vehicle);
                                    break;
                                case EPrintKeys.Mileage:
                                    // A mileage of -1 becomes an empty value, so
                                    // RemoveEmptyListEntries can drop it; 12345 becomes "12345km".
                                    tableInfosDictionary.Add(entryName, tireProject.Mileage != -1 ? $"{tireProject.Mileage.ToString()}km" : "");
                                    break;
                                case EPrintKeys.LicensePlate:
                                    tableInfosDictionary.Add(entryName, tireProject.LicensePlate);
                                    break;
                                // Other print keys are stored in the settings but add no header
                                // row here.
                                default:
                                    break;
                            }
                        }
                    }

                    // Add Custom infos if this option is enabled
                    if (AddCustomInfosToTable) {
                        CustomPropertyBase[] custompropertes = project.CustomProperties.ToArray();
                        foreach (var customProp in custompropertes) {
                            // Custom property names share the dictionary with the list entries. A
                            // translated name that equals an existing key is skipped.
                            tableInfosDictionary.TryAdd(customProp.GetTranslatedDisplayName(), GetCustomPropertyValue(customProp));
                        }
                    }

                    // If option is enabled, remove keys with empty values
                    if (RemoveEmptyListEntries) {
                        // ToArray copies the matching pairs first, because removing keys from the
                        // dictionary while enumerating it would throw.
                        foreach (KeyValuePair<string, string> entries in tableInfosDictionary.Where(entries => string.IsNullOrEmpty(entries.Value)).ToArray()) {
                            tableInfosDictionary.Remove(entries.Key);
                        }
                    }
                    
                    report.TableInfos = tableInfosDictionary;

                    // When no renderer is returned for the project, the report gets no vehicle
                    // summary image.
                    var renderer = Controller.CreateVehicleLayoutRenderer(tireProject);
                    if (renderer != null) {
                        foreach (TireMap map in tireProject.Tires) {
                            // Each tire's status is stored under its location before CreateLayout,
                            // so the layout is drawn with these statuses.
                            renderer.TireLayoutStatus[map.GetLocation()] = Controller.GetVehicleLayoutStatus(map);
                        }
                        renderer.CreateLayout();

                        var bitmap = renderer.CreateBitmap();
                        if (project is LkwProject) {
                            // Truck layouts are rotated by 270 degrees before they go on the
                            // report; other project types keep the orientation they are rendered
                            // in.
                            bitmap.RotateFlip(RotateFlipType.Rotate270FlipNone);
                        }
                        report.VehicleSummaryImg = bitmap;
                    }

                    // Handle seasons
                    if (ShowTireSeasons) {
                        // Unknown seasons are removed and duplicates collapsed, so a project of
                        // four summer tires and one unknown tire yields the single season
                        // SummerTire.
                        var seasons = tireProject.GetTireSeasons(false).Where(season => season != ETireSeasons.Unknown).Distinct();
                        // Two or more distinct seasons give the mixed label; exactly one picks its
                        // own string, e.g. {WinterTire} gives WinterTires. A season with no
                        // matching branch leaves the string empty and the caption unchanged.
                        if (seasons != null && seasons.Any()) {
                            string seasonString = string.Empty;
                            // Get "Mixed" season if there are multiple seasons in the project
                            if (seasons.Count() > 1) {
                                seasonString = Tirescan.Core.Properties.Strings.MixedTireSeason;
                            } 
                            // Or specific seasons
                            else if (seasons.Any(season => season == ETireSeasons.SummerTire)) {
                                seasonString = Tirescan.Core.Properties.Strings.SummerTires;
                            } else if (seasons.Any(season => season == ETireSeasons.WinterTire)) {
                                seasonString = Tirescan.Core.Properties.Strings.WinterTires;
                            } else if (seasons.Any(season => season == ETireSeasons.AllSeasonTire)) {
                                seasonString = Tirescan.Core.Properties.Strings.AllSeasonTires;
                            }

                            if (!string.IsNullOrEmpty(seasonString)) {
                                // The suffix is appended as an HTML span with a 9pt font, so
                                // CaptionWheelCondition is treated as markup by the template.
                                report.CaptionWheelCondition += $" - <span style=\"font-size: 9pt;\">{seasonString}</span>";
                            }
                        }
                    }

                    // Default: Hide braking distances
                    report.ShowBrakingDistance = false;
                    // But show if
                    var rating = tireProject.Rating;
                    // Without a project rating, the general notes keep the report's initial value
                    // and braking distances stay hidden.
                    if (rating != null) {
                        if (rating.Notes != null && rating.Notes.Length > 0) {
                            // Each note's text is passed through the translation table before it
                            // reaches the report.
                            report.GeneralRatingNodes = TranslationTableHandler.Default.Replace(rating.Notes.Select(note => note.GetText()));
                        } else {
                            // Use "NoServiceRequired", would add clutter to protocol, so only set one general note if no notes exist at all
                            report.GeneralRatingNodes = new string[] { Tirescan.Core.Properties.Strings.NoServiceRequired };
                        }

                        var brakingDistanceRatingLevel = rating.BrakingDistanceRatingLevel;

                        // Skip using braking distances if they are of Unknown rating level
                        bool useBrakingDistances =
                            brakingDistanceRatingLevel != ERatingLevel.Unknown;

                        if (useBrakingDistances) {
                            report.ShowBrakingDistance = true;
                            // BrakeDistanceColor is only set for IsOk, Marginal or Critical
                            // levels; any other known level keeps the report's current color.
                            if (brakingDistanceRatingLevel.IsOk()) {
                                report.BrakeDistanceColor = OkColor;
                            } else if (brakingDistanceRatingLevel == ERatingLevel.Marginal) {
                                report.BrakeDistanceColor = MarginalColor;
                            } else if (brakingDistanceRatingLevel == ERatingLevel.Critical) {
                                report.BrakeDistanceColor = CriticalColor;
                            }

                            float factor = rating.BrakingDistanceFactor;
                            // The factor becomes a rounded percentage, e.g. 0.85 gives 85 and
                            // 1.234 gives 123.
                            report.BrakeDistancePercentage = (int)Math.Round((double)(factor * 100));
                        }
                    }

                    report.Comment = tireProject.Comment;

                    // Prepare data

                    TireMap[] byDirection = tireProject.GetByDirection(EOrderDirection.FrontToBack);
                    // Has one slot per position in front-to-back order; slots for null maps stay
                    // null in the finished report.
                    BaseTireContainer[] containers = new BaseTireContainer[byDirection.Length];

                    bool showSeasonPerTire = false;
                    // Counts distinct known seasons over non-null tires, e.g. Summer, Summer and
                    // Winter give 2, which turns the per-tire season line on.
                    if (ShowTireSeasons) {
                        // Check if there is more than one unique tire season, which would mean, that the season per tire is actually needed to show
                        bool hasDifferentTireSeasonsAdded = byDirection.Where(t => t != null && t.Season != ETireSeasons.Unknown).Select(t => t.Season).Distinct().Count() > 1;
                        showSeasonPerTire = hasDifferentTireSeasonsAdded;
                    }

                    //Choose container
                    ContainerType containerType;
                    // Single-tire projects and one-tire custom projects get one big container.
                    // Trucks get detail containers, and all other supported projects get small
                    // ones.
                    if (ForceUseTireDetailContainer) {
                        containerType = ContainerType.DetailTireContainer;
                    } else {
                        switch (project) {
                            case SingleTireProject _:
                                containerType = ContainerType.BigTireContainer;
                                break;

                            case LkwProject _:
                                containerType = ContainerType.DetailTireContainer;
                                break;

                            case CustomTireProject customProject:
                                if (customProject.Count == 1) {
                                    containerType = ContainerType.BigTireContainer;
                                } else {
                                    containerType = ContainerType.SmallTireContainer;
                                }
                                break;

                            default:
                                containerType = ContainerType.SmallTireContainer;
                                break;
                        }
                    }


                    // Prepare tire data
                    // libgdiplus (Mono) crashes when several threads draw text at once, GDI+ on
                    // Windows does not.
                    var parallelOptions = new ParallelOptions { MaxDegreeOfParallelism = Type.GetType("Mono.Runtime") != null ? 1 : -1 };
                    // A MaxDegreeOfParallelism of -1 means no limit. Each iteration writes only
                    // containers[i], so the array needs no lock; the settings properties are read
                    // concurrently.
                    Parallel.For(0, byDirection.Length, parallelOptions, i => {
                        var map = byDirection[i];
                        if (map == null) {
                            return;
                        }

                        BaseTireContainer container;
                        switch (containerType) {
                            case ContainerType.SmallTireContainer:
                                // The detail container is built without UsePhotosFullResolution,
                                // so only small and big containers receive that setting.
                                container = new Tire_Small_Container(templatePath) { UsePhotosFullResolution = UsePhotosFullResolution };
                                break;

                            case ContainerType.BigTireContainer:
                                container = new Tire_Big_Container(templatePath) { UsePhotosFullResolution = UsePhotosFullResolution };
                                break;

                            case ContainerType.DetailTireContainer:
                                container = new TireDetailContainer(templatePath);
                                break;

                            default:
                                container = new Tire_Small_Container(templatePath) { UsePhotosFullResolution = UsePhotosFullResolution };
                                break;
                        }


                        // Prepare tire representation

                        string ratingText = string.Empty;
                        // Unrated or not fully measured tires keep an empty rating text and White
                        // as the rating color.
                        Color ratingColor = Color.White;

                        // Get rating level and corresponding color if tire was actually measured
                        if (map.IsRated && map.MeasureStatus == EMeasurementStatus.Full) {
                            // Only tires that are both rated and fully measured get a rating text,
                            // a rating color and a measure graphic.
                            var tireRating = map.Rating;

                            ratingText = Translator.TranslateRatingLevel(tireRating.GeneralRatingLevel);
                            switch (tireRating.GeneralRatingLevel) {
                                case ERatingLevel.Ok:
                                case ERatingLevel.Information:
                                    ratingColor = OkColor;
                                    break;
                                case ERatingLevel.Marginal:
                                    ratingColor = MarginalColor;
                                    break;
                                case ERatingLevel.Critical:
                                    ratingColor = CriticalColor;
                                    break;
                                default:
                                    break;
                            }


                            ///////////
                            // Generate measure graphic
                            ///////////

                            double measureImageRatio = (double)container.OptimalMeasureImageSize.Width / container.OptimalMeasureImageSize.Height;

                            // If the tire has positive absolute dimensions, the graphic keeps the
                            // tire's aspect ratio at the optimal width on a black background. For
                            // example, an optimal size of 400x200 and a 300x100 tire give 400x133.
                            // Otherwise the optimal size is used with a transparent background.
                            Size norlavioSizeOptions  = container.OptimalMeasureImageSize;
                            Color norlavioBackground = Color.Transparent;
                            if (map.WidthAbs > 0 && map.HeightAbs > 0) {
                                double tireRatio = (double)map.WidthAbs / map.HeightAbs;
                                norlavioSizeOptions = new Size(container.OptimalMeasureImageSize.Width, (int)Math.Round(container.OptimalMeasureImageSize.Width / tireRatio));
                                norlavioBackground = Color.Black;
                            }

                            // With an optimal size of 400x200 (ratio 2), a 150x100 tire gives
                            // 400x267 (ratio about 1.5), which is below 2. That image is then
                            // passed to CreateFilledImage at 400x200; the 400x133 image from the
                            // example above (ratio 3) is left as is.
                            float imageSizeRatio = (float)norlavioSizeOptions.Width / norlavioSizeOptions.Height;

                            TreadDepthRatingMapImage treadDepthRatingMapImage =
                                Controller.RenderTireRatingImage(map, norlavioSizeOptions, norlavioBackground,
                                    shownDecimalPlaces: ShownDecimalPlaces, showAnnotations: true,
                                    displayUnplausibeValues: UnplausibleDisplaySyle.ShowValue);

                            if (treadDepthRatingMapImage != null &&
                                treadDepthRatingMapImage.Image != null &&
                                imageSizeRatio < measureImageRatio) {

                                treadDepthRatingMapImage.Image = treadDepthRatingMapImage.Image.CreateFilledImage(new Size(container.OptimalMeasureImageSize.Width, container.OptimalMeasureImageSize.Height));
                            }

                            // MeasureImage ends up null when the renderer returned no result or no
                            // image.
                            container.MeasureImage = treadDepthRatingMapImage?.Image;

                            if (treadDepthRatingMapImage != null && treadDepthRatingMapImage.IsSimpleViewUsed) {
                                // The simple view is shown without the container's shadow.
                                container.ShowShadowAtMeasureImage = false;
                            }

                        }

                        // Only the first picture of a tire is put on the report.
                        var image = map.Pictures.FirstOrDefault()?.Image;
                        if (image != null) {
                            container.Photoes = new Image[] { image };
                        }

                        // Prepare tire infos
                        if (map.GetLocation().IsValid) {
                            // A valid location is shown with its first letter capitalized.
                            // Otherwise the localized word for tire is prefixed to the location
                            // string, and that result is never empty.
                            container.TirePosition = map.GetLocationString(false)?.ToUpperFirstChar();
                        } else {
                            container.TirePosition = $"{LANNELIO.Properties.Strings.Tire} {map.GetLocationString(false)}";
                        }

                        // For versions without tire locations, set the item number
                        if (string.IsNullOrEmpty(container.TirePosition)) {
                            // Reached only when a valid location produces a null or empty string.
                            container.TirePosition = Tirescan.Core.Properties.Strings.NoTirePosition;
                        }


                        container.RatingText = ratingText;
                        // ratingColor is never Transparent here, so the container always gets a
                        // color, White for unrated or not fully measured tires.
                        if(ratingColor != Color.Transparent)
                            container.RatingColor = ratingColor;
                        // Prepare tire rating text
                        List<ImageListElement> ratingNodes = new List<ImageListElement>();
                        if (map.IsRated) {
                            // Only ratings that carry an info text become rows, each with a sign
                            // image chosen by its level.
                            foreach (IRating rating in map.Rating.GetAllRatings().Where(r => r.Note.HasInfoText).ToArray()) {
                                Image signImage = null;
                                switch (rating.RatingLevel) {
                                    case ERatingLevel.Ok:
                                        signImage = Tirescan.Core.Properties.Resources.SignOk_32x32;
                                        break;
                                    case ERatingLevel.Marginal:
                                        signImage = Tirescan.Core.Properties.Resources.SignYellow_32x32;
                                        break;
                                    case ERatingLevel.Critical:
                                        signImage = Tirescan.Core.Properties.Resources.SignRed_32x32;
                                        break;
                                    case ERatingLevel.Information:
                                        if (!Tirescan.Core.Properties.Print.Default.ShowInfoRatingsOnProtocol) {
                                            // This continue applies to the foreach, so Information
                                            // notes are left out entirely when
                                            // ShowInfoRatingsOnProtocol is off.
                                            continue;
                                        }
                                        signImage = Tirescan.Core.Properties.Resources.SignInfo_32x32;
                                        break;
                                    default:
                                        // Levels without their own sign, such as Unknown, get the
                                        // unknown sign image.
                                        signImage = Tirescan.Core.Properties.Resources.SignUnknown_32x32;
                                        break;
                                }
                                // Add rating to list
                                ratingNodes.Add(new ImageListElement(signImage, TranslationTableHandler.Default.Translate(rating.Note.InfoText?.GetText())));
                            }

                            // Show ok if tire is measured but no infos are avaliable
                            if (ratingNodes.Count == 0 && map.MeasureStatus != EMeasurementStatus.Unknown) {
                                // A rated tire with no listed notes and a known measure status
                                // gets a single "tire ok" row. A partially measured tire can
                                // therefore show both this row and the "not measured" row below.
                                ratingNodes.Add(new ImageListElement(Tirescan.Core.Properties.Resources.SignOk_32x32, Tirescan.Core.Properties.Strings.TireOk));
                            }
                        }

                        // Only virtual and partially measured tires should know they miss info, measured ones already have their rating
                        if (map.MeasureStatus != EMeasurementStatus.Full) {
                            // Added for every status other than Full, including tires that are not
                            // rated at all.
                            ratingNodes.Add(new ImageListElement(Tirescan.Core.Properties.Resources.SignUnknown_32x32, Tirescan.Core.Properties.Strings.NotMeasured));
                        }
                        container.TireRatingNodes = ratingNodes;

                        // Add other mark stuff to container
                        if (container is Tire_Small_Container tireSmallContainer) {
                            // tireinfotext1
                            string tireinfotext1 = string.Empty;
                            // The first line is built with trailing spaces and then normalized.
                            // For example, "Brand", an empty model and size "205/55 R16" "91" "V"
                            // give "Brand 205/55 R16 91V".
                            if (ShowTireManufacturer && !string.IsNullOrEmpty(map.Manufacturer))
                                tireinfotext1 += $"{map.Manufacturer} ";
                            if (ShowTireModel && !string.IsNullOrEmpty(map.Model))
                                tireinfotext1 += $"{map.Model} ";
                            if (ShowTireSize)
                                tireinfotext1 += $"{map.TireSize} {map.LoadIndex}{map.SpeedIndex} ";
                            if (ShowTireDOT && !string.IsNullOrEmpty(map.Dot))
                                tireinfotext1 += $"| DOT: {map.Dot}";
                            // Collapses whitespace runs into one space, which also cleans up the
                            // extra spaces ShowTireSize adds when size or indices are empty.
                            tireinfotext1 = Regex.Replace(tireinfotext1.Trim(), @"\s+", " ");

                            // tireinfotext2
                            string tireinfotext2 = string.Empty;
                            // Tires with an unknown season add nothing to the season line.
                            if (showSeasonPerTire) {
                                if (map.Season == ETireSeasons.SummerTire) {
                                    tireinfotext2 += $" {Tirescan.Core.Properties.Strings.SummerTires} | ";
                                } else if (map.Season == ETireSeasons.WinterTire) {
                                    tireinfotext2 += $" {Tirescan.Core.Properties.Strings.WinterTires} | ";
                                } else if (map.Season == ETireSeasons.AllSeasonTire) {
                                    tireinfotext2 += $" {Tirescan.Core.Properties.Strings.AllSeasonTires} | ";
                                }
                            }

                            if (ShowTireOtherMarks) {
                                if (map.HasRunFlat) {
                                    // Each mark is appended as " label ✓ | ", and the trailing
                                    // separator is cut off below.
                                    tireinfotext2 += $" {Tirescan.Core.Properties.Strings.RunFlat} ✓ | ";
                                }
                                if (map.HasSealInside) {
                                    tireinfotext2 += $" {Tirescan.Core.Properties.Strings.SealInside} ✓ | ";
                                }
                                if (map.HasStuds) {
                                    tireinfotext2 += $" {Tirescan.Core.Properties.Strings.Studs} ✓ | ";
                                }
                                if (map.HasNoiseCancelling) {
                                    tireinfotext2 += $" {Tirescan.Core.Properties.Strings.NoiseOptimized} ✓ | ";
                                }
                                string originalEquipmentLabels = map.CreateOriginalEquipmentLabelString(false);
                                // Joins only the non-blank values of the additional labels and the
                                // original equipment labels with ", ".
                                string additionalMarks = String.Join(", ", new string[] { map.AdditionalLabels, originalEquipmentLabels }.Where(s => !string.IsNullOrWhiteSpace(s))).Trim();
                                if (!string.IsNullOrEmpty(additionalMarks)) {
                                    tireinfotext2 += $" {Tirescan.Core.Properties.Strings.AdditionalLabels}: {additionalMarks}";
                                }

                                // Strips trailing spaces and pipes, e.g. " Run Flat ✓ |  Studs ✓ |
                                // " becomes " Run Flat ✓ |  Studs ✓".
                                tireinfotext2 = tireinfotext2.TrimEnd(new char[] { ' ', '|' });
                            }

                            // tireinfotext3
                            string tireinfotext3 = string.Empty;
                            if (ShowTireComment && !string.IsNullOrEmpty(map.Comment)) {
                                tireinfotext3 += $"{Tirescan.Core.Properties.Strings.Comment}: {map.Comment.Trim()}";
                            }

                            // Empty lines are dropped, so a small container receives between zero
                            // and three text lines in a fixed order.
                            tireSmallContainer.TireInfoTexts = new string[] { tireinfotext1, tireinfotext2, tireinfotext3 }.Where(row => !string.IsNullOrEmpty(row));
                        } else if (container is TireDetailContainer tireDetailContainer) {
                            // Additional tire infos

                            // Prepare table with additional infos
                            List<KeyValuePair<string, string>> tireInfos = new List<KeyValuePair<string, string>>();

                            if (ShowTireManufacturer && !string.IsNullOrEmpty(map.Manufacturer)) {
                                tireInfos.Add(KeyValuePair.Create($"{Tirescan.Core.Properties.Strings.Manufacturer}:", map.Manufacturer));
                            }
                            if (ShowTireModel && !string.IsNullOrEmpty(map.Model)) {
                                tireInfos.Add(KeyValuePair.Create($"{Tirescan.Core.Properties.Strings.Model}:", map.Model));
                            }
                            if (ShowTireSize) {
                                string size = $"{map.TireSize} {map.LoadIndex}{map.SpeedIndex}";
                                // The composed size is never null but is " " when all three parts
                                // are empty, which this check filters out.
                                if (!string.IsNullOrWhiteSpace(size)) {
                                    tireInfos.Add(KeyValuePair.Create($"{Tirescan.Core.Properties.Strings.TireSize}:", size.Trim()));
                                }
                            }
                            if (ShowTireDOT && !string.IsNullOrEmpty(map.Dot)) {
                                tireInfos.Add(KeyValuePair.Create($"{Tirescan.Core.Properties.Strings.Dot}:", map.Dot));
                            }
                            if (ShowRimDesignation && !string.IsNullOrEmpty(map.RimDesignation)) {
                                tireInfos.Add(KeyValuePair.Create($"{Tirescan.Core.Properties.Strings.RimSize}:", map.RimDesignation));
                            }
                            if (ShowTireOtherMarks) {
                                string markers = string.Empty;
                                if (map.HasRunFlat) {
                                    markers += $" {Tirescan.Core.Properties.Strings.RunFlat} ✓ | ";
                                }
                                if (map.HasSealInside) {
                                    markers += $" {Tirescan.Core.Properties.Strings.SealInside} ✓ | ";
                                }
                                if (map.HasStuds) {
                                    markers += $" {Tirescan.Core.Properties.Strings.Studs} ✓ | ";
                                }
                                if (map.HasNoiseCancelling) {
                                    markers += $" {Tirescan.Core.Properties.Strings.NoiseOptimized} ✓ | ";
                                }
                                // The same trailing-separator cleanup as in the small container:
                                // the last " | " is removed before the row is added.
                                markers = markers.TrimEnd(new char[] { ' ', '|' });
                                if (!string.IsNullOrEmpty(markers)) {
                                    tireInfos.Add(KeyValuePair.Create($"{Tirescan.Core.Properties.Strings.Properties}:", markers));
                                }
                                string additionalMarks = String.Join(", ", new string[] { map.AdditionalLabels, map.CreateOriginalEquipmentLabelString(false) }.Where(s => !string.IsNullOrWhiteSpace(s))).Trim();
                                if (!string.IsNullOrEmpty(additionalMarks)) {
                                    tireInfos.Add(KeyValuePair.Create($"{Tirescan.Core.Properties.Strings.AdditionalLabels}:", additionalMarks));
                                }

                                // A NaN pressure is treated as missing and gets no row; other
                                // values are formatted in PressureUnit.
                                if (!float.IsNaN(map.Pressure)) {
                                    tireInfos.Add(KeyValuePair.Create($"{Tirescan.Core.Properties.Strings.Pressure}:", Translator.FormatPressureValue(map.Pressure, PressureUnit)));
                                }

                                if (map.CustomProperties != null) {
                                    foreach (var customProp in map.CustomProperties) {
                                        // A null custom value becomes an empty row value rather
                                        // than being skipped.
                                        tireInfos.Add(KeyValuePair.Create($"{customProp.GetTranslatedDisplayName()}:", GetCustomPropertyValue(customProp) ?? string.Empty));
                                    }
                                }
                            }

                            if (ShowTireComment && !string.IsNullOrEmpty(map.Comment)) {
                                tireInfos.Add(KeyValuePair.Create(Tirescan.Core.Properties.Strings.Comment + ":", map.Comment));
                            }

                            tireDetailContainer.TireData = tireInfos;
                        }

                        // Null maps returned early, so their slots stay null.
                        containers[i] = container;
                    });

                    report.ContentContainer = containers;
                }
            }

            // Protocol is replaced on every successful call, and by null when no report was built.
            Protocol = report;
            return true;
        }

        /// <summary>
        /// Drops the stored report; the next CreateProtocol builds a new one.
        /// </summary>
        public void ClearPrintout() {
            Protocol = null;
        }

        /// <summary>
        /// Exactly four project types are accepted: PkwProject4W, SingleTireProject, LkwProject and
        /// CustomTireProject.
        /// </summary>
        public static bool IsPrintoutSupported(IMapProject project) {
            return project is PkwProject4W || project is SingleTireProject || project is LkwProject || project is CustomTireProject;
        }

        /// <summary>
        /// Each settings row is expected as "\"Key\";\"Alias\";\"User\";". For example,
        /// "\"Vin\";\"Chassis\";\"\";" yields Vin, "Chassis" and "". Rows that are empty or whose
        /// first field does not parse as EPrintKeys are skipped, and the result is an empty array
        /// rather than null when nothing is stored.
        /// </summary>
        public static ProtocolListEntry[] GetPrintoutListKeys() {
            List<ProtocolListEntry> result = new List<ProtocolListEntry>();
            StringCollection appSettingPrintListKeys = Tirescan.Core.Properties.Print.Default.PrintListKeys;
            

            // The lazy pattern ends each field at the first quote followed by a semicolon. That
            // works because SetPrintoutListKeys removes quotes from stored values.
            Regex myRegEx = new Regex("\".*?\";");

            if (appSettingPrintListKeys != null) {
                foreach (string row in appSettingPrintListKeys) {
                    if (!string.IsNullOrEmpty(row)) {
                        MatchCollection matches = myRegEx.Matches(row);
                        List<string> strings = new List<string>();
                        foreach (var match in matches) {
                            string matchString = match.ToString();
                            // Removes the leading quote, then the trailing semicolon, then the
                            // closing quote, leaving only the field text.
                            matchString = matchString.TrimStart('\"');
                            matchString = matchString.TrimEnd(';');
                            matchString = matchString.TrimEnd('\"');

                            strings.Add(matchString);
                        }

                        string alias = "";
                        string useKey = "";
                        // Missing second or third fields become empty strings instead of failing
                        // the row.
                        if (strings.Count > 0 && Enum.TryParse(strings[0], out EPrintKeys ePrintKey)) {
                            if (strings.Count > 1)
                                alias = strings[1];
                            else
                                alias = "";

                            if (strings.Count > 2)
                                useKey = strings[2];
                            else
                                useKey = "";

                            var listKey = new ProtocolListEntry {
                                PrintKey = ePrintKey,
                                AliasName = alias,
                                UserKeyName = useKey,
                            };

                            result.Add(listKey);
                        }
                    }
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Writes rows in the format GetPrintoutListKeys reads, with quotes removed from alias and
        /// user names. A null alias or user name is written as an empty field, and a null array
        /// stores an empty collection.
        /// </summary>
        public static void SetPrintoutListKeys(ProtocolListEntry[] entries) {
            var collection = new StringCollection();
            if (entries != null) {
                foreach (var entry in entries) {
                    string row = "";
                    row += "\"" + entry.PrintKey.ToString() + "\";";
                    row += "\"" + entry.AliasName?.Replace("\"", string.Empty) + "\";";
                    row += "\"" + entry.UserKeyName?.Replace("\"", string.Empty) + "\";";
                    collection.Add(row);
                }
            }

            Tirescan.Core.Properties.Print.Default.PrintListKeys = collection;
        }

        #endregion

        #region Private
        private static string GetCustomPropertyValue(CustomPropertyBase customProperty) {
            // A check property yields "✓" when checked and an empty string when not. Any other
            // property yields its StringValue, and a null argument yields null.
            string value = (customProperty as CustomCheckProperty) is CustomCheckProperty checkProperty ? checkProperty.Checked ? "✓" : string.Empty : customProperty?.StringValue;

            return value;
        }
        #endregion

        #region Types
        /// <summary>
        /// Chosen once per report in CreateProtocol and used to create the matching container for
        /// each tire.
        /// </summary>
        private enum ContainerType {
            SmallTireContainer,
            BigTireContainer,
            DetailTireContainer
        }
        #endregion
    }
}
