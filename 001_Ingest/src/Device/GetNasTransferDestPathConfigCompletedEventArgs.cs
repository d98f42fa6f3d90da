/*
 * Carries NAS transfer destination path settings read for a server and storage, turning each raw
 * string into a UrmNasConfigInfo in the same order.
 */
using Ingest.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ingest.Device
{
    public class GetNasTransferDestPathConfigCompletedEventArgs : StorageInfoEventArgs
    {
        public GetNasTransferDestPathConfigCompletedEventArgs(int serverId, int storageId, List<string> configList)
            : base(serverId, storageId)
        {
            // A null or empty list leaves ConfigList null, not an empty list, so readers must
            // check for null; three strings give three entries.
            if (configList != null && configList.Any())
            {
                ConfigList = new List<UrmNasConfigInfo>();
                configList.ForEach(x => ConfigList.Add(new UrmNasConfigInfo(x)));
            }
        }

        /// <summary>
        /// Same conversion as the first constructor, with an NDCPWrapper.Exception passed to the
        /// base.
        /// </summary>
        public GetNasTransferDestPathConfigCompletedEventArgs(int serverId, int storageId, List<string> configList, NDCPWrapper.Exception exception)
            : base(serverId, storageId, exception)
        {
            if (configList != null && configList.Any())
            {
                ConfigList = new List<UrmNasConfigInfo>();
                configList.ForEach(x => ConfigList.Add(new UrmNasConfigInfo(x)));
            }
        }

        #region プロパティ ===============================================================================================
        public List<UrmNasConfigInfo> ConfigList { get; set; }
        #endregion
    }
}
