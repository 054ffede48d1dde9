using System;
using EAUpdater.Core;

namespace EAUpdater.Core
{
    /// <summary> 
    /// 標準的な形のダイアログの基底クラス
    /// </summary> 
    public partial class DialogFormBase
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

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary> 
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.uscAreaInfo = new earuAreaInfo();
            this.SuspendLayout();

            // uscAreaInfo
            //
            this.uscAreaInfo.BackColor = System.Drawing.Color.Transparent;
            this.uscAreaInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.uscAreaInfo.ImageKey = null;
            this.uscAreaInfo.Location = new System.Drawing.Point(0, 0);
            this.uscAreaInfo.Name = "uscAreaInfo";
            this.uscAreaInfo.Size = new System.Drawing.Size(740, 61);
            this.uscAreaInfo.TabIndex = 0;

            // StandardFormBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(740, 505);
            this.Controls.Add(this.uscAreaInfo);
            this.Load += new EventHandler(this.DialogFormBase_Load);
            this.Name = "DialogFormBase";
            this.Text = "StandardFormBase";
            this.ResumeLayout(false);
        } // InitializeComponent メソッド

        #endregion

        private earuAreaInfo uscAreaInfo;
    }
}
