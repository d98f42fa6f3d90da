/*
 * Carries a file path and an integer rate for a request to open a clip and play it on one port,
 * adding both to the server and port IDs held by the base class.
 */
namespace RecControl.InternalEventArgs
{
    /// <summary>
    /// 再生リクエスト時の引数
    /// </summary>
    public class ClipOpenAndPlaybackRequestEventArgs : PortRequestEventArgs
    {
        /// <summary>
        /// ファイルパス
        /// </summary>
        public string FilePath { get; private set; }

        /// <summary>
        /// 再生頻度
        /// </summary>
        public int Rate { get; private set; }

        public ClipOpenAndPlaybackRequestEventArgs(int serverId, int portId, string filePath, int rate)
            : base(serverId, portId)
        {
            FilePath = filePath;
            Rate = rate;
        }
    }
}
