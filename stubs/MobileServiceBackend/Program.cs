// Stand-in for the Azure mobile service backend that ApiMobileModel calls.
using System;
using System.Threading;

namespace MobileServiceBackend
{
    public static class Program
    {
        /// <summary>
        /// Usage: MobileServiceBackend url key, for example http://127.0.0.1:5080 secret.
        /// Runs until the process is stopped.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Usage: MobileServiceBackend <url> <key>");
                return 2;
            }

            using (var backend = new Backend(args[0], args[1]))
            {
                backend.Start();
                Console.WriteLine("Mobile service backend listening on " + backend.Url);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
