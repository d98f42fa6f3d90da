/*
 * Keeps a panel of clip-player port view models in step with an IngestManager and turns each
 * port's user requests into IngestManager calls. InitializePlaybackCollection fills PortCollection
 * and wires every port through SetEventHandler, while AttachIngestManagerEvent subscribes the
 * device handlers, each of which finds its port by server and port ID and updates it. Status and
 * clip-info changes rebuild a per-file summary with MergePlaybackStatus and publish it as one list
 * request followed by one event per entry. Frame jumps and speed changes are pushed through two
 * schedulers, whose TaskEnd is called when the matching CurrentFrameChanged or SpeedChanged event
 * arrives.
 */
using Ingest;
using Ingest.Device;
using RecControl.Behaviors;
using RecControl.InternalEventArgs;
using RecControl.Models;
using RecControl.MVVM;
using RecControl.Utilitys;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Utility;

namespace RecControl.ViewModels
{
    /// <summary>
    /// Ports live in the inherited PortCollection and their server IDs in ServerIdList; every
    /// device handler looks up the first port matching the event's server and port ID and ignores
    /// the event when none matches.
    /// </summary>
    public class PlaybackPanelViewModel : PanelViewModelBase<PlaybackControlViewModel>
    {
        #region Private Field

        /// <summary>
        /// GotoFrame requests are pushed here; TaskEnd is called only from the CurrentFrameChanged
        /// handler, and only after a matching port is found.
        /// </summary>
        private WaitAsyncScheduler frameChangeScheduler = new WaitAsyncScheduler(500);

        /// <summary>
        /// Speed requests are pushed here; TaskEnd is called at the end of the SpeedChanged
        /// handler, and skipped when no port matches.
        /// </summary>
        private WaitAsyncScheduler speedChangeScheduler = new WaitAsyncScheduler(500);

        private Messenger openFailedMessenger;

        private Command allPlayCommand;

        private Command allStopCommand;

        #endregion

        #region Member

        /// <summary>
        /// Raised once per merged entry, after PlaybackStatusChangeRequest, whenever a status or
        /// clip-info change is handled.
        /// </summary>
        public event EventHandler<PlaybackRequestEventArgs> PlaybackStatusChanged;

        /// <summary>
        /// Raised once per status or clip-info change, carrying the whole merged list for the
        /// event's server.
        /// </summary>
        public event EventHandler<PortStatusListRequestEventArgs> PlaybackStatusChangeRequest;

        #endregion

        #region Constructor

        public PlaybackPanelViewModel(IngestManager ingestManager, bool canResizePort) : base(ingestManager, canResizePort)
        {
            // Sets the backing field directly, so no IsPanelVisible change notification fires
            // during construction.
            isPanelVisible = true;

            // Maps each PortId to its display position; filled by InitializePlaybackCollection and
            // only cleared by ResetPlaybackCollection, never replaced.
            PlaybackPositionDictionary = new Dictionary<int, int>();
        }

        #endregion

        #region Private Property

        private bool isPanelVisible;

        #endregion

        #region Public Property

        public bool IsPanelVisible
        {
            get
            {
                return this.isPanelVisible;
            }

            set
            {
                // Notifies only on a real change, so setting the same value twice raises nothing.
                if (value != this.isPanelVisible)
                {
                    this.isPanelVisible = value;
                    this.NotifyPropertyChanged("IsPanelVisible");
                }
            }
        }

        public Messenger OpenFailedMessenger
        {
            get
            {
                // Created on first access and reused, so bindings and later Raise calls share one
                // instance.
                return this.openFailedMessenger ?? (this.openFailedMessenger = new Messenger());
            }
        }

        public Dictionary<int, int> PlaybackPositionDictionary
        {
            get;
            private set;
        }

        public Command AllPlayCommand
        {
            get
            {
                // Created on first access; the same Command is returned on every later get.
                return this.allPlayCommand ?? (this.allPlayCommand = new Command(this.AllPlayAction));
            }
        }

