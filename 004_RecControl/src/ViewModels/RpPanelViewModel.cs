/*
 * Runs a recording panel: it shows the recording ports of the tracked servers and passes ingest
 * manager events for status, timecode, audio, video, proxy and remaining time to the matching port
 * view model. It also turns each port's start, stop and transfer requests into ingest manager
 * calls. InitializeRecordingCollection must run first, because it fills ServerIdList and
 * PortCollection, which every handler uses to drop events for other servers or ports.
 * Remaining-time queries are tracked in messageIdPortIdDictionary under lockObject, so each reply
 * reaches the port it was sent for. Server settings are cached in selectedServerInfoList,
 * refreshed by server info events, edited by recording and transfer actions, and saved with
 * UpdateServerInfoPortSettingAsync.
 */
namespace RecControl.ViewModels
{
    using Ingest;
    using Ingest.Data;
    using Ingest.Device;
    using Ingest.MWA;
    using RecControl.InternalEventArgs;
    using RecControl.Models;
    using RecControl.MVVM;
    using RecControl.Utilitys;
    using Ingest.Core.Utility;
    using System;
    using System.Collections;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows.Threading;
    using Utility;
    using Utils = RecControl.Utilitys.Utils;
    using ServerInfoEventArgs = Ingest.MWA.ServerInfoEventArgs;

    /// <summary>
    /// ChangeSelection and SetSelectedItems implement ISelectorViewModel by keeping
    /// SelectedRpPortCollection in step with the user's choice of ports.
    /// </summary>
    public class RpPanelViewModel : PanelViewModelBase<RpControlViewModel>, ISelectorViewModel
    {
        /// <summary>
        /// Maps the message id returned by GetRemainingTimeAsync to the port id the query was sent
        /// for. It is cleared on reset and in SwitchActive, so replies to older queries fail the
        /// TryGetValue lookup and are dropped.
        /// </summary>
        private Dictionary<uint, int> messageIdPortIdDictionary;
        /// <summary>
        /// Holds the latest ServerInfo for each tracked server, merged by UpdatePortSetting. It
        /// stays null until matching server info arrives, and while it is null StartRecordingPort
        /// skips every port.
        /// </summary>
        private List<ServerInfo> selectedServerInfoList;
        private bool isPanelVisible;
        /// <summary>
        /// Serializes access to messageIdPortIdDictionary between the code that sends queries and
        /// the completion handler that consumes the replies.
        /// </summary>
        private object lockObject = new object();
        private DispatcherTimer remainingTimer;

        private Command allRecCommand;
        private Command allStopCommand;
        private Command selectedRecCommand;

        public RpPanelViewModel(IngestManager ingestManager, bool canResizePort)
            : base(ingestManager, canResizePort)
        {
            this.isPanelVisible = false;
            this.SelectedRpPortCollection = new System.Collections.ObjectModel.ObservableCollection<RpControlViewModel>();
            this.messageIdPortIdDictionary = new Dictionary<uint, int>();
            this.remainingTimer = new DispatcherTimer();
            // One minute, which is the polling period for remaining time.
            this.remainingTimer.Interval = new TimeSpan(0, 1, 0);
            this.remainingTimer.Tick += (server, e) =>
            {
                Logger.WriteDebug();
                // Polls every tracked server on each tick. GetAllRemainingTime skips ports that
                // still have a pending query, so a slow reply does not cause a duplicate request.
                this.ServerIdList.Foreach(x => this.GetAllRemainingTime(x));
            };
            // Server info events are subscribed here, not in AttachIngestManagerEvent, so they
            // stay attached for the object's whole life and are removed only in Dispose.
            this.IngestManager.GetServerInfoCompleted += this.OnIngestManagerGetServerInfoCompleted;
            this.IngestManager.UpdateServerInfoCompleted += this.OnIngestManagerUpdateServerInfoCompleted;
            this.IngestManager.GetSingleServerInfoCompleted += this.OnIngestManagerGetSingleServerInfoCompleted;
            // This shares the GetServerInfoCompleted handler because both events deliver a
            // ServerInfoListEventArgs.
            this.IngestManager.UpdateServerInfoListCompleted += this.OnIngestManagerGetServerInfoCompleted;
        }

        #region Property

        public event EventHandler<RecordingRequestEventArgs> RecordingStatusChanged;

        public event EventHandler<ServerRequestEventArgs> StatusInitialized;

        public event EventHandler<InnerPropertyChangedEventArgs<bool>> DialogOpenedOrClosed;

        /// <summary>
        /// Toggled one item at a time by ChangeSelection and replaced as a whole by
        /// SetSelectedItems.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<RpControlViewModel> SelectedRpPortCollection { get; set; }

