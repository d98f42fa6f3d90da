using System;
using MWAData = Ingest.MWA.Data;
using MWAUtils = Ingest.MWA.Utils;

namespace Ingest.Data
{
    /// <summary>
    /// Builds one transfer's status from an MWA transfer detail whose fields arrive as strings,
    /// parsing each with a fallback instead of throwing. Unparsable progress, retry, partial, frame
    /// and duration values become 0 or false, CreateTime is always converted (from 0 when
    /// unparsable), and the optional times and byte counts stay null when missing or unparsable.
    /// Status merges the transfer's own status with the job status passed in.
    /// </summary>
    public class TransferJobInfo
    {
        #region Constructor/Destructor

        public TransferJobInfo(ServerInfo serverInfo, string id, MWA.TransferStatus jobStatus, MWAData.TransferJobDetailTransfer transfer, int index, string inputDest, string templateName)
        {
            this.ServerInfo = serverInfo;
            this.Id = id;

            this.Index = index;
            this.InputDest = inputDest;
            // The converted status depends on both the per-transfer status string and the overall
            // job status.
            this.Status = MWAUtils.ConvertTransferStatus(transfer.Status, jobStatus, true);

            this.Src = MWAUtils.DecodeMwaSrc(transfer.Src);
            this.Dest = transfer.Dest;
            // Must run after Src is assigned, because the file name is taken from the decoded
            // source, not from transfer.Src.
            this.SrcFileName = MWAUtils.GetFileNameFromInputSource(this.Src);
            int progress = 0;
            // TryParse sets progress to 0 on failure, so a null or non-numeric value such as "abc"
            // yields Progress 0.
            int.TryParse(transfer.Progress, out progress);
            this.Progress = progress;

            bool retried = false;
            bool.TryParse(transfer.Retried, out retried);
            this.Retried = retried;

            long createTime = 0;
            long.TryParse(transfer.CreateTime, out createTime);
            // CreateTime is not nullable, so it always gets a value, converted from 0 when the
            // input is missing or invalid.
            this.CreateTime = MWAUtils.ConvertLongToDateTime(createTime);

            long startTime;
            // A value of -1 is treated like an empty one: for StartTime "-1" or "" the property
            // stays null; EndTime and UpdateTime follow the same rule.
            if (!string.IsNullOrEmpty(transfer.StartTime) && long.TryParse(transfer.StartTime, out startTime) && startTime != -1)
            {
                this.StartTime = MWAUtils.ConvertLongToDateTime(startTime);
            }

            long endTime;
            if (!string.IsNullOrEmpty(transfer.EndTime) && long.TryParse(transfer.EndTime, out endTime) && endTime != -1)
            {
                this.EndTime = MWAUtils.ConvertLongToDateTime(endTime);
            }

            long updateTime;
            if (!string.IsNullOrEmpty(transfer.UpdateTime) && long.TryParse(transfer.UpdateTime, out updateTime) && updateTime != -1)
            {
                this.UpdateTime = MWAUtils.ConvertLongToDateTime(updateTime);
            }

            long writtenBytes;
            // An empty or non-numeric value leaves WrittenBytes null; the same holds for
            // TotalBytes below.
            if (!string.IsNullOrEmpty(transfer.WrittenBytes) && long.TryParse(transfer.WrittenBytes, out writtenBytes))
            {
                this.WrittenBytes = writtenBytes;
            }
            long totalBytes;
            if (!string.IsNullOrEmpty(transfer.TotalBytes) && long.TryParse(transfer.TotalBytes, out totalBytes))
            {
                this.TotalBytes = totalBytes;
            }

            bool partial = false;
            bool.TryParse(transfer.Partial, out partial);
            this.Partial = partial;

            int startFrameCount;
            // When missing or invalid, StartFrameCount and Duration keep their int default of 0.
            if (!string.IsNullOrEmpty(transfer.StartFrameCount) && int.TryParse(transfer.StartFrameCount, out startFrameCount))
            {
                this.StartFrameCount = startFrameCount;
            }

            int duration;
            if (!string.IsNullOrEmpty(transfer.Duration) && int.TryParse(transfer.Duration, out duration))
            {
                this.Duration = duration;
            }

            // These three strings are copied as they arrive and may be null.
            this.PartialTCString = transfer.PartialTCString;
            this.ErrorCode = transfer.ErrorCode;
            this.ErrorMessage = transfer.ErrorMessage;

            this.TemplateName = templateName;
        }

        #endregion

        #region Properties

        public ServerInfo ServerInfo { get; private set; }

        public string Id { get; private set; }

        public MWA.TransferStatus Status { get; private set; }

        public string Src { get; private set; }

        public string SrcFileName { get; private set; }

        public string Dest { get; private set; }

        public DateTime? StartTime { get; private set; }

        public int Progress { get; private set; }

        /// <summary>
        /// From here on the setters are public, so these values can be changed after construction;
        /// the properties above are fixed by the constructor.
        /// </summary>
        public bool Retried { get; set; }

        public long? WrittenBytes { get; set; }

        public long? TotalBytes { get; set; }

        public DateTime? EndTime { get; set; }

        public DateTime? UpdateTime { get; set; }

        public DateTime CreateTime { get; set; }

        public int Index { get; set; }

        public string InputDest { get; set; }

        public string ErrorCode { get; set; }

        public string ErrorMessage { get; set; }

        public string TemplateName { get; set; }

        public bool Partial { get; set; }

        public int StartFrameCount { get; set; }

        public int Duration { get; set; }

        public string PartialTCString { get; set; }

        #endregion

        #region Methods (Public)

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // Times use the yyyy/MM/dd HH:mm:ss.fff pattern and a null StartTime or EndTime prints
            // as empty; UpdateTime and the byte counts are not included.
            return string.Format("Id: {0}, Src: {1}, Dest: {2}, StatusString: {3}, Progress: {4}, CreateTime: {5}, StartTime: {6}, EndTime: {7}, Partial: {8}, StartFrameCount: {9}, Duration: {10}, PartialTCString: {11}",
                this.Id, this.Src, this.Dest, this.Status, this.Progress, this.CreateTime.ToString("yyyy/MM/dd HH:mm:ss.fff"), this.StartTime.HasValue ? this.StartTime.Value.ToString("yyyy/MM/dd HH:mm:ss.fff") : string.Empty, this.EndTime.HasValue ? this.EndTime.Value.ToString("yyyy/MM/dd HH:mm:ss.fff") : string.Empty, this.Partial, this.StartFrameCount, this.Duration, this.PartialTCString);
        }
        #endregion
    }
}
