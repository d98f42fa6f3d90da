/*
 * Validates a single media file name under UrmMedia, treated as one piece with no directory
 * segments: '/' and '\' are both in the forbidden list, so any path separator makes the name fail.
 * IsValidName runs a character check, a first-character check and a reserved-name check in that
 * order. It adds one localized message to ErrorMessages for the first failure, after clearing the
 * list at the start of each call.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LangResource;
using Utility;

namespace RecControl.Models.Checker {
    /// <summary>
    /// UrmMedia配下のファイル名のチェッククラス
    /// </summary>
    public class UrmMediaFileNameChecker : NameChecker {

        // 半角ディレクトリの先頭文字（Ingest側で変換するため）
        private List<char> invalidInHeaderChars;

        public UrmMediaFileNameChecker() {
            MaxLength = 55;

            // 不正文字のリストを作成
            InvalidChars = Path.GetInvalidFileNameChars().ToList();
            // Windowsでの不正文字
            List<char> invalidChars = new List<char>() { '\"', '%', '\'', '*', ',', '/', ':', ';', '<', '>', '?', '\\', '|' };
            // Merges the Windows-specific characters into the framework list; repeated entries do
            // no harm, since only membership is tested.
            InvalidChars.AddRange(invalidChars);

            // A name that starts with one of these, e.g. "-clip01" or ".clip", fails
            // IsValidForHeaderChar, although the same characters are accepted later in the name.
            invalidInHeaderChars = new List<char>() { '$', '-', '.', '~' };

            ErrorMessages = new List<string>();
        }

        /// <summary>
        /// ファイル名の有効性のチェック
        /// </summary>
        /// <param name="checkName">チェック対象のファイル名</param>
        /// <returns>検査結果。有効: true / 無効:false</returns>
        public override bool IsValidName(string checkName) {

            // Cleared first so the list reflects only this call; a null or empty name then fails
            // without any message.
            this.ErrorMessages.Clear();

            // Nullチェック
            if (string.IsNullOrEmpty(checkName)) {
                return false;
            }

            // パスの区切り文字込みのチェック
            // いずれかの不正文字が存在した場合
            bool isValidChar = false;
            // isValidChar becomes true as soon as any character fails IsValidChar; the loop does
            // not stop early, so the whole name is scanned either way.
            foreach (var c in checkName) {
                if (IsValidChar(c) == false){
                    isValidChar = true;
                }
            }

            if (isValidChar) {
                // ディレクトリ名に使用できない文字エラーメッセージ
                ErrorMessages.Add(XmlResources.GetXmlResources().UrmMediaFileNameHasInvalidCharMessage);
                return false;
            }

            // 先頭の文字が禁止文字の場合
                if (IsValidForHeaderChar(checkName) == false){
                // 禁止文字から始まるエラーメッセージ
                ErrorMessages.Add(XmlResources.GetXmlResources().UrmMediaFileNameStartsInvalidCharMessage);
                return false;
            }

            // 予約語
            if (IsReservedWord(checkName)) {
                // 予約語エラーメッセージ
                ErrorMessages.Add(XmlResources.GetXmlResources().MediaFileNameIsReservedwordMessage);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 名前に予約語が含まれているか
        /// </summary>
        /// <param name="name">チェック対象の名前</param>
        /// <returns></returns>
        private bool IsReservedWord(string name) {
            // The whole name goes to the reserved-word test as one string, not split into
            // segments.
            return WindowsEnvironment.IsReservedWordFile(name);
        }

        /// <summary>
        /// 名前に不正文字が含まれているか
        /// </summary>
        /// <param name="name">チェック対象の名前</param>
        /// <returns></returns>
        private bool HasInvalidChar(string name) {
            // True when any listed character occurs anywhere in name; it gives the same yes/no
            // result as the per-character list lookup, but without the ASCII range test.
            return InvalidChars.Any(x => name.Contains(x));
        }

        /// <summary>
        /// 名前として、使用できる文字か否か
        /// </summary>
        /// <param name="c">チェック対象の文字</param>
        /// <returns></returns>
        private bool IsValidChar(char c) {
            // Accepts only codes 0x21 to 0x7E that are not in InvalidChars; space and any
            // non-ASCII character fail.
            bool isValid = false;
            // ASCII範囲内で、「禁止文字リストにない」,は適合とする。
                if (c > ' ' && c < 127 && !InvalidChars.Any(x => x == c)) {
                isValid = true;
            }
            return isValid;
        }

        /// <summary>
        /// 名前の先頭の文字として、使用できる文字か否か
        /// （Ingest側で変換するので―や~（ティルダ）をはじく）
        /// </summary>
        /// <param name="name">チェック対象の文字</param>
        /// <returns></returns>
        private bool IsValidForHeaderChar(string name) {
            bool isValid = false;
            // IsValidName has already returned for a null or empty name, so name[0] always exists
            // when called from there.
            if (invalidInHeaderChars.Any(x => x == name[0]) == false) {
                isValid = true;
            }
            return isValid;
        }
    }

}
