/*
 * Holds the recording, playback and RP panel view models for one page of the list view, and acts
 * as the hub between them and the window above. The constructor subscribes to each panel's events.
 * The private handlers either pass data sideways between panels (recording status to playback,
 * playback status requests back to recording) or raise the event again with the page as sender.
 * Reload takes a map from server id to port view models and skips the work when the port layout is
 * unchanged. Otherwise it splits the ports by kind into the panels, chooses which panels are
 * visible, requests current SDI and RP state, stores the map and raises LoadedPage. Clear and
 * Dispose release the port view models held in that map.
 */
using Ingest;
using Ingest.Device;
using RecControl.MVVM;
using RecControl.InternalEventArgs;
using System;
using System.Collections.Generic;
using System.Linq;
using Utility;

namespace RecControl.ViewModels
{
    /// <summary>
    /// ListView1ページ分のViewModel
    /// </summary>
    public class PageViewModel : ViewModelBase
    {
        /// <summary>
        /// 登録対象としないPageの番号
        /// </summary>
        public static readonly int DummyPageNumber = -1;
        /// <summary>
        /// Pageに紐付いたServerIdをキー、ポートのViewModelリストを値に持つDictionaryオブジェクト
        /// </summary>
        private Dictionary<int, List<PortViewModelBase>> pagePorts;
        /// <summary>
        /// 再生側の表示パネルを管理するデータ
        /// </summary>
        private PlaybackPanelViewModel playbackPanelVM;
        /// <summary>
        /// 記録側の表示パネルを管理するViewModel
        /// </summary>
        private RecPanelViewModel recPanelVM;
        /// <summary>
        /// Rpの表示パネルを管理するViewModel
        /// </summary>
        private RpPanelViewModel rpPanelVM;
        /// <summary>
        /// pageViewの情報を取得するプロパティ
        /// </summary>
        public int PageNumber { get; private set; }
        /// <summary>
        /// Pageに表示されているサーバーIdリスト
        /// </summary>
        public List<int> ServerIdList { get; private set; }

        /// <summary>
        /// interface of SDIIngestの情報を送るクラス
        /// </summary>
        private IngestManager ingestManager;

        /// <summary>
        /// ダミーページ用のコンストラクタ
        /// </summary>
        public PageViewModel()
        {
            // Only the page number and empty collections are set here. ingestManager and the three
            // panel view models stay null, so Reload, Clear, the GetActive methods and the
            // forwarding methods all need a page built with the other constructor.
            this.PageNumber = DummyPageNumber;
            this.pagePorts = new Dictionary<int, List<PortViewModelBase>>();
            this.ServerIdList = new List<int>();
        }

