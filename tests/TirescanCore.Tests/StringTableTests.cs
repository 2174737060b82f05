using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace TirescanCore.Tests;

/// <summary>
/// Each text of a string table holds exactly the placeholders {0}, {1}, … for the arguments that
/// its callers pass: string.Format(X.Key, a, b), new ResourceText(X.ResourceManager, "Key", args),
/// and no placeholder where the code shows the text as it is.
/// </summary>
public class StringTableTests
{
    /// <summary>(string class, source folder): the string tables of the parts besides 015, each with
    /// the folders of the code that reads it.</summary>
    public static readonly (string Class, string Folder)[] Tables =
    {
        ("Tirescan.Core.Properties.Strings", "009_TirescanCore"), ("Tirescan.Core.Properties.Strings", "015_TirescanGui"),
        ("Tirescan.Core.Properties.ErrorStrings", "009_TirescanCore"), ("Tirescan.Core.Properties.ErrorStrings", "015_TirescanGui"),
        ("Tirescan.Data.Properties.Strings", "002_Tirescan"), ("Tirescan.Data.Properties.Strings", "009_TirescanCore"), ("Tirescan.Data.Properties.Strings", "015_TirescanGui"),
        ("LANNELIO.Properties.Strings", "014_LANNELIO"), ("LANNELIO.Properties.Strings", "009_TirescanCore"), ("LANNELIO.Properties.Strings", "015_TirescanGui"),
        ("LANNELIO.Properties.ErrorStrings", "014_LANNELIO"), ("LANNELIO.Properties.ErrorStrings", "002_Tirescan"), ("LANNELIO.Properties.ErrorStrings", "015_TirescanGui"),
        ("Tirescan.Forms.Properties.Strings", "017_Tirescan"), ("Tirescan.Forms.Properties.Strings", "015_TirescanGui"),
        ("Tirescan.Forms.Properties.ErrorStrings", "017_Tirescan"),
        ("DrariZo.Properties.Strings", "006_DrariZo"), ("DrariZo.Properties.ErrorStrings", "006_DrariZo"),
        ("Tirescan.Ocr.Properties.OcrStrings", "001_Cyriria"), ("Tirescan.Ocr.Properties.Strings", "001_Cyriria"), ("Tirescan.Ocr.Properties.ErrorStrings", "001_Cyriria"),
        ("LANNELIO.Devices.FwUpdate.Properties.Strings", "010_LANNELIODevicesFwUpdate"), ("LANNELIO.Devices.FwUpdate.Properties.ErrorStrings", "010_LANNELIODevicesFwUpdate"),
        ("DORVEZA.Devices.Properties.Strings", "011_DORVEZA"), ("DORVEZA.Devices.Properties.ErrorStrings", "011_DORVEZA"),
        ("LANNELIO.Devices.Properties.ErrorStrings", "012_LANNELIODevices"), ("LANNELIO.Devices.Properties.ErrorStrings", "008_LANNELIODevices"), ("LANNELIO.Devices.Properties.ErrorStrings", "011_DORVEZA"),
        ("LANNELIO.Database.Properties.Strings", "004_LANNELIODatabase"), ("LANNELIO.Database.Properties.Strings", "015_TirescanGui"),
        ("LANNELIO.Database.Properties.ErrorStrings", "004_LANNELIODatabase"), ("LANNELIO.Database.Properties.ErrorStrings", "006_DrariZo"), ("LANNELIO.Database.Properties.ErrorStrings", "015_TirescanGui"),
        ("LANNELIO.Devices.Bsm.Properties.Strings", "008_LANNELIODevices"), ("LANNELIO.Devices.Bsm.Properties.ErrorStrings", "008_LANNELIODevices"),
    };

    [Fact]
    public void FormatStringsHoldThePlaceholdersOfTheirCallers()
    {
        var mismatches = Mismatches(Tables).ToList();
        Assert.True(mismatches.Count == 0, string.Join(Environment.NewLine, mismatches));
    }

