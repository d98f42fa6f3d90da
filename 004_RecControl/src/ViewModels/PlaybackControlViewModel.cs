/*
 * Turns the playback panel of one player port into request events, so the listener that owns the
 * connection to the server does the actual playing. Button view models and bindable commands log
 * the user's action, work out a speed, frame, position or timecode, and raise one of the request
 * events tagged with ServerId and PortId. The ingest manager reports back through server-info,
 * clip-info, status and speed-change events. Those handlers set ServerType, load the per-model
 * speed ladders and, for the BPU4800 only, keep the fps selection list in step with the clip frame
 * rate. InitializePlaybackControl must run with a known ServerType before the fast forward or
 * rewind buttons are used.
 */
#region Using

using LangResource;
using Ingest;
using Ingest.MWA;
using Ingest.Data;
using Ingest.Device;
using RecControl.Behaviors;
using RecControl.Converters;
using RecControl.InternalEventArgs;
using RecControl.MVVM;
using RecControl.MVVM.Controls;
using RecControl.Utilitys;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Utility;
using Utils = RecControl.Utilitys.Utils;

#endregion

namespace RecControl.ViewModels
{
    /// <summary>
    /// View model for one playback port's transport panel, identified by Number, ServerId and
    /// PortId.
    /// </summary>
    public class PlaybackControlViewModel : PortViewModelBase
    {

        #region Static Fields

        /// <summary>
        /// Reverse shuttle steps for each server model, ordered from slowest to fastest.
        /// SetFastbackwardSpeedValue moves one entry along this list on each F REV press. A
        /// ServerType missing from this map makes InitializePlaybackControl throw
        /// KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<ServerModel, List<float>> FastbackwardSpeedMap = new Dictionary<ServerModel, List<float>>
            {
                { ServerModel.V860, new List<float> { -2f, -3f, -4f, -6f, -8f, -50f } },
                { ServerModel.V8120, new List<float> { -2f, -3f, -4f, -6f, -8f, -16f, -50f } },
                { ServerModel.BPU4800, new List<float> { -2f, -4f, -8f, -16f, -50f } },
                { ServerModel.PWS4400, new List<float> { -2f, -4f, -8f, -16f, -50f } },
                { ServerModel.PWS4500, new List<float> { -2f, -4f, -8f, -16f, -50f } },
                { ServerModel.HDCU3500, new List<float> { -2f, -4f, -8f, -16f, -50f } },
                { ServerModel.HDCU5500, new List<float> { -2f, -4f, -8f, -16f, -50f } },
                { ServerModel.HDCU5000, new List<float> { -2f, -4f, -8f, -16f, -50f } },
                { ServerModel.VS1000, new List<float> { -2f, -3f, -4f, -6f, -8f, -16f, -50f } },
                { ServerModel.VS1000_BPU, new List<float> { -2f, -3f, -4f, -6f, -8f, -16f, -50f } },
                { ServerModel.VS1000_P2, new List<float> { -2f, -3f, -4f, -6f, -8f, -16f, -50f } },
            };

        /// <summary>
        /// Forward shuttle steps for each server model, ordered from slowest to fastest.
        /// SetFastforwardSpeedValue moves one entry along this list on each F FWD press. The model
        /// keys match FastbackwardSpeedMap exactly.
        /// </summary>
        private static readonly Dictionary<ServerModel, List<float>> FastforwardSpeedMap = new Dictionary<ServerModel, List<float>>
            {
                { ServerModel.V860, new List<float> { 2f, 3f, 4f, 6f, 8f, 50f } },
                { ServerModel.V8120, new List<float> { 2f, 3f, 4f, 6f, 8f, 16f, 50f } },
                { ServerModel.BPU4800, new List<float> { 2f, 4f, 8f, 16f, 50f } },
                { ServerModel.PWS4400, new List<float> { 2f, 4f, 8f, 16f, 50f } },
                { ServerModel.PWS4500, new List<float> { 2f, 4f, 8f, 16f, 50f } },
                { ServerModel.HDCU3500, new List<float> { 2f, 4f, 8f, 16f, 50f } },
                { ServerModel.HDCU5500, new List<float> { 2f, 4f, 8f, 16f, 50f } },
                { ServerModel.HDCU5000, new List<float> { 2f, 4f, 8f, 16f, 50f } },
                { ServerModel.VS1000, new List<float> { 2f, 3f, 4f, 6f, 8f, 16f, 50f } },
                { ServerModel.VS1000_BPU, new List<float> { 2f, 3f, 4f, 6f, 8f, 16f, 50f } },
                { ServerModel.VS1000_P2, new List<float> { 2f, 3f, 4f, 6f, 8f, 16f, 50f } },
            };

        #endregion

        #region Fields