        /// <summary>
        /// 各表示パネルを初期化するコンストラクタ
        /// </summary>
        public PageViewModel(IngestManager ingestManager, int pageNumber)
        {
            // The same IngestManager goes to all three panels. Reload later uses it to request SDI
            // and RP state for each server on the page.
            this.ingestManager = ingestManager;
            this.PageNumber = pageNumber;
            this.pagePorts = new Dictionary<int, List<PortViewModelBase>>();
            this.ServerIdList = new List<int>();

            // The page number is still checked here, so a page built with this constructor and
            // pageNumber -1 gets panels that are told they are not registering pages.
            bool isRegisterPage = pageNumber != DummyPageNumber;

            // 記録パネルの初期化
            this.recPanelVM = new RecPanelViewModel(ingestManager, isRegisterPage);
            // Each panel is subscribed right after it is created, before any other call can reach
            // it. Dispose removes these handlers again.
            this.recPanelVM.RecordingStatusChanged += new EventHandler<RecordingRequestEventArgs>(OnRecordingPanelVMRecordingStatusChanged);
            this.recPanelVM.IsLockedChanged += new EventHandler<InnerPropertyChangedEventArgs<bool>>(this.OnRecordingPanelVMRecVMIsLockedChanged);
            this.recPanelVM.ErrorMessageNotifyRequest += new EventHandler<ErrorNotifyRequestEventArgs>(OnErrorMessageNotifyRequest);
            this.recPanelVM.ClipOpenAndPlaybackRequest += new EventHandler<ClipOpenAndPlaybackRequestEventArgs>(this.OnClipOpenAndPlaybackRequest);
            this.recPanelVM.DialogOpenedOrClosed += new EventHandler<InnerPropertyChangedEventArgs<bool>>(this.OnDialogOpenedOrClosed);

            // 再生パネルの初期化
            this.playbackPanelVM = new PlaybackPanelViewModel(ingestManager, isRegisterPage);
            // Playback status changes only travel upward through the page's own
            // PlaybackStatusChanged. PlaybackStatusChangeRequest on the next line is routed
            // sideways to the recording panel.
            this.playbackPanelVM.PlaybackStatusChanged += new EventHandler<PlaybackRequestEventArgs>(this.OnPlaybackPanelVMPlaybackStatusChanged);
            this.playbackPanelVM.PlaybackStatusChangeRequest += new EventHandler<PortStatusListRequestEventArgs>(this.OnRecordingPanelVMPlaybackStatusChangeRequest);
            this.playbackPanelVM.IsLockedChanged += new EventHandler<InnerPropertyChangedEventArgs<bool>>(this.OnPlaybackPanelVMPlaybackVMIsLockedChanged);
            this.playbackPanelVM.ErrorMessageNotifyRequest += new EventHandler<ErrorNotifyRequestEventArgs>(OnErrorMessageNotifyRequest);

            // RPパネルの初期化
            this.rpPanelVM = new RpPanelViewModel(ingestManager, isRegisterPage);
            // Apart from lock, error, dialog and clip requests, the RP panel reaches the page only
            // through StatusInitialized; it has no status path into another panel.
            this.rpPanelVM.IsLockedChanged += new EventHandler<InnerPropertyChangedEventArgs<bool>>(OnRpPanelVMIsLockedChanged);
            this.rpPanelVM.StatusInitialized += new EventHandler<ServerRequestEventArgs>(OnRpPanelVMStatusInitialized);
            this.rpPanelVM.ErrorMessageNotifyRequest += new EventHandler<ErrorNotifyRequestEventArgs>(OnErrorMessageNotifyRequest);
            this.rpPanelVM.DialogOpenedOrClosed += new EventHandler<InnerPropertyChangedEventArgs<bool>>(this.OnDialogOpenedOrClosed);
            this.rpPanelVM.ClipOpenAndPlaybackRequest += new EventHandler<ClipOpenAndPlaybackRequestEventArgs>(this.OnClipOpenAndPlaybackRequest);
        }

        /// <summary>
        /// ViewModel間で情報を通知するイベント（再生ポート）
        /// </summary>
        public event EventHandler<PlaybackRequestEventArgs> PlaybackStatusChanged;
        /// <summary>
        /// 記録側のポートの状態が変更された時に起こるイベント
        /// </summary>
        public event EventHandler<RecordingRequestEventArgs> RecordingStatusChanged;
        /// <summary>
        /// ページをロードした際に起こるイベント
        /// </summary>
        public event EventHandler<ServerListRequestEventArgs> LoadedPage;
        /// <summary>
        /// 再生側のPanelの状態が変化した際に呼ばれるイベントハンドラ
        /// </summary>
        public event EventHandler<InnerPropertyChangedEventArgs<bool>> PlaybackVMIsLockedChanged;
        /// <summary>
        /// 記録側のPanelの状態が変化した際に呼ばれるイベントハンドラ
        /// </summary>
        public event EventHandler<InnerPropertyChangedEventArgs<bool>> RecPanelVMIsLockedChanged;
        /// <summary>
        /// RPのPanelの状態が変化した際に呼ばれるイベントハンドラ
        /// </summary>
        public event EventHandler<InnerPropertyChangedEventArgs<bool>> RpPanelVMIsLockedChanged;
        /// <summary>
        /// MessageBox.Show要求
        /// </summary>
        public event EventHandler<ErrorNotifyRequestEventArgs> ErrorMessageNotifyRequest;
        /// <summary>
        /// Clipを開いて再生開始要求
        /// </summary>
        public event EventHandler<ClipOpenAndPlaybackRequestEventArgs> ClipOpenAndPlaybackRequest;
        /// <summary>
        /// 新着情報取得後のステータス更新要求
        /// </summary>
        public event EventHandler<ServerRequestEventArgs> StatusInitialized;
        /// <summary>
        /// Dialogの開閉時呼び出されるイベント
        /// </summary>
        public event EventHandler<InnerPropertyChangedEventArgs<bool>> DialogOpenedOrClosed;

