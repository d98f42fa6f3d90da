/*
 * Runs the application's shutdown sequence behind a closing dialog and tracks transfer-cancel
 * progress for it. When the view's Loaded command fires, a worker task notifies
 * ServerConnectionManager, saves the window position and asks a TransferJobCanceller to cancel
 * active transfer jobs. The canceller then reports back through events that update Numerator and
 * Denominator for the progress display. When the cancel finishes, or a force quit requested
 * through ForceQuitCommand completes, the dialog is closed on the UI thread with true or false and
 * every server is asked to disconnect. The five event subscriptions made in the constructor are
 * removed again in Dispose.
 */
using Ingest;
using RecControl.InternalEventArgs;
using RecControl.Models;
using RecControl.MVVM;
using RecControl.Properties;
using System;
using Utility;

namespace RecControl.ViewModels
{
    /// <summary>
    /// 終了確認ダイアログのViewModel
    /// </summary>
    public class ClosingDialogViewModel : DialogViewModelBase
    {
        #region Fields

        /// <summary>
        /// 転送ジョブキャンセラ
        /// </summary>
        private TransferJobCanceller jobCanceller = null;
        /// <summary>
        /// IngestManager
        /// </summary>
        private IngestManager ingestManager = null;
        /// <summary>
        /// 分母
        /// </summary>
        private int denominator = 0;
        /// <summary>
        /// 分子
        /// </summary>
        private int numerator = 0;
        /// <summary>
        /// 「強制終了」ボタンの有効無効
        /// </summary>
        private bool isClickedForceQuit = false;
        /// <summary>
        /// プログレスを表示するかどうか
        /// </summary>
        private bool isShowProgress = false;
        /// <summary>
        /// 強制終了コマンド
        /// </summary>
        private Command forceQuitCommand = null;
        /// <summary>
        /// ロードコマンド
        /// </summary>
        private Command loadedCommand = null;

        #endregion

        #region Construction

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="ingestManager">IngestManager</param>
        public ClosingDialogViewModel(IngestManager ingestManager)
        {
            // The canceller is built on the same IngestManager, and all handlers are attached
            // here, before LoadedAction can start the cancel process, so no count, progress or
            // completion event is raised without a listener.
            this.ingestManager = ingestManager;
            this.jobCanceller = new TransferJobCanceller(this.ingestManager);
            this.jobCanceller.GetActiveTransferJobCountComplated += this.OnTransferJobCancellerGetActiveTransferJobCountComplated;
            this.jobCanceller.AllTransferCancelRequestComplated += this.OnClosingDialogModelAllTransferCancelRequestComplated;
            this.jobCanceller.AllTransferCancelComplated += this.OnClosingDialogModelAllTransferCancelComplated;
            this.jobCanceller.ProgressUpdated += this.OnClosingDialogModelProgressUpdated;
            // StopCancelProcessRequestComplated is the event that ends the force-quit path; it is
            // wired to the handler that closes the dialog with false.
            this.jobCanceller.StopCancelProcessRequestComplated += this.OnClosingDialogModelForceQuitRequestComplated;
        }

        #endregion

        #region Properties

        /// <summary>
        /// ダイアログ表示位置Top
        /// </summary>
        public double Top { get; set; }

        /// <summary>
        /// ダイアログ表示位置Left
        /// </summary>
        public double Left { get; set; }

        /// <summary>
        /// 分母
        /// </summary>
        public int Denominator
        {
            // Denominator and Numerator are only ever set from the canceller's event data, and
            // each assignment raises a change notification for the progress display.
            get { return this.denominator; }
            private set
            {
                this.denominator = value;
                this.NotifyPropertyChanged("Denominator");
            }
        }

        /// <summary>
        /// 分子
        /// </summary>
        public int Numerator
        {
            get { return this.numerator; }
            private set
            {
                this.numerator = value;
                this.NotifyPropertyChanged("Numerator");
            }
        }

