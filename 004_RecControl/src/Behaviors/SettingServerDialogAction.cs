/*
 * Opens the dialog for adding or editing a server, for SettingPaneViewModel's
 * SettingServerMessenger. The message body chooses the form: a ServerInfo is edited, imported
 * server data prefills a new server, and no body gives an empty form. The registered servers are
 * handed to the view model for its duplicate checks. After an OK the reply carries the ServerInfo
 * to register or update; a cancel sends no reply.
 */
using System.Collections.ObjectModel;
using System.Windows;
using RecControl.MVVM;
using RecControl.ViewModels;
using RecControl.Views;

namespace RecControl.Behaviors
{
    /// <summary>
    /// サーバー追加・編集ダイアログを開くアクション
    /// </summary>
    public class SettingServerDialogAction : DialogActionBase<SettingServerDialog>
    {
        /// <summary>
        /// 登録済みのサーバーコレクションProperty
        /// </summary>
        public static readonly DependencyProperty ServerCollectionProperty =
            DependencyProperty.Register(
                "ServerCollection",
                typeof(ObservableCollection<SettingServerInfoViewModel>),
                typeof(SettingServerDialogAction),
                new UIPropertyMetadata());

        /// <summary>
        /// 既に登録済みのサーバーコレクション
        /// </summary>
        public ObservableCollection<SettingServerInfoViewModel> ServerCollection
        {
            get { return (ObservableCollection<SettingServerInfoViewModel>)GetValue(ServerCollectionProperty); }
            set { SetValue(ServerCollectionProperty, value); }
        }

        /// <summary>
        /// Viewmodelを生成して返す
        /// </summary>
        protected override DialogViewModelBase CreateViewModel(MessageEventArgs args)
        {
            var vm = new SettingServerDialogViewModel
            {
                ServerCollection = ServerCollection
            };
            if (args != null && args.Message != null)
            {
                vm.SetInput(args.Message.Body);
            }
            return vm;
        }

        /// <summary>
        /// Show結果のコールバック
        /// </summary>
        protected override void Callback(DialogViewModelBase vm, MessageEventArgs args, bool result)
        {
            if (result && args != null && args.Callback != null && vm is SettingServerDialogViewModel)
            {
                args.Message.Response = (vm as SettingServerDialogViewModel).CreateServerInfo();
                args.Callback(args.Message);
            }
        }
    }
}