        public bool IsPanelVisible
        {
            get { return this.isPanelVisible; }
            set
            {
                // Raises the change notification only when the value actually differs.
                if (value != this.isPanelVisible)
                {
                    this.isPanelVisible = value;
                    this.NotifyPropertyChanged("IsPanelVisible");
                }
            }
        }

        #endregion Property

        #region Public Method

        //ポートの数だけRecordingControlの表示
        public void InitializeRecordingCollection(Dictionary<int, IEnumerable<RpControlViewModel>> rpPortList)
        {
            // The reset must come first, so the previous ports are unsubscribed, disposed and
            // cleared before new ones are wired up and added.
            this.ResetRecordingCollection();

            // Every key of rpPortList becomes a tracked server id, but only the view models of the
            // first entry are added below. An empty rpPortList makes First throw
            // InvalidOperationException.
            this.ServerIdList = new ConcurrentBag<int>(rpPortList.Keys);

            // LINQ OrderBy is stable, so the second sort groups ports by PortId % 4 and keeps
            // ascending PortId inside each group. For example, ports 1 to 8 come out as 4, 8, 1,
            // 5, 2, 6, 3, 7.
            rpPortList.First().Value.OrderBy(x => x.PortId).OrderBy(x => x.PortId % 4).Foreach(x =>
            {
                x.StartRequest += this.OnRecordingControlStartRequest;
                x.StopRequest += this.OnRecordingControlStopRequest;
                x.TransferSettingChanged += this.OnRecordingControlTransferSettingChanged;
                x.ErrorMessageNotifyRequest += this.OnErrorMessageNotifyRequest;
                x.DialogOpenedOrClosed += this.OnDialogOpenedOrClosed;
                x.SimulPlaybackRequest += this.OnSimalPlaybackRequest;
                x.IsVisible = true;
                this.PortCollection.Add(x);
            });

            // Applies cached server settings so the transfer check boxes and paths are filled
            // before any server replies. It must run after the loop and the ServerIdList
            // assignment, because UpdatePortSetting filters by both.
            this.UpdatePortSetting(this.IngestManager.GetCachedServerInfoList());

            // Queries remaining time immediately and restarts the one-minute timer. The Rp info
            // requests below are answered later through ingest manager events.
            this.GetAllRemainingTimeAsync();
            this.ServerIdList.ToList().ForEach(x => this.IngestManager.GetRpInfoAsync(x));
        }

        public void ResetRecordingCollection()
        {
            // Detaches this panel's handlers from each port and disposes it before the collection
            // is emptied.
            this.PortCollection.Foreach(x=>
            {
                x.StartRequest -= this.OnRecordingControlStartRequest;
                x.StopRequest -= this.OnRecordingControlStopRequest;
                x.TransferSettingChanged -= this.OnRecordingControlTransferSettingChanged;
                x.ErrorMessageNotifyRequest -= this.OnErrorMessageNotifyRequest;
                x.SimulPlaybackRequest -= this.OnSimalPlaybackRequest;
                x.Dispose();
            });
            this.PortCollection.Clear();
            this.RaisePropertyChanged(() => this.PortCollection);

            // Empties the bag by taking items until IsEmpty is true. The result of TryTake is
            // ignored because the loop condition re-checks emptiness.
            while (!this.ServerIdList.IsEmpty)
            {
                int temp;
                this.ServerIdList.TryTake(out temp);
            }
            // Forgets pending remaining-time queries, so any replies that still arrive are
            // discarded.
            lock (this.lockObject)
            {
                this.messageIdPortIdDictionary.Clear();
            }
        }

        public void GetAllRemainingTimeAsync()
        {
            // Logs the ids as one string; for example, servers 1 and 2 give "1, 2, ".
            Logger.WriteDebug("serverId: {0}", this.ServerIdList.Aggregate(new StringBuilder(), (sb, id) =>
            {
                sb.Append(id);
                sb.Append(", ");
                return sb;
            }).ToString());

            // Stopping before the poll and starting after it makes the next tick fall a full
            // minute after this immediate query.
            this.remainingTimer.Stop();
            this.ServerIdList.Foreach(x => this.GetAllRemainingTime(x));

            this.remainingTimer.Start();
        }

