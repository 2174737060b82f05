using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace Tirescan.Forms.Properties;

[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
[System.Diagnostics.DebuggerNonUserCode]
public class Strings
{
    private static ResourceManager resourceMan;
    private static CultureInfo resourceCulture;

    internal Strings()
    {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static ResourceManager ResourceManager
    {
        get
        {
            if (resourceMan == null)
            {
                resourceMan = new ResourceManager("Tirescan.Forms.Properties.Strings", typeof(Strings).Assembly);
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

    private static string GetText(string name)
    {
        return ResourceManager.GetString(name, resourceCulture);
    }

    public static string AbortingTask => GetText("AbortingTask");
    public static string AddImage => GetText("AddImage");
    public static string Collapse => GetText("Collapse");
    public static string DefaultLanguage => GetText("DefaultLanguage");
    public static string DeleteAllImagesQ => GetText("DeleteAllImagesQ");
    public static string DeleteAllImagesTitle => GetText("DeleteAllImagesTitle");
    public static string DeleteImageQ => GetText("DeleteImageQ");
    public static string DeleteImageTitle => GetText("DeleteImageTitle");
    public static string Expand => GetText("Expand");
    public static string ExportTranslationFile => GetText("ExportTranslationFile");
    public static string FocusingCamera => GetText("FocusingCamera");
    public static string GrabbingImage => GetText("GrabbingImage");
    public static string ImageFile => GetText("ImageFile");
    public static string ImportImage => GetText("ImportImage");
    public static string ImportImages => GetText("ImportImages");
    public static string ImportTranslationFile => GetText("ImportTranslationFile");
    public static string InvalidInput => GetText("InvalidInput");
    public static string Placeholder => GetText("Placeholder");
    public static string PlaceholderWithoutBrackets => GetText("PlaceholderWithoutBrackets");
    public static string Remove => GetText("Remove");
    public static string SaveChangesQ => GetText("SaveChangesQ");
    public static string SaveTo => GetText("SaveTo");
    public static string TranslationTable => GetText("TranslationTable");
    public static string X_MustNotBeEmpty => GetText("X_MustNotBeEmpty");
}
