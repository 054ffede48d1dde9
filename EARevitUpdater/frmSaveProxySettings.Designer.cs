namespace EARevitUpdater
{
    partial class frmSaveProxySettings
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlAllSelectControls = new System.Windows.Forms.Panel();
            this.pnlClientUpdate = new System.Windows.Forms.Panel();
            this.lblLink = new System.Windows.Forms.LinkLabel();
            this.lblExplanation = new System.Windows.Forms.Label();
            this.grpProxy = new System.Windows.Forms.GroupBox();
            this.txtProxyPassword = new System.Windows.Forms.TextBox();
            this.txtProxyUserName = new System.Windows.Forms.TextBox();
            this.txtProxyPort = new System.Windows.Forms.TextBox();
            this.txtProxyAddress = new System.Windows.Forms.TextBox();
            this.lblProxyUserName = new System.Windows.Forms.Label();
            this.lblProxyPort = new System.Windows.Forms.Label();
            this.lblProxyPassword = new System.Windows.Forms.Label();
            this.lblProxyAddress = new System.Windows.Forms.Label();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOk = new System.Windows.Forms.Button();
            this.pnlCommand = new System.Windows.Forms.Panel();
            this.cmdNoProxy = new System.Windows.Forms.Button();
            this.cmdUseDefault = new System.Windows.Forms.Button();
            this.portErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.cbSavePassword = new System.Windows.Forms.CheckBox();
            this.pnlAllSelectControls.SuspendLayout();
            this.pnlClientUpdate.SuspendLayout();
            this.grpProxy.SuspendLayout();
            this.pnlCommand.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.portErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlAllSelectControls
            // 
            this.pnlAllSelectControls.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlAllSelectControls.Controls.Add(this.pnlClientUpdate);
            this.pnlAllSelectControls.Location = new System.Drawing.Point(0, 55);
            this.pnlAllSelectControls.Name = "pnlAllSelectControls";
            this.pnlAllSelectControls.Size = new System.Drawing.Size(719, 235);
            this.pnlAllSelectControls.TabIndex = 4;
            // 
            // pnlClientUpdate
            // 
            this.pnlClientUpdate.Controls.Add(this.lblLink);
            this.pnlClientUpdate.Controls.Add(this.lblExplanation);
            this.pnlClientUpdate.Controls.Add(this.grpProxy);
            this.pnlClientUpdate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlClientUpdate.Location = new System.Drawing.Point(0, 0);
            this.pnlClientUpdate.Name = "pnlClientUpdate";
            this.pnlClientUpdate.Size = new System.Drawing.Size(719, 235);
            this.pnlClientUpdate.TabIndex = 9;
            // 
            // lblLink
            // 
            this.lblLink.ActiveLinkColor = System.Drawing.Color.LemonChiffon;
            this.lblLink.AutoSize = true;
            this.lblLink.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.lblLink.Location = new System.Drawing.Point(9, 46);
            this.lblLink.Name = "lblLink";
            this.lblLink.Size = new System.Drawing.Size(37, 13);
            this.lblLink.TabIndex = 4;
            this.lblLink.TabStop = true;
            this.lblLink.Text = "lblLink";
            this.lblLink.VisitedLinkColor = System.Drawing.Color.White;
            this.lblLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblLink_LinkClicked);
            // 
            // lblExplanation
            // 
            this.lblExplanation.Location = new System.Drawing.Point(9, 9);
            this.lblExplanation.Name = "lblExplanation";
            this.lblExplanation.Size = new System.Drawing.Size(700, 37);
            this.lblExplanation.TabIndex = 3;
            this.lblExplanation.Text = "lblExplanation";
            // 
            // grpProxy
            // 
            this.grpProxy.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(11)))), ((int)(((byte)(105)))));
            this.grpProxy.Controls.Add(this.cbSavePassword);
            this.grpProxy.Controls.Add(this.txtProxyPassword);
            this.grpProxy.Controls.Add(this.txtProxyUserName);
            this.grpProxy.Controls.Add(this.txtProxyPort);
            this.grpProxy.Controls.Add(this.txtProxyAddress);
            this.grpProxy.Controls.Add(this.lblProxyUserName);
            this.grpProxy.Controls.Add(this.lblProxyPort);
            this.grpProxy.Controls.Add(this.lblProxyPassword);
            this.grpProxy.Controls.Add(this.lblProxyAddress);
            this.grpProxy.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.grpProxy.ForeColor = System.Drawing.Color.White;
            this.grpProxy.Location = new System.Drawing.Point(0, 62);
            this.grpProxy.Name = "grpProxy";
            this.grpProxy.Size = new System.Drawing.Size(719, 173);
            this.grpProxy.TabIndex = 2;
            this.grpProxy.TabStop = false;
            this.grpProxy.Text = "groupBox1";
            // 
            // txtProxyPassword
            // 
            this.txtProxyPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProxyPassword.Location = new System.Drawing.Point(276, 104);
            this.txtProxyPassword.Name = "txtProxyPassword";
            this.txtProxyPassword.PasswordChar = '*';
            this.txtProxyPassword.Size = new System.Drawing.Size(419, 20);
            this.txtProxyPassword.TabIndex = 3;
            this.txtProxyPassword.UseSystemPasswordChar = true;
            this.txtProxyPassword.Validated += new System.EventHandler(this.txtProxyPassword_Validated);
            // 
            // txtProxyUserName
            // 
            this.txtProxyUserName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProxyUserName.Location = new System.Drawing.Point(276, 78);
            this.txtProxyUserName.Name = "txtProxyUserName";
            this.txtProxyUserName.Size = new System.Drawing.Size(419, 20);
            this.txtProxyUserName.TabIndex = 2;
            this.txtProxyUserName.Leave += new System.EventHandler(this.txtProxyUserName_Leave);
            // 
            // txtProxyPort
            // 
            this.txtProxyPort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.portErrorProvider.SetIconAlignment(this.txtProxyPort, System.Windows.Forms.ErrorIconAlignment.TopRight);
            this.txtProxyPort.Location = new System.Drawing.Point(276, 52);
            this.txtProxyPort.Name = "txtProxyPort";
            this.txtProxyPort.Size = new System.Drawing.Size(419, 20);
            this.txtProxyPort.TabIndex = 1;
            this.txtProxyPort.Validating += new System.ComponentModel.CancelEventHandler(this.txtProxyPort_Validating);
            // 
            // txtProxyAddress
            // 
            this.txtProxyAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProxyAddress.Location = new System.Drawing.Point(276, 26);
            this.txtProxyAddress.Name = "txtProxyAddress";
            this.txtProxyAddress.Size = new System.Drawing.Size(419, 20);
            this.txtProxyAddress.TabIndex = 0;
            this.txtProxyAddress.Leave += new System.EventHandler(this.txtProxyAddress_Leave);
            // 
            // lblProxyUserName
            // 
            this.lblProxyUserName.Location = new System.Drawing.Point(13, 81);
            this.lblProxyUserName.Name = "lblProxyUserName";
            this.lblProxyUserName.Size = new System.Drawing.Size(257, 23);
            this.lblProxyUserName.TabIndex = 0;
            this.lblProxyUserName.Text = "lblProxyUserName";
            // 
            // lblProxyPort
            // 
            this.lblProxyPort.Location = new System.Drawing.Point(13, 55);
            this.lblProxyPort.Name = "lblProxyPort";
            this.lblProxyPort.Size = new System.Drawing.Size(257, 23);
            this.lblProxyPort.TabIndex = 0;
            this.lblProxyPort.Text = "lblProxyPort";
            // 
            // lblProxyPassword
            // 
            this.lblProxyPassword.Location = new System.Drawing.Point(13, 107);
            this.lblProxyPassword.Name = "lblProxyPassword";
            this.lblProxyPassword.Size = new System.Drawing.Size(257, 23);
            this.lblProxyPassword.TabIndex = 0;
            this.lblProxyPassword.Text = "lblProxyPassword";
            // 
            // lblProxyAddress
            // 
            this.lblProxyAddress.Location = new System.Drawing.Point(13, 29);
            this.lblProxyAddress.Name = "lblProxyAddress";
            this.lblProxyAddress.Size = new System.Drawing.Size(257, 23);
            this.lblProxyAddress.TabIndex = 0;
            this.lblProxyAddress.Text = "lblProxyAddress";
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCancel.Location = new System.Drawing.Point(600, 9);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(97, 23);
            this.cmdCancel.TabIndex = 2;
            this.cmdCancel.Text = "cmdCancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOk
            // 
            this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOk.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOk.Location = new System.Drawing.Point(497, 10);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(97, 23);
            this.cmdOk.TabIndex = 1;
            this.cmdOk.Text = "cmdOk";
            this.cmdOk.UseVisualStyleBackColor = true;
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // pnlCommand
            // 
            this.pnlCommand.Controls.Add(this.cmdNoProxy);
            this.pnlCommand.Controls.Add(this.cmdUseDefault);
            this.pnlCommand.Controls.Add(this.cmdOk);
            this.pnlCommand.Controls.Add(this.cmdCancel);
            this.pnlCommand.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlCommand.Location = new System.Drawing.Point(0, 276);
            this.pnlCommand.Name = "pnlCommand";
            this.pnlCommand.Size = new System.Drawing.Size(709, 45);
            this.pnlCommand.TabIndex = 5;
            // 
            // cmdNoProxy
            // 
            this.cmdNoProxy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdNoProxy.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdNoProxy.Location = new System.Drawing.Point(115, 10);
            this.cmdNoProxy.Name = "cmdNoProxy";
            this.cmdNoProxy.Size = new System.Drawing.Size(97, 23);
            this.cmdNoProxy.TabIndex = 4;
            this.cmdNoProxy.Text = "cmdNoProxy";
            this.cmdNoProxy.UseVisualStyleBackColor = true;
            this.cmdNoProxy.Click += new System.EventHandler(this.cmdNoProxy_Click);
            // 
            // cmdUseDefault
            // 
            this.cmdUseDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdUseDefault.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdUseDefault.Location = new System.Drawing.Point(12, 10);
            this.cmdUseDefault.Name = "cmdUseDefault";
            this.cmdUseDefault.Size = new System.Drawing.Size(97, 23);
            this.cmdUseDefault.TabIndex = 3;
            this.cmdUseDefault.Text = "cmdUseDefault";
            this.cmdUseDefault.UseVisualStyleBackColor = true;
            this.cmdUseDefault.Click += new System.EventHandler(this.cmdUseDefault_Click);
            // 
            // portErrorProvider
            // 
            this.portErrorProvider.ContainerControl = this;
            // 
            // cbSavePassword
            // 
            this.cbSavePassword.AutoSize = true;
            this.cbSavePassword.Location = new System.Drawing.Point(276, 131);
            this.cbSavePassword.Name = "cbSavePassword";
            this.cbSavePassword.Size = new System.Drawing.Size(109, 17);
            this.cbSavePassword.TabIndex = 5;
            this.cbSavePassword.Text = "cbSavePassword";
            this.cbSavePassword.UseVisualStyleBackColor = true;
            this.cbSavePassword.CheckedChanged += new System.EventHandler(this.cbSavePassword_CheckedChanged);
            // 
            // frmSaveProxySettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(11)))), ((int)(((byte)(105)))));
            this.ClientSize = new System.Drawing.Size(709, 321);
            this.Controls.Add(this.pnlCommand);
            this.Controls.Add(this.pnlAllSelectControls);
            this.ForeColor = System.Drawing.Color.White;
            this.MaximumSize = new System.Drawing.Size(725, 365);
            this.MinimumSize = new System.Drawing.Size(725, 365);
            this.Name = "frmSaveProxySettings";
            this.Load += new System.EventHandler(this.frmSaveProxySettings_Load);
            this.Controls.SetChildIndex(this.pnlAllSelectControls, 0);
            this.Controls.SetChildIndex(this.pnlCommand, 0);
            this.pnlAllSelectControls.ResumeLayout(false);
            this.pnlClientUpdate.ResumeLayout(false);
            this.pnlClientUpdate.PerformLayout();
            this.grpProxy.ResumeLayout(false);
            this.grpProxy.PerformLayout();
            this.pnlCommand.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.portErrorProvider)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pnlAllSelectControls;
        private System.Windows.Forms.Panel pnlClientUpdate;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdOk;
        private System.Windows.Forms.Panel pnlCommand;
        private System.Windows.Forms.GroupBox grpProxy;
        private System.Windows.Forms.TextBox txtProxyPassword;
        private System.Windows.Forms.TextBox txtProxyUserName;
        private System.Windows.Forms.TextBox txtProxyPort;
        private System.Windows.Forms.TextBox txtProxyAddress;
        private System.Windows.Forms.Label lblProxyUserName;
        private System.Windows.Forms.Label lblProxyPort;
        private System.Windows.Forms.Label lblProxyPassword;
        private System.Windows.Forms.Label lblProxyAddress;
        private System.Windows.Forms.ErrorProvider portErrorProvider;
        private System.Windows.Forms.Button cmdNoProxy;
        private System.Windows.Forms.Button cmdUseDefault;
        private System.Windows.Forms.Label lblExplanation;
        private System.Windows.Forms.LinkLabel lblLink;
        private System.Windows.Forms.CheckBox cbSavePassword;
    }
}
