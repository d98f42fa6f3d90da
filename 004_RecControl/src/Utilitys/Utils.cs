/*
 * Static helpers for transfers and naming. They walk up a path to an existing directory and
 * classify drives, reporting three disc formats as Unknown so they are not transferable. They
 * check drive-letter, system-drive and length rules for paths, build proxy and recording file
 * names with random suffixes, and convert between frame counts and durations by server model and
 * frame rate. Transfer statuses are also mapped, alongside small string and expression helpers.
 * CalcDuration and CalcFrameCount share one condition, so they halve and double in step, and
 * CreateFileName chains to GenerateRandomAlphanumerics and then CreateWord.
 */
using System.Text.RegularExpressions;
using System.IO;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Windows;
using Utility;

namespace RecControl.Utilitys
{
    /// <summary>
    /// 転送サービスのUtilsクラス
    /// </summary>
    internal static class Utils
    {
        #region 定数

        /// <summary>
        /// 有効な文字（英数字）
        /// </summary>
        private static readonly string UsableChars = "012345679ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        #endregion

        #region インタフェース

        /// <summary>
        /// 指定したディレクトリパスより上に帰った位置において、存在するディレクトリパスを返します。
        /// もし有効なものが存在しない場合はnullを返します。
        /// </summary>
        /// <param name="path">指定ディレクトリパス</param>
        /// <returns></returns>
        public static string GetExistsDirectory(string path)
        {
            // Null or empty input is returned as it is, not turned into null.
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }

            string ret = string.Empty;

