// Stand-in for the vendor's licence component (MibeRio.XT.EA.License.exe). It stands for a licence
// server that cannot be had here, so it always refuses: it says so, with what it was given, and
// grants nothing.
using System;

namespace MibeRio.XT.EA.License
{
    public class LicenseStart
    {
        public string OemKey { get; set; }
        public string RevitVersion { get; set; }
        public bool Uninstall { get; set; }
        public int Lcid { get; set; }

        public bool StartLicense()
        {
            Console.WriteLine("Licence refused (stand-in licence server): OEM key '{0}', {1}, uninstall {2}, LCID {3}", OemKey, RevitVersion, Uninstall, Lcid);
            return false;
        }

        public static int Main(string[] args)
        {
            var license = new LicenseStart
            {
                OemKey = args.Length > 0 ? args[0] : null,
                RevitVersion = args.Length > 1 ? args[1] : null,
                Uninstall = args.Length > 2 && bool.Parse(args[2])
            };
            return license.StartLicense() ? 0 : 1;
        }
    }
}
