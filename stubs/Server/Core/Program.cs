// Stands in for the maker's web service: the console entry point (mono Server.exe [port] [dataFolder]).
using System;
using System.IO;
using System.Threading;

namespace StandInServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 8377;
            if (args.Length > 0 && !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: mono Server.exe [port (default 8377)] [data folder (default $STANDIN_SERVER_DATA or ~/.standin-server)]");
                return 2;
            }
            string data = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("STANDIN_SERVER_DATA");
            if (string.IsNullOrEmpty(data))
                data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".standin-server");
            var service = Service.Start(port, data);
            var done = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            done.WaitOne();
            service.Stop();
            return 0;
        }
    }
}
