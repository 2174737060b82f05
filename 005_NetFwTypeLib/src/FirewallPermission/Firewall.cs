/*
 * Reads and changes Windows Firewall rules through the HNetCfg.FwPolicy2 COM object. GetRules,
 * RuleAvailable and IsFirewallOn each create a policy object per call and read it directly, and
 * GetRules turns each matching COM rule into the Rule struct. AddRule and RemoveRule do not change
 * the policy here. They start the executing assembly's file as a new process, passing the rule as
 * quoted command-line arguments in the order and form Program.Main parses, and wait for that
 * process to exit.
 */
using NetFwTypeLib;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;

namespace FirewallPermission
{
	/// <summary>
	/// Bit flags so profiles combine, e.g. Private | Public = 6; each value equals the matching
	/// NET_FW_PROFILE_TYPE2_ member, so the code casts between them and the COM Profiles int
	/// directly.
	/// </summary>
	[Flags]
	public enum EFirewallProfiles
	{
		Domain = 1, 
		Private = 2,
		Public = 4,
		All = 0x7FFFFFFF // NET_FW_PROFILE2_ALL
	}

	/// <summary>
	/// Values are IP protocol numbers as stored in the COM rule's Protocol, and are cast to and
	/// from that int.
	/// </summary>
	public enum FWProtocol
	{
		TCP = 6,
		UDP = 17,
		ANY = 256  // For Any TCP & UDP
	}

    public struct Rule
    {
		public bool Enabled { get; set; }
		/// <summary>
		/// Set only by CreateRule from the rule's action; Program.AddRule always creates an allow
		/// rule whatever this holds.
		/// </summary>
		public bool Blocked { get; set; } // Only if a Blocking-Rule
		public string RuleName { get; set; }
		public string Description { get; set; }
		public string Application { get; set; }
		public EFirewallProfiles Profiles { get; set; }
		public string LocalPorts { get; set; }
		public FWProtocol Protocol { get; set; }
	}

	public static class Firewall
    {
		/// <summary>
		/// Liefert alle Firewall-Regeln mit den übergebenen Filter-Optionen.
		/// </summary>
		/// <returns>Rule-Array</returns>
		public static Rule[] GetRules(bool includeBlocked, string applicationPath, string localAddresses, string localPorts, FWProtocol protocol)
		{
			INetFwPolicy2 firewallPolicy = (INetFwPolicy2)Activator.CreateInstance(
					Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));

			// A COM rule passes only when every filter holds, and a null or empty filter string
			// accepts any value. The application path is compared case-insensitively. Addresses
			// and ports must match the stored string exactly, except that a rule with
			// LocalAddresses "*" passes any address filter.
			var rules = from r in firewallPolicy.Rules.OfType<INetFwRule>()
						where (includeBlocked || r.Action != NET_FW_ACTION_.NET_FW_ACTION_BLOCK) &&
						(string.IsNullOrEmpty(applicationPath) || applicationPath.Equals( r.ApplicationName, StringComparison.CurrentCultureIgnoreCase )) &&
						(string.IsNullOrEmpty(localAddresses) || r.LocalAddresses == "*" || r.LocalAddresses == localAddresses) &&
						(r.Protocol == (int)protocol || r.Protocol == (int)FWProtocol.ANY || protocol == FWProtocol.ANY) &&
						(string.IsNullOrEmpty(localPorts) || r.LocalPorts == localPorts)
						select r;

			// Count() runs the query over the COM collection once to size the list, and the
			// foreach runs it again.
			var rules2 = new List<Rule>( rules.Count() );
			foreach( var rl in rules )
                rules2.Add(CreateRule( rl ));

			return rules2.ToArray();
        }

		/// <summary>
		/// True if the firewall is switched on for at least one of the given profiles. Where there is
		/// no Windows firewall (its COM class is not registered, or COM is missing as under Mono) it is not on.
		/// </summary>
		public static bool IsFirewallOn(EFirewallProfiles profiles = EFirewallProfiles.All)
		{
			Type policyType;
			try
			{
				policyType = Type.GetTypeFromProgID("HNetCfg.FwPolicy2");
			}
			catch (NotImplementedException)
			{
				policyType = null; // Mono has no COM activation
			}
			if (policyType is null)
				return false;

			INetFwPolicy2 firewallPolicy = (INetFwPolicy2)Activator.CreateInstance(policyType);
			// Only the three single profiles are tested, so All reads three entries; for Private |
			// Public (6) Domain is skipped and the result is true if either remaining profile is
			// enabled.
			return new[] { EFirewallProfiles.Domain, EFirewallProfiles.Private, EFirewallProfiles.Public }
				.Any(profile => profiles.HasFlag(profile) && firewallPolicy[(NET_FW_PROFILE_TYPE2_)profile]);
		}

		public static bool RuleAvailable( Rule rule )
        {
			return RuleAvailable( rule.Enabled, rule.RuleName, rule.Profiles, rule.Application, rule.Description );
		}

