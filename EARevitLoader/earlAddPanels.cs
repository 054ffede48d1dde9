/*
 * Sets up the add-in when Revit starts: it reads the OEM XML beside the add-in, builds one ribbon
 * panel with a launch button and an "EA_UpdateAll" refresh button, and hooks view, document and
 * assembly-resolve events. OnStartup must run first, because it sets the paths, OEMXML and
 * RibbonPanelOEM that every handler reads. The view-activated handler records the active document
 * in m_ActiveDocument and enables or disables the panel. The document-changed and document-closing
 * handlers keep that field current, and SetEnabledUpdateAllElevators turns the refresh button on
 * only while HasElevators finds a matching family in that document. OnShutdown detaches the
 * handlers and hands shutdown to a command loaded by reflection from the bin folder.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

using EAUpdater.Core;

using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Media.Imaging;

namespace EARevitLoader
{
    /// <summary>
    /// Revit loads this class as an external application, and one instance serves startup, the
    /// ribbon, the event handlers and shutdown for the session; the attributes request manual
    /// transactions and manual regeneration.
    /// </summary>
    [TransactionAttribute(TransactionMode.Manual)]
    [RegenerationAttribute(RegenerationOption.Manual)]
    class earlAddPanels :
    Autodesk.Revit.UI.IExternalApplication
    {

        #region Constructor, properties & overridden startup methods
        /// <summary>
        /// Resource folder from FileHelper, set in OnStartup; when FileHelper reports an error it
        /// is only logged, and whatever path came back is kept.
        /// </summary>
        public string EAHelpPath
        {
            get; private set;
        }
        private string mBinPath;
        /// <summary>
        /// First folder CurrentDomain_AssemblyResolve searches for a missing assembly, checked
        /// before EAAppDirectory.
        /// </summary>
        public string EABinPath
        {
            get { return mBinPath; }
            private set { mBinPath = value; }
        }
        private string mImagePath;
        /// <summary>
        /// Base folder for the button icons; each image file name is combined with it in OnStartup.
        /// </summary>
        public string EAImagePath
        {
            get { return mImagePath; }
            private set { mImagePath = value; }
        }
        private string mAppDirectory;
        /// <summary>
        /// Folder of the loaded add-in assembly, ending in a backslash so file names can be
        /// appended directly, as in the OEM loader DLL path.
        /// </summary>
        public string EAAppDirectory
        {
            get { return mAppDirectory; }
            private set { mAppDirectory = value; }
        }

        private string mOEMKey;
        public string EAOEMKEY
        {
            get { return mOEMKey; }
            private set { mOEMKey = value; }
        }

        private earlOEMXml mOEMXml;
        /// <summary>
        /// Starts as an empty earlOEMXml and is replaced by the parsed file in OnStartup; it
        /// supplies the panel name, button caption, icon file and OEMKey used throughout.
        /// </summary>
        public earlOEMXml OEMXML
        {
            get { return mOEMXml; }
            private set { mOEMXml = value; }
        }

        private string mOEMXMLPATH;
        /// <summary>
        /// Full path of the OEM XML file, derived from the add-in name Revit reports for this
        /// application.
        /// </summary>
        public string OEMXMLPATH
        {
            get { return mOEMXMLPATH; }
            private set { mOEMXMLPATH = value; }
        }
        /// <summary>
        /// OnStartup creates RibbonPanelOEM; the view handler toggles RibbonPanelEA and
        /// RibbonPanelOEM only when they are not null.
        /// </summary>
        public RibbonPanel RibbonPanelEA { get; set; }
        public RibbonPanel RibbonPanelOEM { get; set; }
        public RibbonPanel RibbonPanelLdBim { get; set; }
        public RibbonPanel RibbonPanelFind { get; set; }
        /// <summary>
        /// Static reference to the instance Revit started, assigned as the first step of OnStartup.
        /// </summary>
        public static earlAddPanels theInstance { get; private set; }

        /// <summary>
        /// Works in a fixed order: attach handlers, pick the dialog language, resolve folders, load
        /// the OEM XML, then add buttons. Folder lookup errors are only logged, but a missing or
        /// unreadable OEM XML returns Failed before any panel exists. The handlers are already
        /// attached by then, which is why each one checks RibbonPanelOEM for null.
        /// </summary>
        public Result OnStartup(UIControlledApplication application)
        {
            theInstance = this;
            OEMXML = new earlOEMXml();
            WriteLog("earlAddPanels.OnStartup started", false); 
            
            // The resolver is hooked before anything else, so assemblies needed later in startup
            // can already be found in the bin or add-in folder; its flag makes a second call do
            // nothing.
            RegisterAssemblyResolver();
            application.ViewActivated +=
          new EventHandler<ViewActivatedEventArgs>(application_ViewActivated);
            if (application.ControlledApplication != null)
            {
                application.ControlledApplication.DocumentChanged +=
                    new EventHandler<Autodesk.Revit.DB.Events.DocumentChangedEventArgs>(ControlledApplication_DocumentChanged);
                application.ControlledApplication.DocumentClosing +=
                    new EventHandler<Autodesk.Revit.DB.Events.DocumentClosingEventArgs>(ControlledApplication_DocumentClosing);
            }


            string error;

            // Maps the Revit UI language to a Windows locale ID for translated captions; for
            // example German gives 1031, and English_USA or any language not listed gives 1033.
            int languageId = 1033;
            switch (application.ControlledApplication.Language)
            {
                case LanguageType.English_USA:
                    languageId = 1033;
                    break;
                case LanguageType.German:
                    languageId = 1031;
                    break;
                case LanguageType.Spanish:
                    languageId = 1034;
                    break;
                case LanguageType.French:
                    languageId = 1036;
                    break;
                case LanguageType.Dutch:
                    languageId = 1043;
                    break;
                case LanguageType.Russian:
                    languageId = 1049;
                    break;
                default:
                    languageId = 1033;
                    break;

            }
            earuTranslations.GetTranslations().DialogLcid = languageId;

            // The assembly location is the loader DLL itself, so for C:\Addins\EA\Loader.dll this
            // yields C:\Addins\EA\ with the trailing backslash added.
            EAAppDirectory = System.IO.Directory.GetParent(System.Reflection.Assembly.GetAssembly(this.GetType()).Location).FullName + "\\";
            EAHelpPath = FileHelper.GetResourcePathFullName(out error);
            if (!string.IsNullOrEmpty(error))
            {
                WriteLog("earlAddPanels.OnStartup GetResourcePathFullName Error:" + error, false);
            }
            EABinPath = FileHelper.GetBinPathFullName(out error);
            if (!string.IsNullOrEmpty(error))
            {
                WriteLog("earlAddPanels.OnStartup GetBinPathFullName Error:" + error, false);
            }
            EAImagePath = FileHelper.GetImagePathFullName(out error);
            if (!string.IsNullOrEmpty(error))
            {
                WriteLog("earlAddPanels.OnStartup GetImagePathFullName Error:" + error, false);
            }
            OEMXMLPATH = OEMXML.GetFullOEMXMLPath(application.ActiveAddInId.GetAddInName(), out error);            
            if (!string.IsNullOrEmpty(error))
            {
                WriteLog("earlAddPanels.OnStartup GetFullOEMXMLPath Error:" + error, false);
            }
            // Without the OEM XML there is no panel name or key, so startup stops with Failed;
            // ReadXML returning null ends the same way even if it reported no error.
            if (System.IO.File.Exists(OEMXMLPATH))
            {
                OEMXML = earlOEMXml.ReadXML(OEMXMLPATH, out error);
               
                if (!string.IsNullOrEmpty(error))
                {
                    WriteLog("earlAddPanels.OnStartup ReadXML Error:" + error, false);
                }
                if (OEMXML == null)
                {
                    return Result.Failed;
                }
            }
            else
            {
                return Result.Failed;
            }

            // Panel title comes from OEMPANELNAME with surrounding spaces trimmed.
            RibbonPanelOEM = application.CreateRibbonPanel(OEMXML.OEMPANELNAME.Trim());


            String ribbonKey = "";
            string ribbonCaption = "";
            PushButton pushButtonEA = null;
            String assemblyPath = "";
            string commandClass = "";
            ContextualHelp ch;

            //---------------- Begin Tools Groupe - OEM
            ribbonKey = OEMXML.OEMKey.Trim().ToUpper();
            // The caption is looked up by a fixed message ID in the translation table, passing the
            // trimmed OEMBUTTONNAME from the XML along with it; the button's internal name is the
            // trimmed, upper-cased OEMKey.
            ribbonCaption = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C993001", OEMXML.OEMBUTTONNAME.Trim());
            // Both buttons point at one loader DLL named after the trimmed key: OEMKey " XY "
            // gives EAAppDirectory + "EAXYLoader.2021.dll", and Revit loads the command class from
            // that file when a button is pressed.
            assemblyPath = EAAppDirectory+"EA"+OEMXML.OEMKey.Trim()+"Loader.2021.dll";
            commandClass = "EARevitLoader.earlLoadOEMApplication";
            PushButtonData loadOEMApplicationData = new PushButtonData(ribbonKey, ribbonCaption, assemblyPath, commandClass);
            BitmapImage oemLargeImage;
            BitmapImage oemSmallImage;
            Uri uriImage;
            String fullImagePath;
            // The AddItem result is cast with as; the image and help setters below assume it
            // really is a PushButton.
            pushButtonEA = RibbonPanelOEM.AddItem(loadOEMApplicationData) as PushButton;
            fullImagePath = System.IO.Path.Combine(EAImagePath, OEMXML.OEMIMAGE.Trim());
            // The Uri is built before the existence check, so the icon path must form a valid
            // absolute Uri even when the file is missing; a missing large icon is only logged.
            uriImage = new Uri(fullImagePath);
            if (File.Exists(fullImagePath))
            {
                oemLargeImage = new BitmapImage(uriImage);
                pushButtonEA.LargeImage = oemLargeImage;
            }
            else
            {
                WriteLog(string.Format("earlAddPanels.OnStartup uriImage.AbsolutePath '{0}' is not Exists", fullImagePath), false);

            }
            // The small icon uses a fixed file name rather than one from the XML, and a missing
            // file is skipped without a log entry.
            fullImagePath = System.IO.Path.Combine(EAImagePath, "MibeRio_16.png");
            uriImage = new Uri(fullImagePath);
            if (File.Exists(fullImagePath))
            {
                oemSmallImage = new BitmapImage(uriImage);
                pushButtonEA.Image = oemSmallImage;
            }
            // This one contextual help object is attached to both buttons.
            ch = new ContextualHelp(ContextualHelpType.Url, "https://help.example/Portals/0/MC/WEB-EN/Default.htm#DP/EA/WelcomeEA.htm");
            pushButtonEA.SetContextualHelp(ch);
            //---------------End Tools Groupe - OEM

            //---------- Begin Update
            // Dialog language is reset from the translation service's current LCID after the OEM
            // button caption is read, so only the first caption uses the Revit language mapping.
            int currentLcid = earuTranslations.GetTranslations().GetCurrentLcid();
            earuTranslations.GetTranslations().DialogLcid = currentLcid;
            // SetEnabledUpdateAllElevators finds the refresh button by this exact name; renaming
            // it here would leave the button's enabled state unmanaged.
            ribbonKey = "EA_UpdateAll";
            ribbonCaption = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991119", "Refresh");
            // The refresh command class is loaded from the same OEM loader DLL as the first
            // button, through assemblyPath.
            commandClass = "EARevitLoader.earlUpdateCommand";
            PushButtonData updatePushButtonData = new PushButtonData(ribbonKey, ribbonCaption, assemblyPath, commandClass);
            pushButtonEA = RibbonPanelOEM.AddItem(updatePushButtonData) as PushButton;
            fullImagePath = System.IO.Path.Combine(EAImagePath, "GroupOfTwo_refresh.png");
            uriImage = new Uri(fullImagePath);
            if (File.Exists(fullImagePath))
            {
                oemLargeImage = new BitmapImage(uriImage);
                pushButtonEA.LargeImage = oemLargeImage;
            }
            else
            {
                WriteLog(string.Format("earlAddPanels.OnStartup uriImage.AbsolutePath '{0}' is not Exists", fullImagePath), false);

            }
            // As with the first button, a missing small icon is skipped silently.
            fullImagePath = System.IO.Path.Combine(EAImagePath, "GroupOfTwo_refresh_16.png");
            uriImage = new Uri(fullImagePath);
            if (File.Exists(fullImagePath))
            {
                oemSmallImage = new BitmapImage(uriImage);
                pushButtonEA.Image = oemSmallImage;
            }
            pushButtonEA.SetContextualHelp(ch);
            //----------End Update
            return Autodesk.Revit.UI.Result.Succeeded;

        }

        /// <summary>
        /// Forgets the active document when that document closes, so HasElevators is not later run
        /// against a closed document.
        /// </summary>
        private void ControlledApplication_DocumentClosing(object sender, Autodesk.Revit.DB.Events.DocumentClosingEventArgs e)
        {
            try
            {
                // The null check comes first because Equals is called on e.Document; any exception
                // is only logged.
                if ((e.Document != null) && (e.Document.Equals(m_ActiveDocument)))
                {
                    m_ActiveDocument = null;
                }
            }
            catch (Exception ex)
            {
                WriteLog(string.Format("earlAddPanels.ControlledApplication_DocumentClosing Exception 1: {0}", ex.Message), false);
            }

        }
        /// <summary>
        /// Document of the most recently activated view: written by application_ViewActivated,
        /// cleared on close, compared by the document-changed handler and scanned by HasElevators.
        /// It can be null.
        /// </summary>
        Autodesk.Revit.DB.Document m_ActiveDocument;
        /// <summary>
        /// Re-evaluates the refresh button after a change, but only when the changed document is
        /// the one in the active view; changes in other open documents return early. If the
        /// comparison throws, the exception is logged and the re-evaluation still runs.
        /// </summary>
        private void ControlledApplication_DocumentChanged(object sender, Autodesk.Revit.DB.Events.DocumentChangedEventArgs e)
        {
            try
            {
                if (!e.GetDocument().Equals(m_ActiveDocument))
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                WriteLog(string.Format("earlAddPanels.ControlledApplication_DocumentChanged Exception 1: {0}", ex.Message), false);
            }
            this.SetEnabledUpdateAllElevators();
        }
        /// <summary>
        /// Subscribes CurrentDomain_AssemblyResolve at most once per instance, guarded by
        /// m_registered.
        /// </summary>
        public void RegisterAssemblyResolver()
        {
            if (!m_registered)
            {
                AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
                m_registered = true;
            }
        }
        private bool m_registered = false;

        /// <summary>
        /// View is activated so enalbe/disable panel visibility
        /// </summary>
        private void application_ViewActivated(object sender, Autodesk.Revit.UI.Events.ViewActivatedEventArgs e)
        {
            try
            {
                bool documentIsOpened = false;
                // Cleared first so that a view without a document leaves no stale document behind.
                m_ActiveDocument = null;
                try
                {
                    if (!documentIsOpened && (e.CurrentActiveView != null))
                    {
                        m_ActiveDocument = e.CurrentActiveView.Document;
                        if (m_ActiveDocument != null)
                        {
                            documentIsOpened = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    WriteLog(string.Format("earlAddPanels.application_ViewActivated Exception 1: {0}", ex.Message), false);
                    // When the view's document cannot be read, the panels are still treated as
                    // usable, and HasElevators then sees whatever m_ActiveDocument holds, possibly
                    // null, which yields false.
                    documentIsOpened = true;
                }
                // Panels are disabled while the active view has no document and are enabled again
                // by the next view that has one.
                if (RibbonPanelEA != null)
                {
                    RibbonPanelEA.Enabled = documentIsOpened;
                }
                if (RibbonPanelOEM != null)
                {
                    RibbonPanelOEM.Enabled = documentIsOpened;
                }
               
                // The refresh button is only re-checked when a document was found;
                // SetEnabledUpdateAllElevators would skip a disabled panel anyway.
                if (documentIsOpened)
                {
                    
                    this.SetEnabledUpdateAllElevators();
                }
            }
            catch (Exception ex)
            {
                WriteLog(string.Format("earlAddPanels.application_ViewActivated Exception Main: {0}", ex.Message), false);

            }
        }

        /// <summary>
        /// Brings the Enabled state of the item named "EA_UpdateAll" in line with HasElevators for
        /// the active document. It does nothing when the panel is missing or disabled, writes
        /// Enabled only when it differs, and never touches any other item.
        /// </summary>
        private void SetEnabledUpdateAllElevators()
        {
            if (RibbonPanelOEM == null)
            {
                return;
            }
            if (!RibbonPanelOEM.Enabled)
            {
                return;
            }
            // HasElevators runs before the item search, so every call scans the document's family
            // instances even when the button state ends up unchanged.
            bool hasElevators = this.HasElevators(m_ActiveDocument);
            IList<RibbonItem> oemAllItems = RibbonPanelOEM.GetItems();
            if(oemAllItems != null)
            {
                foreach(RibbonItem oemItem in oemAllItems)
                {
                    if(oemItem.Name == "EA_UpdateAll")
                    {
                        // The button is already in the right state, so the loop stops without
                        // setting it again.
                        if(oemItem.Enabled == hasElevators)
                        {
                            break;
                        }
                        oemItem.Enabled = hasElevators;
                        return;
                    }
                }
            }    
        }

        /// <summary>
        /// Returns true as soon as any family instance's family name starts with
        /// "MetricCoordinateSystem", compared by StartsWith with its default culture-sensitive,
        /// case-sensitive rules. A null document, no matching instance, or any exception during the
        /// scan gives false, which disables the refresh button.
        /// </summary>
        private bool HasElevators(Document document)
        {
            try
            {
                if (document == null)
                {
                    return false;
                }
                FilteredElementCollector elementCollector = new FilteredElementCollector(document);
                if(elementCollector == null)
                {
                    return false;
                }
                // OfClass limits the collector to FamilyInstance elements, so each element here
                // should already cast to FamilyInstance.
                ICollection<Element> elementList = elementCollector.OfClass(typeof(FamilyInstance)).ToElements();
                if (elementList == null)
                {
                    return false;
                }
                FamilyInstance fi;
                foreach (Element elem in elementList)
                {
                    fi = elem as FamilyInstance;
                    if(fi == null)
                    {
                        continue;
                    }
                    if (!fi.Symbol.FamilyName.StartsWith("MetricCoordinateSystem"))
                    {
                        continue;
                    }
                    return true;
                }
                return false;

            }
            catch 
            {
                return false;
            }
        }
        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            String sFileToLoad = "";
            if (string.IsNullOrEmpty(args.Name))
            {
                return null;
            }
            // The simple name is the text before the first comma of the requested full name.
            String sAssemblyToLoad = args.Name.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)[0];


            // Checking loaded assemblies first returns the copy already in the domain instead of
            // loading the file again.
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly assembly in assemblies)
            {
                AssemblyName assemblyName = assembly.GetName();
                // Each loaded assembly's full name is cut at its first comma to get a simple name
                // comparable with the request.
                string sCurrentAssemblyName = assemblyName.FullName.Substring(0, assemblyName.FullName.IndexOf(","));
                if (sCurrentAssemblyName == sAssemblyToLoad)
                {
                    return assembly;
                }
            }

            // Exceptions from the path checks or LoadFrom are logged, and the method then returns
            // null.
            try
            {
                sFileToLoad = System.IO.Path.Combine(EABinPath, sAssemblyToLoad + ".dll");
                if (File.Exists(sFileToLoad))
                {
                    return Assembly.LoadFrom(sFileToLoad);
                }
                sFileToLoad = System.IO.Path.Combine(EAAppDirectory, sAssemblyToLoad + ".dll");
                if (File.Exists(sFileToLoad))
                {
                    return Assembly.LoadFrom(sFileToLoad);
                }

            }
            catch (Exception ex)
            {
                WriteLog(string.Format("earlAddPanels.CurrentDomain_AssemblyResolve Exception: {0}", ex.Message), false);
            }
            return null;
        }

        /// <summary>
        /// Empty messages are dropped; any other message goes to EARevitLoaderMain.WriteLog through
        /// a new instance per call, with showMessage passed on unchanged.
        /// </summary>
        private void WriteLog(string error, bool showMessage)
        {
           if(string.IsNullOrEmpty(error)) { return; }
            EARevitLoaderMain mainRevitLoader = new EARevitLoaderMain();
            mainRevitLoader.WriteLog(error, showMessage); 
        }

        /// <summary>
        /// Detaches the three handlers attached in OnStartup, then triggers the shutdown command.
        /// Every exception is swallowed, and Succeeded is returned in all cases.
        /// </summary>
        public Autodesk.Revit.UI.Result OnShutdown(Autodesk.Revit.UI.UIControlledApplication application)
        {
            try
            {
                application.ViewActivated -=
                    new EventHandler<ViewActivatedEventArgs>(application_ViewActivated);
                if (application.ControlledApplication != null)
                {
                    application.ControlledApplication.DocumentChanged -=
                        new EventHandler<Autodesk.Revit.DB.Events.DocumentChangedEventArgs>(ControlledApplication_DocumentChanged);
                    application.ControlledApplication.DocumentClosing -=
                        new EventHandler<Autodesk.Revit.DB.Events.DocumentClosingEventArgs>(ControlledApplication_DocumentClosing);
                }
                // The bool it returns is ignored here.
                RaiseEAShutdown(application);
            }
            catch { }
            return Autodesk.Revit.UI.Result.Succeeded;
        }

        /// <summary>
        /// Looks up the bin folder again through FileHelper instead of reading EABinPath, then has
        /// EARevitLoaderMain call EaExecute in the shutdown module, passing the Revit application
        /// and OEMKey. It returns false only after logging an exception that reached the catch.
        /// </summary>
        private bool RaiseEAShutdown(Autodesk.Revit.UI.UIControlledApplication application)
        {
            EARevitLoaderMain mainRevitLoader = new EARevitLoaderMain();
            try
            {
                string ASSEMBLYNAME = "MibeRio.XT.EA.Revit.2021";
                mainRevitLoader.WriteLog(string.Format("{0}.RaiseEAShutdown 2021 started", "earlAddPanels"), false);
                string error;
                string binPath = EAUpdater.Core.FileHelper.GetBinPathFullName(out error);
                if (!string.IsNullOrEmpty(error))
                {
                    mainRevitLoader.WriteLog("RaiseEAShutdown GetBinPathFullName: " + error, false);
                }
                string MODULENAME = "MibeRio.XT.EA.Revit.EaxShutdownCommands";
                object[] parameters = new object[] { application, OEMXML.OEMKey };
                // A bin path error above is only logged, so the call still goes ahead with
                // whatever path came back; the final false is passed through to ExecuteCommand as
                // given.
                mainRevitLoader.ExecuteCommand(binPath, ASSEMBLYNAME, MODULENAME, null, "EaExecute", parameters, false);
                return true;
            }
            catch (Exception ex)
            {
                mainRevitLoader.WriteLog(string.Format("{0}.RaiseEAShutdown Exception: {1}", "earlAddPanels", ex.Message), false);
                return false;
            }

        }
        #endregion

    }
}
