/*
 * Drives a panel of recording ports spread over one or more ingest servers. It starts and stops
 * recording on them, tracks their status, timecode, audio, remaining time and auto-transfer state,
 * and raises RecordingStatusChanged when a port's file starts or stops being recorded.
 * InitializeRecordingCollection must run first: it fills PortCollection and ServerIdList, and
 * every handler below ignores ports or servers not found there. IngestManager events update the
 * port view models, and the port view models' own request events are turned into IngestManager
 * calls. Remaining-time requests are matched to their replies through a message-id map shared with
 * a one-minute timer, guarded by lockObject.
 */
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
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Utility;
using Utils = RecControl.Utilitys.Utils;
using TransferRequestEventArgs = RecControl.InternalEventArgs.TransferRequestEventArgs;
using ServerInfoEventArgs = Ingest.MWA.ServerInfoEventArgs;

namespace RecControl.ViewModels
{
	public class RecPanelViewModel : PanelViewModelBase<RecordingControlViewModel>, ISelectorViewModel
	{
		/// <summary>
		/// Maps the message id returned by GetRemainingTimeAsync to the port it was sent for. A
		/// port with an entry still has a request in flight and gets no second one, and a reply is
		/// applied only if its id is found here. Lookups compare port ids only, not server ids.
		/// </summary>
		private Dictionary<uint, int> messageIdPortIdDictionary;
		/// <summary>
		/// Latest server info for the servers in ServerIdList, merged by UpdatePortSetting; null
		/// until the first server info arrives, and start requests are refused while no entry
		/// exists for the port's server.
		/// </summary>
		private List<ServerInfo> selectedServerInfoList;
		private bool isPanelVisible;
		/// <summary>
		/// Fires every minute (TimeSpan(0, 1, 0) is hours, minutes, seconds) to refresh remaining
		/// time for every server while the panel is active.
		/// </summary>
		private DispatcherTimer remainingTimer;
		private Command allRecCommand;
		private Command allStopCommand;
		private Command selectedRecCommand;
		/// <summary>
		/// Guards messageIdPortIdDictionary, which is touched from the UI thread, timer ticks and
		/// Task.Run callbacks.
		/// </summary>
		private object lockObject = new object();

		public ObservableCollection<RecordingControlViewModel> SelectedRecordingCollection { get; set; }

		public bool IsPanelVisible
		{
			get
			{ return isPanelVisible; }
			set
			{
				if (value != isPanelVisible)
				{
					isPanelVisible = value;
					NotifyPropertyChanged("IsPanelVisible");
				}
			}
		}

		// Rec Button Command
		public Command AllRecCommand
		{
			// Commands are created on first access and then reused, so bindings always see the
			// same instance.
			get { return allRecCommand ?? (allRecCommand = new Command(AllRecAction)); }
		}

		// Stop Button Command
		public Command AllStopCommand
		{
			get { return allStopCommand ?? (allStopCommand = new Command(AllStopAction)); }
		}

		// SelectRec Button Command
		public Command SelectedRecCommand
		{
			get { return selectedRecCommand ?? (selectedRecCommand = new Command(SelectedRecAction)); }
		}

		/// <summary>
		/// Raised with the main file path, and separately with the proxy path when the port has
		/// one, when capture starts and when the recorded file is closed.
		/// </summary>
		public event EventHandler<RecordingRequestEventArgs> RecordingStatusChanged;
		public event EventHandler<InnerPropertyChangedEventArgs<bool>> DialogOpenedOrClosed;

		public RecPanelViewModel(IngestManager ingestManager, bool canResizePort)
			: base(ingestManager, canResizePort)
		{
			isPanelVisible = true;

			SelectedRecordingCollection = new ObservableCollection<RecordingControlViewModel>();
			messageIdPortIdDictionary = new Dictionary<uint, int>();
			// The timer is created here but only started by GetAllRemainingTimeAsync or
			// SwitchActive.
			remainingTimer = new DispatcherTimer() { Interval = new TimeSpan(0, 1, 0) };
			remainingTimer.Tick += (server, e) =>
				{
					Logger.WriteDebug();
					ServerIdList.Foreach(x => GetAllRemainingTime(x));
				};

			// Server-info and warning events are subscribed for the whole life of the object and
			// removed only in Dispose, unlike the per-port events handled in
			// AttachIngestManagerEvent and DetachIngestManagerEvent.
			IngestManager.GetServerInfoCompleted += OnIngestManagerGetServerInfoCompleted;
			IngestManager.UpdateServerInfoCompleted += OnIngestManagerUpdateServerInfoCompleted;
			IngestManager.GetSingleServerInfoCompleted += OnIngestManagerGetSingleServerInfoCompleted;
			IngestManager.UpdateServerInfoListCompleted += OnIngestManagerGetServerInfoCompleted;
			IngestManager.GetWarningCompleted += OnIngestManagerGetWarningCompleted;
		}

		/// <summary>
		/// Rebuilds the panel: it tears down the previous ports, records the server ids, wires and
		/// adds the new ports, applies the cached server info, then requests remaining time and
		/// capturer info for every server. UpdatePortSetting filters by ServerIdList and walks
		/// PortCollection, so both must be filled before it runs.
		/// </summary>
		public void InitializeRecordingCollection(Dictionary<int, IEnumerable<RecordingControlViewModel>> recPortList)
		{
			ResetRecordingCollection();

			ServerIdList = new ConcurrentBag<int>(recPortList.Keys);

			// Only the first dictionary entry's ports are added, while ServerIdList takes every
			// key; First throws if the dictionary is empty. The second OrderBy is stable, so ports
			// are grouped by PortId % 4 and stay in PortId order within a group: ports 1 to 8 come
			// out as 4, 8, 1, 5, 2, 6, 3, 7.
			var recPortTempList = recPortList.First().Value.OrderBy(x => x.PortId).OrderBy(x => x.PortId % 4);
			recPortTempList.Foreach(x =>
				{
					x.StartRequest += OnRecordingControlStartRequest;
					x.StopRequest += OnRecordingControlStopRequest;
					x.TransferRequest += OnRecordingControlTransferRequest;
					x.TransferSettingChanged += OnRecordingControlTransferSettingChanged;
					x.ErrorMessageNotifyRequest += OnErrorMessageNotifyRequest;
					x.DialogOpenedOrClosed += OnDialogOpenedOrClosed;
					x.SimulPlaybackRequest += OnSimalPlaybackRequest;
					x.IsVisible = true;

					PortCollection.Add(x);
				});

			UpdatePortSetting(IngestManager.GetCachedServerInfoList());

			GetAllRemainingTimeAsync();

			ServerIdList.ToList().ForEach(x => IngestManager.GetCapturerInfoAsync(x));
		}

