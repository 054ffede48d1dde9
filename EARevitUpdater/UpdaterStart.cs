/*
 * Shows an update prompt and, when the OEM settings allow it, lets the user pick a software update
 * server, a package update server and two package flags before confirming. The constructor seeds
 * the package address and the checkboxes from the OEM object. Load translates the texts and closes
 * the form if there is no OEM object. When SELECTSERVER is set, Load shows the selection panel and
 * fills both combo boxes while m_EventLocked is set, so their handlers return without acting. OK
 * copies the chosen values back into the OEM object and saves its XML, while the clean and show
 * buttons act on the client packages folder for the OEM key.
 */
using System;
using System.Windows.Forms;
using EAUpdater.Core;
using System.IO;
using System.Diagnostics;

namespace EARevitUpdater
{
    public partial class UpdaterStart : DialogFormBase
    {
        public const string EA_PRODUCTION = "WWW.UPDATEPRODUCTION.EXAMPLE";
        public const string EA_TEST = "WWW.UPDATETEST.EXAMPLE";
        public const string EA_NEWPRODUCTION = "packages-update.example/EAPackageUpdateProduction";
        public const string EA_FLETEST = "packages-update.example/EAPackageUpdateFleTest";
        public const string EA_NEWTEST = "packages-update.example/EAPackageUpdateTest";
        public const string EA_SRCTEST = "packages-update.example/EAPackageUpdateSrcTest";
        private earlOEMXml m_OEMXml;
        private bool m_EventLocked = false;
        private string m_ClientPath;
        



        public UpdaterStart(earlOEMXml oemXml)
        {
            InitializeComponent();

            // Only MaximumSize is rescaled for the current autoscale dimensions, starting from the
            // designer value of 589x367.
            this.MaximumSize = FileHelper.GetScaleSize(this.MaximumSize, this.AutoScaleDimensions);

            // Cancel is the default, so a window closed any way other than the OK button reports
            // Cancel to the caller.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            // This fallback address stays in place only when no OEM object is passed; otherwise
            // the next block replaces it with EASERVERURL.
            PackageUpdateServerWWWAddresse = EA_NEWPRODUCTION;
            m_OEMXml = oemXml;

            // This label text is shown when the OEM object is null, although Load then closes the
            // form at once.
            string oemKey = "MibeRio";
            if (m_OEMXml != null)
            {
                PackageUpdateServerWWWAddresse = m_OEMXml.EASERVERURL;
                chkAlsoUsedDevelopmentPackages.Checked = m_OEMXml.ALSOUSEDEVELOPMENTPACKAGES;
                chkAlsoEAA.Checked = m_OEMXml.INSTALLEAA;
                oemKey = m_OEMXml.OEMKey;
            }
            lblOemKey.Text = string.Format("OEM: '{0}'", oemKey);

        }


        private void InitializeServerSelection()
        {

            try
            {
                // The lock makes ddlServerSelect_SelectedIndexChanged return early while the list
                // is rebuilt and index 0 is selected. As a result, SoftwareUpdateServerDomainName
                // is left unchanged until the user changes the selection.
                m_EventLocked = true;
                //Server laden
                ddlServerSelect.BeginUpdate();
                ddlServerSelect.Items.Clear();
                ddlServerSelect.Items.Add("UPDATEPRODUCTION");
                ddlServerSelect.Items.Add("UPDATETEST");
                ddlServerSelect.SelectedIndex = 0;

            }
            finally
            {
                ddlServerSelect.EndUpdate();
                m_EventLocked = false;
            }

            try
            {
                m_EventLocked = true;
                //Server laden
                ddlServerToUpdatePackages.BeginUpdate();
                ddlServerToUpdatePackages.Items.Clear();
                ddlServerToUpdatePackages.Items.Add(EA_NEWPRODUCTION);
                ddlServerToUpdatePackages.Items.Add(EA_FLETEST);
                ddlServerToUpdatePackages.Items.Add(EA_NEWTEST);
                ddlServerToUpdatePackages.Items.Add(EA_SRCTEST);
                int ix = 0;
                if (m_OEMXml != null)
                {
                    // IndexOf gives -1 for an unknown URL, and Math.Max turns that into 0. If
                    // EASERVERURL equals EA_NEWTEST, for example, the index is 2.
                    ix = Math.Max(ddlServerToUpdatePackages.Items.IndexOf(m_OEMXml.EASERVERURL), 0);
                }
                // The stored server is selected, or the first one when it is not in the list; the
                // handler is locked, so PackageUpdateServerWWWAddresse keeps EASERVERURL from the
                // constructor until the user picks an entry.
                ddlServerToUpdatePackages.SelectedIndex = ix;

            }
            finally
            {
                ddlServerToUpdatePackages.EndUpdate();
                m_EventLocked = false;
            }

        }


