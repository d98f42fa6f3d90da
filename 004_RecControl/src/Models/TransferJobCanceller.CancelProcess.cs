/*
 * The other half of TransferJobCanceller. StartCancelProcess lists the jobs that are waiting or
 * running, reports how many there are and cancels each. The polling timer then counts how many
 * of the listed jobs have not ended yet and reports the progress; once every cancel request has
 * been issued and none of the listed jobs is left, it stops and reports that all are cancelled.
 */
using Ingest.MWA;
using System.Collections.Generic;
using System.Linq;
using Utility;

namespace RecControl.Models
{
    public partial class TransferJobCanceller
    {
        /// <summary>
        /// States of a job that is waiting or running, and so is to be cancelled.
        /// </summary>
        private static readonly TransferStatus[] CancelTargetStatus =
        {
            TransferStatus.Queued, TransferStatus.Ready, TransferStatus.InProgress, TransferStatus.InProgress_Retrieve,
        };

        /// <summary>
        /// States of a job that has not ended, a cancel under way included.
        /// </summary>
        private static readonly TransferStatus[] ActiveStatus =
            CancelTargetStatus.Concat(new[] { TransferStatus.Cancelling, TransferStatus.Cancelling_Retrieve }).ToArray();

        /// <summary>
        /// 全転送ジョブのキャンセル処理を開始します
        /// </summary>
        public void StartCancelProcess()
        {
            Logger.WriteOperation("Start Cancel Process");
            // Each entry is "jobId,serverId,model", as CancelAllTransferJob splits it.
            cancelJobIdList = ingestManager.GetTransferJobIdList(CancelTargetStatus);
            OnGetActiveTransferJobCountComplated(cancelJobIdList.Count);
            CancelAllTransferJob();
        }

        private void OnCallBackTimer()
        {
            if (isStopProcess)
            {
                return;
            }

            var activeJobIds = new HashSet<string>(
                ingestManager.GetTransferJobIdList(ActiveStatus).Select(x => x.Split(',')[0]));
            int remaining = cancelJobIdList.Count(x => activeJobIds.Contains(x.Split(',')[0]));

            bool allCancelled;
            lock (cancelFlagLockObj)
            {
                // A stop, or an earlier tick that already finished, ends the watch.
                if (isStopProcess || checkJobTimer == null)
                {
                    return;
                }
                allCancelled = isCancelRequestComplated && remaining == 0;
                if (allCancelled)
                {
                    DisposeCheckJobTimer();
                }
            }

            OnProgressUpdated(cancelJobIdList.Count, cancelJobIdList.Count - remaining);
            if (allCancelled)
            {
                OnAllTransferCancelComplated();
            }
        }
    }
}