		/// <summary>
		/// Unhooks and disposes every port, empties PortCollection and ServerIdList, and drops
		/// pending remaining-time requests so replies to them are ignored.
		/// </summary>
		public void ResetRecordingCollection()
		{
			PortCollection.Foreach(x =>
				{
					x.StartRequest -= OnRecordingControlStartRequest;
					x.StopRequest -= OnRecordingControlStopRequest;
					x.TransferRequest -= OnRecordingControlTransferRequest;
					x.TransferSettingChanged -= OnRecordingControlTransferSettingChanged;
					x.ErrorMessageNotifyRequest -= OnErrorMessageNotifyRequest;
					x.SimulPlaybackRequest -= OnSimalPlaybackRequest;

					x.Dispose();
				});

			PortCollection.Clear();
			RaisePropertyChanged(() => PortCollection);

			// The bag is drained one item at a time with TryTake until IsEmpty reports true.
			while (!ServerIdList.IsEmpty)
			{
				int v;
				ServerIdList.TryTake(out v);
			}

			lock (lockObject)
			{
				messageIdPortIdDictionary.Clear();
			}
		}

		/// <summary>
		/// Refreshes remaining time for every server now and restarts the timer, so the next tick
		/// comes a full minute after this refresh instead of at the old schedule.
		/// </summary>
		public void GetAllRemainingTimeAsync()
		{
			Logger.WriteDebug("serverId: {0}", ServerIdList.Aggregate(new StringBuilder(), (sb, id) => { sb.Append(id); sb.Append(", "); return sb; }).ToString());

			remainingTimer.Stop();

			ServerIdList.Foreach(x => GetAllRemainingTime(x));

			remainingTimer.Start();
		}

		/// <summary>
		/// Clearing the message map first means replies to requests sent before the switch are
		/// dropped in OnIngestManagerGetRemainingTimeCompleted. When InnerSwitchActive reports a
		/// change, IsRaisedPropertyChanged selects between refreshing capturer info, SDI status and
		/// remaining time for each server and starting the timer, or only stopping the timer.
		/// </summary>
		public void SwitchActive(bool isEnable)
		{
			lock (lockObject)
			{
				messageIdPortIdDictionary.Clear();
			}

			if (InnerSwitchActive(isEnable))
			{
				if (IsRaisedPropertyChanged)
				{
					ServerIdList.ToList().ForEach(x =>
					{
						IngestManager.GetCapturerInfoAsync(x);
						IngestManager.GetSdiStatusAsync(x);
						GetAllRemainingTime(x);
					});

					remainingTimer.Start();
				}
				else
				{
					remainingTimer.Stop();
				}
			}
		}

		/// <summary>
		/// Toggles the item's IsSelected flag and keeps SelectedRecordingCollection in step with
		/// it; the argument is expected to be a RecordingControlViewModel.
		/// </summary>
		public void ChangeSelection(object itemObj)
		{
			var rec = itemObj as RecordingControlViewModel;

			rec.IsSelected = !rec.IsSelected;

			if (rec.IsSelected)
			{
				SelectedRecordingCollection.Add(rec);
			}
			else
			{
				SelectedRecordingCollection.Remove(rec);
			}
		}
		/// <summary>
		/// Replaces the selection wholesale with the given items; each item must be a
		/// RecordingControlViewModel or Cast throws.
		/// </summary>
		public void SetSelectedItems(IList items)
		{
			SelectedRecordingCollection.Clear();
			items.Cast<RecordingControlViewModel>().Foreach(x => SelectedRecordingCollection.Add(x));
		}

		/// <summary>
		/// Stores the file and destination paths under the port's FileNameLock, the same lock
		/// OnIngestManagerFilePathChanged uses, so a path update and a transfer attempt cannot
		/// interleave. A transfer is tried only when a file name was given.
		/// </summary>
		public void RequestTransfer(int serverId, int portId, string fileName, bool proxy, string mainPath, string mainBackupPath, string subPath, string subBackupPath)
		{
			var port = GetFirstPortCollection(serverId, portId);
			if (port == null)
			{
				return;
			}

			lock (port.FileNameLock)
			{
				port.FilePath = fileName;
				port.HasProxy = proxy;
				port.MainTransferPath = mainPath;
				port.MainBackupTransferPath = mainBackupPath;
				port.SubTransferPath = subPath;
				port.SubBackupTransferPath = subBackupPath;

				if (!string.IsNullOrEmpty(port.FilePath))
				{
					port.TryAllTransfer();
				}
			}
		}

		/// <summary>
		/// Clears all eight blink and transferring flags of the port, the same reset
		/// OnIngestManagerFilePathChanged does when a file path goes empty.
		/// </summary>
		public void RecStopNotification(int serverId, int portId)
		{
			var port = GetFirstPortCollection(serverId, portId);
			if (port == null)
			{
				return;
			}

			port.IsMainTransferBlink = false;
			port.IsMainBackupTransferBlink = false;
			port.IsSubTransferBlink = false;
			port.IsSubBackupTransferBlink = false;
			port.IsMainTransfering = false;
			port.IsMainBackupTransfering = false;
			port.IsSubTransfering = false;
			port.IsSubBackupTransfering = false;
		}

