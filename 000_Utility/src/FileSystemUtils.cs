/*
 * File system lookups for the media tree. The Exist checks answer false rather than throw, and
 * GetDirectories / GetFiles return the entries directly under a folder, or null when the folder
 * can't be listed (missing, no access, a drive that isn't ready), which the callers treat as
 * "nothing to show".
 */
using System;
using System.IO;

namespace Utility
{
    /// <summary>
    /// ファイルシステム操作のUtilクラス
    /// </summary>
    public static class FileSystemUtils
    {
        public static bool IsExistDirectory(string path)
        {
            return Directory.Exists(path);
        }

        public static bool IsExistFile(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// 直下のディレクトリを取得します。取得できない場合はnullを返します。
        /// </summary>
        public static DirectoryInfo[] GetDirectories(string path)
        {
            try
            {
                return new DirectoryInfo(path).GetDirectories();
            }
            catch (Exception ex)
            {
                Logger.WriteDebug("GetDirectories failed. path={0}, message={1}", path, ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 直下のファイルを取得します。取得できない場合はnullを返します。
        /// </summary>
        public static FileInfo[] GetFiles(string path)
        {
            try
            {
                return new DirectoryInfo(path).GetFiles();
            }
            catch (Exception ex)
            {
                Logger.WriteDebug("GetFiles failed. path={0}, message={1}", path, ex.Message);
                return null;
            }
        }
    }
}
