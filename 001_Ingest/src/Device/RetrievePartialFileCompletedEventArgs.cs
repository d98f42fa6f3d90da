/*
 * Result of retrieving part of a file through a transfer job on one server. It keeps the job id,
 * the physical path and the logical path of the file, whether or not the job succeeded.
 */
using System;

namespace Ingest.Device
{
    ///<summary>부분 파일 가져오기 완료 이벤트 인자</summary>
    public class RetrievePartialFileCompletedEventArgs : TransferInfoEventArgs
    {
        /// <summary>
        /// Takes both paths because the physical location and the logical name of the file can
        /// differ.
        /// </summary>
        public RetrievePartialFileCompletedEventArgs(int serverId, string jobId, string physicalFilePath, string logicalFilePath)           
            : base(serverId)
        {
            JobID = jobId;
            PhysicalFilePath = physicalFilePath;
            // All three values are stored exactly as passed, with no checks.
            LogicalFilePath = logicalFilePath;
        }

        /// <summary>
        /// Failure case: the job id and both paths are kept, so a handler can match the failure to
        /// its job and file.
        /// </summary>
        public RetrievePartialFileCompletedEventArgs(int serverId, string jobId, string physicalFilePath, string logicalFilePath, NDCPWrapper.Exception exception)           
            : base(serverId, exception)
        {
            JobID = jobId;
            PhysicalFilePath = physicalFilePath;
            LogicalFilePath = logicalFilePath;
        }

        /// <summary>
        /// Transfer JobId
        /// </summary>
        public string JobID { get; private set; }

        /// <summary>
        /// Transfer PhysicalFilePath
        /// </summary>
        public string PhysicalFilePath { get; private set; }


        /// <summary>
        /// Transfer LogicalFilePath
        /// </summary>
        public string LogicalFilePath { get; private set; }

    }
}