        /// <summary>
        /// 再生側の表示パネルを管理するViewModel
        /// </summary>
        public PlaybackPanelViewModel PlaybackPanelVM
        {
            // The constructor and Reload write the backing fields directly, so these properties
            // raise no notification in normal use. The private setters call NotifyPropertyChanged
            // only when a different instance is assigned.
            get { return this.playbackPanelVM; }
            private set
            {
                if (this.playbackPanelVM != value)
                {
                    this.playbackPanelVM = value;
                    NotifyPropertyChanged("PlaybackPanelVM");
                }
            }
        }

        /// <summary>
        /// 記録側の表示パネルを管理するViewModel
        /// </summary>
        public RecPanelViewModel RecPanelVM
        {
            get { return this.recPanelVM; }
            private set
            {
                if (this.recPanelVM != value)
                {
                    this.recPanelVM = value;
                    NotifyPropertyChanged("RecPanelVM");
                }
            }
        }

        /// <summary>
        /// Rpの表示パネルを管理するViewModel
        /// </summary>
        public RpPanelViewModel RpPanelVM
        {
            get { return this.rpPanelVM; }
            private set
            {
                if (this.rpPanelVM != value)
                {
                    this.rpPanelVM = value;
                    NotifyPropertyChanged("RpPanelVM");
                }
            }
        }

        /// <summary>
        /// Pageに属するサーバー情報群を表示するServerPanelのリスト
        /// </summary>
        public Dictionary<int, List<PortViewModelBase>> PagePorts
        {
            // Unlike the panel properties, this setter calls RaisePropertyChanged on every
            // assignment, even for the same dictionary. Reload replaces the field without going
            // through it.
            get { return this.pagePorts; }
            set
            {
                this.pagePorts = value;
                RaisePropertyChanged(() => this.PagePorts);
            }
        }

        /// <summary>
        /// 記録側の可視パネルを取得します。
        /// </summary>
        /// <returns></returns>
        public List<RecordingControlViewModel> GetActiveRecordingPorts()
        {
            // A new list is built on each call, so changing the result does not change the panel's
            // PortCollection. With no visible ports the result is empty, never null.
            var portList = new List<RecordingControlViewModel>();
            foreach (RecordingControlViewModel control in this.RecPanelVM.PortCollection)
            {
                if (control.IsVisible == true)
                {
                    portList.Add(control);
                }
            }
            return portList;
        }

        /// <summary>
        /// 再生側の可視パネルを取得します。
        /// </summary>
        /// <returns></returns>
        public List<PlaybackControlViewModel> GetActivePlaybackPorts()
        {
            // Same filter as the recording method, read through the field instead of the property;
            // both refer to the same instance.
            var portList = new List<PlaybackControlViewModel>();
            foreach (PlaybackControlViewModel control in this.playbackPanelVM.PortCollection)
            {
                if (control.IsVisible == true)
                {
                    portList.Add(control);
                }
            }
            return portList;
        }

