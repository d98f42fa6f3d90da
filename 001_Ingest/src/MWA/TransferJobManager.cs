/*
 * Builds the request bodies and endpoint URIs that a client sends to a remote job service to
 * register, update, cancel, list and delete file transfer and restore jobs. Each body is an
 * ordered list of KeyValuePair entries made by small private builders and serialized to JSON
 * through Utils.ToJsonString; most bodies then have escaped slashes turned back into plain
 * slashes. The job-detail part is XML nested as a string inside a one-element JSON properties
 * list, which is itself a string value in the outer body. URIs are formed by joining the
 * constructor's base URI to fixed activity paths, a job id and, for operations, an operation query
 * parameter. The only instance state is that base URI, which is set once and read by every URI
 * getter, so the methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Utility;

using Ingest.MWA.Data;
using KeyValuePair = Ingest.MWA.Data.KeyValuePair;

namespace Ingest.MWA
{
    /// <summary>
    /// 転送Job操作管理クラス
    /// </summary>
    public class TransferJobManager
    {
        //-----------------------------------------------------------
        // 定数
        //-----------------------------------------------------------
        public static readonly string RegisterTransferApi = @"activities/com.sony.pro.mwa.activity.rct.filemanagement.MirroringRetrControlTask/1";
        /// <summary>
        /// Relative path for registering a retrieve job, appended to baseUri by
        /// GetRegisterRetrieveAPI. Like the transfer path above, it has no leading slash, so
        /// baseUri must end with one.
        /// </summary>
        public static readonly string RegisterRetrieveApi = @"activities/com.sony.pro.mwa.activity.rct.filemanagement.StorControlTask/1";
        /// <summary>
        /// Collection path that every job-instance URI builds on: get, list, delete and the
        /// operation URIs.
        /// </summary>
        public static readonly string ActivityInstanceApi = @"activity-instances";
        /// <summary>
        /// Values sent as the operation query parameter by GetOperationApi; each one is used by
        /// exactly one public getter.
        /// </summary>
        public static readonly string RequestCancelOperation = "REQUEST_CANCEL";
        public static readonly string RequestCancelStreamOperation = "REQUEST_STREAM_CANCEL";
        public static readonly string RequestUpdateOperation = "REQUEST_UPDATE";
        public static readonly string RequestErrorUpdateOperation = "REQUEST_ERROR_UPDATE";

        /// <summary>
        /// ベースURI
        /// </summary>
        private String baseUri;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="baseUri">ベースURI</param>
        public TransferJobManager(String baseUri)
        {
            // Stored as given, with no null check or normalisation; every URI getter concatenates
            // it directly in front of a relative path.
            this.baseUri = baseUri;
        }

        /// <summary>
        /// 登録用のBodyを作成
        /// </summary>
        /// <param name="serverName">対象サーバー名</param>
        /// <param name="fileName">対象ファイル名</param>
        /// <param name="dstDirs">移動先ディレクトリパス</param>
        /// <returns>登録用のBodyの文字列</returns>
        public String CreateInputBody(String serverName, String fileName, params String[] dstDirs)
        {
            // Drops null and empty directories so that no dests entry or properties transfer is
            // produced for them; if every entry is dropped, both lists serialize empty. A null
            // array itself makes the LINQ query throw ArgumentNullException.
            var _dstDirs = (from x in dstDirs where !String.IsNullOrEmpty(x) select x).ToArray();
            // Entry order here is the order of the serialized JSON array. Overwrite is fixed at 3,
            // the upper bound that CreatePairOverwrite accepts, and rollback is always false.
            var kvp = new List<KeyValuePair>
            {
                CreatePairMode(TransferMode.Copy),
                CreatePairOverwrite(3),
                CreatePairRollback(false),
                CreatePairSrcPath(serverName, fileName),
                CreatePairDestsPath(fileName, _dstDirs),
                CreatePairProperties(serverName, fileName, _dstDirs),
            };
            return Utils.ToJsonString(kvp.ToArray()).Replace("\\/", "/");
        }

        /// <summary>
        /// 登録用のBodyを作成
        /// </summary>
        /// <param name="waitTime">使用されない（IS3のクリップアップロードは別ロジック化した為）</param>
        /// <param name="byteBufferSize">1回の転送データサイズ</param>
        /// <param name="serverName">対象サーバー名</param>
        /// <param name="fileName">対象ファイル名</param>
        /// <param name="dstDirs">移動先ディレクトリパス</param>
        /// <returns>登録用のBodyの文字列</returns>
        public String CreateInputBody(long waitTime, long byteBufferSize, String serverName, String fileName, 
            String serverModel, String serverId, params String[] dstDirs)
        {
            var _dstDirs = (from x in dstDirs where !String.IsNullOrEmpty(x) select x).ToArray();
            // Adds waitTime, byteBufferSize, serverModel and serverId to the plain overload's
            // entries; serverModel and serverId are passed through without any checks.
            var kvp = new List<KeyValuePair>
            {
                CreatePairMode(TransferMode.Copy),
                CreatePairOverwrite(3),
                CreatePairRollback(false),
                CreatePairSrcPath(serverName, fileName),
                CreatePairDestsPath(fileName, _dstDirs),
                CreatePairWaitTime(waitTime),
                CreatePairByteBufferSize(byteBufferSize),
                CreatePairProperties(serverName, fileName, _dstDirs),

                CreateServerModel(serverModel),
                CreateServerId(serverId),
            };
            return Utils.ToJsonString(kvp.ToArray()).Replace("\\/", "/");
        }

        /// <summary>
        /// 登録用のBody(PartialRestore)を作成
        /// </summary>
        /// <param name="waitTime">使用されない（IS3のクリップアップロードは別ロジック化した為）</param>
        /// <param name="byteBufferSize">1回の転送データサイズ</param>
        /// <param name="serverName">対象サーバー名</param>
        /// <param name="fileName">対象ファイル名</param>
        /// <param name="dstDirs">移動先ディレクトリパス</param>
        /// <returns>登録用のBodyの文字列</returns>
        public String CreateInputBody(long waitTime, long byteBufferSize, String serverName, String fileName, 
            String serverModel, String serverId, bool partial, int startFrameCount, int duration, String partialTCString, params String[] dstDirs)
        {
            var _dstDirs = (from x in dstDirs where !String.IsNullOrEmpty(x) select x).ToArray();
            // Extends the previous overload with the four partial-transfer entries;
            // startFrameCount and duration are rendered as decimal strings and partialTCString is
            // used as given.
            var kvp = new List<KeyValuePair>
            {
                CreatePairMode(TransferMode.Copy),
                CreatePairOverwrite(3),
                CreatePairRollback(false),
                CreatePairSrcPath(serverName, fileName),
                CreatePairDestsPath(fileName, _dstDirs),
                CreatePairWaitTime(waitTime),
                CreatePairByteBufferSize(byteBufferSize),
                CreatePairProperties(serverName, fileName, _dstDirs),

                CreateServerModel(serverModel),
                CreateServerId(serverId),
                CreatePairPartial(partial),
                CreatePairStartFrameCount(startFrameCount),
                CreatePairDuration(duration),
                CreatePairPartialTCString(partialTCString),
            };
            return Utils.ToJsonString(kvp.ToArray()).Replace("\\/", "/");
        }

        /// <summary>
        /// 復元用の登録Bodyを作成
        /// </summary>
        /// <param name="waitTime">使用されない（IS3のクリップアップロードは別ロジック化した為）</param>
        /// <param name="byteBufferSize">1回の転送データサイズ</param>
        /// <param name="serverName">対象サーバー名</param>
        /// <param name="fileName">対象ファイル名</param>
        /// <param name="srcDir">復元元ディレクトリパス</param>
        /// <param name="tmpPath">一時ファイルディレクトリパス</param>
        /// <returns>登録用のBodyの文字列</returns>
        public String CreateRetrieveInputBody(long waitTime, long byteBufferSize, String serverName, String fileName, String srcDir, String tmpPath)
        {
            var kvp = new List<KeyValuePair>
            {
                CreatePairMode(TransferMode.Copy),
                CreatePairOverwrite(3),
                CreatePairRollback(false),
                CreatePairRetrieveSrcPath(fileName, srcDir),
                CreatePairRetrieveDestPath(serverName, fileName),
                CreatePairRetrieveTmpPath(tmpPath),
                CreatePairWaitTime(waitTime),
                CreatePairByteBufferSize(byteBufferSize),
                CreatePairRetrieveProperties(serverName, fileName, srcDir),
            };
            return Utils.ToJsonString(kvp.ToArray()).Replace("\\/", "/");
        }

        /// <summary>
        /// 転送量更新Body作成
        /// </summary>
        /// <param name="totalBytes">転送量</param>
        /// <returns>転送量更新Body</returns>
        public string CreateUpdateToTalBytesBody(long totalBytes)
        {
            // Single totalBytes entry whose value is the decimal string of the count; for example,
            // 1048576 becomes "1048576".
            KeyValuePair[] pairs = new List<KeyValuePair>
            {
                new KeyValuePair("totalBytes", totalBytes.ToString()),
            }.ToArray();
            // Returned as serialized, without the slash replacement that the registration bodies
            // get.
            return Utils.ToJsonString(pairs);
        }

        /// <summary>
        /// 停止Bodyを作成
        /// </summary>
        /// <param name="destFilePath">対象ファイルのDstパス</param>
        /// <returns>Body</returns>
        public String CreateCancelBody(String destFilePath)
        {
            KeyValuePair[] pairs = new List<KeyValuePair>
            {
                new KeyValuePair("dest", destFilePath),
            }.ToArray();
            // As with the total-bytes body, the result skips the slash replacement, so any slash
            // escaping done by the serializer stays in the dest path.
            return Utils.ToJsonString(pairs);
        }

        /// <summary>
        /// リトライ状態更新Body作成
        /// </summary>
        /// <param name="destPath">DEST_PATH</param>
        /// <param name="retried">リトライ中かどうか</param>
        /// <returns>リトライ状態更新Body</returns>
        public string CreateUpdateToRetried(String destPath, Boolean retried)
        {
            // destPath goes in unchanged: unlike registration, no reserved-name prefixing or
            // separator conversion happens here, so callers pass the already prepared dest path.
            KeyValuePair[] pairs = new List<KeyValuePair>
            {
                CreatePairDest(destPath),
                CreatePairRetried(retried),
            }.ToArray();
            return Utils.ToJsonString(pairs).Replace("\\/", "/");
        }

        /// <summary>
        /// Jobの登録URIを取得
        /// </summary>
        /// <returns>API</returns>
        public String GetRegisterAPI()
        {
            // Plain concatenation: a base ending in "/" yields that base followed by the
            // activities path.
            return this.baseUri + RegisterTransferApi;
        }

        /// <summary>
        /// 復元Job登録APIを取得
        /// </summary>
        /// <returns>API</returns>
        public String GetRegisterRetrieveAPI()
        {
            return this.baseUri + RegisterRetrieveApi;
        }

        /// <summary>
        /// Jobの更新URLを取得
        /// </summary>
        /// <param name="id">対象のJob識別子</param>
        /// <returns>API</returns>
        public String GetUpdateAPI(String id)
        {
            // The id is inserted as given, without escaping; for example, id "42" gives the base
            // followed by "activity-instances/42?operation=REQUEST_UPDATE".
            return this.GetOperationApi(id, RequestUpdateOperation);
        }

        /// <summary>
        /// エラー情報の更新URLを取得
        /// </summary>
        /// <param name="id">対象のJob識別子</param>
        /// <returns>API</returns>
        public String GetErrorUpdateAPI(String id)
        {
            return this.GetOperationApi(id, RequestErrorUpdateOperation);
        }

        /// <summary>
        /// Jobの停止URLを取得
        /// </summary>
        /// <param name="id">対象のJob識別子</param>
        /// <returns>API</returns>
        public String GetCancelAPI(String id)
        {
            return this.GetOperationApi(id, RequestCancelOperation);
        }

        /// <summary>
        /// Stream転送Jobの停止URLを取得
        /// </summary>
        /// <param name="id">対象のJob識別子</param>
        /// <returns>API</returns>
        public String GetCancelStreamAPI(String id)
        {
            return this.GetOperationApi(id, RequestCancelStreamOperation);
        }

        /// <summary>
        /// Jobの削除URLを取得
        /// </summary>
        /// <param name="id">対象のJob識別子</param>
        /// <returns>API</returns>
        public String GetDeleteAPI(String id)
        {
            // Builds the same string as GetGetJobAPI.
            return String.Format("{0}{1}/{2}", this.baseUri, ActivityInstanceApi, id);
        }

        /// <summary>
        /// Jobの削除URLを取得
        /// </summary>
        /// <returns>API</returns>
        public String GetAllDeleteAPI()
        {
            // Collection URI with no id and no query.
            return String.Format("{0}{1}", this.baseUri, ActivityInstanceApi);
        }

        /// <summary>
        /// Jobの取得URLを取得
        /// </summary>
        /// <param name="id">対象のJob識別子</param>
        /// <returns>API</returns>
        public String GetGetJobAPI(String id)
        {
            return String.Format("{0}{1}/{2}", this.baseUri, ActivityInstanceApi, id);
        }

        /// <summary>
        /// Jobリストを取得URLを取得
        /// </summary>
        /// <param name="compareDataList">比較条件</param>
        /// <returns>API</returns>
        public String GetGetJobListAPI(List<CompareJoinDataCollection> compareDataList)
        {
            // Starts empty, so the filter becomes the whole query; the join-with-& branch only
            // matters if a condition is added before it.
            string url = string.Empty;
            if (compareDataList != null)
            {
                // A null list adds no query at all; a list whose filter string is empty also
                // yields no "?".
                string filter = Utils.ToFilterString(compareDataList);
                url = url.Length > 0 ? String.Format("{0}&{1}", url, filter) : filter;
            }

            // The "?" is added only when some condition exists, so an unfiltered call returns the
            // bare collection URI.
            return this.baseUri + ActivityInstanceApi +
                (url.Length > 0 ? string.Format("?{0}", url) : string.Empty);
        }

        /// <summary>
        /// Builds the collection URI with up to four query conditions in the fixed order sort,
        /// filter, offset, limit, joined by "&amp;". A negative offset or limit (the default is -1)
        /// leaves that condition out, while 0 is kept.
        /// </summary>
        public string GetGetSortedJobListAPI(SortData sort, List<CompareJoinDataCollection> compareDataList, int offset = -1, int limit = -1)
        {
            string url = string.Empty;
            if (sort != null)
            {
                // The sort expression comes first when present, and later conditions are appended
                // after it.
                url = sort.ToCompareExpression();
            }
            if (compareDataList != null)
            {
                string filter = Utils.ToFilterString(compareDataList);
                url = url.Length > 0 ? String.Format("{0}&{1}", url, filter) : filter;
            }
            // Example: no sort, no filter, offset 20 and limit 10 give "?offset=20&limit=10"; with
            // only limit 10 the query is "?limit=10".
            if (offset > -1)
            {
                var offsetCondition = String.Format("offset={0}", offset);
                url = url.Length > 0 ? String.Format("{0}&{1}", url, offsetCondition) : offsetCondition;
            }
            if (limit > -1)
            {
                var limitCondition = String.Format("limit={0}", limit);
                url = url.Length > 0 ? String.Format("{0}&{1}", url, limitCondition) : limitCondition;
            }

            return this.baseUri + ActivityInstanceApi +
                (url.Length > 0 ? string.Format("?{0}", url) : string.Empty);
        }

        /// <summary>
        /// 転送モードのKeyValuePairを作成
        /// </summary>
        /// <param name="mode">転送モード</param>
        /// <returns></returns>
        private KeyValuePair CreatePairMode(TransferMode mode)
        {
            Logger.WriteDebug("mode: {0}", mode);
            // The enum name is lower-cased, so TransferMode.Copy is sent as "copy".
            return new KeyValuePair("mode", mode.ToString().ToLower());
        }

        /// <summary>
        /// 重複発見時の動作のKeyValuePairを作成
        /// </summary>
        /// <param name="value">転送Job上書き</param>
        /// <returns></returns>
        private KeyValuePair CreatePairOverwrite(Int32 value)
        {
            Logger.WriteDebug("value: {0}", value);
            // Only 1 to 3 are accepted; anything else throws before a body is built, which aborts
            // the whole CreateInputBody or CreateRetrieveInputBody call. Every caller here passes
            // 3.
            if (value < 1 || value > 3)
            {
                throw new ArgumentOutOfRangeException();
            }

            return new KeyValuePair("overwrite", value.ToString());
        }

        /// <summary>
        /// ロールバックのKeyValuePairを作成
        /// </summary>
        /// <param name="isRollback">ロールバックをするかどうか</param>
        /// <returns></returns>
        private KeyValuePair CreatePairRollback(Boolean isRollback)
        {
            Logger.WriteDebug("isRollback: {0}", isRollback);
            // Lower-cased so the value is "true" or "false" rather than .NET's "True" or "False".
            return new KeyValuePair("rollback", isRollback.ToString().ToLower());
        }

        /// <summary>
        /// 待機時間のKeyValuePairを作成
        /// </summary>
        /// <param name="waitTime">待機時間</param>
        /// <returns></returns>
        private KeyValuePair CreatePairWaitTime(long waitTime)
        {
            Logger.WriteDebug("waitTime: {0}", waitTime);
            // Decimal string of the value with no range check, so zero or negative values are sent
            // as they are.
            return new KeyValuePair("waitTime", waitTime.ToString());
        }

        /// <summary>
        /// 転送サイズのKeyValuePairを作成
        /// </summary>
        /// <param name="byteBufferSize">転送サイズ</param>
        /// <returns></returns>
        private KeyValuePair CreatePairByteBufferSize(long byteBufferSize)
        {
            Logger.WriteDebug("byteBufferSize: {0}", byteBufferSize);
            // Likewise unchecked; a zero or negative buffer size is passed straight through.
            return new KeyValuePair("byteBufferSize", byteBufferSize.ToString());
        }

        /// <summary>
        /// 移動元パスのKeyValuePairを作成
        /// </summary>
        /// <param name="serverName">対象サーバー名</param>
        /// <param name="fileName">対象ファイル名</param>
        /// <returns></returns>
        private KeyValuePair CreatePairSrcPath(String serverName, String fileName)
        {
            Logger.WriteDebug("serverName: {0}, fileName: {1}", serverName, fileName);
            var key = "src";
            var value = this.CreateSrcUri(serverName, fileName);
            return new KeyValuePair(key, value);
        }

        /// <summary>
        /// ソース指定時のKeyValuePairを作成
        /// </summary>
        /// <param name="fileName">対象ファイル名</param>
        /// <param name="srcDir">復元元パスのディレクトリ</param>
        /// <returns></returns>
        private KeyValuePair CreatePairRetrieveSrcPath(String fileName, String srcDir)
        {
            Logger.WriteDebug("fileName: {0}, srcDir: {1}", fileName, srcDir);
            var validFileName = fileName;

            // Null or empty names skip the reserved-name check and are passed on unchanged to
            // ConvertDestPath.
            if (!string.IsNullOrEmpty(fileName))
            {
                string ext = System.IO.Path.GetExtension(fileName);
                // The base name is the name minus its last extension; for example, "CON.mxf" gives
                // ext ".mxf" and base "CON". A name without an extension is its own base.
                string baseName = fileName.Substring(0, fileName.Length - ext.Length);

                // 予約語かどうか
                if (WindowsEnvironment.IsReservedWordFile(baseName))
                {
                    // Prefixing the full name keeps the extension, so when "CON" is reported as
                    // reserved, "CON.mxf" becomes "_CON.mxf".
                    validFileName = "_" + fileName;
                }
            }

            var key = "src";
            // ConvertDestPath joins the directory and the adjusted name and converts separators to
            // forward slashes.
            var value = this.ConvertDestPath(srcDir, validFileName);
            return new KeyValuePair(key, value);
        }

        /// <summary>
        /// 複数移動先パス指定時のKeyValuePairを作成
        /// </summary>
        /// <param name="fileName">対象ファイル名</param>
        /// <param name="dstDires">移動先パスのディレクトリ群</param>
        /// <returns></returns>
        private KeyValuePair CreatePairDestsPath(String fileName, params String[] dstDires)
        {
            Logger.WriteDebug("fileName: {0}, dstDires: {1}", fileName, dstDires);
            var validFileName = fileName;

            // Same reserved-name handling as the retrieve src path, applied once and shared by
            // every destination directory.
            if (!string.IsNullOrEmpty(fileName))
            {
                string ext = System.IO.Path.GetExtension(fileName);
                string baseName = fileName.Substring(0, fileName.Length - ext.Length);

                // 予約語かどうか
                if (WindowsEnvironment.IsReservedWordFile(baseName))
                {
                    validFileName = "_" + fileName;
                }
            }

            var key = "dests";
            // One path per destination directory, all using the same adjusted file name; an empty
            // array produces an empty DestPaths list.
            var dstArry = dstDires.Select(
                dir => ConvertDestPath(dir, validFileName)).ToArray();
            // The dests value is an XML document held as a string, which the outer JSON
            // serialization escapes again.
            var value = Utils.ToXMLString(new DestPathListData { DestPaths = dstArry });

            return new KeyValuePair(key, value);
        }

        /// <summary>
        /// 復元時の移動先パスのKeyValuePairを作成
        /// </summary>
        /// <param name="serverName">対象サーバー名</param>
        /// <param name="fileName">対象ファイル名</param>
        /// <returns></returns>
        private KeyValuePair CreatePairRetrieveDestPath(String serverName, String fileName)
        {
            Logger.WriteDebug("serverName: {0}, fileName: {1}", serverName, fileName);
            var key = "dest";
            var value = this.CreateSrcUri(serverName, fileName);
            return new KeyValuePair(key, value);
        }

        /// <summary>
        /// 一時ディレクトリのKeyValuePairを作成
        /// </summary>
        /// <param name="tmpPath">一時ディレクトリのパス</param>
        /// <returns></returns>
        private KeyValuePair CreatePairRetrieveTmpPath(String tmpPath)
        {
            Logger.WriteDebug("tmpPath: {0}", tmpPath);
            // Backslashes become forward slashes, so "D:\tmp\work" becomes "D:/tmp/work"; a null
            // tmpPath throws NullReferenceException.
            return new KeyValuePair("tempDir", tmpPath.Replace("\\", "/"));
        }

        /// <summary>
        /// SRC・DEST_PATHのコネクトURIを作成
        /// </summary>
        /// <param name="serverName">対象サーバー名</param>
        /// <param name="fileName">対象ファイル名</param>
        /// <returns></returns>
        private String CreateSrcUri(String serverName, String fileName)
        {
            return String.Format("mwa://{0}/{1}",
                Uri.EscapeDataString(serverName),
                Uri.EscapeDataString(fileName));
        }

        /// <summary>
        /// リトライ中かどうかのKeyValuePairを作成
        /// </summary>
        /// <param name="retried">リトライ中かどうか</param>
        /// <returns></returns>
        private KeyValuePair CreatePairRetried(Boolean retried)
        {
            Logger.WriteDebug("retried : {0}", retried);
            // Lower-cased like rollback, so the value is "true" or "false".
            return new KeyValuePair("retried", retried.ToString().ToLower());
        }

        /// <summary>
        /// Dest_PathのKeyValuePairを作成
        /// </summary>
        /// <param name="destPath">漢字変換等の対応済みの書き出し先パス</param>
        /// <returns></returns>
        private KeyValuePair CreatePairDest(String destPath)
        {
            Logger.WriteDebug("destPath : {0}", destPath);
            return new KeyValuePair("dest", destPath);
        }
        /// <summary>
        /// サーバー機種が保持{現在GENERAL_STRAGEのみ}
        /// </summary>
        /// <param name="serverModel">サーバー機種</param>
        /// <returns>Pair化</returns>
        private KeyValuePair CreateServerModel(String serverModel)
        {
            Logger.WriteDebug("serverModel: {0}", serverModel);
            return new KeyValuePair("serverModel", serverModel);
        }
        /// <summary>
        /// サーバーIDを保持
        /// </summary>
        /// <param name="serverId">サーバーID</param>
        /// <returns>Pair化</returns>
        private KeyValuePair CreateServerId(String serverId)
        {
            Logger.WriteDebug("serverId: {0}", serverId);
            return new KeyValuePair("serverId", serverId);
        }

        /// <summary>
        /// IS5.XMLのPartial対応
        /// </summary>
        /// <param name="partial">部分転送</param>
        /// <returns>Pair化</returns>
        private KeyValuePair CreatePairPartial(Boolean partial)
        {
            Logger.WriteDebug("partial: {0}", partial);
            // Not lower-cased, unlike rollback and retried, so this sends "True" or "False".
            return new KeyValuePair("partial", partial.ToString());
        }

        /// <summary>
        /// 部分転送の転送開始位置の保持
        /// 部分転送以外では、0を選択
        /// </summary>
        /// <param name="startFrameCount">開始フレーム数</param>
        /// <returns>Pair化</returns>
        private KeyValuePair CreatePairStartFrameCount(int startFrameCount)
        {
            Logger.WriteDebug("startFrameCount: {0}", startFrameCount);
            // Decimal string; 0 is sent as "0" like any other value.
            return new KeyValuePair("startFrameCount", startFrameCount.ToString());
        }

        /// <summary>
        /// 部分転送時の転送時間を保持
        /// プロジェクト部分転送以外では、0を選択
        /// </summary>
        /// <param name="duration">転送時間</param>
        /// <returns>Pair化</returns>
        private KeyValuePair CreatePairDuration(int duration)
        {
            Logger.WriteDebug("duration: {0}", duration);
            return new KeyValuePair("duration", duration.ToString());
        }

        /// <summary>
        /// 部分転送時のTC指定を保持
        /// フレーム指定以外では、Emtpy文字列
        /// </summary>
        /// <param name="partialTCString">部分転送TC指定</param>
        /// <returns>Pair化</returns>
        private KeyValuePair CreatePairPartialTCString(String partialTCString)
        {
            Logger.WriteDebug("partialTCString: {0}", partialTCString);
            return new KeyValuePair("partialTCString", partialTCString);
        }

        /// <summary>
        /// パス結合
        /// </summary>
        /// <param name="dir">入力ディレクトリ</param>
        /// <param name="validFileName">入力ファイル名</param>
        /// <returns>結合したパス</returns>
        private String ConvertDestPath(string dir, string validFileName)
        {
            string destPath = string.Empty;
            // Three cases: no directory gives just the name, no name gives just the directory, and
            // otherwise Path.Combine joins them. If both are empty, the result is empty.
            if (string.IsNullOrEmpty(dir))
            {
                // ファイル名のみDESTに指定
                destPath = validFileName;
            }
            else if (string.IsNullOrEmpty(validFileName))
            {
                // ディレクトリのみDESTに指定
                destPath = dir;
            }
            else
            {
                // ファイルディレクトリに変更したファイル名を結合して指定
                destPath = System.IO.Path.Combine(dir, validFileName);
            }
            // Separator conversion applies to all three cases; for example, "C:\out" and "a.mxf"
            // combine to "C:\out\a.mxf" on Windows and leave here as "C:/out/a.mxf".
            return destPath.Replace("\\", "/");
        }

        /// <summary>
        /// 1回の転送サイズのKeyValuePair
        /// </summary>
        /// <param name="maxBuffer">dataHandlerのバッファサイズ</param>
        /// <returns>1回の転送サイズのKeyValuePair</returns>
        private KeyValuePair CreatePairMaxBuffer(int maxBuffer)
        {
            Logger.WriteDebug("maxBuffer: {0}", maxBuffer);
            return new KeyValuePair("maxBuffer", maxBuffer.ToString());
        }

        /// <summary>
        /// プロパティ設定のKeyValuePair
        /// </summary>
        /// <param name="serverName">対象サーバー名</param>
        /// <param name="fileName">対象ファイル名</param>
        /// <param name="dstDirs">書き出し先ディレクトリリスト</param>
        /// <returns>プロパティ設定のKeyValuePair</returns>
        private KeyValuePair CreatePairProperties(string serverName, string fileName, string[] dstDirs)
        {
            var transfers = dstDirs.Select(dest =>
                new TransferJobDetailTransfer(
                    CreateSrcUri(serverName, fileName),
                    System.IO.Path.Combine(dest, fileName)))
                    .ToArray();

            var detail = new TransferJobDetail
            {
                Transfer = transfers,
            };

            // Delegates serialization to the shared overload so that transfer and retrieve
            // properties are wrapped the same way.
            return CreatePairProperties(detail);
        }

        /// <summary>
        /// 復元時用の転送JOBプロパティ
        /// </summary>
        /// <param name="serverName">サーバー名</param>
        /// <param name="fileName">処理ファイル名</param>
        /// <param name="srcDir">復元場所</param>
        /// <returns>TransferJobDetailTransfe情報</returns>
        private KeyValuePair CreatePairRetrieveProperties(string serverName, string fileName, string srcDir)
        {
            //復元時はDEST_PATHを空にして転送する。IS4へは納品ディレクトリから復元してもらう。
            var transfers = new[]
            {
                new TransferJobDetailTransfer(System.IO.Path.Combine(srcDir,fileName), string.Empty)
            };

            var detail = new TransferJobDetail
            {
                Transfer = transfers,
            };

            return CreatePairProperties(detail);
        }

        /// <summary>
        /// 転送ジョブのPropertyKVPのみを作成
        /// </summary>
        /// <param name="detail">jobのproperty</param>
        /// <returns>property用のkvp</returns>
        private KeyValuePair CreatePairProperties(TransferJobDetail detail)
        {
            // Two-level encoding: the detail is serialized to XML, the XML becomes the Value of a
            // single property named "default", and that one-element list is serialized to JSON.
            var detailXml = Utils.ToXMLString(detail);
            var properties = new TransferJobProperties
            {
                Name = "default",
                Value = detailXml,
            };

            var propertiesJson = Utils.ToJsonString(new[] { properties }.ToList());
            // The JSON text becomes a string value inside the outer body, so the caller's
            // ToJsonString serializes it a second time; slashes are unescaped here and again on
            // the outer string.
            return new KeyValuePair("Properties", propertiesJson.Replace("\\/", "/"));
        }

        /// <summary>
        /// 更新・停止URLを取得
        /// </summary>
        /// <param name="id">対象のJob識別子</param>
        /// <param name="operation">要求</param>
        /// <returns>API</returns>
        private String GetOperationApi(String id, String operation)
        {
            // Shared by the four operation getters: the collection path, then the id, then the
            // operation name as the only query parameter.
            return String.Format("{0}{1}/{2}?operation={3}",
                this.baseUri, ActivityInstanceApi, id, operation);
        }
    }
}
