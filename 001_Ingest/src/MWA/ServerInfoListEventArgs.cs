using Ingest.Data;
using System.Collections.Generic;

namespace Ingest.MWA
{
    /// <summary>
    /// サーバー情報一覧の更新を通知するためのイベントハンドラです。
    /// </summary>
    public class ServerInfoListEventArgs
    {
        /// <summary>
        /// 新しくサーバー情報一覧を指定して<see cref="ServerInfoListEventArgs"/>
        /// クラスの新しいインスタンスを生成します。
        /// </summary>
        /// <param name="serverInfoList">サーバー情報一覧</param>
        public ServerInfoListEventArgs(List<ServerInfo> serverInfoList)
        {
            ServerInfoList = serverInfoList;
        }

        /// <summary>
        /// サーバー情報一覧を取得します。
        /// </summary>
        public List<ServerInfo> ServerInfoList { get; private set; }
    }
}
