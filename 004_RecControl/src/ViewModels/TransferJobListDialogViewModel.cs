/*
 * View model of the modeless transfer job list window. It holds the list's view model and keeps
 * the list current with a polling timer: each tick pauses the timer and asks for the list, and the
 * list's Refreshed event restarts the wait for the next tick. StopTimer ends the polling when the
 * window closes.
 */
using System;
using Ingest;
using RecControl.MVVM;
using Utility;

namespace RecControl.ViewModels
{
    /// <summary>
    /// 転送ジョブ一覧ダイアログのViewModel
    /// </summary>
    public class TransferJobListDialogViewModel : DialogViewModelBase
    {
        /// <summary>一覧の更新間隔（ミリ秒）</summary>
        private static readonly int PollingPeriod = 3000;

        private TransferJobListControlViewModel transferJobListControlVM;
        private PollingTimer refreshTimer;
        private readonly object timerLock = new object();

        public TransferJobListDialogViewModel(IngestManager ingestManager)
        {
            this.transferJobListControlVM = new TransferJobListControlViewModel(ingestManager);
            this.transferJobListControlVM.Refreshed += this.OnTransferJobListRefreshed;

            this.refreshTimer = new PollingTimer(PollingPeriod);
            this.refreshTimer.SetAction(this.OnTimerCallbackRefresh, 1);
            // Runは即時に1回目の取得を行う
            this.refreshTimer.Run();
        }

        /// <summary>転送ジョブ一覧のViewModel</summary>
        public TransferJobListControlViewModel TransferJobListControlVM
        {
            get { return this.transferJobListControlVM; }
        }

        /// <summary>
        /// 一覧の定期更新を止める
        /// </summary>
        public void StopTimer()
        {
            lock (this.timerLock)
            {
                if (this.refreshTimer != null)
                {
                    this.refreshTimer.Stop();
                    this.refreshTimer.Dispose();
                    this.refreshTimer = null;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.StopTimer();
                if (this.transferJobListControlVM != null)
                {
                    this.transferJobListControlVM.Refreshed -= this.OnTransferJobListRefreshed;
                    this.DisposeViewModel(ref this.transferJobListControlVM);
                }
            }
            base.Dispose(disposing);
        }

        private void OnTimerCallbackRefresh()
        {
            lock (this.timerLock)
            {
                if (this.refreshTimer == null)
                {
                    return;
                }
                // 取得中はタイマーを止める
                this.refreshTimer.Pause();
            }
            var vm = this.transferJobListControlVM;
            if (vm != null)
            {
                vm.Refresh();
            }
        }

        private void OnTransferJobListRefreshed(object sender, EventArgs e)
        {
            lock (this.timerLock)
            {
                if (this.refreshTimer != null && this.refreshTimer.Status == PollingTimerStatus.Running)
                {
                    this.refreshTimer.RunDelay();
                }
            }
        }
    }
}
