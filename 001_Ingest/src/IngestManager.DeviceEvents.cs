/*
 * Handles completion events from ingest server devices and turns them into MWA REST updates and
 * the manager's own public events. SetEventHandler subscribes a server's events to the handlers
 * here. For a URM server, a successful partial-file retrieval starts a transfer-job poll loop:
 * each GetTransferJob completion reports status and progress through mwaRestClient, then requests
 * the job again until it reaches a terminal status. CCU basic config completions update the
 * matching entry in the shared serverInfoList, looked up under serverInfoListLock.
 * StorePropertyListToServerInfo fills a ServerInfo from MWA name/value properties, including
 * per-port settings, and RemoveAllDelegate clears the manager's event subscribers through
 * reflection.
 */
using Ingest.Data;
using Ingest.Device;
using Ingest.MWA;
using Ingest.MWA.Data;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Utility;

namespace Ingest
{
    using CustomNameRuleInfoDictionary = Dictionary<int, CustomNameRuleInfo>;
    using CustomNameRuleInfoDictionaryEntry = KeyValuePair<int, CustomNameRuleInfo>;
    using NameRuleInfoDictionary = Dictionary<int, NameRuleInfo>;
    using NameRuleInfoDictionaryEntry = KeyValuePair<int, NameRuleInfo>;
    using PortCommonInfoDictionary = Dictionary<int, PortCommonInfo>;
    using PortCommonInfoDictionaryEntry = KeyValuePair<int, PortCommonInfo>;
    using TransferInfoDictionary = Dictionary<int, TransferInfo>;
    using TransferInfoDictionaryEntry = KeyValuePair<int, TransferInfo>;

    /// <summary>
    /// 管理のためのクラス
    /// </summary>
    public partial class IngestManager : IDisposable
    {
        /// <summary>
        /// GetCcuBasicConfig実行完了イベントの処理
        /// </summary>
        /// <param name="args">イベント引数</param>
        private async void OnGetCcuBasicConfigCompleted(GetCcuBasicConfigCompletedEventArgs args)
        {
            Logger.WriteInfo("onGetCcuBasicConfigCompleted serverId = {0}", args.ServerId);
            if (args.Exception != null)
            {
                // A failed fetch re-issues the request for the same server and does nothing else,
                // so this repeats for as long as completions carry an exception.
                GetCcuBasicConfigAsync(args.ServerId);
                return;
            }

            ServerInfo updateInfo;

            // Only the lookup runs under serverInfoListLock. updateInfo is the list's own entry,
            // so the assignments below change the shared object. An id not found in the list ends
            // the handler.
            lock (serverInfoListLock)
            {
                updateInfo = serverInfoList.FirstOrDefault(x => args.ServerId == x.ServerId);
                if (updateInfo == null)
                {
                    return;
                }
            }

            string modelName = string.Empty;
            string serialNo = string.Empty;
            string ccuNumber = string.Empty;

            // Without CcuBasicConfigData the server entry is left unchanged.
            if (args != null && args.CcuBasicConfigData != null)
            {
                modelName = args.CcuBasicConfigData.ModelName;
                serialNo = args.CcuBasicConfigData.SerialNumber;
                ccuNumber = args.CcuBasicConfigData.CCUNumber;

                // Model names other than the three matched ones fall back to HDCU5500. The
                // comparisons are exact and case-sensitive, so "hdcu3500" also maps to HDCU5500.
                ServerModel serverModel = ServerModel.HDCU5500;

                if (modelName.Equals("HDCU3500"))
                {
                    serverModel = ServerModel.HDCU3500;
                }
                else if (modelName.Equals("HDCU5000"))
                {
                    serverModel = ServerModel.HDCU5000;
                }
                else if (modelName.Equals("HDCU5500"))
                {
                    serverModel = ServerModel.HDCU5500;
                }

                // The entry is written only when the model or CCU number differs, e.g. a reported
                // HDCU5000 against a stored HDCU5500. The update is awaited before
                // GetServerInfoAsync so the re-read sees the new values.
                if (!serverModel.Equals(updateInfo.ServerModel) || !ccuNumber.Equals(updateInfo.CCUNo))
                {
                    updateInfo.ServerModel = serverModel;
                    updateInfo.CCUNo = ccuNumber;

                    await UpdateServerInfoAsync(updateInfo);
                    await GetServerInfoAsync(updateInfo.ServerId);
                }
            }
        }

