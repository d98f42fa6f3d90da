/*
 * Describes one playback request or result for a port. Each constructor sets only the fields its
 * request needs, such as a path, frame, timecode, position, speed or loop flag, and every other
 * property keeps its default value. Handlers must therefore know which kind of request they
 * received, because an unset Frame or Speed of 0 looks like a real value. The last constructor
 * reports a result with an optional exception instead of making a request.
 */
using Ingest.Data;
using Ingest.Device;
using System;
using Position = Ingest.Device.Position;

namespace RecControl.InternalEventArgs
{
    /// <summary>
    /// 再生リクエスト時の引数
    /// </summary>
    public class PlaybackRequestEventArgs : PortRequestEventArgs
    {
        /// <summary>
        /// ファイルパス
        /// </summary>
        public string FilePath { get; private set; }

        /// <summary>
        /// フレーム
        /// </summary>
        public int Frame { get; private set; }

        /// <summary>
        /// タイムコード
        /// </summary>
        public Timecode Timecode { get; private set; }

        /// <summary>
        /// ポジション
        /// </summary>
        public Position Position { get; private set; }

        /// <summary>
        /// 速度
        /// </summary>
        public float Speed { get; private set; }

        /// <summary>
        /// ループ
        /// </summary>
        public bool IsLoop { get; private set; }

        /// <summary>
        /// Only the constructor that takes a path with both flags sets this; every other
        /// constructor leaves it false.
        /// </summary>
        public bool IsPlayback { get; private set; }

        /// <summary>
        /// ファイル展開要求
        /// </summary>
        public bool IsOpen { get; private set; }

        /// <summary>
        /// 処理結果
        /// </summary>
        public bool Result { get; private set; }

        /// <summary>
        /// エラー詳細
        /// </summary>
        public Exception InnerException { get; private set; }

        public PlaybackRequestEventArgs(int serverId, int portId) : base(serverId, portId)
        {
        }

        public PlaybackRequestEventArgs(int serverId, int portId, string filePath)
            : base(serverId, portId)
        {
            FilePath = filePath;
        }

        public PlaybackRequestEventArgs(int serverId, int portId, Timecode timecode)
            : base(serverId, portId)
        {
            Timecode = timecode;
        }

        /// <summary>
        /// The overload is chosen by argument type: an int literal selects this frame form, a float
        /// such as 1f selects the speed form, and a bool selects the loop form.
        /// </summary>
        public PlaybackRequestEventArgs(int serverId, int portId, int frame)
            : base(serverId, portId)
        {
            Frame = frame;
        }

        public PlaybackRequestEventArgs(int serverId, int portId, Position position)
            : base(serverId, portId)
        {
            Position = position;
        }

        public PlaybackRequestEventArgs(int serverId, int portId, float speed)
            : base(serverId, portId)
        {
            Speed = speed;
        }

        public PlaybackRequestEventArgs(int serverId, int portId, bool isLoop)
            : base(serverId, portId)
        {
            IsLoop = isLoop;
        }

        /// <summary>
        /// This is the only request constructor that sets more than one field: the path plus both
        /// flags.
        /// </summary>
        public PlaybackRequestEventArgs(int serverId, int portId, string filePath, bool isPlayback, bool isOpen)
            : base(serverId, portId)
        {
            FilePath = filePath;
            IsPlayback = isPlayback;
            IsOpen = isOpen;
        }

        public PlaybackRequestEventArgs(int serverId, int portId, bool result, Exception exception)
            : base(serverId, portId)
        {
            Result = result;
            InnerException = exception;
        }
    }
}
