// STAND-IN start: runs the Shopware 6 admin API stand-in (see StandInServer.cs) on 127.0.0.1.
// Port: first argument, else the setting SHOPWARE6_STANDIN_PORT, else 8006.
//     dotnet run --project stubs/Shopware6Server -- 8006
using System;

namespace Shopware6Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("SHOPWARE6_STANDIN_PORT") ?? "8006";
            using var server = StandInServer.Start(int.Parse(port));
            Console.WriteLine($"Shopware 6 stand-in: {server.BaseUrl} (Ctrl+C stops)");
            server.Warten();
        }
    }
}
