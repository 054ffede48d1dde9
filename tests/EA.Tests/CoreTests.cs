/*
 * Exercises the core library's static helpers as the other programs call them: translation lookup
 * with a caller's default, the language read from the user-specific settings file, the folders
 * derived from the test output tree, the log, removal of old files, proxy settings kept in XML,
 * and the dialog base form. Paths come from StandIns, whose static constructor also starts the
 * update server and points the default web proxy at it, so these tests work on real files under
 * the test output tree. Tests that change shared files delete them or call StandIns.Reset, because
 * later tests read the same paths.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using EAUpdater.Core;
using Xunit;

namespace EA.Tests
{
    /// <summary>
    /// The core library's public calls, as the other parts make them.
    /// </summary>
    public class CoreTests
    {
        /// <summary>
        /// Translation key with an entry for LCID 1031 but none for 1041, as the first two asserts
        /// show.
        /// </summary>
        private const string HEADLINE = "2038E783-2165-4E01-B6E6-DFC03C991363";

        [Fact]
        public void TranslationsFallBackToTheCallersDefault()
        {
            var translations = earuTranslations.GetTranslations();
            // GetMessage returns the stored text only when both the key and the LCID have an
            // entry; otherwise it returns the caller's default.
            Assert.Equal("MibeRio Elevatorarchitect Aktualisierung", translations.GetMessage(HEADLINE, 1031, "default"));
            // Same key, other LCID: the lookup falls back to the default and not to the text of
            // another language.
            Assert.Equal("default", translations.GetMessage(HEADLINE, 1041, "default"));
            Assert.Equal("default", translations.GetMessage("no such key", 1031, "default"));
            // A null key counts as missing, giving the default rather than an exception.
            Assert.Equal("default", translations.GetMessage(null, 1031, "default"));
            // With a null default the result is the empty string, not null.
            Assert.Equal("", translations.GetMessage("no such key", 1031, null));
        }

        [Fact]
        public void CurrentLcidComesFromTheUserSettingsThenTheCulture()
        {
            // The real user-specific settings path is used, so any file there is overwritten and
            // then deleted by this test.
            string file = FileHelper.EADefaultFilenameUserSpecific;
            // GetCurrentLcid takes the number under
            // Settings/Global/SettingsLanguage/ProgramLanguage while this file exists.
            File.WriteAllText(file, "<Settings><Global><SettingsLanguage><ProgramLanguage>1036</ProgramLanguage></SettingsLanguage></Global></Settings>");
            try
            {
                Assert.Equal(1036, earuTranslations.GetTranslations().GetCurrentLcid());
            }
            finally
            {
                // Deleted in finally so a failed assert cannot leave the language set for the
                // culture check below or for later tests.
                File.Delete(file);
            }
            // With the file gone the LCID comes from the current culture instead.
            Assert.Equal(System.Globalization.CultureInfo.CurrentCulture.LCID, earuTranslations.GetTranslations().GetCurrentLcid());
        }

        [Fact]
        public void PathsFollowTheAppStoreLayout()
        {
            string error;
            // The bin path is the folder of the test assembly with a trailing separator; the other
            // paths are built on its parent, StandIns.Root.
            Assert.Equal(Path.GetFullPath(StandIns.Bin + "/"), FileHelper.GetBinPathFullName(out error));
            Assert.Equal(Path.Combine(StandIns.Root, "EA", "Packages", "ClientArea"), FileHelper.GetClientPackagesPath(out error));
            // Only the log's folder is checked, so the log file's own name is left open.
            Assert.Equal(Path.Combine(StandIns.Root, "Log"), Path.GetDirectoryName(FileHelper.GetEALogFileFullName()));
        }

        [Fact]
        public void LogIsWrittenAndReadBack()
        {
            // A new GUID makes the entry unique, so text left in the log by earlier runs cannot
            // satisfy the check.
            string entry = "entry " + Guid.NewGuid();
            FileHelper.WriteEALog(entry);
            Assert.Contains(entry, FileHelper.GetEALogText());
        }

        [Fact]
        public void DeleteFilesRemovesOnlyOldFilesOfThePrefixAndType()
        {
            // A fresh folder under the temp path keeps the deletion away from any other files.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            // Each file differs from tmpOld.log in one respect: tmpNew.log by age, keepOld.log by
            // prefix, tmpOld.txt by extension.
            foreach (var name in new[] { "tmpOld.log", "tmpNew.log", "keepOld.log", "tmpOld.txt" })
            {
                File.WriteAllText(Path.Combine(folder, name), "");
            }
            foreach (var name in new[] { "tmpOld.log", "keepOld.log", "tmpOld.txt" })
            {
                // Ten days back puts these past the five-day limit used below; tmpNew.log keeps
                // the current time.
                File.SetLastWriteTimeUtc(Path.Combine(folder, name), DateTime.UtcNow.AddDays(-10));
            }

            // Arguments are folder, extension without the dot, name prefix and age in days; only
            // tmpOld.log matches all three, so it alone is removed.
            FileHelper.DeleteFiles(folder, "log", "tmp", 5);

            // Sorted by name because Directory.GetFiles promises no order.
            Assert.Equal(new[] { "keepOld.log", "tmpNew.log", "tmpOld.txt" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(name => name));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ProxySettingsKeepThePasswordEncodedAndGiveTheProxy()
        {
            // Reset deletes any proxy file from earlier tests, so the write below starts from
            // nothing.
            StandIns.Reset();
            string error;
            // Address and port are kept apart; GetProxyFromUserSettings joins them into one URI.
            var settings = new earuOEMUserSettingsXml { ProxyAddress = "http://proxy.example", Port = 3128, ProxyUserName = "user", ProxyPassword = "pass word" };
            Assert.True(settings.WriteXML(StandIns.ProxyFile, out error));
            // The password is not stored as plain text; reading the file back decodes it again.
            Assert.DoesNotContain("pass word", File.ReadAllText(StandIns.ProxyFile));

            string fileName;
            // InitializeOEMSettingsXML finds the proxy file from the OEM key alone and reports the
            // path it used.
            var read = earuOEMUserSettingsXml.InitializeOEMSettingsXML("MibeRio", out fileName);
            Assert.Equal(StandIns.ProxyFile, fileName);
            Assert.Equal("pass word", read.ProxyPassword);
            // The WebProxy carries the joined address and port, and the user name as a
            // NetworkCredential.
            var proxy = (WebProxy)read.GetProxyFromUserSettings();
            Assert.Equal(new Uri("http://proxy.example:3128"), proxy.Address);
            Assert.Equal("user", ((NetworkCredential)proxy.Credentials).UserName);
            var withoutScheme = new earuOEMUserSettingsXml { ProxyAddress = "proxy.example", Port = 3128 };
            Assert.Equal(new Uri("http://proxy.example:3128"), ((WebProxy)withoutScheme.GetProxyFromUserSettings()).Address);

            // With SavePassword false the write leaves the password out, and a later read gives
            // null.
            read.SavePassword = false;
            read.WriteXML(StandIns.ProxyFile, out error);
            Assert.Null(earuOEMUserSettingsXml.ReadXML(StandIns.ProxyFile, out error).ProxyPassword);

            // DefaultWebProxy is process-wide and the other tests rely on it pointing at
            // StandIns.ServerUrl, so it is saved here and put back after.
            var oldProxy = WebRequest.DefaultWebProxy;
            // Reads the OEM key's proxy file again, which still holds the address after the
            // password-less write, and sets WebRequest.DefaultWebProxy from it.
            earuOEMUserSettingsXml.SetDefaultProxyFromUserSettings("MibeRio");
            Assert.Equal(new Uri("http://proxy.example:3128"), ((WebProxy)WebRequest.DefaultWebProxy).Address);
            WebRequest.DefaultWebProxy = oldProxy;
            File.Delete(StandIns.ProxyFile);
        }

        [Fact]
        public void DialogFrameShowsItsIconAndInfoArea()
        {
            using (var dialog = new DialogFormBase())
            {
                // The frame carries its own 32x32 icon, not the generic application icon.
                Assert.NotSame(SystemIcons.Application, dialog.Icon);
                Assert.Equal(new Size(32, 32), dialog.Icon.Size);
                // The third argument names an image; a known name sets the image panel's
                // background, an unknown one clears it instead of failing.
                dialog.AreaInfo.InfoAreaUpdate("header", "comment", "updateClient");
                Assert.Equal("header", dialog.AreaInfo.HeadLine.Text);
                Assert.Equal("comment", dialog.AreaInfo.Comment.Text);
                Assert.NotNull(dialog.AreaInfo.PanelAreaImage.BackgroundImage);
                dialog.AreaInfo.InfoAreaUpdate("header", "comment", "no such image");
                Assert.Null(dialog.AreaInfo.PanelAreaImage.BackgroundImage);
            }
            // Each side is scaled by its own factor: 100 x 1.25 = 125 wide and 100 x 0.8 = 80
            // high.
            Assert.Equal(new Size(125, 80), FileHelper.GetScaleSize(new Size(100, 100), new SizeF(1.25F, 0.8F)));
        }
    }
}
