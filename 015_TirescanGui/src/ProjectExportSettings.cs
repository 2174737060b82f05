namespace Tirescan.Gui
{
	/// <summary>
	/// Settings structure for exporting a project as PDF.
	/// </summary>
	public struct ProjectExportSettings
    {
        /// <summary>
        /// If true, depth images are shown as 180° rotated, so rightmost side is first.
        /// </summary>
        public bool TreadDepthImageShowInnerOuterSides { readonly get; set; } = false;
        /// <summary>
        /// If true, retries to export if the export service is busy.
        /// </summary>
        public bool AllowRetry { readonly get; set; } = true;
        /// <summary>
        /// If true, the PDF file will be overwritten.
        /// </summary>
        public bool ForceOverwrite { readonly get; set; } = false;
        /// <summary>
        /// If true, the directory, where the PDF file should be exported will be deleted
        /// (preventing further overwrite issues).
        /// </summary>
        public bool DeleteDirectoryWhenOverwrite { readonly get; set; } = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectExportSettings"/> structure with
		/// default values.
		/// </summary>
		public ProjectExportSettings()
		{
		}
	}
}
