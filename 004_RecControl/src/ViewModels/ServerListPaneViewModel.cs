/*
 * Keeps one file-list view model per server, keyed by server id, and exposes the one currently
 * shown together with the server tree view model. The constructor seeds the dictionary with a list
 * view model for the undefined server id. Servers are then added, switched to, cleared and deleted
 * by id. Status updates for unknown ids are ignored. Each added list view model's refresh,
 * file-count and file-deleted events are re-raised from this pane. The per-server events are
 * subscribed in AddServerListControlVM and removed in DeleteServerListControlVM, so a view model
 * should leave the dictionary only through that method.
 */
using Ingest;
using Ingest.Data;
using RecControl.MVVM;
using RecControl.MVVM.Controls;
using RecControl.InternalEventArgs;
using RecControl.Utilitys;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Utility;
namespace RecControl.ViewModels
{
    /// <summary>
    /// サーバリストペイン用のビューモデルクラスです。
    /// </summary>
    internal class ServerListPaneViewModel : ViewModelBase
    {
        #region 変数
        /// <summary>IngestManager</summary>
        private IngestManager ingestManager;
        /// <summary>サーバービューモデルのリスト(Key:ID,Value:サーバービュー)</summary>
        private Dictionary<int, ServerListControlViewModel> serverListControlVMList;
        /// <summary>サーバビューのビューモデルリスト</summary>
        private ServerListControlViewModel serverListControlVM;
        #endregion
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ServerListPaneViewModel(IngestManager ingestManager)
        {
            // The manager is kept so that every list view model created later in
            // AddServerListControlVM shares it.
            this.ingestManager = ingestManager;

            this.ServerTreeViewControlVM = new ServerTreeViewControlViewModel();
            // The list view model for the undefined id is the one shown before any server is
            // selected; it is never passivated here and its events are not forwarded.
            this.ServerListControlVM = new ServerListControlViewModel(ingestManager, ServerInfo.UndefinedServerId);

            this.serverListControlVMList = new Dictionary<int, ServerListControlViewModel>();
            // It is registered under the undefined id so SwitchServerListControlVM can return to
            // it like any other server, and so SetIsLock and Dispose reach it too.
            this.serverListControlVMList[ServerInfo.UndefinedServerId] = serverListControlVM;
        }
        #endregion
        #region イベント
        /// <summary>
        /// 更新要求イベントハンドラ
        /// </summary>
        public event EventHandler<ServerRequestEventArgs> RefreshRequest;
        /// <summary>
        /// ファイル数が更新された際に発生するイベント
        /// </summary>
        public event EventHandler<ServerRequestEventArgs> FileCountChanged;
        /// <summary>
        /// ファイルが削除された場合に発生するイベント
        /// </summary>
        public event EventHandler<ServerFileDeletedEventArg> FileDeleted;
        #endregion
        #region プロパティ
        /// <summary>
        /// サーバコントロールのビューモデルプロパティです。
        /// </summary>
        public ServerTreeViewControlViewModel ServerTreeViewControlVM { get; set; }
        /// <summary>
        /// サーバコントロールリストのビューモデルプロパティです。
        /// </summary>
        public ServerListControlViewModel ServerListControlVM
        {
            get { return serverListControlVM; }
            // Assigning the same instance raises no PropertyChanged, so the view only rebinds when
            // the shown server actually changes.
            set { if (value != serverListControlVM) { serverListControlVM = value; this.NotifyPropertyChanged("ServerListControlVM"); } }
        }
        /// <summary>
        /// サーバビューのビューモデルリストプロパティです。(Key:ID,Value:サーバービュー)
        /// </summary>
        public Dictionary<int, ServerListControlViewModel> ServerListControlVMList
        {
            get { return serverListControlVMList; }
            private set { if (value != serverListControlVMList) { serverListControlVMList = value; } }
        }
        /// <summary>
        /// 削除用ボタンのビューモデルプロパティです。
        /// </summary>
        public ButtonViewModel DeleteButton { get; set; }
        #endregion
        #region パブリックメソッド
        /// <summary>
        /// サーバビューのビューモデルを追加します。
        /// </summary>
        /// <param name="serverID"></param>
        public void AddServerListControlVM(int serverID)
        {
            // Dictionary.Add below throws if this id is already present. The caller must delete an
            // id before adding it again.
            ServerListControlViewModel viewModel = new ServerListControlViewModel(ingestManager, serverID);
            viewModel.RefreshRequest += new EventHandler<ServerRequestEventArgs>(OnRefreshRequest);
            viewModel.FileCountChanged += new EventHandler<ServerRequestEventArgs>(OnFileCountChanged);
            viewModel.FileDeleted += new EventHandler<ServerFileDeletedEventArg>(OnFileDeleted);
            // New view models start passive; only SwitchServerListControlVM activates the one
            // being shown.
            viewModel.Passivate();
            serverListControlVMList.Add(serverID, viewModel);
        }
        /// <summary>
        /// 指定したサーバのビューモデルを初期化を行います。
        /// </summary>
        /// <param name="serverID"></param>
        public void InitializeServerListControlVM(int serverID)
        {
            // The undefined-id entry has no server behind it, so there is no file collection to
            // load. Any other id must already be in the dictionary or the indexer throws
            // KeyNotFoundException.
            if (serverID == ServerInfo.UndefinedServerId)
            {
                return;
            }
            serverListControlVMList[serverID].InitializeFileCollection();
        }
        /// <summary>
        /// サーバビューのビューモデルを削除します。
        /// </summary>
        /// <param name="serverID"></param>
        public void DeleteServerListControlVM(int serverID)
        {
            // The entry is passivated, unsubscribed and disposed before removal, so no forwarded
            // event can fire from it afterwards. Removing a freshly created delegate works because
            // delegates compare equal by target and method.
            serverListControlVMList[serverID].Passivate();
            serverListControlVMList[serverID].RefreshRequest -= new EventHandler<ServerRequestEventArgs>(OnRefreshRequest);
            serverListControlVMList[serverID].FileCountChanged -= new EventHandler<ServerRequestEventArgs>(OnFileCountChanged);
            serverListControlVMList[serverID].FileDeleted -= new EventHandler<ServerFileDeletedEventArg>(OnFileDeleted);
            serverListControlVMList[serverID].Dispose();
            // The shown ServerListControlVM is not changed here. If the deleted id was the shown
            // one, the property still references the disposed instance until the next switch.
            serverListControlVMList.Remove(serverID);
        }
        /// <summary>
        /// サーバビューのビューモデルを切り替えます。
        /// </summary>
        public void SwitchServerListControlVM(int serverID)
        {
            // Every other entry is passivated first, so only the newly selected view model stays
            // active. The undefined-id entry is included in this.
            serverListControlVMList.Where(x => x.Key != serverID).Foreach(x => x.Value.Passivate());

            ServerListControlVM = serverListControlVMList[serverID];

            // Activate is skipped when the view model reports it is already raising property
            // changes, so switching back to an already-active server does not activate it twice.
            if (!ServerListControlVM.IsRaisedPropertyChanged)
            {
                ServerListControlVM.Activate();
            }
            // The file collection is reinitialised on every switch, even when the same server is
            // selected again.
            ServerListControlVM.InitializeFileCollection();
        }
        /// <summary>
        /// サーバビューのビューモデルをクリアします。
        /// </summary>
        /// <param name="serverID">サーバID</param>
        public void ClearServerListControlVM(int serverID)
        {
            // Each file item is disposed before the collection is emptied, because Clear alone
            // would drop the items without releasing them. An unknown id throws here.
            serverListControlVMList[serverID].FileInfoCollection.Foreach(x => x.Dispose());
            serverListControlVMList[serverID].FileInfoCollection.Clear();
        }
        /// <summary>
        /// ファイルの記録状態を更新します。
        /// </summary>
        /// <param name="serverId">サーバID</param>
        /// <param name="fileName">録画ファイルパス</param>
        /// <param name="isRecording">録画状態</param>
        public void UpdateRecordingStatus(int serverId, string fileName, bool isRecording)
        {
            // Status updates can arrive for servers that were never added or were already deleted;
            // those are skipped without logging.
            if (serverListControlVMList.ContainsKey(serverId))
            {
                Logger.WriteInfo("UpdateRecordingStatus {0}, filePath: {1}, IsRecording: {2}", Utils.CreateServerIdLog(serverId), fileName, isRecording);
                serverListControlVMList[serverId].UpdateRecordingStatus(fileName, isRecording);
            }
        }
        /// <summary>
        /// ファイルの再生状態を更新します。
        /// </summary>
        /// <param name="serverId">サーバID</param>
        /// <param name="fileName">録画ファイルパス</param>
        /// <param name="isPlayback">再生状態</param>
        /// <param name="isOpen">オープン状態</param>
        public void UpdatePlaybackStatus(int serverId, string fileName, bool isPlayback, bool isOpen)
        {
            if (serverListControlVMList.ContainsKey(serverId))
            {
                serverListControlVMList[serverId].UpdatePlaybackStatus(fileName, isPlayback, isOpen);
            }
        }
        /// <summary>
        /// ファイルの再生/録画状態をまとめて更新します。
        /// </summary>
        /// <param name="serverId">サーバID</param>
        /// <param name="playListArgsList">再生状態リスト</param>
        /// <param name="recListArgsList">録画状態リスト</param>
        public void UpdateFileStatus(int serverId, IEnumerable<PlaybackRequestEventArgs> playListArgsList, IEnumerable<RecordingRequestEventArgs> recListArgsList)
        {
            if (serverListControlVMList.ContainsKey(serverId))
            {
                // Playback entries are first merged to one entry per file path, so a file shown on
                // several ports gets a single update. Entries with empty paths are then dropped.
                playListArgsList.Aggregate(new List<PlaybackRequestEventArgs>(), MergePlaybackStatus).Where(x => !string.IsNullOrEmpty(x.FilePath)).Foreach(x => serverListControlVMList[serverId].UpdatePlaybackStatus(x.FilePath, x.IsPlayback, x.IsOpen));
                // Recording entries are not merged. Each one with a non-empty path is applied in
                // order, so for a repeated path the last entry wins.
                recListArgsList.Where(x => !string.IsNullOrEmpty(x.FilePath)).Foreach(x => serverListControlVMList[serverId].UpdateRecordingStatus(x.FilePath, x.IsRecording));
            }
        }
        /// <summary>
        /// 再生ポートの初期状態を更新します。
        /// </summary>
        /// <param name="serverId">サーバID</param>
        /// <param name="playbackPortDictionary">再生ポート使用状態リスト</param>
        public void InitializedPlaybackCollectionComplate(int serverId, Dictionary<int, int> playbackPortDictionary)
        {
            if (serverListControlVMList.ContainsKey(serverId))
            {
                // The port-to-usage dictionary is handed to the server's view model unchanged.
                serverListControlVMList[serverId].InitializedPlaybackCollectionComplate(playbackPortDictionary);
            }
        }
        /// <summary>
        /// 再生/録画状態をすべて初期状態にします。
        /// </summary>
        /// <param name="serverId">サーバID</param>
        public void InitializeStatus(int serverId)
        {
            if (serverListControlVMList.ContainsKey(serverId))
            {
                serverListControlVMList[serverId].InitializeStatus();
            }
        }
        /// <summary>
        /// 全体のロックフラグを設定します。
        /// </summary>
        /// <param name="isLocked"></param>
        public void SetIsLock(bool isLocked)
        {
            //全部にフラグをセットすればサーバー切り替え時にフラグのセット忘れがなくなる
            serverListControlVMList.Values.Foreach(x => x.IsLocked = isLocked);
        }
        #endregion
        #region プロテクトメソッド
        /// <summary>
        /// デストラクタ。
        /// </summary>
        /// <param name="disposing">マネージリソースを破棄する場合はtrue、アンマネージリソースのみ破棄する場合はfalse。</param>
        protected override void Dispose(bool disposing)
        {
            // Child view models are released only on an explicit Dispose. The finalizer path goes
            // straight to the base class.
            if (disposing)
            {
                if (ServerTreeViewControlVM!=null)
                {
                    ServerTreeViewControlVM.Dispose();
                }


                if (serverListControlVMList != null)
                {
                    // This disposes every per-server view model, including the undefined-id one
                    // and the one currently shown.
                    serverListControlVMList.Values.Foreach(x => x.Dispose());
                }

                // The shown view model is then released through DisposeViewModel via its field.
                this.DisposeViewModel(ref serverListControlVM);
            }

            base.Dispose(disposing);
        }
        #endregion
        #region プライベートメソッド
        #region ServerListControlVM更新
        /// <summary>
        /// サーバビューの更新を要求します。
        /// </summary>
        private void OnRefreshRequest(object sender, ServerRequestEventArgs e)
        {
            // Each forwarder re-raises with this pane as the sender, so subscribers identify the
            // server from the event args and not from the sender.
            RefreshRequest?.Invoke(this, e);              
        }

