/*
 * Opens the dialog for registering a new server on top of DialogActionBase, supplying the view
 * model and handling the result through two overrides. The view model gets the collection of
 * servers already registered. After a true result, the callback passes the entered server data
 * back on the message only when the model name, IP address and FTP user name are all present.
 * Whether or not the data is attached, the sender's callback is then invoked.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Ingest;
using LangResource;
using RecControl.MVVM;
using RecControl.ViewModels;
using RecControl.Views;

namespace RecControl.Behaviors
{
    /// <summary>
    /// 新規サーバー登録ダイアログを開くアクション
    /// </summary>
    public class ImportServerDialogAction : DialogActionBase<ImportServerDialog>
    {
        /// <summary>
        /// サーバー選択DialogProperty
        /// </summary>
        public static readonly DependencyProperty ServerCollectionProperty =
            DependencyProperty.Register(
                "ServerCollection",
                typeof(ObservableCollection<SettingServerInfoViewModel>),
                typeof(ImportServerDialogAction),
                new UIPropertyMetadata());

        /// <summary>
        /// IngestManagerProperty
        /// </summary>
        public static readonly DependencyProperty IngestManagerProperty =
            DependencyProperty.Register(
                "IngestManager",
                typeof(IngestManager),
                typeof(ImportServerDialogAction),
                new PropertyMetadata());

        /// <summary>
        /// 既に登録済みのサーバーコレクション
        /// </summary>
        public ObservableCollection<SettingServerInfoViewModel> ServerCollection
        {
            // Bound from XAML and handed to each new dialog view model as it is created.
            get { return (ObservableCollection<SettingServerInfoViewModel>)GetValue(ServerCollectionProperty); }
            set { SetValue(ServerCollectionProperty, value); }
        }

        /// <summary>
        /// IngsetManagerプロパティ
        /// </summary>
        public IngestManager IngestManager
        {
            // Bindable here, but CreateViewModel does not pass it to the dialog.
            get { return (IngestManager)GetValue(IngestManagerProperty); }
            set { SetValue(IngestManagerProperty, value); }
        }

        /// <summary>
        /// Viewmodelを実際に生成して返す
        /// </summary>
        /// <param name="args">開くDialogに設定するMessageイベントArgs</param>
        /// <returns>開くDialogの<see cref="DialogViewModelBase"/>派生クラス</returns>
        protected override DialogViewModelBase CreateViewModel(MessageEventArgs args)
        {
            // args is not consulted; a fresh view model is built on every opening, holding
            // whatever ServerCollection holds at that moment.
            return new ImportServerDialogViewModel()
            {
                ServerCollection = ServerCollection,
                OkButtonContent = XmlResources.GetXmlResources().DialogOK,
                CancelButtonContent = XmlResources.GetXmlResources().DialogCANCEL,
            };
        }

        /// <summary>
        /// Show結果のコールバック
        /// </summary>
        /// <param name="vm">ダイアログのViewModel</param>
        /// <param name="args">ダイアログを開いた時の<see cref="MessageEventArgs"/></param>
        /// <param name="result">Showの結果</param>
        protected override void Callback(DialogViewModelBase vm, MessageEventArgs args, bool result)
        {
            // A false result, or a missing args or callback, ends here silently, so a cancelled
            // dialog never reaches the sender.
            if (result && args != null && args.Callback != null
                && vm is ImportServerDialogViewModel)
            {
                var viewmodel = vm as ImportServerDialogViewModel;

                // All three fields must be non-null; for example, an IP address and model name
                // without an FTP user name leave Response as it was.
                if(viewmodel.serverDatas.CcuModelName != null &&
                    viewmodel.serverDatas.IpAddr != null &&
                    viewmodel.serverDatas.FtpUserName!=null)
                {
                    args.Message.Response = viewmodel.serverDatas;
                }

                // Runs even when the data was incomplete, so the receiver must check Response
                // rather than assume it holds server data.
                args.Callback.Invoke(args.Message);
            }
        }
    }
}
