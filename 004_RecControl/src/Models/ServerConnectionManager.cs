/*
 * Keeps one connection record per registered server id; each record drives its own connect,
 * disconnect and automatic-reconnect cycle through the shared IngestManager. InitializeInstance
 * must run before GetInstance returns a usable object. Each nested ServerConnection subscribes to
 * the IngestManager's completion events and filters them by its own server id. It moves its State
 * through the transition table registered in SetStateTransition and raises its own events, which
 * the manager logs and forwards with the server id. The manager also tracks the currently selected
 * server and a last-selected media tree path per server.
 */
using System;
using System.Linq;
using System.Threading;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Ingest;
using Ingest.Data;
using Ingest.Device;
using ProUI.Utility;
using Utility;
using RecControl.InternalEventArgs;

namespace RecControl.Models {
    ///<summary>
    ///Ingest管理クラス
    ///</summary>
    public class ServerConnectionManager {
        // class members
        private static ServerConnectionManager instance;

        #region // Member Variables //

        /// <summary>
        /// Shared by every ServerConnection created here; the manager itself only passes it on and
        /// reads server models from it.
        /// </summary>
        private IngestManager ingestManager;

        /// <summary>
        /// Keyed by server id; an entry exists from AddServerId until RemoveServerId, and most
        /// lookups below treat a missing id as a no-op or a default value.
        /// </summary>
        private ConcurrentDictionary<int, ServerConnection> connectDictionary = new ConcurrentDictionary<int, ServerConnection>();

        #endregion

        #region // Constructors //

        private ServerConnectionManager(IngestManager ingestManager) {
            this.ingestManager = ingestManager;
        }

        #endregion
        #region // Event //

        /// <summary>
        /// Each event carries only the server id; handlers run on whichever thread raised the
        /// underlying notification, which for ChangedState can be a reconnect timer thread.
        /// </summary>
        public event EventHandler<ServerRequestEventArgs> ChangedState;
        public event EventHandler<ServerRequestEventArgs> ConnectCompleted;
        public event EventHandler<ServerRequestEventArgs> DisconnectCompleted;
        /// <summary>
        /// Raised by SelectServer with the previous and the new id.
        /// </summary>
        public event EventHandler<ServerChangedEventArgs> SelectServerChanged;
        public event EventHandler<EventArgs> ApplicationObjectDeleted;

        #endregion

        #region // Property //
        /// <summary>
        /// Set by AddServerId for a server added to an empty dictionary, and by SelectServer;
        /// RemoveServerId leaves it as is, so it can name a server that is no longer registered.
        /// </summary>
        public int CurrentServerID {
            get; private set;
        }

        public ServerModel CurrentServerModel {
            get {
                // Looks the model up on every read, so the result follows the IngestManager's
                // current data for CurrentServerID.
                return ingestManager.GetServerModel(this.CurrentServerID);
            }
        }

        /// <summary>Ingestが接続しているサーバーのIDリストを取得するリストを取得する</summary>
        public List<int> ConnectedServerIdList {
            get {
                // Uses HasFlag rather than the exact comparison in IsConnected, and builds a new
                // list on each read.
                return this.connectDictionary.Where(x => x.Value.State.HasFlag(ConnectionState.Connected))
                                             .Select(x => x.Key).ToList();
            }
        }

        #endregion

        #region // Method //

        /// <summary>シングルトン化するクラスのインスタンスを生成する（Ingest起動時に実行）</summary>
        public static void InitializeInstance(IngestManager ingestManager) {
            // Replaces any previous instance; GetInstance returns null until this has run.
            instance = new ServerConnectionManager(ingestManager);
        }

        /// <summary>インスタンスを取得する</summary>
        public static ServerConnectionManager GetInstance() {
            return instance;
        }

        /// <summary>Ingestを取得する</summary>
        public IngestManager GetIngestManager() {
            return ingestManager;
        }

