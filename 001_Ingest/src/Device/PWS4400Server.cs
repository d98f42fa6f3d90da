/*
 * Drives PWS-type servers on top of IngestServer by keeping one PWS4000Series device object per
 * storage. CreateObject rebuilds that list from the object infos whose first class name is
 * "PWS4000Series". Each object's list index serves as the storageId for GetClipListAsync and as
 * the index reported with clip-list results. Responses arrive through handlers attached when each
 * object is created. Clip lists are parsed into FileInfo entries and passed to
 * OnGetClipListCompleted, and remaining times are raised as GetRemainingTimeCompleted on a pool
 * thread. DisconnectAsync and CreateObject both detach and dispose the existing objects first.
 */
using NDCPWrapper;
using NDCPWrapper.PWS4000Series;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Utility;

namespace Ingest.Device {
    /// <summary>
    /// ServerFactory creates this class for the PWS4400, PWS4500 and BPU4800 models.
    /// </summary>
    internal class PWS4400Server : IngestServer {
        /// <summary>
        /// PWS4000Seriesオブジェクトのリストを表します。クリップリストの取得時には、そのリスト数分の取得を発行します。
        /// </summary>
        private List<PWS4000SeriesObject> pws4000SeriesObjectList;

        /// <summary>
        /// 指定したクライアントを使用して、プレビュー制御で使用するインスタンスを初期化します。
        /// </summary>
        /// <param name="serverId">サーバ一意に指定したID</param>
        /// <param name="client">プレビュー制御を実装するWebSocketクライアント</param>
        public PWS4400Server(int serverId, WSClient client) : base(serverId, client) {
            // The list starts empty, so every storage index is out of range until CreateObject
            // fills it.
            pws4000SeriesObjectList = new List<PWS4000SeriesObject>();
        }

        /// <summary>
        /// 残り時間の取得が完了したときに発生します。
        /// </summary>
        public event EventHandler<GetRemainingTimeCompletedEventArgs> GetRemainingTimeCompleted;

        /// <summary>
        /// サーバとネットワーク（Ethernet）をつないでいるTCP/IPソケット接続をクローズします。
        /// クローズ処理が完了した場合は、PreviewServer.DisconnectCompletedイベントが発生します。
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">
        /// PreviewServerオブジェクトがClose()などを呼んだ后に、Connect()、Disconnect()、Dispose()以外のメソッドやプロパティに、アクセスしようとすると発生します。<br />
        /// PreviewServerオブジェクトがDispose()などを呼んだ后に、メソッドやプロパティに、アクセスしようとすると発生します。
        /// </exception>
        public override void DisconnectAsync() {
            // The device objects are detached and disposed before the base disconnect runs. After
            // that, clip-list requests throw ArgumentOutOfRangeException until CreateObject fills
            // the list again.
            DeleteAllPWS4000SeriesObject();
            base.DisconnectAsync();
        }

        /// <summary>
        /// クリップリストを取得します。
        /// </summary>
        /// <param name="storageId">ストレージ</param>
        /// <exception cref="System.ArgumentOutOfRangeException">パラメータが不正。</exception>
        public override uint GetClipListAsync(int storageId) {
            // storageId is used directly as a list index. A negative value also ends in
            // ArgumentOutOfRangeException, thrown by the list indexer.
            if (storageId >= pws4000SeriesObjectList.Count) {
                throw new ArgumentOutOfRangeException();
            }
            // If CommandPool.RegistAndGetCandidate returns false for "GetClipList" with this
            // server's id, nothing is sent and 0 is returned.
            if (!CommandPool.RegistAndGetCandidate("GetClipList", ServerId.ToString())) {
                return 0;
            }

            return pws4000SeriesObjectList[storageId].GetClipList();
        }

        /// <summary>
        ///     残り時間を取得します。
        /// </summary>
        /// <param name="index">PWS4000Seriesオブジェクトのインデックス</param>
        /// <param name="portIdList">ポートID</param>
        /// <exception cref="System.ArgumentOutOfRangeException">パラメータが不正。</exception>
        public uint GetRemainingTimeAsync(int index, List<int> portIdList) {
            Logger.WriteDebug($"index: {index}");
            // Unlike GetClipListAsync, this method makes no CommandPool check before sending.
            if (index >= this.pws4000SeriesObjectList.Count) {
                throw new ArgumentOutOfRangeException();
            }

            List<string> targetPortIds = new List<string>();
            // Each port id is mapped, in order, to the ObjectId of its entry in
            // CapturerPortInfoDictionary, and those object ids are what is sent.
            portIdList.ForEach(o => {
                this.CapturerPortInfoDictionary.TryGetValue(o, out var ci);
                targetPortIds.Add(ci.ObjectId);
            });

            return this.pws4000SeriesObjectList[index].GetRemainingTime(targetPortIds);
        }

