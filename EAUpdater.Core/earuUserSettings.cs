/*
 * Reads the program language id from the user's settings XML. It tries the EA settings file first
 * and the general one second, and returns -1 when neither exists, the value is not an integer or
 * anything fails.
 */
using System.Xml;
using System.Xml.Linq;

namespace EAUpdater.Core
{
    public class earuUserSettings
    {
        public static int GetCurrentLcid()
        {
            try
            {
                var file = "";
                // Each read of these properties recomputes the path and may create the settings
                // folder.
                if (System.IO.File.Exists(FileHelper.EADefaultFilenameUserSpecific))
                {
                    file = FileHelper.EADefaultFilenameUserSpecific;
                }
                else if (System.IO.File.Exists(FileHelper.DefaultFilenameUserSpecific))
                {
                    file = FileHelper.DefaultFilenameUserSpecific;
                }
                if (string.IsNullOrWhiteSpace(file))
                {
                    return -1;
                }

                var doc = new XmlDocument();
                doc.Load(file);
                using (var nr = new XmlNodeReader(doc))
                {
                    var xDoc = XDocument.Load(nr);
                    // A file lacking Global/SettingsLanguage/ProgramLanguage returns this default,
                    // not -1.
                    const string defaultValue = "2057";
                    var LCIDString = defaultValue;
                    int LCID;
                    
                    // Elements() on the document yields only the root element, whatever its name.
                    // So the loop runs at most once, and only the path below the root is checked.
                    foreach (var element in xDoc.Elements())
                    {
                        var valueElement = element.Element("Global");
                        if (valueElement == null)
                        {
                            continue;
                        }
                        valueElement = valueElement.Element("SettingsLanguage");
                        if (valueElement == null)
                        {
                            continue;
                        }
                        valueElement = valueElement.Element("ProgramLanguage");
                        if (valueElement == null)
                        {
                            continue;
                        }
                        LCIDString = valueElement.Value;
                        break;
                    }
                    
                    if (!int.TryParse(LCIDString, out LCID))
                    {
                        return -1;
                    }
                    return LCID;
                }
            }
            catch
            {
                // Bei allen nicht vorhersehbaren Fehlern wird das default -1 zurueckgegeben
            }
            return -1;
        }
    }
}
