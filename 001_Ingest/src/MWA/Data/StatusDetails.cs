/*
 * Data contract that pairs a ResultInfo with the device response text and its details; TransferJob
 * holds one of these under "statusDetails".
 */
using System.Runtime.Serialization;

namespace Ingest.MWA.Data
{
    [DataContract]
    internal class StatusDetails
    {
        #region コンストラクタ
        public StatusDetails() { }
        #endregion

        #region プロパティ ===============================================================================================
        [DataMember(Name = "result")]
        public ResultInfo Result { get; set; }

        [DataMember(Name = "deviceResponse")]
        public string DeviceResponse { get; set; }

        [DataMember(Name = "deviceResponseDetails")]
        public string DeviceResponseDetails { get; set; }
        #endregion

        #region メソッド ===============================================================================================
        #region ToString
        /// <summary>
        /// ToString
        /// </summary>
        public override string ToString()
        {
            // Result is written through ResultInfo.ToString, for example "Success: True, Code:
            // ...". A null Result or string prints as empty text.
            return string.Format("Result: {0}, DeviceResponse: {1}, DeviceResponseDetails: {2}",
                Result, DeviceResponse, DeviceResponseDetails);
        }
        #endregion
        #endregion
    }
}
