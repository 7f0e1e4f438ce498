// Stand-in HTTP service for the planner's outside services, on 127.0.0.1 only.
using System;
using System.Threading;

namespace Norrorel.StandIn
{
    internal static class Program
    {
        /// <summary>
        /// StandInServices PORT [CLIENT_ID CLIENT_SECRET [DATA_FILE]]: the ERP's client credentials
        /// and data file, by default prodplanner / stand-in-secret and erp-data.json beside the program.
        /// </summary>
        private static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: StandInServices PORT [CLIENT_ID CLIENT_SECRET [DATA_FILE]]");
                return 2;
            }
            string dataFile = args.Length > 3 ? args[3] : System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "erp-data.json");
            using (var server = new StandInServer(port, args.Length > 2 ? args[1] : "prodplanner", args.Length > 2 ? args[2] : "stand-in-secret", dataFile))
            {
                server.Start();
                Console.WriteLine($"Stand-in services listening on {server.BaseAddress}");
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
