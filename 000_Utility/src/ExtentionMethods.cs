/*
 * Extension methods shared by Ingest and RecControl. They sit in namespace Utility, which every
 * caller imports. Foreach runs an action on each element (with its index in the second form);
 * SumString joins strings as prefix + items joined by separator + suffix, or formats each element
 * and concatenates the results. The DriveInfo/DirectoryInfo "Ex" forms answer instead of
 * throwing when a drive or folder can't be read (not ready, removed, no access).
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;

namespace Utility
{
    /// <summary>
    /// 拡張メソッド
    /// </summary>
    public static class Extentions
    {
        public static void Foreach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }

        public static void Foreach<T>(this IEnumerable<T> source, Action<T, int> action)
        {
            int index = 0;
            foreach (var item in source)
            {
                action(item, index++);
            }
        }

        public static IEnumerable<TResult> SelectWithIndex<T, TResult>(this IEnumerable<T> source, Func<T, int, TResult> selector)
        {
            return source.Select(selector);
        }

        /// <summary>
        /// キーが重複する要素を除きます。最初の要素が残ります。
        /// </summary>
        public static IEnumerable<T> Distinct<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            return source.DistinctBy(keySelector);
        }

        public static bool NotAny<T>(this IEnumerable<T> source)
        {
            return !source.Any();
        }

        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
        {
            return new ObservableCollection<T>(source);
        }

        /// <summary>
        /// 文字列を連結します。
        /// </summary>
        public static string SumString(this IEnumerable<string> source)
        {
            return string.Concat(source);
        }

        /// <summary>
        /// prefix + 区切り文字で連結した文字列 + suffix を返します。
        /// </summary>
        public static string SumString<T>(this IEnumerable<T> source, string prefix, string separator, string suffix)
        {
            return prefix + string.Join(separator, source) + suffix;
        }

        /// <summary>
        /// 要素ごとに format の {0}, {1}... へ parts の値を当てはめて連結します。
        /// </summary>
        public static string SumString<T>(this IEnumerable<T> source, string format, params Func<T, object>[] parts)
        {
            var builder = new StringBuilder();
            foreach (var item in source)
            {
                builder.AppendFormat(format, parts.Select(part => part(item)).ToArray());
            }
            return builder.ToString();
        }

        /// <summary>
        /// 準備できていないドライブや取り外されたドライブではfalseを返します。
        /// </summary>
        public static bool IsReadyEx(this DriveInfo driveInfo)
        {
            try
            {
                return driveInfo.IsReady;
            }
            catch (Exception ex)
            {
                Logger.WriteDebug("IsReady failed. message={0}", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// ドライブ名を取得します。取得できない場合は空文字を返します。
        /// </summary>
        public static string GetNameEx(this DriveInfo driveInfo)
        {
            try
            {
                return driveInfo.Name;
            }
            catch (Exception ex)
            {
                Logger.WriteDebug("Get drive name failed. message={0}", ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// サブディレクトリを取得します。取得できない場合は空の配列を返します。
        /// </summary>
        public static DirectoryInfo[] GetDirectoriesEx(this DirectoryInfo directoryInfo)
        {
            try
            {
                return directoryInfo.GetDirectories();
            }
            catch (Exception ex)
            {
                Logger.WriteDebug("GetDirectories failed. path={0}, message={1}", directoryInfo.FullName, ex.Message);
                return new DirectoryInfo[0];
            }
        }
    }
}

namespace Utility.ExtentionMethods
{
    /// <summary>
    /// The extension methods live in namespace Utility, which every caller imports; this class
    /// only makes the namespace that MediaTreeViewItemViewModel imports exist in the assembly.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
