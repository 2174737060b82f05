using System.Text.RegularExpressions;
using System;
using System.Globalization;

namespace LANNELIO;

/// <summary>
/// Contains information about a tire size. EX: 215/65R16
/// </summary>
public class TireSize
{
    /// <summary>
    /// Is reported in millimeters.
    /// </summary>
    public float Width { get; set; }

    /// <summary>
    /// Aspect ratio the tire. 
    /// </summary>
    public float Ratio { get; set; }

    /// <summary>
    /// Which diameter of the outer rim the tire was designed for. 
    /// For a 215/65R16 tire, the tire would be designed to fit a 16-inch diameter rim.
    /// </summary>
    public float RimDiameter { get; set; }

    /// <summary>
    /// A size counts as valid only when all three parts are positive, so a failed Parse is never
    /// valid.
    /// </summary>
    public bool IsValid => (Width > 0 && Ratio > 0 && RimDiameter > 0);

    #region Constructors
    public TireSize() { }

    /// <param name="width">Width in Millimeters</param>
    /// <param name="ratio"></param>
    /// <param name="rimDiameter"></param>
    public TireSize(float width, float ratio, float rimDiameter) : this()
    {
        Width = width;
        Ratio = ratio;
        RimDiameter = rimDiameter;
    }
    #endregion //Constructors

    /// <summary>
    /// This never returns null. Text that does not match gives a size of all zeros. Spaces are
    /// taken out first, so "215 / 65 R 16" still parses. Letters are allowed around the R, as in
    /// "215/65ZR17". Digit runs too large for a float parse into large or infinite values.
    /// </summary>
    public static TireSize Parse(string sizeString)
    {
        var size = new TireSize();

        if (!string.IsNullOrEmpty(sizeString))
        {
            // Remove spaces from the string
            sizeString = sizeString.Replace(" ", "");

            // Regular expression to match the provided sizeString format
            var regex = new Regex(@"(\d+)\s*/\s*(\d+)[A-Za-z\s]*R[A-Za-z\s]*(\d+)");

            // Match the sizeString against the regex
            var match = regex.Match(sizeString);

            if (match.Success)
            {
                size.Width = float.Parse(match.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
                size.Ratio = float.Parse(match.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture);
                size.RimDiameter = float.Parse(match.Groups[3].Value, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        return size;
    }



    /// <summary>
    /// The catch turns any exception from Parse into a false result. Sizes that are not valid also
    /// return false with size set to null.
    /// </summary>
    public static bool TryParse(string sizeString, out TireSize size)
    {
        try
        {
            var parsedSize = Parse(sizeString);
            if (parsedSize.IsValid)
            {
                size = parsedSize;
                return true;
            }
        }
        catch
        {
            // ignored
        }

        size = null;
        return false;
    }

    /// <summary>
    /// Calculate tire diameter. Result is in millimeters (mm)
    /// </summary>
    /// <param name="width">width is metric in millimeters</param>
    /// <param name="ratio">ratio represents a percentage of the tire’s height-to-width ratio defined by the tire aspect ratio</param>
    /// <param name="rimDiameter">DiameterOfRim represents the inches of the wheel diameter.</param>
    public static float GetTireDiameter(float width, float ratio, float rimDiameter)
    {
        if (width != 0 && ratio != 0 && rimDiameter != 0)
        {
            // An inch is 25.4 mm, so this is the rim in mm plus two sidewall heights. For
            // 215/65R16 that is 406.4 + 279.5 = 685.9, which is the
            // full outer diameter.
            return (rimDiameter * 25.4f) + (2 * width * ratio / 100);
        }

        return 0;
    }

    public float GetTireDiameter() => GetTireDiameter(Width, Ratio, RimDiameter);

    public static bool operator ==(TireSize obj1, TireSize obj2)
    {
        if (ReferenceEquals(obj1, obj2))
        {
            return true;
        }
        if ((obj1 is null) || (obj2 is null))
        {
            return false;
        }
        // Exact float comparison is used. Parsed whole numbers compare reliably this way, but
        // computed values may not.
        return (obj1.Width == obj2.Width) && (obj1.Ratio == obj2.Ratio) && (obj1.RimDiameter == obj2.RimDiameter);
    }

    public static bool operator !=(TireSize obj1, TireSize obj2) => !(obj1 == obj2);

    public override bool Equals(object obj)
    {
        if (obj == null || GetType() != obj.GetType())
        {
            return false;
        }
        return this == (TireSize)obj;
    }

    /// <summary>
    /// XOR of the three parts means that swapping equal values between fields, such as width and
    /// ratio, gives the same hash.
    /// </summary>
    public override int GetHashCode() => Width.GetHashCode() ^ Ratio.GetHashCode() ^ RimDiameter.GetHashCode();

    public override string ToString()
    {
        // A missing part shows as "?", so a failed parse prints "?/?R?". ToString uses the current
        // culture, while Parse uses the invariant one.
        return $"{(Width > 0 ? Width.ToString() : "?")}/{(Ratio > 0 ? Ratio.ToString() : "?")}R{(RimDiameter > 0 ? RimDiameter.ToString() : "?")}";
    }
}
