// Plain stand-in for the host's add-in utility (RevitAddInUtility.dll): the CAD host cannot be had
// here. It reports one installed Revit 2013, whose all-users add-in folder is
// CommonApplicationData/Autodesk/Revit/Addins/2013, and writes real .addin manifests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.RevitAddIns
{
    public enum RevitVersion { Revit2013 }

    public class RevitProduct
    {
        public RevitVersion Version { get; set; }
        public string AllUsersAddInFolder { get; set; }
    }

    public static class RevitProductUtility
    {
        public static List<RevitProduct> GetAllInstalledRevitProducts()
        {
            // The folder is built from fixed names, whether or not Revit or the folder is present,
            // unlike the real utility, which lists only the products it finds installed on the
            // machine.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Autodesk", "Revit", "Addins", "2013");
            return new List<RevitProduct> { new RevitProduct { Version = RevitVersion.Revit2013, AllUsersAddInFolder = folder } };
        }
    }

    public class RevitAddInApplication
    {
        public RevitAddInApplication(string name, string assembly, Guid addInId, string fullClassName, string vendorId)
        {
            Name = name;
            Assembly = assembly;
            AddInId = addInId;
            FullClassName = fullClassName;
            VendorId = vendorId;
        }

        public string Name { get; private set; }
        public string Assembly { get; private set; }
        public Guid AddInId { get; private set; }
        public string FullClassName { get; private set; }
        public string VendorId { get; private set; }
        public string VendorDescription { get; set; }
    }

    public class RevitAddInManifest
    {
        public List<RevitAddInApplication> AddInApplications { get; } = new List<RevitAddInApplication>();

        public void SaveAs(string fileName)
        {
            new XDocument(new XElement("RevitAddIns", AddInApplications.Select(a => new XElement("AddIn",
                new XAttribute("Type", "Application"),
                new XElement("Name", a.Name),
                new XElement("Assembly", a.Assembly),
                new XElement("AddInId", a.AddInId.ToString().ToUpperInvariant()),
                new XElement("FullClassName", a.FullClassName),
                new XElement("VendorId", a.VendorId),
                new XElement("VendorDescription", a.VendorDescription))))).Save(fileName);
        }
    }
}
