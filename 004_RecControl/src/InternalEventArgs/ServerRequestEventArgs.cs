/*
 * Root of the request argument hierarchy. It holds the server ID that the port and list requests
 * extend, and that ID is fixed at construction.
 */
namespace RecControl.InternalEventArgs
{
    /// <summary>
    /// サーバー要求引数クラス
    /// </summary>
    public class ServerRequestEventArgs
    {
        /// <summary>
        /// サーバーID
        /// </summary>
        public int ServerId { get; private set; }

        public ServerRequestEventArgs(int serverId)
        {
            ServerId = serverId;
        }
    }
}
