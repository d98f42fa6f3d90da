/*
 * Carries the capacity and available size for a server and storage as 64-bit values, with an
 * optional NDCPWrapper.Exception passed to StorageInfoEventArgs.
 */
using System;

namespace Ingest.Device
{
    public class GetStoragePropertyCompletedEventArgs : StorageInfoEventArgs
    {
        public GetStoragePropertyCompletedEventArgs(int serverId, int storageId, long capacity, long availableSize)
            : base(serverId, storageId)
        {
            this.Capacity = capacity;
            this.AvailableSize = availableSize;
        }
        /// <summary>
        /// Both sizes are stored even when an exception is given, and nothing here checks that
        /// AvailableSize stays within Capacity.
        /// </summary>
        public GetStoragePropertyCompletedEventArgs(int serverId, int storageId, long capacity, long availableSize, NDCPWrapper.Exception exception)
            : base(serverId, storageId, exception)
        {
            this.Capacity = capacity;
            this.AvailableSize = availableSize;
        }

        #region プロパティ ===============================================================================================
        public Int64 Capacity { get; private set; }
        public Int64 AvailableSize { get; private set; }
        #endregion
    }
}
