/*
 * Holds the proxy settings for one OEM key, stored as XML in the bin folder's Xml subfolder and
 * applied as the process-wide default web proxy. Address, port, user name and SavePassword are
 * plain elements. The password lives in ProxyPassword and is stored through
 * ProxyPasswordEncrypted, which runs Encrypt twice on write and Decrypt twice on read. Encrypt
 * reverses the text, masks its UTF-8 bytes with a seeded generator, swaps them around,
 * Base64-encodes them and reverses the result; Decrypt undoes these steps in the opposite order.
 * WriteXML reads its own output back and rewrites the previous content if that read fails.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Linq;
using System.Xml.Serialization;
using System.Reflection;

namespace EAUpdater.Core
{
    #region EAOEMUserSettingsXml
    [Serializable]
    [XmlRoot("OEMSETTINGS")]
    [Obfuscation(Exclude=true,ApplyToMembers=true)]
    public class earuOEMUserSettingsXml
    {

        #region Properties
        [XmlElement("ProxyAddress")]
        public string ProxyAddress
        {
            get;
            set;
        }

        [XmlElement("ProxyPort")]
        public string ProxyPort
        {
            get;
            set;
        }

        [XmlElement("ProxyUserName")]
        public string ProxyUserName
        {
            get;
            set;
        }
        #endregion

        #region ProxyPassword XmlEncoding
        [XmlElement("ProxyPassword")]
        public string ProxyPasswordEncrypted
        {
            // XmlSerializer calls this getter when writing. A null return, when SavePassword is
            // false, means the element is left out, so no password is stored.
            get
            {
                if (SavePassword)
                {
                    return Encrypt(Encrypt(ProxyPassword));
                }
                else
                {
                    return null;
                }
            }
            // Called only when the element is present. A missing element leaves ProxyPassword
            // null, and an undecodable one sets it to empty.
            set
            {
                ProxyPassword = Decrypt(Decrypt(value));
            }
        }

        [XmlElement("SavePassword")]
        public bool SavePassword
        {
            get;
            set;
        }

        [XmlIgnore]
        public string ProxyPassword
        {
            get;
            set;
        }

        #region XOR
        private void XorMangle(Byte[] bytes, bool direction)
        {
            // The seed depends only on the length, so inputs of equal length start from the same
            // state.
            var rnd = new PseudoRandom(4961 + 19 * bytes.Length);
            for (int i = bytes.Length - 1; i >= 0; i--)
            {
                byte mask = (byte)(rnd.Next() & 0xff);
                byte value = bytes[i];
                bytes[i] = (byte)(bytes[i] ^ mask);
                // Both directions push the masked byte: encrypting pushes its output, decrypting
                // pushes its input. That keeps the two generators in step, so the XOR cancels out.
                if (direction)
                {
                    value = bytes[i];
                }
                rnd.Push(value);
            }
        }
        #endregion

        //! Swap pairs of entries, where each pair consists of a "to"-index and a "from"-index.
        //! "to" and "from" are passed to PseudoRandom.
        #region private void Shuffle(Byte[] bytes, bool direction)
        private void Shuffle(Byte[] bytes, bool direction)
        {
            var rnd = new PseudoRandom(414 + 23 * bytes.Length);
            int[] swap = new int[bytes.Length];
            for (int i = swap.Length - 1; i >= 0; i--)
            {
                // The swap table depends only on the length, not on the data. Indices are
                // non-negative, since the generator state never goes below zero.
                swap[i] = rnd.Next() % swap.Length;
            }
            for (int i = swap.Length - 1; i >= 0; i--)
            {
                // Encrypting swaps positions last to first, while decrypting replays the same
                // swaps first to last, which undoes them. For a length of 3, encryption swaps
                // (2,s2), (1,s1), (0,s0) and decryption swaps (0,s0), (1,s1), (2,s2).
                int to = direction ? i : swap.Length - 1 - i;
                int from = swap[to];
                Byte b = bytes[to];
                bytes[to] = bytes[from];
                bytes[from] = b;
            }
        }

        #endregion
        #region private string Encrypt(String input)
        private string Encrypt(String input)
        {
            // Null or empty input gives an empty string, and that is what Decrypt returns for
            // empty input too.
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }
            var result = string.Empty;
            try
            {
                // Reversal is done on chars before UTF-8 encoding. For example, "abc" becomes
                // "cba" before the bytes are masked.
                result = new string(input.Reverse().ToArray());
                var bytes = Encoding.UTF8.GetBytes(result);

                XorMangle(bytes, true);
                Shuffle(bytes, true);

                result = new string(Convert.ToBase64String(bytes).Reverse().ToArray());
            }
            catch { }
            return result;
        }
        #endregion

        #region private string Decrypt(string input)
        private string Decrypt(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }
            try
            {

                var chars = input.Reverse().ToArray();
                // The text is reversed before decoding because Encrypt reversed the Base64 string
                // as its last step. Invalid Base64 throws and gives an empty string.
                var bytes = Convert.FromBase64CharArray(chars, 0, chars.Length);
                // Shuffle is undone before XorMangle, the reverse of the order in Encrypt, because
                // each step needs the bytes exactly as the later step left them.
                Shuffle(bytes, false);
                XorMangle(bytes, false);
                var xorWordsArray = Encoding.UTF8.GetChars(bytes);

                xorWordsArray = xorWordsArray.Reverse().ToArray();

                var result = new string(xorWordsArray);
                return result;
            }
            catch
            {
                return string.Empty;
            }
        }
        #endregion
        #endregion

        #region Constructor
        public earuOEMUserSettingsXml()
        {
            // Setting Port stores "0" in ProxyPort. XmlSerializer also uses this constructor, so
            // SavePassword stays true when the file lacks that element.
            Port = 0;
            SavePassword = true;
        }
        #endregion

        #region XmlIgnore
        [XmlIgnore]
        public int Port
        {
            get
            {
                // For example, "8080" gives 8080. A non-numeric value such as "abc" also gives 0,
                // because TryParse sets 0 on failure.
                if (string.IsNullOrEmpty(ProxyPort))
                {
                    return 0;
                }
                int value;
                int.TryParse(ProxyPort, out value);
                return value;
            }
            set
            {
                ProxyPort = value.ToString();
            }
        }
        #endregion

        #region ReadXML
        #region public static earuOEMUserSettingsXml ReadXML
        /// <summary>
        /// Never returns null. On failure it returns a fresh default instance with the message in
        /// error, so callers must test error to tell a read file from defaults.
        /// </summary>
        public static earuOEMUserSettingsXml ReadXML(string fileName, out string error)
        {
            error = string.Empty;
            try
            {
                using (var streamReader = new StreamReader(fileName, Encoding.UTF8))
                {
                    var serializer = new XmlSerializer(typeof(earuOEMUserSettingsXml));
                    var setting = (earuOEMUserSettingsXml)serializer.Deserialize(streamReader);
                    return setting;
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                var setting = new earuOEMUserSettingsXml();
                return setting;
            }
        }
        #endregion

        #region private bool RemoveReadOnly(string fileName, out string error)
        /// <summary>
        /// Clears only the read-only flag and keeps the other attributes. A missing or inaccessible
        /// file gives false with the message.
        /// </summary>
        private bool RemoveReadOnly(string fileName, out string error)
        {
            error = string.Empty;
            try
            {
                var attributes = File.GetAttributes(fileName);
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
        #endregion
        #endregion

        #region Write Xml

        #region public bool WriteXML(string fileName, out string error)
        /// <summary>
        /// Keeps the parsable content of any existing file, clears read-only, creates the folder
        /// and overwrites the file. It then reads the file back, and returns true only if both the
        /// write and the read-back succeed.
        /// </summary>
        public bool WriteXML(string fileName, out string error)
        {
            error = string.Empty;
            earuOEMUserSettingsXml oldSetting = null;
            if (File.Exists(fileName))
            {
                // A file that doesn't parse gives no copy to restore. A later successful
                // RemoveReadOnly resets error to empty.
                oldSetting = ReadXML(fileName, out error);
                if (!string.IsNullOrEmpty(error))
                {
                    oldSetting = null;
                }
                if (!RemoveReadOnly(fileName, out error))
                {
                    return false;
                }
            }

            bool success;
            try
            {
                var directoryName = Path.GetDirectoryName(fileName);
                if (!Directory.Exists(directoryName))
                {
                    Directory.CreateDirectory(directoryName);
                }

                using (var streamWriter = new StreamWriter(fileName, false, Encoding.UTF8))
                {
                    var serializer = new XmlSerializer(typeof(earuOEMUserSettingsXml));
                    var ns = new XmlSerializerNamespaces();
                    // Mapping the empty prefix to the empty namespace keeps XmlSerializer from
                    // adding the xsi and xsd namespace declarations to the root element.
                    ns.Add("", "");
                    serializer.Serialize(streamWriter, this, ns);
                }
                success = true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                success = false;
            }

            string readError;
            ReadXML(fileName, out readError);
            if (!string.IsNullOrEmpty(readError))
            {
                if (success)
                {
                    // A write failure keeps its own message. Only when the write itself succeeded
                    // does the read-back message replace it.
                    error = readError;
                }
                if (oldSetting != null)
                {
                    // Restoring goes through WriteXML on the old instance, which again reads back.
                    // Its result is ignored, and this call returns false either way.
                    oldSetting.WriteXML(fileName, out readError);
                }
                return false;
            }
            return success;
        }
        #endregion
        #endregion

        #region private string GetOEMSettingsFullFileName(string oemKey, out string error)
        private string GetOEMSettingsFullFileName(string oemKey, out string error)
        {
            error = string.Empty;
            string proxyFileName;
            try
            {
                proxyFileName = FileHelper.GetBinPathFullName(out error);
                proxyFileName = Path.Combine(proxyFileName, "Xml");
                // For key "X" and bin path C:\A\bin, this gives
                // C:\A\bin\Xml\XOEMProxySettings.xml. An empty bin path gives the relative
                // "Xml\XOEMProxySettings.xml", with error set.
                proxyFileName = Path.Combine(proxyFileName, oemKey + "OEMProxySettings.xml");
            }
            catch (System.Exception ex)
            {
                proxyFileName = string.Empty;
                error = ex.Message;
            }
            return proxyFileName;
        }
        #endregion

        #region InitializeOEMSettingsXML
        #region public static earuOEMUserSettingsXml InitializeOEMSettingsXML(string oemKey, out string oemSettingsFullFileName)
        /// <summary>
        /// Returns defaults when no file exists, the file's values when it parses, and ReadXML's
        /// defaults when it doesn't; errors are only logged. Null comes only from an unexpected
        /// exception. The out path is filled even when the file is missing.
        /// </summary>
        public static earuOEMUserSettingsXml InitializeOEMSettingsXML(string oemKey, out string oemSettingsFullFileName)
        {
            oemSettingsFullFileName = string.Empty;
            try
            {
                var oemUserSettingsXml = new earuOEMUserSettingsXml();
                string error = string.Empty;
                oemSettingsFullFileName = oemUserSettingsXml.GetOEMSettingsFullFileName(oemKey, out error); // get Path to Xml.
                if (!string.IsNullOrEmpty(error))
                {
                    FileHelper.WriteEALog(string.Format("earuOEMUserSettingsXml.InitializeOEMSettingsXML-1 GetOEMSettingsFullFileName Error: {0} ", error));
                }
                if (File.Exists(oemSettingsFullFileName)) // EAOEMUserSettingsXML written?
                {
                    oemUserSettingsXml = ReadXML(oemSettingsFullFileName, out error); // Read EaOemSettingsXml Properties, returns Object InitializeOEMSettingsXML
                    if (!string.IsNullOrEmpty(error))
                    {
                        FileHelper.WriteEALog(string.Format("earuOEMUserSettingsXml.InitializeOEMSettingsXML-1 GetOEMSettingsFullFileName Error: {0} ", error));
                    }
                }
                return oemUserSettingsXml;
            }
            catch (System.Exception ex)
            {
                FileHelper.WriteEALog(string.Format("earuOEMUserSettingsXml.InitializeOEMSettingsXML-1 GetOEMSettingsFullFileName Exception: {0} ", ex.Message));
                return null;
            }
        }
        #endregion
        #endregion

        #region GetProxyFromUserSettings
        #region public IWebProxy GetProxyFromUserSettings()
        public IWebProxy GetProxyFromUserSettings()
        {
            var proxy = new WebProxy();
            if (!string.IsNullOrEmpty(ProxyAddress))
            {
                // An address without a scheme, such as "proxy.example", is taken as http.
                proxy.Address = new Uri((this.ProxyAddress.Contains(Uri.SchemeDelimiter) ? "" : Uri.UriSchemeHttp + Uri.SchemeDelimiter) + this.ProxyAddress + ":" + this.ProxyPort);
            }
            else
            {
                // With no address, the proxy gets no Address, but the credentials below are still
                // set if a user name exists.
                proxy.Address = null;
            }
            // Eventuell Credentials setzen
            if (!string.IsNullOrEmpty(ProxyUserName))
            {
                // ProxyPassword may be null here, when no password element was read.
                proxy.Credentials = new NetworkCredential(ProxyUserName, ProxyPassword);
            }
            return proxy;
        }
        #endregion

        #region public static void SetDefaultProxyFromUserSettings(string oemKey)
        /// <summary>
        /// The lock and flag make only the first successful call take effect in the process. Later
        /// calls, even with another oemKey, return at once.
        /// </summary>
        public static void SetDefaultProxyFromUserSettings(string oemKey)
        {
            lock (m_defaultProxyLock)
            {
                if (m_defaultProxySet)
                {
                    return;
                }
                string oemSettingsFilePath;
                // mit der Proxyinfo sollte es immer funktionieren.
                WebRequest.DefaultWebProxy = InitializeOEMSettingsXML(oemKey, out oemSettingsFilePath).GetProxyFromUserSettings(); // ReadXml & Get EaOemSettings for Proxy 
                m_defaultProxySet = true;
            }
        }
        #endregion

        #region m_defaultProxy
        /// <summary>
        /// Static, so this state is shared by all instances and all OEM keys.
        /// </summary>
        private static object m_defaultProxyLock = new object();
        private static bool m_defaultProxySet = false;
        #endregion
        #endregion

        #region Helper
        #region PseudoRandom
        /// <summary>
        /// A linear congruential generator: each step computes current times mul plus offset,
        /// modulo mod. Being a struct held in a local, every XorMangle or Shuffle call starts a
        /// fresh sequence from its own seed.
        /// </summary>
        private struct PseudoRandom
        {
            private const int mod = 77651167;
            private const int offset = 65115;
            private const int mul = 17;

            private Int32 m_current;

            #region Constructor
            /// <summary>
            /// The state is advanced twice, so the first value returned is the third in the
            /// sequence.
            /// </summary>
            public PseudoRandom(int seed)
            {
                m_current = seed;
                //! First entry must not be 0.
                this.Next();
                this.Next();
            }

            #region public int Next()
            public int Next()
            {
                // The state stays below mod, and the largest product, 77651166 * 17 + 65115 =
                // 1,320,134,937, fits in Int32, so the step cannot overflow.
                m_current = (m_current * mul + offset) % mod;
                return m_current;
            }
            #endregion
            #endregion
            #region Push
            public void Push(int value)
            {
                // XorMangle pushes bytes of at most 255, adding at most 10,965, so the state stays
                // non-negative and within Int32.
                m_current = (m_current + value * 43)%mod; //Assuming byte, mul-1 is already prime to mod!
            }
            #endregion
        }
        #endregion

        #endregion
    }
    #endregion
}