        /// <summary>接続中のサーバーの情報を取得する</summary>
        public ConnectionState GetConnectionState(int serverId) {
            // Unlike GetState, this throws KeyNotFoundException for an id that was never added or
            // has been removed.
            return connectDictionary[serverId].State;
        }

        /// <summary>サーバー情報を取得する</summary>
        public ServerModel GetServerModel(int serverId) {
            return ingestManager.GetServerModel(serverId);
        }

        /// <summary>サーバーIDを追加する</summary>
        public void AddServerId(int serverId) {
            // A repeated call with the same id does nothing, so the id does not get a second
            // connection or a second set of handler subscriptions.
            if (!connectDictionary.ContainsKey(serverId)) {
                ServerConnection connection = new ServerConnection(serverId, ingestManager);
                connection.ConnectCompleted += OnServerConnectionConnectCompleted;
                connection.DisconnectCompleted += OnServerConnectionDisconnectCompleted;
                connection.ChangedState += OnServerConnectionChangedState;
                connectDictionary[serverId] = connection;

                // Count is 1 only for a server added to an empty dictionary, which then becomes
                // current, e.g. adding 3 and then 5 leaves CurrentServerID at 3.
                if (connectDictionary.Count == 1) {
                    this.CurrentServerID = serverId;
                }
            }
        }

        /// <summary>サーバーIDを削除する</summary>
        public void RemoveServerId(int serverId) {
            if (connectDictionary.ContainsKey(serverId)) {
                ServerConnection connection = connectDictionary[serverId];
                // Handlers are detached before the disconnect request, so the ChangedState raised
                // inside RequestDisconnectByRemove is not forwarded by this manager.
                connection.ConnectCompleted -= OnServerConnectionConnectCompleted;
                connection.DisconnectCompleted -= OnServerConnectionDisconnectCompleted;
                connection.ChangedState -= OnServerConnectionChangedState;
                connection.RequestDisconnectByRemove();

                // Removed only after the disconnect request; the out parameter just receives the
                // same connection again.
                connectDictionary.TryRemove(serverId, out connection);
            }
        }

        /// <summary>指定したサーバーへの接続開始</summary>
        public void RequestConnect(int serverId) {
            if (connectDictionary.ContainsKey(serverId)) {
                // Only starts the reconnect loop; the outcome arrives later through the
                // IngestManager completion events.
                connectDictionary[serverId].RequestConnect();
            }
        }
        /// <summary>指定したサーバーへの接続解除</summary>
        public void RequestDisconnect(int serverId) {
            if (connectDictionary.ContainsKey(serverId)) {
                connectDictionary[serverId].RequestDisconnect();
            }
        }
        /// <summary>接続中のサーバー全てに対して、サーバ接続解除を追加</summary>
        public void RequestAllDisconnect() {
            // Every registered connection gets the request, including ones that are not connected;
            // those only move through the disconnect transitions without contacting IngestManager.
            connectDictionary.Values.Foreach(x => x.RequestDisconnect());
        }

        /// <summary>ApplicationObjectDeleted Eventの呼び出し</summary>
        public void OnApplicationObjectDeleted() {
            if (ApplicationObjectDeleted != null) {
                ApplicationObjectDeleted(this, new EventArgs());
            }
        }

        /// <summary>現在のサーバーを選択する </summary>
        public void SelectServer(int serverId, bool isConnectionRequest) {
            if (connectDictionary.ContainsKey(serverId)) {
                // A registered id becomes current, and the event fires even if it was already
                // current; when requested, the connection attempt is started before the event is
                // raised.
                int before = this.CurrentServerID;
                this.CurrentServerID = serverId;
                if (isConnectionRequest) {
                    RequestConnect(serverId);
                }
                OnSelectServerChanged(before, serverId);
                return;
            }

            // An unregistered id is accepted only when it is UndefinedServerId, which clears the
            // selection and still raises SelectServerChanged; any other unknown id changes nothing
            // and raises nothing.
            if (serverId == ServerInfo.UndefinedServerId) {
                int before = this.CurrentServerID;
                this.CurrentServerID = serverId;
                OnSelectServerChanged(before, serverId);
            }
        }

