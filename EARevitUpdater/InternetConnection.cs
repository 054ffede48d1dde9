/*
 * Checks whether a URL answers an HTTP request and, when the failure looks proxy-related, retries
 * through proxy settings taken from the OEM user settings. IsConnectionSuccess sends one request
 * with a 30-second timeout. On certain WebException statuses, or on a 403/407 message while the
 * stored connection flags carry the proxy bit, it calls ConfigureProxy first without and then with
 * a dialog. Each time it stores the resulting proxy in the shared static m_proxy and calls itself
 * once more with the dialog disabled. A successful retry also makes that proxy the process-wide
 * WebRequest.DefaultWebProxy. m_Connection only changes through InternetGetConnectedState() or the
 * Connection setter, so the proxy-bit test sees whatever those last stored.
 */
using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using EAUpdater.Core;

namespace EARevitUpdater
{
    public static class InternetConnection
    {
        /// <summary>
        /// Discards the error text and leaves the proxy dialog enabled on failure.
        /// </summary>
        public static bool IsConnectionSuccess(string url, string OEMkey)
        {
            string error;
            return InternetConnection.IsConnectionSuccess(url, OEMkey, out error);
        }

        /// <summary>
        /// Proxy built from user settings after a failed check. It stays null until
        /// SetProxyFromUserSettings runs, and while null, requests fall back to the system default
        /// proxy.
        /// </summary>
        private static IWebProxy m_proxy;

        /// <summary>
        /// Reads WebRequest.DefaultWebProxy at call time, so it reflects a default replaced after a
        /// successful proxy retry.
        /// </summary>
        public static IWebProxy Proxy
        {
            get
            {
                if (m_proxy == null)
                {
                    return WebRequest.DefaultWebProxy;
                }
                else
                {
                    return m_proxy;
                }
            }
        }

        /// <summary>
        /// Bit set of connection flags, overwritten in place through the ref parameter of the
        /// native call. IsConnectionSuccess tests only the proxy bit.
        /// </summary>
        private static uint m_Connection = (uint)INTERNET_CONNECTION.INTERNET_CONNECTION_OFFLINE;

        [DllImport("wininet.dll")]
        public extern static bool InternetGetConnectedState(ref uint connected, uint reserved);

        /// <summary>
        /// Runs once before the class is first used, so requests through the default proxy
        /// authenticate with the current Windows user's network credentials.
        /// </summary>
        static InternetConnection()
        {
            WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultNetworkCredentials;
        }

        /// <summary>
        /// Each wrapper returns null instead of throwing, both for null input and for any exception
        /// from the protected WebClient factory it calls.
        /// </summary>
        private class XTWebClient : WebClient
        {
            //Expose protected method via public wrapper
            public WebRequest GetWebRequestFromAddress(Uri address)
            {
                if (address == null)
                    return null;

                try
                {
                    return base.GetWebRequest(address);
                }
                catch
                {
                    return null;
                }
            }

