// Stand-in for the Documentum REST service: runs RestServer with the App.config settings
// (Address, Port, DataFile, PageSize) until Enter or Ctrl+C; with stdin redirected it runs until killed.
using System;
using System.Configuration;
using System.IO;
using System.Threading;

namespace DocumentumRestServer
{
    internal static class Program
    {
        private static void Main()
        {
            var settings = ConfigurationManager.AppSettings;
            var dataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, settings["DataFile"] ?? "repository.json");
            var port = int.TryParse(settings["Port"], out var p) ? p : 8080;
            var pageSize = int.TryParse(settings["PageSize"], out var size) ? size : 100;
            using (var server = new RestServer(dataFile, settings["Address"] ?? "127.0.0.1", port, pageSize))
            {
                server.Start();
                Console.WriteLine("Documentum REST service stand-in listening at " + server.ServiceUrl);
                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (sender, e) =>
                {
                    e.Cancel = true;
                    stop.Set();
                };
                if (!Console.IsInputRedirected)
                {
                    Console.WriteLine("Press Enter or Ctrl+C to stop.");
                    new Thread(() =>
                    {
                        Console.ReadLine();
                        stop.Set();
                    }) { IsBackground = true }.Start();
                }
                stop.WaitOne();
            }
        }
    }
}
