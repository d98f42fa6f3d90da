/*
 * Registers, cancels, deletes and lists file transfer and retrieve jobs kept by a job service
 * reached through mwaRestClient, for the ingest servers held in the shared serverInfoList.
 * Registration finds a server's entry under serverInfoListLock and posts one job per source file.
 * It collects file-to-job-id pairs and reports them through OnRegisterTransferJobListCompleted.
 * For HDCU3500, HDCU5000 and HDCU5500 models it also starts RetrievePartialFileAsync on the
 * ingestServerList entry with each returned id. Cancelling and listing query job status with
 * filter collections built from status names and the transfer and retrieve template filters. They
 * then match jobs to a server by the location parsed from each job's src or dest input. Most
 * public methods are async void, so callers learn results only through completion events and logs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Ingest.Data;
using Ingest.Device;
using Ingest.MWA;
using Ingest.MWA.Data;
using Utility;

namespace Ingest
{
    public partial class IngestManager : IDisposable
    {
        /// <summary>
        /// Registers one transfer job per source file for the server whose ServerId equals
        /// serverId. On the retry path the old error job is updated before the server is checked at
        /// all. The partial arguments (partial, startFrame, frameCount, partialTCString) reach the
        /// service only for u-r-m models; every other model sends a whole-file job with zero frames
        /// and no timecode string. Files whose registration yields a null or empty id are logged
        /// and left out of idList, so the completion event may carry fewer pairs than srcFileList,
        /// or none.
        /// </summary>
        public async void RegisterTransferJobAsync(int serverId, List<string> srcFileList, string dstPath, bool partial = false, int startFrame = 0, int frameCount = 0, string partialTCString = null, string oldDstPath = "", string jobId = "", bool retry = false)
        {
            Logger.WriteDebug("serverId: {0}, dstPath: {1}, startFrame: {2}, frameCount: {3}", serverId, dstPath, startFrame, frameCount);

            if (retry) {
                //再送処理だった場合は、古いエラー状態処理を更新
                UpdateOldErrorTransferJob(serverId, srcFileList, oldDstPath, jobId);
            }

            try {
                // An unknown id throws into the catch below, so nothing is registered and no
                // completion event is raised.
                if (IsOutOfRange(serverId)) {
                    throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected");
                }
                ServerInfo serverInfo;
                lock (serverInfoListLock) {
                    // The entry is matched by its ServerId field, not by list position; the lock
                    // keeps the search from racing with changes to the shared list.
                    serverInfo = serverInfoList.Where(o => o.ServerId == serverId).FirstOrDefault();
                }
                if (serverInfo == null) {
                    throw new InvalidOperationException();
                }
                string location = serverInfo.LocationName;
                // Each file is added as a key, so a file named twice in srcFileList makes Add
                // throw; the catch then ends the loop and the completion event is not raised.
                var idList = new Dictionary<string, string>(); //キー　srcファイル 得られたID（事前転送が終わったら、受け取り処理を呼び出すために取得しておく）
                foreach (var file in srcFileList) {
                    Logger.WriteDebug("srcFile: {0}", file);

                    //転送ジョブ登録
                    string id;
                    if (ServerModelUtil.IsUrm(serverInfo.ServerModel)) {
                        // A u-r-m retry reuses the caller's jobId without contacting the service,
                        // so the same id is reported again and handed to the partial retrieval
                        // below.
                        if (retry) {
                            //u-r-mならリトライ時はID保持
                            id = jobId;
                        } else {
                            id = await mwaRestClient.RegisterTransferJobAsync(
                                WaitTime, ByteBufferSize, location, file, dstPath, serverInfo.ServerId.ToString(), partial, startFrame, frameCount, partialTCString, null,
                                ServerModelForJsonStringConverer.ConvertServerModelToString(serverInfo.ServerModel));
                        }
                    } else {
                        id = await mwaRestClient.RegisterTransferJobAsync(
                                 WaitTime, ByteBufferSize, location, file, dstPath, serverInfo.ServerId.ToString(),
                                 false, 0, 0, null, null,
                                 ServerModelForJsonStringConverer.ConvertServerModelToString(serverInfo.ServerModel));
                    }

                    // A failed registration skips only this file; the loop goes on with the rest.
                    if (string.IsNullOrEmpty(id)) {
                        Logger.WriteMwa("Failed register transfer job.");
                        continue;
                    }
                    idList.Add(file, id);

                    // Only these three models get a separate retrieval call; other models rely on
                    // the registered job alone.
                    if (serverInfo.ServerModel == ServerModel.HDCU3500 || serverInfo.ServerModel == ServerModel.HDCU5000 || serverInfo.ServerModel == ServerModel.HDCU5500) {
                        //プロキシ取得
                        //デリミタ調整
                        dstPath = dstPath.Replace("\\", "/");
                        Logger.WriteInfo("urm gateway service->RetrievePartialFileAsync( " +
                                       "id = {0}, file = {1}, dstPath = {2} )", id, file, dstPath);
                        // ingestServerList is indexed with the raw serverId, while serverInfo
                        // above was found by matching the ServerId field.
                        this.ingestServerList[serverId].RetrievePartialFileAsync(
                            id, file, dstPath, startFrame, frameCount);
                    }
                }

                // Raised once, after every file has been tried, with the file-to-id pairs gathered
                // so far.
                OnRegisterTransferJobListCompleted(serverId, idList);
            } catch (Exception e) {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// Registers one retrieve job per source file, passing srcPath and tmpPath to the service.
        /// Unlike the transfer path, a retry does not reuse retryJobId; the old error job is
        /// updated first, and every file then gets a fresh id. Empty ids are skipped, and the pairs
        /// go out through the same OnRegisterTransferJobListCompleted event the transfer jobs use.
        /// </summary>
        public async void RegisterRetrieveJobAsync(int serverId, List<string> srcFileList, string srcPath, bool retry = false, string retryJobId = "", string tmpPath = "")
        {
            Logger.WriteDebug("serverId: {0}, srcPath: {1}", serverId, srcPath);

            if (retry) {
                UpdateOldErrorRetrieveJob(retryJobId, serverId, srcFileList);
            }

            try {
                if (IsOutOfRange(serverId)) {
                    throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected");
                }
                ServerInfo serverInfo = null;
                lock (serverInfoListLock) {
                    serverInfo = serverInfoList.Where(o => o.ServerId == serverId).FirstOrDefault();
                }
                if (serverInfo == null) {
                    throw new InvalidOperationException();
                }
                string location = serverInfo.LocationName;
                // Keyed by file name, so a duplicate in srcFileList throws on Add and ends the
                // loop through the catch.
                Dictionary<string, string> idList = new Dictionary<string, string>(); //キー　srcファイル 得られたID（事前転送が終わったら、受け取り処理を呼び出すために取得しておく）
                foreach (var file in srcFileList) {
                    Logger.WriteDebug("srcFile: {0}", file);

                    //受け取りジョブ登録
                    string id = await mwaRestClient.RegisterRetrieveJobAsync(WaitTime, ByteBufferSize, location, file, srcPath, tmpPath);
                    if (string.IsNullOrEmpty(id)) {
                        Logger.WriteMwa("Failed register retrieve job.");
                        continue;
                    }
                    idList.Add(file, id);
                }

                // Receivers get retrieve ids through the transfer completion event and cannot tell
                // the two kinds apart from this call.
                OnRegisterTransferJobListCompleted(serverId, idList);
            } catch (Exception e) {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// Resolves the ServerInfo and hands off to the overload below. This overload has no catch,
        /// so an unknown id throws InvalidOperationException straight to the caller. Because the
        /// target method is async void, this returns before the registration finishes.
        /// </summary>
        public void RegisterTransferJobAsync(int serverId, string srcFile, string dstPath, string dstBackupPath, bool retry = false)
        {
            ServerInfo serverInfo;
            lock (serverInfoListLock) {
                serverInfo = serverInfoList.Where(o => o.ServerId == serverId).FirstOrDefault();
            }
            if (serverInfo == null) {
                throw new InvalidOperationException();
            }

            RegisterTransferJobAsync(serverInfo, srcFile, dstPath, dstBackupPath, retry);
        }

        /// <summary>
        /// Registers one source file, with an optional backup destination. Nothing happens when
        /// IsRunningAutoTransfer reports that the same transfer is already running. HDCU models
        /// register the backup as a second job and start a partial retrieval for each job. Other
        /// models send dstBackupPath inside a single registration.
        /// </summary>
        public async void RegisterTransferJobAsync(ServerInfo serverInfo, string srcFile, string dstPath, string dstBackupPath, bool retry = false)
        {
            try {
                //すでに転送していたら実行しない
                if (serverInfo.ServerModel == ServerModel.HDCU3500 || serverInfo.ServerModel == ServerModel.HDCU5000 || serverInfo.ServerModel == ServerModel.HDCU5500) {
                    //区切り文字変換
                    if (await this.IsRunningAutoTransfer(serverInfo, srcFile, dstPath.Replace("/", "\\"), dstBackupPath.Replace("/", "\\"))) {
                        return;
                    }
                }
                else {
                    if (await this.IsRunningAutoTransfer(serverInfo, srcFile, dstPath, dstBackupPath)) {
                        return;
                    }
                }

                // This comes after the already-running check, so a skipped duplicate leaves the
                // old error job untouched.
                if (retry) {
                    //再送処理だった場合は、古いエラー状態処理を更新
                    UpdateOldErrorTransferJob(serverInfo.ServerId, srcFile);
                }

                Dictionary<string, string> idList = new Dictionary<string, string>(); //キー　srcファイル 得られたID（事前転送が終わったら、受け取り処理を呼び出すために取得しておく）
                string backupId = null;
                //転送ジョブ登録

                //id取得
                string id;
                if (serverInfo.ServerModel == ServerModel.HDCU3500 || serverInfo.ServerModel == ServerModel.HDCU5000 || serverInfo.ServerModel == ServerModel.HDCU5500)
                {
                    id = await mwaRestClient.RegisterTransferJobAsync(
                         WaitTime, ByteBufferSize, serverInfo.LocationName, srcFile, dstPath, serverInfo.ServerId.ToString(),
                         false, 0, 0, null, null,
                         ServerModelForJsonStringConverer.ConvertServerModelToString(serverInfo.ServerModel));
                    // The backup job is made only when a backup path is given and differs from the
                    // main one. With dstBackupPath "" or equal to dstPath, only one job is
                    // registered, so one destination is never written by two jobs. Equals is
                    // ordinal and case-sensitive, so "X:\A" and "x:\a" count as different paths.
                    if (!dstBackupPath.Equals("") && !dstPath.Equals(dstBackupPath))
                    {
                        backupId = await mwaRestClient.RegisterTransferJobAsync(
                            WaitTime, ByteBufferSize, serverInfo.LocationName, srcFile, dstBackupPath, serverInfo.ServerId.ToString(),
                            false, 0, 0, null, null,
                            ServerModelForJsonStringConverer.ConvertServerModelToString(serverInfo.ServerModel));
                    }
                }
                else
                {
                    // For non-HDCU models the backup destination travels inside the one request,
                    // and only one id comes back.
                    id = await mwaRestClient.RegisterTransferJobAsync(
                        WaitTime, ByteBufferSize, serverInfo.LocationName, srcFile, dstPath, serverInfo.ServerId.ToString(),
                        false, 0, 0, null, dstBackupPath, //再生バックアップ仕込む
                        ServerModelForJsonStringConverer.ConvertServerModelToString(serverInfo.ServerModel));
                }

                // When the main registration fails, the method returns before any retrieval
                // starts. A backup job that was already registered is then neither started nor
                // reported.
                if (string.IsNullOrEmpty(id)) {
                    Logger.WriteMwa("Failed register transfer job.");
                    return;
                }

                // Only the main id is reported; backupId never reaches the completion event.
                idList.Add(srcFile, id);

                if (serverInfo.ServerModel == ServerModel.HDCU3500 || serverInfo.ServerModel == ServerModel.HDCU5000 || serverInfo.ServerModel == ServerModel.HDCU5500) {
                    //プロキシ取得
                    //デリミタ調整
                    dstPath = dstPath.Replace("\\", "/");
                    Logger.WriteInfo("urm gateway service->RetrievePartialFileAsync( id = {0}, file = {1}, dstPath = {2} )", id, srcFile, dstPath);
                    this.ingestServerList[serverInfo.ServerId].RetrievePartialFileAsync(id, srcFile, dstPath, 0, 0);
                    // backupId stays null when no backup was registered, and an empty id from the
                    // service is treated the same way.
                    if (!string.IsNullOrEmpty(backupId))
                    {
                        dstBackupPath = dstBackupPath.Replace("\\", "/");
                        Logger.WriteInfo("urm gateway service->RetrievePartialFileAsync( backupId = {0}, file = {1}, dstBackupPath = {2} )", backupId, srcFile, dstBackupPath);
                        this.ingestServerList[serverInfo.ServerId].RetrievePartialFileAsync(backupId, srcFile, dstBackupPath, 0, 0);
                    }
                }

                OnRegisterTransferJobListCompleted(serverInfo.ServerId, idList);
            } catch (Exception e) {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// Asks for jobs through two filter collections, one with the Queued, InProgress and Ready
        /// status names and one with the transfer-job template. Each distinct id is then sent a
        /// cancel request without waiting for it, as the existing comment notes. The returned list
        /// holds the ids for which a cancel was requested, not confirmed cancellations. It is empty
        /// when the service returns null or anything throws.
        /// </summary>
        public virtual List<string> CancelAllTransferJob()
        {
            Logger.WriteDebug();
            try {
                var queued = new CompareJoinDataCollection();
                queued.Add(new CompareData("status_name", Utils.ToString(TransferStatus.Queued), CompareOperator.Equal));
                queued.Add(new CompareData("status_name", Utils.ToString(TransferStatus.InProgress), CompareOperator.Equal));
                queued.Add(new CompareData("status_name", Utils.ToString(TransferStatus.Ready), CompareOperator.Equal));

                var template = new CompareJoinDataCollection();
                template.Add(TransferJobTemplateNameCompareData);

                var list = new List<CompareJoinDataCollection> { queued, template };

                var importResult = mwaRestClient.GetStatusList(list);
                if (importResult != null) {
                    // Distinct keeps an id that appears more than once in Models from being
                    // cancelled twice.
                    var importIdList = importResult.Models.Select(x => x.Id).Distinct().ToList();
                    foreach (var id in importIdList) {
                        //ここでは待たない（待ったらUI動かない）
                        mwaRestClient.CancelTransferJob(id);
                    }
                    return importIdList;
                }
            } catch (Exception e) {
                WriteLogIgnore(e);
            }
            return new List<string>();
        }


        /// <summary>
        /// Cancels the active jobs of one server that concern fileName. When status is
        /// "Retrieving", only retrieve-template jobs whose dest location matches are checked, using
        /// the transfer entries in their XML properties. Otherwise any transfer or retrieve job
        /// whose src location and file name both match is chosen. A null status result, or a job
        /// lacking the "src" or "dest" input, throws into the catch and stops the whole
        /// cancellation.
        /// </summary>
        public async void CancelTransferJobAsync(int serverId, string fileName, string status) 
        {
            Logger.WriteDebug("serverId: {0}, fileName: {1}", serverId, fileName);

            try {
                if (IsOutOfRange(serverId)) {
                    throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected");
                }

                var queued = new CompareJoinDataCollection();
                queued.Add(new CompareData("status_name", Utils.ToString(TransferStatus.Queued), CompareOperator.Equal));
                queued.Add(new CompareData("status_name", Utils.ToString(TransferStatus.InProgress), CompareOperator.Equal));
                queued.Add(new CompareData("status_name", Utils.ToString(TransferStatus.Ready), CompareOperator.Equal));

                //register transfer job or retrieve job
                var jobtemplate = new CompareJoinDataCollection();
                jobtemplate.Add(TransferJobTemplateNameCompareData);
                jobtemplate.Add(RetrieveJobTemplateNameCompareData);

                var list = new List<CompareJoinDataCollection> { queued, jobtemplate };
                TrasnferJobList importResult = await mwaRestClient.GetStatusListAsync(list);

                string location;
                //リストロック
                lock (serverInfoListLock) {
                    // The location here is read by list position serverId, while the loop below
                    // finds the entry by its ServerId field.
                    location = serverInfoList[serverId].LocationName;
                }
                //対象取得
                var cancelId = new List<string>();
                
                //リトライ処理の場合は、Retrieve処理
                if (status == "Retrieving")
                {
                    foreach(var data in importResult.Models.Where(x => x.TemplateName == RetrieveJobTemplateNameCompareData.Value.ToString()).ToList())
                    {
                        // Only the location part of the dest input is compared; the file names are
                        // checked against the parsed properties below.
                        if(Utils.GetLocationFromInputSource(data.InputDetailsList.First(x => x.Key == "dest").Value) == location)
                        {
                            var details = Utils.ToDataClassByXml<TransferJobDetail>(data.Properties.Default);
                            foreach (var detail in details.Transfer)
                            {
                                string destFileName = Utils.GetFileNameFromInputSource(detail.Dest);
                                // The "Tmp_" prefix lets a temporary name match too; for example
                                // fileName "Tmp_clip01" matches a detail whose dest file is
                                // "clip01". A job with several matching entries adds its id once
                                // per match and is cancelled that many times.
                                if(fileName == destFileName || fileName == ("Tmp_" + destFileName))
                                {
                                    cancelId.Add(data.Id);
                                }
                            }
                        }
                    }
                }
                else
                {
                    foreach (var data in importResult.Models)
                    {
                        var src = data.InputDetailsList.First(x => x.Key == "src");
                        if (Utils.GetLocationFromInputSource(src.Value) == location)
                        {
                            //キャンセル対象確認
                            var importFileName = Utils.GetFileNameFromInputSource(src.Value);
                            // Exact, case-sensitive match on the file name parsed from the src
                            // input.
                            if (fileName == importFileName)
                            {
                                cancelId.Add(data.Id);
                            }
                        }
                    }
                }

                //キャンセル
                foreach (var id in cancelId)
                {
                    // The entry is looked up again for each id. A missing entry throws and leaves
                    // the ids after it uncancelled.
                    ServerInfo serverInfo;
                    lock (serverInfoListLock) {
                        serverInfo = serverInfoList.Where(o => o.ServerId == serverId).FirstOrDefault();
                    }
                    if (serverInfo == null) {
                        throw new InvalidOperationException();
                    }

                    if (serverInfo.ServerModel == ServerModel.HDCU3500 || serverInfo.ServerModel == ServerModel.HDCU5000 || serverInfo.ServerModel == ServerModel.HDCU5500) {
                        // HDCU models are cancelled on the ingest server itself, which keeps
                        // failure counts. Other models are cancelled through the job service, one
                        // awaited call at a time.
                        CancelTransferJob(serverId, id); //ダメだったら相手(SV+u-r-m)がリトライ処理する
                    } else {
                        await mwaRestClient.CancelTransferJobAsync(id);
                    }
                }
                return;
            } catch (Exception e) {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// backend側で直接キャンセルジョブ発行
        /// </summary>
        public virtual async void CancelTransferJob(int serverId, string jobId)
        {
            // Sends the cancel straight to the ingest server and counts failures per job id in
            // cancelTransferFailedCount. A success leaves any earlier count as it is, so the
            // failures need not be back to back. When a failure brings the count to
            // cancelTransferLimitNumber, the job is set to ERROR through the job service and its
            // counter is removed, so the next failure for that id starts again at 1. For example,
            // with a limit of 3, the third failed cancel for one id marks it ERROR.
            try {
                if (!this.ingestServerList[serverId].CancelTransferJobAsync(jobId)) {
                    //キャンセル失敗カウント管理取得
                    int count = 0;
                    if(cancelTransferFailedCount.ContainsKey(jobId)){
                        //存在すれば取得する
                        cancelTransferFailedCount.TryGetValue(jobId, out count);
                        int beforeValue = count;
                        count = count + 1;
                        // TryUpdate stores the new count only if the stored value still equals
                        // beforeValue. If it changed in between, the increment is lost, but the
                        // local count is still used for the limit check below.
                        cancelTransferFailedCount.TryUpdate(jobId, count, beforeValue);
                    }else{
                        //存在しないのであれば、追加して1回目
                        count = count + 1;
                        cancelTransferFailedCount.TryAdd(jobId, count);
                    }

                    //上限回数失敗している場合は、エラー更新
                    if(count >= cancelTransferLimitNumber){
                        // The job is marked ERROR with zeroed numeric fields, a "false" flag and
                        // the error code string shown, leaving the other text fields empty.
                        await Task.Run(async () => await mwaRestClient.UpdateTransferJobDataAsync(jobId, "ERROR", "0", "0", "0", "false",
                        "", "", "MWARC.00001102", "", "", "", ""));

                        //キャンセル失敗カウント削除
                        cancelTransferFailedCount.TryRemove(jobId, out count);
                    }
                }
            } catch (Exception e) {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// Synchronous cancel through the job service; any exception is logged, and the caller gets
        /// no result.
        /// </summary>
        public virtual void CancelTransferJob(string jobId)
        {
            try{
                this.mwaRestClient.CancelTransferJob(jobId);
            }
            catch(Exception e){
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// Awaits the service cancel inside async void; failures go only to the log.
        /// </summary>
        public async void CancelTransferJobAsync(string jobId)
        {
            try {
                await this.mwaRestClient.CancelTransferJobAsync(jobId);
            } catch (Exception e) {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// Same as above, but also passes destFilePath to the service's two-argument cancel.
        /// </summary>
        public async void CancelTransferJobAsync(string jobId, string destFilePath)
        {
            try {
                await this.mwaRestClient.CancelTransferJobAsync(jobId, destFilePath);
            } catch (Exception e) {
                WriteLogIgnore(e);
            }
        }

        /// <summary>
        /// Sends two filter collections to the delete call, one for terminated status and one for a
        /// null name value, and returns the service's result. Any exception is logged, and false is
        /// returned.
        /// </summary>
        public async Task<bool> DeleteAllTransferJobAsync()
        {
            Logger.WriteDebug();

            try {
                var template = new CompareJoinDataCollection();
                template.Add(new CompareData("status_terminated", true, CompareOperator.Equal));

                var queued = new CompareJoinDataCollection();
                queued.Add(new CompareData("name", null, CompareOperator.Equal));

                var list = new List<CompareJoinDataCollection> { template, queued };
                return await this.mwaRestClient.DeleteTransferJobAsync(list);
            } catch (Exception e) {
                WriteLogIgnore(e);
            }
            return false;
        }

        /// <summary>
        /// サーバーリストをもとに、ファイル取得、各サーバーのアーカイブリストに表示
        /// </summary>
        public async void GetTransferStatusListAsync(List<int> serverList, TransferStatus status, Dictionary<int, List<string>> serverFileList)
        {
            // Fetches every transfer and retrieve job once and keeps only the transfer-template
            // ones. For each server in serverList, it adds two paths for each job whose src
            // location matches. One is the raw archive path from src and the other the high path
            // from "dests", each joined with "\" and the src file name. For example, raw "R:\arc",
            // high "H:\arc" and file "c01.mxf" add "R:\arc\c01.mxf" and "H:\arc\c01.mxf".
            // serverFileList must already hold a list for every id in serverList, or the lookup
            // throws and the remaining servers are skipped.
            try {
            var list = new List<CompareJoinDataCollection>();//全件取得
            var jobtemplate = new CompareJoinDataCollection();
            jobtemplate.Add(TransferJobTemplateNameCompareData);
            jobtemplate.Add(RetrieveJobTemplateNameCompareData);
            list.Add(jobtemplate);
            var jobList = await mwaRestClient.GetStatusListAsync(list);
            //全ファイル取得
            if (jobList != null) {
                var archiveList = jobList.Models.Where(x => x.TemplateName == TransferJobTemplateNameCompareData.Value.ToString()).ToList();//アーカイブ受け取りの際のみ、処理を制限するため
                serverList.ForEach(serverId => {
                    //ローケション名の取得
                    string location;
                    //リストロック
                    lock (serverInfoListLock) {
                        // Location is read by list position serverId, under the shared lock.
                        location = serverInfoList[serverId].LocationName;
                    }
                    //対象取得
                    foreach (var data in archiveList) {
                        //srcファイルのサーバーを判定する
                        var src = data.InputDetailsList.First(x => x.Key == "src");
                        if (Utils.GetLocationFromInputSource(src.Value) == location) {
                            //dest取得
                            var dest = data.InputDetailsList.First(x => x.Key == "dests");
                            string ArchiveRawPath = Utils.GetArchiveRawPathFromInputSource(src.Value);
                            string ArchiveHighPath = Utils.GetArchiveHighPathFromInputSource(dest.Value);
                            string fileName = Utils.GetFileNameFromInputSource(src.Value);
                            serverFileList[serverId].Add(ArchiveRawPath + "\\" + fileName);
                            serverFileList[serverId].Add(ArchiveHighPath + "\\" + fileName);
                        }
                    }
                    // Called once per server with both the filtered archive jobs and the full job
                    // list, after that server's paths have been added.
                    NotifyTransferStatusList(serverId, archiveList, jobList, serverFileList);
                });
            }
            } catch (Exception e) {
                WriteLogIgnore(e);
            }
            // This sits outside the try, so the change event fires even when the fetch returns
            // null or throws.
            this.OnAllTransferStatusListChanged();
        }

        /// <summary>
        /// Returns the jobs of one server whose status matches. It starts from the filter
        /// collections ToFilterData builds for the given statuses and appends the template filter.
        /// A job model can expand to several TransferJobInfo entries. Entries without a ServerInfo,
        /// entries for other servers, and retried ones are dropped. An unknown id, a null result or
        /// an exception all give an empty list.
        /// </summary>
        public List<TransferJobInfo> GetTransferJobList(int serverId, params TransferStatus[] status)
        {
            var transferList = new List<TransferJobInfo>();
            try {
                if (IsOutOfRange(serverId)) {
                    throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected");
                }
                var list = ToFilterData(status);

                var template = new CompareJoinDataCollection();
                template.Add(TransferJobTemplateNameCompareData);
                template.Add(RetrieveJobTemplateNameCompareData);
                list.Add(template);

                var collection = mwaRestClient.GetStatusList(list);

                if (collection != null) {
                    transferList = collection.Models
                        .SelectMany(x => ConvertTransferJobInfoList(x))
                        .Where(x => x.ServerInfo != null)
                        .Where(x => x.ServerInfo.ServerId == serverId)
                        .Where(x => x.Retried == false).ToList();
                }
            } catch (Exception e) {
                WriteLogIgnore(e);
            }

            return transferList;
        }

        /// <summary>
        /// Same as above without status or server filtering: every non-retried job entry that
        /// resolves to a known server is returned. It falls back to an empty list on a null result
        /// or an exception.
        /// </summary>
        public List<TransferJobInfo> GetTransferJobList()
        {
            var transferList = new List<TransferJobInfo>();
            try {
                var list = new List<CompareJoinDataCollection>();
                var template = new CompareJoinDataCollection();
                template.Add(TransferJobTemplateNameCompareData);
                template.Add(RetrieveJobTemplateNameCompareData);
                list.Add(template);

                var collection = mwaRestClient.GetStatusList(list);
                if (collection != null) {
                    transferList = collection.Models
                        .SelectMany(x => ConvertTransferJobInfoList(x))
                        .Where(x => x.ServerInfo != null)
                        .Where(x => x.Retried == false).ToList();
                }
            } catch (Exception e) {
                WriteLogIgnore(e);
            }

            return transferList;
        }

        /// <summary>
        /// Async form of the full listing, which delivers its result through
        /// OnGetTransferJobListCompleted. While the service returns null, it waits three seconds on
        /// a pool thread and calls itself again, with no retry limit. An exception is only logged
        /// and does not start another attempt.
        /// </summary>
        public async void GetTransferJobListAsync()
        {
            try {
                var list = new List<CompareJoinDataCollection>();//全件取得
                //対象データ名での絞込み
                var jobtemplate = new CompareJoinDataCollection();
                jobtemplate.Add(TransferJobTemplateNameCompareData);
                jobtemplate.Add(RetrieveJobTemplateNameCompareData);
                list.Add(jobtemplate);

                //全ファイル取得
                var jobList = await mwaRestClient.GetStatusListAsync(list);
                List<TransferJobInfo> transferList;
                if (jobList == null)
                {
                    await Task.Run(() =>
                    {
                        Thread.Sleep(3000);
                        // The new call is async void, so it returns at its first await and the
                        // Task.Run completes without waiting for the retried fetch.
                        this.GetTransferJobListAsync();
                    });
                    return;
                }

                transferList = jobList.Models
                        .SelectMany(x => ConvertTransferJobInfoList(x))
                        .Where(x => x.ServerInfo != null)
                        .Where(x => x.Retried == false).ToList();
                // Raised only after a non-null fetch; the filtering matches GetTransferJobList().
                OnGetTransferJobListCompleted(transferList);
            } catch (Exception e) {
                WriteLogIgnore(e);
            }
        }
    }
}
