/*
 * Stores fixed UI strings for several languages and returns the one that matches a message key and
 * a locale identifier (LCID). If either the LCID or the key is unknown, it returns the caller's
 * own text instead. The constructor builds every language table up front through
 * InitializeTranslations. Each table maps GUID-style key strings to text and is filed under an
 * integer LCID, so later lookups only read dictionaries. The GetMessage overload without an LCID
 * uses DialogLcid, which starts at 1033 and is re-resolved through GetCurrentLcid only if a caller
 * sets it to zero. GetTranslations hands out one shared instance created on first call, so its
 * callers share the tables and the DialogLcid setting.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
namespace EAUpdater.Core
{
    /// <summary>
    /// The class has no base type. All of its state lives in the three fields below, and only
    /// methods called from the constructor add tables.
    /// </summary>
    public class earuTranslations
    {
        /// <summary>
        /// Language used when GetMessage is called without an LCID. Zero marks it as unresolved:
        /// the DialogLcid getter replaces zero with the result of GetCurrentLcid on the next read.
        /// </summary>
        private int m_DialogLcid;
        /// <summary>
        /// Backing field for GetTranslations. It stays null until the first call to that method,
        /// then keeps the same object for the life of the process.
        /// </summary>
        private static earuTranslations m_Translations;
        /// <summary>
        /// The outer key is an LCID and the inner key is a message key string. The inner
        /// dictionaries use the default ordinal, case-sensitive string comparer, so a lower-case
        /// copy of a key does not match. This field is filled only by the Translations methods
        /// during construction.
        /// </summary>
        private Dictionary<int, Dictionary<string, string>> m_CachedCultureUITranslations;
        /// <summary>
        /// Builds everything eagerly, so after construction a lookup never adds to or changes the
        /// tables.
        /// </summary>
        public earuTranslations()
        {
            // Must be created before InitializeTranslations runs, because each Translations method
            // adds its table straight into this dictionary.
            this.m_CachedCultureUITranslations = new Dictionary<int, Dictionary<string, string>>();
            // Assigns through the property setter, so the instance starts on 1033 without asking
            // GetCurrentLcid. The lazy path in the getter only runs if a caller later sets
            // DialogLcid to 0.
            this.DialogLcid = 1033;
            // Runs last. Each instance built with this constructor gets its own fresh set of
            // tables rather than sharing those of the GetTranslations instance.
            this.InitializeTranslations();
        }
        /// <summary>
        /// A stored value of zero is replaced on read by GetCurrentLcid and cached in the field.
        /// The settings and culture lookup therefore runs once, not on every read.
        /// </summary>
        public int DialogLcid
        {
            get
            {
                // Zero is the only value treated as unset. Negative or unregistered LCIDs are
                // returned as they are, and they simply make GetMessage fall back to the caller's
                // text.
                if (this.m_DialogLcid == 0)
                {
                    // The result is cached. Later changes to user settings or to the thread
                    // culture are not picked up until DialogLcid is set to 0 again.
                    this.m_DialogLcid = this.GetCurrentLcid();
                }
                return this.m_DialogLcid;
            }
            set
            {
                // There is no validation: any integer is accepted, including LCIDs without a
                // table. For example, setting 1040 makes every GetMessage call without an LCID
                // return its default text, because InitializeTranslations never registers 1040.
                this.m_DialogLcid = value;
            }
        }
        /// <summary>
        /// Reading DialogLcid here can trigger the lazy GetCurrentLcid call when the stored value
        /// is zero.
        /// </summary>
        public string GetMessage(string messageGuid, string defaultMessage)
        {
            return this.GetMessage(messageGuid, this.DialogLcid, defaultMessage);
        }
        /// <summary>
        /// Resolves a string in three steps: normalise null arguments, short-circuit the "-1" key,
        /// then look up the LCID's table and the key inside it. A miss at either level returns
        /// defaultMessage; one language never falls back to another. For example, key ...991937
        /// with LCID 1049 returns defaultMessage because the 1049 table has no such entry, while
        /// LCID 1033 returns the English proxy text.
        /// </summary>
        public string GetMessage(string messageGuid, int lcid, string defaultMessage)
        {
            // Null and empty keys become the "-1" marker, so the code below treats all three as a
            // single "no key" case. This also means null never reaches ContainsKey, which throws
            // on a null key.
            if (string.IsNullOrEmpty(messageGuid))
            {
                messageGuid = "-1";
            }
            // Replacing null with an empty string means the method never returns null, whatever
            // the caller passed in.
            if (defaultMessage == null)
            {
                defaultMessage = "";
            }
            string result;
            // The "-1" key, whether passed in or produced above, skips table lookup entirely. An
            // entry stored under "-1" in any table could never be returned.
            if (messageGuid == "-1")
            {
                // Both branches give back the caller's text, which is the empty string when none
                // was supplied. No table is read on this path.
                if (string.IsNullOrEmpty(defaultMessage))
                {
                    result = "";
                }
                else
                {
                    result = defaultMessage;
                }
            }
            else
            {
                // An LCID with no registered table ends up here. This includes 0 passed explicitly
                // and any value not added by InitializeTranslations.
                if (!this.m_CachedCultureUITranslations.ContainsKey(lcid))
                {
                    result = defaultMessage;
                }
                else
                {
                    // The indexer throws KeyNotFoundException for a missing LCID, which is why the
                    // ContainsKey check above must come first.
                    Dictionary<string, string> dictionary = this.m_CachedCultureUITranslations[lcid];
                    // The key match is exact and case-sensitive. All keys in the tables are
                    // upper-case GUID-style strings, so callers must pass them in the same form.
                    if (dictionary.ContainsKey(messageGuid))
                    {
                        // The returned text may contain placeholders such as {0}, and filling them
                        // is left to the caller. A caller using string.Format must supply at least
                        // as many arguments as the highest placeholder index needs.
                        result = dictionary[messageGuid];
                    }
                    else
                    {
                        result = defaultMessage;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Registers nine tables, one per call. Each table is added to
        /// m_CachedCultureUITranslations with Dictionary.Add, so running this method twice on one
        /// instance would throw ArgumentException on the first repeated LCID. The order of the
        /// calls has no effect on lookups, since every table is reached directly by its LCID.
        /// </summary>
        private void InitializeTranslations()
        {
            this.Translations1031();
            this.Translations2057();
            this.Translations1033();
            this.Translations1049();
            this.Translations1034();
            this.Translations1055();
            this.Translations1036();
            this.Translations1043();
            // This is the last table added. A new language needs its own method and a call in this
            // list; otherwise GetMessage returns default text for that LCID.
            this.Translations2070();
        }
        /// <summary>
        /// German-language table filed under 1031, with 46 entries. It includes the proxy-text keys
        /// ...991937 through ...991940, which six of the other tables do not carry.
        /// </summary>
        private void Translations1031()
        {
            // Each table gets a fresh dictionary, and a key may appear only once in it.
            // Dictionary.Add throws ArgumentException on a duplicate, which would abort the whole
            // constructor.
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991363", "MibeRio Elevatorarchitect Aktualisierung");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991391", "Überprüfe die aktuelle Version...");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991241", "Fehler");
            // The embedded \n is part of the stored text and is returned unchanged. How the two
            // lines are laid out is up to whatever displays the string.
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991119", "In Revit\nAktualisieren");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991392", "Aktuelle Version wird heruntergeladen...");
            // This key carries three placeholders; judging by the wording, they are the amount
            // downloaded, the total amount and the percentage. Every table keeps {0}, {1} and {2}
            // for this key, so one argument list fits each language.
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991381", "({0} MB heruntergeladen von {1} MB, {2}% fertiggestellt)");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991386", "Die aktuelle Version wurde erfolgreich heruntergeladen und installiert.");
            // This entry breaks its line with \r\n rather than the bare \n used in other
            // multi-line entries. Both characters are stored and returned.
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991387", "Fehler:\r\nDie aktuelle Version konnte nicht heruntergeladen werden. Überprüfen Sie bitte die zugehörige Fehlermeldung.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991365", "Nach Aktualisierungen suchen");
            // A trailing space is part of this stored value and is returned with it.
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991393", "Bitte warten Sie bis die aktuelle MibeRio Elevatorarchitect Version heruntergeladen und installiert wurde ... ");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991362", "Protokolldatei anzeigen");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991193", "Weiter >>");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991112", "MibeRio Elevatorarchitect für Autodesk® Revit®");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991394", "Eine neue MibeRio Elevatorarchitect Version ist verfügbar.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991395", "Erhalten Sie die aktuellste Version inkl. Fehlerbehebungen und neuen Funktionen");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991396", "Aktualisieren");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991397", "Nein");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991398", "Klicken Sie auf 'Aktualisieren' um die Aktualisierung jetzt zu starten.\nDieser Vorgang dauert in der Regel weniger als 2 Minuten.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991399", "Aktualisierungs-Server auswählen:");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991400", "Benutzerverzeichnis bereinigen ");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991401", "Benutzerverzeichnis anzeigen");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991402", "Download Type");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991403", "Neuste, freigegebenen Programmpakete");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991404", "Alle neuesten Programpakete");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991405", "Sind Sie sicher dass Sie das Benutzerverzeichnis bereinigen wollen?");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991406", "Das Benutzerverzeichnis kann nicht bereinigt werden");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991407", "Das Benutzerverzeichnis existiert nicht.");
            // {0} is the only placeholder here, and the same holds for key ...991389 below. Both
            // keys keep exactly one placeholder in every table.
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991388", "'{0}' kann nicht verbunden werden");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991389", "Fehler: {0}");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991390", "Es ist keine Internetverbindung verfügbar.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991215", "OK");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991459", "Wählen Sie einen Server aus, um die Packages zu aktualisieren:");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991460", "Auch die Entwicklungs-Pakete verwenden");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991601", "BIM Import");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991651", "Proxy-Server");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991186", "Adress");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991649", "Anschluss");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991648", "Benutzername");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991650", "Kennwort");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991203", "Fertig");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991198", "Abbrechen");
            // This is the longest entry. It ends with a colon and does not contain the link its
            // wording mentions, so any link shown beside it has to come from another source.
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991937", "Ein Update mit den Standard-Proxyeinstellungen des Systems ist fehlgeschlagen. Bitte geben Sie unten korrekte Verbindungsdaten zu ihrem Proxy ein. Es kann sein, dass Sie auf dem Proxy erst einige Seiten freischalten lassen müssen, der folgende Link erklärt die Details:");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991938", "Voreinstellungen");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991939", "Kein Proxy");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991940", "Passwort merken");
            // Every one of the nine tables stores this key, so it never falls back to default text
            // for a registered LCID.
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C993001", "MibeRio\nElevatorarchitect");
            // Filing under 1031 is what makes this table reachable. GetMessage finds it only when
            // the requested LCID, or DialogLcid, equals 1031 exactly.
            this.m_CachedCultureUITranslations.Add(1031, dictionary);
        }
        /// <summary>
        /// English-language table filed under 2057. Its 46 entries have the same keys and text as
        /// the 1033 table, so an English wording change has to be made in both to keep them alike.
        /// </summary>
        private void Translations2057()
        {
            // This table is built independently of the 1033 table; nothing copies one into the
            // other at runtime.
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991363", "MibeRio Elevatorarchitect software update");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991391", "Checking update version...");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991241", "Error");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991119", "Refresh\nin Revit");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991392", "Downloading latest version...");
            // The placeholders {0}, {1} and {2} appear in the same order as in the other tables
            // for this key.
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991381", "Downloading ({0} MB of {1} MB, {2}% complete)");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991386", "The latest update has been downloaded and installed successfully.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991387", "Error:\r\nThe update couldn’t be downloaded. Please check the corresponding error log file.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991365", "Check of update");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991393", "Please wait while the MibeRio Elevatorarchitect update is downloaded and installed ...");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991362", "View log file");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991193", "Next >>");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991112", "MibeRio Elevatorarchitect for Autodesk® Revit®");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991394", "A new MibeRio Elevatorarchitect software update is available");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991395", "Get the latest version, bug fixes and new features");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991396", "Update");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991397", "No");
            // The \n splits the prompt into two stored lines, and the text after it is returned as
            // is.
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991398", "Click on 'Update' to start the update now.\nIt usually takes less than 2 minutes.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991399", "Select Server to Update:");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991400", "Clean Clientdirectory");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991401", "Show Clientdirectory");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991402", "Download Type");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991403", "Latest Release Packages");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991404", "All latest Packages");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991405", "Are you sure you want to clean the Clientdirectory?");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991406", "Clientdirectory can not cleaned");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991407", "Clientdirectory is not exists");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991388", "'{0}' cannot be connected");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991389", "Error: {0}");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991390", "Internet connection is not found.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991215", "OK");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991459", "Select Server to Update Packages:");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991460", "Also used Development Packages");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991601", "BIM Import");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991651", "Proxy server");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991186", "Address");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991649", "Port");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991648", "Username");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991650", "Password");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991203", "Finish");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991198", "Cancel");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991937", "Update with default system proxy settings failed. You need to set up working proxy settings below. You may need to have your administrators unlock certain pages on your proxy; see this link for a list:");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991938", "Use system defaults");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991939", "Do not use proxy");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991940", "Remember Password");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C993001", "MibeRio\nElevatorarchitect");
            // This adds to the outer map with Dictionary.Add, so a second table for 2057 would
            // throw ArgumentException during construction.
            this.m_CachedCultureUITranslations.Add(2057, dictionary);
        }
        /// <summary>
        /// English table for 1033, the LCID the constructor starts on and the last-resort value of
        /// GetCurrentLcid. This is the table used whenever DialogLcid has not been changed.
        /// </summary>
        private void Translations1033()
        {
            // This table has every key found in any other table (46 entries). With LCID 1033,
            // GetMessage therefore returns the caller's default only for keys that appear in no
            // table at all.
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991363", "MibeRio Elevatorarchitect software update");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991391", "Checking update version...");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991241", "Error");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991119", "Refresh\nin Revit");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991392", "Downloading latest version...");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991381", "Downloading ({0} MB of {1} MB, {2}% complete)");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991386", "The latest update has been downloaded and installed successfully.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991387", "Error:\r\nThe update couldn’t be downloaded. Please check the corresponding error log file.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991365", "Check of update");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991393", "Please wait while the MibeRio Elevatorarchitect update is downloaded and installed ...");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991362", "View log file");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991193", "Next >>");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991112", "MibeRio Elevatorarchitect for Autodesk® Revit®");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991394", "A new MibeRio Elevatorarchitect software update is available");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991395", "Get the latest version, bug fixes and new features");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991396", "Update");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991397", "No");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991398", "Click on 'Update' to start the update now.\nIt usually takes less than 2 minutes.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991399", "Select Server to Update:");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991400", "Clean Clientdirectory");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991401", "Show Clientdirectory");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991402", "Download Type");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991403", "Latest Release Packages");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991404", "All latest Packages");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991405", "Are you sure you want to clean the Clientdirectory?");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991406", "Clientdirectory can not cleaned");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991407", "Clientdirectory is not exists");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991388", "'{0}' cannot be connected");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991389", "Error: {0}");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991390", "Internet connection is not found.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991215", "OK");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991459", "Select Server to Update Packages:");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991460", "Also used Development Packages");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991601", "BIM Import");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991651", "Proxy server");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991186", "Address");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991649", "Port");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991648", "Username");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991650", "Password");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991203", "Finish");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991198", "Cancel");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991937", "Update with default system proxy settings failed. You need to set up working proxy settings below. You may need to have your administrators unlock certain pages on your proxy; see this link for a list:");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991938", "Use system defaults");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991939", "Do not use proxy");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991940", "Remember Password");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C993001", "MibeRio\nElevatorarchitect");
            // Filed under 1033, matching the constructor's starting DialogLcid and
            // GetCurrentLcid's fallback value.
            this.m_CachedCultureUITranslations.Add(1033, dictionary);
        }
        /// <summary>
        /// Russian-language table for 1049, with 42 entries. It has no entries for keys ...991937
        /// through ...991940, so GetMessage returns the caller's default for those four under 1049.
        /// </summary>
        private void Translations1049()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991363", "MibeRio Elevatorarchitect обновление программного обеспечения");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991391", "Проверить на наличие новой версии...");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991241", "Ошибка");
            // This value is a single line, while the 1031 and 1033 tables store a two-line text
            // with \n for the same key. Length and layout of a key's text can differ from one
            // language to another.
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991119", "Обновить");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991392", "Загрузить последнюю версию...");
            // Keeps {0}, {1} and {2} in the same order as the other tables, so the same arguments
            // can be used to format it.
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991381", "Загружено ({0} MB из {1} MB, это {2}% всего объема)");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991386", "Последнее обновление было загружено и установлено успешно.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991387", "Ошибка: \r\nОбновление не смогло загрузиться. Пожалуйста, проверьте соответствующий протокольный документ на наличие ошибок.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991365", "Проверить на актуальность");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991393", "Пожалуйста подождите, пока обновление MibeRio Elevatorarchitect загружается и устанавливается ...");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991362", "Показать протоколный документ");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991193", "Далее >>");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991112", "MibeRio Elevatorarchitect for Autodesk® Revit®");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991394", "Вышло новое обновление программного обеспечения MibeRio Elevatorarchitect");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991395", "Получить последнюю версию, с исправленными ошибками и новыми возможностями");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991396", "Обновить");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991397", "Нет");
            // The \n here is followed by a space, and that space is part of the stored string.
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991398", "Нажмите кнопку 'Обновить', чтобы начать обновление.\n Обновление обычно занимает менее 2 минут.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991399", "Выбор сервера для обновления:");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991400", "Очистить папку 'ClientArea'");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991401", "Открыть папку 'ClientArea'");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991402", "Тип загрузки");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991403", "Последние выпуск Пакетов");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991404", "Все последние Пакеты");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991405", "Вы действительно хотите очистить папку 'ClientArea'?");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991406", "Папку 'ClientArea' нельзя очистить");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991407", "Папка 'ClientArea' не существует");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991388", "'{0}' нет связи");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991389", "Ошибка: {0}");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991390", "Интернет-соединение не найдено.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991215", "OK");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991459", "Выбрать сервер для обновления Пакетов:");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991460", "Также использовать разрабатывающиеся пакеты");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991601", "BIM импорт");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991651", "Proxy server");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991186", "Address");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991649", "Port");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991648", "Username");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991650", "Password");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991203", "Finish");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991198", "Cancel");
            // The 1034, 1055, 1036, 1043 and 2070 tables all hold the same 42 keys as this one:
            // the full 1033 key set minus the four proxy-text keys.
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C993001", "MibeRio\nElevatorarchitect");
            this.m_CachedCultureUITranslations.Add(1049, dictionary);
        }
        /// <summary>
        /// Spanish-language table for 1034, with 42 entries and none of the four proxy-text keys.
        /// Its entries are listed in a different order from the 1033 table, which makes no
        /// difference to a dictionary lookup.
        /// </summary>
        private void Translations1034()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991363", "Actualización del programa MibeRio Elevatorarchitect");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991391", "Comprobando actualización de versión...");
            // This key's text is a single line here, unlike the two-line text in the 1033 table.
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991119", "Actualizar");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991392", "Descargando la última versión...");
            // The three placeholders keep the shared order, so a caller's argument list fits this
            // text as it fits the English one.
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991381", "Descargando ({0} MB de {1} MB, {2}% completado)");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991386", "La última actualización ha sido descargada e instalada satisfactoriamente.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991365", "Comprobar para actualizar");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991393", "Por favor espere hasta que la actualización de MibeRio Elevatorarchitect esté descargada e instalada...");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991193", "Siguiente >>");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991112", "MibeRio Elevatorarchitect para Autodesk® Revit®");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991394", "Una nueva actualización del programa MibeRio Elevatorarchitect está disponible");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991395", "Consiga la última versión, depuración de errores y nuevas características.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991396", "Actualización");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991397", "No");
            // A space sits before the \n and is kept in the returned string.
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991398", "Pulsa en 'Actualizar' para comenzar la actualización. \nGeneralmente tarda menos de 2 minutos.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991362", "View log file");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991241", "Error");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991387", "Error:\r\nThe update couldn’t be downloaded. Please check the corresponding error log file.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991399", "Select Server to Update:");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991400", "Clean Clientdirectory");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991401", "Show Clientdirectory");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991402", "Download Type");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991403", "Latest Release Packages");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991404", "All latest Packages");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991405", "Are you sure you want to clean the Clientdirectory?");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991406", "Clientdirectory can not cleaned");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991407", "Clientdirectory is not exists");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991388", "'{0}' cannot be connected");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991389", "Error: {0}");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991390", "Internet connection is not found.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991215", "OK");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991459", "Select Server to Update Packages:");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991460", "Also used Development Packages");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991601", "BIM Import");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991651", "Proxy server");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991186", "Address");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991649", "Port");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991648", "Username");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991650", "Password");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991203", "Finish");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991198", "Cancel");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C993001", "MibeRio\nElevatorarchitect");
            // Only an exact LCID match reaches this table. There is no matching by language
            // family, so any other LCID falls back to default text unless it has its own table.
            this.m_CachedCultureUITranslations.Add(1034, dictionary);
        }
        /// <summary>
        /// Turkish-language table for 1055, with 42 entries and none of the four proxy-text keys.
        /// Its entries start with the update-prompt keys rather than the title; insertion order has
        /// no effect on lookup.
        /// </summary>
        private void Translations1055()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991394", "Yeni MibeRio Elevatorarchitect yazılım güncelemesi hazır");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991395", "En son versiyonu al , virus tanımlayıcı ve yeni özellikler ");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991398", "Güncellemeyi tıklayarak şimdi güncellemeyi başlat \nIt Genellikle 2 dakikadan az sürer.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991396", "Güncelle");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991397", "Hayır");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991363", "MibeRio Elevatorarchitect yazılım güncellemesi");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991393", "Lütfen MibeRio Elevatorarchitect güncelemesi yüklenip kurulurken bekleyiniz…");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991391", "Güncelleme versiyonunu kontrol ediyor..");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991392", "en son versiyonu yüklüyor…");
            // Keeps the three placeholders {0}, {1} and {2}. The two spaces after the first word
            // are part of the stored string.
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991381", "Yüklüyor  ({0} MB in {1} MB, {2}% kaldı)");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991386", "Enson güncelleme başarılı şekilde yüklendi ve kuruldu");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991365", "Güncellemeyi kontrol et");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991193", "İleri >>");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991112", "MibeRio Elevatorarchitect for Autodesk® Revit®");
            // This key holds the same text as key ...991396 in this table. The two keys are still
            // looked up separately, so changing one leaves the other as it is.
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991119", "Güncelle");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991362", "View log file");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991241", "Error");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991387", "Error:\r\nThe update couldn’t be downloaded. Please check the corresponding error log file.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991399", "Select Server to Update:");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991400", "Clean Clientdirectory");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991401", "Show Clientdirectory");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991402", "Download Type");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991403", "Latest Release Packages");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991404", "All latest Packages");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991405", "Are you sure you want to clean the Clientdirectory?");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991406", "Clientdirectory can not cleaned");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991407", "Clientdirectory is not exists");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991388", "'{0}' cannot be connected");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991389", "Error: {0}");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991390", "Internet connection is not found.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991215", "OK");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991459", "Select Server to Update Packages:");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991460", "Also used Development Packages");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991601", "BIM Import");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991651", "Proxy server");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991186", "Address");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991649", "Port");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991648", "Username");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991650", "Password");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991203", "Finish");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991198", "Cancel");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C993001", "MibeRio\nElevatorarchitect");
            // Selected when DialogLcid, or an explicit lcid argument, equals 1055. This includes
            // the case where GetCurrentLcid returned 1055 during lazy resolution.
            this.m_CachedCultureUITranslations.Add(1055, dictionary);
        }
        /// <summary>
        /// French-language table for 1036, with 42 entries and none of the four proxy-text keys
        /// ...991937 through ...991940.
        /// </summary>
        private void Translations1036()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991394", "Une mise à jour de MibeRio Elevatorarchitect est disponible");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991395", "Récupérez la dernière version, correction de bugs et nouvelles fonctionnalités ");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991398", "Cliquez sur 'Mise à jour' pour démarrer la mise à jour maintenant.\nIt prend généralement moins de 2 minutes.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991396", "Mise à jour");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991397", "Non");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991363", "Mise à jour du logiciel MibeRio Elevatorarchitect");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991393", "Merci de patienter pendant le téléchargement et l'installation de la mise à jour MibeRio Elevatorarchitect…");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991391", "Recherche de la version de la mise à jour");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991392", "Téléchargement de la dernière version…");
            // The placeholders {0}, {1} and {2} stay in the same order as in the 1033 table, even
            // though the units around them differ.
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991381", "Téléchargement ({0} Mo de {1} MB, {2}% réalisés)");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991386", "La dernière mise à jour a été téléchargée et installée avec succès.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991365", "Recherche de mise à jour");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991193", "Suivant >>");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991112", "MibeRio Elevatorarchitect pour Autodesk® Revit®");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991119", "Mettre à jour");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991362", "View log file");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991241", "Error");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991387", "Error:\r\nThe update couldn’t be downloaded. Please check the corresponding error log file.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991399", "Select Server to Update:");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991400", "Clean Clientdirectory");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991401", "Show Clientdirectory");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991402", "Download Type");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991403", "Latest Release Packages");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991404", "All latest Packages");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991405", "Are you sure you want to clean the Clientdirectory?");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991406", "Clientdirectory can not cleaned");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991407", "Clientdirectory is not exists");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991388", "'{0}' cannot be connected");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991389", "Error: {0}");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991390", "Internet connection is not found.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991215", "OK");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991459", "Select Server to Update Packages:");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991460", "Also used Development Packages");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991601", "BIM Import");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991651", "Proxy server");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991186", "Address");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991649", "Port");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991648", "Username");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991650", "Password");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991203", "Finish");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991198", "Cancel");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C993001", "MibeRio\nElevatorarchitect");
            // Registered under 1036 with Dictionary.Add, so this method can run only once per
            // instance without throwing.
            this.m_CachedCultureUITranslations.Add(1036, dictionary);
        }
        /// <summary>
        /// Dutch-language table for 1043, with 42 entries. It has the same key set as the 1036
        /// table.
        /// </summary>
        private void Translations1043()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991394", "Er is een nieuwe software update beschikbaar voor MibeRio Elevatorarchitect");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991395", "Ontvang de laatste versie, met bug-fixes en nieuwe mogelijkheden ");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991398", "Klik op 'Updaten' om het bijwerken nu te starten. \nlt De Update duurt normaal gesproken minder dan 2 minuten.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991396", "Updaten");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991397", "Nee");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991363", "MibeRio Elevatorarchitect software update");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991393", "Een moment geduld alstublieft, de Update wordt gedownload en geinstalleerd ...");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991391", "Controle versie-update ...");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991392", "De laatste versie wordt gedownload …");
            // The three placeholders keep the shared order.
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991381", "Downloaden ({0} MB van {1} MB, {2}% compleet)");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991386", "De laatste versie is gedownload en succesvol geinstalleerd.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991365", "Controle update");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991193", "Volgende >>");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991112", "MibeRio Elevatorarchitect voor Autodesk® Revit®");
            // This key's text is a single line in this table.
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991119", "Bijwerken");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991362", "View log file");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991241", "Error");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991387", "Error:\r\nThe update couldn’t be downloaded. Please check the corresponding error log file.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991399", "Select Server to Update:");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991400", "Clean Clientdirectory");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991401", "Show Clientdirectory");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991402", "Download Type");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991403", "Latest Release Packages");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991404", "All latest Packages");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991405", "Are you sure you want to clean the Clientdirectory?");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991406", "Clientdirectory can not cleaned");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991407", "Clientdirectory is not exists");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991388", "'{0}' cannot be connected");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991389", "Error: {0}");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991390", "Internet connection is not found.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991215", "OK");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991459", "Select Server to Update Packages:");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991460", "Also used Development Packages");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991601", "BIM Import");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991651", "Proxy server");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991186", "Address");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991649", "Port");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991648", "Username");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991650", "Password");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991203", "Finish");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991198", "Cancel");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C993001", "MibeRio\nElevatorarchitect");
            this.m_CachedCultureUITranslations.Add(1043, dictionary);
        }
        /// <summary>
        /// Portuguese-language table for 2070, the last one InitializeTranslations registers. It
        /// has 42 entries and none of the four proxy-text keys.
        /// </summary>
        private void Translations2070()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991394", "Está disponível uma nova atualização de programa MibeRio Elevatorarchitect");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991395", "Obtenha a ultima versão, novas funcionalidades e correção de erros ");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991398", "Selecione 'Atualização' para iniciar a atualização imediatamente. \nNormalmente demorará menos de 2 minutos.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991396", "Atualização");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991397", "Não");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991363", "Atualização do programa MibeRio Elevatorarchitect");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991393", "Aguarde um momento enquanto a atualização do MibeRio Elevatorarchitect é descarregada e instalada…");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991391", "Verificando a atualização da versão");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991392", "Descarregando a ultima versão…");
            // The placeholders {0}, {1} and {2} stay in the shared order.
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991381", "Descarregando ({0} MB de {1} Mb, {2}% completo)");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991386", "A ultima versão foi descarregada e instalada com sucesso.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991365", "Verificando por atualizações");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991193", "Seguinte >>");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991112", "MibeRio Elevatorarchitect para Autodesk® Revit®");
            // Two-line text split by \n, like the 1031 and 1033 entries for this key.
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991119", "Atualizar\nno Revit");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991362", "View log file");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991241", "Error");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991387", "Error:\r\nThe update couldn’t be downloaded. Please check the corresponding error log file.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991399", "Select Server to Update:");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991400", "Clean Clientdirectory");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991401", "Show Clientdirectory");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991402", "Download Type");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991403", "Latest Release Packages");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991404", "All latest Packages");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991405", "Are you sure you want to clean the Clientdirectory?");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991406", "Clientdirectory can not cleaned");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991407", "Clientdirectory is not exists");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991388", "'{0}' cannot be connected");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991389", "Error: {0}");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991390", "Internet connection is not found.");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991215", "OK");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991459", "Select Server to Update Packages:");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991460", "Also used Development Packages");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991601", "BIM Import");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991651", "Proxy server");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991186", "Address");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991649", "Port");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991648", "Username");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991650", "Password");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991203", "Finish");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C991198", "Cancel");
            dictionary.Add("2038E783-2165-4E01-B6E6-DFC03C993001", "MibeRio\nElevatorarchitect");
            // After this Add the outer map holds nine LCIDs: 1031, 2057, 1033, 1049, 1034, 1055,
            // 1036, 1043 and 2070. Any other LCID makes GetMessage return default text.
            this.m_CachedCultureUITranslations.Add(2070, dictionary);
        }
        /// <summary>
        /// Creates the shared instance on the first call and returns that same object afterwards. A
        /// DialogLcid change made through it is therefore seen by every caller of this method.
        /// Objects made with the public constructor stay separate and do not share that setting.
        /// </summary>
        public static earuTranslations GetTranslations()
        {
            // The first call pays for building all nine tables; later calls only read the field.
            if (earuTranslations.m_Translations == null)
            {
                earuTranslations.m_Translations = new earuTranslations();
            }
            return earuTranslations.m_Translations;
        }
        /// <summary>
        /// Picks an LCID in three tiers: a positive value from earuUserSettings.GetCurrentLcid,
        /// else CultureInfo.CurrentCulture.LCID, else 1033. Exceptions from the first two tiers are
        /// caught. The method does not store its result; only the DialogLcid getter caches it. For
        /// example, if the settings call returns 0 and the current culture's LCID is 1031, the
        /// result is 1031 and the German table is used.
        /// </summary>
        public int GetCurrentLcid()
        {
            try
            {
                // Any exception from this call is caught below and treated like having no stored
                // value, so control moves on to the culture tier.
                int currentLcid = earuUserSettings.GetCurrentLcid();
                // Zero and negative values count as "no setting" and fall through to the culture
                // tier rather than being returned.
                if (currentLcid > 0)
                {
                    return currentLcid;
                }
            }
            catch
            {
            }
            try
            {
                // This reads CurrentCulture, the calling thread's formatting culture, not
                // CurrentUICulture. The value may be an LCID without a table, in which case
                // GetMessage returns default text.
                return CultureInfo.CurrentCulture.LCID;
            }
            catch
            {
            }
            // The last resort matches the LCID the constructor starts with. It is reached only
            // when the culture lookup threw, after the settings tier either threw or gave a value
            // that was not positive.
            return 1033;
        }
    }
}
