/*
 * Dialog for entering a proxy address, port, user name and password, then writing the settings
 * file. The constructor takes the settings object and the target path and presets a Cancel result.
 * The Load handler wraps the settings in an earuVmProxySettings view model, binds the text boxes,
 * labels, group caption and checkbox to it, and fills the button captions from translations. Edits
 * reach the view model when a box is left or validated or when the checkbox changes, mostly
 * through WriteBindingValues. cmdOk writes the settings object to the file, records the outcome in
 * IsSuccessful and closes with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Security.Permissions;
using EAUpdater.Core;

namespace EARevitUpdater
{
    public partial class frmSaveProxySettings : DialogFormBase
    {
        private earuOEMUserSettingsXml m_UserSettings;
        private string m_SettingsFullFileName;
        private earuVmProxySettings m_VmProxySettings;
        private bool m_EventLocked;

        public frmSaveProxySettings(earuOEMUserSettingsXml userSettings, string settingsFullFileName)
        {
            InitializeComponent();

            MaximumSize = FileHelper.GetScaleSize(MaximumSize, AutoScaleDimensions);

            m_UserSettings = userSettings;
            m_SettingsFullFileName = settingsFullFileName;

            DialogResult = DialogResult.Cancel;
        }

        private void frmSaveProxySettings_Load(object sender, EventArgs e)
        {
            // Without settings the dialog closes at once with Cancel, and the view model is never
            // built.
            if (m_UserSettings == null)
            {
                DialogResult = DialogResult.Cancel;
                Close();
                return;
            }

            string strTitle = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991363", "MibeRio Elevatorarchitect software update");
            string strStep1 = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991365", "Check of update");
            AreaInfo.InfoAreaUpdate(strTitle, strStep1, "server_from_client");

            m_VmProxySettings = new earuVmProxySettings(m_UserSettings);

            strStep1 = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991937", "Update with default system proxy settings failed. You need to set up working proxy settings below. You may need to have your administrators unlock certain pages on your proxy; see this link for a list:");
            lblExplanation.Text = strStep1;
            lblLink.Text = "http://help.vendor.example/Portals/0/MC/WEB-EN/Default.htm#Admin/InstallInfo/Managing%20Installation%20Issues.htm";

            cmdOk.Text = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991396", "Update");
            cmdCancel.Text = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991397", "No");
            cmdUseDefault.Text = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991938", "Use system defaults");
            cmdNoProxy.Text = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991939", "Do not use Proxy");

            // Clearing first keeps each Add from throwing an ArgumentException when a binding for
            // that control property already exists.
            txtProxyAddress.DataBindings.Clear();
            txtProxyAddress.DataBindings.Add("Text", m_VmProxySettings, "Address");
            txtProxyPort.DataBindings.Clear();
            txtProxyPort.DataBindings.Add("Text", m_VmProxySettings, "Port");
            txtProxyUserName.DataBindings.Clear();
            txtProxyUserName.DataBindings.Add("Text", m_VmProxySettings, "Username");

            lblProxyAddress.DataBindings.Clear();
            lblProxyAddress.DataBindings.Add("Text", m_VmProxySettings, "AddressText");
            lblProxyPort.DataBindings.Clear();
            lblProxyPort.DataBindings.Add("Text", m_VmProxySettings, "PortText");
            lblProxyUserName.DataBindings.Clear();
            lblProxyUserName.DataBindings.Add("Text", m_VmProxySettings, "UsernameText");
            lblProxyPassword.DataBindings.Clear();
            lblProxyPassword.DataBindings.Add("Text", m_VmProxySettings, "PasswordText");

            grpProxy.DataBindings.Clear();
            grpProxy.DataBindings.Add("Text", m_VmProxySettings, "ProxyServerText");

            cbSavePassword.DataBindings.Clear();
            cbSavePassword.DataBindings.Add("Text", m_VmProxySettings, "SavePasswordText");
            // The checkbox has two bindings, its caption and its checked state; WriteBindingValues
            // writes both back when the box changes.
            cbSavePassword.DataBindings.Add("Checked", m_VmProxySettings, "SavePassword");

            Text = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991112", "MibeRio Elevatorarchitect for Autodesk® Revit®");

            pnlClientUpdate.BackgroundImage = GetBackGroundImageFromResources();

            txtProxyAddress.Focus();
        }

        /// <summary>
        /// A null or empty message clears the icon and sets the port text back to black; any other
        /// message shows the icon with that message and colours the text red.
        /// </summary>
        public void SetErrorManually(string errorMsg)
        {
            if (portErrorProvider == null) return;

            if ((errorMsg == null) || (errorMsg == string.Empty))
                txtProxyPort.ForeColor = Color.Black;
            else
                txtProxyPort.ForeColor = Color.Red;

            portErrorProvider.SetError(txtProxyPort, errorMsg);
        }

        public bool IsSuccessful { get; set; }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            string error;
            // The dialog closes with OK even when the write fails, so callers learn the outcome
            // only from IsSuccessful; the error message is dropped.
            IsSuccessful = m_UserSettings.WriteXML(m_SettingsFullFileName, out error);

            DialogResult = DialogResult.OK;
            Close();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        /// <summary>
        /// An empty port is accepted so the proxy can be left unset. Text that does not parse gives
        /// 0 from TryParse and is rejected like zero, a negative number or a number above the
        /// highest TCP port, for example "abc", "-5" or "123456". Cancelling keeps focus in the box
        /// until the value is fixed.
        /// </summary>
        private void txtProxyPort_Validating(object sender, CancelEventArgs e)
        {
            int iPort;
            int.TryParse(txtProxyPort.Text, out iPort);
            if ((iPort > 0 && iPort <= System.Net.IPEndPoint.MaxPort) || string.IsNullOrEmpty(txtProxyPort.Text))
            {
                // The value is pushed to the view model only after it is accepted, so a rejected
                // port never reaches it.
                WriteBindingValues(txtProxyPort.DataBindings);
                portErrorProvider.SetError(txtProxyPort, "");
            }
            else
            {
                portErrorProvider.SetError(txtProxyPort, "value is invalid");
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Writes the current control value of each binding into the view model. The flag is set
        /// back to its previous value rather than to false, so a nested call cannot clear it early.
        /// Any exception ends the loop and is swallowed, so a failure on one binding leaves the
        /// bindings after it unwritten.
        /// </summary>
        private void WriteBindingValues(ControlBindingsCollection dataBindings)
        {
            bool previousEventLocked = m_EventLocked;
            try
            {
                m_EventLocked = true;
                foreach (Binding b in dataBindings)
                    b.WriteValue();
            }
            catch { }
            finally
            {
                m_EventLocked = previousEventLocked;
            }
        }

        private void txtProxyAddress_Leave(object sender, EventArgs e)
        {
            WriteBindingValues(txtProxyAddress.DataBindings);
        }

        private void txtProxyUserName_Leave(object sender, EventArgs e)
        {
            WriteBindingValues(txtProxyUserName.DataBindings);
        }

        /// <summary>
        /// The password box has no binding, so this handler is its only path to the view model, and
        /// it runs only after validation succeeds.
        /// </summary>
        private void txtProxyPassword_Validated(object sender, EventArgs e)
        {
            if (m_VmProxySettings != null)
                m_VmProxySettings.Password = txtProxyPassword.Text;
        }

        /// <summary>
        /// Only the address and port change, and the user name and password are kept.
        /// DefaultAddress and DefaultPort are null and 0 unless the caller sets them first.
        /// </summary>
        private void cmdUseDefault_Click(object sender, EventArgs e)
        {
            m_VmProxySettings.Address = DefaultAddress;
            m_VmProxySettings.Port = DefaultPort;
        }

        private void cmdNoProxy_Click(object sender, EventArgs e)
        {
            // Unlike cmdUseDefault, this also empties the user name and password.
            m_VmProxySettings.Address = string.Empty;
            m_VmProxySettings.Port = 0;
            m_VmProxySettings.Username = string.Empty;
            m_VmProxySettings.Password = string.Empty;
        }

        public string DefaultAddress { get; set; }
        public int DefaultPort { get; set; }

        private void lblLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The link text itself is the target, and it is handed to Process.Start as it stands.
            System.Diagnostics.Process.Start(lblLink.Text);
        }

        private void cbSavePassword_CheckedChanged(object sender, EventArgs e)
        {
            // Pushes the new checked state to the view model at once rather than waiting for
            // validation.
            WriteBindingValues(cbSavePassword.DataBindings);
        }
    }
}
