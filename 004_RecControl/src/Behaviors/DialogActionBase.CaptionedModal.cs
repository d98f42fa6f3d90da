/*
 * Template for trigger actions that show a modal dialog of type DialogView. Invoke asks the
 * derived class for a ViewModel, sets its caption and shows the dialog with that ViewModel as
 * DataContext. It then passes the ViewModel, the original message and the outcome to Callback.
 * Derived classes decide what the ViewModel holds and whether to reply. The new() constraint is
 * what lets the base create the window itself.
 */
using RecControl.MVVM;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using Utility;

namespace RecControl.Behaviors
{
    /// <summary>
    /// ダイアログを表示するTriggerActionのベースクラスとして使用する抽象クラス
    /// </summary>
    /// <typeparam name="DialogView">Behaviorのジェネリック型引数（ビューの型)</typeparam>
    public abstract class DialogActionBase<DialogView> : TriggerAction<FrameworkElement>
        where DialogView : Window, new()
    {
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DialogActionBase()
        {

        }

        #endregion

        #region 依存関係プロパティ

        #region コマンド

        /// <summary>
        /// Commandの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand),
                                        typeof(DialogActionBase<DialogView>),
                                        new UIPropertyMetadata());

        /// <summary>
        /// 実行するコマンド
        /// </summary>
        public ICommand Command
        {
            // Declared for derived actions; Invoke in this class never executes it.
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        #endregion

        #region コマンド引数

        /// <summary>
        /// CommandParameterの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object),
                                        typeof(DialogActionBase<DialogView>),
                                        new UIPropertyMetadata());

        /// <summary>
        /// Commandに渡すパラメータ
        /// </summary>
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        #endregion

        #region タイトル

        /// <summary>
        /// タイトルの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register("Caption", typeof(string),
                                        typeof(DialogActionBase<DialogView>),
                                        new UIPropertyMetadata());

        /// <summary>
        /// タイトル
        /// </summary>
        public string Caption
        {
            // Null and empty string are treated alike: both make Invoke use the DialogTitle
            // resource instead.
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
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
            // Action実行時に引数パラメータに渡されてくるMessageEventArgsオブジェクト
            MessageEventArgs args = parameter as MessageEventArgs;
            Logger.WriteTrace("DialogActionBase.Invoke");
            // 引数パラメータがnullではない場合は、抽象メソッドにパラメータを渡す
            // 引数パラメータが受け渡されてくることもあるから　これは省略しない
            DialogViewModelBase vm;
            // CreateViewModel always receives a non-null argument: without a message, a new
            // MessageEventArgs wrapping a new Message is built for it. Callback below still gets
            // the original args, which are null in that case.
            if (args != null)
                vm = CreateViewModel(args);
            else vm = this.CreateViewModel(new MessageEventArgs(new Message()));

            // タイトルをコードベースから設定
            vm.Caption = (this.Caption != null && this.Caption != "") ? this.Caption : Properties.Resources.DialogTitle;

            // ダイアログ表示してViewModelを渡す
            Window dialog = new DialogView { DataContext = vm };
            // ShowDialog blocks until the dialog closes. A null result is turned into false for
            // Callback, so derived classes see true only for a dialog closed with true.
            bool? result = dialog.ShowDialog();
            System.Diagnostics.Debug.Print("DialogActionBase.Invoke　result:" + result);
            // モーダルダイアログの結果を、以下の抽象メソッドに渡す＝結果受け渡し
            this.Callback(vm, args, result.HasValue ? result.Value : false);
        }

        #endregion

        #region 抽象メソッド

        /// <summary>
        /// ViewModelを作成する
        /// </summary>
        /// <returns>作成したViewModel</returns>
        protected abstract DialogViewModelBase CreateViewModel(MessageEventArgs args);

        /// <summary>
        /// 呼び出し成否の結果を反映する
        /// </summary>
        /// <param name="vm">ダイアログViewModel</param>
        /// <param name="result">呼び出し成否</param>
        protected abstract void Callback(DialogViewModelBase vm, MessageEventArgs args, bool result);

        #endregion
    }
}
