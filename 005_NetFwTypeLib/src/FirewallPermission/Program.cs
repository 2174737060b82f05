/*
 * Command-line program that changes firewall rules through COM. Main turns positional arguments
 * into a Rule, then either adds it as an allow rule or removes the rule with that name.
 * Firewall.AddRule and Firewall.RemoveRule build these arguments for it. Any error is printed with
 * its stack trace, and the console then waits for a key before closing. Such errors include a
 * missing or unknown command and a non-numeric field.
 */
using NetFwTypeLib;
using System;
using System.Reflection;
using System.Security.Principal;

namespace FirewallPermission
{
    public class Program
    {
        static void Main(string[] args)
        {
			try
            {
                if (args == null || args.Length < 2)
                {
                    // Needs the command and the enabled flag; later fields are optional and keep
                    // their defaults when absent.
                    throw new FormatException("Syntax error.\n\nSyntax: " + Assembly.GetExecutingAssembly().GetName().Name + " [-add|-remove] ENABLED[0|1] RULENAME PROFILES APPLICATION DESCRIPTION PROTOCOL PORTS");
                }

                // 0. Add or Remove?
                bool add;

                var command = args[0];
                if (command == "-add")
                    add = true;
                else if (command == "-remove")
                    add = false;
                else
                    throw new Exception("Argument -add or -remove is missing.");

                // 1. Create Rule from Argument
				// The string represention 0 or 1 is converted to int and then the integer is parsed as bool. All values != 0 are 'true' parsable.
				Rule fwRule = new Rule();

				if (args.Length > 1)
					fwRule.Enabled = (int.Parse(args[1]) == 0 ? false : true);

				if (args.Length > 2)
					fwRule.RuleName = args[2];

				if (args.Length > 3)
					fwRule.Profiles = (EFirewallProfiles)int.Parse(args[3]);

				if (args.Length > 4)
					fwRule.Application = (args[4] == "\"\"" || args[4] == "") ? null : args[4];

				if (args.Length > 5)
					fwRule.Description = args[5] == "\"\"" ? "" : args[5];

				if (args.Length > 6)
					fwRule.Protocol = (FWProtocol)int.Parse(args[6]);

				if (args.Length > 7)
					fwRule.LocalPorts = args[7];

				// 2. Execute
				if ( add )
                {
					AddRule(fwRule);
				}
                else
                {
					RemoveRule(fwRule.RuleName);
                }
            }
			catch(Exception e)
            {
				Console.WriteLine(e.Message + "\nSource: " + e.Source + "\n" + e.StackTrace);
				Console.WriteLine("\nPress any key to continue...");
				Console.ReadKey();
            }
		}

		public static void AddRule(Rule rule)
		{
			// Creates a fresh HNetCfg.FWRule COM object; its Action is always set to allow, so
			// this path cannot create blocking rules.
			INetFwRule fwRule = (INetFwRule)Activator.CreateInstance(
				Type.GetTypeFromProgID("HNetCfg.FWRule"));

			fwRule.Enabled = rule.Enabled;
			fwRule.Action = NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
			fwRule.Name = rule.RuleName;
			fwRule.Description = rule.Description;
			fwRule.ApplicationName = rule.Application;
			fwRule.Profiles = (int)rule.Profiles; 
			fwRule.Protocol = (int)rule.Protocol;
			// Ports are written only when given; otherwise the COM object's own value is left in
			// place.
			if (!string.IsNullOrEmpty(rule.LocalPorts))
				fwRule.LocalPorts = rule.LocalPorts;

			INetFwPolicy2 firewallPolicy = (INetFwPolicy2)Activator.CreateInstance(
					Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));

			firewallPolicy.Rules.Add(fwRule);
		}

		public static void RemoveRule(string ruleName)
		{
			INetFwPolicy2 firewallPolicy = (INetFwPolicy2)Activator.CreateInstance(
					Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));

			// Removes by name alone; enabled state, profiles and application are not checked.
			firewallPolicy.Rules.Remove(ruleName);
		}
    }
}
