/*
 * Drives one recorder port's control panel. REC and STOP clicks raise StartRequest and
 * StopRequest, and the proxy and transfer-path properties rebuild the auto-transfer tooltip.
 * Turning the auto-transfer checkbox on opens a dialog, and the dialog's result comes back through
 * the command actions. IngestManager events update the port's file path and, in simultaneous-play
 * mode, raise a delayed request to open the recorded clip on the next port number. Two locks guard
 * shared state: one for the REC click timestamp and one for the once-per-recording
 * simultaneous-play claim, which StopRecordingCompleted releases.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using Ingest;
using Ingest.Data;
using Ingest.Device;

using Utility;


using RecControl.MVVM;
using RecControl.Models;
using RecControl.Utilitys;
using RecControl.MVVM.Controls;
using RecControl.InternalEventArgs;

using LangResource;
using TransferRequestEventArgs = RecControl.InternalEventArgs.TransferRequestEventArgs;

namespace RecControl.ViewModels
{
    public class RpControlViewModel : PortViewModelBase
    {
        /// <summary>
        /// Guards recButtonClickedTime, which RecAction reads and updates and StopAction resets.
        /// </summary>
        public object RecButtonClickedTimeLock = new object();
        public object FileNameLock = new object();
        /// <summary>
        /// Delay in milliseconds between a simultaneous-play trigger and the SimulPlaybackRequest
        /// it raises.
        /// </summary>
        private const int WaitForOpen = 2000;
        // 残量時間の初期値
        private int remainingTime = -1;
        private bool isRecording;
        private bool isPlayback;
        private bool isOpen;
        private StatusType signal;
        private bool isSelected;
        private bool hasProxy;
        private string mainTransferPath;
        private string mainBackupTransferPath;
        private string subTransferPath;
        private string subBackupTransferPath;
        private bool isTransferToolTipVisible;
        private object transferToolTipContent;
        private bool isTransferCheckBoxChecked;
        private bool isMainTransferBlink;
        private bool isMainBackupTransferBlink;
        private bool isSubTransferBlink;
        private bool isSubBackupTransferBlink;
        private bool isShowDialog;
        private bool isShowDialogMouseUp;
        private Command<object> autoTransferCheckedCommand;
        private Command<object> autoTransferMouseUpCommand;
        private Command dialogOpenCommand;
        private Command<object> openCommand;
        private IngestManager ingestManager;
        private DateTime recButtonClickedTime;
        /// <summary>
        /// Starts empty, so IsLinkToGang is false and PrimaryPort is 0 until a list is assigned.
        /// </summary>
        private List<int> gangPortList = new List<int>();
        private bool isSimulPlayMode;
        /// <summary>
        /// A REC click is accepted only when more than this many milliseconds have passed since the
        /// last accepted click.
        /// </summary>
        private int recDisableTimeSpan = 3000; //Recボタンが無効化される時間
        private ICommand invertLiveStateCommmand;

        private string recordingFileName;

        /// <summary>
        /// Set by TryClaimSimulPlay and cleared by OnStopRecordingCompleted, so at most one
        /// SimulPlaybackRequest is raised between a claim and the next stop.
        /// </summary>
        private bool simulPlayRequested = false;
        private readonly object simulPlayLock = new object();
        #region Constructor
        /// <summary>
        /// Binds the REC and STOP buttons to their actions and subscribes to three IngestManager
        /// events; Dispose removes the same three handlers.
        /// </summary>
        public RpControlViewModel(int number, int serverId, int portId, IngestManager ingestManager)
        {
            IsVisible = false;
            ServerId = serverId;
            PortId = portId;
            Number = number;

            RecButton = new ButtonViewModel(RecAction);
            StopButton = new ButtonViewModel(StopAction);
            TimecodeVM = new TimecodeViewModel(false);

            this.ingestManager = ingestManager;
            this.ingestManager.StartRecordingCompleted += this.OnStartRecordingCompleted;
            this.ingestManager.FilePathChanged += this.OnFilePathChanged;
            this.ingestManager.StopRecordingCompleted += this.OnStopRecordingCompleted;

            ServerInfo serverInfo = new ServerInfo();
        }

        ~RpControlViewModel()
        {
            this.isSimulPlayMode = false;
        }
        #endregion

        #region Event
        public event EventHandler<RecordingRequestEventArgs> StartRequest;
        public event EventHandler<RecordingRequestEventArgs> StopRequest;
        public event EventHandler<TransferRequestEventArgs> TransferRequest;
        public event EventHandler<PortRequestEventArgs> TransferSettingChanged;
        public event EventHandler<ClipOpenAndPlaybackRequestEventArgs> SimulPlaybackRequest;
        public event EventHandler<ErrorNotifyRequestEventArgs> ErrorMessageNotifyRequest;
        public event EventHandler<InnerPropertyChangedEventArgs<bool>> DialogOpenedOrClosed;

        #endregion
        #region Property

        public string Title => string.Format(XmlResources.GetXmlResources().RpPortDisplay);

        //is REC on or not
        public bool IsRecording
        {
            get { return this.isRecording; }
            set
            {
                if (value != isRecording)
                {
                    this.isRecording = value;
                    NotifyPropertyChanged(nameof(IsRecording));
                }
            }
        }

        //is Playback on or not
        public bool IsPlayback
        {
            get { return isPlayback; }
            set
            {
                if (value != isPlayback)
                {
                    isPlayback = value;
                    NotifyPropertyChanged(nameof(IsPlayback));
                }
            }
        }

        // isOpen
        public bool IsOpen
        {
            get { return isOpen; }
            set
            {
                if (value != isOpen)
                {
                    isOpen = value;
                    NotifyPropertyChanged(nameof(IsOpen));
                }
            }
        }

        // Remaining Time
        public int RemainingTime
        {
            get { return this.remainingTime; }
            set
            {
                if (value != this.remainingTime)
                {
                    this.remainingTime = value; NotifyPropertyChanged(nameof(RemainingTime));      // Update
                }
            }
        }

        // Signal status
        public StatusType Signal
        {
            get { return this.signal; }
            set
            {
                if (value != this.signal)
                {
                    this.signal = value;
                    NotifyPropertyChanged(nameof(Signal));
                }
            }
        }
        // selected 押下しているかしていないか
        public bool IsSelected
        {
            get { return this.isSelected; }
            set
            {
                if (value != this.isSelected)
                {
                    this.isSelected = value;
                    NotifyPropertyChanged(nameof(IsSelected));
                }
            }
        }

        // Has Proxy
        public bool HasProxy
        {
            get { return this.hasProxy; }
            set
            {
                if (value != this.hasProxy)
                {
                    this.hasProxy = value;
                    NotifyPropertyChanged(nameof(HasProxy));

                    UpdateIsTransferToolTipVisible();
                }
            }
        }

        // main transfer path
        public string MainTransferPath
        {
            get { return this.mainTransferPath; }
            set
            {
                if (value != this.mainTransferPath)
                {
                    this.mainTransferPath = value;
                    NotifyPropertyChanged(nameof(MainTransferPath));

                    UpdateIsTransferToolTipVisible();
                }
            }
        }

        // main backup path
        public string MainBackupTransferPath
        {
            get { return this.mainBackupTransferPath; }
            set
            {
                if (value != this.mainBackupTransferPath)
                {
                    this.mainBackupTransferPath = value;
                    NotifyPropertyChanged(nameof(MainBackupTransferPath));

                    UpdateIsTransferToolTipVisible();
                }
            }
        }

        // sub transfer path
        public string SubTransferPath
        {
            get { return this.subTransferPath; }
            set
            {
                if (value != this.subTransferPath)
                {
                    this.subTransferPath = value;
                    NotifyPropertyChanged(nameof(SubTransferPath));

                    UpdateIsTransferToolTipVisible();
                }
            }
        }

        // sub backup path
        public string SubBackupTransferPath
        {
            get { return this.subBackupTransferPath; }
            set
            {
                if (value != this.subBackupTransferPath)
                {
                    this.subBackupTransferPath = value;
                    NotifyPropertyChanged(nameof(SubBackupTransferPath));

                    UpdateIsTransferToolTipVisible();
                }
            }
        }

        // 転送先が設定されているかどうか
        public bool IsTransferToolTipVisible
        {
            get { return this.isTransferToolTipVisible; }
            private set
            {
                if (value != this.isTransferToolTipVisible)
                {
                    this.isTransferToolTipVisible = value;
                    NotifyPropertyChanged(nameof(IsTransferToolTipVisible));
                }
            }
        }

        // Transfer ToolTip Content
        public object TransferToolTipContent
        {
            get { return this.transferToolTipContent; }
            set
            {
                if (value != this.transferToolTipContent)
                {
                    this.transferToolTipContent = value;
                    NotifyPropertyChanged(nameof(TransferToolTipContent));
                }
            }
        }

        // Transfer CheckBox checked or not
        public bool IsTransferCheckBoxChecked
        {
            // Setting true does not store the value here. It either reports the 1GbE error or
            // opens the dialog, and the stored value changes later in AutoTransferCheckedAction.
            // Clearing is refused while recording; a true value while recording falls through to
            // the later branches.
            get { return this.isTransferCheckBoxChecked; }
            set
            {
                // Rewriting the field as true and re-raising the notification makes a bound
                // checkbox return to checked after the user cleared it.
                if (IsRecording && !value)
                {
                    // 記録中の場合は、オフにできない
                    this.isTransferCheckBoxChecked = true;
                    NotifyPropertyChanged(nameof(IsTransferCheckBoxChecked));
                }
                else if (value && Has1GbEAutoTransferError())
                {
                    OnErrorMessageNotifyRequest(XmlResources.GetXmlResources().AutoTransfer1GbErrorMessage);
                }
                else if (value)
                {
                    // Dialog表示
                    IsShowDialog = true;
                }
                else
                {
                    // Clearing while not recording goes through UpdateTransferCheckBoxChecked,
                    // which also raises TransferSettingChanged.
                    Logger.WriteOperation(@"Checked AutoTransferCheckBox. {0}, Checked: {1}", Utils.CreatePortIdLog(ServerId, PortId), value);
                    UpdateTransferCheckBoxChecked(value);
                }
            }
        }

        // Transfer LED (Main) Blink or not
        public bool IsMainTransferBlink
        {
            get { return this.isMainTransferBlink; }
            set
            {
                if (value != this.isMainTransferBlink)
                {
                    this.isMainTransferBlink = value;
                    // The four per-destination flags raise a change only for the combined
                    // IsTransferBlink, never for themselves.
                    RaisePropertyChanged(() => IsTransferBlink);
                }
            }
        }

        // Transfer LED (MainBackup) Blink or not
        public bool IsMainBackupTransferBlink
        {
            get { return this.isMainBackupTransferBlink; }
            set
            {
                if (value != this.isMainBackupTransferBlink)
                {
                    this.isMainBackupTransferBlink = value;
                    RaisePropertyChanged(() => IsTransferBlink);
                }
            }
        }

        // Transfer LED (Sub) Blink or not
        public bool IsSubTransferBlink
        {
            get { return this.isSubTransferBlink; }
            set
            {
                if (value != this.isSubTransferBlink)
                {
                    this.isSubTransferBlink = value;
                    RaisePropertyChanged(() => IsTransferBlink);
                }
            }
        }

        // Transfer LED (SubBackup) Blink or not
        public bool IsSubBackupTransferBlink
        {
            get { return this.isSubBackupTransferBlink; }
            set
            {
                if (value != this.isSubBackupTransferBlink)
                {
                    this.isSubBackupTransferBlink = value;
                    RaisePropertyChanged(() => IsTransferBlink);
                }
            }
        }

        // Transfer LED Blink or not
        public bool IsTransferBlink
        {
            get { return IsMainTransferBlink || IsMainBackupTransferBlink || IsSubTransferBlink || IsSubBackupTransferBlink; }
        }

        // IsShowDialog
        public bool IsShowDialog
        {
            get { return this.isShowDialog; }
            set
            {
                if (value != this.isShowDialog)
                {
                    this.isShowDialog = value;
                    // DialogOpenedOrClosed is raised before the property change notification for
                    // the same value.
                    OnDialogOpenedOrClosed(IsShowDialog);
                    NotifyPropertyChanged(nameof(IsShowDialog));
                }
            }
        }

        // IsShowDialogMouseUp
        public bool IsShowDialogMouseUp
        {
            get { return this.isShowDialogMouseUp; }
            set
            {
                if (value != this.isShowDialogMouseUp)
                {
                    this.isShowDialogMouseUp = value;
                    OnDialogOpenedOrClosed(IsShowDialogMouseUp);
                    NotifyPropertyChanged(nameof(IsShowDialogMouseUp));
                }
            }
        }

        //Transfer Info
        public bool IsMainTransfering
        {
            get;
            set;
        }

        public bool IsMainBackupTransfering
        {
            get;
            set;
        }
        public bool IsSubTransfering
        {
            get;
            set;
        }

        public bool IsSubBackupTransfering
        {
            get;
            set;
        }

        // サーバの機種を取得するのを、IngestManagerからではなく、このclass(ViewModel)で持つようにした。
        public ServerModel ServerType
        {
            // Asks the manager on every read, so the value tracks the manager's current data for
            // ServerId.
            get { return this.ingestManager.GetServerModel(this.ServerId); }
        }

        public bool IsSimulPlayMode
        {
            get { return isSimulPlayMode; } 
            // Changes are ignored while IsRecording is true. An accepted change also asks the
            // manager to refresh this port's icon.
            set
            {
                if(IsRecording == false)
                {
                    if(value != this.isSimulPlayMode)
                    {
                        this.isSimulPlayMode = value;
                        RaisePropertyChanged(()=>IsSimulPlayMode);
                        this.ingestManager.OnIconChangeRequest(this.ServerId, this.PortId);
                    }
                }
            }
        }

        public ButtonViewModel RecButton { get; set; }
        public ButtonViewModel StopButton { get; set; }

        public Command<object> AutoTransferCheckedCommand
        {
            // Each command is created on first read and the same instance is returned afterwards.
            get => this.autoTransferCheckedCommand ??
                            (this.autoTransferCheckedCommand =
                                new Command<object>(this.AutoTransferCheckedAction));
        }

        public Command<object> AutoTransferMouseUpCommand
        {
            get => this.autoTransferMouseUpCommand ??
                            (this.autoTransferMouseUpCommand =
                                new Command<object>(this.AutoTransferMouseUpAction));
        }

        public Command DialogOpenCommand
        {
            get => this.dialogOpenCommand ??
                            (this.dialogOpenCommand =
                                new Command(this.DialogOpenAction));
        }

        public Command<object> OpenCommand
        {
            get => this.openCommand ??
                            (this.openCommand =
                                new Command<object>(this.OpenAction));
        }

        public ICommand InvertLiveStateCommand
        {
            get => this.invertLiveStateCommmand ??
                (this.invertLiveStateCommmand =
                new Command(this.InvertLiveStateAction));
        }

        public List<int> GangPortList
        {
            get { return gangPortList; }
            // Compares references, so assigning a different list with the same contents still
            // raises both notifications. GangPortList itself is not re-notified.
            set
            {
                if(this.gangPortList != value)
                {
                    this.gangPortList = value;
                    RaisePropertyChanged(() => PrimaryPort);
                    RaisePropertyChanged(() => IsLinkToGang);
                }
            }
        }

        /// <summary>
        /// Example: Number 3 with list {2, 3, 4} is linked, so the result is 2; Number 2 with list
        /// {2, 3} is not linked, so the result is 0.
        /// </summary>
        public int PrimaryPort
        {
            get
            {
                if (!IsLinkToGang)
                {
                    return 0;
                }
                return GangPortList.Min();
            }
        }
        public bool IsLinkToGang
        {
            get
            {
                // True only if some listed port number is lower than this port's Number; an empty
                // list gives false.
                return GangPortList.Any(x => x < Number);
            }
        }

        public DateTime RecButtonClickedTime
        {
            get { return recButtonClickedTime; }
            set
            {
                recButtonClickedTime = value;
            }
        }

        public int RecDisableTimeSpan
        {
            get
            {
                return recDisableTimeSpan;
            }
        }

        public TimecodeViewModel TimecodeVM
        {
            get;
            set;
        }
#endregion
        private static readonly string ProResCodecFormat = @"ProRes";
        #region Method

        /// <summary>
        /// Unlike UpdateTransferCheckBoxChecked, skips unchanged values and raises no
        /// TransferSettingChanged.
        /// </summary>
        public void InitializeTransferCheckBoxChecked(bool isChecked)
        {
            if (isChecked != this.isTransferCheckBoxChecked)
            {
                this.isTransferCheckBoxChecked = isChecked;
                RaisePropertyChanged(() => IsTransferCheckBoxChecked);
            }
        }

        /// <summary>
        /// Always raises the property change and TransferSettingChanged, even when the value is
        /// unchanged.
        /// </summary>
        public void UpdateTransferCheckBoxChecked(bool isChecked)
        {
            this.isTransferCheckBoxChecked = isChecked;
            RaisePropertyChanged(() => IsTransferCheckBoxChecked);
            OnTransferSettingChanged();
        }

        /// <summary>
        /// True only when Codec contains the codec constant and the manager reports 1GbE transfer
        /// for this server. Any exception, including one from reading Codec, is logged as a warning
        /// and yields false.
        /// </summary>
        public bool Has1GbEAutoTransferError()
        {
            bool hasError = false;
            try
            {
                hasError = Codec.Contains(ProResCodecFormat) && ingestManager.IsTransferringBy1GbE(ServerId);
            }
            catch (Exception ex)
            {
                Logger.WriteWarn(@"Exception has occured! exception={0}", ex);
            }

            return hasError;
        }
        #region override method

        public void OnErrorMessageNotifyRequest(string message)
        {
            // Copying the handler to a local means an unsubscribe between the null check and the
            // call cannot leave a null delegate to invoke.
            var handler = ErrorMessageNotifyRequest;
            if (handler != null)
            {
                var errorArgs = new ErrorNotifyRequestEventArgs(ServerId, PortId, message);
                handler.Invoke(this, errorArgs);
            }
        }

        private void OnOpenRequest(string fileName)
        {
            // The returned task is not awaited, so failures of the open are not observed here.
            this.ingestManager.OpenClipAsync(this.ServerId, this.PortId, @"0", fileName);
            return;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribing releases the manager's references to this instance's handlers;
                // without it the manager would keep calling into a disposed view model.
                if (this.ingestManager != null)
                {
                    this.ingestManager.StartRecordingCompleted -= this.OnStartRecordingCompleted;
                    this.ingestManager.FilePathChanged -= this.OnFilePathChanged;
                    this.ingestManager.StopRecordingCompleted -= this.OnStopRecordingCompleted;
                }
            }

            base.Dispose(disposing);
        }

        private void OnStopRecordingCompleted(object sender, PortInfoEventArgs e)
        {
            // Releases the simultaneous-play claim so the next recording can raise its own
            // SimulPlaybackRequest.
            this.simulPlayRequested = false;
        }

        #endregion

        private void RecAction()
        {
            Logger.WriteOperation(@"Clicked REC button. PortId: {0}", this.PortId);
            lock(RecButtonClickedTimeLock)
            {
                // ボタンがクリックされてから設定された時間（3001ms）が経過していない場合、ボタンクリックを無効にする。
                // RecControlの問題ではなく、Proxyと記録可能な本数に制限がある機種において起動中にRECボタンを押下した場合のみ有効。
                // 制限機にてコマンドを連続送信した際のことを想定した処理。
                double spanMilliSec = (DateTime.Now - this.recButtonClickedTime).TotalMilliseconds;

                if (spanMilliSec > this.recDisableTimeSpan)
                {
                    this.OnStartRequest();
                    this.recButtonClickedTime = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Resetting the timestamp to DateTime.MinValue lets the next REC click pass immediately.
        /// </summary>
        private void StopAction()
        {
            Logger.WriteOperation(@"Clicked STOP button. PortId: {0}", this.PortId);
            this.OnStopRequest();

            lock(RecButtonClickedTimeLock)
            {
                this.recButtonClickedTime = DateTime.MinValue;
            }
        }

        /// <summary>
        /// param selects the outcome. Null reports a server-disconnect error, false cancels and
        /// clears the checkbox, and a TransferInfo is copied into server settings. Any other value
        /// keeps the checkbox on only if a destination exists.
        /// </summary>
        private async void AutoTransferCheckedAction(object param)
        {
            // Dialog Close
            IsShowDialog = false;

            if (param == null)
            {
                // サーバ切断に伴うエラー
                Logger.WriteOperation(@"OK Check AutoTransferCheckBox after ServerDisconneced. {0}", Utils.CreatePortIdLog(ServerId, PortId));
                OnErrorMessageNotifyRequest(XmlResources.GetXmlResources().AutoTransferSettingServerDisconnectErrorMessage);
            }
            else if ((param is bool) && (bool)param == false)
            {
                // キャンセル
                Logger.WriteOperation(@"Cancelled Check AutoTransferCheckBox. {0}", Utils.CreatePortIdLog(ServerId, PortId));
                UpdateTransferCheckBoxChecked(false);
            }
            else if(param is TransferInfo)
            {
                var transferInfoList = param as TransferInfo;
                var serverInfoList = await this.ingestManager.GetServerInfoAsync(this.ServerId);
                // First throws if the returned list has no entry for this ServerId, and the
                // indexer throws if the transfer dictionary has no key 1.
                var targetServerInfo = serverInfoList.First(x => x.ServerId == this.ServerId);
                var targetTransferInfo = targetServerInfo.TransferInfoDictionary[1];

                // 転送設定へ反映
                targetTransferInfo.AutoTransfer = transferInfoList.AutoTransfer;
                targetTransferInfo.MainDestination = transferInfoList.MainDestination;
                targetTransferInfo.MainBackupDestination = transferInfoList.MainBackupDestination;
                targetTransferInfo.SubDestination = transferInfoList.SubDestination;
                targetTransferInfo.SubBackupDestination = transferInfoList.SubBackupDestination;

                // サーバ情報の更新
                this.ingestManager.UpdateServerInfoPortSettingAsync(targetServerInfo);
            }
            //モーダルが文言パターンA、ポートが転送先なし、finalConfigにて今回選択したモードへ更新された場合、引数がnullとなり上記の通知エラーとなるため以下の行を追加
            else
            {
                // 自動転送のチェックONではなく、転送する先の設定もされていない場合は チェック解除
                if(!HasProxy && string.IsNullOrEmpty(MainTransferPath))
                {
                    Logger.WriteOperation(@"Cancelled Check AutoTransferCheckBox. {0}", Utils.CreatePortIdLog(ServerId, PortId));
                    UpdateTransferCheckBoxChecked(false);
                    return;
                }
                if(HasProxy && string.IsNullOrEmpty(MainTransferPath) && string.IsNullOrEmpty(SubTransferPath))
                {
                    Logger.WriteOperation(@"Cancelled Check AutoTransferCheckBox. {0}", Utils.CreatePortIdLog(ServerId, PortId));
                    UpdateTransferCheckBoxChecked(false);
                    return;
                }
                // Setting the field directly skips UpdateTransferCheckBoxChecked, so
                // TransferSettingChanged is raised once, by the call below.
                this.isTransferCheckBoxChecked = true;
                RaisePropertyChanged(() => IsTransferCheckBoxChecked);
                // 端末へ設定した転送先が正しく保存されているか確認するため、Event発行
                OnTransferSettingChanged();
            }
        }
        /// <summary>
        /// Follows the same cases as AutoTransferCheckedAction and closes both dialog flags. A
        /// cancel here only logs and leaves the checkbox state unchanged.
        /// </summary>
        private async void AutoTransferMouseUpAction(object param)
        {
            // Dialog Close
            IsShowDialog = false;
            IsShowDialogMouseUp = false;

            if (param == null)
            {
                // サーバ切断に伴うエラー
                Logger.WriteOperation(@"OK Check AutoTransferMouseUp after ServerDisconneced. {0}", Utils.CreatePortIdLog(ServerId, PortId));
                OnErrorMessageNotifyRequest(XmlResources.GetXmlResources().AutoTransferSettingServerDisconnectErrorMessage);
            }
            else if ((param is bool) && (bool)param == false)
            {
                // キャンセル
                Logger.WriteOperation(@"Cancelled Check AutoTransferMouseUp. {0}", Utils.CreatePortIdLog(ServerId, PortId));
            }
            else if (param is TransferInfo)
            {
                var transferInfoList = param as TransferInfo;
                var serverInfoList = await this.ingestManager.GetServerInfoAsync(this.ServerId);
                var targetServerInfo = serverInfoList.First(x => x.ServerId == this.ServerId);
                var targetTransferInfo = targetServerInfo.TransferInfoDictionary[1];

                // 転送設定へ反映
                targetTransferInfo.AutoTransfer = transferInfoList.AutoTransfer;
                targetTransferInfo.MainDestination = transferInfoList.MainDestination;
                targetTransferInfo.MainBackupDestination = transferInfoList.MainBackupDestination;
                targetTransferInfo.SubDestination = transferInfoList.SubDestination;
                targetTransferInfo.SubBackupDestination = transferInfoList.SubBackupDestination;

                // サーバ情報の更新
                this.ingestManager.UpdateServerInfoPortSettingAsync(targetServerInfo);
            }
            //モーダルが文言パターンA、ポートが転送先なし、finalConfigにて今回選択したモードへ更新された場合、引数がnullとなり上記の通知エラーとなるため以下の行を追加
            else
            {
                //自動転送のチェックONではなく、転送する先の設定もされていない場合は チェック解除
                if (!HasProxy && string.IsNullOrEmpty(MainTransferPath))
                {
                    UpdateTransferCheckBoxChecked(false);
                    return;
                }
                if (HasProxy && string.IsNullOrEmpty(MainTransferPath) && string.IsNullOrEmpty(SubTransferPath))
                {
                    UpdateTransferCheckBoxChecked(false);
                    return;
                }
                // UpdateTransferCheckBoxChecked(true) raises TransferSettingChanged, and the
                // following line raises it once more.
                UpdateTransferCheckBoxChecked(true);
                // 端末へ設定した転送先が正しく保存されているか確認するため、Event発行
                OnTransferSettingChanged();
            }
        }

        /// <summary>
        /// Opens the mouse-up dialog unless the 1GbE condition holds, in which case only the error
        /// message is raised.
        /// </summary>
        private void DialogOpenAction()
        {
            if (Has1GbEAutoTransferError())
            {
                OnErrorMessageNotifyRequest(XmlResources.GetXmlResources().AutoTransfer1GbErrorMessage);
            }
            else
            {
                IsShowDialogMouseUp = true;
            }
        }

        private void InvertLiveStateAction()
        {
            // The IsSimulPlayMode setter also ignores changes while recording.
            if(isRecording == false)
            {
                this.IsSimulPlayMode = !this.isSimulPlayMode;
            }
        }

        /// <summary>
        /// param must be a Tuple&lt;string, TransferStatus&gt;; any other value leaves tuple null,
        /// and reading Item1 throws.
        /// </summary>
        private void OpenAction(object param)
        {
            // TransferStatusがRetrieving,Cancelling_Retrieveの場合、ClipをOpenしないコードを追加。
            var tuple = param as Tuple<string, TransferStatus>;
            string fileName = tuple.Item1;
            TransferStatus status = tuple.Item2;

            // A clip being retrieved or whose retrieve is being cancelled is not opened; the error
            // message is raised instead.
            if (status == TransferStatus.Retrieving || status == TransferStatus.Cancelling_Retrieve)
            {
                OnErrorMessageNotifyRequest(XmlResources.GetXmlResources().ServerListPlayRetrieveErrorMessage);
                return;
            }

            Logger.WriteOperation(@"Open file: {0}", fileName);
            this.OnOpenRequest(fileName);
        }

        /// <summary>
        /// Called by the HasProxy setter and the four path setters, so the tooltip is rebuilt after
        /// any of them changes.
        /// </summary>
        private void UpdateIsTransferToolTipVisible()
        {
            if (HasProxy)
            {
                // プロキシありの場合は、メイン（1）１行表示、サブ（2）２行表示
                string main = this.CreateAutoTransferToolTipText(MainTransferPath, MainBackupTransferPath);
                string sub = this.CreateAutoTransferToolTipText(SubTransferPath, SubBackupTransferPath);

                // The resource string receives the main text, the sub text and a line break as its
                // three arguments.
                TransferToolTipContent = string.Format(XmlResources.GetXmlResources().TransferToolTipContent, main, sub, Environment.NewLine);
                // With a proxy the tooltip shows when either the main or the sub path is set;
                // backup paths alone never make it visible.
                IsTransferToolTipVisible = !string.IsNullOrEmpty(MainTransferPath) || !string.IsNullOrEmpty(SubTransferPath);
            }
            else
            {
                // プロキシなしの場合は、メイン（1）のみ１行表示
                TransferToolTipContent = this.CreateAutoTransferToolTipText(MainTransferPath, MainBackupTransferPath);
                IsTransferToolTipVisible = !string.IsNullOrEmpty(MainTransferPath);
            }
        }

        /// <summary>
        /// Example: primary "D:\" and backup "E:\" give "D:\ / E:\"; an empty or null backup
        /// returns primary unchanged.
        /// </summary>
        private string CreateAutoTransferToolTipText(string primary, string backup)
        {
            if (!string.IsNullOrEmpty(backup))
            {
                return string.Format(@"{0} / {1}", primary, backup);
            }
            else
            {
                return primary;
            }
        }

        private bool CheckedBlink(string path)
        {
            bool isBlink = false;

            try
            {
                // 転送可能なドライブでない、またはドライブが存在しない場合はBlinkさせる。
                var di = new DriveInfo(path);
                if (Utils.IsTransferableDrive(di) == false || Utils.IsDriveExist(di) == false)
                {
                    isBlink = true;
                }
            }
            catch(Exception)
            {
                // パスからドライブを取得できない場合もBlinkさせる。
                isBlink = true;
            }

            // 以下の機種については、Blinkを無効とします。

            int id = ServerConnectionManager.GetInstance().CurrentServerID;
            var devType = ServerConnectionManager.GetInstance().GetServerModel(id);

            switch (devType)
            {
                // For these three models the result is false whatever the drive checks found.
                case ServerModel.KiProRack:
                case ServerModel.KiProMini2:
                case ServerModel.KiProUltraPlus:
                    isBlink = false;
                    break;
                default:
                    break;
            }
            return isBlink;
        }
#region 通信

        /// <summary>
        /// Carries only ServerId and PortId; subscribers decide how to start the recording.
        /// </summary>
        private void OnStartRequest()
        {
            var handler = StartRequest;
            if (handler != null)
            {
                handler.Invoke(this, new RecordingRequestEventArgs(ServerId, PortId));
            }
        }

        private void OnStopRequest()
        {
            var handler = StopRequest;
            if (handler != null)
            {
                handler.Invoke(this, new RecordingRequestEventArgs(ServerId, PortId));
            }
        }
       
        /// <summary>
        /// isSub defaults to false and is passed through unchanged in the event arguments.
        /// </summary>
        private void OnTransferRequest(string srcFile, string dstPath, string backupPath, bool isSub = false)
        {
            var handler = TransferRequest;
            if (handler != null)
            {
                TransferRequestEventArgs transferArgs = new TransferRequestEventArgs(ServerId, PortId, srcFile, dstPath, backupPath, isSub);
                handler.Invoke(this, transferArgs);
            }
        }

        private void OnTransferSettingChanged()
        {
            var handler = TransferSettingChanged;
            if (handler != null)
            {
                var portArgs = new PortRequestEventArgs(ServerId, PortId);
                handler.Invoke(this, portArgs);
            }
        }

        /// <summary>
        /// FilePath is updated for every event addressed to this port. Simultaneous play also needs
        /// the mode on and a non-empty name.
        /// </summary>
        private void OnFilePathChanged(object sender, FilePathChangedEventArgs e)
        {
            if (e.ServerId == this.ServerId && e.PortId == this.PortId)
            {
                this.FilePath = e.Name;
            }
            // Because of short-circuit evaluation, TryClaimSimulPlay runs last, so an event that
            // fails any other test does not consume the claim.
            if(e.ServerId == this.ServerId && e.PortId == this.PortId && this.IsSimulPlayMode == true && !string.IsNullOrEmpty(e.Name) && this.TryClaimSimulPlay())
            {
                // The request is raised only after the WaitForOpen delay. The target is PortId +
                // 1; for example, port 1 asks for its clip to be opened on port 2.
                Task.Factory.StartNew(() =>
                {
                    //一定時間待つ処理
                    System.Threading.Thread.Sleep(WaitForOpen);
                }).ContinueWith(T =>
                {
                    //クリップオープンさせる。
                    var handler = this.SimulPlaybackRequest;
                    if (handler != null)
                    {
                        handler.Invoke(this, new ClipOpenAndPlaybackRequestEventArgs(this.ServerId, this.PortId + 1, e.Name, Framerate.Multi));
                    }
                    // Recorded after the handler returns, so recordingFileName is set even when no
                    // one is subscribed.
                    this.recordingFileName = e.Name;
                });
            }
        }

        /// <summary>
        /// Competes with OnFilePathChanged for the same claim; whichever succeeds first raises the
        /// single delayed request for this recording.
        /// </summary>
        private void OnStartRecordingCompleted(object sender, StartRecordingCompletedEventArgs e)
        {
            if(e.ServerId == this.ServerId && e.PortId == this.PortId && this.IsSimulPlayMode == true && this.TryClaimSimulPlay())
            {
                Task.Factory.StartNew(() =>
                {
                    //一定時間待つ処理
                    System.Threading.Thread.Sleep(WaitForOpen);
                }).ContinueWith(T =>
                {
                    //クリップオープンさせる。
                    var handler = this.SimulPlaybackRequest;
                    if (handler != null)
                    {
                        handler.Invoke(this, new ClipOpenAndPlaybackRequestEventArgs(this.ServerId, this.PortId + 1, e.FileName, Framerate.Multi));
                    }
                    this.recordingFileName = e.FileName;
                });
            }
        }

        /// <summary>
        /// Test-and-set under simulPlayLock. The first caller gets true and later callers get false
        /// until OnStopRecordingCompleted clears the flag.
        /// </summary>
        private bool TryClaimSimulPlay()
        {
            lock (this.simulPlayLock)
            {
                if (this.simulPlayRequested)
                {
                    return false;
                }
                this.simulPlayRequested = true;
                return true;
            }
        }

        // 参照可能ポートは多くなるので、isShowにて対応
        private void OnDialogOpenedOrClosed(bool isShow)
        {
            var handler = DialogOpenedOrClosed;
            if (handler != null)
            {
                var args = new InnerPropertyChangedEventArgs<bool>(isShow);
                handler.Invoke(this, args);
            }
        }
#endregion
        #endregion
    }
}