        /// <summary>サーバ追加時に未接続のサーバに対して接続開始を要求 </summary>
        public void ConnectAddedServer() {
            // Snapshots the values with ToList, then asks only NotConnected connections to
            // connect; Disconnected and PurposeDisconnected ones are left alone.
            connectDictionary.Values.ToList().Where(x => x.State == ConnectionState.NotConnected)
                                            .Foreach(x => x.RequestConnect());
        }

        /// <summary>指定したサーバIDが接続状態であるか</summary>
        public bool IsConnected(int serverId) {
            bool isConnected = false;
            if (connectDictionary.ContainsKey(serverId)) {
                // Exact equality with Connected; unknown ids report false.
                isConnected = (connectDictionary[serverId].State == ConnectionState.Connected);
            }
            return isConnected;
        }

        /// <summary>接続処理が全て終了しているか</summary>
        public bool IsRequestConnectCompleted(int serverCount) {
            // サーバーの件数分だけConnectDictionaryが作成されていない場合
            if (connectDictionary.Count != serverCount) {
                // False whenever the number of registered connections differs from serverCount,
                // e.g. while only 2 of 3 expected servers have been added.
                return false;
            }

            // A connection counts as finished when it is Connected, when it is Disconnected, or
            // when it has made at least two reconnect attempts: a Connecting entry with
            // ReconnectCount 1 makes the result false, and the same entry with ReconnectCount 2
            // does not.
            foreach (int idx in connectDictionary.Keys) {
                try {
                    if (connectDictionary[idx].State != ConnectionState.Connected &&
                        connectDictionary[idx].State != ConnectionState.Disconnected &&
                        connectDictionary[idx].ReconnectCount < 2) {
                        return false;
                    }
                } catch (KeyNotFoundException) {
                    return false; // 途中でConnectionDictionaryが削除された場合
                }
            }

            return true;
        }

        /// <summary>指定したサーバIDの接続状態を取得する</summary>
        public ConnectionState GetState(int serverId) {
            // Unknown ids report NotConnected instead of throwing.
            ConnectionState state = ConnectionState.NotConnected;
            if (connectDictionary.ContainsKey(serverId)) {
                state = connectDictionary[serverId].State;
            }

            return state;
        }

        /// <summary>指定したサーバIDのメディアツリーで最後に選択したパスを設定する</summary>
        public void SetMediaTreePath(int serverId, string selectedPath) {
            if (connectDictionary.ContainsKey(serverId)) {
                // Stored on the connection itself, so the path disappears when the server is
                // removed; unknown ids are ignored.
                connectDictionary[serverId].SelectedPath = selectedPath;
            }
        }

        /// <summary>指定したサーバIDのメディアツリーで最後に選択したパスを取得する</summary>
        public string GetMediaTreePath(int serverId) {
            // Unknown ids yield an empty string; a registered server whose path was never set
            // yields null.
            string path = string.Empty;
            if (connectDictionary.ContainsKey(serverId)) {
                path = connectDictionary[serverId].SelectedPath;
            }
            return path;
        }

        #endregion

        #region // EventHandler //

        /// <summary>
        /// Forwarding handlers: the sender becomes this manager, and only the server id is passed
        /// on.
        /// </summary>
        private void OnServerConnectionConnectCompleted(object sender, ServerRequestEventArgs e) {
            OnConnectCompleted(e.ServerId);
        }

        private void OnServerConnectionDisconnectCompleted(object sender, ServerRequestEventArgs e) {
            OnDisconnectCompleted(e.ServerId);
        }

        private void OnServerConnectionChangedState(object sender, ServerRequestEventArgs e) {
            OnChangedState(e.ServerId);
        }

        /// <summary>
        /// Each raiser logs first, then raises the event only when there are subscribers.
        /// </summary>
        private void OnChangedState(int serverId) {
            Logger.WriteInfo("Event ChangedState. ServerId = {0}", serverId);
            if (ChangedState != null) {
                ChangedState(this, new ServerRequestEventArgs(serverId));
            }
        }

