/*
 * Backs a dialog that asks where to retry a transfer, in one of two modes chosen by IsRetrieved.
 * In retrieval mode the user picks a destination server from ServerItems. Reading ServerItems
 * rebuilds a display-name-to-id map, which OkAction later uses to look up the chosen server's id
 * and check that it is connected. In path mode the text typed into the embedded path view model is
 * validated by one of two folder-name checkers, picked by the model of that control's server. On
 * failure InputErrorMessage receives the message and the dialog stays open; on success
 * CloseDialogAction(true) closes it.
 */
using Ingest.Data;
using LangResource;
using RecControl.Behaviors;
using RecControl.Models;
using RecControl.Models.Checker;
using RecControl.MVVM;
using RecControl.Utilitys;
using System.Collections.Generic;
using System.Linq;
using Utility;

namespace RecControl.ViewModels
{
    public class TransferRetryDialogViewModel : DialogViewModelBase
    {
        #region Properties

        private object okbuttonContent;
        /// <summary>
        /// OKボタンコンテント(CheckBox表示用)を取得・設定します。
        /// </summary>
        public object OkButtonContent
        {
            get { return this.okbuttonContent; }
            set
            {
                // Because the type is object, == compares references, so a different boxed copy of
                // an equal value still replaces the field and raises a change notification.
                if (value == this.okbuttonContent) return;
                this.okbuttonContent = value;
                this.NotifyPropertyChanged("OkButtonContent");
            }
        }

        private object cancelButtonContent;
        /// <summary>
        /// Cancelボタンコンテント(CheckBox表示用)を取得・設定します。
        /// </summary>
        public object CancelButtonContent
        {
            get { return this.cancelButtonContent; }
            set
            {
                if (value == this.cancelButtonContent) return;
                this.cancelButtonContent = value;
                this.NotifyPropertyChanged("CancelButtonContent");
            }
        }

        private Messenger pathErrorConfirmMessenger;
        public Messenger PathErrorConfirmMessenger
        {
            // Created on first read and kept, so every binding to this property gets the same
            // Messenger instance.
            get { return this.pathErrorConfirmMessenger = this.pathErrorConfirmMessenger ?? new Messenger(); }
        }

        private string inputErrorMessage;
        /// <summary>
        /// 入力エラーメッセージを取得・設定します。
        /// </summary>
        public string InputErrorMessage
        {
            get { return this.inputErrorMessage; }
            set
            {
                if (value == this.inputErrorMessage) return;
                this.inputErrorMessage = value;
                this.NotifyPropertyChanged("InputErrorMessage");
            }
        }

        private Command okcommand;
        public Command OkCommand
        {
            get
            {
                if (this.okcommand == null)
                {
                    // Built once on first read; only an action delegate is passed, and it always
                    // runs OkAction.
                    this.okcommand = new Command(
                        () =>
                        {
                            this.OkAction();
                        });
                }

                return this.okcommand;
            }
        }

        /// <summary>
        /// Owned by this dialog: created in the constructor and disposed in Dispose. Its
        /// PathContent is the text validated in path mode, and its ServerId selects which checker
        /// applies.
        /// </summary>
        private SelectPathTextControlViewModel mainPathVM;
        /// <summary>
        /// ビューモデルを取得・設定します。
        /// </summary>
        public SelectPathTextControlViewModel MainPathVM
        {
            get
            {
                return this.mainPathVM;
            }
            set
            {
                if (this.mainPathVM != value)
                {
                    this.mainPathVM = value;
                    this.NotifyPropertyChanged("MainPathVM");
                }
            }
        }

        /// <summary>
        /// Chooses the OK path: true means a server is picked from ServerItems; false means a
        /// destination path is typed and validated.
        /// </summary>
        private bool isRetrieved;
        /// <summary>
        /// ファイル検索モード取得・設定します。
        /// </summary>
        public bool IsRetrieved
        {
            get { return this.isRetrieved; }
            set
            {
                if (value == this.isRetrieved) return;
                this.isRetrieved = value;
                this.NotifyPropertyChanged("IsRetrieved");
            }
        }

        /// <summary>
        /// Id of the current destination server as a decimal string; GetServerItems parses it with
        /// int.Parse, and OkAction overwrites it with the id of the chosen entry.
        /// </summary>
        private string serverId;

        /// <summary>
        /// サーバーID取得・設定します。
        /// </summary>
        public string ServerId
        {
            get { return this.serverId; }
            set
            {
                if (value == this.serverId) return;
                this.serverId = value;
                this.NotifyPropertyChanged("ServerId");
            }
        }

