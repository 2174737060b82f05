namespace LANNELIO
{
    /// <summary>
    /// A symbol font based on <see href="https://learn.microsoft.com/en-us/windows/apps/design/style/segoe-fluent-icons-font">Segoe Fluent Icon Font</see>.
    /// </summary>
    public class SegoeFluentIconsFont : SymbolFontBase
    {
        /// <summary>
        /// The family name Windows looks up when this font is drawn; it must match the installed
        /// font's name exactly.
        /// </summary>
        public override string FontFamily => "Segoe Fluent Icons";

        public SegoeFluentIconsFont()
        { }
    }
}