        /// <summary>
        /// This writes straight to the shared UpdateWorker commands object, so the choice takes
        /// effect at once, even if the dialog is later cancelled. Index 0 gives EA_PRODUCTION and 1
        /// gives EA_TEST. Any other index, such as -1, falls back to EA_NEWPRODUCTION.
        /// </summary>
        private void ddlServerSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_EventLocked) return;
            string server;
            switch (ddlServerSelect.SelectedIndex)
            {
                case 0:
                    server = EA_PRODUCTION;
                    break;
                case 1:
                    server = EA_TEST;
                    break;
                default:
                    server = EA_NEWPRODUCTION;
                    break;
            }
            UpdateWorker.GetCommands().SoftwareUpdateServerDomainName = server;
        }

        /// <summary>
        /// The getter is false without an OEM object and returns the stored INSTALLEAA when server
        /// selection is off. Otherwise it copies the checkbox into m_OEMXml as a side effect, which
        /// is how cmdOk_Click gets the checkbox state into the saved XML.
        /// </summary>
        public bool InstallEAA
            {
            get
            {
                if (m_OEMXml == null) return false;
                if (m_OEMXml.SELECTSERVER == false) return m_OEMXml.INSTALLEAA;
                m_OEMXml.INSTALLEAA = chkAlsoEAA.Checked;
                return m_OEMXml.INSTALLEAA; 
            }
         
        }

        public string ServerName { get; private set; }
        public string PackageUpdateServerWWWAddresse { get; private set; }
        /// <summary>
        /// The result is "Developer" or "Release". Like InstallEAA, it writes the checkbox state
        /// into ALSOUSEDEVELOPMENTPACKAGES, but only when SELECTSERVER is true; otherwise it
        /// reports the stored flag unchanged.
        /// </summary>
        public string Status
        {
            get
            {
                string release = "Release";
                string dev = "Developer";
                if (m_OEMXml == null) return release;
                if (m_OEMXml.SELECTSERVER == false)
                {
                    if (m_OEMXml.ALSOUSEDEVELOPMENTPACKAGES) return dev;
                    return release;
                }
                m_OEMXml.ALSOUSEDEVELOPMENTPACKAGES = chkAlsoUsedDevelopmentPackages.Checked;
                if (chkAlsoUsedDevelopmentPackages.Checked) return dev;
                return release;
            }
        }
        
        private void UpdaterStart_Load(object sender, EventArgs e)
        {

            // Without OEM settings there is nothing to update, so the dialog ends as Cancel before
            // any text is set.
            if (m_OEMXml == null)
            {
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.Close();
                return;
            }
            // Each text is requested by a fixed message key together with an English text passed
            // as the second argument.
            string helloWindow1 = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991394", "A new MibeRio Elevatorarchitect software update is available");
            string helloWindow2 = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991395", "Get the latest version, bug fixes and new features");
            base.AreaInfo.InfoAreaUpdate(helloWindow1, helloWindow2, "server_from_client");


            cmdOk.Text = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991396", "Update");
            cmdCancel.Text = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991397", "No");
            lblUpdateStart.Text = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991398", "Click on 'Update' to start the update now.\nIt usually takes less than 2 minutes.");
            lblSelectServer.Text = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991399", "Select Server to Update:");
            cmdCleanClient.Text = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991400", "Clean Clientdirectory");
            cmdShowClientDirectory.Text = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991401", "Show Clientdirectory");
            lblSelectPackageUpdateServer.Text = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991459", "Select Server to Update Packages:");
            chkAlsoUsedDevelopmentPackages.Text = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991460", "Also used Development Packages:");
            this.Text = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991112", "MibeRio Elevatorarchitect for Autodesk® Revit®");
            pnlClientUpdate.BackgroundImage = GetBackGroundImageFromResources();

            // SELECTSERVER alone decides whether the server and package controls are visible and
            // whether the combo boxes are filled at all.
            if (m_OEMXml.SELECTSERVER)
            {
                pnlMibeRioUpdate.Visible = true;
                InitializeServerSelection();
            }
            else
            {
                pnlClientUpdate.BackgroundImage = GetBackGroundImageFromResources();
                pnlMibeRioUpdate.Visible = false;
            }
        }

        /// <summary>
        /// The address is written into m_OEMXml first. The InstallEAA and Status reads then copy
        /// the checkbox states into the same object as a side effect, so these reads must come
        /// before WriteXML.
        /// </summary>
        private void cmdOk_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_OEMXml != null)
                {
                    m_OEMXml.EASERVERURL = PackageUpdateServerWWWAddresse;
                    bool installEAA = this.InstallEAA;
                    string relOrDev = this.Status;
                    string error;
                    string path = this.m_OEMXml.GetFullOEMXMLPath(m_OEMXml.OEMKey, out error);
                    if (!string.IsNullOrEmpty(error))
                        UpdateWorker.GetCommands().WriteLog(string.Format("OEMXml.GetFullOEMXMLPath Error: {0} ", error), false);

                    // The XML is only rewritten when the file already exists at the resolved path;
                    // no new file is created here.
                    if (File.Exists(path))
                    {
                        this.m_OEMXml.WriteXML(path, out error);
                    }
                    if (!string.IsNullOrEmpty(error))
                        UpdateWorker.GetCommands().WriteLog(string.Format("OEMXml.WriteXML Error: {0} ", error), false);

                }

            }
            catch (Exception ex)
            {
                UpdateWorker.GetCommands().WriteLog(string.Format("OEMXml save Error: {0} ", ex.Message), false);
            }
            // OK is returned even if saving failed, because exceptions are caught and logged
            // above.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();

        }

        
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Computed once and cached as the client packages path joined with the OEM key, for
        /// example the packages path plus "\MibeRio". If the error is not empty, it is logged only
        /// on that first lookup.
        /// </summary>
        private string ClientPath
        {
            get
            {
                string error=string.Empty;
                // The path is only resolved while m_ClientPath is empty. It relies on m_OEMXml
                // being set, which Load makes sure of by closing the form when it is null.
                if (string.IsNullOrEmpty(m_ClientPath))
                {
                    m_ClientPath = FileHelper.GetClientPackagesPath(out error);
                    m_ClientPath = Path.Combine(m_ClientPath, m_OEMXml.OEMKey);
                }
                if (!string.IsNullOrEmpty(error))
                    UpdateWorker.GetCommands().WriteLog(string.Format("UpdaterStart.ClientPath Error: {0} ", error), false);

                return m_ClientPath;
            }
        }

        /// <summary>
        /// The user must confirm with Yes first. A failure message is shown only when DeleteAll
        /// reports that something could not be removed.
        /// </summary>
        private void cmdCleanClient_Click(object sender, EventArgs e)
        {
            string msg= earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991405", "Are you sure you want to clean the Clientdirectory?");
            string caption = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991400", "Clean Clientdirectory");
            if (System.Windows.Forms.MessageBox.Show(msg, caption, MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
            {
                return;
            }

            if (!DeleteAll(this.ClientPath))
            {
                msg = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991406", "Clientdirectory can not cleaned");
                System.Windows.Forms.MessageBox.Show(msg);
            }

        }

        /// <summary>
        /// Passing a folder path to Process.Start opens that folder in the Windows shell.
        /// </summary>
        private void cmdShowClientDirectory_Click(object sender, EventArgs e)
        {
            if (!Directory.Exists(this.ClientPath))
            {
                System.Windows.Forms.MessageBox.Show(earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991407", "Clientdirectory is not exists"));
                return;
            }
            Process.Start( this.ClientPath);
        }

        /// <summary>
        /// Empties the folder but keeps the folder itself. Subfolders are deleted recursively
        /// first, then the top-level files. A failure on one entry sets ok to false but does not
        /// stop the loop, so as much as possible is removed. An empty or missing path counts as
        /// failure.
        /// </summary>
        private bool DeleteAll(string path)
        {
            try
            {
                if (string.IsNullOrEmpty(path)) return false;
                if (!Directory.Exists(path)) return false;
                DirectoryInfo dir = new DirectoryInfo(path);
                bool ok = true;

                foreach (var directory in dir.GetDirectories())
                {
                    try
                    {
                        if (directory.Exists)
                            directory.Delete(true);
                    }
                    catch
                    {
                        ok = false;
                    }


                }
                foreach (var file in dir.GetFiles())
                {
                    try
                    {
                        if (file.Exists)
                            file.Delete();
                    }
                    catch
                    {
                        ok = false;
                    }

                }
                return ok;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// The case numbers follow the order in which InitializeServerSelection adds the items, so
        /// reordering that list means changing these cases too. The chosen address stays in the
        /// property until cmdOk_Click stores it in the OEM object.
        /// </summary>
        private void ddlServerToUpdatePackages_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_EventLocked) return;
            string server;
            switch (ddlServerToUpdatePackages.SelectedIndex)
            {
                case 0:
                    server = EA_NEWPRODUCTION;
                    break;
                case 1:
                    server = EA_FLETEST;
                    break;
                case 2:
                    server = EA_NEWTEST;
                    break;
                case 3:
                    server = EA_SRCTEST;
                    break;
                default:
                    server = EA_NEWPRODUCTION;
                    break;
            }
            this.PackageUpdateServerWWWAddresse = server;
        }

    }
}
