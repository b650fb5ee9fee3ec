// The device host's console: options as shared/DESIGN.md gives them; the device boots (BOOT_COMPLETED to
// the app's receivers) and starts the activity; then one command a line from standard input, each
// followed by the screen print.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace DeviceHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = "device-data", api = null, start = null;
            var extras = new List<string>();
            double? lat = null, lng = null;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--data": data = args[++i]; break;
                    case "--api": api = args[++i]; break;
                    case "--gps":
                        var p = args[++i].Split(',');
                        lat = double.Parse(p[0], CultureInfo.InvariantCulture);
                        lng = double.Parse(p[1], CultureInfo.InvariantCulture);
                        break;
                    case "--start":
                        start = args[++i];
                        while (i + 1 < args.Length && !args[i + 1].StartsWith("--")) extras.Add(args[++i]);
                        break;
                    default:
                        Console.Error.WriteLine("usage: Device [--data DIR] [--api URL] [--gps LAT,LNG] [--start NAME [key=value ...]]");
                        return 2;
                }
            }
            using var phone = Phone.Start(data, api);
            if (lat != null) AndroidStandIn.Device.Move(lat.Value, lng.Value);
            phone.Boot();
            Console.Write(phone.StartActivity(start, extras.ToArray()));
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "") continue;
                if (line.Trim() == "quit") break;
                try { Console.Write(phone.Run(line)); }
                catch (Exception e) { Console.WriteLine("error: " + e.Message); }
            }
            return 0;
        }
    }
}
