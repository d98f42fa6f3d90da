using Ingest.MWA.Data;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using Logger = Utility.Logger;
using KeyValuePair = Ingest.MWA.Data.KeyValuePair;

namespace Ingest.MWA
{
    /// <summary>
    /// ユーティリティを提供するクラスです。
    /// </summary>
    static class Utils
    {
        /// <summary>
        /// Tickの基準時間
        /// </summary>
        private static readonly DateTime BasisTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// サーバーからのステータスをUIの転送ステータスに変換するためのMapです。
        /// </summary>
        private static readonly Dictionary<bool, Dictionary<string, TransferStatus>> TransferStatusMap = new Dictionary<bool, Dictionary<string, TransferStatus>>
        {
            {
                true, new Dictionary<string, TransferStatus> 
                {
                    { "QUEUED", TransferStatus.Queued },
                    { "IN_PROGRESS", TransferStatus.InProgress },
                    { "COMPLETED", TransferStatus.Completed },
                    { "ERROR", TransferStatus.Error },
                    { "CANCELLED", TransferStatus.Cancelled },
                    { "CANCELLING", TransferStatus.Cancelling },
                    { "MANUAL_COMPLETED", TransferStatus.ManualCompleted },
                    { "READY", TransferStatus.Ready }
                }
            },
            {
                false, new Dictionary<string, TransferStatus> 
                {
                    { "QUEUED", TransferStatus.Queued },
                    { "IN_PROGRESS", TransferStatus.InProgress_Retrieve },
                    { "COMPLETED", TransferStatus.Completed },
                    { "ERROR", TransferStatus.Error_Retrieve },
                    { "CANCELLED", TransferStatus.Cancelled },
                    { "CANCELLING", TransferStatus.Cancelling_Retrieve },
                    { "MANUAL_COMPLETED", TransferStatus.ManualCompleted },
                    { "READY", TransferStatus.Ready }
                }
            }
        };

        /// <summary>
        /// サーバーからのステータスをUIの転送ステータスに変換します。
        /// </summary>
        /// <param name="status">サーバーからのステータス</param>
        /// <returns>変換したステータス</returns>
        public static TransferStatus ConvertTransferStatus(string status, bool fromServer = true)
        {
            Logger.WriteDebug("status: {0}, fromServer: {1}", status, fromServer);
            // The outer key picks the table: true for statuses from the server, false for the
            // retrieve side, where IN_PROGRESS, ERROR and CANCELLING map to their _Retrieve
            // variants and the other five keys map as with true.
            var map = TransferStatusMap[fromServer];
            // Lookup is exact and case-sensitive, so "queued" or an unknown status gives
            // TransferStatus.None rather than an exception.
            if (!map.ContainsKey(status)) return TransferStatus.None;
            return map[status];
        }

        /// <summary>
        /// サーバーからのステータスをUIの転送ステータスに変換します。
        /// </summary>
        /// <param name="status">サーバーからのステータス</param>
        /// <returns>変換したステータス</returns>
        public static TransferStatus ConvertTransferStatus(string status, TransferStatus jobStatus, bool fromServer = true)
        {
            var transferStatus = Utils.ConvertTransferStatus(status, fromServer);
            // While the job is cancelling or cancelled, a file still queued takes the job's
            // status, e.g. "QUEUED" with a Cancelled job gives Cancelled; files in progress,
            // completed or in error keep their own status.
            if (jobStatus == TransferStatus.Cancelling || jobStatus == TransferStatus.Cancelled)
            {
                if (transferStatus == TransferStatus.Queued)
                {
                    transferStatus = jobStatus;
                }
            }
            return transferStatus;
        }

        /// <summary>
        /// 比較演算子を変換します。
        /// </summary>
        /// <param name="compare">比較演算子</param>
        /// <returns>変換した比較演算子</returns>
        public static string ToString(CompareOperator compare)
        {
            // Operators not listed in the switch fall through and give an empty string.
            var result = string.Empty;
            switch (compare)
            {
                case CompareOperator.Equal:
                    result = "==";
                    break;
                case CompareOperator.NotEqual:
                    result = "!=";
                    break;
                case CompareOperator.MatchPartial:
                    result = "=@";
                    break;
                case CompareOperator.NotMatchPartial:
                    result = "!@";
                    break;
                case CompareOperator.LessThan:
                    result = "<";
                    break;
                case CompareOperator.LessThanEqual:
                    result = "<=";
                    break;
                case CompareOperator.GreaterThan:
                    result = ">";
                    break;
                case CompareOperator.GreaterThanEqual:
                    result = ">=";
                    break;
            }

            return result;
        }

