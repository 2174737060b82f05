using System.Drawing;
using Tirescan.Data;

namespace Tirescan.Core;

/// <summary>
/// Stores photo metadata as strings in AddtionalOptions. A key that is missing or cannot be parsed
/// reads as "not set" or false.
/// </summary>
public static class TirePhotoOptions
{
    public const string IMG_TIRE_AREA_KEY = "IMG_TIRE_AREA";
    public const string IMG_IS_TIRE_AREA_CROPPED = "IMG_IS_TIRE_AREA_CROPPED";
    public const string IMG_IS_TIRE_AREA_BLURRED = "IMG_IS_TIRE_AREA_BLURRED";
    public const string IMG_IS_TIRE_AREA_MARKED = "IMG_IS_TIRE_AREA_MARKED";

    #region Image Tire Area
    /// <summary>
    /// Checks the given <paramref name="tirePhoto"/> for an <see cref="ImageTireArea"/> object, which it contains, and will return it.
    /// </summary>
    public static bool TryGetTireArea(TireScanPhoto tirePhoto, out ImageTireArea? tireArea)
    {
        ArgumentNullException.ThrowIfNull(tirePhoto);

        if (tirePhoto.AddtionalOptions.TryGetValue(IMG_TIRE_AREA_KEY, out var tireAreaStr))
        {
            // Parse stored string and try to restore the tire area
            var rectCoords = tireAreaStr?.Split(';');
            if (rectCoords is { Length: >= 4 } &&
                int.TryParse(rectCoords[0], out var x) &&
                int.TryParse(rectCoords[1], out var y) &&
                int.TryParse(rectCoords[2], out var width) &&
                int.TryParse(rectCoords[3], out var height)
                )
            {
                var area = new Rectangle(x, y, width, height);
                tireArea = new ImageTireArea(area);
                return true;
            }
        }

        tireArea = null;
        return false;
    }


    /// <summary>
    /// Stores the <paramref name="tireArea"/> within the given <paramref name="tirePhoto"/>
    /// </summary>
    /// <param name="tirePhoto">The target container</param>
    /// <param name="tireArea">The area to store</param>
    public static void SetTireArea(TireScanPhoto tirePhoto, ImageTireArea? tireArea)
    {
        ArgumentNullException.ThrowIfNull(tirePhoto);

        // A null or invalid area removes the key, so a later read returns false instead of an
        // outdated rectangle.
        if (tireArea is null || !tireArea.IsValid)
        {
            tirePhoto.AddtionalOptions.Remove(IMG_TIRE_AREA_KEY);
        }
        else
        {
            // The field order must match the parsing in TryGetTireArea.
            var serializedTireArea = $"{tireArea.TireArea.X};{tireArea.TireArea.Y};{tireArea.TireArea.Width};{tireArea.TireArea.Height}";

            tirePhoto.AddtionalOptions[IMG_TIRE_AREA_KEY] = serializedTireArea;
        }
    }

    #endregion Image Tire Area

    #region Cropping

    /// <summary>
    /// Returns true if the given <paramref name="tirePhoto"/> is cropped, otherwise returns false.
    /// </summary>
    public static bool GetIsTireAreaCropped(TireScanPhoto tirePhoto)
    {
        ArgumentNullException.ThrowIfNull(tirePhoto);

        if (tirePhoto.AddtionalOptions.TryGetValue(IMG_IS_TIRE_AREA_CROPPED, out var strCropped) &&
            bool.TryParse(strCropped, out var isCropped))
        {
            return isCropped;
        }
        return false;
    }

    /// <summary>
    /// Resets the crop flag of the given <paramref name="tirePhoto"/> (use <see langword="null"/> as <paramref name="isCropped"/> value).
    /// </summary>
    public static void SetIsTireAreaCropped(TireScanPhoto tirePhoto, bool? isCropped)
    {
        ArgumentNullException.ThrowIfNull(tirePhoto);

        if (isCropped is not null)
        {
            tirePhoto.AddtionalOptions[IMG_IS_TIRE_AREA_CROPPED] = isCropped.Value.ToString();
        }
        else
        {
            tirePhoto.AddtionalOptions.Remove(IMG_IS_TIRE_AREA_CROPPED);
        }
    }
    #endregion Cropping

    #region Blurring

    /// <summary>
    /// Returns true if the given <paramref name="tirePhoto"/> is blurred, otherwise returns false.
    /// </summary>
    public static bool GetIsTireAreaBlurred(TireScanPhoto tirePhoto)
    {
        ArgumentNullException.ThrowIfNull(tirePhoto);

        if (tirePhoto.AddtionalOptions.TryGetValue(IMG_IS_TIRE_AREA_BLURRED, out var strBlurred) &&
            bool.TryParse(strBlurred, out var isBlurred))
        {
            return isBlurred;
        }
        return false;
    }

    /// <summary>
    /// Resets the blur flag of the given <paramref name="tirePhoto"/> (use <see langword="null"/> as <paramref name="isBlurred"/> value).
    /// </summary>
    public static void SetIsTireAreaBlurred(TireScanPhoto tirePhoto, bool? isBlurred)
    {
        ArgumentNullException.ThrowIfNull(tirePhoto);

        if (isBlurred is not null)
        {
            tirePhoto.AddtionalOptions[IMG_IS_TIRE_AREA_BLURRED] = isBlurred.Value.ToString();
        }
        else
        {
            tirePhoto.AddtionalOptions.Remove(IMG_IS_TIRE_AREA_BLURRED);
        }
    }
    #endregion Blurring

    #region Marking

    /// <summary>
    /// Returns true if the given <paramref name="tirePhoto"/> is marked, otherwise returns false.
    /// </summary>
    public static bool GetIsTireAreaMarked(TireScanPhoto tirePhoto)
    {
        ArgumentNullException.ThrowIfNull(tirePhoto);

        if (tirePhoto.AddtionalOptions.TryGetValue(IMG_IS_TIRE_AREA_MARKED, out var strMarked) &&
            bool.TryParse(strMarked, out var isMarked))
        {
            return isMarked;
        }
        return false;
    }

    /// <summary>
    /// Resets the marked flag of the given <paramref name="tirePhoto"/> (use <see langword="null"/> as <paramref name="isMarked"/> value).
    /// </summary>
    public static void SetIsTireAreaMarked(TireScanPhoto tirePhoto, bool? isMarked)
    {
        ArgumentNullException.ThrowIfNull(tirePhoto);

        if (isMarked is not null)
        {
            tirePhoto.AddtionalOptions[IMG_IS_TIRE_AREA_MARKED] = isMarked.Value.ToString();
        }
        else
        {
            tirePhoto.AddtionalOptions.Remove(IMG_IS_TIRE_AREA_MARKED);
        }
    }

    #endregion Marking
}