        private void OnConnectCompleted(int serverId) {
            Logger.WriteInfo("Event ConnectCompleted. ServerId = {0}", serverId);
            if (ConnectCompleted != null) {
                ConnectCompleted(this, new ServerRequestEventArgs(serverId));
            }
        }

        private void OnDisconnectCompleted(int serverId) {
            Logger.WriteInfo("Event DisconnectCompleted. ServerId = {0}", serverId);
            if (DisconnectCompleted != null) {
                DisconnectCompleted(this, new ServerRequestEventArgs(serverId));
            }
        }

        private void OnSelectServerChanged(int beforeServerId, int serverId) {
            Logger.WriteInfo("Event SelectServerChanged. ServerId Before = {0}, Current = {1}", beforeServerId, serverId);
            if (SelectServerChanged != null) {
                SelectServerChanged(this, new ServerChangedEventArgs(beforeServerId, serverId));
            }
        }

        #endregion

        #region private class

        /// <summary>クライアント接続情報</summary>
        private class ServerConnection : StateManager<ConnectionState> {
            // プロパティ
            public ConnectionState State {
                // Changed only through ChangeState, starting from NotConnected.
                get; private set;
            }
            /// <summary>
            /// Non-null exactly while a reconnect loop is running, so its null checks decide
            /// whether a new loop may start.
            /// </summary>
            public Timer ReconnectTimer {
                get; private set;
            }
            /// <summary>
            /// Attempts in the current reconnect loop; reset to 0 on a successful connect and when
            /// the loop gives up.
            /// </summary>
            public int ReconnectCount {
                get; private set;
            }
            public string SelectedPath {
                get; set;
            }

            // 再接続の間隔（ミリ秒）と回数
            private static readonly int ReconnectPeriod = 5000;
            /// <summary>
            /// With the 5000 ms period and a due time of 0, a connection that stays disconnected
            /// gets attempts at 0, 5, … 95 seconds, 20 in all, and the tick at 100 seconds stops
            /// the timer.
            /// </summary>
            private static readonly int ReconnectMaxCount = 20;

            // 接続が穏便に完了するようにIngestManager.DisConnectに指定する判定値
            private static readonly object PurposeDisconnectObj = new object();

            // Ingestマネージャ
            private IngestManager ingestManager;

            // このクラスの接続管理対象のサーバID
            private int serverId = ServerInfo.UndefinedServerId;

            // event
            public event EventHandler<ServerRequestEventArgs> ConnectCompleted;
            public event EventHandler<ServerRequestEventArgs> DisconnectCompleted;
            public event EventHandler<ServerRequestEventArgs> ChangedState;

            // コンストラクタ
            public ServerConnection(int serverId, IngestManager ingestManager) {
                this.State = ConnectionState.NotConnected;
                this.ReconnectTimer = null;
                this.ingestManager = ingestManager;
                // Every ServerConnection subscribes to the same IngestManager events, so each
                // notification reaches all connections, and the handlers below filter on serverId.
                this.ingestManager.ConnectCompleted += OnIngestManagerConnectCompleted;
                this.ingestManager.DisconnectCompleted += OnIngestManagerDisconnectCompleted;
                this.serverId = serverId;
                this.ReconnectCount = 0;

                // Registers the transition table before any request can call ChangeState.
                this.SetStateTransition();
            }

            /// <summary>指定したサーバへの接続を開始を要求</summary>
            public void RequestConnect() {
                // Starts a loop only from a non-connected state with no loop running, so repeated
                // calls do not stack timers; a due time of 0 makes the first attempt immediate, on
                // a thread-pool thread.
                if (this.IsDisconnected() && this.ReconnectTimer == null) {
                    this.ReconnectTimer = new Timer(OnTimerReconnect, null, 0, ReconnectPeriod);
                }
            }

