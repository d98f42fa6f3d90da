/*
 * Holds the fields that every part of IngestServer shares, and drives the Rp ports, which both
 * record and play. Each Rp object the device reports is wrapped, subscribed and stored by port
 * number. objectIdDictionary maps each object id back to its port so response handlers can find
 * the port state. Recording starts in two steps: StartRpRecordingAsync marks the port as starting
 * and sends Stop, then OnRpStop opens the stored file with AUTOSTART once that stop succeeds.
 * Property responses and change notifications go through RaiseRpPropertyChanged, which turns known
 * keys into typed events, each raised on a thread-pool task.
 */
using NDCPWrapper;
using NDCPWrapper.Capturer;
using NDCPWrapper.ClipPlayer;
using NDCPWrapper.Rp;
using NDCPWrapper.Sdi;
using NDCPWrapper.Storage;
using NDCPWrapper.Sys;
using NDCPWrapper.Transferer;
using NDCPWrapper.Type;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Utility;

namespace Ingest.Device
{
    internal abstract partial class IngestServer : IDisposable
    {
        #region Shared variants

        /// <summary>
        /// Upper bound on the audio channels forwarded from an AudioLevel value;
        /// RaiseRpPropertyChanged and its Capturer and ClipPlayer counterparts keep only the first
        /// eight levels and drop the rest.
        /// </summary>
        private static readonly int UseAudioChannel = 8;

        #endregion Shared variants


        #region Variants

        /// <summary>
        /// OnGetClipListCompleted asks this pool about a waiting "GetClipList" command, and
        /// ClientDisconnect clears it; Dispose(bool) disposes it and sets it to null, so code
        /// running after disposal finds no pool.
        /// </summary>
        private CommandPool commandPool = new CommandPool();
        /// <summary>
        /// Set at the end of Dispose(bool) so a second Dispose call or the finalizer returns at
        /// once.
        /// </summary>
        private bool disposed = false;
        /// <summary>
        /// ClipPlayer port state keyed by the port number parsed from each object's Name.
        /// </summary>
        private ConcurrentDictionary<int, ClipPlayerPortInfo> clipPlayerPortInfoDictionary;
        /// <summary>
        /// Maps Capturer, ClipPlayer and Rp object ids to their port numbers; every response
        /// handler of those kinds looks its sender up here first and ignores senders not present.
        /// Dictionary.Add throws for an id already present, which is why OnPortRefreshed checks
        /// ContainsKey before creating. It is emptied on disconnect and when a refresh reports no
        /// port objects at all.
        /// </summary>
        private Dictionary<string, int> objectIdDictionary;
        /// <summary>
        /// ConnectAsync records the address and port only when the given server id or address
        /// matches the current one.
        /// </summary>
        private string address;
        private int port;
        /// <summary>
        /// StepNextFrameAsync and StepPreviousFrameAsync set these and OnClipPlayerStep clears
        /// them; there is one pair per server, not per port, so steps on two ports at once share
        /// them.
        /// </summary>
        private bool isNextStepping = false;
        private bool isPreviousStepping = false;
        /// <summary>
        /// Storage objects in creation order; an object's position in this list is the storageId
        /// that callers pass and events report, and handlers recover it with FindIndex on the
        /// sender's id.
        /// </summary>
        private List<StorageObject> storageObjectList;
        /// <summary>
        /// Transferer objects; transfer commands only ever use the first element.
        /// </summary>
        private List<TransfererObject> transferObjectList;
        /// <summary>
        /// The single System object, null until CreateSystemObject runs and again after
        /// DeleteAllSystemObject succeeds; OnPortRefreshed does nothing while it is null.
        /// </summary>
        private SystemObject systemObject = null;
        private ConcurrentDictionary<string, SdiObject> sdiObjectDictionary;
        /// <summary>
        /// Maps an SDI object id to its port number, parsed from the object's Name after the "SDI-"
        /// prefix is removed.
        /// </summary>
        private Dictionary<string, int> sdiPortInfoDictionary;
        /// <summary>
        /// PEM-framed RSA public key for the encrypted handshake in ConnectAsync; Load strips the
        /// framing lines and line breaks and parses the DER body into modulus and exponent.
        /// </summary>
        private string pubKey = "-----BEGIN RSA PUBLIC KEY-----MIIBCgKCAQEAyddXcQ9ylcX7NuWSz41lHiIpf0aCFBCxgcLgDuVXv+xiFjINd2gHaI/2sohZ7Z1fajj4aNMEjZvY9Bnd8j72RwunE2HWNZIsfzozp7mEK049HQLxunBI3Fdn3r5yRV1InPsd23XQDfXCgnFUmBv5xgIfFnUyF9hca6TXVVXh570u7SA5l/kfJA3/uXZAjDhmIxZAGzNKHV/HXZ2HjZrYfaepbAXU+D2AkMILTF8HPPB1KQmt7eGMi7APAkVGHeT4Qpx/aWBaJP62cUoQJZMm3Y8pPpYnzEgfeoIAIHelK13ECTxYrC6BCUduc3Fq/8PhCdSkIJKVNQ59OpO6wbmR6QIDAQAB-----END RSA PUBLIC KEY-----";
        /// <summary>
        /// Names of the setting that points the handshake at another public key file (see
        /// GatewayPublicKey); without it pubKey is used.
        /// </summary>
        public static readonly string GatewayPublicKeyFileSettingKey = "GatewayPublicKeyFile";
        public static readonly string GatewayPublicKeyFileEnvironmentVariable = "GATEWAY_PUBLIC_KEY_FILE";

