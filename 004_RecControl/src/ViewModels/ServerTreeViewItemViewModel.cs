/*
 * Represents one node of the server tree, either the root (parameterless constructor, undefined
 * server id) or a configured server. A server node tracks its connection status, its model string
 * and its disk capacity, free space and usage percentage. Connection changes come from the
 * ServerConnectionManager's ChangedState event and are read back through GetState in UpdateState.
 * Disk and model data come from IngestManager events, filtered to this node's ServerId. Connect,
 * disconnect and select commands forward to the connection manager. Dispose removes exactly the
 * subscriptions the constructor made, using the same id tests.
 */
using Ingest;
using Ingest.Data;
using Ingest.Device;
using RecControl.Models;
using RecControl.MVVM;
using RecControl.MVVM.Controls;
using RecControl.InternalEventArgs;
using RecControl.Utilitys;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Utility;

namespace RecControl.ViewModels
{
    /// <summary>
    /// サーバコントロール用のビューモデルクラスです。
    /// </summary>
    public class ServerTreeViewItemViewModel : TreeViewItemViewModelBase<ServerTreeViewItemViewModel>
    {
        #region 変数
        /// <summary>サーバ選択処理用キー</summary>
        private static readonly string SelectServerActionKey = "ServerTreeViewItemViewModel.SelectServer";
        
        /// <summary>接続状態</summary>
        private bool connected;
        /// <summary>定義状態</summary>
        private ServerTreeItemStates status;
        /// <summary>サーバ種別</summary>
        private string serverType;
        /// <summary>トータルスペース</summary>
        private long totalSpace;
        /// <summary>フリースペース</summary>
        private long freeSpace;
        /// <summary>割合</summary>
        private int usageRate;

