/*
 * Result of starting RP playback of a file on one server port. FileName is set in both the success
 * and failure cases.
 */
using System;

namespace Ingest.Device
{
    ///<summary>RP시작 이벤트 인자</summary>
    public class StartRpCompletedEventArgs : PortInfoEventArgs
    {
        public StartRpCompletedEventArgs(int serverId, int portId, string fileName)
            : base(serverId, portId)
        {
            FileName = fileName;
        }

        /// <summary>
        /// Failure case: the exception is passed to the base class along with the server and port
        /// ids.
        /// </summary>
        public StartRpCompletedEventArgs(int serverId, int portId, string fileName, NDCPWrapper.Exception exception)
            : base(serverId, portId, exception)
        {
            FileName = fileName;
        }

        /// <summary>
        /// 파일 명
        /// </summary>
        public string FileName { get; private set; }
    }

}
