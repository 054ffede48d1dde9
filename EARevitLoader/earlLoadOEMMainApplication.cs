/*
 * Runs the main manager module as a Revit external command: it loads the OEM XML and the OEM
 * settings, starts the updater when an update is due and the assembly is not loaded yet, and
 * otherwise calls EaExecute on the module straight away. ExecuteCommand is both the direct path
 * and the callback handed to the updater, so Execute saves its arguments in fields before anything
 * else. Settings are read fresh on every run and are rewritten by ChangeLastUpdate only after the
 * updater reports an applied update.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using EAUpdater.Core;

using System;
using System.IO;

namespace EARevitLoader
{
    /// <summary>
    /// Revit creates this class per command run; its fields carry the command arguments and loaded
    /// settings from Execute to ExecuteCommand, which may run later.
    /// </summary>
    [TransactionAttribute(TransactionMode.Manual)]
    [RegenerationAttribute(RegenerationOption.Manual)]
    class earlLoadOEMMainApplication:IExternalCommand
    {
        /// <summary>
        /// Assembly both tested with InstancesIsLoaded and named in the EaExecute call; while it is
        /// loaded, a due update does not start the updater.
        /// </summary>
        private const string ASSEMBLYNAME = "MibeRio.XT.EA.Revit.2021"; 
        
        private earlOEMXml m_OEMXml;
        private string m_OEMXMLPATH;
        private earuOEMSettingsXml m_OEMSettingsXml;
        private ExternalCommandData m_CommandData;
        private string m_Message;
        private ElementSet m_Elements;

        public earuOEMSettingsXml OEMSettingsXml
        {
            get { return m_OEMSettingsXml; }
            private set { m_OEMSettingsXml = value;}
        }
        public earlOEMXml OEMXML
        {
            get { return m_OEMXml; }
            private set { m_OEMXml = value; }
        }

        public string OEMXMLPATH
        {
            get { return m_OEMXMLPATH; }
            private set { m_OEMXMLPATH = value; }
        }

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Stored first because ExecuteCommand may run from the updater callback after Execute
            // has already returned.
            m_CommandData = commandData;
            m_Message = message;
            m_Elements = elements;
            if (!InitializeOEMXML(commandData)) {
                return Result.Failed;
            }
            // When no settings file exists, the default settings object decides the update check.
            InitializeOEMSettingsXML(OEMXML.OEMKey);
            string appVerNumber = commandData.Application.Application.VersionNumber;
            
            EARevitLoaderMain mainRevitLoader = new EARevitLoaderMain(OEMXML);
            // Due when now is later than LastUpdate plus LastUpdatePeriode minutes, or packages
            // are missing; with a period of 10080, an update recorded Monday 09:00 becomes due
            // after Monday 09:00 a week later.
            if ((System.DateTime.Now > (OEMSettingsXml.LastUpdate.AddMinutes(OEMSettingsXml.LastUpdatePeriode))) || (!OEMXML.PackagesExist()))
            {
                if (!mainRevitLoader.InstancesIsLoaded(ASSEMBLYNAME))
                {
                    // Succeeded is returned before the module runs; the updater decides later,
                    // through the callback's result argument, whether it runs at all.
                    mainRevitLoader.StartUpdater(commandData.Application, new ExecuteOEMApplicationCommandDelegate(ExecuteCommand), false);
                    return Result.Succeeded;
                }
            }
            // No update pending, or the assembly is already loaded: run the module immediately
            // without touching the timestamp.
            ExecuteCommand(true, false);

            return Result.Succeeded;
        }

        private void InitializeOEMSettingsXML(string oemKey)
        {
            EARevitLoaderMain mainRevitLoader = new EARevitLoaderMain();
            // Default settings are kept unless the file for oemKey exists and is read; errors are
            // only logged.
            OEMSettingsXml = new earuOEMSettingsXml();
            string error;
            string oemSettingsFile = OEMSettingsXml.GetOEMSettingsFullFileName(oemKey, out error);
            if (!string.IsNullOrEmpty(error))
            {
                mainRevitLoader.WriteLog("earlLoadOEMMainApplication.InitializeOEMSettingsXML GetOEMSettingsFullFileName Exception: " + error, false);
            }
            if (System.IO.File.Exists(oemSettingsFile))
            {
                OEMSettingsXml = earuOEMSettingsXml.ReadXML(oemSettingsFile, out error);
                if (!string.IsNullOrEmpty(error))
                {
                    mainRevitLoader.WriteLog("earlLoadOEMMainApplication.InitializeOEMSettingsXML ReadXML Exception: " + error, false);
                }
            }
           
        }

        /// <summary>
        /// Reloads settings from disk, stamps LastUpdate with the current time as culture-formatted
        /// text, raises a 1440-minute period to 10080 and keeps any other period, then writes the
        /// file back; exceptions are logged only.
        /// </summary>
        private void ChangeLastUpdate()
        {
            string error;
            EARevitLoaderMain mainRevitLoader = new EARevitLoaderMain();
            try
            {
                if (OEMXML == null)
                {
                    return;
                }
                InitializeOEMSettingsXML(OEMXML.OEMKey);
                if (OEMSettingsXml == null)
                {
                    return;
                }
                OEMSettingsXml.OEMLASTUPDATE = DateTime.Now.ToString();
                if (OEMSettingsXml.LastUpdatePeriode == 1440)
                {
                    OEMSettingsXml.OEMLASTUPDATEPERIODE = "10080";
                }
                string oemSettingsFile = OEMSettingsXml.GetOEMSettingsFullFileName(OEMXML.OEMKey, out error);
                if (!string.IsNullOrEmpty(error))
                {
                    mainRevitLoader.WriteLog("earlLoadOEMMainApplication.ChangeLastUpdate GetOEMSettingsFullFileName Exception: " + error, false);
                } 
                
                OEMSettingsXml.WriteXML(oemSettingsFile, out error);
                if (!string.IsNullOrEmpty(error))
                {
                    mainRevitLoader.WriteLog("earlLoadOEMMainApplication.ChangeLastUpdate WriteXML Exception: " + error, false);
                }
            }
            catch (Exception ex)
            {
                mainRevitLoader.WriteLog("earlLoadOEMMainApplication.ChangeLastUpdate ChangeLastUpdate Exception: " + ex.Message, false);
            }
        }

        private bool InitializeOEMXML(ExternalCommandData commandData)
        {
            // The path comes from the add-in name Revit reports; a missing or unreadable file is
            // both logged and shown to the user.
            OEMXML = new earlOEMXml();
            string error;
            
            OEMXMLPATH = OEMXML.GetFullOEMXMLPath(commandData.Application.ActiveAddInId.GetAddInName(), out error);            
            if (!string.IsNullOrEmpty(error))
            {
                WriteLog("earlLoadOEMMainApplication.InitializeOEMXML GetFullOEMXMLPath Error:" + error, false);
            }
            if (System.IO.File.Exists(OEMXMLPATH))
            {
                OEMXML = earlOEMXml.ReadXML(OEMXMLPATH, out error);
                if (!string.IsNullOrEmpty(error))
                {
                    WriteLog("earlLoadOEMMainApplication.InitializeOEMXML ReadXML Error:" + error, false);
                }
                if (OEMXML == null)
                {
                    WriteLog("earlLoadOEMMainApplication.InitializeOEMXML Error: OEMXml is null", true);
                    return false;
                }
            }
            else {
                WriteLog("earlLoadOEMMainApplication.InitializeOEMXML Error: OEMXml is not exists", true);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Callback signature for the updater: result false skips the module, and isUpdated true
        /// records the update first.
        /// </summary>
        public delegate void ExecuteOEMApplicationCommandDelegate(bool result, bool isUpdated);

        /// <summary>
        /// Does nothing when result is false; otherwise it records an applied update, then calls
        /// EaExecute in the module named in MODULENAME with the stored arguments. Any exception is
        /// logged and shown to the user.
        /// </summary>
        public void ExecuteCommand(bool result, bool isUpdated)
        {
            EARevitLoaderMain mainRevitLoader = new EARevitLoaderMain();
            try
            {
                if (!result)
                {
                    return;
                }
                if (isUpdated)
                {
                    this.ChangeLastUpdate();
                }
                string error;
                string binPath = EAUpdater.Core.FileHelper.GetBinPathFullName(out error);
                if (!string.IsNullOrEmpty(error))
                {
                    this.WriteLog("earlLoadOEMMainApplication.ExecuteCommand GetBinPathFullName Error:" + error, false);
                }
                // EaExecute receives the command data, the message exactly as Execute received it,
                // and the element set.
                string MODULENAME = "MibeRio.XT.EA.Revit.MainManagerCommand";
                object[] parameters = new object[] { m_CommandData, m_Message, m_Elements };
                mainRevitLoader.ExecuteCommand(binPath, ASSEMBLYNAME, MODULENAME, null, "EaExecute", parameters);
            }
            catch(Exception ex)
            {
                mainRevitLoader.WriteLog("earlLoadOEMMainApplication.ExecuteCommand Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Empty text is ignored; every message is passed to a new EARevitLoaderMain.
        /// </summary>
        private void WriteLog(string error, bool showMessage)
        {
            if (string.IsNullOrEmpty(error)) { return; }
            EARevitLoaderMain mainRevitLoader = new EARevitLoaderMain();
            mainRevitLoader.WriteLog(error, showMessage);
        }
    }
}
