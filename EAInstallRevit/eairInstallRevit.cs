/*
 * Installs or removes a Revit add-in manifest for each installed Revit 2013 product, and can also
 * start an updater or license component loaded by reflection. Initialize sets the directories,
 * parses the /X: switches into the Arg properties, and requires exactly one of /L:, /U:, /P: or
 * /R:. It then reads the OEM XML named by /O: and dispatches on that switch. The OEM key from that
 * XML names the updater library and is handed to the license component, so the XML must load
 * before either starts. Loaded external objects are cached in a hashtable keyed by library and
 * class name, and an AssemblyResolve handler searches the bin and program directories for
 * dependencies. Errors go to the log, and those logged with the dialog flag also show the whole
 * log in a message box.
 */
using Autodesk.RevitAddIns;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.IO;

namespace EAInstallRevit
{
    public class eairInstallRevit
    {
        private earlOEMXml OEMXML { get; set; }
        private string OEMXMLPATH { get; set; }
        public string EAAddInAssembly { get; private set; }
        public string EAAddInPath { get; private set; }
        public string EAImagePath { get; private set; }
        /// <summary>
        /// The Arg properties hold the values of the /R:, /N:, /A:, /I:, /C:, /T:, /O:, /L:, /U:
        /// and /P: switches, filled by AnalyzeArguments. Each stays empty when its switch is
        /// absent, which CheckArgs and Initialize test.
        /// </summary>
        public string ArgRValue { get; private set; }
        public string ArgNValue { get; private set; }
        public string ArgAValue { get; private set; }
        public string ArgIValue { get; private set; }
        public string ArgCValue { get; private set; }
        public string ArgTValue { get; private set; }
        public string ArgOValue { get; private set; }
        public string ArgLValue { get; private set; }
        public string ArgUValue { get; private set; }
        public string ArgPValue { get; private set; }
        /// <summary>
        /// Objects created by GetExternalObject, keyed by DynamicClassInstanceKey, so repeated
        /// updater or license calls in one run reuse the same instance; created lazily on first
        /// use.
        /// </summary>
        private System.Collections.Hashtable m_LoadedDynamicClassInstances = null;
        /// <summary>
        /// Vendor id and description written into each manifest by CreateEAAddIn.
        /// </summary>
        private const string DP_VENDOR_ID = "JALLELIO";
        private const string DP_VENDOR_DESC = "MibeRio AG, https://www.miberio.example";
        /// <summary>
        /// RV2013VERSION is the only Revit version that gets a manifest and the suffix of the
        /// add-in DLL and GUID; RV2018VERSION is the fixed version handed to the updater and
        /// license component.
        /// </summary>
        private const string RV2013VERSION = "2013";
        private const string RV2018VERSION = "2018";