        /// <summary>
        /// RetrievePartialFile実行完了イベントの処理
        /// </summary>
        /// <param name="args">イベント引数</param>
        private async void OnRetrievePartialFileCompleted(RetrievePartialFileCompletedEventArgs args)
        {
            // Both branches block the current thread for 2000 ms before reporting to MWA.
            if (args.Exception != null)
            {
                Thread.Sleep(2000);
                // サーバからエラー
                if (!string.IsNullOrEmpty(args.Exception.MessageString))
                {
                    // Only this exact server message gets code MWARC.11041006. Any other non-empty
                    // message is recorded with MWARC.00001102 and its text, and an empty message
                    // with MWARC.00001102 alone. The error path returns without starting a poll.
                    if (args.Exception.MessageString.Equals("xxxx Destination file exist."))
                    {
                        await Task.Run(() => mwaRestClient.UpdateTransferJobDataAsync(args.JobID, "ERROR",
                            "0", "0", "0", "false", "", "",
                            "MWARC.11041006", args.Exception.MessageString, "", "", ""));
                    }
                    else
                    {
                        await Task.Run(() => mwaRestClient.UpdateTransferJobDataAsync(args.JobID, "ERROR",
                            "0", "0", "0", "false", "", "",
                            "MWARC.00001102", args.Exception.MessageString, "", "", ""));
                    }
                }
                else
                {
                    await Task.Run(() => mwaRestClient.UpdateTransferJobDataAsync(args.JobID, "ERROR",
                        "0", "0", "0", "false", "", "",
                        "MWARC.00001102", "", "", "", ""));
                }
                return;
            }
            else
            {
                Thread.Sleep(2000);
                // On success only the logical and physical file paths are sent, with blank status
                // and size fields.
                await Task.Run(() => mwaRestClient.UpdateTransferJobDataAsync(args.JobID, "",
                    "", "", "", "false", "", "",
                    "", "", "", args.LogicalFilePath, "", args.PhysicalFilePath));
            }

            // Starts the poll loop: the completion lands in OnGetTransferJobCompleted, which keeps
            // requesting the job until it sees a terminal status.
            GetTransferJob(args.ServerId, args.JobID);
        }

