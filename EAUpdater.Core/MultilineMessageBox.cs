/*
 * A modal WinForms dialog: the caller sets caption and text with SetMessage before ShowDialog, and
 * OK, which is also the accept button, closes it with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EAUpdater.Core
{
    /// <summary>
    /// Modal message box for long texts such as the whole EA log: the text is read-only and
    /// scrolls, and OK closes the box.
    /// </summary>
    public class MultilineMessageBox : Form
    {
        private TextBox txtMessage;
        private Button cmdOk;

        public MultilineMessageBox()
        {
            InitializeComponent();
        }

        public void SetMessage(string caption, string message)
        {
            this.Text = caption;
            this.txtMessage.Text = message;
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Word wrap is off and both scroll bars are on, so long log lines scroll sideways; the
        /// anchors let the text grow with the window while OK stays in the bottom-right corner.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtMessage = new TextBox();
            this.cmdOk = new Button();
            this.SuspendLayout();
            // 
            // txtMessage
            // 
            this.txtMessage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtMessage.Location = new Point(12, 12);
            this.txtMessage.Multiline = true;
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.ReadOnly = true;
            this.txtMessage.ScrollBars = ScrollBars.Both;
            this.txtMessage.Size = new Size(560, 300);
            this.txtMessage.TabIndex = 1;
            this.txtMessage.WordWrap = false;
            // 
            // cmdOk
            // 
            this.cmdOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cmdOk.Location = new Point(497, 322);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new Size(75, 23);
            this.cmdOk.TabIndex = 0;
            this.cmdOk.Text = "OK";
            this.cmdOk.Click += new EventHandler(this.cmdOk_Click);
            // 
            // MultilineMessageBox
            // 
            this.AcceptButton = this.cmdOk;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(584, 357);
            this.Controls.Add(this.txtMessage);
            this.Controls.Add(this.cmdOk);
            this.MinimizeBox = false;
            this.Name = "MultilineMessageBox";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
