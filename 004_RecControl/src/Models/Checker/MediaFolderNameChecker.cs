/*
 * Validates a media folder name with the same steps as the file checker plus one more. After the
 * invalid character check, a name that ends in a space or a dot is refused before the reserved
 * word check. Checks stop at the first failure, so ErrorMessages holds at most one message.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RecControl.Models.Checker
{
    public class MediaFolderNameChecker : NameChecker
    {
        public MediaFolderNameChecker()
        {
            MaxLength = 100;
            InvalidChars = Path.GetInvalidFileNameChars().ToList();
            ErrorMessages = new List<string>();
        }

        public override bool IsValidName(string checkName)
        {
            ErrorMessages.Clear();
            if (string.IsNullOrEmpty(checkName))
            {
                // An empty name fails silently and leaves ErrorMessages empty.
                return false;
            }

            if (HasInvalidChar(checkName))
            {
                ErrorMessages.Add(LangResource.XmlResources.GetXmlResources().MediaFolderNameHasInvalidCharMessage);
                return false;
            }

            if (IsInvalidDirectoryName(checkName))
            {
                ErrorMessages.Add(LangResource.XmlResources.GetXmlResources().MediaFolderNameIsInvalidStringMessage);
                return false;
            }

            if (IsReservedWord(checkName))
            {
                ErrorMessages.Add(LangResource.XmlResources.GetXmlResources().MediaFolderNameIsReservedwordMessage);
                return false;
            }
            return true;
        }

        private bool IsInvalidDirectoryName(string name)
        {
            // Example: "Clips." and "Clips " fail here, while "Cl.ips" passes. Windows trims such
            // trailing characters from folder names.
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
    }
}
