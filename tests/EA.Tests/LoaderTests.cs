/*
 * Drives the add-in loader's commands through the host program, each call in a new AppDomain
 * through HostRun, so the main module the loader loads is unloaded before the next test. Host
 * passes the 2021 loader assembly, its start-up class, an add-in name and the command class, and
 * DialogClicker steps answer the dialogs a run opens. Installed lays out what a finished update
 * leaves, and each test sets the OEM settings file's last update time to choose whether the
 * command updates first or runs at once.
 */
using System;
using System.IO;
using System.IO.Compression;
using EARevitUpdater;
using Xunit;

namespace EA.Tests
{
    /// <summary>
    /// The add-in's commands as the host runs them (stubs/RevitHost), each run a fresh host.
    /// </summary>
    public class LoaderTests
    {
        private static string Host(out string[] answered, string addInName, string command, params string[] dialogSteps)
        {
            // HostRun hands these to RevitHost.Program.Main unchanged: loader assembly, start-up
            // class, add-in name, then the command class qualified with the loader's namespace.
            string[] arguments = { Path.Combine(StandIns.Bin, "EAMibeRioLoader.2021.dll"), "EARevitLoader.earlAddPanels", addInName, "EARevitLoader." + command };
            return HostRun.Run(out answered, arguments, dialogSteps);
        }

        /// <summary>
        /// What a finished update leaves: the main module in bin and the client package.
        /// </summary>
        private static void Installed()
        {
            // Extracted into Root, the main package lays out the same files an update would put
            // there.
            ZipFile.ExtractToDirectory(Path.Combine(StandIns.Packages, "EA2021_01_00_0000.zip"), StandIns.Root);
            Directory.CreateDirectory(StandIns.ClientArea);
            // The client package is copied as a zip, the same form the first test finds in
            // ClientArea after a real update.
            File.Copy(Path.Combine(StandIns.Packages, "MibeRioEACP.zip"), Path.Combine(StandIns.ClientArea, "MibeRioEACP.zip"));
        }

        [Fact]
        public void FirstRunUpdatesThenRunsTheDocumentManagerThroughTheCallback()
        {
            StandIns.Reset();
            string[] answered;
            // After Reset there is no settings file, so the update runs first and both of its
            // dialogs are answered.
            string output = Host(out answered, "MibeRio 2021", "earlLoadOEMApplication", "UpdaterStart.cmdOk", "frmProgress.cmdNext");

            Assert.Equal(new[] { "UpdaterStart.cmdOk", "frmProgress.cmdNext" }, answered);
            // The output holds an OnStartup failure and still the document manager's run for this
            // add-in name, which comes through the callback after the update.
            Assert.Contains("OnStartup failed", output);
            Assert.Contains("EaxDocumentManagerCommand.EaExecute: add-in 'MibeRio 2021'", output);
            Assert.True(File.Exists(Path.Combine(StandIns.Bin, "MibeRio.XT.EA.Revit.2021.dll")));
            Assert.True(File.Exists(Path.Combine(StandIns.ClientArea, "MibeRioEACP.zip")));
            string error;
            var settings = earuOEMSettingsXml.ReadXML(StandIns.SettingsFile, out error);
            // Compared within five minutes because the update stores the time of this run.
            Assert.True(DateTime.Now - settings.LastUpdate < TimeSpan.FromMinutes(5));
        }

        [Fact]
        public void WithinThePeriodTheMainManagerRunsAtOnce()
        {
            StandIns.Reset();
            Installed();
            // One hour ago, as a string, the form OEMLASTUPDATE holds; the test expects this to be
            // inside the update period.
            string lastUpdate = DateTime.Now.AddHours(-1).ToString();
            string error;
            new earuOEMSettingsXml { OEMLASTUPDATE = lastUpdate }.WriteXML(StandIns.SettingsFile, out error);

            string[] answered;
            string output = Host(out answered, "MibeRio 2021", "earlLoadOEMMainApplication");

            // No dialog opens: the main manager runs at once without updating.
            Assert.Empty(answered);
            Assert.Contains("MainManagerCommand.EaExecute", output);
            Assert.Contains("EARevitLoader.earlLoadOEMMainApplication: Succeeded", output);
            // The stored time is unchanged, so no update was written.
            Assert.Equal(lastUpdate, earuOEMSettingsXml.ReadXML(StandIns.SettingsFile, out error).OEMLASTUPDATE);
        }

        [Fact]
        public void WithoutAPackageTheUpdateIsDueAndCancelRunsTheRefreshOnTheFilesThere()
        {
            StandIns.Reset();
            Installed();
            // Without the client package the update is due even though the last update is now.
            File.Delete(Path.Combine(StandIns.ClientArea, "MibeRioEACP.zip"));
            string error;
            new earuOEMSettingsXml { OEMLASTUPDATE = DateTime.Now.ToString() }.WriteXML(StandIns.SettingsFile, out error);

            string[] answered;
            // Cancelling the start dialog skips the update; the refresh command still runs on the
            // files in place, and no package is fetched.
            string output = Host(out answered, "MibeRio 2021", "earlUpdateCommand", "UpdaterStart.cmdCancel");

            Assert.Equal(new[] { "UpdaterStart.cmdCancel" }, answered);
            Assert.Contains("EaxDocumentUpdateAll.EaExecute", output);
            Assert.False(File.Exists(Path.Combine(StandIns.ClientArea, "MibeRioEACP.zip")));
        }

        [Fact]
        public void WithoutTheOEMFileTheLogIsShownAndTheCommandFails()
        {
            StandIns.Reset();
            string[] answered;
            // No OEM file exists for "Nobody", so the loader shows the log in a message box, which
            // is answered, and the command reports failure.
            string output = Host(out answered, "Nobody 2021", "earlUpdateCommand", "MultilineMessageBox.cmdOk");

            Assert.Equal(new[] { "MultilineMessageBox.cmdOk" }, answered);
            Assert.Contains("EARevitLoader.earlUpdateCommand: Failed", output);
            Assert.Contains("earlUpdateCommand.InitializeOEMXML Error: OEMXml is not exists", EAUpdater.Core.FileHelper.GetEALogText());
        }
    }
}
