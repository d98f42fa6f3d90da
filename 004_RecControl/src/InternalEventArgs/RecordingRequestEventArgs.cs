/*
 * A port request for recording that carries an optional file path and a recording flag. The
 * two-argument form leaves FilePath null, and only the four-argument form sets IsRecording, which
 * otherwise stays false.
 */
namespace RecControl.InternalEventArgs
{
    /// <summary>
    /// 収録要求引数クラス
    /// </summary>
    public class RecordingRequestEventArgs : PortRequestEventArgs
    {
        public string FilePath { get; private set; }

        public bool IsRecording { get; private set; }

        public RecordingRequestEventArgs(int serverId, int portId)
            : base(serverId, portId)
        {
        }

        public RecordingRequestEventArgs(int serverId, int portId, string filePath)
            : base(serverId, portId)
        {
            FilePath = filePath;
        }

        public RecordingRequestEventArgs(int serverId, int portId, string filePath, bool isRecording)
            : base(serverId, portId)
        {
            FilePath = filePath;
            IsRecording = isRecording;
        }
    }
}
