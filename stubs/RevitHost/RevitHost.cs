// Host example: a plain stand-in for the CAD host, which cannot be had here. It does the host's
// part and no more: loads the add-in assembly, starts its application class, runs the named
// commands as ribbon buttons would, prints each result and shuts the application down.
using System;
using System.Reflection;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace RevitHost
{
    public class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.WriteLine("usage: RevitHost.exe ADDIN.dll APPLICATIONCLASS \"ADDIN NAME\" [COMMANDCLASS ...]");
                return 1;
            }
            Assembly addIn = Assembly.LoadFrom(args[0]);
            var addInId = new AddInId(args[2]);
            var controlledApplication = new UIControlledApplication(new ControlledApplication(), addInId);
            var application = (IExternalApplication)Activator.CreateInstance(addIn.GetType(args[1], true));
            try
            {
                Console.WriteLine("OnStartup: {0}", application.OnStartup(controlledApplication));
            }
            catch (Exception ex)
            {
                Console.WriteLine("OnStartup failed: {0}", ex.GetBaseException().Message);
            }
            var commandData = new ExternalCommandData(new UIApplication(new Application("2021"), addInId));
            for (int i = 3; i < args.Length; i++)
            {
                var command = (IExternalCommand)Activator.CreateInstance(addIn.GetType(args[i], true));
                string message = string.Empty;
                Console.WriteLine("{0}: {1}", args[i], command.Execute(commandData, ref message, new ElementSet()));
            }
            Console.WriteLine("OnShutdown: {0}", application.OnShutdown(controlledApplication));
            return 0;
        }
    }
}
