/*
 * A header strip for dialogs, with an image panel docked left, a headline label filling the rest
 * and a comment label along the bottom. The constructor clears the designer placeholder texts so
 * the strip starts empty. InfoAreaUpdate then fills all three parts at once, loading the image by
 * resource name and showing none when the name is empty or cannot be resolved.
 */
namespace EAUpdater.Core
{
    using System;
    using System.Drawing;

    /// <summary>
    /// ペーネル情報エリアクラス
    /// </summary>
    public partial class earuAreaInfo : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// コンストラクター
        /// </summary>
        public earuAreaInfo()
        {
            // This creates the labels and image panel, so it must come before the lines below,
            // which overwrite placeholder texts such as "lblAreaHeadLine".
            InitializeComponent();

            // 各情報欄の初期化
            this.lblAreaHeadLine.Text = string.Empty;
            // Text wider than the label is cut with an ellipsis instead of being clipped
            // mid-character.
            this.lblAreaHeadLine.AutoEllipsis = true;
            this.lblAreaComment.Text = string.Empty;
            this.lblAreaComment.AutoEllipsis = true;

            // 画像エリアの背景画像を中央に表示。
            this.pnlAreaImage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;

        } // コンストラクター

        #region プロパティー

        /// <summary>
        /// 画像エリアへのアクセスのプロパティー
        /// </summary>
        public System.Windows.Forms.Panel PanelAreaImage
        {
            // This returns the live control, so callers can change any of its properties directly.
            get { return this.pnlAreaImage; }
        }

        /// <summary>
        /// ヘッダー文へのアクセスのプロパティー。
        /// </summary>
        public System.Windows.Forms.Label HeadLine
        {
            get { return this.lblAreaHeadLine; }
        }

        /// <summary>
        /// 説明文へのアクセスのプロパティー。
        /// </summary>
        public System.Windows.Forms.Label Comment
        {
            get { return this.lblAreaComment; }
        }

        /// <summary>
        /// イメージキーアクセスのプロパティー。
        /// </summary>
        public string ImageKey
        {
            get; set;
        }
        #endregion プロパティー

        /// <summary>
        /// 各情報エリアへの情報の設定
        /// </summary>
        /// <param name="headerText">ヘッダー文</param>
        /// <param name="commentText">説明文</param>
        /// <param name="imageName">パネルイメージ</param>
        public void InfoAreaUpdate(
            string headerText
            , string commentText
            , string imageName)
        {
            //パネルイメージ設定
            this.PanelAreaImage.BackgroundImage = this.GetImageFromResources(imageName);

            //ダイアログ見出し設定
            this.HeadLine.Text = headerText;
            // A transparent back colour lets the info panel's background show behind the text.
            this.HeadLine.BackColor = Color.Transparent;

            //説明文設定
            this.Comment.Text = commentText;
            this.Comment.BackColor = Color.Transparent;
        } // InfoAreaUpdate メソッド

        /// <summary>
        /// 情報エリアに表示するイメージを登録リソースから取得します。
        /// </summary>
        /// <param name="imageName">登録リソースの名称</param>
        /// <returns>登録リソースからのイメージ</returns>
        private Image GetImageFromResources(string imageName)
        {
            // A null or empty name yields null; InfoAreaUpdate("Title", "", null) therefore
            // removes any earlier image from the panel.
            if (string.IsNullOrEmpty(imageName))
            {
                return null;
            }
            try
            {
                // GetObject returns null for an unknown name; a resource that is not an Image
                // makes the cast throw, and the catch turns that into null.
                return (Image)Core.Properties.Resources.ResourceManager.GetObject(imageName);
            }
            catch
            {
                return null;
            }
        } // GetImageFromResource メソッド

        /// <summary>
        /// コントロールのLoadイベントハンドラー
        /// </summary>
        /// <param name="sender">イベントの発生元</param>
        /// <param name="e">イベント引数</param>
        private void earuAreaInfo_Load(object sender, EventArgs e)
        {
        } // earuAreaInfo_Load メソッド
    }
}
