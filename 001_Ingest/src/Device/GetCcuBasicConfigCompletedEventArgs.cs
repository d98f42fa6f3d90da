/*
 * Carries the result of reading basic configuration for a server and storage, parsing the raw
 * string into a UrmBasicConfigInfo.
 */
using Ingest.Data;
using System;

namespace Ingest.Device
{
    public class GetCcuBasicConfigCompletedEventArgs : StorageInfoEventArgs
    {
        public GetCcuBasicConfigCompletedEventArgs(int serverId, int storageId, string ccuBasicConfigData)
            : base(serverId, storageId)
        {
            // An empty string skips parsing and leaves CcuBasicConfigData null; a null string is
            // not equal to "" and so is still passed to the UrmBasicConfigInfo constructor.
            if (ccuBasicConfigData != "") CcuBasicConfigData = new UrmBasicConfigInfo(ccuBasicConfigData);
        }
        public GetCcuBasicConfigCompletedEventArgs(int serverId, int storageId, string ccuBasicConfigData, NDCPWrapper.Exception exception)
            : base(serverId, storageId, exception)
        {
            if (ccuBasicConfigData != "") CcuBasicConfigData = new UrmBasicConfigInfo(ccuBasicConfigData);
        }

        #region プロパティ ===============================================================================================
        public UrmBasicConfigInfo CcuBasicConfigData { get; set; }
        #endregion
    }
}
