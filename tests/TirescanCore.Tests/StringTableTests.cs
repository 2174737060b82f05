using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace TirescanCore.Tests;

/// <summary>
/// Reads the source for every use of a string table's entries: each string.Format(...) whose format text names
/// entries, and each new ResourceText(X.ResourceManager, "Key" or nameof(X.Key), args…), must carry exactly the
/// placeholders {0}…{n-1} of its n arguments, and an entry shown as it is (not formatted) must carry none.
/// </summary>
public class StringTableTests
{
    /// <summary>(string class, source folders): each string table with the folders of the code that reads it.</summary>
    private static readonly (string Class, string Folders)[] Tables =
    {
        ("Tirescan.Gui.Properties.Strings", "015_TirescanGui 006_DrariZo"), ("Tirescan.Gui.Properties.ErrorStrings", "015_TirescanGui 006_DrariZo"),
        ("Tirescan.Gui.Properties.AsaStrings", "015_TirescanGui"), ("Tirescan.Gui.Properties.TireStrings", "015_TirescanGui"),
        ("Tirescan.Gui.Properties.GuiStrings", "015_TirescanGui"),
        ("Tirescan.Core.Properties.Strings", "009_TirescanCore 015_TirescanGui"), ("Tirescan.Core.Properties.ErrorStrings", "009_TirescanCore 015_TirescanGui"),
        ("Tirescan.Data.Properties.Strings", "002_Tirescan 009_TirescanCore 015_TirescanGui"),
        ("LANNELIO.Properties.Strings", "014_LANNELIO 009_TirescanCore 015_TirescanGui"), ("LANNELIO.Properties.ErrorStrings", "014_LANNELIO 002_Tirescan 015_TirescanGui"),
        ("Tirescan.Forms.Properties.Strings", "017_Tirescan 015_TirescanGui"), ("Tirescan.Forms.Properties.ErrorStrings", "017_Tirescan"),
        ("DrariZo.Properties.Strings", "006_DrariZo"), ("DrariZo.Properties.ErrorStrings", "006_DrariZo"),
        ("Tirescan.Ocr.Properties.OcrStrings", "001_Cyriria"), ("Tirescan.Ocr.Properties.Strings", "001_Cyriria"), ("Tirescan.Ocr.Properties.ErrorStrings", "001_Cyriria"),
        ("LANNELIO.Devices.FwUpdate.Properties.Strings", "010_LANNELIODevicesFwUpdate"), ("LANNELIO.Devices.FwUpdate.Properties.ErrorStrings", "010_LANNELIODevicesFwUpdate"),
        ("DORVEZA.Devices.Properties.Strings", "011_DORVEZA"), ("DORVEZA.Devices.Properties.ErrorStrings", "011_DORVEZA"),
        ("LANNELIO.Devices.Properties.ErrorStrings", "012_LANNELIODevices 008_LANNELIODevices 011_DORVEZA"),
        ("LANNELIO.Database.Properties.Strings", "004_LANNELIODatabase 015_TirescanGui"), ("LANNELIO.Database.Properties.ErrorStrings", "004_LANNELIODatabase 006_DrariZo 015_TirescanGui"),
        ("LANNELIO.Devices.Bsm.Properties.Strings", "008_LANNELIODevices"), ("LANNELIO.Devices.Bsm.Properties.ErrorStrings", "008_LANNELIODevices"),
    };

