#region Using Directives

using Ingest;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Ingest.Device;
using LangResource;
using Ingest.MWA;
using RecControl.Behaviors;
using RecControl.Models;
using RecControl.MVVM;
using RecControl.Utilitys;
using RecControl.InternalEventArgs;
using Utility;
using Utils = RecControl.Utilitys.Utils;

#endregion // Using Directives

namespace RecControl.ViewModels
{
    /// <summary>
    /// メインウィンドウViewModelクラス.
    /// </summary>
    internal class MainWindowViewModel : ViewModelBase
    {
        #region Private Static Member Variables

        /// <summary>
        /// タイマーイベント発生間隔.
        /// </summary>
        private static readonly int PollingPeriod = 3000;

        /// <summary>
        /// 要求対象TransferStatusのイニシャライズ.
        /// </summary>
        private static readonly Ingest.MWA.TransferStatus RequestTransIconVal = TransferStatusUtil.OtherAll(Ingest.MWA.TransferStatus.Completed);

        #endregion // Private Static Member Variables

        #region Private Member Variables

        /// <summary>
        /// 表示状態.
        /// </summary>
        private Visibility visibility;

        /// <summary>
        /// メインウィンドウのControlモードがホームレイアウト(画面分割あり)の時はtrue.
        /// </summary>
        private bool isHomeLayoutVisible;

        /// <summary>
        /// メインウィンドウのControlモードがチャンネル設定(画面分割なし)の時はtrue.
        /// </summary>
        private bool isChannelLayoutVisible;

        /// <summary>
        /// IngestManager要求処理クラス.
        /// </summary>
        private IngestManager ingestManager;

        /// <summary>
        /// ロード時、サーバ接続管理クラスからの通知を待ってServerTreeに表示している先頭のアイテムを選択するActionオブジェクト.
        /// </summary>
        private Action selectFirstServerAction;

        /// <summary>
        /// クローズ確認メッセージ.
        /// </summary>
        private Messenger closeConfirmMessenger;

        /// <summary>
        /// PortTransfer警告時Force Closeの強制終了メッセージ.
        /// </summary>
        private Messenger forceCloseMessenger;

        /// <summary>
        /// Close時のダイアログ表示.
        /// </summary>
        private Messenger closingDialogMessenger;

        /// <summary>
        /// MWA接続中フラグ.
        /// </summary>
        private bool mwaConnecting = false;

        /// <summary>
        /// MWAエラーメッセージ
        /// </summary>
        private Messenger mwaErrorMessanger;

        /// <summary>
        /// サーバ接続クラス.
        /// </summary>
        private ServerConnectionManager connectionManager;

        /// <summary>
        /// 単独制御モードかを表すフラグ.
        /// </summary>
        private bool isSingleServerControlMode = true;

        /// <summary>
        /// 複数制御モードかを表すフラグ.
        /// </summary>
        private bool isMultiServerControlMode = false;

        /// <summary>
        /// ForceCloseで強制終了.
        /// </summary>
        private bool isForceClose = false;

        /// <summary>
        /// ステータス情報用タイマー
        /// </summary>
        PollingTimer jobStatusTimer;

        /// <summary>
        /// ステータスを即時取得するかどうかのフラグ.
        /// </summary>
        bool isGetStatusImmediately;

        /// <summary>
        /// isGetStatusImmediatelyを制御するLockオブジェクト.
        /// </summary>
        private object isGetStatusImmediatelyLock = new object();

        /// <summary>
        /// Loadedコマンド
        /// </summary>
        Command loadedCommand;

        /// <summary>
        /// ContentRenderedコマンド
        /// </summary>
        Command contentRenderedCommand;

        /// <summary>
        /// WindowCloseコマンド
        /// </summary>
        Command windowCloseCommand;

        /// <summary>
        /// WindowMinimizeコマンド
        /// </summary>
        Command windowMinimizeCommand;

        /// <summary>
        /// DriveChangedコマンド
        /// </summary>
        Command<object> driveChangedCommand;

        /// <summary>
        /// UpdateSettingPortsコマンド
        /// </summary>
        private Command updatePortSettingCommand;

        #endregion // Private Member Variables

        #region Constructors

