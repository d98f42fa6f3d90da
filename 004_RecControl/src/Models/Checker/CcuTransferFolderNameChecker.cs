/*
 * Validates a CCU transfer folder path written with '/' separators, and validates a primary/backup
 * path pair, reporting failures through the inherited ErrorMessages list. IsValidName splits the
 * path into segments and runs three checks in a fixed order: the characters of each segment, the
 * first character of each segment, and reserved names. The first check that fails adds one
 * localized message and stops the rest. IsValidPaths does not use the segment checks, but it
 * shares ErrorMessages, so each public method clears whatever messages the other left behind.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LangResource;
using Utility;
using Ingest;

namespace RecControl.Models.Checker {
    /// <summary>
    /// CCU転送先フォルダ名チェッククラス
    /// </summary>
    public class CcuTransferFolderNameChecker : NameChecker {
        // ディレクトリ区切り文字（コントローラが使用する限りスラッシュ固定）
        private static readonly char DirectorySeparator = '/';

        // 半角ディレクトリの先頭文字（Ingest側で変換するため）
        private List<char> invalidInHeaderChars;

        /// <summary>
        /// Builds every character list once per instance; no method here changes them afterwards.
        /// </summary>
        public CcuTransferFolderNameChecker() {
            // 不正文字のリストを作成（.NETフレームワークのMethodより）
            InvalidChars = Path.GetInvalidPathChars().ToList();

            // Ingest側は半角'*'でのフォルダ作成が不可能
            InvalidChars.Add('*');
            // Ingest側は半角'/'を半角'\'に変換するため'/'を削除
            InvalidChars.Remove('/');

            // IsValidCharForFolderName looks up this list for each character of each segment;
            // entries repeated between the framework list and the added characters make no
            // difference, since only membership is tested.
            InvalidCharsForFolderName = Path.GetInvalidFileNameChars().ToList();
            // Windowsでの不正文字（Ingest側で変換するため）
            List<char> invalidChars = new List<char>() { '\"', '%', '\'', '*', ',', '/', ':', ';', '<', '>', '?', '\\', '|' };
            InvalidCharsForFolderName.AddRange(invalidChars);

            // A segment that starts with one of these fails IsValidForFolderHeaderChar, although
            // the same character is accepted later in a segment, e.g. "rec/.tmp" fails while
            // "rec/a.tmp" passes.
            invalidInHeaderChars = new List<char>() { '$', '-', '.', '~' };

            ErrorMessages = new List<string>();
        }

        /// <summary>
        /// Public and settable, so a caller can replace the list used by the per-segment character
        /// check after construction.
        /// </summary>
        public List<char> InvalidCharsForFolderName {
            get;
            set;
        }

        /// <summary>
        /// ファイル名の有効性のチェック
        /// </summary>
        /// <param name="checkName">チェック対象のファイル名</param>
        /// <returns>検査結果。有効: true / 無効: false</returns>
        public override bool IsValidName(string checkName) {
            // Cleared first so ErrorMessages describes only this call; a null or empty name then
            // fails with the list left empty.
            this.ErrorMessages.Clear();

            // Nullチェック
            if (string.IsNullOrEmpty(checkName)) {
                return false;
            }

            // パスの区切り文字（'/'）込みのチェック
            // 不正文字が存在した場合
            if (HasInvalidChar(checkName)) {
                // 禁止文字エラーメッセージ
                ErrorMessages.Add(XmlResources.GetXmlResources().SettingAutoTransferFolderCcuProhibitedCharacterErrorMessage);
                return false;
            }

            // 先頭文字が禁止文字の場合
            if (!IsValidForFolderHeaderChar(checkName)) {
                // 禁止文字から始まるエラーメッセージ
                ErrorMessages.Add(XmlResources.GetXmlResources().SettingAutoTransferCcuFolderNameStartsInvalidCharErrorMessage);
                return false;
            }

            // 予約語の場合
            if (ContainsReservedWord(checkName)) {
                // 予約語エラーメッセージ
                ErrorMessages.Add(XmlResources.GetXmlResources().SettingAutoTransferFolderReservedWordErrorMessage);
                return false;
            }

            // Reached only when all three checks pass, leaving ErrorMessages empty.
            return true;
        }

        /// <summary>
        /// バックアップのみ指定でないことと、
        /// プライマリとバックアップに同値で無いことをチェック
        /// </summary>
        /// <param name="primary">プライマリの文字列</param>
        /// <param name="backup">バックアップの文字列</param>
        /// <returns>検査結果。有効: true / 無効: false</returns>
        public bool IsValidPaths(string primary, string backup) {
            // Also discards messages from an earlier IsValidName call, because both methods share
            // this list.
            ErrorMessages.Clear();

            // An empty backup is accepted whatever primary holds, including an empty primary.
            if (!string.IsNullOrEmpty(backup)) {
                if (string.IsNullOrEmpty(primary)) {
                    this.ErrorMessages.Add(XmlResources.GetXmlResources().SettingAutoTransferOnlyBackupErrorMessage);
                    return false;
                }

                // The comparison ignores case, so "Rec/A" and "rec/a" count as the same path and
                // fail, while "Rec/A" and "Rec/B" pass.
                if (string.Compare(primary, backup, true) == 0) {
                    this.ErrorMessages.Add(XmlResources.GetXmlResources().SettingAutoTransferPrimaryEqualityBackupErrorMessage);
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// 名前に不正文字が含まれているか
        /// </summary>
        /// <param name="name">チェック対象の名前</param>
        /// <returns>検査結果。true：不正文字を含む / false：不正文字を含まない</returns>
        private bool HasInvalidChar(string name) {
            // Starts as true so a null or empty name counts as containing an invalid character;
            // otherwise the result comes from checking each '/'-separated segment.
            bool hasInvalidChar = true;
            if (!string.IsNullOrEmpty(name)) {
                // Split keeps empty entries, so "a//b" yields "a", "", "b", and the empty middle
                // segment makes the check fail.
                hasInvalidChar = HasInvalidCharForFolderNames(name.Split(DirectorySeparator));
            }
            if (hasInvalidChar) {
                // Only failures are logged, with the whole path.
                Logger.WriteInfo("Exists invalid folder name charactor. path={0}", name);
            }
            return hasInvalidChar;
        }

        /// <summary>
        /// 各フォルダ名に不正文字が含まれているか
        /// </summary>
        /// <param name="folderNameList">チェック対象のフォルダ名リスト</param>
        /// <returns>検査結果。true：不正文字を含む / false：不正文字を含まない</returns>
        private bool HasInvalidCharForFolderNames(IEnumerable<string> folderNameList) {
            bool hasInvalidChar = false;
            foreach (string folderName in folderNameList) {
                bool isInvalidChar = false;
                // Keeps scanning the segment after a bad character; only the flag matters for the
                // result.
                foreach (var c in folderName) {
                    if (!IsValidCharForFolderName(c)) {
                        isInvalidChar = true;
                    }
                }
                if (isInvalidChar) {
                    hasInvalidChar = true;
                    break;
                }
                else {
                    // 空の場合
                    if (string.IsNullOrEmpty(folderName)) {
                        // A segment with no characters passes the inner loop unflagged, so it is
                        // caught here: a leading '/', a trailing '/' or "//" in the path makes the
                        // whole path invalid.
                        hasInvalidChar = true;
                        break;
                    }
                }
            }
            return hasInvalidChar;
        }

        /// <summary>
        /// フォルダ名として、使用できる文字か判定する
        /// </summary>
        /// <param name="c">チェック対象の文字</param>
        /// <returns>検査結果。有効(使用できる文字): true / 無効(使用できない文字): false</returns>
        private bool IsValidCharForFolderName(char c) {
            // Accepts only codes 0x21 to 0x7E that are not in the list; space, control characters,
            // DEL and every non-ASCII character, such as full-width letters, are rejected before
            // the list is consulted.
            bool isValid = false;
            // ASCII範囲内で、「禁止文字リストにない」,は適合とする。
            if ((c > ' ') && (c < 127) && !InvalidCharsForFolderName.Any(x => x == c)) {
                isValid = true;
            }
            return isValid;
        }

        /// <summary>
        /// 禁止文字から始まるディレクトリのチェック
        /// </summary>
        /// <param name="name">チェック対象の文字</param>
        /// <returns>検査結果。有効(先頭の文字列が禁止文字でない場合): true / 無効(先頭の文字列が禁止文字の場合): false</returns>
        private bool IsValidForFolderHeaderChar(string name) {
            // Reads folderName[0] without testing for an empty segment, so it depends on
            // IsValidName having already run HasInvalidChar, which rejects empty segments; called
            // directly on "a//b", the index would throw IndexOutOfRangeException.
            bool isValid = true;
            string[] split = name.Split(DirectorySeparator);

            for (int i = 0; i < split.Length; i++) {
                string folderName = split[i];

                // Ingest側は'/'を'\'に変換してフォルダを作成するので
                // フォルダ名の冒頭に'-'（ハイフン）が入ると誤動作するためチェックする。
                // ハイフンから始まるファイルに対する動作を確認する必要が生じた場合はこのチェックを削除する。

                // 先頭の文字が禁止文字の場合
                if (invalidInHeaderChars.Any(x => x == folderName[0])) {
                    isValid = false;
                    break;
                }
            }

            return isValid;
        }

        /// <summary>
        /// Tests each segment on its own with WindowsEnvironment.IsReservedWordFile and returns
        /// true at the first segment it accepts, so one reserved segment anywhere in the path fails
        /// the whole path.
        /// </summary>
        private bool ContainsReservedWord(string name) {
            bool containsReservedWord = false;
            string[] split = name.Split(DirectorySeparator);

            foreach (string s in split) {
                if (WindowsEnvironment.IsReservedWordFile(s)) {
                    containsReservedWord = true;
                    break;
                }
            }
            return containsReservedWord;
        }
    }
}