        public void SwitchActive(bool isEnable)
        {
            // Pending queries are dropped before switching, so replies from before the switch
            // cannot update ports.
            lock (this.lockObject)
            {
                this.messageIdPortIdDictionary.Clear();
            }
            // Acts only when InnerSwitchActive returns true. IsRaisedPropertyChanged then decides
            // between refreshing every server and starting the timer, or just stopping the timer.
            if (this.InnerSwitchActive(isEnable))
            {
                if (this.IsRaisedPropertyChanged)
                {
                    // ToList takes a snapshot of the bag. Each server gets an Rp info request, an
                    // SDI status request and a remaining-time poll.
                    this.ServerIdList.ToList().ForEach(x =>
                    {
                        this.IngestManager.GetRpInfoAsync(x);
                        this.IngestManager.GetSdiStatusAsync(x);
                        this.GetAllRemainingTime(x);
                    });

                    this.remainingTimer.Start();
                }
                else
                {
                    this.remainingTimer.Stop();
                }
            }
        }

        public void ChangeSelection(object itemObj)
        {
            // itemObj must be an RpControlViewModel; otherwise the cast yields null and the next
            // line throws NullReferenceException.
            var rec = itemObj as RpControlViewModel;
            rec.IsSelected = !rec.IsSelected;

            // The collection follows the new IsSelected value, so toggling the same port twice
            // adds it and then removes it.
            if (rec.IsSelected)
            {
                this.SelectedRpPortCollection.Add(rec);
            }
            else
            {
                this.SelectedRpPortCollection.Remove(rec);
            }
        }

        public void SetSelectedItems(IList items)
        {
            // Replaces the selection wholesale. Every item must be an RpControlViewModel or Cast
            // throws InvalidCastException, and the ports' IsSelected flags are not changed here.
            this.SelectedRpPortCollection.Clear();
            items.Cast<RpControlViewModel>().Foreach(
                x =>
                {
                    this.SelectedRpPortCollection.Add(x);
                });
        }

        #endregion Public Method

        #region PanelViewModelBase<RpControlViewModel>

        /// <summary>
        /// Subscribes the live per-port data handlers. DetachIngestManagerEvent removes the same
        /// six, and the two lists must stay in step so that no handler is left attached.
        /// </summary>
        protected override void AttachIngestManagerEvent()
        {
            this.IngestManager.StatusChanged += this.OnIngestManagerStatusChanged;//RecordingControlの状態変化
            this.IngestManager.GetRemainingTimeCompleted += this.OnIngestManagerGetRemainingTimeCompleted;//残り時間の変化のみ
            this.IngestManager.AudioLevelChanged += this.OnIngestManagerAudioLevelChanged;//Audioのレベルの変化
            this.IngestManager.FrameCountChanged += this.OnIngestManagerFrameCountChanged;//Timecodeのカウントの変化
            this.IngestManager.VideoChanged += this.OnIngestManagerVideoChanged;//フレームレートなど映像形式の変化
            this.IngestManager.HasProxyChanged += this.OnIngestManagerHasProxyChanged;
        }

        protected override void DetachIngestManagerEvent()
        {
            this.IngestManager.StatusChanged -= this.OnIngestManagerStatusChanged;//RecordingControlの状態変化
            this.IngestManager.GetRemainingTimeCompleted -= this.OnIngestManagerGetRemainingTimeCompleted;//残り時間の変化のみ
            this.IngestManager.AudioLevelChanged -= this.OnIngestManagerAudioLevelChanged;//Audioのレベルの変化
            this.IngestManager.FrameCountChanged -= this.OnIngestManagerFrameCountChanged;//Timecodeのカウントの変化
            this.IngestManager.VideoChanged -= this.OnIngestManagerVideoChanged;
            this.IngestManager.HasProxyChanged -= this.OnIngestManagerHasProxyChanged;
        }

        protected override void Dispose(bool disposing)
        {
            // Runs only when disposing and an ingest manager exists. It stops the timer and
            // removes the live-data handlers together with the server info handlers subscribed in
            // the constructor.
            if (disposing && (this.IngestManager != null))
            {
                this.remainingTimer.Stop();
                this.IngestManager.StatusChanged -= this.OnIngestManagerStatusChanged;//RecordingControlの状態変化
                this.IngestManager.GetRemainingTimeCompleted -= this.OnIngestManagerGetRemainingTimeCompleted;//残り時間の変化のみ
                this.IngestManager.AudioLevelChanged -= this.OnIngestManagerAudioLevelChanged;//Audioのレベルの変化
                this.IngestManager.FrameCountChanged -= this.OnIngestManagerFrameCountChanged;//Timecodeのカウントの変化
                this.IngestManager.VideoChanged -= this.OnIngestManagerVideoChanged;
                this.IngestManager.GetServerInfoCompleted -= this.OnIngestManagerGetServerInfoCompleted;//serverInfo更新
                this.IngestManager.UpdateServerInfoCompleted -= this.OnIngestManagerUpdateServerInfoCompleted;//SetUpCacheScreenで使用する
                this.IngestManager.GetSingleServerInfoCompleted -= this.OnIngestManagerGetSingleServerInfoCompleted;
                this.IngestManager.UpdateServerInfoListCompleted -= this.OnIngestManagerGetServerInfoCompleted;
                this.IngestManager.HasProxyChanged -= this.OnIngestManagerHasProxyChanged;
            }
            base.Dispose(disposing);
        }

