// Stand-in for the CALSAFEN CRM server: a console program that answers the client's commands from in-memory data.
// Usage: CrmServer.exe PORT [SEED_FILE]   (listens on ws://127.0.0.1:PORT/crm; the seed defaults to seed.json beside it)
using System;
using System.IO;

namespace CrmServer
{
    class Program
    {
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 18090;
            string seed = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json");

            var server = new CrmServer(port, File.ReadAllText(seed));
            server.Start();
            Console.WriteLine("CRM server stand-in listening on " + server.Url + " (Enter stops it)");
            if (Console.ReadLine() == null)
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            server.Stop();
        }
    }
}
