/*
 * Validates URM media folder names. Each character must be printable ASCII above space and outside
 * the extended invalid list, the first character may not be $, -, . or ~, the name may not end in
 * a space or dot, and it may not be a Windows reserved name. Checks run in that order, and the
 * first failure adds one message and returns.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RecControl.Models.Checker
{
    public class UrmMediaFolderNameChecker : NameChecker
    {
        /// <summary>
        /// These characters are allowed inside the name but refused as its first character.
        /// </summary>
        private List<char> invalidInHeaderChars;

        public UrmMediaFolderNameChecker()
        {
            MaxLength = 256;
            InvalidChars = Path.GetInvalidFileNameChars().ToList();
            List<char> invalidAddChars = new List<char>()
            {
                '"', '%', '\'', '*', ',', '/', ':', ';', '<', '>', '?', '\\', '|'
            };
            // Several of the added characters are already in the platform list. The duplicates do
            // not change the result of the Any lookups.
            InvalidChars.AddRange(invalidAddChars);
            invalidInHeaderChars = new List<char>()
            {
                '$', '-', '.', '~'
            };
            ErrorMessages = new List<string>();
        }

        public override bool IsValidName(string checkName)
        {
            ErrorMessages.Clear();
            if (string.IsNullOrEmpty(checkName))
            {
                return false;
            }

            bool isInvalid = false;
            // The loop checks every character without stopping early, and a single bad character
            // is enough for the one error message.
            foreach (char c in checkName)
            {
                if (!IsValidChar(c))
                {
                    isInvalid = true;
                }
            }

            if (isInvalid)
            {
                ErrorMessages.Add(LangResource.XmlResources.GetXmlResources().UrmFolderNameError);
                return false;
            }
            if (!IsValidForHeaderChar(checkName))
            {
                ErrorMessages.Add(LangResource.XmlResources.GetXmlResources().UrmCreateFolderStartCharError);
                return false;
            }
            if (IsInvalidDirectoryName(checkName))
            {
                ErrorMessages.Add(LangResource.XmlResources.GetXmlResources().MediaFolderNameIsInvalidStringMessage);
                return false;
            }
            if (IsReservedWord(checkName))
            {
                ErrorMessages.Add(LangResource.XmlResources.GetXmlResources().MediaFileNameIsReservedwordMessage);
                return false;
            }
            return true;
        }

        private bool IsInvalidDirectoryName(string name)
        {
            // Because IsValidChar already refuses spaces, only a trailing dot can fail here, for
            // example "Media.".
            if (new List<string>() { " ", "." }.Any(x => name.EndsWith(x, System.StringComparison.CurrentCulture)))
            {
                return true;
            }
            return false;
        }

        private bool IsReservedWord(string name)
        {
            return Utility.WindowsEnvironment.IsReservedWordFile(name);
        }

        private bool HasInvalidChar(string name)
        {
            return InvalidChars.Any(x => name.Contains(x));
        }

        private bool IsValidChar(char c)
        {
            bool ret = false;
            if ((c > 0x20) && (c < 0x7F) && !InvalidChars.Any(x => x == c))
            {
                ret = true;
            }
            return ret;
        }

        private bool IsValidForHeaderChar(string name)
        {
            bool ret = false;
            // Reading the first character is safe because empty names return false before this
            // call.
            if (!invalidInHeaderChars.Any(x => x == name[0]))
            {
                ret = true;
            }
            return ret;
        }
    }
}