		public static bool RuleAvailable( bool enabled, string rulename, EFirewallProfiles profiles, string application, string description)
		{
			INetFwPolicy2 firewallPolicy = (INetFwPolicy2)Activator.CreateInstance(
					Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));

			// Matches only on exact equality of enabled state, name, profile mask and application
			// path, so a rule stored for Domain | Private does not match a query for Private
			// alone.
			var rules = from rule in firewallPolicy.Rules.OfType<INetFwRule>().DefaultIfEmpty()
						where rule.Enabled == enabled && rule.Name == rulename && rule.Profiles == (int)profiles && rule.ApplicationName == application
						select rule;

			if (rules.FirstOrDefault() != null) // Should be only one Rule
            {
				return true;
			}

			return false;
		}

		public static void AddRule(Rule rule)
		{
			try
            {
				var ruleStruct = CreateArgumentRule(rule);
				string cmdStrings = "";
				// Each argument is quoted and escaped separately so spaces, quotes and trailing
				// backslashes arrive as one intact argv entry; a null field becomes an empty
				// quoted argument.
				foreach (var cmd in ruleStruct)
					cmdStrings += QuoteArgument(cmd) + " ";
				ProcessStartInfo info = new ProcessStartInfo(Assembly.GetExecutingAssembly().Location, cmdStrings);
				info.UseShellExecute = true;
				var process = Process.Start(info);
				process.WaitForExit();
			}
			catch (Exception e)
			{
				// Failures while building the arguments or starting the process are only written
				// to the console and not rethrown, unlike RemoveRule.
				Console.WriteLine(e.Message);
			}
		}

		/// <summary>
		/// Order must stay in step with the indexes Program.Main reads: 0 command, 1 enabled, 2
		/// name, 3 profiles, 4 application, 5 description, 6 protocol, 7 ports.
		/// </summary>
		private static string[] CreateArgumentRule(Rule rule)
        {
			var stringCollection = new List<string>();
			stringCollection.Add("-add");
			stringCollection.Add((rule.Enabled ? "1" : "0"));
			stringCollection.Add(rule.RuleName);
			stringCollection.Add(((int)rule.Profiles).ToString());
			stringCollection.Add(rule.Application);
			stringCollection.Add(rule.Description);
			stringCollection.Add(((int)rule.Protocol).ToString());
			stringCollection.Add(rule.LocalPorts);
			return stringCollection.ToArray();
		}

		/// <summary>
		/// Wraps a value in double quotes using Windows command-line escaping, holding backslashes
		/// back until the next character decides how many to write; e.g. C:\dir\ becomes
		/// "C:\dir\\".
		/// </summary>
		private static string QuoteArgument(string value)
		{
			var sb = new StringBuilder("\"");
			int backslashes = 0;
			foreach (char c in value ?? "")
			{
				if (c == '\\')
				{
					backslashes++;
					continue;
				}
				if (c == '"')
					sb.Append('\\', backslashes * 2 + 1);
				else
					sb.Append('\\', backslashes);
				backslashes = 0;
				sb.Append(c);
			}
			// Trailing backslashes are doubled because the closing quote follows them.
			sb.Append('\\', backslashes * 2);
			sb.Append('"');
			return sb.ToString();
		}

		public static void RemoveRule(Rule rule)
		{
			RemoveRule(rule.RuleName);
		}

		public static void RemoveRule(string ruleName)
		{
			string cmdStrings = "";
			cmdStrings += "-remove ";
			// Only the name matters for removal; 1 and 0 fill the enabled and profile positions
			// because Main parses them with int.Parse, and the two empty quoted strings fill
			// application and description.
			cmdStrings += (1) + " ";
			cmdStrings += (QuoteArgument(ruleName) + " ");
			cmdStrings += (0) + " ";
			cmdStrings += "\"\" ";
			cmdStrings += "\"\"";
			// There is no try/catch here, so start failures reach the caller.
			ProcessStartInfo info = new ProcessStartInfo(Assembly.GetExecutingAssembly().Location, cmdStrings);
			info.UseShellExecute = true;
			var process = Process.Start(info);
			process.WaitForExit();
		}

		private static Rule CreateRule(INetFwRule fwRule)
        {
			// A null COM rule yields a default Rule: disabled, null strings, profile mask 0 and
			// protocol 0.
			if (fwRule == null)
				return new Rule();

			// The int casts keep any value: a protocol number other than 6, 17 or 256 becomes an
			// unnamed FWProtocol value rather than failing.
			return new Rule { Application = fwRule.ApplicationName, Description = fwRule.Description, Enabled = fwRule.Enabled, Blocked = ( fwRule.Action == NET_FW_ACTION_.NET_FW_ACTION_BLOCK ), LocalPorts = fwRule.LocalPorts, Profiles = (EFirewallProfiles)fwRule.Profiles, RuleName = fwRule.Name, Protocol = (FWProtocol)fwRule.Protocol };
		}
    }
}
