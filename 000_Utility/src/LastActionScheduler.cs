/*
 * Runs pushed tasks in the background so that, per key, only the last one pushed is run. Tasks of
 * one key run one at a time on a thread-pool thread; a task pushed while another of its key is
 * running waits, and a later push of that key replaces the waiting one. Tasks of different keys
 * run independently. PushTask without a key uses one shared key. A failing task is logged and
 * the next one still runs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Utility
{
    /// <summary>
    /// キーごとに最後に積まれた処理だけを実行するスケジューラ
    /// </summary>
    public class LastActionScheduler
    {
        private const string DefaultKey = "";

        private static readonly LastActionScheduler instance = new LastActionScheduler();

        private readonly object lockObj = new object();

        /// <summary>
        /// The task waiting for each key; a key is present while its worker runs.
        /// </summary>
        private readonly Dictionary<string, Action> pendingTasks = new Dictionary<string, Action>();

        private LastActionScheduler()
        {
        }

        public static LastActionScheduler GetInstance()
        {
            return instance;
        }

        public void PushTask(Action action)
        {
            PushTask(DefaultKey, action);
        }

        /// <summary>
        /// 処理を積みます。同じキーの未実行の処理は破棄されます。
        /// </summary>
        public void PushTask(string key, Action action)
        {
            lock (lockObj)
            {
                bool isRunning = pendingTasks.ContainsKey(key);
                pendingTasks[key] = action;
                if (isRunning)
                {
                    return;
                }
            }
            Task.Run(() => RunTasks(key));
        }

        private void RunTasks(string key)
        {
            while (true)
            {
                Action action;
                lock (lockObj)
                {
                    action = pendingTasks[key];
                    if (action == null)
                    {
                        pendingTasks.Remove(key);
                        return;
                    }
                    pendingTasks[key] = null;
                }

                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Logger.WriteError("LastActionScheduler task failed. key={0}, {1}", key, ex);
                }
            }
        }
    }
}
