/*
 * Data contract for a result with a success flag and a code string, read from members named
 * "success" and "code", with a ToString for logging.
 */
using System.Runtime.Serialization;

namespace Ingest.MWA.Data
{
    [DataContract]
    internal class ResultInfo
    {
        #region コンストラクタ
        public ResultInfo() { }
        #endregion

        #region プロパティ ===============================================================================================
        [DataMember(Name = "success")]
        public bool Success { get; set; }

        /// <summary>
        /// Code is kept as a string, and no parsing happens here.
        /// </summary>
        [DataMember(Name = "code")]
        public string Code { get; set; }
        #endregion

        #region メソッド ===============================================================================================
        #region ToString
        public override string ToString()
        {
            return string.Format("Success: {0}, Code: {1}", Success, Code);
        }
        #endregion
        #endregion

    }
}
