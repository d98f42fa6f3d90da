/*
 * Builds and maintains one flat, observable list of port rows for several servers. Each connected
 * server contributes a header row followed by its displayed recording, play and RP ports. Reload
 * rebuilds one server's block in place, and IngestManager events for status, file path, proxy and
 * server info then update the matching rows, with list changes going through
 * ExecuteUIThreadAction. Recording rows read their auto-transfer destinations from cached server
 * info by port number and write them back when the transfer dialog confirms. Clip names per server
 * are cached under a lock for the media-list dialog. WarningDatas collects per-server and
 * local-disk warnings and starts a forced close when local free space runs too low.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

using Ingest;
using Ingest.Data;
using Ingest.Device;
using LangResource;
using Utility;
using ServerInfoListEventArgs = Ingest.MWA.ServerInfoListEventArgs;

using RecControl.Behaviors;
using RecControl.InternalEventArgs;
using RecControl.Models;
using RecControl.MVVM;

namespace RecControl.ViewModels
{
    /// <summary>
    /// 複数サーバのポートを一覧表示するペインのViewModel
    /// </summary>
    public class PortsPaneViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Source of port data and events; every handler subscribed in the constructor is removed
        /// again in Dispose.
        /// </summary>
        private IngestManager ingestManager;

        /// <summary>
        /// Created on first use by MediaListMessenger.
        /// </summary>
        private Messenger mediaListMessenger;

        /// <summary>
        /// Created on first use by OpenMediaListCommand.
        /// </summary>
        private Command<ViewPort> openMediaListCommand;

        /// <summary>
        /// Guards ClipDictionary, which is written by the clip-list completion handler and read or
        /// trimmed by public callers.
        /// </summary>
        private readonly object clipDictionaryLock = new object();

        #endregion

        #region Constructor

        public PortsPaneViewModel(IngestManager ingestManager)
        {
            this.ingestManager = ingestManager;
            this.ViewPortCollection = new ObservableCollection<ViewPort>();
            this.ClipDictionary = new Dictionary<int, List<string>>();
            this.WarningDatasVM = new WarningDatas(ingestManager);

            // The same six subscriptions are undone in Dispose, so a handler added here must also
            // be removed there.
            this.ingestManager.GetClipListCompleted += this.OnIngestManagerGetClipListCompleted;
            this.ingestManager.StatusChanged += this.OnIngestManagerStatusChanged;
            this.ingestManager.FilePathChanged += this.OnIngestManagerFilePathChanged;
            this.ingestManager.HasProxyChanged += this.OnIngestManagerHasProxyChanged;
            // Both server-info events share one handler, because each delivers a full server info
            // list that refreshes recording-row transfer settings.
            this.ingestManager.GetServerInfoCompleted += this.OnIngestManagerServerInfoListCompleted;
            this.ingestManager.UpdateServerInfoListCompleted += this.OnIngestManagerServerInfoListCompleted;
        }

        #endregion

        #region Properties

        /// <summary>
        /// 全サーバのポート一覧（サーバごとに見出し行とポート行）
        /// </summary>
        public ObservableCollection<ViewPort> ViewPortCollection { get; private set; }

        /// <summary>
        /// サーバIDごとのクリップ名一覧
        /// </summary>
        public Dictionary<int, List<string>> ClipDictionary { get; private set; }

        /// <summary>
        /// メディアリストダイアログで読み込む対象のポート
        /// </summary>
        public ViewPort SelectedViewPort { get; private set; }

        /// <summary>
        /// 警告情報
        /// </summary>
        public WarningDatas WarningDatasVM { get; private set; }

        /// <summary>
        /// メディアリストダイアログを開くメッセージ
        /// </summary>
        public Messenger MediaListMessenger
        {
            get { return this.mediaListMessenger ?? (this.mediaListMessenger = new Messenger()); }
        }

        /// <summary>
        /// 再生ポートに読み込むクリップを選ぶダイアログを開くコマンド
        /// </summary>
        public Command<ViewPort> OpenMediaListCommand
        {
            get { return this.openMediaListCommand ?? (this.openMediaListCommand = new Command<ViewPort>(this.OpenMediaListAction)); }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// サーバのポート一覧を作り直します。
        /// </summary>
        public void Reload(int serverId)
        {
            // Rows are built off the UI thread into a local list and swapped into
            // ViewPortCollection in one UI action further down.
            var rows = new List<ViewPort>();
            var connectionManager = ServerConnectionManager.GetInstance();
            if (connectionManager.IsConnected(serverId))
            {
                var serverInfo = this.ingestManager.GetCachedServerInfoList().FirstOrDefault(x => x.ServerId == serverId);
                // The header row uses port ID -1 and PortType.NONE, and falls back to the numeric
                // server ID as its name when the cached server info has no entry.
                rows.Add(new ViewPort(serverId, -1, PortType.NONE, MediaListDataType.Header) { Name = serverInfo != null ? serverInfo.GetName() : serverId.ToString() });

                // Numbers count only displayed ports in key order, so with displayed keys 3, 5 and
                // 8 the rows are numbered 1, 2 and 3; this number is also the key for the server's
                // TransferInfoDictionary.
                int number = 1;
                foreach (var port in this.ingestManager.GetCapturerPortInfoDictionary(serverId).Where(x => x.Value.IsDisplay).OrderBy(x => x.Key))
                {
                    var row = new ViewPort(serverId, port.Key, PortType.REC, MediaListDataType.File)
                    {
                        Name = string.Format(XmlResources.GetXmlResources().RecordingPortPrefix, number),
                        Number = number,
                        FilePath = port.Value.FilePath,
                        PortStatus = port.Value.IsStarting ? PortStatusType.RECORDING : PortStatusType.NONE,
                    };
                    // Only recording rows subscribe; the handler is detached when the row is
                    // replaced in the UI action below.
                    row.TransferSettingChanged += this.OnViewPortTransferSettingChanged;
                    if (serverInfo != null)
                    {
                        row.SetTransferInfo(serverInfo, number);
                    }
                    rows.Add(row);
                    number++;
                }

                // Play ports restart at 1; the post-increment inside the name format gives the
                // first play row 1 and the next one 2.
                number = 1;
                foreach (var port in this.ingestManager.GetClipPlayerPortInfoDicitionary(serverId).Where(x => x.Value.IsDisplay).OrderBy(x => x.Key))
                {
                    rows.Add(new ViewPort(serverId, port.Key, PortType.PLAY, MediaListDataType.File)
                    {
                        Name = string.Format(XmlResources.GetXmlResources().PlayPortPrefix, number++),
                        PortStatus = port.Value.IsOpening ? PortStatusType.LOADING : PortStatusType.NONE,
                    });
                }

                // RP rows all share the same display name and carry no Number.
                foreach (var port in this.ingestManager.GetRpPortInfoDictionary(serverId).Where(x => x.Value.IsDisplay).OrderBy(x => x.Key))
                {
                    rows.Add(new ViewPort(serverId, port.Key, PortType.RP, MediaListDataType.File)
                    {
                        Name = XmlResources.GetXmlResources().RpPortDisplay,
                        FilePath = port.Value.FilePath,
                        PortStatus = port.Value.IsStarting ? PortStatusType.RECORDING : PortStatusType.NONE,
                    });
                }
            }

            this.ExecuteUIThreadAction(() =>
            {
                // ToList copies the old rows before removal, so removing from ViewPortCollection
                // does not change the sequence being iterated.
                var oldRows = this.ViewPortCollection.Where(x => x.ServerId == serverId).ToList();
                // A server's rows are always inserted as one contiguous block, so after its old
                // rows are removed the new ones go back at the same position. A server seen for
                // the first time is appended at the end. Example: with [A header, A1, B header,
                // B1, B2], reloading B gives index 2, removes three rows and inserts the new rows
                // at positions 2, 3 and 4.
                int index = oldRows.Any() ? this.ViewPortCollection.IndexOf(oldRows.First()) : this.ViewPortCollection.Count;
                oldRows.Foreach(x =>
                {
                    x.TransferSettingChanged -= this.OnViewPortTransferSettingChanged;
                    this.ViewPortCollection.Remove(x);
                    x.Dispose();
                });
                // When the server is not connected, rows is empty, so this only removes the
                // server's old block and the server drops out of the list.
                rows.Foreach(x => this.ViewPortCollection.Insert(index++, x));
            });

            // A disconnected server gets a single not-connected warning. Storage warnings are only
            // requested while connected and come back through WarningDatas' GetWarningCompleted
            // handler.
            this.WarningDatasVM.UpdateConnection(serverId, connectionManager.IsConnected(serverId));
            if (connectionManager.IsConnected(serverId))
            {
                this.ingestManager.GetWarningAsync(serverId);
            }
        }

        /// <summary>
        /// サーバ情報の更新後に、クリップ一覧を取得し直します。
        /// </summary>
        public void TransferAfterRefresh(int serverId)
        {
            // Only starts the request; ClipDictionary changes when GetClipListCompleted arrives.
            if (ServerConnectionManager.GetInstance().IsConnected(serverId))
            {
                this.ingestManager.GetClipListAsync(serverId);
            }
        }

        /// <summary>
        /// 削除されたファイルをクリップ一覧から外します。
        /// </summary>
        public void UpdateClipDictionary(int serverId, List<string> deleteFile)
        {
            // A null list leaves the cache unchanged. A server with no cached list is skipped as
            // well.
            if (deleteFile == null)
            {
                return;
            }

            lock (this.clipDictionaryLock)
            {
                List<string> clips;
                if (this.ClipDictionary.TryGetValue(serverId, out clips))
                {
                    // Names are matched by exact string equality, and every occurrence of a listed
                    // name is removed.
                    clips.RemoveAll(x => deleteFile.Contains(x));
                }
            }
        }

        /// <summary>
        /// 転送先ドライブの抜き差しを、記録中で自動転送するポートの点滅に反映します。
        /// </summary>
        public void UpdateBlink(string driveName, bool isBlink)
        {
            // The drive is compared by its DriveInfo name, case-insensitively, against the root of
            // each rooted destination path.
            var drive = new DriveInfo(driveName);
            // Only rows that are recording with auto transfer enabled are touched; other rows keep
            // their blink state.
            this.ViewPortCollection.Where(x => x.Type != MediaListDataType.Header && x.IsAutoTransfer && x.PortStatus == PortStatusType.RECORDING).Foreach(x =>
            {
                // Empty and relative destinations are skipped. A row blinks if any of its four
                // destinations lies on the given drive; for example, a MainBackupTransferPath of
                // "E:\Clips" matches a driveName of "e:\".
                if (new[] { x.MainTransferPath, x.MainBackupTransferPath, x.SubTransferPath, x.SubBackupTransferPath }
                        .Where(path => !string.IsNullOrEmpty(path) && Path.IsPathRooted(path))
                        .Any(path => new DriveInfo(path).Name.Equals(drive.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    x.IsTransferBlink = isBlink;
                }
            });
        }

        /// <summary>
        /// 対象ポートにクリップを読み込みます。
        /// </summary>
        public void OpenClip(string clipName)
        {
            // SelectedViewPort is set by OpenMediaListAction when the dialog is opened, so the
            // clip is loaded into that play port.
            var port = this.SelectedViewPort;
            if (port == null || string.IsNullOrEmpty(clipName))
            {
                return;
            }

            Logger.WriteOperation("Open file: {0}, serverId: {1}, portId: {2}", clipName, port.ServerId, port.PortId);
            this.ingestManager.OpenClipAsync(port.ServerId, port.PortId, "0", clipName);
        }

        /// <summary>
        /// 指定したサーバのクリップ名一覧を返します。
        /// </summary>
        public List<string> GetClipList(int serverId)
        {
            lock (this.clipDictionaryLock)
            {
                List<string> clips;
                // Returns a copy made under the lock, so callers can enumerate it while the
                // completion handler replaces the cached list. A server with no cached entry
                // yields an empty list.
                return this.ClipDictionary.TryGetValue(serverId, out clips) ? clips.ToList() : new List<string>();
            }
        }

        #endregion

        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            // Repeated Dispose calls return here without unsubscribing twice.
            if (this.Disposed)
            {
                return;
            }

            if (disposing)
            {
                if (this.ingestManager != null)
                {
                    this.ingestManager.GetClipListCompleted -= this.OnIngestManagerGetClipListCompleted;
                    this.ingestManager.StatusChanged -= this.OnIngestManagerStatusChanged;
                    this.ingestManager.FilePathChanged -= this.OnIngestManagerFilePathChanged;
                    this.ingestManager.HasProxyChanged -= this.OnIngestManagerHasProxyChanged;
                    this.ingestManager.GetServerInfoCompleted -= this.OnIngestManagerServerInfoListCompleted;
                    this.ingestManager.UpdateServerInfoListCompleted -= this.OnIngestManagerServerInfoListCompleted;
                }

                // Rows are disposed without being removed from ViewPortCollection.
                this.ViewPortCollection.Foreach(x => x.Dispose());
                this.WarningDatasVM.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        private void OpenMediaListAction(ViewPort port)
        {
            // Only play ports open the media list; header, recording and RP rows are ignored.
            if (port == null || port.PortType != PortType.PLAY)
            {
                return;
            }

            Logger.WriteOperation("Clicked media list. serverId: {0}, portId: {1}", port.ServerId, port.PortId);
            // Set before the dialog is raised, because OpenClip reads it when a clip is chosen.
            this.SelectedViewPort = port;
            // Starts a fresh clip-list request for the port's server; until it completes,
            // GetClipList returns whatever was cached before, or an empty list.
            this.ingestManager.GetClipListAsync(port.ServerId);
            this.MediaListMessenger.Raise(new Message(this), m => { });
        }

        /// <summary>
        /// 転送先確認ダイアログで確定した記録ポートの転送先を、サーバ情報の自動転送設定に書き込みます。
        /// </summary>
        private void OnViewPortTransferSettingChanged(object sender, EventArgs e)
        {
            // Only recording rows subscribe to this event in Reload, so the sender is always a
            // ViewPort with a Number.
            var port = (ViewPort)sender;
            var serverInfo = this.ingestManager.GetCachedServerInfoList().FirstOrDefault(x => x.ServerId == port.ServerId);
            TransferInfo info;
            // Returns without writing anything when the cached server info or its entry for this
            // port number is missing.
            if (serverInfo == null || serverInfo.TransferInfoDictionary == null || !serverInfo.TransferInfoDictionary.TryGetValue(port.Number, out info) || info == null)
            {
                return;
            }

            // 主系か副系に転送先があれば自動転送する（DestinationConfirmationDialogActionのTransferInfoと同じ判定）
            port.IsAutoTransfer = !string.IsNullOrEmpty(port.MainTransferPath) || !string.IsNullOrEmpty(port.SubTransferPath);
            // The row's current destinations are copied into the TransferInfo found under
            // port.Number, and that whole ServerInfo is then sent with
            // UpdateServerInfoPortSettingAsync.
            info.AutoTransfer = port.IsAutoTransfer;
            info.MainDestination = port.MainTransferPath;
            info.MainBackupDestination = port.MainBackupTransferPath;
            info.SubDestination = port.SubTransferPath;
            info.SubBackupDestination = port.SubBackupTransferPath;

            Logger.WriteInfo("TransferSettingChanged serverId: {0}, portId: {1}, AutoTransfer: {2}", port.ServerId, port.PortId, info.AutoTransfer);
            this.ingestManager.UpdateServerInfoPortSettingAsync(serverInfo);
        }

        private void OnIngestManagerGetClipListCompleted(object sender, GetClipListCompletedEventArgs e)
        {
            // A failed or empty result keeps the previously cached clip list for that server.
            if (e == null || e.Exception != null || e.ClipList == null)
            {
                return;
            }

            lock (this.clipDictionaryLock)
            {
                // Replaces the server's whole list and keeps only entries of type File, so other
                // entry types never appear in the media list.
                this.ClipDictionary[e.ServerId] = e.ClipList.Where(x => x.Type == FileInfoType.File).Select(x => x.Name).ToList();
            }
        }

        private void OnIngestManagerStatusChanged(object sender, StatusChangedEventArgs e)
        {
            this.ExecuteUIThreadAction(() =>
            {
                // The event's class type must agree with the row's port type, so a capturer and a
                // clip player that share a port ID update different rows.
                var port = this.ViewPortCollection.FirstOrDefault(x => x.ServerId == e.ServerId && x.PortId == e.PortId && x.Type != MediaListDataType.Header
                    && ((x.PortType == PortType.REC && e.ClassType == ClassType.Capturer)
                        || (x.PortType == PortType.PLAY && e.ClassType == ClassType.ClipPlayer)
                        || (x.PortType == PortType.RP && e.ClassType == ClassType.Rp)));
                if (port == null)
                {
                    return;
                }

                switch (e.Status)
                {
                    case StatusType.Capturing:
                        port.PortStatus = PortStatusType.RECORDING;
                        break;
                    case StatusType.Playing:
                        port.PortStatus = PortStatusType.PLAYBACK;
                        break;
                    case StatusType.Ready:
                    case StatusType.Standby:
                    case StatusType.Pausing:
                        // Ready, Standby and Pausing mean idle for a recording port but loaded for
                        // a play or RP port.
                        port.PortStatus = port.PortType == PortType.REC ? PortStatusType.NONE : PortStatusType.LOADING;
                        break;
                    case StatusType.Idle:
                        // Idle also stops the transfer blink. Statuses not listed here leave the
                        // row as it is.
                        port.PortStatus = PortStatusType.NONE;
                        port.IsTransferBlink = false;
                        break;
                    default:
                        break;
                }
            });
        }

        private void OnIngestManagerFilePathChanged(object sender, FilePathChangedEventArgs e)
        {
            // Rows are matched by server and port ID only, so any non-header row with that port ID
            // is updated. Rows whose path already equals the new name are skipped, so
            // CheckTransferBlink only runs on a real change.
            this.ExecuteUIThreadAction(() => this.ViewPortCollection
                .Where(x => x.ServerId == e.ServerId && x.PortId == e.PortId && x.Type != MediaListDataType.Header && x.FilePath != e.Name)
                .Foreach(x =>
                {
                    x.FilePath = e.Name;
                    x.CheckTransferBlink();
                }));
        }

        private void OnIngestManagerHasProxyChanged(object sender, HasProxyChangedEventArgs e)
        {
            this.ExecuteUIThreadAction(() => this.ViewPortCollection
                .Where(x => x.ServerId == e.ServerId && x.PortId == e.PortId && x.Type != MediaListDataType.Header)
                .Foreach(x =>
                {
                    // 記録ポートと同じく、プロキシが有効になった時にサブの転送先も確かめる
                    var before = x.HasProxy;
                    x.HasProxy = e.Proxy;
                    // The blink is rechecked only on a false-to-true change, when sub destinations
                    // start to count; turning the proxy off leaves the current blink state
                    // unchanged.
                    if (!before && x.HasProxy)
                    {
                        x.CheckTransferBlink();
                    }
                }));
        }

        private void OnIngestManagerServerInfoListCompleted(object sender, ServerInfoListEventArgs e)
        {
            if (e == null || e.ServerInfoList == null)
            {
                return;
            }

            this.ExecuteUIThreadAction(() =>
            {
                foreach (var serverInfo in e.ServerInfoList)
                {
                    // Numbering restarts for each server and follows the order of recording rows
                    // in the collection. That order matches the key order Reload used, so each row
                    // reads the same TransferInfoDictionary entry it was built with.
                    int number = 1;
                    this.ViewPortCollection
                        .Where(x => x.ServerId == serverInfo.ServerId && x.PortType == PortType.REC)
                        .Foreach(x => x.SetTransferInfo(serverInfo, number++));
                }
            });
        }

        #endregion

        #region Nested Classes

        /// <summary>
        /// ポート一覧の1行（サーバの見出し行またはポート行）
        /// </summary>
        public class ViewPort : ViewModelBase
        {
            private string name;
            private string filePath;
            /// <summary>
            /// Header rows keep NONE, and only port rows have their status changed by the events
            /// handled above.
            /// </summary>
            private PortStatusType portStatus = PortStatusType.NONE;
            private bool isAutoTransfer;
            private string mainTransferPath;
            private string mainBackupTransferPath;
            private string subTransferPath;
            private string subBackupTransferPath;
            private bool isTransferBlink;
            private Command<object> transferSettingCommand;

            public ViewPort(int serverId, int portId, PortType portType, MediaListDataType type)
            {
                this.ServerId = serverId;
                this.PortId = portId;
                this.PortType = portType;
                this.Type = type;
            }

            public int ServerId { get; private set; }

            public int PortId { get; private set; }

            public PortType PortType { get; private set; }

            /// <summary>
            /// 記録ポートの番号（サーバ情報の自動転送設定のキー）
            /// </summary>
            public int Number { get; set; }

            /// <summary>
            /// 転送先確認ダイアログで転送先が確定した時に起こるイベント
            /// </summary>
            public event EventHandler TransferSettingChanged;

            /// <summary>
            /// 転送先確認ダイアログの結果（確定でtrue、取消しでfalse）を受け取るコマンド
            /// </summary>
            public Command<object> TransferSettingCommand
            {
                get { return this.transferSettingCommand ?? (this.transferSettingCommand = new Command<object>(this.TransferSettingAction)); }
            }

            /// <summary>
            /// 見出し行かポート行か
            /// </summary>
            public MediaListDataType Type { get; private set; }

            public string Name
            {
                get { return this.name; }
                set { if (this.name != value) { this.name = value; NotifyPropertyChanged("Name"); } }
            }

            public string FilePath
            {
                get { return this.filePath; }
                set { if (this.filePath != value) { this.filePath = value; NotifyPropertyChanged("FilePath"); } }
            }

            public PortStatusType PortStatus
            {
                get { return this.portStatus; }
                set { if (this.portStatus != value) { this.portStatus = value; NotifyPropertyChanged("PortStatus"); } }
            }

            public bool IsAutoTransfer
            {
                get { return this.isAutoTransfer; }
                set { if (this.isAutoTransfer != value) { this.isAutoTransfer = value; NotifyPropertyChanged("IsAutoTransfer"); } }
            }

            public string MainTransferPath
            {
                get { return this.mainTransferPath; }
                set { if (this.mainTransferPath != value) { this.mainTransferPath = value; NotifyPropertyChanged("MainTransferPath"); } }
            }

            public string MainBackupTransferPath
            {
                get { return this.mainBackupTransferPath; }
                set { if (this.mainBackupTransferPath != value) { this.mainBackupTransferPath = value; NotifyPropertyChanged("MainBackupTransferPath"); } }
            }

            public string SubTransferPath
            {
                get { return this.subTransferPath; }
                set { if (this.subTransferPath != value) { this.subTransferPath = value; NotifyPropertyChanged("SubTransferPath"); } }
            }

            public string SubBackupTransferPath
            {
                get { return this.subBackupTransferPath; }
                set { if (this.subBackupTransferPath != value) { this.subBackupTransferPath = value; NotifyPropertyChanged("SubBackupTransferPath"); } }
            }

            /// <summary>
            /// 転送先ドライブが外れている時に点滅させる
            /// </summary>
            public bool IsTransferBlink
            {
                get { return this.isTransferBlink; }
                set { if (this.isTransferBlink != value) { this.isTransferBlink = value; NotifyPropertyChanged("IsTransferBlink"); } }
            }

            /// <summary>
            /// プロキシファイルを記録するか（サブの転送先を使うか）
            /// </summary>
            public bool HasProxy { get; set; }

            /// <summary>
            /// 記録ポート（RecordingControlViewModel.TryAllTransfer）と同じ規則で、記録中のファイルの自動転送先に外れているものがあれば点滅させ、
            /// ファイルがなければ消します。
            /// </summary>
            public void CheckTransferBlink()
            {
                // A destination pair counts as missing only when the primary is set and
                // CheckedBlink reports true for the primary or for its non-empty backup.
                Func<string, string, bool> isMissing = (primary, backup) => !string.IsNullOrEmpty(primary)
                    && (RecordingControlViewModel.CheckedBlink(primary, this.ServerId)
                        || (!string.IsNullOrEmpty(backup) && RecordingControlViewModel.CheckedBlink(backup, this.ServerId)));
                // The result is false whenever auto transfer is off or there is no current file,
                // so the blink is cleared in those cases. Example: auto transfer on, a file
                // present, Main set but not flagged and MainBackup flagged gives true. Sub
                // destinations count only while HasProxy is true.
                this.IsTransferBlink = this.IsAutoTransfer && !string.IsNullOrEmpty(this.FilePath)
                    && (isMissing(this.MainTransferPath, this.MainBackupTransferPath) || (this.HasProxy && isMissing(this.SubTransferPath, this.SubBackupTransferPath)));
            }

            private void TransferSettingAction(object param)
            {
                // 取消し時はダイアログ側が転送先を元に戻すので、確定時だけ通知する
                if (param is bool && (bool)param)
                {
                    // Anything other than a boxed true, including null, raises nothing.
                    this.TransferSettingChanged?.Invoke(this, EventArgs.Empty);
                }
            }

            /// <summary>
            /// サーバ情報の自動転送設定（ポート番号をキーとする）を反映します。
            /// </summary>
            public void SetTransferInfo(ServerInfo serverInfo, int number)
            {
                TransferInfo info;
                // When there is no entry for this number, the row keeps its previous destinations
                // and auto-transfer flag.
                if (serverInfo.TransferInfoDictionary != null && serverInfo.TransferInfoDictionary.TryGetValue(number, out info) && info != null)
                {
                    this.IsAutoTransfer = info.AutoTransfer;
                    this.MainTransferPath = info.MainDestination;
                    this.MainBackupTransferPath = info.MainBackupDestination;
                    this.SubTransferPath = info.SubDestination;
                    this.SubBackupTransferPath = info.SubBackupDestination;
                }
            }
        }

        /// <summary>
        /// サーバごとの警告（未接続、外部ストレージ・NAS未マウント）と、PCのローカルストレージの空き容量の警告を集めるクラス。
        /// ローカルストレージの空きが下限を下回ると強制終了を開始する。
        /// </summary>
        public class WarningDatas : ViewModelBase
        {
            /// <summary>
            /// ローカルストレージの警告を出す空き容量（バイト）
            /// </summary>
            private static readonly long LocalStorageWarningSize = 1024L * 1024 * 1024;

            /// <summary>
            /// 強制終了する空き容量（バイト）
            /// </summary>
            private static readonly long LocalStorageErrorSize = 100L * 1024 * 1024;

            /// <summary>
            /// Passed as the PollingTimer period for CheckLocalStorage.
            /// </summary>
            private static readonly int LocalStoragePollingPeriod = 60 * 1000;

            private IngestManager ingestManager;

            private PollingTimer localStorageTimer;

            /// <summary>
            /// Written under warningLock and read by GetWarnings; CheckLocalStorage only notifies
            /// when this value changes.
            /// </summary>
            private bool isLocalStorageSmall;

            /// <summary>
            /// Once set, it is never cleared, so ForceCloseStarted is raised at most once per
            /// instance from the storage check.
            /// </summary>
            private bool isForceCloseStarted;

            private readonly object warningLock = new object();

            /// <summary>
            /// Mount warnings per server as last reported; an empty list means no warning for that
            /// server.
            /// </summary>
            private Dictionary<int, List<string>> storageWarnings = new Dictionary<int, List<string>>();

            private HashSet<int> disconnectedServers = new HashSet<int>();

            private int warningCount;

            public WarningDatas(IngestManager ingestManager)
            {
                this.ingestManager = ingestManager;
                this.ingestManager.GetWarningCompleted += this.OnIngestManagerGetWarningCompleted;

                // The timer starts running in the constructor, so local storage checks begin as
                // soon as the pane's view model is created.
                this.localStorageTimer = new PollingTimer(LocalStoragePollingPeriod);
                this.localStorageTimer.SetAction(this.CheckLocalStorage, 1);
                this.localStorageTimer.Run();
            }

            /// <summary>
            /// 警告が変わった時に起こるイベント
            /// </summary>
            public event EventHandler WarningsChanged;

            /// <summary>
            /// 警告一覧から強制終了が選ばれた時に起こるイベント
            /// </summary>
            public event EventHandler ForceCloseStarted;

            /// <summary>
            /// 警告の件数
            /// </summary>
            public int WarningCount
            {
                get { return this.warningCount; }
                private set { if (this.warningCount != value) { this.warningCount = value; NotifyPropertyChanged("WarningCount"); } }
            }

            /// <summary>
            /// サーバIDをキーに、そのサーバの警告メッセージ一覧を返します。
            /// </summary>
            public Dictionary<int, List<string>> GetWarnings()
            {
                lock (this.warningLock)
                {
                    // Builds a new dictionary with copied lists under the lock, so callers can
                    // read it while the warnings change.
                    var ret = new Dictionary<int, List<string>>();
                    if (this.isLocalStorageSmall)
                    {
                        // PC自身の警告はサーバIDなしで返す
                        ret[ServerInfo.UndefinedServerId] = new List<string> { XmlResources.GetXmlResources().LocalStorageCapacityIsSmallWarningMessage };
                    }
                    foreach (var serverId in this.disconnectedServers)
                    {
                        // A disconnected server shows only the not-connected message.
                        ret[serverId] = new List<string> { XmlResources.GetXmlResources().ServerNotConnectedWarningMessage };
                    }
                    // Storage warnings of disconnected servers and empty lists are left out.
                    foreach (var pair in this.storageWarnings.Where(x => x.Value.Any() && !this.disconnectedServers.Contains(x.Key)))
                    {
                        ret[pair.Key] = pair.Value.ToList();
                    }
                    return ret;
                }
            }

            /// <summary>
            /// サーバの接続状態を警告に反映します。
            /// </summary>
            public void UpdateConnection(int serverId, bool isConnected)
            {
                lock (this.warningLock)
                {
                    if (isConnected)
                    {
                        this.disconnectedServers.Remove(serverId);
                    }
                    else
                    {
                        this.disconnectedServers.Add(serverId);
                        // Stale mount warnings are dropped on disconnect; they return only when a
                        // new warning query completes after reconnecting.
                        this.storageWarnings.Remove(serverId);
                    }
                }
                // Raised after the lock is released, so handlers that call GetWarnings do not run
                // while it is held.
                this.OnWarningsChanged();
            }

            /// <summary>
            /// 強制終了を開始します。
            /// </summary>
            public void ForceClose()
            {
                Logger.WriteOperation("Force close from warning list.");
                this.ForceCloseStarted?.Invoke(this, EventArgs.Empty);
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing && this.ingestManager != null)
                {
                    this.ingestManager.GetWarningCompleted -= this.OnIngestManagerGetWarningCompleted;
                }
                if (disposing && this.localStorageTimer != null)
                {
                    this.localStorageTimer.Dispose();
                }
                base.Dispose(disposing);
            }

            /// <summary>
            /// アプリケーションのあるドライブの空き容量を確認します。
            /// </summary>
            private void CheckLocalStorage()
            {
                long freeSize;
                try
                {
                    // Checks the drive holding the application's base directory; if the lookup
                    // fails, a warning is logged and the next timer tick tries again.
                    freeSize = new DriveInfo(Path.GetPathRoot(AppDomain.CurrentDomain.BaseDirectory)).AvailableFreeSpace;
                }
                catch (Exception ex)
                {
                    Logger.WriteWarn("Get local storage capacity failed. exception={0}", ex.Message);
                    return;
                }

                // Example: 500 MiB free sets the warning flag but does not close; 50 MiB free sets
                // the flag and also starts the forced close.
                bool isSmall = freeSize < LocalStorageWarningSize;
                // Logging and notification happen only when the state changes, not on every poll.
                if (isSmall != this.isLocalStorageSmall)
                {
                    Logger.WriteInfo("Local storage free size: {0}", freeSize);
                    lock (this.warningLock)
                    {
                        this.isLocalStorageSmall = isSmall;
                    }
                    this.OnWarningsChanged();
                }

                if (freeSize < LocalStorageErrorSize && !this.isForceCloseStarted)
                {
                    this.isForceCloseStarted = true;
                    // The forced close runs through ExecuteUIThreadAction, since this method is
                    // called by the polling timer.
                    this.ExecuteUIThreadAction(this.ForceClose);
                }
            }

            private void OnIngestManagerGetWarningCompleted(object sender, GetWarningCompletedEventArgs e)
            {
                if (e == null || e.Exception != null)
                {
                    return;
                }

                var resources = XmlResources.GetXmlResources();
                var list = new List<string>();
                // Both external storages are always checked, while a NAS slot is checked only when
                // it has an alias name. Example: ExternalStorage1 false plus an aliased NAS 1 that
                // is not mounted gives two messages.
                if (!e.ExternalStorage1)
                {
                    list.Add(resources.NotMountedExternalStorage1WarningMessage);
                }
                if (!e.ExternalStorage2)
                {
                    list.Add(resources.NotMountedExternalStorage2WarningMessage);
                }
                if (!string.IsNullOrEmpty(e.NasAliasName1) && !e.NasStorage1)
                {
                    list.Add(string.Format(resources.NotMountedNasStorageWarningMessage, e.NasAliasName1));
                }
                if (!string.IsNullOrEmpty(e.NasAliasName2) && !e.NasStorage2)
                {
                    list.Add(string.Format(resources.NotMountedNasStorageWarningMessage, e.NasAliasName2));
                }
                if (!string.IsNullOrEmpty(e.NasAliasName3) && !e.NasStorage3)
                {
                    list.Add(string.Format(resources.NotMountedNasStorageWarningMessage, e.NasAliasName3));
                }

                lock (this.warningLock)
                {
                    // Replaces the server's previous list; an all-mounted result stores an empty
                    // list and so clears its warnings.
                    this.storageWarnings[e.ServerId] = list;
                }
                this.OnWarningsChanged();
            }

            private void OnWarningsChanged()
            {
                // Counts messages rather than servers. Example: local storage low, one
                // disconnected server and one server with two mount warnings gives 4.
                this.WarningCount = this.GetWarnings().Values.Sum(x => x.Count);
                this.WarningsChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