		/// <summary>
		/// For each recording port of the server, a request matches when its path equals the port's
		/// main file or its proxy file. IsOpen becomes true if any matching request is open, and
		/// IsPlayback becomes true if a matching open request is also playing back, which ends the
		/// search. Ports on that server that are not recording keep their previous flags.
		/// </summary>
		public void UpdatePlaybackStatus(int serverId, IEnumerable<PlaybackRequestEventArgs> requestList)
		{
			if (!ServerIdList.Contains(serverId))
			{
				return;
			}

			foreach (var port in PortCollection)
			{
				if (port.ServerId != serverId || !port.IsRecording)
				{
					continue;
				}
				// An empty proxy path cannot equal a non-empty request path, so ports without a
				// proxy are matched on the main file only.
				string proxyPath = string.Empty;
				if (port.HasProxy)
				{
					proxyPath = Utils.CreateProxyFileName(port.FilePath, ServerConnectionManager.GetInstance().GetServerModel(port.ServerId));
				}

				var isOpen = false;
				var isPlayback = false;
				foreach (var request in requestList.ToList())
				{
					if (port.FilePath != request.FilePath && proxyPath != request.FilePath)
					{
						continue;
					}
					if (!request.IsOpen)
					{
						continue;
					}

					isOpen = true;

					if (!request.IsPlayback)
					{
						continue;
					}

					isPlayback = true;
					break;
				}

				port.IsOpen = isOpen;
				port.IsPlayback = isPlayback;
			}
		}

		/// <summary>
		/// For recording ports with auto-transfer on, the blink flag is set on each destination
		/// whose drive root equals driveName's. The sub destinations are checked only when the port
		/// has a proxy. Turning blink on also clears that destination's transferring flag, while
		/// turning it off leaves the transferring flag as it is.
		/// </summary>
		public void UpdateBlink(string driveName, bool isBlink)
		{

			PortCollection.Foreach(x =>
				{
					if (x.IsTransferCheckBoxChecked && x.IsRecording)
					{
						// DriveInfo compares roots, so a destination such as D:\clips matches
						// driveName D:.
						var di = new DriveInfo(driveName);
						if (!string.IsNullOrEmpty(x.MainTransferPath))
						{
							var mtdi = new DriveInfo(x.MainTransferPath);
							if (di.Name.Equals(mtdi.Name))
							{
								x.IsMainTransferBlink = isBlink;
							    
							    if (isBlink && x.IsMainTransfering)
							    {
							        x.IsMainTransfering = !isBlink;
							    }
							}
						}

						if (!string.IsNullOrEmpty(x.MainBackupTransferPath))
						{
							var mbtdi = new DriveInfo(x.MainBackupTransferPath);
							if (di.Name.Equals(mbtdi.Name))
							{
								x.IsMainBackupTransferBlink = isBlink;
							    
							    if (isBlink && x.IsMainBackupTransfering)
							    {
							        x.IsMainBackupTransfering = !isBlink;
							    }
							}
						}

						if (x.HasProxy)
						{
							if (!string.IsNullOrEmpty(x.SubTransferPath))
							{
								var stdi = new DriveInfo(x.SubTransferPath);
								if (di.Name.Equals(stdi.Name))
								{
									x.IsSubTransferBlink = isBlink;
								    
								    if (isBlink && x.IsSubTransfering)
								    {
								        x.IsSubTransfering = !isBlink;
								    }
								}
							}

							if (!string.IsNullOrEmpty(x.SubBackupTransferPath))
							{
								var sbtdi = new DriveInfo(x.SubBackupTransferPath);
								if (di.Name.Equals(sbtdi.Name))
								{
									x.IsSubBackupTransferBlink = isBlink;
								    
								    if (isBlink && x.IsSubBackupTransfering)
								    {
								        x.IsSubBackupTransfering = !isBlink;
								    }
								}
							}
						}
					}
				});
		}

		/// <summary>
		/// Subscribes the per-port update events; DetachIngestManagerEvent removes this same set.
		/// </summary>
		protected override void AttachIngestManagerEvent()
		{
			IngestManager.StatusChanged += OnIngestManagerStatusChanged;
			IngestManager.CurrentTimecodeChanged += OnIngestManagerCurrentTimecodeChanged;
			IngestManager.FilePathChanged += OnIngestManagerFilePathChanged;
			IngestManager.HasProxyChanged += OnIngestManagerHasProxyChanged;
			IngestManager.GangListChanged += OnIngestManagerGangListChanged;
			IngestManager.VideoChanged += OnIngestManagerVideoChanged;
			IngestManager.GetRemainingTimeCompleted += OnIngestManagerGetRemainingTimeCompleted;
			IngestManager.LoopChanged += OnIngestManagerLoopChanged;
			IngestManager.AudioLevelChanged += OnIngestManagerAudioLevelChanged;
			IngestManager.FrameCountChanged += OnIngestManagerFrameCountChanged;
		}

		protected override void DetachIngestManagerEvent()
		{
			IngestManager.StatusChanged -= OnIngestManagerStatusChanged;
			IngestManager.CurrentTimecodeChanged -= OnIngestManagerCurrentTimecodeChanged;
			IngestManager.FilePathChanged -= OnIngestManagerFilePathChanged;
			IngestManager.HasProxyChanged -= OnIngestManagerHasProxyChanged;
			IngestManager.GangListChanged -= OnIngestManagerGangListChanged;
			IngestManager.AudioLevelChanged -= OnIngestManagerAudioLevelChanged;
			IngestManager.VideoChanged -= OnIngestManagerVideoChanged;
			IngestManager.GetRemainingTimeCompleted -= OnIngestManagerGetRemainingTimeCompleted;
			IngestManager.LoopChanged -= OnIngestManagerLoopChanged;
			IngestManager.AudioLevelChanged -= OnIngestManagerAudioLevelChanged;
			IngestManager.FrameCountChanged -= OnIngestManagerFrameCountChanged;
		}

		/// <summary>
		/// Removes both the per-port and the constructor-time subscriptions and stops the timer
		/// before the base class disposes.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && IngestManager != null)
			{
				IngestManager.StatusChanged -= OnIngestManagerStatusChanged;
				IngestManager.CurrentTimecodeChanged -= OnIngestManagerCurrentTimecodeChanged;
				IngestManager.FilePathChanged -= OnIngestManagerFilePathChanged;
				IngestManager.HasProxyChanged -= OnIngestManagerHasProxyChanged;
				IngestManager.GangListChanged -= OnIngestManagerGangListChanged;
				IngestManager.AudioLevelChanged -= OnIngestManagerAudioLevelChanged;
				IngestManager.VideoChanged -= OnIngestManagerVideoChanged;
				IngestManager.GetRemainingTimeCompleted -= OnIngestManagerGetRemainingTimeCompleted;
				IngestManager.LoopChanged -= OnIngestManagerLoopChanged;
				IngestManager.AudioLevelChanged -= OnIngestManagerAudioLevelChanged;
				IngestManager.FrameCountChanged -= OnIngestManagerFrameCountChanged;
				IngestManager.GetServerInfoCompleted -= OnIngestManagerGetServerInfoCompleted;
				IngestManager.UpdateServerInfoCompleted -= OnIngestManagerUpdateServerInfoCompleted;
				IngestManager.GetSingleServerInfoCompleted -= OnIngestManagerGetSingleServerInfoCompleted;
				IngestManager.UpdateServerInfoListCompleted -= OnIngestManagerGetServerInfoCompleted;
				IngestManager.GetWarningCompleted -= OnIngestManagerGetWarningCompleted;
			}