        /// <summary>
        /// ステータスを文字列に変換します。
        /// </summary>
        /// <param name="status">転送ステータス</param>
        /// <returns>変換した文字列</returns>
        public static string ToString(TransferStatus status)
        {
            // Covers only the values of the fromServer table; None and the _Retrieve variants have
            // no case and give an empty string.
            switch (status)
            {
                case TransferStatus.Queued:
                    return "QUEUED";
                case TransferStatus.Ready:
                    return "READY";
                case TransferStatus.InProgress:
                    return "IN_PROGRESS";
                case TransferStatus.Completed:
                    return "COMPLETED";
                case TransferStatus.Error:
                    return "ERROR";
                case TransferStatus.Cancelling:
                    return "CANCELLING";
                case TransferStatus.Cancelled:
                    return "CANCELLED";
                case TransferStatus.ManualCompleted:
                    return "MANUAL_COMPLETED";
            }

            return string.Empty;
        }

        /// <summary>
        /// サーバーのタイプを変換します。
        /// </summary>
        /// <param name="type">サーバーのタイプ</param>
        /// <returns>変換したサーバーのタイプ</returns>
        public static ProviderType ConvertProviderType(string type)
        {
            Logger.WriteDebug("type: {0}", type);
            // Match is exact and case-sensitive; a null or unknown type falls to default and gives
            // ProviderType.None.
            switch (type)
            {
                case "PWS-4400Gateway":
                    return ProviderType.PWS_4400Gateway;
                case "PWS-4400":
                    return ProviderType.PWS_4400;
                case "URMGateway":
                    return ProviderType.URMGateway;
                case "URM":
                    return ProviderType.URM;
                default:
                    return ProviderType.None;
            }
        }

        /// <summary>
        /// サーバーのタイプを変換します。
        /// </summary>
        /// <param name="type">サーバーのタイプ</param>
        /// <returns>変換したサーバーのタイプ</returns>
        public static string ToStringEx(this ProviderType type)
        {
            // Inverse of ConvertProviderType, so each of the four known types round-trips; None
            // and any other value give an empty string.
            switch (type)
            {
                case ProviderType.PWS_4400Gateway:
                    return "PWS-4400Gateway";
                case ProviderType.PWS_4400:
                    return "PWS-4400";
                case ProviderType.URMGateway:
                    return "URMGateway";
                case ProviderType.URM:
                    return "URM";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// オブジェクトを文字列に変換します。
        /// </summary>
        public static string ToJsonString<T>(T data)
        {
            Logger.WriteDebug("data: {0}", data);
            var json = string.Empty;
            // DataInfo types write only their [DataMember] members under the given names, e.g.
            // EndpointInfo.Pw as "password".
            var serializer = new DataContractJsonSerializer(typeof(T));

            using (var ms = new MemoryStream())
            {
                // No catch here: serialization errors reach the caller, unlike the JSON readers
                // below.
                serializer.WriteObject(ms, data);
                // The bytes are read back as UTF-8, matching the serializer's JSON encoding.
                json = Encoding.UTF8.GetString(ms.ToArray());
            }
            return json;
        }

        /// <summary>
        /// オブジェクトを文字列に変換します。
        /// </summary>
        public static string ToXMLString<T>(T data)
        {
            // An empty namespace set stops XmlSerializer from adding xmlns:xsi and xmlns:xsd to
            // the root element.
            var emptyNamepsaces = new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty });
            Logger.WriteDebug("data: {0}", data);
            var xmlString = string.Empty;
            var xs = new XmlSerializer(typeof(T));
            var xmlWriterSettings = new XmlWriterSettings();
            // Output has no XML declaration and no indentation, so the result is a single-line
            // fragment such as <rct><transfer>…</transfer></rct>.
            xmlWriterSettings.Indent = false;
            xmlWriterSettings.OmitXmlDeclaration = true;
            using (var ms = new MemoryStream())
            {
                using (var xw = XmlWriter.Create(ms, xmlWriterSettings))
                {
                    try
                    {
                        xs.Serialize(xw, data, emptyNamepsaces);
                        xmlString = Encoding.UTF8.GetString(ms.ToArray());
                    }
                    finally
                    {
                        xw.Close();
                    }

                }
            }
            return xmlString;
        }

