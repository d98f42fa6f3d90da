using Ingest.Data;

namespace Ingest.MWA
{
    /// <summary>
    /// サーバー情報の更新を通知するためのイベントハンドラです。
    /// </summary>
    public class ServerInfoEventArgs
    {
        /// <summary>
        /// 新しく対象サーバー情報を指定して<see cref="ServerInfoEventArgs"/>クラスの
        /// 新しいインスタンスを生成します。
        /// </summary>
        /// <param name="target">対象となるサーバー情報</param>
        public ServerInfoEventArgs(ServerInfo target)
        {
            TargetServerInfo = target;
        }

        /// <summary>
        /// 対象となるサーバー情報を取得します。
        /// </summary>
        public ServerInfo TargetServerInfo { get; private set; }
    }
}
