/*
 * Wraps one ServerInfo for display. The constructor reads the name, CCU number, control host,
 * transfer host and model label once into properties that raise change notifications. For three
 * models the transfer address comes from TransferConnectionInfo, and for every other model it
 * repeats the control host. DispServerName is computed from the name and the CCU number, so
 * setting either one also raises DispServerName's notification.
 */
using Ingest.Data;
using RecControl.MVVM;

using Ingest.Core.Utility;
using Ingest.Device;

namespace RecControl.ViewModels
{
    /// <summary>
    /// サーバーの情報を表示するViewModelです
    /// </summary>
    public class SettingServerInfoViewModel : ViewModelBase
    {
        #region Private Fields

        private string serverName;
        private string ipAddress;
        private string transferIpAddress;
        private string serverType;

        /// <summary>CCUNoの部分をバインドが2重になるため分離</summary>
        private string ccuNo;

        #endregion Private Fields

        #region Public Constructors
        public SettingServerInfoViewModel(ServerInfo info)
        {
            ServerInfo = info;
            ServerName = info.Name;
            CcuNo = info.CCUNo;
            // Must be assigned before TransferIpAddress, because the else branch copies this
            // value.
            this.IpAddress = info.ControlConnectionInfo.Host;
            //EVS200ではHost名ではなくTransferConnectionInfoのIP情報を表示
            if (ServerInfo.ServerModel == ServerModel.Eavs200
                || ServerInfo.ServerModel == ServerModel.Eavs200_Nx
                || ServerInfo.ServerModel == ServerModel.Eavs300_AP)
            {
                this.TransferIpAddress = info.TransferConnectionInfo.Host;
            }
            else
            {
                this.TransferIpAddress = this.IpAddress;
            }

            // The model enum is shown through the converter's string form, not through ToString.
            this.ServerType = ServerModelForJsonStringConverer.ConvertServerModelNameToString(info.ServerModel);
        }
        #endregion Public Constructors
        #region Public Properties

        public string ServerName
        {
            get
            {
                return this.serverName;
            }
            set
            {
                if (value != this.serverName)
                {
                    this.serverName = value;
                    // DispServerName is computed from serverName, so its notification must be
                    // raised here too or the combined label would go stale.
                    this.NotifyPropertyChanged("ServerName");

                    //DispServerName も 変更通知
                    this.RaisePropertyChanged(() => this.DispServerName);
                }
            }
        }

        public string IpAddress
        {
            get
            {
                return this.ipAddress;
            }
            set
            {
                if (value != this.ipAddress)
                {
                    this.ipAddress = value;
                    this.NotifyPropertyChanged("IpAddress");
                }
            }
        }

        public string TransferIpAddress
        {
            get
            {
                return this.transferIpAddress;
            }
            set
            {
                if (value != this.transferIpAddress)
                {
                    this.transferIpAddress = value;
                    this.NotifyPropertyChanged("TransferIpAddress");
                }
            }
        }

        public string ServerType
        {
            get
            {
                return this.serverType;
            }
            set
            {
                if (value != this.serverType)
                {
                    this.serverType = value;
                    this.NotifyPropertyChanged("ServerType");
                }
            }
        }

        /// <summary>
        /// Keeps the source object. The display properties were copied from it once in the
        /// constructor, and nothing here reads them from it again.
        /// </summary>
        public ServerInfo ServerInfo { get; set; }

        /// <summary>CCUNoをバインドするプロパティです。</summary>
        public string CcuNo
        {
            get
            {
                return this.ccuNo;
            }
            set
            {
                if (value != this.ccuNo)
                {
                    this.ccuNo = value;
                    // DispServerName also depends on the CCU number, so it is notified along with
                    // CcuNo.
                    this.NotifyPropertyChanged("CcuNo");

                    //DispServerName も 変更通知
                    this.RaisePropertyChanged(() => this.DispServerName);
                }
            }
        }

        /// <summary>ServerNameとCCUNoを丸括弧でつなげたもの</summary>
        public string DispServerName
        {
            get
            {
                //CCUNoが空文字の場合は括弧付けない。
                if (string.IsNullOrEmpty(this.CcuNo))
                {
                    // Reads the serverName field directly. For example, name "Rec1" with CcuNo "3"
                    // gives "Rec1(3)", and a null or empty CcuNo gives just "Rec1".
                    return this.serverName;
                }
                else
                {
                    return this.serverName + "(" + this.CcuNo + ")";
                }
            }
        }
        #endregion Public Properties
    }
}