        /// <summary>
        /// GetTransferJob実行完了イベントの処理
        /// </summary>
        /// <param name="args">イベント引数</param>
        private async void OnGetTransferJobCompleted(GetTransferJobCompletedEventArgs args)
        {
            string progress;
            if (args.Exception != null)
            {
                // Timeout発生はジョブ取得処理を再度実行する
                if (args.Exception.Detail == -4)
                {
                    Logger.WriteInfo("Timeout occured in job polling. jobId:{0}", args.JobID);
                    GetTransferJob(args.ServerId, args.JobID);
                    return;
                }
                // Any exception other than Detail -4 is recorded as ERROR with MWARC.00001102,
                // carrying the server message when there is one, and polling for this job stops.
                // The timeout case re-polls without writing anything to MWA.
                Logger.WriteError("Error occured in job polling. jobId:{0}", args.JobID);

                if (!string.IsNullOrEmpty(args.Exception.MessageString))
                {
                    await Task.Run(() => mwaRestClient.UpdateTransferJobDataAsync(args.JobID, "ERROR",
                        "0", "0", "0", "false", "", "",
                        "MWARC.00001102", args.Exception.MessageString, "", "", ""));

                }
                else
                {
                    await Task.Run(() => mwaRestClient.UpdateTransferJobDataAsync(args.JobID, "ERROR",
                        "0", "0", "0", "false", "", "",
                        "MWARC.00001102", "", "", "", ""));
                }
                return;

            }
            
            // An empty result is treated as a failure: the job is recorded as ERROR and no further
            // poll is made.
            if (args.JobDatas.Count() == 0)
            {
                Logger.WriteError("JobData nothing in job polling. jobId:{0}", args.JobID);
                await Task.Run(() => mwaRestClient.UpdateTransferJobDataAsync(args.JobID, "ERROR",
                    "0", "0", "0", "false", "", "",
                    "MWARC.00001102", "", "", "", ""));
                return;
            }

            // A first entry shorter than 500 in length is logged as header-only and handled the
            // same way as an empty result.
            if( args.JobDatas[0].Length < 500 )
            {
                Logger.WriteError("JobData only header in job polling. jobId:{0}", args.JobID);
                await Task.Run(() => mwaRestClient.UpdateTransferJobDataAsync(args.JobID, "ERROR",
                    "0", "0", "0", "false", "", "",
                    "MWARC.00001102", "", "", "", ""));
                return;
            }

            // Only the first entry is parsed. Its fields supply both the progress calculation and
            // the MWA update below.
            JobDataInfo JobData = new JobDataInfo(args.JobDatas[0]);


            // 進捗情報を計算する
            try
            {

                // Progress is the floor of transferred/total as a percentage, so 250 of 1000 gives
                // 25. Dividing by a zero total gives infinity or NaN without throwing, so the
                // zero-total branch below is what produces -1.
                double temp = Math.Floor(double.Parse(JobData.TransferedSize) / double.Parse(JobData.TotalTransferSize) * 100);
                Logger.WriteInfo("Job jobId:{0}, transferSize:{1}, totalSize:{2}", args.JobID, JobData.TransferedSize, JobData.TotalTransferSize);
                // COMPLETED forces 100 whatever the sizes. Otherwise a total of exactly "0"
                // reports -1, and other values are clamped to 0..99, so 1000 of 1000 still in
                // progress gives 99.
                if (JobData.JobStatus.Equals("COMPLETED"))
                    temp = 100;
                else
                {
                    if( JobData.TotalTransferSize.Equals("0"))
                    {
                        temp = -1;
                    }
                    else
                    { 
                        if (temp > 99)
                            temp = 99;
                        if (temp < 0)
                            temp = 0;
                    }

                }
                progress = temp.ToString();
            }
            catch (System.ArgumentNullException)
            {
                progress = "0";
            }
            catch (System.FormatException)
            {
                progress = "0";
            }
            catch (System.OverflowException)
            {
                progress = "0";
            }

            Logger.WriteInfo("Update job jobId:{0},status:{1},progress:{2}", args.JobID, JobData.JobStatus, progress);

            // Only the ERROR status forwards JobData.ErrorMessage. Every other status sends an
            // empty message with the same progress, size and time fields.
            if (JobData.JobStatus.Equals("ERROR"))
            {
                await Task.Run(() => mwaRestClient.UpdateTransferJobDataAsync(args.JobID, JobData.JobStatus,
                    progress, JobData.TransferedSize, JobData.TotalTransferSize, "false", JobData.TransferStartTime, JobData.TransferEndTime,
                    "", JobData.ErrorMessage, JobData.FileNameOnlyName, "", JobData.JobStatusUpdateTime));
            }
            else
            {
                await Task.Run(() => mwaRestClient.UpdateTransferJobDataAsync(args.JobID, JobData.JobStatus,
                    progress, JobData.TransferedSize, JobData.TotalTransferSize, "false", JobData.TransferStartTime, JobData.TransferEndTime,
                    "", "", JobData.FileNameOnlyName, "", JobData.JobStatusUpdateTime));
            }

            // 転送完了, エラー以外なら再ポーリングする
            if (JobData.JobStatus.Equals("ERROR") || JobData.JobStatus.Equals("CANCELLED") || JobData.JobStatus.Equals("CANCELLING") || JobData.JobStatus.Equals("COMPLETED"))
            {
                return;
            }

            Logger.WriteInfo("Get to jobdata. {0}", args.JobID);
            GetTransferJob(args.ServerId, args.JobID);
        }

