/*
 * Registers and checks a licensed option through a native library. RegisterOptionLicense takes a
 * given license file, or License.dat in the install-key folder under common application data, and
 * lets the native read_request_file_from_path check it. A given file that passes the check is
 * copied to that default place. GetOptionLicense reads the installed license text from the native
 * side and sets the flag in InstalledOptions whose slot matches OptionList and OPTIONS.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using Utility;

namespace RecControl.Utilitys
{
    public class OptionLicenseUtils
    {
        [DllImport("ULMS_RCT.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int read_request_file_from_path(System.Text.StringBuilder path);

        [DllImport("ULMS_RCT.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void get_installed_licenses(System.Text.StringBuilder licenseData);

        private static readonly string LicenseFileName = "License.dat";

        /// <summary>
        /// The OPTIONS value indexes both this array and InstalledOptions, so a new option needs an
        /// entry in all three.
        /// </summary>
        public static readonly string[] OptionList = { "CCU ISO-REC Option" };
        /// <summary>
        /// Starts all false, and GetOptionLicense only ever sets it to true.
        /// </summary>
        public static bool[] InstalledOptions = new bool[1];

        public enum OPTIONS
        {
            CCU_ISO_REC,
        }

        /// <summary>
        /// Also returns 0 when the file is missing or an ArgumentException is caught, so 0 alone
        /// doesn't prove a license was registered.
        /// </summary>
        public static int RegisterOptionLicense(String validateFile = null)
        {
            // ファイル取り込みのケース
            string path = "";
            if (validateFile == null)
            {
                string commonApplicationDataFolderPathStr = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
                string instkeyFolderName = Properties.Settings.Default.InstallkeyFolder;
                path = Path.Combine(Path.Combine(commonApplicationDataFolderPathStr, instkeyFolderName), LicenseFileName);
            }
            else
            {
                path = validateFile;
            }

            bool fileExist = File.Exists(path);
            Logger.WriteDebug("Path={0}、FileExist={1}", path, fileExist);

            if (fileExist)
            {
                try
                {
                    path = path.Replace(@"\", "/");
                    System.Text.StringBuilder strPath = new System.Text.StringBuilder(256);
                    strPath.Append(path);
                    // A nonzero native result goes back to the caller unchanged, and the file is
                    // then neither read nor copied.
                    int check_license = read_request_file_from_path(strPath);

                    if (check_license != 0)
                    {
                        return check_license;
                    }
                    // 正常の場合
                    using (StreamReader sr = new StreamReader(path))
                    {
                        String licenseData = sr.ReadToEnd();

                        if (validateFile != null)
                        {
                            string commonApplicationDataFolderPathStr = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
                            string instkeyFolderName = Properties.Settings.Default.InstallkeyFolder;
                            // File.CreateText overwrites any License.dat already there, and
                            // WriteLine adds a line break after the text.
                            path = Path.Combine(Path.Combine(commonApplicationDataFolderPathStr, instkeyFolderName), LicenseFileName);
                            // ファイル作成
                            StreamWriter sw = File.CreateText(path);
                            sw.WriteLine(licenseData);
                            sw.Close();
                        }
                        sr.Close();
                    }
                }
                catch (ArgumentException ex)
                {
                    Logger.WriteError("Failed read file job. FilePath : {0}, DetailMessage : {1}", path, ex.Message);
                }
            }
            return 0;
        }

        public static void GetOptionLicense()
        {
            // ライセンス取得
            System.Text.StringBuilder strLicense = new System.Text.StringBuilder(1024);
            // The native side fills a buffer of capacity 1024. The flag is set only when the whole
            // text equals the option name exactly.
            get_installed_licenses(strLicense);


            // ライセンスの有無をチェック
            if (strLicense.ToString().Equals(OptionList[(int)OPTIONS.CCU_ISO_REC]))
            {
                InstalledOptions[0] = true;
            }
            strLicense.Clear();
        }
    }
}
