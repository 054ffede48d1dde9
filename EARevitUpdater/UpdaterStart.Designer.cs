namespace EARevitUpdater
{
    partial class UpdaterStart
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

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlAllSelectControls = new System.Windows.Forms.Panel();
            this.pnlClientUpdate = new System.Windows.Forms.Panel();
            this.lblUpdateStart = new System.Windows.Forms.Label();
            this.pnlMibeRioUpdate = new System.Windows.Forms.Panel();
            this.pnlControl = new System.Windows.Forms.Panel();
            this.lblOemKey = new System.Windows.Forms.Label();
            this.chkAlsoEAA = new System.Windows.Forms.CheckBox();
            this.lblSelectPackageUpdateServer = new System.Windows.Forms.Label();
            this.ddlServerToUpdatePackages = new System.Windows.Forms.ComboBox();
            this.chkAlsoUsedDevelopmentPackages = new System.Windows.Forms.CheckBox();
            this.cmdShowClientDirectory = new System.Windows.Forms.Button();
            this.cmdCleanClient = new System.Windows.Forms.Button();
            this.lblSelectServer = new System.Windows.Forms.Label();
            this.ddlServerSelect = new System.Windows.Forms.ComboBox();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOk = new System.Windows.Forms.Button();
            this.pnlCommand = new System.Windows.Forms.Panel();
            this.pnlAllSelectControls.SuspendLayout();
            this.pnlClientUpdate.SuspendLayout();
            this.pnlMibeRioUpdate.SuspendLayout();
            this.pnlControl.SuspendLayout();
            this.pnlCommand.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlAllSelectControls
            // 
            this.pnlAllSelectControls.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlAllSelectControls.Controls.Add(this.pnlClientUpdate);
            this.pnlAllSelectControls.Controls.Add(this.pnlMibeRioUpdate);
            this.pnlAllSelectControls.Location = new System.Drawing.Point(0, 55);
            this.pnlAllSelectControls.Name = "pnlAllSelectControls";
            this.pnlAllSelectControls.Size = new System.Drawing.Size(629, 235);
            this.pnlAllSelectControls.TabIndex = 4;
            // 
            // pnlClientUpdate
            // 
            this.pnlClientUpdate.Controls.Add(this.lblUpdateStart);
            this.pnlClientUpdate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlClientUpdate.Location = new System.Drawing.Point(0, 0);
            this.pnlClientUpdate.Name = "pnlClientUpdate";
            this.pnlClientUpdate.Size = new System.Drawing.Size(629, 35);
            this.pnlClientUpdate.TabIndex = 9;
            // 
            // lblUpdateStart
            // 
            this.lblUpdateStart.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUpdateStart.BackColor = System.Drawing.Color.Transparent;
            this.lblUpdateStart.Location = new System.Drawing.Point(52, 0);
            this.lblUpdateStart.Name = "lblUpdateStart";
            this.lblUpdateStart.Size = new System.Drawing.Size(377, 35);
            this.lblUpdateStart.TabIndex = 3;
            this.lblUpdateStart.Text = "lblUpdateStart";
            // 
            // pnlMibeRioUpdate
            // 
            this.pnlMibeRioUpdate.Controls.Add(this.pnlControl);
            this.pnlMibeRioUpdate.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlMibeRioUpdate.Location = new System.Drawing.Point(0, 35);
            this.pnlMibeRioUpdate.Name = "pnlMibeRioUpdate";
            this.pnlMibeRioUpdate.Size = new System.Drawing.Size(629, 200);
            this.pnlMibeRioUpdate.TabIndex = 8;
            this.pnlMibeRioUpdate.Visible = false;
            // 
            // pnlControl
            // 
            this.pnlControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlControl.Controls.Add(this.lblOemKey);
            this.pnlControl.Controls.Add(this.chkAlsoEAA);
            this.pnlControl.Controls.Add(this.lblSelectPackageUpdateServer);
            this.pnlControl.Controls.Add(this.ddlServerToUpdatePackages);
            this.pnlControl.Controls.Add(this.chkAlsoUsedDevelopmentPackages);
            this.pnlControl.Controls.Add(this.cmdShowClientDirectory);
            this.pnlControl.Controls.Add(this.cmdCleanClient);
            this.pnlControl.Controls.Add(this.lblSelectServer);
            this.pnlControl.Controls.Add(this.ddlServerSelect);
            this.pnlControl.Location = new System.Drawing.Point(0, 0);
            this.pnlControl.Name = "pnlControl";
            this.pnlControl.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.pnlControl.Size = new System.Drawing.Size(621, 196);
            this.pnlControl.TabIndex = 3;
            // 
            // lblOemKey
            // 
            this.lblOemKey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblOemKey.Location = new System.Drawing.Point(52, 0);
            this.lblOemKey.Name = "lblOemKey";
            this.lblOemKey.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblOemKey.Size = new System.Drawing.Size(469, 13);
            this.lblOemKey.TabIndex = 9;
            this.lblOemKey.Text = "OEM";
            // 
            // chkAlsoEAA
            // 
            this.chkAlsoEAA.AutoSize = true;
            this.chkAlsoEAA.Location = new System.Drawing.Point(54, 66);
            this.chkAlsoEAA.Name = "chkAlsoEAA";
            this.chkAlsoEAA.Size = new System.Drawing.Size(70, 17);
            this.chkAlsoEAA.TabIndex = 8;
            this.chkAlsoEAA.Text = "Also EAA";
            this.chkAlsoEAA.UseVisualStyleBackColor = true;
            // 
            // lblSelectPackageUpdateServer
            // 
            this.lblSelectPackageUpdateServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSelectPackageUpdateServer.Location = new System.Drawing.Point(52, 123);
            this.lblSelectPackageUpdateServer.Name = "lblSelectPackageUpdateServer";
            this.lblSelectPackageUpdateServer.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblSelectPackageUpdateServer.Size = new System.Drawing.Size(469, 13);
            this.lblSelectPackageUpdateServer.TabIndex = 7;
            this.lblSelectPackageUpdateServer.Text = "Select Server to update packages";
            // 
            // ddlServerToUpdatePackages
            // 
            this.ddlServerToUpdatePackages.FormattingEnabled = true;
            this.ddlServerToUpdatePackages.Location = new System.Drawing.Point(54, 139);
            this.ddlServerToUpdatePackages.Name = "ddlServerToUpdatePackages";
            this.ddlServerToUpdatePackages.Size = new System.Drawing.Size(469, 21);
            this.ddlServerToUpdatePackages.TabIndex = 6;
            this.ddlServerToUpdatePackages.SelectedIndexChanged += new System.EventHandler(this.ddlServerToUpdatePackages_SelectedIndexChanged);
            // 
            // chkAlsoUsedDevelopmentPackages
            // 
            this.chkAlsoUsedDevelopmentPackages.AutoSize = true;
            this.chkAlsoUsedDevelopmentPackages.Location = new System.Drawing.Point(54, 167);
            this.chkAlsoUsedDevelopmentPackages.Name = "chkAlsoUsedDevelopmentPackages";
            this.chkAlsoUsedDevelopmentPackages.Size = new System.Drawing.Size(189, 17);
            this.chkAlsoUsedDevelopmentPackages.TabIndex = 5;
            this.chkAlsoUsedDevelopmentPackages.Text = "Also used Development Packages";
            this.chkAlsoUsedDevelopmentPackages.UseVisualStyleBackColor = true;
            // 
            // cmdShowClientDirectory
            // 
            this.cmdShowClientDirectory.ForeColor = System.Drawing.Color.Black;
            this.cmdShowClientDirectory.Location = new System.Drawing.Point(52, 91);
            this.cmdShowClientDirectory.Name = "cmdShowClientDirectory";
            this.cmdShowClientDirectory.Size = new System.Drawing.Size(231, 23);
            this.cmdShowClientDirectory.TabIndex = 3;
            this.cmdShowClientDirectory.Text = "cmdShowClientDirectory";
            this.cmdShowClientDirectory.UseVisualStyleBackColor = true;
            this.cmdShowClientDirectory.Click += new System.EventHandler(this.cmdShowClientDirectory_Click);
            // 
            // cmdCleanClient
            // 
            this.cmdCleanClient.ForeColor = System.Drawing.Color.Black;
            this.cmdCleanClient.Location = new System.Drawing.Point(292, 91);
            this.cmdCleanClient.Name = "cmdCleanClient";
            this.cmdCleanClient.Size = new System.Drawing.Size(231, 23);
            this.cmdCleanClient.TabIndex = 2;
            this.cmdCleanClient.Text = "cmdCleanClient";
            this.cmdCleanClient.UseVisualStyleBackColor = true;
            this.cmdCleanClient.Click += new System.EventHandler(this.cmdCleanClient_Click);
            // 
            // lblSelectServer
            // 
            this.lblSelectServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSelectServer.Location = new System.Drawing.Point(52, 22);
            this.lblSelectServer.Name = "lblSelectServer";
            this.lblSelectServer.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblSelectServer.Size = new System.Drawing.Size(469, 13);
            this.lblSelectServer.TabIndex = 1;
            this.lblSelectServer.Text = "Select Server";
            // 
            // ddlServerSelect
            // 
            this.ddlServerSelect.FormattingEnabled = true;
            this.ddlServerSelect.Location = new System.Drawing.Point(54, 37);
            this.ddlServerSelect.Name = "ddlServerSelect";
            this.ddlServerSelect.Size = new System.Drawing.Size(469, 21);
            this.ddlServerSelect.TabIndex = 0;
            this.ddlServerSelect.SelectedIndexChanged += new System.EventHandler(this.ddlServerSelect_SelectedIndexChanged);
            // 
            // cmdCancel
            // 
            this.cmdCancel.ForeColor = System.Drawing.Color.Black;
            this.cmdCancel.Location = new System.Drawing.Point(427, 0);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(97, 23);
            this.cmdCancel.TabIndex = 2;
            this.cmdCancel.Text = "cmdCancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOk
            // 
            this.cmdOk.ForeColor = System.Drawing.Color.Black;
            this.cmdOk.Location = new System.Drawing.Point(325, 0);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(97, 23);
            this.cmdOk.TabIndex = 1;
            this.cmdOk.Text = "cmdOk";
            this.cmdOk.UseVisualStyleBackColor = true;
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // pnlCommand
            // 
            this.pnlCommand.Controls.Add(this.cmdOk);
            this.pnlCommand.Controls.Add(this.cmdCancel);
            this.pnlCommand.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlCommand.Location = new System.Drawing.Point(0, 283);
            this.pnlCommand.Name = "pnlCommand";
            this.pnlCommand.Size = new System.Drawing.Size(573, 45);
            this.pnlCommand.TabIndex = 5;
            // 
            // UpdaterStart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(11)))), ((int)(((byte)(105)))));
            this.ClientSize = new System.Drawing.Size(573, 328);
            this.Controls.Add(this.pnlCommand);
            this.Controls.Add(this.pnlAllSelectControls);
            this.ForeColor = System.Drawing.Color.White;
            this.MaximumSize = new System.Drawing.Size(589, 367);
            this.MinimumSize = new System.Drawing.Size(589, 367);
            this.Name = "UpdaterStart";
            this.Load += new System.EventHandler(this.UpdaterStart_Load);
            this.Controls.SetChildIndex(this.pnlAllSelectControls, 0);
            this.Controls.SetChildIndex(this.pnlCommand, 0);
            this.pnlAllSelectControls.ResumeLayout(false);
            this.pnlClientUpdate.ResumeLayout(false);
            this.pnlMibeRioUpdate.ResumeLayout(false);
            this.pnlControl.ResumeLayout(false);
            this.pnlControl.PerformLayout();
            this.pnlCommand.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlAllSelectControls;
        private System.Windows.Forms.Panel pnlClientUpdate;
        private System.Windows.Forms.Label lblUpdateStart;
        private System.Windows.Forms.Panel pnlMibeRioUpdate;
        private System.Windows.Forms.Panel pnlControl;
        private System.Windows.Forms.Label lblSelectServer;
        private System.Windows.Forms.ComboBox ddlServerSelect;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdOk;
        private System.Windows.Forms.Panel pnlCommand;
        private System.Windows.Forms.Button cmdShowClientDirectory;
        private System.Windows.Forms.Button cmdCleanClient;
        private System.Windows.Forms.CheckBox chkAlsoUsedDevelopmentPackages;
        private System.Windows.Forms.Label lblSelectPackageUpdateServer;
        private System.Windows.Forms.ComboBox ddlServerToUpdatePackages;
        private System.Windows.Forms.CheckBox chkAlsoEAA;
        private System.Windows.Forms.Label lblOemKey;
    }
}
