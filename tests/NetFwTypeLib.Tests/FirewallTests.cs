using System.Diagnostics;
using System.Reflection;
using FirewallPermission;

namespace NetFwTypeLib.Tests;

public class FirewallTests
{
    private static T CallPrivate<T>(string method, object argument)
        => (T)typeof(Firewall).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new[] { argument });

    [Fact]
    public void AddRuleBuildsTheArgumentLineThatFirewallPermissionReads()
    {
        var rule = new Rule
        {
            Enabled = true,
            RuleName = "Tirescan Web API",
            Profiles = EFirewallProfiles.All,
            Application = @"C:\Program Files\Tirescan\",
            Description = "say \"hi\"",
            Protocol = FWProtocol.TCP,
            LocalPorts = "8080",
        };

        var args = CallPrivate<string[]>("CreateArgumentRule", rule);
        var line = string.Join(" ", args.Select(a => CallPrivate<string>("QuoteArgument", a)));

        Assert.Equal(new[] { "-add", "1", "Tirescan Web API", "2147483647", @"C:\Program Files\Tirescan\", "say \"hi\"", "6", "8080" }, args);
        Assert.Equal(@"""-add"" ""1"" ""Tirescan Web API"" ""2147483647"" ""C:\Program Files\Tirescan\\"" ""say \""hi\"""" ""6"" ""8080""", line);
        Assert.Equal("\"\"", CallPrivate<string>("QuoteArgument", null));
        Assert.Equal(@"""a\\\""b""", CallPrivate<string>("QuoteArgument", "a\\\"b"));
    }

    [Fact]
    public void WithoutTheWindowsFirewallItIsNotOn()
    {
        Assert.False(Firewall.IsFirewallOn());
        Assert.False(Firewall.IsFirewallOn(EFirewallProfiles.Public));
    }

    [Theory]
    [InlineData("", "Syntax: FirewallPermission [-add|-remove] ENABLED[0|1] RULENAME PROFILES APPLICATION DESCRIPTION PROTOCOL PORTS")]
    [InlineData("-delete 1 rule", "Argument -add or -remove is missing.")]
    [InlineData("-add yes rule", "Input string was not in a correct format.")]
    public void ProgramPrintsWhatIsWrongWithItsArguments(string arguments, string message)
    {
        var exe = typeof(Firewall).Assembly.Location;
        var info = new ProcessStartInfo(Type.GetType("Mono.Runtime") is null ? exe : "mono", Type.GetType("Mono.Runtime") is null ? arguments : $"\"{exe}\" {arguments}")
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
            RedirectStandardInput = true,
        };
        using var process = Process.Start(info);
        process.StandardInput.WriteLine();
        var output = process.StandardOutput.ReadToEnd();
        Assert.True(process.WaitForExit(30000));
        Assert.Contains(message, output);
        Assert.Contains("Press any key to continue...", output);
    }
}
