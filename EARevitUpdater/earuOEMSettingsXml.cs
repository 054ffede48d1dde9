/*
 * Holds the OEM settings record stored as XML, with a read that never throws and a write that
 * checks itself. ReadXML deserializes from a UTF-8 file and, on any failure, returns a defaults
 * instance along with the error message. WriteXML keeps a readable copy of any existing file and
 * clears its read-only bit. It then serializes without namespace declarations and reads the file
 * back, rewriting the earlier copy if the new file does not parse. GetOEMSettingsFullFileName
 * builds the per-key file path under the bin folder's Xml subfolder.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using EAUpdater.Core;

namespace EARevitUpdater
{
    /// <summary>
    /// The root element is OEMSETTINGS, and each public property maps to the element named in its
    /// XmlElement attribute. XmlIgnore properties are computed from the stored strings.
    /// </summary>
    [Serializable, XmlRoot("OEMSETTINGS"), Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class earuOEMSettingsXml
    {
        /// <summary>
        /// ReadXML returns these same defaults when reading fails.
        /// </summary>
        public earuOEMSettingsXml()
        {
            OEMLASTUPDATE = null;
            ACCEPT = false;
            OEMLASTUPDATEPERIODE = "10080";
            NEWRELEASE = 0;
        }

        /// <summary>
        /// A null or unparseable OEMLASTUPDATE gives DateTime.MinValue. Parsing uses the current
        /// culture, so text written under another culture may not parse the same way.
        /// </summary>
        [XmlIgnore]
        public DateTime LastUpdate => DateTime.TryParse(OEMLASTUPDATE, out var result) ? result : DateTime.MinValue;

        /// <summary>
        /// "60" gives 60, while null or "abc" gives 10080.
        /// </summary>
        [XmlIgnore]
        public long LastUpdatePeriode => long.TryParse(OEMLASTUPDATEPERIODE, out var result) ? result : 10080;

        /// <summary>
        /// With IsNullable set, a null value is written as an element marked xsi:nil rather than
        /// being left out.
        /// </summary>
        [XmlElement("OEMLASTUPDATE", IsNullable = true)]
        public string OEMLASTUPDATE { get; set; }

        [XmlElement("OEMLASTUPDATEPERIODE")]
        public string OEMLASTUPDATEPERIODE { get; set; }

        [XmlElement("NEWRELEASE")]
        public int NEWRELEASE { get; set; }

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

        /// <summary>
        /// Catches every exception, such as a missing file or malformed XML. Callers must check
        /// error, because the defaults object returned on failure looks like a normal result.
        /// </summary>
        public static earuOEMSettingsXml ReadXML(string fileName, out string error)
        {
            error = string.Empty;
            try
            {
                using (StreamReader streamReader = new StreamReader(fileName, Encoding.UTF8))
                {
                    var xmlSerializer = new XmlSerializer(typeof(earuOEMSettingsXml));
                    var result = (earuOEMSettingsXml)xmlSerializer.Deserialize(streamReader);
                    return result;
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return new earuOEMSettingsXml();
            }
        }

        /// <summary>
        /// Clears only the read-only bit and keeps the file's other attributes.
        /// </summary>
        private bool RemoveReadOnly(string fileName, out string error)
        {
            error = string.Empty;
            try
            {
                var fileAttributes = File.GetAttributes(fileName);
                if ((fileAttributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    fileAttributes &= ~FileAttributes.ReadOnly;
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
        /// Returns true only when serialization succeeded and the written file reads back.
        /// </summary>
        public bool WriteXML(string fileName, out string error)
        {
            error = string.Empty;
            earuOEMSettingsXml previousSettings = null;
            if (File.Exists(fileName))
            {
                // Only a file that reads cleanly is kept to be written back; the error from this
                // read is overwritten by RemoveReadOnly's result below.
                previousSettings = ReadXML(fileName, out error);
                if (!string.IsNullOrEmpty(error)) previousSettings = null;
                if (!RemoveReadOnly(fileName, out error)) return false;
            }

            bool result;
            try
            {
                var oemDir = Path.GetDirectoryName(fileName);
                // Creates the Xml folder before the first write.
                if (!Directory.Exists(oemDir)) Directory.CreateDirectory(oemDir);

                // Opening with append false truncates the file first, so an exception partway
                // through serialization can leave it incomplete.
                using (StreamWriter streamWriter = new StreamWriter(fileName, false, Encoding.UTF8))
                {
                    var xmlSerializer = new XmlSerializer(typeof(earuOEMSettingsXml));
                    XmlSerializerNamespaces xmlSerializerNamespaces = new XmlSerializerNamespaces();
                    // Mapping the empty prefix to the empty namespace drops the default xsi and
                    // xsd declarations from the root element.
                    xmlSerializerNamespaces.Add("", "");
                    xmlSerializer.Serialize(streamWriter, this, xmlSerializerNamespaces);
                }
                result = true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                result = false;
            }
            // If the file does not read back cleanly, the earlier file is written again and the
            // method returns false with the write error, or else the read error, even when the
            // write itself succeeded.
            string readError;
            ReadXML(fileName, out readError);
            if (string.IsNullOrEmpty(readError)) return result;
            if (result) error = readError;
            if (previousSettings != null)
                previousSettings.WriteXML(fileName, out readError);
            return false;
        }

        /// <summary>
        /// Key "ABC" with bin path C:\bin gives C:\bin\Xml\ABCOEMSettings.xml. An error text from
        /// GetBinPathFullName is passed through even when a path is returned.
        /// </summary>
        public string GetOEMSettingsFullFileName(string oemKey, out string error)
        {
            error = string.Empty;
            string result;
            try
            {
                result = FileHelper.GetBinPathFullName(out error);
                result = Path.Combine(result, "Xml");
                result = Path.Combine(result, oemKey + "OEMSettings.xml");
            }
            catch (Exception ex)
            {
                result = string.Empty;
                error = ex.Message;
            }
            return result;
        }
    }
}
