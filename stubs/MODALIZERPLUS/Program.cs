// Stand-in for MODALIZERPLUS.exe, another program of the product that is not in this repository.
// The uninstall step starts it with -u; this stand-in only prints that it was started and with
// which arguments, and exits 0.
using System;

namespace MODALIZERPLUS
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("MODALIZERPLUS started with arguments: " + string.Join(" ", args));
            return 0;
        }
    }
}
