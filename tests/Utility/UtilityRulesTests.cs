/*
 * Checks the Utility rules that jobs rely on: reserved device-name detection, two schedulers that
 * drop superseded work, the polling timer's states, and where and how the logger writes. The
 * scheduler and timer tests run on real time, relying on sleeps and SpinUntil timeouts for their
 * order. The logger test writes to the real log directory and reads the files back while the
 * logger may still hold them open.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Utility;
using Xunit;

// Not "RecControl.Tests.Utility": that namespace would capture every qualified Utility.X in the tests.
namespace RecControl.Tests.Utilities
{
    /// <summary>
    /// The rules of the shared Utility library that decide what a job does: which names are refused,
    /// which pushed task runs, when polling resumes, and where the log cleanup finds the logs.
    /// </summary>
    public class UtilityRulesTests
    {
        [Theory]
        [InlineData("nul")]
        [InlineData("aux.tar.gz")]
        public void IsReservedWordFile_DeviceName_AnyCaseWithOrWithoutExtension_IsRefused(string name)
        {
            Assert.True(WindowsEnvironment.IsReservedWordFile(name));
        }

        [Theory]
        [InlineData("COM10")]
        [InlineData("clip.CON")]
        [InlineData(null)]
        public void IsReservedWordFile_OtherName_IsAccepted(string name)
        {
            Assert.False(WindowsEnvironment.IsReservedWordFile(name));
        }

        [Fact]
        public void LastActionScheduler_TasksPushedWhileOneRuns_OnlyTheLastOfTheKeyRuns()
        {
            // The scheduler is a shared singleton, so a fresh Guid key keeps this test apart from
            // any other user.
            var scheduler = LastActionScheduler.GetInstance();
            string key = Guid.NewGuid().ToString();
            var ran = new ConcurrentQueue<string>();
            var blocker = new ManualResetEventSlim();
            // Three signals are expected, from first, third and other; second must never run.
            var done = new CountdownEvent(3);

            scheduler.PushTask(key, () => { blocker.Wait(); ran.Enqueue("first"); done.Signal(); });
            // Gives the first task time to start and block before the others are pushed.
            Thread.Sleep(100);
            scheduler.PushTask(key, () => { ran.Enqueue("second"); done.Signal(); });
            scheduler.PushTask(key, () => { ran.Enqueue("third"); done.Signal(); });
            // Another key is not held back by the running task.
            scheduler.PushTask(key + "other", () => { ran.Enqueue("other"); done.Signal(); });

            // The other key runs while the first task is still blocked.
            Assert.True(SpinWait.SpinUntil(() => ran.Contains("other"), 5000));
            blocker.Set();
            Assert.True(done.Wait(5000));
            // Leaves time for a wrongly run "second" to show up before the order is checked.
            Thread.Sleep(200);
            Assert.Equal(new[] { "other", "first", "third" }, ran.ToArray());
        }

        [Fact]
        public void PollingTimer_PauseKeepsRunForTheResume_StopEndsPolling()
        {
            int calls = 0;
            using (var timer = new PollingTimer(50))
            {
                timer.SetAction(() => Interlocked.Increment(ref calls), 1);
                timer.Run();
                Assert.True(SpinWait.SpinUntil(() => calls >= 1, 2000));

                // Pause halts the calls but leaves Status at Run, so the timer can resume later.
                timer.Pause();
                int paused = calls;
                Thread.Sleep(200);
                Assert.Equal(paused, calls);
                Assert.Equal(PollingTimerStatus.Run, timer.Status);

                timer.RunDelay();
                Assert.True(SpinWait.SpinUntil(() => calls > paused, 2000));

                timer.Stop();
                Assert.Equal(PollingTimerStatus.Stop, timer.Status);
                // Lets any call already under way finish before the count is taken.
                Thread.Sleep(100);
                int stopped = calls;
                Thread.Sleep(200);
                Assert.Equal(stopped, calls);
            }
        }

        [Fact]
        public void WaitAsyncScheduler_PushesWhileWaiting_OnlyTheLastRunsAfterTaskEndOrTimeout()
        {
            // Push 1 is sent at once; 2 and 3 arrive while waiting, and 3 replaces 2.
            var scheduler = new WaitAsyncScheduler(300);
            var sent = new ConcurrentQueue<int>();

            scheduler.Push(() => sent.Enqueue(1));
            scheduler.Push(() => sent.Enqueue(2));
            scheduler.Push(() => sent.Enqueue(3));
            Assert.Equal(new[] { 1 }, sent.ToArray());

            // TaskEnd sends the pending push synchronously, which is why the next assert can run
            // straight after it.
            scheduler.TaskEnd();
            Assert.Equal(new[] { 1, 3 }, sent.ToArray());

            // No answer to 3: the wait runs out and the next push is sent at once.
            Thread.Sleep(600);
            scheduler.Push(() => sent.Enqueue(4));
            Assert.Equal(new[] { 1, 3, 4 }, sent.ToArray());
        }

        [Fact]
        public void Logger_WritesDailyFilesThatTheLogCleanupMatches()
        {
            // A fresh marker finds this test's own lines in the shared daily files.
            string marker = Guid.NewGuid().ToString();
            Logger.WriteInfo("info {0}", marker);
            Logger.WriteMwa("mwa {0}", marker);
            // With no arguments the braces are written as they are, not treated as a format
            // string.
            Logger.WriteDebug("{braces} stay " + marker);

            // The pattern and date stamp RecControl's LogFileUtil selects files by.
            var fileNameReg = new Regex(@"^(RecControl\.|MWA\.)[0-9]{8}.log");
            string date = DateTime.Now.ToString("yyyyMMdd");
            string appLog = Path.Combine(Logger.GetLogFilePath(), "RecControl." + date + ".log");
            string mwaLog = Path.Combine(Logger.GetLogFilePath(), "MWA." + date + ".log");
            Assert.Matches(fileNameReg, Path.GetFileName(appLog));
            Assert.Matches(fileNameReg, Path.GetFileName(mwaLog));

            string[] appLines = ReadShared(appLog).Where(x => x.Contains(marker)).ToArray();
            // Info and debug both go to the application log; the mwa line goes only to the MWA
            // log.
            Assert.Equal(2, appLines.Length);
            Assert.Contains("[INFO]", appLines[0]);
            // Each line names the calling class and method, then a tab, then the message.
            Assert.Contains("[UtilityRulesTests::Logger_WritesDailyFilesThatTheLogCleanupMatches()]\tinfo " + marker, appLines[0]);
            Assert.EndsWith("{braces} stay " + marker, appLines[1]);
            Assert.Single(ReadShared(mwaLog), x => x.EndsWith("mwa " + marker));
        }

        private static string[] ReadShared(string path)
        {
            // FileShare.ReadWrite and Delete let the file open while the logger still has it open
            // for writing.
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            using (var reader = new StreamReader(stream))
            {
                // Splitting on '\n' and trimming '\r' reads both LF and CRLF line ends.
                return reader.ReadToEnd().Split('\n').Select(x => x.TrimEnd('\r')).ToArray();
            }
        }
    }
}
