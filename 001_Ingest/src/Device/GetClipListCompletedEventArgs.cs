/*
 * Event data for a finished clip list request on one storage, addressed by server and storage id;
 * the overload that takes an NDCPWrapper exception forwards it to the StorageInfoEventArgs base.
 */
using System;
using System.Collections.Generic;

namespace Ingest.Device
{
    public class GetClipListCompletedEventArgs : StorageInfoEventArgs
    {
        public GetClipListCompletedEventArgs(int serverId, int storageId, List<FileInfo> clipList) :
            base(serverId, storageId)
        {
            ClipList = clipList;
        }

        public GetClipListCompletedEventArgs(int serverId, int storageId, List<FileInfo> clipList, NDCPWrapper.Exception exception) :
            base(serverId, storageId, exception)
        {
            ClipList = clipList;
        }

        public List<FileInfo> ClipList { get; private set; }
    }
}
