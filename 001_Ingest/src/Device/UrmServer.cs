/*
 * Adds URM-series storage handling to IngestServer. When the server reports its objects, one
 * wrapper object is created for each URM or PWS4000 series entry, and its position in
 * urmSeriesObjectList becomes the storage id used by requests and replies. Requests check that
 * index, and some first ask CommandPool whether they may be sent, returning 0 when held back.
 * Replies arrive as wrapper events and are mapped from the sender's Id back to the storage index.
 * File listings are parsed, and the results are raised to subscribers on a pool thread. Some
 * completions then reissue their request when CommandPool reports a waiting entry.
 */
using NDCPWrapper;
using NDCPWrapper.UrmSeries;
using System;
using System.Collections.Generic;
using Utility;

namespace Ingest.Device
{
    internal class UrmServer : IngestServer
    {
        /// <summary>
        /// Wrapper objects kept in creation order; an index into this list is the storageId that
        /// requests take and that reply handlers recover with FindIndex on the sender's Id.
        /// CreateObject fills the list and DeleteAllUrmSeriesObject empties it.
        /// </summary>
        private List<UrmSeriesObject> urmSeriesObjectList;

        #region Events

        /// <summary>
        /// These events are raised from Task.Run, so subscribers run on a pool thread rather than
        /// on the thread that received the reply.
        /// </summary>
        public event EventHandler<GetExternalClipListCompletedEventArgs> GetExternalClipListCompleted;
        public event EventHandler<GetNasTransferDestPathConfigCompletedEventArgs> GetNasTransferDestPathConfigCompleted;
        public event EventHandler<GetCcuBasicConfigCompletedEventArgs> GetCcuBasicConfigCompleted;
        public event EventHandler<GetWarningCompletedEventArgs> GetWarningCompleted;
        public event EventHandler<GetRemainingTimeCompletedEventArgs> GetRemainingTimeCompleted;

        #endregion

        /// <summary>
        /// The list starts empty; storage indices become valid only after CreateObject has run for
        /// this connection.
        /// </summary>
        public UrmServer(int serverId, WSClient client) : base(serverId, client)
        {
            urmSeriesObjectList = new List<UrmSeriesObject>();
        }

        #region Connect and Disconnect

        /// <summary>
        /// Wrapper objects are unsubscribed and disposed before the base disconnect, so their reply
        /// events no longer reach this class's handlers.
        /// </summary>
        public override void DisconnectAsync()
        {
            DeleteAllUrmSeriesObject();
            base.DisconnectAsync();
        }

        #endregion

        #region Request

