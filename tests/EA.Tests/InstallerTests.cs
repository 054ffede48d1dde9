/*
 * Runs the installer assembly's entry point in this process, with switches as a command line would
 * pass them, and checks what each mode leaves: the add-in manifest it writes or removes, the
 * licence output it prints, the updater dialogs it opens and its exit code. Main finds the entry
 * point by reflection and captures console output; With puts the mode switch in front of the
 * shared manifest switches. Install and uninstall share one manifest path, taken from the first
 * installed product, so a test that installs deletes the file again.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Autodesk.RevitAddIns;
using EAUpdater.Core;
using Xunit;

namespace EA.Tests
{
    /// <summary>
    /// EAInstallRevit.exe's modes, through Program.Main as a command line starts them.
    /// </summary>
    public class InstallerTests
    {
        /// <summary>
        /// Switches besides the mode: name, assembly base name, add-in id, class name, manifest
        /// file name and OEM key; the installer appends the year to name, assembly and id, as
        /// InstallWritesTheManifest checks.
        /// </summary>
        private static readonly string[] ManifestSwitches = { "/N:MibeRio", "/A:EAMibeRioLoader", "/I:1D2A5C30-5E0A-4C4B-9D3B-000000000000", "/C:EARevitLoader.earlAddPanels", "/T:EAMibeRioTest.addin", "/O:MibeRio" };
        /// <summary>
        /// Built once from the all-users add-in folder of the first product RevitProductUtility
        /// reports.
        /// </summary>
        private static readonly string Manifest = Path.Combine(RevitProductUtility.GetAllInstalledRevitProducts()[0].AllUsersAddInFolder, "EAMibeRioTest.addin");

        private static int Main(out string output, params string[] args)
        {
            int exitCode = 0;
            // The entry point takes a string[] as its one parameter, so args is wrapped in an
            // object array; the int it returns is the exit code.
            output = Capture.Output(() => exitCode = (int)typeof(EAInstallRevit.eairInstallRevit).Assembly.EntryPoint.Invoke(null, new object[] { args }));
            return exitCode;
        }

        /// <summary>
        /// Copies into a new array with the mode switch first, so the shared ManifestSwitches array
        /// is never changed between tests.
        /// </summary>
        private static string[] With(string first, string[] rest)
        {
            var args = new string[rest.Length + 1];
            args[0] = first;
            rest.CopyTo(args, 1);
            return args;
        }

        [Fact]
        public void InstallWritesTheManifest()
        {
            string output;
            // Exit code 0 means the install mode finished without error.
            Assert.Equal(0, Main(out output, With("/R:INSTALL", ManifestSwitches)));

            // The AddIn element carries the switch values with the year added: name plus " 2013",
            // assembly base name plus ".2013.dll" in bin, and the id's last digits replaced by
            // 2013.
            XElement addIn = XDocument.Load(Manifest).Root.Element("AddIn");
            Assert.Equal("Application", (string)addIn.Attribute("Type"));
            Assert.Equal("MibeRio 2013", (string)addIn.Element("Name"));
            Assert.Equal(Path.Combine(StandIns.Bin, "EAMibeRioLoader.2013.dll"), (string)addIn.Element("Assembly"));
            Assert.Equal("1D2A5C30-5E0A-4C4B-9D3B-000000002013", (string)addIn.Element("AddInId"));
            Assert.Equal("EARevitLoader.earlAddPanels", (string)addIn.Element("FullClassName"));
            // Deleted so that later tests start without this manifest.
            File.Delete(Manifest);
        }

        [Fact]
        public void UninstallRemovesTheManifestAndStartsTheLicenceInUninstallMode()
        {
            string output;
            // Installs first so uninstall has a manifest to remove; this call's exit code is not
            // checked.
            Main(out output, With("/R:INSTALL", ManifestSwitches));
            Assert.Equal(0, Main(out output, With("/R:UNINSTALL", ManifestSwitches)));
            Assert.False(File.Exists(Manifest));
            // Uninstall also starts the licence component with its uninstall flag set, shown in
            // the output as "uninstall True".
            Assert.Contains("Licence refused (stand-in licence server): OEM key 'MibeRio', Revit2018, uninstall True", output);
        }

        [Fact]
        public void LicenceModeStartsTheLicenceComponent()
        {
            string output;
            // /L:1 with only the OEM key runs the licence component with the uninstall flag off;
            // no manifest switches are needed.
            Assert.Equal(0, Main(out output, "/L:1", "/O:MibeRio"));
            Assert.Contains("Licence refused (stand-in licence server): OEM key 'MibeRio', Revit2018, uninstall False", output);
        }

        [Fact]
        public void UpdateModeRunsTheUpdater()
        {
            StandIns.Reset();
            string output;
            // Steps are answered in order: OK on the start dialog, then Next on the progress
            // dialog once that button is enabled.
            using (var clicker = new DialogClicker("UpdaterStart.cmdOk", "frmProgress.cmdNext"))
            {
                Assert.Equal(0, Main(out output, "/U:1", "/O:MibeRio"));
                Assert.Equal(new[] { "UpdaterStart.cmdOk", "frmProgress.cmdNext" }, clicker.Answered);
            }
            // The update put the 2018 main module into bin; Reset had deleted it.
            Assert.True(File.Exists(Path.Combine(StandIns.Bin, "MibeRio.XT.EA.Revit.2018.dll")));
            // Update mode alone does not start the licence component.
            Assert.DoesNotContain("Licence", output);
        }

        [Fact]
        public void PackageModeUpdatesThenStartsTheLicence()
        {
            StandIns.Reset();
            string output;
            using (var clicker = new DialogClicker("UpdaterStart.cmdCancel"))
            {
                // /P:1 runs the updater first; cancelling its start dialog still lets the licence
                // component run afterwards.
                Assert.Equal(0, Main(out output, "/P:1", "/O:MibeRio"));
                Assert.Equal(new[] { "UpdaterStart.cmdCancel" }, clicker.Answered);
            }
            Assert.Contains("Licence refused", output);
        }

        [Fact]
        public void WrongSwitchesOrAMissingOEMFileEndWithOne()
        {
            string output;
            // No switches at all give exit code 1.
            Assert.Equal(1, Main(out output));
            // Two mode switches together are refused, and the log names the arguments joined by
            // semicolons.
            Assert.Equal(1, Main(out output, "/L:1", "/U:1", "/O:MibeRio"));
            Assert.Contains("CheckArgs Arguments:'/L:1;/U:1;/O:MibeRio'. Arguments is not currently supported", FileHelper.GetEALogText());
            // An OEM key without an OEM file fails during initialisation; the log names the file
            // it looked for.
            Assert.Equal(1, Main(out output, "/L:1", "/O:Nobody"));
            Assert.Contains("NobodyOEM.xml", FileHelper.GetEALogText());
            Assert.Contains("eairInstallRevit.Initialize Error: OEMXML is not exists", FileHelper.GetEALogText());
            Assert.DoesNotContain("Licence", output);
        }
    }
}
