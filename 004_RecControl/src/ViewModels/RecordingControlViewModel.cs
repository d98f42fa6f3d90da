/*
 * Runs the control panel for one recording port. The REC and STOP buttons raise start and stop
 * request events carrying this port's ServerId and PortId, with REC clicks throttled by a
 * click-time check. Four auto-transfer destinations (main, main backup, and the sub pair used when
 * HasProxy is set) drive the tooltip, the dialog-based checkbox flow and TryAllTransfer.
 * TryAllTransfer turns each usable destination into a TransferRequest event and uses a
 * per-destination lock and flag so a destination is requested only once. Events from ingestManager
 * drive simul-play: once a recording file is known, a playback request for the next port is raised
 * after a delay. The simulPlayRequested flag, held under its lock, lets only one such request be
 * scheduled until the port reports SignalOutStop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Ingest;
using Ingest.Data;
using Ingest.Device;
using LangResource;
using RecControl.InternalEventArgs;
using RecControl.MVVM;
using RecControl.MVVM.Controls;
using RecControl.Models;
using RecControl.Utilitys;
using Utility;
using TransferRequestEventArgs = RecControl.InternalEventArgs.TransferRequestEventArgs;
namespace RecControl.ViewModels
{
    /// <summary>
    /// View model for one recording port. It exposes bindable state and commands, and raises
    /// request events that its owner acts on.
    /// </summary>
    public class RecordingControlViewModel
      : PortViewModelBase
    {
        /// <summary>
        /// Subscribes to three ingestManager events. Dispose removes them again, and until it runs
        /// the manager keeps this instance reachable and its handlers keep firing for every port's
        /// events, filtered by ServerId and PortId inside each handler.
        /// </summary>
        public RecordingControlViewModel(int number, int serverId, int portId, IngestManager ingestManager)
        {
            this.IsVisible = false;
            this.ServerId = serverId;
            this.PortId = portId;
            this.Number = number;
            // The buttons wrap the private RecAction and StopAction, so throttling and logging
            // live in this class rather than in the view.
            this.RecButton = new ButtonViewModel(new Action(this.RecAction));
            this.StopButton = new ButtonViewModel(new Action(this.StopAction));
            this.TimecodeVM = new TimecodeViewModel(true);
            this.ingestManager = ingestManager;
            this.ingestManager.StartRecordingCompleted += new System.EventHandler<StartRecordingCompletedEventArgs>(this.OnStartRecordingCompleted);
            this.ingestManager.FilePathChanged += new System.EventHandler<FilePathChangedEventArgs>(this.OnFilePathChanged);
            this.ingestManager.StatusChanged += new System.EventHandler<StatusChangedEventArgs>(this.OnStatusChanged);
            // Simul-play starts off, with no playback request pending. OnStatusChanged and both
            // file-name handlers rely on these two flags.
            this.isSimulPlayMode = false;
            this.simulPlayRequested = false;
            new ServerInfo();
        }
        ~RecordingControlViewModel()
        {
            this.isSimulPlayMode = false;
        }
        /// <summary>
        /// The request events only announce intent with this port's ids. Starting or stopping a
        /// recording and copying files are left to whoever subscribes.
        /// </summary>
        public event EventHandler<RecordingRequestEventArgs> StartRequest;
        public event EventHandler<RecordingRequestEventArgs> StopRequest;
        public event EventHandler<TransferRequestEventArgs> TransferRequest;
        public event EventHandler<PortRequestEventArgs> TransferSettingChanged;
        /// <summary>
        /// Raised from a delayed continuation after WaitForOpen. It targets PortId + 1 rather than
        /// this port.
        /// </summary>
        public event EventHandler<ClipOpenAndPlaybackRequestEventArgs> SimulPlaybackRequest;
        public event EventHandler<ErrorNotifyRequestEventArgs> ErrorMessageNotifyRequest;
        /// <summary>
        /// Raised by the IsShowDialog and IsShowDialogMouseUp setters with the new value, so the
        /// listener learns about both opening and closing.
        /// </summary>
        public event EventHandler<InnerPropertyChangedEventArgs<bool>> DialogOpenedOrClosed;
        /// <summary>
        /// Guards recButtonClickedTime, which is read and written by RecAction and reset by
        /// StopAction.
        /// </summary>
        public object RecButtonClickedTimeLock = new object();
        public object FileNameLock = new object();
        /// <summary>
        /// Serializes the check-and-set of simulPlayRequested across the three ingestManager
        /// handlers, which may fire on different threads.
        /// </summary>
        public readonly object simulPlayRequestedLockObj = new object();
        /// <summary>
        /// Has1GbEAutoTransferError matches Codec against this by substring, so any codec name
        /// containing it counts.
        /// </summary>
        private readonly static string ProResCodecFormat = "ProRes";
        /// <summary>
        /// Delay in milliseconds before a simul-play request is raised once a recording file is
        /// known.
        /// </summary>
        private const int WaitForOpen = 2000;
        private int remainingTime = -1;
        /// <summary>
        /// The localized prefix is used as a format string, with Number as its {0} argument.
        /// </summary>
        public string Title
        {
            get { return string.Format(LangResource.XmlResources.GetXmlResources().RecordingPortPrefix, Number); }
        }
        /// <summary>
        /// Like the other simple properties below, the setter raises a change notification only
        /// when the value actually changes, so repeated assignments stay silent.
        /// </summary>
        public bool IsRecording
        {
            get { return this.isRecording; }
            set
            {
                if (value != this.isRecording)
                {
                    this.isRecording = value;
                    this.NotifyPropertyChanged("IsRecording");
                }
            }
        }
        public bool IsPlayback
        {
            get { return this.isPlayback; }
            set
            {
                if (value != this.isPlayback)
                {
                    this.isPlayback = value;
                    this.NotifyPropertyChanged("IsPlayback");
                }
            }
        }
        public bool IsOpen
        {
            get { return this.isOpen; }
            set
            {
                if (value != this.isOpen)
                {
                    this.isOpen = value;
                    this.NotifyPropertyChanged("IsOpen");
                }
            }
        }
        public int RemainingTime
        {
            get { return this.remainingTime; }
            set
            {
                if (value != this.remainingTime)
                {
                    this.remainingTime = value;
                    this.NotifyPropertyChanged("RemainingTime");
                }
            }
        }
        public StatusType Signal
        {
            get { return this.signal; }
            set
            {
                if (value != this.signal)
                {
                    this.signal = value;
                    this.NotifyPropertyChanged("Signal");
                }
            }
        }
        public bool IsSelected
        {
            get { return this.isSelected; }
            set
            {
                if (value != this.isSelected)
                {
                    this.isSelected = value;
                    this.NotifyPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// Changing HasProxy, or any of the four destination paths below, rebuilds the tooltip text
        /// and its visibility through UpdateIsTransferToolTipVisible.
        /// </summary>
        public bool HasProxy
        {
            get { return this.hasProxy; }
            set
            {
                if (value != this.hasProxy)
                {
                    this.hasProxy = value;
                    this.NotifyPropertyChanged("HasProxy");
                    this.UpdateIsTransferToolTipVisible();
                }
            }
        }
        public string MainTransferPath
        {
            get { return this.mainTransferPath; }
            set
            {
                if (value != this.mainTransferPath)
                {
                    this.mainTransferPath = value;
                    this.NotifyPropertyChanged("MainTransferPath");
                    this.UpdateIsTransferToolTipVisible();
                }
            }
        }
        public string MainBackupTransferPath
        {
            get { return this.mainBackupTransferPath; }
            set
            {
                if (value != this.mainBackupTransferPath)
                {
                    this.mainBackupTransferPath = value;
                    this.NotifyPropertyChanged("MainBackupTransferPath");
                    this.UpdateIsTransferToolTipVisible();
                }
            }
        }
        public string SubTransferPath
        {
            get { return this.subTransferPath; }
            set
            {
                if (value != this.subTransferPath)
                {
                    this.subTransferPath = value;
                    this.NotifyPropertyChanged("SubTransferPath");
                    this.UpdateIsTransferToolTipVisible();
                }
            }
        }
        public string SubBackupTransferPath
        {
            get { return this.subBackupTransferPath; }
            set
            {
                if (value != this.subBackupTransferPath)
                {
                    this.subBackupTransferPath = value;
                    this.NotifyPropertyChanged("SubBackupTransferPath");
                    this.UpdateIsTransferToolTipVisible();
                }
            }
        }
        /// <summary>
        /// Derived only, from HasProxy and the paths inside UpdateIsTransferToolTipVisible, which
        /// is why the setter is private.
        /// </summary>
        public bool IsTransferToolTipVisible
        {
            get { return this.isTransferToolTipVisible; }
            private set
            {
                if (value != this.isTransferToolTipVisible)
                {
                    this.isTransferToolTipVisible = value;
                    this.NotifyPropertyChanged("IsTransferToolTipVisible");
                }
            }
        }
        public object TransferToolTipContent
        {
            get { return this.transferToolTipContent; }
            set
            {
                if (value != this.transferToolTipContent)
                {
                    this.transferToolTipContent = value;
                    this.NotifyPropertyChanged("TransferToolTipContent");
                }
            }
        }
        /// <summary>
        /// Checking this box does not set it directly. The setter opens the settings dialog, and
        /// the stored value changes later, when AutoTransferCheckedAction handles the dialog
        /// result.
        /// </summary>
        public bool IsTransferCheckBoxChecked
        {
            get { return this.isTransferCheckBoxChecked; }
            set
            {
                // Unchecking during a recording is refused. The field is forced to true and the
                // notification is raised anyway, so a bound checkbox snaps back to checked.
                if (this.IsRecording && value == false)
                {
                    this.isTransferCheckBoxChecked = true;
                    this.NotifyPropertyChanged("IsTransferCheckBoxChecked");
                    return;
                }
                // A ProRes codec combined with a 1GbE transfer blocks enabling. The user gets the
                // error, and the value and dialog are left untouched.
                if (value == true && Has1GbEAutoTransferError() == true)
                {
                    OnErrorMessageNotifyRequest(LangResource.XmlResources.GetXmlResources().AutoTransfer1GbErrorMessage);
                    return;
                }
                // Opening the dialog also raises DialogOpenedOrClosed(true) through the
                // IsShowDialog setter.
                if (value == true)
                {
                    this.IsShowDialog = true;
                }
                else
                {
                    // Unchecking while not recording applies at once and raises
                    // TransferSettingChanged through UpdateTransferCheckBoxChecked.
                    Logger.WriteOperation(
                        "Checked AutoTransferCheckBox. {0}, Checked: {1}",
                        Utils.CreatePortIdLog(this.ServerId, this.PortId), value);

                    this.UpdateTransferCheckBoxChecked(value);
                }
            }
        }
        /// <summary>
        /// Each of the four blink setters notifies IsTransferBlink rather than itself, because the
        /// view binds to the combined value.
        /// </summary>
        public bool IsMainTransferBlink
        {
            get
            {
                return this.isMainTransferBlink;
            }
            set
            {
                if (value != this.isMainTransferBlink)
                {
                    this.isMainTransferBlink = value;
                    this.RaisePropertyChanged(() => this.IsTransferBlink);
                }
            }
        }
        public bool IsMainBackupTransferBlink
        {
            get
            {
                return this.isMainBackupTransferBlink;
            }
            set
            {
                if (value != this.isMainBackupTransferBlink)
                {
                    this.isMainBackupTransferBlink = value;
                    this.RaisePropertyChanged(() => this.IsTransferBlink);
                }
            }
        }
        public bool IsSubTransferBlink
        {
            get
            {
                return this.isSubTransferBlink;
            }
            set
            {
                if (value != this.isSubTransferBlink)
                {
                    this.isSubTransferBlink = value;
                    this.RaisePropertyChanged(() => this.IsTransferBlink);
                }
            }
        }
        public bool IsSubBackupTransferBlink
        {
            get
            {
                return this.isSubBackupTransferBlink;
            }
            set
            {
                if (value != this.isSubBackupTransferBlink)
                {
                    this.isSubBackupTransferBlink = value;
                    this.RaisePropertyChanged(() => this.IsTransferBlink);
                }
            }
        }
        /// <summary>
        /// True while any destination failed the CheckedBlink test on its last attempt in
        /// TryAllTransfer.
        /// </summary>
        public bool IsTransferBlink
        {
            get
            {
                return this.IsMainTransferBlink || this.IsMainBackupTransferBlink || this.IsSubTransferBlink || this.IsSubBackupTransferBlink;
            }
        }
        /// <summary>
        /// DialogOpenedOrClosed is raised before the property notification, so listeners see the
        /// new state before bindings refresh.
        /// </summary>
        public bool IsShowDialog
        {
            get
            {
                return this.isShowDialog;
            }
            set
            {
                if (value != this.isShowDialog)
                {
                    this.isShowDialog = value;
                    this.OnDialogOpenedOrClosed(this.IsShowDialog);
                    NotifyPropertyChanged("IsShowDialog");
                }
            }
        }
        public bool IsShowDialogMouseUp
        {
            get
            {
                return this.isShowDialogMouseUp;
            }
            set
            {
                if (value != this.isShowDialogMouseUp)
                {
                    this.isShowDialogMouseUp = value;
                    this.OnDialogOpenedOrClosed(this.IsShowDialogMouseUp);
                    NotifyPropertyChanged("IsShowDialogMouseUp");
                }
            }
        }

        /// <summary>
        /// Each transferring flag is read and set only inside TryAllTransfer, under its matching
        /// lock object. Once a flag is true, TryAllTransfer does not request that destination
        /// again.
        /// </summary>
        public bool IsMainTransfering { get; set; }
        public object IsMainTransferingLockObj = new object();
        public bool IsMainBackupTransfering { get; set; }
        public object IsMainBackupTransferingLockObj = new object();
        public bool IsSubTransfering { get; set; }
        public object IsSubTransferingLockObj = new object();
        public bool IsSubBackupTransfering { get; set; }
        public object IsSubBackupTransferingLockObj = new object();

        /// <summary>
        /// Queried from ingestManager on every read. The value is not cached.
        /// </summary>
        public Ingest.Device.ServerModel ServerType
        {
            get { return this.ingestManager.GetServerModel(this.ServerId); }
        }
        /// <summary>
        /// Changes are ignored while recording. An accepted change also asks ingestManager to
        /// refresh the icon for this server and port.
        /// </summary>
        public bool IsSimulPlayMode
        {
            get
            {
                return this.isSimulPlayMode;
            }
            set
            {
                if (this.IsRecording == false)
                {
                    if (value != this.isSimulPlayMode)
                    {
                        this.isSimulPlayMode = value;
                        this.RaisePropertyChanged(() => IsSimulPlayMode);
                        this.ingestManager.OnIconChangeRequest(this.ServerId, this.PortId);
                    }
                }
            }
        }
        public ButtonViewModel RecButton { get; set; }
        public ButtonViewModel StopButton { get; set; }
        /// <summary>
        /// The commands are created lazily on first access and reused after that.
        /// </summary>
        public RecControl.MVVM.Command<object> AutoTransferCheckedCommand
        {
            get { return this.autoTransferCheckedCommand ?? (this.autoTransferCheckedCommand = new RecControl.MVVM.Command<object>(this.AutoTransferCheckedAction)); }
        }
        public RecControl.MVVM.Command<object> AutoTransferMouseUpCommand
        {
            get { return this.autoTransferMouseUpCommand ?? (this.autoTransferMouseUpCommand = new RecControl.MVVM.Command<object>(this.AutoTransferMouseUpAction)); }
        }
        public RecControl.MVVM.Command DialogOpenCommand
        {
            get { return this.dialogOpenCommand ?? (this.dialogOpenCommand = new RecControl.MVVM.Command(this.DialogOpenAction)); }
        }
        public ICommand InvertLiveStateCommand
        {
            get { return this.invertLiveStateCommmand ?? (this.invertLiveStateCommmand = new RecControl.MVVM.Command(this.InvertLiveStateAction)); }
        }

        private List<int> gangPortList = new List<int>();
        /// <summary>
        /// The setter compares references, so adding to or removing from the current list in place
        /// raises no notification. Assign a new list to update PrimaryPort and IsLinkToGang.
        /// </summary>
        public List<int> GangPortList
        {
            get { return this.gangPortList; }
            set
            {
                if (!object.ReferenceEquals(this.gangPortList, value))
                {
                    this.gangPortList = value;
                    this.RaisePropertyChanged(() => PrimaryPort);
                    this.RaisePropertyChanged(() => IsLinkToGang);
                }
            }
        }

        /// <summary>
        /// Returns the lowest port number in the gang when this port is linked, and 0 otherwise.
        /// For example, with Number 3 and list [1,2,3], IsLinkToGang is true and the result is 1.
        /// Min never sees an empty list, because IsLinkToGang is false then.
        /// </summary>
        public int PrimaryPort
        {
            get
            {
                return IsLinkToGang ? GangPortList.Min() : 0;
            }
        }

        /// <summary>
        /// True only when the gang contains a port numbered below this one. With Number 1 and list
        /// [1,2] the result is false, so the lowest-numbered port is never treated as linked.
        /// </summary>
        public bool IsLinkToGang
        {
            get { return GangPortList.Any(x => x < Number); }
        }

        public DateTime RecButtonClickedTime
        {
            get { return recButtonClickedTime; }
            set { recButtonClickedTime = value; }
        }

        /// <summary>
        /// Window in milliseconds after an accepted REC click during which further REC clicks are
        /// ignored.
        /// </summary>
        private int recDisableTimeSpan = 3000;
        public int RecDisableTimeSpan
        {
            get { return this.recDisableTimeSpan; }
        }

        /// <summary>
        /// Sets the stored value while bypassing the property setter. The recording guard, 1GbE
        /// check and dialog are skipped, and TransferSettingChanged is not raised.
        /// </summary>
        public void InitializeTransferCheckBoxChecked(bool isChecked)
        {
            if (isChecked != this.isTransferCheckBoxChecked)
            {
                this.isTransferCheckBoxChecked = isChecked;
                this.RaisePropertyChanged(() => IsTransferCheckBoxChecked);
            }
        }

        /// <summary>
        /// Transfers start only when auto transfer is enabled, a recording is running and the
        /// current FilePath is non-empty. The argument is replaced by FilePath before the check.
        /// </summary>
        public void RequestAutoTransfer(string fileName = null)
        {
            fileName = this.FilePath;
            if (this.isTransferCheckBoxChecked && this.IsRecording && !string.IsNullOrEmpty(fileName))
            {
                this.TryAllTransfer();
            }
        }

        /// <summary>
        /// Applies the value unconditionally, always notifies the binding, and raises
        /// TransferSettingChanged so the owner can persist the setting.
        /// </summary>
        public void UpdateTransferCheckBoxChecked(bool isChecked)
        {
            this.isTransferCheckBoxChecked = isChecked;
            this.RaisePropertyChanged(() => this.IsTransferCheckBoxChecked);
            this.OnTransferSettingChanged();
        }

        /// <summary>
        /// True only when Codec contains "ProRes" and ingestManager reports 1GbE transfer for this
        /// server. Any exception, such as a null Codec, is logged and yields false, which permits
        /// enabling.
        /// </summary>
        public bool Has1GbEAutoTransferError()
        {
            var has1GbEAutoTransferError = false;
            try
            {
                has1GbEAutoTransferError = this.Codec.Contains(ProResCodecFormat) && this.ingestManager.IsTransferringBy1GbE(this.ServerId);
            }
            catch (Exception ex)
            {
                Utility.Logger.WriteWarn("Exception has occured! exception={0}", ex);
            }

            return has1GbEAutoTransferError;
        }

        #region 自動転送
        /// <summary>
        /// The main pair is handled first, then the sub pair when HasProxy is set. A destination
        /// counts as begun when its path is set and it is not already transferring. CheckedBlink
        /// then decides whether it starts transferring or blinks. A blinking destination keeps its
        /// transferring flag false, so the next call tries it again.
        /// </summary>
        public void TryAllTransfer()
        {
            {
                var beginMainTransfer = false;
                lock (this.IsMainTransferingLockObj)
                {
                    // For example, with a usable MainTransferPath on the first call,
                    // beginMainTransfer becomes true and IsMainTransfering is set. On a second
                    // call IsMainTransfering is already true, so the main path is not requested
                    // again.
                    if (string.IsNullOrEmpty(this.MainTransferPath) == false && this.IsMainTransfering == false)
                    {
                        beginMainTransfer = true;
                        if (CheckedBlink(this.MainTransferPath, this.ServerId) == true)
                        {
                            this.IsMainTransferBlink = true;
                        }
                        else
                        {
                            this.IsMainTransferBlink = false;
                            this.IsMainTransfering = true;
                        }
                    }
                }
                var beginMainBakupTransfer = false;
                lock (this.IsMainBackupTransferingLockObj)
                {
                    // The backup is considered only once the main destination is transferring or
                    // blinking, so a main pair without a main path never uses its backup.
                    if (this.IsMainTransfering || this.IsMainTransferBlink)
                    {
                        if (string.IsNullOrEmpty(this.MainBackupTransferPath) == false && this.IsMainBackupTransfering == false)
                        {
                            beginMainBakupTransfer = true;
                            if (CheckedBlink(this.MainBackupTransferPath, this.ServerId) == true)
                            {
                                this.IsMainBackupTransferBlink = true;
                            }
                            else
                            {
                                this.IsMainBackupTransferBlink = false;
                                this.IsMainBackupTransfering = true;
                            }
                        }
                    }
                }
                Utility.Logger.WriteInfo(
                        "tryAllTransfer! serverId:{0}, portId:{1}, filePath:{2}, mainPath:{3}, beginMainTransfer:{4}",
                        this.ServerId, this.PortId, this.FilePath, this.MainTransferPath, beginMainTransfer);

                // beginMainTransfer is also true when the main path blinks, so the request still
                // includes that path. TryTransfer drops whichever side was not begun.
                this.TryTransfer(this.FilePath, this.MainTransferPath, this.MainBackupTransferPath, beginMainTransfer, beginMainBakupTransfer);
            }

            // The proxy pair uses the same rules with its own locks and flags. Its source name is
            // derived from FilePath and the server model, and it is sent with isSub set.
            if (this.HasProxy == true)
            {
                var beginSubTransfer = false;
                lock (this.IsSubTransferingLockObj)
                {
                    if (string.IsNullOrEmpty(this.SubTransferPath) == false && this.IsSubTransfering == false)
                    {
                        beginSubTransfer = true;
                        if (CheckedBlink(this.SubTransferPath, this.ServerId) == true)
                        {
                            this.IsSubTransferBlink = true;
                        }
                        else
                        {
                            this.IsSubTransferBlink = false;
                            this.IsSubTransfering = true;
                        }
                    }
                }
                var beginSubBakupTransfer = false;
                lock (this.IsSubBackupTransferingLockObj)
                {
                    if (this.IsSubTransfering || this.IsSubTransferBlink)
                    {
                        if (string.IsNullOrEmpty(this.SubBackupTransferPath) == false && this.IsSubBackupTransfering == false)
                        {
                            beginSubBakupTransfer = true;
                            if (CheckedBlink(this.SubBackupTransferPath, this.ServerId) == true)
                            {
                                this.IsSubBackupTransferBlink = true;
                            }
                            else
                            {
                                this.IsSubBackupTransferBlink = false;
                                this.IsSubBackupTransfering = true;
                            }
                        }
                    }
                }
                this.TryTransfer(
                    Utils.CreateProxyFileName(
                        this.FilePath,
                        ServerConnectionManager.GetInstance().GetServerModel(this.ServerId)),
                    this.SubTransferPath, this.SubBackupTransferPath,
                    beginSubTransfer, beginSubBakupTransfer, true);
            }
        }

        #endregion
        #region コマンド実装

        /// <summary>
        /// Wraps the message with this port's ids so the listener can tell which port reported it.
        /// Nothing happens when there are no subscribers.
        /// </summary>
        public void OnErrorMessageNotifyRequest(string message)
        {
            EventHandler<ErrorNotifyRequestEventArgs> handler = this.ErrorMessageNotifyRequest;
            if (handler != null)
            {
                var args = new ErrorNotifyRequestEventArgs(this.ServerId, this.PortId, message);
                handler(this, args);
            }
        }

        /// <summary>
        /// Removal with a new delegate works, because delegates compare equal on target and method.
        /// Without it the manager would keep calling these handlers after disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.ingestManager != null)
            {
                this.ingestManager.StartRecordingCompleted -= new System.EventHandler<StartRecordingCompletedEventArgs>(this.OnStartRecordingCompleted);
                this.ingestManager.FilePathChanged -= new System.EventHandler<FilePathChangedEventArgs>(this.OnFilePathChanged);
                this.ingestManager.StatusChanged -= new System.EventHandler<StatusChangedEventArgs>(this.OnStatusChanged);
            }

            base.Dispose(disposing);
        }

        #region IngestManagerイベントハンドラ
        /// <summary>
        /// A SignalOutStop status for this exact port clears simulPlayRequested. That lets the next
        /// recording schedule a new simul-play request.
        /// </summary>
        private void OnStatusChanged(object sender, StatusChangedEventArgs e)
        {
            lock (this.simulPlayRequestedLockObj)
            {
                if (e.ClassType == Ingest.Device.ClassType.Port &&
                    e.ServerId == this.ServerId &&
                    e.PortId == this.PortId &&
                    e.Status == Ingest.Device.StatusType.SignalOutStop)
                {
                    this.simulPlayRequested = false;
                }
            }
        }
        #endregion

        #endregion
        #region プライベートメソッド
        /// <summary>
        /// Throttles REC. recButtonClickedTime starts at DateTime.MinValue, so the first click
        /// always passes. For example, after a click accepted at 10:00:00.000, a click at
        /// 10:00:02.500 (2500 ms) is ignored and one at 10:00:03.100 (3100 ms) is accepted and
        /// becomes the new reference time.
        /// </summary>
        private void RecAction()
        {
            Utility.Logger.WriteOperation("Clicked REC button. PortId: {0}", this.PortId);

            lock (this.RecButtonClickedTimeLock)
            {
                TimeSpan recTime = new TimeSpan(0, 0, 0, 0, 0);
                recTime = DateTime.Now - this.recButtonClickedTime;

                if (recTime.TotalMilliseconds > this.recDisableTimeSpan)
                {
                    this.OnStartRequest();
                    this.recButtonClickedTime = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Resetting the click time to MinValue lets REC be pressed again immediately after STOP,
        /// without waiting out the 3000 ms window.
        /// </summary>
        private void StopAction()
        {
            Utility.Logger.WriteOperation("Clicked STOP button. PortId: {0}", this.PortId);

            this.OnStopRequest();

            lock (this.RecButtonClickedTimeLock)
            {
                this.recButtonClickedTime = DateTime.MinValue;
            }
        }

        /// <summary>
        /// Handles the result of the dialog opened by the IsTransferCheckBoxChecked setter. A null
        /// result reports a disconnect error, false cancels and unchecks, and a TransferInfo saves
        /// the destinations to the server. Any other value enables auto transfer if at least one
        /// usable primary path exists.
        /// </summary>
        private async void AutoTransferCheckedAction(object param)
        {
            this.IsShowDialog = false;
            if (param == null)
            {
                Utility.Logger.WriteOperation(
                    "OK Check AutoTransferCheckBox after ServerDisconneced. {0}",
                    Utils.CreatePortIdLog(this.ServerId, this.PortId));
                OnErrorMessageNotifyRequest(LangResource.XmlResources.GetXmlResources().AutoTransferSettingServerDisconnectErrorMessage);
                return;
            }
            // An explicit false unchecks the box and raises TransferSettingChanged, undoing the
            // pending check.
            if (param is bool && (bool)param == false)
            {
                Utility.Logger.WriteOperation(
                    "Cancelled Check AutoTransferCheckBox. {0}",
                    Utils.CreatePortIdLog(this.ServerId, this.PortId));
                this.UpdateTransferCheckBoxChecked(false);
                return;
            }
            // The five settings are copied into the server's transfer entry stored under key 1,
            // and that server info is sent back through UpdateServerInfoPortSettingAsync. The
            // checkbox itself is left as it was.
            if (param is TransferInfo)
            {
                var transferInfo = param as TransferInfo;
                var serverInfoList = await this.ingestManager.GetServerInfoAsync(this.ServerId);
                var serverInfo = serverInfoList.First(x => x.ServerId == this.ServerId);
                var transferInfoList = serverInfo.TransferInfoDictionary[1];
                transferInfoList.AutoTransfer = transferInfo.AutoTransfer;
                transferInfoList.MainDestination = transferInfo.MainDestination;
                transferInfoList.MainBackupDestination = transferInfo.MainBackupDestination;
                transferInfoList.SubDestination = transferInfo.SubDestination;
                transferInfoList.SubBackupDestination = transferInfo.SubBackupDestination;
                this.ingestManager.UpdateServerInfoPortSettingAsync(serverInfo);
            }
            else
            {

                // Without a proxy only the main path counts. With a proxy, either the main or the
                // sub path is enough. Backup paths alone never enable auto transfer.
                if (this.HasProxy == false && string.IsNullOrEmpty(this.MainTransferPath) == true)
                {
                    Utility.Logger.WriteOperation(
                        "Cancelled Check AutoTransferCheckBox. {0}",
                        Utils.CreatePortIdLog(this.ServerId, this.PortId));
                    this.UpdateTransferCheckBoxChecked(false);
                }
                else if (this.HasProxy == true && string.IsNullOrEmpty(this.MainTransferPath) == true && string.IsNullOrEmpty(this.SubTransferPath) == true)
                {
                    Utility.Logger.WriteOperation(
                        "Cancelled Check AutoTransferCheckBox. {0}",
                        Utils.CreatePortIdLog(this.ServerId, this.PortId));
                    this.UpdateTransferCheckBoxChecked(false);
                
                }
                else
                {
                    // Writes the field directly rather than through the property, whose setter
                    // would reopen the dialog instead of storing true.
                    this.isTransferCheckBoxChecked = true;
                    this.RaisePropertyChanged(() => this.IsTransferCheckBoxChecked);
                    // When a recording is already running with a known file, transfer starts now
                    // instead of waiting for the next RequestAutoTransfer.
                    if (this.IsRecording == true && string.IsNullOrEmpty(this.FilePath) == false)
                    {
                        this.TryAllTransfer();
                    }

                    this.OnTransferSettingChanged();
                }
            }
        }
        /// <summary>
        /// Mirrors AutoTransferCheckedAction for the dialog opened by DialogOpenAction. It closes
        /// both dialogs, leaves the checkbox unchanged on cancel, and enables through
        /// UpdateTransferCheckBoxChecked instead of setting the field.
        /// </summary>
        private async void AutoTransferMouseUpAction(object param)
        {
            this.IsShowDialog = false;
            this.IsShowDialogMouseUp = false;

            if (param == null)
            {
                Utility.Logger.WriteOperation(
                    "OK Check AutoTransferMouseUp after ServerDisconneced. {0}",
                    Utils.CreatePortIdLog(this.ServerId, this.PortId));
                OnErrorMessageNotifyRequest(LangResource.XmlResources.GetXmlResources().AutoTransferSettingServerDisconnectErrorMessage);
                return;
            }
            if (param is bool && (bool)param == false)
            {
                Utility.Logger.WriteOperation(
                    "Cancelled Check AutoTransferMouseUp. {0}",
                    Utils.CreatePortIdLog(this.ServerId, this.PortId));
                return;
            }
            if (param is TransferInfo)
            {
                var transferInfo = param as TransferInfo;
                var serverInfoList = await this.ingestManager.GetServerInfoAsync(this.ServerId);
                var serverInfo = serverInfoList.First(x => x.ServerId == this.ServerId);
                var transferInfoList = serverInfo.TransferInfoDictionary[1];
                transferInfoList.AutoTransfer = transferInfo.AutoTransfer;
                transferInfoList.MainDestination = transferInfo.MainDestination;
                transferInfoList.MainBackupDestination = transferInfo.MainBackupDestination;
                transferInfoList.SubDestination = transferInfo.SubDestination;
                transferInfoList.SubBackupDestination = transferInfo.SubBackupDestination;
                this.ingestManager.UpdateServerInfoPortSettingAsync(serverInfo);
            }
            else
            {

                if (this.HasProxy == false && string.IsNullOrEmpty(this.MainTransferPath) == true)
                {
                    this.UpdateTransferCheckBoxChecked(false);
                }
                else if (this.HasProxy == true && string.IsNullOrEmpty(this.MainTransferPath) == true && string.IsNullOrEmpty(this.SubTransferPath) == true)
                {
                    this.UpdateTransferCheckBoxChecked(false);
                }
                else
                {
                    this.UpdateTransferCheckBoxChecked(true);
                    if (this.IsRecording == true && string.IsNullOrEmpty(this.FilePath) == false)
                    {
                        this.TryAllTransfer();
                    }

                    this.OnTransferSettingChanged();
                }
            }
        }
        /// <summary>
        /// The 1GbE check runs before the dialog opens, so the user is stopped with an error
        /// instead of a dialog.
        /// </summary>
        private void DialogOpenAction()
        {
            if (this.Has1GbEAutoTransferError() == true)
            {
                OnErrorMessageNotifyRequest(LangResource.XmlResources.GetXmlResources().AutoTransfer1GbErrorMessage);
                return;
            }
            this.IsShowDialogMouseUp = true;
        }
        /// <summary>
        /// Toggles simul-play only when not recording. The IsSimulPlayMode setter also ignores
        /// changes during recording.
        /// </summary>
        private void InvertLiveStateAction()
        {
            if (this.IsRecording == false)
            {
                this.IsSimulPlayMode = !(this.isSimulPlayMode);
            }
        }
        /// <summary>
        /// Without a proxy, for example with main "D:\" and backup "E:\", the content is "D:\ /
        /// E:\" and the tooltip is visible. With a proxy, the localized template receives the main
        /// text, the sub text and a newline. Only a main or sub path makes the tooltip visible.
        /// </summary>
        private void UpdateIsTransferToolTipVisible()
        {
            if (HasProxy)
            {
                var mainTransferToolTipContent =
                    this.CreateAutoTransferToolTipText(this.MainTransferPath, this.MainBackupTransferPath);
                var subTransferToolTipContent =
                    this.CreateAutoTransferToolTipText(this.SubTransferPath, this.SubBackupTransferPath);
                this.TransferToolTipContent = string.Format(LangResource.XmlResources.GetXmlResources().TransferToolTipContent,
                    mainTransferToolTipContent, subTransferToolTipContent, System.Environment.NewLine);
                this.IsTransferToolTipVisible = string.IsNullOrEmpty(this.MainTransferPath) == false ||
                    string.IsNullOrEmpty(this.SubTransferPath) == false;
            }
            else
            {
                this.TransferToolTipContent =
                    this.CreateAutoTransferToolTipText(this.MainTransferPath, this.MainBackupTransferPath);
                this.IsTransferToolTipVisible = string.IsNullOrEmpty(this.MainTransferPath) == false;
            }
        }
        /// <summary>
        /// Shows "primary / backup" when a backup exists and the primary alone otherwise. An empty
        /// primary with a set backup gives " / backup".
        /// </summary>
        private string CreateAutoTransferToolTipText(string primary, string backup)
        {
            if (string.IsNullOrEmpty(backup) == false)
            {
                return string.Format("{0} / {1}", primary, backup);
            }
            return primary;
        }

        /// <summary>
        /// Only destinations whose begin flag is set are passed on. The other side is sent as an
        /// empty string, and when both sides are empty no TransferRequest is raised.
        /// </summary>
        private void TryTransfer(
            string fileName, string primaryPath, string backupPath,
            bool primaryTransfer, bool backupTransfer, bool isSub = false)
        {
            var primary = string.Empty;
            if (primaryTransfer)
            {
                primary = primaryPath;
            }

            var backup = string.Empty;
            if (backupTransfer)
            {
                backup = backupPath;
            }

            if (string.IsNullOrEmpty(primary) == false || string.IsNullOrEmpty(backup) == false)
            {
                // The log records FilePath even for proxy requests, where fileName is the derived
                // proxy name.
                Utility.Logger.WriteInfo(
                        "TransferRequest ServerId: {0}, Port: {1}, FileName: {2}, Dest: [{3},{4}]",
                        this.ServerId, this.PortId, this.FilePath, primary, backup);

                this.OnTransferRequest(fileName, primary, backup, isSub);
            }
        }

        /// <summary>
        /// Returns true when the destination should blink: constructing DriveInfo from the path
        /// throws, or the drive is not transferable or does not exist. For the three server models
        /// listed below, the result is forced to false after the drive check.
        /// </summary>
        internal static bool CheckedBlink(string path, int serverId)
        {
            var isBlink = false;

            try
            {
                var driveInfo = new System.IO.DriveInfo(path);
                if (Utils.IsTransferableDrive(driveInfo) == false
                    || Utils.IsDriveExist(driveInfo) == false)
                {
                    isBlink = true;
                }
            }
            catch (Exception)
            {
                isBlink = true;
            }

            // For these server models a destination never blinks, whatever the drive check found,
            // so TryAllTransfer always marks it as transferring.
            var serverType = ServerConnectionManager.GetInstance().GetServerModel(serverId);
            switch (serverType)
            {
                case ServerModel.HP_IPRDuo100:
                case ServerModel.HP_IPR200C:
                case ServerModel.HP_IPR200:
                    isBlink = false;
                    break;
                default:
                    break;
            }

            return isBlink;
        }

        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe between the null check and the
        /// call cannot cause a null invocation.
        /// </summary>
        private void OnStartRequest()
        {
            var handler = this.StartRequest;
            if (handler != null)
            {
                handler(this, new RecordingRequestEventArgs(this.ServerId, this.PortId));
            }
        }

        private void OnStopRequest()
        {
            var handler = this.StopRequest;
            if (handler != null)
            {
                handler(this, new RecordingRequestEventArgs(this.ServerId, this.PortId));
            }
            
        }

        /// <summary>
        /// isSub tells the listener that the source is the proxy file and the destinations are the
        /// sub pair.
        /// </summary>
        private void OnTransferRequest(string srcFile, string dstPath, string backupPath, bool isSub = false)
        {
            var handler = this.TransferRequest;
            if (handler != null)
            {
                var args = new TransferRequestEventArgs(this.ServerId, this.PortId, srcFile, dstPath, backupPath, isSub);
                handler(this, args);
            }
        }

        /// <summary>
        /// Carries only the port ids. Listeners read the current settings from this instance.
        /// </summary>
        private void OnTransferSettingChanged()
        {
            var handler = this.TransferSettingChanged;
            if (handler != null)
            {
                var args = new PortRequestEventArgs(this.ServerId, this.PortId);
                handler(this, args);
            }
        }

        #region IngestManagerイベントハンドラ

        /// <summary>
        /// Schedules simul-play when a non-empty file name arrives for this port in simul-play
        /// mode. The flag is set under the lock before scheduling, so this handler and
        /// OnStartRecordingCompleted together schedule at most one request.
        /// </summary>
        private void OnFilePathChanged(object sender, FilePathChangedEventArgs e)
        {
            lock (this.simulPlayRequestedLockObj)
            {
                if (e.ServerId == this.ServerId &&
                    e.PortId == this.PortId &&
                    this.IsSimulPlayMode &&
                    string.IsNullOrEmpty(e.Name) == false &&
                    this.simulPlayRequested == false)
                {
                    this.simulPlayRequested = true;
                    // The task sleeps WaitForOpen (2000 ms) and then the continuation raises the
                    // playback request. For example, a file on port 3 is requested for playback on
                    // port 4 at the multi framerate.
                    Task
                        .Factory
                        .StartNew(() =>
                    {
                        System.Threading.Thread.Sleep(WaitForOpen);
                    })
                        .ContinueWith((T) =>
                    {
                        var handler = this.SimulPlaybackRequest;
                        if (handler != null)
                        {
                            handler(this, new ClipOpenAndPlaybackRequestEventArgs(this.ServerId, this.PortId + 1, e.Name, Framerate.Multi));
                        }
                        this.recordingFileName = e.Name;
                    });
                }
            }
        }

        /// <summary>
        /// Same scheduling as OnFilePathChanged, triggered when recording start completes. It uses
        /// e.FileName and does not require that name to be non-empty.
        /// </summary>
        private void OnStartRecordingCompleted(object sender, StartRecordingCompletedEventArgs e)
        {
            lock (this.simulPlayRequestedLockObj)
            {
                if (e.ServerId == this.ServerId &&
                    e.PortId == this.PortId &&
                    this.IsSimulPlayMode &&
                    this.simulPlayRequested == false)
                {
                    this.simulPlayRequested = true;
                    Task
                        .Factory
                        .StartNew(() =>
                    {
                        System.Threading.Thread.Sleep(WaitForOpen);
                    })
                        .ContinueWith((T) =>
                    {
                        var handler = this.SimulPlaybackRequest;
                        if (handler != null)
                        {
                            handler(this, new ClipOpenAndPlaybackRequestEventArgs(this.ServerId, this.PortId + 1, e.FileName, Framerate.Multi));
                            simulPlayRequested = true;
                        }
                        this.recordingFileName = e.FileName;
                    });
                }
            }
        }
        #endregion
        /// <summary>
        /// Called by both dialog-flag setters with the flag's new value.
        /// </summary>
        private void OnDialogOpenedOrClosed(bool opened)
        {
            var handler = this.DialogOpenedOrClosed;
            if (handler != null)
            {
                handler(this, new InnerPropertyChangedEventArgs<bool>(opened));
            }
        }
        #endregion
        #region メンバ
        private bool isOpen;
        private bool isRecording;
        private bool isPlayback;

        private bool isMainTransferBlink = false;
        private bool isMainBackupTransferBlink = false;
        private bool isSubTransferBlink = false;
        private bool isSubBackupTransferBlink = false;

        private StatusType signal;
        private bool isSelected = false;

        private bool hasProxy;
        private string mainTransferPath;
        private string mainBackupTransferPath;
        private string subTransferPath;
        private string subBackupTransferPath;
        private bool isTransferToolTipVisible = false;
        private object transferToolTipContent = null;
        private bool isTransferCheckBoxChecked = false;
        private RecControl.MVVM.Command<object> autoTransferCheckedCommand;
        private RecControl.MVVM.Command<object> autoTransferMouseUpCommand;
        private bool isShowDialog = false;
        private bool isShowDialogMouseUp = false;
        private RecControl.MVVM.Command dialogOpenCommand;
        private IngestManager ingestManager;

        /// <summary>
        /// Defaults to DateTime.MinValue, so the first REC click is always past the disable window.
        /// </summary>
        private DateTime recButtonClickedTime;
        private bool isSimulPlayMode;
        private ICommand invertLiveStateCommmand;
        private string recordingFileName;
        /// <summary>
        /// True from the moment a simul-play request is scheduled until this port reports
        /// SignalOutStop. While it is true, further file-name events schedule nothing.
        /// </summary>
        private bool simulPlayRequested;
        #endregion
    }
}
