// Stand-in for a BSM measuring device (see BsmDeviceServer.cs): console start of the simulation.
using System;
using System.Net;
using System.Threading;

namespace BsmDeviceStandIn
{
    public static class Program
    {
        private const string USAGE = @"BSM device stand-in: plays a BSM measuring device on this machine.
Options: -product STP1|STP2|TSS|HDP2|HDP3|STS (STP1)  -serial TEXT (SIM0001)  -firmware VERSION (1.18.0.1)
         -hardware VERSION (1.0.0.0)  -address IP (127.0.0.1)  -tcpport N (0 = free port)  -discoveryport N (49152)
         -image BSM|BSM2 (BSM)  -imageversion VERSION (2.4.0)  -password TEXT (login of user bsm to the update service)
Commands on standard input: push / release (emergency stop), press / unpress (start button), drop (close connections), quit";

        public static int Main(string[] args)
        {
            var options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (var i = 0; i + 1 < args.Length; i += 2)
                options[args[i].TrimStart('-', '/')] = args[i + 1];
            if (args.Length % 2 == 1)
            {
                Console.WriteLine(USAGE);
                return args[0].TrimStart('-', '/').Equals("help", StringComparison.OrdinalIgnoreCase) ? 0 : 1;
            }

            string Option(string name, string fallback) => options.TryGetValue(name, out var value) ? value : fallback;
            var server = new BsmDeviceServer(Option("product", "STP1"), Option("serial", "SIM0001"), IPAddress.Parse(Option("address", "127.0.0.1")),
                int.Parse(Option("tcpport", "0")), int.Parse(Option("discoveryport", "49152")))
            {
                Firmware = Option("firmware", "1.18.0.1"),
                Hardware = Option("hardware", "1.0.0.0"),
            };
            server.ImageName = Option("image", server.ImageName);
            server.ImageVersion = Option("imageversion", server.ImageVersion);
            server.Password = Option("password", server.Password);
            server.Start();
            Console.WriteLine($"{server.Product} {server.Serialnumber} (firmware {server.Firmware}) on {server.Address}: TCP port {server.TcpPort}, discovery UDP port {server.DiscoveryPort}");

            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                switch (line.Trim())
                {
                    case "push": server.SetEmergencyStop(true); break;
                    case "release": server.SetEmergencyStop(false); break;
                    case "press": server.SetStartButton(true); break;
                    case "unpress": server.SetStartButton(false); break;
                    case "drop": server.DropConnections(); break;
                    default: Console.WriteLine(USAGE); break;
                }
            }
            // Without a console (standard input closed) the device runs until the process ends.
            if (line == null)
                Thread.Sleep(Timeout.Infinite);
            server.Stop();
            return 0;
        }
    }
}
