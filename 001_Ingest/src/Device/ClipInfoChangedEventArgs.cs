/*
 * Event data for a clip-info request on one server port. It carries either the clip's name, length
 * and frame rate, or the exception raised when fetching them failed.
 */
using NDCPWrapper.Type;
using System;

namespace Ingest.Device
{
    ///<summary>ClipName 얻기 작업 이벤트 인자</summary>
    public class ClipInfoChangedEventArgs : PortInfoEventArgs
    {
        public ClipInfoChangedEventArgs(int serverId, int portId, NDCPWrapper.Type.ClipInfo clipInfo)
            : base(serverId, portId)
        {
            ClipName = clipInfo.ClipName;
            Duration = clipInfo.Duration;
            Framerate = clipInfo.Format.VideoInfo.Framerate;
        }

        /// <summary>
        /// Failure case: ClipName and Framerate stay null and Duration stays 0.
        /// </summary>
        public ClipInfoChangedEventArgs(int serverId, int portId, NDCPWrapper.Exception exception)
            : base(serverId, portId, exception)
        {
            
        }

        /// <summary>
        /// ClipName
        /// </summary>
        public string ClipName { get; private set; }

        /// <summary>
        /// ClipLength
        /// </summary>
        public int Duration { get; private set; }

        /// <summary>
        /// FrameRate
        /// </summary>
        public string Framerate { get; private set; }

        public override string ToString()
        {
            // string.Format prints null arguments as empty text, so a failure event reads
            // "ClipName: , Duration: 0, Framerate: ".
            return string.Format("ClipName: {0}, Duration: {1}, Framerate: {2}", ClipName, Duration, Framerate);
        }
    }

}
