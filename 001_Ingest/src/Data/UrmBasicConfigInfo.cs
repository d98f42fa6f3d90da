/*
 * Decodes the basic device record into model name, serial number and CCU number. The record is a
 * hex string with two characters per byte. After a 12-byte header (Index = 24 characters), three
 * 16-byte fields follow back to back. Each is turned into ASCII text with its zero bytes dropped.
 * The string must hold at least 24 + 96 = 120 characters, or Substring throws
 * ArgumentOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Ingest.Data
{
    /// <summary>
    /// Gateway/UrmBasicConfig(0).item(0).item(1)
    /// URM基本情報
    /// </summary>
    public class UrmBasicConfigInfo
    {

        #region Public Property

        /// <summary>
        /// 機種名
        /// Gateway/UrmBasicConfig(0).item(0).item(1).param(1)
        /// </summary>
        public string ModelName { get; private set; }

        /// <summary>
        /// シリアルナンバー
        /// Gateway/UrmBasicConfig(0).item(0).item(1).param(2)
        /// </summary>
        public string SerialNumber { get; private set; }

        /// <summary>
        /// CCUナンバー
        /// Gateway/UrmBasicConfig(0).item(0).item(1).param(3)
        /// </summary>
        public string CCUNumber { get; private set; }

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="GWSConfigData">16進文字列の設定データ</param>
        public UrmBasicConfigInfo(string GWSConfigData)
        {
            // URM basic present
            // Gateway/UrmBasicConfig(0).item(0).item(1).param(1)
            int Index = 0 + 12 * 2;
            string ConfigData = GWSConfigData;

            byte[] byteStrings = StringToBytes(ConfigData.Substring(Index + 0 * 2, 16 * 2));
            this.ModelName = System.Text.Encoding.ASCII.GetString(byteStrings);

            // The serial number starts 16 bytes after the header, and the CCU number starts 32
            // bytes after it.
            byteStrings = StringToBytes(ConfigData.Substring(Index + 16 * 2, 16 * 2));
            this.SerialNumber = System.Text.Encoding.ASCII.GetString(byteStrings);

            byteStrings = StringToBytes(ConfigData.Substring(Index + 32 * 2, 16 * 2));
            this.CCUNumber = System.Text.Encoding.ASCII.GetString(byteStrings);

        }

        #endregion


        /// <summary>
        /// Turns each hex pair into a byte and skips "00" pairs wherever they occur, so embedded
        /// zero bytes vanish too. A non-hex pair throws FormatException.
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
