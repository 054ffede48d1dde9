using System;
using System.IO;
using System.IO.Compression;
using EAUpdater.Core;

namespace EARevitUpdater
{
    /// <summary>
    /// The updater's shared worker: its log, the OEM key of the running update, the update
    /// server's client and its proxy, and the unpacking of a downloaded package.
    /// </summary>
    public class UpdateWorker
    {
        private static UpdateWorker m_Commands;
        private string m_SoftwareUpdateServerDomainName;

        private UpdateWorker()
        {
            UpdateManager = new UpdateManager();
            SoftwareUpdateServerDomainName = UpdaterStart.EA_PRODUCTION;
        }

        public static UpdateWorker GetCommands()
        {
            if (m_Commands == null)
            {
                m_Commands = new UpdateWorker();
            }
            return m_Commands;
        }

        public string OEMKey { get; set; }

        public UpdateManager UpdateManager { get; private set; }

        /// <summary>
        /// Setting the server's name points the update client at that server.
        /// </summary>
        public string SoftwareUpdateServerDomainName
        {
            get { return m_SoftwareUpdateServerDomainName; }
            set
            {
                m_SoftwareUpdateServerDomainName = value;
                UpdateManager.Url = string.Format("http://{0}/UpdateManager.asmx", value);
            }
        }

        public void WriteLog(string text)
        {
            WriteLog(text, false);
        }

        /// <summary>
        /// Every call appends to the EA log. With showMessage, the whole log is shown.
        /// </summary>
        public void WriteLog(string text, bool showMessage)
        {
            FileHelper.WriteEALog(text);
            if (!showMessage)
            {
                return;
            }
            using (MultilineMessageBox msgBox = new MultilineMessageBox())
            {
                string caption = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991241", "Error");
                msgBox.SetMessage(caption, FileHelper.GetEALogText());
                msgBox.ShowDialog();
            }
        }

        /// <summary>
        /// Takes the proxy from the saved proxy settings, and from the proxy dialog when
        /// showDialog, and gives it to the update client.
        /// </summary>
        public void InitializeProxy(string oemKey, int lcid, UpdateManager manager, bool showDialog)
        {
            earuTranslations.GetTranslations().DialogLcid = lcid;
            earuOEMUserSettingsXml userSettings;
            if (InternetConnection.ConfigureProxy(manager.Url, oemKey, out userSettings, showDialog))
            {
                manager.Proxy = userSettings.GetProxyFromUserSettings();
            }
        }

        /// <summary>
        /// Unpacks the package over the install root; files that are there are replaced.
        /// </summary>
        public bool ExtractPackageParts(string zipFileName, string targetDirectory)
        {
            try
            {
                using (ZipArchive archive = ZipFile.OpenRead(zipFileName))
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        string fileName = Path.GetFullPath(Path.Combine(targetDirectory, entry.FullName));
                        Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                        if (!string.IsNullOrEmpty(entry.Name))
                        {
                            entry.ExtractToFile(fileName, true);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                WriteLog(string.Format("UpdateWorker.ExtractPackageParts Exception: {0} ", ex.Message));
                return false;
            }
        }
    }
}