        /// <summary>
        /// Sets up the layout flags, the menu and, outside the designer, everything else. In the
        /// designer only the menu and the flags are set, so the managers, the panes, the timer and
        /// selectFirstServerAction stay null. Outside it the order matters: the IngestManager must
        /// exist before ServerConnectionManager.InitializeInstance receives it and before any pane
        /// is built with it, and the status timer is started as the very last step, after every
        /// handler below has been attached.
        /// </summary>
        public MainWindowViewModel()
        {
            Logger.WriteInfo("MainWindowVM constructor enter.");
            this.isHomeLayoutVisible = true;
            this.isSingleServerControlMode = true;
            this.isMultiServerControlMode = false;

            // The menu is built before the designer check, so its LayoutChanged and ExitSelected
            // handlers exist in every mode. Those handlers read connectionManager, ListPaneVM and
            // SettingPaneVM only when an event fires, not when they are attached here.
            this.InitializeGlobalMenuControl();

            // Starts true and becomes false only in InitializeAsync, when the MWA job deletion
            // fails on its final counted retry, just before the error message whose callback
            // closes the window.
            this.IsOpenCloseConfirmDialog = true;
            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                this.InitializeIngestManager();
                // The singleton has to be initialized with this IngestManager before GetInstance
                // is called. OnTimerCallbackGetStatus also reaches the same instance through
                // GetInstance instead of through this field.
                ServerConnectionManager.InitializeInstance(this.ingestManager);
                this.connectionManager = ServerConnectionManager.GetInstance();
                this.connectionManager.ConnectCompleted += this.OnServerConnectionManagerConnectCompleted;
                this.connectionManager.DisconnectCompleted += this.OnServerConnectionManagerDisconnectCompleted;
                this.connectionManager.SelectServerChanged += this.OnServerConnectionManagerSelectServerChanged;
                this.connectionManager.ApplicationObjectDeleted += this.OnServerConnectionManagerApplicationObjectDeleted;
                // These three IngestManager events are attached here, after the connection manager
                // exists. The other five are attached inside InitializeIngestManager. Dispose and
                // OnServerConnectionManagerApplicationObjectDeleted detach all eight.
                this.ingestManager.RefreshCompleted += this.OnIngestManagerRefreshCompleted;
                this.ingestManager.AllTransferStatusListChanged += this.OnIngestManagerAllTransferStatusListChanged;
                this.ingestManager.RegisterTransferJobListCompleted += this.OnIngestManagerRegisterTransferJobListCompleted;

                // PortsPaneVM and PanelPaneVM are created before ListPaneVM, yet most of the panel
                // handlers below call into ListPaneVM. Each lambda reads this.ListPaneVM when its
                // event fires, so they rely on ListPaneVM having been assigned further down in
                // this constructor by the time any of those panel events is raised.
                this.PortsPaneVM = new PortsPaneViewModel(ingestManager);
                this.PanelPaneVM = new PWS4400PanelPaneViewModel(ingestManager);

                // A null argument is ignored. Otherwise the server id, file path, playback flag
                // and open flag are passed unchanged to the server list, so the list's playback
                // marker follows the panel.
                this.PanelPaneVM.PlaybackStatusChanged += ((sender, e) =>
                {
                    if (e == null)
                    {
                        return;
                    }

                    // ポーリングで取得するサーバファイルリストと再生位置コレクションが同期しないので、
                    // 再生位置コレクションを引数で渡して、Open/Closeタイミングで位置を管理できるようにする.
                    this.ListPaneVM.ServerListPaneVM.UpdatePlaybackStatus(e.ServerId, e.FilePath, e.IsPlayback, e.IsOpen);
                });

                // Events with a null argument or an empty file path are ignored. The list reload
                // is not run here: it is pushed onto LastActionScheduler as an action, and the
                // one-second Thread.Sleep runs inside that action before
                // InitializeServerListControlVM rebuilds the file list of e.ServerId.
                this.PanelPaneVM.RecordingStatusChanged += ((sender, e) =>
                {
                    if(e == null || string.IsNullOrEmpty(e.FilePath))
                    {
                        return;
                    }

                    // 1秒ディレイしてからファイルリストを再取得する.
                    LastActionScheduler.GetInstance().PushTask(new Action(()=>
                    {
                        Thread.Sleep(1000);
                        this.ListPaneVM.ServerListPaneVM.InitializeServerListControlVM(e.ServerId);
                    }));
                });

                // For every server id in the event, the page view model's
                // PlaybackPositionDictionary object is passed to the server list. Ids for which
                // GetPageVM returns null are skipped, and a null argument does nothing.
                this.PanelPaneVM.LoadedPage += ((sender, e) =>
                {
                    if (e != null)
                    {
                        foreach(int serverId in e.ServerIdList)
                        {
                            PageViewModel vm = this.PanelPaneVM.GetPageVM(serverId);
                            if(vm != null)
                            {
                                // ポーリングで取得するサーバファイルリストと再生位置コレクションが同期しないので、
                                // 再生位置コレクションを引数で渡して、Open/Closeタイミングで位置を管理できるようにする.
                                this.ListPaneVM.ServerListPaneVM.InitializedPlaybackCollectionComplate(serverId, vm.PlaybackPanelVM.PlaybackPositionDictionary);
                            }
                        }
                    }
                });

                this.PanelPaneVM.DialogOpenedOrClosed += ((sender, e) =>
                {
                    if (e == null)
                    {
                        return;
                    }

                    // The value is inverted: e.Value true stops polling of both the URM media tree
                    // and the URM media list, false resumes both. The Single, Multi and Channel
                    // layouts in InitializeGlobalMenuControl set the same two flags, so whichever
                    // of the two runs last decides the polling state.
                    this.ListPaneVM.UrmMediaListPaneVM2.UrmMediaTreeViewControlVM.IsPollingActive = !e.Value;
                    this.ListPaneVM.UrmMediaListPaneVM2.UrmMediaListControlVM.IsPollingActive = !e.Value;
                });

                this.PanelPaneVM.PlaybackVMIsLockedChanged += ((sender, e) =>
                {
                    if (e == null)
                    {
                        return;
                    }

                    // The panel's lock state is handed straight to the server list; a null
                    // argument is ignored.
                    this.ListPaneVM.ServerListPaneVM.SetIsLock(e.Value);
                });

                this.PanelPaneVM.RaisePortStatusList += ((sender, e) =>
                {
                    if (e == null)
                    {
                        return;
                    }

                    // Forwards the server id with its play and record argument lists to the server
                    // file list, which updates item statuses from them.
                    this.ListPaneVM.ServerListPaneVM.UpdateFileStatus(e.ServerId, e.PlayListArgsList, e.RecListArgsList);
                });


                this.PanelPaneVM.StatusInitialized += ((sender, e) =>
                {
                    if (e == null)
                    {
                        return;
                    }

                    // ファイルリストのステータスを初期化する.
                    this.ListPaneVM.ServerListPaneVM.InitializeStatus(e.ServerId);
                });

                this.ListPaneVM = new ListPaneViewModel(ingestManager);
                // When the list asks for a refresh, the panel is asked for that server's port file
                // status list. The argument is used without a null check.
                this.ListPaneVM.ServerListPaneVM.RefreshRequest += ((sender, e) =>
                {
                    // アイテムを掴んでいる時、ファイルリストを強制取得して、アイテムのStatus/再生位置を更新する.
                    this.PanelPaneVM.RequestPortFileStatusList(e.ServerId);
                });

                // A server id without a page view model is ignored. Otherwise the record and RP
                // panels both start recomputing their remaining times; neither call is awaited
                // here.
                this.ListPaneVM.ServerListPaneVM.FileCountChanged += ((sender, e) =>
                {
                    // ファイル数変更時、残り時間を再取得する.
                    PageViewModel vm = this.PanelPaneVM.GetPageVM(e.ServerId);
                    if (vm != null)
                    {
                        vm.RecPanelVM.GetAllRemainingTimeAsync();
                        vm.RpPanelVM.GetAllRemainingTimeAsync();
                    }
                });

                this.ListPaneVM.ServerListPaneVM.FileDeleted += ((sender, e) =>
                {
                    // Tells the ports pane which file of which server was deleted, so its clip
                    // dictionary for that server can be updated.
                    this.PortsPaneVM.UpdateClipDictionary(e.ServerId, e.DeleteFile);
                });

                // Built after the list pane. The Channel layout rebuilds its server collection,
                // and UpdatePortSettingAction looks up the current server in that collection.
                this.SettingPaneVM = new SettingPaneViewModel(this.ingestManager);

                // Wrapped by DoItOnSecondCall, so the first call from ContentRenderedAction does
                // nothing and only the second call runs this body. An empty tree or a root node
                // with no children leaves the selection alone. Selection happens in two steps:
                // IsSelected marks the tree item, and the selection handler is called directly
                // with UndefinedServerId as the previous id, so its same-id guard lets the switch
                // through unless the first child itself carries that id.
                this.selectFirstServerAction = DoItOnSecondCall(()=>
                {
                    if (this.ListPaneVM.ServerListPaneVM.ServerTreeViewControlVM.Collection.Count <= 0 )
                    {
                        return;
                    }

                    ObservableCollection<ServerTreeViewItemViewModel> childCollection =  this.ListPaneVM.ServerListPaneVM.ServerTreeViewControlVM.Collection[0].Children;
                    if (childCollection.Count > 0)
                    {
                        // ビューモデルで通知IsSelectedプロパティをtrueに切り替えて、
                        // OnServerConnectionManagerSelectServerChangedでPanelViewにサーバを通知
                        childCollection[0].IsSelected = true;
                        OnServerConnectionManagerSelectServerChanged(null, new ServerChangedEventArgs(Ingest.Data.ServerInfo.UndefinedServerId, childCollection[0].ServerId));
                    }
                });

                // isForceClose is set before the close command runs, so IsForceClose already reads
                // true while the window is closing. The menu's Exit uses the same
                // WindowCloseCommand without setting this flag.
                this.PortsPaneVM.WarningDatasVM.ForceCloseStarted += ((sender, e) =>
                {
                    this.isForceClose = true;
                    this.WindowCloseCommand.Execute();
                });

                // ステータス情報用タイマー.
                this.jobStatusTimer = new PollingTimer(PollingPeriod);
                // The timer was created with PollingPeriod (3000 ms) and gets
                // OnTimerCallbackGetStatus as its action. Run is the last step of construction;
                // OnIngestManagerRegisterTransferJobListCompleted calls Run again later to ask for
                // an immediate fetch.
                this.jobStatusTimer.SetAction(this.OnTimerCallbackGetStatus, 1);
                this.jobStatusTimer.Run();

            }
            Logger.WriteInfo("MainWindowVM constructor leave.");
        }

        #endregion // Constructors

        #region Events
        /// <summary>
        /// データコネクション接続停止通知イベントハンドラを取得/設定/削除します.
        /// </summary>
        public event EventHandler ConnectStopped;

        #endregion // Events

        #region Properties

