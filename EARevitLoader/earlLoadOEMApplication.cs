/*
 * Runs when the OEM ribbon button is pressed: it reads the OEM XML and the OEM settings file,
 * decides whether an update is due, and then invokes EaExecute in a command module loaded by
 * reflection from the bin folder. When an update is due and the target assembly is not loaded yet,
 * the work goes to the updater together with ExecuteCommand as a callback, which runs later with
 * the update result; otherwise ExecuteCommand runs at once. Execute stores its arguments in fields
 * first so the callback can still reach them. ChangeLastUpdate records a finished update before
 * the module runs.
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
    /// Revit creates this class to run the command; its fields carry the command arguments and both
    /// loaded XML objects from Execute to the possibly deferred ExecuteCommand.
    /// </summary>
    [TransactionAttribute(TransactionMode.Manual)]
    [RegenerationAttribute(RegenerationOption.Manual)]
    class earlLoadOEMApplication : IExternalCommand
    {
        /// <summary>
        /// Assembly checked with InstancesIsLoaded and named in the EaExecute call; once it is
        /// loaded in the session, the update check no longer starts the updater.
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
            private set { m_OEMSettingsXml = value; }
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



        /// <summary>
        /// Main Call
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Saved before anything else, because ExecuteCommand may run from the updater callback
            // after Execute has returned and still needs the original arguments.
            m_CommandData = commandData;
            m_Message = message;
            m_Elements = elements;
            if (!InitializeOEMXML(commandData))
            {
                return Result.Failed;
            }
            // A missing settings file leaves default settings in place, so their LastUpdate and
            // period then drive the check below.
            InitializeOEMSettingsXML(OEMXML.OEMKey);
            string appVerNumber = commandData.Application.Application.VersionNumber;
            
            EARevitLoaderMain mainRevitLoader = new EARevitLoaderMain(OEMXML);
            // An update is due when the current time is past LastUpdate plus LastUpdatePeriode
            // minutes, or when the OEM packages are missing; for example LastUpdate 08:00 with a
            // period of 1440 becomes due after 08:00 the next day.
            if ((System.DateTime.Now > (OEMSettingsXml.LastUpdate.AddMinutes(OEMSettingsXml.LastUpdatePeriode))) || (!OEMXML.PackagesExist()))
            {
                // Returning Succeeded here does not mean the module ran; that happens only if the
                // updater later calls ExecuteCommand with result true.
                if (!mainRevitLoader.InstancesIsLoaded(ASSEMBLYNAME))
                {
                    mainRevitLoader.StartUpdater(commandData.Application, new ExecuteOEMApplicationCommandDelegate(ExecuteCommand), false);
                    return Result.Succeeded;
                }
            }
            // Reached when no update is due or the assembly is already loaded; isUpdated false
            // skips the timestamp write.
            ExecuteCommand(true, false);

            return Result.Succeeded;
        }

        /// <summary>
        /// Load Settings for OEM
        /// </summary>
        private void InitializeOEMSettingsXML(string oemKey)
        {
            EARevitLoaderMain mainRevitLoader = new EARevitLoaderMain();
            // Starts from a default settings object and replaces it with the file contents only
            // when the settings file for oemKey exists; lookup and read errors are only logged.
            OEMSettingsXml = new earuOEMSettingsXml();
            string error;
            string oemSettingsFile = OEMSettingsXml.GetOEMSettingsFullFileName(oemKey, out error);
            if (!string.IsNullOrEmpty(error))
            {
                mainRevitLoader.WriteLog("earlLoadOEMApplication.InitializeOEMSettingsXML GetOEMSettingsFullFileName Exception: " + error, false);
            }
            if (System.IO.File.Exists(oemSettingsFile))
            { 
                OEMSettingsXml = earuOEMSettingsXml.ReadXML(oemSettingsFile, out error);
                if (!string.IsNullOrEmpty(error))
                {
                    mainRevitLoader.WriteLog("earlLoadOEMApplication.InitializeOEMSettingsXML ReadXML Exception: " + error, false);
                }
            }
           
        }

        /// <summary>
        /// Reloads the settings from disk, stamps LastUpdate with the current time, and writes them
        /// back. A period of 1440 minutes, one day, becomes 10080, one week, once an update is
        /// recorded; any other period is kept. Exceptions are logged and not rethrown.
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
                // Stored through DateTime.ToString, so the text format follows the current
                // culture.
                OEMSettingsXml.OEMLASTUPDATE = DateTime.Now.ToString();
                if (OEMSettingsXml.LastUpdatePeriode == 1440)
                {
                    OEMSettingsXml.OEMLASTUPDATEPERIODE = "10080";
                }
                string oemSettingsFile = OEMSettingsXml.GetOEMSettingsFullFileName(OEMXML.OEMKey, out error);
                if (!string.IsNullOrEmpty(error))
                {
                    mainRevitLoader.WriteLog("earlLoadOEMApplication.ChangeLastUpdate GetOEMSettingsFullFileName Exception: " + error, false);
                } 
                
                OEMSettingsXml.WriteXML(oemSettingsFile, out error);
                if (!string.IsNullOrEmpty(error))
                {
                    mainRevitLoader.WriteLog("earlLoadOEMApplication.ChangeLastUpdate WriteXML Exception: " + error, false);
                }
            }
            catch (Exception ex)
            {
                mainRevitLoader.WriteLog("earlLoadOEMApplication.ChangeLastUpdate ChangeLastUpdate Exception: " + ex.Message, false);
            }
        }
        /// <summary>
        /// Load Settings for OEM
        /// </summary>
        private bool InitializeOEMXML(ExternalCommandData commandData)
        {
            // The OEM XML path comes from the add-in name Revit reports for the running command. A
            // missing or unreadable file is shown to the user, since WriteLog gets true.
            OEMXML = new earlOEMXml();
            string error;
            
            OEMXMLPATH = OEMXML.GetFullOEMXMLPath(commandData.Application.ActiveAddInId.GetAddInName(), out error);            
            if (!string.IsNullOrEmpty(error))
            {
                WriteLog("earlLoadOEMApplication.InitializeOEMXML GetFullOEMXMLPath Error:" + error, false);
            }
            if (System.IO.File.Exists(OEMXMLPATH))
            {
                OEMXML = earlOEMXml.ReadXML(OEMXMLPATH, out error);
                if (!string.IsNullOrEmpty(error))
                {
                    WriteLog("earlLoadOEMApplication.InitializeOEMXML ReadXML Error:" + error, false);
                }
                if (OEMXML == null)
                {
                    WriteLog("earlLoadOEMApplication.InitializeOEMXML Error: OEMXml is null", true);
                    return false;
                }
            }
            else {
                WriteLog("earlLoadOEMApplication.InitializeOEMXML Error: OEMXml is not exists", true);
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Signature the updater callback must match: result false stops the module from running,
        /// and isUpdated says whether an update was applied.
        /// </summary>
        public delegate void ExecuteOEMApplicationCommandDelegate(bool result, bool isUpdated);

        /// <summary>
        /// Does nothing when result is false. Otherwise it records the update if isUpdated is set,
        /// then calls EaExecute in the module named in MODULENAME with the stored command data,
        /// message and elements; any exception is logged and shown to the user.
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
                    this.WriteLog("earlLoadOEMApplication.ExecuteCommand GetBinPathFullName Error:" + error, false);
                }
                string MODULENAME = "MibeRio.XT.EA.Revit.EaxDocumentManagerCommand";
                object[] parameters = new object[] { m_CommandData, m_Message, m_Elements };
                mainRevitLoader.ExecuteCommand(binPath, ASSEMBLYNAME, MODULENAME, null, "EaExecute", parameters);
            }
            catch(Exception ex)
            {
                mainRevitLoader.WriteLog("earlLoadOEMApplication.ExecuteCommand Exception: " + ex.Message, true);
            }
        }
        /// <summary>
        /// Ignores empty text; every message goes through a new EARevitLoaderMain.
        /// </summary>
        private void WriteLog(string error, bool showMessage)
        {
            if (string.IsNullOrEmpty(error)) { return; }
            EARevitLoaderMain mainRevitLoader = new EARevitLoaderMain();
            mainRevitLoader.WriteLog(error, showMessage);
        }
    }
}