        /// <summary>
        /// RPの可視パネルを取得
        /// </summary>
        /// <returns></returns>
        public List<RpControlViewModel> GetActiveRpPorts()
        {
            // Keeps only RP ports whose IsVisible is true. For example, three RP ports with one
            // hidden give a list of two.
            var portList = new List<RpControlViewModel>();
            foreach (RpControlViewModel control in this.rpPanelVM.PortCollection)
            {
                if (control.IsVisible == true)
                {
                    portList.Add(control);
                }
            }
            return portList;
        }

        /// <summary>
        /// Reloadや新着情報受信時に使用するデータをロードするメソッド
        /// </summary>
        /// <param name="newpagePorts"></param>
        public void Reload(Dictionary<int, List<PortViewModelBase>> newpagePorts)
        {
            // 1つのPageにURMとURM以外は混在しないと判断
            // (MakePagesでServerModelごとにグループ化しているため)
            // URMとURM以外のポート数が変更した場合のみ再表示
            if (ServerModelUtil.IsUrm(RecControl.Models.ServerConnectionManager.GetInstance().GetServerModel(newpagePorts.Keys.ToList().First())) == true)
            {
                // URM branch: the new and current pages are tallied per port kind. Keys.First()
                // judges URM from the first server only. An empty dictionary makes First throw
                // InvalidOperationException, so callers must pass at least one server.
                int newpageRecPortsNum = 0;
                int newpagePlayPortsNum = 0;
                int newpageRPPortsNum = 0;
                int oldpageRecPortsNum = 0;
                int oldpagePlayPortsNum = 0;
                int oldpageRPPortsNum = 0;
                // 新着情報のポート数を取る
                newpagePorts.Foreach(serverPortsPair =>
                {
                    // Counts per kind are summed across all servers. For example, server 1 with 2
                    // recording ports and server 2 with 1 give newpageRecPortsNum 3.
                    newpageRecPortsNum += serverPortsPair.Value.Where(port => port is RecordingControlViewModel).Select(port => port as RecordingControlViewModel).Count();
                    newpagePlayPortsNum += serverPortsPair.Value.Where(port => port is PlaybackControlViewModel).Select(port => port as PlaybackControlViewModel).Count();
                    newpageRPPortsNum += serverPortsPair.Value.Where(port => port is RpControlViewModel).Select(port => port as RpControlViewModel).Count();
                });

                // 今のページのポート数を取る
                this.pagePorts.Foreach(serverPortsPair =>
                {
                    // This reads this.pagePorts before it is replaced near the end of the method,
                    // so the comparison is against the page as currently shown.
                    oldpageRecPortsNum += serverPortsPair.Value.Where(port => port is RecordingControlViewModel).Select(port => port as RecordingControlViewModel).Count();
                    oldpagePlayPortsNum += serverPortsPair.Value.Where(port => port is PlaybackControlViewModel).Select(port => port as PlaybackControlViewModel).Count();
                    oldpageRPPortsNum += serverPortsPair.Value.Where(port => port is RpControlViewModel).Select(port => port as RpControlViewModel).Count();
                });

                // All three per-kind totals must match to skip the reload. Server ids are not
                // compared here, so different servers with the same counts (for example 2
                // recording, 2 playback and 0 RP before and after) leave the panels untouched.
                if (newpageRecPortsNum == oldpageRecPortsNum && newpagePlayPortsNum == oldpagePlayPortsNum && newpageRPPortsNum == oldpageRPPortsNum)
                {
                    return;
                }
            }
            // URM以外のポート数が同じ場合は再表示を行わない
            else if (ServerModelUtil.IsUrm(RecControl.Models.ServerConnectionManager.GetInstance().GetServerModel(newpagePorts.Keys.ToList().First())) == false)
            {
                // サーバ構成が変化しておらず
                // かつポート数が変化していない場合はリロードしない
                if (newpagePorts.Keys.Except(this.pagePorts.Keys).NotAny() == true &&
                this.pagePorts.Keys.Except(newpagePorts.Keys).NotAny() == true &&
                newpagePorts.Values.Select(x => x.Count()).Sum() == this.pagePorts.Values.Select(x => x.Count()).Sum())
                {
                    // Non-URM skip: both set differences of server ids must be empty and the total
                    // port count must match. Only the total is compared, so 3 recording plus 5
                    // playback counts the same as 4 plus 4. Ids {1,2} against {1,3} force a
                    // reload.
                    return;
                }
            }

            // ロードするServerIdをログに記録する
            Logger.WriteInfo("Begin serverId: {0}", newpagePorts.Keys.SumString(string.Empty, ", ", string.Empty));

            // 多チャンネル対応
            this.RpPanelVM.IsPanelVisible = false;
            // Default layout before the split by kind: recording and playback shown, RP hidden. A
            // non-URM page keeps this layout, since only the URM branch below changes it.
            this.playbackPanelVM.IsPanelVisible = true;
            this.RecPanelVM.IsPanelVisible = true;

            // ポートリストアの為にする記録と再生のポート情報リスト
            var recPortList = new Dictionary<int, IEnumerable<RecordingControlViewModel>>();
            // Each server id maps to its ports of one kind, ordered by Number. OrderBy is
            // deferred, so each sequence is evaluated only when it is enumerated.
            var playPortList = new Dictionary<int, IEnumerable<PlaybackControlViewModel>>();
            var rpPortList = new Dictionary<int, IEnumerable<RpControlViewModel>>();
            newpagePorts.Foreach(serverPortsPair =>
            {
                // A server with no port of a kind still gets an entry holding an empty sequence,
                // so every panel receives every server id of the page.
                recPortList[serverPortsPair.Key] = serverPortsPair.Value.Where(port => port is RecordingControlViewModel).Select(port => port as RecordingControlViewModel).OrderBy(x => x.Number);
                playPortList[serverPortsPair.Key] = serverPortsPair.Value.Where(port => port is PlaybackControlViewModel).Select(port => port as PlaybackControlViewModel).OrderBy(x => x.Number);
                rpPortList[serverPortsPair.Key] = serverPortsPair.Value.Where(port => port is RpControlViewModel).Select(port => port as RpControlViewModel).OrderBy(x => x.Number);
            });
            // The RP panel is also filled through a method named InitializeRecordingCollection.
            // The visibility choice below reads each panel's PortCollection count after these
            // calls, so they must run first.
            this.playbackPanelVM.InitializePlaybackCollection(playPortList);
            this.RecPanelVM.InitializeRecordingCollection(recPortList);
            this.rpPanelVM.InitializeRecordingCollection(rpPortList);

            // On a URM page RP wins whenever it has ports. Otherwise recording and playback are
            // shown if either has ports, and a page with no ports of any kind falls back to the RP
            // panel.
            if (ServerModelUtil.IsUrm(RecControl.Models.ServerConnectionManager.GetInstance().GetServerModel(newpagePorts.Keys.ToList().First())) == true)
            {
                // Rp情報だけが存在するなら
                if (this.rpPanelVM.PortCollection.Count > 0)
                {
                    // Example: 4 RP ports and 2 playback ports show only the RP panel, because the
                    // RP test is made first.
                    this.rpPanelVM.IsPanelVisible = true;
                    this.playbackPanelVM.IsPanelVisible = false;
                    this.RecPanelVM.IsPanelVisible = false;
                }
                // Play&Preポートが1箇所でも存在するなら
                else if (this.playbackPanelVM.PortCollection.Count > 0 || this.RecPanelVM.PortCollection.Count > 0)
                {
                    // Example: 0 RP, 0 recording and 3 playback ports still show both the
                    // recording and playback panels.
                    this.rpPanelVM.IsPanelVisible = false;
                    this.playbackPanelVM.IsPanelVisible = true;
                    this.RecPanelVM.IsPanelVisible = true;
                }
                // どちらも存在しないならRp情報のみ表示
                else
                {
                    // Empty URM page: all three counts are zero, so the RP panel is shown with no
                    // ports rather than two empty recording and playback panels.
                    this.rpPanelVM.IsPanelVisible = true;
                    this.playbackPanelVM.IsPanelVisible = false;
                    this.RecPanelVM.IsPanelVisible = false;
                }
            }

            // SDI情報の取得（ポートの現在の状態を表示パネルに反映させるため）
            newpagePorts.Keys.Foreach(x =>
            {
                // One request goes out per server id. Nothing from the call is used here, and
                // Reload moves straight on to the next step.
                this.ingestManager.GetSdiInfoAsync(x);
            });

            // RP state is requested only when the RP panel ended up visible. Within this method
            // only the URM branch sets it visible.
            if (this.rpPanelVM.IsPanelVisible == true)
            {
                newpagePorts.Keys.Foreach(x =>
                {
                    // RP情報の取得（ポートの現在の状態を表示パネルに反映させるため）
                    this.ingestManager.GetRpInfoAsync(x);
                });
            }
            // The new map is stored only after the panels are filled and the requests are sent.
            this.pagePorts = newpagePorts;
            // ServerIdList becomes a new list built from the stored keys, so it matches pagePorts
            // and is what LoadedPage sends.
            this.ServerIdList = this.pagePorts.Keys.ToList();

            // ページをロードしたので、編集操作を有効にする必要がある際は、イベントを起こす
            Logger.WriteInfo("End serverId: {0}", newpagePorts.Keys.SumString(string.Empty, ", ", string.Empty));
            // Raised only on a full reload. The early returns above skip both the log lines and
            // this event.
            OnLoadedPage();
        }