        #endregion PanelViewModelBase<RpControlViewModel>

        /// <summary>
        /// Merges the visible ports' playback state into list, keyed by file path, letting playing
        /// beat open. For example, if list holds path A as not playing and a port is playing A, the
        /// entry is replaced by that port's ids with IsPlayback and IsOpen both true.
        /// </summary>
        private void MergePlaybackStatus(List<PlaybackRequestEventArgs> list)
        {
            foreach (var play in this.PortCollection)
            {
                // Hidden ports and ports without a file path do not take part in the merge.
                if (!play.IsVisible || string.IsNullOrEmpty(play.FilePath))
                {
                    continue;
                }
                var target = list.Where(o => o.FilePath == play.FilePath).FirstOrDefault();
                if (target == null)
                {
                    // A path not yet in the list is added exactly as this port reports it.
                    list.Add(new PlaybackRequestEventArgs(play.ServerId, play.PortId, play.FilePath, play.IsPlayback, play.IsOpen));
                    continue;
                }

                // An open port that is not playing replaces the entry only when that entry is not
                // playing either, so an existing playing entry is kept.
                if (play.IsOpen && !play.IsPlayback)
                {
                    if (!target.IsPlayback)
                    {
                        list.Remove(target);
                        list.Add(new PlaybackRequestEventArgs(play.ServerId, play.PortId, play.FilePath, false, true));
                    }
                }
                else if (play.IsPlayback)
                {
                    list.Remove(target);
                    list.Add(new PlaybackRequestEventArgs(play.ServerId, play.PortId, play.FilePath, true, true));
                }
            }
        }

        /// <summary>
        /// Starts recording on each non-null port that is not already recording, building the file
        /// name from the server's naming rule. Server infos whose rule counters changed are
        /// collected and saved once at the end.
        /// </summary>
        private void StartRecordingPort(List<RpControlViewModel> targetPortList)
        {
            var serverInfoList = new List<ServerInfo>();

            foreach (var rec in targetPortList.Where(x => x != null).Where(x => !x.IsRecording))
            {
                lock (rec.RecButtonClickedTimeLock)
                {
                    // The time since the last click decides whether this click counts. With
                    // RecDisableTimeSpan 1000, clicks at 0, 400 and 1200 ms start recording only
                    // at 0, because each ignored click also resets the time at the end of the
                    // block.
                    var timeSpan = DateTime.Now - rec.RecButtonClickedTime;
                    if (timeSpan.TotalMilliseconds > rec.RecDisableTimeSpan)
                    {
                        Logger.WriteInfo("Begin Recording. {0}", Utils.CreatePortIdLog(rec.ServerId, rec.PortId));

                        // This is null until server info for the port's server has arrived, and
                        // the port is then skipped.
                        var serverInfo = this.selectedServerInfoList == null ? null : this.selectedServerInfoList.FirstOrDefault(x => x.ServerId == rec.ServerId);
                        if (serverInfo == null)
                        {
                            Logger.WriteWarn("Not ConnectComplate Port. {0}", Utils.CreatePortIdLog(rec.ServerId, rec.PortId));
                            // continue leaves the lock block early, so RecButtonClickedTime is not
                            // updated for this port.
                            continue;
                        }

                        NameRuleInfo normalRule;
                        CustomNameRuleInfo customRule;
                        // F55 rule: the name comes from the NameRuleInfo for the port's Number.
                        if (NamingRuleType.F55.Equals(serverInfo.NamingRuleType) && serverInfo.NameRuleInfoDictionary.TryGetValue(rec.Number, out normalRule))
                        {
                            var fileName = Utils.CreateFileName(normalRule);
                            // The increment runs after the name is built, so this recording uses
                            // the current shot number and the next one uses the following number.
                            normalRule.ShotNo++;
                            Logger.WriteDebug("fileName: {0}", fileName);
                            this.IngestManager.StartRpRecordingAsync(rec.ServerId, rec.PortId, fileName);
                            if (!serverInfoList.Contains(serverInfo))
                            {
                                serverInfoList.Add(serverInfo);
                            }
                        }
                        else if (NamingRuleType.Custom.Equals(serverInfo.NamingRuleType) && serverInfo.CustomNameRuleInfoDictionary.TryGetValue(rec.Number, out customRule))
                        {
                            // Custom rule: the expression is expanded with the server model and
                            // CCU number, and recording starts with the result.
                            var servermodel = ServerConnectionManager.GetInstance().GetServerModel(serverInfo.ServerId);
                            var fileName = NamingRulesMacroManager.Convert(customRule.RuleExpression, servermodel, serverInfo.CCUNo);
                            Logger.WriteDebug("fileName: {0}", fileName);
                            this.IngestManager.StartRpRecordingAsync(rec.ServerId, rec.PortId, fileName);

                            var newRuleExpression = NamingRulesMacroManager.IncrementMacroNumber(customRule.RuleExpression);
                            // The rule is stored and queued for saving only when incrementing
                            // changed it, so an expression without a counter triggers no settings
                            // update.
                            if (!newRuleExpression.Equals(customRule.RuleExpression))
                            {
                                customRule.RuleExpression = newRuleExpression;
                                if (!serverInfoList.Contains(serverInfo))
                                {
                                    serverInfoList.Add(serverInfo);
                                }
                            }
                        }
                    }
                    // Every click that reaches this point, started or ignored, restarts the wait
                    // measured by the check above.
                    rec.RecButtonClickedTime = DateTime.Now;
                }
            }

            // Each changed server is saved once after the loop, however many of its ports started.
            serverInfoList.ForEach(x => this.IngestManager.UpdateServerInfoPortSettingAsync(x));
        }