        /// <summary>
        /// JsonてデータをDataContractにデシリアライズします。
        /// </summary>
        public static T ToDataInfo<T>(string jsonString) where T : class
        {
            Logger.WriteDebug("jsonString: {0}", jsonString);
            // Any parse error is logged and swallowed and default(T), null under the class
            // constraint, is returned; a result of another type also becomes null through the as
            // cast.
            try
            {
                var bytes = Encoding.UTF8.GetBytes(jsonString);
                var deserializer = new DataContractJsonSerializer(typeof(T));
                using (var ms = new MemoryStream(bytes))
                {
                    return deserializer.ReadObject(ms) as T;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteDebug("ex: {0}", ex);
            }
            return default(T);
        }

        /// <summary>
        /// Jsonてデータを指定クラスに変換して返します。
        /// </summary>
        public static T[] ToDataInfoArrayByModels<T>(string jsonString)
        {
            Logger.WriteDebug("jsonString: {0}", jsonString);
            try
            {
                var bytes = Encoding.UTF8.GetBytes(jsonString);
                // The JSON must be an envelope like {"totalCount":2,"count":2,"models":[…]}; only
                // the models are returned.
                var deserializer = new DataContractJsonSerializer(typeof(DataInfoListBase<T>));
                using (var ms = new MemoryStream(bytes))
                {
                    var obj = deserializer.ReadObject(ms) as DataInfoListBase<T>;
                    // If the JSON is not such an object or has no "models", obj or Models is null
                    // and the resulting exception is caught below, giving an empty array.
                    return obj.Models.ToArray();
                }
            }
            catch (Exception ex)
            {
                Logger.WriteDebug("ex: {0}", ex);
            }
            // Failure returns an empty array, never null, so callers can iterate without a check.
            return new T[] { };
        }

        /// <summary>
        /// Jsonデータを<see cref="KeyValuePair"/>配列に変換します。
        /// </summary>
        /// <param name="jsonString">Jsonデータ</param>
        public static KeyValuePair[] ToKeyValuePairArray(string jsonString)
        {
            Logger.WriteDebug("jsonString: {0}", jsonString);
            try
            {
                var bytes = Encoding.UTF8.GetBytes(jsonString);
                // Expects a top-level JSON array such as [{"key":"a","value":"1"}].
                var deserializer = new DataContractJsonSerializer(typeof(KeyValuePair[]));
                using (var ms = new MemoryStream(bytes))
                {
                    return deserializer.ReadObject(ms) as KeyValuePair[];
                }
            }
            catch (Exception ex)
            {
                Logger.WriteDebug("ex: {0}", ex);
            }
            // Unlike ToDataInfoArrayByModels, failure here returns null rather than an empty
            // array.
            return null;
        }

        /// <summary>
        /// 検索式を文字列に変換します。
        /// </summary>
        public static string ToFilterString(List<CompareJoinDataCollection> compareDataList)
        {
            // A null list gives an empty filter; an empty list also gives an empty string through
            // string.Join.
            if (compareDataList == null)
            {
                return string.Empty;
            }
            // Each entry becomes its own expression and they are joined with "&", so expressions X
            // and Y become "X&Y".
            return string.Join("&", compareDataList.Select(o => o.ToCompareExpression()).ToArray());
        }

        /// <summary>
        /// Xmlデータを指定クラスに変換します。
        /// </summary>
        /// <param name="xmlString">Xmlデータ</param>
        /// <returns>変換したデータ</returns>
        public static T ToDataClassByXml<T>(string xmlString)
        {
            // No catch: malformed XML or a root element that does not match T throws
            // InvalidOperationException to the caller, including
            // GetArchiveHighPathFromInputSource.
            XmlSerializer xs = new XmlSerializer(typeof(T));
            var bytes = Encoding.UTF8.GetBytes(xmlString);
            using (MemoryStream ms = new MemoryStream(bytes))
            {
                return (T)xs.Deserialize(ms);
            }
        }

        /// <summary>
        /// <see cref="DateTime"/>を<see cref="Tick"/>に変換します。
        /// </summary>
        /// <param name="src">変換する<see cref="DateTime"/>の値。</param>
        /// <returns>変換した<see cref="DateTime"/>の値。</returns>
        public static long ConvertDateTimeToLong(DateTime src)
        {
            // ToUniversalTime treats an Unspecified kind as local time; the result is whole
            // milliseconds since the epoch, truncated toward zero, e.g. 1.5 s after the epoch
            // gives 1500 and 0.9 ms before gives 0.
            src = src.ToUniversalTime();
            var span = src - BasisTime;
            return (long)span.TotalMilliseconds;
        }

        /// <summary>
        /// Tick値を<see cref="DateTime"/>へ変換します。
        /// </summary>
        /// <param name="src">変換する<see cref="Tick"/>の値。</param>
        /// <returns>変換した<see cref="DateTime"/>の値。</returns>
        public static DateTime ConvertLongToDateTime(long src)
        {
            // Inverse of ConvertDateTimeToLong, returned with Kind Local; 1500 gives 1.5 s after
            // the epoch shown in the local zone.
            return BasisTime.AddMilliseconds(src).ToLocalTime();
        }

        /// <summary>
        /// mwaから始まるURI文字列をデコードして返します。
        /// </summary>
        /// <param name="uriString">mwaから始まるURI文字列</param>
        /// <returns>デコードしたmwaから始まるURI文字列</returns>
        public static string DecodeMwaSrc(string uriString)
        {
            if (!string.IsNullOrEmpty(uriString))
            {
                var r = new Regex(@"mwa://(.+)/(.+)");
                var match = r.Match(uriString);
                var groups = match.Groups;
                if (groups.Count == 3)
                {
                    uriString = string.Format(
                       "mwa://{0}/{1}",
                       Uri.UnescapeDataString(groups[1].Value),
                       Uri.UnescapeDataString(groups[2].Value));
                }
            }
            return uriString;
        }

        /// <summary>
        /// mwaから始まるURI文字列からプロバイダー名を省いたロケーションを返します。
        /// </summary>
        /// <param name="srcPath">mwaから始まるURI文字列</param>
        /// <returns>ロケーション</returns>
        public static string GetLocationFromInputSource(string srcPath)
        {
            var splitMwa = srcPath.Replace("mwa://", string.Empty).Split('/');
            var count = splitMwa.Count();
            return string.Join(
                "/",
                splitMwa.Take(count - 1));
        }

        /// <summary>
        /// mwaから始まるURI文字列からファイルの名前を返します。
        /// </summary>
        /// <param name="srcPath">mwaから始まるURI文字列</param>
        /// <returns>ファイルの名前</returns>
        public static string GetFileNameFromInputSource(string srcPath)
        {
            return srcPath.Split('/').Last();
        }

        /// <summary>
        /// 転送先ホストからロケーション名を作ります。string.GetHashCode と違い、実行ごとに変わりません (FNV-1a)。
        /// </summary>
        /// <param name="host">転送先ホスト</param>
        /// <returns>ロケーション名</returns>
        public static string ToLocationName(string host)
        {
            // Each character's UTF-16 code is XORed into the hash and the product wraps modulo
            // 2^32 in uint in the default unchecked context; the final cast to int can make the
            // name negative, e.g. host "a" gives hash 0xE40C292C and name "-468965076".
            uint hash = 2166136261;
            foreach (char c in host)
            {
                hash = (hash ^ c) * 16777619;
            }
            return ((int)hash).ToString();
        }

        /// <summary>
        /// mwaから始まるURI文字列から、アーカイブ元ファイルのあるディレクトリ（ロケーション）を返します。
        /// </summary>
        /// <param name="srcPath">mwaから始まるURI文字列</param>
        /// <returns>アーカイブ元のディレクトリ</returns>
        public static string GetArchiveRawPathFromInputSource(string srcPath)
        {
            return GetLocationFromInputSource(DecodeMwaSrc(srcPath)).Replace("/", "\\");
        }

        /// <summary>
        /// 移動先パスのリスト（dests）から、最初の移動先のディレクトリを返します。
        /// </summary>
        /// <param name="dests">移動先パスのリストのXml文字列</param>
        /// <returns>アーカイブ先のディレクトリ</returns>
        public static string GetArchiveHighPathFromInputSource(string dests)
        {
            // dests is parsed as DestPathListData, a list of <string> elements; a list with no
            // strings gives an empty path, and the first entry has '/' turned into '\'.
            var destPath = (ToDataClassByXml<DestPathListData>(dests).DestPaths?.FirstOrDefault() ?? string.Empty).Replace("/", "\\");
            var index = destPath.LastIndexOf('\\');
            // The directory is everything before the last backslash, e.g. "//srv/share/a.mxf"
            // becomes "\\srv\share\a.mxf" and then "\\srv\share"; a path with no backslash gives
            // an empty string.
            return index < 0 ? string.Empty : destPath.Substring(0, index);
        }
    }
}