        /// <summary>
        /// Panelの表示を切り替えます。
        /// </summary>
        /// <param name="isRaised"></param>
        public void SwitchResponce(bool isRaised)
        {
            // The same flag goes to all three panels, including any panel Reload has hidden.
            this.playbackPanelVM.SwitchActive(isRaised);
            this.RecPanelVM.SwitchActive(isRaised);
            this.rpPanelVM.SwitchActive(isRaised);
        }

        /// <summary>
        /// ViewModelが保持するポートリストをまとめてクリアします。
        /// </summary>
        public void Clear()
        {
            // Logs the page number, which is -1 for a dummy page.
            Logger.WriteInfo("pageId: {0}", this.PageNumber);
            // Each port view model is disposed before the dictionary is emptied. Afterwards the
            // map and ServerIdList keep their instances but hold nothing.
            this.pagePorts.Values.Foreach(x => x.Foreach(y => y.Dispose()));
            this.pagePorts.Clear();
            this.ServerIdList.Clear();
            this.RecPanelVM.ResetRecordingCollection();
            this.playbackPanelVM.ResetPlaybackCollection();
        }

        /// <summary>
        /// 転送パネル表示要求時に呼ばれるメソッド
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="portId"></param>
        /// <param name="fileName"></param>
        /// <param name="proxy"></param>
        /// <param name="mainPath"></param>
        /// <param name="mainBackupPath"></param>
        /// <param name="subPath"></param>
        /// <param name="subBackupPath"></param>
        public void RequestTransfer(int serverId, int portId, string fileName, bool proxy, string mainPath, string mainBackupPath, string subPath, string subBackupPath)
        {
            // Passed straight to the recording panel; the page adds no checks on the ids or paths.
            this.recPanelVM.RequestTransfer(serverId, portId, fileName, proxy, mainPath, mainBackupPath, subPath, subBackupPath);
        }

