using System.Drawing;
using System.Drawing.Text;
using System.Linq;

namespace LANNELIO
{
    /// <summary>
    /// Manager for finding font symbols.
    /// All icon and symbol font faces can be found at https://docs.microsoft.com/en-us/windows/win32/uxguide/vis-icons#guidelines-and-checklists
    /// </summary>
    public static class SymbolFont
    {
        /// <summary>
        /// Can be found in systems >= Windows Vista.
        /// </summary>
        public static SegoeUiSymbolFont SegoeUiSymbolFont { get; } = new SegoeUiSymbolFont();

        /// <summary>
        /// Can be found in systems >= Windows 10.
        /// </summary>
        public static SegoeMdl2AssetsFont SegoeMdl2AssetsFont { get; } = new SegoeMdl2AssetsFont();

        /// <summary>
        /// Can be found in systems >= Windows 11.
        /// </summary>
        public static SegoeFluentIconsFont SegoeFluentIconsFont { get; } = new SegoeFluentIconsFont();
    }

    public abstract class SymbolFontBase
    {
        /// <summary>
        /// Null means not checked yet; the first read of IsFontFamilyAvailable stores the result,
        /// so fonts installed later are not noticed.
        /// </summary>
        public bool? _isFontFamilyAvailable = null;

        public abstract string FontFamily { get; }

        public virtual bool IsFontFamilyAvailable
        {
            get
            {
                if (_isFontFamilyAvailable == null)
                {
                    // Compares the exact family name, case-sensitive, against every installed
                    // family; the collection is built each time until a result is cached.
                    _isFontFamilyAvailable = new InstalledFontCollection().Families.Any(fam => fam.Name == FontFamily);
                }
                return _isFontFamilyAvailable.Value;
            }
        }

        public virtual Font CreateFont(float emSize, FontStyle style = FontStyle.Regular)
        {
            // GDI+ substitutes a fallback family when the name is not installed, so check
            // IsFontFamilyAvailable first if the symbols must render.
            return new Font(FontFamily, emSize, style);
        }
    }

    /// <summary>
    /// Segoe UI Symbol font.
    /// Can be found in systems >= Windows Vista.
    /// </summary>
    public class SegoeUiSymbolFont : SymbolFontBase
    {
        /// <summary>
        /// Must match the installed family name exactly, since both the availability check and
        /// CreateFont use it.
        /// </summary>
        public override string FontFamily => "Segoe UI Symbol";

        #region Symbol codes.

        /// <summary>
        /// Deactivated symbol.
        /// </summary>
        public static string SymbolDeactivated => "\uE25B";

        /// <summary>
        /// Hand symbol.
        /// </summary>
        public static string SymbolHand => "✋";

        /// <summary>
        /// Old style but neat.
        /// </summary>
        public static string NoAppBarButtonStyle => "\uE10A";

        #endregion
    }
}