        #endregion Variants


        #region Events

        /// <summary>
        /// Raised through OnStartRpCompleted on a thread-pool task, with an empty string as the
        /// third argument.
        /// </summary>
        public event EventHandler<StartRpCompletedEventArgs> StartRpCompleted;

        public event EventHandler<PortInfoEventArgs> StopRpCompleted;

        #endregion Events


        #region Properties

        /// <summary>
        /// Rp port state keyed by the port number parsed from the object's Name; the constructor
        /// creates it empty.
        /// </summary>
        protected ConcurrentDictionary<int, RpPortInfo> RpPortInfoDictionary { get; set; }

        #endregion Properties


        #region Public Methods

        /// <summary>
        /// Builds a new dictionary holding only the Rp ports marked for display, so callers can
        /// enumerate it without seeing hidden ports; ports added later do not appear in the
        /// returned dictionary.
        /// </summary>
        public ConcurrentDictionary<int, RpPortInfo> GetRpPortInfoDictionary()
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            ConcurrentDictionary<int, RpPortInfo> dictionary = new ConcurrentDictionary<int, RpPortInfo>();
            // Enumerating a ConcurrentDictionary does not throw on concurrent changes, so a port
            // added or removed during the loop may or may not be included.
            foreach (KeyValuePair<int, RpPortInfo> port in RpPortInfoDictionary)
            {
                if (port.Value.IsDisplay)
                {
                    _ = dictionary.TryAdd(port.Key, port.Value);
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Sends a property request to every Rp port, displayed or not; the answers arrive later in
        /// OnRpGetProperty, which forwards only displayed ports.
        /// </summary>
        public void GetRpInfoAsync()
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            foreach (int portId in RpPortInfoDictionary.Keys)
            {
                GetRpInfoAsync(portId);
            }
        }

        /// <summary>
        /// Requests Status, AudioLevel and ProxyFileMode for one port and returns before any
        /// answer. Through GetRpObject, an unknown port throws ArgumentOutOfRangeException and a
        /// port without an Rp object throws InvalidOperationException.
        /// </summary>
        public void GetRpInfoAsync(int portId)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            RpObject rp = GetRpObject(portId);
            List<string> propertyList = new List<string>
            {
                "Status",
                "AudioLevel",
                "ProxyFileMode",
            };
            Logger.WriteCommand("RpObject.GetProperty(), ServerId: {0}, Id: {1}, portId: {2}", ServerId, rp.Id, portId);
            rp.GetProperty(propertyList);
        }

