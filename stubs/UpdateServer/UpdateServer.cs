// Stand-in for the vendor's update server, which cannot be had here: a small working replacement.
// It answers the update client's three SOAP calls from the package zips in a folder, named
// <product version>_<version>.zip (for example EA2021_01_00_0000.zip), and serves the other files
// of that folder (the client packages) by name. It answers for any host name, so clients reach it
// through http_proxy=http://127.0.0.1:PORT. Given a user and a password it acts as a proxy that
// asks for Basic credentials (407) until a request carries them.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;

namespace UpdateServer
{
    public class Program
    {
        private const string NAMESPACE = "http://tempuri.org/";
        private const int CHUNKSIZE = 65536;

        private readonly string m_Folder;
        private readonly string m_ProxyAuthorization;

        public Program(string folder, string user, string password)
        {
            m_Folder = folder;
            if (!string.IsNullOrEmpty(user))
            {
                m_ProxyAuthorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));
            }
        }

        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: UpdateServer.exe PORT PACKAGEFOLDER [PROXYUSER PROXYPASSWORD]");
                return 1;
            }
            var listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://*:{0}/", args[0]));
            listener.Start();
            Console.WriteLine("Update server on port {0}, packages from {1}", args[0], Path.GetFullPath(args[1]));
            new Program(args[1], args.Length > 3 ? args[2] : null, args.Length > 3 ? args[3] : null).Serve(listener);
            return 0;
        }

        public void Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error: " + ex.Message);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            Console.WriteLine("{0} {1}", request.HttpMethod, request.Url);
            if (m_ProxyAuthorization != null && request.Headers["Proxy-Authorization"] != m_ProxyAuthorization)
            {
                response.StatusCode = 407;
                response.AddHeader("Proxy-Authenticate", "Basic realm=\"UpdateServer\"");
                return;
            }
            if (request.HttpMethod != "POST")
            {
                string file = Path.Combine(m_Folder, Path.GetFileName(request.Url.AbsolutePath));
                if (!File.Exists(file))
                {
                    response.StatusCode = 404;
                    return;
                }
                byte[] bytes = File.ReadAllBytes(file);
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
                return;
            }
            var document = new XmlDocument();
            document.Load(request.InputStream);
            var ns = new XmlNamespaceManager(document.NameTable);
            ns.AddNamespace("soap", "http://schemas.xmlsoap.org/soap/envelope/");
            XmlElement call = (XmlElement)document.SelectSingleNode("/soap:Envelope/soap:Body/*", ns);
            Func<string, string> value = name => call.GetElementsByTagName(name, NAMESPACE).Cast<XmlNode>().Select(n => n.InnerText).FirstOrDefault();
            string[] results;
            switch (call.LocalName)
            {
                case "CheckVersion":
                    results = CheckVersion(value("productVersion"), value("version"));
                    break;
                case "DownloadFileSizeWithLog":
                    Console.WriteLine("Client: {0}", value("infos"));
                    results = DownloadFileSize(value("productVersion"));
                    break;
                case "DownloadFile":
                    results = DownloadFile(value("uploadedFullName"), long.Parse(value("lastByte")));
                    break;
                default:
                    response.StatusCode = 500;
                    return;
            }
            WriteSoapResponse(response, call.LocalName, results);
        }

        /// <summary>
        /// The newest package of the product, or null when the server has none.
        /// </summary>
        private FileInfo NewestPackage(string productVersion, out Version version)
        {
            version = null;
            FileInfo newest = null;
            foreach (var file in new DirectoryInfo(m_Folder).GetFiles(productVersion + "_*.zip"))
            {
                Version fileVersion = ParseVersion(Path.GetFileNameWithoutExtension(file.Name).Substring(productVersion.Length + 1));
                if (fileVersion != null && (version == null || fileVersion > version))
                {
                    version = fileVersion;
                    newest = file;
                }
            }
            return newest;
        }

        /// <summary>
        /// "01_02_0003" (what the client sends before ";64bit") gives 1.2.3.
        /// </summary>
        private static Version ParseVersion(string text)
        {
            int[] parts;
            try
            {
                parts = text.Split(';')[0].Split('_').Select(int.Parse).ToArray();
            }
            catch (FormatException)
            {
                return null;
            }
            return parts.Length == 3 ? new Version(parts[0], parts[1], parts[2]) : null;
        }

        private string[] CheckVersion(string productVersion, string clientVersion)
        {
            Version newest;
            if (NewestPackage(productVersion, out newest) == null)
            {
                return new[] { "Error_Exception", "false" };
            }
            Version client = ParseVersion(clientVersion);
            bool updateAvailable = client == null || newest > client;
            return new[] { "Success", updateAvailable ? "true" : "false" };
        }

        private string[] DownloadFileSize(string productVersion)
        {
            Version newest;
            FileInfo package = NewestPackage(productVersion, out newest);
            if (package == null)
            {
                return new[] { "0", "", "No package for " + productVersion };
            }
            return new[] { package.Length.ToString(), package.Name, "" };
        }

        private string[] DownloadFile(string name, long lastByte)
        {
            string file = Path.Combine(m_Folder, Path.GetFileName(name));
            if (!File.Exists(file))
            {
                return new[] { "Error_Exception", "", "No file " + name };
            }
            using (var stream = File.OpenRead(file))
            {
                stream.Seek(lastByte, SeekOrigin.Begin);
                var buffer = new byte[CHUNKSIZE];
                int read = stream.Read(buffer, 0, buffer.Length);
                return new[] { "Success", Convert.ToBase64String(buffer, 0, read), "" };
            }
        }

        private static readonly string[][] ResultNames =
        {
            new[] { "CheckVersion", "CheckVersionResult", "updateAvailable" },
            new[] { "DownloadFileSizeWithLog", "DownloadFileSizeWithLogResult", "uploadedFullName", "fileHeader" },
            new[] { "DownloadFile", "DownloadFileResult", "binFile", "message" }
        };

        private static void WriteSoapResponse(HttpListenerResponse response, string method, string[] results)
        {
            string[] names = ResultNames.First(n => n[0] == method);
            var body = new StringBuilder();
            for (int i = 0; i < results.Length; i++)
            {
                body.AppendFormat("<{0}>{1}</{0}>", names[i + 1], System.Security.SecurityElement.Escape(results[i]));
            }
            string xml = string.Format(
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><{0}Response xmlns=\"{1}\">{2}</{0}Response></soap:Body></soap:Envelope>",
                method, NAMESPACE, body);
            byte[] bytes = Encoding.UTF8.GetBytes(xml);
            response.ContentType = "text/xml; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }
}
