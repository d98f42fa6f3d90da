/*
 * Checks URM rename input with PWS4400-style character rules. Allowed characters are printable
 * ASCII from 0x21 to 0x7E minus the forbidden list, ".." is refused anywhere, and the name may not
 * begin with -, ., ~ or $. Each call builds a fresh ErrorMessages list and stops at the first
 * failure.
 */
using System.Collections.Generic;
using System.Linq;

namespace RecControl.Models.Checker
{
    public class UrmRenameChecker : NameChecker
    {
        public List<char> ValidChars { get; protected set; }

        public UrmRenameChecker()
        {
            MaxLength = 55;

            InvalidChars = new List<char>
            {
                ' ', '"', '`', '%', '\'', '*', ',', '/', ':',
                ';', '<', '>', '?', '$', '\\', '|'
            };

            CreateValidChars();
        }

        public override bool IsValidName(string checkName)
        {
            ErrorMessages = new List<string>();
            // Empty input also gets the full character message, which lists every forbidden
            // character with the space written out as a word.
            if (string.IsNullOrEmpty(checkName) || HasInvalidChars(checkName) || checkName.Contains(".."))
            {
                List<string> list = InvalidChars.Select(x => (x.ToString().Equals(" ")) ? "Space、" : x.ToString()).ToList();
                list.Add("..");
                ErrorMessages.Add(string.Format(LangResource.XmlResources.GetXmlResources().ServerFileInvalidCharErrorMessage, string.Join(" ", list)));
                return false;
            }

            // 禁止文字チェック
            List<string> prohibitionCharList = new List<string> { "-", ".", "~", "$" };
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

        protected bool HasInvalidChars(string value)
        {
            return value.Any(x => !ValidChars.Contains(x));
        }

        protected void CreateValidChars()
        {
            ValidChars = new List<char>();
            // This set is built once in the constructor, after InvalidChars is assigned. For
            // example, 'A' (0x41) is kept, while '*' (0x2A) is dropped.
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
