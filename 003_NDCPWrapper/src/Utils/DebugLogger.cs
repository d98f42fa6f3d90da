/*
 * Writes debug trace lines through System.Diagnostics.Trace. Each line is tagged with the calling
 * thread's managed id, a local timestamp, the assembly name and the caller's Class::Method(). The
 * public WriteLine overloads capture the caller's stack frame and pass it, with the format and
 * arguments, to WriteLineMessage, which builds the line from the private helpers. The assembly
 * name is looked up once and cached in static fields shared by all callers. WriteLine is marked
 * Conditional("DEBUG"), so calls to it, arguments included, are dropped from code compiled without
 * the DEBUG symbol.
 */
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;

namespace NDCPWrapper.Utils
{
    internal static class DebugLogger
    {
        /// <summary>
        /// Cached name; while it is empty, AppName prints StrUnknown instead.
        /// </summary>
        static string applicationName = string.Empty;
        /// <summary>
        /// Set after the first lookup so that an empty result is not looked up again on every trace
        /// line.
        /// </summary>
        static bool doneGetAssembly = false;
        static string timestampFormat = "yyyy/MM/dd HH:mm:ss.fff";
        static string StrUnknown = "Unknown";

        /// <summary>
        /// Assembly name.
        /// アセンブリ名
        /// </summary>
        public static string ApplicationName
        {
            get
            {
                // The lookup runs only while nothing is cached and no lookup has run yet, so a
                // name assigned through the setter is kept.
                if (string.IsNullOrEmpty(applicationName) && !doneGetAssembly)
                {
                    // 実行中のアセンブリのDLL名
                    var assembly = Assembly.GetExecutingAssembly();
                    if (assembly != null)
                    {
                        applicationName = assembly.GetName().Name;
                    }

                    doneGetAssembly = true;
                }
                return applicationName;
            }
            set
            {
                applicationName = value;
            }
        }

        /// <summary>
        /// Debug Log Output
        /// デバッグログ出力
        /// </summary>
        /// <param name="format">Format string.<br/>フォーマット文字列</param>
        /// <param name="args">Arguments.<br/>フォーマット引数</param>
        [Conditional("DEBUG")]
        public static void WriteLine(string format, params object[] args)
        {
            // StackFrame(1) skips WriteLine's own frame, so the frame describes the method that
            // called WriteLine; taking it here keeps that index at 1.
            WriteLineMessage(new StackFrame(1), format, args);
        }

        [Conditional("DEBUG")]
        public static void WriteLine()
        {
            StackFrame frame = new StackFrame(1);
            // An empty format with no arguments makes Message return an empty string, so the line
            // holds only the bracketed prefix fields.
            object[] args = { };
            WriteLineMessage(frame, string.Empty, args);
        }

        private static void WriteLineMessage(StackFrame frame, string format, params object[] args)
        {
            string message = DebugLogger.Message(format, args);
            string classInfo = DebugLogger.ClassInfo(frame);
            System.Diagnostics.Trace.WriteLine(string.Format("[{0}] [{1}] [{2}]\t[{3}]\t{4}",
                  ThreadId(),
                  TimeStamp(),
                  AppName(),
                  classInfo,
                  message));
        }
        /// <summary>
        /// Thread ID.
        /// スレッドID
        /// </summary>
        /// <returns></returns>
        private static string ThreadId()
        {
            int id = Thread.CurrentThread.ManagedThreadId;
            // Pads to four digits: id 7 prints as 0007, and larger ids print in full.
            return id.ToString("0000");
        }

        /// <summary>
        /// Time Stamp.
        /// タイムスタンプ
        /// </summary>
        /// <returns></returns>
        private static string TimeStamp()
        {
            var now = System.DateTime.Now;
            return now.ToString(timestampFormat, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Application Name (DLL Name).
        /// アプリケーション名（DLL名）
        /// </summary>
        /// <returns></returns>
        private static string AppName()
        {
            if (string.IsNullOrEmpty(ApplicationName))
            {
                return StrUnknown;
            }
            return ApplicationName;
        }

        /// <summary>
        /// Class Name.
        /// クラス名
        /// </summary>
        /// <param name="frame">Stack Frame.<br/>スタックフレーム</param>
        /// <returns></returns>
        private static string ClassInfo(StackFrame frame)
        {
            string classname;

            // リフレクションを使ってクラス名を取得
            var method = frame.GetMethod();
            string method_name = string.Empty;
            classname = string.Empty;
            if (method != null)
            {
                if (method.DeclaringType != null)
                {
                    classname = method.DeclaringType.Name;
                }
                method_name = method.Name;
            }

            // Gives StrUnknown when the method or its declaring type is missing; a call from
            // Timecode's constructor prints as Timecode::.ctor().
            if (string.IsNullOrEmpty(classname))
            {
                return StrUnknown;
            }
            if (string.IsNullOrEmpty(method_name))
            {
                return classname;
            }
            // Class Name::Method ()
            return string.Format("{0}::{1}()", classname, method_name);
        }



        /// <summary>
        /// Make Debug Log Messages.
        /// デバッグログ用のメッセージ作成
        /// </summary>
        /// <param name="format">Format string.<br/>フォーマット文字列</param>
        /// <param name="args">Arguments.<br/>フォーマット引数</param>
        /// <returns></returns>
        private static string Message(string format, params object[] args)
        {
            if (args == null)
            {
                return format;
            }
            // With no arguments the format is returned unformatted, so braces in a plain message
            // such as "{x}" are printed as they are.
            if (args.Length == 0)
            {
                return format;
            }
            return string.Format(CultureInfo.CurrentCulture, format, args);
        }
    }
}