            /// <summary>指定したサーバへの接続解除を要求</summary>
            public void RequestDisconnect() {
                // The previous state is kept because, together with the new state, it decides
                // whether IngestManager must be told.
                ConnectionState before = this.State;
                // Per the table, Connecting, Connected and Disconnecting move to Disconnecting,
                // while NotConnected, Disconnected and PurposeDisconnected move to
                // PurposeDisconnected.
                this.ChangeState(PurposeDisconnectObj);
                if (!this.IsDisconnected() && before != ConnectionState.NotConnected) {
                    // Only the Disconnecting outcome calls DisconnectAsync; the final
                    // PurposeDisconnected state then comes from the DisconnectCompleted notice.
                    this.ingestManager.DisconnectAsync(this.serverId);
                }

                // Stops any reconnect loop so that the next tick does not undo a deliberate
                // disconnect.
                if (this.ReconnectTimer != null) {
                    this.ReconnectTimer.Dispose();
                    this.ReconnectTimer = null;
                }
            }

            /// <summary>指定したサーバへの接続解除を要求（サーバ削除通知された場合）</summary>
            public void RequestDisconnectByRemove() {
                // Detaches from IngestManager first, so no later completion notice for this server
                // changes this object; the removal disconnect is requested whatever the current
                // state is.
                this.ingestManager.ConnectCompleted -= OnIngestManagerConnectCompleted;
                this.ingestManager.DisconnectCompleted -= OnIngestManagerDisconnectCompleted;
                this.ingestManager.DisconnectByRemoveAsync(this.serverId);
                this.ChangeState(); // State が変わらないのでステートマシン取る際の引数はダミー

                if (this.ReconnectTimer != null) {
                    this.ReconnectTimer.Dispose();
                    this.ReconnectTimer = null;
                }
            }

            /// <summary>状態遷移の設定</summary>
            private void SetStateTransition() {
                // 接続開始
                // NotConnected　→ Connecting
                // Disconnected → Connecting
                // PurposeDisconnected → Connecting
                this.AddStateList(ConnectionState.NotConnected, ConnectionState.Connecting);
                this.AddStateList(ConnectionState.Disconnected, ConnectionState.Connecting);
                this.AddStateList(ConnectionState.PurposeDisconnected, ConnectionState.Connecting);

                // 接続解除開始
                // Connecting　→ Disconnecting
                // Connected　→ Disconnecting
                // Disconnecting　→ Disconnecting
                this.AddStateList(ConnectionState.Connecting, ConnectionState.Disconnecting, PurposeDisconnectObj);
                // The entries keyed by PurposeDisconnectObj are selected only from
                // RequestDisconnect, the only caller that passes that object.
                this.AddStateList(ConnectionState.Connected, ConnectionState.Disconnecting, PurposeDisconnectObj);
                this.AddStateList(ConnectionState.Disconnecting, ConnectionState.Disconnecting, PurposeDisconnectObj);
                this.AddStateList(ConnectionState.NotConnected, ConnectionState.PurposeDisconnected, PurposeDisconnectObj);
                this.AddStateList(ConnectionState.Disconnected, ConnectionState.PurposeDisconnected, PurposeDisconnectObj);
                this.AddStateList(ConnectionState.PurposeDisconnected, ConnectionState.PurposeDisconnected, PurposeDisconnectObj);

                // 接続完了
                // Connecting→Connected
                // Connecting→Disconnected
                // Connected→Disconnected
                // Disconnecting→PurposeDisconnected
                this.AddStateList(ConnectionState.Connecting, ConnectionState.Connected, true);
                // The true and false flags come from the completion handlers: true for a
                // successful connect, false for any disconnect notice.
                this.AddStateList(ConnectionState.Connecting, ConnectionState.Disconnected, false);
                this.AddStateList(ConnectionState.Connected, ConnectionState.Disconnected, false);
                // A disconnect notice while Disconnecting ends in PurposeDisconnected, which keeps
                // the reconnect loop from restarting.
                this.AddStateList(ConnectionState.Disconnecting, ConnectionState.PurposeDisconnected, false);
            }