        /// <summary>
        /// Display name of the selected destination; it is the first entry in ServerItems and the
        /// key OkAction looks up in serverData.
        /// </summary>
        private string destServer;

        /// <summary>
        /// 転送先の値取得・取得します。
        /// </summary>
        public string DestServer
        {
            get
            {
                return this.destServer;
            }
            set
            {
                if (value == this.destServer) return;
                this.destServer = value;
                this.NotifyPropertyChanged("DestServer");
            }

        }

        private bool partial;
        /// <summary>
        /// パーシャルリストアの値取得・取得します。
        /// </summary>
        public bool Partial
        {
            get
            {
                return partial;
            }
            set
            {
                if (value == this.partial) return;
                this.partial = value;
                this.NotifyPropertyChanged("Partial");
            }
        }

        private string partialTCString;
        /// <summary>
        /// パーシャルリストアのString型の値取得・取得します。
        /// </summary>
        public string PartialTCString
        {
            get
            {
                return partialTCString;
            }
            set
            {
                if (value == this.partialTCString) return;
                this.partialTCString = value;
                this.NotifyPropertyChanged("PartialTCString");
            }
        }

        /// <summary>
        /// ファイルネームを取得・設定します。
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Write-only; the stored list is read only by GetServerItems.
        /// </summary>
        private List<ServerInfo> serverInfoList;

        /// <summary>
        /// サーバー情報リストを設定します。
        /// </summary>
        public List<ServerInfo> ServerInfoList
        {
            set
            {
                if (value == this.serverInfoList) return;
                this.serverInfoList = value;
                this.NotifyPropertyChanged("ServerInfoList");
            }
        }

        /// <summary>
        /// サーバー名リストを取得・取得します。
        /// </summary>
        public string[] ServerItems
        {
            // Computed anew on each read, and each read with a server list set also replaces
            // serverData.
            get
            {
                return this.GetServerItems();
            }
        }

        /// <summary>
        /// Maps each name in ServerItems to its server id string. It stays null until ServerItems
        /// is read with a non-null server list, so retrieval-mode OK relies on that read having
        /// happened after ServerInfoList, DestServer and ServerId were set.
        /// </summary>
        private Dictionary<string, string> serverData;
        #endregion Properties

        //Checker
        private TransferFolderNameChecker nameChecker = new TransferFolderNameChecker();

        //CCUファイル転送 CHECKER
        private CcuTransferFolderNameChecker ccuNameChecker = new CcuTransferFolderNameChecker();

