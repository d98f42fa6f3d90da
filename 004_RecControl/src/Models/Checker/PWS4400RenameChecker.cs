/*
 * Checks names against the PWS4400 rules. Every character must be printable ASCII from 0x21 to
 * 0x7E and not in the forbidden list, ".." may not appear, and the name may not begin with -, ., ~
 * or Tmp_. The allowed set is built once in the constructor from the forbidden list, so a subclass
 * that changes InvalidChars must call CreateValidChars again.
 */
using System.Collections.Generic;
using System.Linq;

namespace RecControl.Models.Checker
{
    /// <summary>
    /// PWS4400型固有のリネーム判別チェッカ
    /// </summary>
    public class PWS4400RenameChecker : NameChecker
    {
        // 保存可能な文字リスト
        public List<char> ValidChars { get; protected set; }

        public PWS4400RenameChecker()
        {
            // 最大長
            MaxLength = 55;

            // 禁止文字リストの作成
            InvalidChars = new List<char>
            {
                ' ', '"', '`', '%', '\'', '*', ',', '/', ':',
                ';', '<', '>', '?', '$', '\\', '|'
            };

            // 利用可能リスト作成
            CreateValidChars();
        }

        public override bool IsValidName(string checkName)
        {
            // Each call makes a new list, so a list obtained from an earlier call keeps its old
            // messages.
            ErrorMessages = new List<string>();

            // 使用禁止文字確認
            if (string.IsNullOrEmpty(checkName) || HasInvalidChars(checkName) || checkName.Contains(".."))
            {
                // The message lists every forbidden character, with the space written as a word,
                // plus "..". The same message is used whatever the actual fault was.
                List<string> list = InvalidChars.Select(x => (x.ToString().Equals(" ")) ? "Space、" : x.ToString()).ToList();
                list.Add("..");
                ErrorMessages.Add(string.Format(LangResource.XmlResources.GetXmlResources().ServerFileInvalidCharErrorMessage, string.Join(" ", list)));
                return false;
            }

            // 禁止文字チェック
            List<string> prohibitionCharList = new List<string> { "-", ".", "~", "Tmp_" };
            if (prohibitionCharList.Any(x => checkName.StartsWith(x)))
            {
                string msg = string.Format(
                    LangResource.XmlResources.GetXmlResources().ServerFileInvalidStringStartWithErrorMessage,
                    string.Join(" ", prohibitionCharList));
                ErrorMessages.Add(msg);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 使用禁止文字が含まれるか確認
        /// </summary>
        /// <param name="value">確認文字列</param>
        /// <returns>含まれている ならば true</returns>
        protected bool HasInvalidChars(string value)
        {
            return value.Any(x => !ValidChars.Contains(x));
        }

        protected void CreateValidChars()
        {
            ValidChars = new List<char>();
            // The loop starts above 0x20, so a space is refused even apart from InvalidChars, and
            // so are tabs and any non-ASCII character.
            for (ushort i = 0x21; i <= 0x7e; i++)
            {
                char c = (char)i;
                if (!InvalidChars.Contains(c))
                {
                    ValidChars.Add(c);
                }
            }
        }
    }
}
