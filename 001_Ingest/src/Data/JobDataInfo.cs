/*
 * Decodes one transfer-job record into display-ready string and number properties. The record
 * arrives as a hex string with two characters per byte. The constructor skips a 32-byte header
 * (Index = 64 characters) and reads fields at fixed offsets: ASCII text through StringToBytes,
 * single-byte codes through hex int.Parse, and two little-endian 64-bit sizes that become decimal
 * strings. Four date-time texts become milliseconds since 1970-01-01. The record needs at least
 * 1632 hex characters. A shorter string, or non-hex digits in a code or size, throws out of the
 * constructor, because only the date parsing is wrapped in try/catch.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Ingest.Data
{
    /// <summary>
    /// Gateway/TransferJobData(0).item(n) ★n = "0"からはじまる
    /// 転送JOBリスト品目データ
    /// </summary>
    public class JobDataInfo
    {

        #region Public Property

        /// <summary>
        /// not present
        /// </summary>
        public int TransferDirectionMode { get; set; }

        /// <summary>
        /// not present
        /// </summary>
        public int JobIdMode { get; set; }

        /// <summary>
        /// ジョブID
        /// Gateway/TransferJobList(0).param(?) ★16byte * 2
        /// </summary>
        public string JobId { get; set; }

        /// <summary>
        /// 転送先タイプ
        /// Gateway/TransferJobList(0).param(?)
        /// </summary>
        public int TransferDestinationType { get; set; }

        /// <summary>
        /// サーバ名（★32byte最後に0x00入っているので,trimする必要あり）
        /// Gateway/TransferJobList(0).param(?)
        /// </summary>
        public string ServerName { get; set; }

        /// <summary>
        /// IPアドレスタイプ
        /// Gateway/TransferJobList(0).param(?)
        /// </summary>
        public int IpAdressType { get; set; }

        /// <summary>
        /// IPアドレス
        /// Gateway/TransferJobList(0).param(?)
        /// </summary>
        public string IpAdress { get; set; }

        /// <summary>
        /// ユーザ名（★64byte最後に0x00入っているので,trimする必要あり）
        /// Gateway/TransferJobList(0).param(?)
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// フルパスファイル名（★512byte最後に0x00入っているので,trimする必要あり）
        /// Gateway/TransferJobList(0).param(?)
        /// </summary>
        public string FileNameWithFullPath { get; set; }

        /// <summary>
        /// ファイル名のみ（★128byte最後に0x00入っているので,trimする必要あり）
        /// Gateway/TransferJobList(0).param(?)
        /// </summary>
        public string FileNameOnlyName { get; set; }

        /// <summary>
        /// ジョブステータス
        /// Gateway/TransferJobList(0).param(?)
        /// </summary>
        public string JobStatus { get; set; }

        /// <summary>
        /// 転送合計サイズ
        /// Gateway/TransferJobList(0).param(?)
        /// </summary>
        public string TotalTransferSize { get; set; }

        /// <summary>
        /// 転送済みサイズ
        /// Gateway/TransferJobList(0).param(?)
        /// </summary>
        public string TransferedSize { get; set; }

        /// <summary>
        /// 転送要求受付時刻（★後でparse）
        /// Gateway/TransferJobList(0).param(?)
        /// </summary>
        public string RequestReceivedTime { get; set; }

        /// <summary>
        /// ジョブステータス更新時刻
        /// Gateway/TransferJobList(0).param(?)
        /// </summary>
        public string JobStatusUpdateTime { get; set; }

        /// <summary>
        /// 転送開始時刻
        /// Gateway/TransferJobList(0).param(?)
        /// </summary>
        public string TransferStartTime { get; set; }

        /// <summary>
        /// 転送終了時刻
        /// Gateway/TransferJobList(0).param(?)
        /// </summary>
        public string TransferEndTime { get; set; }

        /// <summary>
        /// エラーメッセージ
        /// Gateway/TransferJobList(0).param(?)
        /// </summary>
        public string ErrorMessage { get; set; }

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="GWSjobDatas">16進文字列のジョブデータ</param>
        public JobDataInfo(string GWSjobDatas)
        {
            // URM job list present
            // Gateway/TransferJobList(0).param(n) ★n = "2"からはじまる
            int Index = 0 + 32 * 2;
            // All offsets below count hex characters from the start of the string, so byte n after
            // the header begins at character 64 + 2n.
            string ConfigData = GWSjobDatas;
            byte[] byteStrings;
            // This is the epoch for the four timestamps. Its Kind is Unspecified, so the
            // subtraction compares raw ticks against the UTC-converted value.
            DateTime StartDatetime = new DateTime(1970, 1, 1);

            // Bytes 0 and 1 after the header are single-byte codes parsed as hex; for example,
            // "1A" gives 26.
            this.TransferDirectionMode = int.Parse(ConfigData.Substring(Index, 2), System.Globalization.NumberStyles.HexNumber);
            this.JobIdMode = int.Parse(ConfigData.Substring(Index + 1 * 2, 2), System.Globalization.NumberStyles.HexNumber);

            // Gateway/TransferJobList(0).param(?) ★16byte * 2
            byteStrings = StringToBytes(ConfigData.Substring(Index + 2 * 2 * 8, 18 * 2 * 2));
            // JobId is read from 72 hex characters (36 bytes) that start at byte 16 after the
            // header. Zero bytes are dropped before ASCII decoding, so padding leaves no NUL
            // characters.
            this.JobId = System.Text.Encoding.ASCII.GetString(byteStrings);

            // Byte 64 after the header holds the destination type, and byte 65 holds the address
            // type.
            this.TransferDestinationType = int.Parse(ConfigData.Substring(Index + 8 * 2 * 8, 2), System.Globalization.NumberStyles.HexNumber);
            this.IpAdressType = int.Parse(ConfigData.Substring(Index + 8 * 2 * 8 + 1 * 2, 2), System.Globalization.NumberStyles.HexNumber);

            byteStrings = StringToBytes(ConfigData.Substring(Index + 10 * 2 * 8, 32));
            // ServerName is decoded from 16 bytes starting at byte 80 after the header.
            this.ServerName = System.Text.Encoding.ASCII.GetString(byteStrings);
            // The address field (16 bytes at byte 112) is kept as raw hex text and is not decoded
            // to ASCII.
            this.IpAdress = ConfigData.Substring(Index + 14 * 2 * 8, 32);
            byteStrings = StringToBytes(ConfigData.Substring(Index + 18 * 2 * 8, 32 * 2));
            // UserName is decoded from 32 bytes starting at byte 144.
            this.UserName = System.Text.Encoding.ASCII.GetString(byteStrings);

            byteStrings = StringToBytes(ConfigData.Substring(Index + 22 * 2 * 8, 256 * 2));
            // The full path is decoded from 256 bytes starting at byte 176, before the prefix is
            // removed.
            this.FileNameWithFullPath = System.Text.Encoding.ASCII.GetString(byteStrings);
            // パス/HKCU-REC55/をここで削除する
            this.FileNameWithFullPath = this.FileNameWithFullPath.Replace("/HKCU-REC55/", "");
            // Replace works over the whole string, so each "//" becomes "/"; for example,
            // "dir//clip" gives "dir/clip".
            this.FileNameWithFullPath = this.FileNameWithFullPath.Replace("//", "/");

            byteStrings = StringToBytes(ConfigData.Substring(Index + 56 * 2 * 8, 64 * 2));
            // The bare file name is decoded from 64 bytes starting at byte 448.
            this.FileNameOnlyName = System.Text.Encoding.ASCII.GetString(byteStrings);

            // The status is the two hex characters of byte 528, compared as text rather than
            // parsed as a number.
            string JobStatusData = ConfigData.Substring(Index + 66 * 2 * 8, 1 * 2);
            // 転送ステータス変換
            this.JobStatus = "READY";
            // READY is preset, so any code other than "00" through "05" leaves the status READY.
            if ("00".Equals(JobStatusData))
            {
                this.JobStatus = "READY";
            }
            else if ("01".Equals(JobStatusData))
            {
                this.JobStatus = "IN_PROGRESS";
            }
            else if ("02".Equals(JobStatusData))
            {
                this.JobStatus = "COMPLETED";
            }
            else if ("03".Equals(JobStatusData))
            {
                this.JobStatus = "CANCELLING";
            }
            else if ("04".Equals(JobStatusData))
            {
                this.JobStatus = "CANCELLED";
            }
            else if ("05".Equals(JobStatusData))
            {
                this.JobStatus = "ERROR";
            }

            // The total size is stored in bytes 544 to 551, least significant byte first. Joining
            // them from byte 7 down to byte 0 builds a big-endian hex string. For example,
            // "0010000000000000" becomes "0000000000001000", which parses to 4096.
            this.TotalTransferSize = ConfigData.Substring(Index + 68 * 2 * 8 + 7 * 2, 1 * 2)
                                   + ConfigData.Substring(Index + 68 * 2 * 8 + 6 * 2, 1 * 2)
                                   + ConfigData.Substring(Index + 68 * 2 * 8 + 5 * 2, 1 * 2)
                                   + ConfigData.Substring(Index + 68 * 2 * 8 + 4 * 2, 1 * 2)
                                   + ConfigData.Substring(Index + 68 * 2 * 8 + 3 * 2, 1 * 2)
                                   + ConfigData.Substring(Index + 68 * 2 * 8 + 2 * 2, 1 * 2)
                                   + ConfigData.Substring(Index + 68 * 2 * 8 + 1 * 2, 1 * 2)
                                   + ConfigData.Substring(Index + 68 * 2 * 8, 1 * 2);
            long totalTransferSize;
            // With HexNumber, long.Parse treats 16 digits as two's complement, so a value whose
            // top bit is set comes out negative. The property is then replaced with the decimal
            // text.
            totalTransferSize = long.Parse(this.TotalTransferSize, System.Globalization.NumberStyles.HexNumber);
            this.TotalTransferSize = totalTransferSize.ToString();

            // The transferred size uses the same reversed byte order, read from bytes 552 to 559.
            this.TransferedSize = ConfigData.Substring(Index + 69 * 2 * 8 + 7 * 2, 1 * 2)
                                + ConfigData.Substring(Index + 69 * 2 * 8 + 6 * 2, 1 * 2)
                                + ConfigData.Substring(Index + 69 * 2 * 8 + 5 * 2, 1 * 2)
                                + ConfigData.Substring(Index + 69 * 2 * 8 + 4 * 2, 1 * 2)
                                + ConfigData.Substring(Index + 69 * 2 * 8 + 3 * 2, 1 * 2)
                                + ConfigData.Substring(Index + 69 * 2 * 8 + 2 * 2, 1 * 2)
                                + ConfigData.Substring(Index + 69 * 2 * 8 + 1 * 2, 1 * 2)
                                + ConfigData.Substring(Index + 69 * 2 * 8, 1 * 2);
            long transferedSize;
            transferedSize = long.Parse(this.TransferedSize, System.Globalization.NumberStyles.HexNumber);
            this.TransferedSize = transferedSize.ToString();

            // A completed job reports the total size as transferred, whatever value the
            // transferred field held.
            if (this.JobStatus.Equals("COMPLETED"))
            {
                this.TransferedSize = this.TotalTransferSize;
            }

            // 転送要求受付時刻  // yyyy-mm-dd hh:mm:ss
            byteStrings = StringToBytes(ConfigData.Substring(Index + 70 * 2 * 8 + 0 * 2, 20 * 2));

            // Each timestamp is 20 bytes at byte 560 plus 0, 20, 40 or 60. Zero bytes are dropped,
            // which leaves the 19-character yyyy-MM-dd HH:mm:ss text.
            string strDatetimeOrg = System.Text.Encoding.ASCII.GetString(byteStrings);
            string strDatetimePattern = "yyyy-MM-dd HH:mm:ss";
            DateTime dt;
            double dtms;
            try
            {
                // ParseExact with a null provider uses the current culture and accepts only this
                // exact layout. Any failure stores an empty string instead of throwing.
                dt = DateTime.ParseExact(strDatetimeOrg, strDatetimePattern, null);
                // The value is taken as local time, converted to UTC, and measured from the epoch
                // in milliseconds. For example, 1970-01-01 00:00:10 read on a machine set to UTC
                // gives 10000.
                dtms = (dt.ToUniversalTime() - StartDatetime).TotalSeconds * 1000;
                this.RequestReceivedTime = dtms.ToString();
            }
            catch (Exception exception)
            {
                this.RequestReceivedTime = "";
            }

            // ジョブステータス更新時刻
            byteStrings = StringToBytes(ConfigData.Substring(Index + 70 * 2 * 8 + 20 * 2, 20 * 2));

            // The status-update time is read from the second 20-byte slot, at byte 580.
            strDatetimeOrg = System.Text.Encoding.ASCII.GetString(byteStrings);
            try
            {
                dt = DateTime.ParseExact(strDatetimeOrg, strDatetimePattern, null);
                dtms = (dt.ToUniversalTime() - StartDatetime).TotalSeconds * 1000;
                this.JobStatusUpdateTime = dtms.ToString();
            }
            catch (Exception exception)
            {
                this.JobStatusUpdateTime = "";
            }

            // 転送開始時刻
            byteStrings = StringToBytes(ConfigData.Substring(Index + 70 * 2 * 8 + 40 * 2, 20 * 2));

            // The transfer start time is read from the third slot, at byte 600.
            strDatetimeOrg = System.Text.Encoding.ASCII.GetString(byteStrings);
            try
            {
                dt = DateTime.ParseExact(strDatetimeOrg, strDatetimePattern, null);
                dtms = (dt.ToUniversalTime() - StartDatetime).TotalSeconds * 1000;
                this.TransferStartTime = dtms.ToString();
            }
            catch (Exception exception)
            {
                this.TransferStartTime = "";
            }

            // 転送終了時刻
            if (this.JobStatus.Equals("COMPLETED"))
            {
                // The end time at byte 620 is decoded only for COMPLETED jobs. Every other status
                // gets an empty string without reading the slot.
                byteStrings = StringToBytes(ConfigData.Substring(Index + 70 * 2 * 8 + 60 * 2, 20 * 2));

                strDatetimeOrg = System.Text.Encoding.ASCII.GetString(byteStrings);
                try
                {
                    dt = DateTime.ParseExact(strDatetimeOrg, strDatetimePattern, null);
                    dtms = (dt.ToUniversalTime() - StartDatetime).TotalSeconds * 1000;
                    this.TransferEndTime = dtms.ToString();
                }
                catch (Exception exception)
                {
                    this.TransferEndTime = "";
                }
            }
            else
            {
                this.TransferEndTime = "";
            }

            // The error text (128 bytes at byte 656) is the last field. The record therefore needs
            // 656 + 128 = 784 bytes after the 32-byte header, which is 1632 characters.
            byteStrings = StringToBytes(ConfigData.Substring(Index + 82 * 2 * 8 + 0 * 2, 128 * 2));
            this.ErrorMessage = System.Text.Encoding.ASCII.GetString(byteStrings);
        }

        #endregion


        /// <summary>
        /// Converts hex pairs to bytes and skips every "00" pair wherever it appears, not only at
        /// the end. A trailing odd character is ignored, and a non-hex pair throws FormatException
        /// from Convert.ToByte.
        /// </summary>
        private static byte[] StringToBytes(string str)
        {
            List<byte> wBytes = new List<byte>();
            for (int i = 0; i < str.Length / 2; i++)
            {
                if (!"00".Equals(str.Substring(i * 2, 2)))
                {
                    wBytes.Add(Convert.ToByte(str.Substring(i * 2, 2), 16));
                }
            }
            return wBytes.ToArray();
        }

    }
}