            //Expose protected method via public wrapper
            public WebResponse GetWebResponseFromRequest(WebRequest request)
            {
                if (request == null)
                    return null;

                try
                {
                    return base.GetWebResponse(request);
                }
                catch 
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns true only when a response arrives, either directly or after one proxy retry.
        /// Retries pass showProxyDialogOnFail as false, so a retry can neither prompt again nor
        /// recurse further.
        /// </summary>
        public static bool IsConnectionSuccess(string url, string OEMkey, out string error, bool showProxyDialogOnFail = true)
        {
            error = string.Empty;
            WebRequest wRequest = null;
            try
            {
                // A malformed URL throws here as a non-web exception and ends in the last catch
                // without any proxy retry.
                wRequest = WebRequest.Create(new Uri(url));
                if (m_proxy != null)
                    wRequest.Proxy = m_proxy;

                if (wRequest == null)
                    return false;
                // 30000 ms is 30 s. A timeout gives status Timeout, which is not in the retry list
                // below.
                wRequest.Timeout = 30000;
                WebResponse response = wRequest.GetResponse();
                if (response == null)
                    return false;

                // Only reachability matters, so the body is never read; closing and aborting free
                // the connection at once.
                response.Close();
                wRequest.Abort();
                wRequest = null;
                return true;
            } catch(WebException ex)
            {
                error = ex.Message;
                if (wRequest != null)
                    wRequest.Abort();
                wRequest = null;

                // Logged before any retry, so every failed attempt, recursive ones included,
                // leaves its own log line.
                UpdateWorker.GetCommands().WriteLog(string.Format("InternetConnection.IsConnectionSuccess: Error checking '{0}': {1}",
                                url, error), false);
                var retryWithProxy = false;
                // These four statuses start the proxy path regardless of the connection flags.
                // ProtocolError covers HTTP error replies such as 403 or 407.
                switch (ex.Status)
                {
                    case WebExceptionStatus.ProtocolError:
                    case WebExceptionStatus.NameResolutionFailure:
                    case WebExceptionStatus.ConnectFailure:
                    case WebExceptionStatus.RequestProhibitedByProxy:
                        retryWithProxy = true;
                        break;
                    default:
                        break;
                }

                //für Fehler-Code 403/407 und Internet-Einstellungen == INTERNET_CONNECTION.INTERNET_CONNECTION_PROXY werden die Proxy-Einstellungen abgefragt
                if (retryWithProxy || ((error.Contains("403") || error.Contains("407")) && (m_Connection & (uint)INTERNET_CONNECTION.INTERNET_CONNECTION_PROXY) != 0)) //bsp(403):"Der Remoteserver gab einen Fehler zurück: (403), Proxy-verboten"
                {
                    // The first attempt uses the saved or system-default proxy without asking. If
                    // its retry fails or throws, the second attempt opens the dialog so the user
                    // can change and save the settings. Both are skipped when
                    // showProxyDialogOnFail is false.
                    earuOEMUserSettingsXml userSettings = null;
                    if (showProxyDialogOnFail && ConfigureProxy(url, OEMkey, out userSettings, false))
                    {
                        try
                        {
                            SetProxyFromUserSettings(userSettings);
                            if (InternetConnection.IsConnectionSuccess(url, OEMkey, out error, false))
                            {
                                // Later WebRequest.Create calls and the Proxy property fall back
                                // to this proxy.
                                WebRequest.DefaultWebProxy = m_proxy;
                                return true;
                            }
                        }
                        catch (Exception exProxy)
                        {
                            error = ex.Message;
                            UpdateWorker.GetCommands().WriteLog(string.Format("InternetConnection.IsConnectionSuccess: Error checking '{0}': {1}",
                                url, exProxy.Message), false);
                        }
                    }

                    //wenn der default Proxy Setup nicht funktioniert wird die benutzerspezifische Einstellung aus der userSettings genommen
                    if (showProxyDialogOnFail && ConfigureProxy(url, OEMkey, out userSettings, true))
                    {
                        try
                        {
                            SetProxyFromUserSettings(userSettings);
                            if (InternetConnection.IsConnectionSuccess(url, OEMkey, out error, false))
                            {
                                WebRequest.DefaultWebProxy = m_proxy;
                                return true;
                            }
                        }
                        catch (Exception exProxy)
                        {
                            error = ex.Message;
                            UpdateWorker.GetCommands().WriteLog(string.Format("InternetConnection.IsConnectionSuccess: Error checking '{0}': {1}",
                                url, exProxy.Message), false);
                            return false;
                        }
                    }
                }
                // Reached when no retry applied, the user cancelled the dialog, or both retries
                // failed.
                return false;
            }
            catch(Exception exGlobal)
            {
                error = exGlobal.Message;
                if(wRequest != null)
                    wRequest.Abort();
                wRequest = null;
                UpdateWorker.GetCommands().WriteLog(string.Format("InternetConnection.IsConnectionSuccess: Error checking '{0}': {1}",
                                url, error), false);
                return false;
            }
        }

        private static void SetProxyFromUserSettings(earuOEMUserSettingsXml userSettings)
        {
            m_proxy = userSettings.GetProxyFromUserSettings();
        }

        /// <summary>
        /// Returns true whenever showDialog is false, and otherwise only when the dialog closes
        /// with OK; in that case the trimmed settings are also written to the settings file.
        /// </summary>
        public static bool ConfigureProxy(string urlToGetDefaultProxyFor, string OEMkey, out earuOEMUserSettingsXml userSettings, bool showDialog)
        {
            string settingsFullFileName;
            userSettings = earuOEMUserSettingsXml.InitializeOEMSettingsXML(OEMkey, out settingsFullFileName);

            // Asks the system proxy which proxy URI it would use for this destination.
            var uriDefault = WebRequest.DefaultWebProxy.GetProxy(new Uri(urlToGetDefaultProxyFor));
            var defaultProxyAddress = uriDefault.AbsoluteUri;
            var defaultProxyPort = uriDefault.Port.ToString();
            if (!uriDefault.IsDefaultPort)
                defaultProxyAddress = defaultProxyAddress.Replace(":" + defaultProxyPort, string.Empty);

            //erhalten Sie vom DefaultProxy die ProxyAddress, ProxyPort-Adresse
            if(string.IsNullOrEmpty(userSettings.ProxyAddress))
            {
                // Only an empty saved address is replaced, and a saved address keeps its saved
                // port.
                userSettings.ProxyAddress = defaultProxyAddress;
                userSettings.ProxyPort = defaultProxyPort;
            }
            CullProxyURI(userSettings);

            //fragt Sie nach den User ProxyAddress ProxyPort Settings ob diese noch geändert werden soll 
            if(showDialog)
            {
                using (var dlg = new frmSaveProxySettings(userSettings, settingsFullFileName))
                {
                    dlg.DefaultAddress = defaultProxyAddress;
                    int port;
                    // The default port reaches the dialog only if it parses as an int.
                    if (int.TryParse(defaultProxyPort, out port))
                        dlg.DefaultPort = port;
                    if (dlg.ShowDialog() == DialogResult.OK) 
                    {
                        CullProxyURI(userSettings);
                        string error;
                        userSettings.WriteXML(settingsFullFileName, out error);
                        return true;
                    }
                    else
                        return false;
                }
            }
            return true;
        }

        private static void CullProxyURI(earuOEMUserSettingsXml userSettings)
        {
            if(userSettings.ProxyAddress == null)
                userSettings.ProxyAddress = string.Empty;
            while (userSettings.ProxyAddress.EndsWith("/"))
                userSettings.ProxyAddress =
                    userSettings.ProxyAddress.Substring(0, userSettings.ProxyAddress.Length - 1);
        }

        public static uint Connection
        {
            get { return m_Connection; }
            set { m_Connection = value; }
        }

        /// <summary>
        /// Overwrites m_Connection with the flags the system reports and returns the native result.
        /// </summary>
        public static bool InternetGetConnectedState()
        {
            return InternetConnection.InternetGetConnectedState(ref m_Connection, 0);
        }
    }
}
