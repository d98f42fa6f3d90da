/*
 * A preset ServerDefine for the HDCU-3500 model. The parameterless constructor sets port 21, 8
 * recording ports and one 1Gb session, leaves every other session count at 0, and sets ModelName
 * to JsonName. The credential constructor runs it first and then copies in the user name and
 * password.
 */
using System.Net;

namespace Ingest.Data {
    /// <summary>
    /// HDCU3500の設定を扱うクラス
    /// </summary>
    public class HDCU3500ServerDefine : ServerDefine {
        public static readonly string JsonName = "HDCU-3500";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public HDCU3500ServerDefine() {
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
        public HDCU3500ServerDefine(NetworkCredential c) : this() {
            User = c.UserName;
            Pw = c.Password;
        }

    }
}
