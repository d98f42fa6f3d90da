/*
 * Describes a server switch: the inherited ServerId is the new server and BeforeServerId is the
 * one being left. The constructor takes the previous ID first.
 */
namespace RecControl.InternalEventArgs
{
    /// <summary>
    /// サーバー切替要求引数クラス
    /// </summary>
    public class ServerChangedEventArgs : ServerRequestEventArgs
    {
        /// <summary>
        /// 前のサーバーID
        /// </summary>
        public int BeforeServerId { get; private set; }

        public ServerChangedEventArgs(int beforeServerId, int serverId)
            : base(serverId)
        {
            BeforeServerId = beforeServerId;
        }
    }
}
