/*
 * Carries warning flags read for a server and storage: two external storage flags and three NAS
 * flags, each NAS slot paired with an alias name. Both constructors copy the same ten values, and
 * the second also hands an NDCPWrapper.Exception to StorageInfoEventArgs.
 */
using System;

namespace Ingest.Device
{
    public class GetWarningCompletedEventArgs : StorageInfoEventArgs
    {
        /// <summary>
        /// Slots are matched by position: nasStorage1 goes with nasAliasName1, and so on. Swapping
        /// two arguments swaps their meaning without any compile error, because every flag is a
        /// bool and every alias is a string.
        /// </summary>
        public GetWarningCompletedEventArgs(int serverId, int storageId, bool externalStorage1, bool externalStorage2, bool nasStorage1, bool nasStorage2, bool nasStorage3,string nasAliasName1,string nasAliasName2,string nasAliasName3)
            : base(serverId, storageId)
        {
            this.ExternalStorage1 = externalStorage1;
            this.ExternalStorage2 = externalStorage2;
            this.NasStorage1 = nasStorage1;
            this.NasStorage2 = nasStorage2;
            this.NasStorage3 = nasStorage3;
            this.NasAliasName1 = nasAliasName1;
            this.NasAliasName2 = nasAliasName2;
            this.NasAliasName3 = nasAliasName3;
        }

        public GetWarningCompletedEventArgs(int serverId, int storageId, bool externalStorage1, bool externalStorage2, bool nasStorage1, bool nasStorage2, bool nasStorage3, string nasAliasName1, string nasAliasName2, string nasAliasName3, NDCPWrapper.Exception exception)
            : base(serverId, storageId, exception)
        {
            this.ExternalStorage1 = externalStorage1;
            this.ExternalStorage2 = externalStorage2;
            this.NasStorage1 = nasStorage1;
            this.NasStorage2 = nasStorage2;
            this.NasStorage3 = nasStorage3;
            this.NasAliasName1 = nasAliasName1;
            this.NasAliasName2 = nasAliasName2;
            this.NasAliasName3 = nasAliasName3;
        }

        #region プロパティ ===============================================================================================
        /// <summary>
        /// The slot counts are fixed at two external and three NAS, so adding a slot means adding a
        /// parameter to both constructors.
        /// </summary>
        public bool ExternalStorage1 { get; private set; }
        public bool ExternalStorage2 { get; private set; }
        public bool NasStorage1 { get; private set; }
        public bool NasStorage2 { get; private set; }
        public bool NasStorage3 { get; private set; }
        /// <summary>
        /// Alias names are stored as given, including null.
        /// </summary>
        public string NasAliasName1 { get; private set; }
        public string NasAliasName2 { get; private set; }
        public string NasAliasName3 { get; private set; }
        #endregion
    }
}
