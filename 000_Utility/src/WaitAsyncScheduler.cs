/*
 * Spaces out requests that are answered asynchronously. Push runs the action at once when no
 * request is outstanding; otherwise the action waits, and a later push replaces the waiting one,
 * so only the last value is sent. TaskEnd, called when the answer arrives, runs the waiting action
 * or marks the scheduler idle. If no answer comes within the wait time, the request counts as
 * ended, so a lost answer doesn't block later pushes. A failing action is logged.
 */
using System;
using System.Threading;

namespace Utility
{
    /// <summary>
    /// 非同期処理の完了を待って次の処理を実行するスケジューラ
    /// </summary>
    public class WaitAsyncScheduler
    {
        private readonly object lockObj = new object();
        private readonly int waitTime;
        private Action pendingAction;
        private bool isWaiting;
        private Timer timeoutTimer;
        /// <summary>
        /// Raised by each run and each TaskEnd, so the timeout of an earlier request does nothing.
        /// </summary>
        private int generation;

        /// <param name="waitTime">完了を待つ最大時間(ミリ秒)</param>
        public WaitAsyncScheduler(int waitTime)
        {
            this.waitTime = waitTime;
        }

        /// <summary>
        /// 処理を積みます。実行中なら完了後に最後に積まれた処理を実行します。
        /// </summary>
        public void Push(Action action)
        {
            lock (lockObj)
            {
                if (isWaiting)
                {
                    pendingAction = action;
                    return;
                }
                isWaiting = true;
            }
            Execute(action);
        }

        /// <summary>
        /// 実行中の処理が完了したことを通知します。
        /// </summary>
        public void TaskEnd()
        {
            End(null);
        }

        /// <param name="timedOutGeneration">the generation of the request whose wait ran out, or null for TaskEnd</param>
        private void End(int? timedOutGeneration)
        {
            Action next;
            lock (lockObj)
            {
                if (timedOutGeneration.HasValue && timedOutGeneration.Value != generation)
                {
                    return;
                }
                generation++;
                if (timeoutTimer != null)
                {
                    timeoutTimer.Dispose();
                    timeoutTimer = null;
                }

                next = pendingAction;
                pendingAction = null;
                if (next == null)
                {
                    isWaiting = false;
                    return;
                }
            }
            Execute(next);
        }

        private void Execute(Action action)
        {
            lock (lockObj)
            {
                generation++;
                if (timeoutTimer != null)
                {
                    timeoutTimer.Dispose();
                }
                timeoutTimer = new Timer(OnTimeout, generation, waitTime, Timeout.Infinite);
            }

            try
            {
                action();
            }
            catch (Exception ex)
            {
                Logger.WriteError("WaitAsyncScheduler action failed. {0}", ex);
            }
        }

        private void OnTimeout(object state)
        {
            End((int)state);
        }
    }
}
