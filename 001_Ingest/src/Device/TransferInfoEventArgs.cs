/*
 * Shared base for transfer and storage-job results that only need a server id and an optional
 * exception.
 */
using System;

namespace Ingest.Device
{
    public class TransferInfoEventArgs : ServerInfoEventArgs
    {
        public TransferInfoEventArgs(int serverId)
            : base(serverId)
        {
        }

        public TransferInfoEventArgs(int serverId, NDCPWrapper.Exception exception)
            : base(serverId, exception)
        {
        }
    }
}
