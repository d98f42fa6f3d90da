/*
 * Public IngestManager operations on recording servers. They list and re-fetch transfer jobs
 * through MWA status queries, report remaining recording time, load server records into the cached
 * serverInfoList, and register, update or delete servers through mwaRestClient. They also pass
 * mount, format and folder commands to per-server objects, raise UI events, dispose resources, and
 * run the startup initialisation. Both serverInfoList and ingestServerList are indexed by
 * ServerId: new servers receive the maximum id + 1 and are appended to both lists, and deleted
 * servers are only flagged Removed. serverInfoListLock guards the cached list, and
 * portSettingSemaphore serializes port-setting updates.
 */
using System;
using System.Net;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using Ingest.Data;
using Ingest.MWA;
using Ingest.MWA.Data;
using Ingest.Device;
using NDCPWrapper;
using Exception = System.Exception;
using Utility;

namespace Ingest
{
    public partial class IngestManager : IDisposable
    {
        /// <summary>
        /// TransferJob一覧を返します
        /// 与えられた「TransferStatus」から、対象となる一覧を取得します。
        /// </summary>
        /// <param name="status">受渡し状態</param>
        /// <returns>JobId一覧</returns>
        public virtual List<string> GetTransferJobIdList(params TransferStatus[] status)
        {
            //初期化する
            var jobIdList = new List<string>();
            // The filter combines the requested statuses with one collection that holds both
            // template filters, so jobs of either template are listed. Any failure is logged and
            // the method returns an empty list.
            try
            {
                //Compareするデータの作成
                var fd = ToFilterData(status);

                //TransferJobTemplateNameCompareData変数の定義
                var transferJobTemplateNameCompareData = new CompareJoinDataCollection();
                transferJobTemplateNameCompareData.Add(TransferJobTemplateNameCompareData);
                transferJobTemplateNameCompareData.Add(RetrieveJobTemplateNameCompareData);
                fd.Add(transferJobTemplateNameCompareData);

                //与えられた「TransferStatus」から、対象となる一覧を取得する
                var jsonObj = mwaRestClient.GetStatusList(fd);
                // Each result string is the job id, the serverId input and the serverModel input,
                // separated by commas, for example "job1,3,M". A missing key leaves its field
                // empty, as in "job1,,".
                if ( jsonObj != null )
                {
                    //JobId一覧、GetTransferJobIdList変数の定義
                    var JobidLists = jsonObj.Models.Select(x => x.Id).ToList();
                    //InputDetailsList一覧、query変数の定義
                    var GetInputDetailsList = jsonObj.Models.Select(x => x.InputDetailsList).ToList();
                    //カウントを取得する、query変数の数だけ
                    for ( int cntQuery = 0; cntQuery < GetInputDetailsList.Count(); cntQuery++ )
                    {
                        //文字列 変数の定義
                        string journalType = "";
                        // If a key appears more than once among a job's inputs, the last value
                        // wins.
                        string serverIdstr = "";
                        //カウントを取得する、query[i]変数の数だけ
                        for ( int cntserverId = 0; cntserverId < GetInputDetailsList[cntQuery].Count(); cntserverId++ )
                        {
                            //キーに応じて値を取り出す
                            if ( GetInputDetailsList[cntQuery][cntserverId].Key.Equals("serverModel") )
                            {
                                journalType = GetInputDetailsList[cntQuery][cntserverId].Value;
                            }
                            if ( GetInputDetailsList[cntQuery][cntserverId].Key.Equals("serverId") )
                            {
                                serverIdstr = GetInputDetailsList[cntQuery][cntserverId].Value;
                            }
                        }
                        //JobId一覧 + serverId + journalTypeのデータ 
                        JobidLists[cntQuery] += "," + serverIdstr + "," + journalType;
                    }
                    //jobIdList変数に代入
                    jobIdList = JobidLists;
                }
            }
            catch ( Exception e )
            {
                //ログを書き込む
                WriteLogIgnore(e);
            }
            return jobIdList;
        }

