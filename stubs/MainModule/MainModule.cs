// Plain stand-in for the vendor's main module (MibeRio.XT.EA.Revit.2021.dll), which cannot be had
// here. Each command the add-in loader runs says which it is and what it was given. It reaches
// the bin folder the way users get it: inside the update package that the update server hands out.
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MibeRio.XT.EA.Revit
{
    public class EaxDocumentManagerCommand
    {
        public Result EaExecute(ExternalCommandData commandData, string message, ElementSet elements)
        {
            Console.WriteLine("EaxDocumentManagerCommand.EaExecute: add-in '{0}'", commandData.Application.ActiveAddInId.GetAddInName());
            return Result.Succeeded;
        }
    }

    public class MainManagerCommand
    {
        public Result EaExecute(ExternalCommandData commandData, string message, ElementSet elements)
        {
            Console.WriteLine("MainManagerCommand.EaExecute: add-in '{0}'", commandData.Application.ActiveAddInId.GetAddInName());
            return Result.Succeeded;
        }
    }

    public class EaxDocumentUpdateAll
    {
        public Result EaExecute(ExternalCommandData commandData, string message, ElementSet elements)
        {
            Console.WriteLine("EaxDocumentUpdateAll.EaExecute: add-in '{0}'", commandData.Application.ActiveAddInId.GetAddInName());
            return Result.Succeeded;
        }
    }

    public class EaxShutdownCommands
    {
        public Result EaExecute(UIControlledApplication application, string oemKey)
        {
            Console.WriteLine("EaxShutdownCommands.EaExecute: OEM key '{0}'", oemKey);
            return Result.Succeeded;
        }
    }
}
