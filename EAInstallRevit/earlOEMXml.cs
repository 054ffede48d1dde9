/*
 * Holds the OEM settings read from an XML file whose root element is OEM, with one element per
 * property. ReadXML deserializes a UTF-8 file into this type and returns null with the exception
 * message in error when that fails. GetFullOEMXMLPath builds the file's location from the bin
 * path.
 */
using System;
using System.Text;

namespace EAInstallRevit
{
    [System.Xml.Serialization.XmlRoot("OEM")]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class earlOEMXml
    {
        [System.Xml.Serialization.XmlElement("OEMKey")]
        public string OEMKey { get; set; }

        [System.Xml.Serialization.XmlElement("INSTALLTYPE")]
        public string INSTALLTYPE { get; set; }

        [System.Xml.Serialization.XmlElement("OEMIMAGE")]
        public string OEMIMAGE { get; set; }

        [System.Xml.Serialization.XmlElement("OEMBUTTONNAME")]
        public string OEMBUTTONNAME { get; set; }

        [System.Xml.Serialization.XmlElement("OEMPANELNAME")]
        public string OEMPANELNAME { get; set; }

        [System.Xml.Serialization.XmlElement("SELECTSERVER")]
        public bool SELECTSERVER { get; set; }

        [System.Xml.Serialization.XmlElement("INSTALLEAA")]
        public bool INSTALLEAA { get; set; }

        [System.Xml.Serialization.XmlElement("EASERVERURL")]
        public string EASERVERURL { get; set; }

        [System.Xml.Serialization.XmlElement("ALSOUSEDEVELOPMENTPACKAGES")]
        public bool ALSOUSEDEVELOPMENTPACKAGES { get; set; }

        /// <summary>
        /// XmlSerializer runs this constructor first, so these values remain for any element absent
        /// from the file.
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
            EASERVERURL = "packages.example/EAPackageUpdateProduction";
        }

        /// <summary>
        /// A missing file, bad encoding or malformed XML is caught; the caller must check for null.
        /// </summary>
        public static earlOEMXml ReadXML(string fileName, out string error)
        {
            error = string.Empty;
            try
            {
                earlOEMXml oemXml = null;
                using (System.IO.StreamReader st = new System.IO.StreamReader(fileName, System.Text.Encoding.UTF8))
                {
                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(earlOEMXml));
                    oemXml = (earlOEMXml)serializer.Deserialize(st);
                }
                return oemXml;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return null;
            }
        }

        public string GetFullOEMXMLPath(string oemkey, out string error)
        {
            error = string.Empty;
            try
            {
                // With oemkey 'ABC' this gives '<bin path>\Xml\ABCOEM.xml'; a lookup error from
                // GetBinPathFullName is returned in error alongside the path.
                string fullName = System.IO.Path.Combine(EAUpdater.Core.FileHelper.GetBinPathFullName(out error), System.IO.Path.Combine("Xml", oemkey + "OEM.xml"));
                return fullName;
            }
            catch (Exception ex)
            {
                // Keeps the lookup error and appends the exception message, returning an empty
                // path.
                if (!string.IsNullOrEmpty(error)) error = error + "EAInstallRevit.GetFullOEMXMLPath Error:" + ex.Message;
                else error = ex.Message;
                return "";
            }
        }

    }
}