        /// <summary>
        /// ClipをOpenしてPlaybackする要求
        /// </summary>
        /// <param name="e"></param>
        public void OpenAndPlaybackClipRequest(ClipOpenAndPlaybackRequestEventArgs e)
        {
            // The page only forwards this to the playback panel and does no checks of its own.
            this.playbackPanelVM.OpenAndPlaybackClipReqeust(e);
        }

        /// <summary>
        /// 記録停止を記録パネルに通知する
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="portId"></param>
        public void RecStopNotification(int serverId, int portId)
        {
            // Forwarded unchanged to the recording panel.
            this.recPanelVM.RecStopNotification(serverId, portId);
        }

        protected override void Dispose(bool disposing)
        {
            // Second and later calls return at once, so the panels and port view models are
            // disposed only once.
            if (this.Disposed == true)
            {
                return;
            }

            // Managed cleanup runs only when disposing is true. In either case the base Dispose is
            // still called at the end.
            if (disposing == true)
            {
                // イベントハンドラの破棄
                if (this.recPanelVM != null)
                {
                    // Each handler is removed before its panel is disposed, so a late event from
                    // the panel no longer reaches this page. Removing a newly built delegate works
                    // because delegates with the same target and method compare equal.
                    this.recPanelVM.RecordingStatusChanged -= new EventHandler<RecordingRequestEventArgs>(OnRecordingPanelVMRecordingStatusChanged);
                    this.recPanelVM.IsLockedChanged -= new EventHandler<InnerPropertyChangedEventArgs<bool>>(this.OnRecordingPanelVMRecVMIsLockedChanged);
                    this.recPanelVM.ErrorMessageNotifyRequest -= new EventHandler<ErrorNotifyRequestEventArgs>(OnErrorMessageNotifyRequest);
                    this.recPanelVM.Dispose();
                }
                if (this.playbackPanelVM != null)
                {
                    this.playbackPanelVM.PlaybackStatusChanged -= new EventHandler<PlaybackRequestEventArgs>(this.OnPlaybackPanelVMPlaybackStatusChanged);
                    this.playbackPanelVM.PlaybackStatusChangeRequest -= new EventHandler<PortStatusListRequestEventArgs>(this.OnRecordingPanelVMPlaybackStatusChangeRequest);
                    this.playbackPanelVM.IsLockedChanged -= new EventHandler<InnerPropertyChangedEventArgs<bool>>(this.OnPlaybackPanelVMPlaybackVMIsLockedChanged);
                    this.playbackPanelVM.ErrorMessageNotifyRequest -= new EventHandler<ErrorNotifyRequestEventArgs>(this.OnErrorMessageNotifyRequest);

                    this.playbackPanelVM.Dispose();
                }

                if (this.rpPanelVM != null)
                {
                    this.rpPanelVM.IsLockedChanged -= new EventHandler<InnerPropertyChangedEventArgs<bool>>(this.OnRpPanelVMIsLockedChanged);
                    this.rpPanelVM.StatusInitialized -= new EventHandler<ServerRequestEventArgs>(this.OnRpPanelVMStatusInitialized);
                    this.rpPanelVM.ErrorMessageNotifyRequest -= new EventHandler<ErrorNotifyRequestEventArgs>(this.OnErrorMessageNotifyRequest);
                    this.rpPanelVM.Dispose();
                }

                // ポートビューモデルの破棄
                if (this.pagePorts != null)
                {
                    // Disposes the port view models in whichever map was last stored by Reload or
                    // left empty by Clear.
                    this.pagePorts.Values.Foreach(x => x.Foreach(y => y.Dispose()));
                }
            }

            // Runs after the page's own cleanup, whichever branch was taken.
            base.Dispose(disposing);
        }

