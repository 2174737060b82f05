/*
 * Settings for the picture gallery window: a title plus switches that all default to true. Default
 * builds a new instance on each read, so changing one never affects later reads.
 */
namespace Tirescan.Gui
{
    public class TirePictureGalleryOptions
    {

        public string WindowTitle { get; set; }
        public bool ShowThumbnailPanel { get; set; } = true;
        public bool AllowAddPictures { get; set; } = true;
        public bool AllowDeletePictures { get; set; } = true;
        public bool AllowTakePhoto { get; set; } = true;

        public static TirePictureGalleryOptions Default
        {
            get
            {
                return new TirePictureGalleryOptions();
            }
        }

    }
}
