using System.Xml.Serialization;

namespace Ingest.MWA.Data
{
    /// <summary>
    /// ブリッジがURIを最長鎖長優先でソートしたリストです。
    /// </summary>
    [XmlType("list")]
    public class DestPathListData
    {
        /// <summary>
        /// 文字列
        /// </summary>
        [XmlElement("string")]
        public string[] DestPaths { get; set; }
    }
}
