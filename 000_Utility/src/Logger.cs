/*
 * The application log shared by Ingest and RecControl. Every Write method formats its message
 * like string.Format (a message without arguments is written as it is, braces included) and
 * appends one line to a daily file in the folder GetLogFilePath returns: RecControl.yyyyMMdd.log,
 * or MWA.yyyyMMdd.log for WriteMwa. These are the names LogFileUtil deletes and zips by date. A
 * line holds the thread id, a local timestamp, the level and the caller's Class::Method(). A
 * failure to write is swallowed, so logging never breaks the caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;

namespace Utility
{
    /// <summary>
    /// ログ出力クラス
    /// </summary>
    public static class Logger
    {
        private const string ApplicationLogName = "RecControl";
        private const string MwaLogName = "MWA";
        private const string TimestampFormat = "yyyy/MM/dd HH:mm:ss.fff";

        private static readonly object lockObj = new object();

        /// <summary>
        /// Open writers by log name; each is replaced when the date in its file name changes.
        /// </summary>
        private static readonly Dictionary<string, KeyValuePair<string, StreamWriter>> writers = new Dictionary<string, KeyValuePair<string, StreamWriter>>();

        private static readonly string logFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ApplicationLogName, "Log");

        /// <summary>
        /// ログファイルの出力先フォルダを取得します。
        /// </summary>
        public static string GetLogFilePath()
        {
            Directory.CreateDirectory(logFilePath);
            return logFilePath;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteDebug()
        {
            Write(ApplicationLogName, "DEBUG", string.Empty, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteDebug(string format, params object[] args)
        {
            Write(ApplicationLogName, "DEBUG", format, args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteInfo(string format, params object[] args)
        {
            Write(ApplicationLogName, "INFO", format, args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteWarn(string format, params object[] args)
        {
            Write(ApplicationLogName, "WARN", format, args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteError(string format, params object[] args)
        {
            Write(ApplicationLogName, "ERROR", format, args);
        }

        /// <summary>
        /// 装置へのコマンド送信ログ
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteCommand(string format, params object[] args)
        {
            Write(ApplicationLogName, "COMMAND", format, args);
        }

        /// <summary>
        /// 装置からの通知ログ
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteSense(string format, params object[] args)
        {
            Write(ApplicationLogName, "SENSE", format, args);
        }

        /// <summary>
        /// MWAログ (MWA.yyyyMMdd.log)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteMwa(string format, params object[] args)
        {
            Write(MwaLogName, "MWA", format, args);
        }

        /// <summary>
        /// 操作ログ
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteOperation(string format, params object[] args)
        {
            Write(ApplicationLogName, "OPERATION", format, args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteTrace(string format, params object[] args)
        {
            Write(ApplicationLogName, "TRACE", format, args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Write(string logName, string level, string format, object[] args)
        {
            try
            {
                // Frame 0 is Write, frame 1 the public method, frame 2 its caller.
                string line = string.Format("[{0:0000}] [{1}] [{2}]\t[{3}]\t{4}",
                    Thread.CurrentThread.ManagedThreadId,
                    DateTime.Now.ToString(TimestampFormat, CultureInfo.InvariantCulture),
                    level,
                    ClassInfo(new StackFrame(2)),
                    Message(format, args));

                lock (lockObj)
                {
                    StreamWriter writer = GetWriter(logName);
                    // Other processes (a second program using Ingest) may append to the same file.
                    writer.BaseStream.Seek(0, SeekOrigin.End);
                    writer.WriteLine(line);
                }
            }
            catch (Exception)
            {
                // ログ出力の失敗で呼び出し元を止めない
            }
        }

        private static StreamWriter GetWriter(string logName)
        {
            string fileName = string.Format("{0}.{1}.log", logName, DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
            KeyValuePair<string, StreamWriter> current;
            if (writers.TryGetValue(logName, out current) && current.Key == fileName)
            {
                return current.Value;
            }

            if (current.Value != null)
            {
                current.Value.Dispose();
                writers.Remove(logName);
            }

            // Shared for reading and deleting, so LogFileUtil can zip and delete while it is open.
            var stream = new FileStream(Path.Combine(GetLogFilePath(), fileName), FileMode.Append, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete);
            var writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true };
            writers[logName] = new KeyValuePair<string, StreamWriter>(fileName, writer);
            return writer;
        }

        private static string ClassInfo(StackFrame frame)
        {
            var method = frame.GetMethod();
            if (method == null || method.DeclaringType == null)
            {
                return "Unknown";
            }
            return string.Format("{0}::{1}()", method.DeclaringType.Name, method.Name);
        }

        private static string Message(string format, object[] args)
        {
            if (format == null)
            {
                return string.Empty;
            }
            // Without arguments the text is written unformatted, so "{x}" in ex.ToString() stays.
            if (args == null || args.Length == 0)
            {
                return format;
            }
            return string.Format(CultureInfo.CurrentCulture, format, args);
        }
    }
}