        /// <summary>
        /// オブジェクト作成
        /// </summary>
        protected override void CreateObject(List<ObjectInfo> objectInfo) {
            Logger.WriteDebug($"ServerId: {ServerId}");
            // The old objects are removed first, so the rebuilt list starts at index 0 and
            // handlers on stale objects stop firing.
            DeleteAllPWS4000SeriesObject();
            base.CreateObject(objectInfo);
            GetSystemInfoAsync();

            objectInfo.ForEach(o => {

                // Only the first class name of each entry is checked. Matching entries become
                // storages in objectInfo order.
                switch (o.ClassName[0]) {
                    case "PWS4000Series":
                        CreatePWS4000SeriesObject(o.Id);
                        break;
                    default:
                        break;
                }
            });
        }

        /// <summary>
        /// GetClipList()の戻値をパースする
        /// </summary>
        /// <param name="input">GetClipList()の戻値</param>
        /// <returns>ファイル情報のリスト。入力がnullならnull</returns>
        protected override List<FileInfo> ParseOnGetClipList(List<string> input) {
            // A null input returns null, while an empty input returns an empty list.
            if (input == null) {
                Logger.WriteWarn("ClipList is null!");
                return null;
            }

            List<FileInfo> list = new List<FileInfo>();
            // Each line is parsed on its own. A line that fails is logged and skipped, so the
            // result can be shorter than the input.
            input.ForEach(o => {
                try {
                    list.Add(Parse(o));
                } catch {
                    Logger.WriteWarn("Invalid server file. cannot parse. {0}", o);
                }
            });

            return list;
        }

        /// <summary>
        /// デバイスに依存するブロックが選択された際のListenerを作る
        /// </summary>
        private void CreatePWS4000SeriesObject(string id) {
            // The inherited Connection is cast to the wrapper's connection type, which creates the
            // device object for the given id.
            NDCPWrapper.Connection conn = (NDCPWrapper.Connection)Connection;
            PWS4000SeriesObject o = conn.CreatePWS4000SeriesObject(id);
            // Listener作成
            o.InitializeListener();
            // The handlers are attached after InitializeListener. DeleteAllPWS4000SeriesObject
            // detaches these same two handlers.
            o.GetClipListResponseReceived += OnPws4000SeriesGetClipList;
            o.GetRemainingTimeResponseReceived += OnPws4000SeriesGetRemainingTime;

            this.pws4000SeriesObjectList.Add(o);
        }

        /// <summary>
        /// デバイスに依存するオブジェクト削除
        /// </summary>
        private void DeleteAllPWS4000SeriesObject() {
            Logger.WriteDebug($"ServerId: {ServerId}");
            //  releaseしたらオブジェクトが消えるのでリストには残さないようにする
            for (int n = pws4000SeriesObjectList.Count - 1; n > -1; n--) {
                PWS4000SeriesObject o = pws4000SeriesObjectList[n];
                o.GetClipListResponseReceived -= OnPws4000SeriesGetClipList;
                o.GetRemainingTimeResponseReceived -= OnPws4000SeriesGetRemainingTime;

                pws4000SeriesObjectList.Remove(o);
                try {
                    // An InvalidOperationException from Dispose is logged and the loop moves on.
                    // Any other exception stops the loop with the earlier-indexed objects still in
                    // the list.
                    o.Dispose();
                } catch (InvalidOperationException e) {
                    Logger.WriteWarn("Release Failed. {0} : {1}", e.Message, e.StackTrace);
                }

            }
        }

