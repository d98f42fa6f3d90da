/*
 * Derives FTP session counts for a server, converts job records returned by mwaRestClient into
 * per-file TransferJobInfo entries, and applies device product changes to a server's model,
 * ServerDefine and credentials. It also marks old failed jobs as retried, migrates stored server
 * records at startup, and checks whether a matching transfer is already running or queued. The
 * cached serverInfoList is shared with the rest of IngestManager and is read only under
 * serverInfoListLock. UpdateSessionCount reads the current ServerDefine, so every caller first
 * assigns the define and then sends the computed counts to MWA through UpdateSession.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Ingest.Data;
using Ingest.Device;
using Ingest.MWA;
using Utility;

namespace Ingest
{
    public partial class IngestManager : IDisposable
    {
        // ServerInfo の本数を管理する
        private void UpdateSessionCount(ServerInfo serverInfo)
        {
            // With no ServerDefine, nothing is computed and the three session counts on serverInfo
            // keep whatever values they already had.
            if (serverInfo.ServerDefine != null)
            {
                // 擬似 1Gb と疑似 10 Gb で本数を変更する
                int sessionCount;
                int retrSessionCount;
                int storSessionCount;
                string environment;
                // The host comparison picks both the built-in count set and the key suffix used to
                // look up an override below. IsTransferringBy1GbE applies the same test, so the
                // two always agree about which link a server uses.
                if (serverInfo.ControlConnectionInfo.Host == serverInfo.TransferConnectionInfo.Host)
                {
                    // 同一アドレスの場合は 1 Gb
                    sessionCount = serverInfo.ServerDefine.OneGbSessionCount;
                    retrSessionCount = serverInfo.ServerDefine.OneGbRetrSessionCount;
                    storSessionCount = serverInfo.ServerDefine.OneGbStorSessionCount;
                    environment = "_OneGb";
                }
                else
                {
                    // 異なるアドレスの場合は 10Gb
                    sessionCount = serverInfo.ServerDefine.TenGbSessionCount;
                    retrSessionCount = serverInfo.ServerDefine.TenGbRetrSessionCount;
                    storSessionCount = serverInfo.ServerDefine.TenGbStorSessionCount;
                    environment = "_TenGb";
                }

                // app.config の設定で上書きできるように
                NameValueCollection sessionConfig =
                    (NameValueCollection) ConfigurationManager.GetSection("FTPSessions");
                // The FTPSessions section is optional. When app.config has no such section,
                // GetSection yields null and the model defaults stand unchanged.
                if (sessionConfig != null)
                {
                    // The lookup key is the model name followed by the suffix, for example
                    // "M_TenGb" for a model named M on separate hosts. Its value is split on
                    // commas into total, retrieve and store counts, in that order.
                    var sessionOverride = sessionConfig[serverInfo.ServerDefine.ModelName + environment] != null
                        ? sessionConfig[serverInfo.ServerDefine.ModelName + environment].Split(',')
                        : null;
                    // An entry is used only if it has exactly three fields. Any other number of
                    // fields ignores the override completely, including the capping step below.
                    if (sessionOverride != null && sessionOverride.Length == 3)
                    {
                        var minSession = storSessionCount;

                        // それぞれの Session Count 取得
                        sessionCount = int.TryParse(sessionOverride[0], out int value) ? value : sessionCount;
                        retrSessionCount = int.TryParse(sessionOverride[1], out value) ? value : retrSessionCount;
                        storSessionCount = int.TryParse(sessionOverride[2], out value) ? value : storSessionCount;

                        // 一番小さいものを収める
                        retrSessionCount = sessionCount >= retrSessionCount ? retrSessionCount : sessionCount;
                        storSessionCount = sessionCount >= storSessionCount ? storSessionCount : sessionCount;
                    }
                }

                // The results are written back on every path, so a server always ends up with the
                // counts for its current define and link type.
                serverInfo.SessionCount = sessionCount;
                serverInfo.RetrSessionCount = retrSessionCount;
                serverInfo.StorSessionCount = storSessionCount;
            }
        }

        /// <summary>
        /// Logs the whole exception, stack included, as a warning. Callers use this from catch
        /// blocks that swallow the error and return a fallback value.
        /// </summary>
        private void WriteLogIgnore(Exception ex)
        {
            Logger.WriteWarn($"Exception has occurred. Here we will ignore the Exception.{Environment.NewLine}{ex}");
        }

        /// <summary>
        /// A filter that matches one templateName exactly. Status-list queries add it to restrict
        /// the results to jobs of that template.
        /// </summary>
        private static readonly CompareData TransferJobTemplateNameCompareData =
            new CompareData("templateName", "com.sony.pro.mwa.activity.rct.filemanagement.MirroringRetrControlTask",
                CompareOperator.Equal);

        /// <summary>
        /// A filter for a second template. ConvertTransferJobInfoList also compares a job's
        /// TemplateName with this filter's Value to choose how to read the job's inputs.
        /// </summary>
        private static readonly CompareData RetrieveJobTemplateNameCompareData =
            new CompareData("templateName", "com.sony.pro.mwa.activity.rct.filemanagement.StorControlTask",
                CompareOperator.Equal);

        /// <summary>転送ジョブ情報の登録が完了した際に、呼ばれるイベントハンドラ</summary>
        /// <param name="serverId">サーバー機器の登録ID</param>
        /// <param name="idList">登録したTransferJobIdのパスの一覧</param>
        private void OnRegisterTransferJobListCompleted(int serverId, Dictionary<string, string> idList)
        {
            // Copying the delegate to a local before the null check means a handler removed on
            // another thread between the check and the call cannot cause a null invocation.
            EventHandler<RegisterTransferJobListCompletedEventArgs> @event = RegisterTransferJobListCompleted;
            if (@event != null)
            {
                var e = new RegisterTransferJobListCompletedEventArgs(serverId, idList);
                @event(this, e);
            }
        }

        /// <summary>転送ジョブ情報の一覧の取得が完了した際に、呼ばれるイベントハンドラ</summary>
        /// <param name="list">取得した転送ジョブ情報</param>
        private void OnGetTransferJobListCompleted(List<TransferJobInfo> list)
        {
            // Same copy-then-check pattern as above. Subscribers receive the converted list
            // itself.
            EventHandler<GetTransferJobListCompletedEventArgs> @event = GetTransferJobListCompleted;
            if (@event != null)
            {
                var e = new GetTransferJobListCompletedEventArgs(list);
                @event(this, e);
            }
        }

        /// <summary>MWA から取得したデータクラスを 内部データクラスに変換する</summary>
        /// <param name="job">MWA から取得した TransferJob</param>
        /// <returns>内部データクラスの 転送データの一覧</returns>
        private List<TransferJobInfo> ConvertTransferJobInfoList(Ingest.MWA.Data.TransferJob job)
        {
            // Every failure inside this method becomes a plain FormatException: a missing input
            // key, XML that does not deserialize, or a mismatch in counts. The original exception
            // is not attached.
            try
            {
                var locationName = string.Empty;
                TransferStatus jobStatus;
                Ingest.MWA.Data.DestPathListData inputs;

                // Jobs whose template equals the compare Value take the first branch, which reads
                // one destination and converts the status with false. All other jobs read src and
                // an XML list of dests, and convert the status with true.
                if (job.TemplateName == RetrieveJobTemplateNameCompareData.Value.ToString())
                {
                    // Retrieve Job の場合
                    string src = job.InputDetailsList.First(x => x.Key.Equals(InputDetailsKeys.dest.ToString())).Value;
                    src = Utils.DecodeMwaSrc(src);
                    locationName = Utils.GetLocationFromInputSource(src);

                    // That same value becomes a one-element destination list. A job taking this
                    // branch therefore needs exactly one Transfer entry to pass the count check
                    // below.
                    var dest = job.InputDetailsList.FirstOrDefault(x => x.Key.Equals(InputDetailsKeys.dest.ToString()))
                        .Value;
                    inputs = new Ingest.MWA.Data.DestPathListData
                    {
                        DestPaths = new[] {dest}
                    };

                    jobStatus = Utils.ConvertTransferStatus(job.Status.Name, false);
                }
                else
                {
                    // Transfer Job の場合
                    string src = job.InputDetailsList.First(x => x.Key.Equals(InputDetailsKeys.src.ToString())).Value;
                    src = Utils.DecodeMwaSrc(src);
                    locationName = Utils.GetLocationFromInputSource(src);

                    // The dests input holds a DestPathListData serialized as XML. If the key is
                    // absent, FirstOrDefault returns a default pair and reading its Value throws,
                    // which ends in the catch.
                    inputs = Utils.ToDataClassByXml<Ingest.MWA.Data.DestPathListData>(job.InputDetailsList
                        .FirstOrDefault(x => x.Key.Equals(InputDetailsKeys.dests.ToString())).Value);

                    jobStatus = Utils.ConvertTransferStatus(job.Status.Name, true);
                }

                // serverInfo stays null when no non-removed server has this location name. The
                // entries built below then carry a null ServerInfo, and the UpdateOldError methods
                // skip such entries.
                ServerInfo serverInfo = null;
                lock (serverInfoListLock)
                {
                    serverInfo = serverInfoList.Where(x => x.Removed == false).FirstOrDefault(x =>
                        x.LocationName.Equals(locationName));
                }

                // The job's default properties hold the per-file transfer details as XML. Each
                // Transfer element describes one file.
                var detail = Utils.ToDataClassByXml<Ingest.MWA.Data.TransferJobDetail>(job.Properties.Default);

                // Transfer entries are paired with DestPaths by position, so the two counts must
                // match. For example, 2 destinations and 3 transfers is rejected.
                if (inputs.DestPaths.Length != detail.Transfer.Length)
                {
                    throw new FormatException("dests の数と 転送数が一致しません");
                }

                // SelectWithIndex supplies each entry's index i. It becomes the TransferJobInfo
                // index and also picks the matching destination path.
                return detail.Transfer.SelectWithIndex((x, i) => ConvertTransferJobInfo(serverInfo, job.Id, jobStatus,
                        x, i, inputs.DestPaths[i], job.TemplateName))
                    .ToList();
            }
            catch (Exception)
            {
                throw new FormatException();
            }
        }

        /// <summary>転送ジョブ情報をMWAから取得したデータクラスから内部データクラスに変換する</summary>
        /// <param name="serverInfo">
        ///     サーバー機器から取得した情報
        ///     サーバー機器が取得できない場合はnullを指定
        /// </param>
        /// <param name="id">転送ジョブ情報のID</param>
        /// <param name="jobStatus">転送ジョブ情報の最上位の状態</param>
        /// <param name="transfer">転送ジョブ情報の情報</param>
        /// <param name="index">転送ジョブ情報の詳細情報のインデックス</param>
        /// <param name="inputDest">入力情報の転送先の情報</param>
        /// <param name="templateName">MWA内のTemplateの名称</param>
        private TransferJobInfo ConvertTransferJobInfo(ServerInfo serverInfo, string id, TransferStatus jobStatus,
            Ingest.MWA.Data.TransferJobDetailTransfer transfer, int index, string inputDest, string templateName)
        {
            // A failure while building any single entry becomes FormatException, and that fails
            // the whole conversion in ConvertTransferJobInfoList.
            try
            {
                return new TransferJobInfo(serverInfo, id, jobStatus, transfer, index, inputDest, templateName);
            }
            catch (Exception)
            {
                throw new FormatException();
            }
        }

        /// <summary>
        /// Runs as fire-and-forget. It finds the server by id, switches its model and ServerDefine
        /// to match the product the device reports, recomputes session counts, and then pushes
        /// location and session updates before raising the update-completed event.
        /// </summary>
        private async void UpdateLocationByProductChanged(ProductChangedEventArgs e)
        {
            ServerInfo updateInfo;
            lock (serverInfoListLock)
            {
                // Removed servers are included in this lookup, unlike the location lookup in
                // ConvertTransferJobInfoList.
                updateInfo = serverInfoList.FirstOrDefault(x => e.ServerId == x.ServerId);
            }

            // The branch depends on the server's current model, not on the reported product. A
            // server already on one of the three models tested here can only switch among those
            // three; any other server can only switch among the three models in the else branch.
            var isHdcuModel = false;
            if (updateInfo != null &&
                (updateInfo.ServerModel == ServerModel.HDCU3500 ||
                 updateInfo.ServerModel == ServerModel.HDCU5000 ||
                 updateInfo.ServerModel == ServerModel.HDCU5500))
            {
                isHdcuModel = true;
            }

            // When the server is not found or the event has no product, nothing is changed, no MWA
            // update is sent, and no event is raised.
            if (updateInfo != null && e != null && e.Product != null)
            {
                if (isHdcuModel)
                {
                    // A default define and its session counts are applied first. If the product
                    // name matches none of the three names below, that define remains while
                    // ServerModel keeps its old value.
                    ServerDefine serverDefine = new PWS4500ServerDefine();
                    updateInfo.ServerDefine = serverDefine;
                    UpdateSessionCount(updateInfo);
                    if (e.Product.ModelName == HDCU3500ServerDefine.JsonName)
                    {
                        // These defines are built from the control connection's login. The
                        // transfer login is then copied from the new define.
                        serverDefine = new HDCU3500ServerDefine(
                            new NetworkCredential(updateInfo.ControlConnectionInfo.User,
                                updateInfo.ControlConnectionInfo.Pw));
                        updateInfo.ServerModel = ServerModel.HDCU3500;
                        updateInfo.ServerDefine = serverDefine;
                        updateInfo.TransferConnectionInfo.User = serverDefine.User;
                        updateInfo.TransferConnectionInfo.Pw = serverDefine.Pw;
                        // Session counts are recomputed after each define swap because they are
                        // read from the define's values.
                        UpdateSessionCount(updateInfo);
                    }
                    else if (e.Product.ModelName == HDCU5000ServerDefine.JsonName)
                    {
                        serverDefine = new HDCU5000ServerDefine(
                            new NetworkCredential(updateInfo.ControlConnectionInfo.User,
                                updateInfo.ControlConnectionInfo.Pw));
                        updateInfo.ServerModel = ServerModel.HDCU5000;
                        updateInfo.ServerDefine = serverDefine;
                        updateInfo.TransferConnectionInfo.User = serverDefine.User;
                        updateInfo.TransferConnectionInfo.Pw = serverDefine.Pw;
                        UpdateSessionCount(updateInfo);
                    }
                    else if (e.Product.ModelName == HDCU5500ServerDefine.JsonName)
                    {
                        serverDefine = new HDCU5500ServerDefine(
                            new NetworkCredential(updateInfo.ControlConnectionInfo.User,
                                updateInfo.ControlConnectionInfo.Pw));
                        updateInfo.ServerModel = ServerModel.HDCU5500;
                        updateInfo.ServerDefine = serverDefine;
                        updateInfo.TransferConnectionInfo.User = serverDefine.User;
                        updateInfo.TransferConnectionInfo.Pw = serverDefine.Pw;
                        UpdateSessionCount(updateInfo);
                    }
                }
                else
                {
                    // In this branch, a product name that matches none of the three leaves the
                    // model and define unchanged, but the MWA updates below still run.
                    if (e.Product.ModelName == PWS4500ServerDefine.JsonName)
                    {
                        // These defines take no credentials, so the transfer login comes entirely
                        // from the define.
                        ServerDefine serverDefine = new PWS4500ServerDefine();
                        updateInfo.ServerModel = ServerModel.PWS4500;
                        updateInfo.ServerDefine = serverDefine;
                        updateInfo.TransferConnectionInfo.User = serverDefine.User;
                        updateInfo.TransferConnectionInfo.Pw = serverDefine.Pw;
                        UpdateSessionCount(updateInfo);
                    }
                    else if (e.Product.ModelName == BPU4800ServerDefine.JsonName)
                    {
                        ServerDefine serverDefine = new BPU4800ServerDefine();
                        updateInfo.ServerModel = ServerModel.BPU4800;
                        updateInfo.ServerDefine = serverDefine;
                        updateInfo.TransferConnectionInfo.User = serverDefine.User;
                        updateInfo.TransferConnectionInfo.Pw = serverDefine.Pw;
                        UpdateSessionCount(updateInfo);
                    }
                    else if (e.Product.ModelName == PWS4400ServerDefine.JsonName)
                    {
                        ServerDefine serverDefine = new PWS4400ServerDefine();
                        updateInfo.ServerModel = ServerModel.PWS4400;
                        updateInfo.ServerDefine = serverDefine;
                        updateInfo.TransferConnectionInfo.User = serverDefine.User;
                        updateInfo.TransferConnectionInfo.Pw = serverDefine.Pw;
                        UpdateSessionCount(updateInfo);
                    }
                }

                // The location is updated before the session. The completed event is raised
                // whatever the two results are.
                var locationResult = await mwaRestClient.UpdateLocation(updateInfo);
                var sessionResult = await mwaRestClient.UpdateSession(updateInfo);

                OnUpdateServerInfoCompleted(updateInfo);
            }
        }

        /// <summary>
        /// Queries jobs of the transfer template in Error or InProgress status and splits each into
        /// per-file entries. It marks as retried each entry that is in Error, not yet retried, on
        /// this server, from job jobId, with a source ending in one of srcFileList and with
        /// destination oldDstPath.
        /// </summary>
        private void UpdateOldErrorTransferJob(int serverId, List<string> srcFileList, string oldDstPath, string jobId)
        {
            var errorStatusCompareData =
                new CompareData("status_name", Utils.ToString(TransferStatus.Error), CompareOperator.Equal);
            var inProgressStatusCompareData =
                new CompareData("status_name", Utils.ToString(TransferStatus.InProgress), CompareOperator.Equal);

            var joinData = new CompareJoinDataCollection();
            joinData.Add(errorStatusCompareData);
            joinData.Add(inProgressStatusCompareData);

            var templateJoinData = new CompareJoinDataCollection();
            templateJoinData.Add(TransferJobTemplateNameCompareData);

            var lists = new List<CompareJoinDataCollection> {joinData, templateJoinData};

            var result = mwaRestClient.GetStatusList(lists);
            if (result != null && result.Models != null && result.Models.Any())
            {
                // SelectMany expands each job into its per-destination entries. A job that fails
                // conversion throws FormatException out of this method before any entry is marked.
                result.Models.SelectMany(x => ConvertTransferJobInfoList(x))
                    .Where(x =>
                        x.ServerInfo != null &&
                        x.Status == TransferStatus.Error &&
                        !x.Retried &&
                        x.ServerInfo.ServerId == serverId &&
                        x.Id == jobId &&
                        srcFileList.Any(srcFile => x.Src.EndsWith(srcFile)) &&
                        x.InputDest.Equals(oldDstPath)
                    )
                    .ToList()
                    .ForEach(x => { UpdateRetriedTransferJobAsync(x.Id, x.InputDest, true); });
            }
        }

        /// <summary>
        /// Retrieve-template counterpart of the method above, limited to Error status. It matches
        /// on retryJobId and source file only, without checking the server id or destination.
        /// Entries still need a resolved ServerInfo.
        /// </summary>
        private void UpdateOldErrorRetrieveJob(string retryJobId, int serverId, List<string> srcFileList)
        {
            var statusNameCompareData =
                new CompareData("status_name", Utils.ToString(TransferStatus.Error), CompareOperator.Equal);

            var joinData = new CompareJoinDataCollection();
            joinData.Add(statusNameCompareData);

            var templateJoinData = new CompareJoinDataCollection();
            templateJoinData.Add(RetrieveJobTemplateNameCompareData);

            var lists = new List<CompareJoinDataCollection> {joinData, templateJoinData};

            var result = mwaRestClient.GetStatusList(lists);
            if (result != null && result.Models != null && result.Models.Any())
            {
                result.Models.SelectMany(x => ConvertTransferJobInfoList(x))
                    .Where(x =>
                        x.ServerInfo != null &&
                        x.Status == TransferStatus.Error &&
                        !x.Retried &&
                        x.Id == retryJobId &&
                        srcFileList.Any(srcFile => x.Src.EndsWith(srcFile))
                    )
                    .ToList()
                    .ForEach(x => { UpdateRetriedTransferJobAsync(x.Id, x.InputDest, true); });
            }
        }

        /// <summary>
        /// Overload for a single file. It marks every error entry on this server whose source ends
        /// with srcFile, across all job ids and destinations.
        /// </summary>
        private void UpdateOldErrorTransferJob(int serverId, string srcFile)
        {
            var errorStatusCompareData =
                new CompareData("status_name", Utils.ToString(TransferStatus.Error), CompareOperator.Equal);
            var inProgressStatusCompareData =
                new CompareData("status_name", Utils.ToString(TransferStatus.InProgress), CompareOperator.Equal);

            var joinData = new CompareJoinDataCollection();
            joinData.Add(errorStatusCompareData);
            joinData.Add(inProgressStatusCompareData);

            var templateJoinData = new CompareJoinDataCollection();
            templateJoinData.Add(TransferJobTemplateNameCompareData);

            var lists = new List<CompareJoinDataCollection> {joinData, templateJoinData};

            var result = mwaRestClient.GetStatusList(lists);
            if (result != null && result.Models != null && result.Models.Any())
            {
                result.Models.SelectMany(x => ConvertTransferJobInfoList(x))
                    .Where(x =>
                        x.ServerInfo != null &&
                        x.Status == TransferStatus.Error &&
                        !x.Retried &&
                        x.ServerInfo.ServerId == serverId &&
                        x.Src.EndsWith(srcFile)
                    )
                    .ToList()
                    .ForEach(x => { UpdateRetriedTransferJobAsync(x.Id, x.InputDest, true); });
            }
        }

        /// <summary>
        /// Both migration steps always run, because |= does not short-circuit. MWA is contacted
        /// only when at least one of them changed the record.
        /// </summary>
        private async Task MigrateServerInfoAsync(ServerInfo serverInfo)
        {
            var migrate = false;
            migrate |= MigrateLocationName(serverInfo);
            migrate |= MigratePortSetting(serverInfo);
            if (migrate)
            {
                // The provider, location and session updates run in that order. A null result
                // stops the sequence, leaving later records as they were and skipping the log
                // line.
                var migratedResult = await mwaRestClient.UpdateIngestDeviceProvider(serverInfo);
                if (migratedResult == null)
                {
                    return;
                }

                var result = await mwaRestClient.UpdateLocation(serverInfo);
                if (result == null)
                {
                    return;
                }

                // Counts are recomputed just before the session update so the counts sent match
                // the current ServerDefine.
                UpdateSessionCount(serverInfo);
                var sessionResult = await mwaRestClient.UpdateSession(serverInfo);
                if (sessionResult == null)
                {
                    return;
                }

                Logger.WriteInfo("Migrated Old Server, ServerName: {0}, ServerId: {1}", serverInfo.Name,
                    serverInfo.ServerId);
            }
        }

        private async Task<List<ServerInfo>> MigrateDeleteDuplicationTransferIPAddressAsync(List<ServerInfo> list)
        {
            // Keeps one ServerInfo per transfer host; every other entry that shares a host goes to
            // deleteList.
            var uniqueList = list.Distinct(x => x.TransferConnectionInfo.Host).ToList();
            var deleteList = list.Where(x => !uniqueList.Contains(x)).ToList();
            foreach (var serverInfo in deleteList)
            {
                // Each duplicate's provider, location and session are deleted in MWA. The results
                // of these calls are not checked.
                await mwaRestClient.DeleteProvider(serverInfo.ProviderId);
                await mwaRestClient.DeleteLocation(serverInfo.LocationId);
                await mwaRestClient.DeleteSession(serverInfo.SessionId);
                Logger.WriteInfo("Deleted the duplicate Transfer IP Address, ServerName: {0}, ServerId: {1}",
                    serverInfo.Name, serverInfo.ServerId);
            }

            // Returns the deleted entries as a new list. The input list is not modified, so the
            // caller's list still contains the duplicates.
            return deleteList.ToList();
        }

        /// <summary>
        /// Returns true when any job from GetProgressAndQueuedJob reads srcFile at this server's
        /// location and writes to the given pair of directories.
        /// </summary>
        private async Task<bool> IsRunningAutoTransfer(ServerInfo serverInfo, string srcFile, string dstPath,
            string dstBackupPath)
        {
            var result = await GetProgressAndQueuedJob();
            var keyName = "src";
            var location = serverInfo.LocationName;
            var isRunning = false;
            foreach (var job in result.Models)
            {
                // First throws for a job without a src input, and the exception propagates to the
                // caller.
                var detail = job.InputDetailsList.First(x => x.Key == keyName);
                if (Utils.GetLocationFromInputSource(detail.Value).Equals(location) &&
                    Utils.GetFileNameFromInputSource(detail.Value).Equals(srcFile))
                {
                    // The directory of each destination path, taken in DestPaths order, goes into
                    // one combined string. That string must equal dstPath immediately followed by
                    // dstBackupPath. For example, a destination of "D:\a\f.mxf" contributes
                    // "D:\a".
                    var toDatas =
                        Utils.ToDataClassByXml<Ingest.MWA.Data.DestPathListData>(
                                job.InputDetailsList.First(x => x.Key == "dests").Value)
                            .DestPaths
                            .Select(x => Path.GetDirectoryName(x))
                            .SumString();
                    if (toDatas.Equals(string.Format("{0}{1}", dstPath, dstBackupPath)))
                    {
                        isRunning = true;
                        break;
                    }
                }
            }

            return isRunning;
        }
    }
}
