/*
 * XML model of a transfer job: an <rct> root holding one <transfer> element per file, each with
 * source, destination, status, progress, timing, byte counts, partial-file and error fields, all
 * kept as strings. The two-argument constructor builds a new queued entry ready for XmlSerializer.
 * Its Status value is one of the keys Utils.ConvertTransferStatus maps, and CreateTime holds epoch
 * milliseconds as produced by Utils.ConvertDateTimeToLong.
 */
using Ingest.MWA.Data;
using System.Xml.Serialization;

namespace Ingest.MWA.Data
{
    /// <summary>
    /// Xmlから読み込んだ転送ジョブデータ
    /// </summary>
    [XmlRoot("rct")]
    public class TransferJobDetail
    {
        /// <summary>
        /// 転送ファイル
        /// </summary>
        [XmlElement("transfer")]
        public TransferJobDetailTransfer[] Transfer { get; set; }
    }

    /// <summary>
    /// Xmlから読み込んだ転送ファイルデータ
    /// </summary>
    [XmlRoot("transfer")]
    public class TransferJobDetailTransfer
    {
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public TransferJobDetailTransfer()
        {
        }

        /// <summary>
        /// 転送ファイルデータ作成コンストラクタ
        /// </summary>
        /// <param name="src">ソースファイルのURI</param>
        /// <param name="dest">転送先のURI</param>
        public TransferJobDetailTransfer(string src, string dest)
        {
            // Backslashes become forward slashes, so a Windows path like C:\in\a.mxf is stored as
            // C:/in/a.mxf; a null src or dest throws here.
            this.Src = src.Replace(@"\", "/");
            this.Dest = dest.Replace(@"\", "/");
            // A new entry starts as QUEUED, which Utils.ConvertTransferStatus turns into
            // TransferStatus.Queued, with progress "0".
            this.Status = "QUEUED";
            this.Progress = "0".ToString();
            // bool.ToString gives "False" with a capital F, not the lowercase xs:boolean form.
            this.Retried = false.ToString();
            // Local now is turned into UTC milliseconds since the Unix epoch, so a time two
            // seconds after it would be stored as "2000".
            this.CreateTime = Utils.ConvertDateTimeToLong(System.DateTime.Now).ToString();
            // The remaining fields are set to empty strings instead of being left null:
            // XmlSerializer omits the element for a null string but writes an empty element for an
            // empty one, so every field appears in the output.
            this.StartTime = string.Empty;
            this.EndTime = string.Empty;
            this.WrittenBytes = string.Empty;
            this.TotalBytes = string.Empty;
            this.ErrorCode = string.Empty;
            this.ErrorMessage = string.Empty;
            this.Partial = string.Empty;
            this.StartFrameCount = string.Empty;
            this.Duration = string.Empty;
            this.PartialTCString = string.Empty;
            this.UpdateTime = string.Empty;
        }

        /// <summary>
        /// 転送元
        /// </summary>
        [XmlElement("src")]
        public string Src { get; set; }

        /// <summary>
        /// 転送先
        /// </summary>
        [XmlElement("dest")]
        public string Dest { get; set; }

        /// <summary>
        /// ステータス
        /// </summary>
        [XmlElement("status")]
        public string Status { get; set; }

        /// <summary>
        /// 転送状況
        /// </summary>
        [XmlElement("progress")]
        public string Progress { get; set; }

        /// <summary>
        /// リトライフラグ
        /// </summary>
        [XmlElement("retried")]
        public string Retried { get; set; }

        /// <summary>
        /// 作成日時
        /// </summary>
        [XmlElement("createTime")]
        public string CreateTime { get; set; }

        /// <summary>
        /// 開始日時
        /// </summary>
        [XmlElement("startTime")]
        public string StartTime { get; set; }

        /// <summary>
        /// 終了日時
        /// </summary>
        [XmlElement("endTime")]
        public string EndTime { get; set; }

        /// <summary>
        /// 更新日時
        /// </summary>
        [XmlElement("updateTime")]
        public string UpdateTime { get; set; }

        /// <summary>
        /// 転送済バイト数
        /// </summary>
        [XmlElement("writtenBytes")]
        public string WrittenBytes { get; set; }

        /// <summary>
        /// 総転送バイト数
        /// </summary>
        [XmlElement("totalBytes")]
        public string TotalBytes { get; set; }

        /// <summary>
        /// 部分ファイル
        /// </summary>
        [XmlElement("partial")]
        public string Partial { get; set; }

        /// <summary>
        /// 開始フレーム数
        /// </summary>
        [XmlElement("startFrameCount")]
        public string StartFrameCount { get; set; }

        /// <summary>
        /// デュレーション
        /// </summary>
        [XmlElement("duration")]
        public string Duration { get; set; }

        /// <summary>
        /// タイムコード
        /// </summary>
        [XmlElement("partialTCString")]
        public string PartialTCString { get; set; }

        /// <summary>
        /// エラーコード
        /// </summary>
        [XmlElement("errorCode")]
        public string ErrorCode { get; set; }

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        [XmlElement("errorMessage")]
        public string ErrorMessage { get; set; }
    }
}