        /// <summary>
        /// ファイル数が更新された際に発生するイベント
        /// </summary>
        private void OnFileCountChanged(object sender, ServerRequestEventArgs e)
        {
            FileCountChanged?.Invoke(this, e);
        }

        /// <summary>
        /// ファイルが削除された場合に発生するイベント。
        /// </summary>
        private void OnFileDeleted(object sender, ServerFileDeletedEventArg e)
        {
            FileDeleted?.Invoke(this, e);
        }
        #endregion
        /// <summary>
        /// 再生要求のマージ処理を行います。
        /// </summary>
        private List<PlaybackRequestEventArgs> MergePlaybackStatus(List<PlaybackRequestEventArgs> src, PlaybackRequestEventArgs play)
        {
            // Used as the Aggregate accumulator: src is the list built so far and is returned
            // after changes. Paths are compared with ordinal string equality. Each stored entry is
            // a new object, so the caller's arguments are never changed.
            var temp = src.Where(o => o.FilePath == play.FilePath).FirstOrDefault();

            if (temp == null)
            {
                // The first entry for a path is copied as-is.
                src.Add(new PlaybackRequestEventArgs(play.ServerId, play.PortId, play.FilePath, play.IsPlayback, play.IsOpen));
            }
            else if(play.IsOpen && !play.IsPlayback)
            {
                // An open-but-idle entry replaces only another idle entry. For path A, (port 1,
                // playing) followed by (port 2, open, idle) keeps the port 1 entry.
                if (!temp.IsPlayback)
                {
                    src.Remove(temp);
                    src.Add(new PlaybackRequestEventArgs(play.ServerId, play.PortId, play.FilePath, false, true));
                }
            }
            else  if(play.IsPlayback)
            {
                src.Remove(temp);
                // A playing entry always wins and is stored as open too, even if the incoming one
                // had IsOpen false. Remove then Add moves the path to the end of the list. An
                // entry that is neither open nor playing leaves an existing entry alone.
                src.Add(new PlaybackRequestEventArgs(play.ServerId, play.PortId, play.FilePath, true, true));
            }
            return src;
        }
        #endregion
    }
}
