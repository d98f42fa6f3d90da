/*
 * Extends the server-level request with a port ID and serves as the base for the shown playback,
 * recording, transfer and error request arguments.
 */
namespace RecControl.InternalEventArgs
{
    /// <summary>
    /// ポート要求引数クラス
    /// </summary>
    public class PortRequestEventArgs : ServerRequestEventArgs
    {
        /// <summary>
        /// ポートID
        /// </summary>
        public int PortId { get; private set; }

        public PortRequestEventArgs(int serverId, int portId)
            : base(serverId)
        {
            PortId = portId;
        }
    }
}