        /// <summary>
        /// 「強制終了」ボタンの有効無効
        /// </summary>
        public bool IsClickedForceQuit
        {
            get { return this.isClickedForceQuit; }
            private set
            {
                // Set only by ForceQuitAction, and only to true, so once force quit is clicked the
                // count handler can no longer show the progress bar again.
                this.isClickedForceQuit = value;
                this.NotifyPropertyChanged("IsClickedForceQuit");
            }
        }

        /// <summary>
        /// プログレスを表示するかどうか
        /// </summary>
        public bool IsShowProgress
        {
            get { return this.isShowProgress; }
            private set
            {
                // Becomes true only when a count event reports a positive denominator before force
                // quit, and false when force quit is clicked.
                this.isShowProgress = value;
                this.NotifyPropertyChanged("IsShowProgress");
            }
        }

        /// <summary>
        /// 強制終了コマンド
        /// </summary>
        public Command ForceQuitCommand
        {
            get
            {
                // Created lazily on first read and cached, so the binding always receives the same
                // Command instance.
                if (this.forceQuitCommand == null)
                {
                    this.forceQuitCommand = new Command(this.ForceQuitAction);
                }

                return this.forceQuitCommand;
            }
        }

        /// <summary>
        /// ロードコマンド
        /// </summary>
        public Command LoadedCommand
        {
            get
            {
                if (this.loadedCommand == null)
                {
                    this.loadedCommand = new Command(this.LoadedAction);
                }

                return this.loadedCommand;
            }
        }

        #endregion

        #region protected method

        /// <summary>
        /// 資源を解放します
        /// </summary>
        /// <param name="disposing">マネージ資源、アンマネージ資源の解放要求があるかどうか</param>
        protected override void Dispose(bool disposing)
        {
            // Returns immediately once Disposed is true, so handlers are not detached twice and
            // the base is not called again.
            if (this.Disposed)
            {
                return;
            }

            // Detaching all five handlers stops the canceller from calling back into this view
            // model after a managed dispose.
            if (disposing && this.jobCanceller != null)
            {
                this.jobCanceller.GetActiveTransferJobCountComplated -= this.OnTransferJobCancellerGetActiveTransferJobCountComplated;
                this.jobCanceller.AllTransferCancelRequestComplated -= this.OnClosingDialogModelAllTransferCancelRequestComplated;
                this.jobCanceller.AllTransferCancelComplated -= this.OnClosingDialogModelAllTransferCancelComplated;
                this.jobCanceller.ProgressUpdated -= this.OnClosingDialogModelProgressUpdated;
                this.jobCanceller.StopCancelProcessRequestComplated -= this.OnClosingDialogModelForceQuitRequestComplated;
            }

            base.Dispose(disposing);
        }

        #endregion

        #region private method

        /// <summary>
        /// アプリケーション終了処理のアクション
        /// 各サーバDisconnect処理の後、ウィンドウを閉じる
        /// </summary>
        private void FinalizeApplicationAction()
        {
            // アプリケーション終了を各インスタンスに通知
            ServerConnectionManager.GetInstance().OnApplicationObjectDeleted();
            // Top and Left are copied into the user settings and persisted before cancelling
            // starts, so the position is saved even if the user force-quits later.
            Settings.Default.WindowTop = this.Top;
            Settings.Default.WindowLeft = this.Left;
            Settings.Default.Save();

            // Starts cancelling; from here on, the canceller's events drive the progress display
            // and the final close.
            this.jobCanceller.StartCancelProcess();
        }

        /// <summary>
        /// 転送ジョブの強制終了アクション
        /// </summary>
        private void ForceQuitAction()
        {
            Logger.WriteOperation("Clicked ForceQuit Button by ClosingDialog.");
            // Asks the canceller to stop its cancel process; its StopCancelProcessRequestComplated
            // event later closes the dialog with false.
            this.jobCanceller.StopCancelProcess();

            // The flag blocks later count events from re-showing progress, and the progress bar is
            // hidden at once.
            this.IsClickedForceQuit = true;
            this.IsShowProgress = false;
        }

