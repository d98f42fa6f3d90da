/*
 * Fronts the registered ingest devices for the rest of the application: each public method takes a
 * server index, checks it, and forwards the request to the IngestServer object at that index,
 * while the many events declared here carry results back to listeners. serverInfoList and
 * ingestServerList are parallel lists, so one index selects both a device's settings and its live
 * connection object. Initialize has to run first, because it creates the WSClient, stores the
 * polling interval that ConnectAsync later sends, and loads the registered servers before raising
 * InitlizeCompleted. Connecting reserves a gateway from the shared GatewayHolder, and
 * DisconnectByRemoveAsync is the one path that refunds it. The operational methods catch their own
 * exceptions, including the ArgumentOutOfRangeException they throw for a bad index, so failures do
 * not reach the caller.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Collections.Concurrent;
using Ingest.Data;
using Ingest.Device;
using Utility;
using Ingest.MWA;
using NDCPWrapper;
using Exception = System.Exception;
using System.Collections.Specialized;

namespace Ingest
{
    /// <summary>
    /// Managing ingest server.
    /// </summary>
    public partial class IngestManager : IDisposable
    {
        /// <summary>
        /// Registered settings for each device. An entry's position is the serverId that the public
        /// methods take, and it matches the entry at the same position in ingestServerList. The
        /// connect and disconnect paths read both lists together under serverInfoListLock.
        /// </summary>
        private List<ServerInfo> serverInfoList;
        /// <summary>
        /// Polling interval given to Initialize and sent as the "interval" query value on every
        /// connect. It stays 0 until Initialize runs, so a connect issued before then would send
        /// "0".
        /// </summary>
        private int interval;
        /// <summary>
        /// Live device objects, one per registered server, in the same order as serverInfoList.
        /// Most methods index this list directly, without taking serverInfoListLock.
        /// </summary>
        private List<IngestServer> ingestServerList;
        private MWARestClient mwaRestClient;
        private bool disposed;
        /// <summary>
        /// Created in Initialize through WSClient.CreateInstance, and InitializeLister is called on
        /// it before the registered servers are loaded. It is null until Initialize runs.
        /// </summary>
        private WSClient client;
        /// <summary>
        /// Concurrent map from string keys to integer counts. It is created in the constructor and
        /// set to null by the finalizer before Dispose(false), so Dispose(false) always sees it as
        /// null.
        /// </summary>
        private ConcurrentDictionary<string, int> cancelTransferFailedCount;
        /// <summary>
        /// Guards reading serverInfoList and ingestServerList as a pair, so a connect or disconnect
        /// takes its ServerInfo and IngestServer from the same index in one step. ConnectAsync also
        /// reserves the gateway while holding this lock, which ties the reservation to the exact
        /// ServerInfo it read.
        /// </summary>
        private object serverInfoListLock = new object();
        /// <summary>
        /// Held for the whole of ConnectAsync, so connect requests run one at a time and gateway
        /// reservations never overlap. serverInfoListLock is taken inside it, so any code that
        /// needs both locks has to take them in that same order to avoid deadlock.
        /// </summary>
        private object serverConnectLock = new object();
        /// <summary>
        /// One-slot semaphore (initial and maximum count 1), so at most one holder can be inside at
        /// a time.
        /// </summary>
        private System.Threading.SemaphoreSlim portSettingSemaphore = new System.Threading.SemaphoreSlim(1, 1);
        /// <summary>
        /// Fixed at 3 and readonly, so it cannot be changed after construction.
        /// </summary>
        private readonly int cancelTransferLimitNumber = 3;

        /// <summary>
        /// InitlizeCompleted, InitlizeCompletedイベントをあげます
        /// </summary>
        public event EventHandler<ServerInfoListEventArgs> InitlizeCompleted;

        /// <summary>
        ///　GetServerInfoCompleted, GetServerInfoCompletedイベントをあげます
        /// </summary>
        public event EventHandler<ServerInfoListEventArgs> GetServerInfoCompleted;

        /// <summary>
        /// GetSingleServerInfoCompleted, GetSingleServerInfoCompletedイベントをあげます
        /// </summary>
        public event EventHandler<MWA.ServerInfoEventArgs> GetSingleServerInfoCompleted;

        /// <summary>
        /// GetWarningCompleted, GetWarningCompletedイベントをあげます
        /// </summary>
        public event EventHandler<GetWarningCompletedEventArgs> GetWarningCompleted;

        /// <summary>
        /// DeleteServerInfoCompleted, DeleteServerInfoCompletedイベントをあげます
        /// </summary>
        public event EventHandler<MWA.ServerInfoEventArgs> DeleteServerInfoCompleted;

        /// <summary>
        /// RegisterServerInfoCompleted,RegisterServerInfoCompletedイベントをあげます
        /// </summary>
        public event EventHandler<MWA.ServerInfoEventArgs> RegisterServerInfoCompleted;

        /// <summary>
        ///　UpdateServerInfoCompleted, UpdateServerInfoCompletedイベントをあげます
        /// </summary>
        public event EventHandler<MWA.ServerInfoEventArgs> UpdateServerInfoCompleted;

        /// <summary>
        /// UpdateServerInfoListCompleted, UpdateServerInfoListCompletedイベントをあげます
        /// </summary>
        public event EventHandler<ServerInfoListEventArgs> UpdateServerInfoListCompleted;

        /// <summary>
        /// ConnectCompleted, ConnectCompletedイベントをあげます
        /// </summary>
        public event EventHandler<Device.ServerInfoEventArgs> ConnectCompleted;

        /// <summary>
        /// DisconnectCompleted, DisconnectCompletedイベントをあげます
        /// </summary>
        public event EventHandler<Device.ServerInfoEventArgs> DisconnectCompleted;

        /// <summary>
        /// RefreshCompleted, RefreshCompletedイベントをあげます
        /// </summary>
        public event EventHandler<Device.ServerInfoEventArgs> RefreshCompleted;

        /// <summary>
        /// FilePathChanged, FilePathChangedイベントをあげます
        /// </summary>
        public event EventHandler<FilePathChangedEventArgs> FilePathChanged;

        /// <summary>
        /// VideoChanged, VideoChangedイベントをあげます
        /// </summary>
        public event EventHandler<VideoChangedEventArgs> VideoChanged;

        /// <summary>
        /// StartRecordingCompleted, StartRecordingCompletedイベントをあげます
        /// </summary>
        public event EventHandler<StartRecordingCompletedEventArgs> StartRecordingCompleted;

        /// <summary>
        /// StopRecordingCompleted, StopRecordingCompletedイベントをあげます
        /// </summary>
        public event EventHandler<PortInfoEventArgs> StopRecordingCompleted;

        /// <summary>
        /// HasProxyChanged, HasProxyChangedイベントをあげます
        /// </summary>
        public event EventHandler<HasProxyChangedEventArgs> HasProxyChanged;

        /// <summary>
        /// GangListChanged, GangListChangedイベントをあげます
        /// </summary>
        public event EventHandler<GangListChangedEventArgs> GangListChanged;

        /// <summary>
        /// AudioLevelChanged, AudioLevelChangedイベントをあげます
        /// </summary>
        public event EventHandler<AudioLevelChangedEventArgs> AudioLevelChanged;

        /// <summary>
        /// OpenClipCompleted, OpenClipCompletedイベントをあげます
        /// </summary>
        public event EventHandler<PortInfoEventArgs> OpenClipCompleted;

        /// <summary>
        /// CloseClipCompleted, CloseClipCompletedイベントをあげます
        /// </summary>
        public event EventHandler<PortInfoEventArgs> CloseClipCompleted;

        /// <summary>
        ///  StartPlaybackCompleted, StartPlaybackCompletedイベントをあげます
        /// </summary>
        public event EventHandler<PortInfoEventArgs> StartPlaybackCompleted;

        /// <summary>
        /// StopPlaybackCompleted, StopPlaybackCompletedイベントをあげます
        /// </summary>
        public event EventHandler<PortInfoEventArgs> StopPlaybackCompleted;

        /// <summary>
        /// StatusChanged, StatusChangedイベントをあげます
        /// </summary>
        public event EventHandler<StatusChangedEventArgs> StatusChanged;

        /// <summary>
        /// SpeedChanged, SpeedChangedイベントをあげます
        /// </summary>
        public event EventHandler<SpeedChangedEventArgs> SpeedChanged;

        /// <summary>
        /// CurrentTimecodeChanged, CurrentTimecodeChangedイベントをあげます
        /// </summary>
        public event EventHandler<TimecodeChangedEventArgs> CurrentTimecodeChanged;

        /// <summary>
        /// FileTimecodeChanged, FileTimecodeChangedイベントをあげます
        /// </summary>
        public event EventHandler<TimecodeChangedEventArgs> FileTimecodeChanged;

        /// <summary>
        /// CurrentFrameChanged, CurrentFrameChangedイベントをあげます
        /// </summary>
        public event EventHandler<CurrentFrameChangedEventArgs> CurrentFrameChanged;

        /// <summary>
        /// FrameCountChanged, FrameCountChangedイベントをあげます
        /// </summary>
        public event EventHandler<FrameCountChangedEventArgs> FrameCountChanged;

        /// <summary>
        /// LoopChanged, LoopChangedイベントをあげます
        /// </summary>
        public event EventHandler<LoopChangedEventArgs> LoopChanged;

        /// <summary>
        /// ClipInfoChanged, ClipInfoChangedイベントをあげます
        /// </summary>
        public event EventHandler<ClipInfoChangedEventArgs> ClipInfoChanged;

        /// <summary>
        /// GetClipListCompleted, GetClipListCompletedイベントをあげます
        /// </summary>
        public event EventHandler<GetClipListCompletedEventArgs> GetClipListCompleted;

        /// <summary>
        /// GetClipInfoCompleted, GetClipInfoCompletedイベントをあげます
        /// </summary>
        public event EventHandler<GetClipInfoCompletedEventArgs> GetClipInfoCompleted;

        /// <summary>
        /// DeleteCompleted, DeleteCompletedイベントをあげます
        /// </summary>
        public event EventHandler<StorageInfoEventArgs> DeleteCompleted;

        /// <summary>
        /// RenameCompleted, RenameCompletedイベントをあげます
        /// </summary>
        public event EventHandler<StorageInfoEventArgs> RenameCompleted;

        /// <summary>
        /// CapacityChanged, CapacityChangedイベントをあげます
        /// </summary>
        public event EventHandler<CapacityChangedEventArgs> CapacityChanged;

        /// <summary>
        /// AvailableSizeChanged, AvailableSizeChangedイベントをあげます
        /// </summary>
        public event EventHandler<AvailableSizeChangedEventArgs> AvailableSizeChanged;

        /// <summary>
        /// GetStoragePropertyCompleted, GetStoragePropertyCompletedイベントをあげます
        /// </summary>
        public event EventHandler<GetStoragePropertyCompletedEventArgs> GetStoragePropertyCompleted;

        /// <summary>
        /// TransferStatusListChanged, TransferStatusListChangedイベントをあげます
        /// </summary>
        public event EventHandler<TransferStatusListChangedEventArgs> TransferStatusListChanged;

        /// <summary>
        /// GetTransferJobListCompleted, GetTransferJobListCompletedイベントをあげます
        /// </summary>
        public event EventHandler<GetTransferJobListCompletedEventArgs> GetTransferJobListCompleted;
        /// <summary>
        /// Carries plain EventArgs, so handlers get no payload beyond the sender, unlike
        /// TransferStatusListChanged, which has its own argument type.
        /// </summary>
        public event EventHandler<EventArgs> AllTransferStatusListChanged;

        /// <summary>
        /// RegisterTransferJobListCompleted, RegisterTransferJobListCompletedイベントをあげます
        /// </summary>
        public event EventHandler<RegisterTransferJobListCompletedEventArgs> RegisterTransferJobListCompleted;

        /// <summary>
        /// MountCompleted, MountCompletedイベントをあげます
        /// </summary>
        public event EventHandler<MountCompletedEventArgs> MountCompleted;

        /// <summary>
        /// UnMountCompleted, UnMountCompletedイベントをあげます
        /// </summary>
        public event EventHandler<UnMountCompletedEventArgs> UnMountCompleted;

        /// <summary>
        /// FormatCompleted, FormatCompletedイベントをあげます
        /// </summary>
        public event EventHandler<FormatCompletedEventArgs> FormatCompleted;
        /// <summary>
        /// NewFolderCompleted, NewFolderCompletedイベントをあげます
        /// </summary>
        public event EventHandler<NewFolderCompletedEventArgs> NewFolderCompleted;

        /// <summary>
        /// GetRemainingTimeCompleted, GetRemainingTimeCompletedイベントをあげます
        /// </summary>
        public event EventHandler<GetRemainingTimeCompletedEventArgs> GetRemainingTimeCompleted;

        /// <summary>
        /// GetExternalClipListCompleted, GetExternalClipListCompletedイベントをあげます
        /// </summary>
        public event EventHandler<GetExternalClipListCompletedEventArgs> GetExternalClipListCompleted;

        /// <summary>
        /// GetNasTransferDestPathConfigCompleted, GetNasTransferDestPathConfigCompletedイベントをあげます
        /// </summary>
        public event EventHandler<GetNasTransferDestPathConfigCompletedEventArgs> GetNasTransferDestPathConfigCompleted;

        /// <summary>
        /// GetCcuBasicConfigCompleted, GetCcuBasicConfigCompletedイベントをあげます
        /// </summary>
        public event EventHandler<GetCcuBasicConfigCompletedEventArgs> GetCcuBasicConfigCompleted;

        /// <summary>
        /// TransferRequest, TransferRequestイベントをあげます
        /// </summary>
        public event EventHandler<TransferRequestEventArgs> TransferRequest;

        /// <summary>
        /// RecStopNotification, RecStopNotificationイベントをあげます
        /// </summary>
        public event EventHandler<RecStopNotificationEventArgs> RecStopNotification;

        /// <summary>
        /// SelectedSpeedChangeRequest, SelectedSpeedChangeRequestイベントをあげます
        /// </summary>
        public event EventHandler<PortInfoEventArgs> SelectedSpeedChangeRequest;

        /// <summary>
        /// イベント用
        /// </summary>
        public event EventHandler<PortInfoEventArgs> IconChangeRequest;

        /// <summary>
        /// WebコンテンツからIngestManagerへ音声・動画の転送を行う際のバッファのサイズを指定します
        /// </summary>
        public long ByteBufferSize { get; set; }

        /// <summary>
        /// Auto-property that starts at 0. Assignments are stored as given, with no range check.
        /// </summary>
        public long WaitTime { get; set; }

        /// <summary>
        /// Constructor of IngestManager.
        /// </summary>
        public IngestManager()
        {
            // Both device lists start empty, so any serverId fails to index them until entries are
            // added.
            this.serverInfoList = new List<ServerInfo>();
            this.ingestServerList = new List<IngestServer>();
            this.mwaRestClient = new MWARestClient();
            // Starts empty. Because it is a ConcurrentDictionary, several threads can update its
            // counts without a separate lock.
            cancelTransferFailedCount = new ConcurrentDictionary<string, int>();
        }

        /// <summary>
        /// Runs when the object is collected without a Dispose() that finished, because
        /// GC.SuppressFinalize is called only after Dispose(true) returns. It clears the count map
        /// first and then calls Dispose(false).
        /// </summary>
        ~IngestManager()
        {
            cancelTransferFailedCount = null;
            Dispose(false);
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            // SuppressFinalize comes after Dispose(true). If Dispose(true) throws, the finalizer
            // stays registered and will later run Dispose(false); the exception itself is handed
            // to WriteLogIgnore and is not rethrown.
            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        //Initializeの後に非同期でConnectをできる
        public async void Initialize(int interval)
        {
            // Because the method is async void, the caller gets no task to await, and
            // InitlizeCompleted is the only signal that it finished. That event is never raised if
            // any step throws, since the catch only passes the exception to WriteLogIgnore.
            try
            {
                // Stored before anything else so that a later ConnectAsync builds its query string
                // with this value instead of the default 0.
                this.interval = interval;
                // Each call to Initialize creates a new WSClient and replaces the previous one.
                // InitializeLister runs before the registered servers are fetched.
                this.client = WSClient.CreateInstance();
                this.client.InitializeLister();

                // register初期化
                await this.GetRegisteredServerInfo();

                // Reached only after GetRegisteredServerInfo has finished, so listeners are
                // notified after the list is loaded, not while it is still loading.
                OnInitlizeCompleted(serverInfoList);
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// Connect.
        /// </summary>
        /// <param name="serverId">Server ID.</param>
        public virtual void ConnectAsync(int serverId)
        {
            // Validates the index, reserves a gateway, works out which password to send, and then
            // starts the device connection through that gateway. The method has no return value,
            // and any exception ends in the catch at the bottom.
            try
            {
                // An invalid index throws into this method's own catch, so the caller sees no
                // exception and no gateway is reserved.
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException(); }

                // Serializes whole connect attempts, including gateway reservation.
                // serverInfoListLock is taken inside it, so the lock order is connect lock first,
                // list lock second.
                lock (this.serverConnectLock)
                {
                    ServerInfo serverInfo;
                    IngestServer ingestServer;
                    GatewayInfo gateway;

                    lock (serverInfoListLock)
                    {
                        serverInfo = this.serverInfoList[serverId];
                        ingestServer = this.ingestServerList[serverId];
                        // A null result means no gateway could be reserved for this server. In
                        // that case the connect is skipped and an error is logged in the else
                        // branch.
                        gateway = GatewayHolder.GetInstance().ReserveGateway(serverInfo);
                    }
                    if (gateway != null)
                    {
                        // For a server registered as PWS4400, the actual model is looked up from
                        // its host name through GetServerName and converted from that string, so
                        // here it may come out as PWS4500 or BPU4800. Every other model is taken
                        // as registered. If the converter yields null or another value, no case
                        // below matches.
                        ServerModel? serverModel = ServerModel.NONE;
                        if (serverInfo.ServerModel == ServerModel.PWS4400)
                        {
                            serverModel = ServerModelForJsonStringConverer.ConvertStringToServerModel(this.GetServerName(serverInfo.ControlConnectionInfo.Host));
                        }
                        else
                        {
                            serverModel = serverInfo.ServerModel;
                        }

                        // The stored password is the default. The three cases below replace it
                        // with the fixed value from that model's define class, so HDCU models and
                        // unmatched results keep the registered password. Example: a server
                        // registered as PWS4400 whose name converts to PWS4500 gets
                        // PWS4500ServerDefine.Pw.
                        string password = serverInfo.ControlConnectionInfo.Pw;
                        switch (serverModel)
                        {
                            case ServerModel.PWS4400:
                                PWS4400ServerDefine defineForPWS4400 = new PWS4400ServerDefine();
                                password = defineForPWS4400.Pw;
                                break;
                            case ServerModel.PWS4500:
                                PWS4500ServerDefine defineForPWS4500 = new PWS4500ServerDefine();
                                password = defineForPWS4500.Pw;
                                break;
                            case ServerModel.BPU4800:
                                BPU4800ServerDefine defineForBPU4800 = new BPU4800ServerDefine();
                                password = defineForBPU4800.Pw;
                                break;
                        }

                        // This switch uses the registered model, not the looked-up one, both to
                        // decide whether to connect and as the model passed to the device. In the
                        // example above, the connection still carries PWS4400. Models outside
                        // these six fall through with no connection attempt.
                        switch (serverInfo.ServerModel)
                        {
                            case ServerModel.PWS4400:
                            case ServerModel.PWS4500:
                            case ServerModel.BPU4800:
                            case ServerModel.HDCU3500:
                            case ServerModel.HDCU5500:
                            case ServerModel.HDCU5000:
                                // Host, user, password and interval are turned into a query string
                                // by ToQueryString. The interval goes as its decimal text, for
                                // example 1000 becomes "1000".
                                NameValueCollection param = new NameValueCollection
                                {
                                    { "host", serverInfo.ControlConnectionInfo.Host },
                                    { "user", serverInfo.ControlConnectionInfo.User },
                                    { "pass", password },
                                    { "interval", this.interval.ToString() }
                                };
                                string prm = ToQueryString(param);
                                // Connects to the gateway's host and port at path "/", not to the
                                // device host directly; the device host and credentials travel
                                // only in the query. serverInfo.ServerId is passed here, whereas
                                // the public methods identify a server by its list index.
                                ingestServer.ConnectAsync(serverInfo.ServerId, gateway.Host, gateway.Port, "/", prm, serverInfo.ServerModel);
                                break;
                        }
                    }
                    else
                    {
                        // Reached when ReserveGateway returned null. Nothing is connected, and the
                        // connect lock is released when this block ends.
                        Logger.WriteError("Gateway is Not Empty. Not Connect {0}", serverInfo.ToShortString());
                    }
                }
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }



        /// <summary>
        /// Disconnect.
        /// </summary>
        /// <param name="serverId">Server ID.</param>
        public virtual void DisconnectAsync(int serverId)
        {
            // Disconnects without refunding the gateway to GatewayHolder, so the reservation made
            // by ConnectAsync remains held. It also does not take serverConnectLock, so it can run
            // while a connect is in progress.
            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException(); }

                ServerInfo serverInfo;
                IngestServer ingestServer;

                lock (serverInfoListLock)
                {
                    serverInfo = this.serverInfoList[serverId];
                    ingestServer = this.ingestServerList[serverId];
                }
                // Only the six supported models are disconnected; any other registered model is
                // left untouched.
                switch (serverInfo.ServerModel)
                {
                    case ServerModel.PWS4400:
                    case ServerModel.PWS4500:
                    case ServerModel.BPU4800:
                    case ServerModel.HDCU3500:
                    case ServerModel.HDCU5500:
                    case ServerModel.HDCU5000:
                        ingestServer.DisconnectAsync();
                        break;
                }
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// DisconnectByRemove.
        /// </summary>
        /// <param name="serverId">Server ID.</param>
        public void DisconnectByRemoveAsync(int serverId)
        {
            try
            {
                // Unlike the other methods, an invalid index returns quietly instead of throwing.
                // Both list counts are checked, so the index has to exist in both parallel lists.
                if (serverId < 0 || serverId >= serverInfoList.Count || serverId >= ingestServerList.Count)
                {
                    return;
                }

                ServerInfo serverInfo;
                IngestServer ingestServer;

                lock (this.serverInfoListLock)
                {
                    serverInfo = this.serverInfoList[serverId];
                    ingestServer = this.ingestServerList[serverId];
                }
                // For supported models, the device is disconnected first and then its gateway is
                // refunded to GatewayHolder, which frees it for later ConnectAsync reservations.
                switch (serverInfo.ServerModel)
                {
                    case ServerModel.PWS4400:
                    case ServerModel.PWS4500:
                    case ServerModel.BPU4800:
                    case ServerModel.HDCU3500:
                    case ServerModel.HDCU5500:
                    case ServerModel.HDCU5000:
                        ingestServer.DisconnectAsync();
                        GatewayHolder.GetInstance().RefundGateway(serverInfo);
                        break;
                }
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// GetCapturerPortInfoDictionary.
        /// </summary>
        /// <param name="serverId">Server ID.</param>
        public ConcurrentDictionary<int, CapturerPortInfo> GetCapturerPortInfoDictionary(int serverId)
        {
            // Starts with an empty dictionary, so a bad index or a failing device call still
            // returns an empty result instead of throwing. On success, the device's own dictionary
            // replaces it.
            var ret = new ConcurrentDictionary<int, CapturerPortInfo>();

            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                ret = this.ingestServerList[serverId].GetCapturerPortInfoDictionary();
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }

            return ret;
        }

        /// <summary>
        /// Gets capturer information.
        /// </summary>
        /// <param name="serverId">Server ID.</param>
        public void GetCapturerInfoAsync(int serverId)
        {
            // Requests capturer information for every port of the device; the overload taking
            // portId asks about a single port only.
            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                this.ingestServerList[serverId].GetCapturerInfoAsync();
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// Gets capturer information.
        /// </summary>
        /// <param name="serverId">Server ID.</param>
        /// <param name="portId">Port ID.</param>
        public void GetCapturerInfoAsync(int serverId, int portId)
        {
            // Only the server index is validated here. portId goes to the device unchecked, as in
            // all the port-level methods of this class.
            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                this.ingestServerList[serverId].GetCapturerInfoAsync(portId);
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// GetCapturerFileName.
        /// </summary>
        /// <param name="serverId">Server ID.</param>
        public void GetCapturerFileNameAsync(int serverId)
        {
            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                // Passes the list index as the device's server ID, so the device sees the same
                // position the caller used, not serverInfo.ServerId.
                this.ingestServerList[serverId].GetCapturerFileNameAsync(serverId);
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// Starts Recording.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        /// <param name="portId">PortID.</param>
        /// <param name="fileName">File Name.</param>
        public void StartRecordingAsync(int serverId, int portId, string fileName)
        {
            // fileName goes to the device unchanged. Null or empty names are not checked here.
            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                this.ingestServerList[serverId].StartRecordingAsync(portId, fileName);
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// StopRecording.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        /// <param name="portId">PortID.</param>
        public void StopRecordingAsync(int serverId, int portId)
        {
            // Stops recording on the given port only, without affecting other ports of the same
            // device.
            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                this.ingestServerList[serverId].StopRecordingAsync(portId);
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// GetClipPlayerPortInfoDicitionary.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        /// <returns>ConcurrentDictionary ClipPlayer Information.</returns>
        public ConcurrentDictionary<int, ClipPlayerPortInfo> GetClipPlayerPortInfoDicitionary(int serverId)
        {
            // Uses the same fallback as GetCapturerPortInfoDictionary: an empty dictionary comes
            // back when the index is invalid or the device call throws.
            var ret = new ConcurrentDictionary<int, ClipPlayerPortInfo>();

            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                ret = this.ingestServerList[serverId].GetClipPlayerPortInfoDicitionary();
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }

            return ret;
        }

        /// <summary>
        /// GetClipPlayerInfoAsync.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        public void GetClipPlayerInfoAsync(int serverId)
        {
            // Asks for player information on every port. The overload below narrows the request to
            // one portId.
            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                this.ingestServerList[serverId].GetClipPlayerInfoAsync();
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// GetClipPlayerInfoAsync.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        /// <param name="portId">PortID.</param>
        public void GetClipPlayerInfoAsync(int serverId, int portId)
        {
            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                this.ingestServerList[serverId].GetClipPlayerInfoAsync(portId);
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// GetClipPlayerSourceAsync.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        public void GetClipPlayerSourceAsync(int serverId)
        {
            // Asks for the player source on the device as a whole; no port is specified.
            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                this.ingestServerList[serverId].GetClipPlayerSourceAsync();
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// GetClipPlayerCurrentTimecodeAsync.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        /// <param name="portId">PortID.</param>
        public void GetClipPlayerCurrentTimecodeAsync(int serverId, int portId)
        {
            // Requests the current timecode of one player port. The method returns nothing, so any
            // value has to reach callers some other way than a return value.
            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                this.ingestServerList[serverId].GetClipPlayerCurrentTimecodeAsync(portId);
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// OpenClip.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        /// <param name="portId">PortID.</param>
        /// <param name="strageId">StorageID.</param>
        /// <param name="path">Path.</param>
        public void OpenClipAsync(int serverId, int portId, string strageId, string path)
        {
            // Logged before the index check, so requests with an invalid serverId still appear in
            // the debug log.
            Utility.Logger.WriteDebug("serverId: {0}, portId: {1}, strageId: {2}, path: {3}",
                serverId, portId, strageId, path);

            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                // Unlike the other playback calls, this one also passes the server model, looked
                // up through GetServerModel, together with the storage ID and path.
                this.ingestServerList[serverId].OpenClipAsync(portId, strageId, path, this.GetServerModel(serverId));
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// CloseClip.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        /// <param name="portId">PortID.</param>
        public void CloseClipAsync(int serverId, int portId)
        {
            Utility.Logger.WriteDebug("serverId: {0}, portId: {1}", serverId, portId);

            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                this.ingestServerList[serverId].CloseClipAsync(portId);
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// StartPlaybackAsync.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        /// <param name="portId">PortID.</param>
        /// <param name="speed">Speed.</param>
        public void StartPlaybackAsync(int serverId, int portId, float speed, bool isMulti = false)
        {
            Utility.Logger.WriteDebug("serverId: {0}, portId: {1}, speed: {2}", serverId, portId, speed);

            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                // With isMulti set, SelectedSpeedChangeRequest is raised before playback starts on
                // this port. If that step throws, the catch is reached and playback is not
                // started.
                if (isMulti)
                {
                    this.OnSelectedSpeedChangeRequest(serverId, portId); // GangSettingで
                }

                this.ingestServerList[serverId].StartPlaybackAsync(portId, speed);
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// StopPlaybackAsync.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        /// <param name="portId">PortID.</param>
        public void StopPlaybackAsync(int serverId, int portId)
        {
            Utility.Logger.WriteDebug("serverId: {0}, portId: {1}", serverId, portId);

            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                this.ingestServerList[serverId].StopPlaybackAsync(portId);
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// CueupPositionAsync.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        /// <param name="portId">PortID.</param>
        /// <param name="positon">Position.</param>
        public void CueupPositionAsync(int serverId, int portId, Position position)
        {
            // The position is logged through its string form and forwarded unchanged; no range
            // check is done here.
            Utility.Logger.WriteDebug("serverId: {0}, portId: {1}, position; {2}", serverId, portId, position);

            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                this.ingestServerList[serverId].CueupPositionAsync(portId, position);
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// StepNextFrameAsync.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        /// <param name="portId">PortID.</param>
        public void StepNextFrameAsync(int serverId, int portId)
        {
            // Moves one frame forward on the given port. The previous-frame method below has the
            // same shape and checks.
            Utility.Logger.WriteDebug("serverId: {0}, portId: {1}", serverId, portId);

            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                this.ingestServerList[serverId].StepNextFrameAsync(portId);
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// StepPreviousFrameAsync.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        /// <param name="portId">PortID.</param>
        public void StepPreviousFrameAsync(int serverId, int portId)
        {
            Utility.Logger.WriteDebug("serverId: {0}, portId: {1}", serverId, portId);

            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                this.ingestServerList[serverId].StepPreviousFrameAsync(portId);
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// CueupTimecodeAsync.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        /// <param name="portId">PortID.</param>
        /// <param name="timecode">Timecode.</param>
        public void CueupTimecodeAsync(int serverId, int portId, Timecode timecode)
        {
            Utility.Logger.WriteDebug("serverId: {0}, portId: {1}, Timecode: {2}", serverId, portId, timecode);

            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                // The Timecode is split into its parts, and FrameMode is passed as its ToString
                // text rather than as a value. A null timecode fails here and ends in the catch,
                // after the debug line has already logged it.
                this.ingestServerList[serverId].GotoTimecode(portId, timecode.FrameMode.ToString(),
                                                             timecode.Hour, timecode.Minute, timecode.Second, timecode.Frame, timecode.Field);
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// GotoFrameAsync.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        /// <param name="portId">PortID.</param>
        /// <param name="frame">Frame.</param>
        public void GotoFrameAsync(int serverId, int portId, int frame)
        {
            // The debug line records only the server and port, not the target frame.
            Utility.Logger.WriteDebug("serverId: {0}, portId: {1}", serverId, portId);

            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                this.ingestServerList[serverId].GotoFrame(portId, frame);
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// SetLoopAsync.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        /// <param name="portId">PortID.</param>
        /// <param name="isLoop">IsLoop.</param>
        public void SetLoopAsync(int serverId, int portId, bool isLoop)
        {
            // Turns looping on or off for one port. This call is not logged, unlike the loop-range
            // call below.
            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                this.ingestServerList[serverId].SetLoopAsync(portId, isLoop);
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// SetLoopRangeAsync.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        /// <param name="portId">PortID.</param>
        /// <param name="isSet">IsSet.</param>
        public void SetLoopRangeAsync(int serverId, int portId, bool isSet)
        {
            // Logged at info level, and before validation, so rejected requests are recorded too.
            Utility.Logger.WriteInfo("SetLoopRange ServerId: {0} , PortId: {1} , Set: {2}", serverId, portId, isSet);

            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                this.ingestServerList[serverId].SetLoopRangeAsync(portId, isSet);
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// EnableLoopRange.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        /// <returns>Ret.</returns>
        public bool EnableLoopRange(int serverId)
        {
            // Reports whether the device exposes a loop range property. It returns false for an
            // invalid index or any exception, so callers cannot tell those cases apart from a
            // device without the property.
            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                return this.ingestServerList[serverId].HasLoopRangeProperty;
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }

            return false;
        }

        /// <summary>
        /// GetRpPortInfoDictionary.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        /// <returns>Concurrent Dictionary</returns>
        public ConcurrentDictionary<int, RpPortInfo> GetRpPortInfoDictionary(int serverId)
        {
            // Same empty-dictionary fallback as the capturer and clip player lookups.
            var ret = new ConcurrentDictionary<int, RpPortInfo>();

            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                ret = this.ingestServerList[serverId].GetRpPortInfoDictionary();
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }

            return ret;
        }

        /// <summary>
        /// GetRpInfoAsync.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        public void GetRpInfoAsync(int serverId)
        {
            // Requests information for every port; the overload taking portId asks about one port.
            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                this.ingestServerList[serverId].GetRpInfoAsync();
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// GetRpInfoAsync.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        /// <param name="portId">PortID.</param>
        public void GetRpInfoAsync(int serverId, int portId)
        {
            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                this.ingestServerList[serverId].GetRpInfoAsync(portId);
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// StartRpRecordingAsync.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        /// <param name="portId">PortID.</param>
        /// <param name="fileName">FileName.</param>
        public void StartRpRecordingAsync(int serverId, int portId, string fileName)
        {
            // fileName goes to the device unchanged, as in StartRecordingAsync.
            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                this.ingestServerList[serverId].StartRpRecordingAsync(portId, fileName);
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// StopRpRecordingAsync.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        /// <param name="portId">PortID.</param>
        public void StopRpRecordingAsync(int serverId, int portId)
        {
            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                this.ingestServerList[serverId].StopRpRecordingAsync(portId);
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// GetClipListAsync.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        public void GetClipListAsync(int serverId)
        {
            // Lists clips on storage index 0 only. External storage is listed through
            // GetExternalClipListAsync instead.
            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                // ローカルストレージはパスの入力がNullであるから、強制的に０で実行する。
                // 他はPath入力
                this.ingestServerList[serverId].GetClipListAsync(0);
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// GetExternalClipListAsync.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        /// <param name="path">path.</param>
        public void GetExternalClipListAsync(int serverId, string path)
        {
            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }
                // Only a device whose runtime type is named exactly UrmServer is accepted. Because
                // the check compares the simple type name, a derived type with another name is
                // rejected too. The rejection is thrown as ArgumentOutOfRangeException and ends in
                // the catch.
                if (this.ingestServerList[serverId].GetType().Name.ToString() != "UrmServer") { throw new ArgumentOutOfRangeException("serverId", "This server does not have ExternalStorage"); }

                // The caller's path goes to the device together with storage index 0.
                this.ingestServerList[serverId].GetExternalClipListAsync(0, path);
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
		/// GetNasTransferDestPathConfigAsync.
		/// </summary>
		/// <param name="serverId">SererID.</param>
		public void GetNasTransferDestPathConfigAsync(int serverId)
        {
            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }
                // Non-UrmServer devices are rejected the same way as in GetExternalClipListAsync.
                // This method's catch passes the exception to WriteLogIgnore, so a bad index or a
                // wrong device type is logged.
                if (this.ingestServerList[serverId].GetType().Name.ToString() != "UrmServer") { throw new ArgumentOutOfRangeException("serverId", "This server does not have NAS Setting"); }
                // Written only after both checks have passed.
                Logger.WriteInfo("serverId: {0}", serverId);

                // ローカルストレージはパスの入力がNullであるから、強制的に０で実行する。
                // 他はPath入力
                this.ingestServerList[serverId].GetNasTransferDestPathConfigAsync(0);
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }
        /// <summary>
        /// GetCcuBasicConfigAsync.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        public void GetCcuBasicConfigAsync(int serverId)
        {
            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }
                // Here a device that is not a UrmServer is skipped with a plain return, not
                // treated as an error, so nothing is thrown or logged for it.
                if (this.ingestServerList[serverId].GetType().Name.ToString() != "UrmServer") { return; }
                Logger.WriteInfo("serverId: {0}", serverId);

                this.ingestServerList[serverId].GetCcuBasicConfigAsync();
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// GetWarningAsync.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        public void GetWarningAsync(int serverId)
        {
            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }
                // Same exact-name UrmServer check as the external clip list; other device types
                // end in the catch.
                if (this.ingestServerList[serverId].GetType().Name.ToString() != "UrmServer") { throw new ArgumentOutOfRangeException("serverId", "This server does not have ExternalStorage"); }

                // URMはPathはNullで初期化し、警告取得の時にPathを指定して確認している
                this.ingestServerList[serverId].GetWarningAsync(0);
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// GetClipInfoAsync.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        /// <param name="fileName">FileName.</param>
        public void GetClipInfoAsync(int serverId, string fileName)
        {
            // Looks up fileName on storage index 0 only, with no way to choose another storage.
            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                // ストレージ特有の処理はインターフェイス必須としない
                this.ingestServerList[serverId].GetClipInfoAsync(0, fileName);
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// DeleteAsync.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        /// <param name="clipName">ClipName.</param>
        public void DeleteAsync(int serverId, string clipName)
        {
            // Always targets storage index 0. clipName is forwarded unchecked, so null or empty
            // names reach the device.
            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                // ストレージ特有の処理はインターフェイス必須としない
                this.ingestServerList[serverId].DeleteAsync(0, clipName);
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// GetStorageInfoAsync.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        public void GetStorageInfoAsync(int serverId)
        {
            // Requests storage information for index 0 only.
            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                // ストレージ特有の処理はインターフェイス必須としない
                this.ingestServerList[serverId].GetStorageInfoAsync(0);
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// RenameAsync.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        /// <param name="clipName">ClipName.</param>
        /// <param name="newClipName">NewClipName.</param>
        public void RenameAsync(int serverId, string clipName, string newClipName)
        {
            // Both names go to storage index 0 unchanged. This method does not check that they
            // differ or are non-empty.
            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                // ストレージ特有の処理はインターフェイス必須としない
                this.ingestServerList[serverId].RenameAsync(0, clipName, newClipName);
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// GetSdiInfoAsync.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        public void GetSdiInfoAsync(int serverId)
        {
            // Calls GetAllSdiInfoAsync, so information for every SDI input is requested at once;
            // there is no per-input variant here.
            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                // SDI入力情報取得
                this.ingestServerList[serverId].GetAllSdiInfoAsync();
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// GetSdiStatusAsync.
        /// </summary>
        /// <param name="serverId">SererID.</param>
        public void GetSdiStatusAsync(int serverId)
        {
            // Like GetSdiInfoAsync, it covers every SDI input in a single device call, through
            // GetAllSdiStatusAsync.
            try
            {
                if (IsOutOfRange(serverId)) { throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected"); }

                // SDI入力状態取得
                this.ingestServerList[serverId].GetAllSdiStatusAsync();
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
        }
    }
}
