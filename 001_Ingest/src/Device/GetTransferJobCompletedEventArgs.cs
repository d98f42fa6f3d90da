/*
 * Result of a transfer-job query on one server. It pairs the job id with a list of text entries
 * for that job, and adds an exception when the query failed.
 */
using System;
using System.Collections.Generic;

namespace Ingest.Device
{
    ///<summary>GetTransferJob이벤트아규먼트</summary>
    public class GetTransferJobCompletedEventArgs : TransferInfoEventArgs
    {
        public GetTransferJobCompletedEventArgs(int serverId, string jobId, List<string> jobDatas)
            : base(serverId)
        {
            JobID = jobId;
            // Keeps the caller's list instance, not a copy.
            JobDatas = jobDatas;
        }

        /// <summary>
        /// The job id and list are kept on failure as well, so the job can still be identified.
        /// </summary>
        public GetTransferJobCompletedEventArgs(int serverId, string jobId, List<string> jobDatas, NDCPWrapper.Exception exception)
            : base(serverId, exception)
        {
            JobID = jobId;
            JobDatas = jobDatas;
        }

        public string JobID { get; private set; }

        public List<string> JobDatas { get; private set; }
    }

}
