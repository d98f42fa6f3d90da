/*
 * A timer that calls one action every period on a thread-pool thread. Run starts polling with an
 * immediate call, RunDelay starts it one period from now. Pause holds the calls back but keeps the
 * status Run, so a caller that pauses during its callback and resumes with RunDelay when the
 * requested result comes back keeps polling; Stop holds them back and sets the status to Stop.
 * The next call is scheduled only after the action returns, so calls never overlap, and a Pause,
 * Stop, Run or Dispose made inside the action is not undone afterwards.
 */
using System;
using System.Threading;

namespace Utility
{
    /// <summary>
    /// ポーリングタイマーの状態
    /// </summary>
    public enum PollingTimerStatus
    {
        Stop,
        Run,
        /// <summary>
        /// Run と同じ状態
        /// </summary>
        Running = Run,
    }

    /// <summary>
    /// 周期実行タイマー
    /// </summary>
    public class PollingTimer : IDisposable
    {
        private readonly object lockObj = new object();
        private readonly int period;
        private Timer timer;
        private Action action;
        private int actionInterval = 1;
        private int tickCount;
        /// <summary>
        /// Raised by every Run, RunDelay, Pause, Stop and Dispose; a tick scheduled under an
        /// older generation does nothing.
        /// </summary>
        private int generation;
        private bool isDisposed;

        /// <param name="period">周期(ミリ秒)</param>
        public PollingTimer(int period)
        {
            this.period = period;
            Status = PollingTimerStatus.Stop;
        }

        public PollingTimerStatus Status { get; private set; }

        /// <summary>
        /// 実行する処理を設定します。
        /// </summary>
        /// <param name="action">周期ごとに実行する処理</param>
        /// <param name="interval">何周期ごとに実行するか(1なら毎周期)</param>
        public void SetAction(Action action, int interval)
        {
            lock (lockObj)
            {
                this.action = action;
                this.actionInterval = Math.Max(1, interval);
                this.tickCount = 0;
            }
        }

        /// <summary>
        /// 即時に実行し、以後周期実行します。
        /// </summary>
        public void Run()
        {
            Start(0);
        }

        /// <summary>
        /// 1周期後から周期実行します。
        /// </summary>
        public void RunDelay()
        {
            Start(period);
        }

        /// <summary>
        /// 周期実行を止めます。状態は変わりません。
        /// </summary>
        public void Pause()
        {
            lock (lockObj)
            {
                Cancel();
            }
        }

        /// <summary>
        /// 周期実行を止め、状態をStopにします。
        /// </summary>
        public void Stop()
        {
            lock (lockObj)
            {
                Cancel();
                Status = PollingTimerStatus.Stop;
            }
        }

        public void Dispose()
        {
            lock (lockObj)
            {
                Cancel();
                Status = PollingTimerStatus.Stop;
                isDisposed = true;
            }
        }

        private void Start(int dueTime)
        {
            lock (lockObj)
            {
                // Like a disposed System.Threading.Timer, a disposed PollingTimer ignores restarts.
                if (isDisposed)
                {
                    return;
                }
                Cancel();
                Status = PollingTimerStatus.Run;
                Schedule(dueTime);
            }
        }

        private void Cancel()
        {
            generation++;
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
        }

        private void Schedule(int dueTime)
        {
            if (timer != null)
            {
                timer.Dispose();
            }
            timer = new Timer(OnTick, generation, dueTime, Timeout.Infinite);
        }

        private void OnTick(object state)
        {
            int tickGeneration = (int)state;
            Action current = null;
            lock (lockObj)
            {
                if (tickGeneration != generation)
                {
                    return;
                }
                if (++tickCount >= actionInterval)
                {
                    tickCount = 0;
                    current = action;
                }
            }

            if (current != null)
            {
                try
                {
                    current();
                }
                catch (Exception ex)
                {
                    Logger.WriteError("PollingTimer action failed. {0}", ex);
                }
            }

            lock (lockObj)
            {
                if (tickGeneration == generation)
                {
                    Schedule(period);
                }
            }
        }
    }
}
