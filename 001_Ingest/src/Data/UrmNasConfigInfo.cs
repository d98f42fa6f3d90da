/*
 * Decodes one NAS entry from a hex string with two characters per byte. After an 8-byte header
 * (Index = 16 characters), it reads the NAS number and an enable flag. The alias and root path are
 * decoded only when the flag is set; otherwise both become empty strings. A disabled entry needs
 * only 20 characters, while an enabled one needs 56 + 320 = 376.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Ingest.Data
{
    /// <summary>
    /// Gateway/UrmNasConfig(0).item(0)
    /// URM NAS設定情報
    /// </summary>
    public class UrmNasConfigInfo
    {

        #region Public Property

        /// <summary>
        /// NAS番号
        /// Gateway/UrmNasConfig(0).item(0).param(0)    //index = "0" ~ "5"
        /// </summary>
        public int NasNo { get; private set; }

        /// <summary>
        /// パスメニューのENABLED/DISABLED
        /// Gateway/UrmNasConfig(0).item(0).param(2)
        /// </summary>
        public bool PathConfigEnable { get; private set; }

        /// <summary>
        /// NASエイリアス（★32byte最後に0x00入っているので,trimする必要あり）
        /// Gateway/UrmNasConfig(0).item(0).param(3)    //index = "0" ~ "5"
        /// </summary>
        public string NasAliasName { get; private set; }

        /// <summary>
        /// ルートディレクトリパス（★320byte最後に0x00入っているので,trimする必要あり）
        /// Gateway/UrmNasConfig(0).item(0).param(4)    //index = "0" ~ "5"
        /// </summary>
        public string RootDirectoryPath { get; private set; }

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="GWSConfigData">16進文字列の設定データ</param>
        public UrmNasConfigInfo(string GWSConfigData)
        {
            // URM NAS config present
            // Gateway/UrmNasConfig(0).item(0).param(0)
            int Index = 0 + 8 * 2;
            byte[] byteStrings;
            string ConfigData = GWSConfigData;

            // The NAS number is byte 0 after the header, parsed as hex; for example, "05" gives 5.
            this.NasNo = int.Parse(ConfigData.Substring(Index, 2), System.Globalization.NumberStyles.HexNumber);

            // Gateway/UrmNasConfig(0).item(0).param(2)
            this.PathConfigEnable = ("1".Equals(ConfigData.Substring(Index + 1 * 2 + 1, 1)) ? true : false);

            // The flag checks only the second hex digit of byte 1. So "01" and "11" both enable
            // it, while "00", "02" and "10" do not.
            if (PathConfigEnable == true)
            {
                // Gateway/UrmNasConfig(0).item(0).param(3)
                byteStrings = StringToBytes(ConfigData.Substring(Index + 4 * 2, 16 * 2));   // 32byte
                // The alias is decoded from 16 bytes starting at byte 4 after the header, with
                // zero bytes dropped.
                this.NasAliasName = System.Text.Encoding.ASCII.GetString(byteStrings);

                // Gateway/UrmNasConfig(0).item(0).param(4)
                byteStrings = StringToBytes(ConfigData.Substring(Index + 20 * 2, 160 * 2));    // 320byte
                // The root path is decoded from 160 bytes starting at byte 20. All leading and
                // trailing slashes are trimmed, so "/media/clips/" becomes "media/clips".
                this.RootDirectoryPath = System.Text.Encoding.ASCII.GetString(byteStrings).TrimStart('/').TrimEnd('/');
            }
            else
            {
                // A disabled entry stores empty strings, not null, in both text properties.
                this.NasAliasName = string.Empty;
                this.RootDirectoryPath = string.Empty;
            }
        }

        #endregion


        /// <summary>
        /// Same conversion as the other decoders: "00" pairs are skipped anywhere in the input, and
        /// a non-hex pair throws FormatException.
        /// </summary>
        private static byte[] StringToBytes(string str)
        {
            List<byte> wBytes = new List<byte>();
            for (int i = 0; i < str.Length / 2; i++)
            {
                if (!"00".Equals(str.Substring(i * 2, 2)))
                {
                    wBytes.Add(Convert.ToByte(str.Substring(i * 2, 2), 16));
                }
            }
            return wBytes.ToArray();
        }

    }
}