        private void GetAllRemainingTime(int serverId)
        {
            Logger.WriteDebug("serverId: {0}", serverId);
            // The work runs through ExecuteUIThreadAction. For each port of the server with no
            // pending query, one query is sent covering that port plus every recording port of the
            // server, and its message id is mapped to the port.
            ExecuteUIThreadAction(() =>
            {
                var ports = new List<RpControlViewModel>();
                var recports = new List<int>();
                foreach (var port in this.PortCollection.Where(x => x.ServerId == serverId))
                {
                    ports.Add(port);
                    if (port.IsRecording)
                    {
                        recports.Add(port.PortId);
                    }
                }

                foreach (var port in ports)
                {
                    lock (this.lockObject)
                    {
                        bool exist = false;
                        // A query counts as pending when any entry maps to this port id; the
                        // server id is not compared.
                        foreach (var key in this.messageIdPortIdDictionary.Keys)
                        {
                            if (this.messageIdPortIdDictionary[key] == port.PortId)
                            {
                                exist = true;
                                break;
                            }
                        }

                        if (!exist)
                        {
                            var targetIds = new List<int>();
                            // Example: with ports 1 to 4 and ports 2 and 3 recording, port 1
                            // queries [1, 2, 3] and port 2 queries [2, 3].
                            if (recports.Contains(port.PortId))
                            {
                                targetIds.AddRange(recports);
                            }
                            else
                            {
                                targetIds.Add(port.PortId);
                                targetIds.AddRange(recports);
                            }
                            // When the send throws, no entry is added, so the port is queried
                            // again on the next poll.
                            try
                            {
                                var messageId = this.IngestManager.GetRemainingTimeAsync(serverId, targetIds);
                                this.messageIdPortIdDictionary.Add(messageId, port.PortId);
                            }
                            catch
                            {
                                //CMD送ったあとに消えると発生
                            }
                        }
                    }
                }
            });
        }

        #region IngestManagerEvents

