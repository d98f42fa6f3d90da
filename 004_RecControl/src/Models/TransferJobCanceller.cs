/*
 * Cancels every job listed in cancelJobIdList through the IngestManager, using the port-based
 * cancel for three listed model names, and raises events so a closing dialog can show the job
 * count, progress and completion. The polling timer registered in the constructor is started
 * before the cancel requests go out. A stop request and the end of request issuing meet under
 * cancelFlagLockObj, and whichever finishes second disposes the timer and raises
 * StopCancelProcessRequestComplated.
 */
using Ingest;
using RecControl.InternalEventArgs;
using System;
using System.Collections.Generic;
using Utility;

namespace RecControl.Models
{
    public partial class TransferJobCanceller
    {
        private IngestManager ingestManager;

        /// <summary>
        /// DisposeCheckJobTimer sets this to null, so the timer cannot be run again after a stop.
        /// </summary>
        private PollingTimer checkJobTimer = new PollingTimer(3000);
        /// <summary>
        /// Each entry is a comma-separated string split into job ID, port and model name; an entry
        /// with fewer than three fields makes the field indexing throw.
        /// </summary>
        private List<string> cancelJobIdList;
        /// <summary>
        /// Set only by StopCancelProcess and read after all cancel requests have been issued.
        /// </summary>
        private bool isStopProcess = false;
        /// <summary>
        /// Becomes true under cancelFlagLockObj once every cancel request has been issued.
        /// </summary>
        private bool isCancelRequestComplated = false;

        private readonly object cancelFlagLockObj = new object();

        public TransferJobCanceller(IngestManager ingestManager)
        {
            this.ingestManager = ingestManager;

            // This only registers the callback; polling begins when CancelAllTransferJob calls
            // Run.
            checkJobTimer.SetAction(OnCallBackTimer, 1);
        }

        /// <summary>
        /// アクティブなジョブの個数を取得完了した時に呼ばれます
        /// </summary>
        public event EventHandler<ClosingDialogProgressEventArgs> GetActiveTransferJobCountComplated;

        /// <summary>
        /// 全ジョブのキャンセル要求を発行し終わった時に呼ばれます
        /// </summary>
        public event EventHandler<EventArgs> AllTransferCancelRequestComplated;

        /// <summary>
        /// 進捗が更新された時に呼ばれます
        /// </summary>
        public event EventHandler<ClosingDialogProgressEventArgs> ProgressUpdated;

        /// <summary>
        /// 全ジョブのキャンセルが完了した時に呼ばれます
        /// </summary>
        public event EventHandler AllTransferCancelComplated;

        /// <summary>
        /// StopCencelProcessメソッドが呼ばれた時に呼ばれます
        /// </summary>
        public event EventHandler StopCancelProcessRequestComplated;

        /// <summary>
        /// キャンセル処理を停止します
        /// </summary>
        public void StopCancelProcess()
        {
            Logger.WriteOperation("Stop Cancel Process");
            // Calls after the first one do nothing.
            if (!isStopProcess)
            {
                isStopProcess = true;
                lock (cancelFlagLockObj)
                {
                    // If requests are still being issued, CancelAllTransferJob sees isStopProcess
                    // afterwards and does this cleanup instead. With no timer left every job has
                    // ended, and the all-cancelled report already closes the dialog.
                    if (isCancelRequestComplated && checkJobTimer != null)
                    {
                        DisposeCheckJobTimer();
                        OnForceQuitRequestComplated();
                    }
                }
            }
        }

        private void CancelAllTransferJob()
        {
            // Started first so that polling runs while the cancel requests are being sent.
            checkJobTimer.Run();

            foreach (string info in cancelJobIdList)
            {
                string[] splitInfo = info.Split(','); // 0:JobId,1:Port,2:ModelName
                string jobId = splitInfo[0];
                string port = splitInfo[1];
                string modelname = splitInfo[2];
                // Only these models take the port overload, so their port field must parse as an
                // int or int.Parse throws.
                if (modelname.Equals("HDCU-3500") ||
                    modelname.Equals("HDCU-5000") ||
                    modelname.Equals("HDCU-5500"))
                {
                    ingestManager.CancelTransferJob(int.Parse(port), jobId);
                }
                else
                {
                    ingestManager.CancelTransferJob(jobId);
                }
            }

            // Setting the flag under the lock keeps StopCancelProcess from checking it halfway
            // through this step.
            lock (cancelFlagLockObj)
            {
                isCancelRequestComplated = true;
                OnAllTransferCancelRequestComplated(cancelJobIdList.Count);

                // Handles a stop that arrived while the requests were still going out, unless
                // StopCancelProcess or the last timer tick has already released the timer.
                if (isStopProcess && checkJobTimer != null)
                {
                    DisposeCheckJobTimer();
                    OnForceQuitRequestComplated();
                }
            }
        }

        private void DisposeCheckJobTimer()
        {
            checkJobTimer.Stop();
            checkJobTimer.Dispose();
            // After this, any further use of checkJobTimer fails on the null reference.
            checkJobTimer = null;
        }

        private void OnGetActiveTransferJobCountComplated(int count)
        {
            if (GetActiveTransferJobCountComplated != null)
            {
                // Reports the active job count as the total, with zero jobs finished.
                GetActiveTransferJobCountComplated(this, new ClosingDialogProgressEventArgs(count, 0));
            }
        }

        private void OnAllTransferCancelRequestComplated(int count)
        {
            Logger.WriteOperation("Done Cancel Process");
            if (AllTransferCancelRequestComplated != null)
            {
                AllTransferCancelRequestComplated(this, new EventArgs());
            }
        }

        private void OnForceQuitRequestComplated()
        {
            Logger.WriteOperation("ForceQuit Cancel Process");
            if (StopCancelProcessRequestComplated != null)
            {
                StopCancelProcessRequestComplated(this, new EventArgs());
            }
        }

        private void OnProgressUpdated(int cancelJobCount, int terminatedJobCount)
        {
            if (ProgressUpdated != null)
            {
                // For example, (5, 2) means 2 of the 5 jobs being cancelled have terminated.
                ProgressUpdated(this, new ClosingDialogProgressEventArgs(cancelJobCount, terminatedJobCount));
            }
        }

        private void OnAllTransferCancelComplated()
        {
            if (AllTransferCancelComplated != null)
            {
                AllTransferCancelComplated(this, new EventArgs());
            }
        }
    }
}
