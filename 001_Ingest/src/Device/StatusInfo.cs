namespace Ingest.Device {
    /// <summary>
    /// サーバステータスを扱うクラス
    /// </summary>
    public class StatusInfo {
        /// <summary>
        /// 内容
        /// </summary>
        public string Status { get; set; }
        /// <summary>
        /// Code
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// Severity
        /// </summary>
        public string Severity { get; set; }
        /// <summary>
        /// Message
        /// </summary>
        public string Message { get; set; }
    }
}