			if (disposing)
			{
				remainingTimer.Stop();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Starts recording on each given port that is not already recording. A click within
		/// RecDisableTimeSpan milliseconds of the previous one is ignored and restarts that window:
		/// with a 1000 ms span, clicks at 0 and 800 ms start once, and the next accepted click must
		/// come after 1800 ms. The file name comes from the server's naming rule for the port
		/// Number, and a port with no matching rule is not started. Servers whose counters advanced
		/// are sent back in one update per list entry at the end.
		/// </summary>
		private void StartRecordingPort(List<RecordingControlViewModel> targetPortList)
		{
			var serverInfoList = new List<ServerInfo>();
			foreach (var rec in targetPortList.Where(x => x != null).Where(x => !x.IsRecording))
			{
				lock (rec.RecButtonClickedTimeLock)
				{
					if ((DateTime.Now - rec.RecButtonClickedTime).TotalMilliseconds > rec.RecDisableTimeSpan)
					{
						Logger.WriteInfo("Begin Recording. {0}", Utils.CreatePortIdLog(rec.ServerId, rec.PortId));

						var serverInfo = selectedServerInfoList == null ? null : selectedServerInfoList.FirstOrDefault(x => x.ServerId == rec.ServerId);
						if (serverInfo == null)
						{
							Logger.WriteWarn("Not ConnectComplate Port. {0}", Utils.CreatePortIdLog(rec.ServerId, rec.PortId));
							// Skipping here leaves RecButtonClickedTime unchanged, so a port
							// without server info is not held back by the click window.
							continue;
						}
						NameRuleInfo nameRuleInfo;
						CustomNameRuleInfo customRuleInfo;
						if (NamingRuleType.F55.Equals(serverInfo.NamingRuleType) && serverInfo.NameRuleInfoDictionary.TryGetValue(rec.Number, out nameRuleInfo))
						{
							var fileName = Utils.CreateFileName(nameRuleInfo);
							// The shot number is advanced right after the name is built, so the
							// next start on this port gets the next number, and the changed server
							// info is pushed once per server at the end.
							nameRuleInfo.ShotNo++;

							Logger.WriteDebug("fileName: {0}", fileName);

							IngestManager.StartRecordingAsync(rec.ServerId, rec.PortId, fileName);

							if (!serverInfoList.Contains(serverInfo))
							{
								serverInfoList.Add(serverInfo);
							}
						}
						else if (NamingRuleType.Custom.Equals(serverInfo.NamingRuleType) && serverInfo.CustomNameRuleInfoDictionary.TryGetValue(rec.Number, out customRuleInfo))
						{
							var source = ServerConnectionManager.GetInstance().GetServerModel(serverInfo.ServerId);
							var generatedName = NamingRulesMacroManager.Convert(customRuleInfo.RuleExpression, source, serverInfo.CCUNo);
							Logger.WriteDebug("fileName: {0}", generatedName);

							// For these server models the %ccu% macro is removed from the
							// generated name before recording starts.
							if (source == ServerModel.ASPEN || source == ServerModel.URONODE || source == ServerModel.URSA)
							{
								Logger.WriteInfo("before fileName:{0}", generatedName);
								generatedName = generatedName.Replace("%ccu%", "");
								Logger.WriteInfo("after fileName:{0}", generatedName);
							}

							IngestManager.StartRecordingAsync(rec.ServerId, rec.PortId, generatedName);

							// The macro number is advanced for the next file, and the server info
							// is only queued for update when the expression actually changed.
							var ruleExpression = NamingRulesMacroManager.IncrementMacroNumber(customRuleInfo.RuleExpression);
							if (!ruleExpression.Equals(customRuleInfo.RuleExpression))
							{
								customRuleInfo.RuleExpression = ruleExpression;
								serverInfoList.Add(serverInfo);
							}
						}
					}
					// Stamped whether or not a recording was started, which is what lets repeated
					// clicks extend the window.
					rec.RecButtonClickedTime = DateTime.Now;
				}
			}

			serverInfoList.ForEach(x => IngestManager.UpdateServerInfoPortSettingAsync(x));
		}

		/// <summary>
		/// Runs on the UI thread through ExecuteUIThreadAction and sends one remaining-time request
		/// for each port of the server that has none in flight. Each request carries the port and
		/// every port of that server that is recording. Example: ports 2 and 5 recording, so port 3
		/// asks for 3, 2, 5 and port 2 asks for 2, 5. The reply is later applied only to the port
		/// whose id was stored with the message id.
		/// </summary>
		private void GetAllRemainingTime(int serverId)
		{
			Logger.WriteDebug("serverId: {0}", serverId);

			var actionPortModelList = new List<RecordingControlViewModel>();
		    var recordingPortIdList = new List<int>();
			ExecuteUIThreadAction(() =>
				{
					foreach (var port in PortCollection.Where(x => x.ServerId == serverId))
					{
						actionPortModelList.Add(port);

						if (port.IsRecording)
						{
						    recordingPortIdList.Add(port.PortId);
						}
					}

					foreach (var port in actionPortModelList)
					{
						lock (lockObject)
						{
							var isContainsPort = false;
							foreach (var messageId in messageIdPortIdDictionary.Keys)
							{
								if (messageIdPortIdDictionary[messageId] == port.PortId)
								{
									isContainsPort = true;
									break;
								}
							}

							if (isContainsPort)
							{
								continue;
							}

							var requestPortIdList = new List<int>();
							if (recordingPortIdList.Contains(port.PortId))
							{
								requestPortIdList.AddRange(recordingPortIdList);
							}
							else
							{
								requestPortIdList.Add(port.PortId);
								requestPortIdList.AddRange(recordingPortIdList);
							}

						    // If the request throws, nothing is registered for the port, so the
						    // next refresh tries it again.
						    try
						    {
						        var messageId = IngestManager.GetRemainingTimeAsync(serverId, requestPortIdList);
						        messageIdPortIdDictionary.Add(messageId, port.PortId);
						    }
						    catch
						    {
						    }
						}
					}
				});
		}

		private void AllRecAction()
		{
			Logger.WriteOperation("Clicked ALL REC button.");

			// Ports linked to a gang are left out of the all-ports actions.
			var recPortList = PortCollection.Where(x => !x.IsRecording && !x.IsLinkToGang).ToList();
			StartRecordingPort(recPortList);
		}

		private void AllStopAction()
		{
			Logger.WriteOperation("Clicked ALL STOP button.");

			var targetPortList = PortCollection.Where(x => x.IsRecording && !x.IsLinkToGang).ToList();
			foreach (var port in targetPortList)
			{
				IngestManager.StopRecordingAsync(port.ServerId, port.PortId);
				lock (port.RecButtonClickedTimeLock)
				{
					// Resetting the click time lets the next REC click on this port start right
					// away without waiting out the click window.
					port.RecButtonClickedTime = DateTime.MinValue;
				}
			}
		}

		private void SelectedRecAction()
		{
			Logger.WriteOperation("Clicked Select REC button.");

			var recPortList = PortCollection.Where(x => !x.IsRecording && x.IsSelected && !x.IsLinkToGang).ToList();
			StartRecordingPort(recPortList);
		}

		#region Ingest Manager Event

		/// <summary>
		/// Capturer status drives the recording state and SDI status sets the port's signal. Ready
		/// and Capturing both schedule a full remaining-time refresh one second later on a pool
		/// thread; other capturer statuses only log.
		/// </summary>
		private void OnIngestManagerStatusChanged(object sender, StatusChangedEventArgs e)
		{
			var port = GetFirstPortCollection(e.ServerId, e.PortId);
			if (port == null)
				return;

			if (ClassType.Capturer == e.ClassType)
			{
				Logger.WriteInfo("Get IngestManagerStatusChanged by RecordingStatus. {0}, Status: {1}", Utils.CreatePortIdLog(port.ServerId, port.PortId), e.Status);
				switch (e.Status)
				{
					case StatusType.Ready:
						port.IsRecording = false;
						// Hour -1 is the value the timecode handlers also write when the port is
						// not recording.
						port.TimecodeVM.Hour = -1;
						Task.Run(() =>
							{
								Thread.Sleep(1000);
								GetAllRemainingTimeAsync();
							});
						break;

					case StatusType.Capturing:
						port.IsRecording = true;
						// Once capture is confirmed the click window is cleared, and listeners are
						// told about the main file and, when the port has a proxy, the derived
						// proxy file.
						port.RecButtonClickedTime = DateTime.MinValue;
						if (!string.IsNullOrEmpty(port.FilePath))
						{
							OnRecordingStatusChanged(port.ServerId, port.PortId, port.FilePath, true);
							if (port.HasProxy)
							{
								var proxyPath = Utils.CreateProxyFileName(port.FilePath, ServerConnectionManager.GetInstance().GetServerModel(port.ServerId));
								OnRecordingStatusChanged(port.ServerId, port.PortId, proxyPath, true);
							}
						}

						Task.Run(() =>
							{
								Thread.Sleep(1000);
								GetAllRemainingTimeAsync();
							});
						break;

				}
			}
			else if (ClassType.Sdi == e.ClassType)
			{
				Logger.WriteInfo("Get IngestManagerStatusChanged by SDIStatus. {0}, Status: {1}", Utils.CreatePortIdLog(port.ServerId, port.PortId), e.Status);
				port.Signal = e.Status;
			}
		}

		/// <summary>
		/// Copies the reported LTC timecode into the port only while it records; otherwise the hour
		/// is set to -1. Ports whose timecode type lacks the LTC flag are left alone.
		/// </summary>
		private void OnIngestManagerCurrentTimecodeChanged(object sender, TimecodeChangedEventArgs e)
		{
			var port = GetFirstPortCollection(e.ServerId, e.PortId);
			if (port == null)
				return;

			if (ClassType.Capturer == e.ClassType)
			{
				var timecodeVM = port.TimecodeVM;
				if (timecodeVM.TimecodeType.HasFlag(TimecodeTypes.LTC))
				{
					if (port.IsRecording)
					{
						timecodeVM.Format = e.Format;
						timecodeVM.Hour = e.Hour;
						timecodeVM.Minute = e.Minute;
						timecodeVM.Second = e.Second;
						timecodeVM.Frame = e.Frame;
					}
					else
					{
						timecodeVM.Hour = -1;
					}
				}

				lock (lockObject)
				{
					Logger.WriteDebug("messageIdPortIdDictionary.Count: {0}", messageIdPortIdDictionary.Count);	
				}
			}
		}

		/// <summary>
		/// For FTC ports the frame count is turned into elapsed time using the port's framerate in
		/// drop-frame mode, while recording; otherwise the hour is set to -1.
		/// </summary>
		private void OnIngestManagerFrameCountChanged(object sender, FrameCountChangedEventArgs e)
		{
			var port = GetFirstPortCollection(e.ServerId, e.PortId);
			if (port == null)
				return;

			var timecodeVM = port.TimecodeVM;
			if (timecodeVM.TimecodeType.HasFlag(TimecodeTypes.FTC))
			{
				if (port.IsRecording)
				{
					var time = FrameCountConverter.GetElapsedTime(port.Framerate, e.FrameCount, FrameMode.DF);
					timecodeVM.Format = time.FrameMode.ToString();
					timecodeVM.Hour = time.Hour;
					timecodeVM.Minute = time.Minute;
					timecodeVM.Second = time.Second;
					timecodeVM.Frame = time.Frame;
				}
				else
				{
					timecodeVM.Hour = -1;
				}
			}
		}

		/// <summary>
		/// An empty name means the recorded file was closed. Open and playback flags are cleared,
		/// and listeners are told recording stopped for the old path, which is still in FilePath
		/// because the update below comes later. Under FileNameLock a changed path is stored; an
		/// empty path clears all transfer indicators, and a non-empty one starts a transfer when
		/// auto-transfer is on.
		/// </summary>
		private void OnIngestManagerFilePathChanged(object sender, FilePathChangedEventArgs e)
		{
			Logger.WriteInfo("FilePathChanged. ServerId: {0}, Port: {1}, FileName: {2}", e.ServerId, e.PortId, e.Name);

			var port = GetFirstPortCollection(e.ServerId, e.PortId);
			if (port == null)
			{
				return;
			}
			if (string.IsNullOrEmpty(e.Name))
			{
				port.IsOpen = false;
				port.IsPlayback = false;
				OnRecordingStatusChanged(port.ServerId, port.PortId, port.FilePath, false);
				if (port.HasProxy)
				{
					var proxyPath = Utils.CreateProxyFileName(port.FilePath, ServerConnectionManager.GetInstance().GetServerModel(port.ServerId));
					OnRecordingStatusChanged(port.ServerId, port.PortId, proxyPath, false);
				}
			}

			lock (port.FileNameLock)
			{
				if (port.FilePath != e.Name)
				{
					port.FilePath = e.Name;

					if (string.IsNullOrEmpty(port.FilePath))
					{
						port.IsMainTransferBlink = false;
						port.IsMainBackupTransferBlink = false;
						port.IsSubTransferBlink = false;
						port.IsSubBackupTransferBlink = false;
						port.IsMainTransfering = false;
						port.IsMainBackupTransfering = false;
						port.IsSubTransfering = false;
						port.IsSubBackupTransfering = false;
					}

					if (port.IsTransferCheckBoxChecked && !string.IsNullOrEmpty(port.FilePath))
					{
						Logger.WriteInfo("Try Transfer. ServerId: {0}, Port: {1}, FileName: {2}", port.ServerId, port.PortId, port.FilePath);
						port.TryAllTransfer();
					}
				}
			}
		}

		/// <summary>
		/// A transfer is retried only when the proxy flag turns from false to true on a port with
		/// auto-transfer on and a file, since only then is there a new proxy file to send.
		/// </summary>
		private void OnIngestManagerHasProxyChanged(object sender, HasProxyChangedEventArgs e)
		{
			var port = GetFirstPortCollection(e.ServerId, e.PortId);
			if (port == null)
				return;

			var before = port.HasProxy;
			port.HasProxy = e.Proxy;
			if (port.IsTransferCheckBoxChecked && !string.IsNullOrEmpty(port.FilePath) && before != port.HasProxy && port.HasProxy)
			{
				// do not call TryAllTransfer if the current has proxy equal '0' (user don't change has-proxy on device)
				port.TryAllTransfer();
			}
		}

		/// <summary>
		/// The gang list arrives as port ids; it is stored as the port Numbers of the ports on the
		/// same server, taken in PortCollection order.
		/// </summary>
		private void OnIngestManagerGangListChanged(object sender, GangListChangedEventArgs e)
		{
			var otherPort = GetFirstPortCollection(e.ServerId, e.PortId);
			if (otherPort == null)
				return;

			otherPort.GangPortList = PortCollection.Where(x => e.GangPortList.Contains(x.PortId) && e.ServerId == x.ServerId).Select(x => x.Number).ToList();
		}

		/// <summary>
		/// After the new video format is stored, Has1GbEAutoTransferError decides whether
		/// auto-transfer must be switched off through UpdateAutoTransferCheckOff.
		/// </summary>
		private void OnIngestManagerVideoChanged(object sender, VideoChangedEventArgs e)
		{
			var port = GetFirstPortCollection(e.ServerId, e.PortId);
			if (port == null)
				return;

			port.Codec = e.Codec;
			port.SetFramerate(e.Framerate);
			port.Width = e.Width;
			port.Height = e.Height;

			var has1GbEAutoTransferError = port.Has1GbEAutoTransferError();
			Logger.WriteInfo("VideoChanged PortId: {0}, Has1GbEAutoTransferError: {1}", e.PortId, has1GbEAutoTransferError);
			if (has1GbEAutoTransferError)
			{
				UpdateAutoTransferCheckOff(e.ServerId);
			}
		}

		/// <summary>
		/// Only capturer audio with at least one entry is applied; each meter reads the list at its
		/// own AudioNumber, so the list must be long enough for the highest number.
		/// </summary>
		private void OnIngestManagerAudioLevelChanged(object sender, AudioLevelChangedEventArgs e)
		{
			var port = GetFirstPortCollection(e.ServerId, e.PortId);
			if (port == null)
				return;

			if (e.AudioList != null && e.AudioList.Any() && e.ClassType == ClassType.Capturer)
			{
				port.AudioList.Foreach(x => x.AudioValue = e.AudioList[x.AudioNumber]);
			}
		}

		/// <summary>
		/// When looping turns off, the remaining time is set to -1 and, one second later on a pool
		/// thread, a remaining-time request is sent for this port alone and registered in the
		/// message map like the timed refresh.
		/// </summary>
		private void OnIngestManagerLoopChanged(object sender, LoopChangedEventArgs e)
		{
			var port = GetFirstPortCollection(e.ServerId, e.PortId);
			if (port == null)
				return;

			if (port.IsLoop && !e.IsLoop)
			{
				port.RemainingTime = -1;
				Task.Run(() =>
					{
						Thread.Sleep(1000);
						lock (lockObject)
						{
							var messageId = IngestManager.GetRemainingTimeAsync(e.ServerId, new List<int>() { port.PortId });
							messageIdPortIdDictionary.Add(messageId, port.PortId);
						}
					});
			}
			port.IsLoop = e.IsLoop;
		}

		/// <summary>
		/// Applies a reply only if its server is in the panel and its message id is still
		/// registered; the entry is removed first, so each reply is used at most once. A value of
		/// -1 is not shown: it triggers a fresh request round for every server instead.
		/// </summary>
		private void OnIngestManagerGetRemainingTimeCompleted(object sender, GetRemainingTimeCompletedEventArgs e)
		{
            if (!ServerIdList.Contains(e.ServerId))
            {
                return;
            }

			lock (lockObject)
			{
				int portId = 0;
				if (!messageIdPortIdDictionary.TryGetValue(e.MessageId, out portId))
				{
					return;
				}
				messageIdPortIdDictionary.Remove(e.MessageId);

				var port = PortCollection.FirstOrDefault(x => x.PortId == portId && x.ServerId == e.ServerId);
				if (port == null)
				{
					return;
				}

				if (e.RemaingTime == -1)
				{
					ServerIdList.Foreach(x => GetAllRemainingTime(x));
					return;
				}

				Logger.WriteDebug("MessageId: {0}, portId: {1}, RemaingTime: {2}", e.MessageId, portId, e.RemaingTime);

				port.RemainingTime = e.RemaingTime;
			}
		}

		/// <summary>
		/// Ignored until InitializeRecordingCollection has set the server ids; UpdatePortSetting
		/// filters the list to those servers.
		/// </summary>
		private void OnIngestManagerGetServerInfoCompleted(object sender, ServerInfoListEventArgs e)
		{
			if (ServerIdList.NotAny())
			{
				return;
			}

			UpdatePortSetting(e.ServerInfoList);
		}

		/// <summary>
		/// Applies a single server's updated info when that server belongs to this panel.
		/// </summary>
		private void OnIngestManagerUpdateServerInfoCompleted(object sender, ServerInfoEventArgs e)
		{
			if (e == null || e.TargetServerInfo == null)
			{
				return;
			}

			if (!this.ServerIdList.Contains(e.TargetServerInfo.ServerId))
			{
				return;
			}

			var serverInfoList = new List<ServerInfo>() { e.TargetServerInfo };
			UpdatePortSetting(serverInfoList);
		}

		private void OnIngestManagerGetSingleServerInfoCompleted(object sender, ServerInfoEventArgs e)
		{
			if (e == null || e.TargetServerInfo == null)
			{
				return;
			}

			if (!this.ServerIdList.Contains(e.TargetServerInfo.ServerId))
			{
				return;
			}

			var serverInfoList = new List<ServerInfo>() { e.TargetServerInfo };
			UpdatePortSetting(serverInfoList);
		}

		/// <summary>
		/// Only URM server models are handled. The checker takes the path's first segment before
		/// '/' as the storage root and returns true when that root is a known storage whose flag in
		/// the event is false, or when it matches none of the two external storages and the named
		/// NAS aliases. Example: ExternalStorage1/clip with ExternalStorage1 false gives true, and
		/// with it true gives false. Matching destinations are set to blink; nothing here clears a
		/// blink.
		/// </summary>
		private void OnIngestManagerGetWarningCompleted(object sender, GetWarningCompletedEventArgs e)
		{
			if (!this.ServerIdList.Contains(e.ServerId))
			{
				return;
			}

			if (!ServerModelUtil.IsUrm(ServerConnectionManager.GetInstance().GetServerModel(e.ServerId)))
			{
				return;
			}

			Func<string, bool> blinkChecker = (path) =>
				{
					var rootName = path.Split('/').FirstOrDefault();
					if ((rootName == "ExternalStorage1" && !e.ExternalStorage1)
						|| (rootName == "ExternalStorage2" && !e.ExternalStorage2)
						|| (!string.IsNullOrEmpty(e.NasAliasName1) && rootName == e.NasAliasName1 && !e.NasStorage1)
						|| (!string.IsNullOrEmpty(e.NasAliasName2) && rootName == e.NasAliasName2 && !e.NasStorage2)
						|| (!string.IsNullOrEmpty(e.NasAliasName3) && rootName == e.NasAliasName3 && !e.NasStorage3))
					{
						return true;
					}
					else if (rootName != "ExternalStorage1"
					         && rootName != "ExternalStorage2"
						)
					{
						if ((string.IsNullOrEmpty(e.NasAliasName1) || rootName != e.NasAliasName1)
							&& (string.IsNullOrEmpty(e.NasAliasName2) || rootName != e.NasAliasName2)
							&& (string.IsNullOrEmpty(e.NasAliasName3) || rootName != e.NasAliasName3))
						{
							return true;
						}
					}

					return false;
				};

			PortCollection.Foreach(x =>
				{
					if (x.IsTransferCheckBoxChecked && x.IsRecording)
					{
						if (!string.IsNullOrEmpty(x.MainTransferPath))
						{
							if (blinkChecker(x.MainTransferPath))
							{
								x.IsMainTransferBlink = true;
							}
						}

						if (!string.IsNullOrEmpty(x.MainBackupTransferPath))
						{
							if (blinkChecker(x.MainBackupTransferPath))
							{
								x.IsMainBackupTransferBlink = true;
							}
						}

						if (x.HasProxy)
						{
							if (!string.IsNullOrEmpty(x.SubTransferPath))
							{
								if (blinkChecker(x.SubTransferPath))
								{
									x.IsSubTransferBlink = true;
								}
							}

							if (!string.IsNullOrEmpty(x.SubBackupTransferPath))
							{
								if (blinkChecker(x.SubBackupTransferPath))
								{
									x.IsSubBackupTransferBlink = true;
								}
							}
						}
					}
				});
		}

		#endregion Ingest Manager Event

		#region RecordingControl Event

		/// <summary>
		/// A single port's REC request goes through the same debounce and naming logic as the panel
		/// buttons.
		/// </summary>
		private void OnRecordingControlStartRequest(object sender, RecordingRequestEventArgs e)
		{
			var port = this.GetFirstPortCollection(e.ServerId, e.PortId);
			if (port == null)
			{
				return;
			}

			var targetPortList = new List<RecordingControlViewModel>() { port };
			StartRecordingPort(targetPortList);
		}

		private void OnRecordingControlStopRequest(object sender, RecordingRequestEventArgs e)
		{
            if (!this.ServerIdList.Contains(e.ServerId))
            {
                return;
            }

			IngestManager.StopRecordingAsync(e.ServerId, e.PortId);
		}

		/// <summary>
		/// Registers the transfer job for the source file with its main and backup destinations.
		/// For URM servers a warning query follows, and its reply sets the blink flags in
		/// OnIngestManagerGetWarningCompleted.
		/// </summary>
		private void OnRecordingControlTransferRequest(object sender, TransferRequestEventArgs e)
		{
			var port = this.GetFirstPortCollection(e.ServerId, e.PortId);
			if (port == null)
			{
				return;
			}

			Logger.WriteDebug();
			IngestManager.RegisterTransferJobAsync(e.ServerId, e.SrcFile, e.DstPath, e.BackupDstPath, false);

			if (!ServerModelUtil.IsUrm(ServerConnectionManager.GetInstance().GetServerModel(e.ServerId)))
				return;
			IngestManager.GetWarningAsync(e.ServerId);
		}

		/// <summary>
		/// Copies the port's auto-transfer flag and four destinations into the server's transfer
		/// entry for the port Number and pushes the whole server info. The server must already be
		/// in selectedServerInfoList, since First throws otherwise.
		/// </summary>
		private void OnRecordingControlTransferSettingChanged(object sender, PortRequestEventArgs e)
		{
			var port = GetFirstPortCollection(e.ServerId, e.PortId);
			if (port == null)
			{
				return;
			}

			var serverInfo = selectedServerInfoList.First(x => x.ServerId == e.ServerId);
			var transferInfo = serverInfo.TransferInfoDictionary[port.Number];

			transferInfo.AutoTransfer = port.IsTransferCheckBoxChecked;
			transferInfo.MainDestination = port.MainTransferPath;
			transferInfo.MainBackupDestination = port.MainBackupTransferPath;
			transferInfo.SubDestination = port.SubTransferPath;
			transferInfo.SubBackupDestination = port.SubBackupTransferPath;

			Logger.WriteInfo("TransferSettingChanged serverId: {0}, portId: {1}, AutoTransfer: {2}", port.ServerId, port.PortId, port.IsTransferCheckBoxChecked);
			IngestManager.UpdateServerInfoPortSettingAsync(serverInfo);
		}

		/// <summary>
		/// Forwards a port's dialog open or close notice to this panel's listeners with the same
		/// arguments.
		/// </summary>
		private void OnDialogOpenedOrClosed(object sender, InnerPropertyChangedEventArgs<bool> e)
		{
			var dialogOpenedOrClosed = DialogOpenedOrClosed;
			if (dialogOpenedOrClosed != null)
			{
				dialogOpenedOrClosed(this, e);
			}

		}

		#endregion

		private void OnRecordingStatusChanged(int serverId, int portId, string filePath, bool isRecording)
		{
			Logger.WriteInfo("OnRecordingStatusChanged {0}, filePath: {1}, IsRecording: {2}", Utils.CreatePortIdLog(serverId, portId), filePath, isRecording);

			// The handler is copied to a local first so a listener removed on another thread
			// cannot make the null check and the call disagree.
			var handler = this.RecordingStatusChanged;
			if (handler != null)
			{
				var e = new RecordingRequestEventArgs(serverId, portId, filePath, isRecording);
				handler(this, e);
			}
		}

		/// <summary>
		/// Merges incoming info into selectedServerInfoList: old entries are kept only for servers
		/// still in the panel and not in the incoming list, then the incoming entries are appended,
		/// so [A, B] plus [B'] gives [A, B']. Each port of each kept server then takes its
		/// auto-transfer flag and destinations from the entry for its Number. With auto-transfer
		/// on, an auto transfer is requested when the main or sub destination changed to a
		/// non-empty value.
		/// </summary>
		private void UpdatePortSetting(List<ServerInfo> serverInfoList)
		{
			lock (serverInfoList)
			{
				var filterdServerInfoList = serverInfoList.Where(x => ServerIdList.Contains(x.ServerId)).ToList();
				// An incoming list with none of this panel's servers leaves the current info
				// untouched.
				if (filterdServerInfoList == null || filterdServerInfoList.Count == 0)
					return;

				this.selectedServerInfoList = this.selectedServerInfoList == null ? filterdServerInfoList : this.selectedServerInfoList.Where(x => ServerIdList.Contains(x.ServerId) && !filterdServerInfoList.Any(n => n.ServerId == x.ServerId)).Concat(filterdServerInfoList).ToList();
				foreach (var serverInfo in this.selectedServerInfoList)
				{
					lock (PortCollection)
					{
						foreach (var port in PortCollection.Where(x => x.ServerId == serverInfo.ServerId))
						{
							var transferInfo = serverInfo.TransferInfoDictionary[port.Number];
							Logger.WriteInfo("Init RecPort. serverId: {0} portId: {1}, isTransfer: {2}, MainDestination: {3}", serverInfo.ServerId, port.Number, transferInfo.AutoTransfer, transferInfo.MainDestination);

							var beforeMainPath = port.MainTransferPath;
							var beforeSubPath = port.SubTransferPath;

							port.InitializeTransferCheckBoxChecked(transferInfo.AutoTransfer);
							port.MainTransferPath = transferInfo.MainDestination;
							port.MainBackupTransferPath = transferInfo.MainBackupDestination;
							port.SubTransferPath = transferInfo.SubDestination;
							port.SubBackupTransferPath = transferInfo.SubBackupDestination;


							if (transferInfo.AutoTransfer)
							{
								if (!string.IsNullOrEmpty(port.MainTransferPath) && port.MainTransferPath != beforeMainPath
									|| !string.IsNullOrEmpty(port.SubTransferPath) && port.SubTransferPath != beforeSubPath)
								{
									lock (port)
									{
										port.RequestAutoTransfer(null);
									}
								}
							}
						}
					}
				}
			}

		}

		/// <summary>
		/// Unchecks auto-transfer on every port in PortCollection and clears AutoTransfer in the
		/// server's entry for each port Number. The server info is pushed only when at least one
		/// entry was actually on, which avoids sending an update that changes nothing.
		/// </summary>
		private void UpdateAutoTransferCheckOff(int serverId)
		{
			var selectedServerInfo = selectedServerInfoList.FirstOrDefault(x => x.ServerId == serverId);
			if (selectedServerInfo == null)
			{
				return;
			}

			var isAutoTransferCheckOff = false;
			foreach (var port in PortCollection)
			{
				port.InitializeTransferCheckBoxChecked(false);

				var transferInfo = selectedServerInfo.TransferInfoDictionary[port.Number];
				if (transferInfo.AutoTransfer)
				{
					transferInfo.AutoTransfer = false;
					isAutoTransferCheckOff = true;
				}

				Logger.WriteInfo("AutoTransfer SettingChanged serverId: {0}, portId: {1}, AutoTransfer: {2}", port.ServerId, port.PortId, port.IsTransferCheckBoxChecked);
			}

			if (isAutoTransferCheckOff)
			{
				IngestManager.UpdateServerInfoPortSettingAsync(selectedServerInfo);
			}
		}
	}
}
