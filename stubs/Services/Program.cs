// Stand-in HTTP service for the planner's outside services, on 127.0.0.1 only.
using System;
using System.Threading;

namespace Norrorel.StandIn
{
    internal static class Program
    {
        /// <summary>
        /// StandInServices PORT
        /// </summary>
        private static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: StandInServices PORT");
                return 2;
            }
            using (var server = new StandInServer(port))
            {
                server.Start();
                Console.WriteLine($"Stand-in services listening on {server.BaseAddress}");
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
