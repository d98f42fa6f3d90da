/*
 * Result of creating a folder on one server. Path is set in both the success and failure cases.
 */
using System;

namespace Ingest.Device
{
    ///<summary>폴더 작업 이벤트 인자</summary>
    public class NewFolderCompletedEventArgs : TransferInfoEventArgs
    {
        public NewFolderCompletedEventArgs(int serverId, string path)
            : base(serverId)
        {
            Path = path;
        }

        /// <summary>
        /// Failure case: the exception is passed to the base class along with the server id.
        /// </summary>
        public NewFolderCompletedEventArgs(int serverId, string path, NDCPWrapper.Exception exception)
            : base(serverId, exception)
        {
            Path = path;
        }

        /// <summary>
        /// 폴더 경로
        /// </summary>
        public string Path { get; private set; }
    }

}