        /// <summary>
        /// initializes a new instance of the program
        /// </summary>
        public eairInstallRevit()
        {
            //initializes the program
            ArgRValue = string.Empty;
            ArgNValue = string.Empty;
            ArgAValue = string.Empty;
            ArgIValue = string.Empty;
            ArgCValue = string.Empty;
            ArgTValue = string.Empty;
            ArgOValue = string.Empty;
            ArgLValue = string.Empty;
            ArgUValue = string.Empty;
            ArgPValue = string.Empty;
            
            EAAddInAssembly = string.Empty;
            EAAddInPath = string.Empty;
            EAImagePath = string.Empty;

            // Attached at construction, while EABinPath and EAAppDirectory are still null until
            // Initialize sets them.
            System.AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
        }

        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            string dllPath = "";
            if (String.IsNullOrEmpty(args.Name)) return null;
            string dynamicDllName = args.Name.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)[0];
            //check zuerst current app domain
            foreach (System.Reflection.Assembly assembly in System.AppDomain.CurrentDomain.GetAssemblies())
            {
                System.Reflection.AssemblyName assemblyName = assembly.GetName();
                // Compares only the simple name, so any loaded version satisfies the request.
                if (assemblyName.FullName.Substring(0, assemblyName.FullName.IndexOf(",")) == dynamicDllName) return assembly;
            }
            try
            {
                dllPath = System.IO.Path.Combine(EABinPath, dynamicDllName + ".dll");
                if (System.IO.File.Exists(dllPath))
                {
                    return System.Reflection.Assembly.LoadFrom(dllPath);
                }

                dllPath = System.IO.Path.Combine(EAAppDirectory, dynamicDllName + ".dll");
                if (System.IO.File.Exists(dllPath))
                {
                    return System.Reflection.Assembly.LoadFrom(dllPath);
                }
            }
            catch (System.Exception ex)
            {
                // Load failures are logged without a dialog and fall through to null.
                WriteLog(string.Format("eairInstallRevit.CurrentDomain_AssemblyResolve Exception: {0}", ex.Message), false);
            }
            return null;
        }

        /// <summary>
        /// Program directory with a trailing backslash, and the bin path reported by FileHelper;
        /// both are set in Initialize and searched by the resolver.
        /// </summary>
        private string EAAppDirectory { get; set; }
        private string EABinPath { get; set; }

        /// <summary>
        /// Initializes the program
        /// </summary>
        /// <param name="args"></param>
        /// <returns>true or false</returns>
        public int Initialize(string[] args)
        {
            OEMXML = new earlOEMXml();
            System.AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

            // Taken from the executing assembly's location, not the working directory.
            EAAppDirectory = System.IO.Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName + "\\";
            this.WriteLog(string.Format("eairInstallRevit.Initialize EAAppDirectory: {0}", EAAppDirectory), false);

            string error;
            // A failed lookup is only logged; execution continues with whatever path was returned.
            EABinPath = EAUpdater.Core.FileHelper.GetBinPathFullName(out error);
            if (!string.IsNullOrEmpty(error)) this.WriteLog("eairInstallRevit.Initialize GetBinPathFullName Error:" + error, false);
            EAImagePath = EAUpdater.Core.FileHelper.GetImagePathFullName(out error);
            if (!string.IsNullOrEmpty(error)) this.WriteLog("eairInstallRevit.Initialize GetImagePathFullName Error:" + error, false);
            this.WriteLog(string.Format("eairInstallRevit.EABinPath: {0}", EABinPath), false);

            // AnalyzeArguments must run first, since CheckArgs only inspects the Arg values it
            // fills.
            if (!AnalyzeArguments(args)) return 1;
            if (!CheckArgs(args)) return 1;

            bool install = false;
            // Case-insensitive: /R:install and /R:INSTALL both install, and any other non-empty
            // value means removal.
            if (!string.IsNullOrEmpty(ArgRValue)) install = (ArgRValue.ToUpperInvariant() == "INSTALL");

            // Stored as DialogLcid, which the updater constructor and the license component later
            // receive.
            int lcid = EAUpdater.Core.earuTranslations.GetTranslations().GetCurrentLcid();
            EAUpdater.Core.earuTranslations.GetTranslations().DialogLcid = lcid;

            // With /O:ABC the path is '<bin path>\Xml\ABCOEM.xml'; without /O: it becomes '<bin
            // path>\Xml\OEM.xml'.
            OEMXMLPATH = OEMXML.GetFullOEMXMLPath(ArgOValue, out error);
            if (!string.IsNullOrEmpty(error)) this.WriteLog("eairInstallRevit.Initialize GetFullOEMXMLPath Error:" + error, false);
            this.WriteLog(string.Format("eairInstallRevit.Initialize OEMXMLPATH: {0}", OEMXMLPATH), false);
            if (System.IO.File.Exists(OEMXMLPATH))
            {
                OEMXML = earlOEMXml.ReadXML(OEMXMLPATH, out error);
                if (!string.IsNullOrEmpty(error)) this.WriteLog("eairInstallRevit.Initialize ReadXML Error:" + error, false);
                // ReadXML returns null on a read or parse error, which ends the run with 1.
                if (OEMXML == null) return 1;
            }
            else
            {
                // A missing XML is fatal in every mode, including license-only and update-only.
                this.WriteLog("eairInstallRevit.Initialize Error: OEMXML is not exists", false);
                return 1;
            }

            //Nur Lizenz aufrufen als einzige Option in diesen EAInstallRevit.exe
            if (!string.IsNullOrEmpty(ArgLValue))
            {
                // /L: runs only the license component with Uninstall false; its result decides the
                // exit code.
                if (!StartLicense(false)) return 1; //1 = Error 
                else return 0; //0 = Success
            }

            // /U: only starts the updater and exits.
            if (!string.IsNullOrEmpty(ArgUValue)) //checking for update
            {
                if (!StartUpdater()) return 1;
                else return 0;
            }

            //Checking if license is valid. First start updater and check for update. Then check license. No EAAddIn install.
            if (!string.IsNullOrEmpty(ArgPValue))
            {
                // A failed updater start stops here, so the license runs only after the updater
                // call succeeded.
                if (!StartUpdater()) return 1;
                if (!StartLicense(false)) return 1; //1 = Error 
                else return 0; //0 = Success
            }

            // Reached only with /R:. In removal mode the per-product call never sets its result,
            // so EARevitAddIn returns false and control reaches StartLicense(true), whose
            // uninstall path always returns true, so removal exits 0. In install mode a false
            // result, including when no Revit 2013 is installed, exits 1.
            if (!EARevitAddIn())
            {
                if (!install) if (StartLicense(true)) return 0;
                return 1; //1 = Error 
            }
            return 0; //0 = Success
        }

        /// <summary>
        /// checks if arguments are correctly assigned
        /// </summary>
        /// <param name="args"></param>
        /// <returns>true or false</returns>
        private bool CheckArgs(string[] args)
        {
            this.WriteLog("eairInstallRevit.CheckArgs started", false);
            if (
                !(string.IsNullOrEmpty(ArgLValue) || !string.IsNullOrEmpty(ArgUValue) || !string.IsNullOrEmpty(ArgPValue) || !string.IsNullOrEmpty(ArgRValue)) ||
                !(!string.IsNullOrEmpty(ArgLValue) || string.IsNullOrEmpty(ArgUValue) || !string.IsNullOrEmpty(ArgPValue) || !string.IsNullOrEmpty(ArgRValue)) ||
                !(!string.IsNullOrEmpty(ArgLValue) || !string.IsNullOrEmpty(ArgUValue) || string.IsNullOrEmpty(ArgPValue) || !string.IsNullOrEmpty(ArgRValue)) ||
                (string.IsNullOrEmpty(ArgLValue) && string.IsNullOrEmpty(ArgUValue) && string.IsNullOrEmpty(ArgPValue) && !string.IsNullOrEmpty(ArgRValue)))
            {
                return true;
            }
            string text = string.Empty;
            if (args != null)
            {
                text = string.Join(";", args);
            }
            this.WriteLog(string.Format("eairInstallRevit.CheckArgs Arguments:'{0}'. Arguments is not currently supported", text), false);
            return false;
        }

        /// <summary>
        /// try to create the EAAddIns
        /// </summary>
        /// <returns>true or false</returns>
        private bool EARevitAddIn()
        {
            try
            {
                WriteLog("eairInstallRevit.EARevitAddIn started", false);

                List<RevitProduct> revitProducts = RevitProductUtility.GetAllInstalledRevitProducts();
                bool result = false;
                bool revitFinished = false;
                // ArgRValue is never null here: the constructor sets it empty and AnalyzeArguments
                // only assigns substrings.
                bool install = (ArgRValue.ToUpperInvariant() == "INSTALL");
                foreach (RevitProduct revit in revitProducts)
                {
                    if (revitFinished) break;
                    if (RevitVersion.Revit2013 == revit.Version && !revitFinished)
                    {
                        result = EARevitAddIn(revit, RV2013VERSION, install, result, out revitFinished);
                    }
                }
                return result;
            }
            catch (System.Exception ex)
            {
                // Any exception, for example from the product query, shows the log dialog and
                // reports failure.
                this.WriteLog("eairInstallRevit.EARevitAddIn Error:" + ex.Message,true);
                return false;
            }
        }

        /// <summary>
        /// Installs EAAddIn for an specific Revit verson
        /// </summary>
        /// <param name="revitEAProduct"></param>
        /// <param name="revitVersion"></param>
        /// <param name="install"></param>
        /// <param name="result"></param>
        /// <param name="revitAddInInstalled"></param>
        /// <returns>true or false</returns>
        private bool EARevitAddIn(RevitProduct revitEAProduct, string revitVersion, bool install, bool result, out bool revitAddInInstalled)
        {
            revitAddInInstalled = false;
            try
            {
                EAAddInAssembly = System.Reflection.Assembly.GetExecutingAssembly().Location;
                EAAddInAssembly = System.IO.Path.GetFullPath(System.IO.Directory.GetParent(EAAddInAssembly)?.ToString() + "\\" + ArgAValue + "." + revitVersion + ".dll");
                // Created if absent so the manifest can be saved into it.
                if (!Directory.Exists(revitEAProduct.AllUsersAddInFolder)) Directory.CreateDirectory(revitEAProduct.AllUsersAddInFolder);
                // Must be set before CreateEAAddIn or RemoveEAAddin, which both read it.
                EAAddInPath = System.IO.Path.GetFullPath(revitEAProduct.AllUsersAddInFolder + "\\" + ArgTValue);
                if (install)
                {
                    if (CreateEAAddIn(revitVersion))
                    {
                        revitAddInInstalled = true;
                        result = true;
                    }
                }
                else { RemoveEAAddin(); }
                return result;
            }
            catch (System.Exception ex)
            {
                // On an exception the incoming result is returned unchanged and
                // revitAddInInstalled stays false.
                this.WriteLog("eairInstallRevit.EARevitAddIn Error:" + ex.Message, true);
                return result;
            }
        }

        /// <summary>
        /// Tries to remove the EAAddIn
        /// </summary>
        /// <returns></returns>
        public bool RemoveEAAddin()
        {
            this.WriteLog("eairInstallRevit.RemoveEAAddin started", false);
            try
            {
                if (File.Exists(EAAddInPath)) File.Delete(EAAddInPath);
                return true;
            }
            catch (System.Exception ex)
            {
                this.WriteLog("eairInstallRevit.RemoveEAAddin Error:" + ex.Message,true);
                return false;
            }
        }

        /// <summary>
        /// tries to create the EAAddIn for specific Revit Version
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        public bool CreateEAAddIn(string version)
        {
            try
            {
                this.WriteLog("eairInstallRevit.CreateEAAddIn started", false);
                Guid addInId = new Guid(ArgIValue.Substring(0, ArgIValue.Length - 4) + version);
                RevitAddInManifest manifest = new RevitAddInManifest();
                // Name is /N: plus the version, e.g. 'Tool 2013'; /C: fills the full class name
                // slot and the vendor id is DP_VENDOR_ID.
                RevitAddInApplication addInApplication = new RevitAddInApplication(ArgNValue + " " + version, EAAddInAssembly, addInId, ArgCValue, DP_VENDOR_ID);
                addInApplication.VendorDescription = DP_VENDOR_DESC;
                manifest.AddInApplications.Add(addInApplication);
                // Writes to the EAAddInPath set by the per-product EARevitAddIn.
                manifest.SaveAs(EAAddInPath);
                return true;
            }
            catch (System.Exception ex)
            {
                this.WriteLog("eairInstallRevit.CreateEAAddIn Error:" + ex.Message,true);
                return false;
            }
        }

        /// <summary>
        /// analyzes the program arguments
        /// </summary>
        /// <param name="args"></param>
        /// <returns>true or false</returns>
        public bool AnalyzeArguments(string[] args)
        {
            string arg;
            string prefix;
            try
            {
                this.WriteLog("eairInstallRevit.AnalyzeArguments: started", false);
                foreach (string argument in args)
                {
                    arg = argument.ToUpperInvariant().Trim();
                    if (arg.StartsWith("/R:"))
                    {
                        prefix = "/R:";
                        ArgRValue = argument.Trim().Substring(prefix.Length);
                    }
                    else if (arg.StartsWith("/N:"))
                    {
                        prefix = "/N:";
                        ArgNValue = argument.Trim().Substring(prefix.Length);
                    }
                    else if (arg.StartsWith("/A:"))
                    {
                        prefix = "/A:";
                        ArgAValue = argument.Trim().Substring(prefix.Length);
                    }
                    else if (arg.StartsWith("/I:"))
                    {
                        prefix = "/I:";
                        ArgIValue = argument.Trim().Substring(prefix.Length);
                    }
                    else if (arg.StartsWith("/C:"))
                    {
                        prefix = "/C:";
                        ArgCValue = argument.Trim().Substring(prefix.Length);
                    }
                    else if (arg.StartsWith("/T:"))
                    {
                        prefix = "/T:";
                        ArgTValue = argument.Trim().Substring(prefix.Length);
                    }
                    else if (arg.StartsWith("/O:"))
                    {
                        prefix = "/O:";
                        ArgOValue = argument.Trim().Substring(prefix.Length);
                    }
                    else if (arg.StartsWith("/L:"))
                    {
                        prefix = "/L:";
                        ArgLValue = argument.Trim().Substring(prefix.Length);
                    }
                    else if (arg.StartsWith("/U:"))
                    {
                        prefix = "/U:";
                        ArgUValue = argument.Trim().Substring(prefix.Length);
                    }
                    else if (arg.StartsWith("/P:"))
                    {
                        prefix = "/P:";
                        ArgPValue = argument.Trim().Substring(prefix.Length);
                    }
                }
                return true;
            }
            catch (System.Exception ex)
            {
                this.WriteLog("eairInstallRevit.AnalyzeArguments Error:" + ex.Message,true);
                return false;
            }
        }

        /// <summary>
        /// Joins trimmed, uppercased names with '+', e.g. ('Lib', 'Ns.Cls') gives 'LIB+NS.CLS', so
        /// cache lookups ignore case and surrounding spaces.
        /// </summary>
        private string DynamicClassInstanceKey(string dllName, string className)
        {
            return dllName.Trim().ToUpperInvariant() + "+" + className.Trim().ToUpperInvariant();
        }

        /// <summary>
        /// Tries to start EARevitUpdater and check the datalink of the server for updates
        /// </summary>
        /// <returns></returns>
        private bool StartUpdater()
        {
            try
            {
                WriteLog("eairInstallRevit.StartUpdater started", false);
                string revitVersion = RV2018VERSION;
                string productVersion = "EA" + RV2018VERSION;
                if (m_LoadedDynamicClassInstances == null) m_LoadedDynamicClassInstances = new Hashtable();
                if (m_LoadedDynamicClassInstances == null)
                {
                    WriteLog("eairInstallRevit.StartUpdater Error1: Instance is not found", true);
                    return false;
                }
                System.Object dynamicClassInstance = null;
                string classKey = DynamicClassInstanceKey("EA" + OEMXML.OEMKey.Trim() + "Updater", "EARevitUpdater.earuMain");
                if (m_LoadedDynamicClassInstances.ContainsKey(classKey)) dynamicClassInstance = m_LoadedDynamicClassInstances[classKey];
                else
                {
                    // Loaded from the program directory, not the bin path used for the license
                    // component.
                    string updaterDirectory = System.IO.Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName;
                    dynamicClassInstance = GetExternalObject(updaterDirectory, "EA" + OEMXML.OEMKey.Trim() + "Updater", "EARevitUpdater.earuMain", new object[] { EAUpdater.Core.earuTranslations.GetTranslations().DialogLcid }, ".dll");
                }
                if (dynamicClassInstance == null)
                {
                    WriteLog("eairInstallRevit.StartUpdater Error2: Instance is not found", true);
                    return false;
                }
                // Cached only once non-null, so a failed load is tried again on the next call.
                if (!m_LoadedDynamicClassInstances.ContainsKey(classKey)) m_LoadedDynamicClassInstances.Add(classKey, dynamicClassInstance);

                // Late-bound by name; the key is passed untrimmed here, unlike in the library
                // name, and a missing method or argument mismatch throws into the catch.
                dynamicClassInstance.GetType().InvokeMember("InitializeSynchron", BindingFlags.InvokeMethod, null, dynamicClassInstance,
                    new object[] { OEMXML.OEMKey, OEMXML.INSTALLTYPE, productVersion, AppDomain.CurrentDomain, revitVersion});

                return true;
            }
            catch (System.Exception ex)
            {
                WriteLog(string.Format("eairInstallRevit.StartUpdater Exception: {0}", ex.Message), true);
                return false;
            }
        }

        /// <summary>
        /// Checks the license and invokes eaLicense.exe
        /// </summary>
        /// <returns></returns>
        private bool StartLicense(bool deinstall)
        {
            if (deinstall) WriteLog("eairInstallRevit.StartLicense uninstall started", false);
            else WriteLog("eairInstallRevit.Initialize install started", false);
            string error;
            string expath = "MibeRio.XT.EA.License";
            try
            {
                string path = EAUpdater.Core.FileHelper.GetBinPathFullName(out error);
                if (!string.IsNullOrEmpty(error)) this.WriteLog("eairInstallRevit.StartLicense GetBinPathFullName:" + error, false);

                bool result = StartLicense(path, expath, deinstall);
                if (deinstall) result = true; //If uninstall do not show an error message box in case of error
                return result;
            }
            catch (System.Exception ex)
            {
                this.WriteLog(string.Format("eairInstallRevit.StartLicense Exception: {0}", ex.Message), true);
                if (deinstall) return true; 
                return false;
            }
        }

        /// <summary>
        /// tries to call eaLicense.exe
        /// </summary>
        /// <returns></returns>
        private bool StartLicense(string path, string exeName, bool deinstall)
        {
            try
            {
                string version = "Revit" + RV2018VERSION;
                string ext;
                // The license component must exist as "<bin path>\MibeRio.XT.EA.License.exe"; if
                // it is absent, CheckFileName logs the error with a dialog.
                if (!CheckFileName(path, exeName, ".exe", out ext)) return false;
                string[] args = { OEMXML.OEMKey.Trim(), version.Trim() };
                if (deinstall) args = new string[] { OEMXML.OEMKey.Trim(), version.Trim(), deinstall.ToString() };
                if (m_LoadedDynamicClassInstances == null) m_LoadedDynamicClassInstances = new Hashtable();
                if (m_LoadedDynamicClassInstances == null)
                {
                    WriteLog("eairInstallRevit.LoadedDynamicClassInstances is null", false);
                    return false;
                }
                System.Object dynamicClassInstance = null;
                string key = DynamicClassInstanceKey(exeName, "MibeRio.XT.EA.License.LicenseStart");
                if (m_LoadedDynamicClassInstances.ContainsKey(key)) dynamicClassInstance = m_LoadedDynamicClassInstances[key];
                else
                    dynamicClassInstance = GetExternalObject(path, exeName, "MibeRio.XT.EA.License.LicenseStart", null, ".exe");
                if (dynamicClassInstance == null)
                {
                    WriteLog("eairInstallRevit.Initialize instance is null", false);
                    return false;
                }
                if (!m_LoadedDynamicClassInstances.ContainsKey(key)) m_LoadedDynamicClassInstances.Add(key, dynamicClassInstance);
                // Return values of the SetProperty calls are ignored; a missing property throws
                // and the catch logs the executable path with the dialog.
                object oemReturnObject = dynamicClassInstance.GetType().InvokeMember("OemKey", BindingFlags.SetProperty, null, dynamicClassInstance, new object[] { OEMXML.OEMKey.Trim() });
                object versionReturnObject = dynamicClassInstance.GetType().InvokeMember("RevitVersion", BindingFlags.SetProperty, null, dynamicClassInstance, new object[] { version.Trim() });
                object uninstallReturnObject = dynamicClassInstance.GetType().InvokeMember("Uninstall", BindingFlags.SetProperty, null, dynamicClassInstance, new object[] { deinstall });
                object lcidReturnObject = dynamicClassInstance.GetType().InvokeMember("Lcid", BindingFlags.SetProperty, null, dynamicClassInstance, new object[] { EAUpdater.Core.earuTranslations.GetTranslations().DialogLcid });
                dynamicClassInstance.GetType().InvokeMember("StartLicense", BindingFlags.InvokeMethod, null, dynamicClassInstance, null);

                return true;
            }
            catch (System.Exception ex)
            {
                this.WriteLog(string.Format("eairInstallRevit.StartLicense. Can't start file '{0}\\{1}.exe'. Exception-Error: {2}.", path, exeName, ex.Message), true);
                return false;
            }
        }

        /// <summary>
        /// Gets a specific object from an external Class
        /// </summary>
        /// <param name="searchDirectoryFullName"></param>
        /// <param name="dllName"></param>
        /// <param name="className"></param>
        /// <returns></returns>
        private object GetExternalObject(string searchDirectoryFullName, string dllName, string className, object[] args, string extension)
        {
            WriteLog("eairInstallRevit.GetExternalObject started", false);
            System.Reflection.Assembly assemblyLoaded = null;
            if (string.IsNullOrEmpty(dllName) || string.IsNullOrEmpty(className)) return null;
            string fullFileName;
            if (!CheckFileName(searchDirectoryFullName, dllName, extension, out fullFileName)) return null;
            AppDomain currentDomain = AppDomain.CurrentDomain;
            string fileNameWithOutExtension = System.IO.Path.GetFileNameWithoutExtension(fullFileName);
            System.Reflection.Assembly[] assemblies = currentDomain.GetAssemblies();
            //try to find Assembly
            bool found = false;
            string assemblyName;
            foreach (System.Reflection.Assembly assembly in assemblies)
            {
                assemblyName = assembly.GetName().Name;
                if (0 == string.Compare(assemblyName, fileNameWithOutExtension, true))
                {
                    assemblyLoaded = assembly;
                    found = true;
                    break;
                }
            }
            try
            {
                if (!found) assemblyLoaded = System.Reflection.Assembly.LoadFile(fullFileName);
                return assemblyLoaded.CreateInstance(className, true, System.Reflection.BindingFlags.IgnoreCase | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.CreateInstance, null, args, null, null);
            }
            catch (System.Exception ex)
            {
                this.WriteLog(string.Format("eairInstallRevit.GetExternalObject Exception: {0}", ex.Message), false);
                return null;
            }
        }

        /// <summary>
        /// Trims trailing backslashes from the path and both ends of the name, then joins them with
        /// one backslash: 'D:\bin\' and '\Lib' with '.dll' give 'D:\bin\Lib.dll'. fileFullName is
        /// set only if that file exists. Empty inputs return false silently; a missing file or
        /// invalid path logs with the dialog.
        /// </summary>
        private bool CheckFileName(string searchPath, string fileNameWithoutExtension, string extension, out string fileFullName)
        {
            this.WriteLog("eairInstallRevit.CheckFileName started", false);
            fileFullName = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(searchPath) || string.IsNullOrEmpty(fileNameWithoutExtension) || string.IsNullOrEmpty(extension)) return false;
                char[] delimiter = { '\\' };
                searchPath = searchPath.TrimEnd(delimiter);
                System.IO.FileInfo dllInfo;
                string dllName = fileNameWithoutExtension.Trim(delimiter) + extension;
                dllInfo = new System.IO.FileInfo(searchPath + "\\" + dllName);
                if (!dllInfo.Exists)
                {
                    this.WriteLog(string.Format("eairInstallRevit.CheckFileName. Can't find file '{0}'.", dllInfo.FullName)  , true);
                    return false;
                }
                fileFullName = dllInfo.FullName;
                return true;
            }
            catch (System.Exception ex)
            {
                this.WriteLog(string.Format("eairInstallRevit.CheckFileName Exception: {0}", ex.Message), true);
                fileFullName = string.Empty;
                return false;
            }
        }
        /// <summary>
        /// A null o writes nothing and shows no dialog. With showMessage true the dialog displays
        /// the whole log text, not only this entry.
        /// </summary>
        private void WriteLog(object o, bool showMessage)
        {
            if (o != null)
            {
                EAUpdater.Core.FileHelper.WriteEALog(o.ToString());
                if (showMessage) MultilineErrorMessageBox();
            }
        }
        /// <summary>
        /// Shows the accumulated log in a modal dialog, titled by a translation looked up by key
        /// with 'Error' as the second argument, and disposes it once closed.
        /// </summary>
        private void MultilineErrorMessageBox()
        {
            EAUpdater.Core.MultilineMessageBox messageBox = new EAUpdater.Core.MultilineMessageBox();
            string logText = EAUpdater.Core.FileHelper.GetEALogText();
            string title = EAUpdater.Core.earuTranslations.GetTranslations().GetMessage(
                "2038E783-2165-4E01-B6E6-DFC03C991241", "Error");
            messageBox.SetMessage(title, logText);
            messageBox.ShowDialog();
            messageBox.Dispose();
        }

    }
}
