/*
 * Progress window for the update run whose public methods can be called from a worker thread. Each
 * method marshals its change to the UI thread with Invoke when InvokeRequired is true, and
 * otherwise applies it directly. SetProgressInfo and SetProgressValue replace the status line,
 * disable Next and hide the log button, while SetDialogProgressInfo appends to the main text and
 * enables Next. Progress values outside 0–100 reset the bar to 0. Clicking Next and closing the
 * form are passed on as events, and the log button and ShowMessages show the log text in a message
 * box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EAUpdater.Core;

namespace EARevitUpdater
{
    public class frmProgress : DialogFormBase
    {
        private IContainer components;
        private Button cmdNext;
        private Panel pnlMain;
        private ProgressBar progressBar;
        private Label lblInfo;
        private Panel pnlBackGround;
        private Label lblUpdate;
        private Button cmdViewLogFile;

        /// <summary>
        /// Scales MaximumSize to the current font dimensions. The bar's range is fixed at 0–100,
        /// which UpdateProgressValue checks values against.
        /// </summary>
        public frmProgress()
        {
            InitializeComponent();
            this.MaximumSize = FileHelper.GetScaleSize(this.MaximumSize, this.AutoScaleDimensions);
            this.AreaInfo.HeadLine.Text = "";
            this.AreaInfo.Comment.Text = "";
            this.lblInfo.Text = "";
            this.progressBar.Value = 0;
            this.progressBar.Minimum = 0;
            this.progressBar.Maximum = 100;
            this.Cursor = Cursors.WaitCursor;
            lblUpdate.Text = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991393", "Please wait while the MibeRio Elevatorarchitect update is downloaded and installed ...");
        }

        private delegate void UpdateInfoDelegate(string s);

        /// <summary>
        /// Also repaints the info area each time.
        /// </summary>
        private void UpdateInfo(string s)
        {
            if (s == null) s = "";
            this.lblInfo.Text = s;
            InitializeDefault();
        }

        /// <summary>
        /// Appends after a blank line, so "A" followed by "B" gives "A\r\n\r\nB". Null still adds
        /// the two line breaks.
        /// </summary>
        private void UpdateInfoText(string s)
        {
            if (s == null) s = "";
            s = lblUpdate.Text + "\r\n\r\n" + s;
            lblUpdate.Text = s;
            InitializeDefault();
        }

        private delegate void UpdateProgressValueDelegate(int value);

        private delegate void EnableNextCommandDelegate(bool enabled);

        private delegate void VisibleCommandLogFileDelegate(bool visible);

        /// <summary>
        /// Repeats the Load defaults for empty header, comment and image, then pushes them to the
        /// info area. HeaderText, CommentText or ImageName set after Load therefore appear with the
        /// next text update.
        /// </summary>
        private void InitializeDefault()
        {
            if (string.IsNullOrEmpty(this.HeaderText))
                this.HeaderText = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991363", "MibeRio Elevatorarchitect software update");

            if (string.IsNullOrEmpty(this.CommentText))
                this.CommentText = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991365", "Check of update");

            if (string.IsNullOrEmpty(this.ImageName))
                this.ImageName = "updateClient";

            this.AreaInfo.InfoAreaUpdate(this.HeaderText, this.CommentText, this.ImageName);
        }

        private void VisibleCommandLogFile(bool visible)
        {
            this.cmdViewLogFile.Visible = visible;
        }

        private void EnableNextCommand(bool enabled)
        {
            this.cmdNext.Enabled = enabled;
        }

        /// <summary>
        /// Any new status message marks the run as busy again: Next is disabled and the log button
        /// hidden.
        /// </summary>
        public void SetProgressInfo(string s)
        {
            if (this.lblInfo.InvokeRequired)
            {
                var @delegate = new UpdateInfoDelegate(UpdateInfo);
                this.lblInfo.Invoke(@delegate, new object[] { s });
            }
            else
                UpdateInfo(s);
            SetProgressInfo(false, false);
        }

        /// <summary>
        /// Leaves the form ready for the user: Next is enabled, and the log button shows only when
        /// viewLogFile is true.
        /// </summary>
        public void SetDialogProgressInfo(string s, bool viewLogFile)
        {
            if (this.lblUpdate.InvokeRequired)
            {
                var @delegate = new UpdateInfoDelegate(UpdateInfoText);
                this.lblUpdate.Invoke(@delegate, new object[] { s });
            }
            else
                UpdateInfoText(s);
            SetProgressInfo(true, viewLogFile);
        }

        /// <summary>
        /// Each control is checked separately, and both calls block until the UI thread has applied
        /// the change.
        /// </summary>
        private void SetProgressInfo(bool enableNextCommand, bool visibleCommandLogFile)
        {
            if (this.cmdNext.InvokeRequired)
            {
                var @delegate = new EnableNextCommandDelegate(EnableNextCommand);
                this.cmdNext.Invoke(@delegate, new object[] { enableNextCommand });
            }
            else
                EnableNextCommand(enableNextCommand);
            if (this.cmdViewLogFile.InvokeRequired)
            {
                var @delegate = new VisibleCommandLogFileDelegate(VisibleCommandLogFile);
                this.cmdViewLogFile.Invoke(@delegate, new object[] { visibleCommandLogFile });
            }
            else
                VisibleCommandLogFile(visibleCommandLogFile);
        }

        /// <summary>
        /// Only re-enables Next; the labels and the bar keep their state.
        /// </summary>
        public void StopProgress()
        {
            if (this.lblInfo.InvokeRequired)
            {
                var @delegate = new EnableNextCommandDelegate(EnableNextCommand);
                this.cmdNext.Invoke(@delegate, new object[] { true });
            }
            else
                EnableNextCommand(true);
        }

        public void SetProgressValue(int value)
        {
            SetProgressValue(value, null);
        }

        /// <summary>
        /// The order is bar value, then the status line (which also disables Next and hides the log
        /// button), then a forced repaint. A null s clears the status line.
        /// </summary>
        public void SetProgressValue(int value, string s)
        {
            if (this.progressBar.InvokeRequired)
            {
                var @delegate = new UpdateProgressValueDelegate(UpdateProgressValue);
                this.progressBar.Invoke(@delegate, new object[] { value });
            }
            else
                UpdateProgressValue(value);
            SetProgressInfo(s);
            RefreshInternalControl();
        }

        /// <summary>
        /// Marshals only when the form is not yet disposed.
        /// </summary>
        public void ShowMessages()
        {
            if (this.InvokeRequired)
            {
                var @delegate = new ShowMessageDelegate(ShowMessage);
                if (!this.IsDisposed)
                {
                    this.Invoke(@delegate);
                }
            }
            else
                ShowMessage();
        }

        private delegate void ShowMessageDelegate();

        /// <summary>
        /// Reads the whole log at call time and shows it modally with this form as owner, disposing
        /// the box after it closes.
        /// </summary>
        private void ShowMessage()
        {
            MultilineMessageBox multilineMessageBox = new MultilineMessageBox();
            string eaLogText = FileHelper.GetEALogText();
            var caption = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991241", "Error");
            multilineMessageBox.SetMessage(caption, eaLogText);
            multilineMessageBox.ShowDialog(this);
            multilineMessageBox.Dispose();
        }

        private delegate void RefreshControlDelegate();

        private void RefreshInternalControl()
        {
            if (this.InvokeRequired)
            {
                var @delegate = new RefreshControlDelegate(RefreshControl);
                if (!this.IsDisposed)
                {
                    this.Invoke(@delegate);
                }
            }
            else
                RefreshControl();
        }

        /// <summary>
        /// Refresh repaints synchronously. DoEvents then processes queued window messages, so
        /// clicks such as Next can be handled inside this call.
        /// </summary>
        private void RefreshControl()
        {
            if (this.IsDisposed) return;
            this.Refresh();
            Application.DoEvents();
        }

        /// <summary>
        /// 42 stays 42, while 150 and -1 both become 0.
        /// </summary>
        private void UpdateProgressValue(int value)
        {
            if (value >= this.progressBar.Minimum && value <= this.progressBar.Maximum)
                this.progressBar.Value = value;
            else
                this.progressBar.Value = 0;
        }

        public event ProgressNextClickHandler ProgressNextClick;

        public event ProgressFormClosingHandler ProgressFormClosing;

        /// <summary>
        /// Copying the delegate to a local first keeps a handler removed on another thread from
        /// causing a null call.
        /// </summary>
        private void cmdNext_Click(object sender, EventArgs e)
        {
            ProgressNextClickHandler eventHandler = this.ProgressNextClick;
            eventHandler?.Invoke(this, new ProgressNextClickEventArgs());
        }

        public delegate void ProgressNextClickHandler(object sender, ProgressNextClickEventArgs e);

        /// <summary>
        /// NextClick is always true.
        /// </summary>
        public class ProgressNextClickEventArgs : EventArgs
        {
            public ProgressNextClickEventArgs()
            {
                this.NextClick = true;
            }

            public bool NextClick { get; private set; }
        }

        public delegate void ProgressFormClosingHandler(object sender, ProgressFormClosingEventArgs e);

        public class ProgressFormClosingEventArgs : EventArgs
        {
            public ProgressFormClosingEventArgs()
            {
                this.FormClosing = true;
            }

            public bool FormClosing { get; private set; }
        }

        public string HeaderText { get; set; }

        public string CommentText { get; set; }

        public string ImageName { get; set; }

        /// <summary>
        /// Fills in translated captions and the background image. The same defaults as
        /// InitializeDefault apply before the info area is first drawn.
        /// </summary>
        private void frmProgress_Load(object sender, EventArgs e)
        {
            this.cmdViewLogFile.Text =
                earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991362", "View log file");

            if (string.IsNullOrEmpty(this.HeaderText))
                this.HeaderText = earuTranslations.GetTranslations().GetMessage(
                    "2038E783-2165-4E01-B6E6-DFC03C991363", "MibeRio Elevatorarchitect software update");

            if (string.IsNullOrEmpty(this.CommentText))
                this.CommentText =
                    earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991365",
                        "Check of update");

            if (string.IsNullOrEmpty(this.ImageName))
                this.ImageName = "updateClient";

            this.pnlBackGround.BackgroundImage = GetBackGroundImageFromResources();
            this.AreaInfo.InfoAreaUpdate(this.HeaderText, this.CommentText, this.ImageName);

            this.cmdNext.Text = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991193", "Next>>");
            this.AcceptButton = this.cmdNext;
            // Next is both the accept and the cancel button, so Enter and Escape both click it.
            this.CancelButton = this.cmdNext;

            this.Text = earuTranslations.GetTranslations().GetMessage("2038E783-2165-4E01-B6E6-DFC03C991112", "MibeRio Elevatorarchitect for Autodesk® Revit®");

            this.ShowInTaskbar = true;
            this.BringToFront();
        }

        /// <summary>
        /// Raised for every close reason. Handlers cannot cancel the close, because
        /// FormClosingEventArgs is not passed on.
        /// </summary>
        private void frmProgress_FormClosing(object sender, FormClosingEventArgs e)
        {
            ProgressFormClosingHandler eventHandler = this.ProgressFormClosing;
            eventHandler?.Invoke(this, new ProgressFormClosingEventArgs());
        }

        private void cmdViewLogFile_Click(object sender, EventArgs e)
        {
            ShowMessage();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// pnlMain docks to the bottom, and pnlBackGround fills the rest. The SetChildIndex calls
        /// put pnlBackGround at index 0, so docking lays it out last and it takes the remaining
        /// space.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmdNext = new Button();
            this.pnlMain = new Panel();
            this.cmdViewLogFile = new Button();
            this.lblInfo = new Label();
            this.progressBar = new ProgressBar();
            this.pnlBackGround = new Panel();
            this.lblUpdate = new Label();
            this.pnlMain.SuspendLayout();
            this.pnlBackGround.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdNext
            // 
            this.cmdNext.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cmdNext.ForeColor = Color.Black;
            this.cmdNext.Location = new Point(407, 64);
            this.cmdNext.Name = "cmdNext";
            this.cmdNext.Size = new Size(104, 23);
            this.cmdNext.TabIndex = 0;
            this.cmdNext.Text = "cmdNext";
            this.cmdNext.Click += new EventHandler(this.cmdNext_Click);
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = Color.Transparent;
            this.pnlMain.BorderStyle = BorderStyle.FixedSingle;
            this.pnlMain.Controls.Add(this.cmdViewLogFile);
            this.pnlMain.Controls.Add(this.lblInfo);
            this.pnlMain.Controls.Add(this.progressBar);
            this.pnlMain.Controls.Add(this.cmdNext);
            this.pnlMain.Dock = DockStyle.Bottom;
            this.pnlMain.Location = new Point(0, 214);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new Size(573, 114);
            this.pnlMain.TabIndex = 2;
            // 
            // cmdViewLogFile
            // 
            this.cmdViewLogFile.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cmdViewLogFile.ForeColor = Color.Black;
            this.cmdViewLogFile.Location = new Point(298, 64);
            this.cmdViewLogFile.Name = "cmdViewLogFile";
            this.cmdViewLogFile.Size = new Size(104, 23);
            this.cmdViewLogFile.TabIndex = 4;
            this.cmdViewLogFile.Text = "cmdViewLogFile";
            this.cmdViewLogFile.Click += new EventHandler(this.cmdViewLogFile_Click);
            // 
            // lblInfo
            // 
            this.lblInfo.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lblInfo.AutoEllipsis = true;
            this.lblInfo.Location = new Point(52, 0);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new Size(459, 13);
            this.lblInfo.TabIndex = 3;
            this.lblInfo.Text = "lblInfo";
            this.lblInfo.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // progressBar
            // 
            this.progressBar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.progressBar.ForeColor = Color.Gray;
            this.progressBar.Location = new Point(52, 22);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(459, 23);
            this.progressBar.Style = ProgressBarStyle.Continuous;
            this.progressBar.TabIndex = 2;
            // 
            // pnlBackGround
            // 
            this.pnlBackGround.Controls.Add(this.lblUpdate);
            this.pnlBackGround.Dock = DockStyle.Fill;
            this.pnlBackGround.Location = new Point(0, 61);
            this.pnlBackGround.Name = "pnlBackGround";
            this.pnlBackGround.Size = new Size(573, 153);
            this.pnlBackGround.TabIndex = 4;
            // 
            // lblUpdate
            // 
            this.lblUpdate.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lblUpdate.Location = new Point(52, 0);
            this.lblUpdate.Name = "lblUpdate";
            this.lblUpdate.Size = new Size(460, 151);
            this.lblUpdate.TabIndex = 5;
            this.lblUpdate.Text = "lblUpdate";
            // 
            // frmProgress
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = Color.FromArgb(95, 11, 105);
            this.ClientSize = new Size(573, 328);
            this.Controls.Add(this.pnlBackGround);
            this.Controls.Add(this.pnlMain);
            this.ForeColor = Color.White;
            this.MaximumSize = new Size(589, 367);
            this.MinimumSize = new Size(589, 367);
            this.Name = "frmProgress";
            this.FormClosing += new FormClosingEventHandler(this.frmProgress_FormClosing);
            this.Load += new EventHandler(this.frmProgress_Load);
            this.Controls.SetChildIndex(this.pnlMain, 0);
            this.Controls.SetChildIndex(this.pnlBackGround, 0);
            this.pnlMain.ResumeLayout(false);
            this.pnlBackGround.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
