/*
 * Loads updater and command assemblies into the running Revit process at run time and calls into
 * them by reflection, driven by an OEM configuration file and a per-OEM settings file, both stored
 * as XML. The Revit external command reads the OEM file, which it finds from the add-in name, and
 * then reads the settings file. If the stored last update plus its period in minutes has passed,
 * or no package zip is found, and the command assembly is not yet in the AppDomain, it hands
 * control to the updater with a delegate the updater calls back. Otherwise it runs the command
 * directly. The loader caches created objects by a normalized key and loaded assemblies by full
 * path, and it loads referenced assemblies from the same folder. Most errors are caught and
 * logged, and some are also shown in a dialog with the log text.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EAUpdater.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace EARevitLoader
{
    /// <summary>
    /// Creates objects from DLLs in a given folder and invokes their members by name. Its caches
    /// are per instance, so only a later call on the same loader reuses an object or assembly. A
    /// loader built with the parameterless constructor has no OEM configuration, and StartUpdater
    /// then only logs and returns; ExecuteCommand and WriteLog do not need it.
    /// </summary>
    public class EARevitLoaderMain
    {
        // remember loaded class instances
        Hashtable m_LoadedDynamicClassInstances;

        /// <summary>
        /// Keyed by the full path of the DLL file and filled only after Assembly.LoadFrom succeeds,
        /// so a file that was missing or failed to load is tried again on the next call.
        /// </summary>
        Dictionary<string, Assembly> m_loadedAssemblies = new Dictionary<string, Assembly>();

        public EARevitLoaderMain()
        {
        }

        public EARevitLoaderMain(earlOEMXml oemXML)
        {
            OEMXML = oemXML;
        }

        /// <summary>
        /// Null unless the second constructor was used; StartUpdater checks it before anything
        /// else.
        /// </summary>
        public earlOEMXml OEMXML { get; private set; }

        /// <summary>
        /// Builds the cache key by trimming and upper-casing both parts and joining them with a
        /// plus: ' ea1Updater ' with class 'x.Main' gives 'EA1UPDATER+X.MAIN'. Trim is called
        /// directly, so a null argument throws.
        /// </summary>
        public string DynamicClassInstanceKey(string dllName, string className)
        {
            return
                dllName.Trim().ToUpperInvariant() + "+" +
                className.Trim().ToUpperInvariant();
        }


        /// <summary>
        /// Obtains the updater object for the configured OEM and calls its InitializeAsynchron,
        /// passing the delegate it will call back. The DLL name is 'EA' + trimmed OEMKey +
        /// 'Updater', so OEMKey 'ABC' loads EAABCUpdater.dll from the folder of this loader's own
        /// assembly. The class is created with the dialog LCID as its single constructor argument.
        /// Exceptions, including one thrown by the invoked member, are logged and shown.
        /// </summary>
        public void StartUpdater(UIApplication application, Delegate executeDelegate, bool onlyDllUpdate)
        {
            WriteLog("EARevitLoaderMain.StartUpdater started", false);

            if (OEMXML == null)
            {
                WriteLog("EARevitLoaderMain.StartUpdater Error: Configuration file is not found", true);
                return;
            }

            try
            {
                // The LCID is stored as DialogLcid before the updater is created because that
                // value is passed to its constructor.
                int lcid = earuTranslations.GetTranslations().GetCurrentLcid();
                earuTranslations.GetTranslations().DialogLcid = lcid;

                if (m_LoadedDynamicClassInstances == null)
                {
                    m_LoadedDynamicClassInstances = new Hashtable();
                }

                if (m_LoadedDynamicClassInstances == null)
                {
                    WriteLog("EARevitLoaderMain.StartUpdater Error1: Instance is not found", true);
                    return;
                }

                object cls;
                string classKey =
                    DynamicClassInstanceKey("EA" + OEMXML.OEMKey.Trim() + "Updater", "EARevitUpdater.earuMain");
                if (m_LoadedDynamicClassInstances.ContainsKey(classKey))
                {
                    cls = m_LoadedDynamicClassInstances[classKey];
                }
                else
                {
                    // GetParent of the assembly path yields the folder holding this loader DLL;
                    // the updater DLL is looked up there.
                    string entryDirectoryFullName = Directory.GetParent(Assembly.GetAssembly(GetType()).Location).FullName;
                    cls = GetExternalObject(entryDirectoryFullName, "EA" + OEMXML.OEMKey.Trim() + "Updater", "EARevitUpdater.earuMain", new object[]{
                    earuTranslations.GetTranslations().DialogLcid});
                }
                if (cls == null)
                {
                    WriteLog("EARevitLoaderMain.StartUpdater Error2: Instance is not found", true);
                    return;
                }
                // The object is cached only after the null check, so a failed creation is not
                // cached and is retried on the next call.
                if (!m_LoadedDynamicClassInstances.ContainsKey(classKey))
                {
                    m_LoadedDynamicClassInstances.Add(classKey, cls);
                }

                string oemKey = OEMXML.OEMKey;
                string oemInstalltype = OEMXML.INSTALLTYPE;
                string revitVersion = application.Application.VersionNumber;
                revitVersion = "2021";
                string currentVersion = "EA2021";

                // The method is found by name at run time; the argument order here must match the
                // updater's InitializeAsynchron parameters, and a mismatch appears only as an
                // exception caught below.
                cls.GetType().InvokeMember("InitializeAsynchron", BindingFlags.InvokeMethod, null, cls,
                    new Object[] {
                        oemKey,
                        oemInstalltype,
                        currentVersion,
                        application,
                        executeDelegate,
                        onlyDllUpdate,
                        revitVersion
                     });

            }
            catch (Exception ex)
            {
                WriteLog(string.Format("EARevitLoaderMain.StartUpdater: Exception: {0} ", ex.Message), true);
            }
        }

        /// <summary>
        /// Walks the references of a newly loaded assembly and loads each one found as a DLL in the
        /// same folder, which recurses through LoadAssembly into their own references. RevitAPI and
        /// RevitAPIUI are skipped because the host already provides them. Missing files are skipped
        /// without logging. When a reference loads, a matching '.XmlSerializers' DLL is also tried
        /// with the reference's version.
        /// </summary>
        private void LoadDependencies(string searchDirectoryFullName, Assembly assembly)
        {

            foreach (AssemblyName assemblyName in assembly.GetReferencedAssemblies())
            {
                if (assemblyName.Name == "RevitAPIUI") continue;
                if (assemblyName.Name == "RevitAPI") continue;

                // Passing the version makes LoadAssembly reuse an assembly already in the
                // AppDomain only when its version equals the referenced one.
                Assembly dependency = LoadAssembly(searchDirectoryFullName, assemblyName.Name, ignoreFileErrors: true, version: assemblyName.Version);
                if (dependency != null)
                    LoadAssembly(searchDirectoryFullName, assemblyName.Name + ".XmlSerializers", ignoreFileErrors: true, version: assemblyName.Version);
            }

        }

        /// <summary>
        /// Resolves a DLL name to an Assembly in a fixed order: the path cache, then file
        /// existence, then assemblies already in the AppDomain with the same simple name, then
        /// Assembly.LoadFrom. It returns null on an empty name, a missing file or a load failure. A
        /// missing file is logged only when ignoreFileErrors is false.
        /// </summary>
        private Assembly LoadAssembly(string searchDirectoryFullName, string dllName, bool ignoreFileErrors = false, Version version = null)
        {
            if (string.IsNullOrEmpty(dllName)) return null;
            var appDomain = AppDomain.CurrentDomain;

            // Folder 'C:\bin\' and name 'Foo' give 'C:\bin\Foo.dll'; trimming the backslashes
            // leaves exactly one separator between the two parts.
            var assemblyPath = searchDirectoryFullName.TrimEnd('\\') + "\\" + dllName.Trim('\\') + ".dll";
            FileInfo assemblyFile = new FileInfo(assemblyPath);

            // A cache hit returns before the existence test, so a cached assembly is returned even
            // if its file was removed later.
            if (m_loadedAssemblies.ContainsKey(assemblyFile.FullName)) return m_loadedAssemblies[assemblyFile.FullName];

            if (!assemblyFile.Exists)
            {
                if (!ignoreFileErrors)
                {
                    WriteLog(string.Format("EARevitLoaderMain.LoadAssembly Error: Dll '{0}' does not exist ", assemblyFile.FullName), false);
                }
                return null;
            }

            string requestedName = Path.GetFileNameWithoutExtension(assemblyFile.Name);

            // An assembly already in the AppDomain is preferred to loading the file again. Names
            // are compared ignoring case, and when a version is given only an exact version match
            // counts. Such a match is returned without being added to the path cache or having its
            // dependencies loaded.
            foreach (Assembly assembly in appDomain.GetAssemblies())
            {
                string name = assembly.GetName().Name;
                if (version != null && version != assembly.GetName().Version) continue;
                if (string.Compare(name, requestedName, ignoreCase: true) == 0)
                    return assembly;
            }


            try
            {
                // The result is cached before its dependencies load, so a reference chain that
                // leads back to this file finds it in the cache instead of loading it again.
                Assembly externalAssembly = Assembly.LoadFrom(assemblyFile.FullName);
                m_loadedAssemblies[assemblyFile.FullName] = externalAssembly;

                LoadDependencies(searchDirectoryFullName, externalAssembly);
                return externalAssembly;
            }
            catch (Exception ex)
            {
                WriteLog(string.Format("EARevitLoaderMain.LoadAssembly: Exception: {0} ", ex.Message), false);
                return null;
            }
        }

        /// <summary>
        /// Loads the DLL and creates the named class with the given constructor arguments. It
        /// returns null on an empty name, a failed load or a failed construction. The resolver
        /// registration happens before the load, so it is in place while the assembly and its
        /// dependencies are loaded.
        /// </summary>
        private object GetExternalObject(string searchDirectoryFullName, string dllName, string className, object[] args)
        {

            WriteLog("EARevitLoaderMain.GetExternalObject started", false);

            if (earlAddPanels.theInstance != null)
            {
                earlAddPanels.theInstance.RegisterAssemblyResolver();
            }

            if (string.IsNullOrEmpty(dllName) || string.IsNullOrEmpty(className))
            {
                return null;
            }

            Assembly externalAssembly = LoadAssembly(searchDirectoryFullName, dllName);
            if (externalAssembly == null) return null;

            try
            {
                // With ignoreCase true the class name matches in any case. If no such type exists,
                // CreateInstance returns null rather than throwing, and callers treat that as a
                // missing instance; a constructor that throws is caught below.
                return externalAssembly.CreateInstance(className, true, BindingFlags.Instance |
                    BindingFlags.Public | BindingFlags.Default | BindingFlags.IgnoreCase | BindingFlags.Static |
                    BindingFlags.CreateInstance, null, args, null, null);
            }
            catch (Exception ex)
            {
                WriteLog(string.Format("EARevitLoaderMain.GetExternalObject: Exception: {0} ", ex.Message), false);
                return null;
            }
            
        }

        /// <summary>
        /// Reports whether any assembly in the current AppDomain has this simple name, compared
        /// ignoring case; versions and load locations are not compared.
        /// </summary>
        public bool InstancesIsLoaded(string dllName)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (string.Compare(assembly.GetName().Name, dllName, ignoreCase: true) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Errors are shown in a dialog because this overload passes showMessage true.
        /// </summary>
        public void ExecuteCommand(string entryDirectoryFullName, string dllName, string className, object[] classArgs, string commandName, object[] commandArgs)
        {
            ExecuteCommand(entryDirectoryFullName, dllName, className, classArgs, commandName, commandArgs, true);
        }

        /// <summary>
        /// Gets or creates the object for dllName and className, using the same key rules as
        /// StartUpdater, and calls its commandName method with commandArgs. classArgs are used only
        /// when the object is first created, so a cached object keeps the state from its earlier
        /// calls. Failures are logged, and they are also shown when showMessage is true.
        /// </summary>
        public void ExecuteCommand(string entryDirectoryFullName, string dllName, string className, object[] classArgs, string commandName, object[] commandArgs, bool showMessage)
        {

            try
            {
                WriteLog("EARevitLoaderMain.ExecuteCommand started", false);

                if (m_LoadedDynamicClassInstances == null)
                {
                    m_LoadedDynamicClassInstances = new Hashtable();
                }

                if (m_LoadedDynamicClassInstances == null)
                {
                    WriteLog("EARevitLoaderMain.ExecuteCommand Error1: Instance is not found", showMessage);
                    return;
                }

                object cls = null;
                string classKey = DynamicClassInstanceKey(dllName, className);
                if (m_LoadedDynamicClassInstances.ContainsKey(classKey))
                {
                    cls = m_LoadedDynamicClassInstances[classKey];
                }
                else
                {
                    cls = GetExternalObject(entryDirectoryFullName, dllName, className, classArgs);
                }
                if (cls == null)
                {
                    WriteLog("EARevitLoaderMain.ExecuteCommand Error2: Instance is not found", showMessage);
                    return;
                }
                if (!m_LoadedDynamicClassInstances.ContainsKey(classKey))
                {
                    m_LoadedDynamicClassInstances.Add(classKey, cls);
                }
                WriteLog(string.Format("{0} started", commandName), false);

                // Exceptions thrown inside the invoked method arrive wrapped, which is why the
                // handler below searches for the innermost exception.
                cls.GetType().InvokeMember(commandName, BindingFlags.InvokeMethod, null, cls, commandArgs);
            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message;
                if (ex.InnerException != null)
                {
                    // For example, an outer exception wrapping an IOException that wraps a third
                    // error gives 'outer message (third message)'; the messages in between are
                    // dropped.
                    Exception innermost = ex.InnerException;
                    while (innermost.InnerException != null)
                    {
                        innermost = innermost.InnerException;
                    }
                    errorMessage = string.Format("{0} ({1})", errorMessage, innermost.Message);
                }

                WriteLog(string.Format("EARevitLoaderMain.ExecuteCommand: instance can not loaded Exception: {0} ", errorMessage), showMessage);
            }
        }

        /// <summary>
        /// Ignores null and writes the object's text to the log. When showMessage is true it then
        /// opens a modal dialog with the log text.
        /// </summary>
        public void WriteLog(object o, bool showMessage)
        {
            if (o == null) return;

            FileHelper.WriteEALog(o.ToString());

            if (showMessage)
                MultilineErrorMessageBox();
        }

        /// <summary>
        /// Shows the text from FileHelper.GetEALogText under a translated caption; the using block
        /// disposes the form once the dialog closes.
        /// </summary>
        private void MultilineErrorMessageBox()
        {
            using (MultilineMessageBox msgBox = new MultilineMessageBox())
            {
                string errorText = FileHelper.GetEALogText();
                string message = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991241", "Error");
                msgBox.SetMessage(message, errorText);
                msgBox.ShowDialog();
            }
        }

    }

    /// <summary>
    /// Holds the OEM configuration read from '&lt;OEMKey&gt;OEM.xml' by XmlSerializer. The names in
    /// the XmlElement attributes are the names in the file, so a property can be renamed without
    /// changing the file format as long as its attribute stays.
    /// </summary>
    [XmlRootAttribute("OEM")]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class earlOEMXml
    {
        [XmlElement("OEMKey")]
        public string OEMKey { get; set; }

        [XmlElement("INSTALLTYPE")]
        public string INSTALLTYPE { get; set; }

        [XmlElement("OEMIMAGE")]
        public string OEMIMAGE { get; set; }

        [XmlElement("OEMBUTTONNAME")]
        public string OEMBUTTONNAME { get; set; }

        [XmlElement("OEMPANELNAME")]
        public string OEMPANELNAME { get; set; }

        [XmlElement("SELECTSERVER")]
        public bool SELECTSERVER { get; set; }

        [XmlElement("INSTALLEAA")]
        public bool INSTALLEAA { get; set; }

        [XmlElement("EASERVERURL")]
        public string EASERVERURL { get; set; }

        [XmlElement("ALSOUSEDEVELOPMENTPACKAGES")]
        public bool ALSOUSEDEVELOPMENTPACKAGES { get; set; }

        /// <summary>
        /// XmlSerializer calls this constructor before filling the properties, so these values
        /// remain wherever the file leaves out an element.
        /// </summary>
        public earlOEMXml()
        {
            OEMKey = null;
            OEMPANELNAME = null;
            OEMBUTTONNAME = null;
            OEMIMAGE = null;
            INSTALLTYPE = null;
            SELECTSERVER = false;
            INSTALLEAA = false;
            ALSOUSEDEVELOPMENTPACKAGES = false;
            EASERVERURL = "updates.example/PackageUpdateProduction";
        }

        /// <summary>
        /// Deserializes the file as UTF-8. On any failure, such as a missing file or malformed XML,
        /// it returns null and puts the exception message in error.
        /// </summary>
        public static earlOEMXml ReadXML(string fileName, out string error)
        {
            error = string.Empty;
            try
            {
                using (StreamReader reader = new StreamReader(fileName, System.Text.Encoding.UTF8))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(earlOEMXml));
                    return (earlOEMXml)serializer.Deserialize(reader);
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Builds the path from the first space-separated word of the name: 'ABC Tools' gives
        /// '&lt;bin&gt;\Xml\ABCOEM.xml', where &lt;bin&gt; comes from
        /// FileHelper.GetBinPathFullName. It uses no instance state. An error from
        /// GetBinPathFullName is passed back in error while the path is still returned. On an
        /// exception the path is empty, and any earlier error text comes before the exception
        /// message.
        /// </summary>
        public string GetFullOEMXMLPath(string name, out string error)
        {
            error = string.Empty;
            try
            {
                string[] nameParts = name.Split(' ');
                string oemKey = nameParts[0];
                string binPathFullName = FileHelper.GetBinPathFullName(out error);
                string oemXmlPath = Path.Combine(binPathFullName, "Xml");
                oemXmlPath = Path.Combine(oemXmlPath, oemKey + "OEM.xml");
                return oemXmlPath;
            }
            catch (Exception ex)
            {
                if (!string.IsNullOrEmpty(error))
                {
                    error = error + " GetFullOEMXMLPath Exception: " + ex.Message;
                }
                else
                {
                    error = ex.Message;
                }
                return "";
            }
        }

        /// <summary>
        /// download lerinin bulunma kontolu. oem downlaod folder dizini guncel olup olmadigini anlamak icin
        /// </summary>
        public bool PackagesExist()
        {
            // Any error text set below is logged by the finally block.
            string error = string.Empty;
            try
            {
                string entryDirectoryFullName = FileHelper.GetBinPathFullName(out error);
                if (!string.IsNullOrEmpty(error))
                {
                    return false;
                }

                // Goes two directory levels above the bin folder: 'C:\P\A\bin' becomes 'C:\P', and
                // the search folder is 'C:\P\EA\Packages\ClientArea\ABC' for OEMKey 'ABC'. A
                // missing folder throws and yields false.
                string fileDirectory = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(entryDirectoryFullName)),
                    @"EA\Packages\ClientArea", OEMKey);
                string[] files = Directory.EnumerateFiles(fileDirectory).ToArray();
                foreach (string filePath in files)
                {
                    // The upper-case comparison makes the match ignore case, so 'x.eacp.zip'
                    // counts.
                    if (filePath.ToUpperInvariant().EndsWith("EACP.ZIP"))
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                error = "Exception: " + ex.Message;
                return false;
            }
            finally
            {
                // The finally block runs on every return path, so both a bin-path error and a
                // caught exception are logged once, through a loader created only to write the
                // log.
                if (!string.IsNullOrEmpty(error))
                {
                    EARevitLoaderMain eaMain = new EARevitLoaderMain();
                    eaMain.WriteLog("earlOEMXml.PackagesExist: " + error, false);
                }
            }//end finally
        }//end
    }


    /// <summary>
    /// Revit external command that decides whether to run the updater first or the document command
    /// at once. Execute stores the command data, message and elements in fields because
    /// ExecuteCommand may be called later, as the updater's callback, and builds its arguments from
    /// them.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    class earlUpdateCommand : IExternalCommand
    {

        /// <summary>
        /// Simple name of the command assembly, used both as the DLL file name and for the
        /// already-loaded check in Execute.
        /// </summary>
        const string ASSEMBLYNAME = "MibeRio.XT.EA.Revit.2021";

        private earlOEMXml mOEMXml;

        private earuOEMSettingsXml m_OEMSettingsXml;
        public earuOEMSettingsXml OEMSettingsXml
        {
            get { return m_OEMSettingsXml; }
            private set { m_OEMSettingsXml = value; }
        }

        public earlOEMXml OEMXML
        {
            get { return mOEMXml; }
            private set { mOEMXml = value; }
        }

        private string mOEMXMLPATH;
        public string OEMXMLPATH
        {
            get { return mOEMXMLPATH; }
            private set { mOEMXMLPATH = value; }
        }

        ExternalCommandData m_CommandData;
        string m_Message;
        ElementSet m_Elements;

        /// <summary>
        /// Returns Failed only when the OEM file cannot be read. The other paths return Succeeded,
        /// including the one that hands work to the updater, whose outcome arrives later through
        /// the delegate.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            m_CommandData = commandData;
            // Only the incoming value is kept; nothing in this class writes back to the ref
            // message parameter.
            m_Message = message;
            m_Elements = elements;

            if (!InitializeOEMXML(commandData))
            {
                return Result.Failed;
            }

            InitializeOEMSettingsXML(OEMXML.OEMKey);

            string revitVersion = commandData.Application.Application.VersionNumber;

            EARevitLoaderMain mainRevitLoader = new EARevitLoaderMain(OEMXML);

            // The check works in minutes: with LastUpdate at 10:00 and a period of 10080, the
            // updater is due from 10:00 seven days later. A missing or unparsable date becomes
            // DateTime.MinValue, so the updater is due at once. If the command assembly is already
            // loaded, the updater is skipped and the command runs directly.
            if (DateTime.Now > OEMSettingsXml.LastUpdate.AddMinutes(OEMSettingsXml.LastUpdatePeriode)
                || OEMXML.PackagesExist() == false)
            {
                if (mainRevitLoader.InstancesIsLoaded(ASSEMBLYNAME) == false)
                {
                    // The delegate wraps this object's ExecuteCommand so the updater can report
                    // result and isUpdated; the command itself is not run on this path.
                    mainRevitLoader.StartUpdater(commandData.Application, new ExecuteBimCommandDelegate(ExecuteCommand), false);
                    return Result.Succeeded;
                }
            }

            // Passing isUpdated false leaves the stored last-update time unchanged.
            ExecuteCommand(result: true, isUpdated: false);

            return Result.Succeeded;
       }

        /// <summary>
        /// Starts from default settings and replaces them with the file contents when the file
        /// exists. A path error is only logged. On a read failure ReadXML returns a new default
        /// object, so the defaults remain.
        /// </summary>
        private void InitializeOEMSettingsXML(string oemKey)
        {
            OEMSettingsXml = new earuOEMSettingsXml();
            string error;

            string settingsFullfileName = OEMSettingsXml.GetOEMSettingsFullFileName(oemKey, out error);
            if (!string.IsNullOrEmpty(error))
            {
                WriteLog("earlUpdateCommand.InitializeOEMSettingsXML GetOEMSettingsFullFileName Error:" + error, showMessage: false);
            }

            if (File.Exists(settingsFullfileName))
            {
                OEMSettingsXml = earuOEMSettingsXml.ReadXML(settingsFullfileName, out error);
                if (!string.IsNullOrEmpty(error))
                {
                    WriteLog("earlUpdateCommand.InitializeOEMSettingsXML ReadXML Error:" + error, showMessage: false);
                }
            }//end if
        }

        /// <summary>
        /// Records the current time as the last update and saves the settings to the OEM settings
        /// file. The settings are reloaded from disk first so the save starts from the current file
        /// contents. A period of exactly 1440 minutes is raised to 10080 before writing; other
        /// periods are written unchanged.
        /// </summary>
        private void ChangeLastUpdate()
        {
            try
            {
                if (OEMXML == null)
                {
                    WriteLog("earlUpdateCommand.ChangeLastUpdate Error: OEMXML is null", true);
                    return;
                }
                InitializeOEMSettingsXML(OEMXML.OEMKey);

                if (OEMSettingsXml == null)
                {
                    WriteLog("earlUpdateCommand.ChangeLastUpdate Error: OEMSettingsXml is null", true);
                    return;
                }

                // DateTime.Now.ToString uses the current culture, and LastUpdate parses the text
                // back with DateTime.TryParse under the current culture.
                m_OEMSettingsXml.OEMLASTUPDATE = DateTime.Now.ToString();
                if (m_OEMSettingsXml.LastUpdatePeriode == 1440)
                {
                    m_OEMSettingsXml.OEMLASTUPDATEPERIODE = "10080"; //günde 1 ve hala belli sayıda notifiaction gelebiliyor
                }
                string error;
                string outputFileName = OEMSettingsXml.GetOEMSettingsFullFileName(OEMXML.OEMKey, out error);
                if (!string.IsNullOrEmpty(error))
                {
                    WriteLog("earlUpdateCommand.ChangeLastUpdate GetOEMSettingsFullFileName Error:" + error, showMessage: false);
                }
                m_OEMSettingsXml.WriteXML(outputFileName, out error);
                if (!string.IsNullOrEmpty(error))
                {
                    WriteLog("earlUpdateCommand.ChangeLastUpdate WriteXML Error:" + error, showMessage: false);
                }
            }
            catch (Exception ex)
            {
                WriteLog("earlUpdateCommand.ChangeLastUpdate Exception:" + ex.Message, true);
            }//end catch
        }

        /// <summary>
        /// Reads the OEM file found from the add-in name into OEMXML. When the file is missing or
        /// unreadable it shows an error and returns false, so Execute stops before OEMXML is used.
        /// </summary>
        private bool InitializeOEMXML(ExternalCommandData commandData)
        {
            OEMXML = new earlOEMXml();

            string error;
            OEMXMLPATH = OEMXML.GetFullOEMXMLPath(commandData.Application.ActiveAddInId.GetAddInName(), out error);
            if (!string.IsNullOrEmpty(error))
            {
                WriteLog("earlUpdateCommand.InitializeOEMXML GetFullOEMXMLPath Error:" + error, showMessage: false);
            }
            if (File.Exists(OEMXMLPATH))
            {
                OEMXML = earlOEMXml.ReadXML(OEMXMLPATH, out error);
                if (!string.IsNullOrEmpty(error))
                {
                    WriteLog("earlUpdateCommand.InitializeOEMXML ReadXML Error:" + error, showMessage: false);
                }
                if (OEMXML == null)
                {
                    WriteLog("earlUpdateCommand.InitializeOEMXML Error: OEMXMLis null", true);
                    return false;
                }
            }
            else
            {
                WriteLog("earlUpdateCommand.InitializeOEMXML Error: OEMXml is not exists", true);
                return false;
            }


            return true;
        }

        /// <summary>
        /// Serves both as the updater's callback and as the direct path. When result is false it
        /// stops with a shown error. When isUpdated is true it first stores the update time. It
        /// then calls the document command's EaExecute with the stored command data, message and
        /// elements. The loader here has no OEM configuration and a fresh instance cache on each
        /// call.
        /// </summary>
        public void ExecuteCommand(bool result, bool isUpdated)
        {
            WriteLog("earlUpdateCommand.ExecuteCommand started", false);

            if (!result)
            {
                WriteLog("earlUpdateCommand.ExecuteCommand Error: result is false", true);
                return;
            }

            if (isUpdated)
            {
                ChangeLastUpdate();
            }

            string error;
            string entryDirectoryFullName = FileHelper.GetBinPathFullName(out error);
            if (!string.IsNullOrEmpty(error))
            {
                WriteLog("earlUpdateCommand.ExecuteCommand GetBinPathFullName Error:" + error, showMessage: false);
            }

            EARevitLoaderMain mainRevitLoader = new EARevitLoaderMain();
            string className = "MibeRio.XT.EA.Revit.EaxDocumentUpdateAll";
            // The order of these three values must match the parameters of EaExecute, which is
            // found by name at run time. No constructor arguments are passed, so the class is
            // created through its parameterless constructor.
            object[] commandArgs = { m_CommandData, m_Message, m_Elements };
            mainRevitLoader.ExecuteCommand(entryDirectoryFullName, ASSEMBLYNAME, className, null, "EaExecute", commandArgs);
        }

        /// <summary>
        /// Ignores empty text and writes the rest through a new loader, since WriteLog uses no
        /// loader state.
        /// </summary>
        private void WriteLog(string error, bool showMessage)
        {
            if (string.IsNullOrEmpty(error)) return;
            EARevitLoaderMain eaMain = new EARevitLoaderMain();
            eaMain.WriteLog(error, showMessage);
        }

        /// <summary>
        /// Signature the updater calls back with; it matches ExecuteCommand(bool, bool).
        /// </summary>
        public delegate void ExecuteBimCommandDelegate(bool result, bool isUpdated);
    }

    /// <summary>
    /// Per-OEM settings saved to '&lt;OEMKey&gt;OEMSettings.xml'. The last-update time and the
    /// period are stored as strings and read through LastUpdate and LastUpdatePeriode, which fall
    /// back to DateTime.MinValue and 10080 minutes when the text does not parse.
    /// </summary>
    [XmlRootAttribute("OEMSETTINGS")]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class earuOEMSettingsXml
    {
        [XmlElement("OEMLASTUPDATE", IsNullable = true)]
        public string OEMLASTUPDATE { get; set; }

        [XmlElement("OEMLASTUPDATEPERIODE")]
        public string OEMLASTUPDATEPERIODE { get; set; }

        [XmlElement("NEWRELEASE")]
        public int NEWRELEASE { get; set; }

        /// <summary>
        /// Defaults used for a new file and for any element the file leaves out. EARProjectCreated,
        /// EARDrawingRefreshed, ProxyPort and the string properties not set here start at 0 or
        /// null.
        /// </summary>
        public earuOEMSettingsXml()
        {
            OEMLASTUPDATE = null;
            ACCEPT = false;
            OEMOPTIONFLAGS = 0;
            OEMLASTUPDATEPERIODE = "10080";
            NEWRELEASE = 0;
        }

        [XmlElement("OEMOPTIONFLAGS")]
        public int OEMOPTIONFLAGS { get; set; }

        [XmlElement("ACCEPT")]
        public bool ACCEPT { get; set; }

        [XmlElement("EARProjectCreated")]
        public int EARProjectCreated { get; set; }

        [XmlElement("EARDrawingRefreshed")]
        public int EARDrawingRefreshed { get; set; }

        [XmlElement("LastUpdatedVersion")]
        public string LastUpdatedVersion { get; set; }

        [XmlElement("ProxyAddress")]
        public string ProxyAddress { get; set; }

        [XmlElement("ProxyPort")]
        public int ProxyPort { get; set; }

        [XmlElement("ProxyUserName")]
        public string ProxyUserName { get; set; }

        [XmlElement("ProxyPassword")]
        public string ProxyPassword { get; set; }

        [XmlElement("AlreadyInstalledIDs")]
        public string AlreadyInstalledIDs { get; set; }

        // this property is marked with XmlIgnore to prevent 
        // this property from being serialized into XML
        [XmlIgnore]
        public DateTime LastUpdate
        {
            get
            {
                DateTime lastUpdate;

                // Text that does not parse, null included, gives DateTime.MinValue, which makes
                // the update check in Execute due at once.
                if (DateTime.TryParse(OEMLASTUPDATE, out lastUpdate))
                {
                    return lastUpdate;
                }
                else
                {
                    return DateTime.MinValue;
                }
            }
        }

        [XmlIgnore]
        public long LastUpdatePeriode
        {
            get
            {
                long lastUpdateInMin;
                // For example, '1440' gives 1440, while an empty string, null or 'week' gives
                // 10080.
                if (long.TryParse(OEMLASTUPDATEPERIODE, out lastUpdateInMin))
                {
                    return lastUpdateInMin;
                }
                else
                {
                    return 10080; // bir haftada 1 kereye kadar update olsun
                }
            }
        }

        /// <summary>
        /// Unlike earlOEMXml.ReadXML, a failure here returns a new default object instead of null,
        /// with the exception message in error, so callers must check error to detect failure.
        /// </summary>
        public static earuOEMSettingsXml ReadXML(string fileName, out string error)
        {
            error = string.Empty;

            try
            {
                using (StreamReader reader = new StreamReader(fileName, System.Text.Encoding.UTF8))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(earuOEMSettingsXml));
                    return (earuOEMSettingsXml)serializer.Deserialize(reader);
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return new earuOEMSettingsXml();
            }
        }

        /// <summary>
        /// Clears only the read-only bit and keeps the other attributes so the following overwrite
        /// is not refused. It returns false with the message when the attributes cannot be read or
        /// set, for instance when the file is gone.
        /// </summary>
        private bool RemoveReadOnly(string fileName, out string error)
        {
            error = string.Empty;

            try
            {
                // Remove 'ReadOnly' attribute 
                FileAttributes fileAttributes = File.GetAttributes(fileName);
                // Mask the Read Only bit.
                if ((fileAttributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    fileAttributes = fileAttributes & ~FileAttributes.ReadOnly;
                    // Update the file attributes.
                    File.SetAttributes(fileName, fileAttributes);
                }
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Overwrites the file with this object and reads it back to confirm it parses. If the
        /// read-back fails and the earlier contents had parsed, those contents are written again by
        /// a recursive call and false is returned. The error returned is the write error if writing
        /// failed, otherwise the read-back error. An existing file is made writable first; if that
        /// fails, nothing is written.
        /// </summary>
        public bool WriteXML(string fileName, out string error)
        {
            error = string.Empty;

            //First operation could be error when 2 process writes to same file..
            earuOEMSettingsXml prevObject = null;
            if (File.Exists(fileName))
            {
                // The existing contents are read before overwriting so they can be written back if
                // the new file cannot be read; contents that do not read cleanly are not kept.
                prevObject = ReadXML(fileName, out error);
                // ReadXML returns a default object on failure, so the error text, not the return
                // value, shows whether prevObject holds real contents.
                if (!string.IsNullOrEmpty(error))
                {
                    prevObject = null;
                }
                // RemoveReadOnly resets error, so a read error from the line above is not returned
                // when this step succeeds.
                if (RemoveReadOnly(fileName, out error) == false)
                {
                    return false;
                }
            }

            bool returnValue;
            try
            {
                string folderName = Path.GetDirectoryName(fileName);
                // Creates the Xml folder on the first save so the StreamWriter does not fail on a
                // missing directory.
                if (!Directory.Exists(folderName))
                {
                    Directory.CreateDirectory(folderName);
                }

                using (StreamWriter writer = new StreamWriter(fileName, false, System.Text.Encoding.UTF8))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(earuOEMSettingsXml));
                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                    // Mapping the empty prefix to the empty namespace keeps the serializer from
                    // adding the default xsi and xsd declarations to the root element.
                    ns.Add("", "");
                    serializer.Serialize(writer, this, ns);
                }
                returnValue = true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                returnValue = false;
            }

            //Second operation could be an error when 2 process writes to same file..
            string readError;
            // The object returned by the read-back is discarded; only its error text is used.
            ReadXML(fileName, out readError);
            if (string.IsNullOrEmpty(readError))
                return returnValue;

            // The new file does not read back: the write error, or else the read error, is given,
            // and the previous settings are written again.
            if (returnValue)
            {
                error = readError;
            }
            if (prevObject != null)
            {
                // The restore call goes through the same read-only and read-back steps; its own
                // error is not passed to this caller.
                prevObject.WriteXML(fileName, out readError);
            }

            return false;
        }

        /// <summary>
        /// Returns '&lt;bin&gt;\Xml\&lt;oemKey&gt;OEMSettings.xml', so oemKey 'ABC' gives
        /// 'ABCOEMSettings.xml'. An error from GetBinPathFullName comes back in error alongside the
        /// path, and an exception gives an empty name.
        /// </summary>
        public string GetOEMSettingsFullFileName(string oemKey, out string error)
        {
            error = string.Empty;
            string fileName;
            try
            {
                fileName = FileHelper.GetBinPathFullName(out error);
                fileName = Path.Combine(fileName, "Xml");
                fileName = Path.Combine(fileName, oemKey + "OEMSettings.xml");
            }
            catch (Exception ex)
            {
                fileName = string.Empty;
                error = ex.Message;
            }
            return fileName;
        }
    }
}
