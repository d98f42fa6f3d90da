using System.Runtime.Serialization;

namespace Ingest.MWA.Data
{
    /// <summary>
    /// 転送ジョブ毎のプロパティ
    /// </summary>
    [DataContract]
    public class TransferJobProperties
    {
        /// <summary>
        /// プロパティ名
        /// </summary>
        [DataMember(Name = "name")]
        public string Name { get; set; }

        /// <summary>
        /// バリュー
        /// </summary>
        [DataMember(Name = "value")]
        public string Value { get; set; }
    }
}
