/*
 * Reports that a transfer job cancel request has finished for a server, keeping the job ID; the
 * second constructor also hands an NDCPWrapper.Exception to TransferInfoEventArgs.
 */
using System;

namespace Ingest.Device
{
    public class CancelTransferJobCompletedEventArgs : TransferInfoEventArgs
    {
        public CancelTransferJobCompletedEventArgs(int serverId, string jobId)
            : base(serverId)
        {
            JobID = jobId;
        }

        public CancelTransferJobCompletedEventArgs(int serverId, string jobId, NDCPWrapper.Exception exception)
            : base(serverId, exception)
        {
            JobID = jobId;
        }

        #region プロパティ ===============================================================================================
        public string JobID { get; private set; }
        #endregion
    }
}
