/*
 * Result of formatting a device on one server. DeviceId is set in both the success and failure
 * cases, so handlers can tell which device the result is for.
 */
using System;

namespace Ingest.Device
{
    ///<summary>포맷 작업 이벤트 인자</summary>
    public class FormatCompletedEventArgs : TransferInfoEventArgs
    {
        public FormatCompletedEventArgs(int serverId, string deviceId)
            : base(serverId)
        {
            DeviceId = deviceId;
        }

        /// <summary>
        /// Failure case: the exception is passed to the base class along with the server id.
        /// </summary>
        public FormatCompletedEventArgs(int serverId, string deviceId, NDCPWrapper.Exception exception)
            : base(serverId, exception)
        {
            DeviceId = deviceId;
        }

        /// <summary>
        /// Devcie Id
        /// </summary>
        public string DeviceId { get; private set; }
    }
}