        private void OnIngestManagerStatusChanged(object sender, StatusChangedEventArgs e)
        {
            // Events for ports outside PortCollection are ignored.
            var targetPort = this.GetFirstPortCollection(e.ServerId, e.PortId);

            if (targetPort == null)
            {
                return;
            }

            if (e.ClassType == ClassType.Rp)
            {
                Logger.WriteInfo("Rp Get IngestManagerStatusChanged by RecordingStatus. {0}, Status: {1}", Utils.CreatePortIdLog(targetPort.ServerId, targetPort.PortId), e.Status);

                var args = new ServerRequestEventArgs(e.ServerId);
                // Every Rp status change, whatever its value, first raises StatusInitialized for
                // its server.
                this.OnStatusInitialized(args);

                switch (e.Status)
                {
                    case StatusType.Ready:
                        targetPort.IsRecording = false;
                        // Hour -1 is the same value the frame count handler sets while a port is
                        // not recording.
                        targetPort.TimecodeVM.Hour = -1;
                        // Waits one second on a thread-pool thread and then polls remaining time
                        // again, without blocking the calling thread.
                        Task.Run(() =>
                        {
                            System.Threading.Thread.Sleep(1000);
                            this.GetAllRemainingTimeAsync();
                        });
                        break;
                    case StatusType.Capturing:
                        targetPort.IsRecording = true;
                        // MinValue makes the elapsed time in StartRecordingPort very large, so the
                        // first click after recording ends is accepted at once.
                        targetPort.RecButtonClickedTime = DateTime.MinValue;
                        if (!string.IsNullOrEmpty(targetPort.FilePath))
                        {
                            // The recording file is announced only when the port has a file path.
                            // A port with a proxy also announces the proxy file name, derived from
                            // the same path and the server model.
                            this.OnRecordingStatusChanged(targetPort.ServerId, targetPort.PortId, targetPort.FilePath, true);

                            if (targetPort.HasProxy)
                            {
                                var proxyFileName = Utils.CreateProxyFileName(targetPort.FilePath, ServerConnectionManager.GetInstance().GetServerModel(targetPort.ServerId));
                                this.OnRecordingStatusChanged(targetPort.ServerId, targetPort.PortId, proxyFileName, true);
                            }
                        }
                        Task.Run(() =>
                        {
                            System.Threading.Thread.Sleep(1000);
                            this.GetAllRemainingTimeAsync();
                        });
                        break;
                }
            }
            else if (e.ClassType == ClassType.Sdi)
            {
                Logger.WriteInfo("Rp Get IngestManagerStatusChanged by SDIStatus. {0}, Status: {1}", Utils.CreatePortIdLog(targetPort.ServerId, targetPort.PortId), e.Status);
                // SDI status events only update the port's signal; they do not raise
                // StatusInitialized.
                targetPort.Signal = e.Status;
            }
            else if (e.ClassType == ClassType.System)
            {
                switch (e.Status)
                {
                    // A System Ready status raises StatusInitialized for the server; every other
                    // System status is ignored.
                    case StatusType.Ready:
                        var args = new ServerRequestEventArgs(e.ServerId);
                        this.OnStatusInitialized(args);
                        break;

                    default:
                        break;
                }
            }
        }

        private void OnIngestManagerFrameCountChanged(object sender, FrameCountChangedEventArgs e)
        {
            var targetPort = this.GetFirstPortCollection(e.ServerId, e.PortId);

            if (targetPort == null)
            {
                return;
            }
            var targetTimecode = targetPort.TimecodeVM;

            // Only timecode types with the FTC flag are driven by frame counts.
            if (targetTimecode.TimecodeType.HasFlag(TimecodeTypes.FTC))
            {
                if (targetPort.IsRecording)
                {
                    // Converts the frame count into elapsed time in non-drop-frame mode, using the
                    // port's current frame rate, which OnIngestManagerVideoChanged keeps up to
                    // date.
                    var s = FrameCountConverter.GetElapsedTime(targetPort.Framerate, e.FrameCount, FrameMode.NDF);
                    targetTimecode.Format = s.FrameMode.ToString();
                    targetTimecode.Hour = s.Hour;
                    targetTimecode.Minute = s.Minute;
                    targetTimecode.Second = s.Second;
                    targetTimecode.Frame = s.Frame;
                }
                else
                {
                    targetTimecode.Hour = -1;
                }
            }
        }

        private void OnIngestManagerVideoChanged(object sender, VideoChangedEventArgs e)
        {
            var targetPort = this.GetFirstPortCollection(e.ServerId, e.PortId);

            if (targetPort == null)
            {
                return;
            }
            targetPort.Codec = e.Codec;
            // The frame rate is set through SetFramerate rather than a property.
            targetPort.SetFramerate(e.Framerate);
            targetPort.Width = e.Width;
            targetPort.Height = e.Height;
        }

        private void OnIngestManagerAudioLevelChanged(object sender, AudioLevelChangedEventArgs e)
        {
            var rec = this.GetFirstPortCollection(e.ServerId, e.PortId);

            if (rec == null)
            {
                return;
            }

            // Empty or missing level lists and non-Rp classes are ignored.
            if (e.AudioList != null && e.AudioList.Any())
            {
                if (e.ClassType == ClassType.Rp)
                {
                    // Each meter reads the level at its own AudioNumber, so e.AudioList must hold
                    // an entry for every meter number.
                    rec.AudioList.Foreach(x => x.AudioValue = e.AudioList[x.AudioNumber]);
                }
            }
        }

