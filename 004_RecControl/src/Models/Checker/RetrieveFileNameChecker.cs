/*
 * Applies the PWS4400 character and prefix rules to file names for retrieval, using its own
 * localized messages, and adds a length limit. The base constructor runs first and sets 55, and
 * this constructor then lowers it to 51.
 */
using System.Collections.Generic;
using System.Linq;

namespace RecControl.Models.Checker
{
    /// <summary>
    /// リトリーブ時のファイル名チェッカ
    /// </summary>
    public class RetrieveFileNameChecker : PWS4400RenameChecker
    {
        public List<string> InvalidStarts { get; protected set; }

        public RetrieveFileNameChecker()
        {
            // 最大長
            MaxLength = 51;
        }

        /// <summary>
        /// ファイル名が利用可能か判別する
        /// </summary>
        /// <param name="checkName">確認名</param>
        /// <returns>利用可とならば true</returns>
        public override bool IsValidName(string checkName)
        {
            // Checks stop at the first failure, in this order: characters, then the leading
            // prefix, then length.
            ErrorMessages = new List<string>();

            // 使用禁止文字確認
            if (string.IsNullOrEmpty(checkName) || HasInvalidChars(checkName) || checkName.Contains(".."))
            {
                List<string> list = InvalidChars.Select(x => (x.ToString().Equals(" ")) ? "Space、" : x.ToString()).ToList();
                list.Add("..");
                ErrorMessages.Add(string.Format(LangResource.XmlResources.GetXmlResources().RetrieveFileInvalidCharErrorMessage, string.Join(" ", list)));
                return false;
            }

            // 禁止文字チェック
            List<string> prohibitionCharList = new List<string> { "-", ".", "~", "Tmp_" };
            if (prohibitionCharList.Any(x => checkName.StartsWith(x)))
            {
                string msg = string.Format(
                    LangResource.XmlResources.GetXmlResources().RetrieveFileInvalidStringStartWithErrorMessage,
                    string.Join(" ", prohibitionCharList));
                ErrorMessages.Add(msg);
                return false;
            }

            // Example: a 52-character name made of valid characters passes the first two checks
            // and fails here. Length counts UTF-16 units, which equals characters because only
            // ASCII gets this far.
            if (checkName.Length > MaxLength)
            {
                string msg = string.Format(LangResource.XmlResources.GetXmlResources().RetrieveFileInvalidLengthErrorMessage);
                // The list is replaced with a one-item list that holds only the length message.
                ErrorMessages = new List<string> { msg };
                return false;
            }

            return true;
        }
    }
}
