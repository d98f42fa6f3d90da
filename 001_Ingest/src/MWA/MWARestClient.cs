/*
 * Wraps a REST service: transfer-job calls use URLs and bodies that TransferJobManager builds, and
 * provider, location and session calls use URLs built here from the base URI, a resource segment
 * and an optional id. Every public call goes through SendAsync or Send. These turn exceptions into
 * null and wrap the status code and body text in a ResponseResult, which GetId, IsSuccess,
 * ToJobList, GetItem and GetList reduce to an id, a flag, parsed data or null. The private
 * converters turn a ServerInfo into ProviderInfo, LocationInfo or SessionInfo for JSON. One
 * HttpClient is shared by all instances, while each instance reads its base URI once at
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Ingest.Data;
using Ingest.Device;
using Ingest.MWA.Data;
using Utility;
using KeyValuePair = Ingest.MWA.Data.KeyValuePair;

namespace Ingest.MWA
{
    /// <summary>
    /// MWA の REST API を呼び出すクラス
    /// (転送ジョブ、プロバイダー、ロケーション、セッション)
    /// </summary>
    internal class MWARestClient
    {
        //-----------------------------------------------------------
        // 定数
        //-----------------------------------------------------------
        /// <summary>ベースURIを持つ appSettings のキー</summary>
        public static readonly string BaseUriSettingKey = "MwaBaseUri";

        /// <summary>ベースURIを持つ環境変数 (appSettings より優先)</summary>
        public static readonly string BaseUriEnvironmentVariable = "MWA_BASE_URI";

        /// <summary>
        /// Resource segments appended to baseUri. Because the constructor guarantees a trailing
        /// slash, a base ending in "api/" yields "api/providers", and "api/providers/{id}" for
        /// per-item calls.
        /// </summary>
        public static readonly string ProviderApi = "providers";
        public static readonly string LocationApi = "locations";
        public static readonly string SessionApi = "sessions";

        /// <summary>
        /// Static so every instance reuses one client and its connections. UseProxy = false sends
        /// requests directly, ignoring any system proxy settings.
        /// </summary>
        private static readonly HttpClient httpClient = new HttpClient(new HttpClientHandler { UseProxy = false });

        /// <summary>
        /// ベースURI
        /// </summary>
        private readonly string baseUri;

        /// <summary>
        /// 転送Job の URL と Body を作成する
        /// </summary>
        private readonly TransferJobManager jobManager;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MWARestClient()
        {
            // The environment variable wins. appSettings is read only when the variable is null or
            // empty.
            var uri = Environment.GetEnvironmentVariable(BaseUriEnvironmentVariable);
            if (string.IsNullOrEmpty(uri))
            {
                uri = ConfigurationManager.AppSettings[BaseUriSettingKey];
            }
            // With neither source set, the failure is only logged and construction still succeeds.
            // baseUri becomes empty, so later URLs are just the relative segments.
            if (string.IsNullOrEmpty(uri))
            {
                Logger.WriteMwa("MWA base uri is not set ({0} / {1}).", BaseUriEnvironmentVariable, BaseUriSettingKey);
                uri = string.Empty;
            }
            else if (!uri.EndsWith("/"))
            {
                // Normalising the slash lets every URL below be built by plain concatenation
                // without checking for a separator.
                uri += "/";
            }
            this.baseUri = uri;
            // The job manager receives the same normalised base, so job URLs and resource URLs
            // share one root.
            this.jobManager = new TransferJobManager(uri);
        }

        #region 転送Job

        /// <summary>
        /// A null partialTCString is replaced by an empty string before the body is built. The
        /// result is the new job id, or null if the request failed or the response held no id.
        /// </summary>
        public async Task<string> RegisterTransferJobAsync(long waitTime, long byteBufferSize, string location, string file, string dstPath,
            string serverId, bool partial, int startFrame, int frameCount, string partialTCString, string dstBackupPath, string serverModel)
        {
            var body = jobManager.CreateInputBody(waitTime, byteBufferSize, location, file, serverModel, serverId,
                partial, startFrame, frameCount, partialTCString ?? string.Empty, dstPath, dstBackupPath);
            return GetId(await SendAsync(HttpMethod.Post, jobManager.GetRegisterAPI(), body));
        }

        /// <summary>
        /// The counterpart of RegisterTransferJobAsync for retrieval jobs: it builds a different
        /// body and register URL but reduces the response with the same GetId.
        /// </summary>
        public async Task<string> RegisterRetrieveJobAsync(long waitTime, long byteBufferSize, string location, string file, string srcPath, string tmpPath)
        {
            var body = jobManager.CreateRetrieveInputBody(waitTime, byteBufferSize, location, file, srcPath, tmpPath);
            return GetId(await SendAsync(HttpMethod.Post, jobManager.GetRegisterRetrieveAPI(), body));
        }

        /// <summary>
        /// The only caller of the blocking Send path, so the calling thread waits for the whole
        /// HTTP round trip. It returns null on any failure.
        /// </summary>
        public TrasnferJobList GetStatusList(List<CompareJoinDataCollection> compareDataList)
        {
            return ToJobList(Send(HttpMethod.Get, jobManager.GetGetJobListAPI(compareDataList), null));
        }

        /// <summary>
        /// offset and limit default to -1 and are passed unchanged to the sorted-list URL builder.
        /// A null first argument is passed there as well.
        /// </summary>
        public async Task<TrasnferJobList> GetStatusListAsync(List<CompareJoinDataCollection> compareDataList, int offset = -1, int limit = -1)
        {
            return ToJobList(await SendAsync(HttpMethod.Get, jobManager.GetGetSortedJobListAPI(null, compareDataList, offset, limit), null));
        }

        /// <summary>
        /// 停止を要求し、完了は待たない
        /// </summary>
        public void CancelTransferJob(string id)
        {
            // The returned task is discarded, so the caller never sees the result. Failures are
            // only visible through the logging in SendAsync and Complete.
            _ = CancelTransferJobAsync(id);
        }

        /// <summary>
        /// Sends a PUT with no body. It returns true only for a success status code; a thrown
        /// exception also gives false.
        /// </summary>
        public async Task<bool> CancelTransferJobAsync(string id)
        {
            return IsSuccess(await SendAsync(HttpMethod.Put, jobManager.GetCancelAPI(id), null));
        }

        /// <summary>
        /// This overload uses a different cancel URL and sends a body built from destFilePath,
        /// unlike the body-less overload above.
        /// </summary>
        public async Task<bool> CancelTransferJobAsync(string id, string destFilePath)
        {
            return IsSuccess(await SendAsync(HttpMethod.Put, jobManager.GetCancelStreamAPI(id), jobManager.CreateCancelBody(destFilePath)));
        }

        /// <summary>
        /// 条件に合う Job を削除する (MWA に届いたかどうかを返す)
        /// </summary>
        public async Task<bool> DeleteTransferJobAsync(List<CompareJoinDataCollection> compareDataList)
        {
            // A query string is appended only when the filter text is non-empty. With an empty
            // filter the DELETE goes to the bare delete-all URL with no conditions.
            var filter = Utils.ToFilterString(compareDataList);
            var url = jobManager.GetAllDeleteAPI() + (filter.Length > 0 ? "?" + filter : string.Empty);
            return IsSuccess(await SendAsync(HttpMethod.Delete, url, null));
        }

        /// <summary>
        /// Job の状態を更新する (空の値は送らない)。status が ERROR ならエラー更新を要求する
        /// </summary>
        public async Task<bool> UpdateTransferJobDataAsync(string id, string status, string progress, string writtenBytes, string totalBytes,
            string retried, string startTime, string endTime, string errorCode, string errorMessage, string fileName, string logicalPath,
            string updateTime, string physicalPath = "")
        {
            // Pairs are listed in a fixed order, which is the order they are serialized in after
            // filtering.
            var values = new[]
            {
                new KeyValuePair("status", status),
                new KeyValuePair("progress", progress),
                new KeyValuePair("writtenBytes", writtenBytes),
                new KeyValuePair("totalBytes", totalBytes),
                new KeyValuePair("retried", retried),
                new KeyValuePair("startTime", startTime),
                new KeyValuePair("endTime", endTime),
                new KeyValuePair("errorCode", errorCode),
                new KeyValuePair("errorMessage", errorMessage),
                new KeyValuePair("fileName", fileName),
                new KeyValuePair("logicalPath", logicalPath),
                new KeyValuePair("updateTime", updateTime),
                new KeyValuePair("physicalPath", physicalPath),
            };
            // Only pairs with non-null, non-empty values are serialized, so passing "" leaves a
            // field out of the request. The Replace turns any escaped "\/" in the JSON text back
            // into "/", so paths such as logicalPath are sent as plain slashes.
            var body = Utils.ToJsonString(values.Where(x => !string.IsNullOrEmpty(x.Value)).ToArray()).Replace("\\/", "/");
            // The status string is compared with the string form of TransferStatus.Error. Only an
            // exact match routes to the error-update URL; every other status, including null, uses
            // the normal update URL.
            var url = status == Utils.ToString(TransferStatus.Error) ? jobManager.GetErrorUpdateAPI(id) : jobManager.GetUpdateAPI(id);
            return IsSuccess(await SendAsync(HttpMethod.Put, url, body));
        }

        /// <summary>
        /// This uses the same update URL as UpdateTransferJobDataAsync but a dedicated body that
        /// carries only the byte count.
        /// </summary>
        public async Task<bool> UpdateTransferJobTotalBytesAsync(string id, long totalBytes)
        {
            return IsSuccess(await SendAsync(HttpMethod.Put, jobManager.GetUpdateAPI(id), jobManager.CreateUpdateToTalBytesBody(totalBytes)));
        }

        /// <summary>
        /// Also shares the normal update URL, with a body built from the destination path and the
        /// retried flag.
        /// </summary>
        public async Task<bool> UpdateRetriedTransferJobAsync(string id, string destPath, bool retried)
        {
            return IsSuccess(await SendAsync(HttpMethod.Put, jobManager.GetUpdateAPI(id), jobManager.CreateUpdateToRetried(destPath, retried)));
        }

        #endregion

        #region プロバイダー・ロケーション・セッション

        /// <summary>
        /// プロバイダーを登録し、その ID を返す (失敗なら null)
        /// </summary>
        public async Task<string> RegisterProvider(ServerInfo serverInfo)
        {
            // This writes back into the caller's ServerInfo. The derived LocationName stays set
            // afterwards and is what ToLocationInfo and ToSessionInfo later read.
            if (string.IsNullOrEmpty(serverInfo.LocationName))
            {
                // ロケーション名は転送先ホストから作る (IngestManager の移行処理と同じ)
                serverInfo.LocationName = Utils.ToLocationName(serverInfo.TransferConnectionInfo.Host);
            }
            // POSTs to the collection URL without an id. The provider id is taken from the
            // response, not from serverInfo.ProviderId.
            return GetId(await SendAsync(HttpMethod.Post, baseUri + ProviderApi, Utils.ToJsonString(ToProviderInfo(serverInfo))));
        }

        public async Task<string> RegisterLocation(ServerInfo serverInfo)
        {
            return GetId(await SendAsync(HttpMethod.Post, baseUri + LocationApi, Utils.ToJsonString(ToLocationInfo(serverInfo))));
        }

        public async Task<string> RegisterSession(ServerInfo serverInfo)
        {
            return GetId(await SendAsync(HttpMethod.Post, baseUri + SessionApi, Utils.ToJsonString(ToSessionInfo(serverInfo))));
        }

        public async Task<string> UpdateIngestDeviceProvider(ServerInfo serverInfo)
        {
            // PUTs to the item URL for ProviderId. If ProviderId is null or empty, the URL ends in
            // a bare slash.
            var url = string.Format("{0}{1}/{2}", baseUri, ProviderApi, serverInfo.ProviderId);
            return GetId(await SendAsync(HttpMethod.Put, url, Utils.ToJsonString(ToProviderInfo(serverInfo))));
        }

        /// <summary>
        /// 複数のプロバイダーを更新し、その ID を返す (一つでも失敗なら null)
        /// </summary>
        public async Task<List<string>> UpdateIngestDeviceProviders(List<ServerInfo> serverInfoList)
        {
            var ids = new List<string>();
            // Updates run one at a time, in list order. An empty list returns an empty list, not
            // null.
            foreach (var serverInfo in serverInfoList)
            {
                var id = await UpdateIngestDeviceProvider(serverInfo);
                // The first failure ends the loop and discards the ids collected so far. Providers
                // updated before it stay updated, and later ones are not attempted.
                if (id == null)
                {
                    return null;
                }
                ids.Add(id);
            }
            return ids;
        }

        public async Task<string> UpdateLocation(ServerInfo serverInfo)
        {
            var url = string.Format("{0}{1}/{2}", baseUri, LocationApi, serverInfo.LocationId);
            return GetId(await SendAsync(HttpMethod.Put, url, Utils.ToJsonString(ToLocationInfo(serverInfo))));
        }

        public async Task<string> UpdateSession(ServerInfo serverInfo)
        {
            var url = string.Format("{0}{1}/{2}", baseUri, SessionApi, serverInfo.SessionId);
            return GetId(await SendAsync(HttpMethod.Put, url, Utils.ToJsonString(ToSessionInfo(serverInfo))));
        }

        public async Task<bool> DeleteProvider(string id)
        {
            return IsSuccess(await SendAsync(HttpMethod.Delete, string.Format("{0}{1}/{2}", baseUri, ProviderApi, id), null));
        }

        public async Task<bool> DeleteLocation(string id)
        {
            return IsSuccess(await SendAsync(HttpMethod.Delete, string.Format("{0}{1}/{2}", baseUri, LocationApi, id), null));
        }

        public async Task<bool> DeleteSession(string id)
        {
            return IsSuccess(await SendAsync(HttpMethod.Delete, string.Format("{0}{1}/{2}", baseUri, SessionApi, id), null));
        }

        public async Task<ProviderInfo> GetProviderInfo(string id)
        {
            return await GetItem<ProviderInfo>(ProviderApi, id);
        }

        public async Task<LocationInfo> GetLocationInfo(string id)
        {
            return await GetItem<LocationInfo>(LocationApi, id);
        }

        public async Task<SessionInfo> GetSessionInfo(string id)
        {
            return await GetItem<SessionInfo>(SessionApi, id);
        }

        public async Task<IEnumerable<ProviderInfo>> GetProviderList()
        {
            return await GetList<ProviderInfo>(ProviderApi);
        }

        public async Task<IEnumerable<LocationInfo>> GetLocationList()
        {
            return await GetList<LocationInfo>(LocationApi);
        }

        public async Task<IEnumerable<SessionInfo>> GetSessionList()
        {
            return await GetList<SessionInfo>(SessionApi);
        }

        #endregion

        #region 変換

        /// <summary>
        /// サーバー情報をプロバイダー情報に変換する (StorePropertyListToServerInfo の逆)
        /// PWS-4500, BPU4800 は PWS-4400 として登録し、転送パスワードで区別する
        /// </summary>
        private static ProviderInfo ToProviderInfo(ServerInfo serverInfo)
        {
            // Only Urm models register their own model string as the provider type. Every other
            // model gets the PWS_4400 type name.
            var typeName = ServerModelUtil.IsUrm(serverInfo.ServerModel)
                ? ServerModelForJsonStringConverer.ConvertServerModelToString(serverInfo.ServerModel)
                : ProviderType.PWS_4400.ToStringEx();
            var control = serverInfo.ControlConnectionInfo;
            var provider = new ProviderInfo
            {
                Id = serverInfo.ProviderId,
                Name = serverInfo.Name,
                ProviderTypeName = typeName,
                Active = true,
                Exposure = true,
            };
            // Each provider gets exactly one endpoint, of type "control", copied from
            // ControlConnectionInfo.
            provider.EndpointList.Add(new EndpointInfo { EndpointType = "control", Host = control.Host, Port = control.Port, User = control.User, Pw = control.Pw });

            // Values are stored as text: null stays null and anything else goes through ToString.
            // An int port count of 4 becomes "4", and a bool AutoTransfer becomes "True" or
            // "False".
            Action<string, object> add = (name, value) =>
                provider.PropertyList.Add(new PropertyInfo { Name = name, Value = value == null ? null : value.ToString() });
            // The devicetype property always carries the converted model string, even when
            // ProviderTypeName above was collapsed to PWS_4400.
            add(ProviderPropertyKeys.location.ToString(), serverInfo.LocationName);
            add(ProviderPropertyKeys.devicetype.ToString(), ServerModelForJsonStringConverer.ConvertServerModelToString(serverInfo.ServerModel));
            add(ProviderPropertyKeys.namingRuleType.ToString(), serverInfo.NamingRuleType);
            add(ProviderPropertyKeys.inputPortCount.ToString(), serverInfo.InputPortCount);
            add(ProviderPropertyKeys.outputPortCount.ToString(), serverInfo.OutputPortCount);
            add(ProviderPropertyKeys.ccuNo.ToString(), serverInfo.CCUNo);

            // Builds per-port keys from the dictionary key and the enum name. For example, port 2
            // with CamID gives "R2_CamID".
            Func<int, ProviderPortPropertyKeys, string> key = (port, k) => string.Format("R{0}_{1}", port, k);
            foreach (var x in serverInfo.NameRuleInfoDictionary)
            {
                add(key(x.Key, ProviderPortPropertyKeys.CamID), x.Value.CameraId);
                add(key(x.Key, ProviderPortPropertyKeys.ReelNo), x.Value.ReelNo);
                add(key(x.Key, ProviderPortPropertyKeys.CameraPosition), x.Value.CameraPosition);
                add(key(x.Key, ProviderPortPropertyKeys.ShotNo), x.Value.ShotNo);
            }
            // The dictionaries are walked independently, so a port appears only in the groups
            // whose dictionary contains it.
            foreach (var x in serverInfo.TransferInfoDictionary)
            {
                add(key(x.Key, ProviderPortPropertyKeys.Main_Destination), x.Value.MainDestination);
                add(key(x.Key, ProviderPortPropertyKeys.Main_Backup_Destination), x.Value.MainBackupDestination);
                add(key(x.Key, ProviderPortPropertyKeys.Sub_Destinaiton), x.Value.SubDestination);
                add(key(x.Key, ProviderPortPropertyKeys.Sub_Backup_Destinaiton), x.Value.SubBackupDestination);
                add(key(x.Key, ProviderPortPropertyKeys.AutoTransfer), x.Value.AutoTransfer);
            }
            foreach (var x in serverInfo.CustomNameRuleInfoDictionary)
            {
                add(key(x.Key, ProviderPortPropertyKeys.RuleExpression), x.Value.RuleExpression);
            }
            // An empty dictionary adds no properties, and the provider is still returned with only
            // the common properties.
            foreach (var x in serverInfo.PortCommonInfoDictionary)
            {
                add(key(x.Key, ProviderPortPropertyKeys.IsFavorite), x.Value.IsFavorite);
            }
            return provider;
        }

        /// <summary>
        /// ロケーション: 転送先 (FTP) の接続情報。basePath の 4 番目の要素がホストになる
        /// </summary>
        private static LocationInfo ToLocationInfo(ServerInfo serverInfo)
        {
            var transfer = serverInfo.TransferConnectionInfo;
            // Id and Name come straight from serverInfo. An empty LocationName here stays empty
            // unless RegisterProvider filled it earlier.
            var location = new LocationInfo { Id = serverInfo.LocationId, Name = serverInfo.LocationName };
            location.PerspectiveList.Add(new PerspectiveInfo
            {
                BasePath = string.Format("ftp://{0}/", transfer.Host),
                Perspective = "ftp",
                User = transfer.User,
                Pw = transfer.Pw,
            });
            return location;
        }

        /// <summary>
        /// セッション: ロケーションごとの FTP セッション数 (先頭が総数)
        /// </summary>
        private static SessionInfo ToSessionInfo(ServerInfo serverInfo)
        {
            var session = new SessionInfo
            {
                Id = serverInfo.SessionId,
                Type = "ftp",
                Name = serverInfo.LocationName,
                Holder = serverInfo.LocationName,
                HolderType = "location",
            };
            // The three counts are sent as strings under fixed keys, in the order session, retr,
            // stor.
            session.ValueList.Add(new KeyValuePair("session", serverInfo.SessionCount.ToString()));
            session.ValueList.Add(new KeyValuePair("retr", serverInfo.RetrSessionCount.ToString()));
            session.ValueList.Add(new KeyValuePair("stor", serverInfo.StorSessionCount.ToString()));
            return session;
        }

        #endregion

        #region HTTP

        /// <summary>
        /// The class constraint lets a failed request return null instead of a default value.
        /// Parsing happens only for success responses.
        /// </summary>
        private async Task<T> GetItem<T>(string api, string id) where T : class
        {
            var result = await SendAsync(HttpMethod.Get, string.Format("{0}{1}/{2}", baseUri, api, id), null);
            return IsSuccess(result) ? Utils.ToDataInfo<T>(result.Content) : null;
        }

        /// <summary>
        /// Reads the whole collection at baseUri + api with no paging. It returns null on failure,
        /// not an empty sequence.
        /// </summary>
        private async Task<IEnumerable<T>> GetList<T>(string api)
        {
            var result = await SendAsync(HttpMethod.Get, baseUri + api, null);
            return IsSuccess(result) ? Utils.ToDataInfoArrayByModels<T>(result.Content) : null;
        }

        /// <summary>
        /// Shared by the sync and async status-list calls, so both give null for a failed request
        /// or an error status.
        /// </summary>
        private static TrasnferJobList ToJobList(ResponseResult result)
        {
            return IsSuccess(result) ? Utils.ToDataInfo<TrasnferJobList>(result.Content) : null;
        }

        /// <summary>
        /// 登録・更新の応答から ID を取り出す (失敗なら null)
        /// </summary>
        private static string GetId(ResponseResult result)
        {
            // A null result (exception) and a non-success status are both treated as failure here.
            if (!IsSuccess(result))
            {
                return null;
            }
            var data = Utils.ToDataInfo<ResultId>(result.Content);
            // A parsed object with a null or empty id is also reported as null, so callers only
            // see a non-empty id on success.
            return data == null || string.IsNullOrEmpty(data.Id) ? null : data.Id;
        }

        /// <summary>
        /// A null result comes from a caught exception in SendAsync or Send. Both cases collapse to
        /// false.
        /// </summary>
        private static bool IsSuccess(ResponseResult result)
        {
            return result != null && result.IsSuccessStatusCode;
        }

        private static HttpRequestMessage CreateRequest(HttpMethod method, string url, string body)
        {
            // The method, URL and full body are written to the debug log before every request.
            Logger.WriteDebug("{0} {1} {2}", method, url, body);
            var request = new HttpRequestMessage(method, url);
            // GET and DELETE calls pass null and get no content. A non-null body is always sent as
            // UTF-8 JSON.
            if (body != null)
            {
                request.Content = new StringContent(body, Encoding.UTF8, "application/json");
            }
            return request;
        }

        /// <summary>
        /// Never throws for request or read errors: any exception is logged with its message and
        /// turned into null.
        /// </summary>
        private static async Task<ResponseResult> SendAsync(HttpMethod method, string url, string body)
        {
            try
            {
                // ConfigureAwait(false) lets the continuations run without the captured
                // synchronization context. The response body is read fully before the response is
                // disposed.
                using (var request = CreateRequest(method, url, body))
                using (var response = await httpClient.SendAsync(request).ConfigureAwait(false))
                {
                    return Complete(method, url, response, await response.Content.ReadAsStringAsync().ConfigureAwait(false));
                }
            }
            catch (Exception e)
            {
                Logger.WriteMwa("{0} {1} failed: {2}", method, url, e.Message);
                return null;
            }
        }

        /// <summary>
        /// The blocking twin of SendAsync, using HttpClient.Send and a stream reader. It returns
        /// null on exceptions in the same way.
        /// </summary>
        private static ResponseResult Send(HttpMethod method, string url, string body)
        {
            try
            {
                // The request, the response and the reader are all disposed once the body text has
                // been read.
                using (var request = CreateRequest(method, url, body))
                using (var response = httpClient.Send(request))
                using (var reader = new System.IO.StreamReader(response.Content.ReadAsStream()))
                {
                    return Complete(method, url, response, reader.ReadToEnd());
                }
            }
            catch (Exception e)
            {
                Logger.WriteMwa("{0} {1} failed: {2}", method, url, e.Message);
                return null;
            }
        }

        /// <summary>
        /// Builds the ResponseResult from the status code and body text. Only non-success statuses
        /// are logged, and the result is returned either way so callers decide what to do.
        /// </summary>
        private static ResponseResult Complete(HttpMethod method, string url, HttpResponseMessage response, string content)
        {
            var result = new ResponseResult(response.StatusCode, content);
            if (!result.IsSuccessStatusCode)
            {
                Logger.WriteMwa("{0} {1}: {2}", method, url, result);
            }
            return result;
        }

        /// <summary>
        /// 応答の ID だけを読む
        /// </summary>
        [System.Runtime.Serialization.DataContract]
        private class ResultId
        {
            /// <summary>
            /// Maps the JSON "id" member, so GetId can read the id from any register or update
            /// response and ignore the other fields.
            /// </summary>
            [System.Runtime.Serialization.DataMember(Name = "id")]
            public string Id { get; set; }
        }

        #endregion
    }
}