        private void OnPws4000SeriesGetClipList(object sender, GetClipListResponseReceivedEventArgs e) {
            if (!(sender is PWS4000SeriesObject)) {
                return;
            }

            var po = (sender as PWS4000SeriesObject).Id;
            // The sender is located by Id. A response from an object no longer in the list, or one
            // with null args, raises nothing.
            var index = pws4000SeriesObjectList.FindIndex(o => o.Id == po);

            if (index != -1) {
                // ここでParse
                if (e != null) {
                    if (e.Exception == null) {
                        // Parse
                        var l = ParseOnGetClipList(e.ClipList);
                        // リスト分のイベントを生成
                        OnGetClipListCompleted(index, l, null);
                    } else {
                        Logger.WriteWarn("Id: {0}, Code: {1}, Detail: {2}, Message: {3}", ServerId, e.Exception.Code, e.Exception.Detail, e.Exception.Message);
                        // On failure, the same storage index is reported with a null list and the
                        // wrapper's exception.
                        OnGetClipListCompleted(index, null, e.Exception);
                    }
                }
            }
        }

        private void OnPws4000SeriesGetRemainingTime(object sender, GetRemainingTimeReceivedEventArgs e) {
            if (!(sender is PWS4000SeriesObject)) {
                return;
            }

            // Remaining-time responses are not looked up in the list; only the message id and
            // value in the args are passed on.
            OnGetRemainingTimeCompleted(e.MessageId, e.RemainingTime);
        }

        private void OnGetRemainingTimeCompleted(uint messageId, int remainingTime) {
            Logger.WriteDebug($"messageId: {messageId}, remainingTime: {remainingTime}");

            // Copying the delegate first keeps the null check and the call on the same subscriber
            // set. The event is raised on a thread-pool task, so handlers run apart from the
            // caller.
            EventHandler<GetRemainingTimeCompletedEventArgs> handler = GetRemainingTimeCompleted;
            if (handler != null) {
                Task.Run(() => {
                    // カスタムしてあげる
                    GetRemainingTimeCompletedEventArgs args = new GetRemainingTimeCompletedEventArgs(messageId, ServerId, remainingTime);
                    // イベント発生
                    handler(this, args);
                });
            }
        }

        private FileInfo Parse(string info) {
            // スペースで分割して
            string[] l = info.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);

            // Exactly nine space-separated fields are required: [4] is the size, [5] the month
            // name, [6] the day, [7] a time or a year, and [8] the path. For example, "a b c d
            // 2048 Jan 5 12:34 clip" gives a 2048-byte file named clip. A path containing spaces
            // yields more fields and throws FormatException.
            if (l.Length == 9) {
                int year = 0;
                // An unknown month name yields 0, which makes the DateTime constructor throw.
                // ParseOnGetClipList then skips that line.
                int month = ConvertMonth(l[5]);
                int day = int.Parse(l[6]);
                int hour = 0;
                int minute = 0;
                int second = 0;

                // HH:mmのパターンである
                Predicate<string> isHHmmPattern = t => t.Contains(":");

                // アクションを作ったぜ
                Action<string> action = t => {
                    string[] tl = t.Split(':');

                    hour = int.Parse(tl[0]);
                    minute = int.Parse(tl[1]);
                };

                // 文字列が取れるはず
                string s = l[7];

                // HH:mmのパターン?
                if (isHHmmPattern(s)) {
                    action(s);
                    // When only a time is given, the year is inferred: a month later than the
                    // current month means last year. For example, "Dec" read in March gets the
                    // previous year. Seconds stay 0.
                    year = DateTime.Today.Month >= month ? DateTime.Today.Year : DateTime.Today.Year - 1;
                } else {
                    // When a year is given instead, the time of day stays 00:00:00.
                    year = int.Parse(s);
                }

                // 時間サマをつくるよ
                DateTime dt = new DateTime(year, month, day, hour, minute, second);

                // パスは最後に入っているはず
                string path = l[8];

                // サイズ
                long size = long.Parse(l[4]);

                return new FileInfo(FileInfoType.File, path, dt, size);
            } else {
                throw new FormatException();
            }
        }

        /// <summary>
        ///     "Jan"などの文字列を1などの数値に変換します
        /// </summary>
        /// <param name="m">月の略称</param>
        /// <returns>月の数値。見つからなければ0</returns>
        private int ConvertMonth(string m) {
            int v = 0;
            // 月の値を探して実行
            foreach (string s in Enum.GetNames(typeof(MonthValue))) {
                // Names are matched exactly and case-sensitively against MonthValue, and the
                // returned number is that member's underlying value.
                if (s == m) {
                    v = Convert.ToInt32(Enum.Parse(typeof(MonthValue), s));
                    break;
                }
            }

            return v;
        }
    }
}
