/*
 * Works out where the updater keeps its files and writes a daily log file. Every folder path
 * starts from a bin folder. When a marker file is found in a folder above the assembly folder, the
 * bin folder is the assembly folder's sibling. Otherwise it sits under the common application data
 * folder, in a subfolder named from the assembly's major version plus 2000. The image, resource,
 * client package and settings paths are derived from that bin path. The static constructor points
 * SpecialFolderCache's root at the bin folder's parent, which decides whether "User" and
 * "AllUsers" folders there replace the system special folders. Many methods catch their exceptions
 * and answer with an empty string, false or a default instead of throwing.
 */
using System;
using System.CodeDom.Compiler;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

namespace EAUpdater.Core
{
    public static class FileHelper
    {
        #region SpecialFolderCache
        //! for cached SpecialFolderPath
        public class SpecialFolderCache
        {
            /// <summary>
            /// Shared by every SpecialFolderCache instance. While it is empty, each cache built
            /// reports false. It is joined to the relative path by plain concatenation, so it must
            /// already end with a backslash, as SlashedPath provides.
            /// </summary>
            static string _m_RootPath = ""; // read only via .RootPath //

            // SHOW     RootPath //
            public static string RootPath
            {
                get { return _m_RootPath; }
                set { _m_RootPath = value; }
            }
            //! test if directory exists and return fullPath
            static bool TestSpecialFolderPathLocal(out string pathAbsolute, string pathRelative)
            {
                if (RootPath.Length <= 0) // If root is not valid 
                {
                    pathAbsolute = "";
                    return false;
                }
                pathAbsolute = RootPath + pathRelative;
                return System.IO.Directory.Exists(pathAbsolute); // file exists? 
            }
            /// <summary>
            /// Reports the result computed once in the constructor, so later changes to RootPath or
            /// to the disk don't affect an existing instance. pathAbsolute is filled even when this
            /// returns false: it is empty if the root was empty, otherwise it holds the folder that
            /// was missing.
            /// </summary>
            public bool Use(out string pathAbsolute)
            {
                pathAbsolute = m_PrivatePath; // SHOW RESULT //
                return m_UsePrivate;
            }
            public SpecialFolderCache(string pathRelative)
            {
                m_UsePrivate = TestSpecialFolderPathLocal(out m_PrivatePath, pathRelative);
            }
            bool m_UsePrivate;
            string m_PrivatePath;
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Runs before FileHelper is first used. Through SlashedPath it calls GetBinPathFullName,
        /// IsAppStore and GetVersionDirectoryName, so the two folder caches are decided here once
        /// per process.
        /// </summary>
        static FileHelper()
        {
            SpecialFolderCache.RootPath = SlashedPath;
            m_UserCache = new SpecialFolderCache("User");
            m_AllUsersCache = new SpecialFolderCache("AllUsers");
        }
        #endregion

        #region Skallierung
        /// <summary>
        /// Multiplies each side by its factor and truncates toward zero. For example, 100x50 with
        /// factors 1.25x1.5 gives 125x75, and a width of 101 gives 126.25, stored as 126.
        /// </summary>
        public static Size GetScaleSize(Size oldSize, SizeF autoScaleDimensions)
        {
            return new System.Drawing.Size((int)(oldSize.Width * autoScaleDimensions.Width), (int)(oldSize.Height * autoScaleDimensions.Height));
        }
        #endregion

