// Stand-in for the vendor's package updater (MibeRio.XT.Windows.EA.Server.Connection.dll), which
// cannot be had here: a small working replacement. It fetches the OEM's client package
// <oemKey>EACP.zip from the package server into EA\Packages\ClientArea\<oemKey>, through the proxy
// saved in <bin>\Xml\<oemKey>OEMProxySettings.xml when there is one.
using System;
using System.IO;
using System.Net;
using EAUpdater.Core;

namespace MibeRio.XT.Windows.EA.Server.Connection
{
    public class xtwescUpdateManage
    {
        public bool DownloadPackagesSynchron(string oemKey, string status, string revitVersion, string serverAddress)
        {
            string error;
            string fileName = oemKey + "EACP.zip";
            string folder = Path.Combine(FileHelper.GetClientPackagesPath(out error), oemKey);
            try
            {
                Directory.CreateDirectory(folder);
                using (var client = new WebClient())
                {
                    string settingsFile;
                    earuOEMUserSettingsXml settings = earuOEMUserSettingsXml.InitializeOEMSettingsXML(oemKey, out settingsFile);
                    if (File.Exists(settingsFile))
                    {
                        client.Proxy = settings.GetProxyFromUserSettings();
                    }
                    string url = string.Format("http://{0}/{1}?status={2}&revit={3}", serverAddress, fileName, status, revitVersion);
                    client.DownloadFile(url, Path.Combine(folder, fileName));
                }
                FileHelper.WriteEALog("xtwescUpdateManage: " + fileName + " updated in " + folder);
                return true;
            }
            catch (Exception ex)
            {
                FileHelper.WriteEALog("xtwescUpdateManage Exception: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Updates the packages, then hands the result on to the caller's delegate as
        /// (success, isUpdated).
        /// </summary>
        public void DownloadPackages(string oemKey, string status, Delegate executeDelegate, string revitVersion, string serverAddress)
        {
            bool success = DownloadPackagesSynchron(oemKey, status, revitVersion, serverAddress);
            if (executeDelegate != null)
            {
                executeDelegate.DynamicInvoke(success, true);
            }
        }
    }
}