        /// <summary>
        /// 記録側のイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRecordingPanelVMRecordingStatusChanged(object sender, RecordingRequestEventArgs e)
        {
            // The playback panel is updated before subscribers of RecordingStatusChanged are told.
            // That way the playback side already holds the file path and recording state when the
            // outer handlers run.
            Logger.WriteInfo("OnRecordingStatusChanged {0}, FilePath: {1}, IsRecording: {2}", Utilitys.Utils.CreatePortIdLog(e.ServerId, e.PortId), e.FilePath ,e.IsRecording);
            // 再生側のミニタイムラインから記録クリップにアクセスすることがある為ファイルパスを送る
            // 記録側
            this.playbackPanelVM.UpdateRecordingStatus(e.FilePath, e.ServerId, e.IsRecording);

            // Copying the delegate to a local before the null test means an unsubscribe between
            // the test and the call cannot leave a null to invoke. The page, not the panel,
            // becomes the sender.
            var handler = this.RecordingStatusChanged;
            if (handler != null)
            {
                // 記録側の状態が変化した場合は、Mainへイベントを通常通り飛ばす
                handler(this, e);
            }
        }

        /// <summary>
        /// 再生側のイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPlaybackPanelVMPlaybackStatusChanged(object sender, PlaybackRequestEventArgs e)
        {
            // Logged and passed upward only; unlike a recording change, no other panel is updated
            // here.
            Logger.WriteInfo("OnPlaybackStatusChanged {0}, FilePath: {1}, IsOpen: {2}, IsPlayback: {3}", Utilitys.Utils.CreatePortIdLog(e.ServerId, e.PortId), e.FilePath, e.IsOpen, e.IsPlayback);
            var handler = this.PlaybackStatusChanged;
            if (handler != null)
            {
                // 再生側の状態が変化した場合は、Mainへイベントを通常通り飛ばす
                handler(this, e);
            }
        }

