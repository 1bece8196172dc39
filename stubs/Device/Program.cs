// Stands in for the phone's screen and fingers: reads commands from standard input and prints the screen after each.
using System;
using System.IO;

namespace Dratavo.Device
{
    public static class Program
    {
        /// <summary>Usage: Dratavo.Device [--server | server URL] [data folder]. --server starts the stand-in server in this process and starts the preferences afresh with radium-configuration set to its configuration;
        /// a server URL (http://127.0.0.1:5080) names a running stand-in server. Either way the app's CDN host goes to that server, whose configuration the app's own check then fetches.</summary>
        public static void Main(string[] args)
        {
            bool server = Array.IndexOf(args, "--server") >= 0;
            var url = Array.Find(args, a => a.StartsWith("http://"));
            var data = Array.Find(args, a => !a.StartsWith("--") && a != url) ?? Path.Combine(Path.GetTempPath(), "dratavo-device");
            var stub = server ? StubServer.StubServer.Start(0, 6112) : null;
            if (stub != null)
            {
                Directory.CreateDirectory(data);
                File.Delete(Path.Combine(data, "preferences.json")); // a fresh server knows none of the accounts kept there
                Console.WriteLine("Stand-in server on " + stub.BaseUrl + "; data in " + Path.GetFullPath(data));
            }
            var phone = Phone.Start(data, stub?.ConfigurationJson, stub?.BaseUrl ?? url);
            Console.Write(phone.Screen());
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                Console.WriteLine("> " + line.Trim());
                var error = phone.Run(line);
                if (error != null) Console.WriteLine("?? " + error);
                Console.Write(phone.Screen());
            }
            Environment.Exit(0); // the app's connections and the server stop with the process
        }
    }
}