        /// <summary>
        /// CancelTransferJob実行完了イベントの処理
        /// </summary>
        /// <param name="args">イベント引数</param>
        private async void OnCancelTransferJobCompleted(CancelTransferJobCompletedEventArgs args)
        {
            // MWAにステータスを記録する
            if (args.Exception != null)
            {
                // サーバからエラー
                if (!string.IsNullOrEmpty(args.Exception.MessageString))
                {
                    // A failed cancel is recorded as ERROR with MWARC.00001102, carrying the
                    // server message when there is one.
                    await Task.Run(() => mwaRestClient.UpdateTransferJobDataAsync(args.JobID, "ERROR",
                        "0", "0", "0", "false", "", "",
                        "MWARC.00001102", args.Exception.MessageString, "", "", ""));

                }
                else
                {
                    await Task.Run(() => mwaRestClient.UpdateTransferJobDataAsync(args.JobID, "ERROR",
                        "0", "0", "0", "false", "", "",
                        "MWARC.00001102", "", "", "", ""));
                }
            }
            else
            {
                Logger.WriteInfo("Received cancel transfer. jobId:{0}", args.JobID);
                // On success the cancellation is passed to mwaRestClient.CancelTransferJob without
                // awaiting. A running poll loop for the job ends only when a poll reports
                // CANCELLING or CANCELLED.
                mwaRestClient.CancelTransferJob(args.JobID);
            }
        }




        /// <summary>
        /// GetServerInfo実行完了イベント処理
        /// </summary>
        /// <param name="serverInfoList">サーバー情報リスト</param>
        private void OnGetServerInfoCompleted(List<ServerInfo> serverInfoList)
        {
            // These forwarders wrap the result in event args and raise the public event. With no
            // subscribers, the null-conditional call does nothing.
            GetServerInfoCompleted?.Invoke(this, new ServerInfoListEventArgs(serverInfoList));
        }

        /// <summary>
        /// GetSingleServerInfo実行完了イベント処理
        /// </summary>
        /// <param name="serverInfo">サーバー情報</param>
        private void OnGetSingleServerInfoCompleted(ServerInfo serverInfo)
        {
            // Single-server results use MWA.ServerInfoEventArgs, as do the delete, register and
            // update forwarders below.
            GetSingleServerInfoCompleted?.Invoke(this, new MWA.ServerInfoEventArgs(serverInfo));
        }

        /// <summary>
        /// DeleteServerInfo実行完了イベント処理
        /// </summary>
        /// <param name="deletedServerInfo">削除したサーバー情報</param>
        private void OnDeleteServerInfoCompleted(ServerInfo deletedServerInfo)
        {
            DeleteServerInfoCompleted?.Invoke(this, new MWA.ServerInfoEventArgs(deletedServerInfo));
        }

        /// <summary>
        /// RegisterServerInfo実行完了イベント処理
        /// </summary>
        /// <param name="registeredServerInfo">登録したサーバー情報</param>
        private void OnRegisterServerInfoCompleted(ServerInfo registeredServerInfo)
        {
            RegisterServerInfoCompleted?.Invoke(this, new MWA.ServerInfoEventArgs(registeredServerInfo));
        }

        /// <summary>
        /// UpdateServerInfo実行完了イベント処理
        /// </summary>
        /// <param name="updatedServerInfo">更新したサーバー情報</param>
        private void OnUpdateServerInfoCompleted(ServerInfo updatedServerInfo)
        {
            UpdateServerInfoCompleted?.Invoke(this, new MWA.ServerInfoEventArgs(updatedServerInfo));
        }

        /// <summary>
        /// UpdateServerInfoList実行完了イベント処理
        /// </summary>
        /// <param name="updatedServerInfoList">更新したサーバー情報リスト</param>
        private void OnUpdateServerInfoListCompleted(List<ServerInfo> updatedServerInfoList)
        {
            UpdateServerInfoListCompleted?.Invoke(this, new ServerInfoListEventArgs(updatedServerInfoList));
        }

        /// <summary>
        /// すべてのデリゲート解除
        /// </summary>
        private void RemoveAllDelegate()
        {
            Logger.WriteDebug();
            // すべてのイベント情報を取得
            EventInfo[] events = typeof(IngestManager).GetEvents();
            // GetEvents returns the public events of IngestManager, each matched to a private
            // instance field of the same name, which is where C# keeps a field-like event's
            // delegate.
            foreach (EventInfo eventInfo in events)
            {
                Logger.WriteDebug($"EventInfo: {eventInfo.Name}");

                // イベントに割り当てられているデリゲートのバックアップを取得
                FieldInfo field = GetType().GetField(eventInfo.Name, BindingFlags.NonPublic | BindingFlags.Instance);
                // The as-cast gives null for events whose delegate type is not EventHandler; for
                // those RemoveDelegate does nothing and null is written back. For EventHandler
                // events every handler is removed first, so the field ends up null in both cases.
                EventHandler handler = field.GetValue(this) as
                        EventHandler;
                // デリゲートを解除
                RemoveDelegate(ref handler);
                field.SetValue(this, handler);
            }
        }