        /// <summary>
        /// 記録側への再生状態の通知リクエスト
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRecordingPanelVMPlaybackStatusChangeRequest(object sender, PortStatusListRequestEventArgs e)
        {
            //記録側への再生のステータスを送信要求
            this.recPanelVM.UpdatePlaybackStatus(e.ServerId, e.PlayListArgsList);
        }

        /// <summary>
        /// 記録側のイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRecordingPanelVMRecVMIsLockedChanged(object sender, InnerPropertyChangedEventArgs<bool> e)
        {
            // Each panel's lock change goes out through its own page event. Listeners can tell the
            // recording, playback and RP locks apart even though all three share one args type.
            var handler = this.RecPanelVMIsLockedChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// 再生側のイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPlaybackPanelVMPlaybackVMIsLockedChanged(object sender, InnerPropertyChangedEventArgs<bool> e)
        {
            var handler = this.PlaybackVMIsLockedChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// ページロードによるイベント
        /// </summary>
        private void OnLoadedPage()
        {
            // Sends ServerIdList as Reload has just rebuilt it.
            var handler = this.LoadedPage;
            if (handler != null)
            {
                // ページをロードし終わった情報を送る
                handler(this, new ServerListRequestEventArgs(this.ServerIdList));
            }
        }

        /// <summary>
        /// MessageBox.Show要求
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnErrorMessageNotifyRequest(object sender, ErrorNotifyRequestEventArgs e)
        {
            // One handler serves the error requests of all three panels. Because the page becomes
            // the sender, subscribers cannot tell which panel raised the request.
            var handler = this.ErrorMessageNotifyRequest;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Clipを開いて再生開始要求
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClipOpenAndPlaybackRequest(object sender, ClipOpenAndPlaybackRequestEventArgs e)
        {
            // Both the recording and RP panels route clip requests through here, again with the
            // page as sender.
            var handler = this.ClipOpenAndPlaybackRequest;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// RPパネルのハンドラ
        /// </summary>
        /// <param name="sender"></param> 
        /// <param name="e"></param>
        private void OnRpPanelVMIsLockedChanged(object sender, InnerPropertyChangedEventArgs<bool> e)
        {
            var handler = this.RpPanelVMIsLockedChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// 新着情報取得後のステータス更新要求
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRpPanelVMStatusInitialized(object sender, ServerRequestEventArgs e)
        {
            // Only the RP panel feeds this event.
            var handler = this.StatusInitialized;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Dialogの開閉時に呼ばれるイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDialogOpenedOrClosed(object sender, InnerPropertyChangedEventArgs<bool> e)
        {
            // Both the recording and RP panels report dialog opening and closing through this
            // handler.
            var handler = this.DialogOpenedOrClosed;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
