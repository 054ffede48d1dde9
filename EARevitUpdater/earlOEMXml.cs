/*
 * Keeps a set of installer options that is saved to and loaded from an XML file whose root element
 * is OEM, with one child element per property. ReadXML deserializes a file and returns null, with
 * the exception message, on any failure. WriteXML first reads any existing file as a backup and
 * clears its read-only flag. It then serializes this object over the file and reads the result
 * back, writing the backup again when the new file cannot be loaded. GetFullOEMXMLPath builds the
 * file location from a key and the bin folder that FileHelper reports.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Security.Permissions;
using System.IO;


namespace EARevitUpdater
{
    [Serializable]
    [XmlRoot("OEM")]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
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
        /// XmlSerializer creates instances through this constructor and then sets only the elements
        /// it finds in the file, so any element missing from a file keeps the default set here.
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
            EASERVERURL = "updates.vendor.example/EAPackageUpdateProduction";
        }

        /// <summary>
        /// Clears only the ReadOnly bit and keeps the others, so ReadOnly|Archive becomes Archive;
        /// a file without the bit is left as it is. Returns false with the exception message when
        /// the attributes cannot be read or changed, for example when the file is missing.
        /// </summary>
        private bool RemoveReadOnly(string fileName, out string error)
        {
            error = string.Empty;
            try
            {
                FileAttributes attributes = File.GetAttributes(fileName);
                if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    attributes = attributes & ~FileAttributes.ReadOnly;
                    File.SetAttributes(fileName, attributes);
                }
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
        }

        public bool WriteXML(string fileName, out string error)
        {
            error = string.Empty;
            earlOEMXml previousOEM = null;
            if (File.Exists(fileName))
            {
                // The current contents are kept so they can be written back if the new file turns
                // out unreadable. A failed read leaves previousOEM null, and RemoveReadOnly then
                // clears error.
                previousOEM = earlOEMXml.ReadXML(fileName, out error);

                if (!RemoveReadOnly(fileName, out error))
                    return false;
            }

            bool success;
            try
            {
                string dirName = System.IO.Path.GetDirectoryName(fileName);
                if (!System.IO.Directory.Exists(dirName))
                    System.IO.Directory.CreateDirectory(dirName);
                using (StreamWriter streamWriter = new StreamWriter(fileName, false, UTF8Encoding.UTF8))
                {

                    XmlSerializer writer = new XmlSerializer(typeof(earlOEMXml));
                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                    // Mapping the empty prefix to the empty namespace keeps the serializer from
                    // adding xsi and xsd namespace declarations to the root element.
                    ns.Add("", "");
                    writer.Serialize(streamWriter, this, ns);
                }
                success = true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                success = false;
            }

            // The written file is read back to check it. If it cannot be loaded, the earlier copy,
            // when there was one that could, is written again and false is returned with the
            // write error, or else the read error; a write error alone is kept as it is.
            string readError;
            earlOEMXml writtenOEM = earlOEMXml.ReadXML(fileName, out readError);
            if (writtenOEM == null)
            {
                if (success) error = readError;
                // The nested call reads the broken file first and gets null for its own backup, so
                // it cannot recurse again; its result and message are discarded.
                if (previousOEM != null) previousOEM.WriteXML(fileName, out readError);
                return false;
            }

            return success;
        }

        /// <summary>
        /// Any exception, such as a missing file, malformed XML or a root element other than OEM,
        /// is caught and turned into a null result with its message in error.
        /// </summary>
        public static earlOEMXml ReadXML(string fileName, out string error)
        {
            error = string.Empty;
            try
            {
                using (StreamReader streamReader = new StreamReader(fileName, UTF8Encoding.UTF8))
                {

                    XmlSerializer reader = new XmlSerializer(typeof(earlOEMXml));
                    return (earlOEMXml)reader.Deserialize(streamReader);
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Uses no instance state. With oemKey "ABC" and bin path C:\bin, the result is
        /// C:\bin\Xml\ABCOEM.xml. An error that GetBinPathFullName sets without throwing is passed
        /// out along with the path; on an exception, that error is put in front of the exception
        /// message and an empty string is returned.
        /// </summary>
        public string GetFullOEMXMLPath(string oemKey, out string error)
        {
            error = string.Empty;

            try
            {
                string xmlPath = EAUpdater.Core.FileHelper.GetBinPathFullName(out error);
                return System.IO.Path.Combine(System.IO.Path.Combine(xmlPath, "Xml"), oemKey + "OEM.xml");
            }
            catch (Exception ex)
            {
                if (!string.IsNullOrEmpty(error))
                    error = error + " GetFullOEMXMLPath Exception " + ex.Message;
                else
                    error = ex.Message;
                return string.Empty;
            }
        }
    }
}