        /// <summary>
        /// Both fields refer to the shared static lists from the speed maps, so no instance may
        /// change their contents.
        /// </summary>
        private List<float> fastforwardSpeedList;
        private List<float> fastbackwardSpeedList;
        private bool isPlayback;
        private bool isFrameChase;
        private bool isOpen;
        private float playSpeed;
        private float shuttlePlaySpeed;
        private int duration;
        private int currentFrame;
        private IngestManager ingestManager;
        /// <summary>
        /// True from OpenAndPlaybackClip until OnClipInfoChanged sees the clip named in
        /// recordingFile, then cues that clip to its end.
        /// </summary>
        private bool isSimulMode;
        private ObservableSynchronizedCollection<string> fpsString;
        /// <summary>
        /// Display text of the chosen BPU4800 rate, one of the FpsString entries or null. Internal
        /// code often writes this field directly so that the SelectedSpeedItem setter does not send
        /// a play request.
        /// </summary>
        private string selectedSpeedItem;
        /// <summary>
        /// Makes the BPU4800 fps list and its three extra ingest manager subscriptions happen only
        /// once per instance.
        /// </summary>
        private bool initialActivation;
        /// <summary>
        /// Clip name given to OpenAndPlaybackClip, compared with ClipInfoChanged clip names while
        /// in simul mode.
        /// </summary>
        private string recordingFile;
        private Messenger errorMessenger;
        private Command loopCommand;
        private Command<object> openCommand;
        private Command<int> cueUpCommand;
        private Command<double> speedChangeCommand;
        /// <summary>
        /// Serializes InitializePlaybackControl, which runs on the caller's thread from
        /// OnUpdateServerInfoCompleted and on the UI thread from OnGetSingleServerInfoCompleted.
        /// </summary>
        private object lockObject = new object();

        #endregion

        #region Construtors

        /// <summary>
        /// Parameterless form: it has no ingest manager and no buttons, so Dispose finds nothing to
        /// unsubscribe.
        /// </summary>
        public PlaybackControlViewModel()
        {
            this.IsVisible = false;
            this.isSimulMode = false;
        }

        public PlaybackControlViewModel(int number, int serverId, int portId, IngestManager ingestManager)
        {
            // Set first so that the first BPU4800 initialization builds the fps list.
            this.initialActivation = true;
            this.IsVisible = false;
            this.Number = number;
            this.ServerId = serverId;
            this.PortId = portId;
            this.ingestManager = ingestManager;
            // ServerType is unknown at construction time, so initialization waits for either of
            // these two server-info events.
            this.ingestManager.UpdateServerInfoCompleted += this.OnUpdateServerInfoCompleted;
            this.ingestManager.GetSingleServerInfoCompleted += this.OnGetSingleServerInfoCompleted;
            // Converts a shuttle value of 0 back into a play speed with the same converter the
            // view uses.
            this.shuttlePlaySpeed = (float)(double)new ShuttleValueConverter().ConvertBack(0d, null, null, CultureInfo.CurrentCulture);

            this.CloseButton = new ButtonViewModel(this.CloseAction);
            this.PlayButton = new ButtonViewModel(this.PlayAction);
            this.StopButton = new ButtonViewModel(this.StopAction);
            this.NextFrameButton = new ButtonViewModel(this.NextFrameAction);
            this.PreviousFrameButton = new ButtonViewModel(this.PreviousFrameAction);
            this.FastRewindButton = new ButtonViewModel(this.FastRewindAction);
            this.FastForwardButton = new ButtonViewModel(this.FastForwardAction);
            this.TopButton = new ButtonViewModel(this.TopAction);
            this.EndButton = new ButtonViewModel(this.EndAction);
            this.TimecodeVM = new TimecodeViewModel(false);
            // Return sends the typed timecode only while the timecode box is in jump mode. Escape
            // always raises the escape request with the current field values.
            this.TimecodeVM.KeyPressed += (sender, e) =>
            {
                switch (e.Key)
                {
                    case Key.Return:
                        if (this.TimecodeVM.IsJumpMode)
                        {
                            this.OnCueupTimecodeRequest();
                        }
                        break;
                    case Key.Escape:
                        this.OnEscapeTimecodeRequest();
                        break;
                }
            };
        }
        #endregion

        #region Override Destructor

        ~PlaybackControlViewModel()
        {
            this.isSimulMode = false;
        }

        #endregion

        #region Event

        #region Event Handler

        /// <summary>
        /// The view model never drives the player itself. Each of these requests carries ServerId
        /// and PortId so one listener can serve many ports, and each is raised only when someone is
        /// subscribed.
        /// </summary>
        public event EventHandler<PlaybackRequestEventArgs> OpenRequest;
        public event EventHandler<PlaybackRequestEventArgs> CloseRequest;
        public event EventHandler<PlaybackRequestEventArgs> PlayRequest;
        public event EventHandler<PlaybackRequestEventArgs> StopRequest;
        public event EventHandler<PlaybackRequestEventArgs> SpeedChangeRequest;
        public event EventHandler<PlaybackRequestEventArgs> CueupTimecodeRequest;
        public event EventHandler<PlaybackRequestEventArgs> EscapeTimecodeRequest;
        public event EventHandler<PlaybackRequestEventArgs> GotoFrameRequest;
        public event EventHandler<PlaybackRequestEventArgs> CueupPositionRequest;
        public event EventHandler<PlaybackRequestEventArgs> NextFrameRequest;
        public event EventHandler<PlaybackRequestEventArgs> PreviousFrameRequest;
        public event EventHandler<PlaybackRequestEventArgs> LoopRequest;
        public event EventHandler<ErrorNotifyRequestEventArgs> ErrorMessageNotifyRequest;

        #endregion

        #endregion

        #region Public Properties

        /// <summary>
        /// Window Title
        /// </summary>
        public string Title
        {
            // Puts the port Number into the localized prefix format, for example port 3 in a
            // prefix containing {0}.
            get { return string.Format(XmlResources.GetXmlResources().PlayPortPrefix, this.Number); }
        }