    // The checkout: the folder of Tirescan.sln above the test assembly.
    private static string Root()
    {
        string root = Path.GetDirectoryName(typeof(StringTableTests).Assembly.Location)!;
        while (!File.Exists(Path.Combine(root, "Tirescan.sln")))
            root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar))!;
        return root;
    }

    /// <summary>The German table (the language setting "de") has each entry, with its placeholders: a missing one
    /// falls back to English, a lost or extra one garbles the text or makes string.Format throw.</summary>
    [Fact]
    public void GermanTextsHoldEveryEntryWithItsPlaceholders()
    {
        var faults = new List<string>();
        foreach (var fullName in Tables.Select(t => t.Class).Distinct())
        {
            string ns = fullName.Substring(0, fullName.LastIndexOf('.')), name = fullName.Substring(ns.Length + 1);
            var german = ReadTable(Root(), ns, name, ".de") ?? new Dictionary<string, string>();
            foreach (var english in ReadTable(Root(), ns, name)!)
                if (!german.TryGetValue(english.Key, out var text) || !Placeholders(text).OrderBy(p => p).SequenceEqual(Placeholders(english.Value).OrderBy(p => p)))
                    faults.Add(fullName + "." + english.Key + ": \"" + text + "\"");
        }
        Assert.Empty(faults);
    }

    [Fact]
    public void FormatStringsHoldThePlaceholdersOfTheirCallers()
    {
        string root = Root();
        var faults = new List<string>();
        foreach (var (fullName, folders) in Tables)
        {
            string ns = fullName.Substring(0, fullName.LastIndexOf('.')), name = fullName.Substring(ns.Length + 1);
            var values = ReadTable(root, ns, name) ?? throw new FileNotFoundException(fullName + " has no .resx");
            var plain = new List<(string Key, string Where)>();
            var calls = new List<(List<string> Keys, List<int> Used, int Count, string Where)>();
            foreach (var path in folders.Split(' ').SelectMany(f => SourceFiles(Path.Combine(root, f))))
            {
                string text = File.ReadAllText(path), file = path.Substring(root.Length + 1);
                if (!text.Contains(name + "."))
                    continue;
                string fileNs = Regex.Match(text, @"^\s*namespace\s+([\w.]+)", RegexOptions.Multiline).Groups[1].Value;
                var alias = Regex.Match(text, @"^\s*using\s+" + name + @"\s*=\s*(?:global::)?([\w.]+)\s*;", RegexOptions.Multiline);
                bool imported = alias.Success ? alias.Groups[1].Value == fullName
                    : Regex.IsMatch(text, @"^\s*using\s+" + Regex.Escape(ns) + @"\s*;", RegexOptions.Multiline);
                // The entries (and ResourceManager) of this table that a piece of source names: unqualified through a using or
                // an alias, qualified (e.g. Properties.Strings) in full or from an enclosing namespace of the file.
                IEnumerable<Match> Refs(string s) => Regex.Matches(s, name + @"(?<=(?<![\w.:])(?:global::)?((?:\w+\.)*)" + name + @")\.(\w+)").Cast<Match>()
                    .Where(m => m.Groups[1].Length == 0 && imported || ("." + fullName).EndsWith("." + m.Groups[1].Value + name)
                        && (fileNs + ".").StartsWith(fullName.Substring(0, fullName.Length - m.Groups[1].Length - name.Length)));
                string Part((int Start, int End) a) => text.Substring(a.Start, a.End - a.Start);
                var lines = Regex.Matches(text, "\n").Cast<Match>().Select(m => m.Index).ToList();
                string At(int index) => $"{file} line {lines.Count(i => i < index) + 1}";
                var formatted = new List<(int Start, int End)>();
                foreach (Match call in Regex.Matches(text, @"\b[sS]tring\.Format\(|\bnew\s+ResourceText\("))
                {
                    var args = Arguments(text, call.Index + call.Length, out _);
                    bool resourceText = call.Value.StartsWith("new");
                    if (resourceText && (args.Count < 2 || !Refs(Part(args[0])).Any(m => m.Groups[2].Value == "ResourceManager")))
                        continue;
                    // The format text (a ResourceText's key) is the argument after a ResourceText's manager or a Format's culture.
                    int f = resourceText || args.Count > 1 && Regex.IsMatch(Part(args[0]), @"^\s*[\w.]*Culture[\w.]*\s*$") ? 1 : 0;
                    string first = Part(args[f]);
                    formatted.Add(args[f]);
                    // Formats nested in the format text are calls of their own.
                    foreach (Match inner in Regex.Matches(first, @"[sS]tring\.Format\(").Cast<Match>().Reverse())
                    {
                        Arguments(first, inner.Index + inner.Length, out var end);
                        first = first.Remove(inner.Index, end - inner.Index);
                    }
                    var literals = Regex.Matches(first, @"(?<![$@\w])""((?:[^""\\]|\\.)*)""").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
                    var keys = Refs(first).Select(m => m.Groups[2].Value).Concat(literals.Where(_ => resourceText)).Where(values.ContainsKey).Distinct().ToList();
                    if (keys.Count == 0)
                        continue;
                    int count = args.Count - f - 1;
                    // A ResourceText given new string[] { … } passes its elements.
                    var array = Regex.Match(Part(args.Last()), @"^\s*new\s*(?:string)?\s*\[\s*\]\s*\{\s*(\S?)");
                    if (resourceText && count == 1 && array.Success)
                        count = array.Groups[1].Value == "}" ? 0 : Arguments(text, args.Last().Start + array.Groups[1].Index, out _).Count;
                    if (resourceText && count == 0) // no arguments: shown as it is
                        plain.AddRange(keys.Select(k => (k, At(call.Index))));
                    else
                        calls.Add((keys, keys.Select(k => values[k]).Concat(literals.Where(_ => !resourceText)).SelectMany(Placeholders).Distinct().ToList(), count, At(call.Index)));
                }
                foreach (var m in Refs(text))
                    if (values.ContainsKey(m.Groups[2].Value) && !formatted.Any(a => m.Index >= a.Start && m.Index < a.End))
                        plain.Add((m.Groups[2].Value, At(m.Index)));
            }
            // An entry that is also shown unformatted has no placeholders (checked below) and may leave its arguments out.
            foreach (var (keys, used, count, where) in calls)
                if (used.Any(i => i >= count) || (used.Count != count && !keys.All(k => plain.Any(p => p.Key == k))))
                    faults.Add($"{where}: {fullName}.{string.Join(" + ", keys)} has {{{string.Join("},{", used)}}} for {count} argument(s)");
            foreach (var (key, where) in plain.Where(p => Placeholders(values[p.Key]).Count > 0))
                faults.Add($"{where}: {fullName}.{key} \"{values[key]}\" is shown unformatted");
        }
        Assert.True(faults.Count == 0, string.Join("\n", faults));
    }

    // The placeholder numbers of a format text ({{ and }} are braces, not placeholders).
    private static List<int> Placeholders(string format) =>
        Regex.Matches(format.Replace("{{", "").Replace("}}", ""), @"\{(\d+)[^{}]*\}").Cast<Match>()
            .Select(m => int.Parse(m.Groups[1].Value)).Distinct().ToList();

    // The top-level arguments of the call whose "(" ends before start, skipping strings, chars and comments.
    private static List<(int Start, int End)> Arguments(string text, int start, out int end)
    {
        var args = new List<(int, int)>();
        int depth = 0, from = start, i = start;
        for (; i < text.Length; i++)
        {
            char c = text[i];
            if (c == '"' || c == '\'')
                i = SkipLiteral(text, i);
            else if (c == '/' && text[i + 1] == '/')
                i = text.IndexOf('\n', i);
            else if (c == '(' || c == '[' || c == '{')
                depth++;
            else if ((c == ')' || c == ']' || c == '}') && depth-- == 0)
                break;
            else if (c == ',' && depth == 0)
            {
                args.Add((from, i));
                from = i + 1;
            }
        }
        args.Add((from, i));
        end = i + 1;
        return args;
    }

    // Returns the index of the literal's closing quote; an interpolated string's holes may hold literals of their own.
    private static int SkipLiteral(string text, int i)
    {
        char quote = text[i];
        bool verbatim = i > 0 && text[i - 1] == '@' || i > 1 && text[i - 2] == '@' && text[i - 1] == '$';
        bool interpolated = i > 0 && text[i - 1] == '$' || i > 1 && text[i - 2] == '$' && text[i - 1] == '@';
        for (i++; i < text.Length; i++)
        {
            char c = text[i];
            if (c == '\\' && !verbatim)
                i++;
            else if (c == quote && verbatim && i + 1 < text.Length && text[i + 1] == quote)
                i++;
            else if (c == quote)
                return i;
            else if (interpolated && c == '{' && text[i + 1] == '{')
                i++;
            else if (interpolated && c == '{')
                i = Arguments(text, i + 1, out _).Last().End;
        }
        return i;
    }

    // The texts of the table's .resx (or of its culture's), beside the designer file that declares the class in its namespace.
    private static Dictionary<string, string>? ReadTable(string root, string ns, string name, string culture = "") =>
        SourceFiles(root, name + ".Designer.cs").Select(d => (Designer: d, Resx: d.Replace(".Designer.cs", culture + ".resx")))
            .Where(f => File.Exists(f.Resx) && Regex.IsMatch(File.ReadAllText(f.Designer), @"namespace\s+" + Regex.Escape(ns) + @"\s*[;{]"))
            .Select(f => XDocument.Load(f.Resx).Root!.Elements("data").Where(d => d.Attribute("type") == null && d.Attribute("mimetype") == null)
                .ToDictionary(d => (string)d.Attribute("name")!, d => (string)d.Element("value")!)).FirstOrDefault();

    private static IEnumerable<string> SourceFiles(string folder, string pattern = "*.cs") =>
        Directory.EnumerateFiles(folder, pattern, SearchOption.AllDirectories)
            .Where(f => !Regex.IsMatch(f, @"[\\/](bin|obj|\.git)[\\/]") && (pattern != "*.cs" || !f.EndsWith(".Designer.cs") || !f.Contains("Properties")));
}