        #region ValidPath
        /// <summary>
        /// True only for a non-empty path that names an existing directory. A path to a file
        /// returns false, and any exception also gives false.
        /// </summary>
        public static bool IsPathValid (string path)
        {
            try
            {
                if (string.IsNullOrEmpty(path))
                {
                    return false;
                }
                if (!Directory.Exists(path))
                {
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region public bool IsAppStore
        /// <summary>
        /// ueberpuefen, ob die Installation im Appstore stattgefunden hat
        /// </summary>
        /// <returns></returns>
        public static bool IsAppStore()
        {
            try
            {
                // Takes the folder that holds the assembly and starts the marker search at its
                // parent, so the assembly folder itself is never checked. Any exception counts as
                // no marker.
                var assemblyDir = new DirectoryInfo(Directory.GetParent(typeof(FileHelper).Assembly.Location).FullName + "\\"); 
                return ParentIsApp(assemblyDir.Parent);
            }
            catch (Exception)
            {
            }
            return false;
        }
        #endregion

        #region private bool ParentIsApp
        /// <summary>
        /// Checks each level for the marker file, moving up one folder per recursive call. It stops
        /// at the first hit, or when Parent is null above the root. For an assembly in C:\A\B\bin
        /// it checks C:\A\B, then C:\A, then C:\.
        /// </summary>
        private static bool ParentIsApp (DirectoryInfo directoryInfo)
        {
            if (directoryInfo == null)
            {
                return false;
            }
            
            var checkFile = Path.Combine(directoryInfo.FullName, "DPXTEA_MibeRio_EAAppStore.txt");
            if (File.Exists(checkFile))
            {
                return true;
            }
            return ParentIsApp(directoryInfo.Parent);
        }
        #endregion

        #region GetLogPathFullName
        /// <summary>
        /// Log file input 
        /// </summary>
        /// <returns></returns>
        private static string GetLogPathFullName ()
        {
            try
            {
                string path;
                if (IsAppStore())
                {
                    // With the marker found, the log folder is the assembly folder's sibling
                    // "Log". For example, an assembly in C:\A\App gives C:\A\Log.
                    path = Path.GetFullPath(Path.Combine(Directory.GetParent(typeof(FileHelper).Assembly.Location).FullName + "\\", "..\\Log"));
                }
                else
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "MibeRio\\" + GetVersionDirectoryName() + "\\Elevatorarchitect\\Log");
                }
                // The folder is created on demand. On any failure the method returns empty, and
                // GetEALogFileFullName then yields a bare file name, which resolves against the
                // current directory.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
            catch (System.Exception)
            {
                return string.Empty;
            }
        }
        #endregion

        #region public GetEALogFileFullName
        public static string GetEALogFileFullName()
        {
            var path = GetLogPathFullName();
            // One file per calendar day: the four-digit year, then month and day padded to two
            // digits, so month 3 and day 7 become "03" and "07". Every write on the same day
            // appends to the same file.
            var uniqueFileName = string.Format("EA_{0}{1}{2}.log", System.DateTime.Now.Year.ToString(), System.DateTime.Now.Month.ToString("00"), System.DateTime.Now.Day.ToString("00"));
            var countedPath = Path.Combine(path, uniqueFileName);
            return countedPath;
        }
        #endregion

        #region GetEALogText
        /// <summary>
        /// GetEALogText
        /// </summary>
        /// <returns></returns>
        public static string GetEALogText ()
        {
            var EAlogContents = string.Empty;

            string EALogFileName = GetEALogFileFullName();

            StreamReader streamReader = null;
            try
            {
                // OpenOrCreate with ReadWrite means that reading the log creates an empty file for
                // today when none exists. The reader then returns an empty string.
                streamReader = new StreamReader(new FileStream(EALogFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite));
                streamReader.BaseStream.Seek(0, SeekOrigin.Begin);
                EAlogContents = streamReader.ReadToEnd();
            }
            catch (Exception)
            {
                if (streamReader != null)
                {
                    EAlogContents = streamReader.ReadToEnd();
                }
                return EAlogContents;
            }
            finally
            {
                // Closing the reader also closes the FileStream it wraps, so no file handle stays
                // open after the read.
                if (streamReader != null)
                {
                    streamReader.Close();
                }
            }
            return EAlogContents;
        }
        #endregion

        #region WriteEALog
        /// <summary>
        /// WriteEALog platzierung ist nicht mehr im Debuginfo - directory, sondern im Log - Directory - Ablageort des EA - Dokks
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static void WriteEALog (string input)
        {
            // Null or empty input writes nothing, not even the timestamp.
            if (string.IsNullOrEmpty(input))
            {
                return;
            }
            WriteLog(GetEALogFileFullName(), input);
        }
        #endregion

        #region public void WriteLog
        public static void WriteLog(string fullName, string input)
        {
            StreamWriter streamWriter = null;
            try
            {
                streamWriter = new StreamWriter(new FileStream(fullName, FileMode.OpenOrCreate, FileAccess.ReadWrite));
                // OpenOrCreate starts at offset 0. Without this Seek, the new line would overwrite
                // the start of an existing log instead of being appended.
                streamWriter.BaseStream.Seek(0, SeekOrigin.End);
                // Each line is the short date, a dash, the long time and the text, all in the
                // current culture's formats.
                streamWriter.WriteLine("{0}-{1} {2}", DateTime.Now.ToShortDateString(), DateTime.Now.ToLongTimeString(), input);
                streamWriter.Flush();
                return;
            }
            catch (Exception exception)
            {
                if (streamWriter != null)
                {
                    streamWriter.WriteLine("WriteLog: " + exception.Message);
                }
                return;
            }
            finally
            {
                if (streamWriter != null)
                {
                    // Close flushes what the failed write left in the buffer, and so fails the same
                    // way; the log entry is lost then, but the caller goes on.
                    try
                    {
                        streamWriter.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        #endregion

        #region DeleteFiles
        //! This will delete old temp files (only load saveguard).
        public static void DeleteFiles(string workingPath, string fileType, string filePrefix, int days)
        {
            try
            {
                if (fileType == null || fileType == string.Empty)
                {
                    return;
                }
                if (!IsPathValid(workingPath))
                {
                    return;
                }

                DirectoryInfo dirInfo = new DirectoryInfo(workingPath);
                // For example, prefix "tmp" and type "log" give the pattern "tmp*.log". A null
                // prefix concatenates as empty, giving "*.log".
                FileInfo[] fileInfos = dirInfo.GetFiles(filePrefix + "*." + fileType);

                foreach (var fileInfo in fileInfos)
                {
                    try
                    {
                        if (!fileInfo.Exists)
                        {
                            continue;
                        }
                        // Age is measured in UTC, so a local clock change between writes doesn't
                        // shift it.
                        TimeSpan span = DateTime.UtcNow - fileInfo.LastWriteTimeUtc;
                        bool bDelete = false;
                        // Negative days select files whose write time lies at least that many days
                        // in the future. For example, -1 deletes a file stamped one day or more
                        // ahead.
                        if (days < 0)
                        {
                            bDelete = span.TotalDays <= days;
                        }
                        else
                        {
                            // For example, days 7 deletes a file last written 7.5 days ago and
                            // keeps one written 6 days ago. Days 0 deletes every matching file
                            // that isn't stamped in the future.
                            bDelete = span.TotalDays >= days;
                        }

                        if (bDelete)
                        {
                            fileInfo.Delete();
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
            catch
            {
                // ignored
            }
        }
        #endregion
        
        #region GetBinPathFullName
        ///<summary>Gets the Path for the Parent of all bin  Directory</summary>
        public static string GetBinPathFullName(out string error)
        {
            error = string.Empty;
            try
            {
                string path;
                if (IsAppStore())
                {
                    path = Directory.GetParent(typeof(FileHelper).Assembly.Location).FullName + "\\";
                    // For example, an assembly in C:\A\App gives "C:\A\App\" combined with
                    // "..\bin\", which is C:\A\bin\. This branch keeps a trailing backslash, while
                    // the one below has none.
                    path = Path.GetFullPath(Path.Combine(path, "..\\bin\\"));
                }
                else
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "MibeRio\\" + GetVersionDirectoryName() + "\\Elevatorarchitect\\bin");
                }
                return path;
            }
            catch (System.Exception ex)
            {
                error = ex.Message;
                return string.Empty;
            }
        }
        #endregion
                
        #region GetImagePathFullName
        /// <summary>
        /// GetImagePathFullName
        /// </summary>
        /// <param name="error"></param>
        /// <returns></returns>
        public static string GetImagePathFullName(out string error)
        {
            error = string.Empty;
            try
            {
                // An error from GetBinPathFullName passes through unchanged, but an exception
                // thrown here leaves error empty. Bin path C:\A\bin resolves to
                // C:\A\EA\Images\OEM.
                var binPathFullName = GetBinPathFullName(out error);
                if (string.IsNullOrEmpty(binPathFullName))
                {
                    return string.Empty;
                }
                return Path.GetFullPath(Path.Combine(binPathFullName, "..\\EA\\Images\\OEM"));
            }
            catch (System.Exception)
            {
                return string.Empty;
            }
        }
        #endregion
                       
        #region GetResourcePathFullName
        /// <summary>
        /// GetResourcePathFullName
        /// </summary>
        /// <param name="error"></param>
        /// <returns></returns>
        public static string GetResourcePathFullName(out string error)
        {
            error = string.Empty;
            try
            {
                var binPathFullName = GetBinPathFullName(out error);
                if (string.IsNullOrEmpty(binPathFullName))
                {
                    return string.Empty;
                }
                // Bin path C:\A\bin resolves to C:\A\Resources\, and the trailing backslash is
                // kept.
                return Path.GetFullPath(Path.Combine(binPathFullName, "..\\Resources\\"));
            }
            catch (System.Exception)
            {
                return string.Empty;
            }
        }
        #endregion

        #region GetClientPackagesPath
        ///<summary>Gets the fully Qualified Name for package Clientarea</summary>
        public static string GetClientPackagesPath(out string error)
        {
            error = string.Empty;
            try
            {
                var binPath = GetBinPathFullName(out error);
                if (string.IsNullOrEmpty(binPath))
                {
                    return string.Empty;
                }
                // Bin path C:\A\bin resolves to C:\A\EA\Packages\ClientArea.
                return Path.GetFullPath(Path.Combine(binPath, "..\\EA\\Packages\\ClientArea"));
            }
            catch (System.Exception)
            {
                return string.Empty;
            }
        }
        #endregion
        
        #region GetEntryAssemblyVersion
        /// <summary>
        /// Reads the version from the manifest of the assembly file on disk at its Location, not
        /// from the loaded assembly. Any failure or missing value gives 0.0.
        /// </summary>
        private static Version GetEntryAssemblyVersion()
        {
            try
            {
                Assembly assembly = Assembly.GetAssembly(typeof(FileHelper));
                if (assembly == null)
                {
                    return new Version(0, 0);
                }
                var assemblyName = AssemblyName.GetAssemblyName(assembly.Location);
                if (assemblyName == null)
                {
                    return new Version(0, 0);
                }

                Version version = assemblyName.Version;
                if (version == null)
                {
                    return new Version(0, 0);
                }
                return version;
            }
            catch
            {
                // ignored
            }
            return new Version(0,0);
        }
        #endregion        
                        
        #region public static string DefaultFilenameUserSpecific
        public static string DefaultFilenameUserSpecific
        {
            // Recomputed on each read. As a side effect it creates the dcc folder, but it never
            // checks whether the settings file itself exists. Any failure returns an empty string.
            get
            {
                var settingsFilePath = string.Empty;
                try
                {
                    // Reassigning RootPath affects only caches built afterwards. m_UserCache and
                    // m_AllUsersCache keep what the static constructor found.
                    SpecialFolderCache.RootPath = SlashedPath; // <- ApplyPath of Bin! 
                    // This resolves to the "User" folder beside bin when that folder existed at
                    // startup. Otherwise it is the system local application data folder.
                    var settingsDirectory = System.IO.Path.Combine(DPGetSpecialFolderPath(Environment.SpecialFolder.LocalApplicationData),
                        "MibeRio\\" + GetVersionDirectoryName() + "\\dcc");
                    if (!Directory.Exists(settingsDirectory)) // wenn unter localApplicationData des aktuellen Users kein ... Directory  (im aktuellen Benutzer) existiert wird  ein neues Directory ... erzeugt
                    {
                        Directory.CreateDirectory(settingsDirectory); // anlegen                               
                    }
                    settingsFilePath = settingsDirectory + "\\Settings.dcc.xml"; // aktueller pfad des aktuellen Directories durch anhaengen des Filenames                                                                                                 
                }
                catch
                {
                    return string.Empty;
                }
                return settingsFilePath; // Rückgabe des Pfads 
            }
        }
        #endregion
                                
        #region public static string EADefaultFilenameUserSpecific
        public static string EADefaultFilenameUserSpecific
        {
            // Built the same way as DefaultFilenameUserSpecific, but names EASettings.dcc.xml in
            // the same folder.
            get
            {
                var settingsFilePath = string.Empty;
                try
                {
                    SpecialFolderCache.RootPath = SlashedPath; // <- ApplyPath of Bin! 
                    var settingsDirectory = System.IO.Path.Combine(DPGetSpecialFolderPath(Environment.SpecialFolder.LocalApplicationData),
                        "MibeRio\\" + GetVersionDirectoryName() + "\\dcc");
                    if (!System.IO.Directory.Exists(settingsDirectory)) // wenn unter localApplicationData des aktuellen Users kein ... Directory  (im aktuellen Benutzer) existiert wird  ein neues Directory ... erzeugt
                    {
                        Directory.CreateDirectory(settingsDirectory); // anlegen                               
                    }
                    settingsFilePath = settingsDirectory + "\\EASettings.dcc.xml"; // aktueller pfad des aktuellen Directories durch anhaengen des Filenames                                                                                                 
                }
                catch
                {
                    return string.Empty;
                }
                return settingsFilePath; // Rückgabe des Pfads 
            }
        }
        #endregion
                               
        #region private static string SlashedBinPath
        private static string SlashedBinPath
        {
            get
            {
                var error = string.Empty;
                try
                {
                    var path = GetBinPathFullName(out error); // call internal helper fuction                     
                    if (string.IsNullOrEmpty(path))
                    {
                        return string.Empty;
                    }
                    // Only the common application data branch of GetBinPathFullName lacks the
                    // trailing backslash. For example, "...\bin" becomes "...\bin\".
                    if (!path.EndsWith("\\"))
                    {
                        path += "\\"; // add a backslash
                    }
                    return path;
                }
                catch
                {
                    return string.Empty;
                }
            }
        }
        #endregion
                               
        #region private static string SlashedPath
        private static string SlashedPath
        {
            get
            {
                try
                {
                    var path = SlashedBinPath;
                    if (string.IsNullOrEmpty(path))
                    {
                        return path;
                    }
                    // Both bin path branches end in a folder named bin plus a backslash, so
                    // dropping four characters leaves the parent. For example, "C:\A\bin\" becomes
                    // "C:\A\". A path shorter than four characters throws and yields an empty
                    // string.
                    path = path.Substring(0, path.Length - 4); // remove bin
                    if (!path.EndsWith("\\"))
                    {
                        path += "\\"; // add a backslash
                    }
                    return path;
                }
                catch
                {
                    return string.Empty;
                }
            }
        }
        #endregion
                                       
        #region public static string DPGetSpecialFolderPath(Environment.SpecialFolder folder)
        /// <summary>
        /// Only LocalApplicationData and CommonApplicationData can be redirected, to "User" and
        /// "AllUsers" beside bin if those folders existed when the caches were built. A redirected
        /// path has no trailing backslash.
        /// </summary>
        public static string DPGetSpecialFolderPath(Environment.SpecialFolder folder)
        {
            bool bResult = false;
            string path = "";

            switch (folder)
            {
                case Environment.SpecialFolder.LocalApplicationData:
                    bResult = m_UserCache.Use(out path);
                    break;
                case Environment.SpecialFolder.CommonApplicationData:
                    bResult = m_AllUsersCache.Use(out path);
                    break;
                default:
                    break;
            }
            if (bResult)
            {
                return path;
            }
            // Any other folder, and either of the two without a redirect, gets the system path.
            return Environment.GetFolderPath(folder);
        }
        #endregion
                                       
        #region public static string GetVersionDirectoryName()
        /// <summary>
        /// Cache for the version folder name. Null, empty and whitespace all mean not yet computed,
        /// which is why the catch below resets it to empty.
        /// </summary>
        private static string m_VersionDirectoryName;
        public static string GetVersionDirectoryName()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(m_VersionDirectoryName))
                {
                    AssemblyName assemblyName = typeof(FileHelper).Assembly.GetName();
                    if (assemblyName == null)
                    {
                        return null;
                    }
                    // The major version is offset by 2000, so major 21 becomes "2021". The result
                    // is cached for later calls.
                    int version = assemblyName.Version.Major + 2000;
                    m_VersionDirectoryName = version.ToString();
                }
                return m_VersionDirectoryName;
            }
            catch (Exception ex)
            {
                m_VersionDirectoryName = "";
                WriteEALog("GetVersionDirectoryName: " + ex.Message); // for visualizing Errors: WriteEALog
            }
            // The fallback is not cached, so the next call tries the assembly version again.
            return "2020"; // wegen gemeldetem Exceptions und Versionsnummernberechnung Verschiebung um 2000 --> Minutest Version oder Standart 2020
        }
        #endregion

        /// <summary>
        /// Both caches are assigned only in the static constructor.
        /// </summary>
        private static SpecialFolderCache m_UserCache;
        private static SpecialFolderCache m_AllUsersCache;
    }
}
