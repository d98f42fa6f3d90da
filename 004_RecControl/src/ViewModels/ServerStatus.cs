/*
 * Flag enum for a server or port status, built from three bits.
 */
using System;

namespace RecControl.ViewModels
{
    /// <summary>
    /// サーバーもしくはポートのステータス（状態）
    /// </summary>
    [Flags]
    public enum ServerStatus
    {
        None = 0x00,

        /// <summary>
        /// 録画中
        /// </summary>
        RecordingFlag = 0x01,

        /// <summary>
        /// 再生中
        /// </summary>
        PlaybackFlag = 0x02,

        /// <summary>
        /// ロード中
        /// </summary>
        LoadingFlag = 0x04,

        /// <summary>
        /// Loading and Recording reuse the single-bit values above. Playback is 0x06, ChasingStop
        /// 0x05 and FrameChase 0x07, so each state is a fixed mix of bits.
        /// </summary>
        Loading = 0x04,
        Recording = 0x01,
        Playback = 0x02 | 0x04,
        ChasingStop = 0x01 | 0x04,
        FrameChase = 0x01 | 0x02 | 0x04,
    }
}