        /// <summary>
        /// Flag for being playbacking
        /// </summary>
        public bool IsPlayback
        {
            get
            {
                return this.isPlayback;
            }

            set
            {
                if (value == this.isPlayback)
                    return;

                this.isPlayback = value;

                this.NotifyPropertyChanged("IsPlayback");
            }
        }

        /// <summary>
        /// Flag for being frame-chasing(JogShuttle is being operated and playback is being done)
        /// </summary>
        public bool IsFrameChase
        {
            get
            {
                return this.isFrameChase;
            }

            set
            {
                if (value == this.isFrameChase)
                    return;

                this.isFrameChase = value;

                this.NotifyPropertyChanged("IsFrameChase");
            }
        }

        /// <summary>
        /// Flag for being opened
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return this.isOpen;
            }

            set
            {                
                // Runs before the equality check, so the timecode box's editability follows every
                // assignment even when IsOpen does not change.
                this.TimecodeVM.IsEditable = value;

                if (value == this.isOpen)
                    return;

                this.isOpen = value;

                this.NotifyPropertyChanged("IsOpen");
            }
        }

        /// <summary>
        /// Playback speed
        /// </summary>
        public float PlaySpeed
        {
            get
            {
                return this.playSpeed;
            }

            set
            {
                if (value == this.playSpeed)
                    return;

                this.playSpeed = value;
                this.NotifyPropertyChanged("PlaySpeed");
            }
        }

        /// <summary>
        /// Speed carried by the next PlayRequest. PlayAction, SetPlaySpeed, the fast step methods
        /// and OpenAndPlaybackClip write it, and OnPlayRequest reads it.
        /// </summary>
        public float SpeedSetValue { get; set; }

        /// <summary>
        /// Duration (frame count)
        /// </summary>
        public int Duration
        {
            get
            {
                return this.duration;
            }
            set
            {
                if (value == this.duration)
                    return;

                this.duration = value;

                this.NotifyPropertyChanged("Duration");
            }
        }

        /// <summary>
        /// Current postion (frame count)
        /// </summary>
        public int CurrentFrame
        {
            get
            {
                return this.currentFrame;
            }
            set
            {
                if (value == this.currentFrame)
                    return;

                this.currentFrame = value;

                this.NotifyPropertyChanged("CurrentFrame");
            }
        }

        public ServerModel ServerType { get; set; }

        /// <summary>
        /// Gates every BPU4800-only path: the fps selection, the extra event subscriptions and the
        /// speed handling in PlayAction.
        /// </summary>
        public bool IsBPU4800
        {
            get
            {
                return this.ServerType == ServerModel.BPU4800;
            }
        }

        /// <summary>
        /// Set by OpenAndPlaybackClip. While true, OnStatusChanged does not fill in a default rate
        /// when playing starts.
        /// </summary>
        public bool IsStartChasePlayback { get; set; }

        /// <summary>
        /// Every FPSItems value in enum order, filled once during BPU4800 initialization.
        /// </summary>
        public List<FPSItems> FpsList { get; set; }

        /// <summary>
        /// Maps each FPSItems value to its rate as culture-formatted text. The text is empty until
        /// SetFpsStrings fills HALF, NORMAL and MULTI, and TF starts as "24".
        /// </summary>
        public Dictionary<FPSItems, String> FpsStringDictionary { get; set; }

        #endregion

        #region Button ViewModel

        public ButtonViewModel CloseButton { get; set; }

        public ButtonViewModel PlayButton { get; set; }

        public ButtonViewModel StopButton { get; set; }

        public ButtonViewModel NextFrameButton { get; set; }

        public ButtonViewModel PreviousFrameButton { get; set; }

        public ButtonViewModel FastForwardButton { get; set; }

        public ButtonViewModel FastRewindButton { get; set; }

        public ButtonViewModel TopButton { get; set; }

        public ButtonViewModel EndButton { get; set; }

        #endregion

        #region GangSettings

        public List<int> GangPortList
        {
            get { return gangPortList; }
            // Replacing the list by reference raises change notices for the two derived
            // properties, because both are computed from it. Changing the existing list in place
            // raises nothing.
            set
            {
                if (!ReferenceEquals(gangPortList, value))
                {
                    gangPortList = value;
                    this.RaisePropertyChanged(() => PrimaryPort);
                    this.RaisePropertyChanged(() => IsLinkToGang);
                }
            }
        }
        private List<int> gangPortList = new List<int>();
        
        public int PrimaryPort
        {
            get
            {
                // Lowest port number in the gang, or 0 when this port leads. Example: Number 3
                // with gang [2,3,4] gives 2. Number 2 with the same gang gives 0.
                return this.IsLinkToGang ? GangPortList.Min() : 0;
            }
        }
        
        public bool IsLinkToGang
        {
            get
            {
                // True only when some gang port has a lower number than this one. The
                // lowest-numbered port in a gang is therefore not linked.
                return GangPortList.Any(x => x < this.Number);
            }
        }

        #endregion

        #region Error Messeage

        public Messenger ErrorMessenger
        {
            get
            {
                // Created on first access and reused afterwards.
                return this.errorMessenger = this.errorMessenger ?? new Messenger();
            }
        }

        #endregion

        #region FPS String Collection

        public ObservableSynchronizedCollection<string> FpsString
        {
            get { return this.fpsString; }
            // Private setter. BPU4800 initialization writes the backing field directly, so
            // building the list raises no change notice of its own.
            private set
            {
                if (!ReferenceEquals(value, this.fpsString))
                {
                    this.fpsString = value;
                    this.RaisePropertyChanged(() => FpsString);
                }
            }
        }

        #endregion

        #region Speed Item

        public string SelectedSpeedItem
        {
            get
            {
                return this.selectedSpeedItem;
            }

            // Assignments are ignored unless the server is a BPU4800. A changed selection made
            // during playback recomputes SpeedSetValue and sends a new play request, so the new
            // rate takes effect at once.
            set
            {
                if (!this.IsBPU4800)
                    return;

                if (value != this.selectedSpeedItem)
                {
                    this.selectedSpeedItem = value;

                    this.RaisePropertyChanged(() => SelectedSpeedItem);

                    if (this.IsPlayback)
                    {
                        this.SetPlaySpeed();
                        this.OnPlayRequest();
                    }
                }
                
            }
        }

        #endregion

        #region Command

        public Command LoopCommand
        {
            get
            {
                // Each command is created on first access and reused, so bindings always see the
                // same instance.
                return this.loopCommand = this.loopCommand ?? new Command(this.LoopAction);
            }
        }

        public Command<object> OpenCommand
        {
            get
            {
                return this.openCommand = this.openCommand ?? new Command<object>(this.OpenAction);
            }
        }

        public Command<int> CueUpCommand
        {
            get
            {
                return this.cueUpCommand = this.cueUpCommand ?? new Command<int>(this.CueUpAction);
            }
        }

        public Command<double> SpeedChangeCommand
        {
            get
            {
                return this.speedChangeCommand = this.speedChangeCommand ?? new Command<double>(this.SpeedChangeAction);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Safe to call again after ServerType changes. The speed ladders are reloaded every time,
        /// while the fps list is built only on the first BPU4800 call. ServerType must be a key of
        /// both speed maps.
        /// </summary>
        public void InitializePlaybackControl()
        {
            lock (this.lockObject)
            {
                // サーバタイプによって使用できるスピードが違うため、
                // ServerIdをバインドする前にスピード最大値を取得
                this.fastbackwardSpeedList = FastbackwardSpeedMap[this.ServerType];
                this.fastforwardSpeedList = FastforwardSpeedMap[this.ServerType];

                if (this.initialActivation && this.ServerType == ServerModel.BPU4800)
                {
                    this.initialActivation = false;
                    this.FpsList = new List<FPSItems>();
                    // Enum.GetValues returns values in ascending numeric order. SetPlaySpeed later
                    // casts a list position back to FPSItems, so positions and enum values have to
                    // line up.
                    foreach (var fps in Enum.GetValues(typeof(FPSItems)))
                    {
                        this.FpsList.Add((FPSItems)fps);
                    }
                    this.FpsStringDictionary = new Dictionary<FPSItems, string>();
                    //表示を簡略化する必要がある場合はここで変更
                    foreach (var fps in FpsList)
                    {
                        this.FpsStringDictionary.Add(fps, string.Empty);
                    }
                    this.FpsStringDictionary[FPSItems.TF] = "24";

                    this.fpsString = new ObservableSynchronizedCollection<string>();
                    // Empty entries show the enum name and filled ones show "<rate> fps". TF, for
                    // example, shows "24 fps" until SetFpsStrings runs.
                    foreach (var fps in this.FpsStringDictionary)
                    {
                        if (!string.IsNullOrEmpty(fps.Value))
                        {
                            this.fpsString.Add(fps.Value + " fps");
                        }
                        else
                        {
                            FPSItems item = (FPSItems)Enum.ToObject(typeof(FPSItems), fps.Key);
                            this.fpsString.Add(item.ToString());
                        }
                    }

                    // Position 4 is the "let the server decide" entry. SetPlaySpeed, EndAction and
                    // the ingest handlers compare against it or select it by this index, so
                    // FPSItems needs at least five values.
                    this.fpsString[4] = "Use BPU Setting";

                    // These subscriptions are made only for the BPU4800, and Dispose removes them
                    // under the same IsBPU4800 check.
                    this.ingestManager.ClipInfoChanged += this.OnClipInfoChanged;
                    this.ingestManager.StatusChanged += this.OnStatusChanged;
                    this.ingestManager.SelectedSpeedChangeRequest += this.OnSelectedSpeedChangeRequest;
                }
            
                //プレイバッククリップ情報取得
                if (this.ServerId != ServerInfo.UndefinedServerId)
                {
                    // Asks for the current clip on this port. The answer arrives later through
                    // ingest manager events.
                    this.ingestManager.GetClipPlayerInfoAsync(this.ServerId, this.PortId);
                }
            }
        }

        /// <summary>
        /// Opens a clip for playback while it may still be recording. The rate becomes the play
        /// speed, and simul mode makes OnClipInfoChanged cue that clip to its end once the port
        /// reports it.
        /// </summary>
        public void OpenAndPlaybackClip(string fileName, int rate)
        {
            Logger.WriteInfo("OpenAndPlaybackClip {0}, ClipName: {1}", Utils.CreatePortIdLog(this.ServerId, this.PortId), fileName);

            this.isSimulMode = true;
            this.IsStartChasePlayback = true;
            this.SpeedSetValue = rate;
            this.recordingFile = fileName;
            this.OnOpenRequest(fileName);
        }

        /// <summary>
        /// Works out SpeedSetValue from the selected fps entry relative to the NORMAL rate, with
        /// both parsed from FpsStringDictionary. Example: NORMAL "60" and MULTI "120" selected
        /// gives 120 / 60 = 2. "Use BPU Setting", or a closed clip, gives exactly 1.
        /// </summary>
        public void SetPlaySpeed()
        {
            if (this.selectedSpeedItem != this.FpsString[4] && this.IsOpen)
            {
                int index = this.fpsString.IndexOf(this.selectedSpeedItem);
                // Requires SetFpsStrings to have written numeric text for the selected item and
                // for NORMAL. Parsing uses the current culture, the same culture that
                // string.Format used to write the text.
                this.SpeedSetValue = (float)(double.Parse(this.FpsStringDictionary[(FPSItems)index]) / double.Parse(this.FpsStringDictionary[FPSItems.NORMAL]));
                if (this.SpeedSetValue == 1d)
                {
                    //等速サーチのとき等速判定されないのでわずかにすり替える
                    this.SpeedSetValue = 1.0000001f;
                }
            }
            else
            {
                this.SpeedSetValue = 1f;
            }
        }

        /// <summary>
        /// Called from outside to refresh the fps labels from the current Framerate on the UI
        /// thread.
        /// </summary>
        public void InitializeSpeedItem()
        {
            this.ExecuteUIThreadAction(() =>
                {
                    this.SetFpsStrings();
                });
        }
        #endregion

        #region Override Methods

        /// <summary>
        /// Unsubscribes every ingest manager handler this instance added and disposes the nine
        /// transport buttons before the base class cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {         
            if (disposing)
            {
                if (this.ingestManager != null)
                {
                    this.ingestManager.UpdateServerInfoCompleted -= this.OnUpdateServerInfoCompleted;
                    this.ingestManager.GetSingleServerInfoCompleted -= this.OnGetSingleServerInfoCompleted;

                    if (this.IsBPU4800)
                    {
                        this.ingestManager.ClipInfoChanged -= this.OnClipInfoChanged;
                        this.ingestManager.StatusChanged -= this.OnStatusChanged;
                        this.ingestManager.SelectedSpeedChangeRequest -= this.OnSelectedSpeedChangeRequest;
                    }
                }

                this.DisposeButtonViewModel(this.CloseButton);
                this.DisposeButtonViewModel(this.PlayButton);
                this.DisposeButtonViewModel(this.StopButton);
                this.DisposeButtonViewModel(this.NextFrameButton);
                this.DisposeButtonViewModel(this.PreviousFrameButton);
                this.DisposeButtonViewModel(this.FastRewindButton);
                this.DisposeButtonViewModel(this.FastForwardButton);
                this.DisposeButtonViewModel(this.TopButton);
                this.DisposeButtonViewModel(this.EndButton);
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        private void DisposeButtonViewModel(ButtonViewModel vm)
        {
            if (vm != null)
                vm.Dispose();
        }

        #region Command Methods

        private void OpenAction(object param)
        {
            // The view passes the clip name and its transfer status as a tuple.
            var tuple = param as Tuple<string, TransferStatus>;
            var clipName = tuple.Item1;
            var status = tuple.Item2;

            // A clip still being retrieved, or whose retrieval is being cancelled, is not opened.
            // The user gets the localized error through ErrorMessageNotifyRequest instead.
            if (status == TransferStatus.Retrieving || status == TransferStatus.Cancelling_Retrieve)
            {
                this.OnErrorMessageNotifyRequest(XmlResources.GetXmlResources().ServerListPlayRetrieveErrorMessage);
                return;
            }

            Logger.WriteOperation("Open file: {0}", clipName);
            this.OnOpenRequest(clipName);
        }

        private void CueUpAction(int frame)
        {
            Logger.WriteOperation("Clicked CueUp frame: {0}", frame);
            this.OnGotoFrameRequest(frame);
        }

        private void SpeedChangeAction(double newPlaySpeed)
        {
            Logger.WriteOperation("Draged Slider speed: {0}", newPlaySpeed);
            this.OnSpeedChangeRequest((float)newPlaySpeed);
        }

        private void CloseAction()
        {
            Logger.WriteOperation("Clicked Unload button. PortId: {0}", this.PortId);
            this.OnCloseRequest();
        }


        /// <summary>
        /// Non-BPU4800 servers always play at speed 1. The BPU4800 plays at the rate chosen in the
        /// fps list.
        /// </summary>
        private void PlayAction()
        {
            Logger.WriteOperation("Clicked PLAY button. PortId: {0}", this.PortId);
            if (!this.IsBPU4800)
            {
                this.SpeedSetValue = 1;
            }
            else
            {
                this.SetPlaySpeed();
            }
            
            this.OnPlayRequest();
        }

        private void StopAction()
        {
            Logger.WriteOperation("Clicked STOP button PortId: {0}", this.PortId);
            this.OnStopRequest();
        }

        private void NextFrameAction()
        {
            Logger.WriteOperation("Clicked NextFrame button. PortId: {0}", this.PortId);
            this.OnNextFrameRequest();
        }

        private void PreviousFrameAction()
        {
            Logger.WriteOperation("Clicked PreviouseFrame button. PortId: {0}", this.PortId);
            this.OnPreviouseFrameRequest();
        }

        private void FastForwardAction()
        {
            Logger.WriteOperation("Clicked F FWD button. PortId: {0}", this.PortId);
            this.SetFastforwardSpeedValue();
            this.OnPlayRequest();
        }

        /// <summary>
        /// Moves one step faster along the forward ladder, starting from the current PlaySpeed
        /// rounded down. Example on a V860: 4 becomes 6. A speed that is not on the ladder, such as
        /// 1 or -4, becomes 2. At the top step (50) SpeedSetValue keeps its previous value.
        /// </summary>
        private void SetFastforwardSpeedValue()
        {
            var currentSpeed = (float)Math.Floor(this.PlaySpeed);
            var nowSpeedIndex = this.fastforwardSpeedList.IndexOf(currentSpeed);

            if (nowSpeedIndex == -1)
            {
                this.SpeedSetValue = 2;
                return;
            }

            if (nowSpeedIndex + 1 < this.fastforwardSpeedList.Count)
            {
                this.SpeedSetValue = this.fastforwardSpeedList[nowSpeedIndex + 1];
            }
        }

        private void FastRewindAction()
        {
            Logger.WriteOperation("Clicked F REV button. PortId: {0}", this.PortId);
            this.SetFastbackwardSpeedValue();
            this.OnPlayRequest();
        }

        /// <summary>
        /// Same stepping on the reverse ladder. Math.Floor rounds negative speeds away from zero,
        /// so -2.5 looks up -3. Example on a BPU4800: -2 becomes -4. Any speed that is not on the
        /// ladder starts at -2.
        /// </summary>
        private void SetFastbackwardSpeedValue()
        {
            var currentSpeed = (float)Math.Floor(this.PlaySpeed);
            var nowSpeedIndex = this.fastbackwardSpeedList.IndexOf(currentSpeed);

            if (nowSpeedIndex == -1)
            {
                this.SpeedSetValue = -2;
                return;
            }

            if (nowSpeedIndex + 1 < this.fastbackwardSpeedList.Count)
            {
                this.SpeedSetValue = this.fastbackwardSpeedList[nowSpeedIndex + 1];
            }
        }

        private void TopAction()
        {
            Logger.WriteOperation("Clicked Top button. PortId: {0}", this.PortId);
            this.OnCueupPositionRequest(Position.Sof);
        }

        private void EndAction()
        {
            Logger.WriteOperation("Clicked End button. PortId: {0}", this.PortId);
            this.OnCueupPositionRequest(Position.Eof);

            // During a frame chase on a BPU4800, jumping to the end switches the rate back to the
            // server setting. The field is set directly so the setter sends no new play request.
            if(this.IsBPU4800 && this.IsFrameChase)
            {
                this.ExecuteUIThreadAction(() =>
                {
                    this.selectedSpeedItem = this.FpsString[4];
                    this.RaisePropertyChanged(() => SelectedSpeedItem);
                });
            }
        }

        private void LoopAction()
        {
            Logger.WriteOperation("Clicked Repeat Playback button. PortId: {0}", this.PortId);
            this.OnLoopRequest();
        }

        #endregion

        #region Event handler methods

        /// <summary>
        /// The On... helpers below read the event into a local first, so the null check and the
        /// call use the same delegate even if a subscriber leaves in between.
        /// </summary>
        private void OnSpeedChangeRequest(float newPlaySpeed)
        {
            var handler = this.SpeedChangeRequest;
            if (handler != null)
            {
                handler(this, new PlaybackRequestEventArgs(this.ServerId, this.PortId, newPlaySpeed));
            }
        }

        private void OnOpenRequest(string fileName)
        {
            var handler = this.OpenRequest;
            if (handler != null)
            {
                var args = new PlaybackRequestEventArgs(this.ServerId, this.PortId, fileName);
                handler(this, args);
            }
        }

        private void OnCloseRequest()
        {
            var handler = this.CloseRequest;
            if (handler != null)
            {
                handler(this, new PlaybackRequestEventArgs(this.ServerId, this.PortId));
            }
        }

        /// <summary>
        /// Sends whatever SpeedSetValue holds, so callers must set it before calling this.
        /// </summary>
        private void OnPlayRequest()
        {
            var handler = this.PlayRequest;
            if (handler != null)
            {
                handler(this, new PlaybackRequestEventArgs(this.ServerId, this.PortId, this.SpeedSetValue));
            }
        }

        private void OnStopRequest()
        {
            var handler = this.StopRequest;
            if (handler != null)
            {
                handler(this, new PlaybackRequestEventArgs(this.ServerId, this.PortId));
            }
        }

        private void OnCueupTimecodeRequest()
        {
            var handler = this.CueupTimecodeRequest;
            if (handler != null)
            {
                // Any format text other than the NDF name is treated as drop frame.
                var mode = this.TimecodeVM.Format == Ingest.Data.FrameMode.NDF.ToString() ?
                                Ingest.Data.FrameMode.NDF : Ingest.Data.FrameMode.DF;   
                             
                var tc = new Ingest.Data.Timecode(mode, 
                                                  this.TimecodeVM.Hour,
                                                  this.TimecodeVM.Minute,
                                                  this.TimecodeVM.Second,
                                                  this.TimecodeVM.Frame,
                                                  this.TimecodeVM.Field);

                Logger.WriteOperation("Input Timecode. {0}, timecode: {1}", Utils.CreatePortIdLog(this.ServerId, this.PortId), tc.ToTimeString());

                var e = new PlaybackRequestEventArgs(this.ServerId, this.PortId, tc);
                // Jump mode is cleared before the request goes out, and only when someone is
                // listening.
                this.TimecodeVM.IsJumpMode = false;
                handler(this, e);
            }
        }

        private void OnEscapeTimecodeRequest()
        {
            var handler = this.EscapeTimecodeRequest;
            if (handler != null)
            {
                // Builds the same timecode as a cue-up but does not log it and leaves jump mode
                // unchanged.
                var mode = this.TimecodeVM.Format == Ingest.Data.FrameMode.NDF.ToString() ?
                                Ingest.Data.FrameMode.NDF : Ingest.Data.FrameMode.DF;

                var tc = new Ingest.Data.Timecode(mode,
                                                  this.TimecodeVM.Hour,
                                                  this.TimecodeVM.Minute,
                                                  this.TimecodeVM.Second,
                                                  this.TimecodeVM.Frame,
                                                  this.TimecodeVM.Field);
                var e = new PlaybackRequestEventArgs(this.ServerId, this.PortId, tc);
                handler(this, e);
            }
        }

        private void OnGotoFrameRequest(int frame)
        {
            var handler = this.GotoFrameRequest;
            if (handler != null)
            {
                handler(this, new PlaybackRequestEventArgs(this.ServerId, this.PortId, frame));
            }
        }

        private void OnCueupPositionRequest(Position position)
        {
            var handler = this.CueupPositionRequest;
            if (handler != null)
            {
                handler(this, new PlaybackRequestEventArgs(this.ServerId, this.PortId, position));
            }
        }

        private void OnNextFrameRequest()
        {
            var handler = this.NextFrameRequest;
            if (handler != null)
            {
                handler(this, new PlaybackRequestEventArgs(this.ServerId, this.PortId));
            }
        }

        private void OnPreviouseFrameRequest()
        {
            var handler = this.PreviousFrameRequest;
            if (handler != null)
            {
                handler(this, new PlaybackRequestEventArgs(this.ServerId, this.PortId));
            }
        }

        private void OnLoopRequest()
        {
            var handler = this.LoopRequest;
            if (handler != null)
            {
                // Sends the inverted IsLoop value, so each press asks for a toggle.
                handler(this, new PlaybackRequestEventArgs(this.ServerId, this.PortId, !this.IsLoop));
            }
        }

        private void OnErrorMessageNotifyRequest(string message)
        {
            var handler = this.ErrorMessageNotifyRequest;
            if (handler != null)
            {
                var args = new ErrorNotifyRequestEventArgs(this.ServerId, this.PortId, message);
                handler(this, args);
            }
        }

        /// <summary>
        /// Shows the message through ErrorMessenger on the UI thread.
        /// </summary>
        private void RaiseErrorMessenger(string message)
        {
            this.ExecuteUIThreadAction(() =>
            {
                string detail = message;
                this.ErrorMessenger.Raise(new Message(detail), m =>
                {
                    bool? result = m.Response as bool?;
                });
            });
        }

        /// <summary>
        /// Rebuilds the HALF, NORMAL and MULTI labels when the stored text no longer matches
        /// Framerate, keeping the selection at the same list position. Example: Field 59.94 and
        /// Multi 2 give "29.97 fps", "59.94 fps" and "120 fps", because MULTI is round(59.94) = 60
        /// times 2. A null Framerate changes nothing.
        /// </summary>
        private void SetFpsStrings()
        {
            if (Framerate != null)
            {
                if (!string.Format("{0}", this.Framerate.Field).Equals(this.FpsStringDictionary[FPSItems.NORMAL]) || !string.Format("{0}", (Math.Round(this.Framerate.Field)) * this.Framerate.Multi).Equals(this.FpsStringDictionary[FPSItems.MULTI]))
                {
                    double wf;
                    //MulitがF以外でポートの初期化完了前なら、selectedspeedはなしにする
                    if (!string.Format("{0}", this.Framerate.Field).Equals(this.FpsStringDictionary[FPSItems.NORMAL]) || !double.TryParse(this.FpsStringDictionary[FPSItems.MULTI], out wf) || (double.TryParse(this.FpsStringDictionary[FPSItems.MULTI], out wf) && (Math.Round(this.Framerate.Field) * this.Framerate.Multi) != double.Parse(this.FpsStringDictionary[FPSItems.MULTI])))
                    {
                        // With nothing selected yet, NORMAL (position 2) is used so previousIndex
                        // refers to a real entry.
                        if (selectedSpeedItem == null)
                        {
                            selectedSpeedItem = this.FpsString[2];
                        }

                        var previousIndex = this.fpsString.IndexOf(this.selectedSpeedItem);
                        #region 文字列部分
                        this.FpsStringDictionary[FPSItems.HALF] = string.Format("{0}", (double)this.Framerate.Field * 0.5);
                        this.FpsStringDictionary[FPSItems.NORMAL] = string.Format("{0}", this.Framerate.Field);
                        this.FpsStringDictionary[FPSItems.MULTI] = string.Format("{0}", (Math.Round(this.Framerate.Field)) * this.Framerate.Multi);
                        this.FpsString[1] = this.FpsStringDictionary[FPSItems.HALF] + " fps";
                        this.FpsString[2] = this.FpsStringDictionary[FPSItems.NORMAL] + " fps";
                        this.FpsString[3] = this.FpsStringDictionary[FPSItems.MULTI] + " fps";
                        this.RaisePropertyChanged(() => FpsString);
                        #endregion
                        // The selection is restored by position, because the text at that position
                        // has just changed.
                        this.selectedSpeedItem = this.FpsString[previousIndex];
                        this.RaisePropertyChanged(() => SelectedSpeedItem);
                    }
                }
            }

        }

        #endregion

        #region ingestManager event handler
        /// <summary>
        /// Reacts only to its own server, and runs initialization on the thread that raised the
        /// event.
        /// </summary>
        private void OnUpdateServerInfoCompleted(object sender, Ingest.MWA.ServerInfoEventArgs e)
        {
            if (this.ServerId != e.TargetServerInfo.ServerId)
                return;

            Logger.WriteInfo("UpdateServerInfoCompleted ServerId: {0}, ServerModel: {1}", this.ServerId, e.TargetServerInfo.ServerModel);
            this.ServerType = e.TargetServerInfo.ServerModel;
            this.InitializePlaybackControl();
        }

        /// <summary>
        /// Same as OnUpdateServerInfoCompleted, except initialization is marshalled to the UI
        /// thread.
        /// </summary>
        private void OnGetSingleServerInfoCompleted(object sender, Ingest.MWA.ServerInfoEventArgs e)
        {
            //Player生成前に詳細画面が開かれるとこちらが先に後呼ばれるときが無くもないので
            if (this.ServerId != e.TargetServerInfo.ServerId)
                return;

            Logger.WriteInfo("UpdateServerInfoCompleted ServerId: {0}, ServerModel: {1}", this.ServerId, e.TargetServerInfo.ServerModel);
            this.ExecuteUIThreadAction(() =>
            {
                this.ServerType = e.TargetServerInfo.ServerModel;
                this.InitializePlaybackControl();
            });
        }

        /// <summary>
        /// BPU4800 only, and only for this port: updates Framerate from the clip and then refreshes
        /// the fps list on the UI thread.
        /// </summary>
        private void OnClipInfoChanged(object sender, ClipInfoChangedEventArgs e)
        {
            //Playerでしか使わないので
            if (!this.IsBPU4800 ||
                e.ServerId != this.ServerId ||
                e.PortId != this.PortId)
                return;

            //Framerateが確定していない場合はレートが変わっていないとみなす
            this.SetFramerate(e.Framerate);

            this.ExecuteUIThreadAction(() =>
                {
                    this.SetFpsStrings();

                    if (this.isSimulMode)
                    {
                        // The clip started by OpenAndPlaybackClip has appeared. Simul mode ends,
                        // and a rate of 1 selects "Use BPU Setting" while any other rate selects
                        // MULTI. The port is then cued to the end of the clip.
                        if (!String.IsNullOrEmpty(this.recordingFile) &&
                            recordingFile.Equals(e.ClipName))
                        {
                            this.isSimulMode = false;
                            this.recordingFile = string.Empty;
                            this.selectedSpeedItem = this.SpeedSetValue == 1 ? this.fpsString[4] : this.fpsString[3];
                            this.RaisePropertyChanged(() => SelectedSpeedItem);
                            this.OnCueupPositionRequest(Position.Eof);
                        }
                    }
                    else if (string.IsNullOrEmpty(this.selectedSpeedItem))
                    {
                        // Outside simul mode, an empty selection defaults to the NORMAL rate.
                        this.selectedSpeedItem = this.FpsString[2];
                        this.RaisePropertyChanged(() => SelectedSpeedItem);
                    }
                });
        }

        private void OnStatusChanged(object sender, StatusChangedEventArgs e)
        {
            if (!this.IsBPU4800 ||
                e.ServerId != this.ServerId ||
                e.PortId != this.PortId)
                return;

            // プレイバックが終了したとき
            if (e.Status == StatusType.Ready)
            {
                // Cleared with no change notice, so the next Playing status can choose the default
                // again.
                this.selectedSpeedItem = null;
            }
            // プレイ状態からのチェンジ
            else if (e.Status == StatusType.Playing && String.IsNullOrEmpty(this.selectedSpeedItem))
            {
                // Chase playback started by OpenAndPlaybackClip gets its rate from
                // OnClipInfoChanged instead.
                if (!this.IsStartChasePlayback)
                {
                    this.ExecuteUIThreadAction(() =>
                    {
                        this.selectedSpeedItem = this.FpsString[2];
                        this.RaisePropertyChanged(() => SelectedSpeedItem);
                    });
                }
            }
        }

        /// <summary>
        /// The ingest manager asks for the server-side rate, so the selection moves to "Use BPU
        /// Setting" without sending a play request.
        /// </summary>
        private void OnSelectedSpeedChangeRequest(object sender, PortInfoEventArgs e)
        {
            if (!this.IsBPU4800 ||
                e.ServerId != this.ServerId ||
                e.PortId != this.PortId)
                return;

            //ステータス変更時に呼ばれるのでUIスレッドで実行
            this.ExecuteUIThreadAction(() =>
            {
                this.selectedSpeedItem = this.FpsString[4];
                this.RaisePropertyChanged(() => SelectedSpeedItem);
            });
        }

        #endregion

        #endregion

    }
}