        /// <summary>
        /// デリゲートを解除
        /// </summary>
        /// <param name="handler">EventHandler</param>
        private void RemoveDelegate(ref EventHandler handler)
        {
            // GetInvocationList returns a snapshot, so removing entries inside the loop is
            // allowed. After the last removal the ref parameter holds null, and the caller writes
            // that back to the event field.
            Logger.WriteDebug();
            // nullの場合は、デリゲートそのものが存在しない
            if (handler == null)
                return;

            // イベントに割り当てられているすべてのデリゲートの情報を取得
            foreach (Delegate del in (handler).GetInvocationList())
            {
                // デリゲートを解除
                handler = (EventHandler)Delegate.Remove(handler, del as EventHandler);
            }
        }

        /// <summary>
        /// Joins each pair as key=value separated by '&amp;', without escaping, e.g. a=1 and b=x y
        /// give "a=1&amp;b=x y". A key holding several values yields them comma-separated, as
        /// NameValueCollection's indexer returns them.
        /// </summary>
        private string ToQueryString(NameValueCollection collection)
        {
            return string.Join("&", collection.AllKeys.Select(x => $"{x}={collection[x]}").ToArray());
        }

        /// <summary>
        /// イベント処理メソッドを登録
        /// </summary>
        /// <param name="ingestServer">対象に設定するIngestServerオブジェクト</param>
        private void SetEventHandler(IngestServer ingestServer)
        {
            // A null server is ignored. Each call adds new anonymous subscriptions, so calling it
            // twice for one server runs every handler twice.
            if (ingestServer != null)
            {
                // On connect, the CCU basic config request is issued before OnConnectCompleted
                // runs. Its completion reaches OnGetCcuBasicConfigCompleted only for UrmServer,
                // the one type subscribed to that event below.
                ingestServer.ConnectCompleted += (sender, e) =>
                    {
                        // GetCcuBasicConfig
                        GetCcuBasicConfigAsync(e.ServerId);
                        // OnConnectCompleted
                        OnConnectCompleted(e);
                    };

                ingestServer.DisconnectCompleted += (sender, e) =>
                    {
                        OnDisconnectCompleted(e);
                    };

                ingestServer.RefreshCompleted += (sender, e) =>
                    {
                        OnRefreshCompleted(e);
                    };

                ingestServer.StartRecordingCompleted += (sender, e) =>
                    {
                        OnStartRecordingCompleted(e);
                    };

                ingestServer.StopRecordingCompleted += (sender, e) =>
                    {
                        OnStopRecordingCompleted(e);
                    };

                ingestServer.HasProxyChanged += (sender, e) =>
                    {
                        OnHasProxyChanged(e);
                    };

                ingestServer.GangListChanged += (sender, e) =>
                    {
                        OnGangListChanged(e);
                    };

                // PWS4400Server adds only the remaining-time event. UrmServer adds remaining time
                // plus the NAS, CCU, warning, mount, format and folder events, and the
                // partial-file, transfer-job and cancel events that drive the job poll loop. Other
                // server types get only the common events.
                if (ingestServer is PWS4400Server)
                {
                    (ingestServer as PWS4400Server).GetRemainingTimeCompleted += (sender, e) =>
                    {
                        OnGetRemainingTimeCompleted(e);
                    };
                }
                else if (ingestServer is UrmServer)
                {
                    (ingestServer as UrmServer).GetRemainingTimeCompleted += (sender, e) =>
                    {
                        OnGetRemainingTimeCompleted(e);
                    };

                    (ingestServer as UrmServer).GetExternalClipListCompleted += (sender, e) =>
                    {
                        OnGetExternalClipListCompleted(e);
                    };

                    (ingestServer as UrmServer).GetNasTransferDestPathConfigCompleted += (sender, e) =>
                    {
                        OnGetNasTransferDestPathConfigCompleted(e);
                    };

                    (ingestServer as UrmServer).GetCcuBasicConfigCompleted += (sender, e) =>
                    {
                        OnGetCcuBasicConfigCompleted(e);
                    };

                    (ingestServer as UrmServer).GetWarningCompleted += (sender, e) =>
                    {
                        OnGetWarningCompleted(e);
                    };

                    (ingestServer as UrmServer).MountCompleted += (sender, e) =>
                    {
                        OnMountCompleted(e);
                    };

                    (ingestServer as UrmServer).UnMountCompleted += (sender, e) =>
                    {
                        OnUnMountCompleted(e);
                    };

                    (ingestServer as UrmServer).FormatCompleted += (sender, e) =>
                    {
                        OnFormatCompleted(e);
                    };

                    (ingestServer as UrmServer).NewFolderCompleted += (sender, e) =>
                    {
                        OnNewFolderCompleted(e);
                    };

                    (ingestServer as UrmServer).RetrievePartialFileCompleted += (sender, e) =>
                    {
                        OnRetrievePartialFileCompleted(e);
                    };

                    (ingestServer as UrmServer).GetTransferJobCompleted += (sender, e) =>
                    {
                        OnGetTransferJobCompleted(e);
                    };

                    (ingestServer as UrmServer).CancelTransferJobCompleted += (sender, e) =>
                    {
                        OnCancelTransferJobCompleted(e);
                    };
                }

                // Open and close clip subscribe method groups directly, unlike the lambdas around
                // them.
                ingestServer.OpenClipCompleted += OnIngestServerOpenClipCompleted;
                ingestServer.CloseClipCompleted += OnIngestServerCloseClipCompleted;
                ingestServer.StartPlaybackCompleted += (sender, e) => OnStartPlaybackCompleted(e);
                ingestServer.StopPlaybackCompleted += (sender, e) => OnStopPlaybackCompleted(e);
                ingestServer.AudioLevelChanged += (sender, e) =>
                {
                    OnAudioLevelChanged(e);
                };

                ingestServer.StatusChanged += (sender, e) =>
                {
                    OnStatusChanged(e);
                };

                ingestServer.SpeedChanged += (sender, e) =>
                {
                    OnSpeedChanged(e);
                };

                ingestServer.CurrentTimecodeChanged += (sender, e) =>
                {
                    OnCurrentTimecodeChanged(e);
                };

                ingestServer.FileTimecodeChanged += (sender, e) =>
                {
                    OnFileTimecodeChanged(e);
                };

                ingestServer.CurrentFrameChanged += (sender, e) =>
                {
                    OnCurrentFrameChanged(e);
                };

                ingestServer.FrameCountChanged += (sender, e) =>
                {
                    OnFrameCountChanged(e);
                };

                ingestServer.LoopChanged += (sernder, e) =>
                {
                    OnLoopChanged(e);
                };

                ingestServer.ClipInfoChanged += (sender, e) =>
                {
                    OnClipInfoChanged(e);
                };

                ingestServer.GetClipListCompleted += (sender, e) =>
                {
                    OnGetClipListCompleted(e);
                };

                ingestServer.GetClipInfoCompleted += (sender, e) =>
                {
                    OnGetClipInfoCompleted(e);
                };

                ingestServer.DeleteCompleted += (sender, e) =>
                {
                    OnDeleteCompleted(e);
                };

                ingestServer.RenameCompleted += (sender, e) =>
                {
                    OnRenameCompleted(e);
                };

                ingestServer.CapacityChanged += (sender, e) =>
                {
                    OnCapacityChanged(e);
                };

                ingestServer.AvailableSizeChanged += (sender, e) =>
                {
                    OnAvailableSizeChanged(e);
                };

                ingestServer.GetStoragePropertyCompleted += (sender, e) =>
                {
                    OnGetStoragePropertyCompleted(e);
                };

                ingestServer.VideoChanged += (sender, e) =>
                {
                    OnVideoChanged(e);
                };

                ingestServer.FilePathChanged += (sender, e) =>
                {
                    OnFilePathChanged(e);
                };

                // Product changes go to UpdateLocationByProductChanged instead of an On...
                // forwarder.
                ingestServer.ProductChanged += (sender, e) =>
                {
                    UpdateLocationByProductChanged(e);
                };
            }
        }