        /// <summary>
        /// 指定したIDのIngestServerのTransferJob情報を取得
        /// </summary>
        /// <param name="serverId">ServerId 唯一のプロバイダー設定ID</param>
        /// <param name="jobId">getする用のId</param>
        public void GetTransferJob(int serverId, string jobId)
        {
            // The server is found by indexing ingestServerList with serverId. An out-of-range id
            // throws and is only logged.
            try
            {
                //IngestServerからTransferJobを取得する
                ingestServerList[serverId].GetTransferJobAsync(jobId);
            }
            catch ( Exception e )
            {
                //ログを書き込む
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// crash時trasnferJobが作られてない場合
        /// もう一度調べて、該当するSeverIdのJobを作る  
        /// </summary>
        /// <param name="intServerId">pcの唯一の提供者設定ID</param>
        /// <param name="status">TransferStatus 受渡の状態</param>
        public void RetryGetTransferJob(int intServerId, params TransferStatus[] status)
        {
            // Runs the same query as GetTransferJobIdList. Each job whose serverId input equals
            // intServerId and whose serverModel input is one of the three listed names is fetched
            // again through that server.
            try
            {
                //Compareするデータの作成
                var fd = ToFilterData(status);

                //TransferJobTemplateNameCompareData変数の定義
                var transferJobTemplateNameCompareData = new CompareJoinDataCollection();
                transferJobTemplateNameCompareData.Add(TransferJobTemplateNameCompareData);
                transferJobTemplateNameCompareData.Add(RetrieveJobTemplateNameCompareData);
                fd.Add(transferJobTemplateNameCompareData);

                //一覧を取得する
                var jsonObj = mwaRestClient.GetStatusList(fd);
                if ( jsonObj != null )
                {
                    //JobId変数の定義
                    var JobidLists = jsonObj.Models.Select(x => x.Id).ToList();
                    //InputDetailsList変数の定義
                    var GetInputDetailsList = jsonObj.Models.Select(x => x.InputDetailsList).ToList();
                    //for文 カウント取得 変数queryの数
                    for ( int cntQuery = 0; cntQuery < GetInputDetailsList.Count(); cntQuery++ )
                    {
                        //文字列 変数の定義
                        string journalType = "";
                        string serverIdstr = "";
                        //for文 カウント取得 変数queryの数
                        for ( int cntserverId = 0; cntserverId < GetInputDetailsList[cntQuery].Count(); cntserverId++ )
                        {
                            //キーに応じて値を取り出す
                            if ( GetInputDetailsList[cntQuery][cntserverId].Key.Equals("serverModel") )
                            {
                                journalType = GetInputDetailsList[cntQuery][cntserverId].Value;
                            }
                            if ( GetInputDetailsList[cntQuery][cntserverId].Key.Equals("serverId") )
                            {
                                serverIdstr = GetInputDetailsList[cntQuery][cntserverId].Value;
                            }
                        }
                        //指定したServerIdのJobか調べる
                        if ( serverIdstr != "" && int.Parse(serverIdstr) == intServerId )
                        {
                            //HDCUモデルの場合のみ
                            if ( journalType.Equals("HDCU-3500") || journalType.Equals("HDCU-5000") || journalType.Equals("HDCU-5500") )
                            {
                                //GetTransferJobメソッドを呼び出す
                                GetTransferJob(intServerId, JobidLists[cntQuery]);
                            }
                        }
                    }
                }
            }
            catch ( Exception e )
            {
                //ログを書き込む
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// 指定したIDのIngestServerの残リソース容量/記録リソース容量を取得
        /// </summary>
        /// <param name="serverId">記録デバイスのID情報</param>
        /// <param name="portIdList">ポートID一覧</param>
        public UInt32 GetRemainingTimeAsync(int serverId, List<int> portIdList)
        {
            Logger.WriteDebug("serverId: {0}", serverId);
            // Dispatches on the concrete server type and always passes 0 as the first argument. An
            // unknown id, an unsupported type or a thrown call is logged and returns 0, so a
            // result of 0 can also mean failure.
            try
            {
                //エラー処理
                if ( IsOutOfRange(serverId) )
                {
                    //エラー処理を書きます
                    throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected");
                }

                //変数はingestServerList
                var ingestServer = ingestServerList[serverId];
                //サーバの種類に応じて記録可能時間を算出する
                if ( ingestServer is PWS4400Server )
                {
                    //変数が記録デバイスのIDの場合のメソッドを呼び出す
                    return ( ingestServer as PWS4400Server ).GetRemainingTimeAsync(0, portIdList);
                }
                if ( ingestServer is UrmServer )
                {
                    //変数が記録デバイスのIDの場合のメソッドを呼び出す
                    return ( ingestServer as UrmServer ).GetRemainingTimeAsync(0, portIdList);
                }
                throw new InvalidOperationException();
            }
            catch ( Exception e )
            {
                //ログを書き込む
                WriteLogIgnore(e);
            }
            return 0;
        }

        /// <summary>
        /// DBから全Serverの情報を取得し、情報リストを返す
        /// </summary>
        public async Task<List<ServerInfo>> GetServerInfoAsync()
        {
            // Reloads all servers into the cache and raises the completed event with the loaded
            // list. It then returns a copy of the cache, which can differ from the loaded list:
            // entries given ServerId -1 are not cached.
            var serverInfo = await GetServerInfo();
            OnGetServerInfoCompleted(serverInfo);
            return GetCachedServerInfoList();
        }

        /// <summary>
        /// 指定したIDのServerInfoを取得　
        /// </summary>
        public async Task<List<ServerInfo>> GetServerInfoAsync(int serverId)
        {
            // Raises the single-server event even when the record matched nothing in the cache and
            // carries ServerId -1.
            var serverInfo = await GetServerInfo(serverId);
            OnGetSingleServerInfoCompleted(serverInfo);
            return GetCachedServerInfoList();
        }

        /// <summary>
        /// dbから指定したIDのServerInfoを取得　
        /// </summary>
        public async Task<ServerInfo> GetServerInfo(int serverId)
        {
            // Matches the fetched record to the cache by ProviderId. A match replaces the cached
            // entry at index ServerId and keeps the cached id and model. No match, or an empty
            // cache, sets -1 and leaves the cache unchanged.
            var serverData = await GetSingleServerInfo(serverId);
            lock ( serverInfoListLock )
            {
                if ( serverInfoList.Count == 0 )
                {
                    serverData.ServerId = -1;
                }
                else
                {
                    //ProviderIdが一致する既存の情報を探す
                    var prev = serverInfoList.Find(x => x.ProviderId == serverData.ProviderId);
                    if ( prev == null )
                    {
                        serverData.ServerId = -1;
                    }
                    else
                    {
                        serverData.ServerId = prev.ServerId;
                        serverData.ServerModel = prev.ServerModel;
                        serverInfoList[prev.ServerId] = serverData;
                    }
                }
            }
            return serverData;
        }

        /// <summary>
        /// dbから全部のServerInfoを取得　
        /// </summary>
        public async Task<List<ServerInfo>> GetServerInfo()
        {
            // When the cache is empty, the loaded list itself becomes the cache. The returned
            // object is then the cache, so changes to it change cached state.
            var dbServerInfoList = await GetServerInfoFirst();

            //Refreshだと並列に処理されることになる
            lock ( serverInfoListLock )
            {
                if ( serverInfoList.Count == 0 )
                {
                    serverInfoList = dbServerInfoList;
                }
                else
                {
                    // Each loaded record is matched by ProviderId. A match takes over the cached
                    // id, model and slot. A record with no match gets -1 and is not added, so
                    // records that appear for the first time are not cached by this path.
                    dbServerInfoList.ForEach(newInfo =>
                    {
                        var prev = serverInfoList.Find(x => x.ProviderId == newInfo.ProviderId);
                        if ( prev == null )
                        {
                            newInfo.ServerId = -1;
                            return;
                        }
                        newInfo.ServerId = prev.ServerId;
                        newInfo.ServerModel = prev.ServerModel;
                        serverInfoList[prev.ServerId] = newInfo;
                    });
                }
            }
            return dbServerInfoList;
        }

        /// <summary>
        /// dbに全部のServerInfoを登録させる 
        /// </summary>
        /// <param name="registerInfo">記録デバイスのID情報</param>
        public async void RegisterServerInfoAsync(ServerInfo registerInfo)
        {
            // The order of steps matters. The define is chosen from the model, the connection
            // settings are copied from it, session counts and per-port defaults are built, and
            // then provider, location and session are registered one after another. A null id at
            // any step ends the method with nothing cached. If ServerModel matches no case, the
            // existing ServerDefine is used, and a null define throws and is only logged.
            try
            {
                //変数の定義
                //認証情報を保存する
                var cred = new NetworkCredential(registerInfo.ControlConnectionInfo.User, registerInfo.ControlConnectionInfo.Pw);

                //ServerModelに応じたServerDefineを設定する
                switch ( registerInfo.ServerModel )
                {
                    case ServerModel.PWS4400:
                        registerInfo.ServerDefine = new PWS4400ServerDefine();
                        break;

                    case ServerModel.PWS4500:
                        registerInfo.ServerDefine = new PWS4500ServerDefine();
                        break;

                    case ServerModel.BPU4800:
                        registerInfo.ServerDefine = new BPU4800ServerDefine();
                        break;

                    //認証情報を渡す
                    case ServerModel.HDCU3500:
                        registerInfo.ServerDefine = new HDCU3500ServerDefine(cred);
                        break;

                    //認証情報を渡す
                    case ServerModel.HDCU5000:
                        registerInfo.ServerDefine = new HDCU5000ServerDefine(cred);
                        break;

                    //認証情報を渡す
                    case ServerModel.HDCU5500:
                        registerInfo.ServerDefine = new HDCU5500ServerDefine(cred);
                        break;
                }


                // ServerDefineの接続情報をControlConnectionInfoとTransferConnectionInfoに反映する
                registerInfo.ControlConnectionInfo.Port = registerInfo.ServerDefine.Port;
                registerInfo.ControlConnectionInfo.User = registerInfo.ServerDefine.User;
                registerInfo.ControlConnectionInfo.Pw = registerInfo.ServerDefine.Pw;

                registerInfo.TransferConnectionInfo.User = registerInfo.ServerDefine.User;
                registerInfo.TransferConnectionInfo.Pw = registerInfo.ServerDefine.Pw;


                UpdateSessionCount(registerInfo);

                //for文 得られたカウント数値をiカウントの値を取得
                int i;
                // Ports are keyed 1 to MaxRecPortCount and labelled with consecutive letters
                // starting at code point 65: port 1 gets "A" and port 3 gets "C". Each port starts
                // with transfer disabled and empty paths.
                for ( i = 1; i <= registerInfo.ServerDefine.MaxRecPortCount; i++ )
                {
                    //A,B,C,D....
                    var label = Char.ConvertFromUtf32(( 65 + i - 1 ));
                    //記録ファイル名
                    registerInfo.NameRuleInfoDictionary.Add(i, new NameRuleInfo(label, CameraPosition.C, 1, 1));
                    //転送初期化
                    registerInfo.TransferInfoDictionary.Add(i, new TransferInfo(false, string.Empty, string.Empty, string.Empty, string.Empty));
                }

                //ネーミングルールタイプ
                registerInfo.NamingRuleType = NamingRuleType.F55;

                //Providerを登録して変数に代入
                var providerId = await mwaRestClient.RegisterProvider(registerInfo);
                //登録されたかを調べる
                //もし、できなかったらメソッドをスキップして終了
                if ( providerId == null )
                {
                    return;
                }
                //ProviderIdを設定する
                registerInfo.ProviderId = providerId;

                //変数 locationIdの定義、非同期
                //場所はロケーションの情報を登録する
                var locationId = await mwaRestClient.RegisterLocation(registerInfo);
                //登録されたかを調べる
                //もし、できなかったらメソッドをスキップして終了
                if ( locationId == null )
                {
                    return;
                }
                //LocationIdを設定する
                registerInfo.LocationId = locationId;

                //セッションの情報を登録して、変数 sessionIdに代入
                var sessionId = await mwaRestClient.RegisterSession(registerInfo);
                //登録されたかを調べる
                //もし、できなかったらメソッドをスキップして終了
                if ( sessionId == null )
                {
                    return;
                }
                //SessionIdを設定する
                registerInfo.SessionId = sessionId;

                // The id is assigned only after all three registrations succeed. It is 0 for the
                // first server, otherwise the highest existing id + 1, with removed servers
                // counted, so ids are not reused.
                registerInfo.ServerId = 0;
                lock ( serverInfoListLock )
                {
                    //既存のServerがある場合は最大のServerId+1とする
                    if ( serverInfoList.Any() )
                    {
                        registerInfo.ServerId = serverInfoList.Max(x => x.ServerId) + 1;
                    }

                    //CCUNoを初期化する
                    registerInfo.CCUNo = "";
                    //引数serverId.serverModelにより固有のingestServerを作る
                    var ingestServer = ServerFactory.Create(registerInfo.ServerModel, registerInfo.ServerId, client);
                    //ingestServerにイベント処理を追加する
                    SetEventHandler(ingestServer);
                    //ingestServerリストにingestServerを追加する
                    ingestServerList.Add(ingestServer);
                    // Both lists are appended inside one lock, so index ServerId refers to the
                    // same server in each.
                    serverInfoList.Add(registerInfo);
                }

                //登録完了を通知する
                OnRegisterServerInfoCompleted(registerInfo);
            }
            catch ( Exception e )
            {
                //ログを書き込む
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// dbに記録するPortの設定を変更させる 
        /// </summary>
        public async void UpdateServerInfoPortSettingAsync(ServerInfo updateInfo)
        {
            // The semaphore serializes this method with the list variant. It is released in
            // finally, also after the early return.
            await portSettingSemaphore.WaitAsync();

            try
            {
                //エラー処理
                if ( IsOutOfRange(updateInfo.ServerId) )
                {
                    //エラー処理を書きます
                    throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected");
                }

                //非同期、updateInfoの情報を更新している　providerId
                var providerId = await mwaRestClient.UpdateIngestDeviceProvider(updateInfo);
                // A null provider id ends the update without refreshing anything. Otherwise the
                // record is read back into the cache and the single-server event fires.
                if ( providerId == null )
                {
                    return;
                }
                await GetServerInfoAsync(updateInfo.ServerId);
            }
            catch ( Exception e )
            {
                //ログを書き込む
                WriteLogIgnore(e);
            }
            finally
            {
                //ポート設定中のSemaphoreを解放する
                portSettingSemaphore.Release();
            }



        }

        /// <summary>
        /// dbに記録するPort設定をリストで変更させる 
        /// </summary>
        public async void UpdateServerInfoListPortSettingAsync(List<ServerInfo> updateInfoList)
        {
            await portSettingSemaphore.WaitAsync();

            try
            {
                //エラー処理
                if ( updateInfoList == null )
                {
                    //エラー処理を書きます
                    throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected");
                }

                //非同期、updateInfoListの情報を更新している
                var providerId = await mwaRestClient.UpdateIngestDeviceProviders(updateInfoList);
                if ( providerId == null )
                {
                    return;
                }
            }
            catch ( Exception e )
            {
                //ログを書き込む
                WriteLogIgnore(e);
                return;
            }
            finally
            {
                //ポート設定中のSemaphoreを解放する
                portSettingSemaphore.Release();
            }

            // The list-completed event is raised only when the provider update returned non-null
            // and nothing threw, because the other paths return earlier. It runs after the
            // semaphore has been released.
            OnUpdateServerInfoListCompleted(updateInfoList);
        }


        /// <summary>
        /// dbに記録するTransferJobのsumBytesを変更させる 
        /// </summary>
        public async void UpdateTransferJobTotalBytesAsync(string id, long totalBytes)
        {
            // Passes straight to the client. Neither the cache nor any event is touched.
            await mwaRestClient.UpdateTransferJobTotalBytesAsync(id, totalBytes);
        }

        /// <summary>
        /// リトライしたTransferJobの転送先をdbに記録する
        /// </summary>
        public async void UpdateRetriedTransferJobAsync(string id, string destPath, bool retried = true)
        {
            //updateレトライバリュー
            await mwaRestClient.UpdateRetriedTransferJobAsync(id, destPath, retried);
        }


        /// <summary>
        /// dbに記録するServer情報を変更させる 
        /// </summary>
        /// <param name="updateInfo">記録デバイスのID情報</param>
        public async Task UpdateServerInfoAsync(ServerInfo updateInfo)
        {
            // The define is rebuilt and session counts recomputed before the id check, and the
            // connection settings stay as the caller set them. The three MWA updates then run in
            // provider, location, session order, and any null result ends the method without the
            // completed event.
            try
            {
                //ServerModelに応じたServerDefineを設定する
                switch ( updateInfo.ServerModel )
                {
                    case ServerModel.PWS4400:
                        updateInfo.ServerDefine = new PWS4400ServerDefine();
                        UpdateSessionCount(updateInfo);
                        break;

                    case ServerModel.PWS4500:
                        updateInfo.ServerDefine = new PWS4500ServerDefine();
                        UpdateSessionCount(updateInfo);
                        break;

                    case ServerModel.BPU4800:
                        updateInfo.ServerDefine = new BPU4800ServerDefine();
                        UpdateSessionCount(updateInfo);
                        break;

                    //認証情報を渡す
                    case ServerModel.HDCU3500:
                        var cred = new NetworkCredential(updateInfo.ControlConnectionInfo.User, updateInfo.ControlConnectionInfo.Pw);
                        updateInfo.ServerDefine = new HDCU3500ServerDefine(cred);
                        UpdateSessionCount(updateInfo);
                        break;

                    //認証情報を渡す
                    case ServerModel.HDCU5000:
                        var cred2 = new NetworkCredential(updateInfo.ControlConnectionInfo.User, updateInfo.ControlConnectionInfo.Pw);
                        updateInfo.ServerDefine = new HDCU5000ServerDefine(cred2);
                        UpdateSessionCount(updateInfo);
                        break;

                    //認証情報を渡す
                    case ServerModel.HDCU5500:
                        var cred3 = new NetworkCredential(updateInfo.ControlConnectionInfo.User, updateInfo.ControlConnectionInfo.Pw);
                        updateInfo.ServerDefine = new HDCU5500ServerDefine(cred3);
                        UpdateSessionCount(updateInfo);
                        break;

                }


                //エラー処理
                if ( IsOutOfRange(updateInfo.ServerId) )
                {
                    //エラー処理を書く
                    throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected");
                }



                //非同期、Providerの情報を更新する
                var providerId = await mwaRestClient.UpdateIngestDeviceProvider(updateInfo);
                //もし、できなかったらメソッドをスキップして終了
                if ( providerId == null )
                {
                    return;
                }

                //非同期、Locationの情報を更新する
                var locationId = await mwaRestClient.UpdateLocation(updateInfo);
                //もし、できなかったらメソッドをスキップして終了
                if ( locationId == null )
                {
                    return;
                }

                //非同期、Sessionの情報を更新する
                var sessionId = await mwaRestClient.UpdateSession(updateInfo);
                //もし、できなかったらメソッドをスキップして終了
                if ( sessionId == null )
                {
                    return;
                }

                OnUpdateServerInfoCompleted(updateInfo);
            }
            catch ( Exception e )
            {
                //ログを書き込む
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// dbの削除したServer情報を削除させる 
        /// </summary>
        /// <param name="deleteInfo">記録デバイスのID情報</param>
        public async void DeleteServerInfoAsync(ServerInfo deleteInfo)
        {
            // The MWA records are deleted first. The cached entries are then only flagged Removed
            // rather than taken out, so every other server's ServerId still equals its index.
            try
            {
                //エラー処理
                if ( IsOutOfRange(deleteInfo.ServerId) )
                {
                    //エラー処理を書きます
                    throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected");
                }

                //Providerを削除する
                await mwaRestClient.DeleteProvider(deleteInfo.ProviderId);

                //Locationを削除する
                await mwaRestClient.DeleteLocation(deleteInfo.LocationId);

                //Sessionを削除する
                await mwaRestClient.DeleteSession(deleteInfo.SessionId);

                lock ( serverInfoListLock )
                {
                    serverInfoList[deleteInfo.ServerId].Removed = true;
                    ingestServerList[deleteInfo.ServerId].Removed = true;
                }

                //削除完了を通知する
                OnDeleteServerInfoCompleted(deleteInfo);
            }
            catch ( Exception e )
            {
                //ログを書き込む
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// ServerModelを取得する
        /// </summary>
        /// <param name="serverId">記録デバイスのID情報</param>
        public ServerModel GetServerModel(int serverId)
        {
            // Returns NONE when the id is out of range. The range check and the lookup both run
            // under the lock.
            ServerModel DefaultServerModel = ServerModel.NONE;

            lock ( serverInfoListLock )
            {
                if ( !IsOutOfRange(serverId) )
                {
                    //serverIdに一致するServerInfoのServerModelを取得する
                    DefaultServerModel = serverInfoList.FirstOrDefault(x => x.ServerId == serverId).ServerModel;
                }
            }
            return DefaultServerModel;
        }

        /// <summary>
        /// ServerInfoをリスト表記で返してくる　
        /// </summary>
        public List<ServerInfo> GetCachedServerInfoList()
        {
            lock ( serverInfoListLock )
            {
                // Returns a new list so callers can iterate without holding the lock. The
                // ServerInfo objects in it are the same objects as in the cache.
                return new List<ServerInfo>(serverInfoList);
            }
        }

        /// <summary>
        /// Control and transfer on the same host count as 1GbE, the same test UpdateSessionCount
        /// uses. An unknown id throws InvalidOperationException, and removed servers are still
        /// found.
        /// </summary>
        public bool IsTransferringBy1GbE(int serverId)
        {
            ServerInfo serverInfo = null;
            lock ( serverInfoListLock )
            {
                serverInfo = serverInfoList.Where(o => o.ServerId == serverId).FirstOrDefault();
                if ( serverInfo == null )
                {
                    throw new InvalidOperationException();
                }
            }

            Logger.WriteInfo(string.Format("serverId = {0}, transferHost = {1}", serverId, serverInfo.TransferConnectionInfo.Host));

            return serverInfo.ControlConnectionInfo.Host == serverInfo.TransferConnectionInfo.Host;
        }

        /// <summary>
        /// unmountする準備を行う UnMountにする
        /// </summary>
        /// <param name="serverId">記録デバイスのID情報</param>
        public void UnMountAsync(int serverId, string deviceId)
        {
            try
            {
                // Errors from indexing or from the call are logged and swallowed. The result is
                // only written to the log.
                var result = ingestServerList[serverId].UnMountAsync(deviceId);
                Logger.WriteInfo("Send result: {0}", result);
            }
            catch ( Exception e )
            {
                //ログを書き込む
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// mountする準備を行う
        /// </summary>
        /// <param name="serverId">記録デバイスのID情報</param>
        public void MountAsync(int serverId, string deviceId)
        {
            try
            {
                //変数を定義している　ingestServerList
                var result = ingestServerList[serverId].MountAsync(deviceId);
                Logger.WriteInfo("Send result: {0}", result);
            }
            catch ( Exception e )
            {
                //ログを書き込む
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// formatする準備を行う
        /// </summary>
        /// <param name="serverId">記録デバイスのID情報</param>
        public void FormatAsync(int serverId, string deviceId)
        {
            try
            {
                //変数を定義している
                var result = ingestServerList[serverId].FormatAsync(deviceId);
                Logger.WriteInfo("Send result: {0}", result);
            }
            catch ( Exception e )
            {
                //ログを書き込む
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// newFolderの準備を行う
        /// </summary>
        /// <param name="serverId">記録デバイスのID情報</param>
        public void NewFolderAsync(int serverId, string path)
        {
            try
            {
                //変数を定義している
                var result = ingestServerList[serverId].NewFolderAsync(path);
                Logger.WriteInfo("Send result: {0}", result);
            }
            catch ( Exception e )
            {
                //ログを書き込む
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// 転送要求イベントを発行する
        /// </summary>
        /// <param name="serverId">記録デバイスのID情報</param>
        /// <param name="portId">ポート </param>
        /// <param name="fileName">記録されているファイル名 </param>
        /// <param name="proxy">プロキシー </param>
        /// <param name="mainPath">Mainの転送先パス</param>
        /// <param name="mainBackupPath">Mainのバックアップ先パス </param>
        /// <param name="subPath">Subの転送先パス </param>
        /// <param name="subBackupPath">Subのバックアップ先パス </param>
        public void OnTransferRequest(
            int serverId,
            int portId,
            String fileName,
            Boolean proxy,
            String mainPath,
            String mainBackupPath,
            String subPath,
            String subBackupPath)
        {
            // Handlers run synchronously on the caller's thread. With no subscribers, nothing
            // happens.
            TransferRequest?.Invoke(this, new TransferRequestEventArgs(
                serverId,
                portId,
                fileName,
                proxy,
                mainPath,
                mainBackupPath,
                subPath,
                subBackupPath));
        }

        /// <summary>
        /// 記録停止通知イベントを発行する
        /// </summary>
        /// <param name="serverId">記録デバイスのID情報</param>
        /// <param name="portId">ポート </param>
        public void OnRecStopNotification(int serverId, int portId)
        {
            RecStopNotification?.Invoke(this, new RecStopNotificationEventArgs(
                 serverId,
                 portId
            ));
        }

        /// <summary>
        /// アイコン変更要求イベントを発行する
        /// </summary>
        /// <param name="serverId">記録デバイスのID情報</param>
        /// <param name="portId">ポート</param>
        public void OnIconChangeRequest(int serverId, int portId)
        {
            IconChangeRequest?.Invoke(this, new PortInfoEventArgs(
                serverId,
                portId
            ));
        }

        /// <summary>
        /// 選択速度変更要求イベントを発行する
        /// </summary>
        /// <param name="serverId">記録デバイスのID情報</param>
        /// <param name="portId">ポート</param>
        private void OnSelectedSpeedChangeRequest(int serverId, int portId)
        {
            // Same raise pattern as the public events above, but callable only inside
            // IngestManager.
            SelectedSpeedChangeRequest?.Invoke(this, new PortInfoEventArgs(
                serverId,
                portId
            ));
        }

        /// <summary>
        /// Calling Dispose again does nothing once disposed is set. Delegates are removed only when
        /// disposing is true, while the ingest servers and the client are disposed on both paths.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if ( disposed )
            {
                return;
            }

            if ( disposing )
            {
                RemoveAllDelegate();
            }

            if ( ingestServerList != null )
            {
                foreach ( var ingestServer in ingestServerList )
                {
                    ingestServer.Dispose();
                }
            }

            if ( client != null )
            {
                client.Dispose();
                // The ingest servers were created with this client, so they are disposed first and
                // the client afterwards.
                client = null;
            }
            disposed = true;
        }

        private static bool MigrateLocationName(ServerInfo serverInfo)
        {
            bool migrated = false;
            // A location name equal to the display name identifies a record to migrate. It is
            // replaced by a name derived from the transfer host.
            if ( serverInfo.Name.Equals(serverInfo.LocationName) )
            {
                serverInfo.LocationName = Utils.ToLocationName(serverInfo.TransferConnectionInfo.Host);
                migrated = true;
            }
            return migrated;
        }

        private static bool MigratePortSetting(ServerInfo serverInfo)
        {
            bool migrated = false;
            // Runs when either dictionary's size differs from the define's port count. It adds
            // ports from the highest existing key + 1 upward, so keys 1 to 4 with a maximum of 8
            // add ports 5 to 8, labelled E to H. It never removes ports, yet reports a migration
            // even when nothing was added.
            if ( serverInfo.NameRuleInfoDictionary.Count != serverInfo.ServerDefine.MaxRecPortCount ||
                serverInfo.TransferInfoDictionary.Count != serverInfo.ServerDefine.MaxRecPortCount )
            {
                for ( int i = serverInfo.NameRuleInfoDictionary.Keys.Max() + 1; i <= serverInfo.ServerDefine.MaxRecPortCount; i++ )
                {
                    var label = Char.ConvertFromUtf32(( 65 + i - 1 ));
                    serverInfo.NameRuleInfoDictionary.Add(i, new NameRuleInfo(label, CameraPosition.C, 1, 1));
                    serverInfo.TransferInfoDictionary.Add(i, new TransferInfo(false, string.Empty, string.Empty, string.Empty, string.Empty));
                }
                migrated = true;
            }
            return migrated;
        }
        /// <summary>
        /// Startup sequence: load and log the stored records, delete MWA records for duplicate
        /// transfer hosts, migrate each record, load the cache through GetServerInfo, create one
        /// ingest server per returned record, and raise the completed event.
        /// </summary>
        private async Task GetRegisteredServerInfo()
        {
            Logger.WriteInfo("Begin Initialize ServerInfo");
            var serverInfoList = await GetServerInfoFirst();
            serverInfoList.Foreach(x =>
            {
                Logger.WriteInfo("{0}", x.ToSettingString());
            });

            Logger.WriteInfo("Begin Migrate ServerInfo");
            List<ServerInfo> deleteList = await MigrateDeleteDuplicationTransferIPAddressAsync(serverInfoList);

            //移行処理はPort数を増やすだけ
            foreach ( var info in serverInfoList )
            {
                await MigrateServerInfoAsync(info);
            }

            var targeServerInfoList = await GetServerInfo();
            foreach ( var serverInfo in targeServerInfoList )
            {
                // Ingest servers are appended in the order of the returned list, and other methods
                // index ingestServerList by ServerId.
                var ingestServer = ServerFactory.Create(serverInfo.ServerModel, serverInfo.ServerId, client);
                SetEventHandler(ingestServer);
                ingestServerList.Add(ingestServer);
                Logger.WriteInfo("{0}", serverInfo.ToSettingString());
            }
            OnGetServerInfoCompleted(targeServerInfoList);
            Logger.WriteInfo("End Initialize ServerInfo");
        }
    }
}
