using RecControl.Models;
using RecControl.ViewModels;
using RecControl.Views;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Input;
using Utility;

namespace RecControl.Behaviors
{
    /// <summary>
    /// 【リソースとして使用する用】
    /// バージョン情報を表示
    /// </summary>
    public class AboutDialogAction : TriggerAction<FrameworkElement>
    {
        #region コンストラクタ

        public AboutDialogAction()
        {

        }

        #endregion

        #region 依存関係プロパティ

        #region タイトル

        /// <summary>
        /// タイトルの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty CaptionProperty
            = DependencyProperty.Register
            ("Caption", typeof(string), typeof(AboutDialogAction), new UIPropertyMetadata());

        /// <summary>
        /// タイトル
        /// </summary>
        public string Caption
        {
            // Becomes the dialog's caption through the ViewModel; unlike DialogActionBase, no
            // fallback title is used when it is null or empty.
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        #endregion

        #region コマンド

        /// <summary>
        /// Commandの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand),
                                        typeof(AboutDialogAction),
                                        new UIPropertyMetadata());

        /// <summary>
        /// 実行するコマンド
        /// </summary>
        public ICommand Command
        {
            // Run only on the plain trigger path and only after the dialog closes with true; the
            // message path never executes it.
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        #endregion

        #region コマンドパラメータ

        /// <summary>
        /// CommandParameterの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object),
                                        typeof(AboutDialogAction),
                                        new UIPropertyMetadata());
        /// <summary>
        /// Commandに渡すパラメータ
        /// </summary>
        public object CommandParameter
        {
            // Passed unchanged to Command.Execute; when left unset it is passed as null.
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        #endregion

        #region APP名

        /// <summary>
        /// APP名の依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty ApplicationNameProperty
            = DependencyProperty.Register
            ("ApplicationName", typeof(string), typeof(AboutDialogAction), new UIPropertyMetadata());

        /// <summary>
        /// APP名
        /// </summary>
        public string ApplicationName
        {
            get { return (string)GetValue(ApplicationNameProperty); }
            set { SetValue(ApplicationNameProperty, value); }
        }

        #endregion

        #region バージョン番号

        /// <summary>
        /// バージョン番号の依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty VersionNumberProperty
            = DependencyProperty.Register
            ("VersionNumber", typeof(string), typeof(AboutDialogAction), new UIPropertyMetadata());

        /// <summary>
        /// バージョン番号
        /// </summary>
        public string VersionNumber
        {
            get { return (string)GetValue(VersionNumberProperty); }
            set { SetValue(VersionNumberProperty, value); }
        }

        #endregion

        #region コピーライト

        /// <summary>
        /// コピーライトの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty CopyrightProperty
            = DependencyProperty.Register
            ("Copyright", typeof(string), typeof(AboutDialogAction), new UIPropertyMetadata());

        /// <summary>
        /// コピーライト
        /// </summary>
        public string Copyright
        {
            get { return (string)GetValue(CopyrightProperty); }
            set { SetValue(CopyrightProperty, value); }
        }

        #endregion

        #region ライセンス情報ボタンコンテント

        /// <summary>
        /// ライセンス情報ボタンコンテントの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty LicenseInfoButtonContentProperty
            = DependencyProperty.Register
            ("LicenseInfoButtonContent", typeof(object), typeof(AboutDialogAction), new UIPropertyMetadata());

        /// <summary>
        /// ライセンス情報ボタンコンテント
        /// </summary>
        public object LicenseInfoButtonContent
        {
            get { return GetValue(LicenseInfoButtonContentProperty); }
            set { SetValue(LicenseInfoButtonContentProperty, value); }
        }

        #endregion

        #region 閉じるボタンコンテント

        /// <summary>
        /// 閉じるボタンコンテントの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty CloseButtonContentProperty
            = DependencyProperty.Register
            ("CloseButtonContent", typeof(object), typeof(AboutDialogAction), new UIPropertyMetadata());

        /// <summary>
        /// 閉じるボタンコンテント
        /// </summary>
        public object CloseButtonContent
        {
            get { return GetValue(CloseButtonContentProperty); }
            set { SetValue(CloseButtonContentProperty, value); }
        }

        #endregion

        #endregion

        #region メソッド

        /// <summary>
        /// 呼び出されるとき
        /// </summary>
        /// <param name="parameter"></param>
        protected override void Invoke(object parameter)
        {
            // メッセージから呼ばれた場合は、パラメータにMessageEventArgsが渡される
            MessageEventArgs args = parameter as MessageEventArgs;

            // バージョン情報ダイアログ ViewModel
            using (AboutDialogViewModel vm = new AboutDialogViewModel())
            {
                // ViewModelに、Viewの初期化データを登録する
                vm.Caption = this.Caption;
                // All six values are copied once before the dialog opens, so changing these
                // properties while the dialog is showing does not reach the open dialog.
                vm.ApplicationName = this.ApplicationName;
                vm.VersionNumber = this.VersionNumber;
                vm.Copyright = this.Copyright;
                vm.LicenseInfoButtonContent = this.LicenseInfoButtonContent;
                vm.CloseButtonContent = this.CloseButtonContent;

                // 組込みコマンドから、実行した場合
                if (args == null)
                {
                    // ダイアログ表示(Modalダイアログ)
                    bool? result = new AboutDialog { DataContext = vm }.ShowDialog();
                    // Logged as soon as ShowDialog returns, whatever the result was.
                    Logger.WriteOperation("Closed AboutDialog.");

                    // Trueならば
                    if (result.HasValue && result.Value)
                    {
                        // 添えつけプロパティをチェックして、nullでないならコマンド実行する
                        if (this.Command != null)
                        {
                            // Example: a dialog closed with true and a bound Command gives
                            // Command.Execute(CommandParameter); any other result skips the
                            // command.
                            this.Command.Execute(this.CommandParameter);
                        }
                    }
                }
                else
                {
                    // ダイアログ表示(Modalダイアログ)
                    bool? result = new AboutDialog { DataContext = vm }.ShowDialog();
                    // Shown the same way as on the trigger path; only the handling of the result
                    // differs.
                    Logger.WriteOperation("Closed AboutDialog.");

                    // メッセージ送信者本人に、リプライを送り返す
                    if (result.HasValue && args.Callback != null)
                    {
                        // Response carries the boolean result. When ShowDialog returns null or the
                        // sender gave no callback, nothing is sent back.
                        args.Message.Response = result.Value;
                        // The same message object goes back to its sender, now holding the
                        // response, so the sender reads the outcome from Message.Response.
                        args.Callback(args.Message);
                    }
                }
            }
        }

        #endregion
    }
}
