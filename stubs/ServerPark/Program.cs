// Start of the server park stand-in (see Park/ServerPark.cs): starts the park of App.config's settings, deploys the
// packages of the folder given (samples/ by default) and serves until Enter or the end of standard input.
using System;

namespace PritaNor.Blaise.Stubs.ServerPark
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            using (ServerPark park = ServerPark.Start(args.Length > 0 ? args[0] : "samples"))
            {
                Console.WriteLine("Server park {0} is serving; press Enter to stop.", park.Name);
                Console.ReadLine();
            }
        }
    }
}
