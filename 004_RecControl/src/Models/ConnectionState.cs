/*
 * States of a server connection, from being torn down to fully connected. Disconnecting is zero
 * and so the default, and the declaration order sets each member's implicit number.
 */
namespace RecControl.Models
{
    public enum ConnectionState
    {
        /// <summary>
        /// Disconnecting
        /// </summary>
        Disconnecting = 0,
        /// <summary>
        /// 未接続
        /// </summary>
        NotConnected,
        /// <summary>
        /// 切断状態(ネットワークが切断された状態)
        /// </summary>
        Disconnected,
        /// <summary>
        /// ユーザの意思で切断状態(切断されたことが明確)
        /// </summary>
        PurposeDisconnected,
        /// <summary>
        /// 接続中
        /// </summary>
        Connecting,
        /// <summary>
        /// 接続完了
        /// </summary>
        Connected,
    }
}
