/*
 * Converts storage paths between the form users type, which starts with a NAS alias, and the
 * server form, which adds that alias's RootDirectoryPath as a second segment. Every converter
 * takes the text before the first '/' as the alias. The list overloads look up the matching
 * UrmNasConfigInfo by NasAliasName, and the single-info overloads wrap their argument in a
 * one-item list. The string overloads take the root directly, with no alias check. IsNasPath
 * separately decides from the alias whether a path is on NAS storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Ingest.Data;

namespace RecControl.Utilitys
{
    public static class UrmNasConfigUtil
    {
        /// <summary>
        /// パスの先頭に存在する<see cref = "Ingest.Data.UrmPresetInfo.UiRootPathRegex">UI表現ルートパス文字列</see> を
        /// <see cref = "Ingest.Data.UrmPresetInfo.UrmRootPath">URM表現ルートパス文字列</see> へ変換します。
        /// </summary>
        /// <param name="UiPath">URM未対応のシステム表現のパス文字列</param>
        /// <param name="nasConfigInfoList"><see cref = "Ingest.Data.UrmNasConfigInfo">NAS情報リスト</see></param>
        /// <exception cref="System.ArgumentException">解析に失敗した</exception>
        /// <exception cref="System.IO.DriveNotFoundException">ルートパスが見つからない</exception>
        /// <returns>URM対応のシステムパス文字列</returns>
        public static string ConvertUiPathToUrmPath(string uiPath, List<UrmNasConfigInfo> nasConfigInfoList)
        {
            // rootPath取得 /OP INFOSに表示する際の入力するときのパス
            // (例)指定ルートパスの参照部分 MasterProxyStorage/ => MasterProxyStorage
            string rootPath = uiPath.Split('/').First();

            // rootPathの存在チェック urmAPIの呼び出しを行うとアプリケーションエラーになるのを防ぐ
            if (nasConfigInfoList.FirstOrDefault(x => x.NasAliasName == rootPath) == null)
            {
                // Thrown before the try, so an unknown alias reaches the caller as
                // DriveNotFoundException, not as ArgumentException.
                throw new DriveNotFoundException();
            }

            // The conversion inserts '/' plus RootDirectoryPath right after the alias. For
            // example, MasterProxyStorage/clip/a.mxf with root vol1 becomes
            // MasterProxyStorage/vol1/clip/a.mxf.
            try
            {
                // パスの先頭のルートパス部分を返還する (指定ルートパスを配列から抽出 ルートパスなし部分の取得)
                string seprateUrmRootPath = nasConfigInfoList.FirstOrDefault(x => x.NasAliasName == rootPath).RootDirectoryPath;

                // 文字列が入ってなかった場合はそのまま返す
                if (string.IsNullOrEmpty(seprateUrmRootPath))
                {
                    return uiPath;
                }

                // uiPath => MasterProxyStorage/hoge/test       rootPath => MasterProxyStorage      rootPath.Length => 18   seprateUrmRootPath => hoge
                // urmPath => MasterProxyStorage/hoge/hoge/test urmRootPath => MasterProxyStorage/hoge/   lengthBefore => 25 urmRootPath.Length => 13
                // (先頭ルート部分の文字数分指定位置に次のURM側の先頭ルートパス／先頭ルートパス に切り替える)
                return uiPath.Insert(rootPath.Length, "/" + seprateUrmRootPath);
            }
            catch
            {
                // The original exception is dropped, so callers only learn that the conversion
                // failed.
                throw new ArgumentException();
            }
        }


        /// <summary>
        /// パスの先頭に存在する<see cref = "Ingest.Data.UrmPresetInfo.UiRootPathRegex">UI表現ルートパス文字列</see> を
        /// <see cref = "Ingest.Data.UrmPresetInfo.UrmRootPath">URM表現ルートパス文字列</see> へ変換します。
        /// </summary>
        /// <param name="UiPath">URM未対応のシステム表現のパス文字列</param>
        /// <param name="nasConfigInfo"><see cref = "Ingest.Data.UrmNasConfigInfo">NAS情報</see></param>
        /// <exception cref="System.ArgumentException">解析に失敗した</exception>
        /// <returns>URM対応のシステムパス文字列</returns>
        public static string ConvertUiPathToUrmPath(string uiPath, UrmNasConfigInfo nasConfigInfo)
        {
            // The list holds only this entry, so a path whose alias differs from its NasAliasName
            // throws DriveNotFoundException.
            List<UrmNasConfigInfo> wk = new List<UrmNasConfigInfo>() { nasConfigInfo };
            return ConvertUiPathToUrmPath(uiPath, wk);
        }


        /// <summary>
        /// パスの先頭に存在する<see cref = "Ingest.Data.UrmPresetInfo.UiRootPathRegex">UI表現ルートパス文字列</see> を
        /// <see cref = "Ingest.Data.UrmPresetInfo.UrmRootPath">URM表現ルートパス文字列</see> へ変換します。
        /// </summary>
        /// <param name="UiPath">URM未対応のシステム表現のパス文字列</param>
        /// <param name="rootDirectoryPath">ルートパス文字列</param>
        /// <returns>URM対応のシステムパス文字列</returns>
        public static string ConvertUiPathToUrmPath(string uiPath, string rootDirectoryPath)
        {
            // No alias check here. A null or empty root returns the path as given; otherwise this
            // makes the same insertion as the list overload.
            if (!string.IsNullOrEmpty(rootDirectoryPath))
            {
                string rootPath = uiPath.Split('/').First();

                return uiPath.Insert(rootPath.Length, "/" + rootDirectoryPath);
            }

            return uiPath;
        }

        /// <summary>
        /// パスの先頭に存在する<see cref = "Ingest.Data.UrmPresetInfo.UrmRootPath">URM表現ルートパス文字列</see> を
        /// <see cref = "Ingest.Data.UrmPresetInfo.UiRootPathRegex">UI表現ルートパス文字列</see> へ変換します。
        /// </summary>
        /// <param name="urmPath"><see cref="Ingest.Data.UrmNasConfigInfo">ルートパス</see> が先頭に付与された URLパス </param>
        /// <param name="nasConfigInfoList"><see cref = "Ingest.Data.UrmNasConfigInfo">NAS情報リスト</see></param>
        /// <exception cref="System.ArgumentException">解析に失敗した</exception>
        /// <returns>URM未対応のシステム表現のパス文字列</returns>
        public static string ConvertUrmPathToUiPath(string urmPath, List<UrmNasConfigInfo> nasConfigInfoList)
        {
            // Urm用パス文字列から / 区切りで先頭を抽出(ルートパス抽出)
            string rootPath = urmPath.Split('/').First();

            // An alias with no match makes First throw. The catch turns that, and the explicit
            // throw below, into a plain ArgumentException.
            try
            {
                // 指定ルートパスを配列から抽出 ルートパスなし部分の取得
                string sepateUrmRootPath = nasConfigInfoList.First(x => x.NasAliasName == rootPath).RootDirectoryPath;

                // 文字列が入ってない場合はそのまま返す
                if (!string.IsNullOrEmpty(sepateUrmRootPath))
                {
                    // sepateUrmRootPath直前までの文字数分指定位置から次の文字数分の文字列を削除
                    if (urmPath.Substring(rootPath.Length).StartsWith("/" + sepateUrmRootPath))
                    {
                        // Removes the slash and the root. For example,
                        // MasterProxyStorage/vol1/clip/a.mxf with root vol1 loses 5 characters at
                        // index 18 and gives MasterProxyStorage/clip/a.mxf.
                        return urmPath.Remove(rootPath.Length, sepateUrmRootPath.Length + 1);
                    }
                }
                else
                {
                    return urmPath;
                }

                // Reached when a root is set but the path doesn't carry it right after the alias.
                throw new ArgumentException();
            }
            catch
            {
                throw new ArgumentException();
            }
        }


        /// <summary>
        /// パスの先頭に存在する<see cref = "Ingest.Data.UrmPresetInfo.UrmRootPath">URM表現ルートパス文字列</see> を
        /// <see cref = "Ingest.Data.UrmPresetInfo.UiRootPathRegex">UI表現ルートパス文字列</see> へ変換します。
        /// </summary>
        /// <param name="urmPath"><see cref="Ingest.Data.UrmNasConfigInfo">ルートパス</see> が先頭に付与された URLパス </param>
        /// <param name="nasConfigInfo"><see cref = "Ingest.Data.UrmNasConfigInfo">NAS情報</see></param>
        /// <exception cref="System.ArgumentException">解析に失敗した</exception>
        /// <returns>URM未対応のシステム表現のパス文字列</returns>
        public static string ConvertUrmPathToUiPath(string urmPath, UrmNasConfigInfo nasConfigInfo)
        {
            List<UrmNasConfigInfo> wk = new List<UrmNasConfigInfo>() { nasConfigInfo };
            return ConvertUrmPathToUiPath(urmPath, wk);
        }


        /// <summary>
        /// パスの先頭に存在する<see cref = "Ingest.Data.UrmPresetInfo.UrmRootPath">URM表現ルートパス文字列</see> を
        /// <see cref = "Ingest.Data.UrmPresetInfo.UiRootPathRegex">UI表現ルートパス文字列</see> へ変換します。
        /// </summary>
        /// <param name="urmPath"><see cref="Ingest.Data.UrmNasConfigInfo">ルートパス</see> が先頭に付与された URLパス </param>
        /// <param name="rootDirectoryPath">ルートパス文字列</param>
        /// <exception cref="System.ArgumentException">解析に失敗した</exception>
        /// <returns>URM未対応のシステム表現のパス文字列</returns>
        public static string ConvertUrmPathToUiPath(string urmPath, string rootDirectoryPath)
        {
            // A null or empty rootDirectoryPath returns the path unchanged, and a root missing
            // from the path throws ArgumentException.
            if (!string.IsNullOrEmpty(rootDirectoryPath))
            {
                string urmRootPath = urmPath.Split('/').First();

                if (urmPath.Substring(urmRootPath.Length).StartsWith("/" + rootDirectoryPath))
                {
                    return urmPath.Remove(urmRootPath.Length, rootDirectoryPath.Length + 1);
                }
                throw new ArgumentException();
            }
            return urmPath;
        }


        /// <summary>
        /// NASを使うかどうかのフラグを返す
        /// </summary>
        /// <param name="path">指定ルートパス</param>
        /// <returns>|True NAS使う|False NAS使わない|</returns>
        public static bool IsNasPath(string path)
        {
            bool retFlg = true;

            if (string.IsNullOrEmpty(path))
            {
                retFlg = false;
            }
            else
            {
                string rootPath = path.Split('/').FirstOrDefault();
                // The first segment is compared exactly, case included. Every other nonempty path,
                // including one with no '/', counts as NAS.
                if (rootPath == "ExternalStorage1" ||
                    rootPath == "ExternalStorage2")
                {
                    retFlg = false;
                }
            }

            return retFlg;
        }
    }
}
