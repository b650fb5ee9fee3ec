// The command line start of the web service stand-in: dotnet run --project stubs/ErpServer -- --urls URL [--data DIR]
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace ErpServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string url = "http://127.0.0.1:5080/";
            string data = "./device-data";
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--urls" && i + 1 < args.Length) url = args[++i];
                else if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else
                {
                    Console.Error.WriteLine("usage: ErpServer [--urls http://127.0.0.1:PORT/] [--data DIR]");
                    return 2;
                }
            }
            using (var service = ErpService.Start(data, url))
            {
                Console.WriteLine("PCL.svc stand-in at " + service.BaseUrl + " (data: " + service.DataFile + ")");
                var stop = new ManualResetEventSlim();
                using (PosixSignalRegistration.Create(PosixSignal.SIGINT, c => { c.Cancel = true; stop.Set(); }))
                using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stop.Set(); }))
                    stop.Wait();
            }
            return 0;
        }
    }
}
