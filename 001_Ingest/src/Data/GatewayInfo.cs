using Ingest.Device;

namespace Ingest.Data
{
    /// <summary>
    /// サーバ情報を扱うクラス。
    /// </summary>
    public class GatewayInfo
    {
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public GatewayInfo()
        {
            
        }

        /// <summary>
        /// 指定した値を使用して、GatewayInfoクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="name">サーバ名</param>
        /// <param name="host">ホスト名</param>
        /// <param name="port">ポート番号</param>
        public GatewayInfo(string name, string host, int port)
        {
            Host = host;
            Name = name;
            Port = port;
        }

        /// <summary>
        /// 指定した値を使用して、GatewayInfoクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="name">サーバ名</param>
        /// <param name="typeName">機種名</param>
        /// <param name="host">ホスト名</param>
        /// <param name="port">ポート番号</param>
        public GatewayInfo(string name, string typeName, string host, int port) : this (name, host, port)
        {
            TypeName = typeName;
        }



        /// <summary>
        /// ホスト名を取得または設定します
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// サーバ名を取得または設定します
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// ポート番号を取得または設定します
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// 機種名を取得または設定します
        /// </summary>
        public string TypeName{ get; set; }

        /// <summary>
        /// 1台のサーバに複数のスマート送信デバイスからの接続を可能にするため、スマート送信デバイスの情報をManagerクラスが所有します。
        /// IngestManagerクラスを経由して、サーバを使用するスマート送信デバイスの情報を取得できます。
        /// </summary>
        public ServerInfo UsedServer { get; set; }

        /// <summary>
        /// このインスタンスの文字列表現を返します。
        /// </summary>
        /// <returns>ホスト名やサーバ名、ポート番号、使用中のサーバなど、現在のインスタンスを表した文字列</returns>
        public override string ToString() {
            return $"Host: {Host}, Name: {Name}, Port: {Port}, UsingServer: [{(UsedServer == null ? string.Empty : UsedServer.ToShortString())}]";
        }
    }
}