        /// <summary>
        /// Returns 0 without sending when CommandPool does not grant the "GetClipList" key for this
        /// server. Otherwise it returns the wrapper's result for a request with an empty path. A
        /// storageId at or past the list count throws ArgumentOutOfRangeException; for example,
        /// with two objects, storageId 2 throws.
        /// </summary>
        public override uint GetClipListAsync(int storageId)
        {
            if (storageId >= urmSeriesObjectList.Count)
            {
                throw new ArgumentOutOfRangeException();
            }
            else if (this.CommandPool.RegistAndGetCandidate("GetClipList", ServerId.ToString()))
            {
                return urmSeriesObjectList[storageId].GetClipList("");
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Sent directly, with no CommandPool check. The reply handler later looks for a waiting
        /// entry keyed "GetExternalClipList_" plus the directory path to decide whether to resend.
        /// </summary>
        public override uint GetExternalClipListAsync(int storageId, string path)
        {
            if (storageId >= urmSeriesObjectList.Count)
            {
                throw new ArgumentOutOfRangeException();
            }
            else
            {
                Logger.WriteInfo("storageId: {0}, path: {1}", storageId, path);

                return urmSeriesObjectList[storageId].GetExternalClipList(path);
            }
        }

        /// <summary>
        /// Follows the same pattern as the clip list request, using the
        /// "GetNasTransferDestPathConfig" key. The reply handler removes that key and calls this
        /// method again if an entry was waiting.
        /// </summary>
        public override uint GetNasTransferDestPathConfigAsync(int storageId)
        {
            if (storageId >= urmSeriesObjectList.Count)
            {
                throw new ArgumentOutOfRangeException();
            }
            else if (this.CommandPool.RegistAndGetCandidate("GetNasTransferDestPathConfig", ServerId.ToString()))
            {
                Logger.WriteInfo("storageId: {0}", storageId);

                return urmSeriesObjectList[storageId].GetNasTransferDestPathConfig();
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Takes no storage index, yet the reply is still tagged with the list index of the object
        /// that sent it.
        /// </summary>
        public override void GetCcuBasicConfigAsync()
        {
            // UrmSeriesが持つオブジェクトは、CcuObject1つであり、すべてのUrmSeries毎に持つわけではないので、0固定
            urmSeriesObjectList[0].GetCcuBasicConfig();
        }

        /// <summary>
        /// No CommandPool check happens here, but OnGetWarningCompleted resends through this method
        /// when the "GetWarning" key has a waiting entry.
        /// </summary>
        public override uint GetWarningAsync(int storageId)
        {
            if (storageId >= urmSeriesObjectList.Count)
            {
                throw new ArgumentOutOfRangeException();
            }
            else
            {
                return urmSeriesObjectList[storageId].GetWarning();
            }
        }

        /// <summary>
        /// Collects the object ids of the given ports that are shown (IsDisplay), looking first in
        /// the capturer table and then in the RP table; a port found in neither table, or not
        /// shown, adds nothing. For example, ports 1 and 2, where only 1 is a displayed capturer,
        /// send a one-element list. The reply is matched by message id rather than by storage
        /// index.
        /// </summary>
        public uint GetRemainingTimeAsync(int index, List<int> portIdList)
        {
            Logger.WriteDebug("index: {0}", index);

            if (index >= urmSeriesObjectList.Count)
            {
                throw new ArgumentOutOfRangeException();
            }
            else
            {
                // object-id のリストを作る
                List<string> objectIdList = new List<string>();
                // The return statements end only the current lambda call, so a displayed capturer
                // port is never also looked up as an RP port.
                portIdList.ForEach(o =>
                {
                    CapturerPortInfo portInfo;
                    CapturerPortInfoDictionary.TryGetValue(o, out portInfo);
                    if (portInfo != null && portInfo.IsDisplay)
                    {
                        objectIdList.Add(portInfo.ObjectId);
                        return;
                    }

                    RpPortInfo rpPortInfo;
                    RpPortInfoDictionary.TryGetValue(o, out rpPortInfo);
                    if (rpPortInfo != null && rpPortInfo.IsDisplay)
                    {
                        objectIdList.Add(rpPortInfo.ObjectId);
                        return;
                    }
                });

                return urmSeriesObjectList[index].GetRemainingTime(objectIdList);
            }
        }
        #endregion

        #region Override Parse

        /// <summary>
        /// Runs when the server reports its object list. Old wrappers are dropped first so that a
        /// repeat call leaves no stale entries ahead of the new ones. Then the base builds its own
        /// objects and system info is requested.
        /// </summary>
        protected override void CreateObject(List<ObjectInfo> objectInfo)
        {
            Logger.WriteDebug("ServerId: {0}", this.ServerId);

            DeleteAllUrmSeriesObject();
            base.CreateObject(objectInfo);

            this.GetSystemInfoAsync();

            // Only the first class name of each entry is checked, and PWS4000Series and UrmSeries
            // both create the same wrapper. The order of matches fixes the storage ids: the first
            // match is storage 0, the second is storage 1.
            objectInfo.ForEach(o =>
            {
                switch (o.ClassName[0])
                {
                    case "PWS4000Series":
                        CreateUrmSeriesObject(o.Id);
                        break;

                    case "UrmSeries":
                        CreateUrmSeriesObject(o.Id);
                        break;
                }
            });
        }

        /// <summary>
        /// Returns null for null input; otherwise it returns the lines that Parse accepts. A line
        /// that throws is logged and left out, so the result can be shorter than the input, or even
        /// empty.
        /// </summary>
        protected override List<FileInfo> ParseOnGetClipList(List<string> input)
        {
            if (input == null)
            {
                Logger.WriteWarn("ClipList is null!");
                return null;
            }

            List<FileInfo> clipList = new List<FileInfo>();
            input.ForEach(o =>
            {
                try
                {
                    clipList.Add(Parse(o));
                }
                catch
                {
                    Logger.WriteWarn("Invalid server file. cannot parse. {0}", o);
                }
            });

            return clipList;
        }

        /// <summary>
        /// Uses the same rules as ParseOnGetClipList, applied to external storage listings.
        /// </summary>
        protected override List<FileInfo> ParseOnGetExternalClipList(List<string> input)
        {
            if (input == null)
            {
                Logger.WriteWarn("ClipList is null!");
                return null;
            }

            List<FileInfo> clipList = new List<FileInfo>();
            input.ForEach(o =>
            {
                try
                {
                    clipList.Add(Parse(o));
                }
                catch
                {
                    Logger.WriteWarn("Invalid server file. cannot parse. {0}", o);
                }
            });

            return clipList;
        }

        #endregion

        #region Create Object

        /// <summary>
        /// Creates the wrapper through the connection, starts its listener and wires all six reply
        /// events before adding it. Its storage id is therefore the list count just before the Add.
        /// </summary>
        private void CreateUrmSeriesObject(string id)
        {
            UrmSeriesObject urmSeriesObject = this.Connection.CreateUrmSeriesObject(id);
            urmSeriesObject.InitializeListener();
            urmSeriesObject.GetClipListResponseReceived += OnUrmSeriesGetClipList;
            urmSeriesObject.GetExternalClipListResponseReceived += OnUrmSeriesGetExternalClipList;
            urmSeriesObject.GetNasTransferDestPathConfigResponseReceived += OnUrmSeriesGetNasTransferDestPathConfig;
            urmSeriesObject.GetCcuBasicConfigResponseReceived += OnUrmSeriesGetCcuBasicConfig;
            urmSeriesObject.GetWarningResponseReceived += OnUrmSeriesGetWarning;
            urmSeriesObject.GetRemainingTimeResponseReceived += OnUrmSeriesGetRemainingTime;

            urmSeriesObjectList.Add(urmSeriesObject);
        }

        #endregion

        #region Dispose Object

        /// <summary>
        /// Walks backwards because each pass removes the current item, which would shift later
        /// indices in a forward loop. Handlers are detached before Dispose. A Dispose that throws
        /// InvalidOperationException is logged, and the loop goes on to release the rest.
        /// </summary>
        private void DeleteAllUrmSeriesObject()
        {
            Logger.WriteDebug("ServerId: {0}", this.ServerId);

            for (int i = urmSeriesObjectList.Count - 1; i > -1; i--)
            {
                UrmSeriesObject urmSeriesObject = urmSeriesObjectList[i];
                urmSeriesObject.GetClipListResponseReceived -= OnUrmSeriesGetClipList;
                urmSeriesObject.GetExternalClipListResponseReceived -= OnUrmSeriesGetExternalClipList;
                urmSeriesObject.GetNasTransferDestPathConfigResponseReceived -= OnUrmSeriesGetNasTransferDestPathConfig;
                urmSeriesObject.GetCcuBasicConfigResponseReceived -= OnUrmSeriesGetCcuBasicConfig;
                urmSeriesObject.GetWarningResponseReceived -= OnUrmSeriesGetWarning;
                urmSeriesObject.GetRemainingTimeResponseReceived -= OnUrmSeriesGetRemainingTime;
                urmSeriesObjectList.Remove(urmSeriesObject);

                try
                {
                    urmSeriesObject.Dispose();
                }
                catch (InvalidOperationException ex)
                {
                    Logger.WriteWarn("Release Failed. {0} : {1}", ex.Message, ex.StackTrace);
                }
            }
        }

        #endregion

        #region Events (work as a receiver of NDCPWrapper)

        /// <summary>
        /// Recovers the storage id from the sender's Id; a sender no longer in the list (-1) or a
        /// null argument drops the reply without notice. On success the parsed list is passed on;
        /// on failure null is passed with the exception.
        /// </summary>
        private void OnUrmSeriesGetClipList(object sender, GetClipListResponseReceivedEventArgs e)
        {
            if (sender is UrmSeriesObject)
            {
                string objId = (sender as UrmSeriesObject).Id;
                int storageId = urmSeriesObjectList.FindIndex(o => o.Id == objId);

                if (storageId != -1 && e != null)
                {
                    if (e.Exception == null)
                    {
                        List<FileInfo> clipList = ParseOnGetClipList(e.ClipList);
                        OnGetClipListCompleted(storageId, clipList, null);
                    }
                    else
                    {
                        Logger.WriteWarn("Id: {0}, Code: {1}, Detail: {2}, Message: {3}",
                            ServerId, e.Exception.Code, e.Exception.Detail, e.Exception.Message);
                        OnGetClipListCompleted(storageId, null, e.Exception);
                    }
                }
            }
        }

        /// <summary>
        /// Maps the sender the same way as the clip list reply. The directory path is passed on in
        /// both outcomes because the completion uses it to build the CommandPool key.
        /// </summary>
        private void OnUrmSeriesGetExternalClipList(object sender, GetExternalClipListResponseReceivedEventArgs e)
        {
            if (sender is UrmSeriesObject)
            {
                string objId = (sender as UrmSeriesObject).Id;
                int storageId = urmSeriesObjectList.FindIndex(o => o.Id == objId);

                if (storageId != -1 && e != null)
                {
                    if (e.Exception == null)
                    {
                        List<FileInfo> clipList = ParseOnGetExternalClipList(e.ClipList);
                        OnGetExternalClipListCompleted(storageId, e.DirectoryPath, clipList, null);
                    }
                    else
                    {
                        Logger.WriteWarn("Id: {0}, Code: {1}, Detail: {2}, Message: {3}, DirectoryPath: {4}",
                            ServerId, e.Exception.Code, e.Exception.Detail, e.Exception.Message, e.DirectoryPath);
                        OnGetExternalClipListCompleted(storageId, e.DirectoryPath, null, e.Exception);
                    }
                }
            }
        }

        /// <summary>
        /// Hands over the raw config strings without parsing them; on failure the list is null.
        /// </summary>
        private void OnUrmSeriesGetNasTransferDestPathConfig(object sender, GetNasTransferDestPathConfigReceivedEventArgs e)
        {
            if (sender is UrmSeriesObject)
            {
                string objId = (sender as UrmSeriesObject).Id;
                int storageId = urmSeriesObjectList.FindIndex(o => o.Id == objId);

                if (storageId != -1 && e != null)
                {
                    if (e.Exception == null)
                    {
                        List<string> configList = e.ConfigList;
                        OnGetNasTransferDestPathConfig(storageId, configList, null);
                    }
                    else
                    {
                        Logger.WriteWarn("Id: {0}, Code: {1}, Detail: {2}, Message: {3}",
                            ServerId, e.Exception.Code, e.Exception.Detail, e.Exception.Message);
                        OnGetNasTransferDestPathConfig(storageId, null, e.Exception);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the other replies, the config data is forwarded even when an exception is
        /// present.
        /// </summary>
        private void OnUrmSeriesGetCcuBasicConfig(object sender, GetCcuBasicConfigReceivedEventArgs e)
        {
            Logger.WriteInfo("CcuBasicConfigData:{0}", e.CcuBasicConfigData);

            if (sender is UrmSeriesObject)
            {
                string objId = (sender as UrmSeriesObject).Id;
                int storageId = urmSeriesObjectList.FindIndex(o => o.Id == objId);

                if (storageId != -1 && e != null)
                {
                    if (e.Exception == null)
                    {
                        OnGetCcuBasicConfig(storageId, e.CcuBasicConfigData, null);
                    }
                    else
                    {
                        Logger.WriteWarn("Id: {0}, Code: {1}, Detail: {2}, Message: {3}",
                            ServerId, e.Exception.Code, e.Exception.Detail, e.Exception.Message);
                        OnGetCcuBasicConfig(storageId, e.CcuBasicConfigData, e.Exception);
                    }
                }
            }
        }

        /// <summary>
        /// On failure the storage flags and alias names are still forwarded together with the
        /// exception.
        /// </summary>
        private void OnUrmSeriesGetWarning(object sender, GetWarningResponseReceivedEventArgs e)
        {
            if (sender is UrmSeriesObject)
            {
                string objId = (sender as UrmSeriesObject).Id;
                int storageId = urmSeriesObjectList.FindIndex(o => o.Id == objId);

                if (storageId != -1 && e != null)
                {
                    if (e.Exception == null)
                    {
                        OnGetWarningCompleted(
                            storageId,
                            e.ExternalStorage1, e.ExternalStorage2,
                            e.NasStorage1, e.NasStorage2, e.NasStorage3,
                            e.NasAliasName1, e.NasAliasName2, e.NasAliasName3);
                    }
                    else
                    {
                        Logger.WriteWarn("Id: {0}, Code: {1}, Detail: {2}, Message: {3}",
                            ServerId, e.Exception.Code, e.Exception.Detail, e.Exception.Message);
                        OnGetWarningCompleted(
                            storageId,
                            e.ExternalStorage1, e.ExternalStorage2,
                            e.NasStorage1, e.NasStorage2, e.NasStorage3,
                            e.NasAliasName1, e.NasAliasName2, e.NasAliasName3,
                            e.Exception);
                    }
                }
            }
        }

        /// <summary>
        /// Does no storage id lookup; the result is tied to its request by MessageId. Only code
        /// 40002 replaces the value, with -1; any other exception still forwards e.RemainingTime.
        /// </summary>
        private void OnUrmSeriesGetRemainingTime(object sender, GetRemainingTimeReceivedEventArgs e)
        {
            if (sender is UrmSeriesObject)
            {
                string objId = (sender as UrmSeriesObject).Id;

                // データがない場合最終録画のRemainingTime値が代入される為、システムエラーの場合-1を代入する
                if (e.Exception != null && e.Exception.Code == 40002)
                {
                    OnGetRemainingTimeCompleted(e.MessageId, -1);
                }
                else
                {
                    OnGetRemainingTimeCompleted(e.MessageId, e.RemainingTime);
                }
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// The handler is copied to a local before the null check, so an unsubscribe between the
        /// check and the call cannot null it; the arguments are built inside the task. After
        /// queuing, a waiting entry for this path causes a resend only when an exception with a
        /// code other than 550 or -4 occurred. Success, or either of those codes, ends in a
        /// retry-canceled log.
        /// </summary>
        private void OnGetExternalClipListCompleted(int storageId, string directoryPath, List<FileInfo> clipList, NDCPWrapper.Exception exception = null)
        {
            Logger.WriteInfo("ServerId: {0}, storageId: {1}", ServerId, storageId);

            EventHandler<GetExternalClipListCompletedEventArgs> handler = GetExternalClipListCompleted;
            if (handler != null)
            {
                System.Threading.Tasks.Task.Run(new Action(() =>
                {
                    GetExternalClipListCompletedEventArgs arguments = new GetExternalClipListCompletedEventArgs(ServerId, storageId, directoryPath, clipList, exception);
                    handler(this, arguments);
                }));
            }

            if (this.CommandPool.RemoveAndGetIsExistsWaitingCommand("GetExternalClipList_" + directoryPath, ServerId.ToString()))
            {
                if (exception != null
                    && exception.Code != 550
                    && exception.Code != -4)
                {
                    Logger.WriteInfo("storageId: {0}, path: {1}", storageId, directoryPath);

                    this.GetExternalClipListAsync(storageId, directoryPath);
                }
                else
                {
                    Logger.WriteInfo("storageId: {0}, path: {1}, Retry canceled.", storageId, directoryPath);
                }
            }
        }

        /// <summary>
        /// Any waiting "GetNasTransferDestPathConfig" entry causes a resend whether or not this
        /// reply failed, and the resend goes back through the CommandPool check.
        /// </summary>
        private void OnGetNasTransferDestPathConfig(int storageId, List<string> configList, NDCPWrapper.Exception exception = null)
        {
            Logger.WriteInfo("ServerId: {0}, storageId: {1}", ServerId, storageId);

            EventHandler<GetNasTransferDestPathConfigCompletedEventArgs> handler = GetNasTransferDestPathConfigCompleted;
            if (handler != null)
            {
                System.Threading.Tasks.Task.Run(new Action(() =>
                {
                    GetNasTransferDestPathConfigCompletedEventArgs arguments = new GetNasTransferDestPathConfigCompletedEventArgs(ServerId, storageId, configList, exception);
                    handler(this, arguments);
                }));
            }

            if (this.CommandPool.RemoveAndGetIsExistsWaitingCommand("GetNasTransferDestPathConfig", ServerId.ToString()))
            {
                Logger.WriteInfo("storageId: {0}", storageId);

                this.GetNasTransferDestPathConfigAsync(storageId);
            }
        }

        /// <summary>
        /// Chooses the constructor with or without an exception; unlike the other completions, it
        /// has no CommandPool follow-up.
        /// </summary>
        private void OnGetCcuBasicConfig(int storageId, string ccuBasicConfigData, NDCPWrapper.Exception exception = null)
        {
            Logger.WriteDebug("ServerId: {0}, storageId: {1}", ServerId, storageId);

            EventHandler<GetCcuBasicConfigCompletedEventArgs> handler = GetCcuBasicConfigCompleted;
            if (handler != null)
            {
                System.Threading.Tasks.Task.Run(new Action(() =>
                {
                    GetCcuBasicConfigCompletedEventArgs arguments = exception == null ?
                    new GetCcuBasicConfigCompletedEventArgs(ServerId, storageId, ccuBasicConfigData) :
                    new GetCcuBasicConfigCompletedEventArgs(ServerId, storageId, ccuBasicConfigData, exception);

                    handler(this, arguments);
                }));
            }
        }

        /// <summary>
        /// A waiting "GetWarning" entry triggers a resend for the same storage id, whatever the
        /// exception.
        /// </summary>
        private void OnGetWarningCompleted(
            int storageId,
            bool externalStorage1, bool externalStorage2,
            bool nasStorage1, bool nasStorage2, bool nasStorage3,
            string nasAliasName1, string nasAliasName2, string nasAliasName3,
            NDCPWrapper.Exception exception = null)
        {
            Logger.WriteDebug("ServerId: {0}, storageId: {1}", ServerId, storageId);

            EventHandler<GetWarningCompletedEventArgs> handler = GetWarningCompleted;
            if (handler != null)
            {
                System.Threading.Tasks.Task.Run(new Action(() =>
                {
                    GetWarningCompletedEventArgs arguments = new GetWarningCompletedEventArgs(ServerId, storageId,
                        externalStorage1, externalStorage2,
                        nasStorage1, nasStorage2, nasStorage3,
                        nasAliasName1, nasAliasName2, nasAliasName3,
                        exception);
                    handler(this, arguments);
                }));
            }

            if (this.CommandPool.RemoveAndGetIsExistsWaitingCommand("GetWarning", ServerId.ToString()))
            {
                this.GetWarningAsync(storageId);
            }
        }

        /// <summary>
        /// Only raises the event; the -1 from the 40002 case reaches subscribers unchanged.
        /// </summary>
        private void OnGetRemainingTimeCompleted(uint messageId, int remainingTime)
        {
            Logger.WriteDebug("messageId: {0}, remainingTime: {1}", messageId, remainingTime);

            EventHandler<GetRemainingTimeCompletedEventArgs> handler = GetRemainingTimeCompleted;
            if (handler != null)
            {
                System.Threading.Tasks.Task.Run(new Action(() =>
                {
                    GetRemainingTimeCompletedEventArgs arguments = new GetRemainingTimeCompletedEventArgs(messageId, ServerId, remainingTime);
                    handler(this, arguments);
                }));
            }
        }

        #endregion

        #region Parse

        /// <summary>
        /// Parses one space-separated listing line laid out like a Unix long directory listing.
        /// Token 0 holds the type letter, 4 the size, 5 the month name, 6 the day, 7 either a year
        /// or an hour:minute time, and 8 onward the name. Fewer than nine tokens throws
        /// FormatException, and other bad tokens throw from int.Parse, long.Parse or the DateTime
        /// constructor. Seconds are always 0.
        /// </summary>
        private FileInfo Parse(string info)
        {
            string[] values = info.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
            if (values.Length >= 9)
            {
                int year = 0;
                int month = ConvertMonth(values[5]);
                int day = int.Parse(values[6]);
                int hour = 0;
                int minute = 0;
                int second = 0;

                Predicate<string> isContainColon = (t) => { return t.Contains(":"); };
                Action<string> initializeTime = (t) =>
                {
                    var objArray = t.Split(new char[] { ':' });
                    hour = int.Parse(objArray[0]);
                    minute = int.Parse(objArray[1]);
                };

                // A colon means the entry shows a time instead of a year, so the year is inferred:
                // this year if the parsed month is not after the current month, otherwise last
                // year. For example, parsed month 11 while today's month is 2 gives last year.
                var yearOrHour = values[7];
                if (isContainColon(yearOrHour))
                {
                    initializeTime(yearOrHour);
                    year = DateTime.Today.Month >= month ? DateTime.Today.Year : DateTime.Today.Year - 1;
                }
                else
                {
                    year = int.Parse(yearOrHour);
                }

                // The first character of token 0 picks the type: 'd' is a directory, 'l' is a
                // link, and anything else is a file.
                FileInfoType type = FileInfoType.File;
                char infoType = values[0][0];
                switch (infoType)
                {
                    case 'd':
                        type = FileInfoType.Directory;
                        break;

                    case 'l':
                        type = FileInfoType.Link;
                        break;

                    default:
                        break;
                }

                // Month 0 from an unknown month name, or an impossible day, makes this constructor
                // throw ArgumentOutOfRangeException, which the parse callers catch and log.
                DateTime dateTime = new DateTime(year, month, day, hour, minute, second);

                // Tokens from index 8 onward are joined with single spaces so that names
                // containing spaces are kept; for example, tokens "My" and "Clip" give "My Clip".
                string name = values[8];
                if (values.Length > 9)
                {
                    for (int i = 9; i < values.Length; i++)
                    {
                        name += " ";
                        name += values[i];
                    }
                }

                long size = long.Parse(values[4]);

                return new FileInfo(type, name, dateTime, size);
            }
            else
            {
                throw new FormatException();
            }
        }

        /// <summary>
        /// Compares the token case-sensitively with each MonthValue member name and returns that
        /// member's integer value; no match returns 0.
        /// </summary>
        private int ConvertMonth(string m)
        {
            int monAndDay = 0;
            foreach (string t in Enum.GetNames(typeof(MonthValue)))
            {
                if (t == m)
                {
                    monAndDay = Convert.ToInt32(Enum.Parse(typeof(MonthValue), t));
                    break;
                }
            }

            return monAndDay;
        }

        #endregion
    }
}