        /// <summary>IngestManager</summary>
        private IngestManager ingestManager;
        /// <summary>接続コマンド</summary>
        private Command connectCommand;
        /// <summary>切断コマンド</summary>
        private Command disconnectCommand;
        /// <summary>選択コマンド</summary>
        private Command<bool> selectCommand;
        #endregion
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public ServerTreeViewItemViewModel()
        {
            // The root has no IngestManager and subscribes to nothing. Dispose relies on its
            // undefined id to skip unsubscribing.
            this.Children = new ObservableCollection<ServerTreeViewItemViewModel>();
            this.IsExpanded = true;
            this.Header = "Server";
            this.ServerId = ServerInfo.UndefinedServerId;

            //最上位はデフォで接続状態
            this.Connected = true;
            this.Status = ServerTreeItemStates.Connected;
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="serverInfo">サーバ情報</param>
        /// <param name="ingestManager"></param>
        public ServerTreeViewItemViewModel(ServerInfo serverInfo, IngestManager ingestManager)
        {
            ServerConnectionManager manager = ServerConnectionManager.GetInstance();
            this.Children = new ObservableCollection<ServerTreeViewItemViewModel>();
            // A rebuilt node comes up selected if its server is already the manager's current one.
            this.IsSelected = manager.CurrentServerID == serverInfo.ServerId;
            this.IsExpanded = true;
            this.Header = Utils.ToHeaderString(serverInfo.GetName(), serverInfo.ControlConnectionInfo.Host);
            this.ServerId = serverInfo.ServerId;
            this.ServerName = serverInfo.GetName();
            this.IpAddress = serverInfo.ControlConnectionInfo.Host;
            // A server node starts as Connecting with Connected false (the field's default) until
            // UpdateState receives a state.
            this.Status = ServerTreeItemStates.Connecting;
            this.ServerType = ServerModelForJsonStringConverer.ConvertServerModelToString(serverInfo.ServerModel);
            //未定義
            this.TotalSpace = -1;
            this.FreeSpace = -1;
            this.UsageRate = -1;

            this.ingestManager = ingestManager;
            this.ingestManager.UpdateServerInfoCompleted += OnUpdateServerInfoCompleted;
            this.ingestManager.GetSingleServerInfoCompleted += OnGetSingleServerInfoCompleted;
            this.ingestManager.GetClipListCompleted += OnGetClipListCompleted;
            this.ingestManager.AvailableSizeChanged += OnAvailableSizeChanged;
            this.ingestManager.CapacityChanged += OnCapacityChanged;

            // Only non-negative ids listen for connection state changes. Dispose uses the same
            // test to unsubscribe.
            if(ServerId >= 0)
            {
                manager.ChangedState += OnConnectionManagerChangedState;
            }
        }
        #endregion
        #region プロパティ

        /// <summary>
        /// サーバIDプロパティです。
        /// </summary>
        public int ServerId { get; set; }
        /// <summary>
        /// サーバ名プロパティです。
        /// </summary>
        public string ServerName { get; set; }
        /// <summary>
        /// IPアドレスプロパティです。
        /// </summary>
        public string IpAddress { get; set; }

        /// <summary>
        /// ROOTProperty
        /// </summary>
        public bool IsRoot { get { return this.ServerId == ServerInfo.UndefinedServerId; } }
        

        /// <summary>
        /// 接続状態プロパティです。
        /// </summary>
        public bool Connected
        {
            get { return this.connected; }
            private set { if (value != this.connected) { this.connected = value; this.NotifyPropertyChanged("Connected"); } }
        }
        /// <summary>
        /// 接続状態プロパティです。
        /// </summary>
        public ServerTreeItemStates Status
        {
            get { return this.status; }
            set { if (value != this.status) { this.status = value; this.NotifyPropertyChanged("Status"); } }           
        }
        /// <summary>
        /// サーバ種別プロパティ
        /// </summary>
        public string ServerType
        {
            get { return this.serverType; }
            private set { if (value != this.serverType) { this.serverType = value; this.NotifyPropertyChanged("ServerType"); } }
        }

        /// <summary>
        /// トータル容量プロパティ
        /// </summary>
        public long TotalSpace
        {
            get { return this.totalSpace; }
            set { if (value != this.totalSpace) { this.totalSpace = value; this.NotifyPropertyChanged("TotalSpace"); } }
        }

        /// <summary>
        /// 空き容量プロパティ
        /// </summary>
        public long FreeSpace
        {
            get { return this.freeSpace; }
            set { if (value != this.freeSpace) { this.freeSpace = value; this.NotifyPropertyChanged("FreeSpace"); } }
        }

        /// <summary>
        /// ディスク使用率プロパティ
        /// </summary>
        public int UsageRate
        {
            get { return this.usageRate; }
            set { if (value != this.usageRate) { this.usageRate = value; this.NotifyPropertyChanged("UsageRate"); } }
        }

        /// <summary>
        /// 接続コマンドプロパティです。
        /// </summary>
        public Command ConnectCommand
        {
            get
            {
                if (connectCommand == null)
                {
                    connectCommand = new Command(ConnectAction);
                }
                return connectCommand;
            }
        }
        /// <summary>
        /// 切断コマンドプロパティです。
        /// </summary>
        public Command DisconnectCommand
        {
            get
            {
                if (disconnectCommand == null)
                {
                    disconnectCommand = new Command(DisconnectAction);
                }
                return disconnectCommand;
            }
        }

        /// <summary>
        /// 選択コマンドプロパティです。
        /// </summary>
        public Command<bool> SelectCommand
        {
            get { return selectCommand ?? (selectCommand = new Command<bool>(SelectAction)); }
        }
        #endregion
        #region プロテクトメソッド
        /// <summary>
        /// デストラクタ。
        /// </summary>
        /// <param name="disposing">マネージリソースを破棄する場合はtrue、アンマネージリソースのみ破棄する場合はfalse。</param>
        protected override void Dispose(bool disposing)
        {
            // Repeated Dispose calls return early, so handlers are not removed twice.
            if (Disposed)
            {
                return;
            }
            if (disposing)
            {
                if(ServerId >= 0)
                {
                    ServerConnectionManager.GetInstance().ChangedState -= OnConnectionManagerChangedState;
                }

                // The root never subscribed to IngestManager and its ingestManager is null, so it
                // is skipped.
                if (ServerId != ServerInfo.UndefinedServerId)
                {
                    ingestManager.UpdateServerInfoCompleted -= OnUpdateServerInfoCompleted;
                    ingestManager.GetSingleServerInfoCompleted -= OnGetSingleServerInfoCompleted;
                    ingestManager.GetClipListCompleted -= OnGetClipListCompleted;
                    ingestManager.AvailableSizeChanged -= OnAvailableSizeChanged;
                    ingestManager.CapacityChanged -= OnCapacityChanged;
                }
            }
            base.Dispose(disposing);
        }
        #endregion
        #region プライベートメソッド
        #region コマンド処理
        /// <summary>
        /// コネクトボタンが押された際に実行されるアクションです。
        /// </summary>
        private void ConnectAction()
        {
            Logger.WriteOperation("Connect Request Server. ServerId: {0} IpAddress: {1}",ServerId, IpAddress);
            ServerConnectionManager.GetInstance().RequestConnect(ServerId);
        }

        /// <summary>
        /// ディスコネクトボタンが押された際に実行されるアクションです。
        /// </summary>
        private void DisconnectAction()
        {
            Logger.WriteOperation("Disconnect Request Server. ServerId: {0} IpAddress: {1}",ServerId, IpAddress);
            ServerConnectionManager.GetInstance().RequestDisconnect(ServerId);
        }

        /// <summary>
        /// セレクトボタンが押された際に実行されるアクションです。
        /// </summary>
        private void SelectAction(bool isMouseLeftButtonUp)
        {
            // The command only acts for the selected item, so a click on an unselected node is
            // ignored.
            if (!this.IsSelected)
            {
                return;
            }
            
            // A connect is requested only when the server is not connected and the button is the
            // left-button-up. For example, a disconnected server clicked with left-button-up gives
            // true. A connected server always gives false. The non-short-circuit & evaluates both
            // operands, which does not change the result for bools.
            bool isConnectionRequest = !Connected & isMouseLeftButtonUp;
            Logger.WriteOperation("Select Request Server. ServerId: {0} IpAddress: {1}", ServerId, IpAddress);

            // 同じサーバが連続で処理されるのを防ぐ。
            // 待っているタスクがあるなら置き換えていく感じで、タスク実行にすることで非同期にUI反映する。
            Task.Run(() =>
            {
                LastActionScheduler.GetInstance().PushTask(SelectServerActionKey, () =>
                 {
                     // ServerId is read when the scheduled task runs, not when the click happens.
                     ServerConnectionManager.GetInstance().SelectServer(ServerId, isConnectionRequest);
                 });
            });
        }
        #endregion
        #region 接続制御
        /// <summary>
        /// サーバーの状態通知に対応
        /// </summary>
        private void OnConnectionManagerChangedState(object sender, ServerRequestEventArgs e)
        {
            // The event is raised for every server, so each node reacts only to its own id.
            if (ServerId == e.ServerId)
            {
                UpdateState();
            }
        }

        /// <summary>
        /// 定義の更新を行います。
        /// </summary>
        private void UpdateState()
        {
            // GetState is asked for the current state instead of trusting the event, so the node
            // shows the manager's latest value. A state not listed here leaves the node unchanged.
            switch (ServerConnectionManager.GetInstance().GetState(ServerId))
            {
                case ConnectionState.Connected:
                    this.Status = ServerTreeItemStates.Connected;
                    this.Connected = true;
                    break;
                // Transitional states change only the icon status. Connected keeps its previous
                // value until a final state arrives.
                case ConnectionState.Connecting:
                    this.Status = ServerTreeItemStates.Connecting;
                    break;
                case ConnectionState.Disconnected:
                    // Disconnected and NotConnected both display as Connecting and clear the usage
                    // rate. Only PurposeDisconnected displays as Disconnected. TotalSpace and
                    // FreeSpace are not reset.
                    this.Status = ServerTreeItemStates.Connecting;
                    this.Connected = false;
                    this.UsageRate = -1; ;
                    break;
                case ConnectionState.Disconnecting:
                    this.Status = ServerTreeItemStates.Connected;
                    break;
                case ConnectionState.NotConnected:
                    this.Status = ServerTreeItemStates.Connecting;
                    this.Connected = false;
                    this.UsageRate = -1; ;
                    break;
                case ConnectionState.PurposeDisconnected:
                    this.Status = ServerTreeItemStates.Disconnected;
                    this.Connected = false;
                    this.UsageRate = -1; ;
                    break;
            }
        }
        #endregion
        #region MWAイベントハンドリング
        /// <summary>
        /// サーバー基礎情報更新完了通知
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnUpdateServerInfoCompleted(object sender, Ingest.MWA.ServerInfoEventArgs e)
        {
            if (this.ServerId == e.TargetServerInfo.ServerId)
            {
                // This handler sets ServerType on the raising thread, while the single-info
                // handler below marshals to the UI thread first.
                this.ServerType = ServerModelForJsonStringConverer.ConvertServerModelToString(e.TargetServerInfo.ServerModel);
            }
        }

        /// <summary>
        /// サーバ情報取得完了イベントハンドリング
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGetSingleServerInfoCompleted(object sender, Ingest.MWA.ServerInfoEventArgs e)
        {
            ExecuteUIThreadAction(() =>
            {
                if (this.ServerId == e.TargetServerInfo.ServerId)
                {
                    this.ServerType = ServerModelForJsonStringConverer.ConvertServerModelToString(e.TargetServerInfo.ServerModel);
                }
            });
        }

        /// <summary>
        /// 一覧取得完了イベントハンドリング
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGetClipListCompleted(object sender, GetClipListCompletedEventArgs e)
        {
            // When this server's clip list is complete, storage information is requested for the
            // same server.
            if (ServerId == e.ServerId)
            {
                ingestManager.GetStorageInfoAsync(e.ServerId);
            }
        }

        /// <summary>
        /// トータル容量変化通知
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCapacityChanged(object sender, CapacityChangedEventArgs e)
        {
            if (ServerId == e.ServerId)
            {                
                // The reported value is multiplied by 1024, for example 500 becomes 512000. The
                // multiplication is done in long.
                this.TotalSpace = e.Capacity * 1024L;
                UpdateUsageRate();
            }
        }

        /// <summary>
        /// フリー容量変化通知
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAvailableSizeChanged(object sender, AvailableSizeChangedEventArgs e)
        {
            if (ServerId == e.ServerId)
            {               
                this.FreeSpace = e.AvailableSize * 1024L;
                UpdateUsageRate();
            }
        }

        /// <summary>
        /// ディスク使用率更新
        /// </summary>
        private void UpdateUsageRate()
        {
            if ((this.TotalSpace > 0) && (this.FreeSpace >= 0))
            {
                // Integer division truncates the used percentage. For TotalSpace 1000 and
                // FreeSpace 250 this gives 750 * 100 / 1000 = 75.
                long rate = ((this.TotalSpace - this.FreeSpace) * 100) / this.TotalSpace;
                if (rate > 100)
                {
                    this.UsageRate = 100;
                }
                else if (rate < 0)
                {
                    // Free space larger than the total makes the rate negative; it is shown as 0.
                    // For example, 1000 and 1200 give -20, which becomes 0.
                    this.UsageRate = 0;
                }
                else
                {
                    this.UsageRate = (int)rate;
                }
            }
            else
            {
                // A total of zero or less, or a negative free space, leaves usage unknown as -1.
                // This also avoids dividing by zero.
                this.UsageRate = -1;
            }            
        }
        #endregion
        #endregion
    }
}
