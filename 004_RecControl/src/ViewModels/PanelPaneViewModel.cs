/*
 * Manages a fixed set of panel pages and shows the one that holds the selected server, or an empty
 * placeholder page when none does. LoadPorts reads a server's displayed recording, playback and RP
 * ports from the IngestManager and reuses or rebuilds their view models. The subclass's
 * GetPageToServerPortList decides which page receives them, and Show then switches that page on
 * and all others off. Events raised by the pages are re-raised from this object, and transfer and
 * rec-stop notifications from the IngestManager are routed to the page holding the server. Show
 * has an effect only after Select has stored the same server id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Ingest;
using Utility;

using RecControl.Behaviors;
using RecControl.InternalEventArgs;
using RecControl.MVVM;

namespace RecControl.ViewModels
{
    /// <summary>
    /// 操作パネル（記録・再生・RP）をサーバごとのページで管理するViewModelの基底クラス
    /// </summary>
    public abstract class PanelPaneViewModel : ViewModelBase
    {
        #region Static

        /// <summary>
        /// PWS系サーバに割り当てるページ数
        /// </summary>
        public static readonly int PWSMaxPageNumber = 8;

        /// <summary>
        /// CCU系サーバに割り当てるページ数
        /// </summary>
        public static readonly int CCUMaxPageNumber = 8;

        #endregion

        #region Fields

        /// <summary>
        /// Source of port information and of the transfer and rec-stop events; it is subscribed in
        /// the constructor and unsubscribed in Dispose.
        /// </summary>
        private IngestManager ingestManager;

        private PageViewModel currentPage;

        private string header;

        /// <summary>
        /// Show compares against this id and returns unless they match, so nothing is displayed
        /// until Select stores a server id.
        /// </summary>
        private int selectedServerId = Ingest.Data.ServerInfo.UndefinedServerId;

        /// <summary>
        /// Created on first read of ErrorMessenger, so the view and the error handler share one
        /// instance.
        /// </summary>
        private Messenger errorMessenger;

        /// <summary>
        /// どのページにも属さない時に表示する空ページ
        /// </summary>
        private PageViewModel dummyPage = new PageViewModel();

        #endregion

        #region Constructor

        /// <summary>
        /// Subscribes to the IngestManager, then creates every page before any server is loaded, so
        /// later reloads only fill existing pages.
        /// </summary>
        protected PanelPaneViewModel(IngestManager ingestManager)
        {
            this.ingestManager = ingestManager;
            this.ingestManager.TransferRequest += this.OnIngestManagerTransferRequest;
            this.ingestManager.RecStopNotification += this.OnIngestManagerRecStopNotification;

            this.PortList = new Dictionary<int, List<PortViewModelBase>>();
            this.PageList = new Dictionary<int, PageViewModel>();
            // With 8 PWS and 8 CCU pages this creates keys 0 to 15; page numbers returned by
            // GetPageToServerPortList outside this range are skipped in LoadPorts.
            for (int i = 0; i < PWSMaxPageNumber + CCUMaxPageNumber; i++)
            {
                var page = new PageViewModel(ingestManager, i);
                page.PlaybackStatusChanged += this.OnPagePlaybackStatusChanged;
                page.RecordingStatusChanged += this.OnPageRecordingStatusChanged;
                page.LoadedPage += this.OnPageLoadedPage;
                page.PlaybackVMIsLockedChanged += this.OnPagePlaybackVMIsLockedChanged;
                page.StatusInitialized += this.OnPageStatusInitialized;
                page.DialogOpenedOrClosed += this.OnPageDialogOpenedOrClosed;
                page.ClipOpenAndPlaybackRequest += this.OnPageClipOpenAndPlaybackRequest;
                page.ErrorMessageNotifyRequest += this.OnPageErrorMessageNotifyRequest;
                // Every page starts switched off; only Show switches a page on.
                page.SwitchResponce(false);
                this.PageList.Add(i, page);
            }

            // CurrentPage starts on the placeholder so the bound view always has a page object.
            this.currentPage = this.dummyPage;
        }

        #endregion

        #region Events

        public event EventHandler<PlaybackRequestEventArgs> PlaybackStatusChanged;

        public event EventHandler<RecordingRequestEventArgs> RecordingStatusChanged;

        public event EventHandler<ServerListRequestEventArgs> LoadedPage;

        public event EventHandler<InnerPropertyChangedEventArgs<bool>> DialogOpenedOrClosed;

        public event EventHandler<InnerPropertyChangedEventArgs<bool>> PlaybackVMIsLockedChanged;

        public event EventHandler<PortStatusListRequestEventArgs> RaisePortStatusList;

        public event EventHandler<ServerRequestEventArgs> StatusInitialized;

        #endregion

        #region Properties

        /// <summary>
        /// サーバIDをキー、そのサーバのポートViewModelリストを値に持つ辞書
        /// </summary>
        protected Dictionary<int, List<PortViewModelBase>> PortList { get; private set; }

        /// <summary>
        /// ページ番号をキーに持つページの辞書
        /// </summary>
        protected Dictionary<int, PageViewModel> PageList { get; private set; }

        /// <summary>
        /// 表示中のページ
        /// </summary>
        public PageViewModel CurrentPage
        {
            get { return this.currentPage; }
            private set
            {
                // Compares references, so change notification fires only when a different page is
                // shown.
                if (this.currentPage != value)
                {
                    this.currentPage = value;
                    NotifyPropertyChanged("CurrentPage");
                }
            }
        }

        /// <summary>
        /// ポートからのエラー表示要求を画面に渡すメッセンジャー
        /// </summary>
        public Messenger ErrorMessenger
        {
            get { return this.errorMessenger ?? (this.errorMessenger = new Messenger()); }
        }

        /// <summary>
        /// 選択中サーバの表示名
        /// </summary>
        public string Header
        {
            get { return this.header; }
            private set
            {
                if (this.header != value)
                {
                    this.header = value;
                    NotifyPropertyChanged("Header");
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// 表示するサーバを選択します。
        /// </summary>
        public void Select(int serverId, string header)
        {
            // The id is stored before calling Show so that Show's check against selectedServerId
            // passes for this server.
            Logger.WriteInfo("Select serverId: {0}, header: {1}", serverId, header);
            this.selectedServerId = serverId;
            this.Header = header;
            this.Show(serverId);
        }

        /// <summary>
        /// 選択中のサーバであれば、そのページを表示します。
        /// </summary>
        public void Show(int serverId)
        {
            // Reloads of servers that are not selected still update their pages but leave the
            // displayed page unchanged.
            if (serverId != this.selectedServerId)
            {
                return;
            }

            // 空ページはパネルを持たないので、表示の切り替えだけを行う
            var page = this.GetPageVM(serverId);
            // Every page except the target is switched off; when the server has no page, all pages
            // end up off and the placeholder is shown.
            this.PageList.Values.Where(x => x != page).Foreach(x => x.SwitchResponce(false));
            if (page != null)
            {
                page.SwitchResponce(true);
            }
            this.CurrentPage = page ?? this.dummyPage;
        }

        /// <summary>
        /// サーバのポート構成を取得し、ページに反映します。
        /// ポート数が変わっていなければ既存のポートを使い続けます。
        /// </summary>
        public void Reload(int serverId)
        {
            // Passing false lets LoadPorts keep the existing port view models when the port counts
            // per kind are unchanged.
            this.LoadPorts(serverId, false);
        }

        /// <summary>
        /// サーバ情報の更新後に、ポートを作り直してページに反映します。
        /// </summary>
        public void RefreshedReload(int serverId)
        {
            // Passing true makes LoadPorts discard and rebuild the port view models even when the
            // counts match.
            this.LoadPorts(serverId, true);
        }

        /// <summary>
        /// 指定したサーバを表示しているページを返します。
        /// </summary>
        public PageViewModel GetPageVM(int serverId)
        {
            // Returns the first page whose ServerIdList contains the id, or null when no page
            // holds the server.
            return this.PageList.Values.FirstOrDefault(x => x.ServerIdList.Contains(serverId));
        }

        /// <summary>
        /// サーバのポートが掴んでいるファイルの再生/記録状態を通知します。
        /// </summary>
        public void RequestPortFileStatusList(int serverId)
        {
            var page = this.GetPageVM(serverId);
            if (page == null)
            {
                return;
            }

            // A page can hold ports of several servers, so only ports of the requested server are
            // reported.
            var playList = page.PlaybackPanelVM.PortCollection
                .Where(x => x.ServerId == serverId)
                .Select(x => new PlaybackRequestEventArgs(x.ServerId, x.PortId, x.FilePath, x.IsPlayback, x.IsOpen))
                .ToList();
            var recList = page.RecPanelVM.PortCollection
                .Where(x => x.ServerId == serverId)
                .Select(x => new RecordingRequestEventArgs(x.ServerId, x.PortId, x.FilePath, x.IsRecording))
                .ToList();

            // The handler is copied to a local so a subscriber removed between the check and the
            // call cannot cause a null call.
            var handler = this.RaisePortStatusList;
            if (handler != null)
            {
                handler(this, new PortStatusListRequestEventArgs(serverId, playList, recList));
            }
        }

        /// <summary>
        /// 転送先ドライブの抜き差しを記録ポートの点滅に反映します。
        /// </summary>
        public void UpdateBlink(string drive, bool isBlink)
        {
            // Sent to the recording panel of every page, whatever server it shows, because the
            // drive is identified only by name.
            this.PageList.Values.Foreach(x => x.RecPanelVM.UpdateBlink(drive, isBlink));
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// ページ番号とポートリストを関連づけた辞書情報を作成します。
        /// </summary>
        protected abstract Dictionary<int, Dictionary<int, List<PortViewModelBase>>> GetPageToServerPortList();

        /// <summary>
        /// Returns early on a second call, so pages are disposed at most once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this.Disposed)
            {
                return;
            }

            if (disposing)
            {
                if (this.ingestManager != null)
                {
                    // Detaching from the IngestManager stops it from calling into this object
                    // after disposal.
                    this.ingestManager.TransferRequest -= this.OnIngestManagerTransferRequest;
                    this.ingestManager.RecStopNotification -= this.OnIngestManagerRecStopNotification;
                }

                // Each page is disposed before the dictionary is cleared, and the placeholder page
                // is disposed as well.
                this.PageList.Values.Foreach(x =>
                {
                    x.ErrorMessageNotifyRequest -= this.OnPageErrorMessageNotifyRequest;
                    x.Dispose();
                });
                this.PageList.Clear();
                this.PortList.Clear();
                this.dummyPage.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        private void LoadPorts(int serverId, bool isRefreshed)
        {
            // Only ports marked for display are kept, sorted by key; this order sets the numbers
            // given to the port view models below.
            var recInfo = this.ingestManager.GetCapturerPortInfoDictionary(serverId).Where(x => x.Value.IsDisplay).Select(x => x.Key).OrderBy(x => x).ToList();
            var playInfo = this.ingestManager.GetClipPlayerPortInfoDicitionary(serverId).Where(x => x.Value.IsDisplay).Select(x => x.Key).OrderBy(x => x).ToList();
            var rpInfo = this.ingestManager.GetRpPortInfoDictionary(serverId).Where(x => x.Value.IsDisplay).Select(x => x.Key).OrderBy(x => x).ToList();

            var oldPage = this.GetPageVM(serverId);

            // ポートが無い（切断された）サーバはページから外す
            if (recInfo.NotAny() && playInfo.NotAny() && rpInfo.NotAny())
            {
                Logger.WriteInfo("No port. serverId: {0}", serverId);
                // Showing after the release puts the placeholder on screen when the disconnected
                // server is the selected one.
                this.ReleasePorts(serverId, oldPage);
                this.Show(serverId);
                return;
            }

            List<PortViewModelBase> oldPorts;
            // Existing ports are reused only when the server already has a list and the number of
            // recording, playback and RP ports each equals the new count; for example, 2, 1 and 0
            // before and 2, 1 and 0 now keeps them.
            bool isSame = this.PortList.TryGetValue(serverId, out oldPorts)
                && oldPorts.OfType<RecordingControlViewModel>().Count() == recInfo.Count
                && oldPorts.OfType<PlaybackControlViewModel>().Count() == playInfo.Count
                && oldPorts.OfType<RpControlViewModel>().Count() == rpInfo.Count;

            if (isRefreshed || !isSame)
            {
                // The old ports are released before the new list replaces them in PortList.
                this.ReleasePorts(serverId, oldPage);

                var ports = new List<PortViewModelBase>();
                // Each kind is numbered from 1 on its own; recording keys 3 and 5 become numbers 1
                // and 2, and the first playback port is again number 1.
                int number = 1;
                recInfo.Foreach(x => ports.Add(new RecordingControlViewModel(number++, serverId, x, this.ingestManager)));
                number = 1;
                playInfo.Foreach(x => ports.Add(new PlaybackControlViewModel(number++, serverId, x, this.ingestManager)));
                number = 1;
                rpInfo.Foreach(x => ports.Add(new RpControlViewModel(number++, serverId, x, this.ingestManager)));
                this.PortList[serverId] = ports;
            }

            // Only pages whose mapping contains this server are reloaded, and each receives just
            // this server's ports, so other servers on the same page are not passed in.
            var pageToPorts = this.GetPageToServerPortList();
            foreach (var pagePorts in pageToPorts.Where(x => x.Value.ContainsKey(serverId)))
            {
                PageViewModel page;
                if (this.PageList.TryGetValue(pagePorts.Key, out page))
                {
                    page.Reload(new Dictionary<int, List<PortViewModelBase>> { { serverId, pagePorts.Value[serverId] } });
                }
            }

            // Called last so that, if this server is selected, the page switch happens after the
            // page has its new ports.
            this.Show(serverId);
        }

        /// <summary>
        /// サーバの旧ポートを破棄します。ページに載っていればページごと空にします（ページがポートを破棄する）。
        /// </summary>
        private void ReleasePorts(int serverId, PageViewModel page)
        {
            // Removing the entry forces the next LoadPorts to build new ports; when a page holds
            // them, page.Clear disposes them, otherwise they are disposed here.
            List<PortViewModelBase> oldPorts;
            if (this.PortList.TryGetValue(serverId, out oldPorts))
            {
                this.PortList.Remove(serverId);
                if (page == null)
                {
                    oldPorts.Foreach(x => x.Dispose());
                }
            }

            if (page != null)
            {
                page.Clear();
            }
        }

        /// <summary>
        /// The request reaches only the page holding the server and is dropped when no page holds
        /// it.
        /// </summary>
        private void OnIngestManagerTransferRequest(object sender, Ingest.Device.TransferRequestEventArgs e)
        {
            var page = this.GetPageVM(e.ServerId);
            if (page != null)
            {
                page.RequestTransfer(e.ServerId, e.PortId, e.Name, e.Proxy, e.MainPath, e.MainBackupPath, e.SubPath, e.SubBackupPath);
            }
        }

        private void OnIngestManagerRecStopNotification(object sender, Ingest.Device.RecStopNotificationEventArgs e)
        {
            var page = this.GetPageVM(e.ServerId);
            if (page != null)
            {
                page.RecStopNotification(e.ServerId, e.PortId);
            }
        }

        /// <summary>
        /// The page's arguments are passed on unchanged, with this object as the sender.
        /// </summary>
        private void OnPagePlaybackStatusChanged(object sender, PlaybackRequestEventArgs e)
        {
            this.PlaybackStatusChanged?.Invoke(this, e);
        }

        private void OnPageRecordingStatusChanged(object sender, RecordingRequestEventArgs e)
        {
            this.RecordingStatusChanged?.Invoke(this, e);
        }

        private void OnPageLoadedPage(object sender, ServerListRequestEventArgs e)
        {
            this.LoadedPage?.Invoke(this, e);
        }

        private void OnPagePlaybackVMIsLockedChanged(object sender, InnerPropertyChangedEventArgs<bool> e)
        {
            this.PlaybackVMIsLockedChanged?.Invoke(this, e);
        }

        private void OnPageStatusInitialized(object sender, ServerRequestEventArgs e)
        {
            this.StatusInitialized?.Invoke(this, e);
        }

        private void OnPageDialogOpenedOrClosed(object sender, InnerPropertyChangedEventArgs<bool> e)
        {
            this.DialogOpenedOrClosed?.Invoke(this, e);
        }

        /// <summary>
        /// ポート（記録・再生・RP）のエラーメッセージを、エラーダイアログで表示します。
        /// </summary>
        private void OnPageErrorMessageNotifyRequest(object sender, ErrorNotifyRequestEventArgs e)
        {
            Logger.WriteInfo("ErrorMessageNotifyRequest {0}", e);
            // The dialog is raised on the UI thread because the event can arrive from another
            // thread; the callback does nothing with the reply.
            this.ExecuteUIThreadAction(() => this.ErrorMessenger.Raise(new Message(e.Message), m => { }));
        }

        /// <summary>
        /// 記録ポートからの同時再生要求を、そのサーバのページの再生ポートに渡します。
        /// </summary>
        private void OnPageClipOpenAndPlaybackRequest(object sender, ClipOpenAndPlaybackRequestEventArgs e)
        {
            // The page is looked up again by server id, so the request goes to whichever page
            // holds that server's playback ports.
            var page = this.GetPageVM(e.ServerId);
            if (page != null)
            {
                page.OpenAndPlaybackClipRequest(e);
            }
        }

        #endregion
    }
}
