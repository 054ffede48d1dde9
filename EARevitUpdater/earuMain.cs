/*
 * Drives a self-update of a plug-in DLL and its packages: it reads OEM settings, asks the user
 * through a start dialog, asks an update server whether a newer build exists, downloads zipped
 * parts in chunks and hands them to UpdateWorker for extraction. Control runs from
 * InitializeAsynchron or InitializeSynchron through Initialize and UpdateStart, then either
 * CheckDllVersion or DownloadProcess, and finally UpdatePackages, which loads a package updater
 * assembly by reflection and invokes it. All server, logging and extraction work goes through the
 * UpdateWorker.GetCommands() object, whose OEMKey is set before any of this starts. A single
 * frmProgress window is reused, shown modeless while work runs and modal for the result. Web calls
 * that fail with HTTP 407 get proxy credentials set up and are retried up to twice.
 */
using EAUpdater.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml;
namespace EARevitUpdater
{
    public class earuMain
    {
        /// <summary>
        /// Simple name of the package updater assembly; StartUpdater loads "&lt;bin&gt;\" + this +
        /// ".dll" and builds the type name it creates from the same prefix.
        /// </summary>
        private const string PACKAGEUPDATERNAME = "MibeRio.XT.Windows.EA.Server.Connection";
        /// <summary>
        /// OEM configuration read by InitializeOEMXML; UpdateStart and GetCheckDelegateDllFileName
        /// treat null as "not initialized" and bail out early.
        /// </summary>
        private earlOEMXml m_OEMXml;
        private object m_ParentObject;
        /// <summary>
        /// Bitness tag sent to the server and appended to the version string; Initialize always
        /// sets it to "64bit" rather than asking GetOSArchitecture.
        /// </summary>
        private string m_OSBit;
        private string m_ProductVersion;
        /// <summary>
        /// Parent folder of the bin directory, where ExtractPackageParts unpacks each downloaded
        /// zip; DownloadFile refuses to extract when it is empty.
        /// </summary>
        private string m_DownloadPath;
        private string m_OEMKey;
        /// <summary>
        /// Callback from InitializeAsynchron, invoked via DynamicInvoke with (bool dllExists, bool
        /// updated) or passed on to the package updater; null in the synchronous path.
        /// </summary>
        private Delegate m_ExecuteDelegate;
        /// <summary>
        /// When true, UpdatePackages skips the package updater and only reports the DLL result to
        /// m_ExecuteDelegate.
        /// </summary>
        private bool m_OnlyDllUpdate;
        private string m_RevitVersion;
        /// <summary>
        /// Server address picked in the start dialog; StartUpdater substitutes a fixed default when
        /// it stays empty.
        /// </summary>
        private string m_PackageUpdateDomainName;
        /// <summary>
        /// Package channel chosen in the start dialog; StartUpdater replaces it with GetStatus()
        /// when empty or when server selection is off in the OEM XML.
        /// </summary>
        private string m_Status;
        /// <summary>
        /// Set by the start dialog; when true DownloadFiles also fetches the "EAA" + m_RevitVersion
        /// package before the main one.
        /// </summary>
        private bool m_InstallEAA;
        /// <summary>
        /// Result of the last DownloadProcess, exposed through UpdateDllCompleted; stays false when
        /// no download was needed.
        /// </summary>
        private bool m_Completed;
        private earuOEMSettingsXml m_OEMSettingsXml;
        private string m_OEMSettingsFullFileName;
        /// <summary>
        /// Shared progress window; created lazily by StartProgress or StartProgressDialog and set
        /// back to null by CloseProgress.
        /// </summary>
        private frmProgress m_Progress;
        /// <summary>
        /// Cache of reflection-created objects keyed by DynamicClassInstanceKey, so repeated
        /// StartUpdater calls reuse one package updater instance.
        /// </summary>
        private Hashtable m_LoadedDynamicClassInstances;
        /// <summary>
        /// Assemblies this class loaded itself, keyed by full file path; LoadAssembly checks it
        /// first, which also stops endless recursion through LoadDependencies.
        /// </summary>
        private Dictionary<string, Assembly> m_loadedAssemblies = new Dictionary<string, Assembly>();
        private string m_DownloadedMessageInfo = "Downloading latest version...";
        /// <summary>
        /// Format with {0} downloaded MB, {1} total MB and {2} percent, as filled in by
        /// DownloadFile and DownloadFiles.
        /// </summary>
        private string m_ProgressMessage = "Downloading ({0} MB of {1} MB, {2}% complete)";
        #region ' Constructors ' 
        public earuMain(int lcid)
        {
            this.m_Completed = false;
            // The dialog language must be set before the two GetMessage calls below so the stored
            // texts come out in that language; the literals are fallbacks.
            earuTranslations.GetTranslations().DialogLcid = lcid;
            // Hooks assembly resolution for the whole AppDomain so dependencies of dynamically
            // loaded DLLs can be found next to this assembly; each new instance adds another
            // handler.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            this.m_DownloadedMessageInfo = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991392", "Downloading latest version...");
            this.m_ProgressMessage = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991381", "Downloading ({0} MB of {1} MB, {2}% complete)");
        }
        #endregion ' Constructors '

        #region ' CurrentDomain_AssemblyResolve '
        /// <summary>
        /// Resolves a failed assembly load by simple name only: first an already loaded assembly
        /// whose name before the first comma matches, ignoring version and key, then
        /// "&lt;name&gt;.dll" in this assembly's folder; otherwise null lets the runtime fail as
        /// usual.
        /// </summary>
        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            String srcPath = "";
            if (string.IsNullOrEmpty(args.Name))
            {
                return null;
            }
            String myAssemblyPath = Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName + "\\";

            string requestedName = args.Name.Split(
                new string[] { "," }
                , StringSplitOptions.RemoveEmptyEntries
                )[0];

            // Search in current AppDomain, if found, returns
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                AssemblyName name = assembly.GetName();
                if (name.FullName.Substring(0, name.FullName.IndexOf(",")) == requestedName)
                {
                    return assembly;
                }
            }

            // A failed LoadFrom is only logged, so the resolve still returns null instead of
            // throwing inside the runtime's resolution.
            try
            {
                srcPath = Path.Combine(myAssemblyPath, requestedName + ".dll");
                if (File.Exists(srcPath))
                {
                    return Assembly.LoadFrom(srcPath);
                }
            }
            catch (Exception ex)
            {
                UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.CurrentDomain_AssemblyResolve Exception: {0}", ex.Message));
            }

