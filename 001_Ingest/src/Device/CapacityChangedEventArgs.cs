using NDCPWrapper;

namespace Ingest.Device {
    /// <summary>
    /// ストレージごとの総容量の情報を含むイベント引数を表します。
    /// </summary>
    public class CapacityChangedEventArgs : StorageInfoEventArgs {
        /// <summary>
        /// 指定した値を使用して、CapacityChangedEventArgsクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="serverId">サーバID</param>
        /// <param name="storageId">ストレージID</param>
        /// <param name="capacity">総容量</param>
        public CapacityChangedEventArgs(int serverId, int storageId, long capacity) : base(serverId, storageId) {
            Capacity = capacity;
        }

        /// <summary>
        /// 指定した値を使用して、CapacityChangedEventArgsクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="serverId">サーバID</param>
        /// <param name="storageId">ストレージID</param>
        /// <param name="capacity">総容量</param>
        /// <param name="exception">例外情報</param>
        public CapacityChangedEventArgs(int serverId, int storageId, long capacity, Exception exception) : base(serverId, storageId, exception) {
            Capacity = capacity;
        }

        /// <summary>
        /// 総容量を取得します。
        /// </summary>
        public long Capacity { get; private set; }
    }
}
