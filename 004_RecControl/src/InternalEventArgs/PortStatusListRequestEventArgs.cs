/*
 * Bundles the playback and recording request arguments that describe the port statuses of one
 * server. Both sequences are stored as given, so a lazily evaluated IEnumerable runs only when a
 * handler reads it, and runs again on each read.
 */
using System.Collections.Generic;

namespace RecControl.InternalEventArgs
{
    /// <summary>
    /// リクエスト要求引数クラス(ポートステータス一覧)
    /// </summary>
    public class PortStatusListRequestEventArgs : ServerRequestEventArgs
    {
        /// <summary>
        /// 再生引数リスト
        /// </summary>
        public IEnumerable<PlaybackRequestEventArgs> PlayListArgsList { get; private set; }

        /// <summary>
        /// 収録引数リスト
        /// </summary>
        public IEnumerable<RecordingRequestEventArgs> RecListArgsList { get; private set; }

        public PortStatusListRequestEventArgs(int serverId, IEnumerable<PlaybackRequestEventArgs> playListArgsList, IEnumerable<RecordingRequestEventArgs> recListArgsList)
            : base(serverId)
        {
            PlayListArgsList = playListArgsList;
            RecListArgsList = recListArgsList;
        }
    }
}
