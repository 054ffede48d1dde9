/*
 * Tests the updater against the update server that StandIns starts: the web service's version
 * check and chunked download, package extraction, the full synchronous run with its dialogs, the
 * failure paths, the start dialog writing choices into the OEM file, and proxy handling. Update
 * runs earuMain for the 2018 product while a DialogClicker answers its dialogs, and returns the
 * steps answered. UpdateBehindProxy swaps the process-wide default proxy for a second server that
 * asks for credentials, then puts the default back and clears the proxy held by the shared
 * UpdateManager, so later tests do not go through the authenticating server.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using EARevitUpdater;
using EAUpdater.Core;
using Xunit;

namespace EA.Tests
{
    /// <summary>
    /// The updater as the installer drives it, against the stand-in update server.
    /// </summary>
    public class UpdaterTests
    {
        /// <summary>
        /// Reset deletes this module, so finding it after a run shows that the update installed it.
        /// </summary>
        private static string Dll2018 { get { return Path.Combine(StandIns.Bin, "MibeRio.XT.EA.Revit.2018.dll"); } }

        private static string[] Update(DialogClicker clicker)
        {
            // Disposing the clicker stops its timer once the synchronous run has returned.
            using (clicker)
            {
                // InitializeSynchron returns only after the run's dialogs are closed, so Answered
                // is complete when read on the next line.
                new earuMain(1033).InitializeSynchron("MibeRio", "Standard", "EA2018", AppDomain.CurrentDomain, "2018");
                return clicker.Answered.ToArray();
            }
        }

        /// <summary>
        /// Runs the update through a proxy that asks for the credentials eauser / secret.
        /// </summary>
        private static string[] UpdateBehindProxy(string proxyUrl, DialogClicker clicker)
        {
            // DefaultWebProxy is process-wide, so every request of the run goes to the
            // authenticating server.
            WebRequest.DefaultWebProxy = new WebProxy(proxyUrl);
            try
            {
                return Update(clicker);
            }
            finally
            {
                // Restored in finally so a failed run cannot leave later tests behind the
                // authenticating server.
                WebRequest.DefaultWebProxy = new WebProxy(StandIns.ServerUrl);
                // The shared UpdateManager from GetCommands keeps a proxy from this run; it is set
                // to null so it does not carry over.
                UpdateWorker.GetCommands().UpdateManager.Proxy = null;
            }
        }

        [Fact]
        public void VersionCheckAndDownloadAgainstTheServer()
        {
            // The URL's host is never resolved: the default proxy sends the request to the update
            // server, which answers it.
            var manager = new UpdateManager { Url = "http://www.updateproduction.example/UpdateManager.asmx" };
            bool updateAvailable;
            // Versions are given as version;platform; 00_09_0000 is below the server's 01_00_0000
            // package, so an update is reported.
            Assert.Equal(UpdateManager.umResult.Success, manager.CheckVersion("EA2021", "00_09_0000;64bit", "Standard", out updateAvailable));
            Assert.True(updateAvailable);
            // The same version as the server's package reports no update.
            manager.CheckVersion("EA2021", "01_00_0000;64bit", "Standard", out updateAvailable);
            Assert.False(updateAvailable);
            // A product the server does not know gives Error_Exception, not Success with no
            // update.
            Assert.Equal(UpdateManager.umResult.Error_Exception, manager.CheckVersion("EA1999", "01_00_0000;64bit", "Standard", out updateAvailable));

            string name, header, chunk, message;
            // Returns the package size and name; DownloadFile then fetches the content from a byte
            // offset as Base64.
            long size = manager.DownloadFileSizeWithLog("EA2021", "64bit", "Standard", new[] { "test" }, out name, out header);
            Assert.Equal("EA2021_01_00_0000.zip", name);
            Assert.Equal(UpdateManager.umResult.Success, manager.DownloadFile(name, 10, out chunk, out message));
            byte[] package = File.ReadAllBytes(Path.Combine(StandIns.Packages, name));
            Assert.Equal(size, package.Length);
            // Offset 10 gives the file's bytes from the eleventh on; for this package the chunk
            // holds all the rest.
            Assert.Equal(package.Skip(10).ToArray(), Convert.FromBase64String(chunk));
        }

        [Fact]
        public void ExtractPackagePartsReplacesFiles()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            // root/bin/part.txt holds the old content; the zip holds the same relative path with
            // new content.
            Directory.CreateDirectory(Path.Combine(folder, "root", "bin"));
            File.WriteAllText(Path.Combine(folder, "root", "bin", "part.txt"), "old");
            Directory.CreateDirectory(Path.Combine(folder, "package", "bin"));
            File.WriteAllText(Path.Combine(folder, "package", "bin", "part.txt"), "new");
            ZipFile.CreateFromDirectory(Path.Combine(folder, "package"), Path.Combine(folder, "package.zip"));

            // ExtractPackageParts overwrites files already under the target root and returns true.
            Assert.True(UpdateWorker.GetCommands().ExtractPackageParts(Path.Combine(folder, "package.zip"), Path.Combine(folder, "root")));
            Assert.Equal("new", File.ReadAllText(Path.Combine(folder, "root", "bin", "part.txt")));
            // A zip that does not exist gives false rather than an exception.
            Assert.False(UpdateWorker.GetCommands().ExtractPackageParts(Path.Combine(folder, "missing.zip"), Path.Combine(folder, "root")));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void UpdateDownloadsUnpacksAndUpdatesThePackages()
        {
            StandIns.Reset();
            // After Reset there is no 2018 module and no settings, so the run downloads, unpacks
            // and writes OEMLASTUPDATE.
            string[] answered = Update(new DialogClicker("UpdaterStart.cmdOk", "frmProgress.cmdNext"));

            Assert.Equal(new[] { "UpdaterStart.cmdOk", "frmProgress.cmdNext" }, answered);
            Assert.Equal(new Version(1, 0, 0, 0), System.Reflection.AssemblyName.GetAssemblyName(Dll2018).Version);
            Assert.True(File.Exists(Path.Combine(StandIns.ClientArea, "MibeRioEACP.zip")));
            string error;
            Assert.NotNull(earuOEMSettingsXml.ReadXML(StandIns.SettingsFile, out error).OEMLASTUPDATE);
        }

        [Fact]
        public void AProductTheServerDoesNotKnowEndsInTheFailureDialogWithTheLog()
        {
            StandIns.Reset();
            // The 2018 package is extracted first so a main module is in place; the run then asks
            // for EA1999, which the server rejects.
            ZipFile.ExtractToDirectory(Path.Combine(StandIns.Packages, "EA2018_01_00_0000.zip"), StandIns.Root);
            // On failure the progress dialog offers the log: View log opens it in a message box,
            // which is closed, and Next ends the run.
            using (var clicker = new DialogClicker("UpdaterStart.cmdOk", "frmProgress.cmdViewLogFile", "MultilineMessageBox.cmdOk", "frmProgress.cmdNext"))
            {
                new earuMain(1033).InitializeSynchron("MibeRio", "Standard", "EA1999", AppDomain.CurrentDomain, "2018");
                Assert.Equal(new[] { "UpdaterStart.cmdOk", "frmProgress.cmdViewLogFile", "MultilineMessageBox.cmdOk", "frmProgress.cmdNext" }, clicker.Answered);
            }
            Assert.Contains("The server does not know about this entire product line", FileHelper.GetEALogText());
            // No client package area is created when the product update fails.
            Assert.False(Directory.Exists(StandIns.ClientArea));
        }

        [Fact]
        public void ADamagedAddOnPackageFailsTheUpdate()
        {
            StandIns.Reset();
            // With INSTALLEAA on the run also fetches the add-on package, which is replaced below
            // by text that cannot be unpacked.
            File.WriteAllText(StandIns.OEMFile, File.ReadAllText(StandIns.OEMFile).Replace("<INSTALLEAA>false", "<INSTALLEAA>true"));
            string addOn = Path.Combine(StandIns.Packages, "EAA2018_01_00_0000.zip");
            File.WriteAllText(addOn, "not a zip");
            try
            {
                Assert.Equal(new[] { "UpdaterStart.cmdOk", "frmProgress.cmdViewLogFile", "MultilineMessageBox.cmdOk", "frmProgress.cmdNext" },
                    Update(new DialogClicker("UpdaterStart.cmdOk", "frmProgress.cmdViewLogFile", "MultilineMessageBox.cmdOk", "frmProgress.cmdNext")));
            }
            finally
            {
                // Deleted in finally so the damaged file does not stay in the packages folder the
                // server reads.
                File.Delete(addOn);
            }
            Assert.False(Directory.Exists(StandIns.ClientArea));
        }

        [Fact]
        public void CancelSkipsTheUpdate()
        {
            StandIns.Reset();
            // Cancel ends the run before anything is downloaded, so the 2018 module is not
            // created.
            Assert.Equal(new[] { "UpdaterStart.cmdCancel" }, Update(new DialogClicker("UpdaterStart.cmdCancel")));
            Assert.False(File.Exists(Dll2018));
        }

        [Fact]
        public void UpdaterStartOkWritesTheChoicesIntoTheOEMFile()
        {
            StandIns.Reset();
            // SELECTSERVER is switched on in the OEM file before the dialog reads it.
            File.WriteAllText(StandIns.OEMFile, File.ReadAllText(StandIns.OEMFile).Replace("<SELECTSERVER>false", "<SELECTSERVER>true"));
            string error;
            var dialog = new UpdaterStart(earlOEMXml.ReadXML(StandIns.OEMFile, out error));
            // The fill-in ticks the development packages box just before OK is clicked; the dialog
            // then reports status Developer and saves the choice.
            using (new DialogClicker().Then("UpdaterStart.cmdOk", form => ((CheckBox)form.Controls.Find("chkAlsoUsedDevelopmentPackages", true)[0]).Checked = true))
            {
                Assert.Equal(DialogResult.OK, dialog.ShowDialog());
            }
            Assert.Equal("Developer", dialog.Status);
            Assert.True(earlOEMXml.ReadXML(StandIns.OEMFile, out error).ALSOUSEDEVELOPMENTPACKAGES);

            // A value the file cannot hold: the write fails and the earlier file is written again.
            var unreadable = earlOEMXml.ReadXML(StandIns.OEMFile, out error);
            // U+0001 is a control character XML 1.0 cannot hold, so writing this value fails.
            unreadable.OEMBUTTONNAME = "MibeRio\u0001";
            // WriteXML returns false with a message, and the file keeps its earlier content, still
            // with the development choice set.
            Assert.False(unreadable.WriteXML(StandIns.OEMFile, out error));
            Assert.NotEmpty(error);
            Assert.True(earlOEMXml.ReadXML(StandIns.OEMFile, out error).ALSOUSEDEVELOPMENTPACKAGES);
        }

        [Fact]
        public void ProxyDialogOkSavesTheProxyAndTheRetryGoesThrough()
        {
            StandIns.Reset();
            // After OK on the start dialog the proxy dialog opens; the fill-in types the
            // credentials and ValidateChildren runs the form's validation before OK is clicked.
            var clicker = new DialogClicker("UpdaterStart.cmdOk").Then("frmSaveProxySettings.cmdOk", form =>
            {
                form.Controls.Find("txtProxyUserName", true)[0].Text = "eauser";
                form.Controls.Find("txtProxyPassword", true)[0].Text = "secret";
                form.ValidateChildren();
            }).Then("frmProgress.cmdNext", null);
            // A second server on a new port that answers requests only with the credentials eauser
            // and secret.
            string proxyUrl = StandIns.StartServer("eauser", "secret");
            string[] answered = UpdateBehindProxy(proxyUrl, clicker);

            Assert.Equal(new[] { "UpdaterStart.cmdOk", "frmSaveProxySettings.cmdOk", "frmProgress.cmdNext" }, answered);
            Assert.True(File.Exists(Dll2018));
            string saved = File.ReadAllText(StandIns.ProxyFile);
            // The saved file holds the password encoded; reading it back returns the plain value.
            Assert.DoesNotContain("secret", saved);
            string error;
            var settings = earuOEMUserSettingsXml.ReadXML(StandIns.ProxyFile, out error);
            Assert.Equal(proxyUrl, settings.ProxyAddress + ":" + settings.ProxyPort);
            Assert.Equal("eauser", settings.ProxyUserName);
            Assert.Equal("secret", settings.ProxyPassword);
        }

        [Fact]
        public void A407IsAnsweredFromTheSavedProxySettings()
        {
            StandIns.Reset();
            string proxyUrl = StandIns.StartServer("eauser", "secret");
            string error;
            // Credentials are saved beforehand, so the 407 is answered from this file and no proxy
            // dialog appears among the answered steps.
            new earuOEMUserSettingsXml { ProxyAddress = "http://127.0.0.1", Port = new Uri(proxyUrl).Port, ProxyUserName = "eauser", ProxyPassword = "secret" }.WriteXML(StandIns.ProxyFile, out error);

            string[] answered = UpdateBehindProxy(proxyUrl, new DialogClicker("UpdaterStart.cmdOk", "frmProgress.cmdNext"));

            Assert.Equal(new[] { "UpdaterStart.cmdOk", "frmProgress.cmdNext" }, answered);
            Assert.True(File.Exists(Dll2018));
        }

        [Fact]
        public void ConnectionCheckAndDefaultProxy()
        {
            StandIns.Reset();
            string error;
            // The URL's host is not resolved; the request goes through the default proxy to the
            // update server, which has this file.
            Assert.True(InternetConnection.IsConnectionSuccess("http://packages-update.example/MibeRioEACP.zip", "MibeRio", out error, false));
            Assert.False(InternetConnection.IsConnectionSuccess("http://packages-update.example/none.zip", "MibeRio", out error, false));
            // On failure the error text carries the HTTP status, here 404.
            Assert.Contains("404", error);

            earuOEMUserSettingsXml settings;
            // ConfigureProxy reports the settings it used, here the default proxy from StandIns
            // split into address and port.
            Assert.True(InternetConnection.ConfigureProxy("http://packages-update.example/", "MibeRio", out settings, false));
            Assert.Equal(StandIns.ServerUrl, settings.ProxyAddress + ":" + settings.ProxyPort);
        }
    }
}
