using Tirescan.Data;

namespace Tirescan.Core
{
    /// <summary>
    /// Settings for the XML export. The explicit parameterless constructor sets the defaults, so
    /// "new ExportXmlSettings()" gets them while "default(ExportXmlSettings)" leaves every field
    /// zero or false.
    /// </summary>
    public struct ExportXmlSettings
    {
        /// <summary>
        /// true, if the plausability of the data validation will be ignored
        /// </summary>
        public bool ExportUnplausibleValues { get; set; }

        /// <summary>
        /// Major version of the export format, defaulting to Exporter.NewestVersion.Major.
        /// </summary>
        public int ExportMajorVersion { get; set; }

        /// <summary>
        /// number of decimal places for the data.
        /// Will be used within the units mm, mm³/³, N/mm, mbar, N for output
        /// </summary>
        public int DecimalPlaces { get; set; }

        /// <summary>
        /// Specified whether the customers service recommendation data will be output or not
        /// </summary>
        public bool OutputVehicleServiceRecommendations { get; set; }

        /// <summary>
        /// Determines how the new information about a mixed setup will be used to determine the treadwear starting point tire via alignment and if not possible the standard logic will be used
        /// </summary>
        public EMixedTireSetupDetermination MixedTireSetupDetermination { get; set; }

        /// <summary>
        /// The maximum deviation of the tread width (in mm) between the most worn tire and the most plausible replacement tire from front to the rear mounted tire,
        /// so that it will still be determined as a new to old tire setup. If set, the PreviousFront/Rear tire attributes will be added to the TwConf attribute to clarify this information.
        /// Set to negative values to disable this function.
        /// </summary>
        public float MixedTireSetupTreadWidthDeviation { get; set; }

        public ExportXmlSettings()
        {
            // Zero keeps the tread width deviation check enabled with no tolerance; only negative
            // values disable it.
            MixedTireSetupTreadWidthDeviation = 0;
            OutputVehicleServiceRecommendations = true;
            MixedTireSetupDetermination = EMixedTireSetupDetermination.None;
            ExportUnplausibleValues = false;
            // Taken from Exporter.NewestVersion each time a settings value is built, so new
            // settings follow the newest format.
            ExportMajorVersion = Exporter.NewestVersion.Major;
            DecimalPlaces = 1;
        }
    }
}
