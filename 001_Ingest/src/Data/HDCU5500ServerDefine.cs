/*
 * A preset ServerDefine for the HDCU-5500 model. The parameterless constructor gives port 21, 8
 * recording ports, one 1Gb session and zero for the remaining session counts, and sets ModelName
 * from JsonName. The credential constructor chains to it and then copies in the user name and
 * password.
 */
using System.Net;

namespace Ingest.Data {
    /// <summary>
    /// HDCU5500の設定を扱うクラス
    /// </summary>
    public class HDCU5500ServerDefine : ServerDefine {
        public static readonly string JsonName = "HDCU-5500";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public HDCU5500ServerDefine() {
            OneGbSessionCount = 1;
            TenGbSessionCount = 0;
            OneGbRetrSessionCount = 0;
            OneGbStorSessionCount = 0;
            TenGbRetrSessionCount = 0;
            TenGbStorSessionCount = 0;
            Port = 21;
            MaxRecPortCount = 8;
            ModelName = JsonName;
        }

        /// <summary>
        /// 変数指定版コンストラクタ
        /// </summary>
        /// <param name="c">認証情報</param>
        public HDCU5500ServerDefine(NetworkCredential c) : this() {
            User = c.UserName;
            Pw = c.Password;
        }

    }
}