        /// <summary>
        /// 指定したサーバーIDのサーバーがサーバーが管理リストに存在しているかの判定処理
        /// </summary>
        /// <param name="serverId">判定するサーバーのID</param>
        /// <returns>True -> 管理リストに存在していない</returns>
        private bool IsOutOfRange(int serverId)
        {
            try
            {
                // serverId indexes both serverInfoList and ingestServerList, so it must be below
                // both counts. With 3 server infos and 2 ingest servers, id 2 is out of range.
                if (serverId < 0 || serverId >= serverInfoList.Count() || serverId >= ingestServerList.Count())
                {
                    return true;
                }

                // An entry flagged Removed in either list also counts as out of range, even though
                // it still occupies its index.
                if (serverInfoList[serverId].Removed || ingestServerList[serverId].Removed)
                {
                    return true;
                }

            }
            catch (Exception ex)
            {
                // Any exception during the check is logged through WriteLogIgnore and treated as
                // out of range, so callers skip the server instead of failing.
                WriteLogIgnore(ex);
                return true;
            }


            return false;
        }

        /// <summary>
        /// MWAのサーバー情報をサーバー情報へ変換処理
        /// </summary>
        /// <param name="list">変換するMWAのサーバー情報</param>
        /// <param name="serverInfo">変換したサーバー情報</param>
        private void StorePropertyListToServerInfo(List<MWA.Data.PropertyInfo> list, ref ServerInfo serverInfo)
        {
            // Port properties are named R, one character, underscore, key: "R2_ReelNo" gives index
            // "2" and param "ReelNo". Names that don't match leave index empty and are handled
            // only by the server-level checks.
            Regex regex = new Regex("^R(?<index>.)_(?<param>.*)$");

            // Properties are applied in list order, so a later duplicate name overwrites an
            // earlier value. A value that fails TryParse leaves the existing field unchanged.
            foreach (MWA.Data.PropertyInfo property in list)
            {
                // 撮影ロケーションに関する情報
                if (property.Name.Equals(ProviderPropertyKeys.location.ToString()))
                {
                    serverInfo.LocationName = property.Value;
                }

                // サーバのクリップ命名規則情報
                if (property.Name.Equals(ProviderPropertyKeys.namingRuleType.ToString()))
                {
                    // Enum.TryParse here is case-sensitive by default. When parsing fails,
                    // serverInfo.NamingRuleType is not assigned.
                    NamingRuleType namingRuleType = NamingRuleType.F55;
                    if (Enum.TryParse(property.Value, out namingRuleType))
                    {
                        serverInfo.NamingRuleType = namingRuleType;
                    }
                }

                // 入力ポート数情報
                if (property.Name.Equals(ProviderPropertyKeys.inputPortCount.ToString()))
                {
                    int inputPortCount = 0;
                    if (int.TryParse(property.Value, out inputPortCount))
                    {
                        serverInfo.InputPortCount = inputPortCount;
                    }
                }
                // 出力ポート数情報
                if (property.Name.Equals(ProviderPropertyKeys.outputPortCount.ToString()))
                {
                    int outputPortCount = 0;
                    if (int.TryParse(property.Value, out outputPortCount))
                    {
                        serverInfo.OutputPortCount = outputPortCount;
                    }
                }

                if (property.Name.Equals(ProviderPropertyKeys.ccuNo.ToString()))
                {
                    serverInfo.CCUNo = property.Value;
                }

                // ポートのプロパティ
                GroupCollection groups = regex.Match(property.Name).Groups;
                if (!string.IsNullOrEmpty(groups["index"].Value))
                {
                    // The port number parsed from the single index character keys all four
                    // per-port dictionaries.
                    int portNo = int.Parse(groups["index"].Value);

                    // The transfer and name-rule entries are added as a pair when either is
                    // absent. The custom name-rule and port-common entries are added separately,
                    // so the first property seen for a port creates its entries.
                    if (!serverInfo.TransferInfoDictionary.ContainsKey(portNo) ||
                        !serverInfo.NameRuleInfoDictionary.ContainsKey(portNo))
                    {
                        serverInfo.TransferInfoDictionary.Add(portNo, new TransferInfo());
                        serverInfo.NameRuleInfoDictionary.Add(portNo, new NameRuleInfo());
                    }

                    // カスタム命名規則情報を格納
                    if (!serverInfo.CustomNameRuleInfoDictionary.ContainsKey(portNo))
                    {
                        serverInfo.CustomNameRuleInfoDictionary.Add(portNo, new CustomNameRuleInfo());
                    }

                    // ポート情報を格納
                    if (!serverInfo.PortCommonInfoDictionary.ContainsKey(portNo))
                    {
                        serverInfo.PortCommonInfoDictionary.Add(portNo, new PortCommonInfo());
                    }

                    ProviderPortPropertyKeys propertyKey = ProviderPortPropertyKeys.CamID;
                    // Param names that are not ProviderPortPropertyKeys members are skipped.
                    // Recognised keys write to the entry for their port.
                    if (Enum.TryParse(groups["param"].Value, out propertyKey))
                    {
                        switch (propertyKey)
                        {
                            case ProviderPortPropertyKeys.CamID:
                                {
                                    serverInfo.NameRuleInfoDictionary[portNo].CameraId = property.Value;
                                }
                                break;

                            // ReelNo and ShotNo keep their previous value when the text is not an
                            // integer, e.g. "07" parses to 7 but "A7" is ignored.
                            case ProviderPortPropertyKeys.ReelNo:
                                {
                                    int reelNo = 0;
                                    if (int.TryParse(property.Value, out reelNo))
                                    {
                                        serverInfo.NameRuleInfoDictionary[portNo].ReelNo = reelNo;
                                    }
                                }
                                break;

                            case ProviderPortPropertyKeys.CameraPosition:
                                {
                                    // CameraPosition is parsed by enum member name, and an unknown
                                    // name leaves the old position.
                                    CameraPosition cameraPosition;
                                    if (Enum.TryParse(property.Value, out cameraPosition))
                                    {
                                        serverInfo.NameRuleInfoDictionary[portNo].CameraPosition = cameraPosition;
                                    }
                                }
                                break;

                            case ProviderPortPropertyKeys.ShotNo:
                                {
                                    int shotNo = 0;
                                    if (int.TryParse(property.Value, out shotNo))
                                    {
                                        serverInfo.NameRuleInfoDictionary[portNo].ShotNo = shotNo;
                                    }
                                }
                                break;

                            case ProviderPortPropertyKeys.Main_Destination:
                                {
                                    serverInfo.TransferInfoDictionary[portNo].MainDestination = property.Value;
                                }
                                break;

                            // Backup destinations turn a null value into an empty string. Main and
                            // sub destinations store the value as given, null included.
                            case ProviderPortPropertyKeys.Main_Backup_Destination:
                                {
                                    serverInfo.TransferInfoDictionary[portNo].MainBackupDestination = property.Value ?? string.Empty;
                                }
                                break;

                            case ProviderPortPropertyKeys.Sub_Destinaiton:
                                {
                                    serverInfo.TransferInfoDictionary[portNo].SubDestination = property.Value;
                                }
                                break;

                            case ProviderPortPropertyKeys.Sub_Backup_Destinaiton:
                                {
                                    serverInfo.TransferInfoDictionary[portNo].SubBackupDestination = property.Value ?? string.Empty;
                                }
                                break;

                            // AutoTransfer and IsFavorite accept what bool.TryParse accepts:
                            // "true" or "false" in any case, with surrounding spaces allowed.
                            // Other text leaves the flag unchanged.
                            case ProviderPortPropertyKeys.AutoTransfer:
                                {
                                    bool autoTransfer;
                                    if (bool.TryParse(property.Value, out autoTransfer))
                                    {
                                        serverInfo.TransferInfoDictionary[portNo].AutoTransfer = autoTransfer;
                                    }
                                }
                                break;

                            case ProviderPortPropertyKeys.RuleExpression:
                                {
                                    serverInfo.CustomNameRuleInfoDictionary[portNo].RuleExpression = property.Value;
                                }
                                break;

                            case ProviderPortPropertyKeys.IsFavorite:
                                {
                                    bool isFavorite;
                                    if (bool.TryParse(property.Value, out isFavorite))
                                    {
                                        serverInfo.PortCommonInfoDictionary[portNo].IsFavorite = isFavorite;
                                    }
                                }
                                break;

                            default:
                                break;
                        }
                    }
                }
            }
        }
    }
}
