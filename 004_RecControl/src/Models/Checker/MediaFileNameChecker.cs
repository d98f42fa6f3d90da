/*
 * Validates a media file name in order and stops at the first failure. A null or empty name fails
 * with no message, then any character from Path.GetInvalidFileNameChars fails, then a Windows
 * reserved name fails. Each of the last two failures adds one localized message.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RecControl.Models.Checker
{
    public class MediaFileNameChecker : NameChecker
    {
        public MediaFileNameChecker()
        {
            MaxLength = 100;
            InvalidChars = Path.GetInvalidFileNameChars().ToList();
            ErrorMessages = new List<string>();
        }

        public override bool IsValidName(string checkName)
        {
            // Clearing rather than replacing keeps the same list instance, so a caller holding
            // ErrorMessages sees the messages from the latest call.
            ErrorMessages.Clear();
            if (string.IsNullOrEmpty(checkName))
            {
                return false;
            }

            if (HasInvalidChar(checkName))
            {
                ErrorMessages.Add(LangResource.XmlResources.GetXmlResources().MediaFileNameHasInvalidCharMessage);
                return false;
            }
            if (IsReservedWord(checkName))
            {
                ErrorMessages.Add(LangResource.XmlResources.GetXmlResources().MediaFileNameIsReservedwordMessage);
                return false;
            }
            return true;
        }

        private bool IsReservedWord(string name)
        {
            return Utility.WindowsEnvironment.IsReservedWordFile(name);
        }

        private bool HasInvalidChar(string name)
        {
            return InvalidChars.Any(x => name.Contains(x));
        }
    }
}
