/*
 * Keeps dated log files under control in three directories: the configured log folder under common
 * application data, the folder the Logger reports, and the folder named in gateway.ini. Each pass
 * lists top-level files whose names match a known log pattern or an eight-digit zip name. It
 * collects their distinct eight-digit date stamps except today's and sorts them newest first.
 * Deletion removes every file of the dates beyond the newest LogSavePeriod ones. Compression zips
 * the non-zip files of the newest LogSavePeriod dates into one zip per date in the Logger folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Utility;
using RecControl.Properties;

namespace RecControl.Utilitys
{
    /// <summary>
    /// ログファイル関連のUtilクラスです。
    /// </summary>
    public static class LogFileUtil
    {
        private static readonly string DefaultLogFileOutputDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Settings.Default.LogFolder);
        private static readonly string Log4netPath = Logger.GetLogFilePath();
        private static readonly string GatewayIniFileName = "gateway.ini";
        /// <summary>
        /// Zips from all three directories go here, named by date, so files of the same date from
        /// different directories share one zip.
        /// </summary>
        private static readonly string ZipFileOutputDirectory = Logger.GetLogFilePath();

        private static readonly int LogSavePeriod = Settings.Default.LogSavePeriod;

        /// <summary>
        /// Zips named only by a date are kept in the same lists as the logs, so deletion removes
        /// old zips too.
        /// </summary>
        private static readonly Regex ZipNameReg = new Regex("^[0-9]{8}.zip$");

        /// <summary>
        /// Anchored only at the start, so a name like MWA.12345678.log matches, and so does one
        /// with more text after it.
        /// </summary>
        private static readonly Regex FileNameReg = new Regex(
            @"^(RecControl\.|PWS4400_gateway\.|PWS4400_gateway_LB1\.|PWS4400_gateway_LB2\.|PWS4400_gateway_LB3\.|URM_gateway\.|URM_gateway_LB.\.|URM_gateway_LB..\.|MWA\.|start_mwaSA.bat_|Initialize_|Transcoder\.)[0-9]{8}.log");
        private static readonly Regex FileDateReg = new Regex("[0-9]{8}");

        private static readonly Regex GatewayIniLogReg = new Regex(@"\[PWS_Gateway_Log\]");

        /// <summary>
        /// ログファイルの削除を行います。
        /// </summary>
        public static void DeleteExpiredLogFile()
        {
            // Unlike the two calls below, a failure here isn't caught and reaches the caller.
            DeleteExpiredLogFile(DefaultLogFileOutputDirectory);

            try
            {
                DeleteExpiredLogFile(Log4netPath);
            }
            catch (Exception ex)
            {
                Logger.WriteWarn("Delete Log4net Log Failed. {0}", ex.Message);
            }

            try
            {
                DeleteExpiredLogFile(GetGatewayLogPath());
            }
            catch (Exception ex)
            {
                Logger.WriteWarn("Delete Gateway Log Failed. {0}", ex.Message);
            }
        }

        /// <summary>
        /// ログファイルの圧縮と削除を行います。
        /// </summary>
        public static void CompressLogFiles()
        {
            CompressLogFiles(DefaultLogFileOutputDirectory);

            try
            {
                CompressLogFiles(Log4netPath);
            }
            catch(Exception ex)
            {
                Logger.WriteWarn("Compress Log4net Log Failed. {0}", ex.Message);
            }

            try
            {
                CompressLogFiles(GetGatewayLogPath());
            }
            catch(Exception ex)
            {
                Logger.WriteWarn("Compress Gateway Log Failed. {0}", ex.Message);
            }
        }
        /// <summary>
        /// 期日を過ぎたログファイルを削除します。
        /// </summary>
        /// <param name="directoryPath"></param>
        private static void DeleteExpiredLogFile(string directoryPath)
        {
            List<string> filePathList = GetFilePathList(directoryPath);
            List<string> fileNameDateList = GetFileNameDateList(filePathList);

            // Nothing is deleted until there are more distinct dates than LogSavePeriod. With a
            // period of 7 and 10 dates, the 3 oldest dates lose all their files.
            if (fileNameDateList.Count > LogSavePeriod)
            {
                DeleteFileEachDate(filePathList, fileNameDateList);
            }
        }

        private static void CompressLogFiles(string directoryPath)
        {
            List<string> filePathList = GetFilePathList(directoryPath);
            List<string> fileNameDateList = GetFileNameDateList(filePathList);
            fileNameDateList.Sort(CompareAscByDateString);

            // Stops early when there are fewer dates than LogSavePeriod.
            for (int i = 0; i < LogSavePeriod; i++)
            {
                if (fileNameDateList.Count <= i)
                {
                    break;
                }
                // zipファイルのパス
                string zipFilePath = Path.Combine(ZipFileOutputDirectory, fileNameDateList[i]);

                // 圧縮対象のログファイル
                List<string> compressTarget = filePathList
                    // zipファイルを除外
                    .Where(x => !Path.GetExtension(x).Equals(".zip"))
                    // 圧縮時刻が一致したログファイルかどうか
                    .Where(x => Path.GetFileName(x).Contains(fileNameDateList[i]))
                    .ToList();

                // 圧縮対象のログファイルがなければ処理しない
                if (compressTarget.Count == 0)
                {
                    continue;
                }

                // zipファイルが存在するかどうか
                if (File.Exists(Path.ChangeExtension(zipFilePath, ZipUtil.ZipExtension)))
                {
                    // The existence check above adds ZipUtil.ZipExtension to zipFilePath, so when
                    // a zip for this date is already there, these files are added to it instead of
                    // making a new one.
                    ZipUtil.AddFileList(compressTarget, zipFilePath, true);
                }
                else
                {
                    // zip時にパスの上限を超えないようGUIDの名前を使用、添付のストリームは使用しない
                    Guid tempName = Guid.NewGuid();
                    string zipTempPath = Path.Combine(directoryPath, tempName.ToString());
                    ZipUtil.Compress(compressTarget, zipTempPath, zipFilePath, true);
                }
            }
        }

        /// <summary>
        /// ディレクトリ直下のログファイルのリストを取得します。
        /// </summary>
        /// <param name="directoryPath">ディレクトリパスを指定します。</param>
        /// <returns></returns>
        private static List<string> GetFilePathList(string directoryPath)
        {
            List<string> filePathList = new List<string>();
            // Directory.GetFiles without a search option lists only the top level, so logs in
            // subfolders are never touched.
            Array.ForEach(Directory.GetFiles(directoryPath), delegate (string path)
            {
                if (FileNameReg.IsMatch(Path.GetFileName(path)))
                {
                    filePathList.Add(path);
                    return;
                }
                if (ZipNameReg.IsMatch(Path.GetFileName(path)))
                {
                    filePathList.Add(path);
                }
            });
            return filePathList;
        }

        /// <summary>
        /// gateway.iniからLogの出力先を取得する
        /// </summary>
        /// <returns></returns>
        private static string GetGatewayLogPath()
        {
            string returnLogPath = DefaultLogFileOutputDirectory;

            // gateway.iniのパスを動的に解決する
            Uri location = new Uri(Path.GetDirectoryName(Assembly.GetAssembly(typeof(LogFileManager)).CodeBase));
            // A missing gateway.ini throws here, and both public callers catch that and log a
            // warning.
            using (StreamReader sr = new StreamReader(Path.Combine(location.LocalPath, GatewayIniFileName)))
            {
                bool onLogSetting = false;

                while (!sr.EndOfStream)
                {
                    // The loop reads one line per pass. After the [PWS_Gateway_Log] tag line, the
                    // next line must be key=value with exactly one '=' and a nonempty value, or
                    // the default folder is kept.
                    if (onLogSetting)
                    {
                        string[] lines = sr.ReadLine().Split('=');
                        if (lines.Length != 2 || string.IsNullOrEmpty(lines[1]))
                        {
                            break;
                        }

                        // 文字列が短い場合はDefaultを返す
                        returnLogPath = lines[1];
                        break;
                    }

                    string shikibetuTag = sr.ReadLine();
                    onLogSetting = GatewayIniLogReg.IsMatch(shikibetuTag);
                }
            }

            return returnLogPath;
        }

        /// <summary>
        /// ログファイルの絞り込み、更新日を重複を除外してリスト化したものを返します。
        /// </summary>
        /// <param name="filePathList"></param>
        /// <returns></returns>
        private static List<string> GetFileNameDateList(List<string> filePathList)
        {
            // The date is the first run of eight digits in the file name, and Distinct keeps each
            // date once however many files share it. Today's local date is then removed, so the
            // log still being written is neither deleted nor compressed.
            List<string> fileNameDateAscList = new List<string>(filePathList
                .Where(x => FileDateReg.IsMatch(Path.GetFileName(x)))
                .Select(x => FileDateReg.Match(Path.GetFileName(x)).Value)
                .Distinct());

            // ログ取得中のものは除外する
            fileNameDateAscList.RemoveAll(x => x.Equals(DateTime.Now.ToString("yyyyMMdd")));

            return fileNameDateAscList;
        }

        /// <summary>
        /// 日付ごとにファイルを削除します。
        /// </summary>
        /// <param name="filePathList"></param>
        /// <param name="fileNameDateList"></param>

        private static void DeleteFileEachDate(List<string> filePathList, List<string> fileNameDateList)
        {
            // dateを格納しているリストを新しい順にソートし残しておくファイル分をスキップして削除する
            fileNameDateList.Sort(CompareAscByDateString);

            // After the newest-first sort, Skip keeps the newest LogSavePeriod dates. Each later
            // date removes every listed file whose name contains it, and a failed delete is logged
            // while the loop goes on.
            foreach (string fileNameDate in fileNameDateList.Skip(LogSavePeriod))
            {
                foreach (string filePath in filePathList.Where(x => Path.GetFileName(x).Contains(fileNameDate)))
                {
                    try
                    {
                        File.Delete(filePath);
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteError("Error :{0},DetailMessage{1}", ex, ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// 文字列で表現された日付を比較します。新しい順です。
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private static int CompareAscByDateString(string x, string y)
        {
            DateTime convertedX = DateTime.ParseExact(x, "yyyyMMdd", null);
            DateTime convertedY = DateTime.ParseExact(y, "yyyyMMdd", null);
            // The arguments are swapped so later dates sort first. An eight-digit string that
            // isn't a valid date, like 99999999, makes ParseExact throw FormatException.
            return convertedY.CompareTo(convertedX);
        }
    }
}
