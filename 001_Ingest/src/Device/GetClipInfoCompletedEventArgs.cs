/*
 * Result of reading clip info from one storage on a server. It carries the clip list, plus an
 * exception when the request failed.
 */
using System;
using System.Collections.Generic;

namespace Ingest.Device
{
    /// <summary>
    /// ClipInfo 파일 참조 이벤트아규먼트
    /// </summary>
    public class GetClipInfoCompletedEventArgs : StorageInfoEventArgs
    {
        public GetClipInfoCompletedEventArgs(int serverId, int storageId, List<ClipInfo> clipList)
            : base(serverId, storageId)
        {
            // Keeps the caller's list instance, not a copy, so later changes to that list show
            // through ClipList.
            ClipList = clipList;
        }

        /// <summary>
        /// Even on failure a list is stored alongside the exception, and it may be null or hold
        /// entries.
        /// </summary>
        public GetClipInfoCompletedEventArgs(int serverId, int storageId, List<ClipInfo> clipList, NDCPWrapper.Exception exception)
            : base(serverId, storageId, exception)
        {
            ClipList = clipList;
        }

        /// <summary>
        /// ClipInfo 리스트
        /// </summary>
        public List<ClipInfo> ClipList { get; private set; }
    }
}
