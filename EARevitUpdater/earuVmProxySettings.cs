/*
 * View model for editing proxy settings. Each editable property reads and writes straight through
 * to the user settings object passed to the constructor, so edits land there immediately. Every
 * setter raises PropertyChanged for itself. Setters that affect FinishEnabled also raise it for
 * that derived flag, so bound controls re-evaluate it. Label properties fetch translated text on
 * every read, and the IDataErrorInfo members report no errors.
 */
using EAUpdater.Core;
using System;
using System.ComponentModel;

namespace EARevitUpdater
{
    [System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
    public class earuVmProxySettings : INotifyPropertyChanged, IDataErrorInfo
    {
        earuOEMUserSettingsXml m_UserSettings;
        /// <summary>
        /// This flag is held only in this object, not in the settings, and is set from outside to
        /// block FinishEnabled.
        /// </summary>
        bool m_PortIsInvalid;
        public earuVmProxySettings(earuOEMUserSettingsXml userSettings)
        {
            m_UserSettings = userSettings;
        }


        public string Address
        {
            get
            {
                // Only this getter handles a missing settings object, returning an empty address
                // so FinishEnabled reads false.
                if (m_UserSettings != null)
                {
                    return m_UserSettings.ProxyAddress;
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                m_UserSettings.ProxyAddress = value;
                RaisePropertyChanged("Address");
                RaisePropertyChanged("FinishEnabled");
            }
        }

        public int Port
        {
            get
            {
                return m_UserSettings.Port;
            }
            set
            {
                m_UserSettings.Port = value;
                RaisePropertyChanged("Port");
                RaisePropertyChanged("FinishEnabled");
            }
        }

        public bool PortIsInvalid
        {
            get
            {
                return m_PortIsInvalid;
            }
            set
            {
                m_PortIsInvalid = value;
                RaisePropertyChanged("PortIsInvalid");
                RaisePropertyChanged("FinishEnabled");
            }
        }

        public string Username
        {
            get
            {
                return m_UserSettings.ProxyUserName;
            }
            set
            {
                m_UserSettings.ProxyUserName = value;
                RaisePropertyChanged("Username");
                RaisePropertyChanged("FinishEnabled");
            }
        }

        /// <summary>
        /// The password can be written into the settings but is never read back through this class.
        /// It raises no FinishEnabled change because that flag ignores the password.
        /// </summary>
        public string Password
        {
            set
            {
                m_UserSettings.ProxyPassword = value;
                RaisePropertyChanged("Password");
            }
        }

        public bool SavePassword
        {
            get
            {
                return m_UserSettings.SavePassword;
            }
            set
            {
                m_UserSettings.SavePassword = value;
                RaisePropertyChanged("SavePassword");
            }
        }
        public bool FinishEnabled
        {
            get
            {
                // For example, an address of three spaces passes the null check but trims to
                // empty, so the result is false. Likewise, a port of 0 or a PortIsInvalid of true
                // disables finishing whatever the address is.
                return !string.IsNullOrEmpty(Address) &&
                       Address.Trim() != "" &&
                       Port > 0 &&
                       !PortIsInvalid;
            }
        }

        public string ProxyServerText
        {
            get
            {
                // Each label is looked up by its key on every read, with the English text passed
                // alongside. The field labels append a colon to the result.
                return earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991651", "Proxy server");
            }
        }

        public string AddressText
        {
            get
            {
                return earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991186", "Address") + ":";
            }
        }

        public string PortText
        {
            get
            {
                return earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991649", "Port") + ":";
            }
        }

        public string UsernameText
        {
            get
            {
                return earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991648", "Username") + ":";
            }
        }

        public string PasswordText
        {
            get
            {
                return earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991650", "Password") + ":";
            }
        }

        public string SavePasswordText
        {
            get
            {
                return earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991940", "Remember Password");
            }
        }



        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        public void RaisePropertyChanged(String propertyName)
        {
            // Raising is skipped when nothing is subscribed, so setters can run before any binding
            // exists.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion //_INotifyPropertyChanged Members

        #region IDataErrorInfo Members
        public string Error
        {
            // An empty Error and a null per-column result mean no validation message is ever
            // reported through IDataErrorInfo.
            get { return String.Empty; }
        }

        public string this[string columnName]
        {
            get
            {
                return null;
            }
        }
        #endregion //_IDataErrorInfo Members
    }
}
