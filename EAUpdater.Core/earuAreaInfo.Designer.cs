namespace EAUpdater.Core
{
    partial class earuAreaInfo
    {
        /// <summary> 
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を、破棄しない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナーで生成されたコード

        /// <summary> 
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.panelInfoArea = new System.Windows.Forms.Panel();
            this.lblAreaHeadLine = new System.Windows.Forms.Label();
            this.lblAreaComment = new System.Windows.Forms.Label();
            this.pnlAreaImage = new System.Windows.Forms.Panel();
            this.panelInfoArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelInfoArea
            // 
            this.panelInfoArea.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelInfoArea.Controls.Add(this.lblAreaHeadLine);
            this.panelInfoArea.Controls.Add(this.lblAreaComment);
            this.panelInfoArea.Controls.Add(this.pnlAreaImage);
            this.panelInfoArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelInfoArea.Location = new System.Drawing.Point(0, 0);
            this.panelInfoArea.Margin = new System.Windows.Forms.Padding(0);
            this.panelInfoArea.Name = "panelInfoArea";
            this.panelInfoArea.Padding = new System.Windows.Forms.Padding(2, 5, 5, 5);
            this.panelInfoArea.Size = new System.Drawing.Size(746, 61);
            this.panelInfoArea.TabIndex = 1;
            // 
            // lblAreaHeadLine
            // 
            this.lblAreaHeadLine.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblAreaHeadLine.Font = new System.Drawing.Font("Segoe UI Semibold", 17F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblAreaHeadLine.Location = new System.Drawing.Point(52, 5);
            this.lblAreaHeadLine.Name = "lblAreaHeadLine";
            this.lblAreaHeadLine.Size = new System.Drawing.Size(689, 33);
            this.lblAreaHeadLine.TabIndex = 3;
            this.lblAreaHeadLine.Text = "lblAreaHeadLine";
            // 
            // lblAreaComment
            // 
            this.lblAreaComment.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblAreaComment.Location = new System.Drawing.Point(52, 38);
            this.lblAreaComment.Name = "lblAreaComment";
            this.lblAreaComment.Padding = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.lblAreaComment.Size = new System.Drawing.Size(689, 18);
            this.lblAreaComment.TabIndex = 4;
            this.lblAreaComment.Text = "lblAreaComment";
            // 
            // pnlAreaImage
            // 
            this.pnlAreaImage.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlAreaImage.Location = new System.Drawing.Point(2, 5);
            this.pnlAreaImage.Name = "pnlAreaImage";
            this.pnlAreaImage.Size = new System.Drawing.Size(50, 51);
            this.pnlAreaImage.TabIndex = 2;
            // 
            // earuAreaInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.panelInfoArea);
            this.Name = "earuAreaInfo";
            this.Size = new System.Drawing.Size(746, 61);
            this.Load += new System.EventHandler(this.earuAreaInfo_Load);
            this.panelInfoArea.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelInfoArea;
        private System.Windows.Forms.Label lblAreaComment;
        private System.Windows.Forms.Label lblAreaHeadLine;
        private System.Windows.Forms.Panel pnlAreaImage;
    }
}