        /// <summary>
        /// First of two steps: marks the port as starting, remembers the file name and sends Stop;
        /// OnRpStop opens the file with AUTOSTART once that stop succeeds. Example: port 2 with "A"
        /// sets IsStarting and FilePath "A" and sends Stop; a stop response without error then
        /// opens storage "0", file "A", and clears IsStarting. An unknown port throws
        /// ArgumentOutOfRangeException before anything changes.
        /// </summary>
        public void StartRpRecordingAsync(int portId, string fileName)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}, fileName: {2}", ServerId, portId, fileName);
            RpPortInfo portInfo = GetRpPortInfo(portId);
            // 実行中処理が有ったら即終わる. 多重起動防止
            if (portInfo.IsStarting) { return; }
            // Set before Stop is sent, so a second call arriving during the round trip returns at
            // the check above.
            portInfo.IsStarting = true;
            // OnRpStop reads FilePath back, so the name must be stored before the stop response
            // can arrive.
            portInfo.FilePath = fileName;
            if (portInfo.Rp != null)
            {
                Logger.WriteCommand("RpObject.Stop(), ServerId: {0}, Id: {1}, portId: {2}", ServerId, portInfo.Rp.Id, portId);
                portInfo.Rp.Stop();
            }
            else
            {
                throw new System.InvalidOperationException();
            }
        }

        /// <summary>
        /// Sends Stop only; the successful response raises StopRecordingCompleted through OnRpStop,
        /// and with no start pending nothing is reopened. An unknown port throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void StopRpRecordingAsync(int portId)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            RpObject rp = GetRpObject(portId);
            Logger.WriteCommand("RpObject.Stop(), ServerId: {0}, Id: {1}, portId: {2}", ServerId, rp.Id, portId);
            rp.Stop();
        }

        #endregion Public Methods


        #region Private Methods

        /// <summary>
        /// Wraps one device Rp object and registers it. Handlers are attached before Subscribe so
        /// its response and later notifications reach them. The port number comes from int.Parse on
        /// the object's Name, which throws FormatException for a non-numeric name. For a duplicate
        /// port, TryAdd keeps the existing entry; objectIdDictionary.Add throws for a duplicate id.
        /// </summary>
        private void CreateRpObject(string id, bool isDisplay)
        {
            Logger.WriteDebug("ServerId: {0}, id: {1}", ServerId, id);
            RpObject obj = Connection.CreateRpObject(id);

            obj.InitializeListener();
            obj.OpenResponseReceived += OnRpOpen;
            obj.StopResponseReceived += OnRpStop;
            obj.GetPropertyResponseReceived += OnRpGetProperty;
            obj.PropertyChangedNotifyReceived += OnRpPropertyChanged;
            obj.UnsubscribeResponseReceived += OnObjectUnsubscribe;
            Logger.WriteCommand("RpObject.Subscribe(), ServerId: {0}, Id: {1}", ServerId, obj.Id);
            obj.Subscribe();

            RpPortInfo portInfo = new RpPortInfo(obj, isDisplay);
            int port = int.Parse(obj.Name);
            _ = RpPortInfoDictionary.TryAdd(port, portInfo);
            objectIdDictionary.Add(obj.Id, port);
        }

        /// <summary>
        /// Changes IsDisplay only on entries whose ObjectId equals id, leaving the object and its
        /// subscription in place; an id that matches nothing changes nothing.
        /// </summary>
        private void UpdateRpObject(string id, bool isDisplay)
        {
            Logger.WriteDebug("ServerId: {0}, id: {1}", ServerId, id);
            Logger.WriteCommand("RpObject.Update(), ServerId: {0}, Id: {1}", ServerId, id);
            RpPortInfoDictionary.Values.Foreach((RpPortInfo x) =>
            {
                if (x.ObjectId == id)
                {
                    x.IsDisplay = isDisplay;
                }
            });
        }
        /// <summary>
        /// Tears down every Rp port: detaches its handlers, removes the entry, asks the connection
        /// to delete the object and disposes it. objectIdDictionary is left as it is; the callers
        /// clear it.
        /// </summary>
        private void DeleteAllRpObject()
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            // Keys are copied to an array first because entries are removed inside the loop.
            foreach (int portId in RpPortInfoDictionary.Keys.ToArray())
            {
                RpObject obj = RpPortInfoDictionary[portId].Rp;
                obj.GetPropertyResponseReceived -= OnRpGetProperty;
                obj.PropertyChangedNotifyReceived -= OnRpPropertyChanged;
                obj.OpenResponseReceived -= OnRpOpen;
                obj.StopResponseReceived -= OnRpStop;
                obj.UnsubscribeResponseReceived -= OnObjectUnsubscribe;
                _ = RpPortInfoDictionary.TryRemove(portId, out RpPortInfo info);
                Connection.DeleteRpObject(obj.Id);
                // An InvalidOperationException from Dispose is logged and the loop moves on to the
                // next port; other exception types propagate and stop the teardown.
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
        /// Returns the port's Rp object; throws ArgumentOutOfRangeException for an unknown port and
        /// InvalidOperationException when the entry has no object.
        /// </summary>
        private RpObject GetRpObject(int portId)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            RpPortInfo portInfo = GetRpPortInfo(portId);
            if (portInfo.Rp != null)
            {
                return portInfo.Rp;
            }
            else
            {
                throw new InvalidOperationException();
            }
        }

        private RpPortInfo GetRpPortInfo(int portId)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            if (RpPortInfoDictionary.TryGetValue(portId, out RpPortInfo portInfo))
            {
                return portInfo;
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Handles the response to Open. For a known port, IsStarting is cleared first, even when
        /// the arguments are null. Only an error with code 50001 raises OpenClipCompleted, carrying
        /// that error; other errors are only logged, and a successful open raises no event here.
        /// </summary>
        private void OnRpOpen(object sender, ResponseReceivedEventArgs e)
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            if (sender is RpObject)
            {
                string rpId = (sender as RpObject).Id;
                Logger.WriteCommand("StartResponseReceived, ServerId: {0}, Id: {1}", ServerId, rpId);
                int portId = 0;

                // The port must be known both by object id and in the Rp table; a sender missing
                // from either is ignored.
                if (objectIdDictionary.TryGetValue(rpId, out portId) && RpPortInfoDictionary.TryGetValue(portId, out RpPortInfo portInfo))
                {
                    portInfo.IsStarting = false;
                    if (e == null)
                    {
                        Logger.WriteWarn("EventArgs is invalid");
                        return;
                    }
                    WriteCommandNDCPWrapperException(rpId, portId, e.Exception);
                    if (e.Exception != null && e.Exception.Code == 50001)
                    {
                        OnOpenClipCompleted(portId, e.Exception);
                    }
                }
            }
        }

        /// <summary>
        /// Handles the response to Stop, which is also the second step of StartRpRecordingAsync.
        /// Every successful stop raises StopRecordingCompleted through OnStopRecordingCompleted,
        /// whether or not a start is pending; if IsStarting is set, the stored FilePath is then
        /// opened with AUTOSTART. Null arguments or an error clear IsStarting, which drops the
        /// pending start and lets a new call through.
        /// </summary>
        private void OnRpStop(object sender, ResponseReceivedEventArgs e)
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            if (sender is RpObject)
            {
                string rpId = (sender as RpObject).Id;
                Logger.WriteCommand("StopResponseReceived, ServerId: {0}, id: {1}", ServerId, rpId);
                int portId = 0;

                if (objectIdDictionary.TryGetValue(rpId, out portId) && RpPortInfoDictionary.TryGetValue(portId, out RpPortInfo portInfo))
                {
                    if (e == null)
                    {
                        Logger.WriteWarn("EventArgs is invalid");
                        portInfo.IsStarting = false;
                        return;
                    }
                    WriteCommandNDCPWrapperException(rpId, portId, e.Exception);
                    if (e.Exception == null)
                    {
                        OnStopRecordingCompleted(portId);
                        if (portInfo.IsStarting)
                        {
                            if (portInfo.Rp != null)
                            {
                                Logger.WriteCommand("CapturerObject.Open(), ServerId: {0}, Id: {1}, portId: {2}, FileName: {3}", ServerId, portInfo.Rp.Id, portId, portInfo.FilePath);
                                // The path pairs storage id "0" with the file name stored by
                                // StartRpRecordingAsync.
                                FilePath path = new FilePath("0", portInfo.FilePath);
                                portInfo.Rp.Open(path, "AUTOSTART");
                                // Cleared as soon as Open is sent; OnRpOpen clears it again when
                                // the open response arrives.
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
        /// Handles a property response. Errors are only logged; properties are forwarded only when
        /// the port is displayed and the result holds an entry under the object's own id.
        /// </summary>
        private void OnRpGetProperty(object sender, GetPropertyResponseReceivedEventArgs e)
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            if (sender is RpObject)
            {
                string rpId = (sender as RpObject).Id;
                Logger.WriteCommand("GetPropertyResponseReceived, ServerId: {0}, id: {1}", ServerId, rpId);
                int portId = 0;

                if (objectIdDictionary.TryGetValue(rpId, out portId))
                {
                    // && binds tighter than ||, so this rejects null arguments or a response with
                    // neither error nor result; a response carrying an error but no result goes on
                    // to be logged below.
                    if (e == null || e.Exception == null && e.Result == null)
                    {
                        Logger.WriteWarn("EventArgs is invalid");
                        return;
                    }
                    WriteCommandNDCPWrapperException(rpId, portId, e.Exception);
                    if (e.Exception == null && RpPortInfoDictionary.TryGetValue(portId, out RpPortInfo portInfo) && portInfo.IsDisplay)
                    {
                        Dictionary<String, object> propertyDictionary = new Dictionary<string, object>();
                        if (e.Result.TryGetValue(rpId, out propertyDictionary))
                        {
                            RaiseRpPropertyChanged(portId, propertyDictionary);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles a pushed property change, which carries no error; after the null check, the
        /// properties go straight to RaiseRpPropertyChanged when the port is displayed.
        /// </summary>
        private void OnRpPropertyChanged(object sender, PropertyChangedNotifyReceivedEventArgs e)
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            if (sender is RpObject)
            {
                string rpId = (sender as RpObject).Id;
                Logger.WriteSense("PropertyChangedNotifyReceived, ServerId: {0}, id: {1}", ServerId, rpId);
                int portId = 0;

                if (objectIdDictionary.TryGetValue(rpId, out portId))
                {
                    if (e == null)
                    {
                        Logger.WriteWarn("EventArgs is invalid");
                        return;
                    }

                    if (RpPortInfoDictionary.TryGetValue(portId, out RpPortInfo portInfo) && portInfo.IsDisplay)
                    {
                        RaiseRpPropertyChanged(portId, e.Property);
                    }
                }
            }
        }

        /// <summary>
        /// Turns each known key into its typed event; unknown keys and values of an unexpected type
        /// are skipped silently. Every event is raised on its own task, so handlers for several
        /// keys from one dictionary may run in any order.
        /// </summary>
        private void RaiseRpPropertyChanged(int portId, Dictionary<string, object> propertyDictionary)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            ClassType classType = ClassType.Rp;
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
                        // The value must be a boxed uint; a count boxed as any other numeric type
                        // is skipped.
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
                                // HasProxy is true only for exactly "HD" (ordinal, case-sensitive)
                                // and false for any other mode.
                                OnHasProxyChanged(portId, proxyFileMode.Equals("HD"));
                            }
                        }
                        break;

                    case "GangList":
                        {
                            if (property.Value is string[])
                            {
                                // Each id in the gang list is turned into a port number through
                                // objectIdDictionary, and unknown ids are dropped. Example: ["a",
                                // "z"], where "a" maps to port 3 and "z" is unknown, gives [3].
                                List<int> portList = (property.Value as String[]).Where(x => objectIdDictionary.ContainsKey(x)).Select(x => objectIdDictionary[x]).ToList();
                                OnGangListChanged(portId, portList);
                            }
                        }
                        break;

                    case "AudioLevel":
                        if (property.Value is AudioLevel)
                        {
                            AudioLevel value = property.Value as AudioLevel;
                            // Levels in any unit other than dBFS raise no event.
                            if (value.Unit.Equals("dBFS"))
                            {
                                Dictionary<int, float> audioValueList = new Dictionary<int, float>();
                                // Keeps at most UseAudioChannel levels, keyed from 1. Example: ten
                                // levels [-20, -18, ...] give keys 1 to 8, with -20 under 1 and
                                // -18 under 2; three levels give only keys 1 to 3.
                                value.Value.Take(UseAudioChannel).Foreach((float x, int i) => audioValueList[i + 1] = x);
                                OnAudioLevelChanged(portId, value.Unit, audioValueList, classType);
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// The handler is copied to a local so an unsubscribe between the null check and the call
        /// cannot leave it null; the task result is discarded, so an exception thrown by a
        /// subscriber is not seen here.
        /// </summary>
        private void OnStartRpCompleted(int portId)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            EventHandler<StartRpCompletedEventArgs> handler = StartRpCompleted;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    StartRpCompletedEventArgs e = new StartRpCompletedEventArgs(ServerId, portId, string.Empty);
                    handler(this, e);
                });
            }
        }

        /// <summary>
        /// Raises StopRpCompleted the same way, on a thread-pool task.
        /// </summary>
        private void OnStopRpCompleted(int portId)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            EventHandler<PortInfoEventArgs> handler = StopRpCompleted;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    PortInfoEventArgs e = new PortInfoEventArgs(ServerId, portId);
                    handler(this, e);
                });
            }
        }

        #endregion Private Methods
    }
}