    /// <summary>Every call site whose argument count doesn't match the placeholders of the text it
    /// formats, as "Class.Key "text": file:line passes n arguments".</summary>
    public static IEnumerable<string> Mismatches(IEnumerable<(string Class, string Folder)> tables)
    {
        string root = Path.GetDirectoryName(typeof(StringTableTests).Assembly.Location)!;
        while (!File.Exists(Path.Combine(root, "Tirescan.sln")))
            root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar))!;
        foreach (var (fullName, folder) in tables)
        {
            int dot = fullName.LastIndexOf('.');
            string ns = fullName.Substring(0, dot), name = fullName.Substring(dot + 1);
            var texts = ReadTable(root, ns, name);
            Assert.True(texts != null, fullName + " has no .resx");
            var reference = new Regex(@"^(?:global::)?(?<q>(?:\w+\.)*)" + name
                + @"\.(?:ResourceManager\s*,\s*(?:""(?<key>\w+)""|nameof\((?:\w+\.)*(?<key>\w+)\))|(?<key>\w+))");
            foreach (var file in SourceFiles(Path.Combine(root, folder)))
            {
                string src = File.ReadAllText(file);
                if (!src.Contains(name + "."))
                    continue;
                string fileNs = Regex.Match(src, @"^\s*namespace\s+([\w.]+)", RegexOptions.Multiline).Groups[1].Value;
                bool imported = Regex.IsMatch(src, @"^\s*using\s+" + Regex.Escape(ns) + @"\s*;", RegexOptions.Multiline);
                for (int at = src.IndexOf(name + ".", StringComparison.Ordinal); at >= 0; at = src.IndexOf(name + ".", at + 1, StringComparison.Ordinal))
                {
                    int start = at;
                    while (start > 0 && (char.IsLetterOrDigit(src[start - 1]) || src[start - 1] is '_' or '.' or ':'))
                        start--;
                    var m = reference.Match(src.Substring(start, Math.Min(300, src.Length - start)));
                    string before = src.Substring(Math.Max(0, start - 200), Math.Min(200, start));
                    if (!m.Success || before.EndsWith("nameof(") || !texts!.TryGetValue(m.Groups["key"].Value, out var text)
                        || !Resolves(m.Groups["q"].Value + name, fullName, fileNs, imported && m.Groups["q"].Length == 0))
                        continue;
                    // A format call: string.Format(X.Key, …), or with a culture first, or a ResourceText with arguments.
                    bool resourceText = Regex.IsMatch(before, @"new\s+ResourceText\(\s*$");
                    bool format = resourceText || Regex.IsMatch(before, @"\bFormat\(\s*(?:[\w.]+\s*,\s*)?$");
                    int args = format ? CountArguments(src, start + m.Length, resourceText) : 0;
                    var placeholders = Regex.Matches(text.Replace("{{", ""), @"\{(\d+)[^}]*\}").Cast<Match>().Select(p => int.Parse(p.Groups[1].Value)).Distinct().OrderBy(i => i);
                    if (!placeholders.SequenceEqual(Enumerable.Range(0, args)))
                        yield return $"{fullName}.{m.Groups["key"].Value} \"{text}\": {file.Substring(root.Length)}:{src.Take(at).Count(c => c == '\n') + 1} passes {args} arguments";
                }
            }
        }
    }

    /// <summary>Whether the name as written (e.g. Properties.Strings) names the class in a file of the
    /// given namespace, through its enclosing namespaces or a using of the class's namespace.</summary>
    private static bool Resolves(string written, string fullName, string fileNs, bool imported)
    {
        if (written == fullName || imported)
            return true;
        for (string n = fileNs; n.Length > 0; n = n.Contains('.') ? n.Substring(0, n.LastIndexOf('.')) : "")
            if (n + "." + written == fullName)
                return true;
        return false;
    }

    /// <summary>The arguments after the format text up to the call's closing parenthesis; a
    /// ResourceText given a new string[] { … } counts its elements.</summary>
    private static int CountArguments(string src, int i, bool resourceText)
    {
        var array = Regex.Match(src.Substring(i, Math.Min(100, src.Length - i)), @"^\s*,\s*new\s*(?:string)?\s*\[\s*\]\s*\{\s*");
        if (resourceText && array.Success)
            return src[i + array.Length] == '}' ? 0 : 1 + Commas(src, i + array.Length);
        return Commas(src, i);
    }

    /// <summary>The commas outside brackets and literals from i to the closing bracket.</summary>
    private static int Commas(string src, int i)
    {
        int depth = 0, count = 0;
        for (; i < src.Length; i++)
        {
            char c = src[i];
            if (c is '"' or '\'')
            {
                for (i++; i < src.Length && src[i] != c; i++)
                    if (src[i] == '\\') i++;
            }
            else if (c is '(' or '[' or '{')
                depth++;
            else if (c is ')' or ']' or '}' && depth-- == 0)
                return count;
            else if (c == ',' && depth == 0)
                count++;
        }
        return count;
    }

    private static Dictionary<string, string>? ReadTable(string root, string ns, string name)
    {
        foreach (var designer in SourceFiles(root, name + ".Designer.cs"))
        {
            string resx = designer.Substring(0, designer.Length - ".Designer.cs".Length) + ".resx";
            if (File.Exists(resx) && Regex.IsMatch(File.ReadAllText(designer), @"namespace\s+" + Regex.Escape(ns) + @"\s*[;{]"))
                return XDocument.Load(resx).Root!.Elements("data").Where(d => d.Attribute("type") == null && d.Attribute("mimetype") == null)
                    .ToDictionary(d => (string)d.Attribute("name")!, d => (string)d.Element("value")!);
        }
        return null;
    }

    private static IEnumerable<string> SourceFiles(string folder, string pattern = "*.cs") =>
        Directory.EnumerateFiles(folder, pattern, SearchOption.AllDirectories)
            .Where(f => !Regex.IsMatch(f, @"[\\/](bin|obj|\.git)[\\/]") && (pattern != "*.cs" || !f.EndsWith(".Designer.cs") || !f.Contains("Properties")));
}