        /// <summary>
        /// VisibilityプロパティのGetter/Setter.
        /// </summary>
        public Visibility Visibility
        {
            get
            {
                return this.visibility;
            }

            set
            {
                // Raises the change notification only when the value really changes; assigning the
                // current value again raises nothing. IsHomeLayoutVisible and
                // IsChannelLayoutVisible follow the same rule.
                if (value != this.visibility)
                {
                    this.visibility = value;
                    NotifyPropertyChanged("Visibility");
                }
            }
        }

        /// <summary>
        /// isHomeLayoutVisibleプロパティのGetter/Setter.
        /// </summary>
        public bool IsHomeLayoutVisible
        {
            get
            {
                return this.isHomeLayoutVisible;
            }

            set
            {
                // Home, Single and Multi set this true and Channel sets it false.
                // OnIngestManagerRegisterServerInfoCompleted requests a connection for a newly
                // registered server only while it is true.
                if (value != this.isHomeLayoutVisible)
                {
                    this.isHomeLayoutVisible = value;
                    NotifyPropertyChanged("IsHomeLayoutVisible");
                }
            }
        }

        /// <summary>
        /// isChannelLayoutVisibleプロパティのGetter/Setter.
        /// </summary>
        public bool IsChannelLayoutVisible
        {
            get
            {
                return this.isChannelLayoutVisible;
            }

            set
            {
                // After each layout change it is the opposite of IsHomeLayoutVisible.
                // UpdatePortSettingAction opens no dialog while it is true.
                if (value != this.isChannelLayoutVisible)
                {
                    this.isChannelLayoutVisible = value;
                    NotifyPropertyChanged("IsChannelLayoutVisible");
                }
            }
        }

        /// <summary>
        /// クローズ確認メッセージプロパティのGetter.
        /// </summary>
        public Messenger CloseConfirmMessenger
        {
            get
            {
                // The messenger is created on first read and the same instance is returned
                // afterwards, so the view and this class exchange messages through one object. The
                // other three messenger properties are built the same way.
                return this.closeConfirmMessenger ?? (this.closeConfirmMessenger = new Messenger());
            }
        }

        /// <summary>
        /// PortTransfer強制終了を通知するメッセージプロパティのGetter.
        /// </summary>
        public Messenger ForceCloseMessenger
        {
            get
            {
                return this.forceCloseMessenger ?? (this.forceCloseMessenger = new Messenger());
            }
        }

        /// <summary>
        /// Close中のダイアログ表示を通知するメッセージプロパティのGetter.
        /// </summary>
        public Messenger ClosingDialogMessenger
        {
            get
            {
                return this.closingDialogMessenger ?? (this.closingDialogMessenger = new Messenger());
            }
        }

        /// <summary>
        /// CloseConfirmMessengerを待つフラグ.
        /// </summary>
        public bool IsOpenCloseConfirmDialog { get; private set; }

        /// <summary>
        /// MWA接続中フラグプロパティのGetter/Setter.
        /// </summary>
        public bool MwaConnecting
        {
            get
            {
                return this.mwaConnecting;
            }

            // Only InitializeAsync changes it. It becomes true before the first job-deletion
            // attempt and false when a deletion succeeds; while attempts keep failing it stays
            // true, even after the error message has been raised.
            private set
            {
                if (value != this.mwaConnecting)
                {
                    this.mwaConnecting = value;
                    this.NotifyPropertyChanged("MwaConnecting");
                }
            }
        }

        /// <summary>
        /// MWA接続中にエラーダイアログを表示させるメッセージプロパティのGetter.
        /// </summary>
        public Messenger MwaErrorMessanger
        {
            get
            {
                return this.mwaErrorMessanger ?? (this.mwaErrorMessanger = new Messenger());
            }
        }

        /// <summary>
        /// IngestManagerプロパティのGetter.
        /// </summary>
        public IngestManager IngestManager
        {
            get
            {
                return this.ingestManager;
            }
        }

        /// <summary>
        /// 単独制御モードかを表すフラグプロパティのGetter/Setter.
        /// </summary>
        public bool IsSingleServerControlMode
        {
            get
            {
                return this.isSingleServerControlMode;
            }

            // Unlike the layout flags, this setter raises the notification on every assignment,
            // even when the value is unchanged. The Single and Multi layouts always set it and
            // IsMultiServerControlMode to opposite values; UpdatePortSettingAction requires it to
            // be true.
            set
            {
                this.isSingleServerControlMode = value;
                RaisePropertyChanged(() => this.IsSingleServerControlMode);
            }
        }

        /// <summary>
        /// 複数制御モードかを表すフラグプロパティのGetter/Setter.
        /// </summary>
        public bool IsMultiServerControlMode
        {
            get
            {
                return this.isMultiServerControlMode;
            }

            set
            {
                this.isMultiServerControlMode = value;
                RaisePropertyChanged(() => this.IsMultiServerControlMode);
            }
        }

        /// <summary>
        /// ForceCloseで強制終了プロパティのGetter.
        /// </summary>
        public bool IsForceClose
        {
            // Read-only from outside. It becomes true only in the ForceCloseStarted handler and
            // nothing in this class sets it back to false.
            get
            {
                return this.isForceClose;
            }
        }


        /// <summary>
        /// GlobalMenuPaneVMプロパティのGetter/Setter.
        /// </summary>
        public GlobalMenuPaneViewModel GlobalMenuPaneVM { get; set; }

        public ListPaneViewModel ListPaneVM { get; set; }

        public SettingPaneViewModel SettingPaneVM { get; set; }

        /// <summary>
        /// PortsPaneViewModelProperty.
        /// </summary>
        public PortsPaneViewModel PortsPaneVM { get; set; }

        /// <summary>
        /// PanelPaneViewModelProperty.
        /// </summary>
        public PanelPaneViewModel PanelPaneVM { get; set; }

        #endregion // Properties

        #region Commands

        /// <summary>
        /// Each command property creates its Command on first read and keeps it, so every binding
        /// sees one instance per command.
        /// </summary>
        public Command LoadedCommand
        {
            get
            {
                return this.loadedCommand ?? (this.loadedCommand = new Command(this.LoadedAction));
            }
        }

        public Command ContentRenderedCommand
        {
            get
            {
                return this.contentRenderedCommand ?? (this.contentRenderedCommand = new Command(this.ContentRenderedAction));
            }
        }

        /// <summary>
        /// Besides the view, this command is executed from code by the menu's Exit handler and by
        /// the ForceCloseStarted handler.
        /// </summary>
        public Command WindowCloseCommand
        {
            get
            {
                return this.windowCloseCommand ?? (this.windowCloseCommand = new Command(this.WindowsCloseAction));
            }
        }

        public Command WindowMinimizeCommand
        {
            get
            {
                return this.windowMinimizeCommand ?? (this.windowMinimizeCommand = new Command(this.WindowMinimizeAction));
            }
        }

        /// <summary>
        /// The command's parameter must be a Tuple&lt;string, bool&gt; holding a drive name and a
        /// master flag, as DriveChangedAction expects.
        /// </summary>
        public Command<object> DriveChangeCommand
        {
            get
            {
                return this.driveChangedCommand ?? (this.driveChangedCommand = new Command<object>(this.DriveChangedAction));
            }
        }

        /// <summary>
        /// IngestManagerによるポート設定変更
        /// Command.
        /// </summary>
        public Command UpdatePortSettingCommand
        {
            get
            {
                // Opens the port setting dialog through UpdatePortSettingAction, which checks the
                // current layout and mode first.
                return this.updatePortSettingCommand ?? (this.updatePortSettingCommand = new Command(this.UpdatePortSettingAction));
            }
        }

        #endregion // Commands

        #region Protected Methods

