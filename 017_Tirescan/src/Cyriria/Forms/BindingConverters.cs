/*
 * Handlers for the Format and Parse events of a WinForms Binding, each replacing e.Value in place.
 * They scale between stored fractions and shown percentages, turn null or empty checks into
 * booleans, and negate bools.
 */
namespace Tirescan.Forms;

public static class BindingConverters
{
    public static void ConvertFloatToPercentage(object sender, ConvertEventArgs e)
    {
        // e.Value must be a boxed float or null. Null becomes 0m, and 0.25f becomes 25m.
        e.Value = Convert.ToDecimal((float)(e.Value ?? 0f) * 100f);
    }
    public static void ConvertPercentageToFloat(object sender, ConvertEventArgs e)
    {
        e.Value = Convert.ToSingle(e.Value) / 100;
    }

    /// <summary>
    /// ChangeType then converts the decimal to e.DesiredType, so a double target receives 25.0 for
    /// 0.25f.
    /// </summary>
    public static void ConvertPercentage(object sender, ConvertEventArgs e)
    {
        // Convert 0.5 to 50.0, in the type of the bound property (decimal or double).
        e.Value = System.Convert.ChangeType(System.Convert.ToDecimal((float)(e.Value ?? 0f) * 100), e.DesiredType);
    }

    public static void ParsePercentage(object sender, ConvertEventArgs e)
    {
        // Convert 50.0 to 0.5
        e.Value = System.Convert.ToSingle(e.Value) / 100;
    }

    public static void ConvertNullToFalse(object sender, ConvertEventArgs e)
    {
        // Any non-null value, including false or an empty string, becomes true.
        e.Value = e.Value != null;
    }

    public static void ConvertNullToTrue(object sender, ConvertEventArgs e)
    {
        e.Value = e.Value == null;
    }

    public static void ConvertEmptyStringToFalse(object sender, ConvertEventArgs e)
    {
        e.Value = !string.IsNullOrEmpty(e.Value as string);
    }
    public static void ConvertEmptyOrWhiteSpaceStringToFalse(object sender, ConvertEventArgs e)
    {
        e.Value = !string.IsNullOrWhiteSpace(e.Value as string);
    }

    public static void NegateBoolConvert(object sender, ConvertEventArgs e)
    {
        // Null throws instead of being negated, and a non-bool value fails at the cast below.
        ArgumentNullException.ThrowIfNull(e.Value, nameof(e.Value));

        e.Value = !(bool)e.Value;
    }
}