        public Command AllStopCommand
        {
            get
            {
                return this.allStopCommand ?? (this.allStopCommand = new Command(this.AllStopAction));
            }
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Appends one entry per distinct file path among visible ports that have a path, merging
        /// ports that show the same file, and also merges into entries already in the list. Playing
        /// always wins whatever the port order: ports 1 (open, paused) and 2 (playing) on clip A
        /// give (A, playing, open); in reverse order port 2 adds (A, true, true) first and port 1
        /// leaves it alone. A port neither open nor playing never changes an existing entry.
        /// </summary>
        private void MergePlaybackStatus(List<PlaybackRequestEventArgs> list)
        {
            foreach (var play in this.PortCollection)
            {
                if (play.IsVisible && !string.IsNullOrEmpty(play.FilePath))
                {
                    // Matching uses the file path alone, so ports on different servers showing the
                    // same path merge into one entry carrying the IDs of whichever port wrote it
                    // last.
                    var existEvent = list.Where(o => o.FilePath == play.FilePath).FirstOrDefault();
                    if (existEvent == null)
                    {
                        list.Add(new PlaybackRequestEventArgs(play.ServerId, play.PortId, play.FilePath, play.IsPlayback, play.IsOpen));
                    }
                    else
                    {
                        // An open, paused port only replaces an entry that is not playing, e.g. a
                        // closed (false, false) entry added by ClipInfoChanged becomes (false,
                        // true).
                        if (play.IsOpen && !play.IsPlayback)
                        {
                            // Player closed. Change to false only if playback is false
                            if (!existEvent.IsPlayback)
                            {
                                list.Remove(existEvent);
                                list.Add(new PlaybackRequestEventArgs(play.ServerId, play.PortId, play.FilePath, false, true));
                            }
                        }
                        else
                        {
                            if (play.IsPlayback)
                            {
                                // If playback is true, change both to true
                                list.Remove(existEvent);
                                // The replacement carries this port's server and port ID, not
                                // those of the port that first added the path.
                                list.Add(new PlaybackRequestEventArgs(play.ServerId, play.PortId, play.FilePath, true, true));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts every port in PortCollection, visible or not; the async calls are fired in
        /// sequence and their results are not observed here.
        /// </summary>
        private void AllPlayAction()
        {
            Logger.WriteOperation("Clicked ALL Play button.");
            foreach (PlaybackControlViewModel play in this.PortCollection)
            {
                // Ports other than BPU4800 always start at speed 1.
                float speed = 1f;

                if (play.IsBPU4800)
                {
                    // Runs before SpeedSetValue is read, so the speed sent is the value as it
                    // stands after this call.
                    play.SetPlaySpeed();
                    speed = play.SpeedSetValue;
                }

                this.IngestManager.StartPlaybackAsync(play.ServerId, play.PortId, speed, false);
            }
        }

        private void AllStopAction()
        {
            // Stops every port in the collection, visible or not, one call per port.
            Logger.WriteOperation("Clicked ALL STOP button.");
            foreach (PlaybackControlViewModel play in this.PortCollection)
            {
                this.IngestManager.StopPlaybackAsync(play.ServerId, play.PortId);
            }
        }

        #endregion

        #region Event

        /// <summary>
        /// Null arguments are ignored. A failed open shows the load-error message only when the
        /// failing server is the current server, and leaves the port untouched; a successful open
        /// on a looping port re-applies the loop range with true when the server supports it.
        /// </summary>
        private void OnIngestManagerOpenClipCompleted(object sender, PortInfoEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            if (e.Exception != null)
            {
                if (ServerConnectionManager.GetInstance().CurrentServerID == e.ServerId)
                {
                    // Raised through ExecuteUIThreadAction because this handler is reached from an
                    // IngestManager event rather than from the UI.
                    this.ExecuteUIThreadAction(() => this.OpenFailedMessenger.Raise(new Message(LangResource.XmlResources.GetXmlResources().FileLoadErrorMessage)));
                }

                return;
            }

            var play = this.GetFirstPortCollection(e.ServerId, e.PortId);
            if (play == null)
            {
                return;
            }

            // スタートフレーム設定
            if (this.IngestManager.EnableLoopRange(play.ServerId))
            {
                // Only ports already marked as looping get the range; a port with IsLoop false is
                // left as opened.
                if (play.IsLoop)
                {
                    this.IngestManager.SetLoopRangeAsync(play.ServerId, play.PortId, true);
                }
            }
        }

        /// <summary>
        /// Status変更イベント イベントハンドラ
        /// </summary>
        /// <param name="sender">送信者オブジェクト</param>
        /// <param name="e">StatusChangeイベントデータ</param>
        private void OnIngestManagerStatusChanged(object sender, StatusChangedEventArgs e)
        {
            // Status changes from anything other than the clip player are dropped before logging.
            if (e.ClassType != ClassType.ClipPlayer)
            {
                return;
            }

            Logger.WriteInfo("StatusChanged {0}, Status: {1}", Utils.CreatePortIdLog(e.ServerId, e.PortId), e.Status);

            var play = this.GetFirstPortCollection(e.ServerId, e.PortId);
            if (play == null)
            {
                return;
            }

            switch (e.Status)
            {
                // Idle means nothing is open: both flags clear, the timecode hour is set to -1 and
                // every audio meter drops to its own minimum value.
                case StatusType.Idle:                           // INIT_STATE
                    play.IsPlayback = false;
                    play.IsOpen = false;
                    play.TimecodeVM.Hour = -1;
                    play.AudioList.Foreach((x) => x.AudioValue = x.AudioMinValue);
                    break;
                case StatusType.Pausing:                         // CLOSE_STATE
                    play.IsPlayback = false;
                    play.IsOpen = true;
                    break;
                case StatusType.Playing:                       // PLAY_STATE
                    play.IsPlayback = true;
                    play.IsOpen = true;
                    break;
                // Other statuses leave the flags as they are but still rebuild and publish the
                // summary below.
                default:
                    break;
            }

            // A fresh list is merged from every port, not just the changed one, so listeners
            // always get the full per-file state.
            var list = new List<PlaybackRequestEventArgs>();

            this.MergePlaybackStatus(list);
            // The list request goes out before the per-entry events, so listeners see the whole
            // batch first.
            this.OnPlaybackStatusChangeRequest(e.ServerId, list);
            list.ForEach((o) => this.OnPlaybackStatusChanged(o));
        }

        /// <summary>
        /// Speed変更イベント イベントハンドラ
        /// </summary>
        /// <param name="sender">送信者オブジェクト</param>
        /// <param name="e">SpeedChangeイベントデータ</param>
        private void OnIngestManagerSpeedChanged(object sender, SpeedChangedEventArgs e)
        {
            // For a BPU4800 port in start-chase mode with a nonzero reported speed, the device
            // speed is compared with the target SpeedSetValue: equal ends the chase and stores the
            // speed, lower re-sends playback at the target, higher changes nothing. Example:
            // target 2, reported 1 sends StartPlayback at 2; the next report of 2 ends the chase
            // and sets PlaySpeed to 2. All other cases store the reported speed directly.
            Logger.WriteInfo("SpeedChanged {0}, Speed: {1}", Utils.CreatePortIdLog(e.ServerId, e.PortId), e.Speed);

            var play = this.GetFirstPortCollection(e.ServerId, e.PortId);
            if (play == null)
            {
                return;
            }

            if (play.IsBPU4800)
            {
                if (play.IsStartChasePlayback && (e.Speed != 0))
                {
                    if (play.SpeedSetValue == e.Speed)
                    {
                        play.IsStartChasePlayback = false;
                        play.PlaySpeed = e.Speed;
                    }
                    else if (play.SpeedSetValue > e.Speed)
                    {
                        this.IngestManager.StartPlaybackAsync(play.ServerId, play.PortId, play.SpeedSetValue, false);
                    }
                }
                else
                {
                    play.PlaySpeed = e.Speed;
                }
            }
            else
            {
                play.PlaySpeed = e.Speed;
            }

            // Called only after a port is found, so a speed event for an unknown port leaves the
            // scheduler waiting.
            this.speedChangeScheduler.TaskEnd();
        }

        /// <summary>
        /// Timecode変更イベント イベントハンドラ
        /// </summary>
        /// <param name="sender">送信者オブジェクト</param>
        /// <param name="e">CurrentTimecodeChangeイベントデータ</param>
        private void OnIngestManagerTimecodeChanged(object sender, TimecodeChangedEventArgs e)
        {
            // Only clip-player timecode is shown; other classes' timecode events are dropped.
            if (e.ClassType != ClassType.ClipPlayer)
            {
                return;
            }

            var play = this.GetFirstPortCollection(e.ServerId, e.PortId);
            if (play == null)
            {
                return;
            }

            // The existing TimecodeVM is updated field by field rather than replaced, so anything
            // bound to that instance keeps receiving the new values.
            var current = play.TimecodeVM;
            current.Format = e.Format;
            current.Hour = e.Hour;
            current.Minute = e.Minute;
            current.Second = e.Second;
            current.Frame = e.Frame;
            current.Field = e.Field;
        }

        /// <summary>
        /// ClipInfo変更イベント イベントハンドラ
        /// </summary>
        /// <param name="sender">送信者オブジェクト</param>
        /// <param name="e">ClipInfoChangeイベントデータ</param>
        private void OnIngestManagerClipInfoChanged(object sender, ClipInfoChangedEventArgs e)
        {
            // Builds a summary starting with a closed entry for the port's old path when the clip
            // is unloaded or changes, then stores the new path and duration and merges all ports
            // on top. When another port still shows the old path, the merge can turn that closed
            // entry back into open or playing.
            Logger.WriteInfo("ClipInfoChanged {0}, ClipName: {1}", Utils.CreatePortIdLog(e.ServerId, e.PortId), e.ClipName);

            var play = this.GetFirstPortCollection(e.ServerId, e.PortId);
            if (play == null)
            {
                return;
            }

            // Capturer info for the whole server is requested on every clip change, before the
            // port's own fields are touched.
            this.IngestManager.GetCapturerInfoAsync(e.ServerId);

            var list = new List<PlaybackRequestEventArgs>();
            // With an empty clip name the closed entry uses the old path; if the port had no path
            // either, the entry's path is empty too.
            if (string.IsNullOrEmpty(e.ClipName))
            {
                list.Add(new PlaybackRequestEventArgs(e.ServerId, e.PortId, play.FilePath, false, false));
            }
            else if (!string.IsNullOrEmpty(play.FilePath) && e.ClipName != play.FilePath)
            {
                // A BPU4800 port outside start-chase takes the new clip's framerate and a reset
                // speed list; during start-chase both are kept.
                if (play.IsBPU4800 && !play.IsStartChasePlayback)
                {
                    play.SetFramerate(e.Framerate);
                    play.InitializeSpeedItem();
                }

                // Frame chase is cleared for the new clip; UpdateRecordingStatus sets it again if
                // that file is being recorded.
                play.IsFrameChase = false;
                list.Add(new PlaybackRequestEventArgs(e.ServerId, e.PortId, play.FilePath, false, false));
            }

            play.FilePath = e.ClipName;
            // Stored as one less than the value CalcDuration returns, e.g. 300 becomes 299; the
            // server model comes from the current server, not from e.ServerId.
            play.Duration = Utils.CalcDuration(e.Duration, e.Framerate, ServerConnectionManager.GetInstance().CurrentServerModel) - 1;

            // Runs after FilePath is updated, so the new clip gets its own entry from this port's
            // current flags.
            this.MergePlaybackStatus(list);
            this.OnPlaybackStatusChangeRequest(e.ServerId, list);
            list.ForEach((o) => this.OnPlaybackStatusChanged(o));
        }

        /// <summary>
        /// Video変更イベント イベントハンドラ
        /// </summary>
        /// <param name="sender">送信者オブジェクト</param>
        /// <param name="e">VideoChangeイベントデータ</param>
        private void OnIngestManagerVideoChanged(object sender, VideoChangedEventArgs e)
        {
            var play = this.GetFirstPortCollection(e.ServerId, e.PortId);
            if (play == null)
            {
                return;
            }

            // An "UNCOMPRESSED" codec is shown as an empty string; any other codec name is shown
            // as given.
            play.Codec = e.Codec != "UNCOMPRESSED" ? e.Codec : string.Empty;
            play.SetFramerate(e.Framerate);
            play.Width = e.Width;
            play.Height = e.Height;
        }

        /// <summary>
        /// AudioLevel変更イベント イベントハンドラ
        /// </summary>
        /// <param name="sender">送信者オブジェクト</param>
        /// <param name="e">AudioLevelChangeイベントデータ</param>
        private void OnIngestManagerAudioLevelChanged(object sender, AudioLevelChangedEventArgs e)
        {
            var play = this.GetFirstPortCollection(e.ServerId, e.PortId);
            if (play == null)
            {
                return;
            }

            // Each meter reads the level at index AudioNumber, so the incoming list must have an
            // element at every meter's number or the indexer fails.
            if (e.AudioList != null && e.AudioList.Any() && e.ClassType == ClassType.ClipPlayer)
            {
                play.AudioList.Foreach((x) => x.AudioValue = e.AudioList[x.AudioNumber]);
            }
        }

        private void OnIngestManagerLoopChanged(object sender, LoopChangedEventArgs e)
        {
            var play = this.GetFirstPortCollection(e.ServerId, e.PortId);
            if (play == null)
            {
                return;
            }

            // The flag is always stored, even when the loop range below is not sent.
            play.IsLoop = e.IsLoop;

            // スタートフレーム設定
            if (this.IngestManager.EnableLoopRange(play.ServerId))
            {
                // The range is pushed only for an open clip that is neither frame-chasing a
                // recording nor in start-chase playback; otherwise only the flag changes.
                if (play.IsOpen && !play.IsFrameChase && !play.IsStartChasePlayback)
                {
                    this.IngestManager.SetLoopRangeAsync(play.ServerId, play.PortId, play.IsLoop);
                }
            }
        }

        private void OnIngestManagerFilePathChanged(object sender, FilePathChangedEventArgs e)
        {
            // Events from servers not in ServerIdList are ignored.
            if (!ServerIdList.Contains(e.ServerId))
            {
                return;
            }

            // A file path change is treated as recording having started for that file name on that
            // server.
            this.UpdateRecordingStatus(e.Name, e.ServerId, true);
        }

        private void OnIngestManagerCurrentFrameChanged(object sender, CurrentFrameChangedEventArgs e)
        {
            if (!ServerIdList.Contains(e.ServerId))
            {
                return;
            }

            var play = this.GetFirstPortCollection(e.ServerId, e.PortId);
            if (play == null)
            {
                return;
            }

            // Only the frame number is stored, and completing the scheduler step lets a pending
            // GotoFrame go ahead.
            play.CurrentFrame = e.CurrenFrame;
            this.frameChangeScheduler.TaskEnd();
        }

        private void OnIngestManagerGangListChanged(object sender, GangListChangedEventArgs e)
        {
            var play = this.GetFirstPortCollection(e.ServerId, e.PortId);
            if (play == null)
            {
                return;
            }

            // Turns the device's port IDs into display Numbers of ports on the same server; IDs
            // with no port in the collection are dropped.
            play.GangPortList = this.PortCollection.Where((x) => (e.GangPortList.Contains(x.PortId) && e.ServerId == x.ServerId)).Select((x) => x.Number).ToList();
        }

        private void OnPlaybackStatusChanged(PlaybackRequestEventArgs args)
        {
            // The handler is copied to a local first, so an unsubscribe between the check and the
            // call cannot leave a null delegate to invoke.
            var handler = this.PlaybackStatusChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void OnPlaybackStatusChangeRequest(int serverId, List<PlaybackRequestEventArgs> list)
        {
            var handler = this.PlaybackStatusChangeRequest;
            if (handler != null)
            {
                // The recording part of the request is always an empty list; this panel only
                // reports playback.
                handler(this, new PortStatusListRequestEventArgs(serverId, list, new List<RecordingRequestEventArgs>()));
            }
        }

        /// <summary>
        /// Subscribes one lambda per port request, each forwarding the IDs carried by the request's
        /// event args to the matching IngestManager call.
        /// </summary>
        private void SetEventHandler(ref PlaybackControlViewModel play)
        {
            play.OpenRequest += (sender, e) =>
            {
                this.IngestManager.OpenClipAsync(e.ServerId, e.PortId, "0", e.FilePath);
            };

            play.CloseRequest += (sender, e) =>
            {
                this.IngestManager.CloseClipAsync(e.ServerId, e.PortId);
            };

            play.PlayRequest += (sender, e) =>
            {
                this.IngestManager.StartPlaybackAsync(e.ServerId, e.PortId, e.Speed, false);
            };

            play.StopRequest += (sender, e) =>
            {
                this.IngestManager.StopPlaybackAsync(e.ServerId, e.PortId);
            };

            play.SpeedChangeRequest += (sender, e) =>
            {
                // Speed changes go through the scheduler; a speed of 0 stops playback, any other
                // value starts playback at that speed.
                this.speedChangeScheduler.Push(
                    () =>
                    {
                            // 最後の値で再生or停止
                            if (e.Speed != 0)
                        {
                            this.IngestManager.StartPlaybackAsync(e.ServerId, e.PortId, e.Speed, false);
                        }
                        else
                        {
                            this.IngestManager.StopPlaybackAsync(e.ServerId, e.PortId);
                        }
                    });
            };

            play.CueupTimecodeRequest += (sender, e) =>
            {
                // The current timecode is requested right after the cue so the display refreshes
                // from the device.
                this.IngestManager.CueupTimecodeAsync(e.ServerId, e.PortId, e.Timecode);
                this.IngestManager.GetClipPlayerCurrentTimecodeAsync(e.ServerId, e.PortId);
            };

            // Escape sends no command; it only re-reads the current timecode from the device.
            play.EscapeTimecodeRequest += (sender, e) =>
            {
                this.IngestManager.GetClipPlayerCurrentTimecodeAsync(e.ServerId, e.PortId);
            };

            play.GotoFrameRequest += (sender, e) =>
            {
                // Frame jumps go through the scheduler, whose TaskEnd is driven by
                // CurrentFrameChanged.
                this.frameChangeScheduler.Push(
                    () =>
                    {
                        this.IngestManager.GotoFrameAsync(e.ServerId, e.PortId, e.Frame);
                    });
            };

            play.NextFrameRequest += (sender, e) =>
            {
                this.IngestManager.StepNextFrameAsync(e.ServerId, e.PortId);
            };

            play.PreviousFrameRequest += (sender, e) =>
            {
                this.IngestManager.StepPreviousFrameAsync(e.ServerId, e.PortId);
            };

            play.CueupPositionRequest += (sender, e) =>
            {
                this.IngestManager.CueupPositionAsync(e.ServerId, e.PortId, e.Position);
            };

            play.LoopRequest += (sender, e) =>
            {
                this.IngestManager.SetLoopAsync(e.ServerId, e.PortId, e.IsLoop);
            };

            // Error message requests go to the inherited OnErrorMessageNotifyRequest handler.
            play.ErrorMessageNotifyRequest += this.OnErrorMessageNotifyRequest;
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Rebuilds the panel from scratch: only the first dictionary entry's ports are added, but
        /// every key becomes a server ID. An empty dictionary makes First throw, and a repeated
        /// PortId makes the position Add throw.
        /// </summary>
        public void InitializePlaybackCollection(Dictionary<int, IEnumerable<PlaybackControlViewModel>> playPortList)
        {
            this.ResetPlaybackCollection();

            int i = 0;
            // Ports sort by PortId modulo 4, keeping input order on ties; IDs 4, 1, 2, 3 have keys
            // 0, 1, 2, 3, giving positions 4→0, 1→1, 2→2, 3→3.
            playPortList.First().Value.OrderBy((x) => x.PortId % 4).Foreach(x =>
             {
                 this.SetEventHandler(ref x);
                 x.IsVisible = true;
                 this.PortCollection.Add(x);
                 this.PlaybackPositionDictionary.Add(x.PortId, i++);
             });

            // Replaced with a new bag rather than filled, so entries from before the reset cannot
            // remain.
            this.ServerIdList = new ConcurrentBag<int>(playPortList.Keys);
            // If any port has no server model yet, every port gets the model of one server ID from
            // the bag; with several IDs, which one First returns is not fixed by ConcurrentBag.
            if (this.PortCollection.Any(x => x.ServerType == Ingest.Device.ServerModel.NONE))
            {
                // 一度でもInitializePlaybackCollectionほ呼ばれた場合のみ、Deviceテーブルから取得できる
                var id = this.ServerIdList.First();
                var serverModel = this.IngestManager.GetServerModel(id);

                this.PortCollection.Foreach(x =>
                    {
                        x.ServerType = serverModel;
                        // ServerType is set before InitializePlaybackControl so the control
                        // initializes for the resolved model.
                        x.InitializePlaybackControl();
                    });
            }
            this.OnIsLockedChanged();
        }

        public void ResetPlaybackCollection()
        {
            // Ports are disposed before the collection is cleared, so each is released while still
            // reachable here.
            this.PortCollection.Foreach(x => x.Dispose());
            this.PortCollection.Clear();

            // The bag is drained one item at a time until empty.
            while (!this.ServerIdList.IsEmpty)
            {
                int temp;
                this.ServerIdList.TryTake(out temp);
            }

            this.PlaybackPositionDictionary.Clear();
        }

        /// <summary>
        /// For each port on the server showing fileName, IsFrameChase follows the recording flag.
        /// When recording stops, the clip-player source is re-requested and a looping port on a
        /// server with loop range support gets its range sent again. An empty file name does
        /// nothing.
        /// </summary>
        public void UpdateRecordingStatus(string fileName, int serverId, bool isRecording)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }

            foreach (var play in this.PortCollection)
            {
                if (play.FilePath == fileName && play.ServerId == serverId)
                {
                    if (!isRecording)
                    {
                        this.IngestManager.GetClipPlayerSourceAsync(serverId);
                    }

                    play.IsFrameChase = isRecording;
                    if (this.IngestManager.EnableLoopRange(play.ServerId))
                    {
                        if (play.IsLoop && !play.IsFrameChase)
                        {
                            // The argument is always true here, since the branch requires
                            // IsFrameChase to be false.
                            this.IngestManager.SetLoopRangeAsync(play.ServerId, play.PortId, !play.IsFrameChase);
                        }
                    }
                }
            }
        }

        public void SwitchActive(bool isEnable)
        {
            // Clip-player info is re-requested for every server only when the switch took effect
            // and the base reports a raised property change.
            if (this.InnerSwitchActive(isEnable))
            {
                if (IsRaisedPropertyChanged)
                {
                    this.ServerIdList.ToList().ForEach(x => this.IngestManager.GetClipPlayerInfoAsync(x));
                }
            }
        }

        public void OpenAndPlaybackClipReqeust(ClipOpenAndPlaybackRequestEventArgs e)
        {
            foreach (var play in this.PortCollection)
            {
                // Every port matching both IDs is asked to open and play, not only the first.
                if (play.ServerId == e.ServerId && play.PortId == e.PortId)
                {
                    play.OpenAndPlaybackClip(e.FilePath, e.Rate);
                }
            }
        }

        #endregion

        #region Protected Method

        protected override void AttachIngestManagerEvent()
        {
            // Subscribes the eleven device handlers; DetachIngestManagerEvent and Dispose remove
            // the same set.
            this.IngestManager.OpenClipCompleted += this.OnIngestManagerOpenClipCompleted;
            this.IngestManager.StatusChanged += this.OnIngestManagerStatusChanged;
            this.IngestManager.SpeedChanged += this.OnIngestManagerSpeedChanged;
            this.IngestManager.LoopChanged += this.OnIngestManagerLoopChanged;
            this.IngestManager.CurrentTimecodeChanged += this.OnIngestManagerTimecodeChanged;
            this.IngestManager.ClipInfoChanged += this.OnIngestManagerClipInfoChanged;
            this.IngestManager.VideoChanged += this.OnIngestManagerVideoChanged;
            this.IngestManager.FilePathChanged += this.OnIngestManagerFilePathChanged;
            this.IngestManager.CurrentFrameChanged += this.OnIngestManagerCurrentFrameChanged;
            this.IngestManager.AudioLevelChanged += this.OnIngestManagerAudioLevelChanged;
            this.IngestManager.GangListChanged += this.OnIngestManagerGangListChanged;
        }

        protected override void DetachIngestManagerEvent()
        {
            // Must mirror AttachIngestManagerEvent exactly, or a handler stays subscribed to the
            // manager.
            this.IngestManager.OpenClipCompleted -= this.OnIngestManagerOpenClipCompleted;
            this.IngestManager.StatusChanged -= this.OnIngestManagerStatusChanged;
            this.IngestManager.SpeedChanged -= this.OnIngestManagerSpeedChanged;
            this.IngestManager.LoopChanged -= this.OnIngestManagerLoopChanged;
            this.IngestManager.CurrentTimecodeChanged -= this.OnIngestManagerTimecodeChanged;
            this.IngestManager.ClipInfoChanged -= this.OnIngestManagerClipInfoChanged;
            this.IngestManager.VideoChanged -= this.OnIngestManagerVideoChanged;
            this.IngestManager.FilePathChanged -= this.OnIngestManagerFilePathChanged;
            this.IngestManager.CurrentFrameChanged -= this.OnIngestManagerCurrentFrameChanged;
            this.IngestManager.AudioLevelChanged -= this.OnIngestManagerAudioLevelChanged;
            this.IngestManager.GangListChanged -= this.OnIngestManagerGangListChanged;
        }

        #endregion

        #region Destructor

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribes only on explicit disposal and when a manager is present, then
                // always hands on to the base class.
                if (this.IngestManager != null)
                {
                    this.IngestManager.OpenClipCompleted -= this.OnIngestManagerOpenClipCompleted;
                    this.IngestManager.StatusChanged -= this.OnIngestManagerStatusChanged;
                    this.IngestManager.SpeedChanged -= this.OnIngestManagerSpeedChanged;
                    this.IngestManager.LoopChanged -= this.OnIngestManagerLoopChanged;
                    this.IngestManager.CurrentTimecodeChanged -= this.OnIngestManagerTimecodeChanged;
                    this.IngestManager.ClipInfoChanged -= this.OnIngestManagerClipInfoChanged;
                    this.IngestManager.VideoChanged -= this.OnIngestManagerVideoChanged;
                    this.IngestManager.FilePathChanged -= this.OnIngestManagerFilePathChanged;
                    this.IngestManager.CurrentFrameChanged -= this.OnIngestManagerCurrentFrameChanged;
                    this.IngestManager.AudioLevelChanged -= this.OnIngestManagerAudioLevelChanged;
                    this.IngestManager.GangListChanged -= this.OnIngestManagerGangListChanged;
                }
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
