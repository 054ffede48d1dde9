/*
 * Runs the Revit installer with the command-line arguments, exiting 1 if Initialize returns
 * nonzero, else 0.
 */
using System;

namespace EAInstallRevit
{
    class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            EAInstallRevit.eairInstallRevit installation = new EAInstallRevit.eairInstallRevit();
            if (installation.Initialize(args) != 0) return 1;
            return 0;
        }
    }
}
