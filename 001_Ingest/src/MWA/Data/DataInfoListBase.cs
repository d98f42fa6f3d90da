/*
 * Generic envelope for paged JSON lists, holding a total count, the count in this page and the
 * models under "models"; Utils.ToDataInfoArrayByModels reads JSON into it and hands back only the
 * models.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Ingest.MWA.Data
{

    /// <summary>
    /// Jsonからシリアライズするデータのベースクラス
    /// </summary>
    /// <typeparam name="T">データ本体の型</typeparam>
    [DataContract]
    class DataInfoListBase<T>
    {
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public DataInfoListBase()
        {
            // DataContractJsonSerializer skips constructors, so after reading JSON without
            // "models" this list stays null.
            this.Models = new List<T>();
        }

        /// <summary>
        /// 総カウント
        /// </summary>
        [DataMember(Name = "totalCount")]
        public int TotalCount { get; set; }

        /// <summary>
        /// 現在のカウント
        /// </summary>
        [DataMember(Name = "count")]
        public int Count { get; set; }

        /// <summary>
        /// データ本体
        /// </summary>
        [DataMember(Name = "models")]
        public List<T> Models { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            // One line per model, each prefixed with the full name of T.
            this.Models.ForEach(o => sb.AppendLine(string.Format("{0}: {1}", typeof(T), o)));
            return string.Format("TotalCount: {0}, Count: {1}, Models: {2}", this.TotalCount, this.Count, sb);
        }
    }
}
