/*
 * Validates a destination folder for automatic transfer, and separately validates a primary and
 * backup pair of such folders. IsValidName runs three checks in order and stops at the first
 * failure, adding one localized message. It checks the characters in each path part, then whether
 * the drive is accepted, then Windows reserved names in any folder part. IsValidPaths only
 * compares the two paths, and neither method calls the other.
 */
using RecControl.Utilitys;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RecControl.Models.Checker
{
    public class TransferFolderNameChecker : NameChecker
    {
        private static readonly string SharedFolderPrefix = @"\\";
        private static readonly string DriveSeparator = @":\";

        public TransferFolderNameChecker()
        {
            InvalidChars = Path.GetInvalidPathChars().ToList();
            InvalidChars.Add('*');
            InvalidCharsForFolderName = Path.GetInvalidFileNameChars().ToList();
            ErrorMessages = new List<string>();
        }

        /// <summary>
        /// フォルダ作成可否確認に使用する禁止文字リスト
        /// </summary>
        public List<Char> InvalidCharsForFolderName { get; set; }

        public override bool IsValidName(string checkName)
        {
            ErrorMessages.Clear();
            if (string.IsNullOrEmpty(checkName))
            {
                return false;
            }

            // 禁止文字を含む場合はNG
            if (HasInvalidChar(checkName))
            {
                ErrorMessages.Add(LangResource.XmlResources.GetXmlResources().SettingAutoTransferFolderProhibitedCharacterErrorMessage);
                return false;
            }

            // システムドライブが指定されている場合はNG
            if (!IsValidDrive(checkName))
            {
                ErrorMessages.Add(LangResource.XmlResources.GetXmlResources().SettingAutoTransferFolderErrorDialogMessage);
                return false;
            }

            // 予約語を含む場合はNG
            if (ContainsReservedWord(checkName))
            {
                ErrorMessages.Add(LangResource.XmlResources.GetXmlResources().SettingAutoTransferFolderReservedWordErrorMessage);
                return false;
            }

            return true;
        }

        public bool IsValidPaths(string primary, string backup)
        {
            ErrorMessages.Clear();
            // An empty backup is accepted whatever the primary is. A backup needs a primary, and
            // the two may not be equal ignoring case, so "D:\Rec" and "d:\rec" fail. The
            // comparison is on the plain strings, so "D:\Rec\" and "D:\Rec" count as different.
            if (!string.IsNullOrEmpty(backup))
            {
                if (string.IsNullOrEmpty(primary))
                {
                    ErrorMessages.Add(LangResource.XmlResources.GetXmlResources().SettingAutoTransferOnlyBackupErrorMessage);
                    return false;
                }
                if (string.Compare(primary, backup, true) == 0)
                {
                    ErrorMessages.Add(LangResource.XmlResources.GetXmlResources().SettingAutoTransferPrimaryEqualityBackupErrorMessage);
                    return false;
                }
            }
            return true;
        }

        private bool HasInvalidChar(string name)
        {
            bool ret = false;

            // Any UNC path starting with \\ counts as invalid, so network shares are refused at
            // this step.
            if (IsSharedFolderPath(name))
            {
                ret = true;
            }
            else
            {
                // Example "D:\Rec\Day1": the separator is at index 1, driveName is "D", and the
                // rest "Rec\Day1" splits into Rec and Day1, which are both checked. Without a
                // separator the whole name is treated as the drive part, so "D:" fails because ':'
                // is an invalid file name character.
                int startIndex = name.IndexOf(DriveSeparator);
                string driveName = string.Empty;
                if (startIndex < 0)
                {
                    driveName = name;
                }
                else
                {
                    driveName = name.Substring(0, startIndex);
                }

                if (string.IsNullOrEmpty(driveName) || driveName.Where(x => InvalidCharsForFolderName.Contains(x)).Any())
                {
                    ret = true;
                }
                else if (startIndex >= 0)
                {
                    // A bare root such as "D:\" leaves nothing to split and passes this check.
                    string str = name.Substring(driveName.Length + DriveSeparator.Length);
                    if (str.Any())
                    {
                        // Splitting keeps empty parts, so a trailing or doubled backslash, as in
                        // "D:\Rec\", produces an empty part that is refused.
                        ret = HasInvalidCharForFolderNames(str.Split(Path.DirectorySeparatorChar));
                    }
                }
            }

            if (ret)
            {
                Utility.Logger.WriteInfo("Exists invalid folder name charactor. path={0}", name);
            }
            return ret;
        }

        private bool IsSharedFolderPath(string path)
        {
            return path.StartsWith(SharedFolderPrefix);
        }

        /// <summary>
        /// A part fails if it is empty or holds an invalid file name character. The loop stops at
        /// the first bad part.
        /// </summary>
        private bool HasInvalidCharForFolderNames(IEnumerable<string> folderNameList)
        {
            bool ret = false;
            foreach (string folder in folderNameList)
            {
                if (InvalidCharsForFolderName.Any(x => folder.Contains(x)))
                {
                    ret = true;
                    break;
                }

                if (string.IsNullOrEmpty(folder))
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Refuses a name that the Utils drive letter check rejects, then a system drive, then a
        /// drive that Utils.IsTransferableDrive rejects. Each refusal is logged with the path.
        /// </summary>
        private bool IsValidDrive(string name)
        {
            // パスはドライブであるか調べる
            if (!Utils.IsValidDriveLetter(name))
            {
                Utility.Logger.WriteInfo("Invalid drive! [path={0}]", name);
                return false;
            }
            // システムドライブでないか調べる
            if (Utils.IsSystemDrive(name))
            {
                Utility.Logger.WriteInfo("Cannot set system drive to transfer path. [path={0}]", name);
                return false;
            }
            //　（v2.1.6時追記）クローンドライブの同期待ち中の論理ドライブを、DriveInfo取得が失敗するためDriveInfo取得失敗時に無視するように変更
            try
            {
                // バックアップ対象にできるドライブであるか調べる(競合した場合は無視する)
                if (!Utils.IsTransferableDrive(new DriveInfo(name)))
                {
                    Utility.Logger.WriteInfo("[path={0}] is not transferable drive.", name);
                    return false;
                }
            }
            catch (ArgumentException e)
            {
                Utility.Logger.WriteInfo("DriveCheckFaild:{0}", e.Message);
            }
            return true;
        }

        private bool ContainsReservedWord(string name)
        {
            bool ret = false;
            // Example "D:\Rec\CON": the root "D:\" is cut off and the rest splits into Rec and
            // CON. Each part goes to IsReservedWordFile, and the first hit ends the loop.
            string pre = Path.GetPathRoot(name);
            string parentPath = name.Substring(pre.Length);
            string[] pathList = parentPath.Split(Path.DirectorySeparatorChar);
            foreach (var path in pathList)
            {
                if (Utility.WindowsEnvironment.IsReservedWordFile(path))
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }
    }
}