        private void OnIngestManagerGetRemainingTimeCompleted(object sender, GetRemainingTimeCompletedEventArgs e)
        {
            // Replies for servers that are not tracked are dropped before the lock is taken.
            if (!this.ServerIdList.Contains(e.ServerId))
            {
                return;
            }

            lock (this.lockObject)
            {
                int portId = 0;
                // Only message ids sent by GetAllRemainingTime are accepted; anything else,
                // including replies cleared by a reset or a switch, is ignored.
                if (!this.messageIdPortIdDictionary.TryGetValue(e.MessageId, out portId))
                {
                    return;
                }
                // Removing the entry first marks the port as free, so it can be queried again.
                this.messageIdPortIdDictionary.Remove(e.MessageId);

                // The port is looked up by both port id and server id.
                var targetRec = this.PortCollection.FirstOrDefault(x => x.PortId == portId && x.ServerId == e.ServerId);

                if (targetRec == null)
                {
                    return;
                }

                // A remaining time of -1 does not update the port; instead it triggers a fresh
                // poll of every server.
                if (e.RemaingTime == -1)
                {
                    this.ServerIdList.Foreach(x => this.GetAllRemainingTime(x));
                }
                else
                {
                    Logger.WriteDebug("MessageId: {0}, portId: {1}, RemaingTime: {2}", e.MessageId, portId, e.RemaingTime);
                    targetRec.RemainingTime = e.RemaingTime;
                }
            }
        }

        //プロパティページやclearPortSetting等の操作時にサーバからサーバ情報が送られてきた時
        private void OnIngestManagerGetServerInfoCompleted(object sender, ServerInfoListEventArgs e)
        {
            // Server info is ignored until InitializeRecordingCollection has tracked at least one
            // server.
            if (!this.ServerIdList.Any())
            {
                return;
            }

            this.UpdatePortSetting(e.ServerInfoList);
        }

        //プロパティページで使用（開くタイミングではない）
        private void OnIngestManagerUpdateServerInfoCompleted(object sender, ServerInfoEventArgs e)
        {
            // A single server info is applied only if it belongs to a tracked server, and it is
            // wrapped in a list for UpdatePortSetting.
            if (e == null || e.TargetServerInfo == null || !this.ServerIdList.Contains(e.TargetServerInfo.ServerId))
            {
                return;
            }

            var list = new List<ServerInfo>() { e.TargetServerInfo };
            this.UpdatePortSetting(list);
        }

        //SetupCacheScreenViewで使用　単体のサーバから情報を取得して反映
        private void OnIngestManagerGetSingleServerInfoCompleted(object sender, ServerInfoEventArgs e)
        {
            // Same filter as the update handler; the single server info is wrapped in a list
            // before it is applied.
            if (e == null || e.TargetServerInfo == null || !this.ServerIdList.Contains(e.TargetServerInfo.ServerId))
            {
                return;
            }

            var list = new List<ServerInfo>() { e.TargetServerInfo };
            this.UpdatePortSetting(list);
        }

        private void OnIngestManagerHasProxyChanged(object sender, HasProxyChangedEventArgs e)
        {
            var port = this.GetFirstPortCollection(e.ServerId, e.PortId);

            if (port == null)
            {
                return;
            }

            // The Capturing branch of the status handler reads this flag to decide whether to
            // announce a proxy file.
            port.HasProxy = e.Proxy;
        }

        #endregion IngestManagerEvents

        #region RecordingPortEvent

        private void OnRecordingControlStartRequest(object sender, RecordingRequestEventArgs e)
        {
            var targetPort = this.GetFirstPortCollection(e.ServerId, e.PortId);

            if (targetPort == null)
            {
                return;
            }

            // A single-port start request goes through StartRecordingPort, so it gets the same
            // click check and file naming as any other start.
            this.StartRecordingPort(new List<RpControlViewModel>() { targetPort });
        }

        private void OnRecordingControlStopRequest(object sender, RecordingRequestEventArgs e)
        {
            // A stop request needs only a tracked server id and goes straight to the ingest
            // manager, with no click check.
            if (!this.ServerIdList.Contains(e.ServerId))
            {
                return;
            }

            this.IngestManager.StopRpRecordingAsync(e.ServerId, e.PortId);
        }

        private void OnRecordingControlTransferSettingChanged(object sender, PortRequestEventArgs e)
        {
            var targetPort = this.GetFirstPortCollection(e.ServerId, e.PortId);
            if (targetPort == null)
            {
                return;
            }

            // First throws InvalidOperationException when no server info for this server has been
            // cached. The dictionary indexer on the next line throws KeyNotFoundException when the
            // port Number has no entry.
            var serverInfo = this.selectedServerInfoList.First(x => x.ServerId == e.ServerId);
            var transferInfo = serverInfo.TransferInfoDictionary[targetPort.Number];

            // Copies the check box and all four paths from the port into the server's transfer
            // settings, then saves the whole server info.
            transferInfo.AutoTransfer = targetPort.IsTransferCheckBoxChecked;
            transferInfo.MainDestination = targetPort.MainTransferPath;
            transferInfo.MainBackupDestination = targetPort.MainBackupTransferPath;
            transferInfo.SubDestination = targetPort.SubTransferPath;
            transferInfo.SubBackupDestination = targetPort.SubBackupTransferPath;

            Logger.WriteInfo("TransferSettingChanged serverId: {0}, portId: {1}, AutoTransfer: {2}", targetPort.ServerId, targetPort.PortId, targetPort.IsTransferCheckBoxChecked);

            this.IngestManager.UpdateServerInfoPortSettingAsync(serverInfo);
        }