        /// <summary> キャンセル対象の転送ジョブのカウントが完了したときの処理 </summary>
        /// <param name="sender">この処理を呼び出したインスタンス</param>
        /// <param name="e">呼び出し時に指定されたイベントデータ</param>
        private void OnTransferJobCancellerGetActiveTransferJobCountComplated(
            object sender,
            ClosingDialogProgressEventArgs e)
        {
            // Example: an event with Numerator 0 and Denominator 3 stores both values and shows
            // progress; Denominator 0 means nothing to cancel, so the bar stays hidden.
            Logger.WriteInfo("Raised. Numerator : {0}, Denominator : {1}", e.Numerator, e.Denominator);
            this.Denominator = e.Denominator;
            this.Numerator = e.Numerator;

            if (this.Denominator > 0 && !this.IsClickedForceQuit)
            {
                this.IsShowProgress = true;
            }
        }

        /// <summary>
        /// TransferJobCancellerによるすべての転送停止リクエスト処理完了通知を受けた時の処理
        /// </summary>
        /// <param name="sender">この処理を呼び出したインスタンス</param>
        /// <param name="e">呼び出し時に指定されたイベントデータ</param>
        private void OnClosingDialogModelAllTransferCancelRequestComplated(
            object sender,
            EventArgs e)
        {
            // Only logs; the dialog waits for AllTransferCancelComplated before it closes.
            Logger.WriteInfo("Raised");
        }

        /// <summary>
        /// TransferJobCancellerの進捗表示更新通知を受けた時の処理
        /// </summary>
        /// <param name="sender">この処理を呼び出したインスタンス</param>
        /// <param name="e">呼び出し時に指定されたイベントデータ</param>
        private void OnClosingDialogModelProgressUpdated(object sender, ClosingDialogProgressEventArgs e)
        {
            Logger.WriteInfo("Raised. Numerator : {0}, Denominator : {1}", e.Numerator, e.Denominator);
            // Unlike the count handler, this one never changes IsShowProgress; it only moves the
            // two counts.
            this.Denominator = e.Denominator;
            this.Numerator = e.Numerator;
        }

        /// <summary>
        /// TransferJobCancellerによるすべての転送停止処理完了通知を受けた時の処理
        /// </summary>
        /// <param name="sender">この処理を呼び出したインスタンス</param>
        /// <param name="e">呼び出し時に指定されたイベントデータ</param>
        private void OnClosingDialogModelAllTransferCancelComplated(object sender, EventArgs e)
        {
            Logger.WriteInfo("Raised");
            // Blocks the thread that raised the event for one second, keeping the dialog and its
            // last progress values on screen for that time before the close.
            System.Threading.Thread.Sleep(1000);

            // StartCancelProcess was called from a Task.Run worker, so the close is handed to the
            // UI thread through ExecuteUIThreadAction; true reports a normal finish.
            this.ExecuteUIThreadAction(() =>
            {
                this.CloseDialogAction(true);
            });

            // The disconnect request is made on this event's thread after the close has been
            // handed to the UI thread.
            ServerConnectionManager.GetInstance().RequestAllDisconnect();
        }

        /// <summary>
        /// TransferJobCancellerによる強制終了を受けた時の処理
        /// </summary>
        /// <param name="sender">この処理を呼び出したインスタンス</param>
        /// <param name="e">呼び出し時に指定されたイベントデータ</param>
        private void OnClosingDialogModelForceQuitRequestComplated(object sender, EventArgs e)
        {
            Logger.WriteInfo("Raised");
            // Same one-second pause as the normal completion path, on the thread that raised the
            // force-quit event.
            System.Threading.Thread.Sleep(1000);

            this.ExecuteUIThreadAction(() =>
            {
                // false tells the dialog's owner that the close came from force quit rather than a
                // completed cancel.
                this.CloseDialogAction(false);
            });
            ServerConnectionManager.GetInstance().RequestAllDisconnect();
        }

        /// <summary>
        /// ロードアクション
        /// </summary>
        private void LoadedAction()
        {
            Logger.WriteOperation("Show ClosingDialog");
            // Task.Run keeps the settings save and the start of cancellation off the UI thread, so
            // the dialog can render and handle events while they run.
            System.Threading.Tasks.Task.Run(() => this.FinalizeApplicationAction());
        }

        #endregion
    }
}