            return null;
        }
        #endregion '' CurrentDomain_AssemblyResolve '


        #region ' InitializeAsynchron '
        /// <summary>
        /// Asynchronous entry point: same flow as InitializeSynchron, but it reports results to
        /// executeDelegate and lets the package updater run with its own UI. installType is
        /// accepted but the install type actually sent comes from the OEM XML.
        /// </summary>
        public void InitializeAsynchron(
            string oemKey
            , string installType
            , string productVersion
            , object parentObject
            , Delegate executeDelegate
            , bool onlyDllUpdate
            , string revitVersion
            )
        {
            try
            {
                UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.InitializeAsynchron started"));
                this.m_OnlyDllUpdate = onlyDllUpdate;
                this.m_ExecuteDelegate = executeDelegate;
                this.m_OEMKey = oemKey;
                // The shared worker needs the OEM key for later logging, proxy and extraction
                // calls, so it is set before any of them run.
                UpdateWorker.GetCommands().OEMKey = oemKey;
                this.m_RevitVersion = revitVersion;
                string binPath;
                if (!Initialize(productVersion, parentObject, out binPath)) 
                { 
                    return; 
                }

                // When the user cancels or the DLL is locked, the caller is still told whether the
                // DLL currently exists, with false meaning no update happened.
                if (!UpdateStart())
                {
                    if (this.m_ExecuteDelegate != null) 
                    { 
                        this.m_ExecuteDelegate.DynamicInvoke(new object[] 
                        { 
                            CheckDelegateDll, false 
                        }); 
                    }
                    return;
                }

                // An empty path means no OEM XML or no bin folder was found; with nothing to
                // compare a full download is attempted.
                if (string.IsNullOrEmpty(binPath)) 
                { 
                    DownloadProcess(true); 
                    return; 
                }

                FileInfo checkDllFileInfo = new FileInfo(binPath);
                if (checkDllFileInfo.Exists)
                {
                    // The version string sent to the server has the form "MM_mm_bbbb;bit", e.g.
                    // 3.5.123 becomes "03_05_0123;64bit".
                    string version = GetVersionOfDll(binPath) + ";" + m_OSBit;
                    CheckDllVersion(version, true);
                }
                else
                {
                    // A missing DLL cannot be version-checked, so the current build is downloaded
                    // unconditionally.
                    DownloadProcess(true);
                }
            }
            catch (Exception ex)
            {
                UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.InitializeAsynchron Exception: {0} ", ex.Message), true);
                return;
            }
        }
        #endregion '' InitializeAsynchron '


        #region ' InitializeSynchron '
        /// <summary>
        /// Blocking entry point: runs the start dialog, the version check or download, and then the
        /// package updater's synchronous method; no callback is involved, so a cancelled start just
        /// returns.
        /// </summary>
        public void InitializeSynchron(
            string oemKey
            , string installType
            , string productVersion
            , object parentObject
            , string revitVersion
        )
        {
            try
            {
                UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.InitializeSynchron started"));
                // Forces the full package update path, since the only-DLL mode needs a delegate
                // that this overload does not have.
                this.m_OnlyDllUpdate = false;
                this.m_OEMKey = oemKey;
                UpdateWorker.GetCommands().OEMKey = oemKey;
                this.m_RevitVersion = revitVersion;
                string binPath;
                if (!Initialize(productVersion, parentObject, out binPath))
                {
                    return;
                }

                if (!UpdateStart())
                {
                    return;
                }

                if (string.IsNullOrEmpty(binPath))
                {
                    DownloadProcess(false);
                    return;
                }

                FileInfo checkDllFileInfo = new FileInfo(binPath);
                if (checkDllFileInfo.Exists)
                {
                    string version = GetVersionOfDll(binPath) + ";" + m_OSBit;
                    CheckDllVersion(version, false);
                }
                else
                {
                    DownloadProcess(false);
                }
            }
            catch (Exception ex)
            {
                UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.InitializeSynchron: Exception: {0} ", ex.Message), true);
                return;
            }
        }
        #endregion '' InitializeSynchron '

        #region ' UpdateStart '
        /// <summary>
        /// Shows the start dialog and returns true only when it ends with OK. It first resets
        /// m_Status and m_InstallEAA so values from an earlier run are not reused, then copies
        /// server address, status and EAA choice out of the dialog before disposing it.
        /// </summary>
        private bool UpdateStart()
        {
            try
            {
                UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.UpdateStart started"));

                m_Status = string.Empty;
                m_InstallEAA = false;
                if (m_OEMXml == null) { return false; }

                // Done before the dialog so the user is not asked to update a DLL that cannot be
                // replaced right now.
                if (!CheckAccessOfDelegateDlls())
                {
                    UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.UpdateStart Error: Can not update Files: Access is denied or Files in use by another user or programm. \r\n Close all programmes and try new ones. "), true);
                    return false;
                }

                UpdaterStart start = new UpdaterStart(m_OEMXml);
                DialogResult result = start.ShowDialog();

                m_PackageUpdateDomainName = start.PackageUpdateServerWWWAddresse;
                m_Status = start.Status;
                m_InstallEAA = start.InstallEAA;
                start.Dispose();
                return (result == DialogResult.OK);
            }
            catch (Exception ex)
            {
                UpdateWorker.GetCommands().WriteLog(string.Format("UpdateStart: Error: {0} ", ex.Message), true);
                return false;
            }
        }
        #endregion '' UpdateStart '


        #region ' Initialize '
        /// <summary>
        /// Loads the OEM XML, stores the product version and parent, fixes the bitness and derives
        /// the download path; out returns the DLL path to compare. Returns false, with an empty out
        /// value, if the OEM XML is missing or anything throws.
        /// </summary>
        private bool Initialize(string productVersion, object parentObject, out string checkDllFileName)
        {
            checkDllFileName = string.Empty;
            try
            {
                UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.Initialize started"));

                // Initialize OEM Xml
                if (!InitializeOEMXML())
                {
                    return false;
                }

                this.m_ParentObject = parentObject;
                this.m_ProductVersion = productVersion;
                this.m_OSBit = "64bit";

                // Download Path
                string error;
                String binPath = FileHelper.GetBinPathFullName(out error);
                // Resolves to the parent of the bin folder: "C:\App\bin" combined with "..\" and
                // normalized gives "C:\App\", so extracted parts land above bin.
                this.m_DownloadPath = Path.GetFullPath(Path.Combine(binPath, "..\\"));

                // Read after InitializeOEMXML has succeeded, because the file name is empty while
                // m_OEMXml is null.
                checkDllFileName = this.CheckDelegateDllFileName;
                return true;
            }
            catch (Exception ex)
            {
                UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.Initialize Exception: {0} ", ex.Message), true);
                return false;
            }
        }
        #endregion '' Initialize '


        #region ' CheckDelegateDllFileName '
        /// <summary>
        /// Path of the DLL whose version decides whether to download, using m_RevitVersion as is,
        /// so an empty version picks the file name without version suffix.
        /// </summary>
        private string CheckDelegateDllFileName
        {
            get
            {
                return GetCheckDelegateDllFileName(m_RevitVersion);
            }
        }
        #endregion '' CheckDelegateDllFileName '


        #region ' CheckDelegateDllFileNameForRevit '
        /// <summary>
        /// Same as CheckDelegateDllFileName except that an empty m_RevitVersion falls back to a
        /// fixed default version string; used only for the access check.
        /// </summary>
        private string CheckDelegateDllFileNameForRevit
        {
            get
            {
                string revitVersion = m_RevitVersion;
                if (string.IsNullOrEmpty(revitVersion))
                {
                    revitVersion = "2020";
                }
                return GetCheckDelegateDllFileName(revitVersion);
            }
        }
        #endregion '' CheckDelegateDllFileNameForRevit '


        #region ' CheckAccessOfDelegateDlls '
        /// <summary>
        /// Wraps CheckAccessOfDelegateDll for the single versioned DLL path; any exception counts
        /// as no access.
        /// </summary>
        private bool CheckAccessOfDelegateDlls()
        {
            try
            {
                UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.CheckAccessOfDelegateDlls started"));

                if(!CheckAccessOfDelegateDll(this.CheckDelegateDllFileNameForRevit))
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                UpdateWorker.GetCommands().WriteLog("earuMain.CheckAccessOfDelegateDlls Exception: " + ex.Message);
                return false;
            }
        }
        #endregion '' CheckAccessOfDelegateDlls '


        #region ' CheckAccessOfDelegateDll '
        /// <summary>
        /// Tests whether a DLL can be replaced by actually replacing it with itself: copy to
        /// "&lt;name&gt;Copy&lt;ext&gt;", delete the original, then move the copy back. A locked
        /// file makes Delete throw and returns false; a file that does not exist or an empty path
        /// counts as accessible.
        /// </summary>
        private bool CheckAccessOfDelegateDll(string delegateDllName)
        {
            if (string.IsNullOrEmpty(delegateDllName)) { return true; }
            string dllCopyName = string.Empty;
            try
            {
                UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.CheckAccessOfDelegateDll started"));

                if (File.Exists(delegateDllName))
                {
                    dllCopyName = Path.Combine(Path.GetDirectoryName(delegateDllName),
                        Path.GetFileNameWithoutExtension(delegateDllName) + "Copy" + Path.GetExtension(delegateDllName));

                    // File.Copy without overwrite throws when a copy file from an earlier run is
                    // still there, so that case also ends as no access.
                    File.Copy(delegateDllName, dllCopyName);
                    File.Delete(delegateDllName);
                }

                // If the original is still present after the delete, something prevented removal
                // and the DLL is treated as in use.
                if (File.Exists(delegateDllName))
                {
                    return false;
                }

                if (File.Exists(dllCopyName))
                {
                    File.Move(dllCopyName, delegateDllName);
                }

                return true;
            }
            catch (Exception ex)
            {
                UpdateWorker.GetCommands().WriteLog("earuMain.CheckAccessOfDelegateDll Exception: " + ex.Message);
                return false;
            }
            finally
            {
                // Removes any leftover copy whichever way the check ended; errors here are
                // swallowed so they cannot replace the method's result.
                try
                {
                    if (!string.IsNullOrEmpty(dllCopyName) && File.Exists(dllCopyName))
                    {
                        File.Delete(dllCopyName);
                    }
                }
                catch { }

            }
        }
        #endregion '' CheckAccessOfDelegateDll '

        #region ' GetCheckDelegateDllFileName '
        /// <summary>
        /// Builds the path of the DLL to check in the bin folder: "MibeRio.XT.EA.Revit.dll" when
        /// revitVersion is empty, otherwise the version inserted before ".dll". Returns an empty
        /// string when the OEM XML is not loaded or no bin path is found.
        /// </summary>
        private string GetCheckDelegateDllFileName(string revitVersion)
        {
            UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.GetCheckDelegateDllFileName started"));

            string error;
            string delegateDllPath = string.Empty;
            if (m_OEMXml == null) { return delegateDllPath; }

            String binPath = FileHelper.GetBinPathFullName(out error);
            if (!string.IsNullOrEmpty(error))
            {
                UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.CheckDelegateDllFileName GetBinPathFullName: {0} ", error));
            }
            if (!string.IsNullOrEmpty(binPath))
            {
                delegateDllPath = Path.Combine(binPath, "MibeRio.XT.EA.Revit.dll");

                if (!string.IsNullOrEmpty(revitVersion))
                {
                    delegateDllPath = Path.Combine(binPath, string.Format("MibeRio.XT.EA.Revit.{0}.dll", revitVersion));
                }
            }

            return delegateDllPath;
        }
        #endregion '' GetCheckDelegateDllFileName '


        #region ' CheckDelegateDll '
        /// <summary>
        /// True only when the versioned DLL path is known and the file exists; this is the first
        /// argument passed to m_ExecuteDelegate.
        /// </summary>
        private bool CheckDelegateDll
        {
            get
            {
                bool checkDelegateDll = false;
                if (!string.IsNullOrEmpty(CheckDelegateDllFileName))
                {
                    checkDelegateDll = File.Exists(CheckDelegateDllFileName);
                }

                return checkDelegateDll;
            }
        }
        #endregion '' CheckDelegateDll '


        #region ' UpdatePackages '
        /// <summary>
        /// Last step after a check or download. In only-DLL mode it records the update time if the
        /// DLL exists and notifies the delegate; otherwise it requires the package updater DLL in
        /// bin and starts it.
        /// </summary>
        private void UpdatePackages(bool withStartUI)
        {
            try
            {
                UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.UpdatePackages started"));

                if (m_OnlyDllUpdate)
                {
                    if (CheckDelegateDll)
                    {
                        ChangeLastUpdate();
                    }
                    m_ExecuteDelegate.DynamicInvoke(new object[] { CheckDelegateDll, true });
                    return;
                }

                // PackageUpdater Check path
                string error;
                string updaterPath = Path.Combine(FileHelper.GetBinPathFullName(out error), PACKAGEUPDATERNAME + ".dll");
                if (!string.IsNullOrEmpty(error))
                {
                    UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.UpdatePackages GetBinPathFullName Error: {0} ", error));
                }
                if (!File.Exists(updaterPath))
                {
                    UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.UpdatePackages Error: File '{0}' is not exists", updaterPath), true);
                    return;
                }

                if (StartUpdater(withStartUI))
                {
                    // The last-update time is written here only in synchronous mode; with the
                    // start UI the updater gets m_ExecuteDelegate and runs on its own.
                    if (CheckDelegateDll && !withStartUI)
                    {
                        ChangeLastUpdate();
                    }
                }
            }
            catch (Exception ex)
            {
                UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.UpdatePackages Exception: {0} ", ex.Message), true);
                return;
            }
        }
        #endregion '' UpdatePackages '


        #region ' GetVersionOfDll '
        /// <summary>
        /// Reads the assembly version from file metadata without loading it and formats major,
        /// minor and build as "MM_mm_bbbb"; any failure or missing file yields "00_00_0000", which
        /// the server sees as the lowest possible version.
        /// </summary>
        private string GetVersionOfDll(string checkDllFileName)
        {
            try
            {
                if (!File.Exists(checkDllFileName)) { return "00_00_0000"; }
                AssemblyName assemblyName = AssemblyName.GetAssemblyName(checkDllFileName);
                if (assemblyName == null) { return "00_00_0000"; }
                Version version = assemblyName.Version;
                if (version == null) { return "00_00_0000"; }

                // Zero padding keeps the format fixed: version 12.3.45 gives "12_03_0045"; the
                // revision part is dropped.
                return string.Format("{0:00}_{1:00}_{2:0000}", version.Major, version.Minor, version.Build);
            }
            catch
            {
                // ignore
            }
            return "00_00_0000";
        }
        #endregion '' GetVersionOfDll '


        #region ' CheckDllVersion '
        /// <summary>
        /// Asks the server whether a newer build exists and then downloads, or reports success and
        /// moves on to the packages. counter tracks proxy-authentication retries; the progress
        /// window opened here is closed in finally whatever happens.
        /// </summary>
        private void CheckDllVersion(string version, bool withStartUI, int counter = 0)
        {

            UpdateWorker uw = UpdateWorker.GetCommands();

            uw.WriteLog(string.Format("earuMain.CheckDllVersionSynchron started"));
            StartProgressCheckDllVersion();
            try
            {
                bool updateAvailable;
                // CheckVersion reports through out updateAvailable; only the Error_Exception
                // result is treated as failure, any other result uses the flag.
                if (uw.UpdateManager.CheckVersion(m_ProductVersion,
                                                    version,
                                                    m_OEMXml.INSTALLTYPE,
                                                    out updateAvailable) == UpdateManager.umResult.Error_Exception)
                {
                    uw.WriteLog(string.Format("Serverside version check failed. Most likely cause: The server does not know about this entire product line."));
                    ShowResultDialog(false);
                    return;
                }
                if (updateAvailable)
                {
                    DownloadProcess(withStartUI);
                }
                else
                {
                    ShowResultDialog(true);
                    UpdatePackages(withStartUI);
                }
            }
            catch (System.Net.WebException webEx)
            {
                System.Net.HttpWebResponse response = webEx.Response as System.Net.HttpWebResponse;
                // HTTP 407 triggers proxy setup and a recursive retry; with counter 0 and 1
                // allowed this gives at most three attempts, and the last argument tells
                // InitializeProxy that an earlier attempt already failed.
                if (response != null && response.StatusCode == System.Net.HttpStatusCode.ProxyAuthenticationRequired && counter < 2)
                {
                    uw.InitializeProxy(m_OEMKey
                                        , earuTranslations.GetTranslations().DialogLcid
                                        , UpdateWorker.GetCommands().UpdateManager
                                        , counter > 0
                                        );
                    counter++;
                    CheckDllVersion(version, withStartUI, counter);
                    return;
                }
                // Other web errors, or a third 407, are only logged; unlike the general catch
                // below no result dialog is shown.
                uw.WriteLog(string.Format("earuMain.CheckDllVersionSynchron Exception: {0} ", webEx.Message));
                return;
            }
            catch (Exception ex)
            {
                uw.WriteLog(string.Format("earuMain.CheckDllVersionSynchron Exception: {0} ", ex.Message));
                ShowResultDialog(false);
                return;
            }
            finally
            {
                CloseProgress();
            }
        }
        #endregion '' CheckDllVersion '


        #region ' StartProgressCheckDllVersion '
        /// <summary>
        /// Opens the progress window with the version-check texts and sets it to 2% so the bar
        /// shows activity before the server answers.
        /// </summary>
        private void StartProgressCheckDllVersion()
        {
            string header = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991363", "MibeRio Elevatorarchitect software update");
            string message = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991391", "Checking update version...");
            StartProgress(header, message, "server_from_client");
            WaitProgress(2, message);
        }
        #endregion '' StartProgressCheckDllVersion '

        #region ' StartProgressDownloadDlls '
        private void StartProgressDownloadDlls()
        {
            string header = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991363", "MibeRio Elevatorarchitect software update");
            StartProgress(header, m_DownloadedMessageInfo, "updateClient");
            WaitProgress(2, m_DownloadedMessageInfo);
        }
        #endregion '' StartProgressDownloadDlls '


        #region ' Infos '
        /// <summary>
        /// Client details sent with the file-size request and written to the log: user domain,
        /// machine name and the GetOSInfo description, rebuilt on each read.
        /// </summary>
        private string[] Infos
        {
            get
            {
                return new string[] 
                    { Environment.UserDomainName
                        , Environment.MachineName
                        , GetOSInfo()
                };
            }
        }
        #endregion '' Infos '


        #region ' ShowResultDialog '
        /// <summary>
        /// Closes any modeless progress window first, then shows the modal result window, which
        /// blocks until the user closes it; on failure the window is told to offer the log file.
        /// </summary>
        private void ShowResultDialog(bool success)
        {
            CloseProgress();

            string message = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991386", "The latest update has been downloaded and installed successfully.");
            if (!success)
            {
                message = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991387", "Error:\r\nThe update couldn’t be downloaded. Please check the corresponding error log file.");
            }

            string header = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991363", "MibeRio Elevatorarchitect software update");
            StartProgressDialog(header, m_DownloadedMessageInfo, "updateClient", message, !success);
        }
        #endregion '' ShowResultDialog '


        #region ' UpdateDllCompleted '
        /// <summary>
        /// True only after DownloadProcess has downloaded and extracted successfully; a run that
        /// found no update leaves it false.
        /// </summary>
        public bool UpdateDllCompleted
        {
            get
            {
                return this.m_Completed;
            }
        }
        #endregion '' UpdateDllCompleted '


        #region ' DownloadSynchron '
        /// <summary>
        /// Downloads, shows the result, and continues with the packages only when the download
        /// succeeded.
        /// </summary>
        private void DownloadProcess(bool withStartUI)
        {
            UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.DownloadSynchron started"));

            m_Completed = DownloadFiles();
            ShowResultDialog(m_Completed);
            if (m_Completed)
            {
                UpdatePackages(withStartUI);
            }
        }
        #endregion '' DownloadSynchron '


        #region ' DownloadFiles '
        /// <summary>
        /// Fetches the sizes of the optional EAA package and the main package, then downloads both
        /// into one shared progress range, EAA first. Returns false if the main package size is 0
        /// or either download fails; a zero EAA size just skips that package.
        /// </summary>
        private bool DownloadFiles()
        {
            UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.DownloadFiles started"));

            long binFileSize = 0;           long fileSizeEAA = 0;
            double totalFileSize = 0;
            string uploadedFullName;        string uploadedFullNameEAA = string.Empty;
            bool success = false;
            try
            {
                StartProgressDownloadDlls();

                if (m_InstallEAA)
                {
                    // The extra EAA package is skipped when the product version already names it,
                    // since the main download then is that package.
                    if (!m_ProductVersion.StartsWith("EAA" + m_RevitVersion))
                    {
                        // MibeRio Software appDocAdaptUpdater EA binFileSize EAA
                        fileSizeEAA = DownloadFileSizeWithLog("EAA" + m_RevitVersion, out uploadedFullNameEAA);
                        if (fileSizeEAA != 0)
                        {
                          totalFileSize += fileSizeEAA;
                        }
                    }
                }

                // MibeRio Software appDocAdaptUpdater EA binFileSize
                binFileSize = DownloadFileSizeWithLog(m_ProductVersion, out uploadedFullName);
                // A size of 0 stands for any failure in DownloadFileSizeWithLog, so nothing is
                // downloaded at all in that case.
                success = (binFileSize != 0);
                if (success)
                {
                    totalFileSize += binFileSize;
                    // EAA
                    if (m_InstallEAA)
                    {
                        if (fileSizeEAA != 0)
                        {
                            // The EAA part fills the bar from 0; the main part then starts at
                            // fileSizeEAA, so with 10 MB EAA and 30 MB main the bar reads 25% when
                            // the main download begins.
                            success = DownloadFile(totalFileSize, 0, fileSizeEAA, uploadedFullNameEAA);
                        }
                        // EAA
                    }
                    // The main package is downloaded even when the EAA download failed, but the
                    // earlier success is ANDed in, so the overall result is still false.
                    success = DownloadFile(totalFileSize, fileSizeEAA, binFileSize, uploadedFullName) && success;
                    if (success)
                    {
                        // Forces a final 100% with total-of-total MB, since per-chunk values are
                        // rounded and may not reach exactly 100.
                        WaitProgress(100, string.Format(
                            m_ProgressMessage,
                            GetFileSizeMb(totalFileSize), // MB
                            GetFileSizeMb(totalFileSize), // MB
                            100
                            ));
                    }
                }

            }
            finally
            {
                CloseProgress();
            }
            return success;
        }
        #endregion '' DownloadFiles '


        #region ' GetFileSizeMb '
        /// <summary>
        /// Converts bytes to whole megabytes with Math.Round's default banker's rounding: 3145728
        /// bytes gives 3, 2.5 MB gives 2 and 3.5 MB gives 4.
        /// </summary>
        private double GetFileSizeMb(double fileSize)
        {
            return Math.Round(fileSize / (1048576), 0);
        }
        #endregion '' GetFileSizeMb '

        #region ' DownloadBinFileSize '
        /// <summary>
        /// Asks the server for the download size of a product version and the server-side name of
        /// the file to fetch. Returns 0 with an empty name on any failure; 407 responses get proxy
        /// setup and up to two recursive retries, as in CheckDllVersion.
        /// </summary>
        private long DownloadFileSizeWithLog(string productVersion, out string uploadedFullName, int counter = 0)
        {
            UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.DownloadFileSizeWithLog started. PV = {0}, bit = {1}, type = {2}, Infos = {3}",
                productVersion
                , m_OSBit
                , m_OEMXml.INSTALLTYPE
                , string.Join(", ", Infos)));

            uploadedFullName = string.Empty;
            long retval = 0;
            try
            {
                string fileHeader;
                retval = UpdateWorker.GetCommands().UpdateManager.DownloadFileSizeWithLog(productVersion,
                                                                               m_OSBit,
                                                                               m_OEMXml.INSTALLTYPE,
                                                                               Infos, out uploadedFullName, out fileHeader);
                // A size without a file name cannot be downloaded, so both conditions are folded
                // into the single 0 failure value callers test.
                if (retval == 0 || string.IsNullOrEmpty(uploadedFullName))
                {
                    UpdateWorker.GetCommands().WriteLog("earuMain.DownloadFile Error: fileSize == 0; " + fileHeader);
                    retval = 0;
                }
                return retval;
            }
            catch (System.Net.WebException webEx)
            {
                System.Net.HttpWebResponse response = webEx.Response as System.Net.HttpWebResponse;
                if (response != null && response.StatusCode == System.Net.HttpStatusCode.ProxyAuthenticationRequired && counter < 2)
                {
                    UpdateWorker.GetCommands().InitializeProxy(m_OEMKey
                                        , earuTranslations.GetTranslations().DialogLcid
                                        , UpdateWorker.GetCommands().UpdateManager
                                        , counter > 0
                                        );
                    counter++;
                    return DownloadFileSizeWithLog(productVersion, out uploadedFullName, counter);
                }
                UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.DownloadFileSizeWithLog WebException: {0} ", webEx.Message));
                return 0;
            }
            catch (Exception ex)
            {
                UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.DownloadFileSizeWithLog Exception: {0} ", ex.Message));
                return 0;
            }
        }
        #endregion '' DownloadBinFileSize '


        #region ' DownloadFile '
        /// <summary>
        /// Downloads one package in server-sized chunks into a random temp .zip, writing each chunk
        /// at its byte offset, then extracts it into m_DownloadPath. startFileSize and
        /// totalFileSize place this file within the shared progress bar; the temp file is deleted
        /// in finally after extraction.
        /// </summary>
        private bool DownloadFile(double totalFileSize, double startFileSize, long fileSize, string uploadedFullName, int counter = 0)
        {
            UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.DownloadFile started"));


            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".zip");
            try
            {
                int progressValue;
                int maxProgressValue = 100;
                int last_byte = 0;
                double downloadedFileSize = startFileSize;
                double totalFileSizeInMb = GetFileSizeMb(totalFileSize);
                // The loop ends only when the written byte count equals the announced size
                // exactly; each chunk request passes the current offset so the server sends the
                // next part.
                while (last_byte != fileSize)
                {
                    if (last_byte == 0)
                    {
                        // Creating the file on the first pass gives the FileMode.Open below
                        // something to open and truncates any earlier content.
                        File.Create(path).Close();
                    }
                    string binFile;
                    string message;
                    if (UpdateWorker.GetCommands().UpdateManager.DownloadFile(uploadedFullName, last_byte, out binFile, out message) != UpdateManager.umResult.Success)
                    {
                        UpdateWorker.GetCommands().WriteLog("earuMain.DownloadFile Error: " + message);
                        return false;
                    }
                    if (string.IsNullOrEmpty(binFile))
                    {
                        return false;
                    }

                    // Chunks arrive Base64 encoded; malformed data throws FormatException, which
                    // the general catch turns into false.
                    byte[] dataToWrite = Convert.FromBase64String(binFile);

                    using (var stream = new FileStream(path, FileMode.Open,FileAccess.ReadWrite,FileShare.Read))
                    {
                        stream.Seek(last_byte, SeekOrigin.Begin);
                        stream.Write(dataToWrite, 0, dataToWrite.Length);
                    }
                    last_byte = last_byte + dataToWrite.Length;


                    // Percent over both files: with totalFileSize 20971520, startFileSize 0 and
                    // 5242880 bytes written, 100 * 5242880 / 20971520 gives 25.
                    progressValue = (int)(maxProgressValue * (startFileSize + last_byte) / totalFileSize);

                    // Each part is rounded to whole MB separately, so the shown MB value can
                    // differ slightly from the true total.
                    downloadedFileSize = GetFileSizeMb(startFileSize) + GetFileSizeMb(last_byte);
                    WaitProgress(progressValue, string.Format(m_ProgressMessage, 
                        downloadedFileSize, // MB
                        totalFileSizeInMb, // MB
                        progressValue
                        ));

                }

                if (string.IsNullOrEmpty(m_DownloadPath))
                {
                    return false;
                }
                return UpdateWorker.GetCommands().ExtractPackageParts(path, m_DownloadPath);

            }
            catch (System.Net.WebException webEx)
            {
                System.Net.HttpWebResponse response = webEx.Response as System.Net.HttpWebResponse;
                // Proxy retry restarts the whole file from offset 0 with a fresh temp path, after
                // this call's finally has removed the partial file.
                if (response != null && response.StatusCode == System.Net.HttpStatusCode.ProxyAuthenticationRequired && counter < 2)
                {
                    UpdateWorker.GetCommands().InitializeProxy(m_OEMKey
                                        , earuTranslations.GetTranslations().DialogLcid
                                        , UpdateWorker.GetCommands().UpdateManager
                                        , counter > 0
                                        );
                    counter++;
                    return DownloadFile(totalFileSize, startFileSize, fileSize, uploadedFullName, counter);
                }
                UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.DownloadFile Exception: {0} ", webEx.Message));
                return false;
            }
            catch (Exception ex)
            {
                UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.DownloadFile Exception: {0} ", ex.Message));
                return false;
            }
            finally
            {
                try
                {
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                }
                catch (Exception ex)
                {
                    UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.DownloadFile Exception: {0} ", ex.Message));
                }
            }
        }
        #endregion '' DownloadFile '

        #region ' InitializeOEMSettingsXML '
        /// <summary>
        /// Creates a default settings object, then replaces it with the file content when the
        /// settings file exists; if ReadXML fails the field may end up null, which ChangeLastUpdate
        /// checks. A missing file keeps the default object and the path it should go to.
        /// </summary>
        private void InitializeOEMSettingsXML()
        {
            m_OEMSettingsXml = new earuOEMSettingsXml();
            string error;
            m_OEMSettingsFullFileName = m_OEMSettingsXml.GetOEMSettingsFullFileName(m_OEMKey, out error);
            if (!string.IsNullOrEmpty(error))
            {
                UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.InitializeOEMSettingsXML GetOEMSettingsFullFileName Error: {0} ", error));
            }

            if (File.Exists(m_OEMSettingsFullFileName))
            {
                m_OEMSettingsXml = earuOEMSettingsXml.ReadXML(m_OEMSettingsFullFileName, out error);
                if (!string.IsNullOrEmpty(error))
                {
                    UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.InitializeOEMSettingsXML ReadXML Error: {0} ", error));
                }
            }
        }
        #endregion '' InitializeOEMSettingsXML '


        #region ' ChangeLastUpdate '
        /// <summary>
        /// Stores the current local time as the last update and writes the settings back; a one-day
        /// check period is widened as the inline comment shows, any other period is left unchanged.
        /// </summary>
        private void ChangeLastUpdate()
        {
            InitializeOEMSettingsXML();
            if (m_OEMSettingsXml == null) { return; }
            // DateTime.Now.ToString() uses the current culture, so the stored text format depends
            // on the machine's regional settings.
            m_OEMSettingsXml.OEMLASTUPDATE = DateTime.Now.ToString();
            if (m_OEMSettingsXml.LastUpdatePeriode == 1440)
            {
                m_OEMSettingsXml.OEMLASTUPDATEPERIODE = "10080";   // 1440 - One day; 10080 - One week
            }
            string error;
            m_OEMSettingsXml.WriteXML(m_OEMSettingsFullFileName, out error);
            if (!string.IsNullOrEmpty(error))
            {
                UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.ChangeLastUpdate WriteXML Error: {0} ", error));
            }
        }
        #endregion '' ChangeLastUpdate '

        #region ' InitializeOEMXML '
        /// <summary>
        /// Loads the OEM XML for m_OEMKey and returns false if the file is missing, unreadable or
        /// throws; every failure is logged with the second argument set to true.
        /// </summary>
        private bool InitializeOEMXML()
        {
            try
            {
                UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.InitializeOEMXML started"));
                m_OEMXml = new earlOEMXml();
                string error;
                // The path lookup is done on a fresh instance; its error is only logged, and
                // File.Exists below decides whether reading goes ahead.
                string oemXmlPath = m_OEMXml.GetFullOEMXMLPath(m_OEMKey, out error);
                if (!string.IsNullOrEmpty(error))
                {
                    UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.InitializeOEMXML GetFullOEMXMLPath Error: {0} ", error));
                }

                if (File.Exists(oemXmlPath))
                {
                    m_OEMXml = earlOEMXml.ReadXML(oemXmlPath, out error);
                    if (!string.IsNullOrEmpty(error))
                    {
                        UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.InitializeOEMXML ReadXML Error: {0} ", error));
                    }

                    if (m_OEMXml == null)
                    {
                        UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.InitializeOEMXML Error: OEMXml is null"), true);
                        m_OEMXml = new earlOEMXml();
                        return false;
                    }
                }
                else
                {
                    UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.InitializeOEMXML Error: OEMXml is not exists"), true);
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.InitializeOEMXML: Exception: {0} ", ex.Message), true);
                return false;
            }
        }
        #endregion '' InitializeOEMXML '

        #region ' Progress_ProgressNextClick '
        /// <summary>
        /// Handler for the progress window's button: stops the running server transfer and closes
        /// the window.
        /// </summary>
        private void Progress_ProgressNextClick(object sender, frmProgress.ProgressNextClickEventArgs e)
        {
            UpdateWorker.GetCommands().UpdateManager.Abort();
            CloseProgress();
        }
        #endregion '' Progress_ProgressNextClick '

        #region ' StartProgress '
        /// <summary>
        /// Shows the shared progress window without blocking, creating it and wiring both event
        /// handlers only when none exists or the old one was disposed. message serves as header and
        /// initial info text; any exception closes the window rather than propagating.
        /// </summary>
        private void StartProgress(string message, string comment, string imageName)
        {
            try
            {
                if (m_Progress == null || m_Progress.IsDisposed)
                {
                    m_Progress = new frmProgress();
                    m_Progress.ProgressNextClick += new frmProgress.ProgressNextClickHandler(Progress_ProgressNextClick);
                    m_Progress.ProgressFormClosing += new frmProgress.ProgressFormClosingHandler(m_Progress_ProgressFormClosing);
                }

                m_Progress.ShowInTaskbar = true;
                m_Progress.ImageName = imageName;
                m_Progress.HeaderText = message;
                m_Progress.CommentText = comment;
                m_Progress.SetProgressInfo(message);

                m_Progress.Show();
                m_Progress.BringToFront();

            }
            catch (Exception)
            {
                CloseProgress();
            }
        }
        #endregion '' StartProgress '

        #region ' StartProgressDialog '
        /// <summary>
        /// Modal variant used for results: ShowDialog blocks until the user closes it. A newly
        /// created window here gets no handlers, so closing it does not abort the server manager.
        /// </summary>
        private void StartProgressDialog(string header, string comment, string imageName, string message, bool viewLogFile)
        {
            try
            {
                if (m_Progress == null || m_Progress.IsDisposed)
                {
                    m_Progress = new frmProgress();
                }

                m_Progress.Cursor = Cursors.Default;
                m_Progress.ShowInTaskbar = true;
                m_Progress.ImageName = imageName;
                m_Progress.HeaderText = header;
                m_Progress.CommentText = comment;
                m_Progress.SetDialogProgressInfo(message, viewLogFile);
                m_Progress.ShowDialog();
            }
            catch (Exception)
            {
                CloseProgress();
            }
        }
        #endregion '' StartProgressDialog '

        #region ' m_Progress_ProgressFormClosing '
        /// <summary>
        /// Closing the window by the user stops any transfer and cancels asynchronous work;
        /// failures are ignored because the window is already going away.
        /// </summary>
        private void m_Progress_ProgressFormClosing(object sender, frmProgress.ProgressFormClosingEventArgs e)
        {
            try
            {
                UpdateWorker.GetCommands().UpdateManager.Abort();
                UpdateWorker.GetCommands().UpdateManager.CancelAsync(null);
            }
            catch { }
        }
        #endregion '' m_Progress_ProgressFormClosing '

        #region ' UnregisterProgressEvents '
        /// <summary>
        /// Removes exactly the handlers StartProgress added; removing a delegate that was never
        /// added does nothing, so this is harmless for windows made by StartProgressDialog.
        /// </summary>
        private void UnregisterProgressEvents()
        {
            try
            {
                m_Progress.ProgressNextClick -= new frmProgress.ProgressNextClickHandler(Progress_ProgressNextClick);
                m_Progress.ProgressFormClosing -= new frmProgress.ProgressFormClosingHandler(m_Progress_ProgressFormClosing);
            }
            catch { }
        }
        #endregion '' UnregisterProgressEvents '

        #region ' CloseProgress '
        /// <summary>
        /// Detaches the handlers before closing, so a close requested from code does not reach the
        /// handlers that call Abort, then disposes the form if Close did not, and clears the field
        /// so the next Start call creates a new window.
        /// </summary>
        private void CloseProgress()
        {
            try
            {
                if (m_Progress != null && !m_Progress.IsDisposed)
                {
                    UnregisterProgressEvents();
                    m_Progress.Close();
                    if (!m_Progress.IsDisposed)
                    {
                        m_Progress.Dispose();
                    }
                    m_Progress = null;
                }
            }
            catch { }
        }
        #endregion '' CloseProgress '

        #region ' WaitProgress '
        /// <summary>
        /// Updates bar and text only while a live window exists; calls after CloseProgress are
        /// silently ignored.
        /// </summary>
        private void WaitProgress(int value, string message)
        {
            try
            {
                if (m_Progress != null && !m_Progress.IsDisposed)
                {
                    m_Progress.SetProgressValue(value, message);
                }
            }
            catch { }

        }
        #endregion '' WaitProgress '

        #region ' GetOSArchitecture '
        /// <summary>
        /// Reads PROCESSOR_ARCHITECTURE, which reflects the current process: a missing value or one
        /// starting with "x86" (case-insensitive) gives "32bit", anything else such as "AMD64"
        /// gives "64bit". Returns an empty string on error.
        /// </summary>
        private string GetOSArchitecture()
        {
            try
            {
                string pa = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
                int result = (string.IsNullOrEmpty(pa) || string.Compare(pa, 0, "x86", 0, 3, true) == 0) ? 32 : 64;
                return string.Format("{0}bit", result.ToString());
            }
            catch (Exception ex)
            {
                UpdateWorker.GetCommands().WriteLog(string.Format("GetOSArchitecture: Error: {0} ", ex.Message), false);
                return "";
            }
        }
        #endregion '' GetOSArchitecture '

        #region ' DynamicClassInstanceKey '
        /// <summary>
        /// Case- and whitespace-insensitive cache key, e.g. " abc.Dll " and "x.Y" give
        /// "ABC.DLL+X.Y".
        /// </summary>
        private string DynamicClassInstanceKey(string dllName, string className)
        {
            return dllName.Trim().ToUpperInvariant() + "+" + className.Trim().ToUpperInvariant();
        }
        #endregion '' DynamicClassInstanceKey '

        #region ' StartUpdater '
        /// <summary>
        /// Gets or creates the package updater object, fills in a default server and a status, then
        /// calls DownloadPackages (passing the callback, used with the start UI) or
        /// DownloadPackagesSynchron by reflection. Returns true once the call returns without
        /// throwing; any error, including one thrown inside the invoked method, is logged and gives
        /// false.
        /// </summary>
        private bool StartUpdater(bool withStartUI)
        {
            UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.StartUpdater started"));

            string error;
            string typeName = "MibeRio.XT.Windows.EA.Server.Connection.xtwescUpdateManage";
            string classKey = DynamicClassInstanceKey(PACKAGEUPDATERNAME, typeName);

            Object packageUpdater = null;
            try
            {
                if (m_LoadedDynamicClassInstances == null)
                {
                    m_LoadedDynamicClassInstances = new Hashtable();
                }
                if (m_LoadedDynamicClassInstances == null)
                {
                    UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.StartUpdater Error1: '{0}' Instance is not found", m_OEMXml.OEMKey), true);
                    return false;
                }
                // A cached instance skips assembly loading; a new one is created with the default
                // constructor from the bin folder.
                if (m_LoadedDynamicClassInstances.ContainsKey(classKey))
                {
                    packageUpdater = m_LoadedDynamicClassInstances[classKey];
                }
                else
                {
                    string searchDirectoryFullName = FileHelper.GetBinPathFullName(out error);
                    if (!string.IsNullOrEmpty(error)) { UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.StartUpdater: GetBinPathFullName Error: {0} ", error)); }
                    packageUpdater = GetExternalObject(searchDirectoryFullName, PACKAGEUPDATERNAME, typeName, null);
                }

                if (packageUpdater == null)
                {
                    UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.StartUpdater Error2: '{0}' Instance is not found", classKey), true);
                    return false;
                }

                if (!m_LoadedDynamicClassInstances.ContainsKey(classKey))
                {
                    m_LoadedDynamicClassInstances.Add(classKey, packageUpdater);
                }

                if (string.IsNullOrEmpty(m_PackageUpdateDomainName))
                {
                    m_PackageUpdateDomainName = "packages.example/EAPackageUpdateProduction";
                }

                // The dialog's choice of channel is kept only when server selection is enabled in
                // the OEM XML; otherwise GetStatus decides.
                if (string.IsNullOrEmpty(m_Status) || !m_OEMXml.SELECTSERVER)
                {
                    m_Status = GetStatus();
                }

                if (withStartUI)
                {
                    UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.StartUpdater DownloadPackages started"));
                    // Late-bound call by name and argument order; a renamed method or changed
                    // parameter list surfaces only as the exception caught below.
                    packageUpdater.GetType().InvokeMember("DownloadPackages", BindingFlags.InvokeMethod, null, packageUpdater, new Object[]
                                       { m_OEMXml.OEMKey
                                    , m_Status
                                    , m_ExecuteDelegate
                                    , m_RevitVersion
                                    , m_PackageUpdateDomainName
                                    });
                }
                else
                {
                    UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.StartUpdater DownloadPackagesSynchron started"));
                    packageUpdater.GetType().InvokeMember("DownloadPackagesSynchron", BindingFlags.InvokeMethod, null, packageUpdater, new Object[]
                                       { m_OEMXml.OEMKey
                                    , m_Status
                                    , m_RevitVersion
                                    , m_PackageUpdateDomainName
                                    });
                }
                return true;
            }
            catch (Exception ex)
            {
                UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.StartUpdater: '{0}' Instance is not found. Exception: {1} ", classKey, ex.Message), true);
                return false;
            }
        }
        #endregion '' StartUpdater '

        #region ' GetStatus '
        /// <summary>
        /// Maps the OEM flag for development packages to the channel text: "Developer" when set,
        /// "Release" otherwise.
        /// </summary>
        private string GetStatus()
        {
            if (m_OEMXml.ALSOUSEDEVELOPMENTPACKAGES)
            {
                return "Developer";
            }
            return "Release";
        }
        #endregion '' GetStatus '

        #region ' LoadDependencies '
        /// <summary>
        /// Loads each referenced assembly from the same folder, skipping the two excluded names,
        /// and for each one found also tries "&lt;name&gt;.XmlSerializers"; missing files are
        /// silently ignored.
        /// </summary>
        private void LoadDependencies(string searchDirectoryFullName, Assembly assembly)
        {
            foreach (AssemblyName reference in assembly.GetReferencedAssemblies())
            {
                    if (reference.Name == "RevitAPIUI" || reference.Name == "RevitAPI") continue;
                    Assembly asm = LoadAssembly(searchDirectoryFullName, reference.Name, true, reference.Version);

                    if (null != asm)
                    {
                        LoadAssembly(searchDirectoryFullName, reference.Name + ".XmlSerializers", true, reference.Version);
                    }
            }
        }
        #endregion '' LoadDependencies '

        #region ' LoadAssembly '
        /// <summary>
        /// Returns an assembly for "&lt;folder&gt;\&lt;dllName&gt;.dll": from this class's cache,
        /// else null if the file is missing, else an already loaded assembly with the same simple
        /// name (and same version when one is given), else LoadFrom plus its dependencies.
        /// </summary>
        private Assembly LoadAssembly(string searchDirectoryFullName, string dllName, bool ignoreFileErrors = false, Version version = null)
        {
            if (string.IsNullOrEmpty(dllName)) { return null; }
            AppDomain appDomain = AppDomain.CurrentDomain;
            FileInfo dllFile;

            char[] pathSeparators = { '\\' };

            // Trailing and surrounding backslashes are trimmed so "C:\bin\" with "\x" and "C:\bin"
            // with "x" both give "C:\bin\x.dll".
            searchDirectoryFullName = searchDirectoryFullName.TrimEnd(pathSeparators);
            string dllFileName = dllName.Trim(pathSeparators) + ".dll";
            dllFile = new FileInfo(searchDirectoryFullName + "\\" + dllFileName);
            if (m_loadedAssemblies.ContainsKey(dllFile.FullName))
            {
                return m_loadedAssemblies[dllFile.FullName];
            }
            if (false == dllFile.Exists)
            {
                if (false == ignoreFileErrors)
                {
                    UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.LoadAssembly Error: Dll '{0}' does not exist ", dllFile.FullName));
                }
                return null;
            }

            string requestedName = Path.GetFileNameWithoutExtension(dllFile.Name);
            foreach (Assembly asm in appDomain.GetAssemblies())
            {
                string name = asm.GetName().Name;
                // With a version given, a loaded assembly of the same name but another version is
                // skipped, leading to a LoadFrom of the file instead.
                if (version != null && version != asm.GetName().Version)
                {
                    continue;
                }

                if (string.Compare(name, requestedName, true) == 0)
                {
                    return asm;
                }
            }

            try
            {
                Assembly asm = Assembly.LoadFrom(dllFile.FullName);
                // Recorded before LoadDependencies runs, so a reference cycle back to this file is
                // answered from the cache instead of recursing again.
                m_loadedAssemblies[dllFile.FullName] = asm;
                LoadDependencies(searchDirectoryFullName, asm);
                return asm;
            }
            catch (Exception ex)
            {
                UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.LoadAssembly: Exception: {0} ", ex.Message));
                return null;
            }
        }
        #endregion '' LoadAssembly '

        #region ' GetExternalObject '
        /// <summary>
        /// Loads the DLL from the folder, logging a missing file, and creates className with a
        /// case-insensitive type lookup; null args means the parameterless constructor. Returns
        /// null if the names are empty, the load fails, the type is not found or construction
        /// throws.
        /// </summary>
        private Object GetExternalObject(string searchDirectoryFullName, string dllName, string className, Object[] args)
        {
            UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.GetExternalObject started"));

            if (string.IsNullOrEmpty(dllName) || string.IsNullOrEmpty(className)) { return null; }

            Assembly dllAssembly = LoadAssembly(searchDirectoryFullName, dllName, false, null);

            if (null == dllAssembly)
            {
                return null;
            }

            try
            {
                return dllAssembly.CreateInstance(className, true,
                                                BindingFlags.CreateInstance | BindingFlags.Default | BindingFlags.Instance | BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Static,
                                                null, args, null, null);

            }
            catch (Exception ex)
            {
                UpdateWorker.GetCommands().WriteLog(string.Format("earuMain.GetExternalObject: Exception: {0} ", ex.Message));
                return null;
            }
        }
        #endregion '' GetExternalObject '

        #region ' GetOSInfo '
        /// <summary>
        /// Builds a readable OS description, e.g. Win32NT 6.1 with "Service Pack 1" gives "Windows
        /// 7; Windows Server 2008R2(Win32NT 6.1...) Service Pack 1" followed by " 64-bit".
        /// </summary>
        private string GetOSInfo()
        {
            OperatingSystem os = Environment.OSVersion;
            Version vs = os.Version;
            string osv = string.Empty;

            if (os.Platform == PlatformID.Win32Windows)
            {
                switch (vs.Minor)
                {
                    case 0:
                        osv = "95";
                        break;

                    case 10:
                        if (vs.Revision.ToString() == "2222A")
                        {
                            osv = "98SE";
                        }
                        else
                        {
                            osv = "98";
                        }
                        break;

                    case 90:
                        osv = "Me";
                        break;
                    default:
                        break;
                }
            }
            else if (os.Platform == PlatformID.Win32NT)
            {
                // Only NT major versions 3 to 6 are mapped; any other major value leaves osv
                // empty, so the result is just " " plus the bit suffix.
                switch (vs.Major)
                {
                    case 3:
                        osv = "NT 3.51";
                        break;

                    case 4:
                        osv = "NT 4.0";
                        break;

                    case 5:
                        if (vs.Minor == 0)
                        {
                            osv = "2000";
                        }
                        else if (vs.Minor == 1)
                        {
                            osv = "XP";
                        }
                        else
                        {
                            osv = "Server 2003; Windows XP Professional x 64";
                        }
                        break;

                    case 6:
                        if (vs.Minor == 0)
                        {
                            osv = "Vista; Windows Server 2008";
                        }
                        else
                        {
                            osv = "7; Windows Server 2008R2";
                        }
                        break;

                    default:
                        break;
                }
            }

            if (!string.IsNullOrEmpty(osv))
            {
                osv = "Windows " + osv;
                osv += "(" + os.Platform.ToString() + " " + vs.ToString() + ")";
                if (os.ServicePack != "")
                {
                    osv += " " + os.ServicePack;
                }
            }
            else if (os.Platform == PlatformID.MacOSX)
            {
                osv = "Macintosh " + os.ToString();
            }
            else if (os.Platform == PlatformID.Unix)
            {
                osv = "Unix " + os.ToString();
            }
            else if (os.Platform == PlatformID.Xbox)
            {
                osv = "Xbox 360 " + os.ToString();
            }

            // The suffix comes from getOSArchitecture, e.g. "64" becomes " 64-bit"; an empty
            // architecture gives " -bit".
            osv = osv + " " + getOSArchitecture() + "-bit";

            return osv;
        }
        #endregion '' GetOSInfo '

        #region ' getOSArchitecture '
        /// <summary>
        /// Same PROCESSOR_ARCHITECTURE test as GetOSArchitecture but returns just "32" or "64" for
        /// GetOSInfo, or an empty string on error.
        /// </summary>
        private string getOSArchitecture()
        {
            try
            {
                string pa = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
                int result = (string.IsNullOrEmpty(pa) || string.Compare(pa, 0, "x86", 0, 3, true) == 0) ? 32 : 64;
                return result.ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }
        #endregion '' getOSArchitecture '
    }
}
