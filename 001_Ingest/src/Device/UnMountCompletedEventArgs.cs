/*
 * Result of unmounting a device on one server. DeviceId is set in both the success and failure
 * cases.
 */
using System;
namespace Ingest.Device
{
    ///<summary>언마운트 이벤트 인자</summary>
    public class UnMountCompletedEventArgs : TransferInfoEventArgs
    {
        public UnMountCompletedEventArgs(int serverId, string deviceId)
            : base(serverId)
        {
            DeviceId = deviceId;
        }

        /// <summary>
        /// Failure case: the exception is passed to the base class along with the server id.
        /// </summary>
        public UnMountCompletedEventArgs(int serverId, string deviceId, NDCPWrapper.Exception exception)
            : base(serverId, exception)
        {
            DeviceId = deviceId;
        }

        /// <summary>
        /// 언마운트 디바이스
        /// </summary>
        public string DeviceId { get; private set; }
    }
}
