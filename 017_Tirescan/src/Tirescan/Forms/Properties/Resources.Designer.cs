using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace Tirescan.Forms.Properties;

[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
[System.Diagnostics.DebuggerNonUserCode]
public class Resources
{
    private static ResourceManager resourceMan;
    private static CultureInfo resourceCulture;

    internal Resources()
    {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static ResourceManager ResourceManager
    {
        get
        {
            if (resourceMan == null)
            {
                resourceMan = new ResourceManager("Tirescan.Forms.Properties.Resources", typeof(Resources).Assembly);
            }
            return resourceMan;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static CultureInfo Culture
    {
        get { return resourceCulture; }
        set { resourceCulture = value; }
    }

    private static Bitmap GetBitmap(string name)
    {
        return (Bitmap)ResourceManager.GetObject(name, resourceCulture);
    }

    public static Bitmap Accept_24x24 => GetBitmap("Accept_24x24");
    public static Bitmap Accept_weiss_16x16 => GetBitmap("Accept_weiss_16x16");
    public static Bitmap Add_16x16_dark => GetBitmap("Add_16x16_dark");
    public static Bitmap Add_24x24_dark => GetBitmap("Add_24x24_dark");
    public static Bitmap Archive_16x16_dark => GetBitmap("Archive_16x16_dark");
    public static Bitmap Archive_24x24_dark => GetBitmap("Archive_24x24_dark");
    public static Bitmap ArrowTop_16x16 => GetBitmap("ArrowTop_16x16");
    public static Bitmap BlurTire_24x24 => GetBitmap("BlurTire_24x24");
    public static Bitmap Cancel_weiss_16x16 => GetBitmap("Cancel_weiss_16x16");
    public static Bitmap Cancel_weiss_64x64 => GetBitmap("Cancel_weiss_64x64");
    public static Bitmap Close_16x => GetBitmap("Close_16x");
    public static Bitmap Close_24x24 => GetBitmap("Close_24x24");
    public static Bitmap CropTire_24x24 => GetBitmap("CropTire_24x24");
    public static Bitmap Cut_16x => GetBitmap("Cut_16x");
    public static Bitmap Delete_24x24 => GetBitmap("Delete_24x24");
    public static Bitmap Down_16x16 => GetBitmap("Down_16x16");
    public static Bitmap Expand_16x16 => GetBitmap("Expand_16x16");
    public static Bitmap Expand_16x16_light => GetBitmap("Expand_16x16_light");
    public static Bitmap Expand_24x24_dark => GetBitmap("Expand_24x24_dark");
    public static Bitmap Expand_32x32_dark => GetBitmap("Expand_32x32_dark");
    public static Bitmap Export_16x16 => GetBitmap("Export_16x16");
    public static Bitmap Export_24x24_dark => GetBitmap("Export_24x24_dark");
    public static Bitmap Export_32x32_dark => GetBitmap("Export_32x32_dark");
    public static Bitmap FitToScreen_16x_32 => GetBitmap("FitToScreen_16x_32");
    public static Bitmap Hamburger_24x24_dark => GetBitmap("Hamburger_24x24_dark");
    public static Bitmap Hamburger_24x24_light => GetBitmap("Hamburger_24x24_light");
    public static Bitmap Help_16x16 => GetBitmap("Help_16x16");
    public static Bitmap Help_32x32_dark => GetBitmap("Help_32x32_dark");
    public static Bitmap Language_16x16_dark => GetBitmap("Language_16x16_dark");
    public static Bitmap Language_24x24_dark => GetBitmap("Language_24x24_dark");
    public static Bitmap Language_Table_16x16_dark => GetBitmap("Language_Table_16x16_dark");
    public static Bitmap Loading_64x64 => GetBitmap("Loading_64x64");
    public static Bitmap Open_24x24_dark => GetBitmap("Open_24x24_dark");
    public static Bitmap Photo_16x16 => GetBitmap("Photo_16x16");
    public static Bitmap Photo_24x24 => GetBitmap("Photo_24x24");
    public static Bitmap PKW => GetBitmap("PKW");
    public static Bitmap PointChart_16x => GetBitmap("PointChart_16x");
    public static Bitmap Redo_24x24_dark => GetBitmap("Redo_24x24_dark");
    public static Bitmap Refresh_32x32 => GetBitmap("Refresh_32x32");
    public static Bitmap Reifen => GetBitmap("Reifen");
    public static Bitmap Reload_16x16 => GetBitmap("Reload_16x16");
    public static Bitmap Remove_16x16 => GetBitmap("Remove_16x16");
    public static Bitmap Remove_24x24 => GetBitmap("Remove_24x24");
    public static Bitmap Season_Allweather_24x24_dark => GetBitmap("Season_Allweather_24x24_dark");
    public static Bitmap Season_Allweather_32x32_dark => GetBitmap("Season_Allweather_32x32_dark");
    public static Bitmap Season_Allweather_40x40_color => GetBitmap("Season_Allweather_40x40_color");
    public static Bitmap Season_Allweather_40x40_dark => GetBitmap("Season_Allweather_40x40_dark");
    public static Bitmap Season_Allweather_48x48_color => GetBitmap("Season_Allweather_48x48_color");
    public static Bitmap Season_Summer_24x24_dark => GetBitmap("Season_Summer_24x24_dark");
    public static Bitmap Season_Summer_32x32_dark => GetBitmap("Season_Summer_32x32_dark");
    public static Bitmap Season_Summer_40x40_color => GetBitmap("Season_Summer_40x40_color");
    public static Bitmap Season_Summer_40x40_dark => GetBitmap("Season_Summer_40x40_dark");
    public static Bitmap Season_Summer_48x48_color => GetBitmap("Season_Summer_48x48_color");
    public static Bitmap Season_Winter_24x24_dark => GetBitmap("Season_Winter_24x24_dark");
    public static Bitmap Season_Winter_32x32_dark => GetBitmap("Season_Winter_32x32_dark");
    public static Bitmap Season_Winter_40x40_color => GetBitmap("Season_Winter_40x40_color");
    public static Bitmap Season_Winter_40x40_dark => GetBitmap("Season_Winter_40x40_dark");
    public static Bitmap Season_Winter_48x48_color => GetBitmap("Season_Winter_48x48_color");
    public static Bitmap SignYellow_24x24 => GetBitmap("SignYellow_24x24");
    public static Bitmap SizeToFit_24x24 => GetBitmap("SizeToFit_24x24");
    public static Bitmap Tire_normal => GetBitmap("Tire_normal");
    public static Bitmap Tire_selected => GetBitmap("Tire_selected");
    public static Bitmap Undo_24x24_dark => GetBitmap("Undo_24x24_dark");
    public static Bitmap Up_16x16 => GetBitmap("Up_16x16");
    public static Bitmap Video_16x16_dark => GetBitmap("Video_16x16_dark");
    public static Bitmap Video_24x24_dark => GetBitmap("Video_24x24_dark");
    public static Bitmap VSO_F12_Checkmark_16x => GetBitmap("VSO_F12_Checkmark_16x");
    public static Bitmap Zoom_16x16 => GetBitmap("Zoom_16x16");
    public static Bitmap ZoomIn_16x16 => GetBitmap("ZoomIn_16x16");
    public static Bitmap ZoomIn_24x24 => GetBitmap("ZoomIn_24x24");
    public static Bitmap ZoomOut_16x16 => GetBitmap("ZoomOut_16x16");
    public static Bitmap ZoomOut_24x24 => GetBitmap("ZoomOut_24x24");
    public static Bitmap ZoomToFit_16x16 => GetBitmap("ZoomToFit_16x16");
}
