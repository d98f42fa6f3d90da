namespace Ingest.Data {
    /// <summary>
    /// スマート送信デバイスの接続設定を扱うクラス。
    /// </summary>
    public class ConnectionInfo {
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public ConnectionInfo() {
            
        }
        /// <summary>
        /// 指定したホスト名やポート番号、ユーザー、パスワードを使用して、ConnectionInfoクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="host">ホスト名</param>
        /// <param name="pw">パスワード</param>
        /// <param name="port">ポート番号</param>
        /// <param name="user">ユーザー</param>
        public ConnectionInfo(string host, string pw, int port, string user) {
            Host = host;
            Pw = pw;
            Port = port;
            User = user;
        }

        /// <summary>
        /// ホスト名を取得または設定します。
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// パスワードを取得または設定します。
        /// </summary>
        public string Pw { get; set; }

        /// <summary>
        /// ポート番号を取得または設定します。
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// ユーザーを取得または設定します。
        /// </summary>
        public string User { get; set; }

        /// <summary>
        /// このインスタンスの文字列表現を返します。
        /// </summary>
        /// <returns>ホスト名やポート番号、ユーザーなど、現在のインスタンスを表した文字列</returns>
        public override string ToString() {
            return $"Host: {Host}, Port: {Port}, User: {User}";
        }
    }
}
