// Stand-in for the USB-serial driver installer that the form embeds as the resource
// CDM20824_Setup. The real installer cannot be had here; this program installs nothing.
using System;

namespace DriverSetup
{
    internal static class Program
    {
        private static int Main()
        {
            Console.WriteLine("Driver setup stand-in: no driver was installed.");
            return 0;
        }
    }
}
