/*
 * View model of the dialog that adds or edits a server: its name, model, control and transfer
 * addresses, and the FTP account that the camera control unit models need. SetInput fills the
 * fields from the message body: a ServerInfo to edit, imported server data to add, or nothing
 * for an empty form. CheckInputValue returns the first input error (null when all is well), and
 * CreateServerInfo gives the ServerInfo to register or update.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Ingest.Data;
using Ingest.Device;
using LangResource;
using RecControl.Models.Checker;
using RecControl.MVVM;

namespace RecControl.ViewModels
{
    /// <summary>
    /// サーバー追加・編集ダイアログのViewModel
    /// </summary>
    public class SettingServerDialogViewModel : DialogViewModelBase
    {
        #region Fields

        /// <summary>FTPユーザー名の最大文字数</summary>
        private static readonly int FtpUserNameMaxLength = 32;

        private string serverName;
        private string controlIpAddress;
        private string transferIpAddress;
        private string ftpUser;
        private string ftpPassword;
        private ServerModelViewModel selectedServerModel;

        /// <summary>編集対象（追加の場合はnull）</summary>
        private ServerInfo editServerInfo;

        /// <summary>編集対象の機種に対応する選択肢（系列で選んだ場合は機種を変えない）</summary>
        private ServerModelViewModel editServerModel;

        /// <summary>サーバー名チェッカ</summary>
        private NameChecker serverNameChecker = new MediaFileNameChecker();

        #endregion

        #region Construction

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SettingServerDialogViewModel()
        {
            // The first model in the list is preselected, so a new server has a model even if the
            // user never picks one.
            this.ServerModels = ServerModelViewModel.Create();
            this.SelectedServerModel = this.ServerModels.FirstOrDefault();
        }

        #endregion

        #region Properties

        /// <summary>選択できる機種</summary>
        public List<ServerModelViewModel> ServerModels { get; private set; }

        /// <summary>選択した機種</summary>
        public ServerModelViewModel SelectedServerModel
        {
            get { return this.selectedServerModel; }
            set { if (value != this.selectedServerModel) { this.selectedServerModel = value; this.NotifyPropertyChanged("SelectedServerModel"); } }
        }

        /// <summary>サーバー名</summary>
        public string ServerName
        {
            get { return this.serverName; }
            set { if (value != this.serverName) { this.serverName = value; this.NotifyPropertyChanged("ServerName"); } }
        }

        /// <summary>制御用IPアドレス</summary>
        public string ControlIpAddress
        {
            get { return this.controlIpAddress; }
            set { if (value != this.controlIpAddress) { this.controlIpAddress = value; this.NotifyPropertyChanged("ControlIpAddress"); } }
        }

        /// <summary>転送用IPアドレス</summary>
        public string TransferIpAddress
        {
            get { return this.transferIpAddress; }
            set { if (value != this.transferIpAddress) { this.transferIpAddress = value; this.NotifyPropertyChanged("TransferIpAddress"); } }
        }

        /// <summary>FTPユーザー名</summary>
        public string FtpUser
        {
            get { return this.ftpUser; }
            set { if (value != this.ftpUser) { this.ftpUser = value; this.NotifyPropertyChanged("FtpUser"); } }
        }

        /// <summary>FTPパスワード（PasswordBoxからビューが設定する）</summary>
        public string FtpPassword
        {
            get { return this.ftpPassword; }
            // Raises no change notification; the value is only read by CheckInputValue and
            // CreateServerInfo.
            set { this.ftpPassword = value; }
        }

        /// <summary>
        /// 登録済みのサーバー（重複チェック用）
        /// </summary>
        public ObservableCollection<SettingServerInfoViewModel> ServerCollection { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// メッセージ本体から入力欄を設定する
        /// </summary>
        /// <param name="body">編集するServerInfo、インポートしたサーバー情報、またはnull</param>
        public void SetInput(object body)
        {
            // A ServerInfo body means edit mode. The object is kept so that CreateServerInfo
            // writes back into it and CheckInputValue leaves it out of the duplicate checks.
            var serverInfo = body as ServerInfo;
            if (serverInfo != null)
            {
                this.editServerInfo = serverInfo;
                this.ServerName = serverInfo.Name;
                this.ControlIpAddress = serverInfo.ControlConnectionInfo.Host;
                this.TransferIpAddress = serverInfo.TransferConnectionInfo.Host;
                this.FtpUser = serverInfo.ControlConnectionInfo.User;
                this.FtpPassword = serverInfo.ControlConnectionInfo.Pw;
                this.editServerModel = this.FindServerModel(serverInfo.ServerModel);
                // If FindServerModel finds no match, the preselected model stays.
                this.SelectedServerModel = this.editServerModel ?? this.SelectedServerModel;
                return;
            }

            var datas = body as ImportServerDialogViewModel.ImportServerDatas;
            if (datas != null)
            {
                // Imported data puts the same IP into both addresses and selects the first model
                // for which IsUrm holds; editServerInfo stays null, so the server is added.
                this.ServerName = datas.CcuModelName;
                this.ControlIpAddress = datas.IpAddr;
                this.TransferIpAddress = datas.IpAddr;
                this.FtpUser = datas.FtpUserName;
                this.SelectedServerModel = this.ServerModels.FirstOrDefault(x => ServerModelUtil.IsUrm(x.ServerModel)) ?? this.SelectedServerModel;
            }
        }

        /// <summary>
        /// 入力値をチェックする
        /// </summary>
        /// <returns>エラーメッセージ。問題なければnull</returns>
        public string CheckInputValue()
        {
            var resources = XmlResources.GetXmlResources();
            int editId = (this.editServerInfo != null) ? this.editServerInfo.ServerId : ServerInfo.UndefinedServerId;
            // Holds every registered entry except the one being edited; entries without a
            // ServerInfo are always kept.
            var others = (this.ServerCollection == null)
                ? new List<SettingServerInfoViewModel>()
                : this.ServerCollection.Where(x => x.ServerInfo == null || x.ServerInfo.ServerId != editId).ToList();

            // The checks run in a fixed order and return the first failure. Example: a bad name
            // together with a bad IP reports only the name error.
            if (!this.serverNameChecker.IsValidName(this.ServerName))
            {
                return resources.SettingPortDialogServerNameProhibitedCharacterErrorMessage;
            }
            // Names are compared with exact, case-sensitive string equality.
            if (others.Any(x => x.ServerName == this.ServerName))
            {
                return resources.SettingPortDialogServerNameDuplicationError;
            }
            // Both addresses must be valid IPv4, but only the transfer address has to be unique
            // among the other servers.
            if (!IsIpAddress(this.ControlIpAddress) || !IsIpAddress(this.TransferIpAddress))
            {
                return resources.SettingPortDialogIpAddressErrorMessage;
            }
            if (others.Any(x => x.TransferIpAddress == this.TransferIpAddress))
            {
                return resources.SettingPortDialogTransferIpAddressDuplicationError;
            }

            // FTPの認証情報はCCU系の機種のみ使用する
            if (this.SelectedServerModel != null && ServerModelUtil.IsUrm(this.SelectedServerModel.ServerModel))
            {
                // FTP fields are checked only for models where IsUrm holds; other models may leave
                // them empty.
                if (string.IsNullOrEmpty(this.FtpUser))
                {
                    return resources.SettingServerDialogFtpUserNameIsNullErrorMessage;
                }
                // Up to FtpUserNameMaxLength (32) characters are allowed; 33 are rejected.
                if (this.FtpUser.Length > FtpUserNameMaxLength)
                {
                    return resources.SettingServerDialogFtpUserNameMaxLengthErrorMessage;
                }
                if (string.IsNullOrEmpty(this.FtpPassword))
                {
                    return resources.SettingServerDialogFtpUserPasswordIsNullErrorMessage;
                }
            }

            return null;
        }

        /// <summary>
        /// 入力値から登録・更新するServerInfoを作成する
        /// </summary>
        /// <returns>編集の場合は編集対象に入力値を反映したもの、追加の場合は新しいもの</returns>
        public ServerInfo CreateServerInfo()
        {
            var serverInfo = this.editServerInfo ?? ServerInfo.Create();
            serverInfo.Name = this.ServerName;
            // The model is written only when the selection differs from editServerModel. An edited
            // server whose model matched only by family keeps its stored model unless the user
            // picks another entry; for a new server editServerModel is null, so any selected model
            // is written.
            if (this.SelectedServerModel != null && this.SelectedServerModel != this.editServerModel)
            {
                serverInfo.ServerModel = this.SelectedServerModel.ServerModel;
            }
            serverInfo.ControlConnectionInfo.Host = this.ControlIpAddress;
            // The same user and password go to both connections, and null becomes an empty string.
            serverInfo.ControlConnectionInfo.User = this.FtpUser ?? string.Empty;
            serverInfo.ControlConnectionInfo.Pw = this.FtpPassword ?? string.Empty;
            serverInfo.TransferConnectionInfo.Host = this.TransferIpAddress;
            serverInfo.TransferConnectionInfo.User = this.FtpUser ?? string.Empty;
            serverInfo.TransferConnectionInfo.Pw = this.FtpPassword ?? string.Empty;
            return serverInfo;
        }

        /// <summary>
        /// 機種に対応する選択肢を探す（同じ機種がなければ同じ系列）
        /// </summary>
        private ServerModelViewModel FindServerModel(ServerModel model)
        {
            // An exact model match comes first. Otherwise the first choice with the same IsUrm
            // result is used, or null if there is none.
            return this.ServerModels.FirstOrDefault(x => x.ServerModel == model)
                ?? this.ServerModels.FirstOrDefault(x => ServerModelUtil.IsUrm(x.ServerModel) == ServerModelUtil.IsUrm(model));
        }

        /// <summary>
        /// IPv4アドレスの形式かどうか
        /// </summary>
        private static bool IsIpAddress(string value)
        {
            IPAddress address;
            return !string.IsNullOrEmpty(value)
                && value.Split('.').Length == 4
                && IPAddress.TryParse(value, out address)
                && address.AddressFamily == AddressFamily.InterNetwork;
        }

        #endregion
    }
}