            /// <summary>State変更</summary>
            private void ChangeState(params object[] stateFlag) {
                // ChangedState is raised after every call, even when the next state equals the
                // current one.
                this.State = GetNextState(this.State, stateFlag);
                this.OnChangedState(this.serverId);
            }

            /// <summary>再接続用タイマーイベント </summary>
            private void OnTimerReconnect(object state) {
                // Ticks do nothing while the connection is Connecting, Connected or Disconnecting.
                if (this.IsDisconnected()) {
                    // Gives up after ReconnectMaxCount attempts and resets the count, so a later
                    // RequestConnect starts a fresh series of 20.
                    if (this.ReconnectCount >= ReconnectMaxCount) {
                        if (this.ReconnectTimer != null) {
                            this.ReconnectTimer.Dispose();
                            this.ReconnectTimer = null;
                        }
                        ReconnectCount = 0;
                        return;
                    }

                    // Counted before ConnectAsync is called; IsRequestConnectCompleted treats 2 or
                    // more attempts as finished.
                    ReconnectCount++;
                    this.ChangeState(); // State が変わらないのでステートマシン取る際の引数はダミー
                    this.ingestManager.ConnectAsync(this.serverId);
                }
            }

            /// <summary>Ingest接続完了通知受信時</summary>
            private void OnIngestManagerConnectCompleted(object sender, ServerInfoEventArgs e) {
                if (e.ServerId == this.serverId) {
                    // Resets the attempt count, moves Connecting to Connected through the true
                    // flag, and stops the loop before telling listeners.
                    this.ReconnectCount = 0;
                    this.ChangeState(true);

                    if (this.ReconnectTimer != null) {
                        this.ReconnectTimer.Dispose();
                        this.ReconnectTimer = null;
                    }

                    this.OnConnectCompleted();
                }
            }

            /// <summary>Ingest接続切断完了通知受信時</summary>
            private void OnIngestManagerDisconnectCompleted(object sender, ServerInfoEventArgs e) {
                if (e.ServerId == this.serverId) {
                    // With the false flag, Connecting and Connected become Disconnected, and
                    // Disconnecting becomes PurposeDisconnected.
                    this.ChangeState(false);

                    // disconnectの原因がISDB側の問題だった場合、タイマーの再接続要求を受諾する
                    if (ReconnectTimer == null && State == ConnectionState.Disconnected) {
                        // Only the Disconnected outcome starts a new loop: a dropped connection is
                        // retried every 5000 ms, while a requested disconnect ending in
                        // PurposeDisconnected stays down.
                        this.ReconnectTimer = new Timer(OnTimerReconnect, null, 0, ReconnectPeriod);
                    }

                    // サーバー情報変更の通知
                    this.OnDisconnectCompleted();
                }
            }

            /// <summary>
            /// These raise this connection's own events with its server id; the manager subscribes
            /// to them in AddServerId.
            /// </summary>
            private void OnChangedState(int serverId) {
                if (ChangedState != null) {
                    ChangedState(this, new ServerRequestEventArgs(serverId));
                }
            }

            private void OnConnectCompleted() {
                if (ConnectCompleted != null) {
                    ConnectCompleted(this, new ServerRequestEventArgs(serverId));
                }
            }

            private void OnDisconnectCompleted() {
                if (DisconnectCompleted != null) {
                    DisconnectCompleted(this, new ServerRequestEventArgs(serverId));
                }
            }

            /// <summary>非接続状態</summary>
            private bool IsDisconnected() {
                // NotConnected, Disconnected and PurposeDisconnected count as idle; this test
                // decides when RequestConnect and timer ticks may start an attempt.
                return ((this.State == ConnectionState.Disconnected) ||
                        (this.State == ConnectionState.NotConnected) ||
                        (this.State == ConnectionState.PurposeDisconnected));
            }
        }
        #endregion
    }
}
