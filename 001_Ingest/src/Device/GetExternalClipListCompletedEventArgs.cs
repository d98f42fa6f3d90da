/*
 * Result of listing clips in an external directory on one storage. It returns plain FileInfo
 * entries instead of ClipInfo, together with the directory that was listed.
 */
using NDCPWrapper.Type;
using System;
using System.Collections.Generic;

namespace Ingest.Device
{
    /// <summary>
    /// 외부 클립 목록 참조 이벤트아규먼트
    /// </summary>
    public class GetExternalClipListCompletedEventArgs : StorageInfoEventArgs
    {
        /// <summary>
        /// Like ClipList, DirectoryPath is stored exactly as passed in.
        /// </summary>
        public GetExternalClipListCompletedEventArgs(int serverId, int storageId, string directoryPath, List<FileInfo> clipList)
            : base(serverId, storageId)
        {
            ClipList = clipList;
            DirectoryPath = directoryPath;
        }

        /// <summary>
        /// Failure case: the path and list are still kept, so a handler knows which directory
        /// failed.
        /// </summary>
        public GetExternalClipListCompletedEventArgs(int serverId, int storageId,string directoryPath, List<FileInfo> clipList, NDCPWrapper.Exception exception)
            : base(serverId, storageId, exception)
        {
            ClipList = clipList;
            DirectoryPath = directoryPath;
        }

        /// <summary>
        /// FileInfo 리스트
        /// </summary>
        public List<FileInfo> ClipList { get; private set; }

        /// <summary>
        /// Lets a handler match this result to its request when several directories are listed.
        /// </summary>
        public string DirectoryPath { get; private set; }
    }
}