        /// <summary>
        /// Disposeメソッド.
        /// </summary>
        /// <param name="disposing">マネージとアンマネージを意味するbool値.</param>
        protected override void Dispose(bool disposing)
        {
            Logger.WriteDebug("disposing: {0}", disposing);

            // The timer is disposed before the managers and panes that its callback reads.
            if (this.jobStatusTimer != null)
            {
                this.jobStatusTimer.Dispose();
            }

            if (this.ingestManager != null)
            {
                // All eight handlers that this class attached to the IngestManager are detached
                // before the manager itself is disposed. The connection manager is a shared
                // singleton, so below it only loses its four handlers and is not disposed here.
                this.ingestManager.InitlizeCompleted -= this.OnIngestManagerInitlizeCompleted;
                this.ingestManager.RegisterServerInfoCompleted -= this.OnIngestManagerRegisterServerInfoCompleted;
                this.ingestManager.UpdateServerInfoCompleted -= this.OnIngestManagerUpdateServerInfoCompleted;
                this.ingestManager.GetSingleServerInfoCompleted -= this.OnIngestManagerGetSingleServerInfoCompleted;
                this.ingestManager.DeleteServerInfoCompleted -= this.OnIngestManagerDeleteServerInfoCompleted;
                this.ingestManager.RefreshCompleted -= this.OnIngestManagerRefreshCompleted;
                this.ingestManager.AllTransferStatusListChanged -= this.OnIngestManagerAllTransferStatusListChanged;
                this.ingestManager.RegisterTransferJobListCompleted -= this.OnIngestManagerRegisterTransferJobListCompleted;
                this.ingestManager.Dispose();
            }

            if (this.connectionManager != null)
            {
                this.connectionManager.ConnectCompleted -= this.OnServerConnectionManagerConnectCompleted;
                this.connectionManager.DisconnectCompleted -= this.OnServerConnectionManagerDisconnectCompleted;
                this.connectionManager.SelectServerChanged -= this.OnServerConnectionManagerSelectServerChanged;
                this.connectionManager.ApplicationObjectDeleted -= this.OnServerConnectionManagerApplicationObjectDeleted;
            }

            // The five child panes are disposed after the managers are detached, and base.Dispose
            // runs last.
            if (this.GlobalMenuPaneVM != null)
            {
                this.GlobalMenuPaneVM.Dispose();
            }

            if (this.ListPaneVM != null)
            {
                this.ListPaneVM.Dispose();
            }

            if (this.PanelPaneVM != null)
            {
                this.PanelPaneVM.Dispose();
            }

            if (this.PortsPaneVM != null)
            {
                this.PortsPaneVM.Dispose();
            }

            if (this.SettingPaneVM != null)
            {
                this.SettingPaneVM.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion // Protected Methods

        #region Private Methods

        /// <summary>
        /// 2回目に呼び出した時のみ処理を実行.
        /// </summary>
        /// <param name="func">実行する処理</param>
        /// <returns>2回目に呼び出した時に実行されるaction</returns>
        private static Action DoItOnSecondCall(Action func)
        {
            // count lives in the closure, so every action returned by this method has its own
            // counter. Calls 1 and 3 or later do nothing; only call 2 invokes func. For
            // selectFirstServerAction this means only the second ContentRendered call selects a
            // server.
            int count = 0;
            return () =>
            {
                count = count + 1;

                // 2回目に呼ばれたら実行する.
                if (count == 2)
                {
                    func.Invoke();
                }
            };
        }

        /// <summary>
        /// IngestManager生成.
        /// </summary>
        private void InitializeIngestManager()
        {
            this.ingestManager = new IngestManager();
            // ByteBufferSize and WaitTime come from the TestByteBufferSize and TestWaitTime
            // settings. Only the five server-info events are attached here; the constructor
            // attaches the other three after the connection manager has been initialized.
            this.ingestManager.ByteBufferSize = Properties.Settings.Default.TestByteBufferSize;
            this.ingestManager.WaitTime = Properties.Settings.Default.TestWaitTime;
            this.ingestManager.InitlizeCompleted += this.OnIngestManagerInitlizeCompleted;
            this.ingestManager.RegisterServerInfoCompleted += this.OnIngestManagerRegisterServerInfoCompleted;
            this.ingestManager.UpdateServerInfoCompleted += this.OnIngestManagerUpdateServerInfoCompleted;
            this.ingestManager.GetSingleServerInfoCompleted += this.OnIngestManagerGetSingleServerInfoCompleted;
            this.ingestManager.DeleteServerInfoCompleted += this.OnIngestManagerDeleteServerInfoCompleted;
        }

        /// <summary>
        /// GlobalMenuPaneの生成
        /// </summary>
        private void InitializeGlobalMenuControl()
        {
            this.GlobalMenuPaneVM = new GlobalMenuPaneViewModel();
            // Every layout except Channel calls ConnectAddedServer. Home keeps the current single
            // or multi mode and leaves both polling flags as they are, Single turns URM media
            // polling on, Multi and Channel turn it off, and Channel rebuilds the setting pane's
            // server collection. Example: going from Multi to Home leaves IsMultiServerControlMode
            // true and URM polling off. Any other layout value changes nothing.
            this.GlobalMenuPaneVM.LayoutChanged += ((sender, e) =>
            {
                // モードによって画面レイアウトが変わった時、対応するビュー制御.
                switch (e.Layout)
                {
                    case LayoutType.Home:
                        this.IsHomeLayoutVisible = true;
                        this.IsChannelLayoutVisible = false;
                        this.connectionManager.ConnectAddedServer();
                        break;
                    case LayoutType.Single:
                        this.IsHomeLayoutVisible = true;
                        this.IsSingleServerControlMode = true;
                        this.IsMultiServerControlMode = false;
                        this.IsChannelLayoutVisible = false;
                        this.connectionManager.ConnectAddedServer();

                        this.ListPaneVM.UrmMediaListPaneVM2.UrmMediaTreeViewControlVM.IsPollingActive = true;
                        this.ListPaneVM.UrmMediaListPaneVM2.UrmMediaListControlVM.IsPollingActive = true;
                        break;
                    case LayoutType.Multi:
                        this.IsHomeLayoutVisible = true;
                        this.IsSingleServerControlMode = false;
                        this.IsMultiServerControlMode = true;
                        this.IsChannelLayoutVisible = false;
                        this.connectionManager.ConnectAddedServer();

                        this.ListPaneVM.UrmMediaListPaneVM2.UrmMediaTreeViewControlVM.IsPollingActive = false;
                        this.ListPaneVM.UrmMediaListPaneVM2.UrmMediaListControlVM.IsPollingActive = false;
                        break;
                    case LayoutType.Channel:
                        this.IsHomeLayoutVisible = false;
                        this.IsChannelLayoutVisible = true;
                        this.SettingPaneVM.InitializeServerCollection();

                        this.ListPaneVM.UrmMediaListPaneVM2.UrmMediaTreeViewControlVM.IsPollingActive = false;
                        this.ListPaneVM.UrmMediaListPaneVM2.UrmMediaListControlVM.IsPollingActive = false;
                        break;
                    default:
                        break;
                }
            });

            //Exit選択時: WindowCloseCommandを実行.
            this.GlobalMenuPaneVM.ExitSelected += ((sender, e) =>
            {
                // Exit runs the same command as the window's own close, so both take the same
                // closing path.
                this.WindowCloseCommand.Execute();
            });
        }

        /// <summary>
        /// IngestManager初期化完了の通知イベントハンドラを処理.
        /// </summary>
        /// <param name="sender">IngestManager</param>
        /// <param name="e">IngestManager初期化結果</param>
        private void OnIngestManagerInitlizeCompleted(object sender, ServerInfoListEventArgs e)
        {
            Logger.WriteInfo("Event InitlizeCompleted.");

            // A null argument or a null server list is ignored. For each server the tree item is
            // built, its id is registered, a connection is requested, and the item is appended
            // under the root node, all inside the UI-thread action.
            if (e == null || e.ServerInfoList == null)
            {
                return;
            }

            e.ServerInfoList.ForEach((o) =>
            {
                ExecuteUIThreadAction(() =>
                {
                    // サーバリストを更新する.
                    ServerTreeViewItemViewModel item = new ServerTreeViewItemViewModel(o, this.ingestManager);
                    this.connectionManager.AddServerId(o.ServerId);
                    this.connectionManager.RequestConnect(o.ServerId);
                    this.ListPaneVM.ServerListPaneVM.ServerTreeViewControlVM.Collection[0].Children.Add(item);
                });

                // AddServerListControlVM and the list-mode choice run outside the UI action. The
                // choice is taken from connectionManager.CurrentServerModel, the current server's
                // model, not from o, and it is repeated once for every server in the list.
                this.ListPaneVM.ServerListPaneVM.AddServerListControlVM(o.ServerId);

                //モデルタイプから一覧のデフォルトモードを切り替える.
                if (ServerModelUtil.IsUrm(this.connectionManager.CurrentServerModel))
                {
                    this.ListPaneVM.IsUrmSeriesSelected = true;
                    this.ListPaneVM.IsPWS4000SeriesSelected = false;
                }
                else
                {
                    this.ListPaneVM.IsUrmSeriesSelected = false;
                    this.ListPaneVM.IsPWS4000SeriesSelected = true;
                }
            });
        }

        /// <summary>
        /// RegisterServerInfo要求完了の通知イベントハンドラを処理.
        /// </summary>
        /// <param name="sender">IngestManager</param>
        /// <param name="e">サーバ情報</param>
        private void OnIngestManagerRegisterServerInfoCompleted(object sender, Ingest.MWA.ServerInfoEventArgs e)
        {
            // A null argument or null server info is ignored.
            if (e == null || e.TargetServerInfo == null)
            {
                return;
            }

            // サーバリストを更新する.
            ServerTreeViewItemViewModel treeItem = new ServerTreeViewItemViewModel(e.TargetServerInfo, this.ingestManager);
            // The id is registered at once, but a connection is requested only while the split
            // home layout is shown; in the Channel layout no connection is requested here.
            this.connectionManager.AddServerId(e.TargetServerInfo.ServerId);

            //画面分割画面時は接続処理を呼び出します
            if(this.IsHomeLayoutVisible)
            {
                this.connectionManager.RequestConnect(e.TargetServerInfo.ServerId);
            }            

            // The tree node and the list control view model of the new server are added together
            // on the UI thread, while the tree item itself was built on the calling thread.
            ExecuteUIThreadAction(() =>
            {
                this.ListPaneVM.ServerListPaneVM.ServerTreeViewControlVM.Collection[0].Children.Add(treeItem);
                this.ListPaneVM.ServerListPaneVM.AddServerListControlVM(e.TargetServerInfo.ServerId);
            });
        }

        /// <summary>
        /// UpdateServerInfo要求完了の通知イベントハンドラを処理.
        /// </summary>
        /// <param name="sender">IngestManager</param>
        /// <param name="e">サーバ情報</param>
        private void OnIngestManagerUpdateServerInfoCompleted(object sender, Ingest.MWA.ServerInfoEventArgs e)
        {
            if (e == null || e.TargetServerInfo == null)
            {
                return;
            }

            // Servers that are not in the tree are ignored. Header, name and IP are refreshed from
            // the new info; the header is built by Utils.ToHeaderString from the name and the
            // control host. If this tree item is the selected one, the panel is selected again so
            // it shows the new header.
            ServerTreeViewItemViewModel treeItem = this.ListPaneVM.ServerListPaneVM.ServerTreeViewControlVM.Collection[0].Children.FirstOrDefault(x => x.ServerId == e.TargetServerInfo.ServerId);
            if (treeItem != null)
            {
                ExecuteUIThreadAction(() =>
                {
                    treeItem.Header = Utils.ToHeaderString(e.TargetServerInfo.GetName(), e.TargetServerInfo.ControlConnectionInfo.Host);
                    treeItem.ServerName = e.TargetServerInfo.GetName();
                    treeItem.IpAddress = e.TargetServerInfo.ControlConnectionInfo.Host;
                    if (treeItem.IsSelected)
                    {
                        this.PanelPaneVM.Select(treeItem.ServerId, Utils.ToHeaderString(treeItem.ServerName, treeItem.IpAddress));
                    }
                });
            }
        }

        /// <summary>
        /// GetSingleServerInfo要求完了の通知イベントハンドラを処理.
        /// </summary>
        /// <param name="sender">IngestManager</param>
        /// <param name="e">サーバ情報</param>
        private void OnIngestManagerGetSingleServerInfoCompleted(object sender, Ingest.MWA.ServerInfoEventArgs e)
        {
            if (e == null || e.TargetServerInfo == null)
            {
                return;
            }

            // Applies the same refresh as the update handler, for the result of a single
            // server-info fetch.
            ServerTreeViewItemViewModel treeItem = this.ListPaneVM.ServerListPaneVM.ServerTreeViewControlVM.Collection[0].Children.FirstOrDefault(x => x.ServerId == e.TargetServerInfo.ServerId);
            if (treeItem != null)
            {

                ExecuteUIThreadAction(() =>
                {
                    treeItem.Header = Utils.ToHeaderString(e.TargetServerInfo.GetName(), e.TargetServerInfo.ControlConnectionInfo.Host);
                    treeItem.ServerName = e.TargetServerInfo.GetName();
                    treeItem.IpAddress = e.TargetServerInfo.ControlConnectionInfo.Host;
                    if (treeItem.IsSelected)
                    {
                        this.PanelPaneVM.Select(treeItem.ServerId, Utils.ToHeaderString(treeItem.ServerName, treeItem.IpAddress));
                    }
                });
            }
        }

        /// <summary>
        /// DeleteServerInfo要求完了の通知イベントハンドラを処理.
        /// </summary>
        /// <param name="sender">IngestManager</param>
        /// <param name="e">サーバ情報</param>
        private void OnIngestManagerDeleteServerInfoCompleted(object sender, Ingest.MWA.ServerInfoEventArgs e)
        {
            if (e == null || e.TargetServerInfo == null)
            {
                return;
            }

            // Servers that are not in the tree are ignored, so for such an id neither the list
            // view model nor the connection manager's id is removed.
            ServerTreeViewItemViewModel treeItem = this.ListPaneVM.ServerListPaneVM.ServerTreeViewControlVM.Collection[0].Children.FirstOrDefault(x => x.ServerId == e.TargetServerInfo.ServerId);
            if (treeItem != null)
            {
                ExecuteUIThreadAction(() =>
                {
                    // The node is removed from the tree; if the deleted server is the current
                    // server, the panel is selected with an empty header.
                    this.ListPaneVM.ServerListPaneVM.ServerTreeViewControlVM.Collection[0].Children.Remove(treeItem);
                    if (this.IsSelectedServer(treeItem.ServerId))
                    {
                        this.PanelPaneVM.Select(treeItem.ServerId, string.Empty);
                    }
                });

                // The list control view model and the connection manager's id are removed outside
                // the UI action.
                this.ListPaneVM.ServerListPaneVM.DeleteServerListControlVM(e.TargetServerInfo.ServerId);
                this.connectionManager.RemoveServerId(treeItem.ServerId);
            }
        }

        /// <summary>
        /// 指定したサーバが現在選択しているサーバか判定します.
        /// </summary>
        /// <param name="serverId">サーバID</param>
        /// <returns>選択したサーバと一致している場合<c>true</c> それ以外は<c>false</c></returns>
        private bool IsSelectedServer(int serverId)
        {
            // Compares with connectionManager.CurrentServerID, not with the tree item's IsSelected
            // flag, which the update and get handlers use instead.
            return this.connectionManager.CurrentServerID == serverId;
        }

        /// <summary>
        /// サーバ接続クラスで接続処理完了イベント処理.
        /// </summary>
        /// <param name="sender">サーバ接続クラス</param>
        /// <param name="e">ServerRequestEventArgs</param>
        private void OnServerConnectionManagerConnectCompleted(object sender, ServerRequestEventArgs e)
        {
            Logger.WriteInfo("Event ConnectCompleted.");

            int serverId = e.ServerId;
            // Servers that are not in the tree are ignored.
            ServerTreeViewItemViewModel item = this.ListPaneVM.ServerListPaneVM.ServerTreeViewControlVM.Collection[0].Children.FirstOrDefault(x => x.ServerId == serverId);
            if (item != null)
            {
                // 選択表示しているサーバは先に表示する.
                if (this.IsSelectedServer(serverId))
                {
                    // The current server's panel and list are switched at once.
                    // InitializeViewModelForServerConnect then repeats the list switch on the UI
                    // thread and reloads panels and ports; servers that are not current get only
                    // that second step.
                    this.PanelPaneVM.Select(item.ServerId, Utils.ToHeaderString(item.ServerName, item.IpAddress));
                    this.ListPaneVM.ServerListPaneVM.SwitchServerListControlVM(serverId);
                }

                this.InitializeViewModelForServerConnect(serverId);
            }
        }

        /// <summary>
        /// サーバ接続クラスで切断処理完了イベント処理.
        /// </summary>
        /// <param name="sender">サーバ接続クラス</param>
        /// <param name="e">ServerRequestEventArgs</param>
        private void OnServerConnectionManagerDisconnectCompleted(object sender, ServerRequestEventArgs e)
        {
            // Servers that are not in the tree are ignored. Inside the UI action the order
            // matters: the list is cleared, then rebuilt through the connect routine, which
            // switches the list back to this id when it is the current server. The switch to
            // UndefinedServerId has to come after that call, or the disconnected current server
            // would stay shown in the list.
            ServerTreeViewItemViewModel item = this.ListPaneVM.ServerListPaneVM.ServerTreeViewControlVM.Collection[0].Children.FirstOrDefault(x => x.ServerId == e.ServerId);
            if (item != null)
            {
                int serverId = item.ServerId;
                ExecuteUIThreadAction(() =>
                {
                    this.ListPaneVM.ServerListPaneVM.ClearServerListControlVM(serverId);

                    this.InitializeViewModelForServerConnect(serverId);

                    if (this.IsSelectedServer(serverId))
                    {
                        this.ListPaneVM.ServerListPaneVM.SwitchServerListControlVM(Ingest.Data.ServerInfo.UndefinedServerId);
                    }
                });
            }
        }

        /// <summary>
        /// IngestManagerで更新処理完了イベント処理.
        /// </summary>
        /// <param name="sender">IngestManager</param>
        /// <param name="e">ServerInfoEventArgs</param>
        private void OnIngestManagerRefreshCompleted(object sender, Ingest.Device.ServerInfoEventArgs e)
        {
            int serverId = e.ServerId;
            // Works like the connect handler but finishes with
            // InitializeViewModelForServerRefresh, which also asks the ports pane to fetch its
            // transfers again. Servers that are not in the tree are ignored.
            ServerTreeViewItemViewModel item = this.ListPaneVM.ServerListPaneVM.ServerTreeViewControlVM.Collection[0].Children.FirstOrDefault(x => x.ServerId == serverId);
            if (item != null)
            {
                if (this.IsSelectedServer(serverId))
                {
                    this.PanelPaneVM.Select(item.ServerId, Utils.ToHeaderString(item.ServerName, item.IpAddress));
                    this.ListPaneVM.ServerListPaneVM.SwitchServerListControlVM(serverId);
                }

                this.InitializeViewModelForServerRefresh(serverId);
            }
        }

        /// <summary>
        /// サーバ接続クラスでサーバ切り替え完了イベント処理.
        /// </summary>
        /// <param name="sender">サーバ接続クラス</param>
        /// <param name="e">ServerChangedEventArgs</param>
        private void OnServerConnectionManagerSelectServerChanged(object sender, ServerChangedEventArgs e)
        {
            Logger.WriteInfo("SelectServerChanged ServerId={0} (before={1})", e.ServerId, e.BeforeServerId);

            // A notification whose previous and new ids are equal is ignored.
            // selectFirstServerAction passes UndefinedServerId as the previous id to get past this
            // guard.
            if (e.BeforeServerId == e.ServerId)
            {
                return;
            }

            ServerTreeViewItemViewModel item = this.ListPaneVM.ServerListPaneVM.ServerTreeViewControlVM.Collection[0].Children.FirstOrDefault(x => x.ServerId == e.ServerId);
            if (item != null)
            {
                // For a server found in the tree the panel and list switch to it, and the list
                // mode follows that server's own model through GetServerModel, unlike the
                // initialize handler, which reads CurrentServerModel.
                this.PanelPaneVM.Select(item.ServerId, Utils.ToHeaderString(item.ServerName, item.IpAddress));
                this.ListPaneVM.ServerListPaneVM.SwitchServerListControlVM(item.ServerId);

                //モデルタイプから一覧のデフォルトモードを切り替える.
                if (ServerModelUtil.IsUrm(this.connectionManager.GetServerModel(item.ServerId)))
                {
                    this.ListPaneVM.IsUrmSeriesSelected = true;
                    this.ListPaneVM.IsPWS4000SeriesSelected = false;
                }
                else
                {
                    this.ListPaneVM.IsUrmSeriesSelected = false;
                    this.ListPaneVM.IsPWS4000SeriesSelected = true;
                }
            }
            else
            {
                // An id that is not in the tree does nothing unless it is UndefinedServerId. In
                // that case the list falls back to the PWS4000 mode, and the panel and list switch
                // to the root node Collection[0], with an empty panel header.
                if (e.ServerId == Ingest.Data.ServerInfo.UndefinedServerId)
                {
                    this.ListPaneVM.IsUrmSeriesSelected = false;
                    this.ListPaneVM.IsPWS4000SeriesSelected = true;

                    item = this.ListPaneVM.ServerListPaneVM.ServerTreeViewControlVM.Collection[0];
                    this.PanelPaneVM.Select(item.ServerId, string.Empty);
                    this.ListPaneVM.ServerListPaneVM.SwitchServerListControlVM(item.ServerId);
                }
            }
        }

        /// <summary>
        /// サーバ接続クラスでアプリケーションオブジェクト削除イベント処理.
        /// </summary>
        /// <param name="sender">サーバ接続クラス</param>
        /// <param name="e">EventArgs</param>
        private void OnServerConnectionManagerApplicationObjectDeleted(object sender, EventArgs e)
        {
            Logger.WriteInfo("ApplicationVM Deleted");

            // Tears down much like Dispose, with these differences: the IngestManager is not
            // disposed, the handler for ApplicationObjectDeleted itself stays attached, and
            // base.Dispose is not called.
            if (this.jobStatusTimer != null)
            {
                this.jobStatusTimer.Dispose();
            }

            if (this.ingestManager != null)
            {
                this.ingestManager.InitlizeCompleted -= this.OnIngestManagerInitlizeCompleted;
                this.ingestManager.RegisterServerInfoCompleted -= this.OnIngestManagerRegisterServerInfoCompleted;
                this.ingestManager.UpdateServerInfoCompleted -= this.OnIngestManagerUpdateServerInfoCompleted;
                this.ingestManager.GetSingleServerInfoCompleted -= this.OnIngestManagerGetSingleServerInfoCompleted;
                this.ingestManager.DeleteServerInfoCompleted -= this.OnIngestManagerDeleteServerInfoCompleted;
                this.ingestManager.RefreshCompleted -= this.OnIngestManagerRefreshCompleted;
                this.ingestManager.AllTransferStatusListChanged -= this.OnIngestManagerAllTransferStatusListChanged;
                this.ingestManager.RegisterTransferJobListCompleted -= this.OnIngestManagerRegisterTransferJobListCompleted;
           }

            if (this.connectionManager != null)
            {
                this.connectionManager.ConnectCompleted -= this.OnServerConnectionManagerConnectCompleted;
                this.connectionManager.DisconnectCompleted -= this.OnServerConnectionManagerDisconnectCompleted;
                this.connectionManager.SelectServerChanged -= this.OnServerConnectionManagerSelectServerChanged;
            }

            if (this.GlobalMenuPaneVM != null)
            {
                this.GlobalMenuPaneVM.Dispose();
            }

            if (this.ListPaneVM != null)
            {
                this.ListPaneVM.Dispose();
            }

            if (this.PanelPaneVM != null)
            {
                this.PanelPaneVM.Dispose();
            }

            if (this.PortsPaneVM != null)
            {
                this.PortsPaneVM.Dispose();
            }

            if (this.SettingPaneVM != null)
            {
                this.SettingPaneVM.Dispose();
            }
        }

        /// <summary>
        /// Windowがロードされたときの処理.
        /// </summary>
        private async void LoadedAction()
        {
            Logger.WriteInfo("MainWindowVM Loaded enter.");

            // InitializeAsync is async void, so the delegate returns as soon as InitializeAsync
            // first yields, after it has set MwaConnecting, slept and started the first deletion
            // request. This await covers only that part; the retry loop keeps running afterwards
            // and is not observed here.
            await Task.Run(() =>
            {
                //UI(View)の初期化が終了するのを待たずに接続処理を開始
                this.InitializeAsync();
            });

        }

        /// <summary>
        /// Windowのレンダリング後に実行する処理.
        /// </summary>
        private void ContentRenderedAction()
        {
            //2回目に呼ばれたときにServerTreeの先頭のサーバを選択する.
            Logger.WriteDebug();
            // Goes through the DoItOnSecondCall wrapper, so the first call is ignored and only the
            // second one selects the first server.
            this.selectFirstServerAction();

        }

        /// <summary>
        /// ウィンドウをクローズします.
        /// </summary>
        private void WindowsCloseAction()
        {
            Logger.WriteDebug();
            // Shared by the close command, the menu's Exit, the force close and the MWA error
            // callback; each of them closes Application.Current.MainWindow.
            Application.Current.MainWindow.Close();
        }

        /// <summary>
        /// ウィンドウを最小化します.
        /// </summary>
        private void WindowMinimizeAction()
        {
            Application.Current.MainWindow.WindowState = System.Windows.WindowState.Minimized;
        }

        /// <summary>
        /// ドライブ切替に対応.
        /// </summary>
        /// <param name="param">ドライブ名とマスタかどうかのTuple</param>
        private void DriveChangedAction(object param)
        {
            // param has to be a Tuple<string, bool>. Any other type makes value null and the next
            // line throws. The drive name and master flag go to the panel and ports blink updates,
            // and then the media tree reloads its drives.
            Tuple<string, bool> value = param as Tuple<string, bool>;
            string driveName = value.Item1;
            bool isMaster = value.Item2;

            // REC/PB/ PORTs
            this.PanelPaneVM.UpdateBlink(driveName, isMaster);
            this.PortsPaneVM.UpdateBlink(driveName, isMaster);

            // メディアツリーのドライブを更新.
            this.ListPaneVM.MediaListPaneVM.MediaTreeViewControlVM.DriveRefresh();
        }

        /// <summary>
        /// プログラム起動時にMWA接続用.
        /// </summary>
        private async void InitializeAsync()
        {
            Logger.WriteDebug();
            Logger.WriteInfo("Try to connect MWA.");
            // index counts attempts from 0, so retry = 9 raises the error after the tenth failed
            // attempt. Worked out: a 0.5 s wait before the first attempt and 5 s before each of
            // the nine later ones add up to about 45.5 s of sleeping, plus the time of the calls,
            // before the message appears.
            int retry = 9;
            bool isExec = true;
            int index = 0;
            bool isComplated = false;

            // ぐるぐる表示準備
            this.MwaConnecting = true;

            // The code has been running on a thread-pool thread since Task.Run, so this sleep and
            // the ones in the loop do not block the UI thread.
            Thread.Sleep(500);

            // 昔のジョブを削除する
            while (!isComplated)
            {
                // isExec is true only for the first pass, so only the retries wait 5000 ms.
                if (!isExec)
                {
                    Thread.Sleep(5000);
                }

                Logger.WriteInfo("Begin Delete All TransfetJob");
                // The continuation after this await has no UI context, which is why raising
                // ConnectStopped and showing the error message are explicitly sent through
                // Application.Current.Dispatcher.Invoke.
                isComplated = await this.ingestManager.DeleteAllTransferJobAsync();
                Logger.WriteInfo("End Delete All TransfetJo");

                // Success ends the loop: the busy flag is cleared and ConnectStopped is raised on
                // the UI thread.
                if (isComplated)
                {
                    this.MwaConnecting = false;
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        this.OnConnectStopped();
                    });
                }
                else
                {
                    // The error is raised only when index equals retry, so it is shown once. The
                    // loop does not stop there: it keeps retrying every 5 s until a deletion
                    // succeeds. IsOpenCloseConfirmDialog is cleared before the messenger is
                    // raised, and the messenger's callback closes the window.
                    if (index == retry)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            this.OnConnectStopped();
                            this.IsOpenCloseConfirmDialog = false;
                            this.MwaErrorMessanger.Raise(new Message(XmlResources.GetXmlResources().ConnectMWAErrorMessage), m => this.WindowsCloseAction());
                        });
                    }
                }

                index++;
                isExec = false;
            }

            // Reached only after a deletion has succeeded, so Initialize, called with the Interval
            // setting, never runs while the old jobs are still there.
            this.ingestManager.Initialize(Properties.Settings.Default.Interval);
        }

        /// <summary>
        /// サーバ接続停止の通知イベントを通知.
        /// </summary>
        private void OnConnectStopped()
        {
            Logger.WriteDebug();

            // The handler is copied into a local first, so an unsubscribe between the null check
            // and the call cannot leave a null delegate to invoke.
            EventHandler eventHandler = this.ConnectStopped;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 指定したサーバを選択しているかどうかで、接続時処理を分ける.
        /// </summary>
        /// <param name="serverID">サーバID</param>
        private void InitializeViewModelForServerConnect(int serverID)
        {
            // The whole body runs through ExecuteUIThreadAction. For the current server the list
            // switches, the panel reloads and is shown, and the list mode comes from an explicit
            // model switch: HDCU3500, HDCU5500 and HDCU5000 select URM, every other model selects
            // PWS4000. Other servers only get their list rebuilt and the panel reloaded without
            // Show. The ports pane reloads in both cases.
            ExecuteUIThreadAction(() =>
            {
                if (IsSelectedServer(serverID))
                {
                    //ファイルリスト
                    this.ListPaneVM.ServerListPaneVM.SwitchServerListControlVM(serverID);

                    //接続操作パネル
                    this.PanelPaneVM.Reload(serverID);
                    this.PanelPaneVM.Show(serverID);

                    //モデルタイプから一覧のデフォルトモードを切り替える.
                    switch (connectionManager.CurrentServerModel)
                    {
                        case ServerModel.HDCU3500:
                        case ServerModel.HDCU5500:
                        case ServerModel.HDCU5000:
                            this.ListPaneVM.IsUrmSeriesSelected = true;
                            this.ListPaneVM.IsPWS4000SeriesSelected = false;
                            break;
                        default:
                            this.ListPaneVM.IsUrmSeriesSelected = false;
                            this.ListPaneVM.IsPWS4000SeriesSelected = true;
                            break;
                    }
                }
                else
                {
                    this.ListPaneVM.ServerListPaneVM.InitializeServerListControlVM(serverID);
                    this.PanelPaneVM.Reload(serverID);
                }

                //ポート情報
                this.PortsPaneVM.Reload(serverID);
            });
        }

        /// <summary>
        /// 指定したサーバを選択しているかどうかで、リフレッシュ時の処理を分ける.
        /// </summary>
        /// <param name="serverID">サーバID</param>
        private void InitializeViewModelForServerRefresh(int serverID)
        {
            // For the current server the panel uses RefreshedReload and Show, and the list mode is
            // always set to URM whatever the server model. Other servers get their list rebuilt
            // and a RefreshedReload. In both cases the ports pane reloads and then
            // TransferAfterRefresh fetches that server's transfers again.
            ExecuteUIThreadAction(() =>
            {
                if (IsSelectedServer(serverID))
                {
                    // 操作パネル
                    this.PanelPaneVM.RefreshedReload(serverID);
                    this.PanelPaneVM.Show(serverID);

                    //一覧のデフォルトモードをURMに切り替える.
                    this.ListPaneVM.IsUrmSeriesSelected = true;
                    this.ListPaneVM.IsPWS4000SeriesSelected = false;
                }
                else
                {
                    // リスト一覧
                    this.ListPaneVM.ServerListPaneVM.InitializeServerListControlVM(serverID);
                    this.PanelPaneVM.RefreshedReload(serverID);
                }
                // ポート情報
                this.PortsPaneVM.Reload(serverID);

                //サーバ情報更新後は、リスト再取得する
                this.PortsPaneVM.TransferAfterRefresh(serverID);
            });
        }

        /// <summary>
        /// IngestManagerによるポート設定変更
        /// </summary>
        private void UpdatePortSettingAction()
        {
            // 単数サーバモードでのみ、ポート設定を変更する.
            int serverId = this.connectionManager.CurrentServerID;
            // The dialog opens only in single-server mode, with a defined current server, and
            // outside the Channel layout. Example: with a server selected in the Multi layout this
            // returns without opening anything.
            if (serverId == Ingest.Data.ServerInfo.UndefinedServerId || !this.IsSingleServerControlMode || this.IsChannelLayoutVisible)
            {
                return;
            }

            // Nothing opens unless ServerCollection is non-empty and holds an entry whose
            // ServerInfo.ServerId equals the current id.
            if (this.SettingPaneVM.ServerCollection != null && this.SettingPaneVM.ServerCollection.Count > 0)
            {
                SettingServerInfoViewModel setting = this.SettingPaneVM.ServerCollection.Where(x => x.ServerInfo.ServerId == serverId).FirstOrDefault();
                Ingest.Data.ServerInfo serverInfo = setting != null ? setting.ServerInfo : null;
                if (serverInfo == null || this.SettingPaneVM.ServerCollection == null)
                {
                    return;
                }

                // The three HDCU models get UpdatePortsSettingCommand; every other model gets
                // UpdatePortSettingCommand.
                if (serverInfo.ServerModel == ServerModel.HDCU3500 || serverInfo.ServerModel == ServerModel.HDCU5000 || serverInfo.ServerModel == ServerModel.HDCU5500)
                {
                    SettingPortDialogAction.OpenPortModalDialog(this.SettingPaneVM.UpdatePortsSettingCommand, serverInfo, this.SettingPaneVM.ServerCollection);
                }
                else
                {
                    SettingPortDialogAction.OpenPortModalDialog(this.SettingPaneVM.UpdatePortSettingCommand, serverInfo, this.SettingPaneVM.ServerCollection);
                }
            }
        }

        /// <summary>
        /// ステータス取得処理実行関数
        /// </summary>
        private void OnTimerCallbackGetStatus()
        {
            Logger.WriteInfo("MainWindowViewModel OnTimerCallbackGetStatus!");

            //取得処理中はタイマーを停止
            if (this.jobStatusTimer != null)
            {
                // The timer is paused before the file snapshot is taken and the request is sent.
                this.jobStatusTimer.Pause();
            }

            // Maps each server id to the names of the files its list shows. A null
            // FileInfoCollection still adds an empty list, so every listed server gets a key.
            // ToList copies the collection before it is read, and Dictionary.Add throws if a key
            // appears twice. The status request below is not awaited, so this callback returns as
            // soon as the request is issued.
            Dictionary<int, List<string>> serverFileCollections = new Dictionary<int, List<string>>();
            this.ListPaneVM.ServerListPaneVM.ServerListControlVMList.Foreach(vm =>
            {
                if (vm.Value.FileInfoCollection != null)
                {
                    List<string> fileList = new List<string>();
                    new List<FileInfoViewModel>(vm.Value.FileInfoCollection.ToList()).Foreach(x =>
                    {
                        fileList.Add(x.Name);
                    });
                    serverFileCollections.Add(vm.Key, fileList);
                }
                else
                {
                    serverFileCollections.Add(vm.Key, new List<string>());
                }
            });

            // 取得済サーバリストのステータスを取得.
            this.ingestManager.GetTransferStatusListAsync(ServerConnectionManager.GetInstance().ConnectedServerIdList, RequestTransIconVal, serverFileCollections);
        }

        /// <summary>
        /// 全JobのTransferStatusList取得完了イベントハンドラ
        /// </summary>
        private void OnIngestManagerAllTransferStatusListChanged(object sender, EventArgs e)
        {
            // Acts only when the timer exists and its Status reports Running: RunDelay is called
            // and the immediate-fetch flag is cleared under the lock that the registration handler
            // also takes.
            if (this.jobStatusTimer != null && this.jobStatusTimer.Status == PollingTimerStatus.Running)
            {
                this.jobStatusTimer.RunDelay();

                //即時取得完了.
                lock (this.isGetStatusImmediatelyLock)
                {
                    this.isGetStatusImmediately = false;
                }
            }
        }

        /// <summary>
        /// RegisterTransferJobListCompleted完了イベントハンドラ
        /// </summary>
        private void OnIngestManagerRegisterTransferJobListCompleted(object sender, RegisterTransferJobListCompletedEventArgs e)
        {
            // A null argument is ignored. Under the lock, the first registration since the flag
            // was last cleared sets the flag and calls Run on the timer; further registrations
            // while the flag is set do nothing until the status-list handler clears it again.
            if (e != null)
            {
                lock (this.isGetStatusImmediatelyLock)
                {
                    //初回登録時.
                    if (!this.isGetStatusImmediately)
                    {
                        this.isGetStatusImmediately = true;

                        //GetStatusサーバへの要求が行われるのはタイマーイベントハンドラ.
                        this.jobStatusTimer.Run();
                    }
                }
            }
        }
        #endregion // Private Methods
    }

}
