// Part of the gateway stand-in (see GatewayService.cs): command-line start.
using System;
using System.IO;
using System.Threading;

namespace BoniGatewayService
{
    internal static class Program
    {
        /// <summary>
        /// BoniGatewayService.exe [port] [login table]; defaults: 8045 and logins.txt beside the
        /// program. Serves on 127.0.0.1 until the process is ended.
        /// </summary>
        private static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 8045;
            var table = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logins.txt");
            var service = new GatewayService(port, File.ReadAllLines(table));
            service.Start();
            Console.WriteLine("BoniGateway stand-in: " + service.Url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
