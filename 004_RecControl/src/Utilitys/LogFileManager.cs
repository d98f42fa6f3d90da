/*
 * Runs log cleanup once at startup and then daily. Initialize handles the files immediately and
 * sets up a 24-hour PollingTimer that calls the same handling. A background task sleeps until the
 * configured LogSettingTime and then starts that timer. Each run deletes expired logs before
 * compressing, so compression only sees the dates that deletion kept.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Utility;

namespace RecControl.Utilitys
{
    /// <summary>
    /// [概 要]ログファイルの管理クラスです。
    /// </summary>
    public class LogFileManager
    {
        private static readonly int TimerPeriod = 86400000;             // 24時間（ミリ秒）
        /// <summary>
        /// Accepts HH:mm with two-digit hours 00–23 and minutes 00–59.
        /// </summary>
        private static readonly Regex TimeCodeReg = new Regex(@"^([0-1][0-9]|[2][0-3]):[0-5][0-9]$");

        private PollingTimer logFileSettingTimer;

        /// <summary>
        /// 初回遅延処理呼び出し & 周期実行タイマーの起動を行います。
        /// </summary>
        public void Initialize()
        {
            // 起動時にとりあえず実行しておく
            HandlingLogFiles();
            
            // 24時間周期のタイマをインスタンス化
            logFileSettingTimer = new PollingTimer(TimerPeriod);
            logFileSettingTimer.SetAction(() => HandlingLogFiles(), 1);

            // 初回遅延処理
            string startTimeStr = Properties.Settings.Default.LogSettingTime;
            DateTime currentDateTime = DateTime.Now;
            int millisec = CalculateDelayTime(startTimeStr, currentDateTime);

            // Initialize returns without waiting, because the sleep happens on a thread-pool
            // thread.
            Task.Run(() => {
                // 次の呼び出しまでの待機時間を計算、待機
                Thread.Sleep(millisec);
                // 24時間周期のタイマ処理開始
                logFileSettingTimer.Run();
            });
        }

        /// <summary>
        /// EditLog時刻が 00:05～23:55 の範囲外にあるか
        /// </summary>
        /// <param name="time">EditLogの時刻</param>
        private static bool IsOutOfRange(DateTime time)
        {
            DateTime end = DateTime.Parse(@"23:55");
            DateTime start = DateTime.Parse(@"00:05");

            // Both comparisons are strict, so 00:05 and 23:55 themselves count as in range.
            // DateTime.Parse puts both bounds on today's date.
            return (end < time || time < start);
        }

        /// <summary>
        /// 指定の時刻(00:05～23:55の範囲)になった時点で実行されるよう、遅延した場合のミリ秒数を取得する
        /// </summary>
        /// <param name="startTimeStr">開始時刻の文字列(HH:mm)</param>
        /// <param name="currentTime">比較対象の時刻</param>
        /// <returns>timestampの差</returns>
        private static int CalculateDelayTime(string startTimeStr, DateTime currentTime)
        {
            DateTime defaultTime = DateTime.Parse(@"00:05"); // default

            // 00:05以下、23:55以上の場合は、00:05として扱う
            if (!string.IsNullOrEmpty(startTimeStr) && TimeCodeReg.IsMatch(startTimeStr))
            {
                var settingTime = DateTime.Parse(startTimeStr);
                if (!IsOutOfRange(settingTime))
                {
                    defaultTime = settingTime;
                }
            }

            // 現在時刻が指定時刻を超えている場合は翌日指定時刻とする
            if (currentTime.TimeOfDay >= defaultTime.TimeOfDay)
            {
                // Equal times also move to the next day, so the delay is above zero and at most 24
                // hours. For example, 03:00 at 10:30 gives tomorrow 03:00, which is 59400000 ms
                // and fits in an int.
                defaultTime = defaultTime.AddDays(1);
            }

            var ts = defaultTime - currentTime;
            return (int)ts.TotalMilliseconds;
        }

        private void HandlingLogFiles()
        {
            LogFileUtil.DeleteExpiredLogFile();
            LogFileUtil.CompressLogFiles();
        }
    }
}