        private void OnDialogOpenedOrClosed(object sender, InnerPropertyChangedEventArgs<bool> e)
        {
            if (this.DialogOpenedOrClosed != null)
            {
                // Forwards a port's dialog notification with this panel as the sender.
                this.DialogOpenedOrClosed(this, e);
            }
        }

        #endregion RecordingPortEvent

        #region RpPanelController

        private void OnRecordingStatusChanged(int serverId, int portId, string filePath, bool isRecording)
        {
            Logger.WriteInfo("OnRecordingStatusChanged {0}, filePath: {1}, IsRecording: {2}", Utils.CreatePortIdLog(serverId, portId), filePath, isRecording);
            // The message is logged even when no one is subscribed.
            if (this.RecordingStatusChanged != null)
            {
                var args = new RecordingRequestEventArgs(serverId, portId, filePath, isRecording);
                this.RecordingStatusChanged(this, args);
            }
        }

        private void OnStatusInitialized(ServerRequestEventArgs args)
        {
            if (this.StatusInitialized != null)
            {
                this.StatusInitialized(this, args);
            }
        }

        #endregion RpPanelController

        #region SettingCache

        private void UpdatePortSetting(List<ServerInfo> serverInfoList)
        {
            // The lock is taken on the passed list instance, so only calls that share the same
            // list are serialized.
            lock (serverInfoList)
            {
                var newList = serverInfoList.Where(x => this.ServerIdList.Contains(x.ServerId)).ToList();

                if (newList == null || newList.Count == 0)
                {
                    return;
                }

                // Merge example: cached servers {1, 2}, new servers {2, 3} and tracked {1, 2, 3}
                // give 1 from the cache plus the new 2 and 3. Cached entries for servers no longer
                // tracked are dropped.
                this.selectedServerInfoList = this.selectedServerInfoList == null ? newList : this.selectedServerInfoList.Where(x => this.ServerIdList.Contains(x.ServerId) && !newList.Any(n => n.ServerId == x.ServerId)).Concat(newList).ToList();

                foreach (var serverInfo in this.selectedServerInfoList)
                {
                    foreach (var recPort in this.PortCollection.Where(x => x.ServerId == serverInfo.ServerId))
                    {
                        // Every port of a cached server must have a TransferInfo entry for its
                        // Number, or the indexer throws KeyNotFoundException.
                        var transferInfo = serverInfo.TransferInfoDictionary[recPort.Number];
                        Logger.WriteInfo("Init RecPort. serverId: {0} portId: {1}, isTransfer: {2}, MainDestination: {3}", serverInfo.ServerId, recPort.Number, transferInfo.AutoTransfer, transferInfo.MainDestination);

                        recPort.InitializeTransferCheckBoxChecked(transferInfo.AutoTransfer);
                        recPort.MainTransferPath = transferInfo.MainDestination;
                        recPort.MainBackupTransferPath = transferInfo.MainBackupDestination;
                        recPort.SubTransferPath = transferInfo.SubDestination;
                        recPort.SubBackupTransferPath = transferInfo.SubBackupDestination;
                    }
                }
            }
        }

        /// <summary>
        /// Turns auto transfer off for one server: every port in PortCollection has its check box
        /// cleared, and each matching TransferInfo of that server is set to false.
        /// </summary>
        private void UpdateAutoTransferCheckOff(int serverId)
        {
            var serverInfo = this.selectedServerInfoList.FirstOrDefault(x => x.ServerId == serverId);
            if (serverInfo == null)
            {
                return;
            }
            var flg = false;
            foreach (var port in this.PortCollection)
            {
                port.InitializeTransferCheckBoxChecked(false);

                var transferInfo = serverInfo.TransferInfoDictionary[port.Number];
                if (transferInfo.AutoTransfer)
                {
                    transferInfo.AutoTransfer = false;
                    flg = true;
                }

                Logger.WriteInfo("AutoTransfer SettingChanged serverId: {0}, portId: {1}, AutoTransfer: {2}", port.ServerId, port.PortId, port.IsTransferCheckBoxChecked);
            }
            // The server info is saved only when at least one entry actually changed from true to
            // false.
            if (flg)
            {
                this.IngestManager.UpdateServerInfoPortSettingAsync(serverInfo);
            }
        }

        #endregion SettingCache
    }
}