        public TransferRetryDialogViewModel()
        {
            this.MainPathVM = new SelectPathTextControlViewModel();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposes the path view model created in the constructor before the base class
                // cleans up.
                this.DisposeViewModel(ref this.mainPathVM);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// OKボタンをクリックしたときの処理
        /// </summary>
        private void OkAction()
        {
            if (this.isRetrieved)
            {
                Logger.WriteOperation("Clicked ReTransfer Dialog OK. ServerName: {0}", this.destServer);
                // Translates the chosen display name back to its id; a name missing from
                // serverData makes the indexer throw KeyNotFoundException.
                this.serverId = this.serverData[this.destServer];

                // Closes only if that server is connected right now; otherwise the error text is
                // shown and the dialog stays open for another choice.
                if (ServerConnectionManager.GetInstance().IsConnected(int.Parse(this.serverId)))
                {
                    this.CloseDialogAction(true);
                }
                else
                {
                    this.InputErrorMessage = XmlResources.GetXmlResources().ReTransferServerDisconnectErrorMessage;
                }
            }
            else
            {
                Logger.WriteOperation("Clicked ReTransfer Dialog OK. path: {0}", this.MainPathVM.PathContent);
                // Path mode: closes only when CheckInputValue accepts the typed path, and a
                // rejection has already set InputErrorMessage.
                if (this.CheckInputValue())
                {
                    this.CloseDialogAction(true);
                }
            }
        }

        /// <summary>
        /// サーバー毎の転送先入力check
        /// </summary>
        /// <returns></returns>
        private bool CheckInputValue()
        {
            // The checker is picked by the model of the server chosen in the path control, not by
            // this dialog's ServerId.
            var model = ServerConnectionManager.GetInstance().GetServerModel(this.MainPathVM.ServerId);
            switch (model)
            {
                //CCU系の機器の場合
                case Ingest.Device.ServerModel.HDCU3500:
                case Ingest.Device.ServerModel.HDCU5500:
                case Ingest.Device.ServerModel.HDCU5000:
                    // The three models in this case get the CCU folder-name checker; every other
                    // model, including an unrecognised one, falls to the general checker.
                    return this.CheckValidCCUTranserDestination(this.MainPathVM.PathContent);
                default:
                    return this.CheckValidTranserDestination(this.MainPathVM.PathContent);
            }
        }

        /// <summary>
        /// 転送先ファイル名のチェック処理
        /// </summary>
        /// <param name="destinationPath">入力テキストデータ</param>
        /// <returns>正規表現結果</returns>
        private bool CheckValidTranserDestination(string destinationPath)
        {
            // Null or empty input is rejected with the empty-path message before the checker runs;
            // otherwise the first of the checker's error messages is shown, or null if it reports
            // none.
            if (!string.IsNullOrEmpty(destinationPath))
            {
                if (!this.nameChecker.IsValidName(destinationPath))
                {
                    // エラーメッセージ取得.
                    this.InputErrorMessage = this.nameChecker.ErrorMessages.FirstOrDefault();
                    return false;
                }
            }
            else
            {
                this.InputErrorMessage = XmlResources.GetXmlResources().ReTransferDestPathEmptyErrorMessgae;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 転送先ファイル名のチェック処理
        /// </summary>
        /// <param name="destinationPath">入力テキストデータ</param>
        /// <returns>正規表現結果</returns>
        private bool CheckValidCCUTranserDestination(string destinationPath)
        {
            //入力チェック
            if (!string.IsNullOrEmpty(destinationPath))
            {
                // チェック.
                // CCUの制限にそったチェック
                if (!this.ccuNameChecker.IsValidName(destinationPath))
                {
                    // エラーメッセージ取得.
                    this.InputErrorMessage = this.ccuNameChecker.ErrorMessages.FirstOrDefault();
                    // Mirrors the general check: the first CCU checker message becomes the error,
                    // and an empty path gets the shared empty-path message.
                    return false;
                }
            }
            else
            {
                this.InputErrorMessage = XmlResources.GetXmlResources().ReTransferDestPathEmptyErrorMessgae;
                return false;
            }
            return true;
        }

        /// <summary>
        /// サーバー名リストを取得します。
        /// </summary>
        /// <returns>サーバー名リスト</returns>
        private string[] GetServerItems()
        {
            List<string> serverNameList = new List<string>();
            if (this.serverInfoList != null)
            {
                // A new map is built on every call, so names from an earlier server list don't
                // survive.
                this.serverData = new Dictionary<string, string>();

                // The current destination always comes first, keyed by its bare name, so the list
                // opens on it; other servers use the "name (host)" form. DestServer must be set,
                // since a null key makes Dictionary.Add throw.
                serverNameList.Add(this.destServer);
                this.serverData.Add(this.destServer, this.serverId);
                // Skips the current server itself, one further model named in the condition and
                // the three models of the CCU case, so none of them is offered as a retry target.
                foreach (ServerInfo info in this.serverInfoList)
                {
                    // MediaMessengerは除外します。
                    if (info.ServerId != int.Parse(this.serverId) &&
                        info.ServerModel != Ingest.Device.ServerModel.MediaMessenger3000 &&
                        info.ServerModel != Ingest.Device.ServerModel.HDCU3500 &&
                        info.ServerModel != Ingest.Device.ServerModel.HDCU5500 &&
                        info.ServerModel != Ingest.Device.ServerModel.HDCU5000)
                    {
                        // 以下の転送は禁止する（バグ1409対応）
                        // XDCAM to sTrip Servers(Pop - up to fails transfer.The output should be the problem message and the job should be handled through fail handling).
                        // sTrip Server to XDCAM(Same as above)
                        if (info.ServerModel == Ingest.Device.ServerModel.XDCAM &&
                            TransferHelper.CheckMovFile(this.FileName))
                        {
                            // When TransferHelper.CheckMovFile returns true for FileName, servers
                            // of the model tested here are left out of the list.
                            continue;
                        }
                        else
                        {
                            string serverName = string.Format("{0} ({1})", info.GetName(), info.ControlConnectionInfo.Host);
                            serverNameList.Add(serverName);
                            // Display names must be unique: Dictionary.Add throws
                            // ArgumentException if two servers yield the same name and host, or if
                            // one matches DestServer.
                            this.serverData.Add(serverName, info.ServerId.ToString());
                        }
                    }
                }
            }

            // Returns an empty array when no server list has been set, leaving serverData as it
            // was.
            return serverNameList.ToArray();
        }
    }
}
