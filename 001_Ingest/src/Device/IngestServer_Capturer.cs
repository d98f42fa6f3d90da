/*
 * Drives the capturer ports of the device. Capturer objects are stored by port number and mapped
 * from their object ids. Their property responses and change notifications go through
 * RaiseCapturerPropertyChanged, which turns known keys into typed events for displayed ports.
 * Recording starts in two steps: StartRecordingAsync marks the port, stores the file name and
 * sends Stop, then OnCapturerStop opens that file with AUTOSTART once the stop succeeds. The
 * frame-count, proxy, gang-list and audio-level events raised here also serve the Rp and
 * ClipPlayer paths.
 */
using NDCPWrapper;
using NDCPWrapper.Capturer;
using NDCPWrapper.Type;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Utility;

namespace Ingest.Device
{
    internal abstract partial class IngestServer
    {
        #region Events

        /// <summary>
        /// Raised through OnStartRecordingCompleted on a thread-pool task, with an empty string as
        /// the third argument.
        /// </summary>
        public event EventHandler<StartRecordingCompletedEventArgs> StartRecordingCompleted;

        /// <summary>
        /// Raised for every successful Stop response of a Capturer or Rp port.
        /// </summary>
        public event EventHandler<PortInfoEventArgs> StopRecordingCompleted;

        /// <summary>
        /// Raised with the FrameCount value when it arrives as a uint.
        /// </summary>
        public event EventHandler<FrameCountChangedEventArgs> FrameCountChanged;

        /// <summary>
        /// Raised with true when ProxyFileMode is exactly "HD", otherwise with false.
        /// </summary>
        public event EventHandler<HasProxyChangedEventArgs> HasProxyChanged;

        /// <summary>
        /// Raised with the gang list translated to port numbers.
        /// </summary>
        public event EventHandler<GangListChangedEventArgs> GangListChanged;

        /// <summary>
        /// Raised with up to eight dBFS levels keyed from 1, for Capturer, Rp and ClipPlayer ports
        /// alike.
        /// </summary>
        public event EventHandler<AudioLevelChangedEventArgs> AudioLevelChanged;

        #endregion Events


        #region Properties

        /// <summary>
        /// Capturer port state keyed by the port number parsed from the object's Name.
        /// </summary>
        protected ConcurrentDictionary<int, CapturerPortInfo> CapturerPortInfoDictionary { get; set; }
        /// <summary>
        /// Per-port lists of file names; the constructor creates it empty.
        /// </summary>
        protected Dictionary<int, List<string>> RecordingFileDictionary { get; set; }

        #endregion Properties


        #region Public Methods

        /// <summary>
        /// Returns a new dictionary holding only the displayed Capturer ports; later changes to the
        /// port set do not appear in it.
        /// </summary>
        public ConcurrentDictionary<int, CapturerPortInfo> GetCapturerPortInfoDictionary()
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            ConcurrentDictionary<int, CapturerPortInfo> dictionary = new ConcurrentDictionary<int, CapturerPortInfo>();
            foreach (KeyValuePair<int, CapturerPortInfo> port in CapturerPortInfoDictionary)
            {
                if (port.Value.IsDisplay)
                {
                    _ = dictionary.TryAdd(port.Key, port.Value);
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Requests properties from every Capturer port, displayed or not; OnCapturerGetProperty
        /// forwards only the displayed ones.
        /// </summary>
        public void GetCapturerInfoAsync()
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            foreach (int portId in CapturerPortInfoDictionary.Keys)
            {
                GetCapturerInfoAsync(portId);
            }
        }

        /// <summary>
        /// Requests ten properties for one port, each of which RaiseCapturerPropertyChanged maps to
        /// an event. An unknown port throws ArgumentOutOfRangeException; a port without an object
        /// throws InvalidOperationException.
        /// </summary>
        public void GetCapturerInfoAsync(int portId)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            CapturerObject capturer = GetCapturerObject(portId);
            List<string> propertyList = new List<string>
            {
                "Status",
                "FileTimecode",
                "CurrentTimecode",
                "Destination",
                "FrameCount",
                "Format",
                "ProxyFileMode",
                "GangList",
                "AudioLevel",
                "Loop",
            };
            Logger.WriteCommand("CapturerObject.GetProperty(), ServerId: {0}, Id: {1}, portId: {2}", ServerId, capturer.Id, portId);
            capturer.GetProperty(propertyList);
        }

