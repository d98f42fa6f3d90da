/*
 * Stand-in for the MWA REST server: command line start.
 * dotnet run --project stubs/mwa -- <port> [--gateway-port N] [--gateways N] [--step-ms N] [--device PORT=MODEL ...]
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace MwaStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: MwaStandIn <port> [--gateway-port N] [--gateways N] [--step-ms N] [--device PORT=MODEL ...]");
                return 2;
            }
            int gatewayPort = 9000, gateways = 1, step = 1000;
            var pages = new List<IDisposable>();
            for (int i = 1; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--gateway-port": gatewayPort = int.Parse(args[i + 1]); break;
                    case "--gateways": gateways = int.Parse(args[i + 1]); break;
                    case "--step-ms": step = int.Parse(args[i + 1]); break;
                    case "--device":
                        var device = args[i + 1].Split('=', 2);
                        pages.Add(DevicePage.Start(int.Parse(device[0]), device[1]));
                        Console.WriteLine("device page {0} on http://127.0.0.1:{1}/", device[1], device[0]);
                        break;
                    default:
                        Console.Error.WriteLine("unknown option " + args[i]);
                        return 2;
                }
            }
            using (MwaServer.Start(port, gatewayPort, gateways, step))
            {
                Console.WriteLine("MWA stand-in on http://127.0.0.1:{0}/ (gateways from 127.0.0.1:{1}); Ctrl+C stops it", port, gatewayPort);
                var stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.Wait();
            }
            pages.ForEach(x => x.Dispose());
            return 0;
        }
    }
}
