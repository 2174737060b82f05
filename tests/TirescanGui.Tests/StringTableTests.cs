using System.Globalization;
using System.Resources;
using System.Text.RegularExpressions;

namespace TirescanGui.Tests;

/// <summary>
/// Reads the source for every use of a string table's entries: each string.Format(...) whose format text
/// names entries must carry exactly the placeholders {0}…{n-1} of its n arguments, and an entry shown as it
/// is (not formatted) must carry none. Another table is checked by adding its designer class and the source
/// folder whose unqualified "Strings.X" mean it (an internal class through Type.GetType("Ns.Class, Assembly")).
/// </summary>
public class StringTableTests
{
    private static readonly (Type Table, string Folder)[] Tables =
    {
        (typeof(Tirescan.Gui.Properties.Strings), "015_TirescanGui"),
        (typeof(Tirescan.Gui.Properties.ErrorStrings), "015_TirescanGui"),
        (typeof(Tirescan.Gui.Properties.AsaStrings), "015_TirescanGui"),
        (typeof(Tirescan.Gui.Properties.TireStrings), "015_TirescanGui"),
        (typeof(Tirescan.Gui.Properties.GuiStrings), "015_TirescanGui"),
    };

    [Fact]
    public void FormatStringsMatchTheirCallers()
    {
        var root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
        while (!File.Exists(Path.Combine(root.FullName, "Tirescan.sln")))
            root = root.Parent;
        var sources = Directory.EnumerateFiles(root.FullName, "*.cs", SearchOption.AllDirectories)
            .Select(f => f.Substring(root.FullName.Length + 1))
            .Where(f => !Regex.IsMatch(f, @"(^|[\\/])(bin|obj|tests|\.git)[\\/]") && !f.EndsWith(".Designer.cs"))
            .Select(f => (Path: f, Text: File.ReadAllText(Path.Combine(root.FullName, f)))).ToList();
        var faults = new List<string>();
        foreach (var (table, folder) in Tables)
        {
            var manager = (ResourceManager)table.GetProperty("ResourceManager", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).GetValue(null);
            var values = manager.GetResourceSet(CultureInfo.InvariantCulture, true, true).Cast<System.Collections.DictionaryEntry>()
                .ToDictionary(e => (string)e.Key, e => e.Value as string);
            var plain = new List<(string Key, string Where)>();
            var calls = new List<(List<string> Keys, List<int> Used, int Count, string Where)>();
            foreach (var (path, text) in sources)
            {
                // An entry is this table's where its qualifier ends its namespace; one word or none ("Properties.Strings.X",
                // "Strings.X") only in the table's own folder.
                var formatArgs = new List<(int Start, int End)>();
                foreach (Match call in Regex.Matches(text, @"\b[sS]tring\.Format\("))
                {
                    var args = Arguments(text, call.Index + call.Length, out _);
                    var first = text.Substring(args[0].Start, args[0].End - args[0].Start);
                    formatArgs.Add(args[0]);
                    // Formats nested in the format text are calls of their own.
                    foreach (Match inner in Regex.Matches(first, @"[sS]tring\.Format\(").Cast<Match>().Reverse())
                    {
                        Arguments(first, inner.Index + inner.Length, out var end);
                        first = first.Remove(inner.Index, end - inner.Index);
                    }
                    var keys = References(first, table, path, folder).Where(values.ContainsKey).ToList();
                    if (keys.Count == 0)
                        continue;
                    var literals = Regex.Matches(first, @"(?<![$@\w])""((?:[^""\\]|\\.)*)""").Cast<Match>().Select(m => m.Groups[1].Value);
                    var used = keys.Select(k => values[k]).Concat(literals).SelectMany(Placeholders).Distinct().OrderBy(i => i).ToList();
                    calls.Add((keys, used, args.Count - 1, $"{path} line {Line(text, call.Index)}"));
                }
                foreach (Match m in Regex.Matches(text, @"(?<![\w.])((?:\w+\.)*)" + table.Name + @"\.(\w+)"))
                    if (values.ContainsKey(m.Groups[2].Value) && Belongs(m.Groups[1].Value, table, path, folder)
                        && !formatArgs.Any(a => m.Index >= a.Start && m.Index < a.End))
                        plain.Add((m.Groups[2].Value, $"{path} line {Line(text, m.Index)}"));
            }
            // An entry that is also shown unformatted has no placeholders (checked below) and may leave its arguments out.
            foreach (var (keys, used, count, where) in calls)
                if (used.Any(i => i >= count) || (used.Count != count && !keys.All(k => plain.Any(p => p.Key == k))))
                    faults.Add($"{where}: {string.Join(" + ", keys)} has {{{string.Join("},{", used)}}} for {count} argument(s)");
            foreach (var (key, where) in plain.Where(p => Placeholders(values[p.Key]).Count > 0))
                faults.Add($"{where}: {table.Name}.{key} \"{values[key]}\" is shown unformatted");
        }
        Assert.True(faults.Count == 0, string.Join("\n", faults));
    }

    private static IEnumerable<string> References(string text, Type table, string path, string folder) =>
        Regex.Matches(text, @"(?<![\w.])((?:\w+\.)*)" + table.Name + @"\.(\w+)").Cast<Match>()
            .Where(m => Belongs(m.Groups[1].Value, table, path, folder)).Select(m => m.Groups[2].Value);

    private static bool Belongs(string qualifier, Type table, string path, string folder) =>
        ("." + table.Namespace + ".").EndsWith("." + qualifier)
        && (qualifier.Count(c => c == '.') >= 2 || path.StartsWith(folder + Path.DirectorySeparatorChar));

    // The placeholder numbers of a format text ({{ and }} are braces, not placeholders).
    private static List<int> Placeholders(string format) =>
        Regex.Matches(format.Replace("{{", "").Replace("}}", ""), @"\{(\d+)[^{}]*\}").Cast<Match>()
            .Select(m => int.Parse(m.Groups[1].Value)).Distinct().ToList();

    private static int Line(string text, int index) => text.Take(index).Count(c => c == '\n') + 1;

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
}