        /// <summary>
        /// Requests only Destination; the answer arrives as FilePathChanged, carrying the file
        /// name.
        /// </summary>
        public void GetCapturerFileNameAsync(int portId)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            CapturerObject capturer = GetCapturerObject(portId);
            List<string> propertyList = new List<string>
            {
                "Destination",
            };
            Logger.WriteCommand("CapturerObject.GetProperty(), ServerId: {0}, Id: {1}, portId: {2}", ServerId, capturer.Id, portId);
            capturer.GetProperty(propertyList);
        }

        /// <summary>
        /// Example: port 1 with "B" sets IsStarting and FilePath "B" and sends Stop; a successful
        /// stop response then opens storage "0", file "B", with AUTOSTART. A second call before
        /// that response returns without sending anything.
        /// </summary>
        public void StartRecordingAsync(int portId, string fileName)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}, fileName: {2}", ServerId, portId, fileName);
            CapturerPortInfo portInfo = GetCapturerPortInfo(portId);
            // 実行中処理が有ったら即終わる. 多重起動防止
            if (portInfo.IsStarting) { return; }
            // Set before Stop goes out, so a repeated call during the round trip returns at the
            // check above; OnCapturerStop reads FilePath back.
            portInfo.IsStarting = true;
            portInfo.FilePath = fileName;
            if (portInfo.Capturer != null)
            {
                Logger.WriteCommand("CapturerObject.Stop(), ServerId: {0}, Id: {1}, portId: {2}", ServerId, portInfo.Capturer.Id, portId);
                portInfo.Capturer.Stop();
            }
            else
            {
                throw new System.InvalidOperationException();
            }
        }

        /// <summary>
        /// Sends Stop only; the successful response raises StopRecordingCompleted, and unless a
        /// start is pending, nothing is reopened.
        /// </summary>
        public void StopRecordingAsync(int portId)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            CapturerObject capturer = GetCapturerObject(portId);
            Logger.WriteCommand("CapturerObject.Stop(), ServerId: {0}, Id: {1}, portId: {2}", ServerId, capturer.Id, portId);
            capturer.Stop();
        }

        #endregion Public Methods


        #region Private Methods

        /// <summary>
        /// Wraps one Capturer object and registers it, with handlers attached before Subscribe. The
        /// port comes from int.Parse of the Name, which throws FormatException for a non-numeric
        /// name. For a duplicate port, TryAdd keeps the existing entry; objectIdDictionary.Add
        /// throws for a duplicate id.
        /// </summary>
        private void CreateCapturerObject(string id, bool isDisplay)
        {
            Logger.WriteDebug("ServerId: {0}, id: {1}", ServerId, id);
            CapturerObject obj = Connection.CreateCapturerObject(id);

            obj.InitializeListener();
            obj.OpenResponseReceived += OnCapturerOpen;
            obj.StopResponseReceived += OnCapturerStop;
            obj.GetPropertyResponseReceived += OnCapturerGetProperty;
            obj.PropertyChangedNotifyReceived += OnCapturerPropertyChanged;
            obj.UnsubscribeResponseReceived += OnObjectUnsubscribe;

            Logger.WriteCommand("CapturerObject.Subscribe(), ServerId: {0}, Id: {1}", ServerId, obj.Id);
            obj.Subscribe();

            CapturerPortInfo portInfo = new CapturerPortInfo(obj, isDisplay);
            int port = int.Parse(obj.Name);
            _ = CapturerPortInfoDictionary.TryAdd(port, portInfo);
            objectIdDictionary.Add(obj.Id, port);
        }

        /// <summary>
        /// Changes IsDisplay only on entries whose ObjectId equals id; an id matching nothing
        /// changes nothing.
        /// </summary>
        private void UpdateCapturerObject(string id, bool isDisplay)
        {
            Logger.WriteDebug("ServerId: {0}, id: {1}", ServerId, id);
            Logger.WriteCommand("CapturerObject.Update(), ServerId: {0}, Id: {1}", ServerId, id);
            CapturerPortInfoDictionary.Values.Foreach((CapturerPortInfo x) =>
            {
                if (x.ObjectId == id)
                {
                    x.IsDisplay = isDisplay;
                }
            });
        }

        /// <summary>
        /// Detaches handlers, removes each entry, asks the connection to delete the object and
        /// disposes it. Keys are copied first because entries are removed in the loop; the callers
        /// clear objectIdDictionary.
        /// </summary>
        private void DeleteAllCapturerObject()
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            foreach (int portId in CapturerPortInfoDictionary.Keys.ToArray())
            {
                CapturerObject obj = CapturerPortInfoDictionary[portId].Capturer;
                obj.GetPropertyResponseReceived -= OnCapturerGetProperty;
                obj.PropertyChangedNotifyReceived -= OnCapturerPropertyChanged;
                obj.OpenResponseReceived -= OnCapturerOpen;
                obj.StopResponseReceived -= OnCapturerStop;
                obj.UnsubscribeResponseReceived -= OnObjectUnsubscribe;
                _ = CapturerPortInfoDictionary.TryRemove(portId, out CapturerPortInfo info);
                Connection.DeleteCapturerObject(obj.Id);
                // An InvalidOperationException from Dispose is logged and the loop continues;
                // other exception types propagate.
                try
                {
                    obj.Dispose();
                }
                catch (InvalidOperationException ex)
                {
                    Logger.WriteWarn("Release Failed. {0} : {1}", ex.Message, ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException for an unknown port and InvalidOperationException
        /// when the entry has no object.
        /// </summary>
        private CapturerObject GetCapturerObject(int portId)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            CapturerPortInfo portInfo = GetCapturerPortInfo(portId);
            if (portInfo.Capturer != null)
            {
                return portInfo.Capturer;
            }
            else
            {
                throw new InvalidOperationException();
            }
        }

        private CapturerPortInfo GetCapturerPortInfo(int portId)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            if (CapturerPortInfoDictionary.TryGetValue(portId, out CapturerPortInfo portInfo))
            {
                return portInfo;
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Handles the Open response: clears IsStarting for a known port even when the arguments
        /// are null, and only logs an error; no event is raised here.
        /// </summary>
        private void OnCapturerOpen(object sender, ResponseReceivedEventArgs e)
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            if (sender is CapturerObject)
            {
                string capturerId = (sender as CapturerObject).Id;
                Logger.WriteCommand("StartResponseReceived, ServerId: {0}, Id: {1}", ServerId, capturerId);
                int portId = 0;

                if (objectIdDictionary.TryGetValue(capturerId, out portId) && CapturerPortInfoDictionary.TryGetValue(portId, out CapturerPortInfo portInfo))
                {
                    portInfo.IsStarting = false;
                    if (e == null)
                    {
                        Logger.WriteWarn("EventArgs is invalid");
                        return;
                    }
                    WriteCommandNDCPWrapperException(capturerId, portId, e.Exception);
                    _ = e.Exception;
                }
            }
        }

        /// <summary>
        /// Handles the Stop response and completes StartRecordingAsync. Every successful stop
        /// raises StopRecordingCompleted; when IsStarting is set, the stored FilePath is then
        /// opened with AUTOSTART and the flag cleared. Null arguments or an error clear IsStarting,
        /// dropping the pending start so a new call is accepted.
        /// </summary>
        private void OnCapturerStop(object sender, ResponseReceivedEventArgs e)
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            if (sender is CapturerObject)
            {
                string capturerId = (sender as CapturerObject).Id;
                Logger.WriteCommand("StopResponseReceived, ServerId: {0}, id: {1}", ServerId, capturerId);
                int portId = 0;

                if (objectIdDictionary.TryGetValue(capturerId, out portId) && CapturerPortInfoDictionary.TryGetValue(portId, out CapturerPortInfo portInfo))
                {
                    if (e == null)
                    {
                        Logger.WriteWarn("EventArgs is invalid");
                        portInfo.IsStarting = false;
                        return;
                    }
                    WriteCommandNDCPWrapperException(capturerId, portId, e.Exception);
                    if (e.Exception == null)
                    {
                        OnStopRecordingCompleted(portId);
                        if (portInfo.IsStarting)
                        {
                            if (portInfo.Capturer != null)
                            {
                                Logger.WriteCommand("CapturerObject.Open(), ServerId: {0}, Id: {1}, portId: {2}, FileName: {3}", ServerId, portInfo.Capturer.Id, portId, portInfo.FilePath);
                                // Storage id "0" is paired with the file name stored by
                                // StartRecordingAsync.
                                FilePath path = new FilePath("0", portInfo.FilePath);
                                portInfo.Capturer.Open(path, "AUTOSTART");
                                portInfo.IsStarting = false;
                            }
                            else
                            {
                                portInfo.IsStarting = false;
                            }
                        }
                    }
                    else
                    {
                        portInfo.IsStarting = false;
                    }
                }
            }
        }

        /// <summary>
        /// Handles a property response. Errors are only logged; properties are forwarded only for a
        /// displayed port whose entry appears in the result under the object's own id.
        /// </summary>
        private void OnCapturerGetProperty(object sender, GetPropertyResponseReceivedEventArgs e)
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            if (sender is CapturerObject)
            {
                string capturerId = (sender as CapturerObject).Id;
                Logger.WriteCommand("GetPropertyResponseReceived, ServerId: {0}, id: {1}", ServerId, capturerId);
                int portId = 0;

                if (objectIdDictionary.TryGetValue(capturerId, out portId))
                {
                    // && binds tighter than ||, so a response carrying an error but no result goes
                    // on to be logged.
                    if (e == null || e.Exception == null && e.Result == null)
                    {
                        Logger.WriteWarn("EventArgs is invalid");
                        return;
                    }
                    WriteCommandNDCPWrapperException(capturerId, portId, e.Exception);
                    if (e.Exception == null && CapturerPortInfoDictionary.TryGetValue(portId, out CapturerPortInfo portInfo) && portInfo.IsDisplay)
                    {
                        Dictionary<String, object> propertyDictionary = new Dictionary<string, object>();
                        if (e.Result.TryGetValue(capturerId, out propertyDictionary))
                        {
                            RaiseCapturerPropertyChanged(portId, propertyDictionary);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles a pushed change; after the null check, the properties go to
        /// RaiseCapturerPropertyChanged only for a displayed port.
        /// </summary>
        private void OnCapturerPropertyChanged(object sender, PropertyChangedNotifyReceivedEventArgs e)
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            if (sender is CapturerObject)
            {
                string capturerId = (sender as CapturerObject).Id;
                Logger.WriteSense("PropertyChangedNotifyReceived, ServerId: {0}, id: {1}", ServerId, capturerId);
                int portId = 0;

                if (objectIdDictionary.TryGetValue(capturerId, out portId))
                {
                    if (e == null)
                    {
                        Logger.WriteWarn("EventArgs is invalid");
                        return;
                    }

                    if (CapturerPortInfoDictionary.TryGetValue(portId, out CapturerPortInfo portInfo) && portInfo.IsDisplay)
                    {
                        RaiseCapturerPropertyChanged(portId, e.Property);
                    }
                }
            }
        }

        /// <summary>
        /// Same key mapping as RaiseRpPropertyChanged, but tagged ClassType.Capturer. Unknown keys
        /// and values of an unexpected type are skipped, and each event runs on its own task, so
        /// their order is not fixed.
        /// </summary>
        private void RaiseCapturerPropertyChanged(int portId, Dictionary<string, object> propertyDictionary)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            ClassType classType = ClassType.Capturer;
            foreach (KeyValuePair<String, object> property in propertyDictionary)
            {
                Logger.WriteDebug("propertyDictionary.Key: {0}", property.Key);
                switch (property.Key)
                {
                    case "Status":
                        if (property.Value is Status)
                        {
                            Status status = property.Value as Status;
                            OnStatusChanged(portId, classType, status);
                        }
                        break;

                    case "CurrentTimecode":
                        if (property.Value is Timecode)
                        {
                            Timecode currentTimecode = property.Value as Timecode;
                            OnCurrentTimecodeChanged(portId, classType, currentTimecode);
                        }
                        break;

                    case "FileTimecode":
                        if (property.Value is Timecode)
                        {
                            Timecode fileTimecode = property.Value as Timecode;
                            OnFileTimecodeChanged(portId, classType, fileTimecode);
                        }
                        break;

                    case "FrameCount":
                        if (property.Value is uint)
                        {
                            uint frameCount = (uint)property.Value;
                            OnFrameCountChanged(portId, frameCount);
                        }
                        break;

                    case "Loop":
                        if (property.Value is bool)
                        {
                            Boolean isLoop = (Boolean)property.Value;
                            OnLoopChanged(portId, classType, isLoop);
                        }
                        break;

                    case "Format":
                        if (property.Value is Transform)
                        {
                            Transform format = property.Value as Transform;
                            OnVideoChanged(portId, format.VideoInfo);
                        }
                        break;

                    case "Destination":
                        if (property.Value is FilePath)
                        {
                            FilePath path = property.Value as FilePath;
                            OnFilePathChanged(portId, path.Name);
                        }
                        break;

                    case "ProxyFileMode":
                        {
                            if (property.Value is string)
                            {
                                string proxyFileMode = property.Value as string;
                                // Ordinal, case-sensitive comparison: "HD" gives true; "hd" or any
                                // other mode gives false.
                                OnHasProxyChanged(portId, proxyFileMode.Equals("HD"));
                            }
                        }
                        break;

                    case "GangList":
                        {
                            if (property.Value is string[])
                            {
                                // Ids missing from objectIdDictionary are dropped; ids of Rp or
                                // ClipPlayer objects map too, since all three kinds share that
                                // dictionary.
                                List<int> portList = (property.Value as String[]).Where(x => objectIdDictionary.ContainsKey(x)).Select(x => objectIdDictionary[x]).ToList();
                                OnGangListChanged(portId, portList);
                            }
                        }
                        break;

                    case "AudioLevel":
                        if (property.Value is AudioLevel)
                        {
                            AudioLevel value = property.Value as AudioLevel;
                            if (value.Unit.Equals("dBFS"))
                            {
                                Dictionary<int, float> audioValueList = new Dictionary<int, float>();
                                // Keeps at most UseAudioChannel levels keyed 1, 2, 3 and so on;
                                // five levels give keys 1 to 5.
                                value.Value.Take(UseAudioChannel).Foreach((float x, int i) => audioValueList[i + 1] = x);
                                OnAudioLevelChanged(portId, value.Unit, audioValueList, classType);
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// The handler is copied to a local before the null check so a concurrent unsubscribe
        /// cannot make it null; the task is discarded, so a subscriber's exception is not seen
        /// here.
        /// </summary>
        private void OnStartRecordingCompleted(int portId)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            EventHandler<StartRecordingCompletedEventArgs> handler = StartRecordingCompleted;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    StartRecordingCompletedEventArgs e = new StartRecordingCompletedEventArgs(ServerId, portId, string.Empty);
                    handler(this, e);
                });
            }
        }

        /// <summary>
        /// OnRpStop calls this too, so Rp stops also raise StopRecordingCompleted.
        /// </summary>
        private void OnStopRecordingCompleted(int portId)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            EventHandler<PortInfoEventArgs> handler = StopRecordingCompleted;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    PortInfoEventArgs e = new PortInfoEventArgs(ServerId, portId);
                    handler(this, e);
                });
            }
        }

        private void OnFrameCountChanged(int portId, uint frameCount)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}, frameCount: {2}", ServerId, portId, frameCount);
            EventHandler<FrameCountChangedEventArgs> handler = FrameCountChanged;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    FrameCountChangedEventArgs e = new FrameCountChangedEventArgs(ServerId, portId, frameCount);
                    handler(this, e);
                });
            }
        }

        private void OnHasProxyChanged(int portId, bool proxy)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}, proxy: {2}", ServerId, portId, proxy);
            EventHandler<HasProxyChangedEventArgs> handler = HasProxyChanged;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    HasProxyChangedEventArgs e = new HasProxyChangedEventArgs(ServerId, portId, proxy);
                    handler(this, e);
                });
            }
        }

        /// <summary>
        /// The log shows only the number of ports in the list, not the ports themselves.
        /// </summary>
        private void OnGangListChanged(int portId, List<int> portList)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}, portList: {2}", ServerId, portId, portList.Count());
            EventHandler<GangListChangedEventArgs> handler = GangListChanged;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    GangListChangedEventArgs e = new GangListChangedEventArgs(ServerId, portId, portList);
                    handler(this, e);
                });
            }
        }

        /// <summary>
        /// The log joins each channel and level as "[channel,level]" through SumString.
        /// </summary>
        private void OnAudioLevelChanged(int portId, string unit, Dictionary<int, float> dic, ClassType classType)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}, unit: {2}, value: [{3}]", ServerId, portId, unit, dic.SumString("[{0},{1}]", x => x.Key, y => y.Value));
            EventHandler<AudioLevelChangedEventArgs> handler = AudioLevelChanged;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    AudioLevelChangedEventArgs e = new AudioLevelChangedEventArgs(ServerId, portId, unit, dic, classType);
                    handler(this, e);
                });
            }
        }

        #endregion Private Methods


    }
}