            try
            {
                // Only ancestors are considered, so the given path itself is never returned even
                // when it exists. At a drive root GetParent returns null, FullName then throws,
                // and the catch turns that into null.
                string parentPath = Directory.GetParent(path).FullName;

                if (Directory.Exists(parentPath))
                {
                    ret = parentPath;
                }
                else
                {
                    // Recurses one level up per call. Example: for C:\a\b\c where only C:\a
                    // exists, C:\a\b is missing, and the call on C:\a\b finds C:\a and returns it.
                    ret = GetExistsDirectory(parentPath);
                }
            }
            catch (Exception)
            {
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// ドライブのタイプを取得して返します。
        /// Mouse.OverrideCursorにnullをセットしているのは、Mouse.OverrideCursorが呼び出し元の
        /// スレッドコンテキストで変更が必要となるためです。
        /// </summary>
        /// <returns>ドライブのタイプ</returns>
        public static System.IO.DriveType GetDriveType(this DriveInfo driveInfo)
        {
            Logger.WriteDebug("driveInfo: {0}", driveInfo);

            // The OS drive type is read first and is what gets returned when the readiness or
            // format query throws.
            DriveType driveType = driveInfo.DriveType;
            try
            {
                // The wait cursor covers the readiness and format queries; the finally block
                // clears it even when they throw.
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                if (driveInfo.IsReadyEx())
                {
                    // A drive with any of these three formats is reported as Unknown whatever type
                    // the OS gives, which IsTransferableDrive then rejects.
                    if ("ProDiscVFS".Equals(driveInfo.DriveFormat) ||
                        "ODAUDF".Equals(driveInfo.DriveFormat) ||
                        "UDF".Equals(driveInfo.DriveFormat))
                    {
                        // PRO Discはリムーバブルメディアとして認識されるためCDROMの判定条件を追加
                        driveType = DriveType.Unknown;
                    }
                }
            }
            catch
            {
            }
            finally
            {
                try
                {
                    // The reset has its own try so a failure clearing the cursor cannot escape the
                    // finally block.
                    System.Windows.Input.Mouse.OverrideCursor = null;
                }
                catch
                {
                }
            }
            return driveType;
        }

        /// <summary>
        /// ファイル転送用ドライブが取得した場合に転送可能か判定します
        /// </summary>
        /// <returns>転送可能ならtrue</returns>
        public static bool IsTransferableDrive(DriveInfo driveInfo)
        {
            Logger.WriteDebug("driveInfo: {0}", driveInfo);

            // Every drive type is transferable except CDRom and Unknown. Example: a fixed disk
            // stays true, while a drive remapped to Unknown by its format gives false.
            var ret = true;

            var drive = GetDriveType(driveInfo);
            switch (drive)
            {
                case DriveType.CDRom:
                    {
                        ret = false;
                        break;
                    }
                case DriveType.Unknown:
                    {
                        ret = false;
                        break;
                    }
                default:
                    break;
            }

            return ret;
        }

        /// <summary>
        /// ドライブレター付きパスかどうかを返します。
        /// </summary>
        /// <param name="path">指定ディレクトリパス</param>
        /// <returns>
        /// ドライブレターを含むならtrue
        /// </returns>
        public static bool IsValidDriveLetter(string path)
        {
            // Requires a letter, a colon and a backslash at the start: D:\clips and d:\ match,
            // while D: alone and UNC paths do not. A null path makes Regex.IsMatch throw.
            return Regex.IsMatch(path, @"^([a-zA-Z]):\\");
        }

        /// <summary>
        /// OSインストール先ドライブかどうか
        /// </summary>
        /// <param name="folderPath">保存先ディレクトリパス</param>
        /// <returns>OSインストール先ドライブならtrue、それ以外はfalse</returns>
        public static bool IsSystemDrive(String folderPath)
        {
            try
            {
                // システム環境変数のドライブ名を取得する
                var systemDrive = Environment.GetEnvironmentVariable("SystemDrive");
                // An unset or empty SystemDrive variable leaves the result false.
                if (!String.IsNullOrEmpty(systemDrive))
                {
                    // 大文字小文字が取れない為、大文字小文字の両方を設定する。
                    var c = systemDrive.First();
                    // Anchored at both ends, so only the bare root matches. Example: with
                    // SystemDrive C: the pattern is ^[cC]:\\$, so C:\ and c:\ give true while
                    // C:\Data and C: give false.
                    var ret = Regex.IsMatch(folderPath, string.Format(@"^[{0}{1}]:\\$", char.ToLower(c), char.ToUpper(c)));
                    if (ret)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a null folderPath reaching Regex.IsMatch, is logged and
                // reported as not the system drive.
                Logger.WriteWarn("Check system drive failed. message={0}", ex.Message);
            }

            return false;
        }

        /// <summary>
        /// ローカルドライブにドライブが存在するか
        /// </summary>
        /// <param name="driveInfo"></param>
        /// <returns></returns>
        public static bool IsDriveExist(DriveInfo driveInfo)
        {
            Logger.WriteDebug("driveInfo: {0}", driveInfo);

            // Matches on GetNameEx for both sides rather than on object identity.
            return DriveInfo.GetDrives().ToList().Exists(o => o.GetNameEx() == driveInfo.GetNameEx());
        }

        /// <summary>
        /// プロキシファイル名を作成
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public static string CreateProxyFileName(string fileName, Ingest.Device.ServerModel model)
        {
            // Any directory part of fileName is dropped; only the base name and extension are
            // reused.
            string destName = System.IO.Path.GetFileNameWithoutExtension(fileName);
            string destExt = System.IO.Path.GetExtension(fileName);
            // Uppercase _S is the default for every model not switched below. Example: clip.mxf
            // becomes clip_S.mxf for JVC_MSU_II and clip_s.mxf for PAS.
            string destSuffix = string.Format("_S{0}", destExt);
            switch(model)
            {
                case Ingest.Device.ServerModel.JVC_MSU_II:
                case Ingest.Device.ServerModel.JVC_LINUX:
                case Ingest.Device.ServerModel.AFLEX:
                    break;
                case Ingest.Device.ServerModel.PAS:
                case Ingest.Device.ServerModel.PROLINK:
                case Ingest.Device.ServerModel.PFS:
                    destSuffix = string.Format("_s{0}", destExt);
                    break;
            }
            return string.Format("{0}{1}", destName, destSuffix);
        }

        /// <summary>
        /// Durationを計算
        /// </summary>
        /// <param name="frameCount"></param>
        /// <param name="framerate"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public static int CalcDuration(int frameCount, string framerate, Ingest.Device.ServerModel model)
        {
            int duration = frameCount;
            // When the shared condition holds, two frames make one duration unit. Example: 120
            // frames give 60, and 121 also gives 60 because integer division truncates. Otherwise
            // the count is returned unchanged.
            if (CheckFramerateToCalcDurationAndFrameCount(framerate, model))
            {
                duration = frameCount / 2;
            }
            return duration;
        }

        /// <summary>
        /// FrameCountを計算
        /// </summary>
        /// <param name="duration"></param>
        /// <param name="framerate"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public static int CalcFrameCount(int duration, string framerate, Ingest.Device.ServerModel model)
        {
            int duraion = duration;
            // Inverse of CalcDuration under the same condition: 60 gives 120. Because of the
            // truncation there, 121 frames converted to duration and back come out as 120.
            if (CheckFramerateToCalcDurationAndFrameCount(framerate, model))
            {
                duraion = duration * 2;
            }
            return duraion;
        }


        /// <summary>
        /// ランダムな文字列を作成して返します。
        /// </summary>
        /// <param name="length">文字列の長さ</param>
        /// <returns></returns>
        public static string CreateWord(int length, string useCharactor)
        {
            Logger.WriteDebug("length: {0}", length);

            // The generator is created per call and disposed after the loop; a length of zero or
            // less returns an empty string.
            int i = 0;
            StringBuilder sb = new StringBuilder();

            using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                for (; i < length; i++)
                {
                    byte[] bytes = new byte[4];

                    rng.GetBytes(bytes);

                    //randomize the number
                    int value = Math.Abs(BitConverter.ToInt32(bytes, 0)) % useCharactor.Length;
                    // Each character draws four random bytes, takes the absolute value of their
                    // Int32 and reduces it modulo the alphabet length, so every output character
                    // comes from useCharactor.
                    sb.Append(useCharactor.Substring(value, 1));
                }
            }

            return sb.ToString();
        }

        public static string GenerateRandomAlphanumerics(int length)
        {
            // 禁止ワード
            var NGWordList = new string[]
            {
                "NG","OK","KP","2D","3D","4K","8K","HD","SD","HQ","SQ","WP",
            };

            var ret = string.Empty;
            var isError = true;
            // Redraws until the word contains none of the listed codes, compared
            // case-insensitively, with no retry limit. Example: for length 2 a draw of HD is
            // redrawn, while HX is kept.
            while (isError)
            {
                ret = CreateWord(length, UsableChars);

                // 重複判定
                if (string.IsNullOrEmpty(NGWordList.ToList().Find(o => ret.ToUpper().Contains(o.ToUpper()))))
                {
                    // Find returns null when no listed code occurs, which is what lets
                    // IsNullOrEmpty accept the word.
                    isError = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// Volume_ReelNo+CameraIndex・CameraID
        /// </summary>
        /// <returns></returns>
        public static string CreateFileName(Ingest.Data.NameRuleInfo nameRuleInfo)
        {
            Logger.WriteDebug("nameRuleInfo: {0}", nameRuleInfo);

            // Every generated name ends in two random characters.
            const int len = 2;
            // ランダムアルファニューメリックス
            string randomAlphanumerics = string.Empty;
            randomAlphanumerics = GenerateRandomAlphanumerics(len);

            // Layout: CameraId, ReelNo padded to three digits, CameraPosition, ShotNo padded to
            // four digits, an underscore, today as yyMMdd, then the random pair. Example: CameraId
            // A, integer ReelNo 1, CameraPosition B and ShotNo 12 give A001B0012_ followed by six
            // date digits and two random characters.
            var fileName = string.Format("{0}{1:D3}{2}{3:D4}_{4}{5}",
                                        nameRuleInfo.CameraId,
                                        nameRuleInfo.ReelNo,
                                        nameRuleInfo.CameraPosition,
                                        nameRuleInfo.ShotNo,
                                        DateTime.Today.ToString("yyMMdd"),
                                        randomAlphanumerics);
            return fileName;
        }

        /// <summary>
        /// ディレクトリパスの文字列の長さを検証し、有効な文字数かどうかを返します。
        /// </summary>
        /// <param name="directoryPath">ディレクトリパス</param>
        /// <returns>ディレクトリパスの文字列の長さが有効な文字数ならtrue</returns>
        public static bool IsValidDirectoryPathLength(string directoryPath)
        {
            bool ret = false;
            if (!string.IsNullOrEmpty(directoryPath))
            {
                // The limit is inclusive: a path exactly Constants.MaxDirectoryPath characters
                // long is valid.
                ret = directoryPath.Length <= Constants.MaxDirectoryPath;
            }
            else
            {
                Logger.WriteDebug("directoryPath is null or empty.");
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// 転送ステータスを変換
        /// </summary>
        /// <param name="transferStatus"></param>
        /// <returns></returns>
        public static RecControl.ViewModels.TransferJobStatus ConvertToTransferJobStatus(Ingest.MWA.TransferStatus transferStatus)
        {
            // Any status without a case maps to None; Ready and Queued both map to Waiting.
            RecControl.ViewModels.TransferJobStatus jobStatus = RecControl.ViewModels.TransferJobStatus.None;
            switch (transferStatus)
            {
                // 以下状態:なし
                default:
                    break;
                // 以下状態:処理待ち
                case Ingest.MWA.TransferStatus.Ready:
                case Ingest.MWA.TransferStatus.Queued:
                    jobStatus = RecControl.ViewModels.TransferJobStatus.Waiting;
                    break;
                // 以下状態:処理中
                case Ingest.MWA.TransferStatus.InProgress:
                    jobStatus = RecControl.ViewModels.TransferJobStatus.InProgress;
                    break;
                // 以下状態:処理完了
                case Ingest.MWA.TransferStatus.Completed:
                    jobStatus = RecControl.ViewModels.TransferJobStatus.Completed;
                    break;
                // 以下状態:処理中断
                case Ingest.MWA.TransferStatus.Cancelled:
                    jobStatus = RecControl.ViewModels.TransferJobStatus.Cancelled;
                    break;
                // 以下状態:処理中断処理中
                case Ingest.MWA.TransferStatus.Cancelling:
                    jobStatus = RecControl.ViewModels.TransferJobStatus.Cancelling;
                    break;
                // 以下状態:転送エラー
                case Ingest.MWA.TransferStatus.Error:
                    jobStatus = RecControl.ViewModels.TransferJobStatus.Error;
                    break;
            }
            return jobStatus;
        }

        public static System.Net.IPAddress ConvertIPAddress(string str)
        {
            // Each dot-separated part is parsed as a byte, so a part that is not a decimal number
            // from 0 to 255 throws. IPAddress(byte[]) accepts only 4 or 16 bytes, so any other
            // part count throws ArgumentException.
            return new System.Net.IPAddress(str.Split('.').Select(t => byte.Parse(t)).ToArray());
        }

        public static string ToHeaderString(string serverName, string ipAddress)
        {
            // Formats the server name followed by the address in parentheses.
            return string.Format("{0} ({1})", serverName, ipAddress);
        }

        public static string CreateServerIdLog(int serverId)
        {
            return string.Format("serverId: {0}", serverId);
        }

        public static string CreatePortIdLog(int serverId, int portId)
        {
            return string.Format("serverId: {0}, portId: {1}", serverId, portId);
        }
        
        /// <summary>
        /// 変数名を取得する
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="propertyExpression"></param>
        /// <returns></returns>
        public static String ExtractPropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            if (propertyExpression == null)
            {
                throw new ArgumentNullException("propertyExpression");
            }

            // Accepts only a lambda whose body is a property access: () => Foo returns Foo, while
            // a field, a method call or a constant throws ArgumentException. A lambda whose type
            // forces a conversion, such as an int property read through Func<object>, has a
            // conversion as its body and also throws.
            var memberExpression = propertyExpression.Body as MemberExpression;
            if (memberExpression == null)
            {
                throw new ArgumentException();
            }

            var property = memberExpression.Member as PropertyInfo;
            if (property == null)
            {
                throw new ArgumentException();
            }

            var getMethod = property.GetGetMethod(true);

            return memberExpression.Member.Name;
        }

        public static string GetFileNameWithoutExtensionOrEmpty(string filePath)
        {
            // Null or empty becomes an empty string, where Path.GetFileNameWithoutExtension would
            // return null for null.
            if (string.IsNullOrEmpty(filePath))
            {
                return string.Empty;
            }

            return System.IO.Path.GetFileNameWithoutExtension(filePath);
        }

        public static string GetExtensionOrEmpty(string filePath)
        {
            // Same rule for the extension: null or empty input yields an empty string.
            if (string.IsNullOrEmpty(filePath))
            {
                return string.Empty;
            }

            return System.IO.Path.GetExtension(filePath);
        }

        #endregion

        #region Helper Method
        private static bool CheckFramerateToCalcDurationAndFrameCount(string framerate, Ingest.Device.ServerModel model)
        {
            bool ret = false;
            // Only these six models can return true; every other model ignores the frame rate.
            switch (model)
            {
                case Ingest.Device.ServerModel.VR_United:
                case Ingest.Device.ServerModel.VR_HydraV1:
                case Ingest.Device.ServerModel.VR_HydraV2:
                case Ingest.Device.ServerModel.VR_Other:
                case Ingest.Device.ServerModel.JVC_MSU_II:
                case Ingest.Device.ServerModel.JVC_LINUX:
                    {
                        // An empty frame rate, a string TryParse rejects, or an exception while
                        // parsing all leave the result false.
                        if (!string.IsNullOrEmpty(framerate))
                        {
                            try
                            {
                                RecControl.Models.FrameRate fr = null;
                                if (RecControl.Models.FrameRate.TryParse(framerate, out fr))
                                {
                                    // True only when the type is Progressive and Field times Multi
                                    // reaches 50. Example: a progressive rate whose product is 60
                                    // gives true, a product of 30 gives false, and a
                                    // non-progressive type gives false at any product.
                                    var hzValue = fr.Field * fr.Multi;
                                    if (fr.FrameRateType == Models.FrameRateTypes.Progressive &&
                                           hzValue >= 50
                                        )
                                    {
                                        ret = true;
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    break;
            }
            return ret;
        }
        #endregion
    }
}
