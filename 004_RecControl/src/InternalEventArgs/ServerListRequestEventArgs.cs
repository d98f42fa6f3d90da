/*
 * Holds the server IDs for a server list request. Unlike the other request arguments, it derives
 * neither from ServerRequestEventArgs nor from EventArgs.
 */
using System.Collections.Generic;

namespace RecControl.InternalEventArgs
{
    /// <summary>
    /// リクエスト要求引数クラス(サーバー一覧)
    /// </summary>
    public class ServerListRequestEventArgs
    {
        /// <summary>
        /// サーバーID一覧
        /// </summary>
        public List<int> ServerIdList { get; private set; }

        public ServerListRequestEventArgs(List<int> serverIdList)
        {
            ServerIdList = serverIdList;
        }
    }
}
