/*
 * Builds the server list and single server entries from the MWA REST client, and raises the
 * manager's public events. GetServerInfoFirst reads the provider, location and session lists
 * together. Gateway providers go only to GatewayHolder, servers with no transfer location are
 * skipped, and every kept server gets a sequential id from 0. GetSingleServerInfo rebuilds one
 * entry from the ids already held in the serverInfoList field, which it reads under
 * serverInfoListLock, and keeps that entry's ServerId. Both refine a reported PWS4400 model by
 * comparing the transfer password with known server defines. The On* raisers copy the event
 * delegate to a local before checking and invoking it, and OnConnectCompleted also restarts
 * transfer job retrieval for that server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using Utility;
using NDCPWrapper;
using Ingest.Data;
using Ingest.Device;
using Ingest.MWA;
using Ingest.MWA.Data;
using ServerInfoEventArgs = Ingest.Device.ServerInfoEventArgs;
using Exception = System.Exception;
using System.IO;
using System.Net;

namespace Ingest
{
    public partial class IngestManager : IDisposable
    {
        /// <summary>
        /// Queries transfer jobs in the Ready, InProgress or Queued states that use the transfer or
        /// retrieve job template. Each condition group goes into the request list as its own
        /// element, and the result comes straight from GetStatusListAsync.
        /// </summary>
        private async Task<TrasnferJobList> GetProgressAndQueuedJob()
        {
            CompareJoinDataCollection statusJoinData = new CompareJoinDataCollection();
            // Status names are turned into strings with Utils.ToString, the same conversion
            // ToFilterData uses, so both kinds of filter carry matching status text.
            statusJoinData.Add(new CompareData("status_name", Utils.ToString(TransferStatus.Ready), CompareOperator.Equal));
            statusJoinData.Add(new CompareData("status_name", Utils.ToString(TransferStatus.InProgress), CompareOperator.Equal));
            statusJoinData.Add(new CompareData("status_name", Utils.ToString(TransferStatus.Queued), CompareOperator.Equal));

            // The template group is kept apart from the status group so the two sets of conditions
            // stay separate entries in the request.
            CompareJoinDataCollection templateJoinData = new CompareJoinDataCollection();
            templateJoinData.Add(TransferJobTemplateNameCompareData);
            templateJoinData.Add(RetrieveJobTemplateNameCompareData);

            var data = new List<CompareJoinDataCollection>() { statusJoinData, templateJoinData };
            return await mwaRestClient.GetStatusListAsync(
                data,
                -1,
                -1);
        }

        /// <summary>
        /// Rebuilds the full description of one known server by fetching its location, provider and
        /// session by the ids stored in the cached entry. Only the cache lookup is done under the
        /// lock, and the three REST calls run after it is released. If no cached entry has the id,
        /// getInfo is null, the first access throws, the catch logs it and a blank ServerInfo is
        /// returned.
        /// </summary>
        private async Task<ServerInfo> GetSingleServerInfo(int serverId)
        {
            ServerInfo getInfo;
            lock (serverInfoListLock)
            {
                getInfo = serverInfoList.FirstOrDefault(x => serverId == x.ServerId);
            }
            // Starts as an empty object so that any failure below returns a blank ServerInfo
            // rather than null.
            ServerInfo serverData = new ServerInfo();
            try
            {
                List<GatewayInfo> gatewayList = new List<GatewayInfo>();
                // The three fetches are awaited one after another, and each uses an id copied from
                // the cached entry.
                var locationData = await mwaRestClient.GetLocationInfo(getInfo.LocationId);
                var providerData = await mwaRestClient.GetProviderInfo(getInfo.ProviderId);
                var sessionData = await mwaRestClient.GetSessionInfo(getInfo.SessionId);
                // Only the first endpoint is used. With an empty EndpointList this is null, and
                // the next use of its fields throws into the catch below.
                var endPointData = providerData.EndpointList.FirstOrDefault();
                // Gateway providers are recorded only while GatewayHolder is not yet initialized.
                // Unlike GetServerInfoFirst there is no continue here, so the provider is still
                // built into a ServerInfo below.
                if (Utils.ToStringEx(ProviderType.PWS_4400Gateway).Equals(providerData.ProviderTypeName) ||
                    Utils.ToStringEx(ProviderType.URMGateway).Equals(providerData.ProviderTypeName))
                {
                    if (!GatewayHolder.IsInitialized())
                    {
                        var gateway = new GatewayInfo(providerData.Name, providerData.ProviderTypeName, endPointData.Host, endPointData.Port);
                        gatewayList.Add(gateway);
                    }
                }
                var serverInfo = new ServerInfo();
                serverInfo.Name = providerData.Name;
                serverInfo.ProviderId = providerData.Id;
                // ConnectionInfo takes host, password, port and user in that order, all taken from
                // the first endpoint.
                serverInfo.ControlConnectionInfo = new ConnectionInfo(endPointData.Host, endPointData.Pw, endPointData.Port, endPointData.User);
                // Fills further fields from the provider's property list by ref.
                // GetServerInfoFirst reads LocationName after this call, so there it must come
                // before the location lookup.
                StorePropertyListToServerInfo(providerData.PropertyList, ref serverInfo);
                // The model is first derived from the provider type name only. A PWS4400 result is
                // refined further down by password.
                serverInfo.ServerModel = ServerModelForJsonStringConverer.ConvertStringToServerModel(providerData.ProviderTypeName);
                if (locationData != null)
                {
                    serverInfo.LocationId = locationData.Id;
                    if (locationData.PerspectiveList.Count > 0)
                    {
                        string[] basePath = locationData.PerspectiveList[0].BasePath.Split('/', ':');
                        // The port is always 21 here, whatever port the base path contains.
                        serverInfo.TransferConnectionInfo = new ConnectionInfo(
                            basePath[3],
                            locationData.PerspectiveList[0].Pw,
                            21,
                            locationData.PerspectiveList[0].User);
                    }
                }
                // With no session, SessionId and SessionCount keep their defaults.
                if (sessionData != null)
                {
                    serverInfo.SessionId = sessionData.Id;
                    if (sessionData.ValueList.Count > 0)
                    {
                        int iv = 0;
                        // Only the first session value is read. If it does not parse as an
                        // integer, SessionCount is left unchanged and no error is raised.
                        if (Int32.TryParse(sessionData.ValueList[0].Value, out iv))
                        {
                            serverInfo.SessionCount = iv;
                        }
                    }
                }

                // Both defines are created each time so their Pw values can be compared against
                // the transfer password below.
                PWS4500ServerDefine ServerDefine_PWS4500 = new PWS4500ServerDefine();
                BPU4800ServerDefine BPU4800ServerDefine = new BPU4800ServerDefine();

                //PWS_4400として返ってきたサーバーが PWS_4500、BPU_4800、PWS_4400 のいずれかをパスワードで判定する
                if (serverInfo.ServerModel == ServerModel.PWS4400)
                {
                    // PWS4500 is tested before BPU4800, so if both defines had the same password
                    // the server would be taken as PWS4500. Here TransferConnectionInfo is null
                    // when the location had no perspective, and reading Pw then throws into the
                    // catch.
                    if (serverInfo.TransferConnectionInfo.Pw.Equals(ServerDefine_PWS4500.Pw))
                    {
                        serverInfo.ServerDefine = ServerDefine_PWS4500;
                        serverInfo.ServerModel = ServerModel.PWS4500;
                    }
                    else if (serverInfo.TransferConnectionInfo.Pw.Equals(BPU4800ServerDefine.Pw))
                    {
                        serverInfo.ServerDefine = BPU4800ServerDefine;
                        serverInfo.ServerModel = ServerModel.BPU4800;
                    }
                    else
                    {
                        serverInfo.ServerDefine = new PWS4400ServerDefine();
                        serverInfo.ServerModel = ServerModel.PWS4400;
                    }
                }
                else if (serverInfo.ServerModel == ServerModel.HDCU5000)
                {
                    // HDCU models get a define built from the control connection's user and
                    // password. Models not named in this chain keep no ServerDefine.
                    var credential = new NetworkCredential(
                        serverInfo.ControlConnectionInfo.User,
                        serverInfo.ControlConnectionInfo.Pw);
                    serverInfo.ServerDefine = new HDCU5000ServerDefine(credential);
                }
                else if (serverInfo.ServerModel == ServerModel.HDCU5500)
                {
                    var credential = new NetworkCredential(
                        serverInfo.ControlConnectionInfo.User,
                        serverInfo.ControlConnectionInfo.Pw);
                    serverInfo.ServerDefine = new HDCU5500ServerDefine(credential);
                }
                else if (serverInfo.ServerModel == ServerModel.HDCU3500)
                {
                    var credential = new NetworkCredential(
                        serverInfo.ControlConnectionInfo.User,
                        serverInfo.ControlConnectionInfo.Pw);
                    serverInfo.ServerDefine = new HDCU3500ServerDefine(credential);
                }

                // serverId を取り出して保持する
                switch (serverInfo.ServerModel)
                {
                    case ServerModel.PWS4500:
                        serverInfo.ServerId = getInfo.ServerId;
                        serverData = serverInfo;
                        break;
                    case ServerModel.PWS4400:
                        serverInfo.ServerId = getInfo.ServerId;
                        serverData = serverInfo;
                        break;
                    case ServerModel.BPU4800:
                        serverInfo.ServerId = getInfo.ServerId;
                        serverData = serverInfo;
                        break;
                    case ServerModel.HDCU5000:
                        serverInfo.ServerId = getInfo.ServerId;
                        serverData = serverInfo;
                        break;
                    case ServerModel.HDCU5500:
                        serverInfo.ServerId = getInfo.ServerId;
                        serverData = serverInfo;
                        break;
                    default:
                        serverInfo.ServerId = getInfo.ServerId;
                        serverData = serverInfo;
                        break;
                }
                // Initialization happens only after the whole entry is built. When the holder was
                // already initialized, gatewayList stays empty and is not used.
                if (!GatewayHolder.IsInitialized())
                {
                    GatewayHolder.Initialize(gatewayList);
                }
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
            return serverData;
        }

        /// <summary>
        /// Builds the starting list of servers from all providers. The local serverInfoList hides
        /// the field of the same name, so this method neither reads nor changes the shared cache
        /// and takes no lock. If an exception is raised partway, the servers added before it are
        /// still returned.
        /// </summary>
        private async Task<List<ServerInfo>> GetServerInfoFirst()
        {
            List<ServerInfo> serverInfoList = new List<ServerInfo>();
            try
            {
                // Gateways are gathered here across the whole loop and handed to GatewayHolder
                // once at the end.
                List<GatewayInfo> gatewayList = new List<GatewayInfo>();
                var locationListData = await mwaRestClient.GetLocationList();
                var providerListData = await mwaRestClient.GetProviderList();
                var sessionListData = await mwaRestClient.GetSessionList();

                // The counter rises only when a server is actually added, so ids have no gaps. For
                // providers [gateway, A with no location, B, C], B gets 0 and C gets 1.
                int servrId = 0;
                // The results are copied into lists so List.Find can be used for the per-provider
                // lookups.
                var locationList = locationListData.ToList();
                var sessionList = sessionListData.ToList();

                foreach (ProviderInfo pinfo in providerListData)
                {
                    var endPointData = pinfo.EndpointList.FirstOrDefault();
                    // Gateway providers are never turned into servers. They are collected only
                    // while the holder is not initialized, then skipped with continue.
                    if (Utils.ToStringEx(ProviderType.PWS_4400Gateway).Equals(pinfo.ProviderTypeName) ||
                        Utils.ToStringEx(ProviderType.URMGateway).Equals(pinfo.ProviderTypeName))
                    {
                        if (!GatewayHolder.IsInitialized())
                        {
                            var gateway = new GatewayInfo(pinfo.Name, pinfo.ProviderTypeName, endPointData.Host, endPointData.Port);
                            gatewayList.Add(gateway);
                        }
                        continue;
                    }
                    var serverInfo = new ServerInfo();
                    serverInfo.Name = pinfo.Name;
                    serverInfo.ProviderId = pinfo.Id;
                    serverInfo.ControlConnectionInfo = new ConnectionInfo(endPointData.Host, endPointData.Pw, endPointData.Port, endPointData.User);
                    StorePropertyListToServerInfo(pinfo.PropertyList, ref serverInfo);
                    serverInfo.ServerModel = ServerModelForJsonStringConverer.ConvertStringToServerModel(pinfo.ProviderTypeName);

                    // The location is matched by name against the LocationName set from the
                    // property list, and the first match wins. With no match,
                    // TransferConnectionInfo stays null and the provider is skipped below.
                    LocationInfo locationData = locationList.Find(x => x.Name == serverInfo.LocationName);
                    if (locationData != null)
                    {
                        serverInfo.LocationId = locationData.Id;
                        if (locationData.PerspectiveList.Count > 0)
                        {
                            string[] basePath = locationData.PerspectiveList[0].BasePath.Split('/', ':');
                            serverInfo.TransferConnectionInfo = new ConnectionInfo(
                                basePath[3],
                                locationData.PerspectiveList[0].Pw,
                                21,
                                locationData.PerspectiveList[0].User);
                        }
                    }

                    // 転送先の取れないサーバーは読み込まない (後続のサーバーは読み込む)
                    if (serverInfo.TransferConnectionInfo == null)
                    {
                        // Skipping with continue lets the following providers still load, and no
                        // id is used up by the skipped one.
                        Logger.WriteWarn("No location for the server, skipped. ServerName: {0}", serverInfo.Name);
                        continue;
                    }

                    // The session is found by comparing its Holder with the server's LocationName,
                    // not by id, and the first match is used.
                    SessionInfo sessionData = sessionList.Find(x => x.Holder == serverInfo.LocationName);
                    if (sessionData != null)
                    {
                        serverInfo.SessionId = sessionData.Id;
                        if (sessionData.ValueList.Count > 0)
                        {
                            int iv = 0;
                            if (Int32.TryParse(sessionData.ValueList[0].Value, out iv))
                            {
                                serverInfo.SessionCount = iv;
                            }
                        }
                    }

                    PWS4500ServerDefine ServerDefine_PWS4500 = new PWS4500ServerDefine();
                    BPU4800ServerDefine BPU4800ServerDefine = new BPU4800ServerDefine();

                    //PWS_4400として返ってきたサーバーが PWS_4500、BPU_4800、PWS_4400 のいずれかをパスワードで判定する
                    if (serverInfo.ServerModel == ServerModel.PWS4400)
                    {
                        // TransferConnectionInfo is always set here, because providers without it
                        // were skipped above.
                        if (serverInfo.TransferConnectionInfo.Pw.Equals(ServerDefine_PWS4500.Pw))
                        {
                            serverInfo.ServerDefine = ServerDefine_PWS4500;
                            serverInfo.ServerModel = ServerModel.PWS4500;
                        }
                        else if (serverInfo.TransferConnectionInfo.Pw.Equals(BPU4800ServerDefine.Pw))
                        {
                            serverInfo.ServerDefine = BPU4800ServerDefine;
                            serverInfo.ServerModel = ServerModel.BPU4800;
                        }
                        else
                        {
                            serverInfo.ServerDefine = new PWS4400ServerDefine();
                            serverInfo.ServerModel = ServerModel.PWS4400;
                        }
                    }
                    else if (serverInfo.ServerModel == ServerModel.HDCU5000)
                    {
                        var credential = new NetworkCredential(
                            serverInfo.ControlConnectionInfo.User,
                            serverInfo.ControlConnectionInfo.Pw);
                        serverInfo.ServerDefine = new HDCU5000ServerDefine(credential);
                    }
                    else if (serverInfo.ServerModel == ServerModel.HDCU5500)
                    {
                        var credential = new NetworkCredential(
                            serverInfo.ControlConnectionInfo.User,
                            serverInfo.ControlConnectionInfo.Pw);
                        serverInfo.ServerDefine = new HDCU5500ServerDefine(credential);
                    }
                    else if (serverInfo.ServerModel == ServerModel.HDCU3500)
                    {
                        var credential = new NetworkCredential(
                            serverInfo.ControlConnectionInfo.User,
                            serverInfo.ControlConnectionInfo.Pw);
                        serverInfo.ServerDefine = new HDCU3500ServerDefine(credential);
                    }

                    // serverId を取り出して保持する
                    switch (serverInfo.ServerModel)
                    {
                        case ServerModel.PWS4500:
                            serverInfo.ServerId = servrId++;
                            serverInfoList.Add(serverInfo);
                            break;
                        case ServerModel.PWS4400:
                            serverInfo.ServerId = servrId++;
                            serverInfoList.Add(serverInfo);
                            break;
                        case ServerModel.BPU4800:
                            serverInfo.ServerId = servrId++;
                            serverInfoList.Add(serverInfo);
                            break;
                        case ServerModel.HDCU5000:
                            serverInfo.ServerId = servrId++;
                            serverInfoList.Add(serverInfo);
                            break;
                        case ServerModel.HDCU5500:
                            serverInfo.ServerId = servrId++;
                            serverInfoList.Add(serverInfo);
                            break;
                        default:
                            serverInfo.ServerId = servrId++;
                            serverInfoList.Add(serverInfo);
                            break;
                    }
                }

                // Called once after the loop. With no gateway providers the holder is initialized
                // with an empty list. When it was already initialized, nothing is collected and
                // nothing changes.
                if (!GatewayHolder.IsInitialized())
                {
                    GatewayHolder.Initialize(gatewayList);
                }
            }
            catch (Exception e)
            {
                WriteLogIgnore(e);
            }
            return serverInfoList;
        }

        /// <summary>
        /// Sends an HTTP GET to the given address with a one-second timeout and returns the page's
        /// title text. It returns an empty string when nothing matches or a WebException occurs,
        /// and other exception types reach the caller.
        /// </summary>
        private string GetServerName(string address)
        {
            string retstr = string.Empty;
            var request = (HttpWebRequest)HttpWebRequest.Create("http://" + address);
            // A WebProxy created without an address sends the request directly instead of through
            // any system proxy.
            request.Proxy = new WebProxy();
            request.Timeout = 1000;

            try
            {
                // The using statement has no braces and covers only the following if, which
                // disposes the response after the body has been read. Error statuses normally
                // surface as a WebException from GetResponse and are caught below.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    StreamReader sr = new StreamReader(response.GetResponseStream());
                    string text = sr.ReadToEnd();
                    sr.Close();
                    response.Close();

                    // Group 1 captures the tag name and \1 requires the same name in the closing
                    // tag. Since '.' does not match a newline, a title split across lines is not
                    // found.
                    Regex isTitle = new Regex("<(title)\\b[^>]*>(.*?)</\\1>", RegexOptions.IgnoreCase);

                    var matches = isTitle.Matches(text);
                    // Every match is checked and each overwrites retstr, so with several title
                    // elements the last one is returned. For "<TITLE>Server A</TITLE>" the result
                    // is "Server A".
                    foreach (Match match in matches)
                    {
                        if (string.Equals(match.Groups[1].Value, "title", StringComparison.OrdinalIgnoreCase))
                        {
                            retstr = match.Groups[2].Value;
                        }
                    }
                }
            }
            catch (WebException wex)
            {
                Logger.WriteWarn(wex.ToString());
            }
            return retstr;
        }

        /// <summary>
        /// Each raiser copies the event field to a local first, so a handler removed on another
        /// thread between the null check and the call cannot cause a null invocation. Handlers run
        /// on the calling thread, and an exception from one reaches the caller.
        /// </summary>
        private void OnInitlizeCompleted(List<ServerInfo> serverInfoList)
        {
            EventHandler<ServerInfoListEventArgs> handler = InitlizeCompleted;
            if (handler != null)
            {
                handler(this, new ServerInfoListEventArgs(serverInfoList));
            }
        }

        /// <summary>
        /// Raises ConnectCompleted and then starts retrieving transfer jobs for the connected
        /// server.
        /// </summary>
        private void OnConnectCompleted(ServerInfoEventArgs args)
        {
            EventHandler<ServerInfoEventArgs> handler = ConnectCompleted;
            if (handler != null)
            {
                handler(this, args);
            }
            // This runs after the handlers and even when nobody is subscribed, fetching jobs in
            // the Queued, Ready, InProgress and Cancelling states for this server id.
            RetryGetTransferJob(args.ServerId, TransferStatus.Queued, TransferStatus.Ready, TransferStatus.InProgress, TransferStatus.Cancelling);
        }

        /// <summary>
        /// Unlike connect, disconnect triggers no follow-up job retrieval.
        /// </summary>
        private void OnDisconnectCompleted(ServerInfoEventArgs args)
        {
            EventHandler<ServerInfoEventArgs> handler = DisconnectCompleted;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void OnRefreshCompleted(ServerInfoEventArgs args)
        {
            EventHandler<ServerInfoEventArgs> handler = RefreshCompleted;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void OnFilePathChanged(FilePathChangedEventArgs args)
        {
            EventHandler<FilePathChangedEventArgs> handler = FilePathChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void OnVideoChanged(VideoChangedEventArgs args)
        {
            EventHandler<VideoChangedEventArgs> handler = VideoChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// StartRecordingCompleted has its own argument type, while the stop, open, close and
        /// playback completions all share PortInfoEventArgs.
        /// </summary>
        private void OnStartRecordingCompleted(StartRecordingCompletedEventArgs args)
        {
            EventHandler<StartRecordingCompletedEventArgs> handler = StartRecordingCompleted;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void OnStopRecordingCompleted(PortInfoEventArgs args)
        {
            EventHandler<PortInfoEventArgs> handler = StopRecordingCompleted;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void OnHasProxyChanged(HasProxyChangedEventArgs args)
        {
            EventHandler<HasProxyChangedEventArgs> handler = HasProxyChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void OnGangListChanged(GangListChangedEventArgs args)
        {
            EventHandler<GangListChangedEventArgs> handler = GangListChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void OnAudioLevelChanged(AudioLevelChangedEventArgs args)
        {
            EventHandler<AudioLevelChangedEventArgs> handler = AudioLevelChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// Adapts a server's OpenClipCompleted notification: the original sender is dropped and the
        /// manager raises the event as itself.
        /// </summary>
        private void OnIngestServerOpenClipCompleted(object sender, PortInfoEventArgs e)
        {
            OnOpenClipCompleted(e);
        }

        /// <summary>
        /// Adapts a server's CloseClipCompleted notification in the same way, with this as sender.
        /// </summary>
        private void OnIngestServerCloseClipCompleted(object sender, PortInfoEventArgs e)
        {
            OnCloseClipCompleted(e);
        }

        /// <summary>
        /// Adapts a server's rename notification. The StorageInfoEventArgs is passed on unchanged.
        /// </summary>
        private void OnIngestServerRenameCompleted(object sender, StorageInfoEventArgs e)
        {
            OnRenameCompleted(e);
        }

        private void OnOpenClipCompleted(PortInfoEventArgs args)
        {
            EventHandler<PortInfoEventArgs> handler = OpenClipCompleted;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void OnCloseClipCompleted(PortInfoEventArgs args)
        {
            EventHandler<PortInfoEventArgs> handler = CloseClipCompleted;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void OnStartPlaybackCompleted(PortInfoEventArgs args)
        {
            EventHandler<PortInfoEventArgs> handler = StartPlaybackCompleted;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void OnStopPlaybackCompleted(PortInfoEventArgs args)
        {
            EventHandler<PortInfoEventArgs> handler = StopPlaybackCompleted;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void OnStatusChanged(StatusChangedEventArgs args)
        {
            EventHandler<StatusChangedEventArgs> handler = StatusChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void OnSpeedChanged(SpeedChangedEventArgs args)
        {
            EventHandler<SpeedChangedEventArgs> handler = SpeedChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// CurrentTimecodeChanged and FileTimecodeChanged share TimecodeChangedEventArgs, so a
        /// handler tells them apart only by which event it is attached to.
        /// </summary>
        private void OnCurrentTimecodeChanged(TimecodeChangedEventArgs args)
        {
            EventHandler<TimecodeChangedEventArgs> handler = CurrentTimecodeChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void OnFileTimecodeChanged(TimecodeChangedEventArgs args)
        {
            EventHandler<TimecodeChangedEventArgs> handler = FileTimecodeChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void OnCurrentFrameChanged(CurrentFrameChangedEventArgs args)
        {
            EventHandler<CurrentFrameChangedEventArgs> handler = CurrentFrameChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void OnFrameCountChanged(FrameCountChangedEventArgs args)
        {
            EventHandler<FrameCountChangedEventArgs> handler = FrameCountChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void OnLoopChanged(LoopChangedEventArgs args)
        {
            EventHandler<LoopChangedEventArgs> handler = LoopChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void OnClipInfoChanged(ClipInfoChangedEventArgs args)
        {
            EventHandler<ClipInfoChangedEventArgs> handler = ClipInfoChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void OnGetClipListCompleted(GetClipListCompletedEventArgs args)
        {
            EventHandler<GetClipListCompletedEventArgs> handler = GetClipListCompleted;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void OnGetClipInfoCompleted(GetClipInfoCompletedEventArgs args)
        {
            EventHandler<GetClipInfoCompletedEventArgs> handler = GetClipInfoCompleted;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// Delete and rename completions share StorageInfoEventArgs and pass the caller's object
        /// through as is.
        /// </summary>
        private void OnDeleteCompleted(StorageInfoEventArgs args)
        {
            EventHandler<StorageInfoEventArgs> handler = DeleteCompleted;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void OnRenameCompleted(StorageInfoEventArgs args)
        {
            EventHandler<StorageInfoEventArgs> handler = RenameCompleted;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void OnCapacityChanged(CapacityChangedEventArgs args)
        {
            EventHandler<CapacityChangedEventArgs> handler = CapacityChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void OnAvailableSizeChanged(AvailableSizeChangedEventArgs args)
        {
            EventHandler<AvailableSizeChangedEventArgs> handler = AvailableSizeChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void OnGetStoragePropertyCompleted(GetStoragePropertyCompletedEventArgs args)
        {
            EventHandler<GetStoragePropertyCompletedEventArgs> handler = GetStoragePropertyCompleted;
            if (handler != null)
            {
                handler(this, args);
            }
        }


        /// <summary>
        /// Builds one status group with an Equal condition on status_name for every TransferStatus
        /// member except None, in enum order. A member in the requested set carries its
        /// Utils.ToString name, and any other member carries string.Empty. For example, with Queued
        /// requested, only Queued's entry has text. Repeated values in status change nothing
        /// because only Contains is used.
        /// </summary>
        List<CompareJoinDataCollection> ToFilterData(params TransferStatus[] status)
        {
            CompareJoinDataCollection dataCol = new CompareJoinDataCollection();
            foreach (TransferStatus state in Enum.GetValues(typeof(TransferStatus)))
            {

                string stateString = string.Empty;
                // None is never added to the group, whether it was requested or not.
                if (state != TransferStatus.None)
                {
                    if (status.Contains(state))
                    {
                        stateString = Utils.ToString(state);
                    }


                    dataCol.Add(new CompareData("status_name", stateString, CompareOperator.Equal));
                }
            }
            var data = new List<CompareJoinDataCollection>();

            // 条件が指定されたとき
            if (dataCol.Count > 0)
            {
                data.Add(dataCol);
            }
            return data;
        }

        /// <summary>
        /// The arguments object wrapping the list and server id is created only when at least one
        /// handler is attached.
        /// </summary>
        private void OnTransferStatusListChanged(List<TransferStatusChangedEventArgs> list, int serverId)
        {
            EventHandler<TransferStatusListChangedEventArgs> handler = TransferStatusListChanged;
            if (handler != null)
            {
                TransferStatusListChangedEventArgs args = new TransferStatusListChangedEventArgs(list, serverId);
                handler(this, args);
            }
        }


        /// <summary>
        /// Signals that all transfer status lists changed, using a fresh EventArgs that carries no
        /// data.
        /// </summary>
        private void OnAllTransferStatusListChanged()
        {
            EventHandler<EventArgs> handler = AllTransferStatusListChanged;
            if (handler != null)
            {
                EventArgs args = new EventArgs();
                handler(this, args);
            }
        }
        /// <summary>
        /// Forwards the remaining-time result to subscribers unchanged, with the manager as sender.
        /// </summary>
        private void OnGetRemainingTimeCompleted(GetRemainingTimeCompletedEventArgs args)
        {
            EventHandler<GetRemainingTimeCompletedEventArgs> handler = GetRemainingTimeCompleted;
            if (handler != null)
            {
                handler(this, args);
            }
        }
        /// <summary>
        /// Forwards the external clip list result to subscribers unchanged.
        /// </summary>
        private void OnGetExternalClipListCompleted(GetExternalClipListCompletedEventArgs args)
        {
            EventHandler<GetExternalClipListCompletedEventArgs> handler = GetExternalClipListCompleted;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// Forwards the NAS destination path configuration result unchanged.
        /// </summary>
        private void OnGetNasTransferDestPathConfigCompleted(GetNasTransferDestPathConfigCompletedEventArgs args)
        {
            EventHandler<GetNasTransferDestPathConfigCompletedEventArgs> handler = GetNasTransferDestPathConfigCompleted;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// Forwards the warning result unchanged to GetWarningCompleted subscribers.
        /// </summary>
        private void OnGetWarningCompleted(GetWarningCompletedEventArgs args)
        {
            EventHandler<GetWarningCompletedEventArgs> handler = GetWarningCompleted;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// Mount, unmount, format and new-folder completions each have their own argument type and
        /// are forwarded unchanged, like the other raisers.
        /// </summary>
        private void OnMountCompleted(MountCompletedEventArgs args)
        {
            EventHandler<MountCompletedEventArgs> handler = MountCompleted;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void OnUnMountCompleted(UnMountCompletedEventArgs args)
        {
            EventHandler<UnMountCompletedEventArgs> handler = UnMountCompleted;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void OnFormatCompleted(FormatCompletedEventArgs args)
        {
            EventHandler<FormatCompletedEventArgs> handler = FormatCompleted;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// Last of the raisers. It passes the NewFolderCompletedEventArgs through with the manager
        /// as sender.
        /// </summary>
        private void OnNewFolderCompleted(NewFolderCompletedEventArgs args)
        {
            EventHandler<NewFolderCompletedEventArgs> handler = NewFolderCompleted;
            if (handler != null)
            {
                handler(this, args);
            }
        }
    }
}
