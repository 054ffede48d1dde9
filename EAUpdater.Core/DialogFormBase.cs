/*
 * Base form for fixed-size dialogs. The constructor first builds the designer layout, which docks
 * an earuAreaInfo header strip at the top and subscribes the Load handler. It then fixes the
 * border, turns off maximize and minimize, centres the window, shows it in the taskbar, and sets
 * the caption and icon. At Load, the location, size and window state are saved into protected
 * properties for derived forms. A help request opens a help address through Process.Start instead
 * of running the base behaviour. Derived forms fill the header strip through AreaInfo.
 */
namespace EAUpdater.Core
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// 標準的な形のダイアログの基底クラス
    /// </summary>
    public partial class DialogFormBase : Form
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクター
        /// </summary>
        public DialogFormBase()
        {
            // This must run first because it creates uscAreaInfo and subscribes
            // DialogFormBase_Load, and the settings below overwrite designer values such as the
            // placeholder caption.
            this.InitializeComponent();
            this.Text = "MibeRio Elevatorarchitect for Autodesk® Revit®";

            // ウインドウのアイコンを変更します
            this.Icon = this.GetApplicationIcon();

            // フォーム境界線の固定表示
            this.FormBorderStyle = FormBorderStyle.FixedDialog;

            // ヘルプボタンのヘルプIDを無効化
            this.DialogHelpId = -1;

            // Maximizeを無効化。
            this.MaximizeBox = false;

            // Minimizeを無効化。
            this.MinimizeBox = false;

            // オープン時の表示位置を画面の中央に指定。
            this.StartPosition = FormStartPosition.CenterScreen;

            // Windowのタスクタブに表示
            this.ShowInTaskbar = true;
        } // コンストラクター

        #endregion コンストラクター

        #region プロパティー

        /// <summary>
        /// ヘルプIDを取得するプロパティー
        /// </summary>
        protected virtual int DialogHelpId { get; private set; }

        #endregion プロパティー

        #region イベントハンドラー

        /// <summary>
        /// ヘルプ要求イベントのハンドラー
        /// </summary>
        /// <param name="hevent">ヘルプイベント引数</param>
        protected override void OnHelpRequested(
            HelpEventArgs hevent)
        {
            // ベースクラスのメソッドは呼び出さない
            Process.Start("https://www.miberio.example/Portals/0/MC/WEB-EN/Default.htm#DP/EA/WelcomeEA.htm");
            // Marking the event handled stops it from bubbling to parent controls; because
            // base.OnHelpRequested is skipped, handlers attached to this form's HelpRequested
            // event are not raised either.
            hevent.Handled = true;
        } // OnHelpRequested メソッド

        /// <summary>
        /// ダイアログデザインモードの際の表示位置を取得するプロパティー。
        /// </summary>
        protected Point DesignModeLocation { get; private set; }

        /// <summary>
        /// ダイアログデザインモードの際の表示サイズを取得するプロパティー。
        /// </summary>
        protected Size DesignModeSize { get; private set; }

        /// <summary>
        /// ダイアログデザインモードの際のウインドウの状態を取得するプロパティー。
        /// </summary>
        protected FormWindowState DesignWindowState { get; private set; }

        /// <summary>
        /// ウインドウを表示する前に行う処理
        /// </summary>
        /// <param name="sender">イベントの発生元</param>
        /// <param name="e">イベント引数</param>
        private void DialogFormBase_Load(object sender, EventArgs e)
        {
            // デザイン状態を記録します
            this.DesignModeLocation = this.Location;
            // These values are taken once, at the first Load before the dialog is displayed, so
            // later moves or resizes by the user do not change them.
            this.DesignModeSize = this.Size;
            this.DesignWindowState = this.WindowState;

        } // DialogFormBase_OnLoad メソッド

        /// <summary>
        /// パネル情報エリアのプロパティー。
        /// </summary>
        public earuAreaInfo AreaInfo
        {
            // Getter only, so derived forms can fill the designer-created strip, for example
            // through InfoAreaUpdate, but cannot swap it for another control.
            get { return this.uscAreaInfo; }
        } // AreaInfo プロパティー
        #endregion イベントハンドラー

        #region メソッド

        /// <summary>
        /// 背景イメージを登録リソースより取得するメソッド
        /// </summary>
        /// <returns>リソースにある背景画像</returns>
        public Image GetBackGroundImageFromResources()
        {
            try
            {
                // Both paths return null, so every caller gets no image and has to cope with null.
                return null;
            }
            catch
            {
                return null;
            }
        } // GetBackGroundImageFromResource メソッド

        /// <summary>
        /// Ribbonにしたとき、アプリケーションアイコンに使うアイコンを取得するメソッド
        /// </summary>
        /// <returns>アイコン</returns>
        private Icon GetApplicationIcon()
        {
            // This is the fallback used when the named resource is absent or the lookup fails, so
            // the form always ends up with some icon.
            Icon appIcon = SystemIcons.Application;
            try
            {
                // A resource that exists but is not an Icon makes this cast throw; the catch then
                // returns the fallback.
                Icon defaultIcon = (Icon)Core.Properties.Resources.ResourceManager.GetObject("Elevatorarchitect");
                if (defaultIcon != null)
                {
                    return defaultIcon;
                }

                return appIcon;
            }
            catch
            {
                return appIcon;
            }
        } // GetApplicationIcon メソッド

        #endregion メソッド
    }
}
